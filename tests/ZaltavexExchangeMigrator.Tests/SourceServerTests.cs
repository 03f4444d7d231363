/*
 * Tests of the source-server checks and page. Run executes an operation with SyncOperation and
 * joins its errors with newlines, so an empty string means the check passed. Each check first
 * passes with the UseStandIns settings, then fails after one setting is spoiled. The page test
 * needs no server, because Next refuses before connecting.
 */
using System.Windows.Forms;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.IMAP;
using Zaltavex.ExchangeMigratorLib.SollevanConnect;

namespace Zaltavex.ExchangeMigrator.Tests
{
    public class SourceServerTests
    {
        /// <summary>
        /// Reads Errors after SyncOperation returns; several errors come back one per line.
        /// </summary>
        private static string Run(AsyncOperationBase operation)
        {
            operation.SyncOperation();
            return string.Join("\n", operation.Errors);
        }

        [Fact]
        public void AdminApiTestReportsSuccessOrTheServersReason()
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            Assert.Equal("", Run(new SollevanVerifySettingsAsync()));

            MigratorSettings.Instance.SollevanPassword = "wrong";
            // The expected text is the reason given by the server, passed through unchanged.
            Assert.Equal("Invalid user name or password", Run(new SollevanVerifySettingsAsync()));
        }

        [Fact]
        public void ImapTestLogsInWithTheMasterPassword()
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            Assert.Equal("", Run(new ImapVerifySettingsAsync()));

            MigratorSettings.Instance.ImapMasterPassword = "wrong";
            // The substring omits the first letter, so it matches both "Authentication" and
            // "authentication".
            Assert.Contains("uthentication failed", Run(new ImapVerifySettingsAsync()));
        }

        /// <summary>
        /// Only the empty host field turns pink; the filled username keeps the normal window
        /// colour, so the highlight is per field.
        /// </summary>
        [Fact]
        public void EmptyHostOrUserTurnsPinkAndBlocksNext()
        {
            TestEnvironment.NewJournal();
            var page = new PageSollevanConnect();
            page.PageParent = new FormWizardMain();
            page.Init();
            TestEnvironment.Find<TextBox>(page, "TbSollevanHost").Text = "";
            TestEnvironment.Find<TextBox>(page, "TbSollevanUsername").Text = "admin";
            TestEnvironment.Find<TextBox>(page, "TbSollevanPassword").Text = "pw";
            TestEnvironment.Find<TextBox>(page, "TbImapMasterPassword").Text = "pw";

            Assert.False(page.Next());
            Assert.Equal(System.Drawing.Color.LightPink, TestEnvironment.Find<TextBox>(page, "TbSollevanHost").BackColor);
            Assert.Equal(System.Drawing.SystemColors.Window, TestEnvironment.Find<TextBox>(page, "TbSollevanUsername").BackColor);
        }
    }
}
