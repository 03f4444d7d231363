/*
 * Wizard page that shows a text summary of the selected domains, users and public folder mode, and
 * lets the user edit migration options and limits before the run. Settings move one way on entry
 * and back on exit: Init copies the shared MigratorSettings singleton into the controls, and
 * SaveSettings writes the controls back and saves. Init also forces retrying failed items on,
 * fills the summary box and then calls PageParent.SilentNext. Next and Back both check the remote
 * address prefix and save, so edits are kept whichever way the user leaves the page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Zaltavex.ExchangeMigratorConsole.Controls;
using Zaltavex.ExchangeMigratorConsole.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Tools;
using Zaltavex.ExchangeMigratorConsole.Localization;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorJournal.Settings;

using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using ExchangeMigratorDefs.Items;

    public class PageReview : UserControl, IPage
    {
        public BarPanel Panel { get; } = PageManager.CreateBarPanel("review",
                                                                    "REVIEW_BAR");

        public PageReview()
        {
            this.InitializeComponent();
            // The prefix box is editable only while its checkbox is checked. The designer starts
            // the box disabled, and this handler fires only when Checked actually changes, so
            // loading a stored true enables the box and loading false leaves it disabled.
            this.ChbCreateRemoteAddress.CheckedChanged += (sender, e) => tbRemoteAddress.Enabled = ChbCreateRemoteAddress.Checked;
            // Only the caption and the options group title are translated; the other labels keep
            // their designer text.
            this.Localize();
        }

        private void Localize()
        {
            this.LbReviewCaption.Text = TextTranslator.Instance.GetText("REVIEW_BAR");
            this.GbOptions.Text = TextTranslator.Instance.GetText("REVIEW_OPTIONS");
        }

        private void LoadSettings()
        {
            ChbCreateRemoteAddress.Checked = MigratorSettings.Instance.CreateRemoteAddress;
            tbRemoteAddress.Text = MigratorSettings.Instance.RemoteAddressPrefix;

            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // stored values must fall within the designer ranges: cores 1..8, size 0..1000, queue
            // 0..512.
            MigratorCoreCount.Value = MigratorSettings.Instance.MigratorCoreCount;
            MessageSizeLimit.Value = MigratorSettings.Instance.MessageSizeLimit;
            ItemQueueLength.Value = MigratorSettings.Instance.ItemQueueLength;

            ChbMigrateDeletedItems.Checked = MigratorSettings.Instance.MigrateDeletedItems;
            ChbAlsoDeletedGroupware.Checked = MigratorSettings.Instance.IncludeDeletedGroupware;

            // DateTimePicker.Value throws if the stored date is outside the picker's
            // MinDate..MaxDate.
            this.DtMigrateFrom.Value = MigratorSettings.Instance.MigrateFrom;
            this.ChbMigrateFrom.Checked = MigratorSettings.Instance.UseDateFrom;

            this.DtMigrateTo.Value = MigratorSettings.Instance.MigrateTo;
            this.ChbMigrateTo.Checked = MigratorSettings.Instance.UseDateTo;

            this.ChbMigrateFailedItemsOnceAgain.Checked = MigratorSettings.Instance.MigrateFailedItemsOnceAgain;

            this.ChbRecreateMissingFolders.Checked = MigratorSettings.Instance.RecreateMissingFolders;

            // Indexes follow the designer item order: 0 e-mail and groupware, 1 e-mail only, 2
            // groupware only. Any stored value other than -1..2 throws
            // ArgumentOutOfRangeException.
            CbMigrationScope.SelectedIndex = MigratorSettings.Instance.MigrationScope;

            // The inbox rules option is loaded only for Office365 sources. For any other source
            // the box is disabled and keeps its current Checked state, which SaveSettings still
            // writes back.
            if (MigratorSettings.Instance.MigrationSource == MigrationSourceType.Office365)
            {
                ChbMigrateInboxRules.Checked = MigratorSettings.Instance.MigrateExchangeInboxRules;
            }
            else
            {
                ChbMigrateInboxRules.Enabled = false;
            }
        }

        private void SaveSettings()
        {
            // The log level comes from the stored setting, not from a control on this page.
            Logger.Instance.SetLogLevel(MigratorSettings.Instance.CurrentLogLevel);
            
            MigratorSettings.Instance.CreateRemoteAddress = ChbCreateRemoteAddress.Checked;
            MigratorSettings.Instance.RemoteAddressPrefix = tbRemoteAddress.Text;

            // The decimal values are cast to int, so any fractional part is truncated.
            MigratorSettings.Instance.MigratorCoreCount = (int)MigratorCoreCount.Value;
            MigratorSettings.Instance.MessageSizeLimit = (int)MessageSizeLimit.Value;
            MigratorSettings.Instance.ItemQueueLength = (int)ItemQueueLength.Value;

            MigratorSettings.Instance.MigrateDeletedItems = ChbMigrateDeletedItems.Checked;
            MigratorSettings.Instance.IncludeDeletedGroupware = ChbAlsoDeletedGroupware.Checked;
            MigratorSettings.Instance.UseDateFrom = ChbMigrateFrom.Checked;
            MigratorSettings.Instance.UseDateTo = ChbMigrateTo.Checked;
            // Year, month and day are taken from the picker as they are and stamped UTC with no
            // time zone conversion, so a picked day D starts at D 00:00:00 UTC.
            MigratorSettings.Instance.MigrateFrom = new DateTime(DtMigrateFrom.Value.Year,
                                                                 DtMigrateFrom.Value.Month,
                                                                 DtMigrateFrom.Value.Day,
                                                                 0,
                                                                 0,
                                                                 0,
                                                                 DateTimeKind.Utc);
            // The end day is included whole. The eighth argument is milliseconds, so a picked day
            // D becomes D 23:59:59.999 UTC. The picker's time of day is dropped in both bounds.
            MigratorSettings.Instance.MigrateTo = new DateTime(DtMigrateTo.Value.Year,
                                                               DtMigrateTo.Value.Month,
                                                               DtMigrateTo.Value.Day,
                                                               23,
                                                               59,
                                                               59,
                                                               999,
                                                               DateTimeKind.Utc);

            MigratorSettings.Instance.MigrateFailedItemsOnceAgain = ChbMigrateFailedItemsOnceAgain.Checked;
            MigratorSettings.Instance.RecreateMissingFolders = ChbRecreateMissingFolders.Checked;
            MigratorSettings.Instance.MigrationScope = CbMigrationScope.SelectedIndex;
            MigratorSettings.Instance.MigrateExchangeInboxRules = ChbMigrateInboxRules.Checked;
            
            // Both Next and Back reach this save, so leaving the page in either direction saves
            // the options.
            MigratorSettings.Instance.Save();
        }

        #region IPage implementation
        public IPageParent PageParent { get; set; }


        public string LeftButtonText { get { return TextTranslator.Instance.GetText("BTN_BACK"); } }
        public string RightButtonText
        {
            get
            {
                // In silent mode the right button offers Abort instead of Start.
                return TextTranslator.Instance.GetText(MigratorSettings.Instance.SilentMode
                                                               ? "BTN_ABORT"
                                                               : "BTN_START");
            }
        }

        public bool IsLeftButton { get { return true; } }
        public bool IsRightButton { get { return true; } }

        public bool Next()
        {
            // The prefix is checked only when its option is on. If the check fails, the page stays
            // open and nothing is saved.
            if (ChbCreateRemoteAddress.Checked)
            {
                if (!Utils.VerifyTextBox(tbRemoteAddress))
                {
                    return false;
                }
            }

            SaveSettings();
            return true;
        }

        public bool Back()
        {
            // Going back runs the same check and save, so an invalid prefix also blocks going
            // back.
            return this.Next();
        }

        /// <summary>
        /// handles init action when entering the page
        /// </summary>
        public void Init()
        {
            // This is set before LoadSettings, so the failed-items checkbox always shows checked
            // on entry, whatever value was saved before.
            MigratorSettings.Instance.MigrateFailedItemsOnceAgain = true;

            this.LoadSettings();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // With no domains found, the summary holds only the "No domains found" line, and the
            // public folder line is left out even if that migration is on.
            if (MigratorSettings.Instance.FoundDomains.Count > 0)
            {
                foreach (var domain in MigratorSettings.Instance.FoundDomains)
                {
                    // FoundDomains is enumerated as key/value pairs, and the value holds the
                    // domain.
                    MigratedDomain item = domain.Value;

                    // A domain is listed if it has selected users or empty domains are to be
                    // created. In the second case the header lines appear with no user lines under
                    // them.
                    if (item.SelectedItems.Count > 0 || MigratorSettings.Instance.CreateEmptyDomains)
                    {
                        sb.AppendLine("Selected domain: " + item.Name);
                        sb.AppendLine("Selected users:");

                        foreach (var user in item.SelectedItems)
                        {
                            sb.AppendLine("\t\t" + user.SourceAddress);
                        }
                    }
                }

                if (MigratorSettings.Instance.PublicFoldersMigration != PublicFoldersMigrationType.None)
                {
                    string pfmigration;
                    switch (MigratorSettings.Instance.PublicFoldersMigration)
                    {
                        case PublicFoldersMigrationType.GroupAll:
                            pfmigration = "All folders in one group";
                            break;
                        case PublicFoldersMigrationType.GroupEach:
                            pfmigration = "Each folder in own group";
                            break;
                        case PublicFoldersMigrationType.Enabled:
                            pfmigration = "Enabled";
                            break;
                        default:
                            // Enum values without their own text are printed by their enum name.
                            pfmigration = $"{MigratorSettings.Instance.PublicFoldersMigration}";
                            break;
                    }

                    sb.AppendLine("Public folders migration: " + pfmigration);
                }
            }
            else
            {
                sb.AppendLine("No domains found");
            }

            rtbReview.Text = sb.ToString();

            // SilentNext is called only after the summary text has been set.
            PageParent.SilentNext();
        }

        #region Action

        /// <summary>
        /// Opens the test-email dialog modally and disposes it when it closes. The method returns
        /// true in every case.
        /// </summary>
        public bool AlternativeNextAction()
        {
            using (FormCreateTestEmails ctForm = new FormCreateTestEmails())
                ctForm.ShowDialog();

            return true;
        }

        /// <summary>
        /// This page offers no page action: the flag is false, the message and ActionBase are null,
        /// and Action does nothing.
        /// </summary>
        public bool IsActionAvailable { get { return false; } }

        public string ActionMessage { get { return null; } }

        public PageActionBase ActionBase
        {
            get { return null; }
        }

        public void Action()
        {
        }

        #endregion
        #endregion
        #region Designer

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label LbReviewCaption;
        private RichTextBox rtbReview;
        private GroupBox GbOptions;
        private GroupBox GbLimits;
        private TableLayoutPanel tableLayoutPanel5;
        private Label label1;
        private NumericUpDown MigratorCoreCount;
        private Label label2;
        private NumericUpDown MessageSizeLimit;
        private Label label3;
        private NumericUpDown ItemQueueLength;
        private TableLayoutPanel tableLayoutPanel4;
        private CheckBox ChbAlsoDeletedGroupware;
        private CheckBox ChbMigrateDeletedItems;
        private TextBox tbRemoteAddress;
        private CheckBox ChbCreateRemoteAddress;
        private DateTimePicker DtMigrateFrom;
        private DateTimePicker DtMigrateTo;
        private CheckBox ChbMigrateFrom;
        private CheckBox ChbMigrateTo;
        private CheckBox ChbMigrateFailedItemsOnceAgain;
        private CheckBox ChbRecreateMissingFolders;
        private ComboBox CbMigrationScope;
        private Label LblScope;
        private CheckBox ChbMigrateInboxRules;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal, not from a
            // finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer defaults: core count 2 (range 1 to 8), message size 100 MiB (step 5, up to
        /// 1000), queue length 250 (step 10, up to 512), and the prefix box disabled with a preset
        /// text. LoadSettings replaces these values on each Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.GbLimits = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.MigratorCoreCount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.MessageSizeLimit = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.ItemQueueLength = new System.Windows.Forms.NumericUpDown();
            this.LbReviewCaption = new System.Windows.Forms.Label();
            this.rtbReview = new System.Windows.Forms.RichTextBox();
            this.GbOptions = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.CbMigrationScope = new System.Windows.Forms.ComboBox();
            this.ChbAlsoDeletedGroupware = new System.Windows.Forms.CheckBox();
            this.ChbMigrateDeletedItems = new System.Windows.Forms.CheckBox();
            this.tbRemoteAddress = new System.Windows.Forms.TextBox();
            this.ChbCreateRemoteAddress = new System.Windows.Forms.CheckBox();
            this.DtMigrateFrom = new System.Windows.Forms.DateTimePicker();
            this.DtMigrateTo = new System.Windows.Forms.DateTimePicker();
            this.ChbMigrateFrom = new System.Windows.Forms.CheckBox();
            this.ChbMigrateTo = new System.Windows.Forms.CheckBox();
            this.ChbMigrateFailedItemsOnceAgain = new System.Windows.Forms.CheckBox();
            this.ChbRecreateMissingFolders = new System.Windows.Forms.CheckBox();
            this.LblScope = new System.Windows.Forms.Label();
            this.ChbMigrateInboxRules = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.GbLimits.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MigratorCoreCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MessageSizeLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemQueueLength)).BeginInit();
            this.GbOptions.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.GbLimits, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.LbReviewCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rtbReview, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.GbOptions, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(684, 527);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // GbLimits
            // 
            this.GbLimits.Controls.Add(this.tableLayoutPanel5);
            this.GbLimits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GbLimits.Location = new System.Drawing.Point(3, 450);
            this.GbLimits.Name = "GbLimits";
            this.GbLimits.Size = new System.Drawing.Size(678, 74);
            this.GbLimits.TabIndex = 5;
            this.GbLimits.TabStop = false;
            this.GbLimits.Text = "Limits";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 4;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.MigratorCoreCount, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.MessageSizeLimit, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.ItemQueueLength, 1, 1);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(672, 55);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Migrator Core Count:";
            // 
            // MigratorCoreCount
            // 
            this.MigratorCoreCount.Location = new System.Drawing.Point(171, 3);
            this.MigratorCoreCount.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.MigratorCoreCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MigratorCoreCount.Name = "MigratorCoreCount";
            this.MigratorCoreCount.Size = new System.Drawing.Size(162, 20);
            this.MigratorCoreCount.TabIndex = 1;
            this.MigratorCoreCount.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(339, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Message Size Limit [MiB]:";
            // 
            // MessageSizeLimit
            // 
            this.MessageSizeLimit.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.MessageSizeLimit.Location = new System.Drawing.Point(507, 3);
            this.MessageSizeLimit.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.MessageSizeLimit.Name = "MessageSizeLimit";
            this.MessageSizeLimit.Size = new System.Drawing.Size(162, 20);
            this.MessageSizeLimit.TabIndex = 3;
            this.MessageSizeLimit.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(148, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Maximum Item Queue Length:";
            // 
            // ItemQueueLength
            // 
            this.ItemQueueLength.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ItemQueueLength.Location = new System.Drawing.Point(171, 30);
            this.ItemQueueLength.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.ItemQueueLength.Name = "ItemQueueLength";
            this.ItemQueueLength.Size = new System.Drawing.Size(162, 20);
            this.ItemQueueLength.TabIndex = 5;
            this.ItemQueueLength.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            // 
            // LbReviewCaption
            // 
            this.LbReviewCaption.AutoSize = true;
            this.LbReviewCaption.Location = new System.Drawing.Point(3, 3);
            this.LbReviewCaption.Margin = new System.Windows.Forms.Padding(3);
            this.LbReviewCaption.Name = "LbReviewCaption";
            this.LbReviewCaption.Size = new System.Drawing.Size(35, 13);
            this.LbReviewCaption.TabIndex = 0;
            this.LbReviewCaption.Text = "label1";
            // 
            // rtbReview
            // 
            this.rtbReview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbReview.Location = new System.Drawing.Point(3, 53);
            this.rtbReview.Name = "rtbReview";
            this.rtbReview.Size = new System.Drawing.Size(678, 251);
            this.rtbReview.TabIndex = 1;
            this.rtbReview.Text = "";
            // 
            // GbOptions
            // 
            this.GbOptions.Controls.Add(this.tableLayoutPanel4);
            this.GbOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GbOptions.Location = new System.Drawing.Point(3, 310);
            this.GbOptions.Name = "GbOptions";
            this.GbOptions.Size = new System.Drawing.Size(678, 134);
            this.GbOptions.TabIndex = 4;
            this.GbOptions.TabStop = false;
            this.GbOptions.Text = "Options";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.Controls.Add(this.CbMigrationScope, 3, 2);
            this.tableLayoutPanel4.Controls.Add(this.ChbAlsoDeletedGroupware, 3, 0);
            this.tableLayoutPanel4.Controls.Add(this.ChbMigrateDeletedItems, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.tbRemoteAddress, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.ChbCreateRemoteAddress, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.DtMigrateFrom, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.DtMigrateTo, 3, 1);
            this.tableLayoutPanel4.Controls.Add(this.ChbMigrateFrom, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.ChbMigrateTo, 2, 1);
            this.tableLayoutPanel4.Controls.Add(this.ChbMigrateFailedItemsOnceAgain, 1, 3);
            this.tableLayoutPanel4.Controls.Add(this.ChbRecreateMissingFolders, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.LblScope, 2, 2);
            this.tableLayoutPanel4.Controls.Add(this.ChbMigrateInboxRules, 3, 3);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 4;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25.00067F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25.00066F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25.00066F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24.99801F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(672, 115);
            this.tableLayoutPanel4.TabIndex = 2;
            // 
            // CbMigrationScope
            // 
            this.CbMigrationScope.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CbMigrationScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbMigrationScope.FormattingEnabled = true;
            this.CbMigrationScope.Items.AddRange(new object[] {
            "e-mail and groupware folders",
            "e-mail folders only",
            "groupware folders only"});
            this.CbMigrationScope.Location = new System.Drawing.Point(507, 59);
            this.CbMigrationScope.Name = "CbMigrationScope";
            this.CbMigrationScope.Size = new System.Drawing.Size(162, 21);
            this.CbMigrationScope.TabIndex = 13;
            // 
            // ChbAlsoDeletedGroupware
            // 
            this.ChbAlsoDeletedGroupware.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ChbAlsoDeletedGroupware.AutoSize = true;
            this.ChbAlsoDeletedGroupware.Location = new System.Drawing.Point(507, 5);
            this.ChbAlsoDeletedGroupware.Name = "ChbAlsoDeletedGroupware";
            this.ChbAlsoDeletedGroupware.Size = new System.Drawing.Size(141, 17);
            this.ChbAlsoDeletedGroupware.TabIndex = 3;
            this.ChbAlsoDeletedGroupware.Text = "Incl. Deleted Groupware";
            this.ChbAlsoDeletedGroupware.UseVisualStyleBackColor = true;
            // 
            // ChbMigrateDeletedItems
            // 
            this.ChbMigrateDeletedItems.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ChbMigrateDeletedItems.AutoSize = true;
            this.ChbMigrateDeletedItems.Location = new System.Drawing.Point(339, 5);
            this.ChbMigrateDeletedItems.Name = "ChbMigrateDeletedItems";
            this.ChbMigrateDeletedItems.Size = new System.Drawing.Size(129, 17);
            this.ChbMigrateDeletedItems.TabIndex = 2;
            this.ChbMigrateDeletedItems.Text = "Migrate Deleted Items";
            this.ChbMigrateDeletedItems.UseVisualStyleBackColor = true;
            // 
            // tbRemoteAddress
            // 
            this.tbRemoteAddress.Enabled = false;
            this.tbRemoteAddress.Location = new System.Drawing.Point(171, 3);
            this.tbRemoteAddress.Name = "tbRemoteAddress";
            this.tbRemoteAddress.Size = new System.Drawing.Size(160, 20);
            this.tbRemoteAddress.TabIndex = 1;
            this.tbRemoteAddress.Text = "iw_";
            // 
            // ChbCreateRemoteAddress
            // 
            this.ChbCreateRemoteAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ChbCreateRemoteAddress.AutoSize = true;
            this.ChbCreateRemoteAddress.Location = new System.Drawing.Point(3, 5);
            this.ChbCreateRemoteAddress.Name = "ChbCreateRemoteAddress";
            this.ChbCreateRemoteAddress.Size = new System.Drawing.Size(136, 17);
            this.ChbCreateRemoteAddress.TabIndex = 0;
            this.ChbCreateRemoteAddress.Text = "Remote Address Prefix:";
            this.ChbCreateRemoteAddress.UseVisualStyleBackColor = true;
            // 
            // DtMigrateFrom
            // 
            this.DtMigrateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DtMigrateFrom.Location = new System.Drawing.Point(171, 31);
            this.DtMigrateFrom.Name = "DtMigrateFrom";
            this.DtMigrateFrom.Size = new System.Drawing.Size(162, 20);
            this.DtMigrateFrom.TabIndex = 5;
            // 
            // DtMigrateTo
            // 
            this.DtMigrateTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DtMigrateTo.Location = new System.Drawing.Point(507, 31);
            this.DtMigrateTo.Name = "DtMigrateTo";
            this.DtMigrateTo.Size = new System.Drawing.Size(162, 20);
            this.DtMigrateTo.TabIndex = 7;
            // 
            // ChbMigrateFrom
            // 
            this.ChbMigrateFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ChbMigrateFrom.AutoSize = true;
            this.ChbMigrateFrom.Location = new System.Drawing.Point(3, 33);
            this.ChbMigrateFrom.Name = "ChbMigrateFrom";
            this.ChbMigrateFrom.Size = new System.Drawing.Size(90, 17);
            this.ChbMigrateFrom.TabIndex = 4;
            this.ChbMigrateFrom.Text = "Migrate From:";
            this.ChbMigrateFrom.UseVisualStyleBackColor = true;
            // 
            // ChbMigrateTo
            // 
            this.ChbMigrateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ChbMigrateTo.AutoSize = true;
            this.ChbMigrateTo.Location = new System.Drawing.Point(339, 33);
            this.ChbMigrateTo.Name = "ChbMigrateTo";
            this.ChbMigrateTo.Size = new System.Drawing.Size(80, 17);
            this.ChbMigrateTo.TabIndex = 6;
            this.ChbMigrateTo.Text = "Migrate To:";
            this.ChbMigrateTo.UseVisualStyleBackColor = true;
            // 
            // ChbMigrateFailedItemsOnceAgain
            // 
            this.ChbMigrateFailedItemsOnceAgain.AutoSize = true;
            this.tableLayoutPanel4.SetColumnSpan(this.ChbMigrateFailedItemsOnceAgain, 2);
            this.ChbMigrateFailedItemsOnceAgain.Location = new System.Drawing.Point(171, 87);
            this.ChbMigrateFailedItemsOnceAgain.Name = "ChbMigrateFailedItemsOnceAgain";
            this.ChbMigrateFailedItemsOnceAgain.Size = new System.Drawing.Size(179, 17);
            this.ChbMigrateFailedItemsOnceAgain.TabIndex = 9;
            this.ChbMigrateFailedItemsOnceAgain.Text = "Migrate Failed Items Once Again";
            this.ChbMigrateFailedItemsOnceAgain.UseVisualStyleBackColor = true;
            // 
            // ChbRecreateMissingFolders
            // 
            this.ChbRecreateMissingFolders.AutoSize = true;
            this.ChbRecreateMissingFolders.Location = new System.Drawing.Point(3, 87);
            this.ChbRecreateMissingFolders.Name = "ChbRecreateMissingFolders";
            this.ChbRecreateMissingFolders.Size = new System.Drawing.Size(162, 17);
            this.ChbRecreateMissingFolders.TabIndex = 10;
            this.ChbRecreateMissingFolders.Text = "Create Again Missing Folders";
            this.ChbRecreateMissingFolders.UseVisualStyleBackColor = true;
            // 
            // LblScope
            // 
            this.LblScope.AutoSize = true;
            this.LblScope.Location = new System.Drawing.Point(339, 59);
            this.LblScope.Margin = new System.Windows.Forms.Padding(3);
            this.LblScope.Name = "LblScope";
            this.LblScope.Size = new System.Drawing.Size(85, 13);
            this.LblScope.TabIndex = 11;
            this.LblScope.Text = "Migration scope:";
            // 
            // ChbMigrateInboxRules
            // 
            this.ChbMigrateInboxRules.Location = new System.Drawing.Point(507, 87);
            this.ChbMigrateInboxRules.Name = "ChbMigrateInboxRules";
            this.ChbMigrateInboxRules.Size = new System.Drawing.Size(120, 17);
            this.ChbMigrateInboxRules.TabIndex = 14;
            this.ChbMigrateInboxRules.Text = "Migrate Inbox Rules";
            this.ChbMigrateInboxRules.UseVisualStyleBackColor = true;
            // 
            // PageReview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PageReview";
            this.Size = new System.Drawing.Size(684, 527);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.GbLimits.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MigratorCoreCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MessageSizeLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemQueueLength)).EndInit();
            this.GbOptions.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
