/*
 * A contact item that also exposes its EWS extended properties collection.
 */
using Microsoft.Exchange.WebServices.Data;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    public interface IContact : IItem
    {
        ExtendedPropertyCollection ExtendedProperties { get; }
    }
}
