/*
 * Keeps the seven wizard pages in a fixed order, with the index of the current one. The form reads
 * the current page and its bar panel from here and moves the index. MoveNextPage and
 * MovePreviousPage do not check bounds, so the form tests IsNextAvailable or IsPreviousAvailable
 * before calling them.
 */
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Tools;
using Zaltavex.ExchangeMigratorConsole.Interfaces;
using System.Collections;
using System.Collections.Generic;
using Zaltavex.ExchangeMigratorConsole.Localization;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Controls;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard
{
	public class PageManager
	{
		private List<IPage> m_pages = new List<IPage>();
		private int m_currentPage = 0;
        
		public PageManager()
		{
			m_pages.Add(new PageInitialInfo() { Dock = DockStyle.Fill, TabStop = false });
			m_pages.Add(new PageSollevanConnect() { Dock = DockStyle.Fill, TabStop = false });
			m_pages.Add(new PageTargetServer(true) { Dock = DockStyle.Fill, TabStop = false });
			m_pages.Add(new PageSelection() { Dock = DockStyle.Fill, TabStop = false });
			m_pages.Add(new PageReview() { Dock = DockStyle.Fill, TabStop = false });
			m_pages.Add(new PageMigration() { Dock = DockStyle.Fill, TabStop = false });
			m_pages.Add(new PageSummary() { Dock = DockStyle.Fill, TabStop = false });
		}

		public IPageMigration GetMigrator()
        {
			// The migration page is second from the end: index 5 of 7, PageMigration. The as cast
			// gives null if that page does not implement IPageMigration.
			return m_pages[m_pages.Count - 2] as IPageMigration;
		}

		public void MoveNextPage()
		{
			++m_currentPage;
		}

		public void MovePreviousPage()
		{
			--m_currentPage;
		}

		public IPage GetCurrentPage()
		{
			return m_pages[m_currentPage];
		}

		public BarPanel GetCurrentBarPanel()
		{
			return m_pages[m_currentPage].Panel;
		}

		/// <summary>
		/// Yields the pages' Panel objects lazily, in page order, as a non-generic sequence; the
		/// form's foreach casts each one to BarPanel.
		/// </summary>
		public IEnumerable GoThroughBarPanels()
		{
			foreach (IPage page in m_pages)
				yield return page.Panel;
		}

		public void SetPageParent(IPageParent parent)
		{
			foreach (IPage page in m_pages)
				page.PageParent = parent;
		}
		
		public int PagesCount { get { return m_pages.Count; } }

		public bool IsPreviousAvailable { get { return m_currentPage != 0; } }
		
		/// <summary>
		/// With seven pages this is true for indices 0 to 5 and false on PageSummary at index 6.
		/// </summary>
		public bool IsNextAvailable { get { return m_currentPage < PagesCount - 1; } }

		/// <summary>
		/// Builds a fill-docked bar panel with the named icon and its text translated through
		/// TextTranslator.
		/// </summary>
		public static BarPanel CreateBarPanel(string iconName, string textId)
		{
			var panel = new BarPanel()
			{
				Dock = DockStyle.Fill,
				TabStop = false
			};

			panel.SetImage(ImageHelper.Instance.GetIcon(iconName));
			panel.SetText(TextTranslator.Instance.GetText(textId));

			return panel;
		}
	}
}
