using Microsoft.Exchange.WebServices.Data;
using System;

namespace Zaltavex.ExchangeMigratorDefs.Context
{
    /// <summary>
    /// Holds per-mailbox settings fixed at construction; both setters are private, so the values
    /// never change afterwards.
    /// </summary>
    public class GroupwareContext
    {
        public String MailPathRetrieved { get; private set; }

        /// <summary>
        /// Kept so callers can shape EWS requests to the source server's version.
        /// </summary>
        public ExchangeVersion ExVersion { get; private set; }

        /// <summary>
        /// Create Context for migration of one mailbox.
        /// </summary>
        /// <param name="mailPathRetrieved">Path of migrated mailbox.</param>
        /// <param name="exVersion">Version of Exchange server.</param>
        public GroupwareContext(String mailPathRetrieved, ExchangeVersion exVersion)
        {
            this.MailPathRetrieved = mailPathRetrieved;
            this.ExVersion = exVersion;
        }
    }
}
