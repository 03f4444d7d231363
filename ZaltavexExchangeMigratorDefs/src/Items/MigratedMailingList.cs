/*
 * Represents a distribution group as a migrated item of type DistributionGroup, with no members of
 * its own.
 */
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items
{
    public class MigratedMailingList : MigratedItem
    {
        /// <summary>
        /// The upn fills the base's second argument, and the single address is wrapped in a new
        /// one-entry list.
        /// </summary>
        public MigratedMailingList(
            string sid, 
            string address, 
            string upn,
            string accountName,
            Dictionary<string, string> allProperties
        )
        : 
        base(
            sid,
            upn,
            accountName,
            new List<string>() { address },
            MigratedItemType.DistributionGroup,
            allProperties
        )
        {
        }
    }
}
