namespace DalsaTix.Core.Capture
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.Linq;

  using DalsaTix.Common;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Core.AIProxy;
  using DalsaTix.Core.Capture.Extensions;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Capture;
  using DalsaTix.Core.Model.Capture.Formatting;
  using DalsaTix.Core.Model.Capture.Validation;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Server;
  using Galtarix.CEBPM.ThinClient.DocumentServices;

  /// <summary>
  /// Helper class for validating a Capture document.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
  public partial class CaptureValidationHelper
  {
    /// <summary>
    /// Runs the single field rule.
    /// </summary>
    /// <param name="sessionId">Session ID.</param>
    /// <param name="fieldsToBeValidated">Fields to be validated.</param>
    private void RunSingleFieldRules(string sessionId, IEnumerable<RuntimeFieldData> fieldsToBeValidated)
    {
      // Only fields in fieldsToBeProcessedForValidation are walked; fieldsToBeValidated is passed
      // through to each rule run. Table fields are not validated as a whole: every cell is run as
      // its own field so each cell gets its own result.
      foreach (RuntimeFieldData field in this.fieldsToBeProcessedForValidation)
      {
        if (field.FieldType != (short)Model.Enumerations.FieldType.Table)
        {
          RunSingleFieldRule(sessionId, field, fieldsToBeValidated, out _);
        }
        else
        {
          // Flattens all rows into one sequence of cells, row by row, so each cell is visited once
          // regardless of its row.
          var tableRows = field.Table.Rows.SelectMany(row => row.Cells, (row, cell) => cell);
          // The capacity is the total cell count, an upper bound, since the dictionary only ever
          // holds one entry per column.
          var dictOfIgnoredRowsGroupedByColumn = new Dictionary<int, RuntimeTableCellCollection>(tableRows.Count());
          Dictionary<string, RuntimeField> columnCrossFieldsBeingUsedRuled = new Dictionary<string, RuntimeField>();
          foreach (RuntimeTableCell cell in tableRows)
          {
            RuntimeFieldData runtimeFieldDataForCell = this.GetRuntimeFieldDataForCell(field.Id, cell);
            // The out collection lists the column fields the cell's rules referenced; it can be
            // null, which is checked next.
            bool isCellIgnored = RunSingleFieldRule(sessionId, runtimeFieldDataForCell, fieldsToBeValidated, out RuntimeFieldCollection colFieldsBeingUsedRuled);
            if (colFieldsBeingUsedRuled != null)
            {
              foreach (RuntimeField fieldBeingUsedRuled in colFieldsBeingUsedRuled)
              {
                // Key is "Id-Column", e.g. a field "Amount" in column 2 gives "Amount-2", so
                // repeated references to the same column from many cells collapse into one entry.
                string columnCrossFieldBeingUsedRuledKey = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", fieldBeingUsedRuled.Id, fieldBeingUsedRuled.TableColumn);
                columnCrossFieldsBeingUsedRuled[columnCrossFieldBeingUsedRuledKey] = fieldBeingUsedRuled;
              }
            }

            // Despite the dictionary's name, only cells that were not ignored are collected,
            // grouped by their column index.
            if (!isCellIgnored)
            {
              // if the table cell field is not ignored then add all its cells in its column to the dictionary.
              if (!dictOfIgnoredRowsGroupedByColumn.ContainsKey(cell.Column))
              {
                dictOfIgnoredRowsGroupedByColumn.Add(cell.Column, new RuntimeTableCellCollection());
              }

              dictOfIgnoredRowsGroupedByColumn[cell.Column].Add(cell);
            }
          }

          // Second pass: a cell's rule may read other cells in its column that were validated
          // earlier in the first pass with older data, so the referenced columns are revalidated
          // once all cells have run.
          if (columnCrossFieldsBeingUsedRuled.Count > 0 && dictOfIgnoredRowsGroupedByColumn.Count > 0)
          {
            // That means there is a column with validations and a field in the column is used by this field being validated
            // Update the FieldData of cells in that column and then revalidate
            foreach (RuntimeField fieldBeingUsedRuled in columnCrossFieldsBeingUsedRuled.Values)
            {
              // Only referenced columns that have at least one non-ignored cell are revalidated;
              // columns with no entry are skipped.
              if (dictOfIgnoredRowsGroupedByColumn.TryGetValue(fieldBeingUsedRuled.TableColumn, out RuntimeTableCellCollection cellValues))
              {
                foreach (RuntimeTableCell cell in cellValues)
                {
                  // Replaces the cell's validation data, dropping any earlier rule failure, and
                  // sets MakeFieldValid from the variant check before the rules run again.
                  cell.RuntimeFieldValidationData = new RuntimeFieldValidationData() { MakeFieldValid = this.CheckIfFieldIsIgnoredByVariant(field, cell) };
                  RuntimeFieldData runtimeFieldDataTemp = this.GetRuntimeFieldDataForCell(field.Id, cell);
                  this.ValidateSingleFieldRules(sessionId, runtimeFieldDataTemp, out _, out _);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Populates FieldValidationData
    /// </summary>
    /// <returns>FieldValidationData</returns>
    private FieldValidationData PopulateFieldValidationData()
    {
      // Bundles the per-field items with the rule results from the previous run for the client.
      FieldValidationData validationData = new FieldValidationData();
      List<FieldValidationDataItem> fieldValidationDataItems = new List<FieldValidationDataItem>();
      this.PopulateFieldValidationDataItems(fieldValidationDataItems);
      validationData.FieldValidationDataItems = fieldValidationDataItems;
      validationData.ValidationResults = this.previousRuleResults;
      return validationData;
    }

    /// <summary>
    /// Populates a single FieldValidationData item.
    /// </summary>
    /// <param name="field">Field.</param>
    /// <param name="fieldValidationDataItems">Field validation data items.</param>
    private void PopulateFieldValidationDataItem(RuntimeFieldData field, ICollection<FieldValidationDataItem> fieldValidationDataItems)
    {
      // The identity carries row and column so table cells are told apart from each other and from
      // plain fields.
      FieldValidationDataItem item = new FieldValidationDataItem
      {
        FieldIdentity = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity(field.Id, field.TableRow, field.TableColumn)
      };
      // Validity must be set before the comparison below, which reads item.IsValid and
      // item.ErrorDescription.
      this.PopulateIsValidStatus(field, item);
      this.PopulateFieldValues(field, item);
      // Only changed fields are sent: a formatted value to push, a change in validity, or a new
      // error text while still invalid. Unchanged fields produce no item.
      if (item.UpdateValue || item.IsValid != field.Valid || (!item.IsValid && item.ErrorDescription != field.ErrorDescription))
      {
        fieldValidationDataItems.Add(item);
      }
    }

    /// <summary>
    /// Populates FieldValidationDataItem.
    /// </summary>
    /// <param name="fieldValidationDataItems">Field validation data items.</param>
    private void PopulateFieldValidationDataItems(List<FieldValidationDataItem> fieldValidationDataItems)
    {
      foreach (RuntimeFieldData field in this.fieldsToBeProcessedForValidation)
      {
        // Plain fields produce one item each; table fields are handled below, per cell.
        if (field.FieldType != (short)Model.Enumerations.FieldType.Table)
        {
          this.PopulateFieldValidationDataItem(field, fieldValidationDataItems);
        }

        if (field.FieldType == (short)Model.Enumerations.FieldType.Table)
        {
          var tableRows = field.Table.Rows.SelectMany(row => row.Cells, (row, cell) => cell);
          bool hasRows = true;
          foreach (RuntimeTableCell cell in tableRows)
          {
            // hasRows starts true and is cleared by the first cell, so it ends true only when the
            // table has no cells at all.
            hasRows = false;
            RuntimeFieldData tableCellFieldData = this.GetRuntimeFieldDataForCell(field.Id, cell);
            this.PopulateFieldValidationDataItem(tableCellFieldData, fieldValidationDataItems);
          }

          if (hasRows)
          {
            // An empty table still gets an item for the table field itself, so its validity can
            // reach the client.
            this.PopulateFieldValidationDataItem(field, fieldValidationDataItems);
          }
        }
      }
    }

    /// <summary>
    /// Populates a single FieldValidationDataItem's Values.
    /// </summary>
    /// <param name="field">Field.</param>
    /// <param name="fieldValidationDataItem">Field validation data items.</param>
    private void PopulateFieldValues(RuntimeFieldData field, FieldValidationDataItem fieldValidationDataItem)
    {
      // Table fields carry no single value to format; their cells are reported separately.
      if (field.FieldType == (short)Model.Enumerations.FieldType.Table)
      {
        return;
      }

      FormattingResult formattingResult = field.RuntimeFormattingResult;
      if (formattingResult != null)
      {
        // A valid formatting result sends the formatted text and value back to the client.
        if (formattingResult.IsValid)
        {
          fieldValidationDataItem.FieldTextValue = formattingResult.FormattedText;
          fieldValidationDataItem.FieldValue = formattingResult.FormattedValue;
          fieldValidationDataItem.UpdateValue = true;
        }
        else
        {
          // When formatting failed, the raw value is echoed as invariant-culture text and the
          // typed value is cleared, but the client is still told to update.
          fieldValidationDataItem.FieldTextValue = Convert.ToString(field.Value, CultureInfo.InvariantCulture);
          fieldValidationDataItem.FieldValue = null;
          fieldValidationDataItem.UpdateValue = true;
        }
      }
      else
      {
        // Without a formatting result nothing is pushed, so this item is sent only if its validity
        // or error text changed.
        fieldValidationDataItem.UpdateValue = false;
      }
    }

    /// <summary>
    /// Populates a single FieldValidationDataItem's IsValid status.
    /// </summary>
    /// <param name="field">Field.</param>
    /// <param name="fieldValidationDataItem">Field validation data items.</param>
    private void PopulateIsValidStatus(RuntimeFieldData field, FieldValidationDataItem fieldValidationDataItem)
    {
      ValidationResult validationResultAccordingToLogic = this.GetValidationResultAccordingToIsValidLogic(field);
      fieldValidationDataItem.IsValid = validationResultAccordingToLogic.IsValid;
      fieldValidationDataItem.ErrorDescription = validationResultAccordingToLogic.ErrorMessage;
    }

    /// <summary>
    /// Gets the value IsValid field in the FieldValidationDataItem for the specified RuntimeFieldData.
    /// </summary>
    /// <param name="runtimeField">Runtime field data.</param>
    /// <returns>Value IsValid Field.</returns>
    private ValidationResult GetValidationResultAccordingToIsValidLogic(RuntimeFieldData runtimeField)
    {
      // Default case assuming the field by default will be valid.
      // sets both the IsValid and ErrorMessage to default values.
      var validationResult = new ValidationResult();

      // Forced valid
      if (runtimeField.ForcedValid || runtimeField.AlwaysValid)
      {
        // Forced-valid and always-valid fields skip every check, including rule failures and low
        // confidence.
        return validationResult;
      }

      // If any of the validation rules have failed irrespective of the ExtractionConfident or Cardinality
      if (runtimeField.RuntimeFieldValidationData.RuleFailed)
      {
        // A rule failure takes precedence over the low-confidence check and keeps the rule's own
        // error message.
        validationResult.IsValid = false;
        validationResult.ErrorMessage = runtimeField.RuntimeFieldValidationData.ErrorMessage;
      }
      else if (this.IsCheckForExtractionConfident && runtimeField.FieldType != (short)Model.Enumerations.FieldType.Table && !runtimeField.ExtractionConfident && !runtimeField.RuntimeFieldValidationData.MakeFieldValid)
      {
        // If extraction confident is false & no variant ignores the field. Mark the field as invalid.
        validationResult.IsValid = false;
        // Low confidence counts only for non-table fields that no variant has made valid, and only
        // when the confidence check is turned on.
        validationResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.LowConfidence);
        // Returns early, so low-confidence results are not passed to the log call below.
        return validationResult;
      }

      // Logged for valid fields and for rule failures.
      this.LogIsValidApplicationLogMessage(runtimeField, validationResult);
      return validationResult;
    }

    /// <summary>
    /// Processes the fields being used in the multi-field validation expressions.
    /// </summary>
    /// <param name="multiRule">Multi Rule.</param>
    /// <param name="isColumnValidation">Represents whether the validation is for a column.</param>
    /// <param name="rowToBeValidated">
    /// Represents the index of the row currently being validated. This is
    /// used for updating the TableRow of the fields being used in the multi.
    /// </param>
    /// <returns>Collection of fields being used in the validator.</returns>
    private RuntimeFieldCollection GetFieldsBeingUsedByMultiFieldValidator(Validator multiRule, bool isColumnValidation, int rowToBeValidated = -1)
    {
      // The returned collection is the validator's own field list; the values are written into
      // those same objects.
      RuntimeFieldCollection fieldsBeingUsed = multiRule.GetFieldsBeingUsed();
      foreach (RuntimeField fieldBeingUsed in fieldsBeingUsed)
      {
        RuntimeField runtimeFieldBeingUsed;

        // If the field being used is a document or folder system field
        RuntimeField documentOrFolderSystemField = this.documentOrFolderSystemFields.GetValue(fieldBeingUsed.Id);
        if (documentOrFolderSystemField != null)
        {
          // Document and folder system fields take precedence over any other lookup with the same
          // id.
          fieldBeingUsed.Value = documentOrFolderSystemField.Value;
        }
        else
        {
          // check if the field being used has a property extension, e.g. {InvoiceDate_DateValue}
          if (this.CheckIfFieldBeingUsedIsSystemPropertyOfField(fieldBeingUsed.Id))
          {
            // Only the first two parts are read, so an id like "A_B_C" uses "A" and "B" and
            // ignores the rest.
            string[] fieldAndPropertyNames = fieldBeingUsed.Id.Split('_');

            // {InvoiceDate_DateValue}, fieldAndPropertyNames[0] = InvoiceDate, fieldAndPropertyNames[1] = DateValue
            string runtimeFieldIdBeingUsed = fieldAndPropertyNames[0];

            string runtimeFieldPropertyBeingUsed = fieldAndPropertyNames[1];

            // The field object returned here may have its TableRow changed below.
            RuntimeField runtimeFieldBeingUsedTemp = this.GetRuntimeFieldForFieldBeingUsed(runtimeFieldIdBeingUsed);

            // If the column validation then update the row of the field being validated to the row index of the field in its column with the row index the validation is called on.
            if (runtimeFieldBeingUsedTemp.IsTableCell() & isColumnValidation)
            {
              // For a column rule, a referenced cell is pointed at the row being validated, so
              // each row reads values from its own row. Both sides of & are always evaluated.
              runtimeFieldBeingUsedTemp.TableRow = rowToBeValidated;
            }

            // Takes the first field with the id; a missing id gives null, which the calls below
            // dereference.
            RuntimeFieldData runtimeFieldDataBeingUsed = this.fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == runtimeFieldBeingUsedTemp.Id);

            // If the property is Table Column Sum property then handle it in a different way.
            if (this.IsTableColumnSumProperty(runtimeFieldPropertyBeingUsed))
            {
              // A column sum adds the column across every row, not only the row being validated.
              fieldBeingUsed.Value = this.CalculateTableSum(runtimeFieldDataBeingUsed, runtimeFieldBeingUsedTemp.TableColumn);
            }
            else if (!runtimeFieldBeingUsedTemp.IsTableCell())
            {
              // A non-cell field returns the requested property of the field itself.
              fieldBeingUsed.Value = runtimeFieldDataBeingUsed.GetSystemPropertyValue(runtimeFieldPropertyBeingUsed);
            }
            else
            {
              // This is for the case where a column validation in a table uses a table cell property
              fieldBeingUsed.Value = runtimeFieldDataBeingUsed.Table.Rows[runtimeFieldBeingUsedTemp.TableRow].Cells[runtimeFieldBeingUsedTemp.TableColumn].GetSystemPropertyValue(runtimeFieldPropertyBeingUsed);
            }
          }
          else
          {
            // No property suffix: the field's own value is used.
            runtimeFieldBeingUsed = this.GetRuntimeFieldForFieldBeingUsed(fieldBeingUsed.Id);

            // If the column validation then update the row of the field being validated to the row index of the field in its column with the row index the validation is called on.
            if (runtimeFieldBeingUsed.IsTableCell() & isColumnValidation)
            {
              // Same row redirect as above, for a plain cell reference.
              runtimeFieldBeingUsed.TableRow = rowToBeValidated;
            }

            RuntimeFieldData runtimeFieldData = this.fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == runtimeFieldBeingUsed.Id);

            if (!runtimeFieldBeingUsed.IsTableCell())
            {
              fieldBeingUsed.Value = this.GetRuntimeFieldPropertyValue(runtimeFieldData);
            }
            else
            {
              // This is for the case where a column validation in a table uses a table cell
              fieldBeingUsed.Value = this.GetRuntimeTableCellPropertyValue(runtimeFieldData.Table.Rows[runtimeFieldBeingUsed.TableRow].Cells[runtimeFieldBeingUsed.TableColumn], runtimeFieldData.Id);
            }
          }
        }
      }

      return fieldsBeingUsed;
    }

    /// <summary>
    /// Calculate the sum of the cell value of the field.
    /// </summary>
    /// <param name="tableField">The runtime field.</param>
    /// <param name="columnIndex">The column index.</param>
    private double CalculateTableSum(RuntimeFieldData tableField, int columnIndex)
    {
      // Cells without a numeric value are skipped, so a column with no numbers, or a table with no
      // rows, sums to 0. Every row must have a cell at columnIndex.
      double result = 0;

      foreach (RuntimeTableRow row in tableField.Table.Rows)
      {
        RuntimeTableCell cell = row.Cells[columnIndex];
        if (cell.DoubleValue.HasValue)
        {
          result += cell.DoubleValue.Value;
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether the field property is a Column Sum property.
    /// </summary>
    /// <param name="propertyId">The field property ID.</param>
    private bool IsTableColumnSumProperty(string propertyId) => string.Equals(Model.Constants.CaptureConfigurationConstants.FieldProperties["SUM"], propertyId, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Converts the Table field rows to an object jagged array.
    /// If there are only a single column then each item is just an object.
    /// If there are more than one column then each item is an array of objects.
    /// </summary>
    /// <param name="tableField">The table field with the rows that need to be added to the single dimensional array.</param>
    private object PopulateTableFieldValueAsObjectArray(RuntimeFieldData tableField)
    {
      // Returns null for a missing table, no rows, or an empty first row.
      if (tableField != null && tableField.Table != null && tableField.Table.Rows.Count > 0 && tableField.Table.Rows[0].Cells.Count > 0)
      {
        var numberOfRows = tableField.Table.Rows.Count;

        // Each row in the table will be represented by a jagged array
        // This is because it is not guaranteed that every row will have the same number of columns
        if (tableField.Table.Rows[0].Cells.Count > 1)
        {
          var jaggedArray = new object[numberOfRows][];
          for (var i = 0; i < tableField.Table.Rows.Count; ++i)
          {
            var row = tableField.Table.Rows[i];
            // A row with no cells leaves a null slot in the jagged array.
            if (tableField.Table.Rows[i].Cells.Count > 0)
            {
              var rowValues = new object[row.Cells.Count];
              for (int j = 0; j < row.Cells.Count; j++)
              {
                rowValues[j] = this.GetRuntimeTableCellPropertyValue(row.Cells[j], tableField.Id);
              }

              jaggedArray[i] = rowValues;
            }
          }

          return jaggedArray;
        }
        else
        {
          // If only one column then each row value is just one object.
          var singleDimensionalArray = new object[numberOfRows];
          for (int i = 0; i < tableField.Table.Rows.Count; i++)
          {
            var row = tableField.Table.Rows[i];
            // Assumes every row has at least one cell.
            singleDimensionalArray[i] = this.GetRuntimeTableCellPropertyValue(row.Cells[0], tableField.Id);
          }

          return singleDimensionalArray;
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the field data of one cell of a table field: the table field's id with the cell's
    /// column, row, value and validation state, typed by its column as GetRuntimeTableCellPropertyValue types a cell.
    /// </summary>
    /// <param name="fieldId">The table field id.</param>
    /// <param name="cell">The runtime table cell.</param>
    private RuntimeFieldData GetRuntimeFieldDataForCell(string fieldId, RuntimeTableCell cell)
    {
      CaptureFieldType columnType = this.GetCaptureField(new RuntimeField { Id = fieldId, TableColumn = cell.Column, TableRow = cell.Row }).FieldType;
      return new RuntimeFieldData
      {
        Id = fieldId,
        FieldType = columnType == CaptureFieldType.Date ? Model.Enumerations.FieldType.Date : columnType == CaptureFieldType.Money ? Model.Enumerations.FieldType.Decimal : columnType == CaptureFieldType.Number ? Model.Enumerations.FieldType.Float : Model.Enumerations.FieldType.Unspecified,
        TableColumn = cell.Column,
        TableRow = cell.Row,
        Value = cell.Value,
        DoubleValue = cell.DoubleValue,
        DateValue = cell.DateValue,
        Confidence = cell.Confidence,
        ExtractionConfident = cell.ExtractionConfident,
        ForcedValid = cell.ForcedValid,
        ForcedValidDescription = cell.ForcedValidDescription,
        ErrorDescription = cell.ErrorDescription,
        Valid = cell.Valid,
        RuntimeFieldValidationData = cell.RuntimeFieldValidationData,
        RuntimeFormattingResult = cell.RuntimeFormattingResult,
        AlwaysValid = cell.AlwaysValid
      };
    }

    /// <summary>
    /// Gets the runtime table cell property value.
    /// </summary>
    /// <param name="runtimeTableCell">The runtime table cell.</param>
    /// <param name="tableFieldId">The table field id.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
    private object GetRuntimeTableCellPropertyValue(RuntimeTableCell runtimeTableCell, string tableFieldId)
    {
      // Builds a temporary field from the cell so cell values go through the same typed conversion
      // as plain fields.
      RuntimeFieldData tempRuntimeFieldData = new RuntimeFieldData
      {
        Value = runtimeTableCell.Value,
        DoubleValue = runtimeTableCell.DoubleValue,
        DateValue = runtimeTableCell.DateValue
      };

      // Caching the field type
      CaptureFieldType fieldType = this.GetCaptureField(new RuntimeField()
      {
        Id = tableFieldId,
        TableColumn = runtimeTableCell.Column,
        TableRow = runtimeTableCell.Row
      }).FieldType;

      // Only Date, Money and Number set a type; any other field type leaves the default on the
      // temporary field.
      switch (fieldType)
      {
        case CaptureFieldType.Date:
          tempRuntimeFieldData.FieldType = (short)Model.Enumerations.FieldType.Date;
          break;
        case CaptureFieldType.Money:
          tempRuntimeFieldData.FieldType = (short)Model.Enumerations.FieldType.Decimal;
          break;
        case CaptureFieldType.Number:
          tempRuntimeFieldData.FieldType = (short)Model.Enumerations.FieldType.Float;
          break;
      }

      return this.GetRuntimeFieldPropertyValue(tempRuntimeFieldData);
    }

    /// <summary>
    /// Gets the collection of fields being used by the validators.
    /// </summary>
    /// <param name="validators">Validators.</param>
    /// <returns>Collection of fields being used by the validators.</returns>
    private RuntimeFieldCollection GetFieldIdsBeingUsedByValidators(ValidatorCollection validators)
    {
      RuntimeFieldCollection fieldIdsBeingUsed = new RuntimeFieldCollection();

      // Get the field ids that will be used by the validators.
      foreach (Validator validator in validators)
      {
        RuntimeFieldCollection fieldsBeingUsedByValidator = validator.GetFieldsBeingUsed();
        if (fieldsBeingUsedByValidator != null && fieldsBeingUsedByValidator.Count > 0)
        {
          foreach (RuntimeField fieldIdBeingUsedByValidator in fieldsBeingUsedByValidator)
          {
            // Removes duplicates by Id, keeping the first one, so a field used by several
            // validators is resolved once.
            if (fieldIdsBeingUsed.FirstOrDefault(x => x.Id == fieldIdBeingUsedByValidator.Id) == null)
            {
              fieldIdsBeingUsed.Add(fieldIdBeingUsedByValidator);
            }
          }
        }
      }

      return fieldIdsBeingUsed;
    }

    /// <summary>
    /// Gets the collection of fields and gets their runtime values being used by the single field rule validator.
    /// </summary>
    /// <param name="fieldBeingValidated">The field being validated.</param>
    /// <param name="validators">Validators.</param>
    /// <param name="tableColumnSumFields">Table column sum fields.</param>
    /// <returns>Collection of fields and their runtime values being used by the single field rule validator.</returns>
    private RuntimeFieldCollection GetFieldsBeingUsedBySingleFieldRuleValidators(RuntimeFieldData fieldBeingValidated, ValidatorCollection validators, out RuntimeFieldCollection tableColumnSumFields)
    {
      // Created first so the out parameter is always set, even when no sum property is used.
      tableColumnSumFields = new RuntimeFieldCollection();
      RuntimeFieldCollection fieldIdsBeingUsed = this.GetFieldIdsBeingUsedByValidators(validators);

      foreach (RuntimeField fieldIdBeingUsedByValidator in fieldIdsBeingUsed)
      {
        // If the field being used is a document or folder system field
        RuntimeField documentOrFolderSystemField = this.documentOrFolderSystemFields.GetValue(fieldIdBeingUsedByValidator.Id);
        if (documentOrFolderSystemField != null)
        {
          fieldIdBeingUsedByValidator.Value = documentOrFolderSystemField.Value;
        }
        else
        {
          // check if the field being used by validator has a property extension, e.g. {InvoiceDate_DateValue}
          if (this.CheckIfFieldBeingUsedIsSystemPropertyOfField(fieldIdBeingUsedByValidator.Id))
          {
            string[] fieldAndPropertyNames = fieldIdBeingUsedByValidator.Id.Split('_');

            // {InvoiceDate_DateValue}, fieldAndPropertyNames[0] = InvoiceDate, fieldAndPropertyNames[1] = DateValue
            string propertyId = fieldAndPropertyNames[1];

            // If the property is Table Column Sum property then handle it in a different way.
            if (this.IsTableColumnSumProperty(propertyId))
            {
              string runtimeFieldId = fieldAndPropertyNames[0];
              RuntimeField tableRuntimeField = this.GetRuntimeFieldForFieldBeingUsed(runtimeFieldId);
              // The sum is taken over the table looked up by the id of the field being validated,
              // not by runtimeFieldId.
              RuntimeFieldData tableRuntimeFieldData = this.fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == fieldBeingValidated.Id);
              fieldIdBeingUsedByValidator.Value = this.CalculateTableSum(tableRuntimeFieldData, tableRuntimeField.TableColumn);
              tableColumnSumFields.Add(tableRuntimeField);
            }
            else
            {
              // Other property references read from the field being validated, whatever field name
              // the id names.
              fieldIdBeingUsedByValidator.Value = fieldBeingValidated.GetSystemPropertyValue(propertyId);
            }
          }
          else
          {
            // A plain reference takes the value of the field being validated.
            fieldIdBeingUsedByValidator.Value = this.GetRuntimeFieldPropertyValue(fieldBeingValidated);
          }
        }
      }

      return fieldIdsBeingUsed;
    }

    /// <summary>
    /// Gets the validators for the specified folder or document field.
    /// </summary>
    /// <param name="runtimeField">Runtime field.</param>
    /// <returns>Validators for the document or folder field.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
    private ValidatorCollection GetDocumentFolderFieldValidators(RuntimeField runtimeField)
    {
      ValidatorCollection validators = new ValidatorCollection();
      StringCollection validatorIdentities = new StringCollection();

      GlobalFieldValidatorCollection globalValidators = null;
      CaptureField documentOrFolderField = this.GetCaptureField(runtimeField);

      // Validators not defined on the folder type are read from the DB.
      if (this.isFolder)
      {
        foreach (ValidatorIdentity validatorIdentity in documentOrFolderField.Validators)
        {
          if (this.folderType.FieldValidators.FirstOrDefault(x => x.Identity.Id == validatorIdentity.Id) == null)
          {
            validatorIdentities.Add(validatorIdentity.Id);
          }
        }

        // The server is read only when at least one validator is missing from the folder type.
        if (validatorIdentities.Count > 0)
        {
          ServerReader serverReader = new ServerReader();
          globalValidators = serverReader.GetFieldValidatorsByIdentities(validatorIdentities, false);
        }

        foreach (ValidatorIdentity validatorIdentity in documentOrFolderField.Validators)
        {
          FieldValidator folderLevelValidator = this.folderType.FieldValidators.FirstOrDefault(x => x.Identity.Id == validatorIdentity.Id);
          // Folder-type validators take precedence over a global one with the same identity.
          // Identities found in neither are dropped.
          if (folderLevelValidator != null)
          {
            validators.Add(folderLevelValidator);
          }
          else if (globalValidators != null && globalValidators.Count > 0)
          {
            GlobalFieldValidator globalValidator = globalValidators.Find(validator => validator.Identity.Id == validatorIdentity.Id);
            if (globalValidator != null)
            {
              validators.Add(globalValidator.Validator);
            }
          }
        }
      }
      else
      {
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor(this.getDocumentOrFolderTypesFromCache);
        // A document field with no validators returns the empty collection without calling the
        // processor.
        if (documentOrFolderField.Validators != null && documentOrFolderField.Validators.Count > 0)
        {
          validators = captureDocumentProcessor.GetDocumentFieldValidators(null, null, null, documentOrFolderField.Identity.Id, this.documentType);
        }
      }

      return validators;
    }
  }
}
