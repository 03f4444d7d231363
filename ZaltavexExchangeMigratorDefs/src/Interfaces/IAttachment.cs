namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Interface for attachment
    /// </summary>
    public interface IAttachment
    {
        /// <summary>
        /// Attachment name
        /// </summary>
        string Name { get;  }

        /// <summary>
        /// Attachment media type
        /// </summary>
        string MediaType { get; }

        /// <summary>
        /// Attachment body size in Bytes
        /// </summary>
        long BodySize { get;  }

        /// <summary>
        /// Attachment content in base64 encoding
        /// </summary>
        string Base64Body { get;  }

        /// <summary>
        /// Load attachment to memory
        /// </summary>
        void Load();
    }
}
