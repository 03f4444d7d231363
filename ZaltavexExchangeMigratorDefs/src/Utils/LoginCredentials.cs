/*
 * Holds connection settings: a main user name and password, a gateway user name and password, one
 * host name, and separate port and TLS choices for HTTP and IMAP. Every value is set once in the
 * constructor and is read-only afterward.
 */
namespace Zaltavex.ExchangeMigratorDefs.Utils
{
    public class LoginCredentials
    {
        public string Username { get; }
        public string Password { get; }
        public string GwUser { get; }
        public string GwPass { get; }

        public string Hostname { get; }

        public int HttpPort { get; }
        public bool HttpUseTls { get; }

        public int ImapPort { get; }
        public bool ImapUseTls { get; }
        public bool ImapTrustCertificate { get; }

        /// <summary>
        /// Arguments are positional, and the gateway user and password come last, after the IMAP
        /// flags, so callers must pass them in that order.
        /// </summary>
        public LoginCredentials(
            string username,
            string password,
            string hostname,
            int httpPort,
            bool httpUseTls,
            int imapPort,
            bool imapUseTls,
            bool imapTrustCertificate,
            string gwUser,
            string gwPass
            )
        {
            Username = username;
            Password = password;
            Hostname = hostname;
            HttpPort = httpPort;
            HttpUseTls = httpUseTls;
            ImapPort = imapPort;
            ImapUseTls = imapUseTls;
            ImapTrustCertificate = imapTrustCertificate;
            GwUser = gwUser;
            GwPass = gwPass;
        }
    }
}
