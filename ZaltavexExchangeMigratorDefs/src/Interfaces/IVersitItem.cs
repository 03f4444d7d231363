namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Represents common interface for Contact or Event items.
    /// </summary>
    public interface IVersitItem : IItem
    {
        /// <summary>
        ///  Gets the item as Versit format.
        /// </summary>
        /// <returns>Item in Versit format</returns>
        string GetVersit();

        /// <summary>
        /// Determines whether the item can be migrated or not.
        /// </summary>
        /// <param name="statusMsg">If true holds reason why this item shouldn't be migrated.</param>
        bool SkipItem(out string statusMsg);
    }
}
