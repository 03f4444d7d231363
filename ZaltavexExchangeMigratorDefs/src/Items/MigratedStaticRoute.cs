/*
 * Represents a static route as a migrated item of type StaticRoute. It has one SMTP address, a
 * normalized destination and a description, and passes a null account name to the base.
 */
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items
{
    public class MigratedStaticRoute : MigratedItem
    {
        public string SaveTo { get; }
        public string Description { get; }

        public MigratedStaticRoute(
            string sid,
            string principalName,
            string smtpAddress,
            string saveTo,
            string description,
            Dictionary<string, string> allProperties
            )
        :
        base(
            sid,
            principalName,
            null,
            new List<string>() { smtpAddress },
            MigratedItemType.StaticRoute,
            allProperties
        )
        {
            // Only SaveTo goes through NormalizeTargetName; the description is kept exactly as
            // given.
            SaveTo = NormalizeTargetName(saveTo);
            Description = description;
        }
    }
}
