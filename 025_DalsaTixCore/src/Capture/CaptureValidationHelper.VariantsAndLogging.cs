/*
 * Decides which fields need their first formatting run, works out how document and activity
 * variants affect field validity and verification, logs formatting and validation runs, and loads
 * the state everything else reads. Initialize fills AllFields, the system-field lookup, the folder
 * or document type, the data layer object, the document variant and, for field validation, the
 * previous rule results. ComputeVariantValidVerified reads documentTypeVariant, allFields and
 * fieldsToBeProcessedForValidation to mark ignored but valid fields as verified, then calls
 * ComputeActivityVariantValidity to record one validity and one verification flag per activity
 * variant. The ignore checks all treat system fields and a missing variant as "not ignored". Each
 * logging helper returns at once unless isLogConfigured is set.
 */
namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Capture.Extensions;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Enumerations;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.ThinClient.DocumentServices;

    using DocumentTypeVariant = Model.Capture.Variant.DocumentTypeVariant;
    using ValidatorIdentity = Model.Capture.Validation.ValidatorIdentity;
    using Validator = Model.Capture.Validation.Validator;
    using ValidatorIdentityCollection = DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection;
    using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
    using FolderValidationSummary = DalsaTix.Core.Model.Capture.Validation.FolderValidationSummary;
    using DocumentValidationSummary = DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary;

    /// <summary>
    /// Provides a set of helper methods for runtime field validation.
    /// </summary>
    public partial class CaptureValidationHelper
    {
        /// <summary>
        /// Runs formatters for associated fields.
        /// </summary>
        /// <param name="runtimeFieldsBeingUsed">The runtime fields being used.</param>
        private void RunFormattersForAssociatedFieldsForFirstTime(IEnumerable<RuntimeField> runtimeFieldsBeingUsed)
        {
            // Collects the fields that have no previous single-field result; a table field here
            // carries only those of its cells that still need first-time formatting.
            RuntimeFieldDataCollection runtimeFieldsToBeFormattedForFirstTime = new RuntimeFieldDataCollection();
            foreach (RuntimeField runtimeFieldBeingUsed in runtimeFieldsBeingUsed)
            {
                // Fields that are not in fieldsToBeProcessedForValidation are skipped, so nothing
                // outside the current validation set is formatted.
                RuntimeFieldData runtimeFieldDataAssociatedToFormatter = fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == runtimeFieldBeingUsed.Id);
                if (runtimeFieldDataAssociatedToFormatter == null)
                    continue;

                // Three cases follow: a non-table field, a whole table referenced by its id, and a
                // single cell of a table field.
                if (runtimeFieldDataAssociatedToFormatter.FieldType != Galtarix.CEBPM.DataLayer.Api.ContentProperty.eFieldType.CPT_TABLE)
                {
                    // A null previous Single result means this field has no recorded formatting or
                    // single-field outcome yet, so the whole field is queued.
                    if (GetFormattingOrSingleFieldPreviousRuleResult(FieldValidationType.Single, runtimeFieldBeingUsed) == null)
                    {
                        runtimeFieldsToBeFormattedForFirstTime.Add(runtimeFieldDataAssociatedToFormatter);
                    }
                }
                else if (runtimeFieldDataAssociatedToFormatter.FieldType == Galtarix.CEBPM.DataLayer.Api.ContentProperty.eFieldType.CPT_TABLE && !runtimeFieldBeingUsed.IsTableCell())
                {
                    // Flattens every row into its cells and keeps only the cells with no previous
                    // Single result, looked up per cell through a RuntimeField built from the
                    // table id and the cell's row and column. The query is lazy, so these lookups
                    // run again each time it is enumerated.
                    IEnumerable<RuntimeTableCell> cells = runtimeFieldDataAssociatedToFormatter.Table.Rows.SelectMany(row => row.Cells, (row, cell) => new { Row = row, Cell = cell })
                   .Where(a => GetFormattingOrSingleFieldPreviousRuleResult(FieldValidationType.Single, new RuntimeField(runtimeFieldBeingUsed.Id, a.Cell.Row, a.Cell.Column)) == null)
                   .Select(a => a.Cell);

                    if (cells.Count() > 0)
                    {
                        // Gets a table entry for this id from the collection and adds only the
                        // pending cells to it, rather than queuing the whole table.
                        RuntimeFieldData runtimeFieldDataIngtoWhichTableCellsProcessedForFormattingForFirstTime = runtimeFieldsToBeFormattedForFirstTime.AddUniqueTableField(runtimeFieldBeingUsed.Id);
                        runtimeFieldDataIngtoWhichTableCellsProcessedForFormattingForFirstTime.Table.AddUniqueCells(cells);
                        runtimeFieldsToBeFormattedForFirstTime.Add(runtimeFieldDataIngtoWhichTableCellsProcessedForFormattingForFirstTime);
                    }
                }
                else
                {
                    // Reaching this branch means the field is a table and the runtime field points
                    // at one cell, so the previous result is checked for that cell alone.
                    if (GetFormattingOrSingleFieldPreviousRuleResult(FieldValidationType.Single, runtimeFieldBeingUsed) == null)
                    {
                        RuntimeFieldData runtimeFieldDataAssociatedToFormatterCell = runtimeFieldsToBeFormattedForFirstTime.AddUniqueTableField(runtimeFieldBeingUsed.Id);
                        List<RuntimeTableCell> cells = new List<RuntimeTableCell>();
                        // The queued cell is built from the runtime field's own row and column, so
                        // only the referenced cell is formatted.
                        cells.Add(new RuntimeTableCell { Column = runtimeFieldBeingUsed.TableColumn, Row = runtimeFieldBeingUsed.TableRow });
                        runtimeFieldDataAssociatedToFormatterCell.Table.AddUniqueCells(cells);
                        runtimeFieldsToBeFormattedForFirstTime.Add(runtimeFieldDataAssociatedToFormatterCell);
                    }
                }
            }

            // RunFormatters is called only when at least one field or cell was never formatted
            // before.
            if (runtimeFieldsToBeFormattedForFirstTime.Count() > 0)
            {
                // All other fields never formatted and hence should be formatted for the first time
                RunFormatters(runtimeFieldsToBeFormattedForFirstTime);
            }
        }

        /// <summary>
        /// Computes the variant valid verified.
        /// </summary>
        /// <param name="fieldValidationData">The field validation data.</param>
        private void ComputeVariantValidVerified(FieldValidationData fieldValidationData)
        {
            // Without a document variant there is nothing to ignore, so no verified marks are
            // added and the activity variant states are not computed.
            if (documentTypeVariant == null)
            {
                return;
            }

            foreach (RuntimeFieldData runtimeField in allFields)
            {
                // A field is marked verified automatically only if it isn't verified yet, the
                // document variant ignores it, and its validation items show it as valid. An
                // ignored field with a failed rule stays unverified.
                if (!runtimeField.Verified && CheckIfFieldIsIgnoredByVariant(runtimeField) &&
                    IsFieldValidBasedOnValidationItems(fieldValidationData, runtimeField))
                {
                    // The dictionary is created lazily, so FieldsVerified stays null when no field
                    // qualifies.
                    if (fieldValidationData.FieldsVerified == null)
                    {
                        fieldValidationData.FieldsVerified = new Dictionary<FieldIdentity, bool>();
                    }

                    // The key is the field id plus table row and column; Dictionary.Add throws if
                    // the same identity appears twice in allFields.
                    fieldValidationData.FieldsVerified.Add(new FieldIdentity(runtimeField.Id, runtimeField.TableRow, runtimeField.TableColumn), true);
                }
            }

            // Activity variant states are computed after the verified marks have been added.
            ComputeActivityVariantValidity(fieldValidationData);
        }

        /// <summary>
        /// Computes the activity variant validity.
        /// </summary>
        /// <param name="fieldValidationData">The field validation data.</param>
        private void ComputeActivityVariantValidity(FieldValidationData fieldValidationData)
        {
            // Returns before the dictionaries are created, so their earlier values stay as they
            // were.
            if (documentTypeVariant == null || documentTypeVariant.ActivityVariants == null)
            {
                return;
            }

            // Each call replaces both dictionaries; they are keyed by activity variant name
            // without regard to case, so two names that differ only in case make the Add calls
            // below throw.
            fieldValidationData.ActivityVariantValidityStates = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            fieldValidationData.ActivityVariantVerificationStates = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            foreach (DocumentTypeActivityVariant activityVariant in documentTypeVariant.ActivityVariants)
            {
                string actVarName = activityVariant.ActivityVariantIdentity.Name;
                // Both flags start true and are only ever cleared through the &= steps inside the
                // lambda.
                bool docIsValidForActivityVariant = true;
                bool docIsVerifiedForActivityVariant = true;

                // The lambda updates the two flags for the current activity variant, checking each
                // field that its IgnoredFields list does not ignore. A null IgnoredFields falls
                // back to the document variant's list in the called overload.
                Action<RuntimeFieldDataCollection> checkValidityForFields = (fields) =>
                {
                    foreach (RuntimeFieldData runtimeField in fields)
                    {
                        if (!this.CheckIfFieldIsIgnoredByVariant(runtimeField, activityVariant.IgnoredFields))
                        {
                            bool fieldIsValid = IsFieldValidBasedOnValidationItems(fieldValidationData, runtimeField);
                            docIsValidForActivityVariant &= fieldIsValid;
                            // Verification needs both validity and the field's Verified flag; a
                            // valid but unverified field clears only the verification flag.
                            docIsVerifiedForActivityVariant &= (fieldIsValid && runtimeField.Verified);

                            if (!docIsValidForActivityVariant)
                            {
                                // break out of the loop, validation is failed for this variant.
                                Logger.Log(DalsaTix.Common.Logging.LogMessage.DocumentValidationFailedForVariant, LogCategory.Extended, actVarName, runtimeField.Name, runtimeField.TableRow, runtimeField.TableColumn);
                                // The break ends only the current collection's loop. Because the
                                // validity flag stays false, a later call stops at its first
                                // non-ignored field and logs again.
                                break;
                            }
                        }
                    }
                };

                RuntimeFieldDataCollection fieldsWithTable = new RuntimeFieldDataCollection();
                RuntimeFieldDataCollection nonTableFields = new RuntimeFieldDataCollection();

                // A field counts as a table only if it has at least one row; a table without rows
                // is checked as an ordinary field.
                foreach (RuntimeFieldData runtimeField in fieldsToBeProcessedForValidation)
                {
                    if (runtimeField.Table != null && runtimeField.Table.Rows != null && runtimeField.Table.Rows.Any())
                    {
                        fieldsWithTable.Add(runtimeField);
                    }
                    else
                    {
                        nonTableFields.Add(runtimeField);
                    }
                }

                foreach (RuntimeFieldData tableField in fieldsWithTable)
                {
                    // A table whose own rule failed is skipped here, so its cells add nothing to
                    // the variant's validity or verification.
                    if (!tableField.RuntimeFieldValidationData.RuleFailed)
                    {
                        RuntimeFieldDataCollection cellFields = new RuntimeFieldDataCollection();

                        foreach (RuntimeTableRow row in tableField.Table.Rows)
                        {
                            foreach (RuntimeTableCell cell in row.Cells)
                            {
                                // Each cell becomes its own RuntimeFieldData, so per-cell
                                // validity, Verified flags and cell-level ignore rules all apply.
                                cellFields.Add(this.GetRuntimeFieldDataForCell(tableField.Id, cell));
                            }
                        }

                        checkValidityForFields.Invoke(cellFields);

                        // Validation data items are filled only for the variant currently in use,
                        // and only while that variant is still valid after this table.
                        if (docIsValidForActivityVariant && currentActivityVariant == actVarName)
                        {
                            this.PopulateFieldValidationDataItem(tableField, fieldValidationData.FieldValidationDataItems);
                        }
                    }
                }

                // Non-table fields are checked only when every table check so far left the variant
                // valid; otherwise the variant is already invalid.
                if (docIsValidForActivityVariant)
                {
                    checkValidityForFields.Invoke(nonTableFields);
                }

                if (docIsValidForActivityVariant)
                {
                    Logger.Log(DalsaTix.Common.Logging.LogMessage.VariantHasValidDocument, LogCategory.Extended, actVarName);
                }

                // One entry per activity variant in both dictionaries, whatever the outcome.
                fieldValidationData.ActivityVariantValidityStates.Add(actVarName, docIsValidForActivityVariant);
                fieldValidationData.ActivityVariantVerificationStates.Add(actVarName, docIsVerifiedForActivityVariant);
            }
        }

        /// <summary>
        /// Gets the document type variant.
        /// </summary>
        /// <param name="documentTypeVariantIdentity">The document variant type identity.</param>
        /// <returns>Returns document type variant.</returns>
        private DocumentTypeVariant GetDocumentTypeVariant(IDocumentTypeVariantIdentity documentTypeVariantIdentity)
        {
            // A missing identity, an empty id or a version whose absolute value is below 0.1 (for
            // example 0 or 0.05) all mean "no variant", and null is returned.
            if (documentTypeVariantIdentity == null || string.IsNullOrEmpty(documentTypeVariantIdentity.Id) || Math.Abs(documentTypeVariantIdentity.Version) < 0.1)
            {
                return null;
            }

            var variantIdentity = new VariantIdentity();
            variantIdentity.Id = documentTypeVariantIdentity.Id;
            variantIdentity.Version = documentTypeVariantIdentity.Version;
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
            // The variant is looked up in the configuration cache by id and version; the result
            // can be null if the cache has no match.
            return captureConfigurationReader.GetDocumentTypeVariantFromCache(variantIdentity);
        }

        /// <summary>
        /// Checks whether a field is ignored by variant.
        /// </summary>
        /// <param name="runtimeField">The field to check whether it is ignored.</param>
        /// <param name="tableCell">The table cell to check whether the field is ignored.</param>
        /// <returns>True if field is ignored, else false.</returns>
        private bool CheckIfFieldIsIgnoredByVariant(RuntimeField runtimeField, RuntimeTableCell tableCell)
        {
            // Builds a cell-level runtime field from the table id and the cell's column and row,
            // then checks it against the document variant's ignored fields.
            return this.CheckIfFieldIsIgnoredByVariant(new RuntimeField { Id = runtimeField.Id, TableColumn = tableCell.Column, TableRow = tableCell.Row, }, ignoredFields: null);
        }

        /// <summary>
        /// Checks whether the field should be ignored for the business rule
        /// </summary>
        /// <param name="runtimeField">The runtime field</param>
        /// <returns>Boolean indicating whether the field should be ignored or not</returns>
        private bool CheckIfFieldIsIgnoredByVariantForBusinessRule(RuntimeField runtimeField)
        {
            // System fields are never ignored for business rules, and nothing is ignored when
            // there is no document variant.
            if (documentTypeVariant == null || documentOrFolderSystemFields.GetValue(runtimeField.Id) != null)
            {
                return false;
            }

            string fieldId = runtimeField.Id;
            // Keeps the text before the first underscore and then splits it on dots; for example
            // "T.C_2" becomes "T.C", giving table "T" and field "C".
            fieldId = fieldId.Split('_')[0];
            string[] fieldIdSplits = fieldId.Split('.');
            string tableId = null;

            // A dotted id is treated as table then field and checked straight against the document
            // variant's ignored fields; any parts after the second dot are dropped.
            if (fieldIdSplits.Length > 1)
            {
                tableId = fieldIdSplits[0];
                fieldId = fieldIdSplits[1];
                return CheckIfFieldIsIgnoredByVariant(fieldId, tableId, documentTypeVariant.IgnoredFields);
            }

            // An id without a dot is checked as a plain field, using the underscore-trimmed id
            // with the original row and column.
            return this.CheckIfFieldIsIgnoredByVariant(new RuntimeField { Id = fieldId, TableColumn = runtimeField.TableColumn, TableRow = runtimeField.TableRow }, ignoredFields: null);
        }

        /// <summary>
        /// Checks if field is ignored by variant.
        /// </summary>
        /// <param name="runtimeField">The runtime field.</param>
        /// <param name="ignoredFields">The ignored fields.</param>
        /// <returns><c>true</c> if field is ignored, <c>false</c> otherwise.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        private bool CheckIfFieldIsIgnoredByVariant(RuntimeField runtimeField, IList<VariantField> ignoredFields = null)
        {
            // Same rule as the business-rule check: system fields and a missing variant are never
            // ignored.
            if (documentTypeVariant == null || documentOrFolderSystemFields.GetValue(runtimeField.Id) != null)
            {
                return false;
            }

            // Callers that pass no list get the document variant's ignored fields; the activity
            // variant check passes its own list.
            if (ignoredFields == null)
            {
                ignoredFields = documentTypeVariant.IgnoredFields;
            }

            CaptureField captureField = GetCaptureField(runtimeField);
            string fieldId = runtimeField.Id;
            string tableId = null;
            // For a table or a table cell, the runtime id becomes the table id and the capture
            // field's identity id becomes the field id. If no capture field is found, tableId
            // stays null and the id is checked as a plain field.
            if (captureField != null && (captureField.FieldType == CaptureFieldType.Table || runtimeField.IsTableCell()))
            {
                tableId = fieldId;
                fieldId = captureField.Identity.Id;
            }

            // The final decision is made by the overload that compares the field and table ids
            // with the ignored list.
            return CheckIfFieldIsIgnoredByVariant(fieldId, tableId, ignoredFields);
        }

        /// <summary>
        /// Logs the internal message in the internal log
        /// </summary>
        /// <param name="message">The message</param>
        private void LogMessage(string message)
        {
            // Internal messages are dropped when logging isn't configured.
            if (!isLogConfigured)
            {
                return;
            }

            Logger.LogMessage(message);
        }

        /// <summary>
        /// Log formatting log message.
        /// </summary>
        /// <param name="runtimeField">The runtimeField instance </param>
        /// <param name="isFieldBeingValidated">If field is being validated</param>
        /// <param name="captureField">The capture field.</param>
        private void LogFormattingLogMessage(RuntimeFieldData runtimeField, bool isFieldBeingValidated, CaptureField captureField)
        {
            if (!isLogConfigured)
            {
                return;
            }

            // The capture field must not be null here; a missing formatter is logged with an empty
            // id and name, and the value is turned into text with the current culture.
            FormatterIdentity formatterIdentity = captureField.Formatter;
            Logger.Log(DalsaTix.Common.Logging.LogMessage.FieldFormattingExecutionInfo, LogCategory.Extended, runtimeField.Id, runtimeField.TableRow, runtimeField.TableColumn, runtimeField.Name, isFieldBeingValidated, (formatterIdentity != null ? formatterIdentity.Id : string.Empty), (formatterIdentity != null ? formatterIdentity.Name : string.Empty), runtimeField.RuntimeFieldValidationData.RuleFailed, runtimeField.RuntimeFieldValidationData.ErrorMessage, Convert.ToString(runtimeField.Value, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Logs the validation run message.
        /// </summary>
        /// <param name="runtimeField">The runtimeField instance</param>
        /// <param name="isFieldBeingValidated">If field is being validated</param>
        /// <param name="ruleRan">if set to <c>true</c> rule is ran.</param>
        /// <param name="failedValidator">The failed validator.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        private void LogSingleFieldValidationLogMessage(RuntimeFieldData runtimeField, bool isFieldBeingValidated, bool ruleRan, ValidatorIdentity failedValidator = null)
        {
            if (!isLogConfigured)
            {
                return;
            }

            // When the rule did not run, an empty collection is used, so no validator names are
            // logged. When it did, GetCaptureField must return a capture field.
            DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection validators = ruleRan ? GetCaptureField(runtimeField).Validators : new ValidatorIdentityCollection();
            string validatorsSeperated = string.Empty;

            if (validators != null)
            {
                foreach (ValidatorIdentity validator in validators)
                {
                    // Names are joined with ", ". After a failure with a known failed validator,
                    // the list stops at that validator: for validators A, B and C with B failed,
                    // it reads "A, B".
                    validatorsSeperated += validator.Name + ", ";

                    // Break, if we have reached a failed validator.
                    if (runtimeField.RuntimeFieldValidationData.RuleFailed && failedValidator != null && failedValidator.Id == validator.Id)
                    {
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(validatorsSeperated))
            {
                // Removes the trailing ", " left by the loop; the check skips the empty case,
                // where Substring would fail.
                validatorsSeperated = validatorsSeperated.Substring(0, validatorsSeperated.Length - 2);
            }

            Logger.Log(DalsaTix.Common.Logging.LogMessage.SingleValidationExecutionInfo, LogCategory.Extended, runtimeField.Id, runtimeField.TableRow, runtimeField.TableColumn, runtimeField.Name, isFieldBeingValidated, ruleRan, runtimeField.RuntimeFieldValidationData.RuleFailed, runtimeField.RuntimeFieldValidationData.ErrorMessage, runtimeField.RuntimeFieldValidationData.MakeFieldValid, validatorsSeperated);
        }

        /// <summary>
        /// Logs the validation run message.
        /// </summary>
        /// <param name="validationType">Validation Type.</param>
        /// <param name="multiRule">Multi rule.</param>
        /// <param name="rowBeingValidated">Current validation running row.</param>
        /// <param name="canMakeExctractionCertain">if set to <c>true</c> [can runtime try to make data extraction certain].</param>
        /// <param name="inputsChanged">if set to <c>true</c> [inputs changed].</param>
        /// <param name="ruleFailedForAssociatedFields">if set to <c>true</c> [rule failed for associated fields].</param>
        /// <param name="ruleRan">if set to <c>true</c> rule is ran.</param>
        /// <param name="validationResult">Validation result.</param>
        private void LogMultiFieldValidationLogMessage(FieldValidationType validationType, Validator multiRule, int rowBeingValidated, bool canMakeExctractionCertain, bool inputsChanged, bool ruleFailedForAssociatedFields, bool ruleRan, ValidationResult validationResult)
        {
            if (!isLogConfigured)
            {
                return;
            }

            // A null validation result is logged as valid with an empty error message.
            Logger.Log(DalsaTix.Common.Logging.LogMessage.MultiValidationExecutionInfo, LogCategory.Extended, multiRule.Identity.Id, multiRule.Identity.Name, false, rowBeingValidated, canMakeExctractionCertain, inputsChanged, ruleFailedForAssociatedFields, ruleRan, validationResult == null ? true : validationResult.IsValid, validationResult == null ? string.Empty : validationResult.ErrorMessage);
        }

        /// <summary>
        /// Logs the is valid application log message.
        /// </summary>
        /// <param name="runtimeField">The runtimeField instance</param>
        /// <param name="finalResult">The final result.</param>
        private void LogIsValidApplicationLogMessage(RuntimeFieldData runtimeField, ValidationResult finalResult)
        {
            if (!isLogConfigured)
            {
                return;
            }

            // Logs every input that feeds a field's final validity next to the final result, so
            // the decision can be traced in one entry.
            Logger.Log(DalsaTix.Common.Logging.LogMessage.DetailedValidationInfo, LogCategory.Extended, runtimeField.Id, runtimeField.TableRow, runtimeField.TableColumn, runtimeField.Name, runtimeField.ForcedValid, runtimeField.AlwaysValid, runtimeField.RuntimeFieldValidationData.RuleFailed, this.IsCheckForExtractionConfident, runtimeField.ExtractionConfident, runtimeField.RuntimeFieldValidationData.MakeFieldValid, runtimeField.Valid, runtimeField.ErrorDescription, finalResult.IsValid, finalResult.ErrorMessage);
        }

        /// <summary>
        /// Gets the name of the field from field identity instance.
        /// </summary>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="forFolder">if set to <c>true</c> [for folder].</param>
        /// <returns>Returns field display name</returns>
        private string GetFieldName(FieldIdentity fieldIdentity, bool forFolder)
        {
            // A table cell is named by its capture field's display name, looked up in the folder
            // or document configuration depending on forFolder; an unknown cell gives an empty
            // string.
            if (fieldIdentity.IsTableCell())
            {
                CaptureField captureField = GetCaptureField(new RuntimeField { Id = fieldIdentity.FieldId, TableColumn = fieldIdentity.TableColumn, TableRow = fieldIdentity.TableRow }, forFolder);
                if (captureField == null)
                {
                    return string.Empty;
                }

                return captureField.DisplayName;
            }

            // A plain field is named from the matching entry in fieldsToBeProcessedForValidation,
            // and an empty string is returned when there is none.
            RuntimeFieldData runtimeField = fieldsToBeProcessedForValidation.FirstOrDefault(x => x.Id == fieldIdentity.FieldId);
            if (runtimeField == null)
            {
                return string.Empty;
            }

            return runtimeField.Name;
        }

        private void Initialize(FolderValidationSummary folderValidationSummary, DocumentValidationSummary documentValidationSummary)
        {
            // Only the summary that matches isFolder is read; the other argument is not used.
            if (isFolder)
            {
                AllFields = folderValidationSummary.Fields;
                documentOrFolderSystemFields = ConvertSystemFieldsCollectionToDictionary(folderValidationSummary.SystemFields);
                CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                // The folder branch loads a folder type and does not set documentTypeVariant.
                folderType = captureConfigurationReader.GetFolderTypeFromCache(folderValidationSummary.FolderType);
                dataLayerFolder = folderValidationSummary.DataLayerFolder;
                if (isFieldValidation)
                {
                    // Previous rule results, including text results, are loaded only when
                    // isFieldValidation is set.
                    this.PopulatePreviousRuleResults(folderValidationSummary.ValidationResults, folderValidationSummary.TextValidationResults);
                }
            }
            else
            {
                AllFields = documentValidationSummary.Fields;
                documentOrFolderSystemFields = ConvertSystemFieldsCollectionToDictionary(documentValidationSummary.SystemFields);
                CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                documentType = captureConfigurationReader.GetDocumentTypeFromCache(documentValidationSummary.DocumentType.Identity, true);
                dataLayerDocument = documentValidationSummary.DataLayerDocument;
                // The document variant is resolved only when the summary carries a data layer
                // document.
                if (documentValidationSummary.DataLayerDocument != null)
                {
                    documentTypeVariant = GetDocumentTypeVariant(documentValidationSummary.DataLayerDocument.DocumentTypeVariantIdentity);
                }

                if (isFieldValidation)
                {
                    this.PopulatePreviousRuleResults(documentValidationSummary.ValidationResults, documentValidationSummary.TextValidationResults);
                }
            }

            // Runs after either branch, once AllFields and the system fields for this folder or
            // document have been set.
            PopulateAlwaysValidForFields();
        }
    }
}
