/*
 * Business rules that span several fields are picked from the current folder or document type's
 * validators, each field a rule uses is resolved to a runtime field, and each rule is run either
 * once or once per table row. RunMultiFieldRules drives this: GetMultiFieldRules filters rules
 * through CheckIfValidMultiFieldRule, and GetRuntimeFieldsForFieldsBeingUsed resolves ids through
 * GetRuntimeFieldForFieldBeingUsed. The normal or column path then decides whether the rule runs,
 * checks that its inputs are mapped, runs TestFieldValidator, and logs and stores the result.
 * Shared state includes isFolder, allFields, documentOrFolderSystemFields,
 * fieldsToBeProcessedForValidation and validateAllFields. Defining CODE_ANALYSIS keeps the
 * SuppressMessage attributes, which are conditional on that symbol.
 */
#define CODE_ANALYSIS

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture.Extensions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Common;
using System.Globalization;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureValidationHelper
    {
        #region Validation for Runtime

        private ValidatorCollection GetMultiFieldRules()
        {
            ValidatorCollection businessFieldValidators = new ValidatorCollection();
            // Only BusinessRule validators of the current type are kept; Cast throws if any
            // validator in the collection is not a FieldValidator.
            var captureFieldValidators = (isFolder ? folderType.FieldValidators : documentType.FieldValidators).Cast<FieldValidator>().Where(fieldValidator => fieldValidator.FieldValidatorType == FieldValidatorType.BusinessRule).ToArray();

            // With no business rules the loop is skipped and an empty collection is returned.
            if (captureFieldValidators != null && captureFieldValidators.Count() > 0)
            {
                foreach (FieldValidator validator in captureFieldValidators)
                {
                    if (CheckIfValidMultiFieldRule(validator))
                    {
                        businessFieldValidators.Add(validator);
                    }
                }
            }
            return businessFieldValidators;
        }

        /// <summary>
        /// A rule qualifies only if no field it uses is ignored by the variant, and it references
        /// at least two distinct non-system base ids; for folders, inherited fields also disqualify
        /// it. The method returns true the moment the second distinct id appears, so fields after
        /// that are not checked for inheritance. For example, a folder rule using A, B and then an
        /// inherited C returns true at B.
        /// </summary>
        private bool CheckIfValidMultiFieldRule(Validator validator)
        {
            RuntimeFieldCollection fieldsBeingUsed = validator.GetFieldsBeingUsed();
            if (fieldsBeingUsed.Any(CheckIfFieldIsIgnoredByVariantForBusinessRule)) 
            {
                return false;
            }
            List<string> OccuredFieldNames = new List<string>();
            foreach (RuntimeField fieldBeingUsed in fieldsBeingUsed)
            {
                if (this.isFolder && CheckIfFieldBeingUsedIsInheritedField(fieldBeingUsed.Id)) 
                {
                    return false;
                }
                // FirstOrDefault yields null when the id is not in the system field list, so
                // system fields never count toward the two ids.
                if (CaptureConfigurationConstants.GetSystemFieldIds().FirstOrDefault(x => x == fieldBeingUsed.Id) == null)
                {
                    // The base id is the text before the first underscore, so "Amount_1" and
                    // "Amount_2" both count as "Amount" and form one id, while "Amount" and "Tax"
                    // make two.
                    var fieldId = fieldBeingUsed.Id.Split('_')[0];
                    // Keeps the list distinct, so the count reaches 2 only for two different base
                    // ids.
                    if (OccuredFieldNames.FirstOrDefault(x => x == fieldId) == null)
                    {
                        OccuredFieldNames.Add(fieldId);
                    }
                    if (OccuredFieldNames.Count == 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// When the id cannot be resolved the result is false. A column reference resolves to a
        /// runtime field carrying the table's id, so a column counts as inherited when its table
        /// is.
        /// </summary>
        private bool CheckIfFieldBeingUsedIsInheritedField(string fieldBeingUsedId)
        {
            RuntimeField runtimeField = GetRuntimeFieldForFieldBeingUsed(fieldBeingUsedId);
            return (allFields.Where(x => x.Inherited).FirstOrDefault(x => runtimeField != null && runtimeField.Id == x.Id) != null);
        }

        /// <summary>
        /// Unresolved references appear as null entries and are skipped; an empty collection gives
        /// false.
        /// </summary>
        private bool CheckIfRuleIsAssociatedWithFieldsBeingValidated(RuntimeFieldCollection runtimeFieldsBeingUsedInRule, IEnumerable<RuntimeFieldData> fieldsBeingValidated)
        {
            foreach (RuntimeField field in runtimeFieldsBeingUsedInRule)
            {
                if (field != null && CheckIfFieldIsBeingValidated(field, fieldsBeingValidated))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The field's single-field validators and their resolved inputs are gathered, the value is
        /// turned into a string, and the validators are tested, which also yields failedValidator.
        /// The result then updates the field's validation data, using whether any validator may
        /// turn an uncertain extraction certain, and is stored as a single-field rule result.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "too many overloaded versions will have to be included")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "either of folderType or DocType will be needed, the other one can be null")]
        private void ValidateSingleFieldRules(string sessionId, RuntimeFieldData fieldToBeValidated, out ValidatorIdentity failedValidator, out RuntimeFieldCollection tableColumnSumInputs)
        {
            ValidatorCollection singleFieldValidators = GetDocumentFolderFieldValidators(fieldToBeValidated);
            
            RuntimeFieldCollection runtimeFieldsBeingUsed = GetFieldsBeingUsedBySingleFieldRuleValidators(fieldToBeValidated, singleFieldValidators, out tableColumnSumInputs);

            // A null value becomes an empty string; the invariant culture makes 1.5 format as
            // "1.5" whatever the thread culture is.
            string fieldValue = fieldToBeValidated.Value == null ? string.Empty : Convert.ToString(fieldToBeValidated.Value, System.Globalization.CultureInfo.InvariantCulture);
            
            var validationresult = new CaptureDocumentProcessor(this.getDocumentOrFolderTypesFromCache).TestFieldValidator(sessionId, fieldValue, runtimeFieldsBeingUsed, singleFieldValidators, out failedValidator);

            // The runtime validation data is updated before the result is added to the stored
            // results.
            UpdateRuntimeFieldValidationData(CanValidationMakeUncertainExtractionCertain(singleFieldValidators), validationresult, fieldToBeValidated, FieldValidationType.SingleFieldRule);
            AddOrUpdateFormattingOrSingleFieldRuleResults(fieldToBeValidated, FieldValidationType.SingleFieldRule, validationresult, false);
        }

        /// <summary>
        /// True when at least one validator has the flag set; with no validators the count is 0 and
        /// the result is false.
        /// </summary>
        private bool CanValidationMakeUncertainExtractionCertain(ValidatorCollection singleFieldValidators)
        {
            var canMakeUncertainExtractionCertainFieldValidators = singleFieldValidators.Cast<FieldValidator>()
                .Where(fieldValidator => fieldValidator.CanValidationRuleMakeUncertainExtractionResultsValid);
            if (canMakeUncertainExtractionCertainFieldValidators != null && canMakeUncertainExtractionCertainFieldValidators.Count() != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unresolved ids stay as null entries in the runtime collection, which is why the paths
        /// below test entries for null.
        /// </summary>
        private void RunMultiFieldRules(string sessionId, IEnumerable<RuntimeFieldData> fieldsBeingValidated)
        {
            foreach (Validator multiRule in this.GetMultiFieldRules())
            {
                // Only the ids are taken here; they are resolved against the current type's fields
                // on the next line.
                IEnumerable<string> fieldsBeingUsed = multiRule.GetFieldsBeingUsed().Select(fieldBeingUsed => fieldBeingUsed.Id);
                RuntimeFieldCollection runtimeFieldsBeingUsed = GetRuntimeFieldsForFieldsBeingUsed(fieldsBeingUsed);

                if (!CheckIfMultiFieldRuleIsColumnValidation(runtimeFieldsBeingUsed))
                {
                    // run the rule
                    this.RunMultiRuleForNormalFields(sessionId, multiRule, fieldsBeingValidated, runtimeFieldsBeingUsed);
                }
                else
                {
                    // Column rules are run once per row of the table they reference.
                    this.RunMultiFieldRulesForColumnValidation(sessionId, multiRule, fieldsBeingValidated, runtimeFieldsBeingUsed);
                }
            }
        }

        /// <summary>
        /// A row value of -1 is passed throughout to mean the rule is not tied to a table row.
        /// </summary>
        private void RunMultiRuleForNormalFields(string sessionId, Validator multiRule, IEnumerable<RuntimeFieldData> fieldsBeingValidated, RuntimeFieldCollection runtimeFieldsBeingUsed)
        {
            // multiRule must be a FieldValidator; otherwise the as-cast yields null and reading
            // the property throws.
            bool canValidationRuleMakeUncertainExtractionResultsValid = (multiRule as FieldValidator).CanValidationRuleMakeUncertainExtractionResultsValid;
            // Formatters run only when not validating all fields and the rule should run for these
            // fields, and only for non-null fields that are not system properties, before the rule
            // is evaluated.
            if (!this.validateAllFields && CheckIfMultiFieldShouldRun(multiRule.Identity.Id, FieldValidationType.BusinessRule, runtimeFieldsBeingUsed, fieldsBeingValidated, -1))
            {
                this.RunFormattersForAssociatedFieldsForFirstTime(runtimeFieldsBeingUsed.Where(x => (x != null && !CheckIfFieldBeingUsedIsSystemProperty(x.Id))));
            }

            bool isRequired, isRelatedToValidatedField;
            ValidationResult validationResult;
            // When the rule should not run, the outputs of this call are logged with the ran flag
            // false and the validator is never called.
            if (!UpdateValidationDataAndCheckIfMultiFieldRuleShouldRun(FieldValidationType.BusinessRule, fieldsBeingValidated, runtimeFieldsBeingUsed, multiRule.Identity.Id, canValidationRuleMakeUncertainExtractionResultsValid, out isRequired, out isRelatedToValidatedField, out validationResult, -1))
            {
                LogMultiFieldValidationLogMessage(FieldValidationType.BusinessRule, multiRule, -1, canValidationRuleMakeUncertainExtractionResultsValid, isRequired, isRelatedToValidatedField, false, validationResult);
                return;
            }

            //the Business Rule can still run as the Validator might be able to reduce the uncertain value to true

            CheckIfMultiFieldRuleValidatorInputsAreMappedWithNonExistingFields(multiRule);

            // false and -1 request inputs without column handling or a row position.
            RuntimeFieldCollection runtimeFieldsForVaidationRuleInput = GetFieldsBeingUsedByMultiFieldValidator(multiRule, false, -1);

            CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor(getDocumentOrFolderTypesFromCache);

            // No single value is passed, because a multi-field rule reads its inputs from the
            // resolved fields.
            validationResult = captureDocumentProcessor.TestFieldValidator(sessionId, (string)null, runtimeFieldsForVaidationRuleInput, multiRule);

            // Logging comes first, then the used fields' validation data is updated, then the
            // result is stored under the rule id.
            LogMultiFieldValidationLogMessage(FieldValidationType.BusinessRule, multiRule, -1, canValidationRuleMakeUncertainExtractionResultsValid, isRequired, isRelatedToValidatedField, true, validationResult);
            UpdateMultiFieldValidationDataWithRuleResult(canValidationRuleMakeUncertainExtractionResultsValid, runtimeFieldsBeingUsed, validationResult, FieldValidationType.BusinessRule);
            AddOrUpdateMultiFieldRuleResults(FieldValidationType.BusinessRule, validationResult, multiRule.Identity.Id, false, -1);
        }
		
		/// <summary>
		/// True as soon as any used field, not marked always valid, already has RuleFailed set.
		/// Document or folder system fields are skipped, and among field system properties only
		/// table column sums are checked, across every row of the column. A plain field gives its
		/// own flag, and a table cell gives the flag of the matching cell.
		/// </summary>
		private bool CheckIfRuleFailedForFieldsBeingUsed(RuntimeFieldCollection runtimeFieldsBeingUsed) 
        {
            for (int i = 0; i < runtimeFieldsBeingUsed.Count; ++i) 
            {
                RuntimeField fieldBeingUsed = runtimeFieldsBeingUsed[i];
                if (fieldBeingUsed != null && documentOrFolderSystemFields.GetValue(fieldBeingUsed.Id) == null) 
                {
                    if (CheckIfFieldBeingUsedIsSystemPropertyOfField(fieldBeingUsed.Id)) 
                    {
                        string tableFieldId, columnFieldId;
                        if (CheckIfFieldIsTableColumnSumSystemProperty(fieldBeingUsed, out tableFieldId, out columnFieldId)) 
                        {
                            RuntimeFieldData runtimeTableField = fieldsToBeProcessedForValidation.FirstOrDefault(f => f.Id == tableFieldId);
                            if (runtimeTableField != null) 
                            {
                                // The column must exist; a null result here makes the cell lookup
                                // below throw.
                                var runtimeColumnField = this.GetRuntimeFieldForColumnField(tableFieldId, columnFieldId);
                                foreach (var row in runtimeTableField.Table.Rows) 
                                {
                                    // Each row's cells are indexed by the column position taken
                                    // from the resolved column field.
                                    var cell = row.Cells[runtimeColumnField.TableColumn];
                                    if (!cell.AlwaysValid && cell.RuntimeFieldValidationData.RuleFailed) 
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    } 
                    else 
                    {
                        // First throws if the field is not in fieldsToBeProcessedForValidation, so
                        // every used regular field must be queued for processing.
                        RuntimeFieldData runtimeFieldData = fieldsToBeProcessedForValidation.First(x => x.Id == fieldBeingUsed.Id);
                        if (!fieldBeingUsed.IsTableCell()) 
                        {
                            if (!runtimeFieldData.AlwaysValid && runtimeFieldData.RuntimeFieldValidationData.RuleFailed) 
                            {
                                return true;
                            }
                        } 
                        else if (CheckIfRuleFailedForCellBeingUsed(runtimeFieldData.Table, fieldBeingUsed)) 
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The first cell whose row and column match the reference decides the result; for example,
        /// a reference at row 2, column 1 returns that cell's failed state. No match gives false.
        /// </summary>
        private bool CheckIfRuleFailedForCellBeingUsed(RuntimeTableField runtimeTableField, RuntimeField cellBeingUsed) 
        {
            for (int i = 0; i < runtimeTableField.Rows.Count; ++i) 
            {
                RuntimeTableCellCollection cells = runtimeTableField.Rows[i].Cells;

                for (int j = 0; j < cells.Count; ++j) 
                {
                    RuntimeTableCell cell = cells[j];
                    if (cell.Row == cellBeingUsed.TableRow && cell.Column == cellBeingUsed.TableColumn) 
                    {
                        return (!cell.AlwaysValid && cell.RuntimeFieldValidationData.RuleFailed);
                    }
                }
            }

            return false;
        }

        private void RunMultiFieldRulesForColumnValidation(string sessionId, Validator multiRule, IEnumerable<RuntimeFieldData> fieldsBeingValidated, RuntimeFieldCollection runtimeFieldsBeingUsed)
        {
            bool canValidationRuleMakeUncertainExtractionResultsValid = (multiRule as FieldValidator).CanValidationRuleMakeUncertainExtractionResultsValid;
            // The table comes from the first used field that is a table cell; First throws if
            // there is none.
            string tableId = runtimeFieldsBeingUsed.First(fieldBeingUsed => fieldBeingUsed != null && fieldBeingUsed.IsTableCell()).Id;
            // tableField must be found, or reading its rows below throws.
            RuntimeFieldData tableField = fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == tableId);

            // rowCounter is the zero-based row position used for cell positions, logging and
            // inputs, while row.Id keys the should-run check and the stored results.
            int rowCounter = -1;
            foreach (RuntimeTableRow row in tableField.Table.Rows)
            {
                rowCounter++;
                foreach (RuntimeField runtimeField in runtimeFieldsBeingUsed)
                {
                    if (runtimeField != null && runtimeField.IsTableCell())
                    {
                        // The shared RuntimeField objects are changed in place so every cell
                        // reference points at the current row; with three rows they take 0, 1 and
                        // 2 and keep 2 after the loop.
                        runtimeField.TableRow = rowCounter;
                    }
                }

                if (!this.validateAllFields && CheckIfMultiFieldShouldRun(multiRule.Identity.Id, FieldValidationType.BusinessRule, runtimeFieldsBeingUsed, fieldsBeingValidated, row.Id))
                {
                    this.RunFormattersForAssociatedFieldsForFirstTime(runtimeFieldsBeingUsed.Where(x => (x != null && !CheckIfFieldBeingUsedIsSystemProperty(x.Id))));
                }

                bool isRequired, isRelatedToValidatedField;
                ValidationResult validationResult;
                if (!UpdateValidationDataAndCheckIfMultiFieldRuleShouldRun(FieldValidationType.BusinessRuleColumn, fieldsBeingValidated, runtimeFieldsBeingUsed, multiRule.Identity.Id, canValidationRuleMakeUncertainExtractionResultsValid, out isRequired, out isRelatedToValidatedField, out validationResult, row.Id))
                {
                    LogMultiFieldValidationLogMessage(FieldValidationType.BusinessRuleColumn, multiRule, rowCounter, canValidationRuleMakeUncertainExtractionResultsValid, isRequired, isRelatedToValidatedField, false, validationResult);
                    // Only this row is skipped; later rows are still evaluated.
                    continue;
                }

                //the Business Rule can still run as the Validator might be able to reduce the uncertain value to true

                CheckIfMultiFieldRuleValidatorInputsAreMappedWithNonExistingFields(multiRule);

                // true and rowCounter resolve the validator inputs for the current row.
                RuntimeFieldCollection runtimeFieldsForVaidationRuleInput = GetFieldsBeingUsedByMultiFieldValidator(multiRule, true, rowCounter);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor(getDocumentOrFolderTypesFromCache);

                validationResult = captureDocumentProcessor.TestFieldValidator(sessionId, (string)null, runtimeFieldsForVaidationRuleInput, multiRule);
                LogMultiFieldValidationLogMessage(FieldValidationType.BusinessRuleColumn, multiRule, rowCounter, canValidationRuleMakeUncertainExtractionResultsValid, isRequired, isRelatedToValidatedField, true, validationResult);
                UpdateMultiFieldValidationDataWithRuleResult(canValidationRuleMakeUncertainExtractionResultsValid, runtimeFieldsBeingUsed, validationResult, FieldValidationType.BusinessRuleColumn);
                // Results are stored per rule id and row id, so each row keeps its own outcome.
                AddOrUpdateMultiFieldRuleResults(FieldValidationType.BusinessRuleColumn, validationResult, multiRule.Identity.Id, false, row.Id);
            }
        }

        /// <summary>
        /// One entry is added per id, in order, including null for ids that cannot be resolved.
        /// </summary>
        private RuntimeFieldCollection GetRuntimeFieldsForFieldsBeingUsed(IEnumerable<string> fieldsBeingUsed)
        {
            RuntimeFieldCollection runtimeFieldsBeingUsedInRule = new RuntimeFieldCollection();
            foreach (string fieldBeingUsed in fieldsBeingUsed)
            {
                runtimeFieldsBeingUsedInRule.Add(GetRuntimeFieldForFieldBeingUsed(fieldBeingUsed));
            }
            return runtimeFieldsBeingUsedInRule;
        }

        /// <summary>
        /// Every used id that cannot be resolved is looked up by value among the rule's inputs, and
        /// their input names are reported in one user exception, for example "Net,Gross".
        /// </summary>
        private void CheckIfMultiFieldRuleValidatorInputsAreMappedWithNonExistingFields(Validator multiRule)
        {
            List<string> unMysterousFields = new List<string>();
            foreach (string fieldBeingUsed in multiRule.GetFieldsBeingUsed().Select(x => x.Id))
            {
                if (GetRuntimeFieldForFieldBeingUsed(fieldBeingUsed) == null)
                {
                    // The rule must be a BusinessRuleFieldValidator with an input whose value
                    // string equals the id; First throws otherwise.
                    var extraValidatorInput = (multiRule as BusinessRuleFieldValidator).BusinessRuleValidatorInputs.First(x => x.Value.ToString() == fieldBeingUsed);
                    unMysterousFields.Add(extraValidatorInput.BusinessRuleInputName);
                }
            }
            // Aggregate without a seed needs a non-empty list, which this check ensures.
            if (unMysterousFields.Count > 0)
            {
                // throw user exception
                throw ExceptionHandler.CreateUserException(ErrorCode.MultiFieldRuleInputsAreUnMapped, null,
                    multiRule.Identity.Name,
                    unMysterousFields.Aggregate((aggregate, current) => aggregate + "," + current));
            }
        }

        /// <summary>
        /// Resolution order matters: a document or folder system field, then a field system
        /// property, both kept under the raw id; then a "table.column" reference; then any capture
        /// field or bare column id. For example, "Items.Price" resolves to the Items table at row 0
        /// and Price's column position.
        /// </summary>
        private RuntimeField GetRuntimeFieldForFieldBeingUsed(string fieldBeingUsed)
        {
            RuntimeField runtimeField = null;
            if (documentOrFolderSystemFields.GetValue(fieldBeingUsed) != null)
            {
                runtimeField = new RuntimeField(fieldBeingUsed);
            }
            else if (CheckIfFieldBeingUsedIsSystemPropertyOfField(fieldBeingUsed))
            {
                runtimeField = new RuntimeField(fieldBeingUsed);
            }
            else if (CheckIfFieldBeingUsedIsATableColumnAndHasBothTableIdAndColumnId(fieldBeingUsed))
            {
                // Only the first two parts are used, as table id and column id.
                string[] splittedFields = fieldBeingUsed.Split('.');
                runtimeField = GetRuntimeFieldForColumnField(splittedFields[0], splittedFields[1]);
            }
            else
            {
                bool isTable;
                TableField tableField;
                // The table flag and table field outputs are not needed here and are discarded.
                runtimeField = GetRuntimeFieldForCaptureField(fieldBeingUsed, out isTable, out tableField);
            }
            return runtimeField;
        }

        /// <summary>
        /// Capture fields are scanned in order and the first match wins. A direct id match returns
        /// a field with that id and reports whether it is a table. A column id found inside a table
        /// returns the table's id, the column index and row 0, while isTable stays false. No match
        /// returns null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        private RuntimeField GetRuntimeFieldForCaptureField(string captureFieldId, out bool isTable, out TableField currentTableField)
        {
            isTable = false;
            currentTableField = null;
            RuntimeField runtimeField = null;

            foreach (CaptureField captureField in this.GetCaptureFieldsForDocFolTypes())
            {
                var isCurrentFieldATable = captureField.FieldType == CaptureFieldType.Table;
                // The cast happens only for table fields, so non-table fields never reach the
                // column search.
                TableField tableField = isCurrentFieldATable ? (TableField)captureField : null;

                if (captureFieldId == captureField.Identity.Id)
                {
                    runtimeField = new RuntimeField(captureFieldId);
                    isTable = isCurrentFieldATable;
                    currentTableField = isCurrentFieldATable ? tableField : null;
                    return runtimeField;
                }
                else if (isCurrentFieldATable)
                {
                    for (int i = 0; i < tableField.FieldColumns.Count; ++i)
                    {
                        if (tableField.FieldColumns[i].Identity.Id == captureFieldId)
                        {
                            runtimeField = new RuntimeField(tableField.Identity.Id);
                            runtimeField.TableColumn = i;
                            // A bare column reference has no row, so row 0 is used.
                            runtimeField.TableRow = 0;
                            return runtimeField;
                        }
                    }
                }
            }

            return runtimeField;
        }

        /// <summary>
        /// All fields in the current type's field groups are flattened and the first table with the
        /// given id is used. The result is built from the table id, 0 and the column's index, or is
        /// null when the table or column is missing.
        /// </summary>
        private RuntimeField GetRuntimeFieldForColumnField(string tableId, string columnId)
        {
            var tableColumn = (isFolder ? folderType.FieldGroups : documentType.FieldGroups)
                                               .SelectMany(fieldGroupTemp => fieldGroupTemp.Fields, (fieldGroupTemp, tableFieldTemp) => new { fieldGroupTemp, tableFieldTemp })
                                            .Where(a => a.tableFieldTemp.FieldType == CaptureFieldType.Table && a.tableFieldTemp.Identity.Id == tableId)
                                            .Select(a => a.tableFieldTemp as TableField).FirstOrDefault();
            if (tableColumn != null)
            {
                for (int i = 0; i < tableColumn.FieldColumns.Count; ++i)
                {
                    if (tableColumn.FieldColumns[i].Identity.Id == columnId)
                    {
                        return new RuntimeField(tableId, 0, i);
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
