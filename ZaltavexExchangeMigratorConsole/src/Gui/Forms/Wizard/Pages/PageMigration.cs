/*
 * Runs a migration across a pool of MigratorCore workers and shows their log and progress on a
 * wizard page. Init resets statistics, sets the wanted worker count from settings and schedules
 * InitThreads, which after a short delay calls DoInitThreads to match the pool to that count.
 * Workers call back through the IPageMigration methods from their own threads, which hop to the UI
 * thread with Invoke before touching controls. m_pageInstalled gates every UI write and is cleared
 * when Next leaves the page.
 */
using Zaltavex.ExchangeMigratorConsole.Core.ApplicationInternals;
using Zaltavex.ExchangeMigratorConsole.Localization;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorDefs.Items.Stats;
using Zaltavex.ExchangeMigratorEngine.MigrationCore;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.ExchangeAccess;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
	public class PageMigration : UserControl, Interfaces.IPage, IPageMigration
	{
		/// <summary>
		/// Live workers; the list is also the lock for every change to the pool, shared with the
		/// abort loop in Next.
		/// </summary>
		private List<MigratorCore> m_migratorCoreList = new List<MigratorCore>();
		/// <summary>
		/// Wanted worker count, touched only through Interlocked; CompareExchange(ref x, 0, 0)
		/// serves as an atomic read.
		/// </summary>
		private int m_migratorCoreCount = 1;

		private bool m_migrationFinished = false;
		private bool m_pageInstalled = false;
		/// <summary>
		/// 1 means no adjustment is scheduled, 0 means one is pending.
		/// </summary>
		private int m_canInitThreads = 1;
		/// <summary>
		/// Last scheduled adjustment, handed back to callers that arrive while it is pending.
		/// </summary>
		private Task m_initThreadsTask = Task.CompletedTask;

		private IContainer components = null;
		private TableLayoutPanel tableLayoutPanel1;
		private TabControl tabControl;
		private TabPage tabMainLog;
		private RichTextBox tbMainLog;
		private Label lbBatchName;
		private Label lbProgressCaption;

		#region constructors

		public PageMigration()
		{
			InitializeComponent();

			Localize();
		}

		private void Localize()
		{
		}

		#endregion

		#region private methods

		private Task InitThreads(int delayMs)
		{
			// Only one thread adjustment may be pending at a time; the flag goes from 1 to 0 here
			// and back to 1 after DoInitThreads. A call while one is pending gets that one.
			if (Interlocked.CompareExchange(ref m_canInitThreads, 0, 1) == 1)
			{
				// The delay lets count changes made in quick succession be handled by one
				// adjustment.
				return m_initThreadsTask = Task.Delay(delayMs).ContinueWith((task) =>
				{
					DoInitThreads();
					Interlocked.Increment(ref m_canInitThreads);
				});
			}
			else
			{
				return m_initThreadsTask;
			}
		}

		/// <summary>
		/// Loops until the pool size equals the wanted count, re-reading it each pass because
		/// another thread may change it. Example: with 3 workers, one finished, and a count of 4,
		/// the finished one is removed and two new ones are started. Surplus workers are stopped
		/// from the end of the list.
		/// </summary>
		private void DoInitThreads()
		{
			lock (m_migratorCoreList)
			{
				while (true)
				{
					int i = 0;
					while (i < m_migratorCoreList.Count)
					{
						if (m_migratorCoreList[i].IsFinished == true)
						{
							m_migratorCoreList[i].Stop();
							m_migratorCoreList[i] = null;
							m_migratorCoreList.RemoveAt(i);
						}
						else
						{
							++i;
						}
					}

					while (m_migratorCoreList.Count > Interlocked.CompareExchange(ref m_migratorCoreCount, 0, 0))
					{
						m_migratorCoreList[m_migratorCoreList.Count - 1].Stop();
						m_migratorCoreList[m_migratorCoreList.Count - 1] = null;
						m_migratorCoreList.RemoveAt(m_migratorCoreList.Count - 1);
					}

					while (m_migratorCoreList.Count < Interlocked.CompareExchange(ref m_migratorCoreCount, 0, 0))
					{
						MigratorCore migratorCore = new MigratorCore(this);
						migratorCore.Start();
						m_migratorCoreList.Add(migratorCore);
					}

					if (m_migratorCoreList.Count == Interlocked.CompareExchange(ref m_migratorCoreCount, 0, 0))
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Reached only on the UI thread through the public overload; each line gets the local time
		/// and the calling thread's name.
		/// </summary>
		private void ReportMessage(string threadName, string message)
		{
			if (m_pageInstalled)
			{
				tbMainLog.AppendText("[" + DateTime.Now.ToString() + "] [" + threadName + "] " + message + Environment.NewLine);
			}
		}

		private void ReportProgressInternal(int finishedTasks, int allTasks)
		{
			if (m_pageInstalled)
			{
				// A total of zero or less clears the caption; (3, 10) gives "Migrated 3 users of
				// 10".
				if (allTasks > 0)
				{
					lbProgressCaption.Text = string.Format("Migrated {0} users of {1}", finishedTasks, allTasks);
				}
				else
				{
					lbProgressCaption.Text = "";
				}
			}
		}

		#endregion

		#region IPage

		public IPageParent PageParent
		{
			get;
			set;
		}

		public string LeftButtonText
		{
			get
			{
				return TextTranslator.Instance.GetText("BTN_BACK");
			}
		}

		public bool IsLeftButton
		{
			get
			{
				return true;
			}
		}

		public bool IsRightButton
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Shows Abort during a run and Next once MigrationFinished runs; Init sets it back.
		/// </summary>
		public string RightButtonText
		{
			get;
			private set;
		} = TextTranslator.Instance.GetText("BTN_ABORT");

		public ExchangeMigratorConsole.Controls.BarPanel Panel
		{
			get;
		} = PageManager.CreateBarPanel("migration", "MIGRATION_BAR");

		/// <summary>
		/// With the page inactive it passes at once; after a finished run it resets the shared
		/// MigratorCore state; otherwise it asks, and No keeps the user here. A confirmed abort
		/// calls Abort on each worker under the pool lock.
		/// </summary>
		public bool Next()
		{
			if (m_pageInstalled == false)
			{
				return true;
			}

			if (m_migrationFinished == true)
			{
				m_pageInstalled = false;
				MigratorCore.Reset();

				return true;
			}

			using (FormAskQuestion frmAsk = new FormAskQuestion("Abort migration", "Do you really want to abort migration?"))
			{
				if (frmAsk.ShowDialog() == DialogResult.No)
				{
					return false;
				}
			}

			// The page shows the run's messages until the abort is confirmed.
			m_pageInstalled = false;

			lock (m_migratorCoreList)
			{
				foreach (MigratorCore mc in m_migratorCoreList)
				{
					mc.Abort();
				}
			}

			MigratorCore.Reset();

			return true;
		}

		/// <summary>
		/// Going back is treated the same as leaving forward, including the abort prompt.
		/// </summary>
		public bool Back()
		{
			return Next();
		}

		/// <summary>
		/// Tracing and statistics are set up before any worker starts, and m_pageInstalled is set
		/// first so early worker messages reach the log.
		/// </summary>
		public void Init()
		{
			ExTraceListener.SetTracePath(AppCore.LogsDir);
			Statistics.Instance.SaveAndReset(AppCore.LogsDir);
			Statistics.Instance.MigrationStarted();

            lbBatchName.Text = MigratorSettings.Instance.InitFilePath;

            RightButtonText = TextTranslator.Instance.GetText("BTN_ABORT");

            tbMainLog.Text = String.Empty;

            m_pageInstalled = true;
            m_migrationFinished = false;

			Interlocked.Exchange(ref m_migratorCoreCount, MigratorSettings.Instance.MigratorCoreCount);

			InitThreads(10);
		}

		public bool AlternativeNextAction()
		{
			return false;
		}

		public void Action()
		{
		}

		public bool IsActionAvailable
		{
			get { return false; }
		}

		public string ActionMessage
		{
			get { return null; }
		}

		public PageActionBase ActionBase
		{
			get { return null; }
		}
		#endregion

		#region IPageMigration

		/// <summary>
		/// A count of zero makes the adjustment stop and remove every worker; Wait blocks the
		/// caller until that adjustment task ends.
		/// </summary>
		public void WaitForMigratorCores()
		{
			Interlocked.Exchange(ref m_migratorCoreCount, 0);
			InitThreads(10).Wait();
		}

		/// <summary>
		/// The thread name is taken on the worker before the hop; Invoke makes the worker wait
		/// until the line is written.
		/// </summary>
		public void ReportMessage(string message)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string, string>((string threadName, string msg) => { ReportMessage(threadName, msg); }),
					Thread.CurrentThread.Name, message);
			}
			else
			{
				ReportMessage(Thread.CurrentThread.Name, message);
			}
		}

		public void ReportProgress(int finishedTasks, int allTasks)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<int, int>((int finished, int all) => { ReportProgressInternal(finished, all); }), finishedTasks, allTasks);
			}
			else
			{
				ReportProgressInternal(finishedTasks, allTasks);
			}
		}

		/// <summary>
		/// After the UI update the wizard parent is told to move on via SilentNext, and Next now
		/// resets instead of asking.
		/// </summary>
		public void MigrationFinished(bool withSuccess)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<bool>((bool s) => { MigrationFinished(s); }), withSuccess);
			}
			else
			{
				ReportMessage(String.Format("Migration {0}", (withSuccess ? "finished" : "failed")));
				Statistics.Instance.MigrationFinished();
				m_migrationFinished = true;
				RightButtonText = TextTranslator.Instance.GetText("BTN_NEXT");
				PageParent.ButtonsTextChanged();
				PageParent.SilentNext();
			}
		}

		#endregion

		#region designer

		/// <summary>
		/// The designer container is disposed only on an explicit dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.lbBatchName = new Label();
			this.lbProgressCaption = new Label();
			this.tabControl = new TabControl();
			this.tabMainLog = new TabPage();
			this.tbMainLog = new RichTextBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabMainLog.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.lbBatchName, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.lbProgressCaption, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.tabControl, 0, 2);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 437F));
			this.tableLayoutPanel1.Size = new Size(684, 527);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// lbBatchName
			// 
			this.lbBatchName.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lbBatchName.AutoSize = true;
			this.lbBatchName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.lbBatchName.Location = new Point(3, 28);
			this.lbBatchName.Margin = new Padding(3);
			this.lbBatchName.Name = "lbBatchName";
			this.lbBatchName.Size = new Size(678, 19);
			this.lbBatchName.TabIndex = 2;
			this.lbBatchName.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// lbProgressCaption
			// 
			this.lbProgressCaption.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lbProgressCaption.AutoSize = true;
			this.lbProgressCaption.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.lbProgressCaption.Location = new Point(3, 3);
			this.lbProgressCaption.Margin = new Padding(3);
			this.lbProgressCaption.Name = "lbProgressCaption";
			this.lbProgressCaption.Size = new Size(678, 19);
			this.lbProgressCaption.TabIndex = 1;
			this.lbProgressCaption.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabMainLog);
			this.tabControl.Dock = DockStyle.Fill;
			this.tabControl.Location = new Point(3, 53);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new Size(678, 471);
			this.tabControl.TabIndex = 0;
			// 
			// tabMainLog
			// 
			this.tabMainLog.Controls.Add(this.tbMainLog);
			this.tabMainLog.Location = new Point(4, 22);
			this.tabMainLog.Name = "tabMainLog";
			this.tabMainLog.Padding = new Padding(3);
			this.tabMainLog.Size = new Size(670, 445);
			this.tabMainLog.TabIndex = 0;
			this.tabMainLog.Text = "Main log";
			this.tabMainLog.UseVisualStyleBackColor = true;
			// 
			// tbMainLog
			// 
			this.tbMainLog.Dock = DockStyle.Fill;
			this.tbMainLog.Location = new Point(3, 3);
			this.tbMainLog.Name = "tbMainLog";
			this.tbMainLog.ReadOnly = true;
			this.tbMainLog.Size = new Size(664, 439);
			this.tbMainLog.TabIndex = 0;
			this.tbMainLog.Text = "";
			// 
			// PageMigration
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "PageMigration";
			this.Size = new Size(684, 527);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.tabMainLog.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
