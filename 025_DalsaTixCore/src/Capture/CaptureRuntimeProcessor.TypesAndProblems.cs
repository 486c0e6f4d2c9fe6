/*
 * Exposes the capture runtime's document and folder edits: changing or confirming a document type,
 * overriding or restoring document and folder problems, and fetching updated documents, post-edit
 * updates and post-validation updates from a thin client service. Most methods validate arguments,
 * build a populated CommonInfo through PopulateCommonInfo and open a ScopedCaptureApi thin client
 * for the call, often inside a LogTool scope; others obtain a service through
 * GetThinClientServices instead. Each "2" variant performs the same edit as its base method and
 * then, on the same thin client, calls the GetPostBatchEditUpdates overload that takes a thin
 * client to fill Updates on the returned results. Apart from ChangeDocumentType, the base variants
 * return a BatchEditResults that is constructed locally and not filled by the call.
 */
using System.ServiceModel;
using System.Web.Services;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model;
using Galtarix.CEBPM.DataLayer;
using Galtarix.TaldeRo.DocumentServices.Api;
using CoreModel = DalsaTix.Core.Model;
using ThinClientModel = Galtarix.CEBPM.ThinClient.DocumentServices;
using DalsaTix.Azure.Common;
using DalsaTix.Common;
using System.Diagnostics.CodeAnalysis;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using ThinClientDataLayer = Galtarix.CEBPM.ThinClient.DocumentServices;
using BatchEditResults = Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        #region Data Layer Model Calls

        /// <summary>
        /// Changes the document type and returns batch edit results.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="documentTypeVersion">The document type verison.</param>
        /// <param name="changeContainer">The change container.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="reportingData"></param>
        /// <returns>The batch edit results data container</returns>
        public ThinClientDataLayer.BatchEditResults ChangeDocumentType(string sessionId, string documentId, string documentTypeId,
            double documentTypeVersion, object changeContainer, CommonInfo coreCommonInfo, ReportingData reportingData)
        {
            // Only sessionId and documentTypeId are checked for empty strings; documentId is
            // passed on without validation, so a null or empty id reaches the delegated overload
            // unchanged.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            // The populated CommonInfo is used only to create the scoped thin client; the
            // delegated overload still receives the caller's original coreCommonInfo.
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            // The log scope is opened before the thin client and disposed after it, because nested
            // using blocks dispose in reverse order, so the client's teardown still falls inside
            // the logged scope.
            using (LogTool.Scope("CaptureRuntimeProcessor.ChangeDocumentType"))
            using (var api = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "ChangeDocumentType"))
            {
                // Delegates to the overload that takes a results object and a thin client API,
                // passing a fresh BatchEditResults; whatever that overload returns is handed
                // straight back to the caller.
                return this.ChangeDocumentType(
                    sessionId,
                    documentId,
                    documentTypeId,
                    documentTypeVersion,
                    changeContainer,
                    coreCommonInfo,
                    reportingData,
                    new BatchEditResults(),
                    api.ThinClientApi);
            }
        }

        /// <summary>
        /// Changes the document type and returns batch edit results. Also retrieves post batchedit attributes.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sourceDocumentId"></param>
        /// <param name="sourceFolderId"></param>
        /// <param name="destinationDocId"></param>
        /// <param name="destinationFolderId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="documentTypeId"></param>
        /// <param name="documentTypeVersion"></param>
        /// <param name="changeContainer"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults ChangeDocumentType2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId,
            string documentTypeId,
            double documentTypeVersion, object changeContainer, CommonInfo coreCommonInfo, ReportingData reportingData)
        {
            // Validation matches ChangeDocumentType: sourceDocumentId and the folder and
            // destination ids are not checked here before being used.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            // Created before the scope so it is still in range for the return after the using
            // blocks close; it is then replaced by the overload's return value.
            var results = new BatchEditResults();
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            using (LogTool.Scope("CaptureRuntimeProcessor.ChangeDocumentType2"))
            using (var api = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "ChangeDocumentType2"))
            {
                // The type change is applied first, through the same ThinClientApi instance that
                // the update query uses next.
                results = this.ChangeDocumentType(
                    sessionId,
                    sourceDocumentId,
                    documentTypeId,
                    documentTypeVersion,
                    changeContainer,
                    coreCommonInfo,
                    reportingData,
                    results,
                    api.ThinClientApi);
                // Runs after the type change on the same client, so the returned Updates come from
                // the state that exists once the change has been applied; the source, destination
                // and parent ids are passed through unchanged.
                results.Updates = this.GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, api.ThinClientApi);
            }

            // Returned after both usings have disposed the thin client and closed the log scope;
            // the results object itself stays valid.
            return results;
        }

        public ThinClientDataLayer.BatchEditResults ConfirmDocumentType(string sessionId, string documentId,
            object changeContainer, CommonInfo coreCommonInfo, ReportingData reportingData)
        {
            // Unlike ChangeDocumentType, no document type id is involved, so only the session,
            // change container and common info are required; documentId is not validated.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            // This results object is never passed to the confirm call, so callers receive it
            // exactly as constructed, with no Updates set.
            var results = new BatchEditResults();
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            using (LogTool.Scope("CaptureRuntimeProcessor.ConfirmDocumentType"))
            using (var api = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "ConfirmDocumentType"))
            {
                // The confirm overload's return value, if any, is not used; only its effects
                // through the thin client matter here.
                this.ConfirmDocumentType(sessionId, documentId, changeContainer, coreCommonInfo, api.ThinClientApi);
            }

            // Returned unchanged; use ConfirmDocumentType2 when the post-edit updates are needed.
            return results;
        }

        /// <summary>
        /// Confirms doc type of a document and returns batch edit results. Also retrieves post batchedit attributes.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sourceDocumentId"></param>
        /// <param name="sourceFolderId"></param>
        /// <param name="destinationDocId"></param>
        /// <param name="destinationFolderId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="changeContainer"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults ConfirmDocumentType2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId,
            object changeContainer, CommonInfo coreCommonInfo, ReportingData reportingData)
        {
            // Same preconditions as ConfirmDocumentType; sourceDocumentId is the document being
            // confirmed and is not checked for null or empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            var results = new BatchEditResults();
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
            
            using (LogTool.Scope("CaptureRuntimeProcessor.ConfirmDocumentType2"))
            using (var api = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "ConfirmDocumentType2"))
            {
                // Confirms the source document through the scoped client before the update query,
                // so the query sees the confirmed type.
                this.ConfirmDocumentType(sessionId, sourceDocumentId, changeContainer, coreCommonInfo, api.ThinClientApi);
                // Fills the only populated member of the otherwise empty results, reusing the same
                // client that performed the confirmation.
                results.Updates = this.GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, api.ThinClientApi);
            }

            return results;
        }
        #endregion

        #region ThinClient Api Calls
        /// <summary>
        /// Wrapper that calls OverrideDocumentProblem on the thin client service
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="documentId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults OverrideDocumentProblem(string sessionId, 
            string documentId, 
            CommonInfo coreCommonInfo, 
            ReportingData reportingData)
        {
            // documentId is validated here, unlike in the document-type methods, because it is
            // passed directly to the thin client call.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            var results = new BatchEditResults();

            // This method takes a different route from the others: it gets a disposable service
            // from GetThinClientServices instead of a ScopedCaptureApi and opens no log scope;
            // PopulateCommonInfo is not called here.
            using (var thinClientService = GetThinClientServices(sessionId, reportingData, coreCommonInfo))
            {
                // Calls the service operation directly rather than going through a processor
                // overload; the service is disposed when the using block ends.
                thinClientService.OverrideDocumentProblem(documentId);
            }

            // The results object is not touched by the override call and is returned as
            // constructed.
            return results;
        }

        /// <summary>
        /// Calls Override Document problem and returns batch edit results. Also retrieves post batchedit attributes.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sourceDocumentId"></param>
        /// <param name="sourceFolderId"></param>
        /// <param name="destinationDocId"></param>
        /// <param name="destinationFolderId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults OverrideDocumentProblem2(string sessionId,
            string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, 
            CommonInfo coreCommonInfo, 
            ReportingData reportingData)
        {
            // The source document id is the one required id, since it is the target of the
            // override; the folder and destination ids may be null or empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            var results = new BatchEditResults();
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            // Log scope and scoped client are named after this method, so both the log and the
            // client creation carry the operation name "OverrideDocumentProblem2".
            using (LogTool.Scope("CaptureRuntimeProcessor.OverrideDocumentProblem2"))
            using (var scopedThinClient = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "OverrideDocumentProblem2"))
            {
                // Unlike RestoreDocumentProblem2, which goes through a processor overload, this
                // calls OverrideDocumentProblem directly on the underlying ThinClientApi.
                scopedThinClient.ThinClientApi.OverrideDocumentProblem(sourceDocumentId);
                results.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scopedThinClient.ThinClientApi);
            }

            return results;
        }

        /// <summary>
        /// Wrapper that calls RestoreDocumentProblem on the thin client service
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="documentId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults RestoreDocumentProblem(string sessionId, 
            string documentId, 
            CommonInfo coreCommonInfo, 
            ReportingData reportingData)
        {
            // Same preconditions as OverrideDocumentProblem, but this method uses the scoped
            // client path with a populated CommonInfo rather than GetThinClientServices.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            var results = new BatchEditResults();
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            using (LogTool.Scope("CaptureRuntimeProcessor.RestoreDocumentProblem"))
            using (var scopedThinClient = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "RestoreDocumentProblem"))
            {
                // Delegates to the overload that takes a thin client API, passing the caller's
                // coreCommonInfo rather than the populated copy.
                this.RestoreDocumentProblem(sessionId, documentId, coreCommonInfo, scopedThinClient.ThinClientApi);
            }

            return results;
        }

        /// <summary>
        /// Calls Restore document problem and returns batch edit results. Also retrieves post batchedit attributes.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sourceDocumentId"></param>
        /// <param name="sourceFolderId"></param>
        /// <param name="destinationDocId"></param>
        /// <param name="destinationFolderId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults RestoreDocumentProblem2(
            string sessionId,
            string sourceDocumentId,
            string sourceFolderId,
            string destinationDocId,
            string destinationFolderId,
            string parentFolderId,
            CommonInfo coreCommonInfo,
            ReportingData reportingData)
        {
            // Validation mirrors OverrideDocumentProblem2: only the session, source document and
            // common info are required.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            var results = new BatchEditResults();
            // The populated CommonInfo is built inline as the factory argument, and unlike most
            // methods here no LogTool scope surrounds this call.
            using (var scopedThinClient = ScopedCaptureApi.CreateOrAttachThinClientService(PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true), "RestoreDocumentProblem2"))
            {
                // The restore runs before the update query on the same client, so Updates reflect
                // the document after its problem is restored.
                RestoreDocumentProblem(sessionId, sourceDocumentId, coreCommonInfo, scopedThinClient.ThinClientApi);
                results.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scopedThinClient.ThinClientApi);
            }

            return results;
        }

        /// <summary>
        /// Wrapper that calls OverrideFolderProblem on the thin client service
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="folderId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults OverrideFolderProblem(string sessionId, 
            string folderId, 
            CommonInfo coreCommonInfo, 
            ReportingData reportingData)
        {
            // folderId is the only target id and is required; there is no document id in this
            // variant.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            var results = new BatchEditResults();
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            using (LogTool.Scope("CaptureRuntimeProcessor.OverrideFolderProblem"))
            using (var scopedThinClient = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "OverrideFolderProblem"))
            {
                // The folder overload takes no CommonInfo argument, so coreCommonInfo is used here
                // only to build the populated CommonInfo for the scoped client.
                this.OverrideFolderProblem(sessionId, folderId, scopedThinClient.ThinClientApi);
            }

            return results;
        }

        /// <summary>
        /// Calls Override folder problem and returns batch edit results. Also retrieves post batchedit attributes.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sourceDocumentId"></param>
        /// <param name="sourceFolderId"></param>
        /// <param name="destinationDocId"></param>
        /// <param name="destinationFolderId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults OverrideFolderProblem2(
            string sessionId,
            string sourceDocumentId,
            string sourceFolderId,
            string destinationDocId,
            string destinationFolderId,
            string parentFolderId,
            CommonInfo coreCommonInfo,
            ReportingData reportingData)
        {
            // Here the required id is sourceFolderId, because the folder is the edit target;
            // sourceDocumentId is accepted unchecked and only passed on to the update query.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            var results = new BatchEditResults();
            var commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
            
            using(LogTool.Scope("CaptureRuntimeProcessor.OverrideFolderProblem2"))
            using(var scopedThinClient = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "OverrideFolderProblem2"))
            {
                // Overrides the problem on the source folder, then the next line queries updates
                // on the same client.
                OverrideFolderProblem(sessionId, sourceFolderId, scopedThinClient.ThinClientApi);
                results.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scopedThinClient.ThinClientApi);
            }
            
            return results;
        }

        /// <summary>
        /// Wrapper that calls RestoreFolderProblem on the thin client service
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="folderId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults RestoreFolderProblem(string sessionId, 
            string folderId, 
            CommonInfo coreCommonInfo,
            ReportingData reportingData)
        {
            // Same preconditions as OverrideFolderProblem; the folder id must be non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            var results = new BatchEditResults();
            var commonInfo = this.PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

            // No LogTool scope is opened here, in contrast to OverrideFolderProblem; only the
            // scoped client brackets the call.
            using (var scopedThinClient = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "RestoreFolderProblem"))
            {
                // The restore result is discarded and the empty results object below is returned.
                this.RestoreFolderProblem(sessionId, folderId, scopedThinClient.ThinClientApi);
            }

            return results;
        }

        /// <summary>
        /// Calls Restore folder problem and returns batch edit results. Also retrieves post batchedit attributes.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sourceDocumentId"></param>
        /// <param name="sourceFolderId"></param>
        /// <param name="destinationDocId"></param>
        /// <param name="destinationFolderId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="reportingData"></param>
        /// <returns></returns>
        public ThinClientDataLayer.BatchEditResults RestoreFolderProblem2(
            string sessionId,
            string sourceDocumentId,
            string sourceFolderId,
            string destinationDocId,
            string destinationFolderId,
            string parentFolderId,
            CommonInfo coreCommonInfo,
            ReportingData reportingData)
        {
            // As in OverrideFolderProblem2, the folder is the edit target, so sourceFolderId
            // rather than sourceDocumentId must be present.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            var results = new BatchEditResults();
            // CommonInfo is populated inline and there is no surrounding log scope, matching
            // RestoreDocumentProblem2's shape.
            using (var scopedThinClient = ScopedCaptureApi.CreateOrAttachThinClientService(PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true), "RestoreFolderProblem2"))
            {
                RestoreFolderProblem(sessionId, sourceFolderId, scopedThinClient.ThinClientApi);
                // Queried after the restore on the same client, so the updates include the
                // folder's restored state.
                results.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, scopedThinClient.ThinClientApi);
            }

            return results;
        }

        /// <summary>
        /// Gets updated document for marking old pages rejected
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="batchEditResults"></param>
        /// <param name="coreCommonInfo"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public object GetUpdatedDocument(string sessionId, 
            object batchEditResults, 
            CommonInfo coreCommonInfo,
            string id)
        {
            // sessionId is only checked for null here, so an empty string passes, unlike the edit
            // methods, which reject empty session ids.
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("batchEditResults", batchEditResults);
            ArgumentValidator.ValidateForNotNull("id", id);

            // Passes null for reporting data, since this lookup has no reporting input; the
            // service comes from GetThinClientServices rather than the scoped API.
            using (var thinClientService = GetThinClientServices(sessionId, null, coreCommonInfo))
            {
                // The result of GetUpdatedDocument(id) is computed before the service is disposed,
                // and only then returned.
                return thinClientService.GetUpdatedDocument(id);
            }
        }

        /// <summary>
        /// Gets the post batch edit updates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="batchEditResults">The batch edit results.</param>
        /// <returns>The batch edit results with updates.</returns>
        public object GetPostBatchEditUpdates(string sessionId, CommonInfo coreCommonInfo, object batchEditResults, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId)
        {
            // sessionId is checked for null only; the id arguments are not validated and are
            // forwarded as given.
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("batchEditResults", batchEditResults);

            // Accepts an untyped object so callers can pass results received through a loosely
            // typed interface; the 'as' cast yields null for any other type instead of throwing an
            // InvalidCastException.
            var thinResults = batchEditResults as ThinClientModel.BatchEditResults;
            if (thinResults == null)
            {
                // A value of the wrong type is reported as a user error with
                // IncorrectParameterType rather than a cast failure; the null second argument is
                // passed unchanged to ExceptionHandler.
                throw ExceptionHandler.CreateUserException(ErrorCode.IncorrectParameterType, null);
            }


            // Reporting data is passed as null, as in the other lookup methods in this region.
            using (var thinClientService = GetThinClientServices(sessionId, null, coreCommonInfo))
            {
                // Overwrites Updates on the caller's own object, so the returned value below is
                // the same instance that was passed in, now modified.
                thinResults.Updates= GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, thinClientService);
            }
            return thinResults;
        }

        /// <summary>
        /// Gets the post validation updates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core common info.</param>
        /// <param name="changes">The changes.</param>
        /// <returns>The field container.</returns>
        public object GetPostValidationUpdates(string sessionId, CommonInfo coreCommonInfo, object changes)
        {
            // sessionId is not validated here and is handed to GetThinClientServices as given.
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changes", changes);

            // The service is opened before deserialization, so a malformed changes payload throws
            // inside the using block and the service is still disposed.
            using (var thinClientService = GetThinClientServices(sessionId, null,coreCommonInfo))
            {
                // changes is turned back into text with ToString and parsed by Newtonsoft.Json, so
                // it must be a JSON string or an object whose ToString produces JSON for a
                // ChangeContainer; a JSON literal null yields a null container.
                var container = Newtonsoft.Json.JsonConvert.DeserializeObject<ThinClientModel.ChangeContainer>(changes.ToString());

                // Passes false and null as the first two arguments along with the parsed
                // container, and returns the service's result as an untyped object.
                return thinClientService.GetPostValidationUpdates(false, null, container);
            }
        }
        #endregion
    }
}
