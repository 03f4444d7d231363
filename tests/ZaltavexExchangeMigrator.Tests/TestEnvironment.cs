using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using RcpClientWrapperImport;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Core.ApplicationInternals;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Database;
using Zaltavex.ExchangeMigratorJournal.Settings;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zaltavex.ExchangeMigrator.Tests
{
    /// <summary>
    /// The program's start path (logs, texts, icons) once per test run, a fresh journal per test,
    /// and the stand-ins' values that stubs/start prints.
    /// </summary>
    public static class TestEnvironment
    {
        public const string SourceAdmin = "admin@example.com";
        public const string SourcePassword = "admin-secret";
        public const string MasterPassword = "master-secret";
        public const string TargetAdmin = "admin@target.test";
        public const string TargetPassword = "target-secret";

        private static bool s_started;

        public static void Start()
        {
            if (s_started)
            {
                return;
            }
            s_started = true;
            AppCore.Instance.ConfigureLogs();
            AppCore.Instance.OpenMemoryLog();
            AppCore.Instance.StartApplication();
        }

        /// <summary>
        /// Opens a new journal in a new folder, as page 1 does, and returns the folder.
        /// </summary>
        public static string NewJournal()
        {
            Start();
            string folder = Path.Combine(Path.GetTempPath(), "migrator-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            OpenJournal(folder);
            return folder;
        }

        public static void OpenJournal(string folder)
        {
            MigratorSettings.Instance.MigrationSource = MigrationSourceType.SollevanConnect;
            JournalOperator.Instance.Close();
            JournalOperator.Instance.Initialize(Path.Combine(folder, JournalDatabase.FileName));
        }

        /// <summary>
        /// The settings of pages 2 and 3 for the stand-ins.
        /// </summary>
        public static void UseStandIns()
        {
            var settings = MigratorSettings.Instance;
            settings.SollevanHost = "127.0.0.1";
            settings.SollevanAdminUseTls = true;
            settings.SollevanAdminAlwaysTrust = true;
            settings.SollevanUsername = SourceAdmin;
            settings.SollevanPassword = SourcePassword;
            settings.ImapMasterPassword = MasterPassword;
            settings.SollevanImapPort = 10143;
            settings.ZaltavexServerLocation = "127.0.0.1";
            settings.ZaltavexServerAdminUsername = TargetAdmin;
            settings.ZaltavexServerAdminPassword = TargetPassword;
            settings.ZaltavexServerHttpPort = 4041;
            settings.ZaltavexServerHttpUseTls = true;
            settings.ZaltavexServerHttpAlwaysTrust = true;
            settings.ZaltavexServerImapPort = 11143;
            settings.ZaltavexServerImapAlwaysTrust = true;
            ExchangeMigratorLib.Utils.Validation.ReWireValidation();
        }

        /// <summary>
        /// Runs the window's message loop until the condition holds.
        /// </summary>
        public static void PumpUntil(Func<bool> condition, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out waiting");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers the next modal dialog of type T with the result and returns the text it showed.
        /// </summary>
        public static System.Collections.Generic.List<string> AnswerDialogs<T>(DialogResult result) where T : Form
        {
            var texts = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (var dialog in Application.OpenForms.OfType<T>().Where(form => form.Modal).ToList())
                {
                    texts.Add(string.Join("\n", dialog.Controls.Find("lbMainText", true).Select(label => label.Text)));
                    dialog.DialogResult = result;
                    timer.Stop();
                }
            };
            timer.Start();
            return texts;
        }

        /// <summary>
        /// A page shown in a window of its own, as the wizard shows it, with the wizard as parent.
        /// </summary>
        public static T ShowPage<T>(T page) where T : UserControl, Zaltavex.ExchangeMigratorConsole.Interfaces.IPage
        {
            page.PageParent = new Zaltavex.ExchangeMigratorConsole.Gui.Forms.FormWizardMain();
            var form = new Form { Width = 900, Height = 700 };
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            form.Show();
            page.Init();
            Application.DoEvents();
            return page;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }
    }

    /// <summary>
    /// The machine state of the Windows stand-ins: none ran (Reset), or one ran (Run).
    /// </summary>
    public static class WindowsStandIns
    {
        public static void Reset()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Path.GetDirectoryName(RcpClientWrapper8.RegistrationKey), false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64", false);
        }

        public static void Run(string program)
        {
            string folder = Path.GetDirectoryName(typeof(RcpClientWrapper8).Assembly.Location);
            using (var process = Process.Start(new ProcessStartInfo("mono", Path.Combine(folder, program)) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
