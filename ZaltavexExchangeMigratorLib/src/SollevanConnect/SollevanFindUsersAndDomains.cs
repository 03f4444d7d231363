/*
 * Logs in once, then walks each domain the admin API lists and, per domain, fetches its users,
 * groups, mailing lists and resources, turning each JSON entry into a migrated item with the
 * Addresses, Members, Text and Properties helpers. The items pass through IsSelected and AddItems
 * merges them into FoundDomains, keyed by domain name. Group and mailing-list members go into
 * their own settings maps for every entry, selected or not. Public folders are read after all
 * domains. Any exception ends the search, is logged and added to m_errors, and whatever was stored
 * before it stays in the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorDefs.Items;
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Database;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorLib.SollevanConnect
{
    /// <summary>
    /// Reads the domains and their users, groups, mailing lists and resources (and the public
    /// folders when their migration is on) from the Sollevan Connect admin API into
    /// MigratorSettings.FoundDomains and the member lists. Without selected items everything found
    /// replaces what was there; with them only the matching items are added to it.
    /// </summary>
    public class SollevanFindUsersAndDomains : AsyncOperationBase
    {
        private Logger.Helper m_log = new Logger.Helper("SollevanFindUsersAndDomains");
        /// <summary>
        /// Null means a full search: FoundDomains is cleared and IsSelected passes every item. A
        /// list, even an empty one, filters; with an empty list nothing matches and no new domain
        /// is stored.
        /// </summary>
        private readonly List<SelectedItem> m_selectedItems;

        public SollevanFindUsersAndDomains(List<SelectedItem> selectedItems)
        {
            m_selectedItems = selectedItems;
        }

        protected override void DoOperation()
        {
            try
            {
                var settings = MigratorSettings.Instance;
                var api = SollevanApi.Login();
                // Cleared only on a full search, so a selected search adds to the domains found by
                // earlier searches.
                if (m_selectedItems == null)
                {
                    settings.FoundDomains.Clear();
                }

                foreach (var domain in api.GetList("domains", "domains"))
                {
                    string domainName = (string)domain["name"];
                    // Escaped so that a name with spaces or slashes stays one path segment; for
                    // example "a b" becomes "a%20b".
                    string path = "domains/" + Uri.EscapeDataString(domainName) + "/";
                    var items = new List<MigratedItem>();

                    foreach (var entry in api.GetList(path + "users", "users"))
                    {
                        // A missing description or password gives null through Text, but a missing
                        // id, address or name throws and ends the whole search in the catch below.
                        var user = new MigratedUser((string)entry["id"], (string)entry["address"], null, Addresses(entry), (string)entry["name"], Text(entry, "description"), Properties(entry));
                        user.Password = Text(entry, "password");
                        // The folders entry must be present, and each value must name a
                        // ZaltaVexFolderType member in exact case, since this Enum.Parse overload
                        // is case-sensitive.
                        foreach (DictionaryEntry folder in (IDictionary)entry["folders"])
                        {
                            user.FolderTypeMap[(string)folder.Key] = (ZaltaVexFolderType)Enum.Parse(typeof(ZaltaVexFolderType), (string)folder.Value);
                        }
                        items.Add(user);
                    }
                    foreach (var entry in api.GetList(path + "groups", "groups"))
                    {
                        items.Add(new MigratedGroup((string)entry["id"], null, Addresses(entry), (string)entry["name"], Text(entry, "description"), Properties(entry)));
                        // Keyed by the group's primary address and filled for every group,
                        // selected or not; the set drops duplicate members, and a repeated address
                        // overwrites the earlier set.
                        settings.SollevanGalMembers[(string)entry["address"]] = new HashSet<string>(Members(entry));
                    }
                    foreach (var entry in api.GetList(path + "mailinglists", "mailinglists"))
                    {
                        items.Add(new MigratedMailingList((string)entry["id"], (string)entry["address"], (string)entry["address"], null, Properties(entry)));
                        // Unlike the group sets, this list keeps member order and duplicates.
                        settings.MailingListMemberList[(string)entry["address"]] = Members(entry);
                    }
                    foreach (var entry in api.GetList(path + "resources", "resources"))
                    {
                        // The type string must name a MigratedItemType member, or Enum.Parse
                        // throws and the search stops.
                        var type = (MigratedItemType)Enum.Parse(typeof(MigratedItemType), (string)entry["type"]);
                        items.Add(new MigratedResource((string)entry["id"], (string)entry["address"], null, (string)entry["address"], type, Properties(entry)) { UserList = Members(entry) });
                    }

                    // The Where is lazy and runs once inside AddItems. The domain id and
                    // properties only take effect when the domain is not yet in FoundDomains.
                    AddItems(domainName, (string)domain["id"], Properties(domain), items.Where(IsSelected));
                }

                // The public folders are read whole by every search, so they replace the earlier list.
                settings.IwPublicFolderList.Clear();
                // With this migration off, the list stays empty after the Clear above.
                if (settings.PublicFoldersMigration != PublicFoldersMigrationType.None)
                {
                    foreach (var entry in api.GetList("publicfolders", "publicfolders"))
                    {
                        string domainName = (string)entry["domain"];
                        if (!settings.IwPublicFolderList.ContainsKey(domainName))
                        {
                            settings.IwPublicFolderList[domainName] = new List<MigratedPublicFolder>();
                        }
                        // GroupAll puts every public folder into one group's mailbox, the other modes give each its own group.
                        string group = settings.PublicFoldersMigration == PublicFoldersMigrationType.GroupAll ? "public" : (string)entry["name"];
                        // The target domain comes from the settings, not from the entry.
                        settings.IwPublicFolderList[domainName].Add(new MigratedPublicFolder(group, settings.PublicFoldersTargetDomain, (string)entry["path"], null, Properties(entry)));
                    }
                }
            }
            catch (Exception ex)
            {
                // Caught rather than thrown, so the operation reports failure through m_errors;
                // items stored before the failure remain in the settings.
                m_log.WriteLog(LogLevel.Error, "Search on Sollevan Connect failed: " + ex);
                m_errors.Add(ex.Message);
            }
        }

        private bool IsSelected(MigratedItem item)
        {
            return m_selectedItems == null || m_selectedItems.Any(selected => selected.IsId()
                ? selected.Id == item.SourceSID
                : item.EmailAddressList.Any(address => string.Equals(address, selected.Address, StringComparison.OrdinalIgnoreCase)));
        }

        private void AddItems(string domainName, string domainId, Dictionary<string, string> properties, IEnumerable<MigratedItem> items)
        {
            var found = MigratorSettings.Instance.FoundDomains;
            // An existing domain keeps its earlier items and its stored id and properties.
            if (!found.TryGetValue(domainName, out MigratedDomain domain))
            {
                domain = new MigratedDomain(domainName, domainId, properties);
            }
            foreach (var item in items)
            {
                // Items are deduplicated by SourceSID, so repeating a selected search does not add
                // an item twice.
                if (!domain.Items.Any(existing => existing.SourceSID == item.SourceSID))
                {
                    domain.Items.Add(item);
                }
            }
            // A selected search stores a domain only if it holds items. For example, when nothing
            // in a new domain matches, the domain has 0 items and is left out. A full search
            // stores every domain, empty or not.
            if (m_selectedItems == null || domain.Items.Count > 0)
            {
                found[domainName] = domain;
            }
        }

        private static string Text(Dictionary<string, object> entry, string key)
        {
            // A missing key, or a value that is not a string, gives null.
            return entry.TryGetValue(key, out object value) ? value as string : null;
        }

        private static List<string> Addresses(Dictionary<string, object> entry)
        {
            var addresses = new List<string> { (string)entry["address"] };
            addresses.AddRange(Strings(entry, "aliases"));
            return addresses;
        }

        private static List<string> Members(Dictionary<string, object> entry)
        {
            return Strings(entry, "members");
        }

        private static List<string> Strings(Dictionary<string, object> entry, string key)
        {
            // A missing key gives an empty list. Each element must be a string, or Cast throws
            // when ToList runs.
            return entry.TryGetValue(key, out object value) ? ((IEnumerable)value).Cast<string>().ToList() : new List<string>();
        }

        /// <summary>
        /// The entry's plain values, kept as the item's properties.
        /// </summary>
        private static Dictionary<string, string> Properties(Dictionary<string, object> entry)
        {
            // Any value that is not a string, null included, is dropped; for example, an entry
            // with a name and a members list keeps only the name.
            return entry.Where(pair => pair.Value is string).ToDictionary(pair => pair.Key, pair => (string)pair.Value);
        }
    }
}
