/*
 * Represents a resource as a migrated item whose type is chosen by the caller, with its one SMTP
 * address wrapped in a single-entry list.
 */
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items
{
    public class MigratedResource : MigratedItem
    {
        /// <summary>
        /// UserList has no initializer and stays null until it is set.
        /// </summary>
        public List<string> UserList { get; set; }

        public MigratedResource(string sid, 
            string upn, 
            string accountName, 
            string smtpAddress, 
            MigratedItemType type,
            Dictionary<string, string> allProperties
        )
        : 
        base(
            sid,
            upn, 
            accountName, 
            new List<string>() { smtpAddress },
            type,
            allProperties
        )
        {

        }
    }
}
