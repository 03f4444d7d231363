namespace Zaltavex.ExchangeMigratorDefs.Enums
{
    /// <summary>
    /// Lists all possible migration scopes or elements (Email, Groupware and its combination)
    /// </summary>
    public enum MigrationScope
    {
        /// <summary>
        /// The first member, so it is the default value of an unset field.
        /// </summary>
        ScopeAccount,
        EmailsOnly,
        GroupwareOnly
    }

    /// <summary>
    /// Enumeration for data source type.
    /// </summary>
    public enum DataSourceType
    {
        MicrosoftExchange,
        Imap
    }

    /// <summary>
    /// All supported migration sources from types perspective.
    /// </summary>
    public enum MigrationSourceType
    {
        /// <summary>
        /// Value zero, so an uninitialized source type reads as Unknown.
        /// </summary>
        Unknown,
        MicrosoftExchange,
        SollevanConnect,
        ZaltaVexServer,
        ImapServer,
        Office365
    }

    /// <summary>
    /// Types of items in ZaltaVex structure of folders
    /// </summary>
    public enum ZaltaVexFolderType
    {
        NotSpecial,
        Inbox,
        JunkEmail,
        Trash,
        Drafts,
        Sent,
        Calendar,
        Contacts,
        Journal,
        Notes,
        Outbox,
        /// <summary>
        /// Kept separate from Trash so groupware deletions can map to their own folder.
        /// </summary>
        GroupwareTrash
    }
}
