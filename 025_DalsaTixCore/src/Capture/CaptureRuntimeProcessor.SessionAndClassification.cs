/*
 * Carries out document edits on a thin-client capture session: deleting table rows, merging,
 * deleting, rejecting and unrejecting documents. Each edit first stores the caller's pending
 * change container through SaveChanges, then calls the thin-client service, and for activity type
 * 4 revalidates the affected document and the batch folder. It also works out the session's target
 * folder or document from activity initialization data. It loads classification configuration,
 * creating online learning folders where they are missing, and reads folder type XML, folder type
 * trees and default document names from the configuration reader. Changes arrive either as
 * ChangeContainer objects or as JSON text that Json.NET deserializes.
 */
namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Security;
    using Galtarix.CEBPM.DataLayer;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
    using Galtarix.TaldeRo.DocumentServices.Api;
    using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
    using Galtarix.TaldeRo.DocumentServices.Api.Structures;
    using Microsoft.Xrm.Sdk.Messages;
    using Newtonsoft.Json;
    using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
    using FolderValidationSummary = DalsaTix.Core.Model.Capture.Validation.FolderValidationSummary;
    using Document = DalsaTix.Core.Model.Capture.Document;
    using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
    using FolderType = DalsaTix.Core.Model.Capture.FolderType;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

    /// <summary>
    /// Processor of TaldeRo Capture
    /// </summary>
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        /// <summary>
        /// Deletes rows from a table field and returns validation updates when asked. Pending edits
        /// are saved first and the rows are removed. A second save then marks only the table field
        /// as changed. rows is not checked here: it must be an object array whose elements are
        /// boxed int values, or the cast below throws.
        /// </summary>
        private ValidationDataContainer DeleteTableRow(string sessionId, CommonInfo coreCommonInfo, object fieldIdentity, string id, object rows, object changeContainer, bool shouldGetUpdates)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("id", id);

            ValidationDataContainer validationDataContainer;
            // The session-populated common info is used only to create or attach the scoped
            // capture API; both SaveChanges calls below receive the original coreCommonInfo.
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo);
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "DeleteTableRow"))
            {
                // fieldIdentity and changeContainer are expected to render as JSON through
                // ToString, since both are deserialized from that text.
                var galtarixFieldIdentity = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());
                var galtarixChangeContainer = JsonConvert.DeserializeObject<ChangeContainer>(changeContainer.ToString());
                // Saving first applies the caller's pending edits to the document before any row
                // is removed.
                SaveChanges(sessionId, coreCommonInfo, galtarixChangeContainer, scopedTc.ThinClientApi);
                // Cast<int> only unboxes, so an object array holding 0 and 2 becomes int array 0
                // and 2. A boxed long or a string element throws InvalidCastException.
                var indexRows = ((object[])rows).Cast<int>().ToArray();
                // The handler runs after the thin client changes the document. It rebuilds the
                // rules cache for the same table field and the same row indexes that were just
                // deleted.
                DocumentSdkHandler handler = new DocumentSdkHandler()
                {
                    AfterChangeHandler = doc =>
                    {
                        RebuildRulesCacheAfterRowAddRemove(doc, scopedTc.ThinClientApi, galtarixFieldIdentity, indexRows, false);
                    },
                };
                scopedTc.ThinClientApi.DeleteTableRow(id, galtarixFieldIdentity, indexRows, handler);
                // This container carries only the table field's id and no values. The second
                // SaveChanges therefore treats that field as changed, and its field validation
                // runs when the activity type is not 3.
                var finalChangeContainer = new ChangeContainer()
                {
                    DocumentId = id,
                    DocumentFields = new List<Field>
                        {
                            new Field
                            {
                                Id = galtarixFieldIdentity.FieldId,
                            },
                        },
                };
                SaveChanges(sessionId, coreCommonInfo, finalChangeContainer, scopedTc.ThinClientApi);
                // Updates are computed against the first deserialized change container, not the
                // final one. When shouldGetUpdates is false, an empty container is returned
                // instead.
                validationDataContainer = shouldGetUpdates ? scopedTc.ThinClientApi.GetPostValidationUpdates(false, id, galtarixChangeContainer) : new ValidationDataContainer();
            }

            return validationDataContainer;
        }

        /// <summary>
        /// Merges one document into another after saving pending changes. The incoming result value
        /// is replaced by whatever MergeDocuments returns.
        /// </summary>
        private BatchEditResults MergeDocument(
            string sessionId,
            CommonInfo coreCommonInfo,
            string fromDocumentId,
            string toDocumentId,
            object changeContainer,
            BatchEditResults result,
            IThinClientService tc)
        {
            this.SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);
            // The target id is placed first in the array, followed by the source id.
            result = tc.MergeDocuments(new[] { toDocumentId, fromDocumentId });
            // For activity type 4, the target is validated only when its id is not blank. The
            // folder is validated either way.
            if (coreCommonInfo.ActivityType == 4)
            {
                // Validate target document
                if (!string.IsNullOrWhiteSpace(toDocumentId))
                {
                    this.ValidateDocumentForReview(sessionId, toDocumentId, tc);
                }

                // Validate folder as well because there might be some folder reactions that are only done at validation
                this.ValidateFolderForReview(sessionId, tc);
            }

            return result;
        }

        /// <summary>
        /// Merges any number of documents after saving pending changes. documentIds may be any
        /// IEnumerable, and each element becomes a string through ToString. coreReportingData is
        /// accepted but not read in the body.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "coreReportingData",
            Justification = "Required Here")]
        private BatchEditResults MergeDocuments(
            string sessionId,
            CommonInfo coreCommonInfo,
            ReportingData coreReportingData,
            object documentIds,
            object changeContainer,
            BatchEditResults result,
            IThinClientService tc)
        {
            this.SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);

            // A null documentIds gives a null array, so no merge runs and the incoming result is
            // returned.
            var galtarixDocumentIds = ((IEnumerable)documentIds)?.Cast<object>().Select(x => x.ToString()).ToArray();
            if (galtarixDocumentIds != null)
            {
                // The ids are passed in their incoming order, so for ids A, B, C the merge
                // receives A, B, C.
                result = tc.MergeDocuments(galtarixDocumentIds);
            }

            if (coreCommonInfo.ActivityType == 4)
            {
                // Only the first id is revalidated; with ids A, B, C, only document A goes through
                // ValidateDocumentForReview before the folder check.
                if (galtarixDocumentIds != null && galtarixDocumentIds.Count() > 0)
                {
                    this.ValidateDocumentForReview(sessionId, galtarixDocumentIds[0], tc);
                }

                // Validate folder as well because there might be some folder reactions that are only done at validation
                this.ValidateFolderForReview(sessionId, tc);
            }

            return result;
        }

        /// <summary>
        /// Deletes documents after saving pending changes. A null documentIds skips the delete and
        /// returns the incoming result unchanged.
        /// </summary>
        private BatchEditResults DeleteDocuments(string sessionId, CommonInfo coreCommonInfo, string[] documentIds, object changeContainer, BatchEditResults result, IThinClientService tc)
        {
            this.SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);
            if (documentIds != null)
            {
                result = tc.DeleteDocuments(documentIds);
            }

            // For activity type 4 the folder is revalidated even when no document was deleted.
            if (coreCommonInfo.ActivityType == 4)
            {
                // Validate folder as well because deleting a document may also trigger some folder reactions
                this.ValidateFolderForReview(sessionId, tc);
            }

            return result;
        }

        /// <summary>
        /// Marks documents as rejected with the given reason after saving pending changes. Unlike
        /// merge and delete, it does no review revalidation. coreReportingData is not read.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "coreReportingData",
            Justification = "Required Here")]
        private BatchEditResults RejectDocuments(string sessionId, CommonInfo coreCommonInfo, ReportingData coreReportingData, object documentIds, string reason, object changeContainer, BatchEditResults result, IThinClientService tc)
        {
            this.SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);

            // documentIds must be a non-null IEnumerable; a null value makes Cast throw
            // ArgumentNullException, and each element is stringified with ToString.
            var galtarixDocumentIds = ((IEnumerable)documentIds).Cast<object>().Select(x => x.ToString()).ToList();
            if (galtarixDocumentIds != null)
            {
                // The true flag sets the rejected state, and the reason text is passed along with
                // it.
                result = tc.UpdateRejectionStates(galtarixDocumentIds, true, reason);
            }

            return result;
        }

        /// <summary>
        /// Clears the rejected state on the given documents after saving pending changes; it
        /// mirrors RejectDocuments but passes false and no reason.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "coreReportingData",
            Justification = "Required Here")]
        private BatchEditResults UnrejectDocuments(string sessionId, CommonInfo coreCommonInfo, ReportingData coreReportingData, object documentIds, object changeContainer, BatchEditResults result, IThinClientService tc)
        {
            this.SaveChanges(sessionId, coreCommonInfo, changeContainer, tc);

            // As in RejectDocuments, documentIds must be a non-null IEnumerable whose elements
            // become strings through ToString.
            var galtarixDocumentIds = ((IEnumerable)documentIds).Cast<object>().Select(x => x.ToString()).ToList();
            if (galtarixDocumentIds != null)
            {
                result = tc.UpdateRejectionStates(galtarixDocumentIds, false, null);
            }

            return result;
        }

        /// <summary>
        /// Normalizes the changes into a ChangeContainer and delegates to the full overload, always
        /// asking for formatting and validation.
        /// </summary>
        private FieldValidationResultCollection SaveChanges(string sessionId, CommonInfo coreCommonInfo, object changes, IThinClientService tc = null)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changes", changes);

            return this.SaveChanges(sessionId, coreCommonInfo, this.GetChangeContainer(changes), true, tc);
        }

        /// <summary>
        /// Only an object whose runtime type is exactly ChangeContainer is used as is. Anything
        /// else, including a derived type, is converted with ToString and deserialized as JSON.
        /// </summary>
        private ChangeContainer GetChangeContainer(object changes)
        {
            ChangeContainer returnValue = new ChangeContainer();
            if (changes.GetType() != typeof(ChangeContainer))
            {
                returnValue = JsonConvert.DeserializeObject<ChangeContainer>(changes.ToString());
            }
            else
            {
                returnValue = (ChangeContainer)changes;
            }

            return returnValue;
        }

        /// <summary>
        /// Stores the changes through the thin client and then, unless skipped, validates the
        /// changed fields. Saving always happens before validation, so validation sees the stored
        /// values. When validation is skipped, either because runFormattingAndValidation is false
        /// or because the activity type is 3, the result is an empty collection.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "galtarix",
            Justification = "needed")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "too many overloaded methods will be required")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "needed")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "needed")]
        private FieldValidationResultCollection SaveChanges(string sessionId, CommonInfo coreCommonInfo, ChangeContainer galtarixChanges, bool runFormattingAndValidation, IThinClientService tc)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("galtarixChanges", galtarixChanges);

            FieldValidationResultCollection fieldValidationResults = new FieldValidationResultCollection();
            tc.SaveChanges(galtarixChanges);

            // In the Delete activity do not do Validation, since Document data can't be viewed
            // so it is unnecessary to validate
            if (runFormattingAndValidation && coreCommonInfo.ActivityType != 3)
            {
                fieldValidationResults = this.ValidateChangedFields(sessionId, galtarixChanges, tc);
            }

            return fieldValidationResults;
        }

        /// <summary>
        /// Revalidates the batch base folder. It fetches the folder's validation summary, lets a
        /// CaptureValidationHelper collect review validation data for the folders, and writes that
        /// data back to the base folder. Nothing happens when there is no base folder id or when no
        /// summary comes back.
        /// </summary>
        private void ValidateFolderForReview(string sessionId, IThinClientService tc)
        {
            FolderValidationSummary folderValidationSummary = null;

            var sdkDocumentService = DocumentServicesFactory.GetSdkDocumentService(tc);

            string baseFolderId = tc.GetBatchBaseFolderId();
            if (!string.IsNullOrEmpty(baseFolderId))
            {
                var galtarixFolderValidationSummary = sdkDocumentService.GetFolderValidationSummary(baseFolderId, true, true, false);
                if (galtarixFolderValidationSummary != null)
                {
                    folderValidationSummary = new FolderValidationSummary(galtarixFolderValidationSummary, false);
                }
            }

            if (folderValidationSummary != null)
            {
                // Validation is skipped only when the summary lists no folders and
                // ReviewForceValid is true; any listed folder, or a summary that is not
                // force-valid, triggers it.
                if (folderValidationSummary.Folders.Count != 0 || !folderValidationSummary.ReviewForceValid)
                {
                    // The helper work and the write-back both run inside a ValidationModeScope,
                    // which is disposed when validation ends.
                    using (new ValidationModeScope())
                    {
                        CaptureValidationHelper validationHelper = new CaptureValidationHelper(sdkDocumentService, folderValidationSummary.Id, true, null, null, folderValidationSummary, null, false, false);
                        List<FolderReviewValidationData> folderReviewValidationData = new List<FolderReviewValidationData>();

                        validationHelper.ProcessFoldersForValidation(sessionId, folderValidationSummary, validationHelper.FolderType, folderReviewValidationData);

                        // The list filled by ProcessFoldersForValidation is saved against the base
                        // folder id, not against the summary's own Id.
                        sdkDocumentService.UpdateFolderReviewValidationData(folderReviewValidationData, baseFolderId);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the thin client's document in the core Document model; a null id returns null
        /// without calling the service.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode",
            Justification = "needed")]
        private Document GetDocument(string documentId, IThinClientService tc)
        {
            Document returnValue = null;
            if (documentId != null)
            {
                returnValue = new Document(tc.GetDocument(documentId));
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the folder type definition as XML. An empty id or the default folder type id
        /// gives DefaultFolderTypeXml. Any other id is read from configuration, and its choice
        /// fields are then given their default values.
        /// </summary>
        private string GetFolderTypeXML(string folderTypeId, CaptureConfigurationReader captureReader)
        {
            string returnValue = null;
            if (!string.IsNullOrEmpty(folderTypeId) && folderTypeId != DefaultFolderTypeId)
            {
                FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
                folderTypeIdentity.Id = folderTypeId;
                returnValue = captureReader.GetFolderTypeAsXml(folderTypeIdentity);
                returnValue = this.PopulateFolderChoiceFieldsDefaultValue(returnValue);
            }
            else
            {
                returnValue = DefaultFolderTypeXml;
            }

            return returnValue;
        }

        /// <summary>
        /// Gives the name of the document type from the configuration cache. An empty or null type
        /// id yields the localized UNCLASSIFIED string.
        /// </summary>
        private string GetDefaultDocName(string documentTypeId, CaptureConfigurationReader captureReader)
        {
            if (!string.IsNullOrEmpty(documentTypeId))
            {
                DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity()
                {
                    Id = documentTypeId,
                };

                return captureReader.GetDocumentTypeFromCache(documentTypeIdentity, true).Name;
            }
            else
            {
                return Strings.GetString(StringName.UNCLASSIFIED);
            }
        }

        private string GetDefaultDocTypeId() => DefaultDocTypeId;

        /// <summary>
        /// Picks the session's base folder, parent folder or document from the scan activity's ids.
        /// The branches are tried in order and the first match wins. Only null counts as missing,
        /// so an empty string counts as set. If no branch matches, for example when all four ids
        /// are null, IsSingleDocument keeps its previous value.
        /// </summary>
        private void ConfigureSessionDataForScanActivity(CaptureActivityRuntimeData activityInitializationData, SessionData sessionData)
        {
            bool targetFolderIdNotNull = activityInitializationData.TargetFolderId != null;
            bool targetDocumentIdNotNull = activityInitializationData.TargetDocumentId != null;
            bool newFolderIdNotNull = activityInitializationData.NewFolderId != null;
            bool newDocumentIdNotNull = activityInitializationData.NewDocumentId != null;

            // Clearing all three ids first means only the chosen branch leaves a value, so ids
            // from an earlier configuration never carry over.
            sessionData.BaseFolderId = null;
            sessionData.ParentFolderId = null;
            sessionData.DocumentId = null;

            // A target folder with a new document wins over every later case. Even when
            // TargetDocumentId is also set, the target folder becomes the base folder in
            // single-document mode.
            if (targetFolderIdNotNull && newDocumentIdNotNull)
            {
                sessionData.BaseFolderId = activityInitializationData.TargetFolderId;
                sessionData.IsSingleDocument = true;
            }
            else if (targetFolderIdNotNull && !newFolderIdNotNull && !newDocumentIdNotNull)
            {
                sessionData.BaseFolderId = activityInitializationData.TargetFolderId;
                sessionData.IsSingleDocument = false;
            }
            else if (targetDocumentIdNotNull)
            {
                sessionData.DocumentId = activityInitializationData.TargetDocumentId;
                sessionData.IsSingleDocument = true;
            }
            else if (targetFolderIdNotNull && newFolderIdNotNull)
            {
                sessionData.ParentFolderId = activityInitializationData.TargetFolderId;
                sessionData.IsSingleDocument = false;
            }
            else if (!targetFolderIdNotNull && !targetDocumentIdNotNull && newDocumentIdNotNull)
            {
                sessionData.IsSingleDocument = true;
            }
            else if (!targetFolderIdNotNull && !targetDocumentIdNotNull && newFolderIdNotNull)
            {
                sessionData.IsSingleDocument = false;
            }
        }

        /// <summary>
        /// For other activities, a non-empty target folder becomes the base folder. Otherwise the
        /// session is single-document with TargetDocumentId, which may itself be null.
        /// </summary>
        private void ConfigureSessionDataForNonScanActivity(CaptureActivityRuntimeData activityInitializationData, SessionData sessionData)
        {
            sessionData.BaseFolderId = null;
            sessionData.ParentFolderId = null;
            sessionData.DocumentId = null;

            if (!string.IsNullOrEmpty(activityInitializationData.TargetFolderId))
            {
                sessionData.BaseFolderId = activityInitializationData.TargetFolderId;
                sessionData.IsSingleDocument = false;
            }
            else
            {
                sessionData.DocumentId = activityInitializationData.TargetDocumentId;
                sessionData.IsSingleDocument = true;
            }
        }

        /// <summary>
        /// Builds the classification data for a session from the classification group's document
        /// groups. It collects the non-root document types, their group memberships and their name
        /// templates. For activity type 2 it ensures online learning folders exist. When the group
        /// id is empty, the result has a null group and empty collections, and no name templates
        /// are set. The document type XML map is reset to empty in both cases.
        /// </summary>
        private ClassificationData LoadClassificationData(string sessionId, string classificationGroupId, CaptureConfigurationReader captureReader, SessionData sessionData, short activityType)
        {
            string onLineFolderId = string.Empty;
            ClassificationGroup classificationGroup = null;
            DocumentTypeGroupCollection documentTypeGroupCollection = new DocumentTypeGroupCollection();
            DocumentTypeCollection documentTypeCollection = new DocumentTypeCollection();
            DocumentGroupCollection documentGroupCollection = new DocumentGroupCollection();
            if (!string.IsNullOrEmpty(classificationGroupId))
            {
                Dictionary<string, string> documentNameTemplates = new Dictionary<string, string>();
                ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity()
                {
                    Id = classificationGroupId,
                };
                (classificationGroup, documentGroupCollection) = captureReader.GetClassificationGroupAndDocumentGroups(classificationGroupIdentity);
                CaptureConfigurationWriter captureWriter = new CaptureConfigurationWriter();
                foreach (DocumentGroup documentGroup in documentGroupCollection)
                {
                    // The id is reset for each group, so a type in a group without online learning
                    // is given an empty folder id rather than the previous group's id.
                    onLineFolderId = string.Empty;
                    // Online learning folders are created only for activity type 2; other
                    // activities leave onLineFolderId empty.
                    if (activityType == 2)
                    {
                        if (documentGroup.IsOnlineLearningEnabled && documentGroup.OnlineLearningSettings != null)
                        {
                            if (string.IsNullOrEmpty(documentGroup.OnlineLearningSettings.OnlineLearningFolderId))
                            {
                                // A new folder is created only when the group has online learning
                                // enabled, has settings and has no folder id yet. An existing id
                                // is reused unchanged.
                                onLineFolderId = captureWriter.CreateOnlineLearningFolder(sessionId, documentGroup.OnlineLearningSettings.OnlineLearningMaxNewSamples);
                                if (!string.IsNullOrEmpty(onLineFolderId))
                                {
                                    // The returned id is normalized by removing dashes and
                                    // upper-casing invariantly, so ab-12-cd becomes AB12CD.
                                    onLineFolderId = onLineFolderId.Replace("-", string.Empty).ToUpper(CultureInfo.InvariantCulture);
                                    documentGroup.OnlineLearningSettings.OnlineLearningFolderId = onLineFolderId;
                                    if (documentGroup.IsShared && documentGroup.Identity.Id == classificationGroup.Identity.Id && classificationGroup.ClassificationOnlineLearningEnabled && string.IsNullOrEmpty(classificationGroup.ClassificationOnlineLearningFolderId))
                                    {
                                        // set online learning folder id from doc group to class group since they reference the same class group
                                        classificationGroup.ClassificationOnlineLearningFolderId = documentGroup.OnlineLearningSettings.OnlineLearningFolderId;
                                    }
                                }

                                captureWriter.SetOnlineLearningFolderId(documentGroup.Identity, onLineFolderId);
                            }
                            else
                            {
                                onLineFolderId = documentGroup.OnlineLearningSettings.OnlineLearningFolderId;
                            }
                        }
                    }

                    foreach (DocumentType documentType in documentGroup.DocumentTypes)
                    {
                        // onLineFolderId is reset per group, so a group without online
                        // learning gets an empty folder id.
                        documentType.OnlineLearningFolderId = onLineFolderId;
                        // The automatic learning flag is false whenever the group has no online
                        // learning settings.
                        documentType.AutomaticOnlineLearningEnabled = documentGroup.OnlineLearningSettings != null && documentGroup.OnlineLearningSettings.IsAutomaticOnlineLearningEnabled;

                        // Root types, those with no parent, still get the folder id and flag above
                        // but are kept out of the groups, the templates and the returned type
                        // list.
                        if (this.IsRootDocumentType(documentType))
                        {
                            continue;
                        }

                        documentTypeGroupCollection.Add(new DocumentTypeGroup { Category = documentGroup.Category, DocumentGroup = documentGroup.Identity, DocumentType = documentType.Identity });
                        if (!string.IsNullOrEmpty(documentType.NameTemplate))
                        {
                            // Dictionary.Add throws ArgumentException if the same document type id
                            // appears with a name template in two document groups.
                            documentNameTemplates.Add(documentType.Identity.Id, GetDocumentNameTemplate(documentType));
                        }

                        documentTypeCollection.Add(documentType);
                    }
                }

                sessionData.SetDocumentNameTemplates(documentNameTemplates);
            }

            sessionData.SetDocumentTypeXmlMap(new Dictionary<string, string>());
            return new ClassificationData { ClassificationGroup = classificationGroup, DocumentTypeGroups = documentTypeGroupCollection, DocumentTypes = documentTypeCollection, DocumentGroups = documentGroupCollection };
        }

        private bool IsRootDocumentType(DocumentType documentType) => documentType.ParentDocumentType == null;

        /// <summary>
        /// Returns a new collection with the non-root types in their original order; the input
        /// collection is not changed.
        /// </summary>
        private DocumentTypeCollection RemoveRootDocType(DocumentTypeCollection documentTypeCollection)
        {
            DocumentTypeCollection filteredDocTypes = new DocumentTypeCollection();
            foreach (DocumentType documentType in documentTypeCollection)
            {
                if (!this.IsRootDocumentType(documentType))
                {
                    filteredDocTypes.Add(documentType);
                }
            }

            return filteredDocTypes;
        }

        private void AddDefaultDocumnetTypeXml(SessionData sessionData, string docTypeXml)
        {
            sessionData.AddDefaultDocumentTypeXml(docTypeXml);
        }

        /// <summary>
        /// Maps document type id to online learning folder id. Configured types are read before the
        /// initialization data's used types, and the first entry for an id wins. Types with no
        /// folder id are left out. For example, if type T has folder F1 in the configured list and
        /// F2 in the used list, T maps to F1.
        /// </summary>
        private IDictionary<string, string> GetOnLineLearningInfo(DocumentTypeCollection documentTypeCollection, CaptureInitializationData captureInitializationData)
        {
            Dictionary<string, string> documentOnLineLearningInfo = new Dictionary<string, string>();
            foreach (DocumentType documentType in documentTypeCollection)
            {
                if (!documentOnLineLearningInfo.ContainsKey(documentType.Identity.Id) && !string.IsNullOrEmpty(documentType.OnlineLearningFolderId))
                {
                    documentOnLineLearningInfo.Add(documentType.Identity.Id, documentType.OnlineLearningFolderId);
                }
            }

            if (captureInitializationData.UsedDocumentTypes != null)
            {
                foreach (DocumentType documentType in captureInitializationData.UsedDocumentTypes)
                {
                    if (!documentOnLineLearningInfo.ContainsKey(documentType.Identity.Id) && !string.IsNullOrEmpty(documentType.OnlineLearningFolderId))
                    {
                        documentOnLineLearningInfo.Add(documentType.Identity.Id, documentType.OnlineLearningFolderId);
                    }
                }
            }

            return documentOnLineLearningInfo;
        }

        /// <summary>
        /// Returns the classification group's online learning folder id, creating and storing one
        /// when learning is enabled and no id exists yet. It returns null for a null group or when
        /// learning is disabled.
        /// </summary>
        private string GetClassificationOnlineLearningInfo(string sessionId, ClassificationGroup classificationGroup)
        {
            if (classificationGroup != null && classificationGroup.ClassificationOnlineLearningEnabled)
            {
                if (string.IsNullOrEmpty(classificationGroup.ClassificationOnlineLearningFolderId))
                {
                    CaptureConfigurationWriter captureWriter = new CaptureConfigurationWriter();
                    string classificationGroupOnLineFolderId = captureWriter.CreateOnlineLearningFolder(sessionId, Convert.ToInt32(classificationGroup.ClassificationMaxDocCount));
                    if (!string.IsNullOrEmpty(classificationGroupOnLineFolderId))
                    {
                        // Normalized the same way as document group folders: dashes are removed
                        // and the id is upper-cased invariantly.
                        classificationGroupOnLineFolderId = classificationGroupOnLineFolderId.Replace("-", string.Empty).ToUpper(CultureInfo.InvariantCulture);
                        classificationGroup.ClassificationOnlineLearningFolderId = classificationGroupOnLineFolderId;
                    }

                    captureWriter.SetClassificationGroupOnlineLearningFolderId(classificationGroup.Identity, classificationGroupOnLineFolderId);
                }

                return classificationGroup.ClassificationOnlineLearningFolderId;
            }

            return null;
        }

        /// <summary>
        /// Returns the folder type tree as a flat collection. For a real folder type id, the root
        /// is added first and its child types are then appended by GetSubFolderTypes to the same
        /// collection. An empty id or the default id gives a collection holding only
        /// DefaultFolderType. folderTypeIdentity itself must not be null.
        /// </summary>
        private FolderTypeCollection GetFolderTypeCollection(FolderTypeIdentity folderTypeIdentity, CaptureConfigurationReader captureReader)
        {
            FolderTypeCollection folderTypeCollection = new FolderTypeCollection();
            if (!string.IsNullOrEmpty(folderTypeIdentity.Id) && folderTypeIdentity.Id != DefaultFolderTypeId)
            {
                FolderType rootFolderType = captureReader.GetFolderType(folderTypeIdentity);
                folderTypeCollection.Add(rootFolderType);
                if (rootFolderType.ChildFolderTypes.Count > 0)
                {
                    this.GetSubFolderTypes(rootFolderType.ChildFolderTypes, folderTypeCollection);
                }
            }
            else
            {
                folderTypeCollection.Add(DefaultFolderType);
            }

            return folderTypeCollection;
        }

        /// <summary>
        /// Throws a user exception when the session's folder has a type that is not among the
        /// initialization data's folder types. A session without a folder always passes. The loop
        /// does not stop at the first match, but the outcome is the same.
        /// </summary>
        private void ValidateScanActivityConfiguration(CaptureInitializationData captureInitializationData, SessionInitResult sessionInitResult)
        {
            if (sessionInitResult.Folder != null)
            {
                var folderTypeExists = false;
                foreach (FolderType folderType in captureInitializationData.FolderTypes)
                {
                    if (sessionInitResult.Folder.Type.Id == folderType.Identity.Id)
                    {
                        folderTypeExists = true;
                    }
                }

                if (!folderTypeExists)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CAPTURE_SCANNING_NONSUPPORTED_FOLDER_TYPE, null);
                }
            }
        }
    }
}
