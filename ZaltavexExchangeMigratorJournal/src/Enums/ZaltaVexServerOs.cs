/*
 * Names the server operating systems Windows and Linux, plus Unknown.
 */
namespace Zaltavex.ExchangeMigratorJournal.Enums
{
    public enum ZaltaVexServerOs
    {
        Windows,
        Linux,
        Unknown
    }
}
