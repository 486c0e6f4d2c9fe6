/*
 * Works out which document types a folder tree or document uses, runs field validation, and
 * carries out page-level batch edits and document type changes through the thin client service.
 * Type identities are gathered from every document into a dictionary keyed by id and version. Each
 * identity is then resolved from the in-memory classification data when possible, and otherwise
 * from the configuration reader. Loaded types also get group and online-learning settings. Batch
 * edits turn loosely typed inputs (object arrays, JSON text) into typed lists before the service
 * call. Afterwards they revalidate the touched documents or folder, depending on whether the
 * activity type is Review or Index.
 */
using System;
using System.Linq;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using Galtarix.TaldeRo.DocumentServices.Api;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
using GlobalSettings = DalsaTix.Core.Model.GlobalSettings;
using Document = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
using DocumentTypeIdentity = DalsaTix.Core.Model.Capture.DocumentTypeIdentity;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using DocumentTypeIdentityCollection = DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection;
using DocumentTypeGroupCollection = DalsaTix.Core.Model.Capture.DocumentTypeGroupCollection;
using System.Collections.Generic;
using System.Globalization;
using Agility.Common.Validation;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Newtonsoft.Json;
using BatchEditResults = Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults;
using DocumentIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentIdentity;
using Field = Galtarix.CEBPM.ThinClient.DocumentServices.Field;
using PageImage = Galtarix.CEBPM.ThinClient.DocumentServices.PageImage;
using Task = System.Threading.Tasks.Task;
using VariantInfo = Galtarix.CEBPM.ThinClient.DocumentServices.VariantInfo;
using DocumentValidationSummary = DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary;
using FolderValidationSummary = DalsaTix.Core.Model.Capture.Validation.FolderValidationSummary;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureRuntimeProcessor
    {
	    #region Private Methods

        /// <summary>
        /// Builds the list of document types that the folder tree and the single document refer to.
        /// Types found in classificationData are reused as they are and appended at the end. The
        /// others are loaded in one reader call and get online-learning settings from their
        /// document group. If neither folder nor document yields a type, the result is an empty
        /// collection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ignore")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ignore")]
        private DocumentTypeCollection GetUsedDocumentTypes(string sessionId, Folder folder, Document document,
            CaptureConfigurationReader captureReader, ClassificationData classificationData, short activityType)
        {
            // usedDocumentTypes collects types loaded from the reader plus the default type, and
            // only these go through the group and online-learning passes; docTypes holds the types
            // reused from classificationData.
            DocumentTypeCollection usedDocumentTypes = new DocumentTypeCollection();
            DocumentTypeCollection docTypes = new DocumentTypeCollection();
            DocumentTypeGroupCollection docTypeGroups = new DocumentTypeGroupCollection();
            DocumentTypeIdentityCollection docTypeIdentities = new DocumentTypeIdentityCollection();
            // Keying by (Id, integer Version) records each type version once, no matter how many
            // documents share it.
            Dictionary<Tuple<string, int>, DocumentTypeIdentity> dctDocumentTypeIdentity =
                new Dictionary<Tuple<string, int>, DocumentTypeIdentity>();
            CaptureConfigurationWriter captureWriter = new CaptureConfigurationWriter();

            // The whole folder tree is scanned before the single document; either may be null and
            // then adds nothing.
            ExtractDocumentTypeIdentityFromFolder(folder, dctDocumentTypeIdentity);
            ExtractDocumentTypeIdentityFromDocument(document, dctDocumentTypeIdentity);

            if (dctDocumentTypeIdentity.Count > 0)
            {
                bool addDefaultDocType = false;
                foreach (KeyValuePair<Tuple<string, int>, DocumentTypeIdentity> keyPair in dctDocumentTypeIdentity)
                {
                    var identity = keyPair.Value;
                    // The default type is never looked up in classification data or the reader; it
                    // is appended later through GetDefaultDocumentType and skipped in the group
                    // pass.
                    if (identity.Id == DefaultDocTypeId)
                    {
                        addDefaultDocType = true;
                        continue;
                    }

                    // A type is reused only when both Id and Version match an entry already in
                    // classificationData, which avoids a database read for it.
                    DocumentType reservedDocType = classificationData.DocumentTypes.FirstOrDefault(t => t.Identity.Id == identity.Id && t.Identity.Version.Equals(identity.Version));
                    if (reservedDocType != null)
                    {
                        docTypes.Add(reservedDocType);
                    }
                    else
                    {
                        // Skips an identity already queued, so the reader call below receives each
                        // id/version pair at most once.
                        bool exist = docTypeIdentities.Any(i => i.Id == identity.Id && i.Version.Equals(identity.Version));
                        if (!exist)
                        {
                            docTypeIdentities.Add(identity);
                        }
                    }
                }

                // only load DocumentTypes from database that are not already in memory from the SDK classification call.
                usedDocumentTypes.AddRange(captureReader.GetSpecificDocumentTypes(docTypeIdentities));

                // make sure the type of the root folder gets a meaningful name
                usedDocumentTypes.Where(docType => string.IsNullOrEmpty(docType.Name)).ToList().ForEach(rootDocType => rootDocType.Name = "RootDocumentType");
                // The default type is added after the empty-name fix, so that fix never touches
                // it.
                if (addDefaultDocType)
                {
                    usedDocumentTypes.Add(GetDefaultDocumentType());
                }

                // Collects identities of loaded types whose group link is not in
                // classificationData, so all missing links are fetched in a single reader call.
                var docTypeWithNoGroups = new DocumentTypeIdentityCollection();

                foreach (DocumentType docType in usedDocumentTypes)
                {
                    if (docType.Identity.Id != DefaultDocTypeId)
                    {
                        var reservedDocTypeGroup = classificationData.DocumentTypeGroups.FirstOrDefault(g => g.DocumentType.Id == docType.Identity.Id && g.DocumentType.Version.Equals(docType.Identity.Version));
                        if (reservedDocTypeGroup != null)
                        {
                            docTypeGroups.Add(reservedDocTypeGroup);
                        }
                        else
                        {
                            docTypeWithNoGroups.Add(docType.Identity);
                        }
                    }
                }

                // Fetched links and reused links are merged so the next loop can pair every loaded
                // type with its groups.
                DocumentTypeGroupCollection groupCollection = captureReader.GetDocumentGroupsForDocumentTypes(docTypeWithNoGroups);
                groupCollection.AddRange(docTypeGroups);

                // For each pair of a loaded type and a group link with matching id and version,
                // finds the document group: first in classificationData, then through the reader.
                foreach (DocumentType docType in usedDocumentTypes)
                {
                    foreach (DocumentTypeGroup docTypeGroup in groupCollection)
                    {
                        if (docType.Identity.Id == docTypeGroup.DocumentType.Id && docType.Identity.Version == docTypeGroup.DocumentType.Version)
                        {
                            // SingleOrDefault throws InvalidOperationException if
                            // classificationData holds more than one group with the same id and
                            // version.
                            DocumentGroup docGroup = classificationData.DocumentGroups.SingleOrDefault(g => g.Identity.Id == docTypeGroup.DocumentGroup.Id && g.Identity.Version == docTypeGroup.DocumentGroup.Version);
                            if (docGroup == null)
                            {
                                docGroup = captureReader.GetDocumentGroup(docTypeGroup.DocumentGroup);
                            }

                            if (docGroup != null)
                            {
                                // A group without online-learning settings turns automatic
                                // learning off and clears the folder id on the type.
                                if (docGroup.OnlineLearningSettings == null)
                                {
                                    docType.AutomaticOnlineLearningEnabled = false;
                                    docType.OnlineLearningFolderId = string.Empty;
                                }
                                else
                                {
                                    docType.AutomaticOnlineLearningEnabled =
                                        docGroup.OnlineLearningSettings.IsAutomaticOnlineLearningEnabled;
                                    // The learning folder id is set only in the Index activity
                                    // when the group has learning enabled; in other cases the
                                    // type's OnlineLearningFolderId keeps whatever value it had.
                                    if (activityType == (short)CaptureActivityType.Index &&
                                        docGroup.IsOnlineLearningEnabled)
                                    {
                                        // The learning folder is created on first use. Its id is
                                        // stored on the in-memory group settings and written back
                                        // through SetOnlineLearningFolderId, so later calls find
                                        // it already set.
                                        if (string.IsNullOrEmpty(docGroup.OnlineLearningSettings.OnlineLearningFolderId))
                                        {
                                            string onlineLearningFolderId =
                                                captureWriter.CreateOnlineLearningFolder(sessionId,
                                                    docGroup.OnlineLearningSettings.OnlineLearningMaxNewSamples);

                                            // Normalizes the new id by removing hyphens and
                                            // upper-casing with the invariant culture, e.g.
                                            // "ab-12-cd" becomes "AB12CD".
                                            if (!string.IsNullOrEmpty(onlineLearningFolderId))
                                            {
                                                onlineLearningFolderId = onlineLearningFolderId.Replace("-", string.Empty).ToUpper(CultureInfo.InvariantCulture);
                                                docGroup.OnlineLearningSettings.OnlineLearningFolderId =
                                                    onlineLearningFolderId;
                                            }

                                            // This write and the assignment to the type happen
                                            // even when creation returned null or empty, and that
                                            // value is passed on unchanged.
                                            captureWriter.SetOnlineLearningFolderId(docGroup.Identity,
                                                onlineLearningFolderId);
                                            docType.OnlineLearningFolderId = onlineLearningFolderId;
                                        }
                                        else
                                        {
                                            docType.OnlineLearningFolderId =
                                                docGroup.OnlineLearningSettings.OnlineLearningFolderId;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                ArgumentValidator.ValidateForNotNull("captureReader", captureReader);
            }

            // Reused types are appended after the online-learning pass, so they keep the settings
            // they already carried in classificationData.
            usedDocumentTypes.AddRange(docTypes);

            return usedDocumentTypes;
        }

        /// <summary>
        /// Walks the folder tree depth first, recording the types of a folder's documents before
        /// recursing into its subfolders. Folders themselves contribute no identity.
        /// </summary>
        private void ExtractDocumentTypeIdentityFromFolder(Folder folder, Dictionary<Tuple<string, int>, DocumentTypeIdentity> dctDocumentTypeIdentity)
        {
            if (folder != null)
            {
                foreach (Document doc in folder.Documents)
                {
                    ExtractDocumentTypeIdentityFromDocument(doc, dctDocumentTypeIdentity);
                }

                foreach (Folder subFolder in folder.Folders)
                {
                    ExtractDocumentTypeIdentityFromFolder(subFolder, dctDocumentTypeIdentity);
                }
            }
        }

        private void ExtractDocumentTypeIdentityFromDocument(Document document, Dictionary<Tuple<string, int>, DocumentTypeIdentity> dctDocumentTypeIdentity)
        {
            if (document != null)
            {
                // The checked cast throws OverflowException when a type version does not fit in an
                // int, instead of silently wrapping into a wrong key.
                Tuple<string, int> key = new Tuple<string, int>(document.Type.Id, checked((int)document.Type.Version));
                // The first document seen for a key supplies the identity's Name; later documents
                // with the same id and version are ignored.
                if (!dctDocumentTypeIdentity.ContainsKey(key))
                {
                    DocumentTypeIdentity identity = new DocumentTypeIdentity();
                    identity.Id = document.Type.Id;
                    identity.Name = document.Type.Name;
                    identity.Version = document.Type.Version;
                    dctDocumentTypeIdentity.Add(key, identity);
                }
            }
        }
        
        /// <summary>
        /// Flattens a folder type tree into folderTypeCollection in pre-order, each parent before
        /// its children. For example, A with children B and C, where C has child D, yields A, B, C,
        /// D.
        /// </summary>
        private void GetSubFolderTypes(FolderTypeCollection folderTypes, FolderTypeCollection folderTypeCollection)
        {
            foreach (DalsaTix.Core.Model.Capture.FolderType folderType in folderTypes)
            {
                folderTypeCollection.Add(folderType);
                if (folderType.ChildFolderTypes.Count > 0)
                {
                    GetSubFolderTypes(folderType.ChildFolderTypes, folderTypeCollection);
                }
            }
        }

        /// <summary>
        /// Validates and updates every field of one document, then runs post-validation. The order
        /// matters because post-validation works on the updated values. The reporting call mode
        /// applies only inside the using block and ends when the scope is disposed.
        /// </summary>
        private void ValidateDocument(string sessionId, Document document, IThinClientService tc)
        {
            var db = DocumentServicesFactory.GetSdkDocumentService(tc);

            using (new ReportingCallModeScope(true, db))
            {
                var helper = new CaptureValidationHelper(db, document.Id, false, null,
                    new DocumentValidationSummary(document, null),
                    true, true);
                helper.ValidateAndUpdateAllFields(sessionId);
                helper.PostValidationAllFields();
            }
        }

        /// <summary>
        /// Validates and updates all fields of a folder and returns true when no validation item is
        /// invalid, which includes the case of no items at all. Unlike ValidateDocument, it sets no
        /// reporting call mode scope.
        /// </summary>
        private bool ValidateFolder(string sessionId, Folder folder, IThinClientService tc)
        {
            var db = DocumentServicesFactory.GetSdkDocumentService(tc);

            var helper = new CaptureValidationHelper(db, folder.Id, true,
                new FolderValidationSummary(folder, null), null,
                true, true);

            return helper.ValidateAndUpdateAllFields(sessionId).FieldValidationDataItems.FirstOrDefault(x => !x.IsValid) == null;
        }

        /// <summary>
        /// Post-edit updates after a document was merged into another: those of the document kept and of its parent folder,
        /// if one is given (the merged document is gone).
        /// </summary>
        private PostProcessUpdates GetPostBatchEditUpdates(string sourceDocumentId, string parentFolderId, string destinationDocId, IThinClientService thinClient)
        {
            // Maps the merge case onto the general overload: the kept document becomes the source
            // document and the parent folder becomes the destination folder. With no parent
            // folder, only the kept document's updates are requested.
            return GetPostBatchEditUpdates(destinationDocId, null, null, parentFolderId, null, thinClient);
        }

        /// <summary>
        /// Chooses the source and destination ids whose state the service should return after a
        /// batch edit, and whether each is a folder.
        /// </summary>
        private PostProcessUpdates GetPostBatchEditUpdates(string sourceDocumentId, string sourceFolderId,
            string destinationDocId, string destinationFolderId, string parentFolderId, IThinClientService tc = null)
        {
            // Empty strings become null, so the ?? and != null tests below treat "" as absent.
            sourceDocumentId = string.IsNullOrEmpty(sourceDocumentId) ? null : sourceDocumentId;
            sourceFolderId = string.IsNullOrEmpty(sourceFolderId) ? null : sourceFolderId;
            destinationDocId = string.IsNullOrEmpty(destinationDocId) ? null : destinationDocId;
            destinationFolderId = string.IsNullOrEmpty(destinationFolderId) ? null : destinationFolderId;
            parentFolderId = string.IsNullOrEmpty(parentFolderId) ? null : parentFolderId;

            // A folder id takes precedence over a document id on both sides.
            string fromId = sourceFolderId ?? sourceDocumentId;
            string toId = destinationFolderId ?? destinationDocId;
            bool sourceIsFolder = sourceFolderId != null;
            bool destinationIsFolder = destinationFolderId != null;

            // When a parent is given and the source, destination and parent all differ, the parent
            // folder is reported in place of the source item, and sourceIsFolder keeps its value
            // from sourceFolderId. Example: document D1 moved into folder F2 under parent F1 gives
            // fromId F1 and toId F2.
            if (parentFolderId != null && fromId != toId && parentFolderId != toId)
            {
                fromId = parentFolderId;
            }
            else if (fromId == toId || parentFolderId == toId)
            {
                destinationIsFolder = false;
                toId = null;
            }

            // tc must be supplied by the caller despite its default of null, because it is
            // dereferenced here.
            var updates = tc.GetPostBatchEditUpdates(sourceIsFolder, fromId, destinationIsFolder, toId);
            return updates;
        }

        /// <summary>
        /// pageIndexes must be an object array; each element is converted with Convert.ToInt16, so
        /// a value outside -32768 to 32767 throws OverflowException. The incoming result is
        /// replaced by the service's result. In Review the document is revalidated after deletion.
        /// </summary>
        private BatchEditResults DeletePages(string sessionId, string documentId, object pageIndexes,
            CommonInfo coreCommonInfo, BatchEditResults result, IThinClientService tc)
        {
            List<int> intIndexes = new List<int>(); 
            foreach (object pageIndex in (object[])pageIndexes)
            {
                var pIndex = Convert.ToInt16(pageIndex, CultureInfo.InvariantCulture);
                intIndexes.Add(pIndex);
            }

            result = tc.DeletePages(documentId, intIndexes);
            if (coreCommonInfo.ActivityType == (short)CaptureActivityType.Review)
            {
                ValidateDocumentForReview(sessionId, documentId, tc);
            }
            return result;
        }

        /// <summary>
        /// Pending field changes are saved before the move, so the service moves pages of a
        /// document whose edits are already stored.
        /// </summary>
        private BatchEditResults MovePages(string sessionId, CommonInfo coreCommonInfo, string documentId,
            string destinationDocId, object pageIndexes, int insertIndex, object changeContainer,
            BatchEditResults result, IThinClientService tc)
        {
            SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);

            List<int> intIndexes = new List<int>();
            foreach (object pageIndex in (object[])pageIndexes)
            {
                var pIndex = Convert.ToInt16(pageIndex, CultureInfo.InvariantCulture);
                intIndexes.Add(pIndex);
            }

            // Page indexes refer to the source document, and insertIndex is the position in the
            // destination document.
            result = tc.MovePages(documentId, destinationDocId, intIndexes, insertIndex);
            // In Review both affected documents are revalidated; a move within one document
            // validates it only once.
            if (coreCommonInfo.ActivityType == (short)CaptureActivityType.Review)
            {
                ValidateDocumentForReview(sessionId, documentId, tc);
                if (documentId != destinationDocId)
                {
                    ValidateDocumentForReview(sessionId, destinationDocId, tc);
                }
            }
            return result;
        }

        /// <summary>
        /// Rotates the given pages and saves pending changes only when needed. Each element of
        /// pageImages is JSON text, or an object whose ToString yields JSON, for one PageImage.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Code analysys dictionary does not know 'OCR'")]
        private BatchEditResults RotatePages(string sessionId, string documentId, CommonInfo coreCommonInfo, object pageImages,
            short rotationType, object changeContainer, BatchEditResults result, IThinClientService tc, string renditionName,
            bool preserveOcrData)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changes", changeContainer);

            RotationType kRotType = (RotationType)rotationType;

            List<PageImage> pImages = new List<PageImage>();
            foreach (var pageImage in (object[])pageImages)
            {
                PageImage pImage = JsonConvert.DeserializeObject<PageImage>(pageImage.ToString());
                pImages.Add(pImage);
            }

			ChangeContainer cc = GetChangeContainer(changeContainer);

            // The two branches decide whether SaveChanges runs. In every case the time spent and
            // keystroke counts go to exactly one of SaveChanges or RotatePages, so they are not
            // counted twice.
            bool skipSaveChanges = false;
            // if features are not available of not enabled then - if no fields are entered - skip the save call
            if (!GlobalSettings.GetReportingEnabled())
            {
                // With reporting disabled, a save happens if anything was recorded at all, counts
                // or fields, and RotatePages then receives zero counts.
                if (cc.TimeSpent != 0 || cc.NumKeyStrokes != 0
                    || !Utils.IsNullOrEmpty(cc.DocumentFields)
                    || !Utils.IsNullOrEmpty(cc.FolderFields))
					SaveChanges(sessionId, coreCommonInfo, cc, true, tc);
            }
            else
            {
                // if features are available and enabled - if no fields are entered - skip the save call
                if (Utils.IsNullOrEmpty(cc.DocumentFields) && Utils.IsNullOrEmpty(cc.FolderFields))
                {
                    // With reporting enabled and no fields entered, the save is skipped and the
                    // counts are handed to RotatePages instead.
                    skipSaveChanges = true;
                }
                else
                {
                    SaveChanges(sessionId, coreCommonInfo, cc, true, tc);
                }
            }

            if (skipSaveChanges)
                result = tc.RotatePages(documentId, pImages, kRotType, renditionName, preserveOcrData, cc.TimeSpent, cc.NumKeyStrokes);
            else
                result = tc.RotatePages(documentId, pImages, kRotType, renditionName, preserveOcrData, 0, 0);

            // In Index, a rotation that discards OCR data may remove fields from pages; those
            // removed fields are validated as a document change so dependent validation results
            // are updated. For example, fields X and Y removed from page 2 give a container whose
            // DocumentFields are X and Y.
            if (coreCommonInfo.ActivityType == (short)CaptureActivityType.Index && result.SourceResult != null && !preserveOcrData)
            {
                List<Field> removedFields = result.SourceResult.PageModifications.SelectMany(x => x.RemovedFields).ToList();
                ChangeContainer removedFieldsChangeContainer = new ChangeContainer() { DocumentFields = removedFields, DocumentId = documentId, FolderFields = null };
                ValidateChangedFields(sessionId, removedFieldsChangeContainer, tc);
            }

            if (coreCommonInfo.ActivityType == (short)CaptureActivityType.Review)
            {
                ValidateDocumentForReview(sessionId, documentId, tc);
            }
            return result;
        }

        /// <summary>
        /// Switches a document to another type version. It restores the document's variant by name
        /// on the new type and recomputes hidden fields, then revalidates according to the activity
        /// type.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "needed")]
        private BatchEditResults ChangeDocumentType(string sessionId, string documentId, string documentTypeId,
            double documentTypeVersion, object changeContainer, CommonInfo coreCommonInfo, ReportingData reportingData,
            BatchEditResults result, IThinClientService tc)
        {
            ChangeContainer cc = JsonConvert.DeserializeObject<ChangeContainer>(changeContainer.ToString());
            // Deserializing assumes changeContainer's ToString returns JSON for a ChangeContainer.
            tc.SaveChanges(cc); // Need to save changes in session to be able to update doctype

            CaptureConfigurationReader captureReader = new CaptureConfigurationReader();

            string documentTypeXml = GetDocumentTypeXml(documentTypeId, captureReader, documentTypeVersion);

            result = tc.UpdateDocumentType(documentId, documentTypeXml, 0, true);
            IList<HiddenFieldSelector> hiddenFields = null;

            // After SDK call to UpdateDocumentType, the hidden fields data needs to be recomputed (sent from RV)
            if (result.SourceResult != null && result.SourceResult.Document != null)
            {
                var updatedDoc = result.SourceResult.Document;
                var updatedDocVariant = updatedDoc.VariantInfo;
                var updatedDocType = updatedDoc.Type;

                // Restoring the variant needs both a variant name and a type id on the updated
                // document; without either, no hidden fields are computed and none are applied at
                // the end.
                if (updatedDocVariant != null && !string.IsNullOrEmpty(updatedDocVariant.Name) && updatedDocType != null && !string.IsNullOrEmpty(updatedDocType.Id))
                {
                    var variantNames = new List<string> { updatedDocVariant.Name };
                    var docTypes = new DocumentTypeIdentityCollection();
                    docTypes.Add(new Model.Capture.DocumentTypeIdentity { Id = updatedDocType.Id, Name = updatedDocType.Name, Version = updatedDocType.Version });
                    // Looks up the latest active variant with the same name for the document's new
                    // type.
                    var docTypeVariants = DocumentTypeVariantReader.GetNamedLatestActiveDocVariants(variantNames, docTypes);
                    var dtTypeVariant = docTypeVariants.FirstOrDefault(); // know there is only one in list, so get first.

                    if (dtTypeVariant != null && dtTypeVariant.VariantIdentity != null)
                    {
                        var variantIdentity = dtTypeVariant.VariantIdentity;
                        var variantInfoStruct = new Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo { Id = variantIdentity.Id, Name = variantIdentity.Name, Version = variantIdentity.Version };
                        // Need to update to new variant too, as the Document Server has reset it in this workflow.
                        tc.UpdateDocumentVariant(documentId, variantInfoStruct);
                        // The local copy is updated to match the server, so the returned document
                        // carries the restored variant.
                        updatedDoc.VariantInfo = new VariantInfo { Id = variantInfoStruct.Id, Name = variantInfoStruct.Name, Version = variantInfoStruct.Version };

                        // The session's activity variant name selects activity-specific hidden
                        // fields in GetHiddenFields.
                        string currentActivityVariantName = tc.GetSessionActivityVariant();

                        hiddenFields = GetHiddenFields(dtTypeVariant, currentActivityVariantName);
                        updatedDoc.HiddenFields = hiddenFields;
                    }
                }
            }

            if (coreCommonInfo.ActivityType == (short)CaptureActivityType.Review)
            {
                ValidateDocumentForReview(sessionId, documentId, tc);

                ChangeContainer cc1 = JsonConvert.DeserializeObject<ChangeContainer>(changeContainer.ToString());
                // The folder is revalidated unless the change container's FolderId is "-1",
                // compared case-insensitively.
                if (cc1 != null && !cc1.FolderId.Equals("-1", StringComparison.OrdinalIgnoreCase))
                {
                    ValidateFolderForReview(sessionId, tc);
                }
            }

            if (coreCommonInfo.ActivityType == (short)CaptureActivityType.Index && result.SourceResult != null && result.SourceResult.Document != null)
            {
                ValidateDocument(sessionId, result.SourceResult.Document, tc);
            }

            // Hidden fields are applied to the returned document last, after all validation steps
            // have run.
            if (hiddenFields != null)
            {
                result.SourceResult.Document.HideFieldValues(hiddenFields);
            }

            return result;
        }

        /// <summary>
        /// Turns a variant's ignored fields into hidden-field selectors by field id and name, each
        /// with its ignored columns added. A null collection yields an empty list.
        /// </summary>
        private IList<HiddenFieldSelector> ConvertIgnoredFields(Model.Capture.Variant.VariantFieldCollection ignoredFields)
        {
            var hiddenFields = new List<HiddenFieldSelector>();
            if (ignoredFields != null)
            {
                hiddenFields = ignoredFields.Select(fieldIdentity =>
                {
                    var hiddenFieldSelector = new HiddenFieldSelector(fieldIdentity.Id, fieldIdentity.Name);
                    if (fieldIdentity.IgnoredColumns != null)
                    {
                        fieldIdentity.IgnoredColumns.ForEach(
                            columnIdentity => { hiddenFieldSelector.AddIgnoredColumn(columnIdentity.Id, columnIdentity.Name); });
                    }
                    return hiddenFieldSelector;
                }).ToList();
            }

            return hiddenFields;
        }

        /// <summary>
        /// Picks the ignored fields of the activity variant whose name matches exactly (ordinal,
        /// case-sensitive). It falls back to the type variant's own ignored fields, and returns an
        /// empty list when neither has any.
        /// </summary>
        private IList<HiddenFieldSelector> GetHiddenFields(DocumentTypeVariant documentTypeVariant, string activityVariantName)
        {
            ArgumentValidator.ValidateForNotNull("documentTypeVariant", documentTypeVariant);

            IList<HiddenFieldSelector> hiddenFields = new List<HiddenFieldSelector>();

            // need to iterate over the ignored fields and set them on the Document we return
            var docActivityVariant = string.IsNullOrEmpty(activityVariantName) ? null : documentTypeVariant.ActivityVariants.FirstOrDefault(av => av.ActivityVariantIdentity.Name == activityVariantName);

            // A matching activity variant whose IgnoredFields is null does not hide everything; it
            // falls through to the type-level list.
            if (docActivityVariant != null && docActivityVariant.IgnoredFields != null)
            {
                hiddenFields = ConvertIgnoredFields(docActivityVariant.IgnoredFields);
            }
            else if (documentTypeVariant.IgnoredFields != null)
            {
                hiddenFields = ConvertIgnoredFields(documentTypeVariant.IgnoredFields);
            }

            return hiddenFields;
        }

        #endregion
    }
}
