/*
 * Runs the page-level operations on the documents of a session: reading pages, their properties,
 * words and images, editing pages within or across documents, rejection, annotations and
 * renditions. Most edits go through EditDocument. It fetches the session document, runs a lambda
 * that changes it and queues deferred report actions, saves it, and only then writes those
 * reports. Reads go through ReadDocument, which saves nothing; both hand the document to Cleanup
 * when they finish. Page volume is checked before an edit that adds charged pages, and
 * LicensePages then charges the pages at once or records them in the session data. SetManagers
 * must have run before any instance method is used.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions.Logical;
    using Galtarix.CEBPM.DataLayer.Imaging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
    using PageModification = Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResult.PageModification;

    /// <summary>
    /// Business logic for the page level API methods: reading pages and their items, page edits
    /// within and across documents, annotations, rejection and renditions.
    /// </summary>
    internal class PageManager : ImagePageManager
    {
        /// <summary>
        /// One logger is shared by all instances; EditDocument and FindPage use it to log errors
        /// before an exception leaves them.
        /// </summary>
        private static readonly Logger Logger = Logger.GetInstance();

        #region Construction

        /// <summary>
        /// The managers are copied from the given DocumentServices; SetManagers can be called again
        /// later to rebind them.
        /// </summary>
        internal PageManager(DocumentServices ds)
        {
            SetManagers(ds);
        }

        internal void SetManagers(DocumentServices ds)
        {
            ImageManager = ds.ImageManager;
            DataLayerManager = ds.DataLayerManager;
            // SessionDataManager and Repository are read from DataLayerManager, so these lines
            // must come after the DataLayerManager assignment above.
            SessionDataManager = DataLayerManager.SessionDataManager;
            Repository = DataLayerManager.Repository;
            LicensingManager = ds.LicensingManager;
            ReportingManager = ds.ReportingManager;
        }

        /// <summary>
        /// The repository whose binary storage holds page images, thumbnails and renditions; the
        /// edits that store or find images use it.
        /// </summary>
        internal IRepository Repository { get; private set; }

        internal DataLayerManager DataLayerManager { get; private set; }

        internal SessionDataManager SessionDataManager { get; private set; }

        internal LicensingManager LicensingManager { get; private set; }

        internal ReportingManager ReportingManager { get; private set; }

        #endregion

        #region Session document access

        /// <summary>
        /// Runs the edit on the session document, saves it, then writes the reports the edit
        /// collected; the document is released whatever happens.
        /// </summary>
        private T EditDocument<T>(InternalSessionData sessionData, string docId, Func<IDocument, IList<Action<IGaltarixReporting>>, T> edit)
        {
            IFolder belongsTo;
            // The out folder is the document's owner in the session; it is passed on to the save
            // and to Cleanup.
            IDocument dlDoc = DataLayerManager.GetSessionDocument(sessionData, docId, out belongsTo);
            try
            {
                // Reports are queued as actions instead of being written at once. If the edit or
                // the save throws, none of them is written.
                var reports = new List<Action<IGaltarixReporting>>();
                // The edit may change dlDoc and append to reports. An exception here skips both
                // the save and the reports.
                T result = edit(dlDoc, reports);
                SaveDocument(sessionData, belongsTo, dlDoc);
                // Reports are written only after SaveDocument has returned, in the order the edit
                // queued them.
                Report(sessionData, dlDoc, reports);
                return result;
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, null);
                // A bare throw rethrows the original exception with its stack; the log only keeps
                // its message.
                throw;
            }
            finally
            {
                // This runs on success and on failure, so Cleanup always receives the batch id,
                // the folder and the document that were fetched.
                DataLayerManager.Cleanup(sessionData.BatchId, belongsTo, dlDoc);
            }
        }

        /// <summary>
        /// Reads the session document; nothing is saved.
        /// </summary>
        private T ReadDocument<T>(InternalSessionData sessionData, string docId, Func<IDocument, T> read)
        {
            IFolder belongsTo;
            // Unlike EditDocument, this passes whether the batch is an atomic operation as an
            // extra argument to GetSessionDocument.
            IDocument dlDoc = DataLayerManager.GetSessionDocument(sessionData, docId, out belongsTo, DataLayerManager.IsAtomicOperation(sessionData.BatchId));
            try
            {
                // Cleanup runs before the caller uses the result. A lazy query returned from read
                // would therefore be evaluated only after Cleanup, so the readers below build
                // their lists inside read.
                return read(dlDoc);
            }
            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, belongsTo, dlDoc);
            }
        }

        /// <summary>
        /// The document is queued for commit once; the flag tells the save whether this call
        /// queued it.
        /// </summary>
        private void SaveDocument(InternalSessionData sessionData, IFolder belongsTo, IDocument dlDoc)
        {
            bool addedForCommit = false;
            // DocIdsToBeCommitted is kept free of duplicates by this check. For two edits of one
            // document in a session, the first passes addedForCommit true and the second passes
            // false.
            if (!sessionData.DocIdsToBeCommitted.Contains(dlDoc.Id))
            {
                sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);
                addedForCommit = true;
            }
            // Only addedForCommit varies between calls; the other arguments are fixed for a
            // single-document save.
            DataLayerManager.SaveSession(sessionData, belongsTo, null, dlDoc, null, false, addedForCommit, false, false);
        }

        private void Report(InternalSessionData sessionData, IDocument dlDoc, IList<Action<IGaltarixReporting>> reports)
        {
            // With nothing queued, no reporting batch session is opened at all.
            if (reports.Count == 0)
            {
                return;
            }
            // The session is opened for the document's root folder, the queued actions are
            // replayed against it, and then it is saved.
            IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, dlDoc.RootFolder, null, dlDoc);
            reporting.ReportDelayedOperations(reports);
            ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, dlDoc);
        }

        private static IPage FindPage(IDocument dlDoc, string pageId)
        {
            // Ids match without regard to case, and the first matching page wins.
            var page = dlDoc.Pages.FirstOrDefault(p => string.Equals(p.Id, pageId, StringComparison.OrdinalIgnoreCase));
            if (page == null)
            {
                Logger.LogError("Couldn't find page for doc Id = '" + dlDoc.Id + "' and page id = '" + pageId + "'");
                // The log names both ids, while the exception carries an empty detail string.
                throw new DocumentServicesException(DSErrorCode.PAGE_NOT_FOUND, string.Empty);
            }
            return page;
        }

        private static PageModification ToPageModification(IPage dlPage, int index)
        {
            // The source file id is null when the page has no source file. The page id is copied
            // through the initializer because the constructor does not take it.
            return new PageModification(index, dlPage.SourceFile != null ? dlPage.SourceFile.Id : null, Page.GetThumbnailId(dlPage), dlPage.Size,
                dlPage.Rotation, Page.ToAnnotations(dlPage.Annotations, index), dlPage.Rejected, dlPage.RejectionReason) { Id = dlPage.Id };
        }

        /// <summary>
        /// A result whose source holds a modification for each of the given pages.
        /// </summary>
        private static BatchEditResults ToResults(IDocument dlDoc, IEnumerable<int> pageIndexes)
        {
            var results = new BatchEditResults();
            foreach (int index in pageIndexes)
            {
                // Each index is read against the document as it stands after the edit, so callers
                // must pass positions that are valid at that point.
                results.SourceResult.PageModifications.Add(ToPageModification(dlDoc.Pages[index], index));
            }
            return results;
        }

        #endregion

        #region Reading pages and their items

        internal Page GetPage(InternalSessionData sessionData, string docId, string pageId)
        {
            return ReadDocument(sessionData, docId, dlDoc => PageFactory.CreatePage(FindPage(dlDoc, pageId), false, sessionData.ActivityType));
        }

        /// <summary>
        /// The pages in the order of the ids asked for.
        /// </summary>
        internal List<Page> GetPages(InternalSessionData sessionData, string docId, List<string> pageIds)
        {
            // Each id is looked up on its own, so a missing id throws PAGE_NOT_FOUND and a
            // repeated id gives the same page twice. ToList runs inside the read, before Cleanup.
            return ReadDocument(sessionData, docId, dlDoc => pageIds.Select(pageId => PageFactory.CreatePage(FindPage(dlDoc, pageId), false, sessionData.ActivityType)).ToList());
        }

        internal static object GetPagePropertyValue(IPage page, FieldIdentity fieldIdentity)
        {
            object value;
            Type type;
            // The type reported by the lookup is discarded. An unknown field id throws
            // FIELD_NOT_EXISTED with that id as its detail.
            if (!Page.GetSystemPropertyValue(page, fieldIdentity.FieldId, out value, out type))
            {
                throw new DocumentServicesException(DSErrorCode.FIELD_NOT_EXISTED, fieldIdentity.FieldId);
            }
            return value;
        }

        internal IEnumerable<PageProperties> GetPagePropertyValues(InternalSessionData sessionData, string docId, IEnumerable<PageProperties> pageProperties)
        {
            // GetPageProperties returns a built list, so nothing is read from the document after
            // Cleanup.
            return ReadDocument(sessionData, docId, dlDoc => GetPageProperties(dlDoc.Pages, pageProperties));
        }

        /// <summary>
        /// For each page asked for by id, the values of its asked properties; a property that
        /// cannot be read gives null.
        /// </summary>
        internal static IEnumerable<PageProperties> GetPageProperties(IEnumerable<IPage> pages, IEnumerable<PageProperties> pageProperties)
        {
            // The pages are enumerated once into a list; every requested id is then searched in
            // that list.
            var pageList = pages.ToList();
            var result = new List<PageProperties>();
            foreach (var requested in pageProperties)
            {
                var page = pageList.FirstOrDefault(p => string.Equals(p.Id, requested.Id, StringComparison.OrdinalIgnoreCase));
                if (page == null)
                {
                    // Unlike FindPage, the exception's detail here is the requested id.
                    throw new DocumentServicesException(DSErrorCode.PAGE_NOT_FOUND, requested.Id);
                }
                var values = new List<FieldIdentitySystemPropertyPair>();
                // A request with null Properties gives an entry for the page with no values.
                foreach (var property in requested.Properties ?? Enumerable.Empty<FieldIdentitySystemPropertyPair>())
                {
                    object value;
                    Type type;
                    // The success flag is ignored, so an unknown field does not throw here; the
                    // pair gets whatever the lookup wrote to value.
                    Page.GetSystemPropertyValue(page, property.FieldIdentity.FieldId, out value, out type);
                    values.Add(new FieldIdentitySystemPropertyPair(property.FieldIdentity, value));
                }
                // Results keep the order of the requests, not the order of the pages.
                result.Add(new PageProperties(requested.Id, values));
            }
            return result;
        }

        internal static object GetAnnotationPropertyValue(IPage page, int itemIndex, FieldIdentity fieldIdentity)
        {
            // ElementAt throws ArgumentOutOfRangeException when the index is negative or past the
            // last annotation.
            return GetAnnotationPropertyValue(page.Annotations.ElementAt(itemIndex), fieldIdentity);
        }

        internal static object GetAnnotationPropertyValue(IAnnotation annotation, FieldIdentity fieldIdentity)
        {
            object value;
            Type type;
            if (!StickyNote.GetSystemPropertyValue(annotation, fieldIdentity.FieldId, out value, out type))
            {
                throw new DocumentServicesException(DSErrorCode.FIELD_NOT_EXISTED, fieldIdentity.FieldId);
            }
            return value;
        }

        internal static object GetBarcodePropertyValue(IBarcode barcode, FieldIdentity fieldIdentity)
        {
            object value;
            Type type;
            if (!Barcode.GetSystemPropertyValue(barcode, fieldIdentity.FieldId, out value, out type))
            {
                throw new DocumentServicesException(DSErrorCode.FIELD_NOT_EXISTED, fieldIdentity.FieldId);
            }
            return value;
        }

        internal static object GetWordPropertyValue(IPage page, int itemIndex, FieldIdentity fieldIdentity)
        {
            // The item index counts words across the whole page, not within one line; see
            // GetWordByIndex.
            return GetWordPropertyValue(GetWordByIndex(page, itemIndex), fieldIdentity);
        }

        internal static object GetWordPropertyValue(IWord word, FieldIdentity fieldIdentity)
        {
            object value;
            Type type;
            if (!Word.GetSystemPropertyValue(word, fieldIdentity.FieldId, out value, out type))
            {
                throw new DocumentServicesException(DSErrorCode.FIELD_NOT_EXISTED, fieldIdentity.FieldId);
            }
            return value;
        }

        /// <summary>
        /// Words are counted over the page's text lines in order.
        /// </summary>
        internal static IWord GetWordByIndex(IPage page, int itemIndex)
        {
            // Words are flattened line by line. With lines of 3 and 2 words, index 4 is the second
            // word of the second line and index 5 is out of range.
            var words = page.TextLines.SelectMany(line => line.Words).ToList();
            if (itemIndex < 0 || itemIndex >= words.Count)
            {
                // Both a negative index and one past the end throw, and the message includes the
                // number of words available.
                throw new IndexOutOfRangeException(string.Format("Word at {0} doesn't exist. There are only {1} words available.", itemIndex, words.Count));
            }
            return words[itemIndex];
        }

        internal string GetImageIdForPage(InternalSessionData sessionData, string docId, string pageId, bool isThumbnail)
        {
            return ReadDocument(sessionData, docId, dlDoc =>
            {
                var page = FindPage(dlDoc, pageId);
                // The thumbnail id is derived by Page.GetThumbnailId. Otherwise the source file id
                // is returned, or null when the page has no source file.
                return isThumbnail ? Page.GetThumbnailId(page) : (page.SourceFile != null ? page.SourceFile.Id : null);
            });
        }

        /// <summary>
        /// Indexes of the rejected pages of the document.
        /// </summary>
        internal IEnumerable<int> GetDocumentRejectedPages(CommonInfo info, string docId)
        {
            // Each page is paired with its index before filtering. With pages 1 and 3 of four
            // rejected, the result is [1, 3].
            return ReadDocument(SessionDataManager.GetSessionData(info), docId,
                dlDoc => dlDoc.Pages.Select((page, index) => new { page, index }).Where(p => p.page.Rejected).Select(p => p.index).ToList());
        }

        #endregion

        #region Images

        /// <summary>
        /// Makes the stored image with the given id the page's image, with its size and resolution.
        /// </summary>
        internal static void SetPageImage(IRepository repository, IPage dlPage, string imageId)
        {
            IBinaryData imageData = repository.BinaryStorage.Find(imageId);
            // The page points at the stored image before its size and resolution are read from it.
            dlPage.SourceFile = imageData;
            using (var stream = imageData.Download())
            using (var seekable = Utils.ToSeekableStream(stream, out _))
            {
                Page.UpdateImageInfo(dlPage, seekable);
            }
        }

        /// <summary>
        /// Stores the image, with a thumbnail, as a new page that is not yet in a document.
        /// </summary>
        internal static Page CreatePage(IRepository repository, Stream stream, string mimeType)
        {
            // The same stream is read twice, first by the save and then by UpdateImageInfo, so the
            // caller's stream must allow a second read.
            var identifier = ImageManager.InternalSaveBinaryData(repository, stream, mimeType, true).ImageIdentifier;
            var page = new Page(mimeType, identifier);
            page.UpdateImageInfo(stream);
            return page;
        }

        /// <summary>
        /// Stores the image as the page's new image, with a new thumbnail, and returns its id.
        /// </summary>
        internal string SaveBinaryDataToPage(InternalSessionData sessionData, string docId, string pageId, Stream stream, string mimeType)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                // SavePageImage sets the page's SourceFile, and its id is what the lambda returns.
                SavePageImage(Repository, page, stream, mimeType, true);
                // The stream given by the caller is read again here to update the page's image
                // info.
                Page.UpdateImageInfo(page, stream);
                reports.Add(reporting => reporting.ReportReplacePage(dlDoc.Id, page.Id));
                return page.SourceFile.Id;
            });
        }

        internal static IEnumerable<Page> ToPages(IRepository repository, IEnumerable<PageData> pageDataList, bool generateThumbnails, ref IList<Page> licensedPages)
        {
            // The pages the shared logic marks for licensing come back through the ref list.
            return Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.PagesLogic.ToPages(repository, pageDataList, generateThumbnails, ref licensedPages);
        }

        /// <summary>
        /// Rotates the page image (or the named rendition) and its thumbnail.
        /// </summary>
        internal static void RotatePageImageImpl(IRepository repository, RotationType rotationType, string renditionToRotate, bool preserveOcrData, IPage targetPage, int pageIndex)
        {
            // An empty rendition name means the page itself is rotated rather than one of its
            // renditions.
            if (string.IsNullOrEmpty(renditionToRotate))
            {
                targetPage.RotatePage(rotationType, preserveOcrData);
                // The thumbnail is rebuilt from the source file downloaded after the rotation.
                using (var original = Utils.ToSeekableStream(targetPage.SourceFile.Download(), out _))
                {
                    CreateAndSaveThumbnailToPage(repository, targetPage, original);
                }
                return;
            }

            IRendition rendition;
            // A missing rendition throws PAGE_NOT_FOUND, naming the page index and the rendition.
            if (!targetPage.Renditions.TryGetValue(renditionToRotate, out rendition))
            {
                throw new DocumentServicesException(DSErrorCode.PAGE_NOT_FOUND, string.Format("Page {0} has no rendition '{1}'", pageIndex, renditionToRotate));
            }
            // The rendition is downloaded, decoded, rotated and re-encoded in its own MIME type.
            // The rotated image is stored as new binary data rather than overwriting the old data.
            using (var original = Utils.ToSeekableStream(rendition.Data.Download(), out _))
            using (var image = ImageManager.ConstructImageFile(original, false))
            using (var rotated = image.Rotate(ToImageRotation(rotationType)))
            using (var output = rotated.ToStream(Utils.ToRepositoryImageFormat(rendition.Data.MimeType, true)))
            {
                // The encoded stream is rewound so that Store reads it from the start.
                output.Seek(0, SeekOrigin.Begin);
                var data = repository.BinaryStorage.Store(output, rendition.Data.MimeType);
                // The rendition records the rotated image's size and resolution, which differ from
                // the original after a 90 degree turn.
                targetPage.SetRendition(renditionToRotate, data, rotated.Size, rotated.HorizontalResolution, rotated.VerticalResolution);
            }
        }

        private static ImageRotation ToImageRotation(RotationType rotationType)
        {
            switch (rotationType)
            {
                case RotationType.Left90:
                    return ImageRotation.Left90;
                case RotationType.Rotate180:
                    return ImageRotation.Rotate180;
                case RotationType.Right90:
                    return ImageRotation.Right90;
                default:
                    // Any other RotationType maps to None, so such a rendition is re-encoded and
                    // stored without being turned.
                    return ImageRotation.None;
            }
        }

        #endregion

        #region Page edits

        internal string CreatePage(InternalSessionData sessionData, string docId, IEnumerable<FieldIdentityValuePair> properties, StreamData data, string mimeType, int insertIndex = -1)
        {
            // The page is created and saved by one edit. When properties are given, they are set
            // by a second edit that is saved separately, so a failure there leaves the page in
            // place without its properties.
            var pageIds = CreatePages(sessionData, docId, new List<StreamData> { data }, mimeType, insertIndex);
            // Only one stream is passed in, so the first id is the only id.
            string pageId = pageIds.First();
            if (properties != null)
            {
                EditDocument(sessionData, docId, (dlDoc, reports) =>
                {
                    Page.SetDataLayerProperties(FindPage(dlDoc, pageId), properties);
                    return pageId;
                });
            }
            return pageId;
        }

        /// <summary>
        /// Adds a page for each single page stream from the insert index on; the new pages are
        /// charged to the page volume.
        /// </summary>
        internal ICollection<string> CreatePages(InternalSessionData sessionData, string docId, List<StreamData> singlePageStreams, string mimeType, int insertIndex = -1)
        {
            // The volume is checked before the document is fetched, and only when some stream asks
            // for the page volume to be decremented.
            if (singlePageStreams.Any(s => s.DecrementImageVolumeForPages))
            {
                LicensingManager.CheckAvailablePageVolume();
            }
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                IList<IPage> pagesToLicense = new List<IPage>();
                // This overload receives pagesToLicense by ref, and whatever it leaves there is
                // charged by LicensePages.
                var pages = CreatePages(dlDoc, singlePageStreams, mimeType, insertIndex, ref pagesToLicense);
                var pageIds = new List<string>();
                // The report action captures the new pages and runs only after the save.
                reports.Add(reporting => reporting.ReportAddPages(dlDoc.Id, pages.Select(p => p.Id)));
                LicensePages(sessionData, pagesToLicense);
                pageIds.AddRange(pages.Select(p => p.Id));
                return (ICollection<string>)pageIds;
            });
        }

        internal ICollection<string> CreatePages(InternalSessionData sessionData, string docId, IEnumerable<PageData> pageDataList, string mimeType, int insertIndex = -1)
        {
            if (pageDataList.Any(p => p.DecrementImageVolumeForPages))
            {
                LicensingManager.CheckAvailablePageVolume();
            }
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                // New pages are appended after the existing ones, so the count taken before the
                // add marks where they start.
                int countBefore = dlDoc.Pages.Count;
                var pagesToLicense = CreatePages(dlDoc, pageDataList, true);
                var pages = dlDoc.Pages.Skip(countBefore).ToList();
                if (insertIndex >= 0 && insertIndex < countBefore)
                {
                    // With 5 pages and 2 added at positions 5 and 6, an insertIndex of 1 moves
                    // positions 5..6 to 1. An index of -1 or 5 or more leaves them at the end.
                    dlDoc.Pages.Move(Enumerable.Range(countBefore, pages.Count), insertIndex);
                }
                reports.Add(reporting => reporting.ReportAddPages(dlDoc.Id, pages.Select(p => p.Id)));
                LicensePages(sessionData, pagesToLicense);
                return (ICollection<string>)pages.Select(p => p.Id).ToList();
            });
        }

        /// <summary>
        /// Creates pages from images already stored (by id, with their thumbnails when given).
        /// </summary>
        internal ICollection<string> CreatePagesForDORDALIX(CommonInfo info, string docId, IEnumerable<string> imageIds, bool skipLicensing)
        {
            // Each id becomes an identifier with only ImageId set.
            return CreatePagesForDORDALIX(info, docId, imageIds.Select(id => new ImageIdentifier { ImageId = id }), skipLicensing);
        }

        internal ICollection<string> CreatePagesForDORDALIX(CommonInfo info, string docId, IEnumerable<ImageIdentifier> imageIdentifiers, bool skipLicensing)
        {
            // With skipLicensing, the volume check here and the charge inside the edit are both
            // skipped.
            if (!skipLicensing)
            {
                LicensingManager.CheckAvailablePageVolume();
            }
            var sessionData = SessionDataManager.GetSessionData(info);
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var pages = new List<IPage>();
                foreach (var identifier in imageIdentifiers)
                {
                    IBinaryData binaryData = Repository.BinaryStorage.Find(identifier.ImageId);
                    // Each stored image is downloaded and decoded for its own page, and its
                    // streams are disposed before the next image is read.
                    using (var stream = Utils.ToSeekableStream(binaryData.Download(), out _))
                    using (var imageFile = ImageManager.ConstructImageFile(stream, false))
                    {
                        pages.Add(CreatePage(dlDoc, binaryData, imageFile, stream, identifier));
                    }
                }
                reports.Add(reporting => reporting.ReportAddPages(dlDoc.Id, pages.Select(p => p.Id)));
                if (!skipLicensing)
                {
                    LicensePages(sessionData, pages);
                }
                return (ICollection<string>)pages.Select(p => p.Id).ToList();
            });
        }

        /// <summary>
        /// Atomic operations charge the pages at once; a session records them as not yet
        /// licensed, to be charged when the batch is unloaded.
        /// </summary>
        private void LicensePages(InternalSessionData sessionData, IList<IPage> pages)
        {
            // With no pages, neither the atomic check nor the session data is touched.
            if (pages.Count == 0)
            {
                return;
            }
            if (DataLayerManager.IsAtomicOperation(sessionData.BatchId))
            {
                // UpdateImagingVolume gives the count to charge, and the volume is decremented
                // only when that count is positive.
                int count = PageLicensingExtension.UpdateImagingVolume(pages);
                if (count > 0)
                {
                    LicensingManager.DecrementPageVolume(count, true);
                }
            }
            else
            {
                foreach (var page in pages)
                {
                    // Outside an atomic operation, only the page ids are recorded in the session
                    // data; nothing is charged here.
                    sessionData.NewPagesNotLicensed.Add(page.Id);
                }
            }
        }

        /// <summary>
        /// Inserts the pages at the index in their order (appends with an index out of range).
        /// </summary>
        internal BatchEditResults AddPages(InternalSessionData sessionData, string docId, IEnumerable<Page> pages, int insertIndex, IList<Page> pagesToCharge)
        {
            // The check runs only when at least one page is to be charged.
            if (pagesToCharge.Count > 0)
            {
                LicensingManager.CheckAvailablePageVolume();
            }
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var results = new BatchEditResults();
                // With 3 pages, an insertIndex of -1 or 7 becomes 3, which appends; an insertIndex
                // of 3 also appends.
                int index = (insertIndex < 0 || insertIndex > dlDoc.Pages.Count) ? dlDoc.Pages.Count : insertIndex;
                var chargedPages = new List<IPage>();
                var addedPages = new List<IPage>();
                foreach (Page page in pages)
                {
                    // The index advances after each page, so pages A and B inserted at 1 end up at
                    // 1 and 2 in their given order.
                    IPage dlPage = dlDoc.AddPage(index);
                    page.UpdateDataLayer(dlPage, reports, Repository);
                    addedPages.Add(dlPage);
                    // Charged pages are found with Contains on the caller's list of Page objects,
                    // so each charged page must be in that list.
                    if (pagesToCharge.Contains(page))
                    {
                        chargedPages.Add(dlPage);
                    }
                    results.SourceResult.PageModifications.Add(
                        new PageModification(index++, page.ImageId, page.ThumbnailId, dlPage.Size, dlPage.Rotation, null) { RequiresLicensing = pagesToCharge.Contains(page) });
                }
                // The add report is put first, ahead of any reports that UpdateDataLayer queued
                // during the loop.
                reports.Insert(0, reporting => reporting.ReportAddPages(dlDoc.Id, addedPages.Select(p => p.Id)));
                LicensePages(sessionData, chargedPages);
                return results;
            });
        }

        /// <summary>
        /// Applies the page data (properties, and a new image when one is given) to the pages at
        /// the given indexes.
        /// </summary>
        internal BatchEditResults UpdatePages(InternalSessionData sessionData, string docId, IDictionary<int, PageData> pageDataList)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                foreach (var entry in pageDataList)
                {
                    // The keys are current page indexes and must be valid positions in the
                    // document.
                    IPage dlPage = dlDoc.Pages[entry.Key];
                    if (entry.Value.Properties != null)
                    {
                        // Properties are applied only when the page data carries them, so null
                        // leaves the page's properties as they were.
                        Page.SetDataLayerProperties(dlPage, entry.Value.Properties);
                    }
                    if (entry.Value.ContainsImage())
                    {
                        // The image is replaced only when the page data holds one.
                        SavePageImage(Repository, dlPage, entry.Value, true);
                    }
                }
                // The results are built after every update, so they reflect the new images and
                // properties.
                return ToResults(dlDoc, pageDataList.Keys);
            });
        }

        /// <summary>
        /// Puts the page in place of the one at the index.
        /// </summary>
        internal BatchEditResults ReplacePage(InternalSessionData sessionData, string docId, Page page, int replaceIndex)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                // The old page is removed and a new data-layer page is added at the same position,
                // so the report uses the new page's id.
                dlDoc.Pages.RemoveAt(new[] { replaceIndex });
                IPage dlPage = dlDoc.AddPage(replaceIndex);
                page.UpdateDataLayer(dlPage, reports, Repository);
                reports.Add(reporting => reporting.ReportReplacePage(dlDoc.Id, dlPage.Id));
                return ToResults(dlDoc, new[] { replaceIndex });
            });
        }

        internal BatchEditResults DeletePages(InternalSessionData sessionData, string docId, IEnumerable<int> pageIndexes)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                // Indexes are deduplicated and sorted. The ids are read before removal, because
                // removal shifts the positions.
                var indexes = pageIndexes.Distinct().OrderBy(i => i).ToList();
                var deletedIds = indexes.Select(i => dlDoc.Pages[i].Id).ToList();
                dlDoc.Pages.RemoveAt(indexes);
                // The deleted ids are passed with the session data to
                // BatchManager.RemoveNewPagesFromSessionData, which works on the page ids
                // LicensePages may have recorded.
                BatchManager.RemoveNewPagesFromSessionData(SessionDataManager, sessionData, deletedIds);
                reports.Add(reporting => reporting.ReportDeletePages(dlDoc.Id, deletedIds));

                var results = new BatchEditResults();
                // Each entry is the old index of a remaining page. With 5 pages and [1, 3]
                // deleted, the range 0..4 minus {1, 3} gives [0, 2, 4].
                results.SourceResult.ReorderedPageIndexes.AddRange(Enumerable.Range(0, dlDoc.Pages.Count + indexes.Count).Except(indexes));
                return results;
            });
        }

        /// <summary>
        /// Moves the pages within the document, or into another document of the session.
        /// </summary>
        internal BatchEditResults MovePages(InternalSessionData sessionData, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
        {
            var indexes = pageIndexes.ToList();
            // A null or empty target, or one equal to the source ignoring case, means the move
            // stays within one document.
            if (string.IsNullOrEmpty(toDocId) || string.Equals(docId, toDocId, StringComparison.OrdinalIgnoreCase))
            {
                return EditDocument(sessionData, docId, (dlDoc, reports) =>
                {
                    var movedIds = indexes.Select(i => dlDoc.Pages[i].Id).ToList();
                    // The order of ids is captured before the move, so the old index of each page
                    // can be found afterwards.
                    var order = dlDoc.Pages.Select(p => p.Id).ToList();
                    dlDoc.Pages.Move(indexes, insertIndex);
                    reports.Add(reporting => reporting.ReportMovePages(dlDoc.Id, movedIds));
                    var results = new BatchEditResults();
                    // For each page in its new place, this gives its old index. If the move of
                    // page d (index 3) to 0 leaves the order d, a, b, c, the result is [3, 0, 1,
                    // 2].
                    results.SourceResult.ReorderedPageIndexes.AddRange(dlDoc.Pages.Select(p => order.IndexOf(p.Id)));
                    results.SourceResult.MovedPageIndexes.AddRange(indexes);
                    return results;
                });
            }

            // Both documents are loaded through one base folder instead of EditDocument, so a
            // single save covers the change to both.
            IFolder dlBase = DataLayerManager.GetSessionBaseFolder(sessionData, new List<string> { docId, toDocId });
            try
            {
                IDocument dlDoc = dlBase.FindDocument(docId);
                IDocument toDlDoc = dlBase.FindDocument(toDocId);
                var movedIds = indexes.Select(i => dlDoc.Pages[i].Id).ToList();
                // A negative insertIndex appends to the end of the target document.
                dlDoc.Pages.Move(indexes, toDlDoc, insertIndex < 0 ? toDlDoc.Pages.Count : insertIndex);
                // Both documents are queued for commit before the save.
                sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);
                sessionData.DocIdsToBeCommitted.Add(toDlDoc.Id);
                DataLayerManager.SaveSession(sessionData, dlBase, null, null, null);
                // The move report is written against the source document only, and only after the
                // save has returned.
                Report(sessionData, dlDoc, new List<Action<IGaltarixReporting>> { reporting => reporting.ReportMovePages(dlDoc.Id, movedIds) });

                var results = new BatchEditResults();
                results.SourceResult.MovedPageIndexes.AddRange(indexes);
                // Full documents are returned for both sides, because the indexes in both of them
                // change.
                results.SourceResult.Document = new Document(dlDoc, sessionData.ActivityType);
                results.DestinationResult.Document = new Document(toDlDoc, sessionData.ActivityType);
                return results;
            }
            finally
            {
                // Cleanup gets the base folder that was loaded for the two documents.
                DataLayerManager.Cleanup(sessionData.BatchId, dlBase);
            }
        }

        /// <summary>
        /// Adds copies of the pages (sharing their stored images) to the target document.
        /// </summary>
        internal BatchEditResults CopyPages(InternalSessionData sessionData, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
        {
            var indexes = pageIndexes.ToList();
            List<Page> copies = null;
            List<string> originalIds = null;
            // ReadDocument's return value is not used; the ids and copies leave the lambda through
            // the captured variables.
            ReadDocument(sessionData, docId, dlDoc =>
            {
                originalIds = indexes.Select(i => dlDoc.Pages[i].Id).ToList();
                copies = indexes.Select(i => PageFactory.CreatePage(dlDoc.Pages[i], true, sessionData.ActivityType)).ToList();
                // Copies lose their ids before being added, so they do not carry the ids of the
                // pages they copy.
                copies.ForEach(copy => copy.Id = null);
                return copies;
            });

            // A null target copies within the source document. The empty charge list means
            // AddPages neither checks nor charges the volume.
            var results = AddPages(sessionData, toDocId ?? docId, copies, insertIndex, new List<Page>());
            var newIds = results.SourceResult.PageModifications.Select(m => m.Id).ToList();
            // A further edit of the target is needed to write the copy report, because it needs
            // both the original ids and the new ones.
            EditDocument(sessionData, toDocId ?? docId, (dlDoc, reports) =>
            {
                reports.Add(reporting => reporting.ReportCopyPages(originalIds, newIds, dlDoc.Id));
                return results;
            });
            return results;
        }

        internal BatchEditResults RotatePages(InternalSessionData sessionData, string docId, IList<PageImage> pageImages, RotationType imgRotation, string rendition = null, bool preserveOcrData = false)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                // Throwing inside the edit means the document is not saved and no report is
                // written.
                if (dlDoc.Indivisible)
                {
                    throw new DocumentServicesException(DSErrorCode.UnexpectedEditError, "Document is indivisible. Rotation is impossible");
                }
                var rotatedIds = new List<string>();
                foreach (var pageImage in pageImages)
                {
                    IPage page = dlDoc.Pages[pageImage.Index];
                    // The page index is passed on only for the error message about a missing
                    // rendition.
                    RotatePageImageImpl(Repository, imgRotation, rendition, preserveOcrData, page, pageImage.Index);
                    rotatedIds.Add(page.Id);
                }
                reports.Add(reporting => reporting.ReportRotatePages(dlDoc.Id, rotatedIds));
                return ToResults(dlDoc, pageImages.Select(p => p.Index));
            });
        }

        /// <summary>
        /// Swaps the front and back pages of a sheet: the back page comes first and becomes the
        /// front.
        /// </summary>
        internal BatchEditResults SwapFrontAndBackSides(InternalSessionData sessionData, string docId, string sheetId)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                // Exactly two pages must share the sheet id; the message reports that count.
                List<IPage> sheet = dlDoc.Pages.Where(p => p.SheetId == sheetId).ToList();
                if (sheet.Count != 2)
                {
                    throw new DocumentServicesException(DSErrorCode.DC_DOCUMENT_PAGES_SWAPPED, string.Format("Can't swap because document has {0} sheets", sheet.Count));
                }
                var front = sheet[0];
                var back = sheet[1];
                int frontIndex = dlDoc.Pages.IndexOf(front);
                // The first page of the sheet in document order is taken as the front and moved
                // two places on. With the front at 4 and the back at 5, the back ends up at 4 and
                // the front at 5.
                dlDoc.Pages.Move(frontIndex, frontIndex + 2);
                back.Side = PageSide.Front;
                front.Side = PageSide.Back;
                // Only the back page is reported as moved.
                reports.Add(reporting => reporting.ReportMovePages(dlDoc.Id, new[] { back.Id }));

                var results = new BatchEditResults();
                var positions = Enumerable.Range(0, dlDoc.Pages.Count).ToList();
                positions[frontIndex] = frontIndex + 1;
                positions[frontIndex + 1] = frontIndex;
                // The mapping is the identity with the two sheet positions swapped; each entry
                // gives the old index of the page now at that position.
                results.SourceResult.ReorderedPageIndexes.AddRange(positions);
                return results;
            });
        }

        /// <summary>
        /// Replaces the text, position and confidence of the words given, found by their text
        /// line and their index in it.
        /// </summary>
        internal void UpdateWords(InternalSessionData sessionData, string docId, string pageId, IEnumerable<Word> wordUpdates)
        {
            EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                IPage page = FindPage(dlDoc, pageId);
                // Words are addressed by line index and position within the line; no range check
                // is made here.
                var lines = page.TextLines.ToList();
                foreach (var update in wordUpdates)
                {
                    IWord word = lines[update.LineIndex].Words[update.IndexInTextLine];
                    word.Text = update.Text;
                    word.Left = update.Left;
                    word.Top = update.Top;
                    word.Width = update.Width;
                    word.Height = update.Height;
                    word.Confidence = update.Confidence;
                }
                // Text lines are updated once, after all the word changes.
                page.UpdateTextLines();
                // The result is unused; EditDocument needs a value to return.
                return true;
            });
        }

        #endregion

        #region Rejection

        internal void RejectPage(InternalSessionData sessionData, string docId, string pageId, string rejectionNote)
        {
            EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                page.Reject(rejectionNote);
                // RejectedByFailure is set to false whatever its earlier value.
                page.RejectedByFailure = false;
                // Tracking history is cleared after the rejection, before the document is saved.
                DocumentManager.ClearTrackingHistory(dlDoc);
                reports.Add(reporting => reporting.ReportRejectPage(dlDoc.Id, page.Id, rejectionNote));
                return true;
            });
        }

        internal void UnrejectPage(InternalSessionData sessionData, string docId, string pageId)
        {
            EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                page.Unreject();
                page.RejectedByFailure = false;
                DocumentManager.ClearTrackingHistory(dlDoc);
                reports.Add(reporting => reporting.ReportUnrejectPage(dlDoc.Id, page.Id));
                return true;
            });
        }

        internal BatchEditResults RejectPages(InternalSessionData sessionData, string docId, IEnumerable<int> pageIndexes, string rejectionNote)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                foreach (int pageIndex in pageIndexes)
                {
                    IPage page = dlDoc.Pages[pageIndex];
                    page.Reject(rejectionNote);
                    page.RejectedByFailure = false;
                    // The page is declared inside the loop, so each report action captures its own
                    // page.
                    reports.Add(reporting => reporting.ReportRejectPage(dlDoc.Id, page.Id, rejectionNote));
                }
                DocumentManager.ClearTrackingHistory(dlDoc);
                // pageIndexes is enumerated again here, so a lazy sequence passed in is evaluated
                // a second time.
                return ToResults(dlDoc, pageIndexes);
            });
        }

        internal BatchEditResults UnrejectPages(InternalSessionData sessionData, string docId, IEnumerable<int> pageIndexes)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                foreach (int pageIndex in pageIndexes)
                {
                    IPage page = dlDoc.Pages[pageIndex];
                    page.Unreject();
                    page.RejectedByFailure = false;
                    reports.Add(reporting => reporting.ReportUnrejectPage(dlDoc.Id, page.Id));
                }
                DocumentManager.ClearTrackingHistory(dlDoc);
                return ToResults(dlDoc, pageIndexes);
            });
        }

        #endregion

        #region Annotations

        internal StickyNote CreateAnnotation(InternalSessionData sessionData, string docId, string pageId, StickyNote annotation)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                // A new annotation is created on the page and filled from the given note, and the
                // result is rebuilt from the data-layer annotation.
                IAnnotation dlAnnotation = annotation.UpdateDataLayer(page.CreateAnnotation());
                reports.Add(reporting => reporting.ReportAnnotatePage(dlDoc.Id, page.Id));
                return new StickyNote(dlAnnotation);
            });
        }

        internal StickyNote SaveAnnotation(InternalSessionData sessionData, string docId, string pageId, int annotationIndex, StickyNote annotation)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                // The annotation is looked up by index directly, with no range check here.
                IAnnotation dlAnnotation = annotation.UpdateDataLayer(page.Annotations[annotationIndex]);
                reports.Add(reporting => reporting.ReportAnnotatePage(dlDoc.Id, page.Id));
                return new StickyNote(dlAnnotation);
            });
        }

        /// <summary>
        /// False when the page has no annotation at the index.
        /// </summary>
        internal bool DeleteAnnotation(InternalSessionData sessionData, string docId, string pageId, int annotationIndex)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                if (annotationIndex < 0 || annotationIndex >= page.Annotations.Count)
                {
                    // Returning false still lets EditDocument save the document, but no report is
                    // queued.
                    return false;
                }
                page.Annotations.RemoveAt(annotationIndex);
                reports.Add(reporting => reporting.ReportDeleteAnnotation(dlDoc.Id, page.Id));
                return true;
            });
        }

        #endregion

        #region Renditions

        /// <summary>
        /// The rendition's image by its id, else by its name on the page; null when neither is
        /// found.
        /// </summary>
        internal Stream GetPageRendition(InternalSessionData sessionData, string docId, string pageId, string imageId, string renditionName, out string mimeType, string desiredFormat = null)
        {
            // An image id is tried first. When it is empty or not found, the rendition is looked
            // up by name, but only when both the document id and the page id are non-blank.
            IBinaryData renditionData = !string.IsNullOrEmpty(imageId) ? Repository.BinaryStorage.Find(imageId) : null;
            if (renditionData == null && !string.IsNullOrWhiteSpace(docId) && !string.IsNullOrWhiteSpace(pageId))
            {
                renditionData = ReadDocument(sessionData, docId, dlDoc =>
                {
                    IRendition rendition;
                    // A missing page throws from FindPage, while a missing rendition gives null.
                    return FindPage(dlDoc, pageId).Renditions.TryGetValue(renditionName, out rendition) ? rendition.Data : null;
                });
            }
            // PNG is the default MIME type. It stays PNG when no data is found and null is
            // returned; otherwise GetImage overwrites it through its out parameter.
            mimeType = MimeType.Png.ContentType;
            return renditionData != null ? ImageManager.GetImage(renditionData, out mimeType, false, -1, -1, desiredFormat) : null;
        }

        internal Rendition GetPageRenditionInfo(InternalSessionData sessionData, string docId, string pageId, string renditionName)
        {
            return ReadDocument(sessionData, docId, dlDoc => Page.GetPageRendition(FindPage(dlDoc, pageId), renditionName));
        }

        internal IList<Page> GetDocumentRenditionsInfo(InternalSessionData sessionData, string docId)
        {
            return ReadDocument(sessionData, docId, dlDoc => (IList<Page>)PageFactory.CreatePages(dlDoc.Pages.ToList(), false, sessionData.ActivityType));
        }

        /// <summary>
        /// Stores the image as the page's rendition of that name, replacing an earlier one.
        /// </summary>
        internal Rendition SavePageRendition(InternalSessionData sessionData, string docId, string pageId, string renditionName, string mimeType, Stream imageStream)
        {
            return EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                // The image info is extracted before the stream is stored, so the same stream is
                // read twice.
                var info = ImageManager.ExtractImageInfo(imageStream);
                IBinaryData data = ImageManager.StoreImageToRepository(Repository, imageStream, mimeType, false);
                // SetRendition's result is wrapped for the caller.
                return new Rendition(page.SetRendition(renditionName, data, info.Size, info.HorzRes, info.VertRes));
            });
        }

        internal void DeletePageRendition(InternalSessionData sessionData, string docId, string pageId, string renditionName)
        {
            EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                FindPage(dlDoc, pageId).DeleteRendition(renditionName);
                return true;
            });
        }

        /// <summary>
        /// Makes the rendition's image the page's image, with a new thumbnail.
        /// </summary>
        internal void SetPageSourceImageFromRendition(InternalSessionData sessionData, string docId, string pageId, string renditionName)
        {
            EditDocument(sessionData, docId, (dlDoc, reports) =>
            {
                var page = FindPage(dlDoc, pageId);
                IRendition rendition;
                if (!page.Renditions.TryGetValue(renditionName, out rendition))
                {
                    // A missing rendition throws PAGE_NOT_FOUND, naming the page id and the
                    // rendition.
                    throw new DocumentServicesException(DSErrorCode.PAGE_NOT_FOUND, string.Format("Page '{0}' has no rendition '{1}'", pageId, renditionName));
                }
                // The page takes the rendition's data, size and resolution; the rendition itself
                // stays on the page.
                page.SourceFile = rendition.Data;
                page.Size = rendition.Size;
                page.HorizontalResolution = rendition.HorizontalResolution;
                page.VerticalResolution = rendition.VerticalResolution;
                using (var original = Utils.ToSeekableStream(rendition.Data.Download(), out _))
                {
                    // The thumbnail is rebuilt from the rendition's image.
                    CreateAndSaveThumbnailToPage(Repository, page, original);
                }
                return true;
            });
        }

        #endregion
    }
}
