using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// SharePoint revision item.
    /// </summary>
    public interface IRevision : IDownloadedDocumentVersion
    {
        /// <summary>
        /// Revision number.
        /// </summary>
        string RevID { get; }
        /// <summary>
        /// Revision comment.
        /// </summary>
        string RevComment { get; }
        /// <summary>
        /// Revision modified by email.
        /// </summary>
        string RevEmail { get; }
        /// <summary>
        /// Revision time stamp.
        /// </summary>
        string RevTimeStamp { get; }
        /// <summary>
        /// Revision has update?
        /// </summary>
        string CheckUpdate(Dictionary<string, string> targetRevision);
    }
}
