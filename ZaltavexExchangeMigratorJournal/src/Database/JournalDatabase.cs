/*
 * Keeps a migration journal in a SQLite file, covering users, folders, items, revisions,
 * subscriptions, mailing lists, selections and settings. Write methods build SQL text with
 * hand-escaped literals and hand it to QueueNonQueryCommand, and a dedicated writer thread drains
 * that queue and runs each batch as one transaction under the write side of m_lock. Reads, schema
 * checks and AddSetting run at once on the caller's thread and share the same connection through
 * m_lock. Initialize must run first to open the file, start the writer and create the schema;
 * Close raises the abort flag, waits for the writer to flush what is still queued, then releases
 * the connection. The Load methods read whole tables back through UnescapeString into a
 * JournalMemory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorJournal.Enums;
using Zaltavex.ExchangeMigratorJournal.Memory;
using Zaltavex.ExchangeMigratorJournal.Memory.Items;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorJournal.Database
{
    public class JournalDatabase
    {
        private Logger.Helper m_log = new Logger.Helper("JournalDatabase");

        /// <summary>
        /// Single connection shared by the writer thread and the caller's thread;
        /// ExecuteNonQueryCommands, the query helpers and AddSetting serialize their use of it
        /// through m_lock.
        /// </summary>
        private SQLiteConnection m_connection;
        /// <summary>
        /// Foreground writer thread started by Initialize and joined by Close; since it is not a
        /// background thread it keeps the process alive until Close stops it.
        /// </summary>
        private Thread m_dbWriter;
        /// <summary>
        /// Stop flag for the writer: 0 while running, nonzero after Close; raised with
        /// Interlocked.Increment and read with Interlocked.Read so the writer thread sees the
        /// change.
        /// </summary>
        private long m_abort;

        /// <summary>
        /// Queries take the read side while batch writes and AddSetting take the write side;
        /// recursion is allowed so nested entries on the same thread do not throw.
        /// </summary>
        private ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        private string m_fullPath;

        /// <summary>
        /// SQL waiting for the writer; the queue object itself is the monitor lock for every access
        /// to it.
        /// </summary>
        private Queue<string> m_nonQueryQueue = new Queue<string>();
        /// <summary>
        /// Signal from QueueNonQueryCommand and Close to the writer; one Set releases one wait, and
        /// a Set with no waiter stays latched until the next wait.
        /// </summary>
        private AutoResetEvent m_queueEvent = new AutoResetEvent(false);

        /// <summary>
        /// Journal file name picked from the configured migration source; any source not listed in
        /// the switch falls back to "journal.mig".
        /// </summary>
        public static string FileName
        {
            get
            {
                switch (MigratorSettings.Instance.MigrationSource)
                {
                    case MigrationSourceType.MicrosoftExchange:
                        return "exchange-journal.mig";

                    case MigrationSourceType.SollevanConnect:
                        return "sollevan-journal.mig";

                    case MigrationSourceType.ZaltaVexServer:
                        return "zaltavex-journal.mig";

                    case MigrationSourceType.Office365:
                        return "office365-journal.mig";
                }

                return "journal.mig";
            }
        }

        /// <summary>
        /// Writer loop: each pass executes the batch taken on the previous pass, waits only if
        /// nothing new is pending, then swaps the shared queue for a private copy. Shutdown trace:
        /// Close raises m_abort with three commands still queued; the wait is skipped or released,
        /// the copy holds three, the loop condition stays true because the count is nonzero, the
        /// next pass writes them, the following copy is empty and the loop exits. So Close's Join
        /// returns only after queued commands are committed.
        /// </summary>
        private void DbWriterThread()
        {
            // Starts empty, so the first ExecuteNonQueryCommands call returns at once without
            // touching the connection.
            var cmdQueue = new Queue<string>();

            do
            {
                // Runs outside the queue lock, so callers can keep queuing while this transaction
                // is open.
                ExecuteNonQueryCommands(cmdQueue);

                int queueSize;

                lock (m_nonQueryQueue)
                {
                    queueSize = m_nonQueryQueue.Count;
                }

                // The event is waited on only when nothing is pending and Close has not been
                // called. A Set that arrived while the previous batch was being written is still
                // latched by the AutoResetEvent, so the wait then returns at once.
                if (queueSize == 0 && Interlocked.Read(ref m_abort) == 0)
                {
                    // Wait for incoming commands
                    m_queueEvent.WaitOne();

                    // Some commands were added to the queue
                }

                // Taking the whole queue at once turns many small commands into one transaction
                // and keeps producers blocked only for the copy.
                lock (m_nonQueryQueue)
                {
                    // Grab a copy of the execution queue
                    cmdQueue = new Queue<string>(m_nonQueryQueue);

                    // Clear the original queue
                    m_nonQueryQueue.Clear();
                }

                // Logged on every pass, including a zero count on the final pass after Close.
                m_log.WriteLog(LogLevel.Normal, string.Format("Going to write {0} commands to DB", cmdQueue.Count));
            } while (Interlocked.Read(ref m_abort) == 0 ||
                     cmdQueue.Count > 0);

            m_log.WriteLog(LogLevel.Normal, "Aborted");
        }

        /// <summary>
        /// Makes the file only; the schema is added afterwards by CreateMasterTables.
        /// </summary>
        private void CreateDatabase(string fullPath)
        {
            m_log.WriteLog(LogLevel.Normal, "Creating database: " + fullPath);

            SQLiteConnection.CreateFile(fullPath);
        }

        /// <summary>
        /// Built by plain concatenation, with the path inserted unquoted.
        /// </summary>
        private string GetConnectionString(string fullName)
        {
            m_log.WriteLog(LogLevel.Normal, "Getting connection string: " + fullName);

            return "Data Source=" + fullName + "; UseUTF8Encoding=True";
        }

        /// <summary>
        /// The existence check runs now under the read lock, while the statement runs later as part
        /// of the batch.
        /// </summary>
        private void EnqueueCreateTableIfNotExists(string table, string query, Queue<string> queue)
        {
            if (!TableExists(table))
                queue.Enqueue(query);
        }

        /// <summary>
        /// Works for indexes as well as tables because sqlite_master lists both by name. All checks
        /// run before any statement, then the queue runs as one transaction in the order given, so
        /// each table exists before its index; on a file that already has everything the queue is
        /// empty and nothing runs. It runs on the caller's thread, not through the writer, so the
        /// schema is in place when Initialize returns.
        /// </summary>
        private void CreateMasterTables()
        {
            var queryQueue = new Queue<string>();

            // The unique indexes define which INSERTs count as duplicates: (user) for users,
            // (user, fid) for folders, (user, fid, uid) for items, (user, path) for subscribed and
            // (domain, name) for selected.
            EnqueueCreateTableIfNotExists("users", "CREATE TABLE users (user NVARCHAR, foldersyncstate NVARCHAR)", queryQueue);
            EnqueueCreateTableIfNotExists("users_user", "CREATE UNIQUE INDEX users_user ON users (user)", queryQueue);

            EnqueueCreateTableIfNotExists("folders", "CREATE TABLE folders (user NVARCHAR, fid NVARCHAR, name NVARCHAR, syncstate NVARCHAR)", queryQueue);
            EnqueueCreateTableIfNotExists("folders_index", "CREATE UNIQUE INDEX folders_index ON folders (user, fid)", queryQueue);

            EnqueueCreateTableIfNotExists("items", "CREATE TABLE items (user NVARCHAR, fid NVARCHAR, uid NVARCHAR, oid NVARCHAR, migrated NVARCHAR)", queryQueue);
            EnqueueCreateTableIfNotExists("items_index", "CREATE UNIQUE INDEX items_index ON items (user, fid, uid)", queryQueue);

            // revisions and settings have no unique index, so repeated inserts add more rows;
            // AddSetting does its own lookup to pick UPDATE or INSERT.
            EnqueueCreateTableIfNotExists("revisions", "CREATE TABLE revisions (fid NVARCHAR, uid NVARCHAR, revidsrc NVARCHAR, reviddst NVARCHAR)", queryQueue);

            EnqueueCreateTableIfNotExists("subscribed", "CREATE TABLE subscribed (user NVARCHAR, path NVARCHAR)", queryQueue);
            EnqueueCreateTableIfNotExists("subscribed_index", "CREATE UNIQUE INDEX subscribed_index ON subscribed (user, path)", queryQueue);

            // mid is filled by SQLite, so inserts name only the name and migrated columns; the
            // name column itself is UNIQUE.
            EnqueueCreateTableIfNotExists("mailinglists", "CREATE TABLE mailinglists (mid INTEGER PRIMARY KEY AUTOINCREMENT, name NVARCHAR UNIQUE, migrated BOOLEAN)", queryQueue);
            EnqueueCreateTableIfNotExists("selected", "CREATE TABLE selected (domain NVARCHAR, name NVARCHAR, id NVARCHAR)", queryQueue);
            EnqueueCreateTableIfNotExists("selected_index", "CREATE UNIQUE INDEX selected_index ON selected (domain, name)", queryQueue);
            EnqueueCreateTableIfNotExists("settings", "CREATE TABLE settings (key NVARCHAR, value NVARCHAR)", queryQueue);

            ExecuteNonQueryCommands(queryQueue);
        }

        /// <summary>
        /// Caller must already hold m_lock. Returns column 0 of the first row, or null when no row
        /// comes back; a COUNT query yields a number, while SELECT * yields the first column of the
        /// first match.
        /// </summary>
        private object ExecuteSingleQueryUnlocked(string query)
        {
            m_log.WriteLog(LogLevel.Normal, "Executing single query: " + query);
            using (var command = m_connection.CreateCommand())
            {
                command.CommandText = query;
                using (var reader = command.ExecuteReader())
                {
                    if (reader != null && reader.Read())
                    {
                        return reader.GetValue(0);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Read-locked wrapper for callers that hold no lock.
        /// </summary>
        private object ExecuteSingleQuery(string query)
        {
            m_lock.EnterReadLock();
            try
            {
                return ExecuteSingleQueryUnlocked(query);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Iterator: nothing runs and the read lock is not taken until enumeration starts, and the
        /// lock stays held until the loop ends or the enumerator is disposed, so the writer cannot
        /// commit while a caller walks the rows. Each row is the NameValueCollection from
        /// SQLiteDataReader.GetValues, keyed by column name. It must be finished or disposed on the
        /// same thread, as ReaderWriterLockSlim read locks belong to the thread that took them.
        /// </summary>
        private IEnumerable ExecuteQuery(string query)
        {
            m_lock.EnterReadLock();
            try
            {
                m_log.WriteLog(LogLevel.Normal, "Executing query: " + query);
                using (var command = m_connection.CreateCommand())
                {
                    command.CommandText = query;
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                yield return reader.GetValues();
                            }
                        }
                    }
                }
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// COUNT gives 0 or 1 for a schema name and Convert.ToBoolean maps any nonzero number to
        /// true; for example, once "users" exists the query gives 1, hence true.
        /// </summary>
        private bool TableExists(string name)
        {
            var escapedName = CheckedEscapeString(name);

            return Convert.ToBoolean(ExecuteSingleQuery("SELECT COUNT(NAME) FROM sqlite_master WHERE NAME = '" + escapedName + "'"));
        }

        /// <summary>
        /// Null or empty text throws before reaching the queue. The event is set after the lock is
        /// released; several Sets before the writer wakes collapse into one wake, which is enough
        /// because the writer takes the whole queue.
        /// </summary>
        public void QueueNonQueryCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
                throw new Exception("Empty SQL command not allowed");

            lock (m_nonQueryQueue)
            {
                m_nonQueryQueue.Enqueue(command);
            }

            m_queueEvent.Set();
        }

        #region queue utilities

        /// <summary>
        /// Counts only commands not yet taken; a batch the writer has copied but not committed is
        /// no longer included, so zero does not mean everything is on disk.
        /// </summary>
        public int QueueSize()
        {
            lock (m_nonQueryQueue)
            {
                return m_nonQueryQueue.Count;
            }
        }

        #endregion

        #region query executing

        /// <summary>
        /// Dequeues as it runs, so the passed queue is empty afterwards. The commit sits in
        /// finally, so it also runs if something other than a command failure escapes the loop,
        /// keeping what already ran. Called by the writer thread and once by CreateMasterTables on
        /// the caller's thread.
        /// </summary>
        private void ExecuteNonQueryCommands(Queue<string> cmdQueue)
        {
            if (cmdQueue.Count == 0)
                return;

            m_log.WriteLog(LogLevel.Normal, string.Format("Executing {0} non query commands in transaction", cmdQueue.Count));

            // The connection is shared with the readers and AddSetting, so the batch holds m_lock.
            m_lock.EnterWriteLock();
            try
            {
                var command = m_connection.CreateCommand();
                // One command object serves every statement; only CommandText changes and all
                // share this transaction.
                command.Transaction = m_connection.BeginTransaction();

                try
                {
                    while (cmdQueue.Count > 0)
                    {
                        command.CommandText = cmdQueue.Dequeue();

                        m_log.WriteLog(LogLevel.Normal, command.CommandText);

                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            // Only the failing command is undone, e.g. a second INSERT of a unique
                            // key; the rest of the batch still runs and is committed.
                            m_log.WriteLog(LogLevel.Error, "Failed to execute " + command.CommandText + ". Error: " + e.Message);
                        }
                    }
                }
                finally
                {
                    m_log.WriteLog(LogLevel.Normal, "Transaction commit");

                    command.Transaction.Commit();
                }
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Timing variant of the batch runner: one transaction, but without m_lock and without a
        /// per-command catch, so the first failing statement stops the loop and the finally commits
        /// the earlier ones before the exception propagates. Each duration is added to insert or
        /// update totals by the statement's leading keyword.
        /// </summary>
        private void TestingExecuteNonQueryCommands(Queue<string> cmdQueue)
        {
            if (cmdQueue.Count == 0)
                return;

            m_log.WriteLog(LogLevel.Normal, string.Format("Executing {0} non query commands in transaction", cmdQueue.Count));
            var command = m_connection.CreateCommand();
            int commandCount = cmdQueue.Count;
            int insertCount = 0;
            int updateCount = 0;

            Stopwatch totalSw = new Stopwatch();
            Stopwatch queryTimeSw = new Stopwatch();
            Stopwatch commitTimeSw = new Stopwatch();

            TimeSpan insertTimes = new TimeSpan(0);
            TimeSpan updateTimes = new TimeSpan(0);

            totalSw.Start();
            command.Transaction = m_connection.BeginTransaction();
            try
            {
                while (cmdQueue.Count > 0)
                {
                    command.CommandText = cmdQueue.Dequeue();

                    queryTimeSw.Restart();
                    command.ExecuteNonQuery();
                    queryTimeSw.Stop();

                    // StartsWith is case-sensitive here, so only upper-case INSERT and UPDATE are
                    // tallied; other statements are timed but not counted.
                    if (command.CommandText.StartsWith("INSERT"))
                    {
                        m_log.WriteLog(LogLevel.Normal, string.Format("Insert time: {0}", queryTimeSw.Elapsed.TotalMilliseconds));
                        insertTimes += queryTimeSw.Elapsed;
                        insertCount++;
                    }
                    else
                        if (command.CommandText.StartsWith("UPDATE"))
                        {
                            m_log.WriteLog(LogLevel.Normal, string.Format("Update time: {0}", queryTimeSw.Elapsed.TotalMilliseconds));
                            // Only UPDATEs slower than 50 ms have their full text logged.
                            if (queryTimeSw.Elapsed.TotalMilliseconds > 50)
                                m_log.WriteLog(LogLevel.Normal, "Update command: " + command.CommandText);
                            updateTimes += queryTimeSw.Elapsed;
                            updateCount++;
                        }
                }
            }
            finally
            {
                m_log.WriteLog(LogLevel.Normal, "Transaction commit");
                commitTimeSw.Start();
                command.Transaction.Commit();
                commitTimeSw.Stop();

                totalSw.Stop();

                // Averages are totals over counts, for example 4 commands in 20 ms logs 5 ms each;
                // a zero insert or update count gives a floating-point 0/0, so NaN is logged
                // rather than an exception thrown.
                if (commandCount > 0)
                {
                    m_log.WriteLog(LogLevel.Normal, string.Format("Transaction time: {0}", totalSw.Elapsed.TotalMilliseconds));
                    m_log.WriteLog(LogLevel.Normal, string.Format("Commit time: {0}", commitTimeSw.Elapsed.TotalMilliseconds));
                    m_log.WriteLog(LogLevel.Normal, string.Format("Commands: {0}, {1}", commandCount, totalSw.Elapsed.TotalMilliseconds / commandCount));

                    m_log.WriteLog(LogLevel.Normal, string.Format("Inserts: {0}, {1}", insertCount, insertTimes.TotalMilliseconds / insertCount));
                    m_log.WriteLog(LogLevel.Normal, string.Format("Updates: {0}, {1}", updateCount, updateTimes.TotalMilliseconds / updateCount));
                }
            }
        }

        #endregion

        #region escapes

        /// <summary>
        /// Prepares text for a single-quoted SQLite literal: quotes are doubled, which SQLite
        /// undoes when parsing, while backslash and NUL become backslash pairs that SQLite stores
        /// as written. Backslashes go first so the one added for NUL is not doubled. Example: a\b'c
        /// becomes a\\b''c in SQL, is stored as a\\b'c, and UnescapeString returns a\b'c. Null and
        /// empty come back unchanged.
        /// </summary>
        public static string EscapeString(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            return input.Replace("\\", "\\\\").Replace("\0", "\\0").Replace("'", "''");
        }

        /// <summary>
        /// Same output as EscapeString, with an error logged when the text holds a NUL character.
        /// Null passes through and, once concatenated into SQL, becomes an empty literal ''.
        /// </summary>
        public string CheckedEscapeString(string input)
        {
            if (!string.IsNullOrEmpty(input) && input.IndexOf('\0') != -1)
            {
                m_log.WriteLog(LogLevel.Error, "There is binary zero in data which will be saved into db: " + input);
            }

            return EscapeString(input);
        }

        /// <summary>
        /// Reverses EscapeString for text read back. The '' to ' step matters for values bound as
        /// parameters, as in AddSetting, where doubled quotes are stored as they are; for example a
        /// value it's is stored as it''s and returned as it's.
        /// </summary>
        public static string UnescapeString(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            // One pass over the backslash escapes, so a stored backslash followed by 0 is not
            // mistaken for an escaped NUL.
            return Regex.Replace(input, @"\\([\\0])", match => match.Groups[1].Value == "0" ? "\0" : "\\").Replace("''", "'");
        }

        #endregion

        /// <summary>
        /// Lazy like ExecuteQuery, so the read lock is held while the caller iterates. Each row's
        /// values are unescaped in place under their key and value column names.
        /// </summary>
        public IEnumerable LoadSettings()
        {
            foreach (NameValueCollection nameValues in ExecuteQuery("SELECT * FROM settings"))
            {
                foreach (var key in nameValues.AllKeys)
                    nameValues.Set(key, UnescapeString(nameValues[key]));

                yield return nameValues;
            }
        }

        /// <summary>
        /// Upsert under the write lock, so no writer batch can fall between the lookup and the
        /// write; the lookup uses the Unlocked variant because this thread already holds the lock.
        /// A found row chooses UPDATE, otherwise INSERT. The value is bound as a parameter but
        /// still escaped, so the unescape in LoadSettings returns it unchanged. Runs at once on the
        /// caller's thread, not through the queue, and failures are logged, not thrown.
        /// </summary>
        public void AddSetting(string key, string value)
        {
            m_lock.EnterWriteLock();
            try
            {
                string escapedKey = CheckedEscapeString(key);

                object retVal = ExecuteSingleQueryUnlocked("SELECT * FROM settings WHERE key='" + escapedKey + "'");

                string query = (retVal != null) ? "UPDATE settings SET value=@value WHERE key='" + escapedKey + "'" : "INSERT INTO settings (key, value) VALUES ('" + escapedKey + "', @value)";

                using (var command = m_connection.CreateCommand())
                {
                    string escapedValue = CheckedEscapeString(value);

                    command.CommandText = query;
                    command.Parameters.Add(new SQLiteParameter("@value", escapedValue));

                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        m_log.WriteLog(LogLevel.Error, "Failed to add setting " + key + " to database. Error: " + e.ToString());
                    }
                }
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Columns are user then foldersyncstate. A missing, empty or "null" (any case) sync state
        /// becomes null, matching the NULL written by AddUser and SetUserFolderSyncState.
        /// addedCount counts only rows memory.AddUser accepted, while count counts every row read.
        /// </summary>
        public void LoadUsers(JournalMemory memory)
        {
            int count = 0;
            int addedCount = 0;
            foreach (NameValueCollection values in ExecuteQuery("SELECT * FROM users"))
            {
                var user = UnescapeString(values[0]);

                string folderSyncState;

                if (string.IsNullOrEmpty(values[1]))
                    folderSyncState = null;
                else
                {
                    folderSyncState = UnescapeString(values[1]);

                    if (folderSyncState.Equals("null", StringComparison.OrdinalIgnoreCase))
                        folderSyncState = null;
                }

                if (memory.AddUser(
                    new User(user)
                    {
                        FolderSyncState = folderSyncState,
                    }))
                    addedCount++;

                count++;
            }

            m_log.WriteLog(LogLevel.Error, string.Format("Added {0} of {1} users from database", addedCount, count));
        }

        /// <summary>
        /// The table name differs in case from the created one, which SQLite accepts. Column 0 is
        /// the autoincrement mid and is skipped. migrated is true for text "true" or "1" in any
        /// case; rows set with SQLite's TRUE keyword hold 1, and anything else, including null,
        /// loads as false.
        /// </summary>
        public void LoadMailingLists(JournalMemory memory)
        {
            int count = 0;
            foreach (NameValueCollection values in ExecuteQuery("SELECT * FROM mailingLists"))
            {
                var name = UnescapeString(values[1]);
                var migratedText = values[2];

                bool migrated = migratedText != null && (migratedText.Equals("true", StringComparison.OrdinalIgnoreCase) || migratedText.Equals("1", StringComparison.OrdinalIgnoreCase));

                memory.AddMailingList(name, migrated);

                count++;
            }

            m_log.WriteLog(LogLevel.Error, string.Format("Added {0} mailinglists from database", count));
        }

        /// <summary>
        /// Columns are user, fid, name, syncstate, while the Folder constructor takes name first.
        /// The text 'null' stored by AddFolder maps back to null here, like a real NULL.
        /// </summary>
        public void LoadFolders(JournalMemory memory)
        {
            int count = 0;
            int addedCount = 0;
            foreach (NameValueCollection values in ExecuteQuery("SELECT * FROM folders"))
            {
                string user = UnescapeString(values[0]);
                string fid = UnescapeString(values[1]);
                string name = UnescapeString(values[2]);

                string syncState;

                if (string.IsNullOrEmpty(values[3]))
                    syncState = null;
                else
                {
                    syncState = UnescapeString(values[3]);

                    if (syncState.Equals("null", StringComparison.OrdinalIgnoreCase))
                        syncState = null;
                }

                if (memory.AddFolder(new Folder(name, user, fid, syncState)))
                    addedCount++;

                count++;
            }

            m_log.WriteLog(LogLevel.Error, string.Format("Added {0} of {1} folders from database", addedCount, count));
        }

        /// <summary>
        /// The migrated column holds the ItemState text written by AddItem or UpdateItem;
        /// Enum.Parse turns it back and throws on null or unknown text, and nothing here catches
        /// that, so the load stops.
        /// </summary>
        public void LoadItems(JournalMemory memory)
        {
            int count = 0;
            int addedCount = 0;
            foreach (NameValueCollection values in ExecuteQuery("SELECT * FROM items"))
            {
                string user = UnescapeString(values[0]);
                string fid = UnescapeString(values[1]);
                string uid = UnescapeString(values[2]);
                string oid = UnescapeString(values[3]);
                ItemState state = (ItemState)Enum.Parse(typeof(ItemState), values[4]);

                if (memory.AddItem(new Item(uid, user, fid, oid, state)))
                    addedCount++;

                count++;
            }

            m_log.WriteLog(LogLevel.Error, string.Format("Added {0} of {1} items from database", addedCount, count));
        }

        /// <summary>
        /// Column order fid, uid, revidsrc, reviddst as written by AddRevision; with no unique
        /// index, duplicate rows reach memory.AddRevision, whose return decides addedCount.
        /// </summary>
        public void LoadRevisions(JournalMemory memory)
        {
            int count = 0;
            int addedCount = 0;
            foreach (NameValueCollection values in ExecuteQuery("SELECT * FROM revisions"))
            {
                string fid = UnescapeString(values[0]);
                string uid = UnescapeString(values[1]);
                string revIdSrc = UnescapeString(values[2]);
                string revIdDst = UnescapeString(values[3]);

                if (memory.AddRevision(fid, uid, revIdSrc, revIdDst))
                    addedCount++;

                count++;
            }

            m_log.WriteLog(LogLevel.Error, string.Format("Added {0} of {1} revisions from database", addedCount, count));
        }

        /// <summary>
        /// Columns user then path; addedCount counts rows memory.AddSubscribed accepted.
        /// </summary>
        public void LoadSubscribed(JournalMemory memory)
        {
            int count = 0;
            int addedCount = 0;
            foreach (NameValueCollection values in ExecuteQuery("SELECT * FROM subscribed"))
            {
                string user = UnescapeString(values[0]);
                string path = UnescapeString(values[1]);

                if (memory.AddSubscribed(user, path))
                    addedCount++;

                count++;
            }

            m_log.WriteLog(LogLevel.Error, string.Format("Added {0} of {1} subscribed folders from database", addedCount, count));
        }

        #region public methods

        /// <summary>
        /// The connection object is built first, the writer started, then the file created if
        /// missing, the connection opened and the schema created on this thread. The writer uses
        /// the connection only after a command is queued, so with an empty queue it just waits
        /// meanwhile. Resetting m_abort lets Initialize after Close run a fresh writer loop.
        /// </summary>
        public void Initialize(string path)
        {
            m_fullPath = path;

            m_connection = new SQLiteConnection(GetConnectionString(m_fullPath));

            m_abort = 0;

            m_dbWriter = new Thread(DbWriterThread) {Name = "DatabaseWriter", IsBackground = false};

            m_dbWriter.Start();

            if (!File.Exists(m_fullPath))
            {
                m_log.WriteLog(LogLevel.Normal, "Creating database " + m_fullPath);

                CreateDatabase(m_fullPath);
            }

            if (m_connection != null && m_connection.State != ConnectionState.Open)
            {
                m_log.WriteLog(LogLevel.Normal, "Openning connection");

                m_connection.Open();
            }

            CreateMasterTables();
        }

        /// <summary>
        /// Raising m_abort before Set means the writer leaves its wait and then sees the flag; Join
        /// blocks until every command queued so far is committed. Only after that is the connection
        /// closed, so no batch runs against a closed connection.
        /// </summary>
        public void Close()
        {
            Interlocked.Increment(ref m_abort);
            m_queueEvent.Set();

            if (m_dbWriter != null)
            {
                m_dbWriter.Join();
                m_dbWriter = null;
            }

            if (m_connection != null &&
                m_connection.State != ConnectionState.Closed)
            {
                m_log.WriteLog(LogLevel.Normal, "Closing connection");

                m_connection.Close();

                // Clearing pools and forcing a collection with a finalizer wait lets pooled
                // connections and undisposed SQLite objects let go of the database file before
                // Close returns.
                SQLiteConnection.ClearAllPools();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// A repeated (user, path) fails on subscribed_index when the batch runs and is only
        /// logged.
        /// </summary>
        public void AddSubscribed(string user, string path)
        {
            var escapedUser = CheckedEscapeString(user);
            var escapedPath = CheckedEscapeString(path);

            QueueNonQueryCommand("INSERT INTO subscribed VALUES ('" + escapedUser + "', '" + escapedPath + "')");
        }

        public void RemoveSubscribed(string user, string path)
        {
            var escapedUser = CheckedEscapeString(user);
            var escapedPath = CheckedEscapeString(path);

            QueueNonQueryCommand("DELETE FROM subscribed WHERE user='" + escapedUser + "' AND path='" + escapedPath + "'");
        }

        /// <summary>
        /// The checks use the raw syncState: null, empty or "null" in any case writes SQL NULL,
        /// which LoadUsers also reads as null.
        /// </summary>
        public void SetUserFolderSyncState(string username, string syncState)
        {
            var escapedUsername = CheckedEscapeString(username);
            var escapedSyncState = CheckedEscapeString(syncState);

            if (string.IsNullOrEmpty(syncState) || syncState.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                QueueNonQueryCommand("UPDATE users SET foldersyncstate=NULL WHERE user='" + escapedUsername + "'");
            }
            else
            {
                QueueNonQueryCommand("UPDATE users SET foldersyncstate='" + escapedSyncState + "' WHERE user='" + escapedUsername + "'");
            }
        }

        /// <summary>
        /// Order matters: revisions are found through this user's items rows, so they are deleted
        /// before items, and reversing the two would leave them behind. The six commands run in
        /// queued order on the writer thread, and a mailing list named like the user is removed
        /// too.
        /// </summary>
        internal void DeleteUser(string user)
        {
            var escapedUser = CheckedEscapeString(user);

            m_log.WriteLog(LogLevel.Normal, "Deleting user " + escapedUser);

            QueueNonQueryCommand("DELETE FROM subscribed WHERE user='" + escapedUser + "'");
            QueueNonQueryCommand("DELETE FROM revisions WHERE EXISTS (SELECT NULL FROM items WHERE items.user = '" + escapedUser + "' AND items.fid = revisions.fid AND items.uid = revisions.uid)");
            QueueNonQueryCommand("DELETE FROM items WHERE user='" + escapedUser + "'");
            QueueNonQueryCommand("DELETE FROM folders WHERE user='" + escapedUser + "'");
            QueueNonQueryCommand("DELETE FROM users WHERE user='" + escapedUser + "'");
            QueueNonQueryCommand("DELETE FROM mailinglists WHERE name='" + escapedUser + "'");
        }

        /// <summary>
        /// foldersyncstate starts as SQL NULL; a second AddUser for the same name fails on
        /// users_user when the batch runs.
        /// </summary>
        public void AddUser(string user)
        {
            var escapedUser = CheckedEscapeString(user);

            m_log.WriteLog(LogLevel.Normal, "Adding user " + escapedUser);

            QueueNonQueryCommand("INSERT INTO users VALUES ('" + escapedUser + "', null)");
        }

        /// <summary>
        /// migrated starts FALSE and mid is filled by SQLite; a repeated name fails the UNIQUE
        /// constraint in the batch.
        /// </summary>
        public void AddMailingList(string name)
        {
            var escapedName = CheckedEscapeString(name);

            m_log.WriteLog(LogLevel.Normal, "Adding mailing list " + escapedName);

            QueueNonQueryCommand("INSERT INTO mailinglists (name, migrated) VALUES ('" + escapedName + "', FALSE)");
        }

        /// <summary>
        /// If no row has this name the UPDATE changes nothing and raises no error.
        /// </summary>
        public void MailingListMigrated(string name)
        {
            var escapedName = CheckedEscapeString(name);

            m_log.WriteLog(LogLevel.Normal, "Mailing list " + escapedName + " sucessfully migrated");

            QueueNonQueryCommand("UPDATE mailinglists SET migrated=TRUE WHERE name='" + escapedName + "'");
        }

        /// <summary>
        /// Clearing the sync state (null, empty or "null") also deletes every items row of that
        /// folder; a real state leaves items alone. The already escaped user and fid go to
        /// DeleteFolderItemsSafe unchanged.
        /// </summary>
        public void UpdateFolderSyncState(string user, string fid, string newSyncState)
        {
            var escapedUser = CheckedEscapeString(user);
            var escapedFid = CheckedEscapeString(fid);
            var escapedState = CheckedEscapeString(newSyncState);

            if (string.IsNullOrEmpty(newSyncState) ||
                newSyncState.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                m_log.WriteLog(LogLevel.Normal, "Update folder sync state: user " + escapedUser + ", fid " + escapedFid + ", newSyncState NULL");

                QueueNonQueryCommand("UPDATE folders SET syncState=NULL WHERE user='" + escapedUser + "' AND fid='" + escapedFid + "'");

                DeleteFolderItemsSafe(escapedUser, escapedFid);
            }
            else
            {
                m_log.WriteLog(LogLevel.Normal, "Update folder sync state: user " + escapedUser + ", fid " + escapedFid + ", newSyncState " + escapedState);

                QueueNonQueryCommand("UPDATE folders SET syncState='" + escapedState + "' WHERE user='" + escapedUser + "' AND fid='" + escapedFid + "'");
            }
        }

        /// <summary>
        /// Queues removal of the folder row, then of its items rows.
        /// </summary>
        public void DeleteFolder(string user, string fid)
        {
            var escapedUser = CheckedEscapeString(user);
            var escapedFid = CheckedEscapeString(fid);

            m_log.WriteLog(LogLevel.Normal, "Delete folder: user " + escapedUser + ", fid " + escapedFid);

            QueueNonQueryCommand("DELETE FROM folders WHERE user='" + escapedUser + "' AND fid='" + escapedFid + "'");

            DeleteFolderItemsSafe(escapedUser, escapedFid);
        }

        /// <summary>
        /// Only the name changes; the sync state and items are untouched.
        /// </summary>
        public void UpdateFolder(string userName, string fid, string folderName)
        {
            var escapedName = CheckedEscapeString(folderName);
            var escapedFid = CheckedEscapeString(fid);
            var escapedUser = CheckedEscapeString(userName);

            m_log.WriteLog(LogLevel.Normal, "Update folder: user " + escapedUser + ", fid " + escapedFid + ", name " + escapedName);

            QueueNonQueryCommand("UPDATE folders SET name='" + escapedName + "' WHERE user='" + escapedUser + "' AND fid='" + escapedFid + "'");
        }

        /// <summary>
        /// syncstate is stored as the text 'null', not SQL NULL; LoadFolders reads both as null.
        /// </summary>
        public void AddFolder(string userName, string fid, string folderName)
        {
            var escapedName = CheckedEscapeString(folderName);
            var escapedFid = CheckedEscapeString(fid);
            var escapedUser = CheckedEscapeString(userName);

            m_log.WriteLog(LogLevel.Normal, "Add folder: user " + escapedUser + ", fid " + escapedFid + ", name " + escapedName);

            QueueNonQueryCommand("INSERT INTO folders VALUES ('" + escapedUser + "', '" + escapedFid + "', '" + escapedName + "', 'null')");
        }

        /// <summary>
        /// Escapes both values, then delegates to DeleteFolderItemsSafe, which does no escaping
        /// itself.
        /// </summary>
        public void DeleteFolderItems(string migratedObject, string fid)
        {
            var escapedUser = CheckedEscapeString(migratedObject);
            var escapedFid = CheckedEscapeString(fid);

            DeleteFolderItemsSafe(escapedUser, escapedFid);
        }

        /// <summary>
        /// Expects values already escaped; escaping them again would double any quote or backslash
        /// once more, so rows containing those characters would not match.
        /// </summary>
        private void DeleteFolderItemsSafe(string escUser, string escFid)
        {
            QueueNonQueryCommand("DELETE FROM items WHERE user='" + escUser + "' AND fid='" + escFid + "'");
        }

        /// <summary>
        /// Removes the single items row identified by user, fid and uid, if present.
        /// </summary>
        public void DeleteItem(string migratedObject, string fid, string uid)
        {
            var escapedUser = CheckedEscapeString(migratedObject);
            var escapedFid = CheckedEscapeString(fid);
            var escapedUid = CheckedEscapeString(uid);

            QueueNonQueryCommand("DELETE FROM items WHERE user='" + escapedUser + "' AND fid='" + escapedFid + "' AND uid='" + escapedUid + "'");
        }

        /// <summary>
        /// string.Format writes state as its enum name (or its number if the value has no name),
        /// the text LoadItems parses back.
        /// </summary>
        public void AddItem(string user, string fid, string uid, string oid, ItemState state)
        {
            var escapedUser = CheckedEscapeString(user);
            var escapedFid = CheckedEscapeString(fid);
            var escapedUid = CheckedEscapeString(uid);
            var escapedOid = CheckedEscapeString(oid);

            QueueNonQueryCommand(string.Format("INSERT INTO items VALUES ('{0}', '{1}', '{2}', '{3}', '{4}')", escapedUser, escapedFid, escapedUid, escapedOid, state));
        }

        /// <summary>
        /// If the item row is missing, zero rows change and nothing is inserted.
        /// </summary>
        public void UpdateItem(string user, string fid, string uid, string oid, ItemState state)
        {
            var escapedUser = CheckedEscapeString(user);
            var escapedFid = CheckedEscapeString(fid);
            var escapedUid = CheckedEscapeString(uid);
            var escapedOid = CheckedEscapeString(oid);

            QueueNonQueryCommand(string.Format("UPDATE items SET oid = '{0}', migrated = '{1}' WHERE user = '{2}' AND fid ='{3}' AND uid = '{4}'", escapedOid, state, escapedUser, escapedFid, escapedUid));
        }

        /// <summary>
        /// With no unique index on revisions, calling this twice stores two identical rows.
        /// </summary>
        public void AddRevision(string fid, string uid, string revIdSrc, string revIdDst)
        {
            var escapedFid = CheckedEscapeString(fid);
            var escapedUid = CheckedEscapeString(uid);
            var escapedSrc = CheckedEscapeString(revIdSrc);
            var escapedDst = CheckedEscapeString(revIdDst);

            QueueNonQueryCommand("INSERT INTO revisions VALUES ('" + escapedFid + "', '" + escapedUid + "', '" + escapedSrc + "', '" + escapedDst +"')");
        }

        /// <summary>
        /// Clears the domain, then selects each item IsObjectSelected does not report. The delete
        /// and the inserts are queued and run later in that order, while the IsObjectSelected
        /// lookups read the database directly.
        /// </summary>
        public void SaveSelection(string domainName, List<SelectedItem> selection)
        {
            DeleteSelection(domainName);
            foreach (SelectedItem si in selection)
            {
                if (!IsObjectSelected(domainName, si.Address, si.Id))
                {
                    SelectObject(domainName, si.Address, si.Id);
                }
            }
        }

        /// <summary>
        /// A null or empty domain loads every domain's rows. Columns are domain, name, id, and only
        /// name and id go into each SelectedItem.
        /// </summary>
        public List<SelectedItem> LoadSelection(string domainName)
        {
            var escapedDomain = CheckedEscapeString(domainName);

            var query = "SELECT * FROM selected" + (string.IsNullOrEmpty(escapedDomain) ? "" : " WHERE domain = '" + escapedDomain + "'");

            var list = new List<SelectedItem>();
            foreach (NameValueCollection values in ExecuteQuery(query))
            {
                list.Add(new SelectedItem(UnescapeString(values[1]), UnescapeString(values[2])));
            }

            return list;
        }

        private void DeleteSelection(string domainName)
        {
            var escapedDomain = CheckedEscapeString(domainName);

            QueueNonQueryCommand("DELETE FROM selected WHERE domain='" + escapedDomain + "'");
        }

        /// <summary>
        /// A repeated (domain, name) fails on selected_index when the batch runs and is only
        /// logged.
        /// </summary>
        public void SelectObject(string domainName, string name, string id)
        {
            var escapedDomain = CheckedEscapeString(domainName);
            var escapedName = CheckedEscapeString(name);
            var escapedId = CheckedEscapeString(id);

            QueueNonQueryCommand("INSERT INTO selected VALUES ('" + escapedDomain + "', '" + escapedName + "', '" + escapedId + "')");
        }

        /// <summary>
        /// Reads at once under the read lock, so commands still queued are not seen. The result is
        /// true only when a row comes back and its first column, as a string, equals name exactly;
        /// no row or a non-string value gives false.
        /// </summary>
        public bool IsObjectSelected(string domainName, string name, string id)
        {
            var escapedName = CheckedEscapeString(name);
            var escapedDomain = CheckedEscapeString(domainName);
            var escapedId = CheckedEscapeString(id);

            var retVal = ExecuteSingleQuery("SELECT * FROM selected WHERE name='" + escapedName + "' AND domain='" + escapedDomain + "' AND domain='" + escapedId + "'") as string;

            return retVal != null && retVal.Equals(name);
        }

        #endregion
    }
}
