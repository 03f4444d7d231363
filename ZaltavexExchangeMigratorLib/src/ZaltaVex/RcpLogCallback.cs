using RcpClientWrapperImport;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorLib.ZaltaVex
{
    /// <summary>
    /// Receives the RCP client wrapper's log lines and writes them to the log under the given name.
    /// In namespace ZaltaVex because that is the library namespace AppCore imports for it.
    /// </summary>
    public class RcpLogCallback : ILogCallback
    {
        private Logger.Helper m_log;

        public RcpLogCallback(string name)
        {
            m_log = new Logger.Helper(name);
        }

        public void Log(string message)
        {
            m_log.WriteLog(LogLevel.Debug, message);
        }
    }
}
