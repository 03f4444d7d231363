using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// SharePoint item
    /// </summary>
    public interface IDocument : IItem, IDownloadedDocumentVersion
    {
        /// <summary>
        /// Indicator wether a document contains multiple revisions.
        /// </summary>
        bool HasRevisions { get; }

        /// <summary>
        /// Lists document revisions.
        /// </summary>
        List<IRevision> RevisionList { get; }
    }
}
