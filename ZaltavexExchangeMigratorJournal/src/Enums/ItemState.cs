/*
 * Journal item states; Folder.AddItem records new items as Found by default.
 */
namespace Zaltavex.ExchangeMigratorJournal.Enums
{
    public enum ItemState
    {
        NotDetermined = -1,
        Found = 0,
        Failed = 1,
        Migrated = 2,
    }
}
