namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions.Logical;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Document services class
    /// </summary>
    internal partial class DocumentServices : IDocumentServices, IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
    {
        #region Document

        /// <summary>
        /// Set document field invalid.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="docId"> ID of the document that the field to be set.</param>
        /// <param name="fieldIdentity"> Field identity of the field to be set.</param>
        /// <param name="errorMsg"> Error message to set to field Problem </param>
        public void SetDocumentFieldAsInvalid(CommonInfo info, string docId, FieldIdentity fieldIdentity, String errorMsg)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // Marks the field invalid under the caller's activity type, with errorMsg as the
            // problem text.
            UpdateDocumentFieldState(sessionData, docId, fieldIdentity, info.ActivityType, false, errorMsg);
        }

        /// <summary>
        /// Set document field valid.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="docId"> ID of the document that the field to be set.</param>
        /// <param name="fieldIdentity"> Field identity of the field to be set.</param>
        public void SetDocumentFieldAsValid(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // The empty message goes with the valid state, since a valid field carries no problem
            // text.
            UpdateDocumentFieldState(sessionData, docId, fieldIdentity, info.ActivityType, true, "");
        }

        /// <summary>
        /// Set document field as forced valid.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="docId"> ID of the document that the field to be set.</param>
        /// <param name="fieldIdentity"> Field identity of the field to be set.</param>
        public void SetDocumentFieldAsForcedValid(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            IDocument document = DataLayerManager.GetSessionDocument(sessionData, docId, out belongsTo);
            try
            {
                // A negative TableRow means the whole field; zero or more addresses a cell at
                // TableRow and TableColumn within that field.
                if (fieldIdentity.TableRow < 0)
                {
                    LogicalLayerApi.SetFieldForcedValid(document, fieldIdentity.FieldId);
                }
                else
                {
                    LogicalLayerApi.SetTableCellForcedValid(document, fieldIdentity.FieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn);
                }

                var ffv = false;
                // The document is queued for commit only once. The flag passed to SaveSession is
                // true only on the call that first added the Id, so a second edit to the same
                // document does not re-register it.
                if (!sessionData.DocIdsToBeCommitted.Contains(document.Id))
                {
                    sessionData.DocIdsToBeCommitted.Add(document.Id);
                    ffv = true;
                }

                // Saving happens before the finally block runs Cleanup, so the edited document is
                // handed to the data layer while it is still held.
                DataLayerManager.SaveSession(sessionData, belongsTo, null, document, null, false, ffv, false, false);
            }
            catch (ArgumentException exception)
            {
                // Only an ArgumentException whose message contains "not found" becomes
                // FIELD_NOT_EXISTED. The message text is matched literally, so this mapping
                // depends on that wording.
                if (exception.Message.Contains("not found"))
                {
                    // The row and column appear in the log only for table cells (TableRow above
                    // -1), which matches the negative-row test used to choose between field and
                    // cell.
                    Logger.LogError("Field " + fieldIdentity.FieldId + (fieldIdentity.TableRow > -1 ? (" [" + fieldIdentity.TableRow + "," + fieldIdentity.TableColumn + "]") : "") + " does not exist.", null);
                    throw new DocumentServicesException(DSErrorCode.FIELD_NOT_EXISTED, fieldIdentity.FieldId);
                }

                Logger.LogError(exception.Message, null);
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogError(exception.Message, null);
                throw;
            }
            finally
            {
                // Cleanup sits in finally so the folder and document fetched for this call are
                // released on success and on every exception path.
                DataLayerManager.Cleanup(sessionData.BatchId, belongsTo, document);
            }
        }

        /// <summary>
        /// Sets document field unverified.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="docId"> ID of the document that the field to be set.</param>
        /// <param name="fieldIdentity"> Field identity of the field to be set.</param> 
        public void SetDocumentFieldAsUnverified(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // Verification state always uses VerificationActivity, whatever activity type the
            // caller's info holds.
            UpdateDocumentFieldState(sessionData, docId, fieldIdentity, ActivityType.VerificationActivity, false);
        }

        /// <summary>
        /// Sets document field verified.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="docId"> ID of the document that the field to be set.</param>
        /// <param name="fieldIdentity"> Field identity of the field to be set.</param> 
        public void SetDocumentFieldAsVerified(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // Same fixed VerificationActivity as the unverified case, with the state set to true.
            UpdateDocumentFieldState(sessionData, docId, fieldIdentity, ActivityType.VerificationActivity, true);
        }

        /// <summary>
        /// Set document field as confirmed.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="docId"> ID of the document that the field to be set.</param>
        /// <param name="fieldIdentity"> Field identity of the field to be set.</param>
        /// <param name="fieldValue"> Confirmed value of the field.</param>
        public void SetDocumentFieldAsConfirmed(CommonInfo info, string docId, FieldIdentity fieldIdentity, string fieldValue)
        {
            // The begin logger is built only when information logging is on. Otherwise it stays
            // null and is still passed to LogEnd in finally.
            Logger.MethodLogger methodLogger = Logger.IsInformation() ? Logger.LogInfoBegin($"DocumentServices.SetDocumentFieldAsConfirmed: docId={docId} : fieldIdentity={fieldIdentity} : fieldValue={fieldValue}") : null;

            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            IDocument document = DataLayerManager.GetSessionDocument(sessionData, docId, out belongsTo);
            try
            {
                var dlField = Field.GetDataLayerFieldById(document.Fields, fieldIdentity.FieldId);
                // The confirmed text replaces the field value and the extraction is marked
                // confident before the field is set valid.
                dlField.Text = fieldValue;
                dlField.ExtractionConfident = true;

                // Unlike the forced-valid path, the field type decides here, not the sign of
                // TableRow. A table field therefore always takes the cell path with whatever row
                // and column were passed.
                if (dlField.FieldType == FieldType.Table)
                {
                    LogicalLayerApi.SetTableCellValid(document, dlField.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn);
                }
                else
                {
                    LogicalLayerApi.SetFieldValid(document, dlField.Id);
                }

                var addedDocForCommit = false;
                // Same once-only commit registration as in the forced-valid path; the flag tells
                // SaveSession whether this call added the Id.
                if (!sessionData.DocIdsToBeCommitted.Contains(document.Id))
                {
                    sessionData.DocIdsToBeCommitted.Add(document.Id);
                    addedDocForCommit = true;
                }

                DataLayerManager.SaveSession(sessionData, belongsTo, null, document, null, false, addedDocForCommit, false, false);
            }
            catch (Exception exception)
            {
                Logger.LogError(exception.Message, null);
                throw;
            }
            finally
            {
                // Runs even when SaveSession or the field lookup throws, then closes the method
                // log.
                DataLayerManager.Cleanup(sessionData.BatchId, belongsTo, document);
                Logger.LogEnd(methodLogger);
            }
        }

        #endregion

        #region Document

        /// <summary>
        /// Create a new document, this will not persist the value and a save or update call must be made after this call.
        /// The document returned will be fully populated with default values and values passed into this method, do not use
        /// it as a base to create a new document since it has more information than is needed.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="doc">Document to create.</param>
        /// <param name="insertIndex">Index that the document will be inserted into, -1 will attempt to append at the end.</param>
        /// <returns>Results of the edit.</returns>
        public BatchEditResults CreateDocument(CommonInfo info, Document doc, int insertIndex = -1)
        {
            var results = new BatchEditResults();
            var sessionData = SessionDataManager.GetSessionData(info);
            // The document is added to the session without being persisted; a later save or update
            // call is needed.
            DocumentManager.CreateDocument(sessionData, doc, insertIndex);

            var sourceResult = results.SourceResult;
            // Only the source result is filled, and it points at the same Document instance that
            // was passed in.
            sourceResult.Document = doc;

            return results;
        }

        /// <summary>
        /// Create multiple documents.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="parentId">Id of the parent folder.</param>
        /// <param name="folderTypeXml">Input queue name (processing-setup.inputQueue.name).</param>
        /// <param name="folderProps">The folder properties are a list of field name, value pairs to add to the folder.</param>
        /// <param name="documentDataList">The list of DocumentDataInput to be created.</param>
        /// <param name="insertIndex">Index at which the documents will be inserted; -1 will insert at end in the order specified.</param>
        /// <returns>Returns list of DocumentIdentity that have been created.</returns>
        public IEnumerable<DocumentIdentity> CreateDocuments(CommonInfo info, String parentId, String folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps, IEnumerable<DocumentDataInput> documentDataList, int insertIndex = -1)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.CreateDocuments(sessionData, parentId, folderTypeXml, folderProps, documentDataList, insertIndex);
        }

        /// <summary>
        /// Updates a document to the data layer, changes will be persisted.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="doc">Document to update.</param>
        /// <returns>Results of the edit.</returns>
        public BatchEditResults UpdateDocument(CommonInfo info, Document doc)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.UpdateDocument(sessionData, doc);
        }

        /// <summary>
        /// Deletes a document from the data layer, changes will be persisted.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="docId">Document Id.</param>
        /// <returns>Results of the edit.</returns>
        public BatchEditResults DeleteDocument(CommonInfo info, string docId)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // The trailing false is passed unchanged by every delete overload in this class.
            return DocumentManager.DeleteDocument(sessionData, docId, false);
        }

        /// <summary>
        /// Deletes a document from the data layer, changes will be persisted.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document Id.</param>
        /// <returns>Results of the edit.</returns>
        public BatchEditResults DeleteDocument(string batchId, string docId)
        {
            // Batch-id overloads look up session data directly by batch with the true flag instead
            // of through CommonInfo.
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.DeleteDocument(sessionData, docId, false);
        }

        /// <summary>
        /// Deletes documents from the data layer, changes will be persisted.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="docIds">Document Ids.</param>
        /// <returns>Results of the edit.</returns>
        public BatchEditResults DeleteDocuments(CommonInfo info, IEnumerable<string> docIds)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.DeleteDocuments(sessionData, docIds, false);
        }

        /// <summary>
        /// Deletes documents from the data layer, changes will be persisted.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docIds">Document Ids.</param>
        /// <returns>Results of the edit.</returns>
        public BatchEditResults DeleteDocuments(string batchId, IEnumerable<string> docIds)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.DeleteDocuments(sessionData, docIds, false);
        }

        /// <summary>
        /// Merges a document into the document with the Id provided.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="toDocId">Document Id to merge.</param>
        /// <returns>Results of the merge.</returns>
        public BatchEditResults MergeDocument(CommonInfo info, string docId, string toDocId)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.MergeDocument(sessionData, docId, toDocId);
        }

        /// <summary>
        /// Merges a document into the document with the Id provided.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="toDocId">Document Id to merge.</param>
        /// <returns>Results of the merge.</returns>
        public BatchEditResults MergeDocument(string batchId, string docId, string toDocId)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.MergeDocument(sessionData, docId, toDocId);
        }

        /// <summary>
        /// Merges documents into the last document of the list.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docIds">Document Ids.</param>
        /// <returns>Results of the merge.</returns>
        public BatchEditResults MergeDocuments(CommonInfo info, IEnumerable<string> docIds)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.MergeDocuments(sessionData, docIds);
        }

        /// <summary>
        /// Merges documents into the last document of the list.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docIds">Document Ids.</param>
        /// <returns>Results of the merge.</returns>
        public BatchEditResults MergeDocuments(string batchId, IEnumerable<string> docIds)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.MergeDocuments(sessionData, docIds);
        }

        /// <summary>
        /// Splits a document into two documents. The splitAtPage index will be the first page of the new
        /// document in the folder.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageIndex">Page to split the document at.</param>
        /// <param name="inheritData">If false than don't inherit data from original document to the latter set of pages.</param>
        /// <returns></returns>
        public BatchEditResults SplitDocument(CommonInfo info, string docId, int pageIndex, bool inheritData = false)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.SplitDocument(sessionData, docId, pageIndex, inheritData);
        }

        /// <summary>
        /// Splits a document into two documents. The splitAtPage index will be the first page of the new
        /// document in the folder.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageIndex">Page to split the document at.</param>
        /// <param name="inheritData">If false than don't inherit data from original document to the latter set of pages.</param>
        /// <returns>Results of the split.</returns>
        public BatchEditResults SplitDocument(string batchId, string docId, int pageIndex, bool inheritData = false)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.SplitDocument(sessionData, docId, pageIndex, inheritData);
        }

        /// <summary>
        /// It will split the document and create new document at given split point.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="docId">Which will be spilt.</param>
        /// <param name="documentSplittingInfo">Split point and other information for new document.</param>
        /// <returns>Results edit result for each split iteration.</returns>
        public IEnumerable<BatchEditResults> SplitDocumentAndClassify(CommonInfo info, String docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.SplitDocumentAndClassify(sessionData, docId, documentSplittingInfo);
        }

        /// <summary>
        /// It will split the document and create new document at given split point.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Which will be spilt.</param>
        /// <param name="documentSplittingInfo">Split point and other information for new document.</param>
        /// <returns>Results edit result for each split iteration.</returns>
        public IEnumerable<BatchEditResults> SplitDocumentAndClassify(String batchId, String docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.SplitDocumentAndClassify(sessionData, docId, documentSplittingInfo);
        }

        /// <summary>
        /// Moves a document to a folder.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="toFolderId">Folder Id.</param>
        /// <param name="insertIndex">Index to insert into.</param>
        /// <returns>Results of the move.</returns>
        public BatchEditResults MoveDocument(CommonInfo info, string docId, string toFolderId, int insertIndex)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.MoveDocument(sessionData, docId, toFolderId, insertIndex);
        }

        public BatchEditResults MoveDocument(string batchId, string docId, string toFolderId, int insertIndex)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.MoveDocument(sessionData, docId, toFolderId, insertIndex);
        }

        /// <summary>
        /// Copies a document into the folder provided.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="toFolderId">Folder Id.</param>
        /// <param name="insertIndex">Index to insert the document at.</param>
        /// <returns>Results of the copy.</returns>
        public BatchEditResults CopyDocument(CommonInfo info, string docId, string toFolderId, int insertIndex = -1)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.CopyDocument(sessionData, docId, toFolderId, insertIndex);
        }

        /// <summary>
        /// Copies a document into the folder provided.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="toFolderId">Folder Id.</param>
        /// <param name="insertIndex">Index to insert the document at.</param>
        /// <returns>Results of the copy.</returns>
        public BatchEditResults CopyDocument(string batchId, string docId, string toFolderId, int insertIndex = -1)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.CopyDocument(sessionData, docId, toFolderId, insertIndex);
        }

        /// <summary>
        /// Copies a document into the folder provided.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="srcDocId">Document Id.</param>
        /// <param name="targetDocId">Target document Id.</param>
        /// <param name="fieldNames">Field names.</param>
        /// <param name="copyOptions">Copy options.</param>
        /// <returns>Results of the copy.</returns>
        public BatchEditResults CopyDocument(CommonInfo info, string srcDocId, ref string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions = CopyOptions.Default)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return DocumentManager.CopyDocument(sessionData, srcDocId, ref targetDocId, fieldNames, copyOptions);
        }

        /// <summary>
        /// Copies a document into the folder provided.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="srcDocId">Source document id.</param>
        /// <param name="targetDocId">Target document Id.</param>
        /// <param name="fieldNames">Field names.</param>
        /// <param name="copyOptions">Copy options.</param>
        /// <returns>Results of the copy.</returns>
        public BatchEditResults CopyDocument(string batchId, string srcDocId, ref string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions = CopyOptions.Default)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return DocumentManager.CopyDocument(sessionData, srcDocId, ref targetDocId, fieldNames, copyOptions);
        }


        /// <summary>
        /// Overrides a problem for the provided document.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="reason">Reason for the override (optional)</param>
        public void OverrideDocumentProblem(CommonInfo info, string docId, string reason = null)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // Both public overloads end here; they differ only in how the session data is looked
            // up.
            OverrideDocumentProblem(sessionData, docId);
        }

        /// <summary>
        /// Overrides a problem for the provided document.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="reason">Reason for the override (optional)</param>
        public void OverrideDocumentProblem(string batchId, string docId, string reason = null)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            OverrideDocumentProblem(sessionData, docId);
        }

        /// <summary>
        /// Overrides a problem for the provided document.
        /// </summary>
        /// <param name="sessionData">Session data.</param>
        /// <param name="docId">Document Id.</param>
        private void OverrideDocumentProblem(InternalSessionData sessionData, string docId)
        {
            IFolder belongsTo;
            IDocument doc = DataLayerManager.GetSessionDocument(sessionData, docId, out belongsTo);

            try
            {
                LogicalLayerApi.OverrideProblem(doc);
                // The problem override is saved before it is reported, so the report is written
                // only after the save succeeds.
                DataLayerManager.SaveSession(sessionData, belongsTo, null, doc, null, false, false, true, false);

                // The reporting session is opened on the document's root folder and saved after
                // the document-level report entry is added.
                IGaltarixReporting kscHandle = ReportingManager.OpenReportingBatchSession(sessionData, doc.RootFolder, null);
                kscHandle.ReportOverrideDocumentProblem(doc.Id);
                ReportingManager.SaveReportingBatchSession(sessionData, kscHandle, true, doc);
            }
            catch (Exception exception)
            {
                Logger.LogError(exception.Message, null);
                throw;
            }
            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, belongsTo, doc);
            }
        }

        /// <summary>
        /// Restores a document problem for the provided document.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="docId">Document Id.</param>
        public void RestoreDocumentProblem(CommonInfo info, string docId)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            RestoreDocumentProblem(sessionData, docId);
        }

        /// <summary>
        /// Restores a document problem for the provided document.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document Id.</param>
        public void RestoreDocumentProblem(string batchId, string docId)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            RestoreDocumentProblem(sessionData, docId);
        }

        /// <summary>
        /// Restores a document problem for the provided document.
        /// </summary>
        /// <param name="sessionData">Session data.</param>
        /// <param name="docId">Document Id.</param>
        private void RestoreDocumentProblem(InternalSessionData sessionData, string docId)
        {
            IFolder belongsTo;
            IDocument doc = DataLayerManager.GetSessionDocument(sessionData, docId, out belongsTo);

            try
            {
                LogicalLayerApi.RestoreProblem(doc);
                // Same order as the override: save the restored state first, then write the report
                // entry.
                DataLayerManager.SaveSession(sessionData, belongsTo, null, doc, null, false, false, true, false);

                IGaltarixReporting kscHandle = ReportingManager.OpenReportingBatchSession(sessionData, doc.RootFolder, null);
                kscHandle.ReportRestoreDocumentProblem(doc.Id);
                ReportingManager.SaveReportingBatchSession(sessionData, kscHandle, true, doc);
            }
            catch (Exception exception)
            {
                Logger.LogError(exception.Message, null);
                throw;
            }
            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, belongsTo, doc);
            }
        }

        #endregion

        #region Page

        /// <summary>
        /// Returns a specific page, this page has all of its information populated.
        /// </summary>
        /// <param name="info">Common info, used to locate the batch that this page is a child of.</param>
        /// <param name="docId">Document Id that the page is a child of.</param>
        /// <param name="pageId">Page Id to locate and return.</param>
        /// <returns>A page object that has all of its information populated.</returns>
        public Page GetPage(CommonInfo info, string docId, string pageId)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return PageManager.GetPage(sessionData, docId, pageId);
        }

        /// <summary>
        /// Returns a specific page, this page has all of its information populated.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document Id that the page is a child of.</param>
        /// <param name="pageId">Page Id to locate and return.</param>
        /// <returns>A page object that has all of its information populated.</returns>
        public Page GetPage(string batchId, string docId, string pageId)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return PageManager.GetPage(sessionData, docId, pageId);
        }

        /// <summary>
        /// Get list of page for current document and session.
        /// </summary>
        /// <param name="batchId">Batch id.</param>
        /// <param name="docId">Document id.</param>
        /// <param name="pageIds">List of pageIds.</param>
        /// <returns>Returns list of pages.</returns>
        public List<Page> GetPages(string batchId, string docId, List<string> pageIds)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return PageManager.GetPages(sessionData, docId, pageIds);
        }

        /// <summary>
        /// Gets a page's property value
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="fieldIdentity">Field Identity.</param>
        /// <returns></returns>
        public object GetPagePropertyValue(CommonInfo info, string docId, string pageId, FieldIdentity fieldIdentity)
        {
            IFolder belongsTo;
            var sessionData = SessionDataManager.GetSessionData(info);
            // Reads pass IsAtomicOperation for the batch and false as the last argument, so only a
            // lookup is made and nothing is saved afterwards.
            IPage page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            return PageManager.GetPagePropertyValue(page, fieldIdentity);
        }


        /// <summary>
        /// Gets page's properties values.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="fieldIdentities">Field Identity.</param>
        /// <returns>Returns list of property values.</returns>
        public object[] GetPagePropertyValues(CommonInfo info, string docId, string pageId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            IFolder belongsTo;
            var sessionData = SessionDataManager.GetSessionData(info);
            IPage page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            var collection = new List<object>();
            // A property that raises DocumentServicesException yields null in its slot, so the
            // returned array stays aligned with the requested identities.
            foreach (var fieldIdentity in fieldIdentities)
            {
                try
                {
                    collection.Add(PageManager.GetPagePropertyValue(page, fieldIdentity));
                }
                catch (DocumentServicesException)
                {
                    collection.Add(null);
                }

            }

            return collection.ToArray();
        }

        /// <summary>
        /// Get page property values.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="docId">Document id.</param>
        /// <param name="pageProperties">Page properties.</param>
        /// <returns>Page properties.</returns>
        public IEnumerable<PageProperties> GetPagePropertyValues(CommonInfo info, string docId, IEnumerable<PageProperties> pageProperties)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            return PageManager.GetPagePropertyValues(sessionData, docId, pageProperties);
        }

        #endregion

        #region Annotation

        /// <summary>
        /// Gets a specific Annotation
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="itemIndex">Annotation Index.</param>
        /// <param name="fieldIdentity">Field Identity.</param>
        /// <returns></returns>
        public object GetAnnotationPropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            IPage page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            return PageManager.GetAnnotationPropertyValue(page, itemIndex, fieldIdentity);
        }

        /// <summary>
        /// Gets a specific Annotation for multiple field identity
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="itemIndex">Annotation Index.</param>
        /// <param name="fieldIdentities">Field Identity List.</param>
        /// <returns></returns>
        public object[] GetAnnotationPropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            IPage page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            // ElementAt throws if itemIndex is outside the page's annotations; this is not
            // translated into a service error here.
            var annotation = page.Annotations.ElementAt(itemIndex);
            // The identities are counted and indexed again on every loop pass, so the sequence
            // must enumerate the same items each time for slot i to match identity i.
            var collection = new object[fieldIdentities.Count()];
            for (int i = 0; i < fieldIdentities.Count(); i++)
            {
                try
                {
                    collection[i] = PageManager.GetAnnotationPropertyValue(annotation, fieldIdentities.ElementAt(i));
                }
                catch (DocumentServicesException)
                {
                    // A failed property read leaves null at its position instead of failing the
                    // whole request.
                    collection[i] = null;
                }
            }

            return collection;
        }

        #endregion

        #region Barcode

        /// <summary>
        /// Gets a barcode's property value.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="itemIndex">Barcode Index.</param>
        /// <param name="fieldIdentity">Field Identity.</param>
        /// <returns></returns>
        public object GetBarcodePropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            var page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            // An index at or past the barcode count is rejected with a message that gives the
            // available count.
            if (itemIndex >= page.Barcodes.Count)
            {
                throw new IndexOutOfRangeException(String.Format("Barcode at {0} doesn't exist. There are only {1} barcodes available.", itemIndex, page.Barcodes.Count));
            }

            var barcode = page.Barcodes.ElementAt(itemIndex);
            return PageManager.GetBarcodePropertyValue(barcode, fieldIdentity);
        }

        /// <summary>
        /// Gets a barcode's properties value.
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="itemIndex">Barcode Index.</param>
        /// <param name="fieldIdentities">Field Identity.</param>
        /// <returns></returns>
        public object[] GetBarcodePropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            var page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            // Unlike the single-value barcode read, this path has no explicit count check before
            // ElementAt.
            var barcode = page.Barcodes.ElementAt(itemIndex);
            var collection = new object[fieldIdentities.Count()];
            for (int i = 0; i < fieldIdentities.Count(); i++)
            {
                try
                {
                    // Results line up by position with the requested identities; a property that
                    // cannot be read gives null.
                    collection[i] = PageManager.GetBarcodePropertyValue(barcode, fieldIdentities.ElementAt(i));
                }
                catch (DocumentServicesException)
                {
                    collection[i] = null;
                }
            }

            return collection;
        }

        #endregion

        #region Word

        /// <summary>
        /// Gets a word's property value
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="itemIndex">Word Index.</param>
        /// <param name="fieldIdentity">Field Identity.</param>
        /// <returns></returns>
        public object GetWordPropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            IPage page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            return PageManager.GetWordPropertyValue(page, itemIndex, fieldIdentity);
        }

        /// <summary>
        /// Gets a word property value
        /// </summary>
        /// <param name="info">Common info, holds the session Id.</param>
        /// <param name="docId">Document Id.</param>
        /// <param name="pageId">Page Id.</param>
        /// <param name="itemIndex">Word Index.</param>
        /// <param name="fieldIdentities">Field Identity list.</param>
        /// <returns></returns>
        public object[] GetWordPropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder belongsTo;
            IPage page = DataLayerManager.GetSessionPage(sessionData, docId, pageId, out belongsTo, IsAtomicOperation(sessionData.BatchId), false);
            // The word is resolved once, and each property is then read from that same word.
            var word = PageManager.GetWordByIndex(page, itemIndex);
            var collection = new object[fieldIdentities.Count()];
            for (int i = 0; i < fieldIdentities.Count(); i++)
            {
                try
                {
                    collection[i] = PageManager.GetWordPropertyValue(word, fieldIdentities.ElementAt(i));
                }
                catch (DocumentServicesException)
                {
                    // Null marks a property that could not be read for this word.
                    collection[i] = null;
                }
            }
            return collection;
        }

        #endregion

        #region Field
        /// <summary>
        /// Gets a field values.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="id">The unique ID of the document.</param>
        /// <param name="isFolder">Set to "true" if it is a folder otherwise set to "false".</param>
        /// <param name="fieldIdentityToGetField">Indentity of the field to be retrieved.</param>
        /// <param name="systemFieldIdentity">Field system property to be retrieved.</param>
        /// <returns>Property value in string</returns>
        public object GetFieldPropertyValue(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToGetField, FieldIdentity systemFieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // The lock type for reading comes from the batch, so reads follow the same locking
            // rule as the batch.
            IField dlField = GetField(sessionData, id, isFolder, fieldIdentityToGetField, DataLayerManager.GetReadOperationLockType(sessionData.BatchId));
            // A table-cell identity is allowed only on a table field; any other field type raises
            // FIELD_NOT_TABLE before any indexing.
            if (fieldIdentityToGetField.IsTableCell())
            {
                if (dlField.FieldType != FieldType.Table)
                {
                    Logger.LogError("Field " + fieldIdentityToGetField.FieldId + " is not a table field");
                    throw new DocumentServicesException(DSErrorCode.FIELD_NOT_TABLE, fieldIdentityToGetField.FieldId);
                }

                ITable parent = dlField.Table;
                int tableRow = fieldIdentityToGetField.TableRow;
                int tableCol = fieldIdentityToGetField.TableColumn;
                // The column supplies the column-level definition, and the cell is taken from row
                // TableRow at the same column index. For example, row 2 and column 1 gives
                // Rows[2][1] with Columns[1].
                ITableColumn column = parent.Columns[tableCol];
                ITableCell tableCell = parent.Rows[tableRow][tableCol];
                return FieldManager.GetSystemPropertyValue(tableCell, column, systemFieldIdentity);
            }

            return FieldManager.GetSystemPropertyValue(dlField, systemFieldIdentity);
        }

        /// <summary>
        /// Gets a field's property value
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="id">The unique ID of the document.</param>
        /// <param name="isFolder">Set to "true" if it is a folder otherwise set to "false".</param>
        /// <param name="fieldIdentityToGetField">Indentity of the field to be retrieved.</param>
        /// <param name="systemFieldIdentities">Field system properties to be retrieved.</param>
        /// <returns>Property value in string</returns>
        public object[] GetFieldPropertyValues(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToGetField, IEnumerable<FieldIdentity> systemFieldIdentities)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IField dlField = GetField(sessionData, id, isFolder, fieldIdentityToGetField, DataLayerManager.GetReadOperationLockType(sessionData.BatchId));
            // Same table-cell rule as the single-value read: the type is checked before rows and
            // columns are indexed.
            if (fieldIdentityToGetField.IsTableCell())
            {
                if (dlField.FieldType != FieldType.Table)
                {
                    Logger.LogError("Field " + fieldIdentityToGetField.FieldId + " is not a table field");
                    throw new DocumentServicesException(DSErrorCode.FIELD_NOT_TABLE, fieldIdentityToGetField.FieldId);
                }

                ITable parent = dlField.Table;
                int tableRow = fieldIdentityToGetField.TableRow;
                int tableCol = fieldIdentityToGetField.TableColumn;
                ITableColumn column = parent.Columns[tableCol];
                ITableCell tableCell = parent.Rows[tableRow][tableCol];
                return FieldManager.GetSystemPropertyValues(tableCell, column, systemFieldIdentities);
            }

            return FieldManager.GetSystemPropertyValues(dlField, systemFieldIdentities);
        }

        /// <summary>
        /// Sets field's property value.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="id">The unique ID of the document.</param>
        /// <param name="isFolder">Set to "true" if it is a folder otherwise set to "false".</param>
        /// <param name="fieldIdentityToSetField">Indentity of the field to be set.</param>
        /// <param name="fieldIdentitySystemPropertyPair">Field system properties to be set.</param>
        public void SetFieldPropertyValue(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToSetField, FieldIdentitySystemPropertyPair fieldIdentitySystemPropertyPair)
        {
            // A single pair is wrapped in a one-item list so one code path handles both setters.
            SetFieldPropertyValues(info, id, isFolder, fieldIdentityToSetField, new List<FieldIdentitySystemPropertyPair>() { fieldIdentitySystemPropertyPair });
        }

        /// <summary>
        /// Sets field's property values.
        /// </summary>
        /// <param name="info"> CommonInfo provides session ID needed to look up session data.</param>
        /// <param name="id">The unique ID of the document.</param>
        /// <param name="isFolder">Set to "true" if it is a folder otherwise set to "false".</param>
        /// <param name="fieldIdentityToSetField">Indentity of the field to be set.</param>
        /// <param name="fieldIdentitySystemPropertyPairs">Field system properties to be set.</param>
        public void SetFieldPropertyValues(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToSetField, IEnumerable<FieldIdentitySystemPropertyPair> fieldIdentitySystemPropertyPairs)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // The debug logger is built only when debug logging is on; Count() enumerates the
            // pairs once just for this message.
            Logger.MethodLogger methodLogger = Logger.IsDebug() ? Logger.LogDebugBegin($"DocumentServices.SetFieldPropertyValues => batchId = {info.BatchId} IsFolder = {isFolder.ToString()} : Id = {id} {nameof(fieldIdentitySystemPropertyPairs)}.Count {fieldIdentitySystemPropertyPairs.Count()}") : null;
            IFolder belongsToFolder = null;
            IDocument doc = null;
            IFolder owningFolder = null;
            try
            {
                // Fills in owningFolder, belongsToFolder and doc. They start as null so the
                // finally block can run even if this lookup throws.
                IField dlField = GetSessionFieldAndParent(sessionData, id, isFolder, fieldIdentityToSetField, out owningFolder, out belongsToFolder, out doc);
                if (fieldIdentityToSetField.IsTableCell())
                {
                    if (dlField.FieldType != FieldType.Table)
                    {
                        Logger.LogError("Field " + fieldIdentityToSetField.FieldId + " is not a table field");
                        throw new DocumentServicesException(DSErrorCode.FIELD_NOT_TABLE, fieldIdentityToSetField.FieldId);
                    }

                    // Rows are indexed before columns, matching the read paths.
                    var tableCell = dlField.Table.Rows[fieldIdentityToSetField.TableRow][fieldIdentityToSetField.TableColumn];
                    FieldManager.SetSystemPropertyValues(tableCell, fieldIdentitySystemPropertyPairs);
                }
                else
                {
                    FieldManager.SetSystemPropertyValues(dlField, fieldIdentitySystemPropertyPairs);
                }

                // Only document fields are queued for commit; folder fields are saved through the
                // folder alone.
                if (!isFolder)
                {
                    sessionData.DocIdsToBeCommitted.Add(doc.Id);
                }

                // Saving goes through owningFolder when one was found and falls back to
                // belongsToFolder. The document and the commit flag are passed only for document
                // fields.
                DataLayerManager.SaveSession(sessionData, owningFolder ?? belongsToFolder, null, isFolder ? null : doc, null, false, !isFolder, false, false);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw;
            }
            finally
            {
                // Cleanup uses the same folder choice as the save, so whatever folder was used is
                // the one released.
                DataLayerManager.Cleanup(sessionData.BatchId, owningFolder ?? belongsToFolder, doc);
                Logger.LogEnd(methodLogger);
            }
        }

        /// <summary>
        /// Get document field properties.
        /// </summary>
        /// <param name="info">Common info.</param>
        /// <param name="id">Document id.</param>
        /// <param name="fieldProperties">Field properties.</param>
        /// <returns>Field properties.</returns>
        public IEnumerable<FieldProperties> GetDocumentFieldPropertyValues(CommonInfo info, string id, IEnumerable<FieldProperties> fieldProperties)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // False selects document fields, not folder fields, in the shared field-property
            // reader.
            return FieldManager.GetFieldPropertyValues(sessionData, id, false, fieldProperties);
        }

        #endregion
    }
}
