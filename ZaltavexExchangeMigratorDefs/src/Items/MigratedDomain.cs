/*
 * Holds one source domain being migrated. It keeps the domain's name and id and the raw property
 * map it came from, plus two domain-level data strings, full and selected item lists, size limits
 * and optional directory service settings. The constructor fills only the name, id and property
 * map. Everything else starts empty or at its default and is filled later through setters. Quota
 * and DirectoryService are plain nested holders with no logic of their own.
 */
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items
{
    public class MigratedDomain
    {
        public string Name { get; }
        public string Id { get; }

        // Zaltavex domain specific settings
        public string FilterDat { get; set; }
        public string RosterDat { get; set; }

        /// <summary>
        /// Items and SelectedItems start as two separate empty lists. Adding to one does not change
        /// the other unless a caller assigns the same list to both.
        /// </summary>
        public List<MigratedItem> Items { get; set; } = new List<MigratedItem>();
        public List<MigratedItem> SelectedItems { get; set; } = new List<MigratedItem>();
        /// <summary>
        /// Limits is get-only, but its object is mutable, so callers change its fields instead of
        /// replacing it.
        /// </summary>
        public Quota Limits { get; } = new Quota();

        public Dictionary<string, string> AllProperties { get; }

        /// <summary>
        /// Service stays null until a caller sets it.
        /// </summary>
        public DirectoryService Service { get; set; }

        public MigratedDomain(string domainName, string domainId, Dictionary<string, string> allProperties)
        {
            Name = domainName;
            Id = domainId;
            AllProperties = allProperties;
        }

        public class Quota
        {
            public bool DiskLimitEnabled { get; set; }
            public ulong DiskLimit { get; set; }
            public bool OutgoingLimitEnabled { get; set; }
            public ulong OutgoingMessageSizeLimit { get; set; }
        }

        public class DirectoryService
        {
            public bool Enabled { get; set; }
            public string Host { get; set; }
            public bool UseTls { get; set; }
            public string BackupHost { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public bool UseDomainName { get; set; }
            public string DomainName { get; set; }
            public string UserFilter { get; set; }
            public string GroupFilter { get; set; }
        }
    }
}
