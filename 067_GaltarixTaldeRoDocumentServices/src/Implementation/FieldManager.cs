/*
 * Inserts one row into a table field of a document and returns only what changed. The operation
 * validates the ids, keeps the document lock, checks the field kind and index, adds the row and
 * fills named cells. It then restores consistency and records statistics. Last, it builds a change
 * container holding a copy of the field whose table shows just the new row at its final position.
 */
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using Microsoft.Practices.ObjectBuilder2;
using TableRow = Galtarix.CEBPM.ThinClient.DocumentServices.TableRow;
using DsFieldManager = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.FieldManager;

namespace Galtarix.TaldeRo.DocumentServices.Implementation
{
  static class FieldManager
  {

    internal static ChangeContainer InsertTableRow(IDataAccessor accessor, string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null)
    {
      return accessor
        .DefineDocumentOperation<ChangeContainer>("InsertTableRow for docId='{0}'", docId)
        .WithErrorLocalization(DSErrorCode.InsertTableRowFailed, "ERROR_INSERT_TABLE_ROW")
        .WithValidation((checker) =>
        {
          checker.Parameter<string>(docId, "docId").IsValidId();
          checker.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
        })
        .WithPreserveLock(true /*needed to await maximum period of time*/)
        .ProcessDocument(docId, (doc) =>
        {
          ChangeContainer changeContainer = new ChangeContainer();
          IField field = Field.GetDataLayerFieldById(doc.Fields, fieldIdentity.FieldId, true);
          if (field.FieldType != FieldType.Table)
          {
            throw new DocumentServicesExceptionEx(DSErrorCode.InsertTableRowFailed, "CANNOT_INSERT_ROW_IN_NON_TABLE_FIELD")
            {
              UserMessage = "Can not insert row in non table field"
            };
          }
          var table = field.Table;
          // Indexes equal to or past the row count are rejected before insertion, so appending
          // needs a negative index.
          if (rowIndex >= table.Rows.Count)
          {
            throw new DocumentServicesExceptionEx(DSErrorCode.InsertTableRowFailed, "ROW_INDEX_OUTSIDE_TABLE_RANGE")
            {
              UserMessage = "Can not insert row as the row index is outside table range"
            };
          }

          // adding new row to the end or at the given position
          var newRow = rowIndex >= 0 ? table.AddNewRow(rowIndex) : table.AddNewRow();

          if (data != null)
          {
            var columns = table.Columns;
            // Maps column names to positions so data can be matched by name; a repeated column
            // name keeps its last position.
            var dataMap = new Dictionary<string, int>();
            // count indexes
            var index = 0;
            foreach (var column in columns)
            {
              dataMap[column.Name] = index++;
            }
            // apply changes
            foreach (var pair in data)
            {
              // Keys that match no column are skipped without error; index is reused as the lookup
              // output.
              if (dataMap.TryGetValue(pair.Key, out index))
              {
                DsFieldManager.UpdateFieldValue(newRow[index], columns[index].ColumnType, pair.Value, null, true);
              }
            }
          }

          // Consistency is restored after cell values are written, so it sees the filled row.
          LogicalLayerApi.EnsureConsistency(doc, field);

          ActivityStatisticsManager.AddTableRow(doc, field, newRow, rowIndex);

          changeContainer.DocumentId = docId;

          // The copy's rows are cleared and replaced by the new row alone, so the caller receives
          // a delta instead of the whole table.
          var documentField = new Field(field, false, false);
          var documentTable = documentField.Table;
          var documentTableRows = documentTable.Rows;

          documentTableRows.Clear();

          documentTableRows.Add(new TableRow(newRow, 0, false, true));
          var cells = documentTableRows[0].Cells;
          // Example: appending to a table that had three rows leaves four, so the position is 3;
          // inserting at index 1 keeps position 1.
          int rowPosition = rowIndex >= 0 ? rowIndex : table.Rows.Count - 1;
          cells.ForEach(cell => cell.Row = rowPosition);

          changeContainer.DocumentFields = new List<Field>() { documentField };

          return changeContainer;
        })
        .Run();

    }
  }
}
