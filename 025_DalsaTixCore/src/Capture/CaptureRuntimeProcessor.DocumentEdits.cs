using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Processes the Capture part of the API.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="changeContainer">The change container.</param>
        public BatchEditResults DeleteFolder(string sessionId,
            CommonInfo coreCommonInfo, ReportingData reportingData, string folderId, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            var batchEditResults = new BatchEditResults();
            // PopulateCommonInfo builds the scoped API context that the thin client service is
            // created from or attached to. The name passed to the scope identifies the operation.
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "DeleteFolder"))
            {
                // The returned result replaces the empty instance created above. No Updates are
                // set, so the client receives only the edit result.
                batchEditResults = this.DeleteFolder(sessionId, coreCommonInfo, folderId, changeContainer, batchEditResults, scope.ThinClientApi);
            }
            return batchEditResults;
        }

        /// <summary>
        /// Delete a folder for both the source and the destination documents after a document move operation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common information.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The source document id.</param>
        /// <param name="sourceFolderId">The source folder id.</param>
        /// <param name="destinationDocId">The destination document id.</param>
        /// <param name="destinationFolderId">The destination folder id.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <param name="changeContainer">The change container.</param>
        public BatchEditResults DeleteFolder2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            BatchEditResults batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "DeleteFolder2"))
            {
                // The folder is deleted first, and only then are updates read, so the refreshed
                // view no longer contains it. Swapping these two lines would return stale data to
                // the client.
                batchEditResults = this.DeleteFolder(sessionId, coreCommonInfo, sourceFolderId, changeContainer, batchEditResults, scope.ThinClientApi);
                // Source and destination ids are passed through as given. Only sourceFolderId is
                // validated, so the others may be null or empty.
                batchEditResults.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scope.ThinClientApi);
            }

            return batchEditResults;
        }


        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        /// <summary>
        /// Deletes the document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="changeContainer">The change container.</param>
        public object DeleteDocument(string sessionId,
            CommonInfo coreCommonInfo, ReportingData reportingData, string documentId,
            object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            BatchEditResults batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "DeleteDocument"))
            {
                // A single id is wrapped in an array to reuse the multi-document delete. No
                // Updates are produced here, unlike in DeleteDocument2.
                batchEditResults = this.DeleteDocuments(sessionId, coreCommonInfo, new string[] { documentId }, changeContainer, batchEditResults, scope.ThinClientApi);
            }

            return batchEditResults;
        }

        /// <summary>
        /// Delete a document for both the source and the destination documents after a document move operation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common information.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The source document id.</param>
        /// <param name="sourceFolderId">The source folder id.</param>
        /// <param name="destinationDocId">The destination document id.</param>
        /// <param name="destinationFolderId">The destination folder id.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <param name="changeContainer">The change container.</param>
        public object DeleteDocument2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            BatchEditResults batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "DeleteDocument2"))
            {
                // A single id is wrapped in an array so this shares the multi-document delete
                // path.
                batchEditResults = this.DeleteDocuments(sessionId, coreCommonInfo, new string[] { sourceDocumentId }, changeContainer, batchEditResults, scope.ThinClientApi);
                // Updates are read after the delete so both the source and destination views show
                // the document as removed.
                batchEditResults.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scope.ThinClientApi);
            }

            return batchEditResults;
        }


        /// <summary>
        /// Deletes the document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentIds">The document id.</param>
        /// <param name="changeContainer">The change container.</param>
        public object DeleteDocuments(string sessionId,
            CommonInfo coreCommonInfo, ReportingData reportingData, string[] documentIds,
            object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            BatchEditResults batchEditResults = new BatchEditResults();

            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);

            // A null or empty id list skips the scope entirely and returns an empty result with no
            // Updates, so nothing is saved or deleted.
            if (documentIds != null && documentIds.Count() > 0)
            {
                using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "DeleteDocuments"))
                {
                    batchEditResults = this.DeleteDocuments(sessionId, coreCommonInfo, documentIds, changeContainer, batchEditResults, scope.ThinClientApi);
                    // Unlike the other delete overloads, the refreshed updates are read straight
                    // from the folder in the edit result, together with every folder id the delete
                    // reported as changed. If the delete leaves SourceResult or its Folder null,
                    // this line throws.
                    batchEditResults.Updates = scope.ThinClientApi.GetPostBatchEditUpdates(true, batchEditResults.SourceResult.Folder.Id, batchEditResults.SourceResult.UpdateFolderIds, null);
                }
            }

            return batchEditResults;
        }


        /// <summary>
        /// Rejects the documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentIds">The documents id.</param>
        /// <param name="reason">The reason to reject a document.</param>
        /// <param name="changeContainer">The change container.</param>
        public object RejectDocuments(string sessionId,
            CommonInfo coreCommonInfo, ReportingData reportingData,
            object documentIds, string reason, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            BatchEditResults batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "RejectDocuments"))
            {
                batchEditResults = this.RejectDocuments(sessionId, coreCommonInfo, reportingData, documentIds, reason, changeContainer, batchEditResults, scope.ThinClientApi);
                // documentIds comes in untyped and must be enumerable. Each element is turned into
                // its string form only to check whether anything was requested. A null documentIds
                // throws here, after the reject has already run.
                var getFieldValues = ((IEnumerable)documentIds).Cast<object>().Select(x => x.ToString()).ToArray();
                // Updates are only built when at least one id was supplied. ToArray never returns
                // null, so only the count check matters.
                if (getFieldValues != null && getFieldValues.Count() > 0)
                {
                    // Document and Folder may each be null in the edit result. Null ids are then
                    // passed on for the update refresh instead of throwing.
                    var documentId = batchEditResults.SourceResult.Document != null ? batchEditResults.SourceResult.Document.Id : null;
                    var folderId = batchEditResults.SourceResult.Folder != null ? batchEditResults.SourceResult.Folder.Id : null;
                    batchEditResults.Updates = this.GetPostBatchEditUpdates(documentId, folderId, null, null, null, scope.ThinClientApi);
                }
            }

            return batchEditResults;
        }

        /// <summary>
        /// Unrejects the documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentIds">The documents id.</param>
        /// <param name="changeContainer">The change container.</param>
        public object UnrejectDocuments(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, object documentIds, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            BatchEditResults batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "UnrejectDocuments"))
            {
                batchEditResults = this.UnrejectDocuments(sessionId, coreCommonInfo, reportingData, documentIds, changeContainer, batchEditResults, scope.ThinClientApi);
                // Same as in RejectDocuments: the ids are only counted here. A null documentIds
                // throws after the unreject has run.
                var getFieldValues = ((IEnumerable)documentIds).Cast<object>().Select(x => x.ToString()).ToArray();
                if (getFieldValues != null && getFieldValues.Count() > 0)
                {
                    // Document and Folder may be null in the result, and a null id is passed on in
                    // that case.
                    var documentId = batchEditResults.SourceResult.Document != null ? batchEditResults.SourceResult.Document.Id : null;
                    var folderId = batchEditResults.SourceResult.Folder != null ? batchEditResults.SourceResult.Folder.Id : null;
                    batchEditResults.Updates = this.GetPostBatchEditUpdates(documentId, folderId, null, null, null, scope.ThinClientApi);
                }
            }

            return batchEditResults;
        }

        /// <summary>
        /// Rejects the pages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common information.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        /// <param name="reason">The reson to reject the document.</param>
        /// <param name="changeContainer">The change container.</param>
        public Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults RejectPages(string sessionId, CommonInfo coreCommonInfo, string documentId, object pageIndexes, string reason, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            var batchEditResults = new BatchEditResults();

            // No reporting data is passed for page operations, so the two-argument
            // PopulateCommonInfo overload is used.
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "RejectPages"))
            {
                // Pending client changes are saved before rejecting so the page indexes refer to
                // the current page layout. Unlike the other operations, changeContainer is not
                // validated here and may be null.
                this.SaveChanges(sessionId, coreCommonInfo, changeContainer, scope.ThinClientApi);
                // Cast<int> is lazy, so a non-integer element only fails when the sequence is
                // enumerated by RejectPages or by the Count below. The check against null after
                // Cast is always true.
                var pageIndexesToReject = ((IEnumerable)pageIndexes).Cast<int>();
                batchEditResults = scope.ThinClientApi.RejectPages(documentId, pageIndexesToReject, reason);
                // An empty index list still calls RejectPages but leaves Updates unset.
                if (pageIndexesToReject != null && pageIndexesToReject.Count()> 0)
                {
                    var withinDocumentId = batchEditResults.SourceResult.Document != null ? batchEditResults.SourceResult.Document.Id : null;
                    var folderId = batchEditResults.SourceResult.Folder != null ? batchEditResults.SourceResult.Folder.Id : null;
                    batchEditResults.Updates = GetPostBatchEditUpdates(withinDocumentId, folderId, null, null, null, scope.ThinClientApi);
                }
            }

            return batchEditResults;
        }

        /// <summary>
        /// Unrejects the pages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common information.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        /// <param name="changeContainer">The change container.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
        public Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults UnrejectPages(string sessionId, CommonInfo coreCommonInfo, string documentId, object pageIndexes, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            var batchEditResults = new BatchEditResults();

            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "UnrejectPages"))
            {
                // Changes are saved first so the page indexes match the layout the user sees.
                // changeContainer is not validated in this method.
                this.SaveChanges(sessionId, coreCommonInfo, changeContainer, scope.ThinClientApi);
                // This is lazily cast to int, so bad elements fail only when the sequence is
                // enumerated.
                var pageIndexesToReject = ((IEnumerable)pageIndexes).Cast<int>();
                batchEditResults = scope.ThinClientApi.UnrejectPages(documentId, pageIndexesToReject);
                // An empty index list still reaches UnrejectPages but produces no Updates.
                if (pageIndexesToReject != null && pageIndexesToReject.Count() > 0)
                {
                    var withinDocumentId = batchEditResults.SourceResult.Document != null ? batchEditResults.SourceResult.Document.Id : null;
                    var folderId = batchEditResults.SourceResult.Folder != null ? batchEditResults.SourceResult.Folder.Id : null;
                    batchEditResults.Updates = this.GetPostBatchEditUpdates(withinDocumentId, folderId, null, null, null, scope.ThinClientApi);
                }
            }

            return batchEditResults;
        }

        /// <summary>
        /// Creates the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        public object CreateFolder(string sessionId,
            CommonInfo coreCommonInfo, ReportingData reportingData, string folderId)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            BatchEditResults batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "CreateFolder"))
            {
                // No Updates are built. CreateFolder2 is the variant that returns refreshed views.
                batchEditResults = this.CreateFolder(sessionId, coreCommonInfo, folderId, batchEditResults, scope.ThinClientApi);
            }
            return batchEditResults;
        }


        /// <summary>
        /// Create a folder for both the source and the destination documents after a document move operation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common information.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The source document id.</param>
        /// <param name="sourceFolderId">The source folder id.</param>
        /// <param name="destinationDocId">The destination document id.</param>
        /// <param name="destinationFolderId">The destination folder id.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        public object CreateFolder2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);

            var batchEditResult = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "CreateFolder2"))
            {
                batchEditResult = this.CreateFolder(sessionId, coreCommonInfo, sourceFolderId, batchEditResult, scope.ThinClientApi);
                // Updates are keyed on the folder returned by the create, not on sourceFolderId.
                // This relies on the create result always carrying a Folder.
                batchEditResult.Updates = this.GetPostBatchEditUpdates(sourceDocumentId, batchEditResult.SourceResult.Folder.Id, destinationDocId, destinationFolderId, parentFolderId, scope.ThinClientApi);
            }

            return batchEditResult;
        }

        /// <summary>
        /// Moves the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="destinationFolderId">The destination folder id.</param>
        /// <param name="insertIndex">Insert index.</param>
        public object MoveFolder(string sessionId,
            CommonInfo coreCommonInfo, ReportingData reportingData, string folderId, string destinationFolderId,
            int insertIndex)
        {
            // insertIndex is a value type, so this null check can never fail. Its range is not
            // checked here and is left to MoveFolder.
            ArgumentValidator.ValidateForNotNull("insertIndex", insertIndex);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);
            BatchEditResults batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "MoveFolder"))
            {
                batchEditResults = this.MoveFolder(sessionId, coreCommonInfo, folderId, destinationFolderId, insertIndex, batchEditResults, scope.ThinClientApi);
            }

            return batchEditResults;
        }

        /// <summary>
        /// Move a folder for both the source and the destination documents after a document move operation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common information.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The source document id.</param>
        /// <param name="sourceFolderId">The source folder id.</param>
        /// <param name="destinationDocId">The destination document id.</param>
        /// <param name="destinationFolderId">The destination folder id.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <param name="insertIndex">Insert index.</param>
        public object MoveFolder2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId,
            string destinationDocId, string destinationFolderId, string parentFolderId,
            int insertIndex)
        {
            // insertIndex is an int and can never be null, so this check always passes.
            ArgumentValidator.ValidateForNotNull("insertIndex", insertIndex);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);

            var batchEditResult = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "MoveFolder2"))
            {
                // The move runs before updates are read, so both the source and destination
                // folders show the new position.
                batchEditResult = this.MoveFolder(sessionId, coreCommonInfo, sourceFolderId, destinationFolderId, insertIndex, batchEditResult, scope.ThinClientApi);
                batchEditResult.Updates = this.GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scope.ThinClientApi);
            }

            return batchEditResult;
        }

        /// <summary>
        /// Swaps the front and the back sides
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="coreCommonInfo">The core common information model</param>
        /// <param name="documentId">The document identifier</param>
        /// <param name="sheetId">The sheet identifier</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is the appropriate name")]
        public object SwapFrontAndBackSides(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string documentId, string sheetId, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sheetId", sheetId);

            var batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "SwapFrontAndBackSides"))
            {
                // Only the edit result is returned, with no post-edit Updates.
                batchEditResults = this.SwapFrontAndBackSides(sessionId, coreCommonInfo, documentId, sheetId, changeContainer, batchEditResults, scope.ThinClientApi);
            }

            return batchEditResults;
        }

        /// <summary>
        /// Swaps the front and the back sides
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="coreCommonInfo">The core common information model</param>
        /// <param name="sourceDocumentId">The source document identifier</param>
        /// <param name="sourceFolderId">The source folder identifier</param>
        /// <param name="destinationDocId">The destination document identifier</param>
        /// <param name="destinationFolderId">The destination folder identifier</param>
        /// <param name="parentFolderId">The parent folder identifier</param>
        /// <param name="sheetId">The sheet identifier</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is the appropriate name")]
        public object SwapFrontAndBackSides2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, string sheetId, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sheetId", sheetId);

            var batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "SwapFrontAndBackSides2"))
            {
                batchEditResults = this.SwapFrontAndBackSides(sessionId, coreCommonInfo, sourceDocumentId, sheetId, changeContainer, batchEditResults, scope.ThinClientApi);
                // Updates are fetched after the swap so the client sees the new side order. The
                // destination and parent ids are not validated.
                batchEditResults.Updates = this.GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scope.ThinClientApi);
            }

            return batchEditResults;
        }

        /// <summary>
        /// Rotates the selected pages by an angle equal to 90 degrees
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="documentId">The document identifier</param>
        /// <param name="coreCommonInfo">The core common information model</param>
        /// <param name="pageImages">The page images</param>
        /// <param name="rotationType">
        ///     0	No rotation
        ///     1	Rotated 90 degrees left (counter-clockwise)
        ///     2	Rotated 90 degrees right (clockwise)
        ///     3	Rotated 180 degrees (flipped upside-down)
        /// </param>
        public object RotatePages(string sessionId,
            string documentId, CommonInfo coreCommonInfo, object pageImages, short rotationType, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("pageImages", pageImages);
            // rotationType is a short and can never be null. Only 0 to 3 are described as
            // meaningful, and no range check is made here.
            ArgumentValidator.ValidateForNotNull("rotationType", rotationType);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            var batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "RotatePages"))
            {
                // A null renditionName and false for preserveOcrData are the defaults that
                // RotatePages2 and RotatePages3 expose as parameters.
                batchEditResults = this.RotatePages(sessionId, documentId, coreCommonInfo, pageImages, rotationType, changeContainer, batchEditResults, scope.ThinClientApi, null, false);
            }

            return batchEditResults;
        }

        /// <summary>
        /// Rotates the selected pages by an angle equal to 90 degrees
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="sourceDocumentId">The source document identifier</param>
        /// <param name="sourceFolderId">The source folder identifier</param>
        /// <param name="destinationDocId">The destination document identifier</param>
        /// <param name="destinationFolderId">The destination folder identifier</param>
        /// <param name="parentFolderId">The parent folder identifier</param>
        /// <param name="coreCommonInfo">The core common information model</param>
        /// <param name="pageImages">The page images</param>
        /// <param name="rotationType">
        ///     0	No rotation
        ///     1	Rotated 90 degrees left (counter-clockwise)
        ///     2	Rotated 90 degrees right (clockwise)
        ///     3	Rotated 180 degrees (flipped upside-down)
        /// </param>
        /// <param name="renditionName">The name of the rendition, default value, no rendition (DalsaTix)</param>
        public object RotatePages2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo coreCommonInfo, object pageImages, short rotationType, object changeContainer, string renditionName)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("pageImages", pageImages);
            ArgumentValidator.ValidateForNotNull("rotationType", rotationType);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

            var batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "RotatePages2"))
            {
                // OCR data is not preserved in this overload. RotatePages3 is the one that exposes
                // preserveOcrData.
                batchEditResults = this.RotatePages(sessionId, sourceDocumentId, coreCommonInfo, pageImages, rotationType, changeContainer, batchEditResults, scope.ThinClientApi, renditionName, false);
                // Updates are read after rotation so the refreshed pages reflect the new
                // orientation.
                batchEditResults.Updates = this.GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scope.ThinClientApi);
            }

            return batchEditResults;
        }

        /// <summary>
        /// Rotates the selected pages by an angle equal to 90 degrees
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="sourceDocumentId">The source document identifier</param>
        /// <param name="sourceFolderId">The source folder identifier</param>
        /// <param name="destinationDocId">The destination document identifier</param>
        /// <param name="destinationFolderId">The destination folder identifier</param>
        /// <param name="parentFolderId">The parent folder identifier</param>
        /// <param name="coreCommonInfo">The core common information model</param>
        /// <param name="pageImages">The page images</param>
        /// <param name="rotationType">
        ///     0	No rotation
        ///     1	Rotated 90 degrees left (counter-clockwise)
        ///     2	Rotated 90 degrees right (clockwise)
        ///     3	Rotated 180 degrees (flipped upside-down)
        /// </param>
        /// <param name="renditionName">The name of the rendition, default value, no rendition (DalsaTix)</param>
        /// <param name="preserveOcrData">if set to <c>true</c> [preserve OCR data].</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Code analysys dictionary does not know 'OCR'")]
        public object RotatePages3(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo coreCommonInfo, object pageImages, short rotationType, object changeContainer, string renditionName, bool preserveOcrData)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("pageImages", pageImages);
            // short is a value type, so this check always passes.
            ArgumentValidator.ValidateForNotNull("rotationType", rotationType);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

            var batchEditResults = new BatchEditResults();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "RotatePages3"))
            {
                batchEditResults = this.RotatePages(sessionId, sourceDocumentId, coreCommonInfo, pageImages, rotationType, changeContainer, batchEditResults, scope.ThinClientApi, renditionName, preserveOcrData);
                // This runs after the rotate, within the same scope, so the updates see the
                // rotated pages.
                batchEditResults.Updates = this.GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scope.ThinClientApi);
            }

            return batchEditResults;
        }


        /// <summary>
        /// Captures the table insert row.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common information model</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="rowIndex">Index of the row. -1 means append at the end.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="changeContainer">The change container.</param>
        public ValidationDataContainer CaptureTableInsertRow(string sessionId,
           CommonInfo coreCommonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex,
           string id, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            ValidationDataContainer result = new ValidationDataContainer();
            var scopedApi = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
            using (var scope = ScopedCaptureApi.CreateOrAttachThinClientService(scopedApi, "CaptureTableInsertRow"))
            {
                // fieldIdentity arrives as an untyped object and is parsed from its string form,
                // so the client must send JSON that maps onto FieldIdentity. Parsing happens
                // before any change is saved, so malformed input fails before the batch is
                // touched.
                var parstedFieldIdentity = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());
                // Pending client edits are saved first so the row insert works on the batch state
                // the user currently sees rather than an older server copy.
                this.SaveChanges(sessionId, coreCommonInfo, changeContainer, scope.ThinClientApi);
                // A rowIndex of -1 appends the row at the end. The id identifies the item that
                // holds the table field.
                var _tableRowResult = scope.ThinClientApi.InsertTableRow(id, parstedFieldIdentity, rowIndex, null, true, null);

                //To tell the SDK cache layer that we had just updated its state via direct API usage, we call SaveChanges
                this.SaveChanges(sessionId, coreCommonInfo, _tableRowResult, scope.ThinClientApi);
            }
            // The returned container is always the freshly constructed, empty instance. The insert
            // result is only fed back through SaveChanges and is not copied into it.
            return result;
        }

    }
}
