/*
 * Serializable collection of capture column mappings that starts empty or copies a thin-client
 * sequence, wrapping each entry in a new ColumnMapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class ColumnMappingCollection : BaseCollection<ColumnMapping>
    {
        public ColumnMappingCollection()
        {
        }

        public ColumnMappingCollection(IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.ColumnMapping> thinClientCols)
        {
            // A null source yields an empty collection instead of an exception.
            if (thinClientCols is not null)
            {
                // Source order is kept, and each item is converted once.
                this.AddRange(thinClientCols.Select(thinClientCol => new ColumnMapping(thinClientCol)));
            }
        }
    }
}
