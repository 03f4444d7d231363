namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// List of all permissions defined in the folder
    /// </summary>
    public interface IFolderPermission
    {
        /// <summary>
        /// Folder-level permission flags; each one reflects a separate right, so a flag cannot be
        /// inferred from another.
        /// </summary>
        bool IsFolderOwner { get; }
        bool CanCreateItems { get; }
        bool CanCreateSubFolders { get; }
        bool DeleteAllItems { get; }
        bool EditAllItems { get; }
        bool ReadFullItemDetails { get; }
        bool CanDeleteFolder { get; }
        bool CanAdminister { get; }
    }
}
