namespace Zaltavex.ExchangeMigratorDefs.Enums
{
    /// <summary>
    /// Types of attachment
    /// </summary>
    public enum AttachmentType
    {
        /// <summary>
        /// FileAttachment is zero and so is the default.
        /// </summary>
        FileAttachment,
        ItemAttachment,
        OtherAttachment
    }
}
