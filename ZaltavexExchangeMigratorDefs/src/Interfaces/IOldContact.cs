using System;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    ///  Interface for contacts retrieved through an old EWS API (namespace: Microsoft.Exchange.WebServices.Data)
    /// </summary>
    public interface IOldContact : IItem
    {
        /// <summary>
        /// Gets the EAS Body Type
        /// </summary>
        /// <returns>Returns body in HTML format</returns>
        string GetEasBody();
    }
}
