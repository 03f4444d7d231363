using Microsoft.Exchange.WebServices.Data;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// The Init methods set the ChangeType; Id and ChangeType are meaningful only after one of them
    /// has run.
    /// </summary>
    public interface IChange
    {
        /// <summary>
        /// Id of the change.
        /// </summary>
        string Id { get; }

        /// <summary>
        ///  The type of change.
        /// </summary>
        ChangeType ChangeType { get; }

        /// <summary>
        /// Initialize change with Delete change type
        /// </summary>
        /// <param name="id">Id of the change</param>
        void InitDelete(string id);

        /// <summary>
        /// Initialize change with Create change type
        /// </summary>
        /// <param name="change">Original change - OutlookChange or GWChange</param>
        void InitCreate(object change);

        /// <summary>
        /// Initialize change with Update change type
        /// </summary>
        /// <param name="change">Original change - OutlookChange or GWChange</param>
        void InitUpdate(object change);
    }
}
