/*
 * Data-contract collection of TableCellValidationResult items with no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [CollectionDataContract]
    public class TableCellValidationResultCollection : BaseCollection<TableCellValidationResult>
    {
    }
}
