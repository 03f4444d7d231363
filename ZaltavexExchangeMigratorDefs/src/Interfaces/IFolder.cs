using Zaltavex.ExchangeMigratorDefs.Items.Stats;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
  /// <summary>
  /// A folder interface.
  /// </summary>
  public interface IFolder
  {
    /// <summary>
    /// Id of the folder.
    /// </summary>
    string Id { get; }
    /// <summary>
    /// Id of the parent folder.
    /// </summary>
    string ParentFolderId { get; }
    /// <summary>
    /// The displayed name of the folder.
    /// </summary>
    string DisplayName { get; }
    /// <summary>
    /// The Service that provides access to the folder.
    /// </summary>
    IService Service { get; }
    /// <summary>
    /// Folder class used for ZaltaVex client synchronisation.
    /// </summary>
    string FolderClass { get; }
    /// <summary>
    /// The raw folder class read from Exchange server.
    /// </summary>
    string RawFolderClass { get; }
    /// <summary>
    /// Folder permissions on folder-level.
    /// </summary>
    Dictionary<string, IFolderPermission> Permissions { get; }
    /// <summary>
    /// Name of the master object.
    /// </summary>
    string MasterObjectName { get; set; }
    /// <summary>
    /// Master object migration statistics reference.
    /// </summary>
    Statistics.MasterObjectStats MasterObjectStats { get; set; }

    /// <summary>
    /// Loads specified properties (e.g. FolderClass).
    /// </summary>
    void LoadProperties();
    /// <summary>
    /// Runs before SyncItems and is paired with FinalizeMigration after it.
    /// </summary>
    void InitMigration();
    void FinalizeMigration();
    /// <summary>
    /// Pass the state returned by the previous call to fetch only newer changes; the first sync has
    /// no earlier state.
    /// </summary>
    IChangeCollection<IItemChange> SyncItems(string syncState);
  }
}
