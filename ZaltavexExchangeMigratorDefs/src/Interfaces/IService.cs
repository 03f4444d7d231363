using Zaltavex.ExchangeMigratorDefs.Items.ZaltaVex;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Interface for Service, that provides API access to the Exchange Server for EWS version Ex2007 and higher.
    /// </summary>
    public interface IService : IDisposable
    {
        /// <summary>
        /// Downloads changes in the folder structure.
        /// </summary>
        /// <param name="masterObject">Root folder name</param>
        /// <param name="folderSyncState">Synchronization folder state, for other synchronizations than the 1st one. </param>
        /// <returns>Changes in folder structure.</returns>
        IChangeCollection<IFolderChange> SyncFolderHierarchy(string masterObject, string folderSyncState);

        /// <summary>
        /// Downloads changes in the item structure in the folder.
        /// </summary>
        /// <param name="folder">Folder in which the changes are checked.</param>
        /// <param name="itemSyncState">Synchronization item state, for other synchronizations than the 1st one. </param>
        /// <returns>Time stamped changes.</returns>
        IChangeCollection<IItemChange> SyncFolderItems(IFolder folder, string itemSyncState);

        /// <summary>
        /// Sets service into Impersonation mode, so the service connets to the Exchange Server as to different user.
        /// </summary>
        /// <param name="idType">Type of user identifier.</param>
        /// <param name="itemId">Id of the user </param>
        void Impersonate(ConnectingIdType idType, string itemId);

        /// <summary>
        /// Lists all available pubFolders
        /// </summary>
        /// <returns>IFolders</returns>
        List<IFolder> ExplorePublicFolders();

        /// <summary>
        /// Browses for the folder with the name.
        /// </summary>
        /// <param name="folderName">Name of the folder in Exchange.</param>
        /// <returns>Folder id.</returns>
        string GetFolderId(WellKnownFolderName folderName);

        /// <summary>
        /// Binds to Folder with the id.
        /// </summary>
        /// <param name="folderId">Folder id</param>
        IFolder Bind(string folderId);

        /// <summary>
        /// Binds to Folder with the name.
        /// </summary>
        /// <param name="folderName">Name of the folder in Exchange</param>
        IFolder Bind(WellKnownFolderName folderName);

        /// <summary>
        /// Binds to Folder with the name. The login won't be logged.
        /// </summary>
        /// <param name="folderName">Name of the folder in Exchange</param>
        IFolder BindNoLog(WellKnownFolderName folderName);

        /// <summary>
        /// Expands specified mailing lists
        /// </summary>
        /// <param name="sourceAddress">Source distribution list address</param>
        /// <returns>List of mailboxes</returns>
        List<string> ExpandMailingList(string sourceAddress);

        /// <summary>
        /// Expands specified groups
        /// </summary>
        /// <param name="sourceSID">Source group SID</param>
        /// <returns>List of mailboxes</returns>
        List<string> ExpandGroup(string sourceSID);

        /// <summary>
        /// Expands Public Folders. Retrieves paths of Public folders in the org.
        /// Determines per user migration service
        /// </summary>
        /// <param name="message">Message to be displayed in text block in GUI</param>
        void ExpandPublicFolders(out string message);

        /// <summary>
        /// Gets vCard representation of the user from GAL
        /// </summary>
        string GetUserVCard(string userDomainName, string companyContactId, string userId);

        /// <summary>
        /// Gets a list of users in the GAL
        /// </summary>
        /// <param name="domainName">Domain name for accessing the GAL</param>
        /// <returns>List of GAL members</returns>
        HashSet<string> GetGalMembers(string domainName);

        /// <summary>
        /// Returns the category list defined on the source mailbox, so item categories can be
        /// migrated with their definitions.
        /// </summary>
        List<Category> GetCategories();
    }
}
