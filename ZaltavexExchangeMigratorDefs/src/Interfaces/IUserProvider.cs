using System;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Interface for User Provider - class providing several methods for MS Exchange &lt;-&gt; ZaltaVex communication.
    /// </summary>
    public interface IUserProvider : IDisposable
    {
        /// <summary>
        /// Expands group of users from which the user wants to migrate.
        /// </summary>
        /// <param name="sourceSID">User source SID</param>
        /// <returns>List of users</returns>
        List<string> ExpandGroup(string sourceSID);

        /// <summary>
        /// Gets user vCard.
        /// </summary>
        string GetUserVCard(string userDomainName, string companyContactId, string userId);
    }
}
