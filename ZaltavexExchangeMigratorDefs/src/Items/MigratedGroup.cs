/*
 * Represents a user group as a migrated item of type UserGroup, adding a fixed name and
 * description to the base data.
 */
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items
{
    public class MigratedGroup : MigratedItem
    {
        public string Name { get; }
        public string Description { get; }

        /// <summary>
        /// The first entry of smtpAddressList is passed as the base's second argument. The list
        /// must therefore be non-null and non-empty, or the constructor throws before the base
        /// runs.
        /// </summary>
        public MigratedGroup(
            string sid,
            string accountName,
            List<string> smtpAddressList,
            string name,
            string description,
            Dictionary<string, string> allProperties
        )
        :
        base(
            sid,
            smtpAddressList[0],
            accountName,
            smtpAddressList,
            MigratedItemType.UserGroup,
            allProperties
        )
        {
            Name = name;
            Description = description;
        }
    }
}
