/*
 * Keeps one source mailbox's journal state: its folders keyed by fid, the set of subscribed paths,
 * and a folder-level sync state. Most item operations take a fid, find the folder and pass the
 * call on to it. A missing folder is logged, or answered with null or an empty string, rather than
 * thrown. Setting a folder's sync state to null or empty also drops its items. Folders created
 * through AddFolder(name, fid) carry this user's address and start with a null sync state.
 */
using System.Collections.Generic;

using Zaltavex.GarviTra.Log;


namespace Zaltavex.ExchangeMigratorJournal.Memory.Items
{
    public class User
    {
        /// <summary>
        /// This is also the key JournalMemory stores the user under, and it is copied into each
        /// folder made by AddFolder(name, fid).
        /// </summary>
        public virtual string UserSourceAddress { get; private set; }
        public string FolderSyncState { get; set; }

        private Dictionary<string, Folder> m_folders = new Dictionary<string, Folder>();
        /// <summary>
        /// Subscribed paths; a duplicate add or an unknown removal is logged at Normal level and
        /// ignored.
        /// </summary>
        private HashSet<string> m_subscribed = new HashSet<string>();
        private Logger.Helper m_log = new Logger.Helper( "JournalUser" );
      
        public User( string address )
        {
            UserSourceAddress = address;
        }

        public void AddSubscribed( string path )
        {
            if ( m_subscribed.Contains( path ) )
            {
                m_log.WriteLog( LogLevel.Normal, path + " is already subscribed. Another attempt skipped" );
                return;
            }
            m_subscribed.Add( path );
        }

        public void RemoveSubscribed( string path )
        {
            if ( !m_subscribed.Contains( path ) )
            {
                m_log.WriteLog( LogLevel.Normal, path + " is not subscribed. Cannot remove it" );
                return;
            }
            m_subscribed.Remove( path );
        }

        public HashSet<string> GetSubscribed()
        {
            // Returns the live set, so changes a caller makes to it change this user's
            // subscriptions.
            return m_subscribed;
        }

        public List<string> GetFolderList()
        {
            List<string> folderList = new List<string>();
            foreach (KeyValuePair<string, Folder> folderEntry in m_folders)
            {
                folderList.Add(folderEntry.Key);
            }
            return folderList;
        }

        public Dictionary<string, string> GetFailedItemList( string fid )
        {
            if( !m_folders.TryGetValue( fid, out Folder folderEntry ) )
            {
                m_log.WriteLog(LogLevel.Detailed, "Folder " + fid + " not found. Cannot read failed item list");
                return null;
            }
            
            // Passes on the folder's result, which is null both here and when the folder has no
            // failed items.
            return folderEntry.GetFailedItemList();
        }

        public string GetItemOid( string fid, string uid )
        {
            if ( !m_folders.TryGetValue( fid, out Folder folder ) )
            {
                return "";
            }

            return folder.GetItemOid( uid );
        }

        public void DeleteItem( string fid, string uid )
        {
            // Short-circuit: ItemExists runs only when the folder was found, and either miss logs
            // "failed" without throwing.
            bool success = m_folders.TryGetValue( fid, out Folder folder ) && folder.ItemExists( uid );
            if ( success ){
                folder.DeleteItem( uid );
            }
            m_log.WriteLog( LogLevel.Detailed, "Delete item " + (success ? "succeeded" : "failed") + ": " + fid + ", " + uid );
        }

        public void AddItem( string fid, string uid, string oid, Enums.ItemState state )
        {
            bool success = m_folders.TryGetValue( fid, out Folder folder );
            if ( success ){
                // Replaces an existing item with the same uid; when the folder is missing, the
                // item is dropped and only the log records false.
                folder.AddItem( uid, oid, state );
            }
            m_log.WriteLog( LogLevel.Detailed, "Add item = " + success + ": " + fid + ", " + uid + ", " + state );
        }

        public string GetFolderSyncState( string fid )
        {
            if ( !m_folders.TryGetValue( fid, out Folder folder ) ){
                return null;
            }
            return folder.SyncState;
        }
        
        public void UpdateFolderSyncState( string fid, string newSyncState )
        {
            if( m_folders.TryGetValue( fid, out Folder folder ) )
            {
                folder.SyncState = newSyncState;
                // A null or empty state also empties the folder, so GetItemOid then returns "" for
                // every uid until items are added again.
                if( string.IsNullOrEmpty( newSyncState ) )
                {
                    folder.DeleteAllItems();
                }
            }
        }

        public bool FolderExists( string fid )
        {
            return m_folders.ContainsKey( fid );
        }

        public void DeleteFolder( string fid )
        {
            m_folders.Remove( fid );
        }

        public void UpdateFolder( string fid, string folderName )
        {
            if( m_folders.TryGetValue( fid, out Folder folder ) )
            {
                folder.Name = folderName;
            }
        }

        public void AddFolder( Folder folder ){
            // Dictionary.Add throws ArgumentException on a fid that is already present;
            // JournalMemory.AddFolder(Folder) checks for that first.
            m_folders.Add( folder.Fid, folder );
        }

        public void AddFolder( string name, string fid ){
            m_folders.Add( fid, new Folder( name, UserSourceAddress, fid, null ) );
        }

        public bool TryGetFolder( string fid, out Folder folderEntry )
        {
            if ( m_folders.ContainsKey( fid ) ){
                folderEntry = m_folders[fid];
                return true;
            }
            folderEntry = null;
            return false;
        }
    }
}
