/*
 * Wizard page that collects the migration folder, log folder and log level, warns when the RCP
 * wrapper COM library or VC runtime is missing, and opens or creates the journal database. The
 * constructor checks both prerequisites once and shows the matching group boxes, and from then on
 * their Visible flags are the state that Next reads. Init fills the controls from MigratorSettings
 * a single time and then calls SilentNext on PageParent, so the parent must be assigned first.
 * Next validates and saves the paths and opens the file log. Action saves again, disables the page
 * and starts an async journal operation, and its completion handler re-enables the page, stores
 * the log level on success and reports the outcome through ActionBase.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Controls;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorLib.IMAP;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorConsole.Core.ApplicationInternals;
using Zaltavex.ExchangeMigratorConsole.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Localization;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    public partial class PageInitialInfo : UserControl, IPage
    {
        /// <summary>
        /// Guards Init so the combo items are added and the fields filled only on the first call; a
        /// second AddRange would duplicate the five log levels.
        /// </summary>
        private bool m_isInitialized = false;
        /// <summary>
        /// Replaced by a new instance on each Action call; the completion handler uses this field
        /// to unsubscribe.
        /// </summary>
        private JournalManagerAsync m_journalManagerAsync;
        /// <summary>
        /// One tooltip reused for every validation message, so a new message replaces any earlier
        /// one instead of stacking.
        /// </summary>
        private readonly ToolTip m_toolTip = new ToolTip();
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        public PageActionBase ActionBase { get; } = new PageActionBase();
        public BarPanel Panel { get; } = PageManager.CreateBarPanel("info", "INITIAL_INFO_BAR");

        public PageInitialInfo()
        {
            InitializeComponent();
            // The check runs only here, and the designer starts both prerequisite groups hidden,
            // so a group appears only when its check fails.
            GbConfigurationNeeded.Visible = !AppCore.Instance.CheckRcpWrapper();
            if (GbConfigurationNeeded.Visible)
            {
                //	Enable button to show shield icon
                SendMessage(BtnConfigure.Handle, 0x1600 + 0x0c, 0, 1);

                // Scales the system exclamation icon to 24x24, the size the designer gives the
                // picture box.
                AsteriskBox.Image = SystemIcons.Exclamation.ToBitmap().GetThumbnailImage(24, 24, null, new IntPtr());
            }

            // Unlike the wrapper group, this one is re-evaluated after an install attempt in
            // BtnInstallVCRuntime_Click.
            GbInstallVCRuntime.Visible = !AppCore.Instance.CheckVCRuntime();

            if (GbInstallVCRuntime.Visible)
            {
                VCRPicture.Image = SystemIcons.Exclamation.ToBitmap().GetThumbnailImage(24, 24, null, new IntPtr());
            }

            Localize();
        }

        private void BtnMigrationPath_Click(object sender, EventArgs e)
        {
            ShowFolderBrowserAndSetFolder(TbPath);
        }

        private void BtnLogLocationSelect_Click(object sender, EventArgs e)
        {
            ShowFolderBrowserAndSetFolder(TbLogsFolder);
        }

        /// <summary>
        /// Starts the dialog at the box's current text, and the box keeps its old value if the user
        /// cancels.
        /// </summary>
        private void ShowFolderBrowserAndSetFolder(TextBox tb)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = tb.Text;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    tb.Text = dlg.SelectedPath;
                }
            }
        }

        private void Localize()
        {
            // The translated header must contain a {0} placeholder, which receives the control's
            // ProductName.
            lbInitialInfoCaption.Text = string.Format(TextTranslator.Instance.GetText("INITIAL_INFO_HEADER"), ProductName);
            lbMigrationWarning.Text = TextTranslator.Instance.GetText("INITIAL_INFO_WARNING");
            lbMigrationInfo.Text = TextTranslator.Instance.GetText("INITIAL_INFO_LB_CONTINUE");
            gbMigrationType.Text = TextTranslator.Instance.GetText("INITIAL_INFO_PROCESS_SELECTION");
            LblInstallVCRuntime.Text = TextTranslator.Instance.GetText("INITIAL_CONFIG_VCR_INSTALL_LABEL");            
        }

        private void SaveSettings()
        {
            // Compares the parent folder of the current logs directory with the typed folder, and
            // the result of that comparison is passed as the second argument.
            string oldDirName = Path.GetDirectoryName(AppCore.LogsDir);
            AppCore.LogsDir = LogNamesRepository.GetDirectoryName(TbLogsFolder.Text, !oldDirName.Equals(TbLogsFolder.Text));
            MigratorSettings.Instance.MigrationPath = TbPath.Text;
            MigratorSettings.Instance.LogsPath = TbLogsFolder.Text;
            // The source type is set to the same enum value on every save, whatever the user
            // entered.
            MigratorSettings.Instance.MigrationSource = MigrationSourceType.SollevanConnect;
        }

        private bool VerifyContent()
        {
            // Short-circuits, so the log folder is neither checked nor normalized while the
            // migration folder does not exist.
            return VerifyDirectory(TbPath) && VerifyLogDirectory(TbLogsFolder);
        }

        private bool VerifyDirectory(TextBox tb)
        {
            var result = Directory.Exists(tb.Text);
            if (!result)
            {
                m_toolTip.Show("Specified directory doesn't exist", tb, 5000);
            }
            // A valid path resets the colour, which clears the pink left by an earlier failed
            // attempt.
            tb.BackColor = result ? System.Drawing.SystemColors.Window : System.Drawing.Color.LightPink;
            return result;
        }

        /// <summary>
        /// Checks only that the text forms a valid path, not that the folder exists. It also strips
        /// a trailing separator, so "C:\Logs\" has an empty file name and becomes "C:\Logs". Empty
        /// text makes GetFullPath throw, and the method then returns false.
        /// </summary>
        private bool VerifyLogDirectory(TextBox tb)
        {
            try
            {
                string path = Path.GetFullPath(TbLogsFolder.Text);
                if (string.IsNullOrEmpty(Path.GetFileName(path)))
                {
                    path = Path.GetDirectoryName(path);
                }

                TbLogsFolder.Text = path;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Directory path for logs is invalid. Execption " + ex.Message,
                    "Log directory error", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        private void OnJournalManagerAsyncOperationCompleted(object sender, AsyncOperationBase.AsyncOperationCompletedEventArgs e)
        {
            // Re-enables the page that Action disabled, whether the operation succeeded or failed.
            this.Enabled = true;
            // Detaches from this manager so it does not hold the page; the next Action subscribes
            // to a fresh instance.
            m_journalManagerAsync.AsyncOperationCompleted -= new AsyncOperationBase.AsyncOperationCompletedEventHandler(OnJournalManagerAsyncOperationCompleted);
            ActionBase.IsActionSuccessful = e.ErrorMessages.Count == 0;
            if (ActionBase.IsActionSuccessful)
            {
                // The chosen log level is stored and persisted only after the database opened
                // without errors.
                MigratorSettings.Instance.CurrentLogLevel = ComboIndexToLogLevel();
                MigratorSettings.Instance.Save();
            }
            else
            {
                // This branch is reached only when ErrorMessages has at least one entry, and only
                // the first entry is shown.
                MessageBox.Show("Creating or loading database failed, " + e.ErrorMessages[0]);
            }
            // Runs on both paths so the wizard always learns that the action ended.
            ActionBase.OnActionCompleted();

            // Maps the combo order, most severe first, onto LogLevel. For example, index 2 gives
            // Normal, and an unselected combo (-1) falls to Error.
            LogLevel ComboIndexToLogLevel()
            {
                switch (CbLogLevel.SelectedIndex)
                {
                    case 1:
                        return LogLevel.High;
                    case 2:
                        return LogLevel.Normal;
                    case 3:
                        return LogLevel.Low;
                    case 4:
                        return LogLevel.Debug;
                    case 0:
                    default:
                        return LogLevel.Error;
                }
            }


        }

        #region IPage interface

        public IPageParent PageParent { get; set; }

        public string LeftButtonText
        {
            get { return TextTranslator.Instance.GetText("BTN_BACK"); }
        }

        public string RightButtonText
        {
            get { return TextTranslator.Instance.GetText("BTN_NEXT"); }
        }

        /// <summary>
        /// The page offers no Back button, although Back still returns true.
        /// </summary>
        public bool IsLeftButton
        {
            get { return false; }
        }

        public bool IsRightButton
        {
            get { return true; }
        }

        public bool Next()
        {
            if (GbInstallVCRuntime.Visible)
            {
                System.Windows.Forms.MessageBox.Show("VC runtime is required.",
                                             "VC runtime",
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Asterisk);
                return false;
            }

            if (GbConfigurationNeeded.Visible)
            {
                DialogResult configResult = System.Windows.Forms.MessageBox.Show("RCP Wrapper library is required to migrate some user's configuration and data.\r\nAre you sure, you want to continue?",
                                             "Reconsider",
                                             MessageBoxButtons.YesNo,
                                             MessageBoxIcon.Question);
                if (configResult == DialogResult.No)
                {
                    return false;
                }
            }           


            // The RCP wrapper prompt, when it is answered Yes, lets the user continue without the
            // library, whereas a missing VC runtime has already returned false.
            bool result = VerifyContent();
            if (result)
            {
                SaveSettings();
                // SaveSettings sets AppCore.LogsDir first, so the file log opens in the folder
                // that was just confirmed.
                AppCore.Instance.OpenFileLog();
            }
            return result;
        }

        public bool IsActionAvailable
        {
            get { return true; }
        }

        public string ActionMessage
        {
            get { return "Opening or creating database ..."; }
        }

        public bool Back()
        {
            return true;
        }

        public void Init()
        {
            if (!m_isInitialized)
			{

				CbLogLevel.Items.AddRange(new object[] {
                    "Errors",
                    "High Priority",
                    "Normal Priority",
                    "Low Priority",
                    "Debug Messages (can be very large, in GBs)"});
				// The inverse of ComboIndexToLogLevel, so the level's numeric value runs opposite
				// to the item order. Debug (1, the level without an init file) selects index 4
				// (Debug Messages), and Error (5) selects index 0 (Errors). The value must stay
				// within 1..5 to land on one of the five items.
				CbLogLevel.SelectedIndex = 5 - (int)MigratorSettings.Instance.InitLogLevel;

				// A blank saved path falls back to the folder the application started from.
				if (string.IsNullOrWhiteSpace(MigratorSettings.Instance.MigrationPath))
				{
					TbPath.Text = Application.StartupPath;
				}
				else
				{
					TbPath.Text = MigratorSettings.Instance.MigrationPath;
				}

				try
				{
					if (string.IsNullOrWhiteSpace(MigratorSettings.Instance.LogsPath))
					{
						// The default log folder is a Logs subfolder of the migration path; if
						// Path.Combine throws on an invalid path, the catch leaves the box empty.
						TbLogsFolder.Text = Path.Combine(TbPath.Text, "Logs");
					}
					else
					{
						TbLogsFolder.Text = MigratorSettings.Instance.LogsPath;
					}
				}
				catch
				{
					TbLogsFolder.Text = "";
				}

				m_isInitialized = true;
				// Runs only on the first Init, after all fields are filled.
				PageParent.SilentNext();
			}
        }

        public bool AlternativeNextAction()
        {
            return false;
        }

        public void Action()
        {
            // Saves again, because the database is opened from MigrationPath in settings, not from
            // the text box.
            SaveSettings();
            this.Enabled = false;
            m_journalManagerAsync = new JournalManagerAsync(MigratorSettings.Instance.MigrationPath);
            // Subscribes before the operation starts so the completion event cannot be raised
            // before a handler is attached.
            m_journalManagerAsync.AsyncOperationCompleted += OnJournalManagerAsyncOperationCompleted;
            m_journalManagerAsync.BeginAsyncOperation();

			IwImapClient.InitIdleThread();
		}

        #endregion

        private void BtnConfigure_Click(object sender, EventArgs e)
        {
            // The wrapper check runs only in the constructor, so the app restarts itself to
            // re-evaluate it. Shell execution takes the path with its spaces as one file name.
            AppCore.Instance.UpdateRcpWrapper();
            Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = Assembly.GetExecutingAssembly().Location;
            proc.StartInfo.Arguments = "--sleep";
            proc.Start();
            Application.Exit();
        }

        private void BtnInstallVCRuntime_Click(object sender, EventArgs e)
        {
            AppCore.Instance.InstallVCRuntime();
            // Re-checks after the install; hiding the group is what lets Next go past the VC
            // runtime check.
            GbInstallVCRuntime.Visible = !AppCore.Instance.CheckVCRuntime();
        }
    }
}
