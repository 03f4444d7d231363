/*
 * Holds one folder's journaled items keyed by unique id, with the folder's owner address, fid and
 * sync state. Items enter through AddItem, which replaces any entry that has the same uid.
 * UpdateItem then changes an item's oid and state in place. Lookups answer with empty strings or
 * null rather than throwing, except UpdateItem, which requires the item to exist.
 */
using System;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorJournal.Memory.Items
{
    public class Folder
    {
        public string Name { get; set; }
        public string User { get; }
        public string Fid { get; }
        public string SyncState { get; set; }

        /// <summary>
        /// Keyed by Item.UniqueId, and AddItem keeps that key and the item's UniqueId in step.
        /// </summary>
        private Dictionary<string, Item> m_items = new Dictionary<string, Item>();

        public Folder( string name, string user, string fid, string syncState )
        {
            Name = name;
            Fid = fid;
            User = user;
            SyncState = syncState;
        }

        public bool ItemExists( string uid )
        {
            return m_items.ContainsKey( uid );
        }

        public string GetItemOid( string uid )
        {
            if ( m_items.TryGetValue( uid, out Item item ) && !string.IsNullOrEmpty( item.Oid ) )
            {
                return item.Oid;
            }

            return "";
        }

        public Dictionary<string, string> GetFailedItemList()
        {
            Dictionary<string, string> failedItemDict = new Dictionary<string, string>();

            foreach( KeyValuePair<string, Item> itemEntry in m_items )
            {
                if( itemEntry.Value.ItemState == Enums.ItemState.Failed )
                {
                    failedItemDict.Add( itemEntry.Value.UniqueId, itemEntry.Value.Oid );
                }
            }

            // Returns null rather than an empty map when no item has state Failed; the keys are
            // uids and the values are oids.
            return failedItemDict.Count > 0 ? failedItemDict : null;
        }

        public void DeleteItem( string uid )
        {
            if ( m_items.ContainsKey( uid ) )
            {
                m_items.Remove( uid );
            }
        }

        public void DeleteAllItems()
        {
            m_items.Clear();
        }

        public void AddItem( Item item )
        {
            // Removing first turns Add into a replace, so adding uid "a" twice keeps only the
            // second item.
            if ( m_items.ContainsKey( item.UniqueId ) )
            {
                m_items.Remove( item.UniqueId );
            }
            m_items.Add( item.UniqueId, item );
        }

        public void AddItem( string uid, string oid, Enums.ItemState itemState = Enums.ItemState.Found )
        {
            // The new item takes this folder's User and Fid, not caller-supplied ones.
            AddItem( new Item( uid, User, Fid, oid, itemState ) );
        }

        public void UpdateItem( string uid, string oid, Enums.ItemState state )
        {
            if ( !m_items.ContainsKey( uid ) )
            {
                throw new Exception( "Item " + uid + " not found in folder " + Name );
            }

            m_items[uid].Oid = oid;
            m_items[uid].ItemState = state;
        }

        public List<string> GetItemIdList()
        {
            return new List<string>( m_items.Keys );
        }
    }
}
