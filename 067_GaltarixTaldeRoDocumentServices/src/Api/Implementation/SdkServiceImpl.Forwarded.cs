/*
 * Forwards SDK calls to the thin client document services, opened over this service's repository,
 * and passes the current context info with each call. Two service objects are created lazily and
 * then reused. Services is built on the batch id, the repository and a configuration manager.
 * Atomic wraps that same object inside a batch, and a separate services object on an atomic
 * configuration outside one. Most page, image, extension and editing calls go through Atomic,
 * while export, import, binary transfer and session cleanup go through Services. The field-status
 * and table-row methods instead run document or folder operations built on DataAccessor, which
 * edit the data-layer objects inside a callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Document;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Field;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Folder;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;

using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
using Field = Galtarix.CEBPM.ThinClient.DocumentServices.Field;
using FieldStatusUpdateAction = DalsaTix.Core.Model.Capture.FieldStatusUpdateAction;
using BinaryData = Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData;
using PageData = Galtarix.CEBPM.ThinClient.DocumentServices.PageData;
using ThinClientDocumentServices = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    /// <summary>
    /// The SDK operations that the thin client document services already have: they are forwarded to
    /// those services, opened over this service's repository and run with its context info.
    /// </summary>
    internal partial class SdkServiceImpl
    {
        /// <summary>
        /// Set on the first read of Services and reused for the life of this instance, so the batch
        /// id, repository and configuration read at that moment stay fixed afterwards.
        /// </summary>
        private ThinClientDocumentServices _services;
        private DocumentServicesAtomic _atomic;

        /// <summary>
        /// Read from DataAccessor on every access rather than cached, so each forwarded call
        /// carries whatever context the accessor holds at that time.
        /// </summary>
        private CommonInfo Info
        {
            get { return DataAccessor.ContextInfo; }
        }

        private ThinClientDocumentServices Services
        {
            get
            {
                // The configuration comes from a BatchDataAccessor's ConfigManager when the
                // accessor is one and that manager is non-null; otherwise the shared
                // ConfigurationManager.GetInstance() is used.
                return _services ?? (_services = new ThinClientDocumentServices(Info.BatchId, DataAccessor.GetRepository(),
                    (DataAccessor as BatchDataAccessor)?.ConfigManager ?? ConfigurationManager.GetInstance(), false));
            }
        }

        /// <summary>
        /// Outside a batch, built as DocumentServicesFactory.GetAtomicService builds them: on a configuration of their own with no
        /// serialization, session store or cache (the general one has the cache that the transfers below use).
        /// </summary>
        private DocumentServicesAtomic Atomic
        {
            get
            {
                // Inside a batch the atomic wrapper shares the Services object, so both paths work
                // on the same services state; outside a batch it gets its own services object and
                // never touches Services.
                return _atomic ?? (_atomic = new DocumentServicesAtomic(DataAccessor is BatchDataAccessor ? Services : new ThinClientDocumentServices(Info.BatchId, DataAccessor.GetRepository(),
                    Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesFactory.ConfigureAtomicService(new ConfigurationManager(null)), false)));
            }
        }

        #region Folder and document editing

        /// <summary>
        /// Moves the document into folderId at insertIndex, using the current context info.
        /// </summary>
        public void MoveDocument(string docId, string folderId, int insertIndex)
        {
            Atomic.MoveDocument(Info, docId, folderId, insertIndex);
        }

        public void MoveFolder(string folderId, string toFolderId, int insertIndex)
        {
            Atomic.MoveFolder(Info, folderId, toFolderId, insertIndex);
        }

        /// <summary>
        /// All the given documents are passed in one call, so the merge happens as a single atomic
        /// operation.
        /// </summary>
        public void MergeDocuments(IEnumerable<string> docIds)
        {
            Atomic.MergeDocuments(Info, docIds);
        }

        public void DeleteDocument(string docId, bool markCompleted = false, bool allowDeleteOnlineLearningDocument = false)
        {
            Atomic.DeleteDocument(Info, docId);
        }

        public void DeleteDocuments(IEnumerable<string> docIds, bool markCompleted = false, bool allowDeleteOnlineLearningDocument = false)
        {
            Atomic.DeleteDocuments(Info, docIds);
        }

        /// <summary>
        /// Deletes the folder and returns the ids of the documents and folders it held, itself included.
        /// </summary>
        public DeletedObjectsInfo DeleteFolder(string folderId, bool markCompleted = false, bool allowDeleteOnlineLearningFolder = false)
        {
            // Collects the ids of everything under the folder before the delete, so the result
            // describes what was removed.
            var deleted = new DeletedObjectsInfo();
            // Explicit stack for a depth-first walk, so a deep folder tree does not recurse.
            var folders = new Stack<Folder>();

            // Outside a batch the atomic services keep no session (a transfer's batch id names none): the folder is read and
            // deleted under an atomic batch, as GetAtomicService's are.
            CommonInfo info = DataAccessor is BatchDataAccessor ? Info : new CommonInfo(Info.ActivityType, Info.JobId, null, Info.ActivityNodeId, Info.ActivityEmbeddedProcessCount,
                Info.ActivityInstanceId, Info.UserId, Info.StationId, Info.ResourceId, Info.ProcessId, Info.ProcessVersion) { ReportingDisabled = Info.ReportingDisabled };
            // The whole tree is read through Atomic under the same info that the delete below
            // uses.
            folders.Push(Atomic.GetFolder(info, folderId));
            while (folders.Count > 0)
            {
                Folder folder = folders.Pop();
                deleted.FolderIds.Add(folder.Id);
                // A null Documents or Folders list counts as empty. Example: root A holds d1 and
                // subfolder B, and B holds d2; the result is FolderIds [A, B] and DocumentIds [d1,
                // d2].
                deleted.DocumentIds.AddRange((folder.Documents ?? new List<Document>()).Select(d => d.Id));
                // Subfolders are pushed in list order and popped in reverse, so sibling folder ids
                // come out last-listed first.
                foreach (Folder subfolder in folder.Folders ?? new List<Folder>())
                {
                    folders.Push(subfolder);
                }
            }

            // One delete call on the root id only; the collected ids are returned to the caller
            // and not deleted one by one here.
            Atomic.DeleteFolder(info, folderId);
            return deleted;
        }

        public void RejectDocument(string docId, string rejectionNote)
        {
            Atomic.RejectDocument(Info, docId, rejectionNote);
        }

        /// <summary>
        /// Forwards all the document ids in one call together with the context info.
        /// </summary>
        public void ReportCompleteDocumentProcessing(IEnumerable<string> docIds)
        {
            Atomic.ReportCompleteDocumentProcessing(Info, docIds);
        }

        public DocumentContentSummary GetDocumentContentSummary(string docId)
        {
            return Atomic.GetDocumentContentSummary(Info, docId);
        }

        public DocumentSortResult GetDocumentsInOrder(string folderId, string field1NameForSort, string field2NameForSort = null,
            string field3NameForSort = null, bool ascending = true)
        {
            // The only editing call here that passes no context info; sorting works from the
            // folder id and up to three field names.
            return Atomic.GetDocumentsInOrder(folderId, field1NameForSort, field2NameForSort, field3NameForSort, ascending);
        }

        public void ForceUnlockItems(IEnumerable<string> docIds, IEnumerable<string> folderIds)
        {
            Atomic.ForceUnlockItems(Info, docIds, folderIds);
        }

        public void RemoveSessionOrphans(string batchId)
        {
            // Uses the batchId argument rather than the context's batch id to fetch the session
            // data whose orphans are removed.
            Services.DataLayerManager.RemoveSessionOrphans(Services.SessionDataManager.GetSessionData(batchId, true));
        }

        public IDocument GetDataLayerDocument(string docId)
        {
            // A read-only operation whose callback returns the data-layer document unchanged; a
            // failure is reported under DOCUMENT_RETRIEVE_FAILED with docId in the message.
            return ApiBuilder.DefineDocumentOperation<IDocument>(DataAccessor, DSErrorCode.DOCUMENT_RETRIEVE_FAILED, "GetDataLayerDocument() for docId = '{0}'", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc => doc)
                .Run();
        }

        public IFolder GetDataLayerFolder(string folderId)
        {
            // Same pattern as GetDataLayerDocument, for folders, under FOLDER_RETRIEVE_FAILED.
            return ApiBuilder.DefineFolderOperation<IFolder>(DataAccessor, DSErrorCode.FOLDER_RETRIEVE_FAILED, "GetDataLayerFolder() for folderId = '{0}'", folderId)
                .AsReadOnly()
                .ProcessFolder(folderId, folder => folder)
                .Run();
        }

        #endregion

        #region Pages, words and images

        public void MovePages(string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
        {
            Atomic.MovePages(Info, docId, toDocId, pageIndexes, insertIndex);
        }

        public void DeletePages(string docId, IEnumerable<int> pageIndexes)
        {
            Atomic.DeletePages(Info, docId, pageIndexes);
        }

        public void UpdatePages(string docId, IDictionary<int, PageData> pageDataList)
        {
            // Each key is the page index to update, and each value is the new data for that page.
            Atomic.UpdatePages(Info, docId, pageDataList);
        }

        public void UpdateWords(string docId, string pageId, IEnumerable<Word> wordUpdates)
        {
            Atomic.UpdateWords(Info, docId, pageId, wordUpdates);
        }

        public bool GetDocumentHasRejectedPages(string docId, out IEnumerable<int> pageIndexes)
        {
            return Atomic.GetDocumentHasRejectedPages(Info, docId, out pageIndexes);
        }

        public Stream GetImage(string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null)
        {
            // The -1 sizes and null format defaults are passed on unchanged; the mime type of the
            // returned stream comes back through mimeType.
            return Atomic.GetImage(Info, imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat);
        }

        public Stream GetImage(string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null)
        {
            return Atomic.GetImage(Info, docId, pageId, out mimeType, desiredWidth, desiredHeight, desiredFormat);
        }

        public Stream ConvertImage(Stream stream, string mimeType = null, bool tiffIfNoMimeType = false, Size? size = null, ImagePixelFormat? pixelFormat = null)
        {
            // Needs no context info: converts the given stream and returns the result from Atomic.
            return Atomic.ConvertImage(stream, mimeType, tiffIfNoMimeType, size, pixelFormat);
        }

        public DocumentFileData GetDocumentFileData(string docId, string documentFileType = null, bool tiffIfNoFileType = false,
            DocumentDataType preferredDocDataType = DocumentDataType.AnyAvailable)
        {
            return Atomic.GetDocumentFileData(Info, docId, documentFileType, tiffIfNoFileType, preferredDocDataType);
        }

        public BinaryData GetDocumentSourceFile(string docId)
        {
            string mimeType;
            // A null stream gives a null result rather than a BinaryData with no data, and the
            // same mapping is used by the other BinaryData getters below.
            Stream data = Atomic.GetSourceFile(Info, docId, out mimeType);
            return data == null ? null : new BinaryData { Data = data, MimeType = mimeType };
        }

        public void UpdateDocumentSourceFile(string docId, BinaryData sourceFile)
        {
            // sourceFile is dereferenced directly, so it must not be null.
            Atomic.UpdateSourceFile(Info, docId, sourceFile.MimeType, sourceFile.Data);
        }

        /// <summary>
        /// Makes the binary already stored under sourceFileId the document's source file.
        /// </summary>
        public void UpdateDocumentSourceFile(string docId, string sourceFileId)
        {
            // Looks up an already stored binary in the repository's binary storage and uses its
            // own mime type.
            IBinaryData binary = DataAccessor.GetRepository().BinaryStorage.Find(sourceFileId);
            // The downloaded stream is disposed as soon as UpdateSourceFile returns, so the update
            // must finish reading it within that call.
            using (Stream data = binary.Download())
            {
                Atomic.UpdateSourceFile(Info, docId, binary.MimeType, data);
            }
        }

        public bool DeleteSourceFile(string docId)
        {
            return Atomic.DeleteSourceFile(Info, docId);
        }

        #endregion

        #region Renditions

        public Rendition GetPageRenditionInfo(string docId, string pageId, string renditionName)
        {
            return Atomic.GetPageRenditionInfo(Info, docId, pageId, renditionName);
        }

        public BinaryData GetPageRendition(string docId, string pageId, string renditionName)
        {
            string mimeType;
            // Passes null in the fourth argument and asks for the rendition by name; a missing
            // rendition yields null.
            Stream data = Atomic.GetPageRendition(Info, docId, pageId, null, renditionName, out mimeType);
            return data == null ? null : new BinaryData { Data = data, MimeType = mimeType };
        }

        public void SavePageRendition(string docId, string pageId, string renditionName, BinaryData renditionData)
        {
            // renditionData is dereferenced directly and must not be null.
            Atomic.SavePageRendition(Info, docId, pageId, renditionName, renditionData.MimeType, renditionData.Data);
        }

        public void DeletePageRendition(string docId, string pageId, string renditionName)
        {
            Atomic.DeletePageRendition(Info, docId, pageId, renditionName);
        }

        public void SetPageSourceImageFromRendition(string docId, string pageId, string renditionName)
        {
            Atomic.SetPageSourceImageFromRendition(Info, docId, pageId, renditionName);
        }

        #endregion

        #region Extensions

        public void SaveDocumentBinaryExtension(string docId, string name, BinaryData data)
        {
            // data is dereferenced directly; the same precondition holds for the folder save
            // below.
            Atomic.SaveBinaryExtension(Info, docId, name, data.MimeType, data.Data);
        }

        public BinaryData GetDocumentBinaryExtension(string docId, string name)
        {
            string mimeType;
            Stream data = Atomic.GetBinaryExtension(Info, docId, name, out mimeType);
            return data == null ? null : new BinaryData { Data = data, MimeType = mimeType };
        }

        public void SaveFolderBinaryExtension(string folderId, string name, BinaryData data)
        {
            Atomic.SaveFolderBinaryExtension(Info, folderId, name, data.MimeType, data.Data);
        }

        public BinaryData GetFolderBinaryExtension(string folderId, string name)
        {
            string mimeType;
            Stream data = Atomic.GetFolderBinaryExtension(Info, folderId, name, out mimeType);
            return data == null ? null : new BinaryData { Data = data, MimeType = mimeType };
        }

        public void SavePageTextExtension(string docId, string pageId, string name, string text)
        {
            Atomic.SavePageTextExtension(Info, docId, pageId, name, text);
        }

        public string GetPageTextExtension(string docId, string pageId, string name)
        {
            // Returns whatever Atomic returns for the name; GetAllPageTextExtensions below relies
            // on null meaning the page has no such extension.
            return Atomic.GetPageTextExtension(Info, docId, pageId, name);
        }

        public void SavePageTextExtensions(string docId, IEnumerable<PageTextExtension> pageTextExtensions)
        {
            Atomic.SavePageTextExtensions(Info, docId, pageTextExtensions);
        }

        public void SavePageBinaryExtension(string docId, string pageId, string name, string mimeType, Stream data)
        {
            Atomic.SavePageBinaryExtension(Info, docId, pageId, name, mimeType, data);
        }

        public Stream GetPageBinaryExtension(string docId, string pageId, string name, out string mimeType)
        {
            return Atomic.GetPageBinaryExtension(Info, docId, pageId, name, out mimeType);
        }

        public void DeletePageExtension(string docId, string pageId, string name)
        {
            Atomic.DeletePageExtension(Info, docId, pageId, name);
        }

        #endregion

        #region Chunks and transfer

        public void StoreChunk(string chunkGroupId, int chunkIndex, byte[] buffer, int offset, int count)
        {
            // Chunks of one upload share chunkGroupId and are stored by index; MergeChunks commits
            // the group with the given mime type, and GetImageChunkCount reports the group's
            // count.
            Atomic.StoreImageChunk(chunkGroupId, chunkIndex, buffer, offset, count);
        }

        public string MergeChunks(string chunkGroupId, string mimeType)
        {
            return Atomic.CommitImageChunks(chunkGroupId, mimeType);
        }

        public int GetImageChunkCount(string chunkGroupId)
        {
            return Atomic.GetImageChunkCount(chunkGroupId);
        }

        public TransformationInformation ExportDocument(string docId)
        {
            // The export, import, binary and cleanup calls always go through Services, even
            // outside a batch, unlike the calls above.
            return Services.ExportDocument(Info, docId);
        }

        public TransformationInformation ExportFolder(string folderId)
        {
            return Services.ExportFolder(Info, folderId);
        }

        public string ImportDocument(TransformationInformation docInfo)
        {
            return Services.ImportDocument(Info, docInfo);
        }

        public string ImportFolder(TransformationInformation folderInfo)
        {
            return Services.ImportFolder(Info, folderInfo);
        }

        public ImportBinaryInfo ImportBinary(Stream binaryData, string mimeType)
        {
            // The returned ImportBinaryInfo describes the binary imported from the stream with the
            // given mime type.
            return Services.ImportBinary(Info, binaryData, mimeType);
        }

        public Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData GetBinary(string binaryId)
        {
            return Services.GetBinary(Info, binaryId);
        }

        public void CleanUpTransferredDocument(string docId)
        {
            Services.CleanUpTransferredDocument(Info, docId);
        }

        public void CleanUpTransferredFolder(string folderId)
        {
            Services.CleanUpTransferredFolder(Info, folderId);
        }

        #endregion

        #region Online learning

        public int AvailableNewSamples(string onlineLearningFolderId)
        {
            // The online-learning calls take no context info and work only from the
            // online-learning folder id.
            return Atomic.AvailableNewSamples(onlineLearningFolderId);
        }

        public Stream GetNewSamples(string onlineLearningFolderId)
        {
            return Atomic.GetNewSamples(onlineLearningFolderId);
        }

        public byte[] GetNewSampleChunk(string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
        {
            // restart, maxSize and maxDocs are passed through unchanged; each call returns one
            // chunk as a byte array.
            return Atomic.GetNewSampleChunk(onlineLearningFolderId, restart, maxSize, maxDocs);
        }

        public int ResetNewSamples(string onlineLearningFolderId)
        {
            return Atomic.ResetNewSamples(onlineLearningFolderId);
        }

        public int DeleteDownloadedNewSamples(string onlineLearningFolderId)
        {
            return Atomic.DeleteDownloadedNewSamples(onlineLearningFolderId);
        }

        public string CreateOnlineLearningFolder(int maxSamples)
        {
            // Returns the string produced by CreateOnlineFolder for a folder holding at most
            // maxSamples, as the name suggests.
            return Atomic.CreateOnlineFolder(maxSamples);
        }

        #endregion

        #region Field status

        /// <summary>
        /// Applies all the status changes to the document in one operation, between the handler's
        /// before and after actions.
        /// </summary>
        public void SetDocumentFieldsStatus(string docId, IEnumerable<FieldStatusData> fieldsStatus, DocumentSdkHandler handler = null)
        {
            // Runs with reporting, and the validation rejects a null fieldsStatus before the
            // document callback runs, so no handler is called in that case.
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.SetDocumentFieldAsValid, "SetDocumentFieldsStatus for doc id = {0}", docId)
                .WithReporting()
                .WithValidation(check => check.Parameter(fieldsStatus, "fieldsStatus").IsNotNull())
                .ProcessDocument(docId, doc =>
                    {
                        // The before handler sees the document before any status is applied; a
                        // null handler or null delegate is skipped.
                        handler?.BeforeChangeHandler?.Invoke(doc);
                        foreach (FieldStatusData status in fieldsStatus)
                        {
                            FieldIdentity id = status.FieldId;
                            // Each field is found by id or by name in the document's fields.
                            IField field = Field.GetDataLayerFieldByIdOrName(doc.Fields, id.FieldId, true);
                            // A cell is addressed only on a table field with TableRow >= 0.
                            // Example: TableRow -1 on a table field targets the whole field, so
                            // ForceValid calls SetFieldForcedValid.
                            bool isCell = field.FieldType == FieldType.Table && id.TableRow >= 0;
                            // Update types with no case here leave the field unchanged, with no
                            // error.
                            switch (status.UpdateType)
                            {
                                case FieldStatusUpdateAction.SetInvalid:
                                    // Marks the field invalid for the current activity type and
                                    // stores the status's error message.
                                    DocumentLogic.SetDocumentFieldState(doc, id, Info.ActivityType, false, status.ErrorMessage);
                                    break;
                                case FieldStatusUpdateAction.SetValid:
                                    DocumentLogic.SetDocumentFieldState(doc, id, Info.ActivityType, true, "");
                                    break;
                                case FieldStatusUpdateAction.ForceValid:
                                    if (isCell) doc.SetTableCellForcedValid(field.Id, id.TableRow, id.TableColumn);
                                    else doc.SetFieldForcedValid(field.Id);
                                    break;
                                case FieldStatusUpdateAction.Confirm:
                                    // Uses the invariant culture, so 1.5 becomes "1.5" whatever
                                    // the thread culture, and a null value becomes an empty
                                    // string.
                                    string text = Convert.ToString(status.FieldValue, CultureInfo.InvariantCulture);
                                    if (isCell)
                                    {
                                        // Row and column come straight from the identity and are
                                        // not range-checked here.
                                        ITableCell cell = field.Table.Rows[id.TableRow].Cells[id.TableColumn];
                                        cell.Text = text;
                                        cell.ExtractionConfident = true;
                                        doc.SetTableCellValid(field.Id, id.TableRow, id.TableColumn);
                                    }
                                    else
                                    {
                                        field.Text = text;
                                        field.ExtractionConfident = true;
                                        doc.SetFieldValid(field.Id);
                                    }
                                    break;
                                case FieldStatusUpdateAction.SetVerified:
                                case FieldStatusUpdateAction.SetUnverified:
                                    // Both verification cases share this branch; the flag is true
                                    // only for SetVerified.
                                    DocumentLogic.SetFieldVerifiedFlag(doc, field.Id, status.UpdateType == FieldStatusUpdateAction.SetVerified);
                                    break;
                                case FieldStatusUpdateAction.SetExtractionConfident:
                                    if (isCell) field.Table.Rows[id.TableRow].Cells[id.TableColumn].ExtractionConfident = true;
                                    else field.ExtractionConfident = true;
                                    break;
                            }
                        }
                        // Runs after every status in the list has been applied, still inside the
                        // same operation.
                        handler?.AfterChangeHandler?.Invoke(doc);
                    })
                .Run();
        }

        /// <summary>
        /// Applies all the status changes to the folder in one operation, between the handler's
        /// before and after actions.
        /// </summary>
        public void SetFolderFieldsStatus(string folderId, IEnumerable<FieldStatusData> fieldsStatus, FolderSdkHandler handler = null)
        {
            // Unlike the document version, this operation is not set up with reporting.
            DataAccessor.DefineFolderActionOperation(DSErrorCode.SetFolderFieldAsInvalid, "SetFolderFieldsStatus for folder id = {0}", folderId)
                .WithValidation(check => check.Parameter(fieldsStatus, "fieldsStatus").IsNotNull())
                .ProcessFolder(folderId, folder =>
                    {
                        handler?.BeforeChangeHandler?.Invoke(folder);
                        foreach (FieldStatusData status in fieldsStatus)
                        {
                            FieldIdentity id = status.FieldId;
                            // Fields are found by id or name through FieldLogic; folder fields
                            // have no table-cell branch, so every action applies to the whole
                            // field.
                            IField field = FieldLogic.GetDataLayerFieldByIdOrName(folder.Fields, id.FieldId, true);
                            switch (status.UpdateType)
                            {
                                case FieldStatusUpdateAction.SetInvalid:
                                    FolderLogic.SetFolderFieldState(folder, id, Info.ActivityType, false, status.ErrorMessage);
                                    break;
                                case FieldStatusUpdateAction.SetValid:
                                    FolderLogic.SetFolderFieldState(folder, id, Info.ActivityType, true, "");
                                    break;
                                case FieldStatusUpdateAction.ForceValid:
                                    folder.SetFieldForcedValid(field.Id);
                                    break;
                                case FieldStatusUpdateAction.Confirm:
                                    // Uses the same invariant-culture conversion as the document
                                    // version, so null also becomes an empty string here.
                                    field.Text = Convert.ToString(status.FieldValue, CultureInfo.InvariantCulture);
                                    field.ExtractionConfident = true;
                                    folder.SetFieldValid(field.Id);
                                    break;
                                case FieldStatusUpdateAction.SetVerified:
                                case FieldStatusUpdateAction.SetUnverified:
                                    // Verification is applied as a field state under the
                                    // verification activity, whatever the current activity type,
                                    // with an empty message.
                                    FolderLogic.SetFolderFieldState(folder, id, ActivityType.VerificationActivity, status.UpdateType == FieldStatusUpdateAction.SetVerified, "");
                                    break;
                                case FieldStatusUpdateAction.SetExtractionConfident:
                                    field.ExtractionConfident = true;
                                    break;
                            }
                        }
                        handler?.AfterChangeHandler?.Invoke(folder);
                    })
                .Run();
        }

        #endregion

        #region Extensions by name, table rows and counts

        /// <summary>
        /// The page's text extensions with the given names; names that have none are skipped.
        /// </summary>
        public IEnumerable<string> GetAllPageTextExtensions(string docId, string pageId, IEnumerable<string> names)
        {
            // Makes one Atomic call per name, and ToList runs them all now. Nulls are dropped, so
            // positions need not match the names: with names [a, b, c] and b missing, the result
            // is [text of a, text of c].
            return names.Select(name => Atomic.GetPageTextExtension(Info, docId, pageId, name)).Where(text => text != null).ToList();
        }

        /// <summary>
        /// The document's text extensions with the given names; names that have none are skipped.
        /// </summary>
        public IEnumerable<string> GetDocumentTextExtensions(string docId, IEnumerable<string> names)
        {
            // Same filtering as above, reading each name through GetTextExtension; the list is
            // built immediately.
            return names.Select(name => GetTextExtension(docId, name)).Where(text => text != null).ToList();
        }

        /// <summary>
        /// Inserts rowsNumber empty rows into the table at insertIndex; a negative index appends them.
        /// </summary>
        public void InsertTableRows(string docId, FieldIdentity fieldIdentity, int insertIndex, int rowsNumber)
        {
            // Checked before the operation is built, because the message arguments read
            // fieldIdentity.FieldId.
            Check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.InsertTableRow,
                "InsertTableRows for document with id '{0}' and fieldId {1}, {2} rows at {3}.", docId, fieldIdentity.FieldId, rowsNumber, insertIndex)
                .WithReporting()
                .ProcessDocument(docId, doc =>
                    {
                        // Looks the field up by id only, unlike the status methods, which also
                        // accept a name.
                        IField dlField = Field.GetDataLayerFieldById(doc.Fields, fieldIdentity.FieldId, true);
                        if (dlField.FieldType != FieldType.Table)
                        {
                            throw new ArgumentException("The specified field is not of the table type.");
                        }

                        ITable dlTable = dlField.Table;
                        // A non-negative index must be below the row count, so an index equal to
                        // the count is rejected and appending needs a negative index; on an empty
                        // table any non-negative index throws.
                        if (insertIndex >= dlTable.Rows.Count)
                        {
                            throw new ArgumentException("The row index is outside of the range of total rows.");
                        }

                        for (int i = 0; i < rowsNumber; i++)
                        {
                            // Example: insertIndex 2 and 3 rows give indexes 2, 3 and 4, keeping
                            // their order; a negative index on a 5-row table appends at 5, 6 and
                            // 7. The index is read before AddNewRow, so it is the position the new
                            // row takes.
                            int rowIndex = insertIndex < 0 ? dlTable.Rows.Count : insertIndex + i;
                            ITableRow dlRow = insertIndex < 0 ? dlTable.AddNewRow() : dlTable.AddNewRow(rowIndex);
                            // Records each new row with its index in the activity statistics.
                            ActivityStatisticsManager.AddTableRow(doc, dlField, dlRow, rowIndex);
                        }

                        // Runs once after all inserts; with rowsNumber 0 or less, only the checks
                        // and this call run.
                        doc.EnsureConsistency(dlField);
                    })
                .Run();
        }

        /// <summary>
        /// The number of documents and pages: of the document, or of the folder with its subfolders.
        /// </summary>
        public Tuple<int, int> GetDocsAndPagesCount(string id, bool isFolder)
        {
            if (!isFolder)
            {
                // A single document counts as one document with its own page count.
                return Tuple.Create(1, GetDataLayerDocument(id).Pages.Count);
            }

            int docs = 0, pages = 0;
            var folders = new Stack<IFolder>();
            // Walks the folder tree with a stack and counts each document met once. Example: a
            // folder with documents of 3 and 1 pages and a subfolder holding one 2-page document
            // gives (3, 6).
            folders.Push(GetDataLayerFolder(id));
            while (folders.Count > 0)
            {
                IFolder folder = folders.Pop();
                foreach (IDocument doc in folder.Documents)
                {
                    docs++;
                    pages += doc.Pages.Count;
                }

                foreach (IFolder subfolder in folder.Subfolders)
                {
                    folders.Push(subfolder);
                }
            }

            return Tuple.Create(docs, pages);
        }

        #endregion
    }
}
