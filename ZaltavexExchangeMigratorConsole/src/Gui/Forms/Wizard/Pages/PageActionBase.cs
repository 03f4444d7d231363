/*
 * Lets a page report the end of its action to subscribers; adding, removing and reading the
 * handler all take the same lock.
 */
using System;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
	public class PageActionBase
	{
		/// <summary>
		/// The delegate is copied under the lock and invoked outside it, so the handlers run
		/// without the lock held.
		/// </summary>
		public void OnActionCompleted()
		{
			Action action;

			lock (m_locker)
			{
				action = m_actionCompleted;
			}

			if (action != null)
				action();
		}

		public event Action ActionCompleted
		{
			add
			{
				lock (m_locker)
				{
					m_actionCompleted += value;
				}
			}
			remove
			{
				lock (m_locker)
				{
					m_actionCompleted -= value;
				}
			}
		}

		public bool IsActionSuccessful { get; set; }
		private Action m_actionCompleted;
		private readonly object m_locker = new object();
	}
}
