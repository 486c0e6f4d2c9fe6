/*
 * Wraps a data layer table for serialization, either as a full copy of its rows or as only the
 * rows and cells flagged Dirty. UpdateDataLayer writes the rows back by matching row Ids and adds
 * any row it cannot find. The static section resolves table-level system field identifiers through
 * getter and setter dictionaries keyed by SystemField constants, and pushes valid or invalid state
 * down through every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
	[Serializable, DataContract]
	public class TableField
	{
        [DataMember(Name = "rows", Order = 1)]
        public IList<TableRow> Rows { get; set; }
        
        /// <summary>
        /// ChangedCells is only filled when the table is built in changes-only mode.
        /// </summary>
        [DataMember(Name = "changedCells", Order = 2)]
        public List<TableCell> ChangedCells { get; set; }

        [DataMember(Name = "columnsMapping", Order = 3)]
        public IList<ColumnMapping> ColumnsMapping { get; set; } = new List<ColumnMapping>();
        
		public TableField()
        {
            Rows = new List<TableRow>();
            ChangedCells = new List<TableCell>();
        }

        /// <summary>
        /// rowNdx advances for every row, including skipped ones, so the indexes stay the positions
        /// in dlTable.Rows. For example, with row 0 clean and row 1 dirty with only its third cell
        /// dirty, ChangedCells gets one cell at (1,2) and Rows gets only row 1. Cells are examined
        /// only inside dirty rows.
        /// </summary>
        internal TableField(ITable dlTable, bool resetDirty, bool changesOnly = false) : this()
		{
            int rowNdx = 0;
            foreach (ITableRow row in dlTable.Rows)
            {
                if (changesOnly)
                {
                    if (row.Dirty)
                    {
                        int colNdx = 0;
                        foreach (ITableCell cell in row.Cells)
                        {
                            if (cell.Dirty)
                            {
                                ChangedCells.Add(new TableCell(cell, rowNdx, colNdx, resetDirty));
                            }
                            colNdx++;
                        }
                        Rows.Add(new TableRow(row, rowNdx, resetDirty, false));
                    }
                }
                else
                {
                    Rows.Add(new TableRow(row, rowNdx, resetDirty, true));  
                }
                rowNdx++;
            }
            // The table flag is cleared only after every row has been visited, so each row and
            // cell still reports its own Dirty state during the loop.
            if (resetDirty)
            {
                dlTable.Dirty = false;
            }
		}

        internal ITable UpdateDataLayer(ITable dlTable)
        {
            if (Rows != null)
            {
                foreach (var row in Rows)
                {
                    // A row whose Id matches no existing data layer row gets a new row, and the
                    // new Id is then copied back onto the wrapper, so a repeated call updates that
                    // row instead of adding another.
                    ITableRow dlRow = dlTable.Rows.FirstOrDefault(r => r.Id == row.Id) ?? dlTable.AddNewRow();
                    row.UpdateDataLayer(dlRow, dlTable.Columns);

                    row.Id = dlRow.Id;
                }
            }
            return dlTable;
        }

        #region Static

        /// <summary>
        /// The table is skipped only when preserveExtractionConfident is set and the table and the
        /// new state are both valid. Otherwise every row is updated before the table, and a valid
        /// state clears the error description while an invalid one stores errorMsg, which may be
        /// null.
        /// </summary>
        internal static void SetState(ITable dlTable, bool isValid, bool preserveExtractionConfident, string errorMsg = null)
        {
            if (!preserveExtractionConfident || !dlTable.Valid || !isValid)
            {
                ITableRowsCollection rows = dlTable.Rows;

                foreach (ITableRow row in rows)
                {
                    TableRow.SetState(row, isValid, preserveExtractionConfident, errorMsg);
                }

                dlTable.Valid = isValid;
                dlTable.ErrorDescription = isValid ? string.Empty : errorMsg;
            }
        }

        /// <summary>
        /// Each getter builds new wrapper objects and lists on every call, so changing a returned
        /// list has no effect on dlTable.
        /// </summary>
        private static readonly Dictionary<string, Func<ITable, object>> DLGetters = new Dictionary<string, Func<ITable, object>>()
        {
            { SystemField.FieldTableNoOfRowsGUID, (t) => t.Rows.Count },
            { SystemField.FieldTableErrorDescriptionGUID, (t) => t.ErrorDescription },
            { SystemField.FieldTableTagGUID, (t) => t.Tag },
            { SystemField.FieldTableStartPageGUID, (t) => t.StartPage },
            { SystemField.FieldTableEndPageGUID, (t) => t.EndPage },
            { SystemField.FieldTablePageRectanglesGUID, (t) => t.PageRectangles.Select((r) => new PageRectangle(r)).ToList() },
            { SystemField.FieldTableColumnsGUID, (t) => t.Columns.Select((c) => new TableColumn(c)).ToList() },
            { SystemField.FieldTableRowsGUID, (t) => t.Rows.Select((row, rowNdx) => new TableRow(row, rowNdx, false, true)).ToList() }
        };

        /// <summary>
        /// Only the error description and the tag can be written. A non-string value leaves
        /// ErrorDescription null, and the tag goes through Convert.ToInt32.
        /// </summary>
        private static readonly Dictionary<string, Action<ITable,object>> DLSetters = new Dictionary<string,Action<ITable,object>>()
		{
			{ SystemField.FieldTableErrorDescriptionGUID, (t, v) => t.ErrorDescription = v as string },
			{ SystemField.FieldTableTagGUID, (t, v) => t.Tag = Convert.ToInt32(v) }
		};

        public static bool GetSystemPropertyValue(ITable dlTable, string systemFieldId, out object value, out Type type)
        {
            return Utils.GetPropertyValueFromDict(DLGetters, dlTable, systemFieldId, out value, out type);
        }

        public static bool SetSystemPropertyValue(ITable dlTable, string systemFieldId, object value)
        {
            return Utils.SetPropertyValueFromDict(DLSetters, dlTable, systemFieldId, value);
        }

        #endregion

    }
}
