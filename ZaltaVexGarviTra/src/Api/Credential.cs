/*
 * Holds the login values given to Authentication, read-only once constructed.
 */
namespace Zaltavex.GarviTra.Api
{
    public class Credential
    {
        /// <summary>
        /// The defaults authtype 0 and persistentlogin 1 match those of the Authentication
        /// constructor.
        /// </summary>
        public Credential(string email, string password, string hostname, int authtype = 0, int persistentlogin = 1, string digest = "")
        {
            Email = email;
            Password = password;
            Hostname = hostname;
            Authtype = authtype;
            PersistentLogin = persistentlogin;
        }

        public string Email { get; private set; }
        public string Password { get; private set; }
        public int Authtype { get; private set; }
        public int PersistentLogin { get; private set; }
        public string Hostname { get; private set; }
    }
}
