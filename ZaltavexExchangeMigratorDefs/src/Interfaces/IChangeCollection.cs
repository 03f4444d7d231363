using System.Collections;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// A collection of single changes.
    /// </summary>
    /// <typeparam name="TChange">Item or folder change</typeparam>
    public interface IChangeCollection<out TChange> : IEnumerable<TChange> where TChange : IChange
    {
        /// <summary>
        /// Returns flag wether all the folders have loaded there properties.
        /// </summary>
        bool PropertiesLoaded { get; }
        /// <summary>
        /// Get the sync state retrieved from server.
        /// </summary>
        string SyncState { get; }
        /// <summary>
        /// A value that indicates whether there are more changes that the server can return.
        /// </summary>
        bool MoreChangesAvailable { get; }
        /// <summary>
        /// Gets the count of changes in this collection.
        /// </summary>
        int Count { get;}
        /// <summary>
        /// Gets change with specified key.
        /// </summary>
        TChange this[int key] { get; }
    }
}
