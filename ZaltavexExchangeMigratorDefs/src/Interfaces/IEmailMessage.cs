using Zaltavex.ExchangeMigratorDefs.Enums;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Represents an interface to an EmailMessage Exchange item.
    /// </summary>
    public interface IEmailMessage : IItem
    {
        /// <summary>
        /// Identifies wether the item was read or not.
        /// </summary>
        bool IsRead { get; }
        /// <summary>
        /// In case the item is imap, holds its imap flags
        /// </summary>
        List<string> ImapFlags { get; }
        /// <summary>
        ///  Holds all custom properties.
        /// </summary>
        Dictionary<PropertyType, object> Properties { get; }

        /// <summary>
        /// Initializes item properties before migration
        /// </summary>
        void InitProperties();
    }
}
