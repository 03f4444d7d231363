// Stand-in for the RCP client wrapper COM class: it exists only while registered (by the Config.exe stand-in).
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace RcpClientWrapperImport
{
    [Guid("6F1D3C2A-8B4E-4C71-9A55-2E7B0D9C4A13")]
    public class RcpClientWrapper8 : IRcpClientWrapper8
    {
        /// <summary>
        /// The class registration that Config.exe writes; its default value is the library's path.
        /// </summary>
        public static readonly string RegistrationKey = @"SOFTWARE\Classes\CLSID\{" + typeof(RcpClientWrapper8).GUID + @"}\InprocServer32";

        private readonly string m_path;
        private ILogCallback m_logCallback;

        /// <summary>
        /// Fails as CoCreateInstance does when the class is not registered or its library is gone.
        /// </summary>
        public RcpClientWrapper8()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(RegistrationKey))
            {
                m_path = key?.GetValue("") as string;
            }
            if (string.IsNullOrEmpty(m_path))
            {
                throw new COMException("Class not registered (Exception from HRESULT: 0x80040154 (REGDB_E_CLASSNOTREG))", unchecked((int)0x80040154));
            }
            if (!File.Exists(m_path))
            {
                throw new COMException("The specified module could not be found. (Exception from HRESULT: 0x8007007E)", unchecked((int)0x8007007E));
            }
        }

        public void SetLogCallback(ILogCallback logCallback)
        {
            m_logCallback = logCallback;
            Log("Log callback set");
        }

        public void GetMyName(ref string name)
        {
            name = m_path;
            Log("GetMyName: " + name);
        }

        public bool GetMyVersion(out string version)
        {
            version = FileVersionInfo.GetVersionInfo(m_path).FileVersion;
            Log("GetMyVersion: " + version);
            return version != null;
        }

        private void Log(string message)
        {
            m_logCallback?.Log(message);
        }
    }
}
