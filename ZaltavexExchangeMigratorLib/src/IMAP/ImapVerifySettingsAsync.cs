using System;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorLib.IMAP
{
    /// <summary>
    /// Logs in to the source IMAP server as the admin user with the master password; the server's or
    /// the connection's error lands in the error list.
    /// </summary>
    public class ImapVerifySettingsAsync : AsyncOperationBase
    {
        private Logger.Helper m_log = new Logger.Helper("ImapVerifySettingsAsync");

        protected override void DoOperation()
        {
            var settings = MigratorSettings.Instance;
            try
            {
                using (var client = new IwImapClient())
                {
                    client.Connect(settings.SollevanHost, settings.SollevanImapPort, settings.SollevanImapUseTls, settings.SollevanImapAlwaysTrust);
                    client.Login(settings.SollevanUsername, settings.ImapMasterPassword);
                }
                m_log.WriteLog(LogLevel.Normal, "IMAP login succeeded");
            }
            catch (Exception ex)
            {
                m_log.WriteLog(LogLevel.Error, "IMAP login failed: " + ex);
                m_errors.Add(ex.Message);
            }
        }
    }
}
