/*
 * Represents a mailbox as a migrated item of type Mailbox. Name and description are fixed at
 * construction. Remote-address, contact, authentication, content filter and auto-responder data
 * are settable and stay at their defaults until assigned.
 */
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using Zaltavex.ExchangeMigratorDefs.Items.ZaltaVex;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items
{
    public class MigratedUser : MigratedItem
    {
        public string Name { get; }
        public string Description { get; }

        // contact with user account
        public bool CreateRemoteAddress { get; set; }
        public string RemoteAddress { get; set; }
        // contact without user account (to be enriched with these attributes)
        public string CompanyContactId { get; set; }

        // account specific
        public int AuthMode { get; set; }
        public string AuthModeValue { get; set; }
        public string Password { get; set; }

        public ZaltaVexContentFilter ContentFilter { get; set; }
        public AutoResponderConfig AutoResponder { get; set; }

        /// <summary>
        /// FolderTypeMap is get-only and starts empty, so callers add entries to this same
        /// dictionary, keyed by string.
        /// </summary>
        public Dictionary<string, ZaltaVexFolderType> FolderTypeMap { get; } = new Dictionary<string, ZaltaVexFolderType>();

        public MigratedUser(string sid, 
            string upn, 
            string accountName, 
            List<string> smtpAddressList, 
            string name,
            string description,
            Dictionary<string, string> allProperties
        )
        : 
        base(
            sid, 
            upn, 
            accountName, 
            smtpAddressList, 
            MigratedItemType.Mailbox,
            allProperties
        )
        {
            Name = name;
            Description = description;
        }
    }
}
