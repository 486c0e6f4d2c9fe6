/*
 * Holds RuntimeTableCell2 items for data contract serialization, and its AddUnique adds a cell
 * only when no stored cell has the same Row and Column.
 */
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class RuntimeTableCell2Collection : BaseCollection<RuntimeTableCell2>
    {
        public void AddUnique(RuntimeTableCell2 runtimeCell)
        {
            ArgumentValidator.ValidateForNotNull("runtimeCell", runtimeCell);
            // This is a linear scan, and the first cell stored at a position wins: a later cell at
            // row 2, column 3 is silently dropped.
            var runtimeCellWithMatch = (from x in this
                                        where x.Row == runtimeCell.Row
                                        where x.Column == runtimeCell.Column
                                        select x).FirstOrDefault();

            if (runtimeCellWithMatch == null)
            {
                Add(runtimeCell);
            }
        }
    }
}
