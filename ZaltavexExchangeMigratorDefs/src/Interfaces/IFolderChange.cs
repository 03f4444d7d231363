namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Represents change in some folder (Create or Update request was performed)
    /// </summary>
    public interface IFolderChange : IChange
    {
        /// <summary>
        /// Folder in which the change happened.
        /// </summary>
        IFolder Folder { get; }
    }
}
