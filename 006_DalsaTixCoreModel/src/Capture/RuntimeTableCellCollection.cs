/*
 * Builds a serializable collection of RuntimeTableCell objects, either empty or by wrapping each
 * thin-client TableCell in a new RuntimeTableCell, keeping the source order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class RuntimeTableCellCollection : BaseCollection<RuntimeTableCell>
    {
        public RuntimeTableCellCollection()
        { }

        public RuntimeTableCellCollection(IEnumerable<TableCell> thinClientCells)
        {
            // A null source leaves the collection empty instead of failing.
            if (thinClientCells != null)
            {
                AddRange(thinClientCells.Select(thinClientCell => new RuntimeTableCell(thinClientCell)));
            }
        }
    }
}
