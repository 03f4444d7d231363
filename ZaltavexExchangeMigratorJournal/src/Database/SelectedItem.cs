/*
 * Pairs an address with an optional id and matches logins by the address part before the first
 * '@'.
 */
namespace Zaltavex.ExchangeMigratorJournal.Database
{
    public class SelectedItem
    {
        public string Address;
        public string Id;

        public SelectedItem(string address, string id)
        {
            Address = address;
            Id = id;
        }

        public bool MatchLogin(string login)
        {
            return string.Equals(Login(), login);
        }

        public string Login()
        {
            return Address.Split('@')[0];
        }

        public bool IsId()
        {
            return !string.IsNullOrEmpty(Id);
        }
    }
}
