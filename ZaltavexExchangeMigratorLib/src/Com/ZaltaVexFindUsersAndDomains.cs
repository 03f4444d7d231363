using System.Collections.Generic;
using Zaltavex.ExchangeMigratorDefs.Utils;

namespace Zaltavex.ExchangeMigratorLib.Com
{
    /// <summary>
    /// A ZaltaVex server as the source is not part of this program; the search only reports so.
    /// </summary>
    public class ZaltaVexFindUsersAndDomains : AsyncOperationBase
    {
        public ZaltaVexFindUsersAndDomains(List<string> selectedItems)
        {
        }

        protected override void DoOperation()
        {
            m_errors.Add("A ZaltaVex source is not available in this program.");
        }
    }
}
