/*
 * Builds a serializable collection of RuntimeTableRow objects, either empty or by wrapping each
 * thin-client TableRow in a new RuntimeTableRow, in the source order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class RuntimeTableRowCollection : BaseCollection<RuntimeTableRow>
    {
        public RuntimeTableRowCollection()
        { }

        public RuntimeTableRowCollection(IEnumerable<TableRow> thinClientRows)
        {
            // A null source gives an empty collection instead of an error.
            if (thinClientRows != null)
            {
                AddRange(thinClientRows.Select(thinClientRow => new RuntimeTableRow(thinClientRow)));
            }
        }
    }
}
