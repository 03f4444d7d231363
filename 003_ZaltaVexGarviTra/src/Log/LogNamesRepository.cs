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

        /// <summary>{0} is the time, {1} the log name; used for a rotated file.</summary>
        public static string FileNameFormat { get; set; } = "{0:yyyy_MM_dd_HH_mm_ss}__{1}.txt";
        public static Regex RgxLogFileName { get; set; }
        public static string DateFileNameFormat { get; set; } = "{0:yyyy-MM-dd}.txt";
        /// <summary>{0} is the run's start time, {1} the process id.</summary>
        public static string DirectoryNameFormat { get; set; } = "{0:yyyyMMdd}@{0:HHmmss}#{1}";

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
