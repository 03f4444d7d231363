/*
 * Reopens the shared journal from a chosen directory as an asynchronous operation. It closes the
 * current database, then initializes the journal from the file named JournalDatabase.FileName
 * inside that directory.
 */
using System;
using System.IO;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Database;

namespace Zaltavex.ExchangeMigratorJournal.Core
{
    public class JournalManagerAsync : AsyncOperationBase
	{
        private readonly string m_directory;

        public JournalManagerAsync(string directory)
		{
		    m_directory = directory;
        }

        protected override void DoOperation()
        {
            try
            {
                JournalOperator.Instance.Close();

                string filePath = Path.Combine(m_directory, JournalDatabase.FileName);

                JournalOperator.Instance.Initialize(filePath);
            }
            catch (Exception e)
            {
                // Failures are recorded as error messages here instead of being rethrown.
                m_errors.Add(e.Message);
            }
        }
    }
}
