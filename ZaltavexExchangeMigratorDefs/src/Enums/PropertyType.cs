/*
 * Keys of an email message's custom Properties dictionary, fixed explicitly at 0 to 4.
 */
namespace Zaltavex.ExchangeMigratorDefs.Enums
{
    public enum PropertyType
    {
        CommonStart = 0,
        CommonEnd = 1,
        Companies = 2,
        LogType = 3,
        LogDuration = 4
    }
}
