/*
 * Runs the migrator wizard window: a left column of bar panels, one per page, beside a page area
 * with Back/Next buttons, a status label and a marquee progress bar. PageManager owns the ordered
 * pages and the current index. Each button click first asks the current page through Back, Next or
 * AlternativeNextAction, and only then moves the index and installs the new page. A page with an
 * action has its end reported through ActionCompleted, which re-enables the controls and advances
 * only on success. Pages call back through the IPageParent methods, which marshal onto the UI
 * thread with Invoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Tools;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Controls;
using Zaltavex.ExchangeMigratorConsole.Localization;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
	public class FormWizardMain : Form, IPageParent
	{
		private System.ComponentModel.IContainer components = null;
		private TableLayoutPanel tableMain;
		private TableLayoutPanel tableWindow;
		private TableLayoutPanel tableButtons;
		private Button btnLeft;
		private Button btnRight;
		private TableLayoutPanel tableBars;
		private Panel panelPage;
		private Label lbActionState;
		private ProgressBar pbActionInProgress;

		private PageManager m_pageManager = new PageManager();

		public FormWizardMain()
		{
			InitializeComponent();
			Initialize();

			this.Icon = ImageHelper.GetIconFromResources("Zaltavex.ExchangeMigratorConsole.Resources.server_red.ico");
			this.Text = this.ProductName + " [" + Application.ProductVersion + "]";
		}


		/// <summary>
		/// Back on the last page sets movePage, so the loop skips installing the previous page and
		/// repeats Back on it as well. With seven pages, starting at index 6: Back succeeds, move
		/// to 5, no install; loop again with movePage false; Back on 5 succeeds, move to 4, install
		/// 4, exit. If a page's Back returns false the loop stops and the index stays put.
		/// </summary>
		void OnBtnLeftClick(object sender, EventArgs e)
		{
			if (m_pageManager.IsPreviousAvailable)
			{
				//repeat Back action while it was started on the last page
				bool movePage = false;

				do
				{
					//if this is the last page => move to previous page before calling Back action
					movePage = !m_pageManager.IsNextAvailable;

					//if Back action successful
					if (m_pageManager.GetCurrentPage().Back() == true)
					{
						m_pageManager.GetCurrentBarPanel().Active(false);
						m_pageManager.MovePreviousPage();

						//if Back action successful and not yet moved to previous page => install page
						if (!movePage)
							InstallCurrentPage();
					}
					else
						movePage = false;
				} while (movePage == true);
			}
		}

		/// <summary>
		/// With Shift held, the page may handle the click itself; if AlternativeNextAction returns
		/// false, the normal Next path still runs.
		/// </summary>
		void OnBtnRightClick(object sender, EventArgs e)
		{
			//Shift key pressed
			if ((ModifierKeys & Keys.Shift) == Keys.Shift && m_pageManager.GetCurrentPage().AlternativeNextAction() == true)
				return;

			Next();
		}

		/// <summary>
		/// Raised when the current page's action finishes. The handler is removed first, so a later
		/// Next does not subscribe it a second time. On failure the wizard stays on the same page,
		/// but the controls are re-enabled in every case.
		/// </summary>
		void OnActionPageActionCompleted()
		{
			if (m_pageManager.GetCurrentPage().IsActionAvailable)
			{
				//make sure that event is unsubsribed
				m_pageManager.GetCurrentPage().ActionBase.ActionCompleted -= OnActionPageActionCompleted;

				ClearActionMessage();

				if (m_pageManager.GetCurrentPage().ActionBase.IsActionSuccessful)
				{
					if(m_pageManager.IsNextAvailable)
                    {
						MoveToNextPage();	
					}
				}
			}

			EnableControls(true);
		}

		/// <summary>
		/// The bar panel is deactivated before the index moves, because GetCurrentBarPanel follows
		/// the current index.
		/// </summary>
		void MoveToNextPage()
		{
			//deactivate current panel
			m_pageManager.GetCurrentBarPanel().Active(false);

			m_pageManager.MoveNextPage();

			InstallCurrentPage();
		}

		void SetActionMessage(string message)
		{
			lbActionState.Text = message;
			pbActionInProgress.Visible = true;
		}

		void ClearActionMessage()
		{
			lbActionState.Text = string.Empty;
			pbActionInProgress.Visible = false;
		}

		/// <summary>
		/// ControlBox is switched off too, so the title-bar close button is also unavailable while
		/// an action runs.
		/// </summary>
		void EnableControls(bool enabled)
		{
			btnLeft.Enabled = enabled;
			btnRight.Enabled = enabled;
			ControlBox = enabled;
		}

		/// <summary>
		/// The bars go into column 0 of tableBars in page order, one per row. The page parent is
		/// set before InstallCurrentPage so that the page's Init can already call back. Localize
		/// runs last, so on the first page the button texts come from BTN_BACK and BTN_NEXT rather
		/// than from the page.
		/// </summary>
		void Initialize()
		{
			tableBars.BackColor = Color.FromKnownColor(KnownColor.LightSteelBlue);
			tableBars.Controls.Clear();
			ClearActionMessage();

			foreach (BarPanel bar in m_pageManager.GoThroughBarPanels())
				tableBars.Controls.Add(bar, 0, tableBars.Controls.Count);

			m_pageManager.SetPageParent(this);
			InstallCurrentPage();
			Localize();
		}

		/// <summary>
		/// Layout is suspended while the page control is swapped and the buttons are updated. The
		/// page is attached to panelPage before its Init runs.
		/// </summary>
		void InstallCurrentPage()
		{
			SuspendLayout();

			panelPage.Controls.Clear();
			panelPage.Controls.Add(m_pageManager.GetCurrentPage() as UserControl);

			var page = m_pageManager.GetCurrentPage();
			page.Init();

			btnLeft.Visible = page.IsLeftButton;
			btnLeft.Text = page.LeftButtonText;
			btnRight.Visible = page.IsRightButton;
			btnRight.Text = page.RightButtonText;

			//activate current panel
			m_pageManager.GetCurrentBarPanel().Active(true);

			ResumeLayout(true);
		}

		void Localize()
		{
			btnLeft.Text = TextTranslator.Instance.GetText("BTN_BACK");
			btnRight.Text = TextTranslator.Instance.GetText("BTN_NEXT");
		}

		/// <summary>
		/// Only closes whose reason is UserClosing ask for confirmation, and never in silent mode;
		/// answering No cancels the close.
		/// </summary>
		void FormWizardMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing && !MigratorSettings.Instance.SilentMode)
			{
				using (var form = new FormAskQuestion("Exit application", "Do you really want to exit application?"))
				{
					if (form.ShowDialog() == DialogResult.No)
						e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// When the page has an action, moving on is deferred to OnActionPageActionCompleted. The
		/// handler is subscribed before Action() starts, so a quick completion is not missed. A
		/// page without an action advances at once, and on the last page the form closes.
		/// </summary>
		void Next()
		{
			//if current page refuses to continue stop walking on the next page
			if (m_pageManager.GetCurrentPage().Next() == false)
			{
				return;
			}

			if (m_pageManager.GetCurrentPage().IsActionAvailable)
			{
				m_pageManager.GetCurrentPage().ActionBase.ActionCompleted += OnActionPageActionCompleted;

				SetActionMessage(m_pageManager.GetCurrentPage().ActionMessage);
				EnableControls(false);

				m_pageManager.GetCurrentPage().Action();
			}
			else
			{
				//move to next page
				if(m_pageManager.IsNextAvailable)
					MoveToNextPage();
				
				//if next was the last page just close form
				else
					Close();
			}
		}

		#region IPageParent

		/// <summary>
		/// Each IPageParent method re-enters itself through Invoke when called off the UI thread.
		/// Invoke blocks the caller until the UI thread has run it.
		/// </summary>
		public void ButtonsTextChanged()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(() => ButtonsTextChanged()));

				return;
			}

			var page = m_pageManager.GetCurrentPage();

			btnLeft.Text = page.LeftButtonText;
			btnRight.Text = page.RightButtonText;
		}

		public void OperationInProgress(string text)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string>((s) => OperationInProgress(s)), text);
				return;
			}

			OperationInProgressBehavior(true);
			lbActionState.Text = text;
		}

		public void OperationEnded()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(() => OperationEnded()));
				return;
			}

			OperationInProgressBehavior(false);
			lbActionState.Text = string.Empty;
		}

		/// <summary>
		/// Unlike EnableControls, this leaves ControlBox unchanged.
		/// </summary>
		private void OperationInProgressBehavior(bool buttonsDisabled)
        {
			pbActionInProgress.Visible = buttonsDisabled;
			btnLeft.Enabled = !buttonsDisabled;
			btnRight.Enabled = !buttonsDisabled;
		}

		/// <summary>
		/// Call only in pageSummary as independent call
		/// </summary>
		public void SilentNext()
		{
			// Outside silent mode this does nothing; in silent mode it runs the same Next path as
			// a click.
			if (InvokeRequired)
			{
				Invoke(new Action(() => SilentNext()));

				return;
			}

			if (MigratorSettings.Instance.SilentMode)
			{
				Next();
			}
		}

		/// <summary>
		/// This is not marshalled, so it runs on the calling thread.
		/// </summary>
		public void WaitForMigratorCores()
        {
			m_pageManager.GetMigrator().WaitForMigratorCores();
		}

        #endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: a 100px bar column on the left and the page area on the right, above a 35px row
		/// holding a 260px progress bar, the stretching status label and two 80px buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableMain = new TableLayoutPanel();
			this.tableWindow = new TableLayoutPanel();
			this.tableButtons = new TableLayoutPanel();
			this.btnLeft = new Button();
			this.btnRight = new Button();
			this.lbActionState = new Label();
			this.pbActionInProgress = new ProgressBar();
			this.panelPage = new Panel();
			this.tableBars = new TableLayoutPanel();
			this.tableMain.SuspendLayout();
			this.tableWindow.SuspendLayout();
			this.tableButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableMain
			// 
			this.tableMain.ColumnCount = 2;
			this.tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			this.tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableMain.Controls.Add(this.tableWindow, 1, 0);
			this.tableMain.Controls.Add(this.tableBars, 0, 0);
			this.tableMain.Dock = DockStyle.Fill;
			this.tableMain.Location = new Point(0, 0);
			this.tableMain.Margin = new Padding(0);
			this.tableMain.Name = "tableMain";
			this.tableMain.RowCount = 1;
			this.tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableMain.Size = new Size(784, 562);
			this.tableMain.TabIndex = 0;
			// 
			// tableWindow
			// 
			this.tableWindow.ColumnCount = 1;
			this.tableWindow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableWindow.Controls.Add(this.tableButtons, 0, 1);
			this.tableWindow.Controls.Add(this.panelPage, 0, 0);
			this.tableWindow.Dock = DockStyle.Fill;
			this.tableWindow.Location = new Point(100, 0);
			this.tableWindow.Margin = new Padding(0);
			this.tableWindow.Name = "tableWindow";
			this.tableWindow.RowCount = 2;
			this.tableWindow.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableWindow.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			this.tableWindow.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.tableWindow.Size = new Size(684, 562);
			this.tableWindow.TabIndex = 0;
			// 
			// tableButtons
			// 
			this.tableButtons.ColumnCount = 4;
			this.tableButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260F));
			this.tableButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
			this.tableButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
			this.tableButtons.Controls.Add(this.btnLeft, 2, 0);
			this.tableButtons.Controls.Add(this.btnRight, 3, 0);
			this.tableButtons.Controls.Add(this.lbActionState, 1, 0);
			this.tableButtons.Controls.Add(this.pbActionInProgress, 0, 0);
			this.tableButtons.Dock = DockStyle.Fill;
			this.tableButtons.Location = new Point(3, 530);
			this.tableButtons.Name = "tableButtons";
			this.tableButtons.RowCount = 1;
			this.tableButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableButtons.Size = new Size(678, 29);
			this.tableButtons.TabIndex = 0;
			// 
			// btnLeft
			// 
			this.btnLeft.Location = new Point(521, 3);
			this.btnLeft.Name = "btnLeft";
			this.btnLeft.Size = new Size(74, 23);
			this.btnLeft.TabIndex = 0;
			this.btnLeft.Text = "button1";
			this.btnLeft.UseVisualStyleBackColor = true;
			this.btnLeft.Click += new EventHandler(this.OnBtnLeftClick);
			// 
			// btnRight
			// 
			this.btnRight.Location = new Point(601, 3);
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new Size(74, 23);
			this.btnRight.TabIndex = 1;
			this.btnRight.Text = "button2";
			this.btnRight.UseVisualStyleBackColor = true;
			this.btnRight.Click += new EventHandler(this.OnBtnRightClick);
			// 
			// lbActionState
			// 
			this.lbActionState.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lbActionState.AutoSize = true;
			this.lbActionState.Location = new Point(263, 3);
			this.lbActionState.Margin = new Padding(3);
			this.lbActionState.Name = "lbActionState";
			this.lbActionState.Size = new Size(35, 23);
			this.lbActionState.TabIndex = 2;
			this.lbActionState.Text = "label1";
			this.lbActionState.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// pbActionInProgress
			// 
			this.pbActionInProgress.Dock = DockStyle.Top;
			this.pbActionInProgress.Location = new Point(4, 4);
			this.pbActionInProgress.Margin = new Padding(4);
			this.pbActionInProgress.Name = "pbActionInProgress";
			this.pbActionInProgress.Size = new Size(252, 21);
			this.pbActionInProgress.Style = ProgressBarStyle.Marquee;
			this.pbActionInProgress.TabIndex = 3;
			this.pbActionInProgress.Visible = false;
			// 
			// panelPage
			// 
			this.panelPage.Dock = DockStyle.Fill;
			this.panelPage.Location = new Point(0, 0);
			this.panelPage.Margin = new Padding(0);
			this.panelPage.Name = "panelPage";
			this.panelPage.Size = new Size(684, 527);
			this.panelPage.TabIndex = 1;
			// 
			// tableBars
			// 
			this.tableBars.ColumnCount = 1;
			this.tableBars.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableBars.Dock = DockStyle.Fill;
			this.tableBars.Location = new Point(0, 0);
			this.tableBars.Margin = new Padding(0);
			this.tableBars.Name = "tableBars";
			this.tableBars.RowCount = 9;
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.RowStyles.Add(new RowStyle(SizeType.Percent, 11.11111F));
			this.tableBars.Size = new Size(100, 562);
			this.tableBars.TabIndex = 1;
			// 
			// FormWizardMain
			// 
			this.StartPosition = FormStartPosition.CenterScreen;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(784, 562);
			this.Controls.Add(this.tableMain);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(800, 600);
			this.Name = "FormWizardMain";
			this.FormClosing += new FormClosingEventHandler(this.FormWizardMain_FormClosing);
			this.tableMain.ResumeLayout(false);
			this.tableWindow.ResumeLayout(false);
			this.tableButtons.ResumeLayout(false);
			this.tableButtons.PerformLayout();
			this.ResumeLayout(false);
		}
    }
}
