/*
 * Parses command-line switches, sets up logging, and lets only one copy of the migrator run at a
 * time through a named system mutex. It then runs the main wizard form on an STA thread. Startup
 * and the form run inside a try, and a finally always waits for the migrator cores if the form was
 * created, saves statistics, stops the core and closes the logs, including on the already-running
 * path. Unhandled exceptions from the UI thread and from other threads are logged, shown in a box,
 * and end the process.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Core.ApplicationInternals;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms;
using Zaltavex.ExchangeMigratorDefs.Items.Stats;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.Com;
using Zaltavex.ExchangeMigratorLib.ExchangeAccess;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorConsole
{
    static class Program
    {
        static Mutex m_guardingMutex;
        private const int c_waitTime = 32;
        /// <summary>
        /// Writes back the recorded original values of two password export policy properties
        /// through ZaltaVexApi. Each one is written only when its original is non-empty, and the
        /// API is created only if at least one of them is set.
        /// </summary>
        private static void ResetPasswordExportSettings()
        {
            if (!String.IsNullOrEmpty(MigratorSettings.Instance.ExportUserPasswordOrig) || !String.IsNullOrEmpty(MigratorSettings.Instance.ExportAdminPasswordOrig))
            {

                LoginCredentials credentials = MigratorSettings.Instance.GetZaltaVexSourceLoginCredentials();
                var api = new ZaltaVexApi(credentials);
                if (!String.IsNullOrEmpty(MigratorSettings.Instance.ExportUserPasswordOrig))
                {
                    api.SetProperty("C_Accounts_Policies_Pass_DenyExport", MigratorSettings.Instance.ExportUserPasswordOrig);
                }

                if (!String.IsNullOrEmpty(MigratorSettings.Instance.ExportAdminPasswordOrig))
                {
                    api.SetProperty("C_Accounts_Policies_Pass_AllowAdminPass", MigratorSettings.Instance.ExportAdminPasswordOrig);
                }
            }
        }
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Set by "--initfile" so that the next argument is consumed as the init file path,
            // even if it looks like a switch; a trailing "--initfile" reads nothing.
            bool wait = false;
            foreach (var arg in args)
            {
                if (wait)
                {
                    MigratorSettings.Instance.ReadInitFile(arg);
                    wait = false;
                    continue;
                }

                if (arg == "--sleep")
                {
                    Thread.Sleep(1000);
                }
                else if (arg == "--notrace")
                {
                    ExTraceListener.EnableTrace = false;
                }

                // This chain is separate from the one above, so each argument is tested by both.
                // Later switches win, so "--notrace --trace" leaves tracing on.
                if (arg == "--trace")
                {
                    ExTraceListener.EnableTrace = true;
                }
                else if (arg == "--initfile")
                {
                    wait = true;
                }
                else if (arg == "--silent")
                {
                    MigratorSettings.Instance.SilentMode = true;
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Thread.CurrentThread.Name = "Migrator Console";
            // Logs are configured before the try so that the catch and finally blocks can write to
            // them.
            AppCore.Instance.ConfigureLogs();
            AppCore.Instance.OpenMemoryLog();
            FormWizardMain mainForm = null;

            try
            {
                if (GetGuardingMutex())
                {
                    AppCore.Instance.DoLog(Application.ProductName.ToUpperInvariant());
                    AppCore.Instance.DoLog(string.Format("Application started on {0}", DateTime.Now));
                    AppCore.Instance.StartApplication();

                    AppCore.Instance.DoLog("Handlers associated");
                    AppCore.Instance.DoLog(@"Current migrator version: " + Application.ProductVersion);
                    AppCore.Instance.DoLog(@"Current runtime version: " + Environment.Version);

                    // The handlers are attached only after the core has started, so exceptions
                    // before this point go to the catch below instead.
                    Application.ApplicationExit += OnApplicationExit;
                    Application.ThreadException += OnThreadUnhandledException;
                    AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                    mainForm = new FormWizardMain();
                    Application.Run(mainForm);
                    // Reached only when Run returns normally; the exception path skips the
                    // release.
                    ReleaseGuardingMutex();
                }
                else
                {
                    // Passing false shows the text as is rather than looking it up through
                    // TextTranslator.
                    ShowCriticalException(@"Migrator is already running", false);
                }
            }
            catch (Exception ex)
            {
                string report = string.Format("{0}\n{1}", ex.Message, ex.StackTrace);
                AppCore.Instance.DoLog(report);
                MessageBox.Show(report, @"An error occured", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // mainForm is null when another instance was running or startup threw, so the wait
                // is skipped in those cases.
                if (mainForm != null)
                {
                    mainForm.WaitForMigratorCores();
                }

                Statistics.Instance.SaveAndReset(AppCore.LogsDir);
                AppCore.Instance.StopApplication();
                AppCore.Instance.CloseLogs();
            }
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
            AppCore.Instance.DoLog("Application called OnApplicationExit");
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ReportUnhandledException(e.ExceptionObject);
        }

        private static void OnThreadUnhandledException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            ReportUnhandledException(e.Exception);
        }

        private static void ReleaseGuardingMutex()
        {
            if (m_guardingMutex != null)
            {
                // Release is valid only here, because it is called only on the path where
                // GetGuardingMutex returned true and this thread took ownership at creation.
                m_guardingMutex.ReleaseMutex();
                NamedMutexStandIn.Release(@"ZaltavexExchangeMigratorGuardingMutex");
            }
        }

        private static bool GetGuardingMutex()
        {
            bool createdNew;
            // With initiallyOwned set to true, createdNew is true only when this call created the
            // mutex, so the creator holds it for the whole run.
            m_guardingMutex = new Mutex(true, @"ZaltavexExchangeMigratorGuardingMutex", out createdNew);
            GC.KeepAlive(m_guardingMutex);
            // The && operator short-circuits, so NamedMutexStandIn.Acquire is called only when
            // this process created the mutex. Both must succeed for the run to go ahead.
            return createdNew && NamedMutexStandIn.Acquire(@"ZaltavexExchangeMigratorGuardingMutex");
        }
        /// <summary>
        /// Handles unhandled exceptions from both handlers. For an Exception it logs the stack
        /// trace and shows the message; any other object is shown through ToString. It closes both
        /// loggers itself before showing the box, then ends the process with exit code -1.
        /// </summary>
        static void ReportUnhandledException(object obj)
        {
            string message;
            var e = obj as Exception;

            if (e != null)
            {
                message = e.Message;
                AppCore.Instance.DoLog(e.StackTrace);
            }
            else
            {
                message = obj.ToString();
            }

            AppCore.Instance.DoLog(message);
            AppCore.Instance.CloseLogs();
            Logger.Registrator.Instance.Close();
            ShowCriticalException(message, false);
            Environment.Exit(-1);
        }

        private static void ShowCriticalException(string message, bool localized)
        {
            // When localized is true, message is treated as a TextTranslator key; every call shown
            // passes false.
            MessageBox.Show(localized ? Localization.TextTranslator.Instance.GetText(message) : message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
