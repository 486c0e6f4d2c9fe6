using System;
using System.Collections.Generic;
using System.Linq;

using ThinClientModel = Galtarix.CEBPM.ThinClient.DocumentServices;
using TaldeRoModel = DalsaTix.Core.Model.Capture;
using FieldType = Galtarix.CEBPM.DataLayer.Api.FieldType;

namespace DalsaTix.Core.Capture.Extensions
{
    using System.Diagnostics.CodeAnalysis;

    using DalsaTix.Core.Model.Capture;

    /// <summary>
    /// Class with Extension methods for Field Transformation and Normalization
    /// </summary>
    internal static class FieldExtensions
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns>The value stored for the key, or null if the key is not present.</returns>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : class
        {
            // TryGetValue would fail on a null dictionary, so the null is reported here with the
            // parameter name.
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            TValue value;
            if (!dictionary.TryGetValue(key, out value))
            {
                // A missing key gives null, which is why TValue is restricted to reference types.
                return default(TValue);
            }

            return value;
        }

        /// <summary>
        /// Adds the unique cells.
        /// </summary>
        /// <param name="tableField">The source table field.</param>
        /// <param name="cells">The column.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "this is being used")]
        public static void AddUniqueCells(this RuntimeTableField tableField, IEnumerable<RuntimeTableCell> cells)
        {
            // Cells are grouped by row index, so each target row is looked up or created once for
            // each incoming row.
            foreach (IGrouping<int, RuntimeTableCell> rowWithCells in cells.GroupBy(x => x.Row))
            {
                //set the table rows to a new empty collection if needed
                tableField.Rows = tableField.Rows ?? new RuntimeTableRowCollection();

                //find if there is a row already started with this index
                RuntimeTableRow row = tableField.Rows.FirstOrDefault(x => x.Id == rowWithCells.Key) ?? new RuntimeTableRow { Id = rowWithCells.Key, Cells = new RuntimeTableCellCollection() };
                
                //add to the row all unique cells
                foreach (RuntimeTableCell cell in rowWithCells)
                {
                    //set the row cells to a new empty collection if needed
                    row.Cells = row.Cells ?? new RuntimeTableCellCollection();

                    // A column that already exists in the row keeps its current cell, and an
                    // incoming duplicate is dropped, including a later duplicate in the same
                    // batch.
                    if (row.Cells.FirstOrDefault(x => x.Column == cell.Column) == null)
                    {
                        //now add the cell
                        row.Cells.Add(cell);
                    }
                }

                //if the row is not already added to the table add it
                if (tableField.Rows.FirstOrDefault(x => x.Id == rowWithCells.Key) == null)
                {
                    //add the row if it isn't already added
                    tableField.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Looks in provided collection of fields for a matching field id.  If one isn't found it creates one.  Then
        /// it add a table to it if needed.
        /// </summary>
        /// <param name="fields">The fields that you want to search or add a new field to.</param>
        /// <param name="tableFieldId">The table field id.</param>
        /// <returns>
        /// Returns the specified table created or found based on the provided parameters
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "this is being used")]
        public static RuntimeFieldData AddUniqueTableField(this RuntimeFieldDataCollection fields, string tableFieldId)
        {
            // An existing field with the id is reused and changed in place, and a new one is
            // returned without being added to fields.
            RuntimeFieldData tableField = fields.FirstOrDefault(x => x.Id == tableFieldId) ?? new RuntimeFieldData();
            tableField.Id = tableFieldId;
            // An existing field with the same id is forced to the table type.
            tableField.FieldType = (short)FieldType.Table;
            tableField.Table = tableField.Table ?? new RuntimeTableField();
            tableField.Table.Rows = tableField.Table.Rows ?? new RuntimeTableRowCollection();
            // Rows and ChangedCells are never null after this, so callers can add to them
            // directly.
            tableField.Table.ChangedCells = tableField.Table.ChangedCells ?? new RuntimeTableCellCollection();
            return tableField;
        }
    }
}
