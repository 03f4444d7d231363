/*
 * Models a content filter set that XmlSerializer maps to XML: a CONTENTFILTER root holding
 * repeated FILTER elements, each with action fields, optional SENDMESSAGE and HEADER children and
 * repeated CONDITION elements. Serialize passes the object to XmlUtils.Serialize. The nested enums
 * give meaning to plain int fields such as Condition.HeaderType and Condition.ContainType, which
 * callers convert by casting. A condition with HeaderType 2 therefore corresponds to
 * HeaderType.Subject.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaltavex.ExchangeMigratorDefs.Utils;

namespace Zaltavex.ExchangeMigratorDefs.Items.ZaltaVex
{
  /// <summary>
  /// The root element is named CONTENTFILTER regardless of the class name.
  /// </summary>
  [XmlRoot(ElementName = "CONTENTFILTER")]
  public class ZaltaVexContentFilter
  {
    public enum HeaderType
    {
      /// <summary>
      /// The numbers have gaps and must stay as they are, because Condition stores the raw int
      /// rather than the enum.
      /// </summary>
      Sender = 0,
      Recipient = 1,
      Subject = 2,
      Body = 6,
      Attachment = 8,
      AnyHeader = 12,
      Priority = 30
    }

    public enum ContainType
    {
      /// <summary>
      /// Each negated match kind sits one above its positive form, for example StartWith 2 and
      /// NotStartWith 6 breaking that pattern; keep the exact values because they are stored as
      /// ints.
      /// </summary>
      Equals = 0,
      NotEquals = 1,
      StartWith = 2,
      EndsWith = 3,
      NotStartWith = 6,
      NotEndsWith = 7,
      ValueFromCommaList = 8,
      NotValueFromCommaList = 9,
      RegEx = 10,
      NotRegEx = 11,
      ValueFromFileOrPattern = 12,
      NotValueFromFileOrPattern = 13
    }

    public class Condition
    {
      /// <summary>
      /// Every int field here is always written, including zeros, because value types are never
      /// left out by XmlSerializer.
      /// </summary>
      [XmlElement(ElementName = "AND")]
      public int And { get; set; }

      [XmlElement(ElementName = "LOGICALNOT")]
      public int Not { get; set; }

      [XmlElement(ElementName = "HEADERTYPE")]
      public int HeaderType { get; set; }

      [XmlElement(ElementName = "CONTAINTYPE")]
      public int ContainType { get; set; }

      /// <summary>
      /// A null string is left out of the XML rather than written as an empty element.
      /// </summary>
      [XmlElement(ElementName = "CONTAIN")]
      public string Contain { get; set; }

      [XmlElement(ElementName = "MESSAGESIZESMALLER")]
      public int MessageSizeSmaller { get; set; }

      [XmlElement(ElementName = "FOLDERRECURSIVE")]
      public int FolderRecursive { get; set; }
    }

    public class SendMessage
    {
      [XmlElement(ElementName = "TYPE")]
      public int Type { get; set; }
    }

    public class Header
    {
      [XmlElement(ElementName = "VAL")]
      public string Val { get; set; }
    }

    public class Filter
    {
      [XmlElement(ElementName = "ACTIVE")]
      public int Active { get; set; }

      [XmlElement(ElementName = "TITLE")]
      public string Title { get; set; }

      [XmlElement(ElementName = "READONLY")]
      public int ReadOnly { get; set; }

      [XmlElement(ElementName = "ACCEPT")]
      public int Accept { get; set; }

      [XmlElement(ElementName = "REJECT")]
      public int Reject { get; set; }

      [XmlElement(ElementName = "DELETE")]
      public int Delete { get; set; }

      [XmlElement(ElementName = "ENCRYPT")]
      public int Encrypt { get; set; }

      [XmlElement(ElementName = "PRIORITY")]
      public int Priority { get; set; }

      [XmlElement(ElementName = "FLAGS")]
      public int Flags { get; set; }

      [XmlElement(ElementName = "SCORE")]
      public int Score { get; set; }

      [XmlElement(ElementName = "MARKSPAM")]
      public int MarkSpam { get; set; }

      [XmlElement(ElementName = "STOP")]
      public int Stop { get; set; }

      [XmlElement(ElementName = "EXECUTE")]
      public int Execute { get; set; }

      [XmlElement(ElementName = "FORWARD")]
      public string Forward { get; set; }

      [XmlElement(ElementName = "TARPITSENDER")]
      public int TarpitSender { get; set; }

      [XmlElement(ElementName = "FIXRFC822")]
      public int FixRfc822 { get; set; }

      [XmlElement(ElementName = "SMTPRESPONSE")]
      public int SmtpResponse { get; set; }

      [XmlElement(ElementName = "STRIPALL")]
      public int StripAll { get; set; }

      [XmlElement(ElementName = "SKIPARCHIVE")]
      public int SkipArchive { get; set; }

      [XmlElement(ElementName = "MOVETOARCHIVE")]
      public int MoveToArchive { get; set; }

      [XmlElement(ElementName = "COPYTOARCHIVE")]
      public int CopyToArchive { get; set; }

      [XmlElement(ElementName = "MOVETOFOLDER")]
      public string MoveToFolder { get; set; }

      [XmlElement(ElementName = "COPYTOFOLDER")]
      public string CopyToFolder { get; set; }

      /// <summary>
      /// When SendMessage or Header is null, its element is not written.
      /// </summary>
      [XmlElement(ElementName = "SENDMESSAGE")]
      public SendMessage SendMessage { get; set; }

      [XmlElement(ElementName = "HEADER")]
      public Header Header { get; set; }

      /// <summary>
      /// XmlElement on a list writes each condition as its own CONDITION element with no wrapping
      /// element; the initializer keeps the list non-null for callers that add to it.
      /// </summary>
      [XmlElement(ElementName = "CONDITION")]
      public List<Condition> ConditionList { get; set; } = new List<Condition>();

      /// <summary>
      /// Flags is declared as a plain int, so this enum is not applied to it by the serializer.
      /// </summary>
      public enum FilterFlags
      {
        Seen = 2
      };
    }

    /// <summary>
    /// Filters are written as repeated FILTER elements directly under the root, in list order.
    /// </summary>
    [XmlElement(ElementName = "FILTER")]
    public List<Filter> FilterList { get; set; } = new List<Filter>();

    public string Serialize()
    {
      return XmlUtils.Serialize<ZaltaVexContentFilter>(this, "ContentFilter", true);
    }
  }
}
