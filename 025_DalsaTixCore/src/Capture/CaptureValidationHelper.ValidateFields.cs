/*
 * Runs the validation pipeline for a document or folder and keeps stored rule results in step with
 * changed fields. ValidateFields resets the validation data, then runs formatters, single-field
 * rules and multi-field rules in that order before building the field validation data and
 * computing the variant valid and verified flags. The previousRuleResults dictionary is shared
 * state: PopulatePreviousRuleResults fills it, and the post-validation and forced-valid methods
 * rewrite the RuleFailed and ErrorMessage of its entries in place. AddFieldToFieldsToBeValidated
 * builds the input collection and gathers table cells under one table entry per field id.
 */
namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

    public partial class CaptureValidationHelper
    {
        /// <summary>
        /// For each multi-field rule, takes the updated validation items that belong to the rule's
        /// fields. If at least one of them has SetExtractionConfident set, it re-evaluates the
        /// rule's stored result once per affected row. When a confident non-table field is
        /// involved, every row of any of the rule's updated cells is re-evaluated, because that
        /// field is part of every row's set. Otherwise only the rows of confident cells are
        /// re-evaluated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        private void UpdatePostValidationMultiFieldRuleResults(List<FieldValidationDataItem> updatedFieldValidationDataItems)
        {
            foreach (Validator multiFieldRule in this.GetMultiFieldRules())
            {
                // The rule's field ids are resolved to runtime fields so that items can be matched
                // on both field id and table column.
                var runtimefieldNames = multiFieldRule.GetFieldsBeingUsed().Select(a => a.Id);
                var runtimeFieldsBeingUsed = this.GetRuntimeFieldsForFieldsBeingUsed(runtimefieldNames);
                // An item belongs to the rule only when its field id and table column both match a
                // rule field, so cells from other columns of the same table are left out.
                var fieldValidationsForMultiRuleInUpdated = updatedFieldValidationDataItems.Where(_ => runtimeFieldsBeingUsed.Any(ruleField => ruleField.Id == _.FieldIdentity.FieldId && ruleField.TableColumn == _.FieldIdentity.TableColumn)).ToList();
                var relevantFieldValidationsForMultiRule = fieldValidationsForMultiRuleInUpdated.Where(a => a.SetExtractionConfident).ToList();
                // A rule with no confident item among its updated fields keeps its stored result
                // untouched.
                if (!relevantFieldValidationsForMultiRule.Any())
                {
                    continue;
                }

                List<int> allRows;
                if (relevantFieldValidationsForMultiRule.Any(a => !a.FieldIdentity.IsTableCell()))
                {
                    allRows = fieldValidationsForMultiRuleInUpdated.Where(a => a.FieldIdentity.IsTableCell()).Select(a => a.FieldIdentity.TableRow).Distinct().ToList();
                    // If the rule's updated items contain no table cells, the single row -1 stands
                    // for the whole document; UpdatePostValidationMultiFieldRuleResult treats a
                    // negative row as matching any stored result for the rule.
                    if (!allRows.Any())
                    {
                        allRows = new List<int> { -1 };
                    }
                }
                else
                {
                    // Only rows holding a confident cell are taken here, so a row where only
                    // unconfirmed cells changed is not re-evaluated.
                    allRows = relevantFieldValidationsForMultiRule.Where(a => a.FieldIdentity.IsTableCell()).Select(a => a.FieldIdentity.TableRow).Distinct().ToList();
                }

                foreach (var row in allRows)
                {
                    // Each row's set holds that row's cells plus every non-table item. For
                    // example, with a header field and cells in rows 1 and 2, row 2's set is the
                    // header field plus the row 2 cells.
                    var fieldsForRow = fieldValidationsForMultiRuleInUpdated.Where(a => (a.FieldIdentity.IsTableCell() && a.FieldIdentity.TableRow == row) || !a.FieldIdentity.IsTableCell()).ToList();
                    this.UpdatePostValidationMultiFieldRuleResult(multiFieldRule, row, fieldsForRow);
                }
            }
        }

        /// <summary>
        /// Writes the outcome for one row onto the stored result. The first invalid item in the
        /// row's set makes the rule failed and supplies its error description. It returns without
        /// change when no item is confident or no stored result matches.
        /// </summary>
        private void UpdatePostValidationMultiFieldRuleResult(
            Validator multiFieldRule,
            int row,
            List<FieldValidationDataItem> fieldsForRow)
        {
            if (!fieldsForRow.Any(a => a.SetExtractionConfident))
            {
                return;
            }

            var failedField = fieldsForRow.FirstOrDefault(a => !a.IsValid);
            // The rule id is compared case-insensitively. For a negative row, any result with that
            // id matches, whatever its row or rule type. Otherwise the validated row must equal
            // the row and the type must be MultiFieldBusinessRule. Only the first match is
            // updated.
            var relevantMultiRuleRuleResult = this.previousRuleResults.Values.FirstOrDefault(a => string.Compare(a.RuleId, multiFieldRule.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0 && (row < 0 || (a.ValidatedRowId == row && a.RuleType == FieldValidationType.MultiFieldBusinessRule)));

            if (relevantMultiRuleRuleResult == null)
            {
                return;
            }

            // A pass sets the message to null rather than empty, and InputsChanged is cleared
            // either way.
            relevantMultiRuleRuleResult.RuleFailed = failedField != null;
            relevantMultiRuleRuleResult.ErrorMessage = failedField == null ? null : failedField.ErrorDescription;
            relevantMultiRuleRuleResult.InputsChanged = false;
        }

        /// <summary>
        /// Calls InitializeFieldValidationData first so results from an earlier run are not mixed
        /// in. The stages then run in a fixed order, so formatting results are stored on the fields
        /// before any rule runs. Single-field rules run before multi-field rules.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "needed")]
        private FieldValidationData ValidateFields(
            string sessionId,
            IEnumerable<RuntimeFieldData> fieldsToBeValidated)
        {
            this.InitializeFieldValidationData();

            this.LogMessage("***********************Start: Run Formatters  ******************************");
            this.RunFormatters(fieldsToBeValidated);
            this.LogMessage("***********************End: Run Formatters  ******************************");

            this.LogMessage("***********************Start: Run Single Field Rules  ******************************");
            this.RunSingleFieldRules(sessionId, fieldsToBeValidated);
            this.LogMessage("***********************End: Run Single Field Rules  ******************************");

            this.LogMessage("***********************Start: Run Multi Field Rules  ******************************");
            this.RunMultiFieldRules(sessionId, fieldsToBeValidated);
            this.LogMessage("***********************End: Run Multi Field Rules  ******************************");

            this.LogMessage("***********************Start: IsValid Logic Application  ******************************");
            // PopulateFieldValidationData creates the object that is returned, and
            // ComputeVariantValidVerified then updates that same object.
            var fieldValidationData = this.PopulateFieldValidationData();
            this.LogMessage("***********************End: IsValid Logic Application  ******************************");

            this.LogMessage("***********************Start: Compute Variant Valid and Verified flags  ******************************");
            this.ComputeVariantValidVerified(fieldValidationData);
            this.LogMessage("***********************End: Compute Variant Valid and Verified flags  ******************************");

            return fieldValidationData;
        }

        /// <summary>
        /// Marks stored results as passed after a field is forced valid and sets their message to
        /// empty. It then clears further results by column if the field is used by at least one
        /// multi-field rule.
        /// </summary>
        private void SetPreviousResultsToRulePassed(RuntimeFieldIdentity forcedValidField)
        {
            // Selects results that already passed with unchanged inputs, plus any result whose
            // inputs include the forced field. Ids are compared after ToLowerInvariant and columns
            // exactly; rows are not compared, so every row of that column matches.
            foreach (var relevantRule in this.previousRuleResults.Values.Where(a => (!a.RuleFailed && !a.InputsChanged) || (a.inputs != null && a.inputs.Exists(fieldId => fieldId.Id.ToLowerInvariant() == forcedValidField.Id.ToLowerInvariant() && fieldId.TableColumn == forcedValidField.TableColumn))))
            {
                relevantRule.RuleFailed = false;
                relevantRule.ErrorMessage = string.Empty;
            }

            var associatedMultiRules = this.GetAssociatedMultiRules(forcedValidField);

            // A field that no multi-field rule uses stops here, so the column-wide pass below only
            // runs for fields used by at least one such rule.
            if (associatedMultiRules.Count == 0)
            {
                return;
            }

            Func<RuleResult, bool> func;

            // For a table cell, every result validated on that column is cleared, whichever rule
            // produced it. For a non-table field, every result with no validated column is
            // cleared.
            if (forcedValidField.IsTableCell())
            {
                func = a => a.ValidatedColumnId == forcedValidField.TableColumn;
            }
            else
            {
                func = a => a.ValidatedColumnId == null;
            }

            foreach (var relevantMultiRuleRuleResult in this.previousRuleResults.Values.Where(func))
            {
                relevantMultiRuleRuleResult.RuleFailed = false;
                relevantMultiRuleRuleResult.ErrorMessage = string.Empty;
            }
        }

        /// <summary>
        /// Collects each multi-field rule whose resolved fields include the given field. A rule
        /// matches when one of its fields has the same id and the same table column.
        /// </summary>
        private ValidatorCollection GetAssociatedMultiRules(RuntimeFieldIdentity field)
        {
            var multiRules = new ValidatorCollection();

            foreach (Validator multiFieldRule in this.GetMultiFieldRules())
            {
                var runtimefieldIdentities = multiFieldRule.GetFieldsBeingUsed().Select(fieldBeingUsed => fieldBeingUsed.Id);
                var runtimeFieldsBeingUsedInMultiRule = this.GetRuntimeFieldsForFieldsBeingUsed(runtimefieldIdentities);
                foreach (RuntimeField fieldBeingUsed in runtimeFieldsBeingUsedInMultiRule)
                {
                    // Fields that do not resolve come back null and are skipped. The break adds
                    // each rule at most once, even if several of its fields match.
                    if (fieldBeingUsed != null && fieldBeingUsed.Id == field.Id && fieldBeingUsed.TableColumn == field.TableColumn)
                    {
                        multiRules.Add(multiFieldRule);
                        break;
                    }
                }
            }

            return multiRules;
        }

        /// <summary>
        /// Fetches a fresh validation summary from document services and passes it to Initialize.
        /// For a folder it fills only FolderValidationSummary, otherwise only
        /// DocumentValidationSummary, so the other part stays null. In both cases it prefers the
        /// loaded data-layer object and falls back to docFolId when none is held.
        /// </summary>
        private void PopulateDocumentOrFolderData()
        {
            var validationSummary = new ValidationSummary(
                                        null,
                                        null);
            if (this.isFolder)
            {
                if (this.dataLayerFolder != null)
                {
                    // The folder call passes the negated isFieldValidation flag for two arguments
                    // and the negated validateAllFields flag for the third; the document calls
                    // pass only the latter.
                    validationSummary.FolderValidationSummary =
                        this.documentServices.GetFolderValidationSummary(
                            this.dataLayerFolder,
                            !this.isFieldValidation,
                            !this.isFieldValidation,
                            !this.validateAllFields);
                }
                else
                {
                    validationSummary.FolderValidationSummary =
                        this.documentServices.GetFolderValidationSummary(
                            this.docFolId,
                            !this.isFieldValidation,
                            !this.isFieldValidation,
                            !this.validateAllFields);
                }
            }
            else
            {
                if (this.dataLayerDocument != null)
                {
                    validationSummary.DocumentValidationSummary =
                        this.documentServices.GetDocumentValidationSummary(this.dataLayerDocument, !this.validateAllFields);
                }
                else
                {
                    validationSummary.DocumentValidationSummary =
                        this.documentServices.GetDocumentValidationSummary(this.docFolId, !this.validateAllFields);
                }
            }

            this.Initialize(
                this.isFolder,
                this.docFolId,
                validationSummary);
        }

        /// <summary>
        /// When all fields are validated, it starts from an empty dictionary, so no earlier result
        /// is reused. Otherwise the previous results are rebuilt from the stream or the text.
        /// </summary>
        private void PopulatePreviousRuleResults(Stream validationResults, string textValidationResults)
        {
            if (this.validateAllFields)
            {
                this.previousRuleResults = new RuleResultDictionary();
            }
            else
            {
                this.previousRuleResults = DeserializePreviousRuleResults(validationResults, textValidationResults);
            }
        }

        /// <summary>
        /// Adds one captured field to the input collection. ExtractionConfident is true when the
        /// caller marks the field as confirmed or the field itself is confident. The first
        /// occurrence of a field or cell wins, and later duplicates are ignored.
        /// </summary>
        private void AddFieldToFieldsToBeValidated(
            bool isConfirmed,
            FieldIdentity field,
            BaseField galtarixBaseField,
            RuntimeFieldDataCollection fieldsToBeValidated)
        {
            // A non-table field is added only when no entry with its id exists yet.
            if (!field.IsTableCell() && fieldsToBeValidated.FirstOrDefault(x => x.Id == field.FieldId) == null)
            {
                fieldsToBeValidated.Add(
                new RuntimeFieldData
                {
                    Id = field.FieldId,
                    Value = galtarixBaseField.Value,
                    ForcedValid = galtarixBaseField.ForcedValid,
                    ExtractionConfident = isConfirmed || galtarixBaseField.ExtractionConfident,
                    Valid = galtarixBaseField.Valid
                });
                return;
            }

            // Table cells are gathered under a single entry with the field's id and type code 4.
            // The table's changed cells hold one entry per distinct column and row.
            var tableFieldForColumn = fieldsToBeValidated.FirstOrDefault(x => x.Id == field.FieldId && x.FieldType == 4);
            if (tableFieldForColumn == null)
            {
                tableFieldForColumn = new RuntimeFieldData();
                tableFieldForColumn.Id = field.FieldId;
                tableFieldForColumn.FieldType = 4;
                tableFieldForColumn.Table = new RuntimeTableField();
                tableFieldForColumn.Table.Rows = new RuntimeTableRowCollection();
                tableFieldForColumn.Table.ChangedCells = new RuntimeTableCellCollection();
                // The first cell seen for a table field creates the table entry and records
                // that cell's column, row, value and flags.
                tableFieldForColumn.Table.ChangedCells.Add(new RuntimeTableCell { Column = field.TableColumn, Row = field.TableRow, Value = galtarixBaseField.Value, Valid = galtarixBaseField.Valid, ExtractionConfident = isConfirmed || galtarixBaseField.ExtractionConfident, ForcedValid = galtarixBaseField.ForcedValid });
                fieldsToBeValidated.Add(tableFieldForColumn);
                return;
            }

            // A cell already recorded for the same column and row keeps the values it was first
            // recorded with.
            var cellInTable = tableFieldForColumn.Table.ChangedCells.FirstOrDefault(x => x.Column == field.TableColumn && x.Row == field.TableRow);

            if (cellInTable == null)
            {
                tableFieldForColumn.Table.ChangedCells.Add(
                    new RuntimeTableCell
                    {
                        Column = field.TableColumn,
                        Row = field.TableRow,
                        Value = galtarixBaseField.Value,
                        Valid = galtarixBaseField.Valid,
                        ExtractionConfident = isConfirmed || galtarixBaseField.ExtractionConfident,
                        ForcedValid = galtarixBaseField.ForcedValid
                    });
            }
        }

        /// <summary>
        /// Returns true as soon as any resolved field used by the rule is a table cell. Null
        /// entries are skipped, and an empty collection gives false.
        /// </summary>
        private bool CheckIfMultiFieldRuleIsColumnValidation(RuntimeFieldCollection runtimeFieldsBeingUsedInMultiRule)
        {
            foreach (var runtimeField in runtimeFieldsBeingUsedInMultiRule)
            {
                if (runtimeField != null && runtimeField.IsTableCell())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Formats every simple field and every table cell in fieldsToBeProcessedForValidation. A
        /// field or cell is skipped when the should-run check fails, or when any non-inline
        /// formatter input names a field that the variant ignores for business rules. Either way a
        /// formatting log message is written.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1101:PrefixLocalCallsWithThis",
            Justification = "Reviewed.")]
        private void RunFormatters(IEnumerable<RuntimeFieldData> fieldsToBeFormatted)
        {
            var fieldFormatters = this.GetFieldFormattersForFields(fieldsToBeFormatted);

            // The loop goes over the helper's own fieldsToBeProcessedForValidation. The argument
            // is used only to choose formatters and in the should-run check.
            foreach (var runtimeField in this.fieldsToBeProcessedForValidation)
            {
                if (runtimeField.FieldType != (short)RuntimeFieldType.TableField)
                {
                    // this is a simple field
                    var captureField = this.GetCaptureField(runtimeField);

                    var shouldRun = this.UpdateValidationDataAndCheckIfFormattingOrSingleFieldRuleShouldRun(
                        FieldValidationType.Format,
                        runtimeField,
                        captureField.FormatterInputs,
                        fieldsToBeFormatted,
                        out var isInputBlankRunForcedValidation);

                    // A non-inline input's value is read as a field id, and the input is checked
                    // as a runtime field with that id; for table cells the cell's row and column
                    // are added to it.
                    if (!shouldRun || captureField.FormatterInputs.Any(input =>
                            input.IsInline == false && input.Value != null &&
                            this.CheckIfFieldIsIgnoredByVariantForBusinessRule(
                                new RuntimeField(input.Value.ToString())) == true) == true)
                    {
                        this.LogFormattingLogMessage(runtimeField, isInputBlankRunForcedValidation, captureField);
                        continue;
                    }

                    // With no formatter id, or an id that matches none of the loaded formatters,
                    // null is passed as the formatter.
                    var formatter = captureField.Formatter != null &&
                                    !string.IsNullOrEmpty(captureField.Formatter.Id)
                                        ? fieldFormatters.FirstOrDefault(x => x.Identity.Id == captureField.Formatter.Id)
                                        : null;
                    var formatResult = this.FormatFieldAndPopulateValues(
                        runtimeField,
                        captureField,
                        formatter);
                    // For a simple field, the formatting result is stored on the runtime field
                    // itself.
                    runtimeField.RuntimeFormattingResult = formatResult;

                    this.LogFormattingLogMessage(runtimeField, isInputBlankRunForcedValidation, captureField);
                }
                else
                {
                    foreach (var tableCell in from row in runtimeField.Table.Rows from cell in row.Cells select cell)
                    {
                        // Each cell is formatted through its own runtime field data object. Its
                        // Value, DateValue and DoubleValue are then written back onto the table
                        // cell together with the result.
                        var tableCellData = this.GetRuntimeFieldDataForCell(runtimeField.Id, tableCell);
                        var captureField = this.GetCaptureField(tableCellData);
                        var shouldRun = this.UpdateValidationDataAndCheckIfFormattingOrSingleFieldRuleShouldRun(
                            FieldValidationType.Format,
                            tableCellData,
                            captureField.FormatterInputs,
                            fieldsToBeFormatted,
                            out var isInputBlankRunForcedValidation);

                        if (!shouldRun || captureField.FormatterInputs.Any(input =>
                                input.IsInline == false && input.Value != null &&
                                this.CheckIfFieldIsIgnoredByVariantForBusinessRule(
                                    new RuntimeField(input.Value.ToString(), tableCellData.TableRow,
                                        tableCellData.TableColumn)) == true) == true)
                        {
                            this.LogFormattingLogMessage(tableCellData, isInputBlankRunForcedValidation, captureField);
                            continue;
                        }

                        var formatter = captureField.Formatter != null &&
                                        !string.IsNullOrEmpty(captureField.Formatter.Id)
                                            ? fieldFormatters.FirstOrDefault(x => x.Identity.Id == captureField.Formatter.Id)
                                            : null;
                        var formatResult =
                            this.FormatFieldAndPopulateValues(
                                tableCellData,
                                captureField,
                                formatter);

                        this.LogFormattingLogMessage(tableCellData, isInputBlankRunForcedValidation, captureField);

                        tableCell.Value = tableCellData.Value;
                        tableCell.DateValue = tableCellData.DateValue;
                        tableCell.DoubleValue = tableCellData.DoubleValue;
                        tableCell.RuntimeFormattingResult = formatResult;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the single-field rules for one field if the should-run check allows, passing null
        /// for the formatter inputs. Returns true only when the rules ran. When skipped,
        /// tableColumnSumInputs and the logged rule stay null. A validation log message is written
        /// in both cases.
        /// </summary>
        private bool RunSingleFieldRule(
            string sessionId, RuntimeFieldData runtimeField, IEnumerable<RuntimeFieldData> fieldsToBeValidated, out RuntimeFieldCollection tableColumnSumInputs)
        {
            var shouldRun = this.UpdateValidationDataAndCheckIfFormattingOrSingleFieldRuleShouldRun(
                    FieldValidationType.SingleFieldBusinessRule,
                    runtimeField,
                    null,
                    fieldsToBeValidated,
                    out var isInputBlankRunForcedValidation);

            var ruleResultsLogged = false;
            ValidatorIdentity ruleLogged = null;
            tableColumnSumInputs = null;

            if (shouldRun)
            {
                this.ValidateSingleFieldRules(
                    sessionId,
                    runtimeField,
                    out ruleLogged,
                    out tableColumnSumInputs);
                ruleResultsLogged = true;
            }

            this.LogSingleFieldValidationLogMessage(
                runtimeField,
                isInputBlankRunForcedValidation,
                ruleResultsLogged,
                ruleLogged);

            return ruleResultsLogged;
        }
    }
}
