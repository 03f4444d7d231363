namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Interface for folder which client has subscribed
    /// </summary>
    public interface ISubscribedFolder
    {
        /// <summary>
        /// Path to subscribe folder.
        /// </summary>
        string Path { get; }
        /// <summary>
        /// Owner of subscribed folder.
        /// </summary>
        string Owner { get; }
    }
}
