using System.Net;
using System.Net.Security;

namespace Zaltavex.ExchangeMigratorLib.Utils
{
    /// <summary>
    /// Switches the process-wide server certificate check of the HTTPS clients off (always trust)
    /// and on again.
    /// </summary>
    public static class Validation
    {
        private static bool AcceptAll(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors errors)
        {
            return true;
        }

        public static void ReWireValidation()
        {
            ServicePointManager.ServerCertificateValidationCallback = AcceptAll;
        }

        public static void UnWireValidation()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
        }
    }
}
