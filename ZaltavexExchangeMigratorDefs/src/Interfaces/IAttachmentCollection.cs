using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Interface for the set of an item's attachments
    /// </summary>
    public interface IAttachmentCollection : IEnumerable<IAttachment>
    {
    }
}
