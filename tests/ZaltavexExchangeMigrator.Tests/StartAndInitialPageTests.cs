/*
 * Tests of the wizard's start and first page, and of journal storage. Most tests open a fresh
 * journal in a new temp folder. Some reopen the same folder to read back what was written to disk.
 * The last two depend on registry state that WindowsStandIns resets and that running an installer
 * changes.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Controls;
using Zaltavex.ExchangeMigratorConsole.Core.ApplicationInternals;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigrator.Tests
{
    public class StartAndInitialPageTests
    {
        /// <summary>
        /// The window shows seven progress bars in this order, with their label texts, and installs
        /// PageInitialInfo as the first control of panelPage.
        /// </summary>
        [Fact]
        public void StartInstallsFirstPageWithSevenBars()
        {
            TestEnvironment.NewJournal();
            using (var form = new FormWizardMain())
            {
                var bars = TestEnvironment.Find<TableLayoutPanel>(form, "tableBars").Controls.OfType<BarPanel>().ToList();
                Assert.Equal(7, bars.Count);
                Assert.Equal(new[] { "Information", "Source", "Target", "Selection", "Review", "Migration", "Summary" },
                    bars.Select(bar => TestEnvironment.Find<Label>(bar, "lbText").Text));
                Assert.IsType<PageInitialInfo>(TestEnvironment.Find<Panel>(form, "panelPage").Controls[0]);
            }
        }

        /// <summary>
        /// The password is read back unchanged after closing and reopening, while the raw settings
        /// value differs from the plain text, so it is kept encoded in the journal.
        /// </summary>
        [Fact]
        public void PasswordsSurviveClosingAndReopeningTheJournal()
        {
            string folder = TestEnvironment.NewJournal();
            Assert.True(File.Exists(Path.Combine(folder, "sollevan-journal.mig")));
            MigratorSettings.Instance.SollevanPassword = "s3cret pass";
            MigratorSettings.Instance.Save();
            // Save and then Close come before reopening, so the value must come back from the
            // journal file.
            JournalOperator.Instance.Close();

            TestEnvironment.OpenJournal(folder);

            Assert.Equal("s3cret pass", MigratorSettings.Instance.SollevanPassword);
            Assert.NotEqual("s3cret pass", MigratorSettings.Instance.Settings["sollevan_password"]);
        }

        /// <summary>
        /// The second, identical AddSubscribed is the failing command. The user added after it must
        /// still be written, and the subscription appears only once after reopening.
        /// </summary>
        [Fact]
        public void JournalSkipsAFailingCommandAndWritesTheRest()
        {
            string folder = TestEnvironment.NewJournal();
            JournalOperator.Instance.AddUser("carol@example.com");
            JournalOperator.Instance.AddSubscribed("carol@example.com", "Shared/news");
            JournalOperator.Instance.AddSubscribed("carol@example.com", "Shared/news");
            JournalOperator.Instance.AddUser("dave@sample.org");

            TestEnvironment.OpenJournal(folder);

            Assert.True(JournalOperator.Instance.UserExists("carol@example.com"));
            Assert.True(JournalOperator.Instance.UserExists("dave@sample.org"));
            Assert.Equal(new[] { "Shared/news" }, JournalOperator.Instance.GetAlreadySubscribed("carol@example.com"));
        }

        /// <summary>
        /// Each log level maps to a combo position, Error 0 through Debug 4, and Action must store
        /// the same level it showed.
        /// </summary>
        [Theory]
        [InlineData(LogLevel.Error, 0)]
        [InlineData(LogLevel.High, 1)]
        [InlineData(LogLevel.Normal, 2)]
        [InlineData(LogLevel.Low, 3)]
        [InlineData(LogLevel.Debug, 4)]
        public void LogLevelComboShowsAndStoresTheSameLevel(LogLevel level, int index)
        {
            string folder = TestEnvironment.NewJournal();
            MigratorSettings.Instance.InitLogLevel = level;
            using (var form = new FormWizardMain())
            {
                var page = (PageInitialInfo)TestEnvironment.Find<Panel>(form, "panelPage").Controls[0];
                Assert.Equal(index, TestEnvironment.Find<ComboBox>(form, "CbLogLevel").SelectedIndex);
                // Both folder fields are set to the journal's folder and a Logs folder inside it
                // before Action runs.
                TestEnvironment.Find<TextBox>(form, "TbPath").Text = folder;
                TestEnvironment.Find<TextBox>(form, "TbLogsFolder").Text = Path.Combine(folder, "Logs");

                page.Action();
                // Action finishes asynchronously, so the loop is pumped until the page is enabled
                // again.
                TestEnvironment.PumpUntil(() => page.Enabled);

                Assert.Equal(level, MigratorSettings.Instance.CurrentLogLevel);
            }
        }

        [Fact]
        public void MissingMigrationFolderTurnsPinkAndBlocksNext()
        {
            TestEnvironment.NewJournal();
            // The runtime installer runs before the window opens.
            WindowsStandIns.Run("vcredist_2015_x64.exe");
            using (var form = new FormWizardMain())
            {
                var page = (PageInitialInfo)TestEnvironment.Find<Panel>(form, "panelPage").Controls[0];
                var path = TestEnvironment.Find<TextBox>(form, "TbPath");
                // The folder name is fixed under the temp path and is expected not to exist.
                path.Text = Path.Combine(Path.GetTempPath(), "no-such-folder-here");

                Assert.False(page.Next());
                Assert.Equal(System.Drawing.Color.LightPink, path.BackColor);
            }
        }

        /// <summary>
        /// Start only, with no journal. Reset deletes the wrapper's registration key and the x64
        /// runtime key, so both checks fail. Running the runtime installer then makes only the
        /// runtime check pass.
        /// </summary>
        [Fact]
        public void VcRuntimeCheckPassesOnlyAfterItsInstallerRan()
        {
            TestEnvironment.Start();
            WindowsStandIns.Reset();
            Assert.False(AppCore.Instance.CheckRcpWrapper());
            Assert.False(AppCore.Instance.CheckVCRuntime());

            WindowsStandIns.Run("vcredist_2015_x64.exe");

            Assert.True(AppCore.Instance.CheckVCRuntime());
        }
    }
}
