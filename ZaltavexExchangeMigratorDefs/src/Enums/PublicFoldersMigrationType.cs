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
        Disabled,
        /// <summary>
        /// All public folders are migrated to one user.
        /// </summary>
        AllInOne,
        /// <summary>
        /// Every public folder is migrated to different user.
        /// </summary>
        OneInOne,
        /// <summary>
        /// Just explore public folders.
        /// </summary>
        Enabled,

        None = Disabled,
        MoveToMainLocation = AllInOne,
        GroupAll = AllInOne,
        GroupEach = OneInOne,
        PublicFolder = Enabled,
        SharedFolderOnly = Enabled
    }
}
