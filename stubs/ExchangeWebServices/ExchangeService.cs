// Stand-in for the EWS managed API: the service, run in process on mailboxes held in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public interface ITraceListener
    {
        void Trace(string traceType, string traceMessage);
    }

    public class WebCredentials
    {
        /// <summary>
        /// The password is dropped and nothing is authenticated, while EWS sends these credentials
        /// with each request.
        /// </summary>
        public WebCredentials(string username, string password)
        {
            User = username;
        }

        internal string User { get; }
    }

    public class ImpersonatedUserId
    {
        public ImpersonatedUserId(ConnectingIdType idType, string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("The impersonated user id is empty.");
            }
            Id = id;
        }

        internal string Id { get; }
    }

    public class ItemChange
    {
        internal ItemChange(Item item)
        {
            Item = item;
        }

        public Item Item { get; }
        public ItemId ItemId => Item.Id;
    }

    public class ChangeCollection<TChange> : List<TChange>
    {
        public string SyncState { get; internal set; }
        public bool MoreChangesAvailable { get; internal set; }
    }

    /// <summary>
    /// Works on the mailbox of the impersonated user (or of the credentials' user); a mailbox
    /// with the well-known folders is made on first use.
    /// </summary>
    public class ExchangeService
    {
        /// <summary>
        /// The requested version is ignored, unlike EWS, which keeps it as RequestedServerVersion
        /// and sends it with its requests.
        /// </summary>
        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
        }

        public WebCredentials Credentials { get; set; }
        public Uri Url { get; set; }
        public ImpersonatedUserId ImpersonatedUserId { get; set; }
        public bool TraceEnabled { get; set; }
        public ITraceListener TraceListener { get; set; }

        /// <summary>
        /// Returns the items created or changed since the sync state (all items when it is null),
        /// oldest change first, at most maxChangesReturned of them; the returned SyncState goes on
        /// from the last one.
        /// </summary>
        public ChangeCollection<ItemChange> SyncFolderItems(WellKnownFolderName syncFolderId, PropertySet propertySet, IEnumerable<ItemId> ignoredItemIds, int maxChangesReturned, SyncFolderItemsScope syncScope, string syncState)
        {
            long since = 0;
            if (syncState != null && !long.TryParse(syncState, out since))
            {
                throw new InvalidOperationException("The synchronization state data is corrupt or otherwise invalid.");
            }
            if (maxChangesReturned < 1 || maxChangesReturned > 512)
            {
                throw new ArgumentException("maxChangesReturned must be between 1 and 512.");
            }

            StoredFolder folder = WellKnownFolder(syncFolderId);
            HashSet<string> ignored = new HashSet<string>((ignoredItemIds ?? new ItemId[0]).Select(id => id.UniqueId));
            // Only items still in the store are reported. Removed items never show up, where EWS
            // reports them as Delete changes, and ItemChange here has no ChangeType.
            List<Item> changed = MailStore.Items.Values
                .Where(i => i.m_folder == folder && i.m_changeNumber > since && !ignored.Contains(i.Id.UniqueId))
                .OrderBy(i => i.m_changeNumber).ToList();

            ChangeCollection<ItemChange> changes = new ChangeCollection<ItemChange>();
            foreach (Item item in changed.Take(maxChangesReturned))
            {
                changes.Add(new ItemChange(item.Copy(this)));
                since = item.m_changeNumber;
            }
            changes.SyncState = since.ToString();
            changes.MoreChangesAvailable = changed.Count > maxChangesReturned;
            Trace("SyncFolderItems", $"{syncFolderId} from state {syncState ?? "(none)"}: {changes.Count} changes, more: {changes.MoreChangesAvailable}");
            return changes;
        }

        internal StoredFolder WellKnownFolder(WellKnownFolderName name)
        {
            string user = ImpersonatedUserId?.Id ?? Credentials?.User;
            if (string.IsNullOrEmpty(user))
            {
                throw new InvalidOperationException("No mailbox: neither an impersonated user nor credentials are set.");
            }
            return MailStore.WellKnownFolder(user, name);
        }

        internal void Trace(string request, string message)
        {
            if (TraceEnabled && TraceListener != null)
            {
                // Messages are one-line summaries, where EWS passes the request and response XML
                // to the listener.
                TraceListener.Trace("EwsRequest", $"{request} [{ImpersonatedUserId?.Id ?? Credentials?.User}] {message}");
            }
        }
    }

    internal class StoredFolder
    {
        public StoredFolder(string name, StoredFolder parent, bool wellKnown)
        {
            Name = name;
            Parent = parent;
            WellKnown = wellKnown;
            parent?.Children.Add(this);
            MailStore.Folders[Id] = this;
        }

        public string Id { get; } = MailStore.NewId();
        public string Name { get; }
        public StoredFolder Parent { get; }
        public bool WellKnown { get; }
        public List<StoredFolder> Children { get; } = new List<StoredFolder>();
    }

    /// <summary>
    /// The mailboxes of the process, keyed by user; folder and item ids are unique across them.
    /// Stored items are copies: Bind hands out a copy, Save and Update store one.
    /// </summary>
    internal static class MailStore
    {
        private static readonly Dictionary<string, Dictionary<WellKnownFolderName, StoredFolder>> s_mailboxes =
            new Dictionary<string, Dictionary<WellKnownFolderName, StoredFolder>>(StringComparer.OrdinalIgnoreCase);
        private static long s_changeNumber;

        internal static Dictionary<string, StoredFolder> Folders { get; } = new Dictionary<string, StoredFolder>();
        internal static Dictionary<string, Item> Items { get; } = new Dictionary<string, Item>();

        internal static string NewId() => Guid.NewGuid().ToString("N");

        internal static long NextChangeNumber() => ++s_changeNumber;

        internal static StoredFolder WellKnownFolder(string user, WellKnownFolderName name)
        {
            if (!s_mailboxes.TryGetValue(user, out Dictionary<WellKnownFolderName, StoredFolder> mailbox))
            {
                StoredFolder root = new StoredFolder("Top of Information Store", null, true);
                mailbox = new Dictionary<WellKnownFolderName, StoredFolder>
                {
                    { WellKnownFolderName.MsgFolderRoot, root },
                    { WellKnownFolderName.Inbox, new StoredFolder("Inbox", root, true) },
                    { WellKnownFolderName.SentItems, new StoredFolder("Sent Items", root, true) },
                    { WellKnownFolderName.Calendar, new StoredFolder("Calendar", root, true) },
                    { WellKnownFolderName.Contacts, new StoredFolder("Contacts", root, true) }
                };
                s_mailboxes[user] = mailbox;
            }
            return mailbox[name];
        }

        internal static StoredFolder Folder(FolderId id)
        {
            if (id == null || !Folders.TryGetValue(id.UniqueId, out StoredFolder folder))
            {
                throw new InvalidOperationException("The specified folder could not be found in the store.");
            }
            return folder;
        }

        internal static Item Item(ItemId id)
        {
            if (id == null || !Items.TryGetValue(id.UniqueId, out Item item))
            {
                throw new InvalidOperationException("The specified object was not found in the store.");
            }
            return item;
        }

        internal static void Remove(StoredFolder folder)
        {
            foreach (StoredFolder child in folder.Children.ToList())
            {
                Remove(child);
            }
            foreach (Item item in Items.Values.Where(i => i.m_folder == folder).ToList())
            {
                Items.Remove(item.Id.UniqueId);
            }
            folder.Parent.Children.Remove(folder);
            Folders.Remove(folder.Id);
        }
    }
}
