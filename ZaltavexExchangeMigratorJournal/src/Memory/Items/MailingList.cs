/*
 * Tracks one mailing list address and whether it has been migrated; Migrate sets the flag, and
 * nothing here clears it.
 */
namespace Zaltavex.ExchangeMigratorJournal.Memory.Items
{
    class MailingList
    {
        public string Address { get; private set; }
        public bool Migrated { get; private set; }

        public MailingList( string address, bool migrated = false )
        {
            Address = address;
            Migrated = migrated;
        }

        public void Migrate()
        {
            Migrated = true;
        }
    }
}
