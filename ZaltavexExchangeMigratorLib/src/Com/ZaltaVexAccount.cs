using System;
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorLib.Com
{
    /// <summary>
    /// Looks accounts up on the target server. The admin login happens on the first Open; failures
    /// go to the status callback (false and the reason) instead of being thrown.
    /// </summary>
    public class ZaltaVexAccount
    {
        private LoginCredentials m_credentials;
        private Action<bool, string> m_status;
        private ZaltaVexApi m_api;
        private Logger.Helper m_log = new Logger.Helper("ZaltaVexAccount");

        public ZaltaVexAccount(LoginCredentials credentials, Action<bool, string> status)
        {
            m_credentials = credentials;
            m_status = status;
        }

        /// <summary>
        /// True only when the account of the (source) address exists on the target.
        /// </summary>
        public bool Open(string address)
        {
            try
            {
                if (m_api == null)
                    m_api = new ZaltaVexApi(m_credentials);

                bool exists = m_api.AccountExists(MigratedItem.NormalizeTargetName(address));
                m_status(true, address + (exists ? " exists" : " does not exist") + " on the target");
                return exists;
            }
            catch (Exception ex)
            {
                m_log.WriteLog(LogLevel.Error, "Cannot look up " + address + ": " + ex.Message);
                m_status(false, ex.Message);
                return false;
            }
        }
    }
}
