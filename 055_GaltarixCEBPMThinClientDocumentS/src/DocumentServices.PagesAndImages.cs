/*
 * Implements the page, image, source-file and change-reporting operations of the document service.
 * Most methods are thin entry points that resolve session data from either a CommonInfo or a batch
 * ID, then hand the call to a page, image, field, data-layer or reporting manager. Images arrive
 * as raw streams, whole base64 strings or base64 chunks, and chunk writes are retried on errors
 * that the data-layer transient strategy recognises. Source-file edits run through ModifyDocument
 * with a callback. Change queries walk the session's base folder or single document and return one
 * validation container per folder and per changed document, plus any documents the server holds
 * that the client folder lacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;
using IField = Galtarix.CEBPM.DataLayer.Api.IField;
using IFolder = Galtarix.CEBPM.DataLayer.Api.IFolder;
using IPage = Galtarix.CEBPM.DataLayer.Api.IPage;


namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
	/// <summary>
	///   Provides all required services implementation for document services
	/// </summary>
	internal partial class DocumentServices : IDocumentServices, IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
	{
		#region IDocumentServices Members

	    /// <summary>
	    /// Updates document field-prooperty-values in batch or document
	    /// </summary>
	    /// <param name="info">Common operation information</param>
	    /// <param name="id">Batch or document ID</param>
	    /// <param name="fieldProperties">Values to be set</param>
	    public void UpdateDocumentFieldPropertyValues(CommonInfo info, string id, IEnumerable<FieldProperties> fieldProperties)
		{
			// Session data is resolved first. The document is needed later for its RootFolder when
			// the reporting session is opened; the parent folder from the lookup is not used here.
			var sessionData = SessionDataManager.GetSessionData(info);
			IFolder parentFolder;
			var document = DataLayerManager.GetSessionDocument(sessionData, id, out parentFolder);

			// Field values are set before the reporting session is opened and saved.
			FieldManager.SetFieldPropertyValues(sessionData, id, false , fieldProperties);

            //Session reporting
            var kfiReporting = ReportingManager.OpenReportingBatchSession(sessionData, document.RootFolder, null, document);

            // The transient flag is cleared after the reporting session is opened and before it is
            // saved, so the save runs with a non-transient session.
            sessionData.IsTransient = false;

            ReportingManager.SaveReportingBatchSession(sessionData, kfiReporting, true, document);
		}

	    public string CreatePage(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> properties, StreamData data, string mimeType, int insertIndex = -1)
	    {
	        // Creates a single page from one stream and its field values; insertIndex defaults to
	        // -1 and is passed to PageManager unchanged.
	        return PageManager.CreatePage(SessionDataManager.GetSessionData(info), docId, properties, data, mimeType, insertIndex);
	    }

		public ICollection<string> CreatePages(CommonInfo info, string docId, StreamData data, string mimeType, int insertIndex = -1)
		{
			// Resolves session data and defers to the InternalSessionData overload, which splits a
			// multipage file into page streams.
			return CreatePages(SessionDataManager.GetSessionData(info), docId, data, mimeType, insertIndex);
		}

        public ICollection<string> CreatePages(CommonInfo info, string docId, List<StreamData> singlePageStreams, string mimeType, int insertIndex = -1)
        {
            // Here the caller has already split the content into one stream per page, so no
            // MultipageFile splitting happens.
            return PageManager.CreatePages(SessionDataManager.GetSessionData(info), docId, singlePageStreams, mimeType, insertIndex);
        }

        public IList<Word> GetWords(string wordsId)
        {
            // The words are stored in binary storage under wordsId as a serialized list of text
            // lines.
            var binaryWords = Repository.BinaryStorage.Find(wordsId);

            using (var stream = binaryWords.Download())
            {
                var lines = ListSerializer.Deserialize<DataLayer.Implementation.Data.TextLine>(stream);

                var dlWords = new List<IWord>();
                // Words are flattened in line order, and within each line in word order; for
                // example, lines [[a,b],[c]] give [a,b,c].
                lines.ForEach(curLine => dlWords.AddRange(curLine.Words));


                var retWords = new List<Word>();
                // Each data-layer word is wrapped in a Word, so the returned list keeps the
                // flattened count and order. The download stream is disposed when the using block
                // exits, after the list is built.
                dlWords.ForEach(curWord => retWords.Add(new Word(curWord)));
                

                return retWords;
            }
        }

        public void UpdateWords(CommonInfo info, string docId, string pageId, IEnumerable<Word> wordUpdates)
        {
            PageManager.UpdateWords(SessionDataManager.GetSessionData(info), docId, pageId, wordUpdates);
        }
        
		public ICollection<string> CreatePages(InternalSessionData sessionData, string docId, StreamData data, string mimeType, int insertIndex = -1)
		{
			// A null data argument creates nothing and returns an empty list.
			if (data != null)
			{
				using (var multipageFile = new MultipageFile(data.Stream))
				{
					// Each page stream from MultipageFile is wrapped in a StreamData that copies
					// the caller's DecrementImageVolumeForPages flag. ToList materialises the
					// streams once, so the objects passed to PageManager are the same ones
					// disposed in the finally block.
					var pageDataList = multipageFile.GetStreams().Select(s => new StreamData { Stream = s, DecrementImageVolumeForPages = data.DecrementImageVolumeForPages }).ToList();

					try
					{
						return PageManager.CreatePages(sessionData, docId, pageDataList, mimeType, insertIndex);
					}
					finally
					{
						// Each page stream is disposed even when CreatePages throws. A failing
						// Dispose is swallowed, so the remaining streams are still disposed and
						// the result or original exception is not replaced. These disposals run
						// before the MultipageFile itself is disposed.
						foreach (var pageData in pageDataList)
							try { pageData.Stream.Dispose(); }
							catch (Exception) { }
					}
				}
			}

			return new List<string>();
		}

		public BatchEditResults AddPages(CommonInfo info, string docId, IEnumerable<Page> pages, int insertIndex = -1)
		{
			// Both AddPages overloads pass a new empty page list as the last argument.
			return PageManager.AddPages(SessionDataManager.GetSessionData(info), docId, pages, insertIndex, new List<Page>());
		}

		public BatchEditResults AddPages(string batchId, string docId, IEnumerable<Page> pages, int insertIndex = -1)
		{
			// Overloads that take a batch ID resolve session data with true as the second
			// argument; otherwise they match their CommonInfo counterparts.
			return PageManager.AddPages(SessionDataManager.GetSessionData(batchId, true), docId, pages, insertIndex, new List<Page>());
		}

        public BatchEditResults UpdatePages(CommonInfo info, string docId, IDictionary<int, PageData> pageDataList)
        {
            return PageManager.UpdatePages(SessionDataManager.GetSessionData(info), docId, pageDataList);
        }

	    public BatchEditResults ReplacePage(CommonInfo info, string docId, Page page, int replaceIndex)
	    {
            return PageManager.ReplacePage(SessionDataManager.GetSessionData(info), docId, page, replaceIndex);
	    }
		
        public BatchEditResults DeletePages(CommonInfo info, string docId, IEnumerable<int> pageIndexes)
		{
            return PageManager.DeletePages(SessionDataManager.GetSessionData(info), docId, pageIndexes);
		}

        public BatchEditResults DeletePages(string batchId, string docId, IEnumerable<int> pageIndexes)
		{
			return PageManager.DeletePages(SessionDataManager.GetSessionData(batchId, true), docId, pageIndexes);
		}

		public BatchEditResults MovePages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
		{
			return PageManager.MovePages(SessionDataManager.GetSessionData(info), docId, toDocId, pageIndexes, insertIndex);
		}

		public BatchEditResults MovePages(string batchId, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
		{
			return PageManager.MovePages(SessionDataManager.GetSessionData(batchId, true), docId, toDocId, pageIndexes, insertIndex);
		}

		public BatchEditResults CopyPages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
		{
			return PageManager.CopyPages(SessionDataManager.GetSessionData(info), docId, toDocId, pageIndexes, insertIndex);
		}

		public BatchEditResults CopyPages(string batchId, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
		{
			return PageManager.CopyPages(SessionDataManager.GetSessionData(batchId, true), docId, toDocId, pageIndexes, insertIndex);
		}

		public BatchEditResults RotatePages(CommonInfo info, string docId, IList<PageImage> pageImages, RotationType imgRotation, string rendition = null, bool preserveOcrDara = false)
		{
			// rendition and preserveOcrDara default to null and false and are passed on unchanged.
			return PageManager.RotatePages(SessionDataManager.GetSessionData(info), docId, pageImages, imgRotation, rendition, preserveOcrDara);
		}

		public BatchEditResults RotatePages(string batchId, string docId, IList<PageImage> pageImages, RotationType imgRotation, string rendition = null, bool preserveOcrDara = false)
		{
			return PageManager.RotatePages(SessionDataManager.GetSessionData(batchId, true), docId, pageImages, imgRotation, rendition, preserveOcrDara);
		}

		public BatchEditResults SwapFrontAndBackSides(CommonInfo info, string docId, string sheetId)
		{
            return PageManager.SwapFrontAndBackSides(SessionDataManager.GetSessionData(info), docId, sheetId);
		}

		public BatchEditResults SwapFrontAndBackSides(string batchId, string docId, string sheetId)
		{
			return PageManager.SwapFrontAndBackSides(SessionDataManager.GetSessionData(batchId, true), docId, sheetId);
		}

        public string SaveBinaryDataToPage(CommonInfo info, string docId, string pageId, Stream stream, string mimeType)
		{
			return PageManager.SaveBinaryDataToPage(SessionDataManager.GetSessionData(info), docId, pageId, stream, mimeType);
		}

        public string SaveBinaryDataToPage(string batchId, string docId, string pageId, Stream stream, string mimeType)
		{
			return PageManager.SaveBinaryDataToPage(SessionDataManager.GetSessionData(batchId, true), docId, pageId, stream, mimeType);
		}

		public string SaveBase64Data(string base64, string mimeType)
		{
		    // loggerMethod stays null unless debug logging is on. Each debug begin message carries
		    // a fresh GUID, the MIME type and the managed thread id.
		    Logger.MethodLogger loggerMethod = null;

            if (Logger.IsDebug(null))
            {
                loggerMethod = Logger.LogDebugBegin(
                    "<" + Guid.NewGuid() + "> DocumentServices.SaveBase64 -> mimeType=" + mimeType + " : thread=" +
                    Thread.CurrentThread.ManagedThreadId);
            }

			try
			{
				// The whole base64 string is decoded into memory before saving. A malformed string
				// fails here with a FormatException, which is logged and rethrown like any save
				// error.
				using (Stream stream = new MemoryStream(Convert.FromBase64String(base64)))
					return SaveBinaryData(stream, mimeType);
			}
            catch (Exception e)
            {
                Logger.LogError("SaveBase64 ERROR: " + e.Message, e);
                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged.
                throw;
            }
            finally
			{
                // LogEnd runs in the finally block on both success and failure.
                Logger.LogEnd(loggerMethod);
			}
		}

        public void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk)
        {
            Logger.MethodLogger loggerMethod = null;

            if (Logger.IsDebug(null))
            {
                loggerMethod = Logger.LogDebugBegin(
                    "<" + Guid.NewGuid() + "> DocumentServices.SaveBase64Chunk -> imageId=" + imageId +
                    " : chunkIndex=" + chunkIndex + " : thread=" + Thread.CurrentThread.ManagedThreadId);
            }

            try
            {
                // we will set this retry policy. should cover even concurrency issues. This to catch on when concurrent transaction error occurs.
                var fixedIntervalStrategy = new FixedInterval(ConcurrentErrorRetryCount, TimeSpan.FromMilliseconds(500));
                var retryPolicy = new RetryPolicy<DataLayerTransientErrorDetectionStrategy>(fixedIntervalStrategy);
                // Each retry is logged as a warning with its count, its delay and the exception
                // that caused it.
                retryPolicy.Retrying += (sender, args) => Logger.LogWarning(String.Format("Retrying SaveBase64Chunk. Count = {0}, Delay = {1}, Exception = {2}.", args.CurrentRetryCount, args.Delay, args.LastException));
                // The chunk is decoded once, outside the retried action. A malformed chunk
                // therefore fails without any retry, and every retry stores the same bytes.
                var chunkData = Convert.FromBase64String(base64Chunk);
                // StoreImageChunk receives the whole decoded array, from offset 0 for its full
                // length, at chunkIndex for imageId.
                retryPolicy.ExecuteAction(() => StoreImageChunk(imageId, chunkIndex, chunkData, 0, chunkData.Length));
            }
            catch (Exception e)
            {
                // Errors that remain once retries are exhausted, and non-transient errors, are
                // logged and rethrown.
                Logger.LogError("SaveBase64Chunk error: " + e.Message, e);
                throw;
            }
            finally
            {
                Logger.LogEnd(loggerMethod);
            }
        }

        public ImageIdentifier SaveBase64DataWithThumbnail(string base64, string mimeType)
        {
            Logger.MethodLogger loggerMethod = null;

            if (Logger.IsDebug(null))
            {
                loggerMethod = Logger.LogDebugBegin(
                    "<" + Guid.NewGuid() + "> DocumentServices.SaveBase64DataWithThumbnail -> mimeType=" + mimeType + " : thread=" +
                    Thread.CurrentThread.ManagedThreadId);
            }

            try
            {
                // Follows the same decode-and-save flow as SaveBase64Data, but returns the full
                // ImageIdentifier with a thumbnail rather than only the image ID.
                using (Stream stream = new MemoryStream(Convert.FromBase64String(base64)))
                    return SaveBinaryDataAndThumbnail(stream, mimeType);
            }
            catch (Exception e)
            {
                Logger.LogError("SaveBase64 ERROR: " + e.Message, e);
                throw;
            }
            finally
            {
                Logger.LogEnd(loggerMethod);
            }
        }

        public ImageIdentifier SaveBinary(Stream stream, string mimeType, bool generateThumbnail = false, bool includeImageInfo = false)
        {
            Logger.MethodLogger loggerMethod = null;
            // Unlike the base64 methods, this one logs its begin message at information level,
            // including the repository session ID and both flags.
            if (Logger.IsInformation(null))
                loggerMethod = Logger.LogInfoBegin("DocumentServices.SaveBinary[" + Repository.SessionId + "] mimeType = '" + mimeType + "' : generateThumbnail = " + generateThumbnail + " : includeImageInfo = " + includeImageInfo, true);
            
            try
            {
                // Errors are not logged here; they propagate after LogEnd runs in the finally
                // block.
                return ImageManager.SaveBinaryData(stream, mimeType, generateThumbnail, includeImageInfo);
            }
            finally
            {
                Logger.LogEnd(loggerMethod);
            }
        }
        
        public string SaveBinaryData(Stream stream, string mimeType)
        {
            // Calls the ImageManager overload without flags and keeps only the ImageId of the
            // returned identifier.
            var data = ImageManager.SaveBinaryData(stream, mimeType);
            return data.ImageId;
        }

        public ImageIdentifier SaveBinaryDataAndThumbnail(Stream stream, string mimeType, bool includeImageInfo = false)
        {
            // Thumbnail generation is always requested here; only includeImageInfo is left to the
            // caller.
            return ImageManager.SaveBinaryData(stream, mimeType, true, includeImageInfo);
        }
        
        public bool UpdateBase64Data(string batchId, string imageId, string base64, string docId, string pageId)
        {
            // Starts false and becomes true only when every step below finishes. Any exception is
            // logged and leaves it false instead of propagating.
            bool updated = false;

            // Session data is resolved with false as the second argument, unlike the batch-ID
            // overloads above, which pass true.
            var sessionData = SessionDataManager.GetSessionData(batchId, false);
            
            // update image binary data
            try
            {
                using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
                {
                    // The binary found under imageId is updated in place with the decoded bytes
                    // rather than stored under a new ID.
                    var binaryData = Repository.BinaryStorage.Find(imageId);
                    Repository.BinaryStorage.Update(binaryData, stream);
                }

                // update user-history
                if (!string.IsNullOrEmpty(docId))
                {
                    IFolder parentFolder;
                    var document = DataLayerManager.GetSessionDocument(sessionData, docId, out parentFolder);

                    //Session reporting
                    var kfiReporting = ReportingManager.OpenReportingBatchSession(sessionData, document.RootFolder);
                    // The page is matched by ID, ignoring case. First throws when no page matches,
                    // and the catch turns that into a false result; the binary update above is not
                    // reverted.
                    kfiReporting.ReportReplacePage(document.Id, document.Pages.First(page => string.Equals(page.Id, pageId, StringComparison.InvariantCultureIgnoreCase)).Id);

                    ReportingManager.SaveReportingBatchSession(sessionData, kfiReporting, true);
                }
                updated = true;
            }
            catch (Exception e)
            {
                // Failures are logged with the current method and not rethrown, so callers learn
                // of them only through the return value.
                Logger.LogError(MethodBase.GetCurrentMethod(), "Could not update image data!", e);
            }

            return updated;
        }


        public List<ValidationDataContainer> GetChangedFoldersAndDocuments(string batchId)
        {
            var sessionData = SessionDataManager.GetSessionData(batchId, true);
            return GetChangedFoldersAndDocuments(sessionData);
        }

        public BatchChanges GetBatchChanges(string batchId, Folder folder)
        {
            var batchChanges = new BatchChanges();
            var sessionData = SessionDataManager.GetSessionData(batchId, true);

            var newDocuments = new List<NewDocumentChange>();

            // New-document detection runs only for sessions that are not single-document. For
            // single-document sessions, NewDocuments is an empty list.
            if (!sessionData.IsSingleDocument)
            {
                var serverFolder = DataLayerManager.GetSessionBaseFolder(sessionData);
                // Yields the IDs of documents that are present in the server folder but absent
                // from the client folder.
                var newDocIds = LookForNewDocuments(serverFolder, folder); 

                newDocIds.ForEach(docId =>
                {
                    // An ID that no longer resolves in the server folder is skipped.
                    var document = serverFolder.FindDocument(docId);
                    if (document != null)
                    {
                        // IndexInFolder is the document's position in its own parent folder's
                        // document list, which can be a subfolder rather than the base folder.
                        newDocuments.Add(new NewDocumentChange()
                        {
                            Document =
                                new Document(document, sessionData.ActivityType,
                                    DocumentLoadOptions.Pages, true),
                            IndexInFolder = document.ParentFolder.Documents.IndexOf(document)
                        });
                    }
                });
            }

            batchChanges.NewDocuments = newDocuments;
            // Changed folders and documents are gathered for every kind of session, after the
            // new-document list.
            batchChanges.ChangedFoldersAndDocuments = GetChangedFoldersAndDocuments(sessionData);
            return batchChanges;
        }

        private List<string> LookForNewDocuments(IFolder serverFolder, Folder clientFolder)
        {
            var newDocuments = new List<string>();

            // The comparison runs only when both roots have the same ID, ignoring case; otherwise
            // no documents are reported as new.
            if (string.Equals(serverFolder.Id, clientFolder.Id, StringComparison.OrdinalIgnoreCase))
            {
                var serverDocs = new List<IDocument>();
                // Both trees are collected with a predicate that accepts every document.
                Utils.GetFolderDocuments(serverFolder, serverDocs, doc => true);

                var clientDocs = new List<Document>();
                Utils.GetFolderDocuments(clientFolder, clientDocs, doc => true);

                // Except is a set difference using the default string comparer. IDs are therefore
                // matched case-sensitively, and duplicates collapse; for example, server A, B, C
                // against client A, C gives B.
                newDocuments.AddRange(serverDocs.Select(d => d.Id).Except(clientDocs.Select(d => d.Id)));
            }

            return newDocuments;
        }

        public Stream GetDocumentSourceFile(string batchId, string documentId, string sourceFileId, out string mimeType)
        {
            // Both overloads resolve session data and delegate to the overload that takes
            // InternalSessionData, which also sets mimeType.
            return GetDocumentSourceFile(SessionDataManager.GetSessionData(batchId, true), documentId, sourceFileId, out mimeType);
        }

        public Stream GetDocumentSourceFile(CommonInfo info, string documentId, string sourceFileId, out string mimeType)
        {
            return GetDocumentSourceFile(SessionDataManager.GetSessionData(info), documentId, sourceFileId, out mimeType);
        }

        public void UpdateSourceFile(CommonInfo info, string docId, string mimeType, Stream dataStream)
        {
            // A null stream means removal: the source file is deleted and nothing is stored.
            if (dataStream == null)
            {
                DeleteSourceFile(info, docId);
            }
            else
            {
                ModifyDocument(info, docId, doc =>
                {
                    bool disposeStream;
                    // The data is turned into a seekable stream, and disposeStream reports whether
                    // the returned stream must be disposed here.
                    var stream = Utils.ToSeekableStream(dataStream, out disposeStream);

                    try
                    {
                        // The existing binary is updated in place only when the document already
                        // has a source file with exactly the same MIME type, compared ordinally. A
                        // missing file, or any other MIME type (including one that differs only in
                        // case), stores a new binary and assigns it.
                        var needsUpdate = doc.SourceFile != null && String.CompareOrdinal(doc.SourceFile.MimeType, mimeType) == 0;

                        if (needsUpdate)
                            DataLayerManager.Repository.BinaryStorage.Update(doc.SourceFile, stream);
                        else
                            doc.SourceFile = DataLayerManager.Repository.BinaryStorage.Store(stream, mimeType);
                    }

                    finally
                    {
                        // The stream is disposed only when disposeStream is set. This happens in
                        // the finally block, so it runs even if storage throws.
                        if (disposeStream && stream != null)
                            stream.Dispose();
                    }
                });
            }
        }

        public bool DeleteSourceFile(CommonInfo info, string docId)
        {
            var sourceFileExists = false;

            // The callback assigns sourceFileExists, so the return value reflects the document's
            // prior state only if ModifyDocument runs the callback before returning.
            ModifyDocument(info, docId, doc =>
            {
                sourceFileExists = doc.SourceFile != null;
                doc.SourceFile = null;
            });

            return sourceFileExists;
        }

        #endregion

        #region private

        private List<ValidationDataContainer> GetChangedFoldersAndDocuments(InternalSessionData sessionData)
        {
            var results = new List<ValidationDataContainer>();

            // The IDs of documents changed in this session drive both branches below.
            var changedDocumentsIds = sessionData.DocIdsChangedInSession;

            IFolder serverFolder;
            if (!sessionData.IsSingleDocument)
            {
                // The base folder is fetched with the list of changed document IDs and then walked
                // recursively.
                serverFolder = DataLayerManager.GetSessionBaseFolder(sessionData, changedDocumentsIds.ToList());
                GetChangedFoldersAndDocumentsInBaseFolder(serverFolder, sessionData, results);
            }
            else
            {
                // A single-document session is expected to have at most one changed ID. With none,
                // results stay empty; with more than one, SingleOrDefault throws.
                var documentId = changedDocumentsIds.SingleOrDefault();

                if (documentId != null)
                {
                    var document = DataLayerManager.GetSessionDocument(sessionData, documentId, out serverFolder);
                    GetChangedDocument(document, sessionData, results);
                }
            }

            return results;

        }

        private void GetChangedFoldersAndDocumentsInBaseFolder(IFolder folder, InternalSessionData sessionData, List<ValidationDataContainer> results, bool isBaseFolder = true)
        {
            var ret = new ValidationDataContainer(true, false, false, true, "", "", true, null);

            // Only the base folder, on the first call, carries folder modifications; subfolders
            // are walked with isBaseFolder set to false.
            if (isBaseFolder)
                ret.FoldersModified = GetFolderModifications(sessionData, folder, false);

            // All folder fields are included, not just dirty ones, and each is built with the true
            // flag.
            ret.FolderFieldList = folder.Fields.Select(f => new Field(f, true)).ToList();
            ret.Id = folder.Id;
            ret.IsFolder = true;

            // Entries are added depth-first: a folder, then its whole subfolder subtrees, then its
            // own changed documents. For example, Base holding Sub (with changed D2) and changed
            // D1 yields Base, Sub, D2, D1.
            results.Add(ret);

            foreach (var subfolder in folder.Subfolders)
            {
                GetChangedFoldersAndDocumentsInBaseFolder(subfolder, sessionData, results, false);
            }

            foreach (var document in folder.Documents)
            {
                // Every folder gets an entry, but a document gets one only when its ID is in
                // DocIdsChangedInSession.
                if (sessionData.DocIdsChangedInSession.Contains(document.Id))
                    GetChangedDocument(document, sessionData, results);
            }
        }

        private void GetChangedDocument(IDocument document, InternalSessionData sessionData, List<ValidationDataContainer> results)
        {
            var ret = new ValidationDataContainer(true, false, false, true, "", "", true, null);

            // Only dirty fields are returned, unlike folder entries, which list every field.
            ret.DocFieldList = document.Fields.Where(fld => fld.Dirty).Select(f => new Field(f)).ToList();
            // DocumentManager derives the validity flags from ReviewValid, Valid and Verified,
            // adding the activity-variant states for the in-activity value. The remaining values
            // are copied straight from the document.
            ret.DocValid = DocumentManager.GetValid(sessionData, document.ReviewValid, document.Valid, document.Verified);
            ret.DocValidInActivity = DocumentManager.GetValidInActivity(sessionData, document.ReviewValid, document.Valid, document.Verified, document.ActivityVariantValidityStates, document.ActivityVariantVerificationStates);
            ret.DocReviewValid = document.ReviewValid;
            ret.DocReviewForceValid = document.ReviewForceValid;
            ret.DocVerified = document.Verified;
            ret.DocErrorMsg = document.ErrorDescription;
            ret.DocClassificationUnconfident = document.ClassificationUnconfident;
            ret.DocClassificationResults = document.ClassificationResults.Select(r => new ClassificationResult(r)).ToList();
            ret.DocDisplayName = document.DisplayName;
            ret.OnlineLearningOptions = document.OnlineLearningOptions;
            ret.Id = document.Id;
            ret.IsFolder = false;
            results.Add(ret);
        }

        #endregion
    }
}
