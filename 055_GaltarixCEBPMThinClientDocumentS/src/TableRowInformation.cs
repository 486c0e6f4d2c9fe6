/*
 * Holds a table row's index together with a data-layer field type.
 */
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal class TableRowInformation
    {
        public int Index { get; set; }

        public FieldType Type { get; set; }
    }
}
