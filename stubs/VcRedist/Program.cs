// Stand-in for vcredist_2015_x64.exe: records the VC++ 2015 x64 runtime as installed, in the registry key installers write.
using System;
using Microsoft.Win32;

namespace VcRedist
{
    static class Program
    {
        static int Main()
        {
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64"))
                {
                    key.SetValue("Version", "v14.0.24215.01");
                }
                Console.WriteLine("VC runtime v14.0.24215.01 installed");
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Installation failed: " + e.Message);
                return 1;
            }
        }
    }
}
