/*
 * Record of one journaled item: its uid, owning user and folder id, the target oid and its
 * migration state. The oid, user and state are mutable.
 */
namespace Zaltavex.ExchangeMigratorJournal.Memory.Items
{
    public class Item
    {
        public string UniqueId { get; }
        public string Fid { get; }
        public string Oid { get; set; }
        public string User { get; set; }
        public Enums.ItemState ItemState { get; set; }

        public Item( string uniqueId, string user, string fid, string oid, Enums.ItemState state )
        {
            UniqueId = uniqueId;
            Fid = fid;
            Oid = oid;
            ItemState = state;
            User = user;
        }
    }
}
