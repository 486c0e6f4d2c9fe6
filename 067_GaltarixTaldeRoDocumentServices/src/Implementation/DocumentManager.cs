/*
 * Reads documents and single document properties through an IDataAccessor and restores a
 * document's problem state. GetDocument loads every part from the data layer and wraps the result
 * in a Document with normalized options. The other public methods build fluent operations on the
 * accessor: ids are validated, the document or its info is processed, and Run executes it.
 * Property reads resolve system properties first, then fall back to data-layer fields, turning
 * table contents into plain object arrays.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using DocumentLoadOptions = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentLoadOptions;
using DsFieldManager = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.FieldManager;

namespace Galtarix.TaldeRo.DocumentServices.Implementation
{
  static class DocumentManager
  {
    /// <summary>
    /// Shared across restore calls: marks the problem restored in the logical layer, then reports
    /// the restore for the document id.
    /// </summary>
    static Action<IDocument, IGaltarixReporting> restoreDocPackageProblemReportingAction =
      (doc, reporting) =>
      {
        LogicalLayerApi.RestoreProblem(doc);
        reporting.ReportRestoreDocumentProblem(doc.Id);
      };

    public static Document GetDocument(IDataAccessor accessor, string id, DocumentLoadOptions docLoadOptions)
    {
      // Any option other than Extended collapses to Default for the wrapper.
      var loadOptions = docLoadOptions == DocumentLoadOptions.Extended
        ? DocumentLoadOptions.Extended
        : DocumentLoadOptions.Default;

      // The data-layer load ignores the requested options and always asks for all flags; only the
      // Document wrapper sees the narrowed choice.
      Context.DocumentLoadOptions apiDocumentLoadOptions = new Context.DocumentLoadOptions()
      {
        LoadOptions = DocumentLoadFlags.All
      };
      var cebpmDoc = accessor.GetDocument(id, apiDocumentLoadOptions);

      var doc = new Document(cebpmDoc, ActivityType.DsGetDocument, loadOptions, true);
      
      return doc;
    }

    public static void RestoreDocumentProblem(IDataAccessor accessor, string docId)
    {
      accessor
        .DefineDocumentActionOperation("Restore document problem for doc id '{0}'", docId)
        .WithReporting()
        .WithValidation(c => c.Parameter<string>(docId, "docId").IsValidId())
        .ProcessDocument(restoreDocPackageProblemReportingAction)
        .Run();
    }

    public static PropertyData GetDocumentProperty(IDataAccessor accessor, string docId, FieldIdentity fieldIdentity)
    {
      return accessor
        .DefineDocumentOperation<PropertyData>("GetDocumentProperty for docId = '{0}' and field identity = '{1}'", docId, fieldIdentity)
        .RequiresDocInformationOnly()
        .WithValidation((checker) => {
          checker.Parameter<string>(docId, "docId").IsValidId();
          checker.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
        })
        .ProcessDocumentInfo(docId, (doc) =>
        {
          // Starts null, so fields are loaded at most once inside the implementation, and only
          // when needed.
          Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields = null;
          return GetDocumentPropertyImpl(doc, fieldIdentity, ref fields);
        })
        .Run();

    }

    /// <summary>
    /// The ref fields parameter lets a caller reuse an already loaded field collection across
    /// lookups; it is loaded only for a non-system property while still null.
    /// </summary>
    private static PropertyData GetDocumentPropertyImpl(IDocumentInfo dlDoc, FieldIdentity fieldIdentity, ref Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields)
    {
      object value;
      Type type;
      var propertyData = new PropertyData(fieldIdentity);

      // System properties win over fields with the same id; when one matches, fields are never
      // loaded and type may already be set.
      if (!Document.GetSystemPropertyValue(dlDoc, fieldIdentity.FieldId, out value, out type))
      {
        fields = fields ?? dlDoc.LoadFields();

        IField dlField = Field.GetDataLayerFieldByIdOrName(fields, fieldIdentity.FieldId, true);

        if (dlField != null)
        {
          propertyData.Name = dlField.Name; // Need to notify customer about Field name change
          // Table fields resolve by position: a non-negative row and column give one cell, a
          // non-negative row with a negative column gives that row as an object array, and a
          // negative row gives the whole table.
          if (dlField.FieldType == FieldType.Table)
          {
            var table = dlField.Table;
            if (fieldIdentity.TableRow >= 0)
            {
              var row = table.Rows[fieldIdentity.TableRow];
              if (fieldIdentity.TableColumn >= 0)
              {
                var col = table.Columns[fieldIdentity.TableColumn];
                value = DsFieldManager.GetFieldValue(row[fieldIdentity.TableColumn], col.ColumnType);
              }
              else
              {
                var rowCells = new object[row.Cells.Count];
                for (int i = 0; i < row.Cells.Count; i++)
                {
                  rowCells[i] = DsFieldManager.GetFieldValue(row[i], table.Columns[i].ColumnType);
                }
                value = rowCells;
              }
            }
            else
            {
              // A table with no rows yields null rather than an empty array. Example: two rows and
              // three columns give a 2 by 3 jagged array, each cell converted by its column type.
              object[][] tableValue = null;
              if (table.Rows.Count > 0)
              {
                // variables are explicitly defined outside a loop to avoid reinitialization of Rows and Columns collections hence to get better performance
                var tableRows = table.Rows;
                var tableColumns = table.Columns;
                int rowsCount = tableRows.Count;
                tableValue = new object[rowsCount][];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                  tableValue[i] = new object[tableColumns.Count];
                  for (int k = 0; k < tableColumns.Count; k++)
                  {
                    tableValue[i][k] = DsFieldManager.GetFieldValue(tableRows[i][k], tableColumns[k].ColumnType);
                  }
                }
              }
              value = tableValue;
            }
          }
          else
          {
            value = DsFieldManager.GetFieldValue(dlField);
          }
        }
      }

      // Without an explicit type from the system property lookup, the value's runtime type is
      // used, so a whole-table read reports object[][]; a null value leaves the type null.
      if (type == null && value != null)
      {
        type = value.GetType();
      }

      propertyData.Value = value;
      propertyData.Type = type;

      return propertyData;
    }
  }
}
