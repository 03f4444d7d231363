// Stand-in for a Windows named mutex across processes: Mono keeps named mutexes inside one process, so there a file
// in the temp folder that holds the owner's process id marks the running instance. Compiled into the console.
using System;
using System.Diagnostics;
using System.IO;

namespace Zaltavex.ExchangeMigratorConsole
{
    internal static class NamedMutexStandIn
    {
        private static string PathOf(string name)
        {
            return Path.Combine(Path.GetTempPath(), name + ".pid");
        }

        /// <summary>
        /// True when no other living process holds the name; the name is then held by this one.
        /// </summary>
        public static bool Acquire(string name)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return true;
            }
            string path = PathOf(name);
            if (File.Exists(path) && int.TryParse(File.ReadAllText(path), out int owner) && owner != Process.GetCurrentProcess().Id)
            {
                try
                {
                    if (!Process.GetProcessById(owner).HasExited)
                    {
                        return false;
                    }
                }
                catch (ArgumentException)
                {
                }
            }
            File.WriteAllText(path, Process.GetCurrentProcess().Id.ToString());
            return true;
        }

        public static void Release(string name)
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                File.Delete(PathOf(name));
            }
        }
    }
}
