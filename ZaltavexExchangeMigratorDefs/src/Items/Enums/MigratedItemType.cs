/*
 * Kinds of migrated items; Unknown is listed last, so default(MigratedItemType) is
 * DistributionGroup.
 */
namespace Zaltavex.ExchangeMigratorDefs.Items.Enums
{
    /// <summary>
    /// Types of migrated items
    /// </summary>
    public enum MigratedItemType
    {
        DistributionGroup,
        Mailbox,
        PublicFolder,
        Room,
        Equipment,
        Car,
        UserGroup,
        StaticRoute,
        Unknown
    }
}
