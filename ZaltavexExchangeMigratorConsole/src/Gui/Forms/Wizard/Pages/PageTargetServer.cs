/*
 * Edits the target server's connection settings in a wizard page and checks them by logging in to
 * that server. The fields are filled from MigratorSettings on Init, and written back and saved on
 * Next, Back and the test button. The server check reads only the saved settings, so every path
 * that contacts the server saves first. Next and the test button both run ReadTargetServer on a
 * background worker with the page disabled, and its callback re-enables the page and reports the
 * outcome. Each save also switches certificate validation for the admin connection to match the
 * trust box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Tools;
using Zaltavex.ExchangeMigratorJournal.Enums;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.GarviTra.Api;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    public partial class PageTargetServer : UserControl, IPage
    {
        /// <param name="isTarget">True for the migration target, the only use in this program; the
        /// page always edits the ZaltavexServer* settings.</param>
        public PageTargetServer(bool isTarget)
        {
            InitializeComponent();
        }

        #region IPage interface methods/properties

        public PageActionBase ActionBase { get; } = new PageActionBase();
        public ExchangeMigratorDefs.Interfaces.IPageParent PageParent { get; set; }
        public bool IsActionAvailable => true;
        public string ActionMessage => "Reading ZaltaVex server settings ...";
        public string LeftButtonText => Localization.TextTranslator.Instance.GetText("BTN_BACK");
        public string RightButtonText => Localization.TextTranslator.Instance.GetText("BTN_NEXT");
        public bool IsLeftButton { get; } = true;
        public bool IsRightButton { get; } = true;

        /// <summary>
        /// The migration needs the target's facts (GW super user, mail path), which are not kept in
        /// the journal, so Next reads them again; a failed login keeps the wizard on this page.
        /// </summary>
        public void Action()
        {
            // Disabled so the fields cannot change while the worker reads the settings; the
            // callback turns the page back on whether the read succeeds or fails.
            Enabled = false;
            ReadTargetServer(error =>
            {
                Enabled = true;
                // Set before OnActionCompleted is raised, so the flag already holds the outcome
                // when the completion is handled.
                ActionBase.IsActionSuccessful = error == null;
                if (error != null)
                    ShowMessage("ZaltaVex server could not be contacted because: " + error);
                ActionBase.OnActionCompleted();
            });
        }

        public bool Next()
        {
            // Saved before the check, so the entered values are kept even when verification fails
            // and the wizard stays on this page.
            SaveSettings();
            return VerifyContent();
        }

        public bool Back()
        {
            // Back never blocks, but the entries are still saved so they reappear when the page is
            // shown again.
            SaveSettings();
            return true;
        }

        public void Init()
        {
            // The fields show the stored settings each time Init runs, replacing anything typed
            // earlier that was not saved.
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
            TbZaltavexHost.Text = MigratorSettings.Instance.ZaltavexServerLocation;
            TbZaltavexUsername.Text = MigratorSettings.Instance.ZaltavexServerAdminUsername;
            TbZaltavexPassword.Text = MigratorSettings.Instance.ZaltavexServerAdminPassword;
            // NumericUpDown throws ArgumentOutOfRangeException when a stored port lies outside the
            // control's Minimum..Maximum range.
            NudHttpPort.Value = MigratorSettings.Instance.ZaltavexServerHttpPort;
            ChbHttpUseTls.Checked = MigratorSettings.Instance.ZaltavexServerHttpUseTls;
            ChbTrustAdminCert.Checked = MigratorSettings.Instance.ZaltavexServerHttpAlwaysTrust;
            NudImapPort.Value = MigratorSettings.Instance.ZaltavexServerImapPort;
            ChbImapUseTls.Checked = MigratorSettings.Instance.ZaltavexServerImapUseTls;
            ChbImapAlwaysTrust.Checked = MigratorSettings.Instance.ZaltavexServerImapAlwaysTrust;
        }

        private void SaveSettings()
        {
            MigratorSettings.Instance.ZaltavexServerLocation = TbZaltavexHost.Text;
            MigratorSettings.Instance.ZaltavexServerAdminUsername = TbZaltavexUsername.Text;
            MigratorSettings.Instance.ZaltavexServerAdminPassword = TbZaltavexPassword.Text;
            // The control holds a decimal, so it is cast to the settings' int port.
            MigratorSettings.Instance.ZaltavexServerHttpPort = (int)NudHttpPort.Value;
            MigratorSettings.Instance.ZaltavexServerHttpUseTls = ChbHttpUseTls.Checked;
            MigratorSettings.Instance.ZaltavexServerHttpAlwaysTrust = ChbTrustAdminCert.Checked;
            MigratorSettings.Instance.ZaltavexServerImapPort = (int)NudImapPort.Value;
            MigratorSettings.Instance.ZaltavexServerImapUseTls = ChbImapUseTls.Checked;
            MigratorSettings.Instance.ZaltavexServerImapAlwaysTrust = ChbImapAlwaysTrust.Checked;

            // Persisted on every call, including Back and the test button, not only when moving
            // on.
            MigratorSettings.Instance.Save();

            // The switch follows the saved flag each time, so clearing the box also undoes an
            // earlier ReWireValidation.
            if (MigratorSettings.Instance.ZaltavexServerHttpAlwaysTrust)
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
            var verify = Utils.VerifyTextBox(TbZaltavexHost);
            // Each VerifyTextBox call comes before the && so it runs for every box even after one
            // has failed; with the operands swapped, the later boxes would be skipped once verify
            // is false.
            verify = Utils.VerifyTextBox(TbZaltavexUsername) && verify;
            return Utils.VerifyTextBox(TbZaltavexPassword) && verify;
        }

        /// <summary>
        /// Logs in to the admin API (always HTTPS) on a worker thread and reads the server facts
        /// that the migration uses into the settings; done gets null or the error's message, on
        /// the UI thread.
        /// </summary>
        private void ReadTargetServer(Action<string> done)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                // Reads the saved settings and not the text boxes, so callers must run
                // SaveSettings first; this also keeps the worker thread away from the controls.
                var settings = MigratorSettings.Instance;
                var auth = new Authentication(settings.ZaltavexServerAdminUsername, settings.ZaltavexServerAdminPassword,
                    settings.ZaltavexServerLocation, settings.ZaltavexServerHttpPort.ToString());
                // PropertyAccess is a shared instance, so it is pointed at this login's session
                // before the query.
                PropertyAccess.Instance.Initialize(auth.Sid, auth);
                var facts = PropertyAccess.Instance.GetAccountProperties(new List<string>
                    { "C_Version", "C_OS", "C_System_Storage_Dir_MailPath", "C_GW_SuperUser", "C_GW_SuperPass" }, "val");

                // The facts are set on the settings object only; nothing in this method calls
                // Save.
                settings.ZaltavexServerVersion = facts["C_Version"];
                // Case-insensitive parse; an empty value or one that names no member of
                // ZaltaVexServerOs becomes Unknown instead of throwing.
                settings.ZaltavexServerOsType = Enum.TryParse(facts["C_OS"], true, out ZaltaVexServerOs os) ? os : ZaltaVexServerOs.Unknown;
                settings.ZaltavexServerMailPath = facts["C_System_Storage_Dir_MailPath"];
                settings.ZaltavexServerGwSuperUser = facts["C_GW_SuperUser"];
                settings.ZaltavexServerGwSuperPass = facts["C_GW_SuperPass"];
                Logger.Instance.WriteLog(LogLevel.Normal, string.Format("ZaltaVex server {0} on {1}, mail path {2}",
                    settings.ZaltavexServerVersion, settings.ZaltavexServerOsType, settings.ZaltavexServerMailPath));
            };
            // An exception thrown in DoWork arrives here as e.Error, so a failed login or query
            // passes its message and success passes null.
            worker.RunWorkerCompleted += (sender, e) => done(e.Error?.Message);
            worker.RunWorkerAsync();
        }

        private void ShowMessage(string message)
        {
            // Shown modally; the using disposes the form once the dialog closes.
            using (var formCustomMessageBox = new FormCustomMessageBox(message, CustomMessageBoxButtons.Ok))
            {
                formCustomMessageBox.ShowDialog();
            }
        }

        private void BtnTestZaltavex_Click(object sender, EventArgs e)
        {
            // Saved first because ReadTargetServer reads MigratorSettings, not the controls; an
            // empty required field then stops the test before any connection is made.
            SaveSettings();
            if (VerifyContent() == false)
                return;

            // Announced to the wizard before the worker starts and ended in the callback, whether
            // the test succeeds or fails.
            PageParent.OperationInProgress("ZaltaVex test");
            Enabled = false;
            ReadTargetServer(error =>
            {
                Enabled = true;
                PageParent.OperationEnded();
                ShowMessage(error == null
                    ? "ZaltaVex server contacted, test succeeded"
                    : "ZaltaVex server could not be contacted because: " + error);
            });
        }
        #endregion
    }
}
