using Zaltavex.ExchangeMigratorDefs.Utils;

namespace Zaltavex.ExchangeMigratorLib.DirectoryService
{
    /// <summary>
    /// The LDAP source is not part of this program; the search only reports so.
    /// </summary>
    public class LdapFindUsersAndDomains : AsyncOperationBase
    {
        public LdapFindUsersAndDomains(string query)
        {
        }

        protected override void DoOperation()
        {
            m_errors.Add("The LDAP source is not available in this program.");
        }
    }
}
