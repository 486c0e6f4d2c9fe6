/*
 * Implements document-level operations for the thin-client document services: reading, creating
 * from files or streams, updating values and type, moving, copying, splitting, merging, deleting,
 * rejecting and setting variants. Editing methods such as CreateDocument, MoveDocument and
 * MergeDocuments follow one shape. They mark the session transient, load and lock a data layer
 * folder or document through DataLayerManager, change it, call EnsureConsistency and save with
 * SaveSession. They then report through a batch session opened on the root folder, and in finally
 * clear the transient flag and call Cleanup. Static helpers build local pages and fields from
 * input and read or write field and table values. Collaborators come from the DocumentServices
 * instance in SetManagers, which the constructor calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

// ReSharper disable InconsistentNaming

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    /// <summary>
    /// Business logic manager class providing support for all the logic needed for Document level API methods.
    /// </summary>
    internal class DocumentManager
    {
        #region Private fields

        /// <summary>
        /// Shared by all instances. Each method checks the log level before building a message, so
        /// the string concatenation for logging only runs when that level is on.
        /// </summary>
        private static readonly Logger Logger = Logger.GetInstance();

        /// <summary>
        /// Holds the DocumentServices passed to SetManagers. Only ModifyFolderDocuments reads it,
        /// to reach its Repository directly instead of going through DataLayerManager.
        /// </summary>
        private DocumentServices _ds;

        #endregion

        #region Internal properties

        /// <summary>
        /// Gets <see cref="IRepository"/> object instance.
        /// </summary>
        internal IRepository Repository { get; private set; }

        /// <summary>
        /// Gets or sets cache manager instance.
        /// </summary>
        internal IDataLayerCache Cache { get; set; }

        /// <summary>
        /// Document services datalayer access controller object instance.
        /// </summary>
        internal DataLayerManager DataLayerManager { get; private set; }

        /// <summary>
        /// Session data manager instance.
        /// </summary>
        internal SessionDataManager SessionDataManager { get; private set; }

        /// <summary>
        /// Licensing manager instance.
        /// </summary>
        internal LicensingManager LicensingManager { get; private set; }

        /// <summary>
        /// Reporting manager instance.
        /// </summary>
        internal ReportingManager ReportingManager { get; set; }

        /// <summary>
        /// Folder manager instance.
        /// </summary>
        internal FolderManager FolderManager { get; private set; }

        /// <summary>
        /// Page manager instance.
        /// </summary>
        internal PageManager PageManager { get; private set; }
        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentManager"/> class.
        /// </summary>
        /// <param name="ds">The ds.</param>
        internal DocumentManager(DocumentServices ds)
        {
            // All collaborators are copied in here, so the instance can be used as soon as
            // construction ends.
            SetManagers(ds);
        }

        /// <summary>
        /// Sets the managers.
        /// </summary>
        /// <param name="ds">The ds.</param>
        internal void SetManagers(DocumentServices ds)
        {
            // The references are read once here, not on each call. If the DocumentServices
            // replaces a manager later, SetManagers must be called again for this instance to use
            // the new one. SessionDataManager, Repository and Cache are read from
            // ds.DataLayerManager, so that property must already be set when this runs.
            _ds = ds;
            DataLayerManager = ds.DataLayerManager;
            SessionDataManager = DataLayerManager.SessionDataManager;
            Repository = DataLayerManager.Repository;
            Cache = DataLayerManager.Cache;
            LicensingManager = ds.LicensingManager;
            ReportingManager = ds.ReportingManager;
            FolderManager = ds.FolderManager;
            PageManager = ds.PageManager;
        }

        #endregion

        /// <summary>
        /// Convenience overload. It locks the document only outside an atomic operation, because
        /// lockFlag is the negation of IsAtomicOperation for the batch. It never asks to bypass the
        /// cache.
        /// </summary>
        internal Document GetDocument(InternalSessionData sessionData, string docId, bool autoCommitIfNotFound = false)
        {
            return GetDocument(sessionData, docId, !DataLayerManager.IsAtomicOperation(sessionData.BatchId), false, autoCommitIfNotFound);
        }

        /// <summary>
        /// Reads one document from the data layer and wraps it as a local Document with its pages
        /// loaded. With lockFlag set, the session lock id and a PessimisticNoLoad lock are
        /// requested. Without it, an empty lock id and DocumentLockType.Off are passed. The literal
        /// true and autoCommit are forwarded unchanged to GetDataLayerDocumentById.
        /// </summary>
        internal Document GetDocument(InternalSessionData sessionData, string docId, bool lockFlag, bool ignoreCache, bool autoCommit = false)
        {
            // Expect datalayer api to throw exception if unsuccessful.
            IDocument dlDoc = DataLayerManager.GetDataLayerDocumentById(
                sessionData, docId,
                lockFlag ? SessionDataManager.GetLockId(sessionData) : string.Empty,
                lockFlag ? DocumentLockType.PessimisticNoLoad : DocumentLockType.Off,
                true, ignoreCache, autoCommit);
            var ret = new Document(dlDoc, sessionData.ActivityType, DocumentLoadOptions.Pages);
            // ValidInActivity is worked out after construction from flags the wrapper has already
            // read, so it depends on the session's activity type and activity variant name.
            // GetValidInActivity gives the fallback order.
            ret.ValidInActivity = GetValidInActivity(sessionData, ret.ReviewValid, ret.Valid, ret.Verified, ret.ActivityVariantValidityStates, ret.ActivityVariantVerificationStates);
            return ret;
        }

        /// <summary>
        /// Stores the specified document in a folder within the object repository.
        /// </summary>
        /// <param name="sessionData">Session data.</param>
        /// <param name="doc">Document object to create.</param>
        /// <param name="insertIndex">Optional zero-based index where the document will be created.</param>
        /// <returns>Document identity object.</returns>
        internal DocumentIdentity CreateDocument(InternalSessionData sessionData, Document doc, int insertIndex = -1)
        {
            // A method logger exists only at information level; otherwise ml stays null and LogEnd
            // receives null.
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin(
                                             "DocumentManager.CreateDocument[" + sessionData.BatchId + "]")
                                         : null;
            IFolder outermostFolder = null;
            IFolder dlFolder = null;
            try
            {
                // IsTransient stays true while the data layer is being changed. It is set false
                // before the reporting save and again in finally, so the flag is false after every
                // exit.
                sessionData.IsTransient = true;
                // Loads the target folder named by doc.ParentId with a pessimistic lock that keeps
                // sub-item data. outermostFolder receives the top of the loaded hierarchy, and
                // finally passes it to Cleanup.
                dlFolder = DataLayerManager.GetSessionFolder(sessionData,
                                                             doc.ParentId,
                                                             out outermostFolder,
                                                             FolderLockType.PessimisticKeepRetainSubitemData);
                // A negative insertIndex appends the document; any other value is passed to the
                // data layer as a zero-based position.
                IDocument dlDoc = insertIndex < 0
                                      ? dlFolder.CreateDocument()
                                      : dlFolder.CreateDocument(insertIndex);
                // UpdateDataLayerDocument can add reporting steps to this list instead of running
                // them at once. ReportDelayedOperations replays them after the reporting session
                // is open.
                var delayedOperations = new List<Action<IGaltarixReporting>>();
                dlDoc = DataLayerManager.UpdateDataLayerDocument(sessionData, dlDoc, doc, delayedOperations);
                // The position is recorded before saving because the code after SaveSession works
                // on a reloaded hierarchy. The new document is found again by this index, since
                // the object held in dlDoc may not be the one in the reloaded tree.
                int dlDocIndex = dlFolder.Documents.IndexOf(dlDoc);
                dlDoc.EnsureConsistency();
                DataLayerManager.SaveSession(sessionData, dlFolder, null, null, null, true);
                // A nested folder is found again inside the reloaded hierarchy. In an atomic
                // operation the parent folder itself becomes outermostFolder. The parent lookup
                // uses outermostFolder when its id matches, otherwise it searches below it. The
                // second step finds dlFolder under that result, or uses outermostFolder when
                // nothing was found and dlFolder is the outermost folder itself. A root folder
                // skips all of this and is used as it is.
                if (dlFolder.ParentFolder != null)
                {
                    if (DataLayerManager.IsAtomicOperation(sessionData.BatchId))
                    {
                        outermostFolder = dlFolder.ParentFolder;
                    }
                    // get the folder from the reloaded hierarchy
                    IFolder fetchedFolder = Utils.IdEquals(dlFolder.ParentFolder.Id, outermostFolder.Id)
                        ? outermostFolder
                        : outermostFolder.FindSubfolder(dlFolder.ParentFolder.Id);
                    dlFolder = fetchedFolder == null && dlFolder.Id == outermostFolder.Id
                        ? outermostFolder
                        : fetchedFolder.FindSubfolder(dlFolder.Id);
                }
                // get the document from the reloaded hierarchy
                dlDoc = dlFolder.Documents[dlDocIndex];
                // The reporting session is opened on the document's root folder. The create report
                // lists every page id of the new document, and the queued operations follow in the
                // order they were added.
                IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, dlDoc.RootFolder);
                reporting.ReportCreateDocument(dlDoc.Id, dlDoc.Pages.Select(page => page.Id));
                reporting.ReportDelayedOperations(delayedOperations);
                // Cleared before SaveReportingBatchSession, so the session is no longer transient
                // when the reporting batch is saved.
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(
                    sessionData, reporting, true, dlDoc);
                // Copies ids and state from the saved data layer document back into the caller's
                // object. The returned identity is built from doc afterwards, so it carries the
                // new document id.
                doc.Update(dlDoc);
                if (Logger.IsDebug())
                {
                    Logger.LogDebug("document created with id = " + doc.Id);
                }
                Logger.LogEnd(ml);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
                // HandleGenericException receives the create error code first. If it returns
                // instead of throwing, the next line rethrows the caught exception unchanged.
                ExceptionHandler.HandleGenericException(e, DSErrorCode.ERROR_CREATE_DOCUMENT);
                throw;
            }
            finally
            {
                sessionData.IsTransient = false;
                // Releases the loaded hierarchy: the outermost folder when one was returned,
                // otherwise the session folder. Both can be null when GetSessionFolder itself
                // failed, and Cleanup is still called.
                DataLayerManager.Cleanup(sessionData.BatchId, outermostFolder ?? dlFolder);
            }
            return new DocumentIdentity(doc.ParentId, doc.Id);
        }

        /// <summary>
        /// Turns a file path in the input into an open read stream. It stores the stream in
        /// docData.StreamData together with the path's DecrementImageVolumeForPages flag, and sets
        /// docData.MimeType from the file extension. It returns the same stream so the caller can
        /// dispose it. It returns null and leaves docData unchanged when there is no path or the
        /// file does not exist. File.Exists returns false for a null or empty FilePath, so that
        /// case also returns null.
        /// </summary>
        internal static Stream InitDocumenFileData(DocumentDataInput docData)
        {
            if (docData.FilePath != null && File.Exists(docData.FilePath.FilePath))
            {
                var path = docData.FilePath;
                var fileStream = File.OpenRead(path.FilePath);
                var ext = Path.GetExtension(path.FilePath);
                // The MIME type comes only from the extension. A file is therefore handled as
                // whatever type its extension names, whatever its content.
                var mt = Utils.ToMimeType(ext);
                var streamData = new StreamData
                {
                    DecrementImageVolumeForPages = docData.FilePath.DecrementImageVolumeForPages,
                    Stream = fileStream
                };
                docData.StreamData = streamData;
                docData.MimeType = mt;
                return fileStream;
            }
            return null;
        }

        /// <summary>
        /// Creates several documents in one folder. If parentId is empty and folderTypeXml is
        /// given, a new root folder is created first and becomes the parent. Each input is turned
        /// into a local Document by SetDocumentData. It is then created in the data layer at
        /// consecutive positions starting at insertIndex, or at the end of the folder when
        /// insertIndex is negative. Licensing and reporting run once for the whole set after the
        /// loop, and the new identities are returned in creation order.
        /// </summary>
        internal IEnumerable<DocumentIdentity> CreateDocuments(InternalSessionData sessionData, string parentId,
                                                                 string folderTypeXml,
                                                                 IEnumerable<FieldIdentityValuePair> folderProps,
                                                                 IEnumerable<DocumentDataInput> documentDataList,
                                                                 int insertIndex = -1)
        {
            // The input sequences are enumerated here only to count them for the log message. The
            // loop below enumerates documentDataList again, so it must be an enumerable that can
            // be read twice.
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.CreateDocuments[" + sessionData.BatchId + "]" +
                                                               " parentId=" + parentId +
                                                               " : folderTypeXml is " + (folderTypeXml != null ? "NOT NULL" : "NULL") +
                                                               " : numFolderProps=" +
                                                               (folderProps != null
                                                                    ? folderProps.Count().ToString()
                                                                    : "NULL") + " : numDocs=" +
                                                               (documentDataList != null
                                                                    ? documentDataList.Count().ToString()
                                                                    : "NULL"))
                                         : null;
            IList<DocumentIdentity> ret = new List<DocumentIdentity>();
            IFolder outerFolder = null;
            IFolder dlFolder = null;
            IDocument dlDoc = null;
            try
            {
                sessionData.IsTransient = true;
                // A folder is created only when both conditions hold. An empty parentId with a
                // null folderTypeXml goes on to GetSessionFolder as it is.
                if (string.IsNullOrEmpty(parentId) && !string.IsNullOrEmpty(folderTypeXml))
                {
                    // create the new folder
                    parentId = FolderManager.CreateRootFolder(sessionData, folderTypeXml, folderProps).Id;
                }

                // The folder is loaded with FolderLoadOptions.NoDocs and stays locked until
                // Cleanup in finally. Every new document goes into this one folder instance.
                dlFolder = DataLayerManager.GetSessionFolder(sessionData,
                                                             parentId,
                                                             out outerFolder,
                                                             FolderLockType.PessimisticKeepRetainSubitemData,
                                                             FolderLoadOptions.NoDocs
                    );

                // Example: with insertIndex -1 and four documents already in the folder,
                // indexToCreateAt is 4. Three inputs are then created at 4, 5 and 6, and
                // curInsertIndex ends at 7. The loop before reporting reads positions 4 to 6 back
                // as the results.
                int indexToCreateAt = insertIndex < 0
                                          ? dlFolder.Documents.Count
                                          : insertIndex;
                int curInsertIndex = indexToCreateAt;
                // newPageCount is used only in a log line. licenseCheckDone makes
                // CheckAvailablePageVolume run at most once, for the first input that brings pages
                // to license.
                int newPageCount = 0;
                bool licenseCheckDone = false;
                var dlDocs = new List<IDocument>();
                // Gets exactly one entry per input, even when the list is empty. Its positions
                // therefore line up with dlDocs when pages are licensed or recorded later.
                var pagesToLicensePerDoc = new List<IList<Page>>();
                // Holds both the create report of each document and any operations
                // UpdateDataLayerDocument queues, in the order they were added. All of them run in
                // one ReportDelayedOperations call.
                var reportActions = new List<Action<IGaltarixReporting>>();

                // Set each document in the folder
                foreach (DocumentDataInput docData in documentDataList)
                {
                    // A new local document per input, with only the parent id set; an empty
                    // parentId becomes null.
                    var doc = new Document(null, string.IsNullOrEmpty(parentId) ? null : parentId, null, null, null);
                    IList<Page> pagesToLicense;
                    // init file path identification as stream
                    using (InitDocumenFileData(docData))
                    {
                        // The stream from InitDocumenFileData is disposed when the using block
                        // ends. SetDocumentData must therefore have read what it needs from that
                        // stream before it returns.
                        pagesToLicense = SetDocumentData(
                        Repository,
                        doc,
                        docData.StreamData,
                        docData.PageDataList,
                        docData.Properties,
                        docData.MimeType,
                        docData.GenerateThumbnails,
                        docData.FieldProperties);
                    }

                    // VariantInfo is overwritten only when the input carries one.
                    if (docData.VariantInfo != null)
                    {
                        doc.VariantInfo = docData.VariantInfo;
                    }
                    pagesToLicensePerDoc.Add(pagesToLicense);
                    // The license check runs before the data layer document for this input exists.
                    // If it throws, nothing from the document loop has been saved yet.
                    if (pagesToLicense.Count > 0)
                    {
                        // Adds all pages of the document, not only the pages to license. Inputs
                        // with no page to license add nothing.
                        newPageCount += doc.Pages.Count;
                        if (!licenseCheckDone)
                        {
                            LicensingManager.CheckAvailablePageVolume();
                            licenseCheckDone = true;
                        }
                    }

                    try
                    {
                        // curInsertIndex is post-incremented, so each document lands one position
                        // after the previous one.
                        dlDoc = (curInsertIndex < 0
                                     ? dlFolder.CreateDocument()
                                     : dlFolder.CreateDocument(curInsertIndex++));
                        // The lambda looks the document up by its own index when the reports run,
                        // so each action reports the document created in this iteration.
                        int createdIndex = curInsertIndex - 1;
                        reportActions.Add(reporting =>
                        {
                            // The index is read only when the report runs, after both SaveSession
                            // calls, so the lookup sees the folder's saved contents rather than
                            // the object held in dlDoc at creation time.
                            IDocument createdDoc = dlFolder.Documents[createdIndex];
                            reporting.ReportCreateDocument(createdDoc.Id, createdDoc.Pages.Select(page => page.Id));
                        });
                        // The same reportActions list is passed in, so operations queued for this
                        // document follow its create report.
                        dlDoc = DataLayerManager.UpdateDataLayerDocument(sessionData, dlDoc, doc, reportActions);
                        dlDoc.EnsureConsistency();
                        dlDocs.Add(dlDoc);
                    }
                    catch (Exception e)
                    {
                        // An error while creating or updating one document is logged here and
                        // rethrown. The outer handlers then pass it on or wrap it.
                        Logger.LogError(e.Message);
                        throw;
                    }
                }


                bool isAtomic = DataLayerManager.IsAtomicOperation(sessionData.BatchId);

                // In an atomic operation the license is charged now. The session is saved first so
                // the new pages exist before imaging volume is updated. Each document's pages to
                // license are then picked from its saved data layer document by IndexInDoc.
                // Example: a stream split into three pages with the flag set gives IndexInDoc 0, 1
                // and 2, and those three data layer pages go to UpdateImagingVolume. The counts it
                // returns are summed over all documents.
                if (isAtomic)
                {
                    // check if there are any new pages to license
                    if (pagesToLicensePerDoc.Any(list => list.Count > 0))
                    {
                        // need to save pages before the update to imaging volume
                        int pricingPageCount = 0;
                        DataLayerManager.SaveSession(sessionData, dlFolder, null, null, null, true, ignoreThisSaveInSynchMode: true);
                        for (int index = 0; index < dlDocs.Count; index++)
                        {
                            if (pagesToLicensePerDoc[index].Count > 0)
                            {
                                // cherry pick the new pages for this doc
                                var pagesToLicense = new List<IPage>();
                                foreach (var page in pagesToLicensePerDoc[index])
                                {
                                    pagesToLicense.Add(dlDocs[index].Pages[page.IndexInDoc] as IPage);
                                }

                                // update the document type image volume per document - save is cascaded.
                                pricingPageCount += pagesToLicense.UpdateImagingVolume();
                            }
                        }
                        // decrement page volume by a pricing sum of all new pages in all new docs
                        if (pricingPageCount > 0)
                        {
                            // One decrement covers all documents. It is skipped when the summed
                            // pricing count is zero.
                            LicensingManager.DecrementPageVolume(pricingPageCount, true);
                        }
                    }
                }

                // Final save of the folder with all new documents. In the atomic case this follows
                // the earlier save made for licensing.
                DataLayerManager.SaveSession(sessionData, dlFolder, null, null, null, true);

                // Record the new docs for later tracking/saving purposes.
                if (!isAtomic)
                {
                    // Outside an atomic operation no volume is charged here. Instead, the ids of
                    // the saved pages to license are added to sessionData.NewPagesNotLicensed,
                    // found again by IndexInDoc in each saved document.
                    for (int index = 0; index < dlDocs.Count; index++)
                    {
                        foreach (var page in pagesToLicensePerDoc[index])
                        {
                            sessionData.NewPagesNotLicensed.Add(dlDocs[index].Pages[page.IndexInDoc].Id);
                        }
                    }
                }

                if (Logger.IsInformation())
                {
                    Logger.LogInfo("new documents contain a total of " + newPageCount + " new pages");
                }

                // Uses dlFolder itself when its RootFolder is null.
                IGaltarixReporting galtarixReporting =
                ReportingManager.OpenReportingBatchSession(sessionData, (dlFolder.RootFolder ?? dlFolder));

                // Reads the identities back by position, from indexToCreateAt up to but not
                // including curInsertIndex. dlDoc ends as the last created document and is passed
                // to SaveReportingBatchSession. With an empty input list the range is empty, no
                // ids are returned and dlDoc is still null.
                for (int i = indexToCreateAt; i < curInsertIndex; i++)
                {
                    dlDoc = dlFolder.Documents[i];
                    ret.Add(new DocumentIdentity(parentId, dlDoc.Id));
                }
                galtarixReporting.ReportDelayedOperations(reportActions);
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, galtarixReporting, true, dlDoc);

                if (Logger.IsInformation())
                {
                    Logger.LogInfo("created docs: " + Utils.ToString(ret.Select(d => "[" + d.FolderId + ": " + d.DocumentId + "]")));
                }
            }
            catch (DocumentServicesException dse)
            {
                // A DocumentServicesException passes through unchanged and keeps its own error
                // code. Any other exception is wrapped with ERROR_CREATE_DOCUMENT.
                Logger.LogError(dse.Message);
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
                throw new DocumentServicesException(DSErrorCode.ERROR_CREATE_DOCUMENT, e);
            }
            finally
            {
                sessionData.IsTransient = false;
                // LogEnd sits in finally here, so an end entry is also written when the call
                // fails.
                DataLayerManager.Cleanup(sessionData.BatchId, outerFolder ?? dlFolder);
                Logger.LogEnd(ml);
            }
            return ret;
        }

        /// <summary>
        /// Sets the data for the specified document.
        /// </summary>
        /// <param name="repository">Data repository object instance.</param>
        /// <param name="doc">Local document object to save to.</param>
        /// <param name="data">Stream of data to set.</param>
        /// <param name="pageDataList">Optional page bitmaps.</param>
        /// <param name="docProps">Optional document properties.</param>
        /// <param name="mimeType">MIME type of the data to store.</param>
        /// <param name="generateThumbnails">Optional flag indicating whether to generate thumbnails for source pages.</param>
        /// <param name="fieldProperties">Optional field properties.</param>
        /// <returns>A list of pages that need to be verified against the license: the data source will not be attached if it's a single image file.</returns>
        internal static IList<Page> SetDocumentData(IRepository repository, Document doc, 
                                                           object data, IEnumerable<PageData> pageDataList,
                                                           IEnumerable<FieldIdentityValuePair> docProps,
                                                           string mimeType = "application/octet-stream", bool generateThumbnails = true,
                                                           IEnumerable<FieldProperties> fieldProperties = null)
        {
            // Document fields are set before any data is attached. The stream or stream list is
            // handled next and yields the next free page index, and pages built from pageDataList
            // continue from it. Example: a stream split into three pages fills IndexInDoc 0 to 2,
            // so curPageIndex is 3, and two PageData entries become pages 3 and 4.
            SetDocumentFields(doc, docProps);
            if (fieldProperties != null)
            {
                doc.FieldProperties = fieldProperties.ToList();
            }
            int curPageIndex;
            IList<Page> newLicensedPages = SetDocumentStream(repository, doc, data, mimeType, out curPageIndex);
            if (pageDataList != null)
            {
                // ToPages receives the list of pages to license by ref and may add to it or
                // replace it. Whatever it leaves there is what this method returns.
                IEnumerable<Page> pages = PageManager.ToPages(repository, pageDataList, generateThumbnails, ref newLicensedPages);
                foreach (var page in pages)
                {
                    page.IndexInDoc = curPageIndex++;
                    doc.Pages.Add(page);
                }
            }
            return newLicensedPages;
        }

        /// <summary>
        /// Attaches the input only when the document has no source file yet and data is not null.
        /// Otherwise nothing is added, pageIndex is 0 and the returned list is empty. A null MIME
        /// type becomes the data layer's Unknown content type.
        /// </summary>
        internal static IList<Page> SetDocumentStream(IRepository repository, Document doc,
                                                              object data, string mimeType, out int pageIndex)
        {
            IList<Page> newLicensedPages = new List<Page>();
            pageIndex = 0;
            mimeType = mimeType ?? Galtarix.CEBPM.DataLayer.Api.MimeType.Unknown.ContentType;
            if (string.IsNullOrEmpty(doc.SourceFileId) && data != null)
            {
                try
                {
                    // data is either a single StreamData or must be an IList<StreamData>. Any
                    // other type fails the cast, and that error, like every other error here, is
                    // wrapped with ERROR_SET_DOCUMENT_DATA.
                    var streamData = data as StreamData;
                    newLicensedPages = streamData != null
                                           ? SetStreamData(repository, doc, streamData, mimeType, out pageIndex)
                                           : SetPageStreams(repository, doc, (IList<StreamData>) data, mimeType,
                                                            out pageIndex);
                }
                catch (Exception e)
                {
                    throw new DocumentServicesException(DSErrorCode.ERROR_SET_DOCUMENT_DATA, e);
                }
            }
            return newLicensedPages;
        }

        /// <summary>
        /// Turns one stream into pages. The stream is made seekable and opened as a multipage
        /// image. A file with several images is split, each image becoming a Page through
        /// PageManager.CreatePage with consecutive IndexInDoc values, and a single-image file is
        /// attached as it is. Pages are collected for licensing only when
        /// data.DecrementImageVolumeForPages is set. If the data cannot be handled as images, the
        /// whole stream is stored as the document's source file and the document becomes read-only.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "At the time when pages are added here the pagefile is not disposed")]
        private static IList<Page> SetStreamData(IRepository repository, Document doc,
                                                         StreamData data, string mimeType, out int pageIndex)
        {
            if (data.Stream == null)
            {
                // Thrown before the try, so the handlers below do not see it; SetDocumentStream
                // wraps it.
                throw new ArgumentNullException("data.Stream");
            }

            var newLicensedPages = new List<Page>();
            MimeType mimeInfo = MimeType.FromContentType(mimeType);
            int curPageIndex = 0;

            bool wasSeekable;
            Stream sourceStream = data.Stream.ToSeekableStream(out wasSeekable);
            try
            {
                using (var multipageFile = new MultipageFile(sourceStream, false))
                {
                    // This check runs inside the try. An unknown format therefore reaches the
                    // ImageOperationException handler and, since it is not Html, is stored as a
                    // source file instead of failing.
                    if (mimeInfo.ImageFormat == RepositoryImageFormat.Unknown)
                    {
                        throw new ImageOperationException("Unknown image format");
                    }

                    // An image file with no images is an error that carries a user message. It is
                    // not an ImageOperationException, so the general handler logs it and rethrows
                    // it.
                    if (multipageFile.Pages.Count == 0)
                    {
                        const string msg = "Multi-page image file contains no images";
                        throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_SET_DOCUMENT_DATA, msg) { UserMessage = msg };
                    }

                    // The lambda captures curPageIndex. Every call, whether from Split or made
                    // directly, increments the same counter, which becomes pageIndex at the end.
                    Action<Stream> attachPage = imageStream =>
                        {
                            Page page = PageManager.CreatePage(repository, imageStream, mimeType);
                            page.IndexInDoc = curPageIndex++;
                            doc.Pages.Add(page);
                            // Need to collect pages to license.
                            if (data.DecrementImageVolumeForPages)
                            {
                                newLicensedPages.Add(page);
                            }
                        };

                    // Only files with more than one image are split. A single image keeps the
                    // input bytes and the given MIME type.
                    if (multipageFile.Pages.Count > 1)
                    {
                        // Split the source file into single-page images.
                        multipageFile.Split(mimeInfo.ImageFormat, attachPage);
                    }
                    else
                    {
                        // Set the data as-is.
                        attachPage(sourceStream);
                    }
                }
            }
            catch (ImageOperationException ioex)
            {
                // whole multipage image define file as source file for doc ()
                if (mimeInfo.ImageFormat == RepositoryImageFormat.Html)
                {
                    // HTML content is not stored as a source file. The error is logged with the
                    // page counter reached and rethrown, and SetDocumentStream then reports it as
                    // a set-data failure.
                    Logger.LogError(string.Format("Page index {0} failed to parse with exception {1}", curPageIndex, ioex.Message));
                    throw;
                }
                // this will throw if the repository is readonly, e.g., when accessed from the RS webapp
                sourceStream.Seek(0, SeekOrigin.Begin);
                // The stream was rewound on the line above, because splitting or the format checks
                // may already have read from it. It is then saved whole as binary data, and its
                // image id becomes SourceFileId. Pages attached before the failure stay in
                // doc.Pages.
                doc.SourceFileId = ImageManager.InternalSaveBinaryData(repository, sourceStream, mimeType, false).ImageIdentifier.ImageId;
                doc.ReadOnly = true;
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
                throw;
            }
            // Also reached after the source-file fallback. In that case curPageIndex counts only
            // the pages attached before the failure.
            pageIndex = curPageIndex;
            return newLicensedPages;
        }

        /// <summary>
        /// Sets the page streams on the specified document.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <param name="doc">Document to set the streams on.</param>
        /// <param name="pageStreams">List of streams to set.</param>
        /// <param name="mimeType">Mime type.</param>
        /// <param name="pageIndex">index from which to put the pages</param>
        /// <returns>A list of pages that need to be verified against the license.</returns>
        private static IList<Page> SetPageStreams(IRepository repository, Document doc, 
                                                           IList<StreamData> pageStreams, string mimeType, out int pageIndex)
        {
            // Creates one page per usable stream, in list order. Null entries and entries with a
            // null Stream are skipped without taking an index, so indexes stay consecutive.
            // Example: entries A, null, B give pages 0 and 1. Each stream is made seekable before
            // PageManager.CreatePage. A null list gives no pages and pageIndex 0.
            IList<Page> newLicensedPages;
            try
            {
                newLicensedPages = new List<Page>();
                MimeType mimeInfo = MimeType.FromContentType(mimeType);
                pageIndex = 0;
                if (pageStreams != null)
                {
                    // Unlike SetStreamData, an unknown format is not stored as a source file here.
                    // It and every other error are wrapped in a plain Exception with a fixed
                    // message, which SetDocumentStream wraps again.
                    if (mimeInfo.ImageFormat == RepositoryImageFormat.Unknown)
                    {
                        throw new ImageOperationException("Unknown image format");
                    }
                    foreach (StreamData pageStream in pageStreams)
                    {
                        if (pageStream != null && pageStream.Stream != null)
                        {
                            bool wasSeekable;
                            Page page = PageManager.CreatePage(repository, pageStream.Stream.ToSeekableStream(out wasSeekable), mimeType);
                            page.IndexInDoc = pageIndex++;
                            doc.Pages.Add(page);
                            if (pageStream.DecrementImageVolumeForPages)
                            {
                                newLicensedPages.Add(page);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
                throw new Exception("List of non image streams detected, this is not supported", e);
            }
            return newLicensedPages;
        }

        /// <summary>
        /// Sets the document fields.
        /// </summary>
        /// <param name="doc">Destination document.</param>
        /// <param name="docProps">Source identity-value pairs.</param>
        internal static void SetDocumentFields(Document doc, IEnumerable<FieldIdentityValuePair> docProps)
        {
            // A null docProps leaves the document untouched, including FieldsWithSetValues.
            // Otherwise FieldsWithSetValues is replaced by a new list. Each pair is offered first
            // to Document.SetSystemPropertyValue, and only pairs it rejects as system properties
            // become user fields.
            if (docProps != null)
            {
                if (doc.Fields == null)
                {
                    doc.Fields = new List<Field>();
                }
                doc.FieldsWithSetValues = new List<string>();
                foreach (var pair in docProps)
                {
                    FieldIdentity fieldIdentity = pair.FieldIdentity;
                    if (!Document.SetSystemPropertyValue(doc, fieldIdentity.FieldId, pair.Value))
                    {
                        // Get or create a field object for this pair.
                        Field field = doc.GetFieldByIdOrName(fieldIdentity.FieldId);
                        // The field is looked up by id or name and created with the given id when
                        // missing. Only newly created fields are added to FieldsWithSetValues.
                        if (field == null)
                        {
                            field = new Field { Id = fieldIdentity.FieldId };
                            doc.Fields.Add(field);
					        doc.FieldsWithSetValues.Add(field.Id);
                        }

                        // For a table cell, rows and then cells are added until the target
                        // position exists. Example: TableRow 3 with one existing row adds 3 + 1 -
                        // 1 = 3 rows, so rows.Count becomes 4 and rows[3] exists. Cells in that
                        // row are padded the same way with TableCell(-1, -1). Other rows are not
                        // padded, so rows can end up with different cell counts.
                        if (fieldIdentity.IsTableCell())
                        {
                            // A table cell update. Initialize the table structure if needed.
                            IList<TableRow> rows = field.Table.Rows;
                            if (fieldIdentity.TableRow >= rows.Count)
                            {
                                int newRowCount = fieldIdentity.TableRow + 1 - rows.Count;
                                for (int i = 0; i < newRowCount; i++)
                                {
                                    rows.Add(new TableRow());
                                }
                            }
                            IList<TableCell> cells = rows[fieldIdentity.TableRow].Cells;
                            if (fieldIdentity.TableColumn >= cells.Count)
                            {
                                int newCellCount = fieldIdentity.TableColumn + 1 - cells.Count;
                                for (int i = 0; i < newCellCount; i++)
                                {
                                    cells.Add(new TableCell(-1, -1));
                                }
                            }
                            cells[fieldIdentity.TableColumn].Value = pair.Value;
                        }
                        else
                        {
                            // Plain field value update.
                            field.Value = pair.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a caller's Document to the stored document. It loads the stored document from
        /// the session, writes the values with UpdateDataLayerDocument, saves and reports. It then
        /// refreshes the caller's object from the data layer and returns it in the result. Errors
        /// are wrapped with ERROR_UPDATE_DOCUMENT.
        /// </summary>
        internal BatchEditResults UpdateDocument(InternalSessionData sessionData, Document doc)
        {
            var stopwatch = Stopwatch.StartNew();
            var ret = new BatchEditResults();
            IDocument dlDoc = null;
            IFolder outermostFolder = null;
            try
            {
                sessionData.IsTransient = true;
                dlDoc = DataLayerManager.GetSessionDocument(
                    sessionData, doc.Id, out outermostFolder);
                List<Action<IGaltarixReporting>> delayedOperations = new List<Action<IGaltarixReporting>>();
                // Save the metadata updates.
                bool hasNew = Utils.HasNew(doc);
                DataLayerManager.UpdateDataLayerDocument(
                    sessionData, dlDoc, doc, delayedOperations);
                dlDoc.EnsureConsistency();
                DataLayerManager.SaveSession(
                    sessionData, outermostFolder, null, dlDoc, null, hasNew);

                IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData,
                                                                                        dlDoc.RootFolder);
                reporting.ReportDelayedOperations(delayedOperations);
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, dlDoc);
                // in the non-atomic case, the document will be unlocked after saving, so the updated document instance needs to be loaded
                    if (!DataLayerManager.IsAtomicOperation(sessionData.BatchId) && (!dlDoc.Locked))
                {
                    dlDoc = outermostFolder.FindDocument(dlDoc.Id);
                }
                doc.Update(dlDoc);
                if (Logger.IsInformation())
                {
                    Logger.LogInfo("document updated with id = " + doc.Id);
                }
                ret.SourceResult.Document = doc;
                stopwatch.Stop();
                if (Logger.IsInformation())
                {
                    Logger.LogInfo("Time (ms) to run DocumentManager.UpdateDocument = " + stopwatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
                throw new DocumentServicesException(DSErrorCode.ERROR_UPDATE_DOCUMENT, e);
            }
            finally
            {
                sessionData.IsTransient = false;
                // Cleanup receives both the outermost folder and the document. Either can be null
                // when the load failed.
                DataLayerManager.Cleanup(sessionData.BatchId, outermostFolder, dlDoc);
            }
            return ret;
        }

        /// <summary>
        /// First clears the activity variant validity and verification states, so they are reset
        /// even when no variant matches. A variant is then looked up in DocumentTypeVariantMap by
        /// the pair of variant name and document type name. When one is found, its id and version
        /// are set on the document. With an empty variant name or no map, only the clearing
        /// happens.
        /// </summary>
        internal static void UpdateDataLayerVariant(CommonInfo commonInfo, IDocument dlDoc)
        {
            ClearActivityVariantStates(dlDoc);
            if (!string.IsNullOrEmpty(dlDoc.DocumentTypeVariantName) && commonInfo.DocumentTypeVariantMap != null)
            {
                // doc variant name is not the one from the batch, iterate over the document type variants to pick matching variant
                VariantInfo docVariant = null;
                commonInfo.DocumentTypeVariantMap.TryGetValue(new Tuple<string, string>(dlDoc.DocumentTypeVariantName, dlDoc.DocumentType.Name), out docVariant);
                if (docVariant != null)
                {
                    dlDoc.SetDocumentTypeVariantIdentity(docVariant.Id, docVariant.Version);
                }
            }
        }

        /// <summary>
        /// Sets a new document type from XML and rebuilds the classification results around it.
        /// confidenceLevel goes to the result for the new type, and every other result drops to 0.
        /// If no result has the new type, one TypeConfidenceResult is appended. Example: results A
        /// 0.8 and B 0.6, new type B and confidenceLevel 0.9 give A 0 and B 0.9. When
        /// classificationConfident is false the document is marked unconfident and ReviewValid is
        /// cleared.
        /// </summary>
        internal BatchEditResults UpdateDocumentType(InternalSessionData sessionData,
                                                   string docId, string typeXml,
                                                   double confidenceLevel = 0, bool classificationConfident = true)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.UpdateDocumentType[" +
                                                               sessionData.BatchId + "] docId = " + docId +
                                                               " : typeXml = " + typeXml)
                                         : null;
            var ret = new BatchEditResults();
            IFolder parentFolder = null;
            // Loaded before the try. A load failure is therefore not wrapped with
            // ERROR_UPDATE_DOCUMENT and skips the finally block, including Cleanup and LogEnd.
            IDocument dlDoc = DataLayerManager.GetSessionDocument(sessionData, docId, out parentFolder);
            try
            {
                sessionData.IsTransient = true;
                // record needed for reporting
                bool oldAmbiguous = dlDoc.ClassificationUnconfident;
                // The type is set before UpdateDataLayerVariant runs, because the variant lookup
                // is keyed on the new DocumentType.Name.
                dlDoc.SetDocumentTypeFromXml(typeXml);
                UpdateDataLayerVariant(sessionData.CommonInfo, dlDoc);

                // autoDT decides ambiguity
                dlDoc.ClassificationUnconfident = !classificationConfident;
                // confidence level on remaining results has to be zero, and confidence level should be adjusted if document category is found
                List<DataLayer.Api.ClassificationResult> crs = dlDoc.ClassificationResults != null
                                                    ? dlDoc.ClassificationResults.ToList()
                                                    : new List<DataLayer.Api.ClassificationResult>();
                // The results are a copy, written back later by SetClassificationResults. When the
                // document has no results the list starts empty, the loop does nothing and one
                // result is appended.
                int numCr = crs.Count();
                bool crFound = false;
                for (int i = 0; i < numCr; i++)
                {
                    if (dlDoc.DocumentType.Id == crs.ElementAt(i).DocumentTypeId)
                    {
                        crs.ElementAt(i).Confidence = confidenceLevel;
                        crFound = true;
                    }
                    else
                    {
                        crs.ElementAt(i).Confidence = 0;
                    }
                }
                // case when doc type was not found as a classification result is covered by this
                if (!crFound)
                {
                    var cr = new DataLayer.Api.ClassificationResult
                    {
                        DocumentTypeId = dlDoc.DocumentType.Id,
                        Confidence = confidenceLevel,
                        ResultType = ClassificationResultType.TypeConfidenceResult
                    };
                    crs.Add(cr);
                }

                dlDoc.SetClassificationResults(crs);
                if (!classificationConfident)
                {
                    dlDoc.ReviewValid = false;
                }
                dlDoc.EnsureConsistency();
                DataLayerManager.SaveSession(sessionData, parentFolder, null, dlDoc, null, false, false, true);

                IGaltarixReporting reporting =
                ReportingManager.OpenReportingBatchSession(sessionData, dlDoc.RootFolder);
                // The report receives the unconfident flag as it was before this call; the new
                // value is already set on dlDoc.
                reporting.ReportUpdateDocumentType(dlDoc.Id, oldAmbiguous);
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, dlDoc);
                // The result carries a new local Document, with pages loaded, built from the
                // updated data layer document.
                ret.SourceResult.Document = new Document(dlDoc, sessionData.ActivityType, DocumentLoadOptions.Pages);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
                throw new DocumentServicesException(DSErrorCode.ERROR_UPDATE_DOCUMENT_TYPE, e);
            }
            finally
            {
                sessionData.IsTransient = false;
                DataLayerManager.Cleanup(sessionData.BatchId, parentFolder, dlDoc);
                Logger.LogEnd(ml);
            }
            return ret;
        }

        /// <summary>
        /// Reads many properties of one document. The fields are loaded once and shared by ref with
        /// each GetDocumentProperty call. A property that fails with a DocumentServicesException
        /// gives a null entry, so the array has one entry per requested identity in the same order.
        /// Any other exception stops the whole call.
        /// </summary>
        internal static PropertyData[] GetDocumentProperties(IDocumentInfo dlDoc, IEnumerable<FieldIdentity> fieldIdentities)
        {
            IList<PropertyData> ret = new List<PropertyData>();
            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields = InformationalObjectExtensions.LoadFields(dlDoc);
            foreach (var pair in fieldIdentities)
            {
                try
                {
                    ret.Add(GetDocumentProperty(dlDoc, pair, ref fields));
                }
                catch (DocumentServicesException)
                {
                    ret.Add(null);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Resolves one identity. System properties come first, through
        /// Document.GetSystemPropertyValue, which also supplies the type; otherwise a user field is
        /// found by id or name. For a table field, a row and column both at least 0 give one cell
        /// value. A row with a negative column gives an object[] for that row. A negative row gives
        /// an object[][] for the whole table, or null when it has no rows. An unknown field leaves
        /// Value null. Without a supplied type, the value's runtime type is used, so a null value
        /// keeps a null Type.
        /// </summary>
        internal static PropertyData GetDocumentProperty(IDocumentInfo dlDoc, FieldIdentity fieldIdentity, ref Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields)
        {
            var ret = new PropertyData(fieldIdentity);
            try
            {
                object propertyValue;
                Type type;
                if (!Document.GetSystemPropertyValue(dlDoc, fieldIdentity.FieldId, out propertyValue, out type))
                {
                    // A user-defined property.
                    fields = fields ?? InformationalObjectExtensions.LoadFields(dlDoc);
                    IField dlField = Field.GetDataLayerFieldByIdOrName(fields, fieldIdentity.FieldId);
                    if (dlField != null)
                    {
                        ret.Name = dlField.Name;

                        if (dlField.FieldType == FieldType.Table)
                        {
                            // Table cell.
                            ITable table = dlField.Table;
                            if (fieldIdentity.TableRow >= 0)
                            {
                                // A single row (or a cell).
                                ITableRow row = table.Rows[fieldIdentity.TableRow];
                                if (fieldIdentity.TableColumn >= 0)
                                {
                                    // A single cell - return its value directly.
                                    ITableColumn column = table.Columns[fieldIdentity.TableColumn];
                                    propertyValue = FieldManager.GetFieldValue(row[fieldIdentity.TableColumn], 
                                        column.ColumnType);
                                }
                                else
                                {
                                    // Return the entire row's data.
                                    object[] rowData = new object[row.Cells.Count];
                                    for (int j = 0; j < row.Cells.Count; j++)
                                    {
                                        rowData[j] = FieldManager.GetFieldValue(row[j], table.Columns[j].ColumnType);
                                    }
                                    propertyValue = rowData;
                                }
                            }
                            else
                            {
                                // Entire table
                                object[][] tableData = null;
                                if (table.Rows.Count > 0)
                                {
                                    ITableRowsCollection rows = table.Rows;
                                    ITableColumnsCollection columns = table.Columns;
                                    var rowCount = rows.Count;
                                    tableData = new object[rowCount][];
                                    for (int j = 0; j < table.Rows.Count; j++)
                                    {
                                        tableData[j] = new object[columns.Count];
                                        for (int k = 0; k < columns.Count; k++)
                                        {
                                            tableData[j][k] = FieldManager.GetFieldValue(rows[j][k], columns[k].ColumnType);
                                        }
                                    }
                                }
                                propertyValue = tableData;
                            }
                        }
                        else
                        {
                            // Regular field.
                            propertyValue = FieldManager.GetFieldValue(dlField);
                        }
                    }
                }
                if (type == null && propertyValue != null)
                {
                    type = propertyValue.GetType();
                }

                ret.Value = propertyValue;
                ret.Type = type;

                return ret;
            }
            catch (Exception e)
            {
                // Logs the document id, the identity and the stack trace, then rethrows the same
                // exception. GetDocumentProperties turns a DocumentServicesException into a null
                // entry.
                Logger.LogError("DocumentServices.GetDocumentProperty: " + dlDoc.Id + " : " + fieldIdentity + " : error = " + e.Message);
                Logger.LogError(e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes one value, mirroring GetDocumentProperty. A system property receives
        /// propertyValue, or textValue when propertyValue is null. User fields are looked up by id
        /// only. Table fields accept three shapes: a single cell; an object[] whose length must
        /// equal the row's cell count; or an object[][] for the whole table.
        /// </summary>
        internal static void UpdateDocumentPropertyValue(IDocument dlDoc,
                                                  FieldIdentity fieldIdentity, object propertyValue, string textValue = null)
        {
            if (!Document.SetSystemPropertyValue(dlDoc,
                                                fieldIdentity.FieldId, propertyValue ?? textValue))
            {
                IField field = Field.GetDataLayerFieldById(dlDoc.Fields, fieldIdentity.FieldId);
                if (field.FieldType == FieldType.Table)
                {
                    ITable table = field.Table;
                    if (fieldIdentity.TableRow >= 0)
                    {
                        // A single row (or a cell).
                        ITableRow row = table.Rows[fieldIdentity.TableRow];
                        if (fieldIdentity.TableColumn >= 0)
                        {
                            // A single cell - return its value directly.
                            ITableColumn column = table.Columns[fieldIdentity.TableColumn];
                            FieldManager.UpdateFieldValue(row[fieldIdentity.TableColumn], column.ColumnType, propertyValue, textValue, true);
                        }
                        else
                        {
                            // Set the entire row's data.
                            var rowData = propertyValue as object[];

                            if (rowData == null)
                            {
                                throw new ArgumentException("propertyValue does not contain values representing a table row.");
                            }

                            if (rowData.Length != row.Cells.Count)
                            {
                                throw new ArgumentException("propertyValue row cell count does not match the row cell count.");
                            }
                            for (int j = 0; j < rowData.Length; j++)
                            {
                                FieldManager.UpdateFieldValue(row[j], table.Columns[j].ColumnType, rowData[j], null, true);
                            }
                        }
                    }
                    else
                    {
                        // Set the entire table - rebuild from what we have in propertyValue.
                        if (propertyValue != null && !(propertyValue is object[][]))
                        {
                            throw new ArgumentException("propertyValue does not contain values representing a table.");
                        }
                        // The shape check just above runs before clearing, so a value of the wrong
                        // type leaves the table as it was. A null value clears every row and adds
                        // none. Each new row's column count is checked after AddNewRow, so a
                        // mismatch in row j throws with rows 0 to j-1 filled and an empty row j
                        // added.
                        table.Rows.Clear();
                        if (propertyValue != null)
                        {
                            // rather than propertyValue as object[][], use a temp var and AS operator to keep running on mobile
                            var propertyArray = propertyValue as object[][];
                            int colCount = table.Columns.Count;

                            // GetLength(0) on a jagged array is its number of rows. Each inner
                            // array must have exactly table.Columns.Count entries.
                            for (int rowLength = propertyArray.GetLength(0), j = 0; j < rowLength; j++)
                            {
                                ITableRow row = table.AddNewRow();

                                if (propertyArray[j].Length != table.Columns.Count)
                                {
                                    throw new ArgumentException("propertyValue table column count does not match the column cell count.");
                                }

                                for (int k = 0; k < colCount; k++)
                                {
                                    FieldManager.UpdateFieldValue(row[k], table.Columns[k].ColumnType, propertyArray[j][k], null, true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Non-table - just set the field value.
                    FieldManager.UpdateFieldValue(field, propertyValue, textValue);
                }
            }
        }

        /// <summary>
        /// Applies many values to a data layer document. A pair whose id equals documentSubmitter
        /// is applied first as a system property; the scan stops at the first such pair, and the
        /// main loop then skips that id. Next the field properties are applied with
        /// FieldManager.SetFieldProperties. Only then are the remaining values written, each tried
        /// as a system property before being written to the field with that id.
        /// </summary>
        internal static void UpdateDocumentProperties(IDocument dlDoc, IEnumerable<FieldIdentityValuePair> docProps, IEnumerable<FieldProperties> fieldsProps)
        {
            const string documentSubmitter = "87CD1C8417224896876BC80C77D21A01";
            bool skipTextOnly = false;
            foreach (var pair in docProps)
            {
                if (pair.FieldIdentity.FieldId.Equals(documentSubmitter))
                {
                    Document.SetSystemPropertyValue(dlDoc, (documentSubmitter), pair.Value);
                    skipTextOnly = true;
                    break;
                }
            }

            var fields = dlDoc.Fields;

            FieldManager.SetFieldProperties(fields, fieldsProps, null);

            foreach (var pair in docProps)
            {
                var fld = pair.FieldIdentity.FieldId;
                if (skipTextOnly && fld.Equals(documentSubmitter)) continue;

                if (!Document.SetSystemPropertyValue(dlDoc, fld, pair.Value))
                {
                    var field = Field.GetDataLayerFieldById(fields, fld);
                    BaseField.UpdateDataLayerFieldValue(field, field.FieldType, pair.Value, null, null, false);
                }
            }
        }

        /// <summary>
        /// Moves a document inside its folder or to another folder, and returns the names of the
        /// documents in each affected folder. A reorder inside one folder saves only that folder; a
        /// move across folders saves both. In the cross-folder case the target must be
        /// outermostFolder itself or one of its subfolders. The report lists the moved document's
        /// page ids.
        /// </summary>
        internal BatchEditResults MoveDocument(InternalSessionData sessionData,
                                                 string docId, string toFolderId, int insertIndex)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.MoveDocument[" + sessionData.BatchId +
                                                               "] docId = " + docId + " : toFolderId = " + toFolderId)
                                         : null;
            var ret = new BatchEditResults();
            IFolder outermostFolder = null;
            IFolder fromDlFolder = null;
            IFolder toDlFolder = null;
            try
            {
                sessionData.IsTransient = true;
                // Get the document to move.
                IDocument dlDoc = DataLayerManager.GetSessionDocument(sessionData,
                                                                      docId, out outermostFolder,
                                                                      destFolderId: toFolderId
                    );

                fromDlFolder = dlDoc.ParentFolder;
                // The current index is read before anything changes. For a reorder, Move takes the
                // old and the new position in the same collection.
                int docCurIndex = fromDlFolder.Documents.IndexOf(dlDoc);
                // there are two cases - moving in an existing folder (within the same view?) and moving across folders
                if (Utils.IdEquals(fromDlFolder.Id, toFolderId))
                {
                    // we have a reorder ops
                    fromDlFolder.Documents.Move(docCurIndex, insertIndex);
                    // only fromDlFolder needs to be saved
                    DataLayerManager.SaveSession(sessionData, fromDlFolder, null, dlDoc, null, ignoreParentReload: true);
                    foreach (var d in dlDoc.ParentFolder.Documents)
                    {
                        ret.DocumentNames.Add(new BatchEditResults.KeyValuePair(d.Id, d.DisplayName));
                    }
                }
                else
                {
                    // The target is outermostFolder when the ids match, otherwise a subfolder
                    // found by id. Move then takes the source index as an array and places the
                    // document at insertIndex in toDlFolder.
                    toDlFolder = outermostFolder.Id == toFolderId
                                     ? outermostFolder
                                     : outermostFolder.FindSubfolder(toFolderId);

                    // Move doc to the new destination folder and save.
                    fromDlFolder.Documents.Move(new[] { docCurIndex }, toDlFolder, insertIndex);
                    // Consistency is checked over the whole hierarchy, because two folders
                    // changed.
                    outermostFolder.EnsureConsistency();
                    DataLayerManager.SaveSession(sessionData, fromDlFolder, toDlFolder, dlDoc, null, true, ignoreParentReload: true);
                    foreach (var d in fromDlFolder.Documents)
                    {
                        ret.DocumentNames.Add(new BatchEditResults.KeyValuePair(d.Id, d.DisplayName));
                    }
                    foreach (var d in toDlFolder.Documents)
                    {
                        ret.DocumentNames.Add(new BatchEditResults.KeyValuePair(d.Id, d.DisplayName));
                    }
                }
                // The result carries the source folder in both branches, even after a cross-folder
                // move.
                ret.SourceResult.Folder = new Folder(fromDlFolder);
                IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, dlDoc.RootFolder);
                reporting.ReportMoveDocument(dlDoc.Id, dlDoc.Pages.Select(page => page.Id));
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, reporting, true);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw new DocumentServicesException(DSErrorCode.ERROR_MOVE_DOCUMENT, e);
            }
            finally
            {
                sessionData.IsTransient = false;
                // toDlFolder is set only in the cross-folder branch and is null otherwise.
                DataLayerManager.Cleanup(sessionData.BatchId, outermostFolder ?? fromDlFolder, null, toDlFolder);
                Logger.LogEnd(ml);
            }
            return ret;
        }

        /// <summary>
        /// Copies a document into a folder. The source document is added to the target collection,
        /// and the entry read back at the target position, the last one or insertIndex, is treated
        /// as the copy. In atomic mode the target folder is first reloaded with a pessimistic lock.
        /// Every page of the copy is then charged to imaging volume and the license, the folder is
        /// saved again, and the copy is reported with its page ids.
        /// </summary>
        internal BatchEditResults CopyDocument(InternalSessionData sessionData,
                                                 string docId, string toFolderId, 
                                                 int insertIndex = -1)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.CopyDocument[" + sessionData.BatchId +
                                                               "] docId = " + docId)
                                         : null;
            var ret = new BatchEditResults();
            IFolder outermostFolder = null;
            IFolder srcFolder = null;
            IFolder destFolder = null;
            // A negative insertIndex means append. This flag decides both where the document is
            // inserted and how the copy is read back.
            bool addAtTheEnd = insertIndex < 0;
            try
            {
                sessionData.IsTransient = true;
                // Fetch the document
                IDocument srcDlDoc = DataLayerManager.GetSessionDocument(sessionData,
                                                                         docId, out outermostFolder,
                                                                         true, destFolderId: toFolderId);
                bool isAtomic = DataLayerManager.IsAtomicOperation(sessionData.BatchId);
                srcFolder = srcDlDoc.ParentFolder;
                IDocument destDlDoc;
                bool isSameFolder = Utils.IdEquals(srcFolder.Id, toFolderId);
                if (isSameFolder)
                {
                    if (isAtomic)
                    {
                        srcFolder = DataLayerManager.GetDataLayerFolderById(sessionData, srcFolder.Id, SessionDataManager.GetLockId(sessionData), FolderLockType.PessimisticKeepRetainSubitemData);
                    }
                    if (addAtTheEnd)
                    {
                        srcFolder.Documents.Add(srcDlDoc);
                    }
                    else
                    {
                        srcFolder.Documents.Insert(insertIndex, srcDlDoc);
                    }
                    // This first save is marked ignoreThisSaveInSynchMode. The second save, after
                    // licensing, is made without that flag.
                    DataLayerManager.SaveSession(sessionData, srcFolder, null, srcDlDoc, null, true,
                                                 ignoreParentReload: true, ignoreThisSaveInSynchMode: true);
                    destDlDoc = addAtTheEnd
                                    ? srcFolder.Documents.Last()
                                    : srcFolder.Documents[insertIndex];
                    foreach (var d in destDlDoc.ParentFolder.Documents)
                    {
                        ret.DocumentNames.Add(new BatchEditResults.KeyValuePair(d.Id, d.DisplayName));
                    }
                }
                else
                {
                    if (isAtomic)
                    {
                        destFolder = DataLayerManager.GetDataLayerFolderById(sessionData, toFolderId, SessionDataManager.GetLockId(sessionData), FolderLockType.PessimisticKeepRetainSubitemData);
                    }
                    else
                    {
                        destFolder = outermostFolder.Id == toFolderId
                                        ? outermostFolder
                                        : outermostFolder.FindSubfolder(toFolderId);
                    }

                    if (addAtTheEnd)
                    {
                        destFolder.Documents.Add(srcDlDoc);
                    }
                    else
                    {
                        destFolder.Documents.Insert(insertIndex, srcDlDoc);
                    }
                    
                    destFolder.EnsureConsistency();

                    DataLayerManager.SaveSession(sessionData, destFolder, null, srcDlDoc, null, true,
                    ignoreParentReload: true, ignoreThisSaveInSynchMode: true);
                    destDlDoc = addAtTheEnd
                                    ? destFolder.Documents.Last()
                                    : destFolder.Documents[insertIndex];

                    foreach (var d in destFolder.Documents)
                    {
                        ret.DocumentNames.Add(new BatchEditResults.KeyValuePair(d.Id, d.DisplayName));
                    }
                }

                // Only when the copy has pages is imaging volume updated and the returned count
                // taken off the license. All of the copy's pages are passed, not only new ones. A
                // copy without pages charges nothing.
                int dictationPageCount;
                if (destDlDoc.Pages.Count > 0)
                {
                    dictationPageCount = destDlDoc.Pages.UpdateImagingVolume();
                    LicensingManager.DecrementPageVolume(dictationPageCount);
                }

                // destFolder is null in the same-folder branch, so srcFolder is saved there.
                DataLayerManager.SaveSession(sessionData, destFolder ?? srcFolder, null, srcDlDoc, null, true);

                ret.SourceResult.Document = new Document(destDlDoc, sessionData.ActivityType, DocumentLoadOptions.Pages);
                IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, srcDlDoc.RootFolder);
                reporting.ReportCopyDocument(srcDlDoc.Id, destDlDoc.Id, destDlDoc.Pages.Select(page => page.Id).ToList());
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, reporting, true);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw new DocumentServicesException(DSErrorCode.ERROR_COPY_DOCUMENT, e);
            }
            finally
            {
                sessionData.IsTransient = false;
                // Cleanup receives the outermost or source folder and, in the other-folder branch,
                // the destination folder as well.
                DataLayerManager.Cleanup(sessionData.BatchId, outermostFolder ?? srcFolder, null, destFolder);
                Logger.LogEnd(ml);
            }
            return ret;
        }

        /// <summary>
        /// Copies attributes and fields from one document to another. With an empty targetDocId a
        /// new document is created at the end of the source folder; otherwise the target is loaded.
        /// copyOptions choose what CopyDocumentAttributes copies, and fieldsToCopy limits the
        /// fields. On success targetDocId receives the id of the document written, so a caller
        /// learns the id of a newly created copy. No pages are copied; the report lists whatever
        /// pages the target has.
        /// </summary>
        internal BatchEditResults CopyDocument(InternalSessionData sessionData,
                                               string srcDocId, ref string targetDocId, IEnumerable<string> fieldsToCopy,
                                               CopyOptions copyOptions = CopyOptions.Default)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.CopyDocument[" + sessionData.BatchId +
                                                               "] srcDocId = " + srcDocId + sessionData.BatchId +
                                                               "] targetDocId = " + (targetDocId ?? ""))
                                         : null;
            BatchEditResults ret = new BatchEditResults();
            IFolder srcOutermostFolder = null;

            IFolder srcFolder = null;

            bool isAtomic = DataLayerManager.IsAtomicOperation(sessionData.BatchId);
            try
            {
                sessionData.IsTransient = true;
                // Fetch the source document
                IDocument srcDlDoc = DataLayerManager.GetSessionDocument(sessionData, srcDocId, out srcOutermostFolder,
                                                                         true);
                srcFolder = srcDlDoc.ParentFolder;

                IDocument destDlDoc;

                if (string.IsNullOrEmpty(targetDocId))
                {
                    // Add at the end of the parent folder
                    if (isAtomic)
                    {
                        // In atomic mode the source folder is reloaded with a plain Pessimistic
                        // lock before the new document is created in it. Its Locked state later
                        // decides which folder is saved.
                        srcFolder = DataLayerManager.GetDataLayerFolderById(sessionData, srcFolder.Id, SessionDataManager.GetLockId(sessionData), FolderLockType.Pessimistic);
                    }

                    destDlDoc = srcFolder.CreateDocument(srcFolder.Documents.Count);
                }
                else
                {
                    if (isAtomic)
                    {
                        // Atomic mode loads the target through the session and replaces
                        // srcOutermostFolder with the target's hierarchy. Non-atomic mode loads a
                        // base folder for the target id and searches it.
                        destDlDoc = DataLayerManager.GetSessionDocument(sessionData, targetDocId, out srcOutermostFolder);
                    }
                    else
                    {
                        srcOutermostFolder = DataLayerManager.GetSessionBaseFolder(sessionData, new List<string> { targetDocId });
                        destDlDoc = srcOutermostFolder.FindDocument(targetDocId);
                    }
                }

                CopyDocumentAttributes(sessionData, srcDlDoc, destDlDoc, fieldsToCopy, copyOptions);
                if (isAtomic)
                {
                    if (srcFolder.Locked)
                    {
                        // copied pages/document is already placed in the scope of the locked folder
                        srcFolder.EnsureConsistency();
                    }
                }
                else
                {
                    // copied pages/document is already placed in the scope of the locked folder, this alsways happens before save is performed.
                    srcOutermostFolder.EnsureConsistency();
                }
                // Atomic mode saves the reloaded source folder when it is locked, otherwise null
                // with only destDlDoc given. Non-atomic mode saves the hierarchy that holds the
                // target.
                DataLayerManager.SaveSession(sessionData, isAtomic ? (srcFolder.Locked ? srcFolder : null) : srcOutermostFolder, null, destDlDoc, null, true);

                foreach (var d in destDlDoc.ParentFolder.Documents)
                {
                    ret.DocumentNames.Add(new BatchEditResults.KeyValuePair(d.Id, d.DisplayName));
                }

                ret.SourceResult.Document = new Document(destDlDoc, sessionData.ActivityType, DocumentLoadOptions.Pages);
                targetDocId = destDlDoc.Id;
                IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, srcDlDoc.RootFolder);
                reporting.ReportCopyDocument(srcDlDoc.Id, destDlDoc.Id, destDlDoc.Pages.Select(page => page.Id).ToList());
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, reporting, true);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw new DocumentServicesException(DSErrorCode.ERROR_COPY_DOCUMENT, e);
            }
            finally
            {
                sessionData.IsTransient = false;
                // Only a folder is passed; the destination document is not given to Cleanup.
                DataLayerManager.Cleanup(sessionData.BatchId, srcOutermostFolder ?? srcFolder);
                Logger.LogEnd(ml);
            }
            return ret;
        }

        /// <summary>
        /// Copies state from one document to another, chosen by flags. DocumentType or All sets the
        /// target's type from the session's DocumentTypeXmlMap, keyed by the source type name, so
        /// that name must be in the map; the variant is then refreshed. Default or All copies the
        /// classification results, the validity and rejection flags, the online learning settings
        /// and the extensions. It then copies the fields, limited by fieldsToCopy, with a page
        /// offset of 0.
        /// </summary>
        internal void CopyDocumentAttributes(InternalSessionData sessionData, IDocument sourceDocument, IDocument destinationDocument,
                                             IEnumerable<string> fieldsToCopy, CopyOptions copyOptions)
        {
            if (copyOptions.HasFlag(CopyOptions.DocumentType) || copyOptions.HasFlag(CopyOptions.All))
            {
                destinationDocument.SetDocumentTypeFromXml(sessionData.DocumentTypeXmlMap[sourceDocument.DocumentType.Name]);
                UpdateDataLayerVariant(sessionData.CommonInfo, destinationDocument);
            }

            if (copyOptions.HasFlag(CopyOptions.Default) || copyOptions.HasFlag(CopyOptions.All))
            {
                if (sourceDocument.ClassificationResults != null)
                {
                    destinationDocument.SetClassificationResults(sourceDocument.ClassificationResults);
                }

                destinationDocument.ClassificationUnconfident = sourceDocument.ClassificationUnconfident;
                destinationDocument.ErrorDescription = sourceDocument.ErrorDescription;
                destinationDocument.Indivisible = sourceDocument.Indivisible;
                destinationDocument.OnlineLearningComments = sourceDocument.OnlineLearningComments;
                destinationDocument.OnlineLearningOptions = sourceDocument.OnlineLearningOptions;
                destinationDocument.Rejected = sourceDocument.Rejected;
                destinationDocument.RejectionReason = sourceDocument.RejectionReason;
                destinationDocument.ReviewForceValid = sourceDocument.ReviewForceValid;
                destinationDocument.ReviewValid = sourceDocument.ReviewValid;
                destinationDocument.Valid = sourceDocument.Valid;
                destinationDocument.Verified = sourceDocument.Verified;

                // An extension is copied as text when the source has text under that name,
                // otherwise as binary data. The target receives the copy returned by
                // BinaryStorage.Copy. The two statistics extensions are skipped, and a name with
                // neither text nor binary data is not copied.
                var extNameList = sourceDocument.ExtensionNames;
                foreach (var extName in extNameList)
                {
                    if (extName == "Galtarix.CEBPM.ThinClient.DocumentStats" || extName == "Galtarix.CEBPM.ThinClient.FieldsStats")
                    {
                        continue;
                    }
                    var textData = sourceDocument.GetTextExtension(extName);
                    if (textData != null)
                    {
                        destinationDocument.SetTextExtension(extName, textData);
                        continue;
                    }
                    var binaryData = sourceDocument.GetBinaryDataExtension(extName);
                    if (binaryData != null)
                    {
                        IBinaryData bind = Repository.BinaryStorage.Copy(binaryData);
                        destinationDocument.SetBinaryExtension(extName, bind);
                    }
                }

                CopyFields(sourceDocument.Fields, destinationDocument.Fields, fieldsToCopy, 0);
            }
        }

        /// <summary>
        /// Copies field values and metadata. It walks the destination fields and matches source
        /// fields by name, skipping fields missing from the source or of another FieldType. A null
        /// fieldsToCopy means all matching fields, a non-empty list limits them by name, and an
        /// empty list copies nothing. The page arguments are passed on to CopyBaseFieldProperties
        /// for each field and each table cell.
        /// </summary>
        internal void CopyFields(IFieldCollection sourceFields, IFieldCollection destinationFields, IEnumerable<string> fieldsToCopy = null,
                                int? pageIndexOffset = null, bool copyOnlyIfNoPageIndex = false, int? newPageIndexMax = null)
        {
            int destFieldCount = destinationFields.Count;
            if (fieldsToCopy == null || fieldsToCopy.Any())
            {
                for (int i = 0; i < destFieldCount; i++)
                {
                    IField destField = destinationFields.ElementAt(i);
                    IField sourceField = sourceFields[destField.Name];

                    if (sourceField != null)
                    {
                        if (destField.FieldType == sourceField.FieldType)
                        {
                            if (fieldsToCopy == null || fieldsToCopy.Contains(destField.Name))
                            {
                                CopyBaseFieldProperties(sourceField, destField, pageIndexOffset, copyOnlyIfNoPageIndex, newPageIndexMax);
                                destField.Confidence = sourceField.Confidence;
                                destField.Preserve = sourceField.Preserve;
                                destField.StringTag = sourceField.StringTag;
                                destField.SuppressTraining = sourceField.SuppressTraining;
                                destField.Tag = sourceField.Tag;
                                destField.TrainingNeeded = sourceField.TrainingNeeded;
                                destField.UseForStatistics = sourceField.UseForStatistics;
                                destField.ValidatedText = sourceField.ValidatedText;

                                // Table metadata is always copied. Rows are replaced only when
                                // both tables have the same number of columns with the same types
                                // in the same order; otherwise the destination rows stay as they
                                // were.
                                if (sourceField.FieldType == FieldType.Table && destField.FieldType == FieldType.Table)
                                {
                                    var sourceTable = sourceField.Table;
                                    var destTable = destField.Table;

                                    var destFieldRows = destField.Table.Rows;
                                    var sourceFieldRows = sourceField.Table.Rows;
                                    int sourceRowCount = sourceFieldRows.Count;
                                    int columnsToCopy = sourceField.Table.Columns.Count;

                                    // Copy the table values.
                                    destTable.Dirty = sourceTable.Dirty;
                                    destTable.ErrorDescription = sourceTable.ErrorDescription;
                                    destTable.Tag = sourceTable.Tag;
                                    destTable.Valid = sourceTable.Valid;
                                    // Copy the rows.
                                    if (columnsToCopy == destTable.Columns.Count)
                                    {
                                        var sourceColumns = sourceTable.Columns;
                                        var destColumns = destTable.Columns;
                                        bool matching = true;
                                        // The loop stops at the first column whose types differ.
                                        for (int columnIndex = 0; columnIndex < columnsToCopy && matching != false; ++columnIndex)
                                        {
                                            matching = sourceColumns[columnIndex].ColumnType == destColumns[columnIndex].ColumnType;
                                        }
                                        if (matching)
                                        {
                                            // The destination rows are cleared and rebuilt, one
                                            // per source row, with every cell of each row copied.
                                            destFieldRows.Clear();
                                            for (int j = 0; j < sourceRowCount; j++)
                                            {
                                                ITableRow sourceRow = sourceFieldRows[j];
                                                ITableRow destRow = destTable.AddNewRow();
                                                for (int k = 0; k < columnsToCopy; ++k)
                                                {
                                                    ITableCell sourceCell = sourceRow[k];
                                                    ITableCell destCell = destRow[k];
                                                    CopyBaseFieldProperties(sourceCell, destCell, pageIndexOffset, copyOnlyIfNoPageIndex, newPageIndexMax);
                                                    destCell.StringTag = sourceCell.StringTag;
                                                    destCell.Tag = sourceCell.Tag;
                                                }
                                            }
                                        }
                                    }
                                    // No rows clone otherwise.
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies a cell's values, validity and error state, and optionally its position. With
        /// copyOnlyIfNoPageIndex, a destination that already has a page index of 0 or more is left
        /// untouched. The position is copied only when the source is on a page, an offset is given,
        /// and the shifted index is at least 0 and, if newPageIndexMax is set, at most that value.
        /// Example: source page 8 with offset -7 gives page 1. With offset 0 and max 6, page 8 is
        /// out of range, so only the values are copied and the old position stays.
        /// </summary>
        internal void CopyBaseFieldProperties(ICellData sourceCell, ICellData destinationCell, int? pageIndexOffset = null,
                                             bool copyOnlyIfNoPageIndex = false, int? newPageIndexMax = null)
        {
            if (!copyOnlyIfNoPageIndex || destinationCell.PageIndex < 0)
            {
                destinationCell.DateValue = sourceCell.DateValue;
                destinationCell.DoubleValue = sourceCell.DoubleValue;
                destinationCell.ErrorDescription = sourceCell.ErrorDescription;
                destinationCell.ExtractionConfident = sourceCell.ExtractionConfident;
                destinationCell.ForcedValid = sourceCell.ForcedValid;
                destinationCell.Text = sourceCell.Text;
                destinationCell.Valid = sourceCell.Valid;
                destinationCell.Verified = sourceCell.Verified;

                // only consider pageIndexOffset if dest pageIdnex is not negative - meaning 
                if (sourceCell.PageIndex >= 0 && pageIndexOffset.HasValue)
                {
                    int destPageIndex = sourceCell.PageIndex + pageIndexOffset.Value;
                    if ((destPageIndex >= 0) && (!newPageIndexMax.HasValue || destPageIndex <= newPageIndexMax))
                    {
                        destinationCell.PageIndex = destPageIndex;
                        destinationCell.Top = sourceCell.Top;
                        destinationCell.Left = sourceCell.Left;
                        destinationCell.Height = sourceCell.Height;
                        destinationCell.Width = sourceCell.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the names of fields tied to a page at or after startingPageIndex. A field
        /// qualifies by its own PageIndex, or, for a table, by any row whose StartPage qualifies or
        /// any cell whose PageIndex does. Example: with start 3, a table with rows on pages 0 and 4
        /// is included, and a plain field on page 2 is not. Each field name appears at most once.
        /// </summary>
        internal List<string> GetFieldsAssociatedWithPageIndexes(IFieldCollection fields, int startingPageIndex)
        {
            var ret = new List<string>();
            int fieldCount = fields.Count;
            for (int i = 0; i < fieldCount; i++)
            {
                IField field = fields.ElementAt(i);
                if (field.PageIndex >= startingPageIndex)
                {
                    ret.Add(field.Name);
                }
                else if (field.FieldType == FieldType.Table)
                {
                    var tableRows = field.Table.Rows;
                    int tableRowsCount = field.Table.Rows.Count;
                    bool found = false;
                    for (int j = 0; j < tableRowsCount && !found; ++j)
                    {
                        ITableRow tableRow = tableRows[j];
                        if (tableRow.StartPage >= startingPageIndex)
                        {
                            found = true;
                        }
                        else
                        {
                            int tableColumnsCount = field.Table.Columns.Count;
                            for (int k = 0; (k < tableColumnsCount) && !found; ++k)
                            {
                                if (tableRow[k].PageIndex >= startingPageIndex)
                                {
                                    found = true;
                                }
                            }
                        }
                    }
                    if (found)
                    {
                        ret.Add(field.Name);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Single-id form of DeleteDocuments.
        /// </summary>
        internal BatchEditResults DeleteDocument(InternalSessionData sessionData,
                                               string docId, bool isTransferCleanUp = false)
        {
            if (Logger.IsInformation())
            {
                Logger.LogInfoBegin("DocumentManager.DeleteDocument[" + sessionData.BatchId + "] docId = " + docId);
            }
            return DeleteDocuments(sessionData, new List<string> { docId }, isTransferCleanUp);
        }

        /// <summary>
        /// Deletes documents from their folders in one save. An empty id list returns an empty
        /// result without loading anything, and a null base folder returns without changes. Each
        /// document has its new page ids removed from the session, is loaded in full if partial,
        /// has its parent folder id recorded once, is detached and is dropped from the session
        /// cache. After the save, orphaned binary data in the hierarchy is deleted, and each
        /// removal is either reported or, with isTransferCleanUp, exported.
        /// </summary>
        internal BatchEditResults DeleteDocuments(InternalSessionData sessionData,
                                                 IEnumerable<string> docIds, bool isTransferCleanUp = false)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.DeletesDocuments["
                                                               + sessionData.BatchId + "] docIds = " +
                                                               Utils.ToString(docIds))
                                         : null;
            var ret = new BatchEditResults();
            IFolder outermostFolder = null;
            IDocument dlDoc = null;
            if (docIds.Any())
            {
                try
                {
                    sessionData.IsTransient = true;
                    // Expect datalayer api to throw exception if unsuccessful.
                    outermostFolder = DataLayerManager.GetSessionBaseFolder(sessionData, docIds.ToList());
                    if (outermostFolder != null)
                    {
                        var rootFolder = outermostFolder.RootFolder;
                        var docsToRemove = new List<IDocument>();
                        foreach (string docId in docIds)
                        {
                            // Expect datalayer api to throw exception if unsuccessful.
                            dlDoc = outermostFolder.FindDocument(docId);
                            
                            BatchManager.RemoveNewPagesFromSessionData(SessionDataManager, sessionData, dlDoc.Pages.ToList().ConvertAll(page => page.Id));
                            if (dlDoc.IsPartial)
                            {
                                // A partial document is loaded before it is detached. The report
                                // loop later reads document.Pages from these same objects.
                                dlDoc.LoadPartialDocument();
                            }
                            if (!ret.SourceResult.UpdateFolderIds.Contains(dlDoc.ParentFolder.Id))
                            {
                                ret.SourceResult.UpdateFolderIds.Add(dlDoc.ParentFolder.Id);
                            }
                            dlDoc.ParentFolder.Documents.Remove(dlDoc);
                            if (Cache != null)
                            {
                                SessionDataManager.RemoveCachedDocument(sessionData, docId);
                            }
                            docsToRemove.Add(dlDoc);
                        }

                        outermostFolder.EnsureConsistency();
                        // With isTransferCleanUp the save runs non-transient. Otherwise the
                        // session stays transient until just before the reporting save.
                        sessionData.IsTransient = !isTransferCleanUp;
                        DataLayerManager.SaveSession(sessionData, outermostFolder, null, null, null, true, true, true);

                        // Runs after the save, so binary data no longer referenced by the saved
                        // hierarchy under outermostFolder is found as orphaned and deleted.
                        DataLayerManager.Repository.BinaryStorage.Delete(DataLayerManager.Repository.BinaryStorage.FindHierarchyOrphans(outermostFolder.Id));

                        IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, rootFolder);
                        foreach (IDocument document in docsToRemove)
                        {
                            string id = document.Id;
                           
                            if (Cache != null)
                            {
                                 // The shared cache entry is removed only when the cache store is
                                 // not the local memory cache. The session cache entry was already
                                 // removed in the first loop.
                                 if (!CacheConfiguration.IsLocalMemoryCache(DataLayerManager.CacheConfig.CacheStoreOption))
                                 {
                                     Cache.RemoveDocument(id, false);
                                 }
                            }
                            if (isTransferCleanUp)
                            {
                                SynchronizationManager.ReportExport(reporting, sessionData, document);
                            }
                            else
                            {
                                reporting.ReportDeleteDocument(id, document.Pages.Select(page => page.Id));
                            }
                        }
                        // In transfer cleanup, ReportExport fills the reporting batch, but this
                        // method does not save it.
                        if (!isTransferCleanUp)
                        {
                            sessionData.IsTransient = false;
                            ReportingManager.SaveReportingBatchSession(sessionData, reporting, true);
                        }
                        ret.SourceResult.Folder = new Folder(outermostFolder);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e.Message, e);
                    throw new DocumentServicesException(DSErrorCode.ERROR_DELETE_DOCUMENTS, e);
                }
                finally
                {
                    sessionData.IsTransient = false;
                    DataLayerManager.Cleanup(sessionData.BatchId, outermostFolder, dlDoc);
                    Logger.LogEnd(ml);
                }
            }
            return ret;
        }

        /// <summary>
        /// Splits one document at pageIndex by calling SplitDocumentAndClassify with a single split
        /// and no type XML, and returns the first result. pageIndex must be above 0; a value of 0
        /// or less throws at once, wrapped as ERROR_SPLIT_DOCUMENT. A DocumentServicesException
        /// from the inner call passes through; other exceptions are wrapped with their message as
        /// the user message. With no inner results, an empty BatchEditResults is returned.
        /// </summary>
        internal BatchEditResults SplitDocument(InternalSessionData sessionData,
                                                 string docId, int pageIndex, bool inheritData = false)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.SplitDocument[" + sessionData.BatchId + "] docId = " + docId +
                                                               " : pageIndex=" + pageIndex)
                                         : null;
            BatchEditResults ret = new BatchEditResults();
            if (pageIndex > 0) // current split cant operate on zero index
            {
                try
                {
                    var splitDocInfo = new SplitDocumentInfo(pageIndex, null) { InheritData = inheritData };
                    var results = SplitDocumentAndClassify(sessionData, docId, new List<SplitDocumentInfo> { splitDocInfo }).ToList();
                    if (results.Count > 0)
                    {
                        ret = results[0];
                    }
                }
                catch (DocumentServicesException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.LogError(e.Message, e);
                    throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_SPLIT_DOCUMENT, e) { UserMessage = e.Message };
                }
                finally
                {
                    Logger.LogEnd(ml);
                }
            }
            else
            {
                var ex = new ArgumentOutOfRangeException();
                throw new DocumentServicesException(DSErrorCode.ERROR_SPLIT_DOCUMENT, ex);
            }
            return ret;
        }

        /// <summary>
        /// Splits one document at several page indexes, creating one new document per index and
        /// optionally setting type, confidence and review state on each. Splits run from the
        /// highest index down, so each one cuts the tail off the remaining pages and lower indexes
        /// stay valid. Example: with 10 pages and splits at 3 and 7, the split at 7 runs first and
        /// moves pages 7 to 9, leaving remainingPageCount at 7. The split at 3 then moves pages 3
        /// to 6, and the source keeps pages 0 to 2. Results come back in that descending order.
        /// </summary>
        internal IEnumerable<BatchEditResults> SplitDocumentAndClassify(InternalSessionData sessionData, string docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.SplitDocumentAndClassify[" + sessionData.BatchId + "] docId = " + docId)
                                         : null;
            IEnumerable<BatchEditResults> ret = new List<BatchEditResults>();
            IFolder parentFolder = null;
            IDocument dlCurrentDoc = null;
            // A null split list throws ArgumentOutOfRangeException in the else branch, outside the
            // try, so it is not wrapped.
            if (documentSplittingInfo != null)
            {
                try
                {
                    sessionData.IsTransient = true;
                    // The document is first loaded through the session only to learn its parent.
                    // The parent folder is then loaded locked together with the document id, and
                    // the document is taken from that folder so all changes apply to the locked
                    // instance.
                    dlCurrentDoc = DataLayerManager.GetSessionDocument(sessionData, docId, out parentFolder, true);
                    // The document id is queued for commit before anything changes.
                    sessionData.DocIdsToBeCommitted.Add(dlCurrentDoc.Id);
                    IFolder dlParentFolder = DataLayerManager.GetSessionFolder(sessionData, dlCurrentDoc.ParentFolder.Id, out parentFolder, FolderLockType.PessimisticKeepRetainSubitemData, new[] { docId });
                    dlCurrentDoc = dlParentFolder.FindDocument(docId);

                    var updatedFields = FieldManager.GetUpdatedFields(sessionData, dlParentFolder.Fields, true);
                    // Holds the parent folder's updated fields. Whether it is non-null later sets
                    // one of the flags passed to SaveSession.
                    sessionData.Changes = new ChangeContainer(dlParentFolder.Id, updatedFields, null, null);
                    int docSplitCount = documentSplittingInfo.Count();
                    IPageCollection dlPages = dlCurrentDoc.Pages;
                    int remainingPageCount = dlPages.Count;

                    var movedPagesIndex = new List<IEnumerable<int>>();
                    var movedPagesIds = new List<IEnumerable<string>>();
                    var splitDocs = new List<IDocument>();
                    IDocument currentFieldDoc = null;
                    IDictionary<string, string> docTypeXmlIdMap = sessionData.DocumentTypeXmlMap;

                    // Valid indexes lie strictly between 0 and the page count. Invalid entries are
                    // dropped and Distinct removes repeats, so any such entry makes the counts
                    // differ and the call throws. ToList applies the filter now, against the full
                    // page count, before remainingPageCount changes in the loop.
                    var orderedSplitList =
                        documentSplittingInfo
                        .Where(splitDocInfo => (splitDocInfo.SplitIndex > 0) && (splitDocInfo.SplitIndex < remainingPageCount))
                        .Distinct()
                        // Sort by descending index
                        .OrderByDescending(splitDocInfo => splitDocInfo.SplitIndex)
                        .ToList();
                    if (orderedSplitList.Count() != docSplitCount)
                    {
                        throw new ArgumentException("Invalid or duplicate split index found.");
                    }

                    List<string> lstBtnCopyFields = null;
                    for (int i = 0; i < docSplitCount; i++)
                    {
                        var splitDocInfo = orderedSplitList.ElementAt(i);
                        int pageIndex = splitDocInfo.SplitIndex;
                        // The indexes from pageIndex up to the current remaining count, and their
                        // page ids, are recorded before the split for the result and the report.
                        ICollection<int> dlSplitPageIndexes = Enumerable.Range(0, remainingPageCount).Where(a => a >= pageIndex).ToList();
                        movedPagesIndex.Add(dlSplitPageIndexes);
                        IList<string> dlMovePageIds = dlSplitPageIndexes.Select(ind => dlPages.ElementAt(ind).Id).ToList();
                        movedPagesIds.Add(dlMovePageIds);
                        // With InheritData, a temporary document in the parent folder holds a copy
                        // of the current fields taken just before this split. It is created once,
                        // with the source's type when the type XML map knows it, and refreshed on
                        // every inheriting split. lstBtnCopyFields receives the names of the
                        // fields tied to the pages that are about to move.
                        if (splitDocInfo.InheritData)
                        {
                            if (currentFieldDoc == null)
                            {
                                currentFieldDoc = dlParentFolder.CreateDocument();
                                if (docTypeXmlIdMap != null && docTypeXmlIdMap.ContainsKey(dlCurrentDoc.DocumentType.Name))
                                {
                                    currentFieldDoc.SetDocumentTypeFromXml(docTypeXmlIdMap[dlCurrentDoc.DocumentType.Name]);
                                    UpdateDataLayerVariant(sessionData.CommonInfo, currentFieldDoc);
                                }
                            }
                            CopyFields(dlCurrentDoc.Fields, currentFieldDoc.Fields, null, 0);
                            lstBtnCopyFields = GetFieldsAssociatedWithPageIndexes(dlCurrentDoc.Fields, pageIndex);
                        }
                        var newDoc = dlCurrentDoc.Split(pageIndex);

                        // Remove sheet associations from the last page of the current doc.
                        IPage lastPage = dlCurrentDoc.Pages.Last();
                        if (lastPage.Side == PageSide.Front)
                        {
                            lastPage.SheetId = null;
                        }

                        // Remove the sheet association from the first page of the new doc.
                        lastPage = newDoc.Pages.First();
                        if (lastPage.Side == PageSide.Back)
                        {
                            lastPage.SheetId = null;
                            lastPage.Side = PageSide.Front;
                        }

                        // split the new doc to back at the proper index
                        if (splitDocInfo.InheritData)
                        {
                            // source doc keeps source doc attributes and all the fields (including those tied with new doc pages) are copied
                            CopyDocumentAttributes(sessionData, dlCurrentDoc, newDoc, new List<string>(),
                                docTypeXmlIdMap != null && docTypeXmlIdMap.ContainsKey(dlCurrentDoc.DocumentType.Name) ? CopyOptions.All : CopyOptions.Default);
                            // the new doc receives the saved fields shifted by the split index
                            CopyFields(currentFieldDoc.Fields, newDoc.Fields, null, -pageIndex);
                            // field for the source doc should be left intact
                            CopyFields(currentFieldDoc.Fields, dlCurrentDoc.Fields, lstBtnCopyFields, 0, true, dlCurrentDoc.Pages.Count() - 1);
                            // Before this point the new document got the source attributes (All
                            // when the type XML map has the source type, else Default). It also
                            // got the snapshot fields shifted back by pageIndex, so a field on
                            // page 8 in a split at 7 lands on page 1. Fields tied to moved pages
                            // get their values back on the source from the snapshot where they
                            // have no page index, with positions capped at the last remaining
                            // page. Here the source's variant identity, if any, is set on the new
                            // document.
                            var dlDocTypeVariantIdentity = dlCurrentDoc.DocumentTypeVariantIdentity;
                            if (dlDocTypeVariantIdentity != null)
                            {
                                newDoc.SetDocumentTypeVariantIdentity(dlDocTypeVariantIdentity.Id, dlDocTypeVariantIdentity.Version);
                            }
                        }

                        // Type XML from the split entry comes first. Failing that, a split without
                        // InheritData gets the unsortable document type when the map holds it.
                        // Otherwise the new document's type is not changed here.
                        if (splitDocInfo.TypeXml != null)
                        {
                            newDoc.SetDocumentTypeFromXml(splitDocInfo.TypeXml);
                            UpdateDataLayerVariant(sessionData.CommonInfo, newDoc);
                        }
                        else if (!splitDocInfo.InheritData && docTypeXmlIdMap != null && docTypeXmlIdMap.ContainsKey(TaldeRoClassificationClient.GatherUnsortableDocType(sessionData)))
                        {
                            newDoc.SetDocumentTypeFromXml(docTypeXmlIdMap[TaldeRoClassificationClient.GatherUnsortableDocType(sessionData)]);
                            UpdateDataLayerVariant(sessionData.CommonInfo, newDoc);
                        }

                        if (splitDocInfo.ClassificationConfident != null)
                        {
                            newDoc.ClassificationUnconfident = !splitDocInfo.ClassificationConfident.Value;
                        }
                        // A confidence level replaces all classification results of the new
                        // document with one result for its current type.
                        if (splitDocInfo.ConfidenceLevel != null)
                        {
                            var crs = new List<DataLayer.Api.ClassificationResult>();
                            var cr = new DataLayer.Api.ClassificationResult
                            {
                                DocumentTypeId = newDoc.DocumentType.Id,
                                Confidence = splitDocInfo.ConfidenceLevel.Value,
                                ResultType = ClassificationResultType.TypeConfidenceResult
                            };
                            crs.Add(cr);
                            newDoc.SetClassificationResults(crs);
                        }
                        if (splitDocInfo.ReviewValid != null)
                        {
                            newDoc.ReviewValid = splitDocInfo.ReviewValid.Value;
                        }
                        // Each new document is made consistent here only in the verification
                        // activity. The folder-level EnsureConsistency after the loop runs in
                        // every activity.
                        if (sessionData.ActivityType == ActivityType.VerificationActivity)
                        {
                            newDoc.EnsureConsistency();
                        }
                        // The next, lower split index builds its moved range against this shorter
                        // page count.
                        remainingPageCount = pageIndex;
                        splitDocs.Add(newDoc);
                    }

                    // The temporary field-holder document is removed before saving, so it is not
                    // part of the save.
                    if (currentFieldDoc != null)
                    {
                        dlParentFolder.Documents.Remove(currentFieldDoc);
                    }

                    if (parentFolder != null)
                    {
                        parentFolder.EnsureConsistency();
                    }
                    else
                    {
                        dlParentFolder.EnsureConsistency();
                    }

                    // Built once after all splits, so every result shows the source document in
                    // its final, shortest state.
                    Document origDoc = new Document(dlCurrentDoc, sessionData.ActivityType, DocumentLoadOptions.Pages);
                    DataLayerManager.SaveSession(sessionData, dlCurrentDoc.ParentFolder, null, dlCurrentDoc, null, true, sessionData.Changes != null, true);
                    IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, dlCurrentDoc.RootFolder);
                    int nSplitDocs = splitDocs.Count;
                    for (int docIndex = 0; docIndex < nSplitDocs; docIndex++)
                    {
                        // The results line up with splitDocs, movedPagesIndex and movedPagesIds,
                        // which were all filled in the same descending order.
                        var result = new BatchEditResults { SourceResult = { Document = origDoc } };
                        result.SourceResult.MovedPageIndexes.AddRange(movedPagesIndex[docIndex]);
                        var newDoc = splitDocs[docIndex];
                        result.DestinationResult.Document = new Document(newDoc, sessionData.ActivityType, DocumentLoadOptions.Pages);
                        ((List<BatchEditResults>)ret).Add(result);

                        reporting.ReportSplitDocument(docId, newDoc.Id, movedPagesIds[docIndex]);
                    }
                    sessionData.IsTransient = false;
                    ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, dlCurrentDoc);
                }
                catch (DocumentServicesExceptionEx dsEx)
                {
                    // A DocumentServicesExceptionEx keeps its user message when wrapped again.
                    // Other exceptions use their own message as the user message.
                    Logger.LogError(dsEx.Message, dsEx);
                    throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_SPLIT_DOCUMENT, dsEx) { UserMessage = dsEx.UserMessage };
                }
                catch (Exception e)
                {
                    Logger.LogError(e.Message, e);
                    throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_SPLIT_DOCUMENT, e) { UserMessage = e.Message };
                }
                finally
                {
                    sessionData.IsTransient = false;
                    DataLayerManager.Cleanup(sessionData.BatchId, parentFolder, dlCurrentDoc);
                    Logger.LogEnd(ml);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
            return ret;
        }

        /// <summary>
        /// Merges the given sourceDocument with the specified targetDocument.
        /// </summary>
        /// <param name="sessionData">Session data object</param>
        /// <param name="documentsIds">Idd of the documents that are to be merges, the first document is a merge destination.</param>
        internal BatchEditResults MergeDocuments(InternalSessionData sessionData, IEnumerable<string> documentsIds)
        {
            // Merges the second and later documents into the first. At least two ids must be
            // given, and each must be valid. Each document is loaded in full if partial, and must
            // exist and not be indivisible. Each source's page ids are captured before merging,
            // for the merge reports written after Merge has run. Merged sources are dropped from
            // the session cache. When a parent hierarchy exists and the cache store is not local
            // memory, they are also dropped from the shared cache.
            var documentsToMergeIds = documentsIds.ToList();
            // Arguments data should be checked before the method is called, otherwise we will lose the logging
            using (var scopeLog = new ScopeLog("DocumentManager.MergeDocuments[{0}] first docId = {1}", sessionData.BatchId,
                (documentsToMergeIds.Any()) ? documentsToMergeIds.First() : "NONE"))
            {
                IFolder parentFolder = null;
                IDocument toDlDoc = null;
                try
                {
                    // Runs inside the try, so a failed check still goes through
                    // HandleGenericException with ERROR_MERGE_DOCUMENTS.
                    Check.Parameter(documentsIds, "documentsIds").IsNotNull().ContainsAtLeast(2);
                    string toDocId = documentsToMergeIds.First();
                    IEnumerable<string> fromDocIds = documentsToMergeIds.Skip(1).ToList();

                    // Start transaction.
                    sessionData.IsTransient = true;
                    toDlDoc = DataLayerManager.GetSessionDocument(sessionData, toDocId, out parentFolder, true);
                    // The parent is reloaded locked together with all the ids to merge, and the
                    // target is taken from that folder so the merge works on the locked instances.
                    IFolder folder = DataLayerManager.GetSessionFolder(sessionData, parentFolder.Id, out parentFolder, FolderLockType.PessimisticKeepRetainSubitemData, documentsToMergeIds);
                    toDlDoc = folder.FindDocument(toDlDoc.Id);

                    // verifies datalayer.document integrity
                    ValidateDocumentForMerge(LoadIfPartial(toDlDoc), toDlDoc.Id);

                    // Get the documents.
                    List<IDocument> fromDlDocs = new List<IDocument>();
                    var docIdToPageIdsMap = new Dictionary<string, List<string>>();
                    foreach (string fromDocId in fromDocIds)
                    {
                        Check.Parameter(fromDocId, "documentId").IsValidId();
                        IDocument fromDlDoc = folder.FindDocument(fromDocId);
                        // verifies datalayer.document integrity
                        ValidateDocumentForMerge(LoadIfPartial(fromDlDoc), fromDocId);
                        fromDlDocs.Add(fromDlDoc);
                        docIdToPageIdsMap.Add(fromDocId, fromDlDoc.Pages.Select(page => page.Id).ToList());
                    }
                    sessionData.DocIdsToBeCommitted.Add(toDlDoc.Id);

                    // Sources are merged in the order given. The hierarchy, or the folder when
                    // there is none, is then made consistent before saving.
                    fromDlDocs.ForEach(fromDlDoc => toDlDoc.Merge(fromDlDoc));
                    (parentFolder ?? folder).EnsureConsistency();

                    // True only when a parent hierarchy was returned and the cache store is not
                    // the local memory cache.
                    bool isReallyBinding = (parentFolder != null) &&
                                           !CacheConfiguration.IsLocalMemoryCache(DataLayerManager.CacheConfig.CacheStoreOption);
                    if (Cache != null)
                    {
                        foreach (string id in fromDocIds)
                        {
                            SessionDataManager.RemoveCachedDocument(sessionData, id);
                            if (isReallyBinding)
                            {
                                Cache.RemoveDocument(id, false);
                            }
                        }
                    }
                    DataLayerManager.SaveSession(sessionData, parentFolder, null, null, null, true, true, true);

                    IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, toDlDoc.RootFolder);
                    foreach (var fromDlDoc in fromDlDocs)
                    {
                        reporting.ReportMergeDocument(fromDlDoc.Id, toDlDoc.Id, docIdToPageIdsMap[fromDlDoc.Id]);
                    }
                    sessionData.IsTransient = false;
                    ReportingManager.SaveReportingBatchSession(sessionData, reporting, true);
                    // SourceResult marks the sources as removed and carries the folder.
                    // DestinationResult carries the merged target with its pages.
                    var ret = new BatchEditResults
                    {
                        SourceResult = {IsDocumentRemoved = true, Folder = new Folder(folder)},
                        DestinationResult = {Document = new Document(toDlDoc, sessionData.ActivityType, DocumentLoadOptions.Pages)}
                    };
                    return ret;
                }
                catch (Exception e)
                {
                    Logger.LogError(e.Message, e);
                    ExceptionHandler.HandleGenericException(e, DSErrorCode.ERROR_MERGE_DOCUMENTS);
                    throw;
                }
                finally
                {
                    sessionData.IsTransient = false;
                    DataLayerManager.Cleanup(sessionData.BatchId, parentFolder, toDlDoc);
                }
            }
        }

        /// <summary>
        /// Sets or clears the variant of one document and saves it. A non-empty name sets the name,
        /// id and version. An empty or null name clears the name and drops the variant. No report
        /// is written, and IsTransient is only reset in finally, never set here.
        /// </summary>
        internal void UpdateDocumentVariant(InternalSessionData sessionData, string documentId, VariantInfo variantInfo)
        {
            IFolder parentFolder = null;
            IDocument toDlDoc = null;
            try
            {
                toDlDoc = DataLayerManager.GetSessionDocument(sessionData, documentId, out parentFolder);
                toDlDoc.DocumentTypeVariantName = variantInfo.Name;
                if (!string.IsNullOrEmpty(variantInfo.Name))
                {
                    toDlDoc.SetDocumentTypeVariantIdentity(variantInfo.Id, variantInfo.Version);
                }
                else
                {
                    toDlDoc.DocumentTypeVariantName = null;
                    toDlDoc.DropDocumentTypeVariant();
                }
                DataLayerManager.SaveSession(sessionData, parentFolder, null, toDlDoc);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                ExceptionHandler.HandleGenericException(e, DSErrorCode.ERROR_UPDATE_DOCUMENT_VARIANT);
                throw;
            }
            finally
            {
                sessionData.IsTransient = false;
                DataLayerManager.Cleanup(sessionData.BatchId, parentFolder, toDlDoc);
            }
        }

        /// <summary>
        /// Returns the same instance, loaded in full when it was partial.
        /// </summary>
        internal IDocument LoadIfPartial(IDocument dlDoc)
        {
            if (dlDoc.IsPartial)
            {
                dlDoc.LoadPartialDocument();
            }
            return dlDoc;
        }

        internal BatchEditResults MergeDocument(InternalSessionData sessionData, string docId,
                                                       string toDocId)
        {
            // There is only one folder to return - the outermost parent.
            return MergeDocuments(sessionData, new[] { toDocId, docId });
        }

        /// <summary>
        /// Checks the id format first, then that the document exists, then Indivisible. An
        /// indivisible document always fails. The message mentions PDF only when the document has
        /// no pages and its source file's MIME type matches PDF, compared without case.
        /// </summary>
        internal static void ValidateDocumentForMerge(IDocument doc, string documentId)
        {
            Check.Parameter(documentId, "documentId").IsValidId();
            if (doc == null)
            {
                const string msg = "Document with id '{0}' couldn't be found in database";
                throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_MERGE_DOCUMENT, null)
                          { UserMessage = string.Format(msg, documentId) };
            }
            if (doc.Indivisible)
            {
                if ((doc.Pages.Count == 0) && (doc.SourceFile != null) && 
                    (string.Compare(doc.SourceFile.MimeType, MimeType.Pdf.ContentType, StringComparison.OrdinalIgnoreCase) == 0))
                {
                    const string msg = "Document with id '{0}' contains PDF as source file and can't be merged";
                    throw new DocumentServicesExceptionEx(DSErrorCode.DOCUMENT_MERGE_NOT_ALLOWED, null)
                                               {UserMessage = string.Format(msg, documentId)};
                }
                else
                {
                    const string msg = "Document with id '{0}' is marked as indivisible and can't be merged";
                    throw new DocumentServicesExceptionEx(DSErrorCode.DOCUMENT_MERGE_NOT_ALLOWED, null) { UserMessage = string.Format(msg, documentId) };
                }
            }
        }

        /// <summary>
        /// Rejects or unrejects documents and reports each change. In single-document sessions the
        /// one document is loaded directly, and its root folder is used for saving and reporting.
        /// Otherwise a base folder holding all the ids is loaded and each document is found in it.
        /// Each document is loaded in full, has its tracking history cleared and RejectedByFailure
        /// reset, and is queued for commit. There is no catch block, so errors reach the caller
        /// unwrapped after the finally cleanup.
        /// </summary>
        internal BatchEditResults UpdateRejectionStates(InternalSessionData sessionData, List<string> docIds, bool isRejected, string rejectionNote)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                                         ? Logger.LogInfoBegin("DocumentManager.UpdateRejectionStates[" +
                                                               sessionData.BatchId + "] docIds = " + Utils.ToString(docIds)
                                                               + " : isRejected=" + isRejected +
                                                               " : rejectionNote=" + rejectionNote)
                                         : null;
            IFolder outermostFolder = null;
            var ret = new BatchEditResults();

            bool isSingleDoc = sessionData.IsSingleDocument;

            try
            {
                sessionData.IsTransient = true;

                if (docIds.Any())
                {
                    IDocument dlDoc = null;
                    if (isSingleDoc)
                    {
                        // Only one document - single document query service case.
                        dlDoc = DataLayerManager.GetSessionDocument(
                            sessionData, docIds.First(), out outermostFolder);
                        // In single-document mode the loop below reuses this one instance for
                        // every id in docIds.
                        outermostFolder = dlDoc.RootFolder;
                    }
                    else
                    {
                        // Expect datalayer api to throw exception if unsuccessful.
                        outermostFolder = DataLayerManager.GetSessionBaseFolder(
                            sessionData, docIds);
                    }

                    // Get the folder and all the documents.
                    foreach (string docId in docIds)
                    {
                        if (!isSingleDoc)
                        {
                            // Expect datalayer api to throw exception if unsuccessful.
                            dlDoc = outermostFolder.FindDocument(docId);
                        }
                        dlDoc.LoadPartialDocument();
                        // processing the document
                        if (isRejected)
                        {
                            // Modify docs
                            dlDoc.Reject(rejectionNote);
                        }
                        else
                        {
                            // Modify docs
                            dlDoc.Unreject();
                        }
                        // clean up tracking info
                        ClearTrackingHistory(dlDoc);
                        dlDoc.RejectedByFailure = false;

                        if (Logger.IsInformation())
                        {
                            Logger.LogInfo("document " + (isRejected ? "" : "un") + "rejected with id = " + docId);
                        }
                        sessionData.DocIdsToBeCommitted.Add(docId);
                    }

                    if (!isSingleDoc)
                    {
                        outermostFolder.EnsureConsistency();
                    }

                    // Single-document mode saves only the document; otherwise only the folder is
                    // saved.
                    DataLayerManager.SaveSession(sessionData, isSingleDoc ? null : outermostFolder, null, isSingleDoc ? dlDoc : null);

                    IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, outermostFolder);
                    foreach (string docId in docIds)
                    {
                        if (isRejected)
                        {
                            reporting.ReportRejectDocument(docId, rejectionNote);
                        }
                        else
                        {
                            reporting.ReportUnrejectDocument(docId);
                        }
                    }
                    sessionData.IsTransient = false;
                    ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, outermostFolder);
                    // The single-document result carries just the id and the display name, not a
                    // full Document.
                    if (isSingleDoc)
                    {
                        ret.SourceResult.Document = new Document
                        {
                            Id = dlDoc.Id,
                            Name = dlDoc.DisplayName
                        };
                    }
                    else
                    {
                        ret.SourceResult.Folder = new Folder(outermostFolder);
                    }
                }
            }
            finally
            {
                sessionData.IsTransient = false;
                // Only the folder is passed to Cleanup, in single-document mode as well, where it
                // is the document's root folder.
                DataLayerManager.Cleanup(sessionData.BatchId, outermostFolder);
                Logger.LogEnd(ml);
            }
            return ret;
        }

        /// <summary>
        /// Downloads binary data into the next stream from the provider and returns it with the
        /// document's display name. A mimeType given by the caller wins over the data's own. Null
        /// binary data returns null without taking a stream. CompleteStream is called before the
        /// stream is returned.
        /// </summary>
        internal static DocumentFileData GetBinaryInfo(IDocument dlDoc, IStreamProvider streamProvider,
                                                    IBinaryData binaryData, string mimeType = null)
        {
            var data = binaryData;
            if (data != null)
            {
                var stream = streamProvider.GetNextStream();
                data.DownloadTo(stream);
                streamProvider.CompleteStream(stream);
                return new DocumentFileData
                           {
                               DisplayName = dlDoc.DisplayName,
                               Stream = stream,
                               MimeType = mimeType ?? data.MimeType
                           };
            }
            return null;
        }

        /// <summary>
        /// Unrejects documents by id anywhere under one root folder. The lambda runs once per
        /// document found and adds that document's report to delayedReports. ModifyFolderDocuments
        /// reads the list only after processing and commit, so only found documents are reported.
        /// </summary>
        internal void UnrejectDocuments(CommonInfo info, List<string> docIds)
        {
            var delayedReports = new List<Action<IGaltarixReporting>>();
            ModifyFolderDocuments(info, docIds, doc =>
            {
                ClearTrackingHistory(doc);
                doc.RejectedByFailure = false;
                doc.Rejected = false;
                doc.RejectionReason = null;
                delayedReports.Add(reporting => reporting.ReportUnrejectDocument(doc.Id));
            }, delayedReports);
        }

        /// <summary>
        /// Same flow as UnrejectDocuments, except that it sets Rejected and uses the note as the
        /// rejection reason.
        /// </summary>
        internal void RejectDocuments(CommonInfo info, List<string> docIds, string rejectionNote)
        {
            var delayedReports = new List<Action<IGaltarixReporting>>();
            ModifyFolderDocuments(info, docIds, doc =>
                {
                    ClearTrackingHistory(doc);
                    doc.RejectedByFailure = false;
                    doc.Rejected = true;
                    doc.RejectionReason = rejectionNote;
                    delayedReports.Add(reporting => reporting.ReportRejectDocument(doc.Id, rejectionNote));
                }, delayedReports);
        }

        /// <summary>
        /// Applies an action to documents under the root folder of the first id, using the
        /// repository directly instead of session data. The root is locked with the repository
        /// session id, and each listed document found below it gets docAction. The root is then
        /// committed, and the delayed reports run and are saved with the found documents. Unfound
        /// ids, including ids under another root, throw ERROR_CANNOT_UNREJECT_DOCUMENT only after
        /// commit and reporting, so changes to found documents stay. An empty list does nothing,
        /// and a null list throws.
        /// </summary>
        private void ModifyFolderDocuments(CommonInfo info, 
                                          List<string> docIds, Action<IDocument> docAction,
                                          IEnumerable<Action<IGaltarixReporting>> delayedReports)
        {
            if (docIds == null)
            {
                throw new ArgumentNullException("docIds");
            }
            var firstId = docIds.FirstOrDefault();
            if (firstId != null)
            {
                //let the exception propagate to the upper level handler
                var repository = _ds.Repository;
                   // Only the first id decides which root folder is loaded.
                   string rootFolderId = repository.GetDocumentInformation(firstId).RootFolderId;
                     IFolder rootFolder = repository.GetFolderById
                            (rootFolderId, FolderLockType.PessimisticKeepRetainSubitemData,
                             repository.SessionId);
                      // Duplicate ids collapse in the set, so each document is acted on once.
                      var idSet = new HashSet<string>(docIds.Distinct());
                        try
                        {
                            ProcessFolderDocuments(rootFolder, idSet, docAction);
                            rootFolder.Commit();

                            // A new InternalSessionData is built from info only for the reporting
                            // calls.
                            var sessionData = new InternalSessionData(info);
                            var reporting = ReportingManager.OpenReportingBatchSession(sessionData, rootFolder);
                            foreach (var action in delayedReports)
                            {
                                action(reporting);
                            }
                            // Null results from FindDocument are dropped, so only existing
                            // documents go to the reporting save.
                            var newDocs = docIds.Distinct().Select(id => rootFolder.FindDocument(id)).Where(doc => doc != null).ToList();
                            ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, null, newDocs);
                            if (idSet.Count != 0)
                            {
                                throw new DocumentServicesException(DSErrorCode.ERROR_CANNOT_UNREJECT_DOCUMENT, "");
                            }
                        }
                        finally
                        {
                            // The root is unlocked only when this repository session holds its
                            // lock, whether the try block succeeded or threw.
                            if (rootFolder != null && rootFolder.LockedBy == repository.SessionId)
                            {
                                repository.UnlockFolder(rootFolder);
                            }
                        }
            }
        }

        /// <summary>
        /// Removes the execution tracking extension when it is present. Partial documents are
        /// skipped.
        /// </summary>
        internal static void ClearTrackingHistory(IDocument document)
        {
            if (!document.IsPartial && document.GetTextExtension("Galtarix.TaldeRo.ExecutionTrackingData") != null)
            {
                document.DeleteExtension("Galtarix.TaldeRo.ExecutionTrackingData");
            }
        }

        /// <summary>
        /// Walks the folder tree depth-first, handling a folder's own documents before its
        /// subfolders. With a set, only listed documents are processed, and each processed id is
        /// removed, so ids left in the set afterwards were not found. With null, every document in
        /// the tree is processed.
        /// </summary>
        internal static void ProcessFolderDocuments(IFolder folder, HashSet<string> docToProcess,
                                                Action<IDocument> docAction)
        {
            var docsToProcess = docToProcess != null ? folder.Documents.Where(d => docToProcess.Contains(d.Id)) : folder.Documents;
            foreach (var doc in docsToProcess)
            {
                docAction(doc);
                if (docToProcess != null)
                {
                    docToProcess.Remove(doc.Id);
                }
            }
            foreach (var subFolder in folder.Subfolders)
            {
                ProcessFolderDocuments(subFolder, docToProcess, docAction);
            }
        }

        /// <summary>
        /// Picks the flag that counts as valid for the session's activity: ReviewValid for document
        /// review, Verified for verification, and Valid for every other activity.
        /// </summary>
        internal static bool GetValid(InternalSessionData sessionData, bool reviewValid, bool valid, bool verified)
        {
            bool ret;
            switch (sessionData.ActivityType)
            {
                case ActivityType.DocumentReviewActivity:
                    ret = reviewValid;
                    break;
                case ActivityType.VerificationActivity:
                    ret = verified;
                    break;
                default:
                    ret = valid;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Like GetValid, with a fallback for activity variants. In verification, and in every
        /// activity other than review, a false main flag can be replaced: if the session's activity
        /// variant name is a key in the matching map, that map's value is used. Example: in
        /// verification, with Verified false and the verification map holding the session's variant
        /// as true, the result is true. A true main flag is never overridden, and review uses
        /// ReviewValid alone.
        /// </summary>
        internal static bool GetValidInActivity(SessionData sessionData, bool reviewValid, bool valid, bool verified, IDictionary<string, bool> activityVariantValidityStates, IDictionary<string, bool> activityVariantVerificationStates)
        {
            bool ret;
            switch (sessionData.ActivityType)
            {
                case ActivityType.DocumentReviewActivity:
                    ret = reviewValid;
                    break;
                case ActivityType.VerificationActivity:
                    ret = verified;
                    if (!ret)
                    {
                        string activityVariantName = sessionData.ActivityVariantName;
                        if (activityVariantName != null && activityVariantVerificationStates != null && activityVariantVerificationStates.ContainsKey(activityVariantName))
                        {
                            ret = activityVariantVerificationStates[activityVariantName];
                        }
                    }
                    break;
                default:
                    ret = valid;
                    if (!ret)
                    {
                        string activityVariantName = sessionData.ActivityVariantName;
                        if (activityVariantName != null && activityVariantValidityStates != null && activityVariantValidityStates.ContainsKey(activityVariantName))
                        {
                            ret = activityVariantValidityStates[activityVariantName];
                        }
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Called by UpdateDataLayerVariant before each variant lookup; both maps are reset by
        /// passing null.
        /// </summary>
        internal static void ClearActivityVariantStates(IDocument dlDoc)
        {
            dlDoc.SetActivityVariantValidityStates(null);
            dlDoc.SetActivityVariantVerificationStates(null);
        }

        /// <summary>
        /// Lists the pages whose ids Utils.IsNew reports as new, each as a tuple of folder index,
        /// document index and page index in the document. The first two values come straight from
        /// the arguments and default to 0. Example: with curFolderNdx 2, curDocNdx 1 and new pages
        /// at positions 0 and 3, the result is (2,1,0) and (2,1,3).
        /// </summary>
        internal static List<Tuple<int, int, int>> FindPagesToLicense(Document doc, int curFolderNdx = 0, int curDocNdx = 0)
        {
            var newPageIndexesInDoc = new List<Tuple<int, int, int>>();
            for (int pageNdx = 0; pageNdx < doc.Pages.Count; pageNdx++)
            {
                var page = doc.Pages[pageNdx];
                // Need to license new pages only
                if (Utils.IsNew(page.Id))
                {
                    newPageIndexesInDoc.Add(new Tuple<int, int, int>(curFolderNdx, curDocNdx, pageNdx));
                }
            }
            return newPageIndexesInDoc;
        }
    }
}
