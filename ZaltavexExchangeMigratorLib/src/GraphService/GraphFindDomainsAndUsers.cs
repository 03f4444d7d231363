using System.Collections.Generic;
using Zaltavex.ExchangeMigratorDefs.Utils;

namespace Zaltavex.ExchangeMigratorLib.GraphService
{
    /// <summary>
    /// The Office 365 (Graph) source is not part of this program; the search only reports so.
    /// </summary>
    public class GraphFindDomainsAndUsers : AsyncOperationBase
    {
        public GraphFindDomainsAndUsers(string tenant, string clientId, string clientSecret, List<string> selectedItems)
        {
        }

        protected override void DoOperation()
        {
            m_errors.Add("The Office 365 source is not available in this program.");
        }
    }
}
