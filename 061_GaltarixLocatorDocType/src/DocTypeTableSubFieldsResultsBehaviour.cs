/*
 * Shows the rows of one table subfield as a dynamic DataTable whose columns follow the table
 * model. GetColumns and CreateResultsTable both name columns after the model columns' DisplayName,
 * which lets the grid bind to the rows. GetDynamicResults finds the first alternative holding the
 * named table subfield, builds the table, and lazily yields one DataRowView per row. As each row
 * is yielded, it also records a ResultItem used for highlighting. GetDynamicResultItems returns
 * only the items recorded so far, so the rows must be enumerated first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using Galtarix.Cascade.Extensions;
using Galtarix.Cascade.Project;
using Galtarix.Locator.Core.Interfaces;
using Galtarix.Locator.Core.ViewModels;
using Galtarix.Locator.DocType.Models;
using Galtarix.Transformation.UI.Core;

namespace Galtarix.Locator.DocType
{
    public class DocTypeTableSubFieldsResultsBehaviour : ILocatorResultsBehavior
    {
        /// <summary>
        /// Filled as a side effect while GetDynamicResults is enumerated; its items line up one to
        /// one with the yielded rows.
        /// </summary>
        private readonly List<ResultItem> _resultCollection = new List<ResultItem>();
        private readonly ITableModelLoader _tableLoader;
        private readonly Func<CscXDocField> _locatorFieldFunc;
        private readonly TableSubField _tableSubField;

        private const string RowIndex = "RowIndex";
        private const string CellIndexProperty = "CellIndex";
        /// <summary>
        /// Marks a column with no source cell. It is stored in the "CellIndex" extended property,
        /// and such columns come out as empty strings.
        /// </summary>
        private const int NoCell = -1;

        public DocTypeTableSubFieldsResultsBehaviour(ITableModelLoader tableLoader, TableSubField tableSubField, Func<CscXDocField> locatorFieldFunc)
        {
            _tableLoader = tableLoader;
            _locatorFieldFunc = locatorFieldFunc;
            _tableSubField = tableSubField;
        }

        public ObservableCollection<ColumnDescriptor> GetColumns()
        {
            var columns = new ObservableCollection<ColumnDescriptor>();

            // Without a table subfield or model GUID, the grid gets no columns at all, not even
            // RowIndex.
            if (_tableSubField is null || string.IsNullOrEmpty(_tableSubField.TableModelGuid))
            {
                return columns;
            }

            var model = _tableLoader.GetTableModel(_tableSubField.TableModelGuid);

            // RowIndex is added before the model check, so a GUID whose model cannot be loaded
            // still yields this one column.
            columns.Add(new ColumnDescriptor { DisplayName = RowIndex, PropertyName = RowIndex });

            if (model is null)
            {
                return columns;
            }

            for (int i = 0; i < model.ModelColumns.Count; i++)
            {
                var modelColumn = model.ModelColumns[i];
                columns.Add(new ColumnDescriptor { DisplayName = modelColumn.DisplayName, PropertyName = modelColumn.DisplayName });
            }

            return columns;
        }

        public IEnumerable<ResultItem> GetResults()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<DataRowView> GetDynamicResults()
        {
            // Because this is an iterator, the clear runs only when enumeration starts. Each full
            // enumeration therefore replaces the items from the previous one.
            _resultCollection.Clear();

            if (_tableSubField is null)
            {
                yield break;
            }

            var locatorField = _locatorFieldFunc();
            if (locatorField is null)
            {
                yield break;
            }

            // Enumeration stops with nothing yielded when there is no model GUID, no alternatives,
            // no matching table subfield, or a table with zero rows.
            if (string.IsNullOrEmpty(_tableSubField.TableModelGuid) || locatorField.Alternatives.Count == 0)
            {
                yield break;
            }

            (var tableFieldAlternative, var tableSubFieldIndex) = GetTableSubFieldAlternative(locatorField.Alternatives, _tableSubField.FieldName);

            if (tableFieldAlternative is null)
            {
                yield break;
            }

            if (tableFieldAlternative.Rows.Count == 0)
            {
                yield break;
            }

            var result = CreateResultsTable(_tableSubField.TableModelGuid, tableFieldAlternative);

            foreach (DataRowView rowView in FillResultTableRows(tableFieldAlternative, result, locatorField, tableSubFieldIndex))
            {
                yield return rowView;
            }
        }

        /// <summary>
        /// Fills resultTable in step with the source rows and yields each row's view as it is
        /// added. Column 0 is the RowIndex column created by CreateResultsTable, and it receives
        /// the 0-based row counter.
        /// </summary>
        public IEnumerable<DataRowView> FillResultTableRows(ICscXDocTable tableFieldAlternative, DataTable resultTable, CscXDocField locatorField, int tableSubFieldIndex)
        {
            int rowIndex = 0;
            foreach (var tableRow in tableFieldAlternative.Rows.AsEnumerable())
            {
                var row = resultTable.NewRow();

                foreach (DataColumn column in resultTable.Columns)
                {
                    if (column == resultTable.Columns[0])
                    {
                        row[column] = rowIndex;
                        continue;
                    }

                    int cellIndex = (int)column.ExtendedProperties[CellIndexProperty];
                    // A column mapped to a cell position takes that cell's text. A column marked
                    // NoCell gets an empty string.
                    row[column] = cellIndex > NoCell ? tableRow.Cells[cellIndex].Text : string.Empty;
                }

                resultTable.Rows.Add(row);

                // The page index comes from the row's first cell, and RowIndex uses the same
                // counter that was written into column 0, then advances it.
                var resultItem = new ResultItem
                {
                    PageIndex = tableRow.Cells[0].PageIndex,
                    LocatorIndex = locatorField.Index,
                    AlternativeIndex = 0,
                    SubFieldIndex = tableSubFieldIndex,
                    RowIndex = rowIndex++,
                    ToolTip = tableRow.Tag.ToString(CultureInfo.InvariantCulture),
                    ViewerViewMode = ViewerViewMode.SubFieldHighlight,
                };

                _resultCollection.Add(resultItem);

                // The view is looked up by the row's position in Rows. For a table built by
                // CreateResultsTable, no sort or filter is set, so that position matches the view
                // index.
                yield return resultTable.DefaultView[resultTable.Rows.IndexOf(row)];
            }
        }

        /// <summary>
        /// Returns the first subfield named fieldName across the alternatives in order, together
        /// with its position in that alternative's SubFields, or (null, -1) when none matches.
        /// </summary>
        public (ICscXDocTable table, int tableSubFieldIndex) GetTableSubFieldAlternative(ICscXDocFieldAlternatives alternatives, string fieldName)
        {
            foreach (var alternative in alternatives.AsEnumerable())
            {
                for (int i = 0; i < alternative.SubFields.Count; i++)
                {
                    var subfield = alternative.SubFields[i];
                    if (subfield.Name == fieldName)
                    {
                        return (subfield.Table, i);
                    }
                }
            }
            return (null, -1);
        }

        /// <summary>
        /// Builds an empty DataTable with a RowIndex column followed by one column per model
        /// column. Each column stores, in the "CellIndex" extended property, which cell position
        /// supplies its text.
        /// </summary>
        public DataTable CreateResultsTable(string guid, ICscXDocTable table)
        {
            var resultTable = new DataTable();

            var rowColumn = new DataColumn(RowIndex);
            rowColumn.ExtendedProperties.Add(CellIndexProperty, NoCell);
            resultTable.Columns.Add(rowColumn);

            var model = _tableLoader?.GetTableModel(guid);
            if (model is null)
            {
                return resultTable;
            }

            // Maps each cell's GCID in the first row to that cell's position. If a GCID repeats,
            // the later position overwrites the earlier one.
            var idx = new System.Collections.Generic.Dictionary<int, int>();

            if (table != null && table.Rows.Count > 0)
            {
                var firstRow = table.Rows[0];
                for (int i = 0; i < firstRow.Cells.Count; i++)
                {
                    idx[firstRow.Cells[i].GCID] = i;
                }
            }

            for (int i = 0; i < model.ModelColumns.Count; i++)
            {
                var modelColumn = model.ModelColumns[i];
                var newColumn = new DataColumn(modelColumn.DisplayName);
                // A model column whose GlobalColumnID appears in the map gets that cell position;
                // otherwise it gets NoCell. For example, if the first row's cells have GCIDs 7 and
                // 3, model columns with IDs 3 and 9 get positions 1 and -1.
                newColumn.ExtendedProperties.Add(CellIndexProperty, idx.ContainsKey((int)modelColumn.GlobalColumnID) ? idx[(int)modelColumn.GlobalColumnID] : NoCell);
                resultTable.Columns.Add(newColumn);
            }
            return resultTable;
        }

        /// <summary>
        /// Contains items only after GetDynamicResults has been enumerated, and reflects only the
        /// rows enumerated so far.
        /// </summary>
        public IEnumerable<ResultItem> GetDynamicResultItems()
        {
            return _resultCollection;
        }
    }
}
