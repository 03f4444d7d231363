/*
 * Represents a public folder tree that is migrated into a target group mailbox. The target address
 * is built from the group and domain, and the source address serves as the item's id. The base
 * gets an empty sid, an empty second argument, a null account name and a list holding the raw
 * joined address. The overridden target properties hold the normalized forms instead.
 */
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using Microsoft.Exchange.WebServices.Data;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items
{
    public class MigratedPublicFolder : MigratedItem
    {
        public string UserSourceAddress { get; }
        public override string TargetAddress { get; }
        public override string TargetUsername { get; }
        public override string TargetDomain { get; }
        public IFolder RootFolder { get; }

        /// <summary>
        /// Ignores the impersonation type and always returns the source address.
        /// </summary>
        public override string Id(ConnectingIdType impersonationType)
        {
            return UserSourceAddress;
        }

        public MigratedPublicFolder(string targetGroup, string targetDomain, string sourceAddress, IFolder rootFolder, Dictionary<string, string> allProperties)
        :
        base(
            string.Empty,
            string.Empty,
            null,
            new List<string>() { targetGroup + "@" + targetDomain },
            MigratedItemType.PublicFolder,
            allProperties
        )
        {
            // TargetDomain is normalized first and then reused to build TargetAddress, so the
            // domain part of the address passes through NormalizeTargetName twice.
            TargetDomain = NormalizeTargetName(targetDomain);
            TargetAddress = NormalizeTargetName(targetGroup + "@" + TargetDomain);
            TargetUsername = NormalizeTargetName(targetGroup);

            RootFolder = rootFolder;

            UserSourceAddress = sourceAddress;
        }
    }
}
