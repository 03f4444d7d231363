namespace Zaltavex.ExchangeMigratorDefs.Enums
{
    /// <summary>
    /// Enumeration of several states of public folders migration.
    /// </summary>
    public enum PublicFoldersMigrationType
    {
        /// <summary>
        /// Public folders exploring is skipped.
        /// </summary>
        None,
        /// <summary>
        /// All public folders are migrated to one user.
        /// </summary>
        GroupAll,
        /// <summary>
        /// Every public folder is migrated to different user.
        /// </summary>
        GroupEach,
        /// <summary>
        /// Just explore public folders.
        /// </summary>
        Enabled
    }
}
