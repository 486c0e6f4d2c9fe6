/*
 * Records, replays and checks saved outcomes of capture validation rules, so that a validation
 * pass can skip rules whose inputs have not changed. Saved RuleResult entries in
 * previousRuleResults are looked up in one of two ways: formatting and single-field rules by rule
 * type plus field identity (id, row, column), and multi-field rules by rule type, rule id and
 * validated row. The CheckIf…ShouldRun methods decide whether a rule runs: when validateAllFields
 * is set, when the rule touches a field being validated, or when its saved entry is flagged
 * InputsChanged, and in each case only if the involved fields have not already failed a rule. The
 * UpdateValidationDataAndCheck… methods then either flag the saved entry as InputsChanged or, when
 * nothing changed, copy the saved outcome onto the fields' RuntimeFieldValidationData; after a
 * rule runs, the AddOrUpdate… methods store its new outcome.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;


using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Capture.Extensions;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureValidationHelper
    {
        /// <summary>
        /// Decides whether a runtime field, or one table cell of it, is among the fields being
        /// validated. For a cell, the table's field must be in the list and the list entry's table
        /// must also hold a cell with the same row and column.
        /// </summary>
        private bool CheckIfFieldIsBeingValidated(RuntimeField runtimeField, IEnumerable<RuntimeFieldData> fieldsBeingValidated)
        {
            string runtimeFieldId = runtimeField.Id;

            // A table column sum system property is looked up under the id of its table field, so
            // that it counts as validated whenever its table is.
            if (CheckIfFieldIsTableColumnSumSystemProperty(runtimeField, out string fieldId, out string _))
            {
                runtimeFieldId = fieldId;
            }

            RuntimeFieldData fieldBeingValidated = fieldsBeingValidated.FirstOrDefault(x => x.Id == runtimeFieldId);

            // Fields that are not table cells only need a matching id; the cell checks below apply
            // only to table cells.
            if (!runtimeField.IsTableCell())
            {
                return fieldBeingValidated != null;
            }

            if (fieldBeingValidated == null)
            {
                return false;
            }

            IEnumerable<RuntimeTableCell> cells;

            // When some cells are marked as changed, only those cells count, so a cell edited in
            // another row does not pull in the whole table. With no changed cells, every cell of
            // every row is searched, which means any cell of the table matches.
            if (fieldBeingValidated.Table.ChangedCells.Count > 0)
            {
                cells = fieldBeingValidated.Table.ChangedCells;
            }
            else
            {
                cells = from row in fieldBeingValidated.Table.Rows from cell in row.Cells select cell;
            }
            
            // Matches on both row and column. For example, a field at row 2, column 1 is being
            // validated only if a cell with Row 2 and Column 1 is in the chosen set.
            return cells.FirstOrDefault(x => x.Row == runtimeField.TableRow && x.Column == runtimeField.TableColumn) != null;
        }

        /// <summary>
        /// Replays the saved outcome of a formatting or single-field rule onto the field's
        /// validation data without running the rule. A missing saved entry arrives as a null
        /// result, so RuleExecuted ends up false.
        /// </summary>
        private void UpdateFormattingOrSingleFieldValidationDataWithPreviousResult(
            FieldValidationType validationType,
            bool canValidationRuleMakeUncertainExtractionResultsValid,
            RuntimeFieldData runtimeField)
        {
            ValidationResult result = GetRuleFailedFromFormattingOrSingleFieldRuleResults(validationType, runtimeField);
            UpdateRuntimeFieldValidationData(canValidationRuleMakeUncertainExtractionResultsValid, result, runtimeField, validationType);
        }

        /// <summary>
        /// Replays a saved multi-field rule outcome, looked up by type, rule id and row (-1 when no
        /// row applies), onto every field the rule uses. The outcome is also returned through
        /// previousResult, which is null when nothing was saved.
        /// </summary>
        private void UpdateMultiFieldValidationDataWithPreviousResults(
            FieldValidationType validationType,
            bool canValidationRuleMakeUncertainExtractionResultsValid,
            string multiRuleId,
            RuntimeFieldCollection runtimeFieldsBeingUsed,
            out ValidationResult previousResult,
            int validatedRow = -1)
        {
            previousResult = GetRuleFailedFromMultiFieldRuleResults(validationType, multiRuleId, validatedRow);
            UpdateMultiFieldValidationData(validationType, canValidationRuleMakeUncertainExtractionResultsValid, runtimeFieldsBeingUsed, previousResult);
        }

        /// <summary>
        /// Applies the result of a multi-field rule that has just run to all the fields it uses. It
        /// shares its logic with the replay path.
        /// </summary>
        private void UpdateMultiFieldValidationDataWithRuleResult(
            bool canValidationRuleMakeUncertainExtractionResultsValid,
            RuntimeFieldCollection runtimeFieldsBeingUsed,
            ValidationResult result,
            FieldValidationType validationType)
        {
            UpdateMultiFieldValidationData(validationType, canValidationRuleMakeUncertainExtractionResultsValid, runtimeFieldsBeingUsed, result);
        }

        /// <summary>
        /// Writes one multi-field rule result onto the validation data of each field the rule uses.
        /// Null entries, field system properties other than table column sums, and document or
        /// folder system fields are skipped, because they have no entry in
        /// fieldsToBeProcessedForValidation to update.
        /// </summary>
        private void UpdateMultiFieldValidationData(
            FieldValidationType validationType,
            bool canValidationRuleMakeUncertainExtractionResultsValid,
            RuntimeFieldCollection runtimeFieldsBeingUsed,
            ValidationResult result)
        {
            foreach (RuntimeField runtimeFieldBeingUsed in runtimeFieldsBeingUsed)
            {
                if (runtimeFieldBeingUsed == null)
                {
                    continue;
                }

                bool isTableColumnSumSystemProperty = CheckIfFieldIsTableColumnSumSystemProperty(runtimeFieldBeingUsed, out string tableFieldId, out string columnFieldId);
                // Ids containing an underscore count as system properties. Only the table column
                // sum variety goes on, handled in the else branch below.
                if (CheckIfFieldBeingUsedIsSystemPropertyOfField(runtimeFieldBeingUsed.Id) && !isTableColumnSumSystemProperty)
                {
                    continue;
                }

                // A non-null value here means the id names a document or folder system field, and
                // such fields are left untouched.
                if (documentOrFolderSystemFields.GetValue(runtimeFieldBeingUsed.Id) == null)
                {
                    RuntimeFieldData runtimeField = null;
                    if (!isTableColumnSumSystemProperty)
                    {
                        runtimeField = fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == runtimeFieldBeingUsed.Id);
                        RuntimeTableCell cell = null;

                        // For a table cell, the update has to reach the cell rather than the whole
                        // table field. A temporary RuntimeFieldData is built that carries the
                        // cell's validation data and its row and column, and it takes the place of
                        // the table field for the update below.
                        if (runtimeFieldBeingUsed.IsTableCell())
                        {
                            // Rows and Cells are indexed by the field's TableRow and TableColumn,
                            // so these must be valid positions in the table looked up above.
                            cell = runtimeField.Table.Rows[runtimeFieldBeingUsed.TableRow].Cells[runtimeFieldBeingUsed.TableColumn];
                            runtimeField = new RuntimeFieldData
                            {
                                Id = runtimeFieldBeingUsed.Id,
                                TableColumn = runtimeFieldBeingUsed.TableColumn,
                                TableRow = runtimeFieldBeingUsed.TableRow,
                                RuntimeFieldValidationData = cell.RuntimeFieldValidationData
                            };
                        }
                    }
                    else
                    {
                        // For a column sum, the column field gives the column index. The table
                        // field's own validation data is assigned to that column's cell in every
                        // row, and the update below is then applied to the table field's data.
                        RuntimeField columnField = GetRuntimeFieldForColumnField(tableFieldId, columnFieldId);
                        runtimeField = fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == tableFieldId);
                        foreach (RuntimeTableRow row in runtimeField.Table.Rows)
                        {
                            row.Cells[columnField.TableColumn].RuntimeFieldValidationData = runtimeField.RuntimeFieldValidationData;
                        }
                    }

                    // Here runtimeField is the plain field, the per-cell wrapper or the table
                    // field in the sum case.
                    this.UpdateRuntimeFieldValidationData(canValidationRuleMakeUncertainExtractionResultsValid, result, runtimeField, validationType);
                }
            }
        }

        /// <summary>
        /// Applies one rule result to a field's validation data. Failure sets RuleFailed and the
        /// message, success can set MakeFieldValid, and RuleExecuted always reflects the result. A
        /// null result is treated as a rule that was neither valid nor executed.
        /// </summary>
        private void UpdateRuntimeFieldValidationData(
            bool canValidationRuleMakeUncertainExtractionResultsValid,
            ValidationResult result,
            RuntimeFieldData field,
            FieldValidationType validationType)
        {
            // Copied into a new ValidationResult so that a null result can still be read below. In
            // that case IsValid and ErrorMessage keep the defaults of a freshly built
            // ValidationResult.
            bool ruleIsValid = result != null && result.IsValid;
            ValidationResult runtimeFieldResult = new ValidationResult();

            if (result != null)
            {
                runtimeFieldResult.IsValid = result.IsValid;
                runtimeFieldResult.ErrorMessage = result.ErrorMessage;
            }

            if (!runtimeFieldResult.IsValid)
            {
                // Only document class single-field rules respect ForcedValid: a field the user
                // forced valid is not marked failed by such a rule, while every other rule type
                // marks it failed anyway.
                if (validationType == FieldValidationType.DocClassSingleFieldRule)
                {
                    if (field != null && !field.ForcedValid)
                    {
                        field.RuntimeFieldValidationData.RuleFailed = true;
                        field.RuntimeFieldValidationData.ErrorMessage = runtimeFieldResult.ErrorMessage;
                    }
                }
                else
                {
                    if (field != null)
                    {
                        field.RuntimeFieldValidationData.RuleFailed = true;
                        field.RuntimeFieldValidationData.ErrorMessage = runtimeFieldResult.ErrorMessage;
                    }
                }
            }

            // The null check comes after the failure branch, which guards on its own. Past this
            // point field is known to be non-null.
            if (field == null)
            {
                return;
            }

            // MakeFieldValid is only ever set to true here, never cleared. Once one qualifying
            // rule passes for a field, the flag stays set for later rules.
            if (ruleIsValid && canValidationRuleMakeUncertainExtractionResultsValid)
            {
                field.RuntimeFieldValidationData.MakeFieldValid = true;
            }

            // Overwritten on every call, so it reflects only the last result applied. For example,
            // a replayed result with IsExecuted false resets it to false even after an earlier
            // rule set it.
            field.RuntimeFieldValidationData.RuleExecuted = result != null && result.IsExecuted;
        }

        /// <summary>
        /// Stores the outcome of a formatting or single-field rule for this field's id, row and
        /// column. result must not be null, because its IsValid and ErrorMessage are read directly.
        /// </summary>
        private void AddOrUpdateFormattingOrSingleFieldRuleResults(
            RuntimeField runtimeField,
            FieldValidationType validationType,
            ValidationResult result,
            bool inputsChanged)
        {
            RuleResult previousResult = GetFormattingOrSingleFieldPreviousRuleResult(validationType, runtimeField);
            // An existing entry is changed in place rather than replaced, so the same RuleResult
            // object keeps being used by later lookups.
            if (previousResult != null)
            {
                previousResult.RuleFailed = !result.IsValid;
                previousResult.ErrorMessage = result.ErrorMessage;
                previousResult.InputsChanged = inputsChanged;
                return;
            }

            // First outcome for this rule type and field: a new entry is built with the field
            // identity, so the lookup in GetFormattingOrSingleFieldPreviousRuleResult finds it
            // next time.
            RuleResult ruleResult = new RuleResult();
            ruleResult.RuntimeFieldIdentity = new RuntimeFieldIdentity
            {
                Id = runtimeField.Id,
                TableRow = runtimeField.TableRow,
                TableColumn = runtimeField.TableColumn
            };
            ruleResult.RuleType = validationType;
            ruleResult.InputsChanged = inputsChanged;
            ruleResult.RuleFailed = !result.IsValid;
            ruleResult.ErrorMessage = result.ErrorMessage;

            this.previousRuleResults.AddOrUpdate(ruleResult);
        }

        /// <summary>
        /// Stores the outcome of a multi-field rule for its type, rule id and, for table rules, the
        /// validated row. It updates in place when an entry already exists.
        /// </summary>
        private void AddOrUpdateMultiFieldRuleResults(
            FieldValidationType validationType,
            ValidationResult result,
            string ruleId,
            bool inputsChanged,
            int validatedRow = -1)
        {
            RuleResult previousResult = GetMultiFieldPreviousResult(validationType, ruleId, validatedRow);
            if (previousResult != null)
            {
                previousResult.RuleFailed = !result.IsValid;
                previousResult.ErrorMessage = result.ErrorMessage;
                previousResult.InputsChanged = inputsChanged;
                return;
            }

            RuleResult ruleResult = new RuleResult();
            ruleResult.RuleType = validationType;
            ruleResult.RuleId = ruleId;
            // Only table multi-field rules are kept per row. For other types ValidatedRowId keeps
            // its default, whatever validatedRow was passed.
            if (validationType == FieldValidationType.DocClassMultiFieldTableRule)
            {
                ruleResult.ValidatedRowId = validatedRow;
            }

            ruleResult.RuleFailed = !result.IsValid;
            ruleResult.ErrorMessage = result.ErrorMessage;
            ruleResult.InputsChanged = inputsChanged;
            this.previousRuleResults.AddOrUpdate(ruleResult);
        }

        /// <summary>
        /// Turns a saved single-field or formatting entry back into a ValidationResult, inverting
        /// RuleFailed into IsValid. It returns null when nothing is saved, which callers treat as
        /// "no prior outcome".
        /// </summary>
        private ValidationResult GetRuleFailedFromFormattingOrSingleFieldRuleResults(
            FieldValidationType validationType,
            RuntimeField runtimeField)
        {
            ValidationResult result = null;
            RuleResult previousResult = GetFormattingOrSingleFieldPreviousRuleResult(validationType, runtimeField);

            if (previousResult == null)
            {
                return result;
            }

            result = new ValidationResult();
            result.IsValid = !previousResult.RuleFailed;
            result.ErrorMessage = previousResult.ErrorMessage;
            return result;
        }

        /// <summary>
        /// Multi-field counterpart of the method above, looked up by type, rule id and row, and
        /// also returning null when nothing is saved.
        /// </summary>
        private ValidationResult GetRuleFailedFromMultiFieldRuleResults(
            FieldValidationType validationType,
            string ruleId,
            int validatedRow = -1)
        {
            ValidationResult result = null;
            RuleResult previousResult = GetMultiFieldPreviousResult(validationType, ruleId, validatedRow);

            if (previousResult == null)
            {
                return result;
            }

            result = new ValidationResult();
            result.IsValid = !previousResult.RuleFailed;
            result.ErrorMessage = previousResult.ErrorMessage;
            return result;
        }

        /// <summary>
        /// Any id with an underscore anywhere, for example "A_B", is classed as a system property
        /// of a field.
        /// </summary>
        private bool CheckIfFieldBeingUsedIsSystemPropertyOfField(string fieldBeingUsedId)
        {
            return fieldBeingUsedId.Contains('_');
        }

        /// <summary>
        /// True for field system properties (an underscore in the id) and for ids found among the
        /// document or folder system fields. All other ids return false.
        /// </summary>
        private bool CheckIfFieldBeingUsedIsSystemProperty(string fieldBeingUsedId)
        {
            if (CheckIfFieldBeingUsedIsSystemPropertyOfField(fieldBeingUsedId))
            {
                return true;
            }

            if (documentOrFolderSystemFields.GetValue(fieldBeingUsedId) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A dot in the id, as in "Table.Column", marks a reference that carries both a table id
        /// and a column id.
        /// </summary>
        private bool CheckIfFieldBeingUsedIsATableColumnAndHasBothTableIdAndColumnId(string fieldBeingUsedId)
        {
            return fieldBeingUsedId.Contains(".");
        }

        /// <summary>
        /// Returns the folder type itself when its id and version match exactly. Otherwise it
        /// searches only the direct child folder types, not deeper levels, and returns null if none
        /// matches.
        /// </summary>
        private FolderType GetFolderTypeDetails(FolderType folType, FolderTypeIdentity folderTypeIdentity)
        {
            // check for FT/FGroup
            if (folType.Identity.Id == folderTypeIdentity.Id && folType.Identity.Version == folderTypeIdentity.Version)
            {
                return folType;
            }
            else
            {
                // Unlike the first check, the child id match ignores case. A child id "ab"
                // therefore matches an identity id "AB" with the same version.
                return folType.ChildFolderTypes.FirstOrDefault(item => item.Identity.Id.Equals(folderTypeIdentity.Id, StringComparison.OrdinalIgnoreCase) && item.Identity.Version.Equals(folderTypeIdentity.Version));
            }
        }

        /// <summary>
        /// Reports the InputsChanged flag of the saved entry for this field and rule type, or false
        /// when no entry is saved.
        /// </summary>
        private bool CheckIfFormattingOrSingleFieldRuleIsMarkedAsInputsChanged(
            FieldValidationType validationType,
            RuntimeField runtimeField)
        {
            RuleResult result = GetFormattingOrSingleFieldPreviousRuleResult(validationType, runtimeField);
            if (result == null)
            {
                return false;
            }

            return result.InputsChanged;
        }

        /// <summary>
        /// Reports the InputsChanged flag of the saved multi-field entry for this rule and row, or
        /// false when no entry is saved.
        /// </summary>
        private bool CheckIfMultiRuleIsMarkedAsInputsChanged(
            FieldValidationType validationType,
            string ruleId,
            int validatedRow = -1)
        {
            RuleResult result = GetMultiFieldPreviousResult(validationType, ruleId, validatedRow);
            if (result == null)
            {
                return false;
            }

            return result.InputsChanged;
        }

        /// <summary>
        /// Builds the lookup key from the field's id, row and column, so each table cell has its
        /// own saved entry per rule type.
        /// </summary>
        private RuleResult GetFormattingOrSingleFieldPreviousRuleResult(
            FieldValidationType validationType,
            RuntimeField runtimeField)
        {
            return this.previousRuleResults.GetFieldRuleResult(
                validationType,
                new RuntimeFieldIdentity(runtimeField.Id, runtimeField.TableRow, runtimeField.TableColumn));
        }

        private RuleResult GetMultiFieldPreviousResult(FieldValidationType validationType, string ruleId, int validatedRowId = -1)
        {
            return this.previousRuleResults.GetMultiRuleResult(validationType, ruleId, validatedRowId);
        }

        /// <summary>
        /// Flags a multi-field rule's saved entry as InputsChanged while keeping its last validity
        /// and message. When no entry exists, one is created from a fresh ValidationResult with
        /// InputsChanged true.
        /// </summary>
        private void SetInputsChangedForMultiFieldRuleResults(FieldValidationType validationType, string ruleId, int validatedRowId = -1)
        {
            ValidationResult previousResult = new ValidationResult();
            RuleResult result = GetMultiFieldPreviousResult(validationType, ruleId, validatedRowId);

            if (result != null)
            {
                previousResult.IsValid = !result.RuleFailed;
                previousResult.ErrorMessage = result.ErrorMessage;
            }

            // Passing true is what marks the rule for rerun, since
            // CheckIfMultiRuleIsMarkedAsInputsChanged later reads this flag.
            AddOrUpdateMultiFieldRuleResults(validationType, previousResult, ruleId, true, validatedRowId);
        }

        /// <summary>
        /// Same as above for a formatting or single-field rule of one field: it keeps the saved
        /// validity and message and sets InputsChanged to true.
        /// </summary>
        private void SetInputsChangedForFormattingOrSingleFieldRuleResult(
            FieldValidationType validationType,
            RuntimeField runtimeField)
        {
            ValidationResult previousResult = new ValidationResult();
            RuleResult result = GetFormattingOrSingleFieldPreviousRuleResult(validationType, runtimeField);

            if (result != null)
            {
                previousResult.IsValid = !result.RuleFailed;
                previousResult.ErrorMessage = result.ErrorMessage;
            }

            AddOrUpdateFormattingOrSingleFieldRuleResults(runtimeField, validationType, previousResult, true);
        }

        /// <summary>
        /// Decides whether a formatting or single-field rule must run and updates the saved state
        /// to match. A rule touching validated fields is flagged InputsChanged. A rule that is
        /// untouched and not flagged has its saved outcome replayed onto the field. Fields ignored
        /// by a variant get neither.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private bool UpdateValidationDataAndCheckIfFormattingOrSingleFieldRuleShouldRun(
            FieldValidationType validationType,
            RuntimeFieldData runtimeField,
            BusinessRuleFormatterInputCollection formatterInputs,
            IEnumerable<RuntimeFieldData> fieldsToBeValidated,
            out bool isFieldBeingValidated)
        {
            isFieldBeingValidated = false;
            bool checkIfFormattingOrSingleFieldRuleShouldRun =
                CheckIfFormattingOrSingleFieldRuleShouldRun(
                    validationType,
                    runtimeField,
                    formatterInputs,
                    fieldsToBeValidated,
                    out bool isRuleAssociatedWithFieldsBeingValidated,
                    out bool isRuleMarkedAsInputsChanged,
                    out bool ignoredByVariant,
                    out isFieldBeingValidated);

            if (isRuleAssociatedWithFieldsBeingValidated && !ignoredByVariant)
            {
                SetInputsChangedForFormattingOrSingleFieldRuleResult(validationType, runtimeField);
            }

            // Nothing relevant changed, so the saved outcome is reused. Business rules never make
            // uncertain extraction certain; for other rule types the field's validators decide.
            if (!isRuleAssociatedWithFieldsBeingValidated && !isRuleMarkedAsInputsChanged && !ignoredByVariant)
            {
                UpdateFormattingOrSingleFieldValidationDataWithPreviousResult(validationType,
                    validationType != FieldValidationType.DocClassBusinessRule && CanValidationMakeUncertainExtractionCertain(GetDocumentFolderFieldValidators(runtimeField)),
                    runtimeField);
            }

            return checkIfFormattingOrSingleFieldRuleShouldRun;
        }

        /// <summary>
        /// The decision runs in a fixed order. First, a field ignored by a variant never runs.
        /// Next, validateAllFields counts every rule as associated. Otherwise the field itself or
        /// any of its formatter inputs being validated counts, and a saved InputsChanged flag can
        /// also trigger a run.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private bool CheckIfFormattingOrSingleFieldRuleShouldRun(
            FieldValidationType validationType,
            RuntimeFieldData runtimeField,
            BusinessRuleFormatterInputCollection formatterInputs,
            IEnumerable<RuntimeFieldData> fieldsToBeValidated,
            out bool isRuleAssociatedWithFieldsBeingValidated,
            out bool isRuleMarkedAsInputsChanged,
            out bool ignoredByVariant,
            out bool isFieldBeingValidated)
        {
            // Every out value starts as false, so the early return below leaves all of them false
            // except ignoredByVariant.
            isRuleAssociatedWithFieldsBeingValidated = isRuleMarkedAsInputsChanged = isFieldBeingValidated = ignoredByVariant = false;

            if (CheckIfFieldIsIgnoredByVariantForBusinessRule(runtimeField))
            {
                ignoredByVariant = true;
                return false;
            }

            // Validating everything makes every rule associated and the saved InputsChanged flag
            // is not read.
            if (validateAllFields)
            {
                isRuleMarkedAsInputsChanged = false;
                isFieldBeingValidated = isRuleAssociatedWithFieldsBeingValidated = true;
            }
            else
            {
                isFieldBeingValidated = CheckIfFieldIsBeingValidated(runtimeField, fieldsToBeValidated);
                isRuleMarkedAsInputsChanged = CheckIfFormattingOrSingleFieldRuleIsMarkedAsInputsChanged(validationType, runtimeField);
                if (isFieldBeingValidated ||
                    AreFormatterInputsBeingValidated(runtimeField, formatterInputs, fieldsToBeValidated))
                {
                    isRuleAssociatedWithFieldsBeingValidated = true;
                }
            }

            // A field whose RuleFailed is already set does not run further rules. For example,
            // associated = false, marked = true and RuleFailed = false gives true, but the same
            // with RuleFailed = true gives false.
            bool checkIfFormattingOrSingleFieldRuleShouldRun = (isRuleAssociatedWithFieldsBeingValidated || isRuleMarkedAsInputsChanged) && !runtimeField.RuntimeFieldValidationData.RuleFailed;
            return checkIfFormattingOrSingleFieldRuleShouldRun;
        }

        /// <summary>
        /// Overload for callers that only need the yes or no decision; all the detail out values
        /// are discarded.
        /// </summary>
        private bool CheckIfFormattingOrSingleFieldRuleShouldRun(
            FieldValidationType validationType,
            RuntimeFieldData runtimeField,
            BusinessRuleFormatterInputCollection formatterInputs,
            IEnumerable<RuntimeFieldData> fieldsToBeValidated)
        {
            bool checkIfFormattingOrSingleFieldRuleShouldRun =
                CheckIfFormattingOrSingleFieldRuleShouldRun(
                    validationType,
                    runtimeField,
                    formatterInputs,
                    fieldsToBeValidated,
                    out bool _,
                    out bool _,
                    out bool _,
                    out bool _);

            return checkIfFormattingOrSingleFieldRuleShouldRun;
        }

        /// <summary>
        /// Reports whether any formatter input that references a field touches a field being
        /// validated. Null inputs and inline inputs are skipped, and each remaining input's value,
        /// as an invariant-culture string, is used as a field id.
        /// </summary>
        private bool AreFormatterInputsBeingValidated(RuntimeField formattingField, BusinessRuleFormatterInputCollection formatterInputs, IEnumerable<RuntimeFieldData> fieldsToBeValidated)
        {
            bool ruleAssociatedWithFieldsBeingValidated = false;
            // With no formatter inputs there is nothing to link the rule to other fields, so the
            // result stays false.
            if (formatterInputs != null)
            {
                RuntimeFieldCollection runtimeFieldsBeingUsed =
                    GetRuntimeFieldsForFieldsBeingUsed(
                        formatterInputs.Where(x => x != null && !x.IsInline).Select(x => Convert.ToString(x.Value, CultureInfo.InvariantCulture)));
                runtimeFieldsBeingUsed.ForEach(x =>
                {
                    if (x != null)
                    {
                        // Table cell inputs are pinned to the formatting field's own row, so a
                        // formatter in row 3 is only linked to row 3 of its input column. Inputs
                        // that are not table cells get row -1.
                        x.TableRow = x.IsTableCell() ? formattingField.TableRow : -1;
                    }
                });
                ruleAssociatedWithFieldsBeingValidated = CheckIfRuleIsAssociatedWithFieldsBeingValidated(runtimeFieldsBeingUsed, fieldsToBeValidated);
            }

            return ruleAssociatedWithFieldsBeingValidated;
        }

        /// <summary>
        /// Decides whether a multi-field rule must run and updates saved state. When validating all
        /// fields, or when the rule touches a validated field, the saved entry is flagged
        /// InputsChanged. When its inputs are not flagged either, the saved outcome is replayed
        /// onto every field the rule uses.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private bool UpdateValidationDataAndCheckIfMultiFieldRuleShouldRun(
            FieldValidationType validationType,
            IEnumerable<RuntimeFieldData> fieldsBeingValidated,
            RuntimeFieldCollection runtimeFieldsBeingUsed,
            string multiRuleId,
            bool canValidationRuleMakeUncertainExtractionResultsValid,
            out bool inputsChanged,
            out bool ruleFailedForAssociatedFields,
            out ValidationResult previousResult,
            int rowToBeValidatedId = -1)
        {
            // Stays a fresh, empty result on every path except the replay below, where it becomes
            // the saved outcome or null.
            previousResult = new ValidationResult();

            bool checkIfMultiFieldShouldRun =
                CheckIfMultiFieldShouldRun(
                    multiRuleId,
                    validationType,
                    runtimeFieldsBeingUsed,
                    fieldsBeingValidated,
                    out bool isRuleAssociatedWithFieldsBeingValidated,
                    out inputsChanged,
                    out ruleFailedForAssociatedFields,
                    rowToBeValidatedId);

            if (this.validateAllFields)
            {
                SetInputsChangedForMultiFieldRuleResults(validationType, multiRuleId, rowToBeValidatedId);
                return checkIfMultiFieldShouldRun;
            }

            if (isRuleAssociatedWithFieldsBeingValidated)
            {
                SetInputsChangedForMultiFieldRuleResults(validationType, multiRuleId, rowToBeValidatedId);
                return checkIfMultiFieldShouldRun;
            }

            // Reached only when the rule is not associated with validated fields. If it is flagged
            // InputsChanged, nothing is replayed and the rule reruns, unless a used field has
            // already failed.
            if (!inputsChanged)
            {
                UpdateMultiFieldValidationDataWithPreviousResults(
                    validationType,
                    canValidationRuleMakeUncertainExtractionResultsValid,
                    multiRuleId,
                    runtimeFieldsBeingUsed,
                    out previousResult,
                    rowToBeValidatedId);
            }

            return checkIfMultiFieldShouldRun;
        }

        /// <summary>
        /// Copies the AlwaysValid setting from each field's capture definition onto the runtime
        /// data before validation.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        private void PopulateAlwaysValidForFields()
        {
            foreach (RuntimeFieldData runtimeField in this.fieldsToBeProcessedForValidation)
            {
                // Fields of type 4 are handled per cell through their Table rows: each cell looks
                // up its own capture field by id, column and row. All other types use one lookup
                // for the whole field.
                if (runtimeField.FieldType != 4)
                {
                    CaptureField captureField = GetCaptureField(runtimeField, null);
                    runtimeField.AlwaysValid = captureField.AlwaysValid;
                }
                else
                {
                    foreach (RuntimeTableCell cell in from row in runtimeField.Table.Rows from cell in row.Cells select cell)
                    {
                        CaptureField captureField = GetCaptureField(new RuntimeField { Id = runtimeField.Id, TableColumn = cell.Column, TableRow = cell.Row }, null);
                        cell.AlwaysValid = captureField.AlwaysValid;
                    }
                }
            }
        }

        /// <summary>
        /// Overload for callers that only need the decision for a multi-field rule; the detail out
        /// values are discarded.
        /// </summary>
        private bool CheckIfMultiFieldShouldRun(
            string multiRuleId,
            FieldValidationType validationType,
            RuntimeFieldCollection runtimeFieldsBeingUsed,
            IEnumerable<RuntimeFieldData> fieldsBeingValidated,
            int rowToBeValidatedId = -1)
        {
            bool checkIfMultiFieldShouldRun =
                CheckIfMultiFieldShouldRun(
                    multiRuleId,
                    validationType,
                    runtimeFieldsBeingUsed,
                    fieldsBeingValidated,
                    out bool _,
                    out bool _,
                    out bool _,
                    rowToBeValidatedId);

            return checkIfMultiFieldShouldRun;
        }

        /// <summary>
        /// Multi-field version of the run decision. The rule runs when validateAllFields is set,
        /// when any used field is being validated, or when its saved entry is flagged
        /// InputsChanged, but in every case not when a used field has already failed a rule.
        /// </summary>
        private bool CheckIfMultiFieldShouldRun(
            string multiRuleId,
            FieldValidationType validationType,
            RuntimeFieldCollection runtimeFieldsBeingUsed,
            IEnumerable<RuntimeFieldData> fieldsBeingValidated,
            out bool isRuleAssociatedWithFieldsBeingValidated,
            out bool isRuleMarkedAsInputsChanged,
            out bool isRuleFailedForAssociatedFields,
            int rowToBeValidatedId = -1)
        {
            // Outside validate-all mode, association and the saved InputsChanged flag for this
            // rule and row are both read.
            if (!this.validateAllFields)
            {
                isRuleAssociatedWithFieldsBeingValidated = CheckIfRuleIsAssociatedWithFieldsBeingValidated(runtimeFieldsBeingUsed, fieldsBeingValidated);
                isRuleMarkedAsInputsChanged = CheckIfMultiRuleIsMarkedAsInputsChanged(validationType, multiRuleId, rowToBeValidatedId);
            }
            else
            {
                isRuleAssociatedWithFieldsBeingValidated = true;
                isRuleMarkedAsInputsChanged = false;
            }

            // Computed in both modes, so a failure already recorded on a used field blocks the run
            // even when validateAllFields is set.
            isRuleFailedForAssociatedFields = CheckIfRuleFailedForFieldsBeingUsed(runtimeFieldsBeingUsed);

            bool checkIfMultiFieldShouldRun = (isRuleAssociatedWithFieldsBeingValidated || isRuleMarkedAsInputsChanged) && !isRuleFailedForAssociatedFields;
            return checkIfMultiFieldShouldRun;
        }
    }
}
