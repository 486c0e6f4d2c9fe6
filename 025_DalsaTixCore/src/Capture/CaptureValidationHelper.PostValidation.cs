/*
 * Runs the document type's post-validation handler on changed fields, then folds the field status
 * the handler leaves behind back into the rule results kept in previousRuleResults. The public
 * PostValidation overloads turn RuntimeFieldData entries (for tables, each changed cell) plus an
 * optional confirmed field into RuntimeField entries and pass them to the private overload, which
 * checks its preconditions and calls the handler. Afterwards,
 * MergeValidationResultsAfterFieldStatusChange builds validation items from the data-layer fields,
 * updates the Extraction/Formatting results of the changed items, refreshes the Valid flags of
 * AllFields and the multi-field results, and serializes previousRuleResults with protobuf-net. The
 * serialized results, and those from UpdateValidationResultsAfterFieldsValueChange, are returned
 * in MemoryStreams that the caller owns and disposes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.DataLayer.Api;
using FieldType = Galtarix.CEBPM.DataLayer.Api.FieldType;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using ProtoBuf;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureValidationHelper
    {
        /// <summary>
        /// Validates every field in fieldsToBeProcessedForValidation; the result is true only when
        /// the post-validation handler was actually called.
        /// </summary>
        public bool PostValidationAllFields()
        {
            return PostValidation(fieldsToBeProcessedForValidation);
        }

        public bool PostValidation(RuntimeFieldDataCollection fieldsToBeValidated)
        {
            // There is no confirmed field here, so only the given fields are forwarded.
            return PostValidation(fieldsToBeValidated, null);
        }

        /// <summary>
        /// Performs custom code validation for the field list passed as argument. Take this fields, make a CaptureField for field, and add this to a RuntimeFieldCollection. Pass this collection to the lower lever method.
        /// If the field is a Table field, the specific table cell that changed will be added, not the full table column and validation based on different columns will not apply
        /// </summary>
        public bool PostValidation(IEnumerable<RuntimeFieldData> changedFieldsDataCollection, FieldIdentity confirmedField)
        {
            // Collects one RuntimeField per changed non-table field and one per changed table
            // cell; a table whose ChangedCells is null or empty adds nothing.
            RuntimeFieldCollection changedFields = new RuntimeFieldCollection();
            if (changedFieldsDataCollection != null)
            {
                foreach (RuntimeFieldData changedField in changedFieldsDataCollection)
                {
                    // currently, potential special handling is used for table field type only, but in the future we may need to add other field types too.
                    if (changedField.FieldType == (short)FieldType.Table)
                    {
                        //check if any table cells changed and if so, add them
                        if (changedField.Table != null && changedField.Table.ChangedCells != null && changedField.Table.ChangedCells.Any())
                        {
                            foreach (RuntimeTableCell cell in (List<RuntimeTableCell>)changedField.Table.ChangedCells)
                            {
                                // Each cell gets its own identity, so its name is resolved per row
                                // and column rather than from the table field's name.
                                FieldIdentity cellIdentifier = new FieldIdentity { FieldId = changedField.Id, TableColumn = cell.Column, TableRow = cell.Row };
                                changedFields.Add(new RuntimeField { Id = changedField.Id, Name = GetFieldName(cellIdentifier, false), TableColumn = cell.Column, TableRow = cell.Row });
                            }
                        }
                    }
                    else
                    {
                        changedFields.Add(new RuntimeField()
                            {
                                Id = changedField.Id,
                                Name = changedField.Name,
                                TableColumn = changedField.TableColumn,
                                TableRow = changedField.TableRow
                            });
                    }
                }
            }

            // The confirmed field is appended without checking whether it is already in the list,
            // so the same field can be passed twice.
            if (confirmedField != null)
                {
                    changedFields.Add(new RuntimeField()
                    {
                        Id = confirmedField.FieldId,
                        Name = GetFieldName(confirmedField, false),
                        TableColumn = confirmedField.TableColumn,
                        TableRow = confirmedField.TableRow
                    });
                }

            // Hands the collected fields to the lower-level overload, which returns false when
            // post-validation is skipped.
            return PostValidation(changedFields);
        }
        
        /// <summary>
        /// Merges the validation results of PostValidation method into current validation state.
        /// </summary>
        /// <param name="objectFields">The changed fields.</param>
        /// <param name="changedFieldsId">The changed fields' ids.</param>
        /// <param name="includeVariants">Specifies if the variant state should be calculated and included in the results.</param>
        /// <returns>The updated validation results</returns>
        public Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData MergeValidationResultsAfterFieldStatusChange(IEnumerable<IField> objectFields, ICollection<RuntimeFieldIdentity> changedFieldsId, bool includeVariants)
        {
            List<FieldValidationDataItem> changedFieldItems = null;
            // changedFieldItems holds the same item objects as the returned list, limited to those
            // matching changedFieldsId, so changes made to them show in both lists.
            List<FieldValidationDataItem> updatedFieldValidationDataItems = GetFieldValidationDataFromDataLayerDocument(objectFields, changedFieldsId, out changedFieldItems);
            changedFieldItems.ForEach(delegate(FieldValidationDataItem fieldItem)
            {
                //set it after update runtime field, when it wasn't confident yet -> needed for variant state
                fieldItem.SetExtractionConfident = true;

                // Updates or creates the Extraction/Formatting results for this item from its new
                // IsValid and ErrorDescription.
                UpdateFormattingOrSingleFieldPreviousResultsForPostValidation(fieldItem);
            });

            // Uses the full item list, not just the changed items, so every field and cell in
            // AllFields gets its Valid flag recomputed.
            UpdatePostValidationRuntimeFieldValid(updatedFieldValidationDataItems);

            UpdatePostValidationMultiFieldRuleResults(updatedFieldValidationDataItems);

            // Serialized only after both update steps, so the stream reflects the merged state of
            // previousRuleResults.
            Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData result = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData()
            {
                ValidationResults = SerializeValidationResults(previousRuleResults)
            };

            // The variant state is computed only from the changed items.
            if (includeVariants)
            {
                FieldValidationData fieldValidationData = ComputeVariantState(changedFieldItems);
                result.FieldsVerified = fieldValidationData.FieldsVerified;
                result.ActivityVariantValidityStates = fieldValidationData.ActivityVariantValidityStates;
                result.ActivityVariantVerificationStates = fieldValidationData.ActivityVariantVerificationStates;
            }

            return result;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Caller must dispose the stream")]
        internal static MemoryStream SerializeValidationResults(RuleResultDictionary results)
        {
            // DOt not close the stream! it is deserialized afterwards in the caller.
            MemoryStream memoryStream = new MemoryStream();
            // protobuf-net writes the dictionary into the stream and leaves its position just
            // after the written bytes.
            Serializer.Serialize(memoryStream, results);
            return memoryStream;
        }

        /// <summary>
        /// Checks if a given field identifier is present in field variant's ignored fields collection.
        /// </summary>
        /// <param name="fieldIdentifier">The field identifier to check.</param>
        /// <param name="tableFieldId">The id of the table field, if the field is a table column</param>
        /// <param name="ignoredFields">The variant ignored fields.</param>
        /// <returns>True, if the field should be ignored by the variant abstraction.</returns>
        internal static bool CheckIfFieldIsIgnoredByVariant(string fieldIdentifier, string tableFieldId, IList<VariantField> ignoredFields)
        {
            // With no ignored-field list, nothing counts as ignored.
            if (ignoredFields == null)
            {
                return false;
            }

            // For a table cell, variant entries are matched on the table field's id, and
            // fieldIdentifier is then compared with the ignored column ids. Example: tableFieldId
            // "T" and fieldIdentifier "C" are ignored when an entry with Id "t" has no ignored
            // columns or lists a column "C".
            bool isTableCell = !string.IsNullOrEmpty(tableFieldId);
            string fieldId = isTableCell ? tableFieldId : fieldIdentifier;

            const StringComparison ignoreCase = StringComparison.OrdinalIgnoreCase;
            return ignoredFields.Any(ignoredField =>
            {
                TableColumnIdentityCollection ignoredColumns = ignoredField.IgnoredColumns;

                // Every id comparison is ordinal and case-insensitive; a regular field matches
                // only when its entry lists no columns.
                return string.Compare(ignoredField.Id, fieldId, ignoreCase) == 0 &&
                       (ignoredColumns == null ||              // variant ignores only the table field, without individual columns
                        ignoredColumns.Count == 0 ||           // variant ignores only the table field, without individual columns
                        (isTableCell &&                        // the fieldIdentifier is for a table cell
                         ignoredColumns.Any(ignoredColumn =>   // check if the current cell's column is ignored
                         {
                             return string.Compare(ignoredColumn.Id, fieldIdentifier, ignoreCase) == 0;
                         })));
            });
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Disposed by caller")]
        internal MemoryStream UpdateValidationResultsAfterFieldsValueChange(ICollection<RuntimeFieldIdentity> fieldsWithChangedValue)
        {
            // Fetched once and reused for every result and changed field.
            ValidatorCollection multiFieldRules = GetMultiFieldRules();
            foreach (RuleResult result in this.previousRuleResults.Values)
            {
                foreach (RuntimeFieldIdentity changedField in fieldsWithChangedValue)
                {
                    RuntimeFieldIdentity currentResultField = result.RuntimeFieldIdentity;
                    // Extraction and Formatting results are marked only when their field identity
                    // matches the changed field exactly in id, column and row.
                    if (result.RuleType == FieldValidationType.Extraction || result.RuleType == FieldValidationType.Formatting)
                    {
                        if (currentResultField != null &&
                            currentResultField.Id == changedField.Id &&
                            currentResultField.TableColumn == changedField.TableColumn &&
                            currentResultField.TableRow == changedField.TableRow)
                        {
                            result.InputsChanged = true;
                        }
                    }

                    // SingleField and MultiField results are marked when their RuleId matches one
                    // of the multi-field rules (case-insensitive). Whether the changed field is an
                    // input of that rule is not checked, so a change to any non-cell field marks
                    // every such result.
                    if (result.RuleType == FieldValidationType.SingleField || result.RuleType == FieldValidationType.MultiField)
                    {
                        foreach (Validator validator in multiFieldRules)
                        {
                            if (string.Compare(result.RuleId, validator.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Mark it if it is not a table cell (only fields are used in field rules) 
                                // or if it is a table cell and its the same row 
                                if (!changedField.IsTableCell() ||
                                    changedField.TableRow == result.ValidatedRowId)
                                {
                                    result.InputsChanged = true;
                                }
                            }
                        }
                    }
                }
            }

            // Returns the updated results as a new stream that the caller disposes.
            return SerializeValidationResults(previousRuleResults);
        }

        /// <summary>
        /// Returns a field's value as a typed object. Date and Double use their typed properties,
        /// Table becomes an object array, and any other type returns the raw Value. A null
        /// runtimeField is rejected before the switch.
        /// </summary>
        internal object GetRuntimeFieldPropertyValue(RuntimeFieldData runtimeField)
        {
            ArgumentValidator.ValidateForNotNull("runtimeField", runtimeField);
            switch (runtimeField.FieldType)
            {
                case (short)FieldType.Date:
                    return runtimeField.DateValue;
                case (short)FieldType.Double:
                    return runtimeField.DoubleValue;
                case (short)FieldType.Boolean:
                    object valueObject = runtimeField.Value;
                    // The value is turned into text with the invariant culture. bool.TryParse
                    // accepts "True" or "false" in any letter case; after that, "1" and "0" are
                    // tried. Example: an integer 1 becomes "1" and returns true, while "yes" falls
                    // through and returns the raw Value.
                    string valueString = System.Convert.ToString(valueObject, CultureInfo.InvariantCulture);
                    bool result;

                    bool isValid = bool.TryParse(valueString, out result);
                    if (isValid)
                        return result;

                    if (valueString == "1")
                        return true;

                    if (valueString == "0")
                        return false;

                    break;
                case (short)FieldType.Table:
                    {
                        return PopulateTableFieldValueAsObjectArray(runtimeField);
                    }
            }

            return runtimeField.Value;
        }

        /// <summary>
        /// Indexes the fields by Id. A null collection gives an empty dictionary, and a duplicate
        /// Id makes Dictionary.Add throw.
        /// </summary>
        private static Dictionary<string, RuntimeField> ConvertSystemFieldsCollectionToDictionary(RuntimeFieldCollection systemFields)
        {
            Dictionary<string, RuntimeField> systemFieldsById = new Dictionary<string, RuntimeField>();

            if (systemFields != null)
            {
                foreach (RuntimeField field in systemFields)
                {
                    systemFieldsById.Add(field.Id, field);
                }
            }

            return systemFieldsById;
        }

        private static List<FieldValidationDataItem> GetValidationDataItemsForField(FieldValidationData fieldValidationData, RuntimeFieldData field)
        {
            // Matches the id case-insensitively and the row and column exactly, so a regular field
            // (row and column -1) never matches a cell's items.
            return fieldValidationData.FieldValidationDataItems.Where(a => string.Compare(a.FieldIdentity.FieldId, field.Id, StringComparison.OrdinalIgnoreCase) == 0 && a.FieldIdentity.TableRow == field.TableRow && a.FieldIdentity.TableColumn == field.TableColumn).ToList();
        }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private static bool IsFieldValidBasedOnValidationItems(FieldValidationData fieldValidationData, RuntimeFieldData field)
        {
            // A field with no items keeps its current Valid value. Otherwise it is valid only if
            // every item is valid, and the first invalid item ends the loop. Example: items valid,
            // invalid, valid give false.
            bool isFieldValid = true;

            List<FieldValidationDataItem> validationItemsForField = GetValidationDataItemsForField(fieldValidationData, field);
            if (validationItemsForField == null || !validationItemsForField.Any())
            {
                //no validation data with validation results for this field -> it stays as before
                isFieldValid = field.Valid;
            }
            else
            {
                foreach (FieldValidationDataItem result in validationItemsForField)
                {
                    isFieldValid = result.IsValid;

                    if (!isFieldValid)
                    {
                        break;
                    }
                }
            }

            return isFieldValid;
        }

        // POSTVALIDATION
        private static FieldValidationDataItem GetPostValidationFieldValidationDataItem(string fieldId, int tableRow, int tableColumn, ITableCell field, FieldType fieldType)
        {
            // Builds an item for one table cell from the cell's state; Dirty becomes UpdateValue.
            FieldValidationDataItem result = new FieldValidationDataItem()
            {
                FieldIdentity = new FieldIdentity(fieldId, tableRow, tableColumn),
                IsValid = field.Valid,
                ErrorDescription = field.ErrorDescription,
                FieldTextValue = field.Text,
                UpdateValue = field.Dirty
            };

            // FieldValue is set only for Date and Double cells that have a value; other column
            // types leave it unset.
            switch (fieldType)
            {
                case FieldType.Date:
                    if (field.DateValue.HasValue)
                    {
                        result.FieldValue = field.DateValue.Value;
                    }

                    break;
                case FieldType.Double:
                    if (field.DoubleValue.HasValue)
                    {
                        result.FieldValue = field.DoubleValue.Value;
                    }

                    break;
            }

            return result;
        }

        private static FieldValidationDataItem GetPostValidationFieldValidationDataItem(string fieldId, IField field)
        {
            // Regular fields use row and column -1, the same identity the cell items use for
            // non-table fields.
            FieldValidationDataItem result = new FieldValidationDataItem()
            {
                FieldIdentity = new FieldIdentity(fieldId, -1, -1),
                IsValid = field.Valid,
                ErrorDescription = field.ErrorDescription,
                FieldTextValue = field.Text,
                UpdateValue = field.Dirty
            };

            // Same typed-value rule as the cell overload, but the type comes from the field
            // instead of the column.
            switch (field.FieldType)
            {
                case FieldType.Date:
                    if (field.DateValue.HasValue)
                    {
                        result.FieldValue = field.DateValue.Value;
                    }

                    break;
                case FieldType.Double:
                    if (field.DoubleValue.HasValue)
                    {
                        result.FieldValue = field.DoubleValue.Value;
                    }

                    break;
            }

            return result;
        }

        private static List<FieldValidationDataItem> GetFieldValidationDataFromDataLayerDocument(IEnumerable<IField> objectFields,
            ICollection<RuntimeFieldIdentity> fieldIdentities, out List<FieldValidationDataItem> changedFieldItems)
        {
            // Mark all the changed fields' validation data items as "SetExtractionConfident"
            changedFieldItems = new List<FieldValidationDataItem>();
            List<FieldValidationDataItem> result = new List<FieldValidationDataItem>();

            // Builds one item for each table cell and/or one for the field itself, and copies the
            // items whose identity was reported as changed into changedFieldItems.
            foreach (var field in objectFields)
            {
                // Identities are matched to the field by a case-insensitive id comparison;
                // regularField is the first matching identity that is not a table cell.
                var changedFields = fieldIdentities.Where(fid => field.Id.Equals(fid.Id, StringComparison.OrdinalIgnoreCase)).ToArray();
                var isFieldChanged = changedFields.Any();
                var regularField = changedFields.FirstOrDefault(f => !f.IsTableCell());

                if (field.Table != null && field.Table.Rows != null)
                {
                    // A Table whose Rows is null skips this loop and gets a field-level item only
                    // when a regular identity matched.
                    for (int rowIndex = 0; rowIndex < field.Table.Rows.Count; rowIndex++)
                    {
                        for (int columnIndex = 0; columnIndex < field.Table.Columns.Count; columnIndex++)
                        {
                            FieldValidationDataItem item = GetPostValidationFieldValidationDataItem(field.Id, rowIndex, columnIndex, field.Table.Rows[rowIndex].Cells[columnIndex], field.Table.Columns[columnIndex].ColumnType);
                            result.Add(item);
                            // A cell item counts as changed only when a matching identity names
                            // its row and column. Example: identity (T, row 1, column 2) marks the
                            // item built at rowIndex 1, columnIndex 2.
                            if (isFieldChanged && changedFields.Any(f=> f.TableColumn == columnIndex && f.TableRow == rowIndex))
                            {
                                changedFieldItems.Add(item);
                            }
                        }
                    }
                }

                // Note: In case table field definitions are changed (e.g. Table field to regular field) and the declared field.Table == null, 
                // the field validation data would contain data only for the table field which is invalid, so we need to get the validation data for the regular fields
                if (field.Table == null || regularField != null)
                {
                    FieldValidationDataItem item = GetPostValidationFieldValidationDataItem(field.Id, field);
                    result.Add(item);
                    // Any matching identity, including a cell identity, marks the field-level item
                    // as changed.
                    if (isFieldChanged)
                    {
                        changedFieldItems.Add(item);
                    }
                }
            }
            return result;
        }

        private CaptureField GetCaptureField(RuntimeField runtimeField, bool? forFolder = null)
        {
            // An explicit forFolder overrides the instance's isFolder and chooses between the
            // folder type's and the document type's field groups.
            bool isFolder = forFolder ?? this.isFolder;
            
            FieldGroupCollection group = isFolder ? folderType.FieldGroups : documentType.FieldGroups;
            return group.GetCaptureField(runtimeField);
        }

        private FieldValidationData ComputeVariantState(List<FieldValidationDataItem> updatedFieldValidationDataItems)
        {
            // InitializeFieldValidationData runs first; then ComputeVariantValidVerified works on
            // a FieldValidationData holding only the given items.
            InitializeFieldValidationData();
            FieldValidationData fieldValidationData = new FieldValidationData
            {
                FieldValidationDataItems = updatedFieldValidationDataItems
            };

            ComputeVariantValidVerified(fieldValidationData);
            return fieldValidationData;
        }

        private bool PostValidation(IEnumerable<RuntimeField> fieldsToValidate)
        {
            // Folders, a null input and an empty docFolId all skip post-validation and return
            // false.
            if (isFolder || fieldsToValidate == null || string.IsNullOrEmpty(docFolId))
            {
                return false;
            }

            // Copied to a list so the input is enumerated only once.
            List<RuntimeField> fields = fieldsToValidate.ToList();
            // Post-validation also returns false when there are no fields, no document type or
            // handler, or the handler is disabled.
            if (!fields.Any() || documentType == null || documentType.PostValidationHandler == null ||
                documentType.PostValidationHandler.IsPostValidationHandlingEnabled == false)
            {
                return false;
            }

            // Only pass non-ignored fields to post-validation.
            IEnumerable<RuntimeField> nonIgnoredFields = fields.Where(a => !CheckIfFieldIsIgnoredByVariant(a, ignoredFields: null));
            
            // nonIgnoredFields is a lazy LINQ query, so the ignore check runs while the handler
            // enumerates it. A true result means only that the handler was called, not that the
            // fields are valid.
            documentType.PostValidationHandler.Validate(docFolId, nonIgnoredFields);
            return true;            
        }

        // POSTVALIDATION

        // Updates the Valid property of each field with the results from the updated Validation (post validation) 
        private void UpdatePostValidationRuntimeFieldValid(IEnumerable<FieldValidationDataItem> updatedFieldValidationDataItems)
        {
            //update RuntimeFieldData Valid property from runtime collection 
            FieldValidationData matchingFieldValidationData = new FieldValidationData()
            {
                FieldValidationDataItems = updatedFieldValidationDataItems.ToList()
            };

            // AllFields is cast to List<RuntimeFieldData>.
            foreach (RuntimeFieldData field in (List<RuntimeFieldData>)this.AllFields)
            {
                // Non-table fields get their Valid flag recomputed directly.
                if (field.FieldType != (short)FieldType.Table)
                {
                    field.Valid = IsFieldValidBasedOnValidationItems(matchingFieldValidationData, field);
                }
                else //table
                {
                    string fieldName = field.Id;
                    // For tables, each cell across all rows gets its own Valid flag; the table
                    // field's own Valid flag is left unchanged.
                    foreach (RuntimeTableCell cell in field.Table.Rows.SelectMany(row => row.Cells, (row, cell) => cell))
                    {
                        RuntimeFieldData tableCell = this.GetRuntimeFieldDataForCell(fieldName, cell);
                        tableCell.Valid = IsFieldValidBasedOnValidationItems(matchingFieldValidationData, tableCell);
                    }
                }

            }
        }

        private void UpdateFormattingOrSingleFieldPreviousResultsForPostValidation(FieldValidationDataItem newData)
        {
            RuntimeFieldIdentity fieldIdentity = new RuntimeFieldIdentity(newData.FieldIdentity.FieldId, newData.FieldIdentity.TableRow, newData.FieldIdentity.TableColumn);
            // Finds the Extraction/Formatting results for exactly this field, row and column. Here
            // the id is compared with ==, which is case-sensitive, unlike the case-insensitive
            // comparisons elsewhere in this class.
            List<RuleResult> resultCollection = this.previousRuleResults.Values.Where(x =>
                    (x.RuleType == FieldValidationType.Extraction || x.RuleType == FieldValidationType.Formatting) &&
                      x.RuntimeFieldIdentity != null && x.RuntimeFieldIdentity.Id == fieldIdentity.Id && x.RuntimeFieldIdentity.TableColumn == fieldIdentity.TableColumn &&
                      x.RuntimeFieldIdentity.TableRow == fieldIdentity.TableRow).ToList();

            if (resultCollection.Any())
            {
                foreach (RuleResult result in resultCollection)
                {
                    result.RuleFailed = !newData.IsValid;
                    result.ErrorMessage = newData.ErrorDescription;
                    // Clearing InputsChanged records that these results now reflect the field's
                    // current value.
                    result.InputsChanged = false;
                }
            }
            else // we need to add the single field and/or extraction-formatting results
            {
                // With no existing result for the field, new ones are created from its formatter
                // and its single-field validators.
                AddPreviousResultsForFieldChangedByPostValidation(fieldIdentity, newData);
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        private void AddPreviousResultsForFieldChangedByPostValidation(RuntimeFieldIdentity fieldIdentity, FieldValidationDataItem newData)
        {
            RuntimeField field = new RuntimeField(fieldIdentity.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn);
            // Folder or document field groups are chosen from the instance's isFolder flag.
            CaptureField captureField = GetCaptureField(field);
            // The Formatting result is the only one that gets ValidatedRowId, taken from the
            // field's table row.
            if (captureField.Formatter != null)
            {
                previousRuleResults.AddOrUpdate(new RuleResult()
                {
                    RuleType = FieldValidationType.Formatting,
                    RuleId = captureField.Formatter.Id,
                    RuntimeFieldIdentity = fieldIdentity,
                    ValidatedRowId = fieldIdentity.TableRow,
                    RuleFailed = !newData.IsValid,
                    ErrorMessage = newData.ErrorDescription
                });
            }

            //check if field has SingleField validators associated
            List<Validator> singleFieldValidators = GetDocumentFolderFieldValidators(field);
            // Each single-field validator gets a result stored with RuleType Extraction, carrying
            // the same failure state and message as the field's item.
            foreach (Validator fieldValidator in singleFieldValidators)
            {
                previousRuleResults.AddOrUpdate(new RuleResult()
                {
                    RuleType = FieldValidationType.Extraction,
                    RuleId = fieldValidator.Identity.Id,
                    RuntimeFieldIdentity = fieldIdentity,
                    RuleFailed = !newData.IsValid,
                    ErrorMessage = newData.ErrorDescription
                });
            }
        }
    }
}
