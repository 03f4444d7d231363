using System;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Interface for a document that is downloaded to the memory as a base64 string.
    /// </summary>
    public interface IDownloadedDocumentVersion
    {
        /// <summary>
        /// Document name.
        /// </summary>
        string FileName { get; }
        /// <summary>
        /// Document size.
        /// </summary>
        UInt64 ContentSize { get; }
        /// <summary>
        /// Document content, base64 encoded.
        /// </summary>
        string Base64EncodedContent { get; }
    }
}
