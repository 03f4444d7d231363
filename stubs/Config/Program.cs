// Stand-in for Config.exe: registers the RcpClientWrapper8Lib.dll of its own folder as the RCP client wrapper COM class.
using System;
using Microsoft.Win32;
using RcpClientWrapperImport;

namespace Config
{
    static class Program
    {
        static int Main()
        {
            try
            {
                var path = typeof(RcpClientWrapper8).Assembly.Location;
                using (var key = Registry.LocalMachine.CreateSubKey(RcpClientWrapper8.RegistrationKey))
                {
                    key.SetValue("", path);
                }
                Console.WriteLine("Registered " + path);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Registration failed: " + e.Message);
                return 1;
            }
        }
    }
}
