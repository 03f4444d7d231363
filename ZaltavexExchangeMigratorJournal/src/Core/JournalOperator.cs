/*
 * Keeps one process-wide journal of migration progress: users, folders, items, revisions,
 * subscriptions, mailing lists and saved selections. It holds them as a database paired with an
 * in-memory copy. Initialize opens the database file, rebuilds the memory copy from it, then hands
 * the database to MigratorSettings and loads the settings. Lookups are answered from memory,
 * except LoadSelection, which reads the database, and most updates write both stores so the two
 * stay in step. One recursive reader-writer lock guards every public method except
 * InitializeMemory and GetDatabase.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zaltavex.ExchangeMigratorJournal.Database;
using Zaltavex.ExchangeMigratorJournal.Enums;
using Zaltavex.ExchangeMigratorJournal.Memory;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorJournal.Core
{
    public class JournalOperator
    {
        private JournalDatabase m_database = new JournalDatabase();
        /// <summary>
        /// InitializeMemory replaces this with a fresh object rather than clearing it, so entries
        /// from a previously opened journal never survive a reload.
        /// </summary>
        private JournalMemory m_memory = new JournalMemory();
        private Logger.Helper m_log = new Logger.Helper("JournalOperator");
        /// <summary>
        /// SupportsRecursion lets a thread that already holds this lock enter it again instead of
        /// getting a LockRecursionException, for example when a locked call leads back into another
        /// method of this class.
        /// </summary>
        private ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// The constructor is private, so the only instance is the one that Nested builds.
        /// </summary>
        private JournalOperator()
	    {
        }

        public static JournalOperator Instance
        {
            get { return Nested.instance; }
        }

        /// <summary>
        /// Must run before the lookup and update methods, which rely on an opened database and
        /// loaded memory. Everything happens under the write lock, so no reader sees memory
        /// half-loaded. The settings receive the same database object and load only after it is
        /// open and memory is rebuilt.
        /// </summary>
        public void Initialize(string path)
        {
            m_log.WriteLog(LogLevel.Normal, "Initialize: " + path);

            m_lock.EnterWriteLock();

            try
            {
                m_database.Initialize(path);
            
                InitializeMemory();

				Settings.MigratorSettings.Instance.Initialize(m_database);
                Settings.MigratorSettings.Instance.Load();
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// Takes no lock of its own; when called from Initialize it runs under that method's write
        /// lock. Tables load into the new object in a fixed sequence: users, folders, items,
        /// revisions, subscriptions, then mailing lists.
        /// </summary>
        public void InitializeMemory()
        {
            m_log.WriteLog(LogLevel.Normal, "Initializing memory");

            m_memory = new JournalMemory();

            m_database.LoadUsers(m_memory);
            m_database.LoadFolders(m_memory);
            m_database.LoadItems(m_memory);
            m_database.LoadRevisions(m_memory);
            m_database.LoadSubscribed(m_memory);
            m_database.LoadMailingLists(m_memory);

            m_log.WriteLog(LogLevel.Normal, "Memory initialized");
        }

        /// <summary>
        /// Closes only the database; the memory copy stays as it is until the next Initialize
        /// replaces it.
        /// </summary>
        public void Close()
        {
            m_log.WriteLog(LogLevel.Normal, "Closing database");

            m_lock.EnterWriteLock();

            try
            {
                m_database.Close();
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public Dictionary<string, string> GetFailedItemList(String masterObjectName, string fid)
        {
            // Lookups like this one take the read lock, so several can run at once but none
            // overlaps an update.
            m_lock.EnterReadLock();

            try
            {
                return m_memory.GetFailedItemList(masterObjectName, fid);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        public List<string> GetUserFolderList(String masterObject)
        {
            m_lock.EnterReadLock();

            try
            {
                return m_memory.GetUserFolderList(masterObject);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        public string GetUserFolderSyncState(string username)
        {
            m_lock.EnterReadLock();

            try
            {
                return m_memory.GetUserFolderSyncState(username);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Unlike the other lookups, this one takes the write lock, so it waits for all readers and
        /// blocks them while it runs.
        /// </summary>
        public List<string> GetAllFolderItemIdList(String masterObjectName, string folderId)
        {
            m_lock.EnterWriteLock();

            try
            {
                return m_memory.GetAllFolderItemIdList(masterObjectName, folderId);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Memory is set before the database, and both writes sit inside one write-locked section,
        /// so readers never run between them.
        /// </summary>
        public void SetFolderSyncState(string username, string syncState)
        {
            m_lock.EnterWriteLock();

            try
            {
				m_memory.SetUserFolderSyncState(username, syncState);
                m_database.SetUserFolderSyncState(username, syncState);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public bool UserExists(string user)
        {
            m_log.WriteLog(LogLevel.Normal, "User exists: " + user);

            m_lock.EnterReadLock();

            try
            {
                return m_memory.UserExists(user);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// The database is written first, so if that call throws, memory is untouched and the user
        /// still exists there.
        /// </summary>
        public void DeleteUser(string user)
        {
            m_log.WriteLog(LogLevel.Normal, "Delete user: " + user);

            m_lock.EnterWriteLock();

            try
            {
                m_database.DeleteUser(user);
                m_memory.DeleteUser(user);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public void AddUser(string user)
        {
            m_log.WriteLog(LogLevel.Normal, "Add user: " + user);

            m_lock.EnterWriteLock();

            try
            {
                m_database.AddUser(user);
                m_memory.AddUser(user);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The existence check and the insert share one write lock, so a duplicate name is ignored
        /// even when two threads add it at once. An existing list keeps whatever state memory
        /// already holds for it.
        /// </summary>
        public void AddMailingList(string name)
        {
            m_log.WriteLog(LogLevel.Normal, string.Format("Add mailing list: {0}", name));

            m_lock.EnterWriteLock();
            try
            {
                if (!m_memory.MailingListExists(name))
                {
                    m_database.AddMailingList(name);
                    m_memory.AddMailingList(name, false);
                }
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public bool MailingListExists(string name)
        {
            m_lock.EnterReadLock();

            try
            {
                return m_memory.MailingListExists(name);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        public bool MailingListIsMigrated(string name)
        {
            m_lock.EnterReadLock();

            try
            {
                return m_memory.IsMailingListMigrated(name);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Records completion in both stores; MailingListIsMigrated answers from the memory copy of
        /// this mark.
        /// </summary>
        public void MailingListMigrated(string name)
        {
            m_log.WriteLog(LogLevel.Normal, string.Format("Mailing list {0} migration is done", name));

            m_lock.EnterWriteLock();

            try
            {
                m_database.MailingListMigrated(name);
                m_memory.MailingListMigrated(name);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public void UpdateFolderSyncState(string user, string fid, string newSyncState)
        {
            m_lock.EnterWriteLock();

            try
            {
                m_database.UpdateFolderSyncState(user, fid, newSyncState);
                m_memory.UpdateFolderSyncState(user, fid, newSyncState);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public string GetFolderSyncState(string user, string fid)
        {
            m_lock.EnterReadLock();

            try
            {
                return m_memory.GetFolderSyncState(user, fid);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        public bool WereFolderPermissionsUpdated(string folderId)
        {
            m_lock.EnterReadLock();

            try
            {
                return m_memory.WereFolderPermissionsUpdated(folderId);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Only the memory copy is updated here; no database call is made.
        /// </summary>
        public void FolderPermissionsUpdated(string folderId)
        {
            m_lock.EnterWriteLock();

            try
            {
                m_memory.FolderPermissionsUpdated(folderId);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Database first, then memory, in the same order as AddFolder and UpdateFolder.
        /// </summary>
        public void DeleteFolder(string user, string fid)
        {
            m_log.WriteLog(LogLevel.Normal, "Delete folder: user " + user + ", fid " + fid);

            m_lock.EnterWriteLock();

            try
            {
                m_database.DeleteFolder(user, fid);
                m_memory.DeleteFolder(user, fid);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public void UpdateFolder(string user, string fid, string name)
        {
            m_log.WriteLog(LogLevel.Normal, "Modify folder: user " + user + ", fid " + fid + ", name " + name);

            m_lock.EnterWriteLock();

            try
            {
                m_database.UpdateFolder(user, fid, name);
                m_memory.UpdateFolder(user, fid, name);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public void AddFolder(string user, string fid, string name)
        {
            m_log.WriteLog(LogLevel.Normal, "Add folder: user " + user + ", fid " + fid + ", name " + name);

            m_lock.EnterWriteLock();

            try
            {
                m_database.AddFolder(user, fid, name);
                m_memory.AddFolder(user, fid, name);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public bool FolderExists(string user, string fid)
        {
            m_log.WriteLog(LogLevel.Normal, string.Format("Folder exists: user {0}, fid {1}", user, fid));

            m_lock.EnterReadLock();

            try
            {
                return m_memory.FolderExists(user, fid);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// The read lock covers only the lookup; once returned, the dictionary is used without the
        /// lock held.
        /// </summary>
        public Dictionary<string, string> GetRevisionMap(string fid, string uid)
        {
            m_log.WriteLog(LogLevel.Normal, "Reading revision map from memory for source folder ID=" + fid + " and item ID=" + uid);

            m_lock.EnterReadLock();

            try
            {
                return m_memory.GetRevisionMap(fid, uid);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Memory is updated before the database here, the reverse of the order used by AddUser and
        /// the folder methods.
        /// </summary>
        public void AddRevision(string fid, string uid, string srcRevId, string dstRevId)
        {
            m_log.WriteLog(LogLevel.Normal, "Adding revision map entry " + srcRevId + " => " + dstRevId + " to memory and database for source folder ID=" + fid + " and item ID=" + uid);

            m_lock.EnterWriteLock();

            try
            {
                m_memory.AddRevision(fid, uid, srcRevId, dstRevId);
                m_database.AddRevision(fid, uid, srcRevId, dstRevId);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public string GetItemOid(string migratedObject, string fid, string uid)
        {
            m_lock.EnterReadLock();

            try
            {
				return m_memory.GetItemOid(migratedObject, fid, uid) ;
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Removes the item from memory first, then from the database, under one write lock.
        /// </summary>
        public void DeleteItem(string migratedObject, string fid, string uid)
        {
            m_lock.EnterWriteLock();

            try
            {
				m_memory.DeleteItem(migratedObject, fid, uid);
                m_database.DeleteItem(migratedObject, fid, uid);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Works as an upsert: the existence test and the chosen update or add run under one write
        /// lock, so two threads setting the same item can't both take the add branch. For example,
        /// a first call for a given user, fid and uid adds the item, and a later call with a new
        /// oid or state updates that same entry in both stores.
        /// </summary>
        public void SetItem(string user, string fid, string uid, string oid, ItemState state)
        {
            m_log.WriteLog(LogLevel.Normal, string.Format("Add item: user {0}, fid {1}, uid {2}, oid {3}, state {4}",
                user, fid, uid, oid, state));

            m_lock.EnterWriteLock();

            try
            {
                if (m_memory.ItemExists(user, fid, uid))
                {
                    m_memory.UpdateItem(user, fid, uid, oid, state);
                    m_database.UpdateItem(user, fid, uid, oid, state);
                }
                else
                {
                    m_memory.AddItem(user, fid, uid, oid, state);
                    m_database.AddItem(user, fid, uid, oid, state);
                }
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Adds the path to memory first, then to the database.
        /// </summary>
        public void AddSubscribed(string user, string path)
        {
            m_lock.EnterWriteLock();

            try
            {
                m_memory.AddSubscribed(user, path);
                m_database.AddSubscribed(user, path);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public void RemoveSubscribed(string user, string path)
        {
            m_lock.EnterWriteLock();

            try
            {
                m_memory.RemoveSubscribed(user, path);
                m_database.RemoveSubscribed(user, path);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns a new HashSet filled from the memory set, so the caller can change the result
        /// without affecting the journal.
        /// </summary>
        public HashSet<string> GetAlreadySubscribed(string user)
        {
            m_lock.EnterWriteLock();

            try
            {
                return new HashSet<string>(m_memory.GetSubscribed(user));
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Selections go to the database only and memory keeps no copy, so LoadSelection reads them
        /// back from the database.
        /// </summary>
        public void SaveSelection(string domainName, List<SelectedItem> selection)
        {
            m_lock.EnterWriteLock();

            try
            {
                m_database.SaveSelection(domainName, selection);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
        }

        public List<SelectedItem> LoadSelection(string domainName)
        {
            m_lock.EnterReadLock();

            try
            {
                return m_database.LoadSelection(domainName);
            }
            finally
            {
                m_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// The explicit static constructor means Nested is initialized only when first touched,
        /// which is the first read of Instance. The runtime runs that initialization once, so
        /// exactly one JournalOperator is created even under concurrent first calls.
        /// </summary>
        private class Nested
        {
            static Nested()
            {
            }

            internal static readonly JournalOperator instance = new JournalOperator();
        }

        /// <summary>
        /// Returns the shared database object without taking the lock; calls made through this
        /// reference are not guarded by m_lock.
        /// </summary>
        public JournalDatabase GetDatabase()
        {
            return m_database;
        }
    }
}
