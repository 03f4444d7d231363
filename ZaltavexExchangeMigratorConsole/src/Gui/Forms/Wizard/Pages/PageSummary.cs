/*
 * Wizard page that shows the run's statistics in a read-only rich text box under a translated
 * caption. Init refills the box from Statistics and then calls PageParent.SilentNext, so
 * PageParent must be set before Init runs. The page has no action, and both Back and Next always
 * let the wizard move on.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Controls;
using Zaltavex.ExchangeMigratorConsole.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Localization;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorDefs.Items.Stats;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    /// <summary>
    /// The last page: the migrated objects from the statistics. It has no action, so the wizard
    /// closes on its Next.
    /// </summary>
    public class PageSummary : UserControl, IPage
    {
        private TableLayoutPanel tableLayoutPanel1;
        private Label lbSummaryCaption;
        private RichTextBox tbSummary;

        public PageSummary()
        {
            InitializeComponent();
            lbSummaryCaption.Text = TextTranslator.Instance.GetText("SUMMARY_HEADER");
        }

        #region IPage

        public PageActionBase ActionBase => null;
        public IPageParent PageParent { get; set; }
        public bool IsActionAvailable => false;
        public string ActionMessage => null;
        /// <summary>
        /// Created once per page instance, with its key and translated bar text.
        /// </summary>
        public BarPanel Panel { get; } = PageManager.CreateBarPanel("summary", "SUMMARY_BAR");
        public string LeftButtonText => TextTranslator.Instance.GetText("BTN_BACK");
        public string RightButtonText => TextTranslator.Instance.GetText("BTN_NEXT");
        public bool IsLeftButton => true;
        public bool IsRightButton => true;

        public bool AlternativeNextAction()
        {
            return false;
        }

        public bool Next()
        {
            return true;
        }

        public bool Back()
        {
            return true;
        }

        public void Init()
        {
            // Cleared first, so showing the page again does not add a second summary.
            tbSummary.Clear();
            Statistics.Instance.AddSummary(tbSummary);
            PageParent.SilentNext();
        }

        public void Action()
        {
        }

        #endregion

        #region designer

        /// <summary>
        /// The caption sits in a fixed 50-pixel row, and the summary box fills the rest of the
        /// page.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lbSummaryCaption = new Label();
            this.tbSummary = new RichTextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lbSummaryCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbSummary, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(684, 527);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lbSummaryCaption
            // 
            this.lbSummaryCaption.AutoSize = true;
            this.lbSummaryCaption.Location = new Point(3, 0);
            this.lbSummaryCaption.Name = "lbSummaryCaption";
            this.lbSummaryCaption.Size = new Size(35, 13);
            this.lbSummaryCaption.TabIndex = 0;
            // 
            // tbSummary
            // 
            this.tbSummary.BackColor = SystemColors.Window;
            this.tbSummary.Dock = DockStyle.Fill;
            this.tbSummary.Location = new Point(3, 53);
            this.tbSummary.Name = "tbSummary";
            this.tbSummary.ReadOnly = true;
            this.tbSummary.Size = new Size(678, 471);
            this.tbSummary.TabIndex = 1;
            this.tbSummary.Text = "";
            // 
            // PageSummary
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PageSummary";
            this.Size = new Size(684, 527);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
