/*
 * Process-wide singleton for application start and stop, logging setup, and checks and installers
 * for two native prerequisites: the COM RCP client wrapper library and the VC++ 2015 x64 runtime.
 * ConfigureLogs fills LogsDir, which OpenFileLog passes to the logger, so ConfigureLogs must run
 * first. The Check methods log any failure and return false. UpdateRcpWrapper and InstallVCRuntime
 * run executables from the program's folder, block until they exit and report failures in message
 * boxes.
 */
using System;
using System.Runtime.InteropServices;
using Zaltavex.ExchangeMigratorConsole.Localization;
using Zaltavex.ExchangeMigratorConsole.Tools;
using Zaltavex.GarviTra.Log;
using RcpClientWrapperImport;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorLib.ZaltaVex;
using static Zaltavex.GarviTra.Log.Logger;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorLib.IMAP;
using Microsoft.Win32;
using System.Text;

namespace Zaltavex.ExchangeMigratorConsole.Core.ApplicationInternals
{
  public class AppCore 
  {
    /// <summary>
    /// Buffer capacity in characters for GetShortPathName.
    /// </summary>
    private const int MAX_PATH = 255;
    /// <summary>
    /// Win32 call that converts a long path to its 8.3 short form, for example a "Program Files"
    /// folder may become "PROGRA~1".
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern int GetShortPathName(
    [MarshalAs(UnmanagedType.LPTStr)]
    string path,
    [MarshalAs(UnmanagedType.LPTStr)]
    StringBuilder shortPath,
    int shortPathLength);

    Helper m_log = new Helper("Application");

    private AppCore()
    {
    }

    /// <summary>
    /// Nested's static field is set by the CLR type initializer, which runs once and is
    /// thread-safe. The private constructor means this is the only instance.
    /// </summary>
    public static AppCore Instance
    {
      get { return Nested.instance; }
    }

    /// <summary>
    /// Null until ConfigureLogs sets it.
    /// </summary>
    public static string LogsDir { get; set; }

    public void StartApplication()
    {
      ImageHelper.Instance.Initialize();
      TextTranslator.Instance.Initialize(
        Utils.GetStream("Zaltavex.ExchangeMigratorConsole.Resources.English.xml"));
    }

    public void StopApplication()
    {
      JournalOperator.Instance.Close();

      //Shut down IMAP connection in order to let application to close properly
      IwImapClient.FinalizeIdleThread();
    }

    public void ConfigureLogs()
    {
      // {0} is a timestamp formatted down to seconds, and {1} is a second argument supplied by the
      // logging library. The regex accepts only names shaped like DateFileNameFormat's output:
      // four digits, two digits, two digits, ".txt".
      LogNamesRepository.FileNameFormat = "{0:yyyy_MM_dd_HH_mm_ss}__{1}.txt";
      LogNamesRepository.RgxLogFileName = new System.Text.RegularExpressions.Regex(@"^[0-9]{4}-[0-9]{2}-[0-9]{2}.txt$");
      LogNamesRepository.DateFileNameFormat = "{0:yyyy-MM-dd}.txt";
      LogNamesRepository.DirectoryNameFormat ="{0:yyyyMMdd}@{0:HHmmss}#{1}";
      // The log directory sits under a "Logs" folder beside the executable, and its name follows
      // DirectoryNameFormat (date@time#{1}).
      LogsDir = LogNamesRepository.GetDirectoryName(System.IO.Path.Combine(Application.StartupPath, "Logs"), false);
      Logger.Instance.SetLogLevel(LogLevel.Debug);
      Logger.Instance.Enabled = true;
      Logger.Instance.Rotate = false;
      // 1024 * 1024 * 100 = 104,857,600 bytes, which is 100 MiB.
      Logger.Instance.RotateBySize = (long)1024 * 1024 * 100;
      Logger.Instance.LogThreadId = false;
      Logger.Instance.TrimMessage = false;
      Logger.Instance.LogPriority = true;
    }

    /// <summary>
    /// This attribute lets the catch below receive corrupted-state exceptions such as access
    /// violations, which .NET Framework otherwise does not pass to managed handlers. A wrapper that
    /// lacks GetMyVersion can fault that way, and the fault is rethrown as a plain Exception.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    private string GetRcpVersion(IRcpClientWrapper8 rcpClient)
    {
      try
      {
        string version;
        rcpClient.GetMyVersion(out version);
        return version;
      }
      catch (Exception)
      {
        throw new Exception("There is no GetMyVersion() method");
      }
    }

    /// <summary>
    /// Returns true when the registered COM wrapper reports a path equal to the long or short path
    /// of RcpClientWrapper8Lib.dll beside the executable, or a version equal to that file's
    /// FileVersion. Any exception, including an unregistered COM class or a missing file, is logged
    /// and yields false, even when the paths would have matched.
    /// </summary>
    public bool CheckRcpWrapper()
    {
      try
      {
        var expectedLongFileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RcpClientWrapper8Lib.dll");

        var shortName = new StringBuilder(MAX_PATH);
        // The return value is not checked, so the comparison below uses whatever the buffer holds.
        GetShortPathName(expectedLongFileName, shortName, MAX_PATH);
        var expectedShortFileName = shortName.ToString();

        string realRcpPath = string.Empty;
        IRcpClientWrapper8 rcpClient = new RcpClientWrapper8();
        rcpClient.SetLogCallback(new RcpLogCallback("RCP Test"));
        rcpClient.GetMyName(ref realRcpPath);

        var rcpLibVersion = this.GetRcpVersion(rcpClient);
        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(expectedLongFileName);

        m_log.WriteLog(LogLevel.Debug, "Expected long RCP lib path: " + expectedLongFileName + ", expected short RCP lib path: " + expectedShortFileName + ", path from RCP lib: " + realRcpPath);
        // string.Equals is ordinal and case-sensitive, so a path that differs only in letter case
        // does not match.
        return expectedLongFileName.Equals(realRcpPath) || expectedShortFileName.Equals(realRcpPath) || rcpLibVersion.Equals(fvi.FileVersion);
      }
      catch (Exception e)
      {
        m_log.WriteLog(LogLevel.Debug, "Failed to open RCP Wrapper. Error: " + e.Message);
        return false;
      }
    }

    /// <summary>
    /// Runs Config.exe elevated: the "runas" verb works only with UseShellExecute set to true.
    /// Declining the elevation prompt makes Start throw, and the catch below reports it.
    /// </summary>
    public void UpdateRcpWrapper()
    {
      var directory = Path.GetDirectoryName(Application.ExecutablePath);

      Process hModifyProcess = new Process();
      hModifyProcess.StartInfo.FileName = Path.Combine(directory, "Config.exe");
      hModifyProcess.StartInfo.Verb = "runas";
      hModifyProcess.StartInfo.UseShellExecute = true;
      hModifyProcess.StartInfo.CreateNoWindow = true;
      try
      {
        bool started = hModifyProcess.Start();
        if (!started)
        {
          MessageBox.Show("Failed to start registration process", "RCP Client Wrapper registration", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
      }
      catch (Exception e)
      {
        MessageBox.Show("Failed to start registration process. Error: " + e.Message, "RCP Client Wrapper registration", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      // Blocks the calling thread, usually the UI thread, until Config.exe exits.
      hModifyProcess.WaitForExit();

      if (hModifyProcess.ExitCode != 0)
      {
        MessageBox.Show("Registration process failed", "RCP Client Wrapper registration", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
    }

    /// <summary>
    /// Uses the same launch, wait and exit-code pattern as UpdateRcpWrapper, but without the
    /// "runas" verb.
    /// </summary>
    public void InstallVCRuntime()
    {
      var directory = Path.GetDirectoryName(Application.ExecutablePath);

      Process hModifyProcess = new Process();
      hModifyProcess.StartInfo.FileName = Path.Combine(directory, "vcredist_2015_x64.exe");
      hModifyProcess.StartInfo.UseShellExecute = true;
      hModifyProcess.StartInfo.CreateNoWindow = true;
      try
      {
        bool started = hModifyProcess.Start();
        if (!started)
        {
          MessageBox.Show("Failed to start installation of VC runtime", "VC runtime installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
      }
      catch (Exception e)
      {
        MessageBox.Show("Failed to start installation of VC runtime. Error: " + e.Message, "VC runtime installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      hModifyProcess.WaitForExit();

      if (hModifyProcess.ExitCode != 0)
      {
        MessageBox.Show("Installation of VC runtime failed", "VC runtime installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
    }

    /// <summary>
    /// Returns true only when the key exists and has a non-empty "Version" value. Registry
    /// exceptions are passed on to CheckVCRuntime.
    /// </summary>
    private bool CheckVCRuntimeRegistry(string registryVcRuntimePath)
    {
      using (RegistryKey key = Registry.LocalMachine.OpenSubKey(
        registryVcRuntimePath))
      {
        if (key != null)
        {
          var regObject = key.GetValue("Version");
          if (regObject != null)
          {
            var version = regObject.ToString();
            if (!String.IsNullOrEmpty(version))
            {
              m_log.WriteLog(LogLevel.Debug, "Installed VC runtime version: " + version);
              return true;
            }
          }
        }
      }
      return false;
    }

    public bool CheckVCRuntime()
    {
      // Stays false if either registry read throws.
      bool installed = false;
      try
      {
        // 64-bit
        installed = CheckVCRuntimeRegistry(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\14.0\VC\Runtimes\x64")
          // 32-bit
          || CheckVCRuntimeRegistry(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64");

        if (!installed)
        {
          m_log.WriteLog(LogLevel.Debug, "VC runtime was not found");
        }
      }
      catch (Exception e)
      {
        m_log.WriteLog(LogLevel.Debug, "Failed to check VC runtime version. Error: " + e.Message);
      }

      return installed;
    }

    /// <summary>
    /// Creates an in-memory log and opens it, in that order.
    /// </summary>
    public void OpenMemoryLog()
    {
      Logger.Instance.CreateMemoryLog();
      Logger.Instance.Open();
    }

    public void OpenFileLog()
    {
      // Uses LogsDir, so ConfigureLogs must have run first.
      Logger.Instance.CreateLog(AppCore.LogsDir, "all.txt");
    }

    public void CloseLogs()
    {
      Logger.Instance.Close();
    }

    /// <summary>
    /// Writes at Debug level through the "Application" helper.
    /// </summary>
    public void DoLog(string message)
    {
      if (this.m_log != null)
      {
        this.m_log.WriteLog(LogLevel.Debug, message);
      }
    }

    private class Nested
    {
      internal static readonly AppCore instance = new AppCore();
    }
  }
}
