/*
 * Carries out the batch edits of the capture runtime: splitting and moving documents, creating,
 * deleting and moving folders, swapping sheet sides, confirming types, and overriding or restoring
 * problems. Most edits first save pending field changes through the IThinClientService, then call
 * the matching service operation, then rerun review or validation checks according to the
 * session's activity type. Field confirmation, forced validity and change validation share one
 * sequence. GetChangesType classifies the ChangeContainer, and a CaptureValidationHelper is built
 * inside a ReportingCallModeScope. The helper is initialized for the folder or the document side
 * and validates it, and UpdateFieldValidationData writes the results back before post-validation.
 * CallTransferBinary sends a buffered binary to a linked server with retries, and the remaining
 * helpers filter document types for manual classification and copy classification group details
 * into session data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.LinkedServers;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using Galtarix.TaldeRo.DocumentServices.Api;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using Document = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DocumentTypeIdentity = DalsaTix.Core.Model.Capture.DocumentTypeIdentity;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        #region Private Methods

        #region Edit Methods

        #region HandleEditMessage Support

        /// <summary>
        /// Splits a document at pageIndex. It first registers the XML of the document's own type
        /// and of the default type with the service, so both are known when the split runs. The
        /// incoming result argument is replaced by the service's return value. When
        /// preserveDocumentType is set, hidden-field selectors from the destination document's
        /// variant are attached, and they are applied only after any review validation.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "ok")]
        private BatchEditResults SplitDocument(string sessionId, ReportingData reportingData, CommonInfo coreCommonInfo, string documentId, int pageIndex, object changeContainer, BatchEditResults result, IThinClientService tc, bool preserveDocumentType)
        {
            // Only the DocumentTypeXmlMap of this object is used below, and it is replaced with a
            // new dictionary, so any map it arrived with is discarded.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo galtarixCommonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            Document document = tc.GetDocument(documentId);

            DocumentTypeIdentity documentTypeIdentity1 = new DocumentTypeIdentity
            {
                Id = document.TypeId,
                Version = document.TypeVersion
            };

            // The lookup uses the document's exact type id and version, so the XML sent matches
            // the version the document carries rather than the latest one.
            DocumentType documentType1 = new CaptureConfigurationReader().GetDocumentTypeFromCache(documentTypeIdentity1, true);

            galtarixCommonInfo.DocumentTypeXmlMap = new Dictionary<string, string>();

            // need to add the document types for the document being split
            galtarixCommonInfo.DocumentTypeXmlMap[document.TypeName] = XmlConverter.ConvertToXml(documentType1);


            // need to add the default document type to the doc type map as well
            DocumentType defaultDocumentType = GetDefaultDocumentType();
            // Keyed by type name: if the document's own type has the same name as the default
            // type, this entry overwrites the one added just above.
            galtarixCommonInfo.DocumentTypeXmlMap[defaultDocumentType.Name] = GetDefaultDocumentTypeXml();

            // Order matters here: pending edits are saved first, the type map is sent next, and
            // only then is the split requested, so the split works on current field values with
            // both types registered.
            SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);
            tc.UpdateDocumentTypeXmlMap(galtarixCommonInfo.DocumentTypeXmlMap);
            // The caller's result is replaced. Its DestinationResult document is the one checked
            // for hidden fields below and, in review, validated alongside the source document.
            result = tc.SplitDocument(documentId, pageIndex, preserveDocumentType);
            Document documentToHideFieldValues = null;
            IList<HiddenFieldSelector> hiddenFields = null;

            // Hidden fields are computed only when the type was preserved and the split returned a
            // destination document. Otherwise both locals stay null and the hiding step at the end
            // is skipped.
            if (preserveDocumentType && result.DestinationResult != null && result.DestinationResult.Document != null)
            {
                documentToHideFieldValues = result.DestinationResult.Document;
                VariantInfo variantInfo = documentToHideFieldValues.VariantInfo;
                // A variant is resolved only when its name and id are non-empty and its version is
                // non-zero. For example, a variant with Version 0 is skipped and no selectors are
                // attached.
                if (variantInfo != null && !string.IsNullOrEmpty(variantInfo.Name) && !string.IsNullOrEmpty(variantInfo.Id) && variantInfo.Version != 0)
                {
                    DocumentTypeVariant documentTypeVariant = DocumentTypeVariantReader.GetDocumentTypeVariant(
                        new VariantIdentity { Id = variantInfo.Id, Name = variantInfo.Name, Version = variantInfo.Version });

                    // The session's current activity variant is passed together with the document
                    // type variant to work out which fields to hide.
                    string currentVariantFromSdk = tc.GetSessionActivityVariant();
                    hiddenFields = this.GetHiddenFields(documentTypeVariant, currentVariantFromSdk);
                    // Attaching the selectors and hiding the values are separate steps. The hiding
                    // waits until after the review checks below.
                    documentToHideFieldValues.HiddenFields = hiddenFields;
                }
            }
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review)
            {
                // In review, the source document and the document produced by the split are both
                // revalidated, then the folder, so the explicit errors reflect the new page
                // layout.
                this.ValidateDocumentForReview(sessionId, documentId, tc);

                this.ValidateDocumentForReview(sessionId, ((FieldContainer)result.DestinationResult.Document).Id, tc);

                this.ValidateFolderForReview(sessionId, tc);
            }
            //hide the snippets
            if (documentToHideFieldValues != null && hiddenFields != null)
            {
                // This is the same object held in result.DestinationResult.Document, so the caller
                // receives the returned result with the hidden fields already applied.
                documentToHideFieldValues.HideFieldValues(hiddenFields);
            }
            return result;
        }

        /// <summary>
        /// Saves pending edits and moves the document to destinationFolderId at insertIndex. In
        /// review, the folder is revalidated only when the source folder returned by the move
        /// differs from the destination. A reorder within the same folder skips that step.
        /// </summary>
        private BatchEditResults MoveDocument(
            string sessionId, CommonInfo coreCommonInfo, string documentId, string destinationFolderId, int insertIndex,
            object changeContainer, BatchEditResults result, IThinClientService tc)
        {
            SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);
            result = tc.MoveDocument(documentId, destinationFolderId, insertIndex);
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review && result.SourceResult.Folder.Id != destinationFolderId)
            {
                this.ValidateFolderForReview(sessionId, tc);
            }
            return result;
        }

        /// <summary>
        /// Creates an empty folder, passing -1 as the position argument unchanged. Unlike most
        /// edits here, it takes no change container and saves nothing first. The review and
        /// validation checks are independent: review sessions revalidate folders for review, and
        /// validation sessions validate the folder returned in SourceResult.
        /// </summary>
        private BatchEditResults CreateFolder(string sessionId, CommonInfo coreCommonInfo, string folderId,
            BatchEditResults result, IThinClientService tc)
        {
            result = tc.CreateEmptyFolder(folderId, -1);
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review)
            {
                this.ValidateFolderForReview(sessionId, tc);
            }
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Validation)
            {
                this.ValidateFolder(sessionId, result.SourceResult.Folder, tc);
            }
            return result;
        }

        /// <summary>
        /// Saves pending edits before deleting, so changes made before the delete are not left
        /// unsaved. Review sessions then revalidate the folders.
        /// </summary>
        private BatchEditResults DeleteFolder(string sessionId, CommonInfo coreCommonInfo, string folderId,
            object changeContainer, BatchEditResults result, IThinClientService tc)
        {
            SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);
            result = tc.DeleteFolder(folderId);
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review)
            {
                this.ValidateFolderForReview(sessionId, tc);
            }
            return result;
        }

        /// <summary>
        /// Moves a folder without saving pending changes first. In review, the folders are
        /// revalidated after every move, including one within the same parent.
        /// </summary>
        private BatchEditResults MoveFolder(string sessionId, CommonInfo coreCommonInfo, string folderId, string destinationFolderId,
            int insertIndex, BatchEditResults result, IThinClientService tc)
        {
            result = tc.MoveFolder(folderId, destinationFolderId, insertIndex);
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review)
            {
                this.ValidateFolderForReview(sessionId, tc);
            }
            return result;
        }

        /// <summary>
        /// Saves edits, swaps the front and back sides of sheetId within documentId, and in review
        /// revalidates only that document.
        /// </summary>
        private BatchEditResults SwapFrontAndBackSides(string sessionId, CommonInfo coreCommonInfo, string documentId, string sheetId, object changeContainer, BatchEditResults result, IThinClientService tc)
        {
            SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);
            result = tc.SwapFrontAndBackSides(documentId, sheetId);
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review)
            {
                this.ValidateDocumentForReview(sessionId, documentId, tc);
            }
            return result;
        }

        /// <summary>
        /// Marks the document's type as confirmed after saving pending edits, passing null as the
        /// second argument. Nothing is returned, so callers get no edit result from this step.
        /// </summary>
        private void ConfirmDocumentType(string sessionId, string documentId, object changeContainer, CommonInfo coreCommonInfo, IThinClientService tc)
        {
            SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);
            tc.SetDocumentTypeAsConfirmed(documentId, null);
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review)
            {
                this.ValidateDocumentForReview(sessionId, documentId, tc);
            }
        }

        /// <summary>
        /// Restores the document's problem state without saving pending changes first, then
        /// revalidates the document in review sessions.
        /// </summary>
        private void RestoreDocumentProblem(string sessionId, string documentId, CommonInfo coreCommonInfo, IThinClientService tc)
        {
            tc.RestoreDocumentProblem(documentId);
            //write explicit validation errors to the transfer binary server
            if (coreCommonInfo.ActivityType == (int)CaptureActivityType.Review)
            {
                this.ValidateDocumentForReview(sessionId, documentId, tc);
            }
        }

        /// <summary>
        /// Unlike the document-level methods, this one revalidates the folders for review without
        /// checking the activity type. The folderId is used only for the override call.
        /// </summary>
        private void OverrideFolderProblem(string sessionId, string folderId, IThinClientService tc)
        {
            tc.OverrideFolderProblem(folderId);
            //write explicit validation errors to the transfer binary server
            this.ValidateFolderForReview(sessionId, tc);

        }

        /// <summary>
        /// Same shape as OverrideFolderProblem: the restore is followed by an unconditional folder
        /// review check.
        /// </summary>
        private void RestoreFolderProblem(string sessionId, string folderId, IThinClientService tc)
        {
            tc.RestoreFolderProblem(folderId);
            //write explicit validation errors to the transfer binary server
            this.ValidateFolderForReview(sessionId, tc);
        }

        #region Validation Support

        /// <summary>
        /// Validates only the fields listed in galtarixChanges and returns one result per validated
        /// data item. GetChangesType picks the branch: folder fields, document fields, or both,
        /// each validated after Initialize points the helper at that instance. Document changes
        /// also trigger PostValidation over the document fields. For example, a container with two
        /// folder fields and no document fields takes the FolderChanges branch.
        /// documentValidationData then stays null, and only folder items reach the results.
        /// </summary>
        private FieldValidationResultCollection ValidateChangedFields(string sessionId,
                                                                      ChangeContainer galtarixChanges,
                                                                      IThinClientService tc)
        {
            var results = new FieldValidationResultCollection();
            ChangesType changesType = GetChangesType(galtarixChanges);
            if (changesType == ChangesType.NoChanges)
            {
                // Null or empty field lists on both sides mean there is nothing to validate, so an
                // empty collection is returned without creating a validation helper.
                return results;
            }

            FieldValidationData folderValidationData = null;
            FieldValidationData documentValidationData = null;

            ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(tc);

            // All validation calls run inside this scope, which is disposed at the end of the
            // block even when a call throws.
            using (new ReportingCallModeScope(true, sdkService))
            {
                // An empty string is passed as the fourth argument here, whereas
                // ConfirmFieldInternal passes the session's activity variant.
                var captureValidationHelper = new CaptureValidationHelper(sdkService, true, false, "");

                // The first flag is true only when both sides changed, and the second only for
                // folder-only changes. For document-only changes, both flags are false.
                ValidationSummary validationSummary = captureValidationHelper.GetValidationSummary(changesType == ChangesType.FolderAndDocumentChanges,
                                                                                                   changesType == ChangesType.FolderChanges,
                                                                                                   galtarixChanges.FolderId, galtarixChanges.DocumentId);

                bool isPostValidationNeeded = false;
                if (changesType == ChangesType.FolderAndDocumentChanges)
                {
                    // The helper is re-pointed with Initialize before each ValidateSpecifiedFields
                    // call. The folder is handled first, then the same helper is switched to the
                    // document.
                    captureValidationHelper.Initialize(true, galtarixChanges.FolderId, validationSummary);
                    folderValidationData = captureValidationHelper.ValidateSpecifiedFields(sessionId, new RuntimeFieldDataCollection(galtarixChanges.FolderFields));

                    captureValidationHelper.Initialize(false, galtarixChanges.DocumentId, validationSummary);
                    documentValidationData = captureValidationHelper.ValidateSpecifiedFields(sessionId, new RuntimeFieldDataCollection(galtarixChanges.DocumentFields));

                    isPostValidationNeeded = true;
                }
                else if (changesType == ChangesType.FolderChanges)
                {
                    captureValidationHelper.Initialize(true, galtarixChanges.FolderId, validationSummary);
                    folderValidationData = captureValidationHelper.ValidateSpecifiedFields(sessionId, new RuntimeFieldDataCollection(galtarixChanges.FolderFields));
                }
                else
                {
                    captureValidationHelper.Initialize(false, galtarixChanges.DocumentId, validationSummary);
                    documentValidationData = captureValidationHelper.ValidateSpecifiedFields(sessionId, new RuntimeFieldDataCollection(galtarixChanges.DocumentFields));

                    isPostValidationNeeded = true;
                }

                // Both results are written back in one call, with folder data first and document
                // data second. Either may be null when that side had no changes.
                captureValidationHelper.UpdateFieldValidationData(galtarixChanges.FolderId, galtarixChanges.DocumentId,
                                                                  folderValidationData, documentValidationData);
                // Post-validation runs only when document fields changed, and it receives the
                // document fields, never the folder ones.
                if (isPostValidationNeeded)
                {
                    captureValidationHelper.PostValidation(new RuntimeFieldDataCollection(galtarixChanges.DocumentFields));
                }

                if (folderValidationData != null)
                {
                    // Folder items are added before document items, so the returned collection
                    // keeps that order.
                    PopulateFieldValidationResults(folderValidationData.FieldValidationDataItems, results);
                }

                if (documentValidationData != null)
                {
                    PopulateFieldValidationResults(documentValidationData.FieldValidationDataItems, results);
                }
            }

            return results;
        }

        /// <summary>
        /// Copies each item's field identity and text value into a new result. Validity and error
        /// text are not copied here, unlike in GetValidationResultFromValidationDataItems. A null
        /// list adds nothing.
        /// </summary>
        private void PopulateFieldValidationResults(IList<FieldValidationDataItem> fieldValidationDataItems, FieldValidationResultCollection fieldValidationResults)
        {
            if (fieldValidationDataItems != null)
            {
                foreach (var fieldValidationDataItem in fieldValidationDataItems)
                {
                    var fieldValidationResult = new FieldValidationResult();

                    fieldValidationResult.FieldId = fieldValidationDataItem.FieldIdentity.FieldId;
                    fieldValidationResult.TableColumn = fieldValidationDataItem.FieldIdentity.TableColumn;
                    fieldValidationResult.TableRow = fieldValidationDataItem.FieldIdentity.TableRow;
                    fieldValidationResult.FieldValue = fieldValidationDataItem.FieldTextValue;

                    fieldValidationResults.Add(fieldValidationResult);
                }
            }
        }

        /// <summary>
        /// Saves the pending changes, marks one field as confirmed, and revalidates. The field's
        /// own side goes through ApplyConfirmFieldValidation, and the opposite side is validated
        /// too when it has changes of its own. For example, confirming a folder field when only
        /// document fields changed gives DocumentChanges. isPostValidationNeeded is then true, and
        /// the document fields are validated as the opposite side.
        /// </summary>
        private FieldValidationResult ConfirmFieldInternal(string sessionId, IThinClientService tc, string instanceId,
                                                           bool isFolderField, FieldIdentity galtarixFieldIdentity,
                                                           BaseField galtarixBaseField,
                                                           ChangeContainer galtarixChanges)
        {
            tc.SaveChanges(galtarixChanges);
            tc.SetFieldAsConfirmed(instanceId, isFolderField, galtarixFieldIdentity, galtarixBaseField);

            ChangesType changesType = GetChangesType(galtarixChanges);

            // True when both sides changed, or when the side opposite the confirmed field changed:
            // DocumentChanges for a folder field, FolderChanges for a document field. Changes only
            // on the field's own side leave it false.
            bool isPostValidationNeeded = changesType == ChangesType.FolderAndDocumentChanges ||
                (isFolderField ? changesType == ChangesType.DocumentChanges : changesType == ChangesType.FolderChanges);

            ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(tc);

            using (new ReportingCallModeScope(true, sdkService))
            {
                // This is the only helper in this file built with the session's activity variant;
                // the other paths pass an empty string.
                var captureValidationHelper = new CaptureValidationHelper(sdkService, true, false, tc.GetSessionActivityVariant());
                // The same flag that decides opposite-side validation is the summary's first
                // argument, and isFolderField is the second.
                ValidationSummary validationSummary = captureValidationHelper.GetValidationSummary(isPostValidationNeeded, isFolderField,
                                                                                                   galtarixChanges.FolderId, galtarixChanges.DocumentId);
                captureValidationHelper.Initialize(isFolderField, instanceId, validationSummary);

                FieldValidationData fieldValidationData = captureValidationHelper.ApplyConfirmFieldValidation(
                    sessionId, galtarixFieldIdentity, galtarixBaseField,
                    new RuntimeFieldDataCollection(isFolderField ? galtarixChanges.FolderFields : galtarixChanges.DocumentFields));

                FieldValidationData oppositeValidationData = null;

                if (isPostValidationNeeded)
                {
                    // Re-points the helper at the other instance: the document when a folder field
                    // was confirmed, the folder when a document field was.
                    captureValidationHelper.Initialize(!isFolderField,
                                                       isFolderField ? galtarixChanges.DocumentId : galtarixChanges.FolderId,
                                                       validationSummary);
                    oppositeValidationData = captureValidationHelper.ValidateSpecifiedFields(sessionId, new RuntimeFieldDataCollection(isFolderField ? galtarixChanges.DocumentFields : galtarixChanges.FolderFields));
                }

                // The results are put into folder-then-document order. A folder field's confirm
                // result goes first and a document field's goes second. The side that was not
                // validated is passed as null.
                captureValidationHelper.UpdateFieldValidationData(galtarixChanges.FolderId, galtarixChanges.DocumentId,
                                                                  isFolderField ? fieldValidationData : oppositeValidationData,
                                                                  isFolderField ? oppositeValidationData : fieldValidationData);

                // Post-validation runs only for document fields, and it receives the confirmed
                // field's identity along with the document fields.
                if (!isFolderField)
                {
                    captureValidationHelper.PostValidation(new RuntimeFieldDataCollection(galtarixChanges.DocumentFields),
                        galtarixFieldIdentity);
                }

                // Returns the result for the confirmed field alone, or null when the validation
                // data holds no matching item.
                return GetValidationResultFromValidationDataItems(galtarixFieldIdentity, fieldValidationData.FieldValidationDataItems);
            }
        }

        private FieldValidationResult GetValidationResultFromValidationDataItems(FieldIdentity fieldIdentity, IList<FieldValidationDataItem> fieldValidationDataItems)
        {
            // Field id, table column and table row must all match, so a table cell is found only
            // at its exact row and column. The first match wins.
            FieldValidationDataItem fieldValidationDataItem = fieldValidationDataItems.FirstOrDefault(x => x.FieldIdentity.FieldId == fieldIdentity.FieldId &&
                x.FieldIdentity.TableColumn == fieldIdentity.TableColumn &&
                x.FieldIdentity.TableRow == fieldIdentity.TableRow);

            if (fieldValidationDataItem != null)
            {
                return new FieldValidationResult
                {
                    FieldId = fieldValidationDataItem.FieldIdentity.FieldId,
                    TableColumn = fieldValidationDataItem.FieldIdentity.TableColumn,
                    TableRow = fieldValidationDataItem.FieldIdentity.TableRow,
                    IsValid = fieldValidationDataItem.IsValid,
                    ErrorMessage = fieldValidationDataItem.ErrorDescription,
                    FieldValue = fieldValidationDataItem.FieldTextValue
                };
            }

            return null;
        }

        /// <summary>
        /// Follows the same flow as ConfirmFieldInternal, with these differences: it marks the
        /// field as forced valid, also runs inside a ValidationModeScope, and calls
        /// ApplyForceValidValidation without the base field. It passes an empty string to the
        /// helper and returns nothing.
        /// </summary>
        private void ForceValidFieldInternal(string sessionId, IThinClientService tc, string instanceId,
                                             bool isFolderField, FieldIdentity galtarixFieldIdentity,
                                             BaseField galtarixBaseField,
                                             ChangeContainer galtarixChanges)
        {
            tc.SaveChanges(galtarixChanges);
            tc.SetFieldAsForcedValid(instanceId, isFolderField, galtarixFieldIdentity, galtarixBaseField);

            ChangesType changesType = GetChangesType(galtarixChanges);

            bool isPostValidationNeeded = changesType == ChangesType.FolderAndDocumentChanges ||
                (isFolderField ? changesType == ChangesType.DocumentChanges : changesType == ChangesType.FolderChanges);

            // The two scopes are nested, so the reporting scope closes before the validation mode
            // scope when the block ends.
            using (new ValidationModeScope())
            {
                ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(tc);

                using (new ReportingCallModeScope(true, sdkService))
                {
                    var captureValidationHelper = new CaptureValidationHelper(sdkService, true, false, "");
                    ValidationSummary validationSummary = captureValidationHelper.GetValidationSummary(isPostValidationNeeded, isFolderField,
                                                                                                       galtarixChanges.FolderId, galtarixChanges.DocumentId);
                    captureValidationHelper.Initialize(isFolderField, instanceId, validationSummary);

                    FieldValidationData fieldValidationData = captureValidationHelper.ApplyForceValidValidation(
                        sessionId, galtarixFieldIdentity,
                        new RuntimeFieldDataCollection(isFolderField ? galtarixChanges.FolderFields : galtarixChanges.DocumentFields));

                    FieldValidationData oppositeValidationData = null;

                    if (isPostValidationNeeded)
                    {
                        captureValidationHelper.Initialize(!isFolderField,
                                                           isFolderField ? galtarixChanges.DocumentId : galtarixChanges.FolderId,
                                                           validationSummary);
                        oppositeValidationData = captureValidationHelper.ValidateSpecifiedFields(sessionId, new RuntimeFieldDataCollection(isFolderField ? galtarixChanges.DocumentFields : galtarixChanges.FolderFields));
                    }

                    captureValidationHelper.UpdateFieldValidationData(galtarixChanges.FolderId, galtarixChanges.DocumentId,
                                                                      isFolderField ? fieldValidationData : oppositeValidationData,
                                                                      isFolderField ? oppositeValidationData : fieldValidationData);

                    if (!isFolderField)
                    {
                        captureValidationHelper.PostValidation(new RuntimeFieldDataCollection(galtarixChanges.DocumentFields),galtarixFieldIdentity);
                    }
                }
            }
        }

        
        /// <summary>
        /// Treats null and empty field lists the same. For example, FolderFields with one item and
        /// DocumentFields null gives FolderChanges. Items in both lists give
        /// FolderAndDocumentChanges, and items only in DocumentFields fall through to
        /// DocumentChanges.
        /// </summary>
        private ChangesType GetChangesType(ChangeContainer changes)
        {
            if ((changes.FolderFields == null || changes.FolderFields.Count == 0) &&
                (changes.DocumentFields == null || changes.DocumentFields.Count == 0))
            {
                return ChangesType.NoChanges;
            }
            else if (changes.DocumentFields != null && changes.DocumentFields.Count > 0 &&
                            changes.FolderFields != null && changes.FolderFields.Count > 0)
            {
                return ChangesType.FolderAndDocumentChanges;
            }
            else if ((changes.FolderFields != null) && changes.FolderFields.Count > 0)
            {
                return ChangesType.FolderChanges;
            }
            else
            {
                return ChangesType.DocumentChanges;
            }
        }

        #endregion

        #endregion

        #region AcceptRuntimeFile Methods


        /// <summary>
        /// Sends one binary and its offsets to a linked server, making at most
        /// ApplicationSettings.MaxServerTransferRetryCount attempts. The stream is copied to a byte
        /// array once before the loop, so every attempt sends the same bytes, and a null stream
        /// sends null data. On success, the transfer status takes the batch id returned by the
        /// destination and its source-to-target binary id mappings.
        /// </summary>
        private void CallTransferBinary(LinkedServer linkedServer, TransformationInformation transferInfo, MemoryStream stream, BinaryOffsetCollection binaryOffSetCollection, string transferBatchId)
        {
            bool binaryTransferSuccesful = false;
            // Attempt counter starting at 1. With a setting of 3, the attempts are 1, 2 and 3, and
            // a failure on attempt 3 is thrown. With a setting of 0, the loop never runs and
            // nothing is sent.
            short i = 1;
            byte[] binaryData = null;

            // convert the stream to a byte array
            if (stream != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // CopyTo reads from the stream's current position to its end.
                    stream.CopyTo(ms);
                    binaryData = ms.ToArray();
                }
            }

            while (!binaryTransferSuccesful && i <= ApplicationSettings.MaxServerTransferRetryCount)
            {
                try
                {
                    // Client-certificate targets use a separate channel factory with the
                    // certificate attached. Every other credential type uses the plain streaming
                    // factory, and both branches then build the same request.
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
                    {
                        // The stored certificate is base64 text, and its password is decrypted
                        // with the linked server's id as the argument.
                        byte[] ClientCertificateToByteArray = Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString);
                        string clientCertificatePassword = linkedServer.Settings.TargetServerClientCertificate.DecryptCertificatePassword(linkedServer.Identity.Id);

                        using (var channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateStreamingRemoteClientCertSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CreateBinding(linkedServer.TargetUrl, true, false, true)))
                        {
                            // The certificate and the channel factory are disposed when these
                            // blocks end, after the transfer call has returned.
                            using (var clientCertificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(ClientCertificateToByteArray, clientCertificatePassword))
                            {
                                channelFactory.ClientCredentials = new ClientCredentials();
                                channelFactory.ClientCredentials.ClientCertificate.Certificate = clientCertificate;

                                ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                                Agility.Sdk.Model.LinkedServers.LinkedServer sdkLinkedServer = new Agility.Sdk.Model.LinkedServers.LinkedServer();

                                sdkLinkedServer.ConvertFromCoreModel(linkedServer);

                                Agility.Sdk.Model.LinkedServers.BinaryOffsetCollection binaryOffsetCollection = new Agility.Sdk.Model.LinkedServers.BinaryOffsetCollection();
                                binaryOffsetCollection.ConvertFromCoreModel(binaryOffSetCollection);

                                Agility.Sdk.Model.LinkedServers.UserCredentials sdkUserCredentials = new Agility.Sdk.Model.LinkedServers.UserCredentials();
                                sdkUserCredentials.ConvertFromCoreModel(linkedServer.Settings.TargetServerCredentials);

                                // The request carries the batch id currently held in the transfer
                                // status, and the destination's reply replaces that id just below.
                                var transferInfoFromDestination = linkedServerService.TransferBinary(new Agility.Sdk.Model.LinkedServers.TransferBinaryData()
                                {
                                    BinaryData = binaryData,
                                    BatchId = transferInfo.TransferStatus.BatchId,
                                    BinaryOffsets = binaryOffsetCollection,
                                    UserCredentials = sdkUserCredentials,
                                    TransferBatchId = transferBatchId
                                }).ConvertToCoreModel();

                                transferInfo.TransferStatus.BatchId = transferInfoFromDestination.BatchId;

                                foreach (BinaryMapping binaryMapping in transferInfoFromDestination.BinaryMappings)
                                {
                                    // Source and target binary ids come back as strings and are
                                    // kept as such, as the transfer status maps them. A repeated
                                    // source id overwrites the earlier mapping.
                                    transferInfo.TransferStatus.BinaryMappings[binaryMapping.SourceBinaryId] = binaryMapping.TargetBinaryId;
                                }
                            }
                        }
                    }
                    else
                    {
                        using (var channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateRemoteSdkStreamingLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CreateBinding(linkedServer.TargetUrl, true, false, false)))
                        {
                            ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                            Agility.Sdk.Model.LinkedServers.LinkedServer sdkLinkedServer = new Agility.Sdk.Model.LinkedServers.LinkedServer();

                            sdkLinkedServer.ConvertFromCoreModel(linkedServer);

                            Agility.Sdk.Model.LinkedServers.BinaryOffsetCollection binaryOffsetCollection = new Agility.Sdk.Model.LinkedServers.BinaryOffsetCollection();
                            binaryOffsetCollection.ConvertFromCoreModel(binaryOffSetCollection);

                            Agility.Sdk.Model.LinkedServers.UserCredentials sdkUserCredentials = new Agility.Sdk.Model.LinkedServers.UserCredentials();
                            sdkUserCredentials.ConvertFromCoreModel(linkedServer.Settings.TargetServerCredentials);

                            var transferInfoFromDestination = linkedServerService.TransferBinary(new Agility.Sdk.Model.LinkedServers.TransferBinaryData()
                            {
                                BinaryData = binaryData,
                                BatchId = transferInfo.TransferStatus.BatchId,
                                BinaryOffsets = binaryOffsetCollection,
                                UserCredentials = sdkUserCredentials,
                                TransferBatchId = transferBatchId
                            }).ConvertToCoreModel();

                            // Same update as in the certificate branch: the destination's batch id
                            // is kept, and each returned mapping is written by source id.
                            transferInfo.TransferStatus.BatchId = transferInfoFromDestination.BatchId;

                            foreach (BinaryMapping binaryMapping in transferInfoFromDestination.BinaryMappings)
                            {
                                transferInfo.TransferStatus.BinaryMappings[binaryMapping.SourceBinaryId] = binaryMapping.TargetBinaryId;
                            }
                        }
                    }

                    // Reached only when the transfer call and the mapping updates finished without
                    // throwing, which ends the loop.
                    binaryTransferSuccesful = true;
                }
                catch (System.Exception e)
                {
                    // Failures before the last attempt are swallowed, and the loop retries at once
                    // with no delay. On the last attempt, a CommunicationException is logged and
                    // replaced by a user-facing communication error, and any other exception is
                    // rethrown as is.
                    if (i == ApplicationSettings.MaxServerTransferRetryCount)
                    {
                        if (e is CommunicationException)
                        {
                            ExceptionHandler.LogException(e);
                            throw ExceptionHandler.CreateUserException(ErrorCode.CommunicationException, null);//try to give the user an exception that they expect
                        }
                        throw;
                    }
                    binaryTransferSuccesful = false;
                }
                i++;
            }
        }
        #endregion
        #endregion

        #region Reclassification Methods
        /// <summary>
        /// Builds partial copies of the document types a user may pick during manual
        /// classification. When the classification group overwrites document types, a type
        /// qualifies only if its id is in the group's overwritten list. Otherwise, each type's own
        /// AvailableForManualClassification flag decides. For example, with overwriting on and ids
        /// A and B listed, types A, B and C yield copies of A and B only, whatever their flags say.
        /// </summary>
        private DocumentTypeCollection GetDocumentTypesForManualClassification(ClassificationGroup classificationGroup, DocumentTypeCollection documentTypes)
        {
            var retDocTypeCollection = new DocumentTypeCollection();

            bool overrideDocumentTypes = classificationGroup != null && classificationGroup.OverwriteDocumentTypes;
            // A null input yields an empty collection, even when a classification group is given.
            if (documentTypes == null)
            {
                return retDocTypeCollection;
            }

            Dictionary<string, DocumentTypeIdentity> overriddenDocTypesDict = null;

            if (overrideDocumentTypes)
            {
                overriddenDocTypesDict = new Dictionary<string, DocumentTypeIdentity>(classificationGroup.OverwrittenDocumentTypes.Count);
                // Dictionary.Add throws an ArgumentException if the overwritten list repeats an
                // id.
                classificationGroup.OverwrittenDocumentTypes.ForEach(dt => { overriddenDocTypesDict.Add(dt.Id, dt); });
            }

            foreach (DocumentType documentType in documentTypes)
            {
                bool isManualClassificationSupported = false;
                if (overrideDocumentTypes)
                {
                    isManualClassificationSupported = overriddenDocTypesDict.TryGetValue(documentType.Identity.Id, out DocumentTypeIdentity overriddenDocumentType);
                }
                else
                {
                    isManualClassificationSupported = documentType.AvailableForManualClassification;
                }
                if (isManualClassificationSupported)
                {
                    // The copy is marked IsPartial and carries only the identity, the online
                    // learning settings and the custom zoom. Every other property keeps its
                    // default.
                    var tmpDocType = new DocumentType
                    {
                        Identity = documentType.Identity,
                        AutomaticOnlineLearningEnabled = documentType.AutomaticOnlineLearningEnabled,
                        OnlineLearningFolderId = documentType.OnlineLearningFolderId,
                        CustomZoom = documentType.CustomZoom,
                        IsPartial = true,
                    };
                    retDocTypeCollection.Add(tmpDocType);
                }
            }
            return retDocTypeCollection;
        }

        /// <summary>
        /// Copies the group's identity, name and category into the session data, so the group and
        /// its Category must both be non-null.
        /// </summary>
        private void PopulateClassificationDataToSessionData(SessionData sessionData, ClassificationGroup classificationGroup)
        {
            sessionData.SetClassificationGroup(new ClassificationGroupData
            {
                Id = classificationGroup.Identity.Id,
                Version = classificationGroup.Identity.Version,
                Name = classificationGroup.Name,
                CategoryId = classificationGroup.Category.Id,
                CategoryName = classificationGroup.Category.Name
            }); ;
        }
        #endregion

        #endregion
    }
}
