/*
 * A wizard page that binds the Sollevan Connect administration and IMAP connection fields to the
 * shared MigratorSettings singleton. Init copies stored settings into the controls. Next and Back
 * copy them back and persist them, and Next also checks the required text boxes. Both test buttons
 * go through PerformTest, which saves, validates, tells the parent an operation is running and
 * starts an async verifier held in m_verifySettings. The completion handler then detaches, ends
 * the parent's operation state and shows the outcome in a dialog.
 */
using System;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Tools;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.IMAP;
using Zaltavex.ExchangeMigratorLib.SollevanConnect;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    public partial class PageSollevanConnect : UserControl, IPage
    {
        public PageSollevanConnect()
        {
            InitializeComponent();
        }

        #region IPage interface methods/properties

        public PageActionBase ActionBase { get; }
        public ExchangeMigratorDefs.Interfaces.IPageParent PageParent { get; set; }
        public bool IsActionAvailable => false;
        public string ActionMessage => null;
        public string LeftButtonText => Localization.TextTranslator.Instance.GetText("BTN_BACK");
        public string RightButtonText => Localization.TextTranslator.Instance.GetText("BTN_NEXT");
        public bool IsLeftButton { get; } = true;
        public bool IsRightButton { get; } = true;

        public void Action()
        {
        }

        /// <summary>
        /// Settings are saved before validation, so entered values persist even when validation
        /// fails and the page stays put.
        /// </summary>
        public bool Next()
        {
            SaveSettings();
            return VerifyContent();
        }

        public bool Back()
        {
            SaveSettings();
            return true;
        }

        public void Init()
        {
            // Controls are filled from stored settings before the parent is asked to move on
            // silently.
            LoadSettings();
            PageParent.SilentNext();
        }

        public bool AlternativeNextAction()
        {
            return false;
        }

        #endregion

        #region Private methods
        private void LoadSettings()
        {
            TbSollevanHost.Text = MigratorSettings.Instance.SollevanHost;
            ChbTrustAdminCert.Checked = MigratorSettings.Instance.SollevanAdminAlwaysTrust;
            // NumericUpDown rejects values outside the designer's 1 to 65535 range with an
            // exception, so a stored port of 0 would throw here.
            NudImapPort.Value = MigratorSettings.Instance.SollevanImapPort;
            ChbImapUseTls.Checked = MigratorSettings.Instance.SollevanImapUseTls;
            ChbImapAlwaysTrust.Checked = MigratorSettings.Instance.SollevanImapAlwaysTrust;
            TbSollevanUsername.Text = MigratorSettings.Instance.SollevanUsername;
            TbSollevanPassword.Text = MigratorSettings.Instance.SollevanPassword;
            TbImapMasterPassword.Text = MigratorSettings.Instance.ImapMasterPassword;
            // Any type other than None shows as checked, but saving writes back GroupAll. A stored
            // non-None type other than GroupAll therefore becomes GroupAll after the next save.
            CbPublicFolders.Checked = MigratorSettings.Instance.PublicFoldersMigration != PublicFoldersMigrationType.None;
            CbLdapDisable.Checked = MigratorSettings.Instance.SollevanLdapDisable;
        }

        private void SaveSettings()
        {
            MigratorSettings.Instance.SollevanHost = TbSollevanHost.Text;
            // The admin port and TLS use fixed values, not controls; only the admin trust flag
            // comes from the UI.
            MigratorSettings.Instance.SollevanAdminPort = 4040;
            MigratorSettings.Instance.SollevanAdminUseTls = true;
            MigratorSettings.Instance.SollevanAdminAlwaysTrust = ChbTrustAdminCert.Checked;
            MigratorSettings.Instance.SollevanImapPort = (int)NudImapPort.Value;
            MigratorSettings.Instance.SollevanImapUseTls = ChbImapUseTls.Checked;
            MigratorSettings.Instance.SollevanImapAlwaysTrust = ChbImapAlwaysTrust.Checked;
            MigratorSettings.Instance.SollevanLdapDisable = CbLdapDisable.Checked;

            MigratorSettings.Instance.SollevanUsername = TbSollevanUsername.Text;
            MigratorSettings.Instance.SollevanPassword = TbSollevanPassword.Text;
            MigratorSettings.Instance.ImapMasterPassword = TbImapMasterPassword.Text;
            MigratorSettings.Instance.PublicFoldersMigration = CbPublicFolders.Checked
                ? PublicFoldersMigrationType.GroupAll
                : PublicFoldersMigrationType.None;

            MigratorSettings.Instance.Save();

            // Certificate validation is rewired or unwired only from the admin trust flag, after
            // it has been persisted; the IMAP trust flag plays no part here.
            if (MigratorSettings.Instance.SollevanAdminAlwaysTrust)
                ExchangeMigratorLib.Utils.Validation.ReWireValidation();
            else
                ExchangeMigratorLib.Utils.Validation.UnWireValidation();
        }

        /// <summary>
        /// Verify fields content
        /// </summary>
        /// <returns>True if content is ok,false otherwise</returns>
        private bool VerifyContent()
        {
            // Both checks run before they are combined, so the IMAP box is still checked when a
            // Sollevan field fails.
            var verifySollevan = VerifySollevan();
            var verifyImap = VerifyImap();

            return verifyImap && verifySollevan;
        }

        private bool VerifyImap()
        {
            return Utils.VerifyTextBox(TbImapMasterPassword);
        }

        private bool VerifySollevan()
        {
            var verifyServer =
                Utils.VerifyTextBox(TbSollevanHost);
            // The call comes before the && so the username box is checked even when the host check
            // already failed.
            verifyServer = Utils.VerifyTextBox(TbSollevanUsername) && verifyServer;
            var verifyUser =
                Utils.VerifyTextBox(TbSollevanPassword);

            return verifyUser && verifyServer;
        }

        private void OnVerifySettingsAsyncOperationCompleted(object sender, ExchangeMigratorDefs.Utils.AsyncOperationBase.AsyncOperationCompletedEventArgs e)
        {
            Enabled = true;
            // The handler detaches from the finished operation before a later test replaces
            // m_verifySettings with a new instance.
            m_verifySettings.AsyncOperationCompleted -= OnVerifySettingsAsyncOperationCompleted;

            // An empty error list means success; otherwise only the first message is shown.
            var message = e.ErrorMessages.Count == 0
                ? "Sollevan Connect contacted, test succeeded"
                : "Sollevan Connect could not be contacted because: " + e.ErrorMessages[0];

            // The parent leaves its in-progress state before the modal dialog blocks this handler.
            PageParent.OperationEnded();

            using (var formCustomMessageBox = new FormCustomMessageBox(message, CustomMessageBoxButtons.Ok))
            {
                formCustomMessageBox.ShowDialog();
            }
        }

        private void PerformTest(string testName, Func<bool> verifyFn, Func<ExchangeMigratorDefs.Utils.AsyncOperationBase> constructor)
        {
            SaveSettings();
            // When validation fails, the method returns before the parent is told of any
            // operation, so no matching OperationEnded is needed.
            if (verifyFn.Invoke() == false)
                return;

            PageParent.OperationInProgress(testName);

            m_verifySettings = constructor();
            // The handler is attached before the operation begins, so it is in place whenever
            // completion is raised.
            m_verifySettings.AsyncOperationCompleted += OnVerifySettingsAsyncOperationCompleted;
            m_verifySettings.BeginAsyncOperation();
        }

        private void BtnTestSollevan_Click(object sender, EventArgs e)
        {
            PerformTest("Sollevan test", VerifySollevan, () => new SollevanVerifySettingsAsync());
        }

        private void BtnTestImapConnection_Click(object sender, EventArgs e)
        {
            PerformTest("IMAP test", VerifyImap, () => new ImapVerifySettingsAsync());
        }
        #endregion
    }
}
