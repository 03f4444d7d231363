using Microsoft.Exchange.WebServices.Data;
using System;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Represents an ZaltaVex email item.
    /// </summary>
    public interface IItem
    {
        /// <summary>
        /// Item id.
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Item subject.
        /// </summary>
        string Subject { get; }
        /// <summary>
        /// Item type class.
        /// </summary>
        string ItemClass { get; }
        /// <summary>
        /// Item contents in MIME format.
        /// </summary>
        MimeContent MimeContent { get; }
        /// <summary>
        /// The date on which the item was created by the sender.
        /// </summary>
        DateTime? DateTimeCreated { get; }
        /// <summary>
        /// Identifies whether the item was created by the sender.
        /// </summary>
        bool IsDraft { get; }
        /// <summary>
        /// For resend purposes.
        /// </summary>
        bool IsResend { get; }
        /// <summary>
        /// The size of the item's body.
        /// </summary>
        long BodySize { get; }
        /// <summary>
        /// The size of the whole item including its attachments.
        /// </summary>
        long TotalSize { get; }
        /// <summary>
        /// Determines whether the item has attachments.
        /// </summary>
        bool HasAttachments { get; }
        /// <summary>
        /// The set of attachments.
        /// </summary>
        IAttachmentCollection Attachments { get; }
        /// <summary>
        /// The Service that provides access to the folder.
        /// </summary>
        IService Service { get; }
    }
}
