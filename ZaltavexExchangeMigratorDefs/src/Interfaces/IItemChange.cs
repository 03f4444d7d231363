namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Represents change in some item (Create or Update request was performed).
    /// </summary>
    public interface IItemChange : IChange
    {
        /// <summary>
        /// Represents the item in which the change happened.
        /// </summary>
        IItem Item { get; }
    }
}
