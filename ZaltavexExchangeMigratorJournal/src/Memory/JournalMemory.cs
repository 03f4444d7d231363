/*
 * Holds the whole migration journal in memory: users keyed by source address with their folders
 * and items, mailing lists with a migrated flag, fids whose permissions were updated, and per-item
 * revision maps. Public methods find the user by name, then usually pass the call to Items.User,
 * which in turn reaches the Folder. The object-taking Add overloads check for duplicates and
 * return false with a log line, while the string overloads call Dictionary.Add or replace items
 * directly. Most misses are logged and answered with null, an empty collection or an empty string;
 * UpdateItem and MailingListMigrated throw instead.
 */
using System.Collections.Generic;
using Zaltavex.GarviTra.Log;


namespace Zaltavex.ExchangeMigratorJournal.Memory
{
    public class JournalMemory
    {
        /// <summary>
        /// Null means the user or the folder is missing, or the folder has no failed items; only a
        /// missing user is logged here, at Error level.
        /// </summary>
        public Dictionary<string, string> GetFailedItemList( string masterObjectName, string fid )
        {
            if( m_users.TryGetValue( masterObjectName, out Items.User user ) )
            {
                return user.GetFailedItemList( fid );
            }

            m_log.WriteLog( LogLevel.Error, "Missing master object " + masterObjectName + " in journal memory." );
            return null;
        }

        public List<string> GetUserFolderList( string masterObject )
        {
            if( m_users.TryGetValue( masterObject, out Items.User user ) )
            {
                return user.GetFolderList();
            }

            m_log.WriteLog( LogLevel.Error, "Missing master object " + masterObject + " in journal memory." );
            return new List<string>();
        }

        public string GetUserFolderSyncState( string username )
        {
            if( m_users.TryGetValue( username, out Items.User user ) )
            {
                return user.FolderSyncState;
            }

            m_log.WriteLog( LogLevel.Error, "Missing master object " + username + " in journal memory." );
            return null;
        }
        
        public void SetUserFolderSyncState( string username, string syncState )
        {
            if( m_users.TryGetValue( username, out Items.User user ) )
            {
                user.FolderSyncState = syncState;
                return;
            }

            m_log.WriteLog( LogLevel.Normal, "Missing master object " + username + " in journal memory." );
        }

        public bool UserExists( string user )
        {
            bool exists = m_users.TryGetValue( user, out Items.User _ );
            m_log.WriteLog( LogLevel.Detailed, $"User {user} exists: {exists}" );
            return exists;
        }

        public void DeleteUser( string user )
        {
            if( m_users.ContainsKey( user ) )
            {
                m_users.Remove( user );
            }
        }

        public bool AddUser( Items.User user )
        {
            // Keyed by UserSourceAddress; a duplicate is logged and refused, leaving the existing
            // User and its folders untouched.
            if( m_users.ContainsKey( user.UserSourceAddress ) )
            {
                m_log.WriteLog( LogLevel.Normal, "Duplicit user entry " + user.UserSourceAddress + " skipped");
                return false;
            }

            m_users.Add( user.UserSourceAddress, user );
            return true;
        }
        
        public void AddUser( string user )
        {       
            m_log.WriteLog( LogLevel.Detailed, "Add master object " + user );
            // Requires that the name is not yet present, since Dictionary.Add throws
            // ArgumentException on a duplicate.
            m_users.Add( user, new Items.User( user ) );
        }

        public void AddMailingList( string name, bool migrated = false )
        {
            m_log.WriteLog( LogLevel.Detailed, $"Add mailing list {name}" );
            // Also throws ArgumentException for a name that is already present; MailingListExists
            // tells whether it is.
            m_mailingLists.Add( name, new Items.MailingList( name, migrated ) );
        }

        public bool MailingListExists( string name )
        {
            return m_mailingLists.ContainsKey( name );
        }

        public bool IsMailingListMigrated( string name )
        {
            return m_mailingLists.ContainsKey( name ) && m_mailingLists[name].Migrated;
        }
        
        public void MailingListMigrated( string name )
        {
            // Requires the list to exist, because the indexer throws KeyNotFoundException for an
            // unknown name.
            m_mailingLists[name].Migrate();
        }

        public void UpdateFolderSyncState( string user, string fid, string newSyncState )
        {
            if( m_users.TryGetValue( user, out Items.User userEntry ) )
            {
                // A null or empty newSyncState also clears the folder's items through
                // User.UpdateFolderSyncState; unknown users or folders are ignored without a log
                // line.
                userEntry.UpdateFolderSyncState( fid, newSyncState );
            }
        }

        public string GetFolderSyncState( string user, string fid  )
        {
            if( !m_users.TryGetValue( user, out Items.User userEntry ) )
            {
                // Null for an unknown user or folder, and also when the folder's own state is
                // null, as it is for folders made by AddFolder(user, fid, name).
                return null;
            }

            return userEntry.GetFolderSyncState( fid );
        }

        public List<string> GetAllFolderItemIdList( string masterObjectName, string folderId )
        {
            // Both lookups must succeed; the returned list is a copy of the folder's keys, so
            // items can be deleted while iterating it.
            if( m_users.TryGetValue( masterObjectName, out Items.User user ) &&
                user.TryGetFolder( folderId, out Items.Folder folder ) ){
            
                return folder.GetItemIdList();

            }
            else{
                m_log.WriteLog( LogLevel.Normal, "Failed to read item id list for user " + masterObjectName + ", folder " + folderId );
                return new List<string>();
            }
        }

        public bool WereFolderPermissionsUpdated( string folderId  )
        {
            return m_folderPermissionsUpdated.Contains( folderId );
        }
      
        public void FolderPermissionsUpdated( string folderId )
        {
            // Stored in a List, so this check keeps each fid once, and both this check and
            // WereFolderPermissionsUpdated scan the list linearly.
            if( !m_folderPermissionsUpdated.Contains( folderId ) ){
                m_folderPermissionsUpdated.Add( folderId );
            }
        }

        public bool FolderExists( string user, string fid )
        {
            bool exists = false;
            if( m_users.TryGetValue( user, out Items.User userEntry ) ){
                exists = userEntry.FolderExists( fid );
            }
            m_log.WriteLog( LogLevel.Detailed, $"Folder exists: user {user}, name {fid}, exists {exists}" );
            return exists;
        }

        public void DeleteFolder( string username, string fid  )
        {
            // DoFolderAction logs the attempt and does nothing for an unknown user; deleting a
            // missing fid is also a no-op.
            DoFolderAction( "Delete", username, fid, (user) => user.DeleteFolder( fid ) );
        }

        public void UpdateFolder( string username, string fid, string folderName )
        {
            DoFolderAction( "Update", username, fid, (user) => user.UpdateFolder( fid, folderName ) );
        }
        
        public void AddFolder( string userName, string fid , string folderName )
        {
            // Goes through User.AddFolder(name, fid), which throws ArgumentException if the fid
            // already exists; the new folder starts with a null sync state.
            DoFolderAction( "Add", userName, fid, (user) => user.AddFolder( folderName, fid ) );
        }

        public bool AddFolder( Items.Folder folder )
        {
            if( !m_users.ContainsKey( folder.User ) )
            {
                m_log.WriteLog( LogLevel.Normal, "Cannot add folder " + folder.Name + " to user " + folder.User + ". User doesn't exist");
                return false;
            }

            // Checked before User.AddFolder so that a duplicate fid is logged and refused instead
            // of throwing.
            if( m_users[folder.User].TryGetFolder( folder.Fid, out Items.Folder _) )
            {
                m_log.WriteLog( LogLevel.Normal, "Database contain duplicit folder entry: " + folder.Fid + ". Skipping entry");
                return false;
            }

            m_users[folder.User].AddFolder( folder );
            return true;
        }

        public Dictionary<string, string> GetRevisionMap( string fid, string uid )
        {
            // Revisions are keyed per item by fid and uid joined with "|"; for example, fid "F1"
            // and uid "42" give "F1|42".
            string key = fid + "|" + uid;
            if ( !m_revisionMap.ContainsKey( key ) ){
                // This empty map is not stored, so adding to it changes nothing; a map that is
                // found is returned live.
                return  new Dictionary<string, string>();
            }
            return m_revisionMap[key];
        }

        public bool AddRevision( string fid, string uid, string revIdSrc, string revIdDst )
        {
            string key = fid + "|" + uid;
            if ( !m_revisionMap.ContainsKey( key ) ){
                m_revisionMap.Add( key, new Dictionary<string, string>() );
            }
            // Always returns true, but Dictionary.Add throws ArgumentException if revIdSrc is
            // already mapped for this item.
            m_revisionMap[key].Add( revIdSrc, revIdDst );
            return true;
        }

        public string GetItemOid( string migratedObject, string fid, string uid )
        {
            // An empty string covers a missing user, a missing folder, a missing item, or an item
            // with no oid.
            if( !m_users.TryGetValue( migratedObject, out Items.User user ) ){
                return "";
            }
            
            return user.GetItemOid( fid, uid );
        }

        public void DeleteItem( string migratedObject, string fid, string uid )
        {
            m_log.WriteLog( LogLevel.Detailed, "Delete item: user " + migratedObject + ", uid " + uid );
            if ( m_users.TryGetValue( migratedObject, out Items.User user ) ){
                user.DeleteItem( fid, uid );
            }
        }

        public bool AddItem( Items.Item item ){

            // Three checks in order: the user, then the folder, then the uid. Any failure is
            // logged at Normal level and returns false, so unlike the string overload this one
            // never replaces an existing item.
            if( !m_users.ContainsKey( item.User ) ){
                m_log.WriteLog( LogLevel.Normal, "Cannot add item " + item.UniqueId + ". User " + item.User + " not found" );
                return false;
            }

            if( !m_users[item.User].TryGetFolder( item.Fid, out Items.Folder folder ) )
            {
                m_log.WriteLog( LogLevel.Normal, "Cannot add item " + item.UniqueId + ". User " + item.User + " doesn't have folder " + item.Fid );
                return false;
            }

            if( folder.ItemExists( item.UniqueId ) ){
                m_log.WriteLog( LogLevel.Normal, "Duplicit item " + item.UniqueId + " not added to folder " + folder.Name + " of user " + item.User );
                return false;
            }

            folder.AddItem( item );
            return true;
        }

        public void AddItem( string user, string fid, string uid, string oid, Enums.ItemState state )
        {
            if ( m_users.TryGetValue( user, out Items.User userEntry ) ){
                // Goes through Folder.AddItem(uid, oid, state), which replaces any item with this
                // uid and stamps the folder's own user and fid on it.
                userEntry.AddItem( fid, uid, oid, state );
            }
        }

        public bool ItemExists( string user, string fid, string uid )
        {
            return m_users.TryGetValue( user, out Items.User userEntry ) 
            && userEntry.TryGetFolder( fid, out Items.Folder folder )
            && folder.ItemExists( uid );
        }

        public void UpdateItem( string user, string fid, string uid, string oid, Enums.ItemState state )
        {
            // Missing data throws here: the indexer throws KeyNotFoundException for an unknown
            // user, this line throws for an unknown folder, and Folder.UpdateItem throws for an
            // unknown uid.
            if( !m_users[user].TryGetFolder( fid, out Items.Folder folder ) ){
                throw new System.Exception( "Folder " + fid + " doesn't exist" );
            }

            folder.UpdateItem( uid, oid, state );
        }

        public bool AddSubscribed( string username, string path )
        {
            if(!m_users.TryGetValue( username, out Items.User user ))
            {
                m_log.WriteLog( LogLevel.Normal, "User " + username + " not found. Cannot add subscribed folder " + path );
                return false;
            }
            // Returns true whenever the user exists, even when the path was already subscribed and
            // User.AddSubscribed skipped it.
            user.AddSubscribed( path );
            return true;
        }

        public void RemoveSubscribed( string username, string path )
        {
            if(!m_users.TryGetValue( username, out Items.User user ))
            {
                m_log.WriteLog( LogLevel.Normal, "User " + username + " not found. Cannot remove subscribed folder " + path );
                return;
            }
            user.RemoveSubscribed( path );
        }

        public HashSet<string> GetSubscribed( string username )
        {
            // An unknown user gets a new empty set; a known user's set is returned live, so edits
            // to it persist.
            return !m_users.TryGetValue( username, out Items.User user )
                ? new HashSet<string>()
                : user.GetSubscribed();
        }

        /// <summary>
        /// Shared by DeleteFolder, UpdateFolder and AddFolder(user, fid, name). It logs at Detailed
        /// level before the lookup, so the line appears even when the user is unknown.
        /// </summary>
        private void DoFolderAction( string operationName, string userName, string fid, System.Action<Items.User> userAction )
        {
            m_log.WriteLog( LogLevel.Detailed, $"{operationName} folder: user {userName}, fid {fid}" );
            if ( m_users.TryGetValue( userName, out var user ) ){
                userAction( user );
            }
        }

        private Dictionary<string, Items.User> m_users = new Dictionary<string, Items.User>();
        private Dictionary<string, Items.MailingList> m_mailingLists = new Dictionary<string, Items.MailingList>();
        /// <summary>
        /// Holds fids only, not qualified by user, so a fid is marked once across all users.
        /// </summary>
        private List<string> m_folderPermissionsUpdated = new List<string>();
        /// <summary>
        /// The outer key is "fid|uid", and the inner map goes from source revision id to
        /// destination revision id.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_revisionMap = new Dictionary<string, Dictionary<string, string>>();
        private Logger.Helper m_log = new Logger.Helper( "JournalMemory" );
    }
}
