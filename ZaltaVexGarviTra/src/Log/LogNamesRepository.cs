using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Zaltavex.GarviTra.Log
{
    /// <summary>
    /// Name formats of the log files and of the folder that holds one run's logs.
    /// </summary>
    public static class LogNamesRepository
    {
        private static DateTime? m_runTime;

        public static string FileNameFormat { get; set; }
        public static Regex RgxLogFileName { get; set; }
        public static string DateFileNameFormat { get; set; }
        /// <summary>{0} is the run's start time, {1} the process id.</summary>
        public static string DirectoryNameFormat { get; set; }

        /// <summary>
        /// The run's log folder under baseDirectory. The run keeps one start time, so the folder
        /// name stays the same when only the base changes, unless newRun asks for a new one.
        /// </summary>
        public static string GetDirectoryName(string baseDirectory, bool newRun)
        {
            if (newRun || m_runTime == null)
            {
                m_runTime = DateTime.Now;
            }
            return Path.Combine(baseDirectory, string.Format(DirectoryNameFormat, m_runTime.Value, Process.GetCurrentProcess().Id));
        }
    }
}
