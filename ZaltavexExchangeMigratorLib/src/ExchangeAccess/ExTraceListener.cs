using System;
using System.IO;
using Microsoft.Exchange.WebServices.Data;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorLib.ExchangeAccess
{
    /// <summary>
    /// Writes the EWS trace into ews-trace.txt in the folder given by SetTracePath, or into the
    /// log until a folder is given.
    /// </summary>
    public class ExTraceListener : ITraceListener
    {
        private static readonly object m_lock = new object();
        private static string m_traceFile;

        /// <summary>
        /// Read by ExchangeConnector when it builds a service.
        /// </summary>
        public static bool EnableTrace { get; set; }

        public static void SetTracePath(string directory)
        {
            lock (m_lock)
            {
                m_traceFile = Path.Combine(directory, "ews-trace.txt");
            }
        }

        public void Trace(string traceType, string traceMessage)
        {
            string line = $"[{traceType}] {traceMessage}";
            lock (m_lock)
            {
                if (m_traceFile == null)
                {
                    Logger.Instance.WriteLog(line);
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(m_traceFile));
                File.AppendAllText(m_traceFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {line}{Environment.NewLine}");
            }
        }
    }
}
