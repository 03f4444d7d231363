/*
 * Holds the source identity of one object being migrated, such as its SMTP addresses, principal
 * name, SID, user name and domain, and derives target-safe names from it. The constructor
 * normalizes every SMTP address and then splits the first one at '@' to get the user name (unless
 * an account name is given) and the domain. The target names are computed on first read through
 * GetPropertyValue and then cached in private fields. NormalizeTargetName replaces
 * file-name-invalid characters and a fixed set of punctuation with '_', then strips diacritics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using Microsoft.Exchange.WebServices.Data;

namespace Zaltavex.ExchangeMigratorDefs.Items.Base
{
  public abstract class MigratedItem
  {
    public MigratedItem(string sid, string principalName, string accountName, List<string> smtpAddressList, MigratedItemType type, Dictionary<string, string> allProperties)
    {
      Type = type;
      SourcePrincipalName = principalName;
      SourceSID = sid;
      EmailAddressList = new List<string>();
      // smtpAddressList must not be null, since foreach over null throws; every stored address has
      // already gone through NormalizeTargetName.
      foreach (string smtpAddress in smtpAddressList)
        EmailAddressList.Add(NormalizeTargetName(smtpAddress));

      var splittedAddr = SourceAddress.Split('@');

      if (String.IsNullOrEmpty(accountName))
        SourceUsername = splittedAddr.Length > 0 ? splittedAddr[0] : String.Empty;
      else
        SourceUsername = accountName;

      // Only the text between the first and second '@' becomes the domain; anything after a second
      // '@' is dropped.
      SourceDomain = splittedAddr.Length > 1 ? splittedAddr[1] : String.Empty;

      AllProperties = allProperties;
    }

    public bool ForcedInitialMigration { get; set; } = false;

    public Dictionary<string, string> AllProperties { get; }

    public MigratedItemType Type { get; }

    private string m_targetAddress = null;
    /// <summary>
    /// The value is computed on the first read and cached, so later changes to EmailAddressList do
    /// not change it.
    /// </summary>
    public virtual string TargetAddress => GetPropertyValue(ref m_targetAddress, () => NormalizeTargetName(SourceAddress));

    private string m_targetUsername = null;
    public virtual string TargetUsername => GetPropertyValue(ref m_targetUsername, () => NormalizeTargetName(SourceUsername));

    private string m_targetDomain = null;
    public virtual string TargetDomain => GetPropertyValue(ref m_targetDomain, () => NormalizeTargetName(SourceDomain));
    public virtual string SourceUsername { get; }

    public string SourceAddress => (true == EmailAddressList?.Any()) ? EmailAddressList[0] : string.Empty;

    public string SourcePrincipalName { get; }

    public string SourceSID { get; }

    public virtual string SourceDomain { get; }
    public List<string>   EmailAddressList { get; set; }
    public string         FilterDat        { get; set; }
    public string         FolderMapping    { get; set; }
    public string         WebmailSettings  { get; set; }
    public string         Signature        { get; set; }

    public string RssMapping { get; set; }

    /// <summary>
    /// A null store means "not yet computed"; if func returns null, it runs again on the next read.
    /// </summary>
    protected string GetPropertyValue(ref string store, Func<string> func)
    {
      if (store == null)
        store = func();

      return store;
    }

    public static string NormalizeTargetName(string name)
    {
      if (string.IsNullOrEmpty(name))
        return name;

      // Replacement happens before Unicode normalization, so only the listed characters in their
      // original form are turned into '_'.
      List<Char> removedChars = new List<Char>(Path.GetInvalidFileNameChars());
      removedChars.AddRange(new char[] { ' ', '/', '\\', '°', ';', '(', ')', '"', '<', '>', '¨' });
      foreach (var ch in removedChars)
        name = name.Replace(ch, '_');
      // FormD splits an accented letter into its base letter plus combining marks, and dropping
      // the NonSpacingMark characters keeps only the base, so "é" becomes "e".
      name = new string(name.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
      return name;
    }

    /// <summary>
    /// Returns the identifier that matches the connecting ID kind; any other kind yields an empty
    /// string.
    /// </summary>
    public virtual string Id(ConnectingIdType impersonationType)
    {
      switch (impersonationType)
      {
        case ConnectingIdType.SmtpAddress:
          return this.SourceAddress;
        case ConnectingIdType.PrincipalName:
          return this.SourcePrincipalName;
        case ConnectingIdType.SID:
          return this.SourceSID;
        default:
          return string.Empty;
      }
    }

    public string TypeName()
    {
      switch (Type)
      {
        case MigratedItemType.DistributionGroup:
          return "distribution group";
        case MigratedItemType.PublicFolder:
          return "public folder";
        case MigratedItemType.UserGroup:
          return "user group";
        case MigratedItemType.StaticRoute:
          return "static route";
        default:
          // Types without an explicit label fall back to the enum member name in lower case.
          return String.Format("{0}", Type).ToLower();
      }
    }
  }
}
