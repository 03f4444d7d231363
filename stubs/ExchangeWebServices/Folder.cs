// Stand-in for the EWS managed API: folders of the in-memory mailboxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public class FolderId
    {
        internal FolderId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        internal string UniqueId { get; }
    }

    public class FolderView
    {
        public FolderView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; }
    }

    public class Folder
    {
        private readonly ExchangeService m_service;

        public Folder(ExchangeService service)
        {
            m_service = service ?? throw new ArgumentNullException(nameof(service));
        }

        private Folder(ExchangeService service, StoredFolder stored) : this(service)
        {
            Id = new FolderId(stored.Id);
            DisplayName = stored.Name;
        }

        public FolderId Id { get; private set; }
        public string DisplayName { get; set; }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            service.Trace("GetFolder", name.ToString());
            return new Folder(service, service.WellKnownFolder(name));
        }

        /// <summary>
        /// Lists the child folders, at most the view's page size.
        /// </summary>
        public List<Folder> FindFolders(FolderView view)
        {
            StoredFolder folder = MailStore.Folder(Id);
            m_service.Trace("FindFolder", folder.Name);
            // Only the first page comes back, as a plain list, while EWS returns
            // FindFoldersResults with MoreAvailable and pages by the view's offset.
            return folder.Children.Take(view.PageSize).Select(f => new Folder(m_service, f)).ToList();
        }

        public void Save(FolderId parentFolderId)
        {
            if (Id != null)
            {
                throw new InvalidOperationException("The folder has already been saved.");
            }
            if (string.IsNullOrEmpty(DisplayName))
            {
                throw new InvalidOperationException("The folder name is empty.");
            }
            StoredFolder parent = MailStore.Folder(parentFolderId);
            if (parent.Children.Any(f => string.Equals(f.Name, DisplayName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("A folder with the specified name already exists.");
            }
            Id = new FolderId(new StoredFolder(DisplayName, parent, false).Id);
            m_service.Trace("CreateFolder", $"{DisplayName} in {parent.Name}");
        }

        /// <summary>
        /// Removes the folder with its subfolders and items.
        /// </summary>
        public void Delete(DeleteMode deleteMode)
        {
            StoredFolder folder = MailStore.Folder(Id);
            if (folder.WellKnown)
            {
                throw new InvalidOperationException("Distinguished folders cannot be deleted.");
            }
            MailStore.Remove(folder);
            m_service.Trace("DeleteFolder", folder.Name);
        }
    }
}
