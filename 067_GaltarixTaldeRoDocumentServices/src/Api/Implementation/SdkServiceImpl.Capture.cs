/*
 * Implements the SDK operations that capture processing uses, over the service's current data
 * accessor. Most members define a document or folder operation on DataAccessor (optionally with
 * validation, reporting or read-only mode), run a lambda on the loaded object inside it and return
 * what the lambda captured or returned. Page masks are DataContract-serialized XML in each page's
 * "PageMasks" text extension; ReadPageMasks and WritePageMasks are the only code here that reads
 * or writes it, and UpdatePageMasks writes back only when its change callback reports a change.
 * Image calls fetch page images through Atomic.GetImage, paint masks or notes with ImageFile, then
 * convert, rotate or combine them into one stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.DataLayer.Imaging.PDF;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Document;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;

using Document = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using PageMask = Galtarix.CEBPM.ThinClient.DocumentServices.PageMask;
using Word = Galtarix.CEBPM.ThinClient.DocumentServices.Word;
using ThinClientDocumentServices = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServices;
using IncludeAnnotationOption = DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption;
using IStreamProvider = Galtarix.CEBPM.ThinClient.DocumentServices.IStreamProvider;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    /// <summary>
    /// The SDK operations the capture document processor uses: searches, handler variants of the
    /// field updates, lock status, page masks (kept per page in the "PageMasks" text extension),
    /// masked images and document files.
    /// </summary>
    internal partial class SdkServiceImpl
    {
        /// <summary>
        /// Name of the per-page text extension that holds the serialized List&lt;PageMask&gt;; a
        /// missing or empty value reads as no masks.
        /// </summary>
        private const string PageMasksExtensionName = "PageMasks";

        // The binary extension that holds a document's generated PDF.
        private const string PdfRepresentationExtensionName = "Galtarix.CEBPM.PdfRepresentation";

        // The text extension that holds the bookmarks of a document's XML representation.
        private const string PdfBookmarksExtensionName = "PdfBookmarks";

        /// <summary>
        /// Sums the byte length of every Contents value in the BlobStorage table, cast to bigint so
        /// a large total is not limited to int; isnull turns the NULL sum of an empty table into 0.
        /// </summary>
        private const string BlobStorageSizeCommand = "Select isnull(sum(cast(datalength(Contents) as bigint)), 0) from [dbo].[BlobStorage]";

        #region Searches

        /// <summary>
        /// Filters in memory and returns matches in the repository's result order; MaxResults stops
        /// the scan early, so with MaxResults 10 only as many results are read as it takes to find
        /// 10 matches.
        /// </summary>
        public IEnumerable<Folder> SearchFolders(FolderSearchCriteria criteria)
        {
            // A null criteria object is rejected before the repository is asked.
            if (criteria == null)
            {
                throw new ArgumentNullException("criteria");
            }

            // The repository filters on the last access date; the other criteria are applied here.
            var result = DataAccessor.GetRepository().SearchFolder(new FolderSearchParameter { UnchangedSince = criteria.LastAccessedAtTo ?? DateTime.MaxValue });
            var folders = new List<Folder>();
            // The loop ends at the result count or once MaxResults folders are collected;
            // MaxResults 0 returns an empty list without reading any result.
            for (int i = 0; i < result.Count && (!criteria.MaxResults.HasValue || folders.Count < criteria.MaxResults.Value); i++)
            {
                IFolder folder = result.GetResult(i);
                // Every condition must hold and each unset criterion passes. Type id and type name
                // compare case-insensitively, and a folder without a folder type fails any type
                // criterion. LastAccessedAtTo is not checked again here, and
                // SearchInRootFoldersOnly set to true keeps only folders whose ParentFolderId is
                // null.
                if (InRange(folder.CreatedAt, criteria.CreatedAtFrom, criteria.CreatedAtTo)
                    && InRange(folder.LastAccessedAt, criteria.LastAccessedAtFrom, null)
                    && (criteria.SearchInRootFoldersOnly != true || folder.ParentFolderId == null)
                    && (string.IsNullOrEmpty(criteria.FolderTypeId) || (folder.FolderType != null && string.Equals(folder.FolderType.Id, criteria.FolderTypeId, StringComparison.OrdinalIgnoreCase)))
                    && (string.IsNullOrEmpty(criteria.FolderTypeName) || (folder.FolderType != null && string.Equals(folder.FolderType.Name, criteria.FolderTypeName, StringComparison.OrdinalIgnoreCase)))
                    && (!criteria.FolderTypeVersion.HasValue || (folder.FolderType != null && folder.FolderType.Version == criteria.FolderTypeVersion.Value)))
                {
                    // Each matching repository folder is wrapped in the thin-client Folder type
                    // that callers receive.
                    folders.Add(new Folder(folder));
                }
            }

            return folders;
        }

        /// <summary>
        /// The same scan as SearchFolders, with page-count bounds in place of the root-only flag
        /// and document types in place of folder types.
        /// </summary>
        public IEnumerable<Document> SearchDocuments(DocumentSearchCriteria criteria)
        {
            if (criteria == null)
            {
                throw new ArgumentNullException("criteria");
            }

            var result = DataAccessor.GetRepository().SearchDocument(new DocumentSearchParameter { UnchangedSince = criteria.LastAccessedAtTo ?? DateTime.MaxValue });
            var documents = new List<Document>();
            for (int i = 0; i < result.Count && (!criteria.MaxResults.HasValue || documents.Count < criteria.MaxResults.Value); i++)
            {
                IDocument document = result.GetResult(i);
                // The page count is read once per document for both page bounds; e.g.
                // NumberOfPagesFrom 2 and NumberOfPagesTo 5 keep a 3-page document and drop a
                // 6-page one, with both bounds inclusive.
                int pageCount = document.Pages.Count;
                if (InRange(document.CreatedAt, criteria.CreatedAtFrom, criteria.CreatedAtTo)
                    && InRange(document.LastAccessedAt, criteria.LastAccessedAtFrom, null)
                    && (!criteria.NumberOfPagesFrom.HasValue || pageCount >= criteria.NumberOfPagesFrom.Value)
                    && (!criteria.NumberOfPagesTo.HasValue || pageCount <= criteria.NumberOfPagesTo.Value)
                    && (string.IsNullOrEmpty(criteria.DocumentTypeId) || (document.DocumentType != null && string.Equals(document.DocumentType.Id, criteria.DocumentTypeId, StringComparison.OrdinalIgnoreCase)))
                    && (string.IsNullOrEmpty(criteria.DocumentTypeName) || (document.DocumentType != null && string.Equals(document.DocumentType.Name, criteria.DocumentTypeName, StringComparison.OrdinalIgnoreCase)))
                    && (!criteria.DocumentTypeVersion.HasValue || (document.DocumentType != null && document.DocumentType.Version == criteria.DocumentTypeVersion.Value)))
                {
                    // Each match is wrapped with the accessor's current activity type and the
                    // service's document loading options.
                    documents.Add(new Document(document, DataAccessor.ContextInfo.ActivityType, GetDocumentLoadingOptions(), true));
                }
            }

            return documents;
        }

        /// <summary>
        /// Tests a value against an optional range. With neither bound set, any value passes, even
        /// null; with any bound set, a null value fails. Both bounds are inclusive, e.g. with only
        /// from set, a value equal to from passes and one a tick earlier fails.
        /// </summary>
        private static bool InRange(DateTime? value, DateTime? from, DateTime? to)
        {
            if (!from.HasValue && !to.HasValue)
            {
                return true;
            }

            return value.HasValue && (!from.HasValue || value.Value >= from.Value) && (!to.HasValue || value.Value <= to.Value);
        }

        #endregion

        #region Folder and document editing

        /// <summary>
        /// A subfolder, or any folder when allowRootFolderSplit is false, goes to the two-argument
        /// SplitFolder overload. Only a root folder with the flag set runs the operation below,
        /// whose validation requires index to pass IsPositive.
        /// </summary>
        public string SplitFolder(string folderId, int index, bool allowRootFolderSplit)
        {
            IFolderInfo folderInfo = DataAccessor.GetFolderInformation(folderId);
            // Throws through the folder scope check when no folder information was found, before
            // ParentFolderId is read.
            ApiBuilder.FolderScope<string>.CheckFolderIsFound(folderInfo, folderId);
            if (folderInfo.ParentFolderId != null || !allowRootFolderSplit)
            {
                return SplitFolder(folderId, index);
            }

            // A root folder is split into a new root folder of the same type that takes the
            // documents from index on.
            return DataAccessor.DefineFolderOperation<string>(DSErrorCode.SplitFolder, "SplitFolder for root folder id ='{0}' at index {1}.", folderId, index)
                .WithValidation(check => { check.Parameter(index, "index").IsPositive(); })
                .ProcessFolder(folderId, folder =>
                    {
                        // Split on the loaded folder returns the new folder, and the new folder's
                        // id is the operation's result.
                        IFolder newFolder = folder.Split(index);
                        return newFolder.Id;
                    })
                .Run();
        }

        /// <summary>
        /// targetDocId is passed by ref, so Atomic.CopyDocument can replace it, but only Atomic's
        /// return value reaches the caller.
        /// </summary>
        public string CopyDocument(string srcDocId, string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions)
        {
            // In a batch, the caller's type XML map, which the batch accessor put on the session, not the one cached at LoadBatch.
            Info.DocumentTypeXmlMap = (DataAccessor as Galtarix.TaldeRo.DocumentServices.Context.Implementation.BatchDataAccessor)?.Session.DocumentTypeXmlMap ?? Info.DocumentTypeXmlMap;
            // Info is updated first so that Atomic sees the chosen type map; for a non-batch
            // accessor the ?? keeps the map Info already has.
            return Atomic.CopyDocument(Info, srcDocId, ref targetDocId, fieldNames, copyOptions);
        }

        /// <summary>
        /// The handler brackets the whole update: BeforeChangeHandler runs once before the first
        /// field and AfterChangeHandler once after the last. The handler and either callback may be
        /// null.
        /// </summary>
        public void UpdateFolderPropertyValues(string folderId, IEnumerable<FieldIdentityValuePair> fields, FolderSdkHandler handler)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.UpdateFolderPropertyValues,
                                                     "UpdateFolderPropertyValues for folder id ='{0}'.", folderId)
                .WithValidation(check => { check.Parameter(fields, "fields").IsNotNull(); })
                .ProcessFolder(folderId, folder =>
                    {
                        handler?.BeforeChangeHandler?.Invoke(folder);
                        // Fields are applied one at a time in enumeration order; fields was
                        // already checked for null by the validation step.
                        foreach (FieldIdentityValuePair field in fields)
                        {
                            FolderManager.UpdateFolderPropertyValue(folder, field.FieldIdentity, field.Value, field.Text);
                        }

                        handler?.AfterChangeHandler?.Invoke(folder);
                    })
                .Run();
        }

        /// <summary>
        /// The same handler bracketing as the folder variant, but this operation runs WithReporting
        /// and uses the document's property update logic.
        /// </summary>
        public void UpdateDocumentPropertyValues(string docId, IEnumerable<FieldIdentityValuePair> fields, DocumentSdkHandler handler)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentPropertyValue,
                                                       "UpdateDocumentPropertyValues for doc id ='{0}'.", docId)
                .WithReporting()
                .WithValidation(check => { check.Parameter(fields, "fields").IsNotNull(); })
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        handler?.BeforeChangeHandler?.Invoke(doc);
                        foreach (FieldIdentityValuePair field in fields)
                        {
                            // Each value is applied together with its text through DocumentLogic.
                            DocumentLogic.UpdateDocumentPropertyValue(doc, field.FieldIdentity, field.Value, field.Text);
                        }

                        handler?.AfterChangeHandler?.Invoke(doc);
                    })
                .Run();
        }

        /// <summary>
        /// All the field properties are set in one FieldManager call on the folder's field
        /// collection, between the two handler callbacks.
        /// </summary>
        public void UpdateFolderFieldProperties(string folderId, IEnumerable<FieldProperties> fieldProperties, FolderSdkHandler handler)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.UpdateFolderFieldProperties,
                                                    "Set folder field properties for folder with id '{0}'.", folderId)
                .WithValidation(check => { check.Parameter(fieldProperties, "fieldProperties").IsNotNull(); })
                .ProcessFolder(folderId, f =>
                    {
                        handler?.BeforeChangeHandler?.Invoke(f);
                        FieldManager.SetFieldProperties(f.Fields, fieldProperties);
                        handler?.AfterChangeHandler?.Invoke(f);
                    })
                .Run();
        }

        /// <summary>
        /// With withoutReporting true the operation is built without reporting; otherwise it is
        /// replaced by the builder that WithReporting returns before the validation and processing
        /// are chained on.
        /// </summary>
        public void UpdateDocumentFieldProperties(string docId, IEnumerable<FieldProperties> fieldProperties, bool withoutReporting, DocumentSdkHandler handler)
        {
            var operation = DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentFieldProperties,
                                                    "Set document field properties for document with id '{0}'.", docId);
            if (!withoutReporting)
            {
                // The returned builder is kept so that reporting applies to the chain below.
                operation = operation.WithReporting();
            }

            operation
                .WithValidation(check => { check.Parameter(fieldProperties, "fieldProperties").IsNotNull(); })
                .ProcessDocument(docId, doc =>
                    {
                        handler?.BeforeChangeHandler?.Invoke(doc);
                        FieldManager.SetFieldProperties(doc.Fields, fieldProperties);
                        handler?.AfterChangeHandler?.Invoke(doc);
                    })
                .Run();
        }

        #endregion

        #region Values of loaded objects

        /// <summary>
        /// Works on a document the caller has already loaded, without defining an operation; the
        /// result is null when GetDocumentProperty finds no property for the identity.
        /// </summary>
        public object GetDocumentPropertyValue(IDocument document, FieldIdentity fieldIdentity)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> dlFields = null;
            // dlFields is passed by ref, starting as null, and is not read after the call.
            PropertyData property = DocumentLogic.GetDocumentProperty(document, fieldIdentity, ref dlFields);
            return property != null ? property.Value : null;
        }

        /// <summary>
        /// Maps each property FolderManager returns to its Value, with null where the property
        /// itself is null, and keeps FolderManager's order.
        /// </summary>
        public object[] GetFolderPropertyValues(IFolder folder, IEnumerable<FieldIdentity> fieldIdentities)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            return FolderManager.GetFolderProperties(folder, fieldIdentities).Select(p => p != null ? p.Value : null).ToArray();
        }

        /// <summary>
        /// Builds one request, the table field's identity with a single system property pair whose
        /// value is null, and returns the first FieldProperties that comes back.
        /// </summary>
        public FieldProperties GetTableFieldColumns(IFieldCollection fields, string fieldId)
        {
            if (fields == null)
            {
                throw new ArgumentNullException("fields");
            }

            // The table columns are read through the same system property as GetTableFieldColumns(docId, fieldId).
            return FieldManager.GetFieldProperties(fields, new List<FieldProperties>
                {
                    new FieldProperties(new FieldIdentity(fieldId, -1, -1),
                        new List<FieldIdentitySystemPropertyPair> { new FieldIdentitySystemPropertyPair(new FieldIdentity("4763DADC52F6446BB1F7D9313829C57F", -1, -1), null) })
                }).First();
        }

        #endregion

        /// <summary>
        /// Stores both forms of the validation results on the object. A null text is replaced by
        /// the NO_TEXT_VALIDATION_RESULTS value, and a null stream is passed on as null.
        /// </summary>
        public void SaveFieldValidationResults(IExtendedData dataObject, Stream validationResults, string textValidationResults)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            if (validationResults != null)
            {
                // The stream is rewound so it is stored from its start even if the caller left the
                // position at the end; Seek needs a seekable stream.
                validationResults.Seek(0, SeekOrigin.Begin);
            }

            dataObject.SetBinaryExtension(ThinClientDocumentServices.VALIDATION_RESULTS_EXT, validationResults);
            dataObject.SetTextExtension(ThinClientDocumentServices.TEXT_VALIDATION_RESULTS_EXT,
                textValidationResults ?? ThinClientDocumentServices.NO_TEXT_VALIDATION_RESULTS);
        }

        #region Locks and reporting

        /// <summary>
        /// With includeHierarchy, the documents and subfolders of each folder are reported too.
        /// </summary>
        public IEnumerable<LockedItem> GetItemsLockStatus(IEnumerable<string> docIds, IEnumerable<string> folderIds, bool includeHierarchy)
        {
            // Null id lists count as empty. Copies are made because the hierarchy walk adds to
            // these lists.
            var allDocIds = new List<string>(docIds ?? Enumerable.Empty<string>());
            var allFolderIds = new List<string>(folderIds ?? Enumerable.Empty<string>());
            if (includeHierarchy)
            {
                // Breadth-first walk from the given folders; a subfolder is queued only if it is
                // not already listed, so each folder is visited once. Example: with folders {A},
                // where A holds doc d1 and subfolder B, and B holds doc d2, the result is docs
                // {d1, d2} and folders {A, B}.
                var pending = new Queue<string>(allFolderIds);
                while (pending.Count > 0)
                {
                    IFolderInfo info = DataAccessor.GetRepository().GetFolderInformation(pending.Dequeue());
                    // A folder id the repository does not know is skipped instead of failing the
                    // call.
                    if (info == null)
                    {
                        continue;
                    }

                    // Ids that are already listed, whether from the caller or from an earlier
                    // folder, are not added again; Contains scans the whole list for each id.
                    allDocIds.AddRange(info.DocumentIds.Where(id => !allDocIds.Contains(id)));
                    foreach (string subfolderId in info.SubfolderIds.Where(id => !allFolderIds.Contains(id)))
                    {
                        allFolderIds.Add(subfolderId);
                        pending.Enqueue(subfolderId);
                    }
                }
            }

            // Atomic gets the expanded lists; without includeHierarchy these are just the caller's
            // ids, including unknown ones.
            return Atomic.GetItemsLockStatus(Info, allDocIds, allFolderIds);
        }

        /// <summary>
        /// Reports each exported document; with completeProcessing the last one closes the batch
        /// reporting session. The start time is the start of the export.
        /// </summary>
        public void ReportExportDocuments(IEnumerable<ReportingExportData> exportData, bool completeProcessing, DateTime startTime)
        {
            if (exportData == null)
            {
                throw new ArgumentNullException("exportData");
            }

            // The input is materialized once so that the last item can be found by index.
            IList<ReportingExportData> items = exportData.ToList();
            CommonInfo info = Info;
            for (int i = 0; i < items.Count; i++)
            {
                // Each call gets the CommonInfo the previous call returned, and a null return
                // keeps the last one. Only the last item passes true, and only when
                // completeProcessing is set; e.g. three items give false, false, true.
                info = Atomic.ReportExportDocument(info, items[i].DocumentId, items[i].ConnectorName, items[i].DocumentExportedId,
                    completeProcessing && i == items.Count - 1) ?? info;
            }
        }

        #endregion

        #region Page masks

        /// <summary>
        /// Masks the field's own rectangle on the page. The result is false, and nothing is
        /// written, when the field is missing, lies on another page or has no positive width or
        /// height.
        /// </summary>
        public bool AddPageMaskForField(string docId, int pageIndex, string fieldName, int color)
        {
            return UpdatePageMasks(docId, pageIndex, (doc, page, masks) =>
                {
                    // The field is looked up by name on the document, not on the page; the page
                    // check follows.
                    IField field = doc.Fields[fieldName];
                    if (field == null || field.PageIndex != pageIndex || field.Width <= 0 || field.Height <= 0)
                    {
                        return false;
                    }

                    // The mask takes the field's coordinates, so it covers exactly the field's
                    // box.
                    masks.Add(NewMask(docId, page, field.Left, field.Top, field.Width, field.Height, color));
                    return true;
                });
        }

        /// <summary>
        /// right and bottom are edges, so width is right - left; e.g. (10, 20, 110, 70) gives a 100
        /// by 50 mask at (10, 20). An empty or inverted region returns false without touching the
        /// document.
        /// </summary>
        public bool AddPageMaskForRegion(string docId, int pageIndex, int left, int top, int right, int bottom, int color)
        {
            if (right <= left || bottom <= top)
            {
                return false;
            }

            return UpdatePageMasks(docId, pageIndex, (doc, page, masks) =>
                {
                    masks.Add(NewMask(docId, page, left, top, right - left, bottom - top, color));
                    return true;
                });
        }

        /// <summary>
        /// Removes the masks that intersect the region and returns how many were removed.
        /// </summary>
        public int RemovePageMasks(string docId, int pageIndex, int left, int top, int right, int bottom)
        {
            // The count is captured by the lambda so it can be returned after Run.
            int removed = 0;
            // FromLTRB builds the region from its edges. IntersectsWith needs overlapping area, so
            // a mask that only touches the region's edge is kept.
            var region = Rectangle.FromLTRB(left, top, right, bottom);
            UpdatePageMasks(docId, pageIndex, (doc, page, masks) =>
                {
                    removed = masks.RemoveAll(m => region.IntersectsWith(new Rectangle(m.Left, m.Top, m.Width, m.Height)));
                    // true is returned only when something was removed, so the extension is not
                    // rewritten without a change.
                    return removed > 0;
                });
            return removed;
        }

        /// <summary>
        /// Returns whether the page had any masks; the extension is rewritten, and so removed, only
        /// in that case.
        /// </summary>
        public bool RemoveAllPageMasks(string docId, int pageIndex)
        {
            return UpdatePageMasks(docId, pageIndex, (doc, page, masks) =>
                {
                    bool any = masks.Count > 0;
                    masks.Clear();
                    return any;
                });
        }

        /// <summary>
        /// A read-only operation; GetPage throws ArgumentOutOfRangeException for an index outside
        /// the document's pages.
        /// </summary>
        public IList<PageMask> GetAllPageMasks(string docId, int pageIndex)
        {
            return DataAccessor.DefineDocumentOperation<IList<PageMask>>(DSErrorCode.GetPageProperties, "GetAllPageMasks for doc id ='{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc => ReadPageMasks(GetPage(doc, pageIndex)))
                .Run();
        }

        /// <summary>
        /// The words of the page that lie under a mask.
        /// </summary>
        public IList<Word> GetAllMaskedWords(string docId, int pageIndex)
        {
            // A word is kept if its box overlaps at least one mask's box; words that only touch a
            // mask's edge are left out.
            return DataAccessor.DefineDocumentOperation<IList<Word>>(DSErrorCode.GetPageProperties, "GetAllMaskedWords for doc id ='{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc =>
                    {
                        IPage page = GetPage(doc, pageIndex);
                        // The mask rectangles are built once, before the words are tested.
                        List<Rectangle> masks = ReadPageMasks(page).Select(m => new Rectangle(m.Left, m.Top, m.Width, m.Height)).ToList();
                        // The page's text lines are split into words tagged with pageIndex; the
                        // cast makes the lambda's result match the operation's IList<Word> type.
                        return (IList<Word>)Page.ToWords(page.LoadTextLines(), pageIndex)
                            .Where(w => masks.Any(m => m.IntersectsWith(new Rectangle(w.Left, w.Top, w.Width, w.Height))))
                            .ToList();
                    })
                .Run();
        }

        /// <summary>
        /// Keys are zero-based page indexes and pages without masks get no entry, e.g. a 5-page
        /// document with masks on pages 0 and 3 yields two entries.
        /// </summary>
        public Dictionary<int, PageRectangles> GetPageMasks(string docId)
        {
            return DataAccessor.DefineDocumentOperation<Dictionary<int, PageRectangles>>(DSErrorCode.GetPageProperties, "GetPageMasks for doc id ='{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc =>
                    {
                        var result = new Dictionary<int, PageRectangles>();
                        for (int index = 0; index < doc.Pages.Count; index++)
                        {
                            IList<PageMask> masks = ReadPageMasks(doc.Pages[index]);
                            if (masks.Count > 0)
                            {
                                var rectangles = new PageRectangles();
                                // PageRectangleData takes top before left and height before width,
                                // and its last argument here is null.
                                rectangles.AddRange(masks.Select(m => new PageRectangleData(index, m.Top, m.Left, m.Height, m.Width, m.Color, null)));
                                result[index] = rectangles;
                            }
                        }

                        return result;
                    })
                .Run();
        }

        /// <summary>
        /// The page image with its masks painted over it, in the requested size and format.
        /// </summary>
        public Stream GetMaskedPageImage(string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null)
        {
            // Masks are read in a read-only operation first; a pageId not in the document gives a
            // null page and so an empty mask list.
            IList<PageMask> masks = DataAccessor.DefineDocumentOperation<IList<PageMask>>(DSErrorCode.GetPageProperties, "GetMaskedPageImage for doc id ='{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc => ReadPageMasks(doc.Pages.FirstOrDefault(p => p.Id == pageId)))
                .Run();

            // The page image is fetched at its own size and format so that the masks are painted
            // before any resizing or conversion; this sets mimeType to the source type.
            Stream image = Atomic.GetImage(Info, docId, pageId, out mimeType, -1, -1, null);
            // Without masks, the first image is dropped and Atomic is asked again with the
            // requested size and format, so it does the conversion itself.
            if (masks.Count == 0)
            {
                image.Dispose();
                return Atomic.GetImage(Info, docId, pageId, out mimeType, desiredWidth, desiredHeight, desiredFormat);
            }

            // The masked image is saved in the source image's format, which comes from the
            // mimeType of the first GetImage.
            var output = new MemoryStream();
            using (image)
            using (var imageFile = new ImageFile(image))
            using (ImageFile masked = imageFile.MaskImage(masks.Select(m => new MaskArea(m.Left, m.Top, m.Width, m.Height, m.Color))))
            {
                masked.Save(output, Utils.ToRepositoryImageFormat(mimeType));
            }

            // Rewound so the converter or the caller reads the image from its start.
            output.Position = 0;
            // Converts only when a size or a format was asked for. A Size is passed only when both
            // dimensions are positive, e.g. 800 by -1 passes null.
            if (desiredWidth > 0 || desiredHeight > 0 || !string.IsNullOrEmpty(desiredFormat))
            {
                string sourceMimeType = mimeType;
                // mimeType is set for the caller to the MIME type of the desired format, or kept
                // as the source's type when no format is named.
                mimeType = string.IsNullOrEmpty(desiredFormat) ? sourceMimeType : Utils.ToMimeType(desiredFormat);
                return Atomic.ConvertImage(output, mimeType, false, desiredWidth > 0 && desiredHeight > 0 ? new Size(desiredWidth, desiredHeight) : (Size?)null);
            }

            return output;
        }

        /// <summary>
        /// The shared write path for masks: the page's masks are loaded into a mutable list, change
        /// edits it and returns whether it did, and the list is written back only on true. changed
        /// is captured so the result survives Run.
        /// </summary>
        private bool UpdatePageMasks(string docId, int pageIndex, Func<IDocument, IPage, List<PageMask>, bool> change)
        {
            bool changed = false;
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdatePageMasks, "Update page masks for doc id ='{0}' and page {1}.", docId, pageIndex)
                .ProcessDocument(docId, doc =>
                    {
                        IPage page = GetPage(doc, pageIndex);
                        List<PageMask> masks = ReadPageMasks(page).ToList();
                        changed = change(doc, page, masks);
                        if (changed)
                        {
                            WritePageMasks(page, masks);
                        }
                    })
                .Run();
            return changed;
        }

        /// <summary>
        /// Checks a zero-based index against the page count, e.g. a 3-page document accepts 0 to 2
        /// and rejects -1 and 3.
        /// </summary>
        private static IPage GetPage(IDocument doc, int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= doc.Pages.Count)
            {
                throw new ArgumentOutOfRangeException("pageIndex");
            }

            return doc.Pages[pageIndex];
        }

        /// <summary>
        /// Each new mask gets a fresh Guid, and ImageId is the page's source file id, or null
        /// without a source file. The color is a 32-bit ARGB value, e.g. unchecked((int)0xFFFF0000)
        /// is opaque red.
        /// </summary>
        private static PageMask NewMask(string docId, IPage page, int left, int top, int width, int height, int color)
        {
            return new PageMask
            {
                MaskId = Guid.NewGuid(),
                DocId = docId,
                PageId = page.Id,
                ImageId = page.SourceFile != null ? page.SourceFile.Id : null,
                Left = left,
                Top = top,
                Width = width,
                Height = height,
                Color = Color.FromArgb(color)
            };
        }

        /// <summary>
        /// A null page or an empty extension yields a new empty list that callers can add to.
        /// Otherwise the XML is read with the same serializer type that WritePageMasks writes.
        /// </summary>
        private static IList<PageMask> ReadPageMasks(IPage page)
        {
            string xml = page != null ? page.GetTextExtension(PageMasksExtensionName) : null;
            if (string.IsNullOrEmpty(xml))
            {
                return new List<PageMask>();
            }

            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                return (List<PageMask>)new DataContractSerializer(typeof(List<PageMask>)).ReadObject(reader);
            }
        }

        /// <summary>
        /// An empty list removes the extension by setting it to null instead of storing an empty
        /// list; ReadPageMasks treats both the same.
        /// </summary>
        private static void WritePageMasks(IPage page, List<PageMask> masks)
        {
            if (masks.Count == 0)
            {
                page.SetTextExtension(PageMasksExtensionName, null);
                return;
            }

            var text = new StringBuilder();
            // The writer is disposed before the builder is read, so all of the XML is flushed into
            // it.
            using (var writer = XmlWriter.Create(text))
            {
                new DataContractSerializer(typeof(List<PageMask>)).WriteObject(writer, masks);
            }

            page.SetTextExtension(PageMasksExtensionName, text.ToString());
        }

        #endregion

        #region Retention, completion and annotation entities

        /// <summary>
        /// Folders without document ids are skipped; each other folder is passed with its root
        /// folder id to the two-argument DeleteFolderDocuments. The result lists the document ids
        /// as the caller gave them.
        /// </summary>
        public DeletedObjectsInfo DeleteFolderDocuments(IEnumerable<FolderRetentionData> folders)
        {
            if (folders == null)
            {
                throw new ArgumentNullException("folders");
            }

            var deleted = new DeletedObjectsInfo();
            foreach (FolderRetentionData folder in folders)
            {
                // A null DocumentIds counts as empty, and the list is materialized once for both
                // the delete and the result.
                List<string> docIds = (folder.DocumentIds ?? Enumerable.Empty<string>()).ToList();
                if (docIds.Count == 0)
                {
                    continue;
                }

                DeleteFolderDocuments(folder.RootFolderId, docIds);
                deleted.DocumentIds.AddRange(docIds);
            }

            return deleted;
        }

        /// <summary>
        /// A single document is reported as finished through the same completion call that folders
        /// use.
        /// </summary>
        public void MarkDocumentAsFinished(string docId)
        {
            ReportCompleteDocumentProcessing(new[] { docId });
        }

        /// <summary>
        /// Marks every document of the folder and of its subfolders as finished.
        /// </summary>
        public void MarkFolderDocumentsAsFinished(string folderId)
        {
            // Breadth-first walk that collects the document ids of the folder and of every folder
            // below it; folder ids the repository does not know are skipped.
            var docIds = new List<string>();
            var pending = new Queue<string>();
            pending.Enqueue(folderId);
            while (pending.Count > 0)
            {
                IFolderInfo info = DataAccessor.GetRepository().GetFolderInformation(pending.Dequeue());
                if (info == null)
                {
                    continue;
                }

                docIds.AddRange(info.DocumentIds);
                foreach (string subfolderId in info.SubfolderIds)
                {
                    pending.Enqueue(subfolderId);
                }
            }

            // No completion is reported when the tree holds no documents.
            if (docIds.Count > 0)
            {
                ReportCompleteDocumentProcessing(docIds);
            }
        }

        /// <summary>
        /// The sticky notes and masks of each page that has any.
        /// </summary>
        public IReadOnlyDictionary<int, PageAnnotationEntities> GetAnnotationEntities(string docId)
        {
            // A read-only pass; keys are zero-based page indexes, and pages with neither notes nor
            // masks get no entry.
            return DataAccessor.DefineDocumentOperation<IReadOnlyDictionary<int, PageAnnotationEntities>>(DSErrorCode.GetPageProperties, "GetAnnotationEntities for doc id ='{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc =>
                    {
                        var result = new Dictionary<int, PageAnnotationEntities>();
                        for (int index = 0; index < doc.Pages.Count; index++)
                        {
                            IPage page = doc.Pages[index];
                            // A per-iteration copy for the lambda; ToList runs the projection at
                            // once.
                            int pageIndex = index;
                            List<StickyNote> notes = page.Annotations
                                .Select(a => new StickyNote(a.Author, a.Text, a.Left, a.Top, a.Timestamp) { PageIndex = pageIndex })
                                .ToList();
                            List<PageMask> masks = ReadPageMasks(page).ToList();
                            if (notes.Count > 0 || masks.Count > 0)
                            {
                                // Annotations is always an empty list here; sticky notes come from
                                // the page's annotations and masks from its PageMasks extension.
                                result[index] = new PageAnnotationEntities
                                {
                                    Annotations = new List<Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.BaseAnnotation>(),
                                    StickyNotes = notes,
                                    Masks = masks
                                };
                            }
                        }

                        // The cast makes the lambda's result match the operation's read-only
                        // dictionary type.
                        return (IReadOnlyDictionary<int, PageAnnotationEntities>)result;
                    })
                .Run();
        }

        /// <summary>
        /// Removes the sticky notes and masks of every page of the document.
        /// </summary>
        public void DeleteAnnotationEntities(string docId)
        {
            // Clears every page's annotations and writes an empty mask list, which removes each
            // page's PageMasks extension.
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdatePageMasks, "DeleteAnnotationEntities for doc id ='{0}'.", docId)
                .ProcessDocument(docId, doc =>
                    {
                        foreach (IPage page in doc.Pages)
                        {
                            page.Annotations.Clear();
                            WritePageMasks(page, new List<PageMask>());
                        }
                    })
                .Run();
        }

        /// <summary>
        /// Runs in one document action. Pages named in annotations or sticky notes get their
        /// annotations replaced, pages named in masks get their masks replaced, and redaction
        /// rectangles are painted into the source images. Pages named in none of these keep what
        /// they have.
        /// </summary>
        public void SaveAnnotationEntitiesAndRedactImages(string docId,
            IReadOnlyDictionary<int, IReadOnlyList<IAnnotation>> annotations,
            IReadOnlyDictionary<int, IReadOnlyList<StickyNote>> stickyNotes,
            IReadOnlyDictionary<int, PageRectangles> masks,
            IReadOnlyDictionary<int, PageRectangles> redactions)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdatePageMasks, "SaveAnnotationEntitiesAndRedactImages for doc id ='{0}'.", docId)
                .ProcessDocument(docId, doc =>
                    {
                        // The keys are joined so a page in both dictionaries is cleared once and
                        // then gets both sets; e.g. annotations for {0, 2} and notes for {2} clear
                        // pages 0 and 2 once each.
                        var pageIndexes = new HashSet<int>();
                        if (annotations != null) pageIndexes.UnionWith(annotations.Keys);
                        if (stickyNotes != null) pageIndexes.UnionWith(stickyNotes.Keys);
                        foreach (int pageIndex in pageIndexes)
                        {
                            IPage page = GetPage(doc, pageIndex);
                            // Clearing first makes the inputs replace the page's annotations
                            // instead of adding to them.
                            page.Annotations.Clear();
                            IReadOnlyList<IAnnotation> pageAnnotations;
                            if (annotations != null && annotations.TryGetValue(pageIndex, out pageAnnotations) && pageAnnotations != null)
                            {
                                foreach (IAnnotation source in pageAnnotations)
                                {
                                    AddAnnotation(page, source.Author, source.Text, source.Left, source.Top, source.Timestamp);
                                }
                            }

                            IReadOnlyList<StickyNote> pageNotes;
                            if (stickyNotes != null && stickyNotes.TryGetValue(pageIndex, out pageNotes) && pageNotes != null)
                            {
                                foreach (StickyNote note in pageNotes)
                                {
                                    // A note without a timestamp gets the local current time.
                                    AddAnnotation(page, note.Author, note.Text, note.Left, note.Top, note.Timestamp ?? DateTime.Now);
                                }
                            }
                        }

                        // A key whose value is null writes an empty list, which removes that
                        // page's masks.
                        if (masks != null)
                        {
                            foreach (KeyValuePair<int, PageRectangles> pageMasks in masks)
                            {
                                IPage page = GetPage(doc, pageMasks.Key);
                                // Masks are rebuilt from the rectangles with new ids, so ids the
                                // caller had are not kept.
                                WritePageMasks(page, (pageMasks.Value ?? new PageRectangles())
                                    .Select(r => NewMask(docId, page, r.Left, r.Top, r.Width, r.Height, r.Color.ToArgb())).ToList());
                            }
                        }

                        if (redactions != null)
                        {
                            // Pages without rectangles are skipped; redaction runs after the masks
                            // and annotations are set.
                            foreach (KeyValuePair<int, PageRectangles> pageRedactions in redactions.Where(r => r.Value != null && r.Value.Count > 0))
                            {
                                RedactPageImage(GetPage(doc, pageRedactions.Key), pageRedactions.Value);
                            }
                        }
                    })
                .Run();
        }

        /// <summary>
        /// The PDF comes from data or, when data is null, from the stored binary binaryDataId; data
        /// wins when both are given. The validation requires binaryDataId only when data is null.
        /// </summary>
        public void UpdateGeneratedPdf(string docId, byte[] data, string binaryDataId)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateGeneratedPdf, "UpdateGeneratedPdf for doc id ='{0}'.", docId)
                .WithValidation(check => { if (data == null) { check.Parameter(binaryDataId, "binaryDataId").IsNotNull(); } })
                .ProcessDocument(docId, doc =>
                    {
                        if (data != null)
                        {
                            using (var stream = new MemoryStream(data))
                            {
                                // The extension is set from a stream over the byte array, and the
                                // stream is disposed once the call returns.
                                doc.SetBinaryExtension(PdfRepresentationExtensionName, stream);
                            }

                            return;
                        }

                        // Otherwise a stored binary is looked up and set as the extension; an
                        // unknown id throws ArgumentException inside the operation.
                        IBinaryData binary = DataAccessor.GetRepository().BinaryStorage.Find(binaryDataId);
                        if (binary == null)
                        {
                            throw new ArgumentException("No binary data has the id " + binaryDataId + ".", "binaryDataId");
                        }

                        doc.SetBinaryExtension(PdfRepresentationExtensionName, binary);
                    })
                .Run();
        }

        /// <summary>
        /// Bookmarks for the PDF target go into the outline of the document's generated PDF; those
        /// for the XML document target are kept in the document's "PdfBookmarks" text extension,
        /// from which the XML representation is built.
        /// </summary>
        public void AddPdfBookmarks(string docId, System.Collections.Generic.IReadOnlyCollection<PdfBookmark> bookmarks, PdfBookmarkTarget target, bool clearExisting, int insertIndex)
        {
            // A null collection counts as empty, so clearExisting with no bookmarks just removes
            // the existing ones.
            IList<PdfBookmark> added = (bookmarks ?? (System.Collections.Generic.IReadOnlyCollection<PdfBookmark>)new PdfBookmark[0]).ToList();
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateGeneratedPdf, "AddPdfBookmarks for doc id ='{0}'.", docId)
                .ProcessDocument(docId, doc =>
                    {
                        if (target == PdfBookmarkTarget.XmlDocument)
                        {
                            // Each entry is [Text, Color as an ARGB int, PageIndex], written as
                            // strings in the invariant culture.
                            List<string[]> entries = clearExisting ? new List<string[]>() : ReadBookmarkEntries(doc.GetTextExtension(PdfBookmarksExtensionName));
                            // An insertIndex outside 0 to Count appends, e.g. with 2 entries both
                            // 5 and -1 insert at 2.
                            int index = insertIndex < 0 || insertIndex > entries.Count ? entries.Count : insertIndex;
                            entries.InsertRange(index, added.Select(b => new[] { b.Text, b.Color.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture), b.PageIndex.ToString(System.Globalization.CultureInfo.InvariantCulture) }));
                            // The whole list is written back as one XML string each time.
                            doc.SetTextExtension(PdfBookmarksExtensionName, WriteBookmarkEntries(entries));
                            return;
                        }

                        // The PDF target needs the generated PDF extension to exist; without it,
                        // the call throws.
                        IBinaryData pdf = doc.GetBinaryDataExtension(PdfRepresentationExtensionName);
                        if (pdf == null)
                        {
                            throw new InvalidOperationException("The document " + docId + " has no generated PDF.");
                        }

                        using (var source = new MemoryStream())
                        using (var output = new MemoryStream())
                        {
                            // The stored PDF is copied into memory and rewound so PdfReader reads
                            // it from its start.
                            pdf.DownloadTo(source);
                            source.Position = 0;
                            // Modify mode opens the document so that its outline can be changed
                            // and the document saved.
                            using (PdfSharp.Pdf.PdfDocument pdfDocument = PdfSharp.Pdf.IO.PdfReader.Open(source, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify))
                            {
                                PdfSharp.Pdf.PdfOutlineCollection outlines = pdfDocument.Outlines;
                                if (clearExisting)
                                {
                                    // Outlines are removed one at a time from the end.
                                    while (outlines.Count > 0)
                                    {
                                        outlines.RemoveAt(outlines.Count - 1);
                                    }
                                }

                                // The same clamping as for the XML target, applied after any
                                // clearing, so after a clear every insertIndex appends.
                                int index = insertIndex < 0 || insertIndex > outlines.Count ? outlines.Count : insertIndex;
                                foreach (PdfBookmark bookmark in added)
                                {
                                    // Each bookmark's zero-based PageIndex must name an existing
                                    // page. One bad bookmark throws before Save, so the stored PDF
                                    // is not replaced.
                                    if (bookmark.PageIndex < 0 || bookmark.PageIndex >= pdfDocument.PageCount)
                                    {
                                        throw new ArgumentOutOfRangeException("bookmarks", "A bookmark names page " + bookmark.PageIndex + " of a PDF with " + pdfDocument.PageCount + " pages.");
                                    }

                                    var outline = new PdfSharp.Pdf.PdfOutline(bookmark.Text, pdfDocument.Pages[bookmark.PageIndex]);
                                    // An empty Color leaves the outline's default text color.
                                    if (!bookmark.Color.IsEmpty)
                                    {
                                        outline.TextColor = PdfSharp.Drawing.XColor.FromArgb(bookmark.Color.ToArgb());
                                    }

                                    // PDFsharp inserts only before an existing outline: one at the end is added.
                                    if (index == outlines.Count)
                                    {
                                        outlines.Add(outline);
                                    }
                                    else
                                    {
                                        outlines.Insert(index, outline);
                                    }

                                    // index moves forward after each insert so the bookmarks keep
                                    // their given order.
                                    index++;
                                }

                                // Saved into a separate stream, which then replaces the document's
                                // generated PDF extension.
                                pdfDocument.Save(output, false);
                            }

                            output.Position = 0;
                            doc.SetBinaryExtension(PdfRepresentationExtensionName, output);
                        }
                    })
                .Run();
        }

        /// <summary>
        /// Reads each element child of the root as its Text, Color and PageIndex attributes; a
        /// missing attribute reads as an empty string, and element names are not checked.
        /// </summary>
        private static List<string[]> ReadBookmarkEntries(string xml)
        {
            var entries = new List<string[]>();
            if (string.IsNullOrEmpty(xml))
            {
                return entries;
            }

            var document = new XmlDocument();
            document.LoadXml(xml);
            foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                entries.Add(new[] { element.GetAttribute("Text"), element.GetAttribute("Color"), element.GetAttribute("PageIndex") });
            }

            return entries;
        }

        /// <summary>
        /// The reverse of ReadBookmarkEntries: a PdfBookmarks root with one PdfBookmark element per
        /// entry, using entry items 0 to 2.
        /// </summary>
        private static string WriteBookmarkEntries(IEnumerable<string[]> entries)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement("PdfBookmarks");
            document.AppendChild(root);
            foreach (string[] entry in entries)
            {
                XmlElement element = document.CreateElement("PdfBookmark");
                element.SetAttribute("Text", entry[0]);
                element.SetAttribute("Color", entry[1]);
                element.SetAttribute("PageIndex", entry[2]);
                root.AppendChild(element);
            }

            return document.OuterXml;
        }

        /// <summary>
        /// Queries the database directly with the configured connection string, not through the
        /// data accessor, and converts the scalar with the invariant culture.
        /// </summary>
        public long GetBlobStorageSize()
        {
            using (var connection = new SqlConnection(ConfigurationManager.GetInstance().GetDbConnectionString()))
            using (var command = new SqlCommand(BlobStorageSizeCommand, connection))
            {
                connection.Open();
                return Convert.ToInt64(command.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Searches with UnchangedSince set to DateTime.MaxValue and counts documents created in
        /// [fromTime, toTime). The start is inclusive and the end exclusive, so a document created
        /// exactly at toTime is not counted, and documents without a creation time are never
        /// counted.
        /// </summary>
        public int GetNumberOfCreatedDocuments(DateTime fromTime, DateTime toTime)
        {
            var result = DataAccessor.GetRepository().SearchDocument(new DocumentSearchParameter { UnchangedSince = DateTime.MaxValue });
            int count = 0;
            for (int i = 0; i < result.Count; i++)
            {
                DateTime? createdAt = result.GetResult(i).CreatedAt;
                if (createdAt.HasValue && createdAt.Value >= fromTime && createdAt.Value < toTime)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Creates the annotation through the page and fills its fields; nothing is returned.
        /// </summary>
        private static void AddAnnotation(IPage page, string author, string text, int left, int top, DateTime timestamp)
        {
            IAnnotation annotation = page.CreateAnnotation();
            annotation.Author = author;
            annotation.Text = text;
            annotation.Left = left;
            annotation.Top = top;
            annotation.Timestamp = timestamp;
        }

        /// <summary>
        /// Paints the rectangles over the page's source image and stores the result as the page's
        /// new source image, so the covered content is gone from the stored image.
        /// </summary>
        private void RedactPageImage(IPage page, PageRectangles rectangles)
        {
            // A page without a source file is left unchanged.
            if (page.SourceFile == null)
            {
                return;
            }

            using (var source = new MemoryStream())
            {
                page.SourceFile.DownloadTo(source);
                source.Position = 0;
                using (var imageFile = new ImageFile(source))
                using (ImageFile redacted = imageFile.MaskImage(rectangles.Select(r => new MaskArea(r.Left, r.Top, r.Width, r.Height, r.Color))))
                using (var output = new MemoryStream())
                {
                    // The redacted image is saved in the source file's format and stored as a new
                    // binary, which the page then points to as its source file.
                    string mimeType = page.SourceFile.MimeType;
                    redacted.Save(output, Utils.ToRepositoryImageFormat(mimeType));
                    output.Position = 0;
                    page.SourceFile = DataAccessor.GetRepository().BinaryStorage.Store(output, mimeType);
                }
            }
        }

        #endregion

        #region Images and files

        /// <summary>
        /// The encoded bytes of a region of a page rendition (the page image when no rendition is
        /// named).
        /// </summary>
        public byte[] GetPageImageSnippet(string docId, string pageId, string renditionName, Rectangle rectangle)
        {
            // The page image is used when no rendition is named, and also when the rendition is
            // missing or has no data.
            string mimeType;
            Stream image;
            if (string.IsNullOrEmpty(renditionName))
            {
                image = Atomic.GetImage(Info, docId, pageId, out mimeType, -1, -1, null);
            }
            else
            {
                Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData rendition = GetPageRendition(docId, pageId, renditionName);
                image = rendition != null && rendition.Data != null ? rendition.Data : Atomic.GetImage(Info, docId, pageId, out mimeType, -1, -1, null);
            }

            using (image)
            using (var imageFile = new ImageFile(image))
            {
                // Crop returns the encoded bytes of the rectangle; the image stream is disposed by
                // the using.
                return imageFile.Crop(rectangle);
            }
        }

        /// <summary>
        /// The stored rendition file of the document (the annotation option is not applied to it).
        /// </summary>
        public DocumentFileData GetDocumentRenditionsFile(string docId, string renditionName, string fileType, bool tiffIfNoFileType, IncludeAnnotationOption includeAnnotations)
        {
            // A null stream from Atomic gives null instead of a DocumentFileData with no stream.
            string mimeType;
            Stream stream = Atomic.GetDocumentRenditionsFile(Info, docId, out mimeType, renditionName, fileType, tiffIfNoFileType);
            return stream == null ? null : new DocumentFileData { Stream = stream, MimeType = mimeType };
        }

        /// <summary>
        /// The document file, written to the stream the provider gives.
        /// </summary>
        public DocumentFileData GetDocumentFileDataToStream(string docId, IStreamProvider streamProvider, string fileType = null, bool tiffIfNoFileType = false)
        {
            if (streamProvider == null)
            {
                throw new ArgumentNullException("streamProvider");
            }

            // Atomic's result is returned as it is when there is no data or no stream; otherwise
            // its stream is copied into the provider's next stream, which then replaces it.
            DocumentFileData data = Atomic.GetDocumentFileData(Info, docId, fileType, tiffIfNoFileType);
            if (data == null || data.Stream == null)
            {
                return data;
            }

            // The provider's stream is completed after the copy and handed back in data.Stream,
            // while the source stream is disposed by the using.
            Stream target = streamProvider.GetNextStream(true);
            using (Stream source = data.Stream)
            {
                source.CopyTo(target);
            }

            streamProvider.CompleteStream(target);
            data.Stream = target;
            return data;
        }

        /// <summary>
        /// The given pages (1-based numbers) as one image file of the file type, rotated as asked.
        /// </summary>
        public Stream GetDocumentPagesAsImage(string docId, string renditionName, IList<int> pageNumbers, IncludeAnnotationOption includeAnnotations, string fileType, DalsaTix.Core.Model.Capture.AutorotationType rotationType)
        {
            // Passes no compression settings, so the default applies when several pages are
            // combined.
            return GetDocumentPagesAsImage(docId, renditionName, pageNumbers, includeAnnotations, fileType, rotationType, null);
        }

        /// <summary>
        /// The pages as above; several pages are combined with the compression given (TIFF settings for a TIFF file), by default the format's own.
        /// </summary>
        private Stream GetDocumentPagesAsImage(string docId, string renditionName, IList<int> pageNumbers, IncludeAnnotationOption includeAnnotations, string fileType, DalsaTix.Core.Model.Capture.AutorotationType rotationType, ICompressionSettings compression)
        {
            // A null or empty list is rejected; the numbers are 1-based.
            if (pageNumbers == null || pageNumbers.Count == 0)
            {
                throw new ArgumentException("No page numbers given.", "pageNumbers");
            }

            // FlattenImage burns the pages' notes into the masked pages; AnnotationsAndMasks gives the masks alone.
            var notes = new Dictionary<string, List<Atalasoft.Annotate.AnnotationData>>();
            // Page numbers become page ids in the given order in one read-only pass, and each
            // page's notes are collected on the way. Number 1 is page index 0, a number out of
            // range throws from GetPage, and a repeated number gives a repeated page.
            IList<string> pageIds = DataAccessor.DefineDocumentOperation<IList<string>>(DSErrorCode.GetPageProperties, "GetDocumentPagesAsImage for doc id ='{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc => (IList<string>)pageNumbers.Select(n => GetPage(doc, n - 1)).Select(p => { notes[p.Id] = p.Annotations.Select(BurntNote).ToList(); return p.Id; }).ToList())
                .Run();

            // AnnotationsAndMasks and FlattenImage both start from the masked image; any other
            // option uses the plain page or rendition image.
            bool withMasks = includeAnnotations == IncludeAnnotationOption.AnnotationsAndMasks || includeAnnotations == IncludeAnnotationOption.FlattenImage;
            // Each page is rendered (masked, rotated) in the format of the file type; several pages
            // are combined into one multipage file.
            var pageImages = new List<Stream>();
            RepositoryImageFormat format = RepositoryImageFormat.Unknown;
            try
            {
                foreach (string pageId in pageIds)
                {
                    string mimeType;
                    // Masked images always come from the page image, so the rendition name matters
                    // only without masks.
                    Stream image = withMasks ? GetMaskedPageImage(docId, pageId, out mimeType)
                        : (string.IsNullOrEmpty(renditionName) ? Atomic.GetImage(Info, docId, pageId, out mimeType, -1, -1, null) : GetRenditionStream(docId, pageId, renditionName, out mimeType));
                    // format is reassigned for each page, so when pages are combined the value
                    // from the last page is the one CombineImages gets.
                    format = Utils.ToRepositoryImageFormat(string.IsNullOrEmpty(fileType) ? mimeType : fileType.ToMimeType());
                    // Notes are painted in only for FlattenImage and only on pages that have
                    // notes; otherwise the source image itself is used.
                    using (image)
                    using (var source = new ImageFile(image))
                    using (ImageFile imageFile = includeAnnotations == IncludeAnnotationOption.FlattenImage && notes[pageId].Count > 0 ? source.AnnotateImage(notes[pageId]) : source)
                    {
                        ImageFile rotated = imageFile;
                        // Wider than tall counts as landscape, so a square image counts as
                        // portrait and is turned for Landscape.
                        bool landscape = imageFile.Size.Width > imageFile.Size.Height;
                        if ((rotationType == DalsaTix.Core.Model.Capture.AutorotationType.Landscape && !landscape)
                            || (rotationType == DalsaTix.Core.Model.Capture.AutorotationType.Portrait && landscape))
                        {
                            // A quarter turn to the right, e.g. a 1000 by 800 page with Portrait
                            // becomes 800 by 1000.
                            rotated = imageFile.Rotate(ImageRotation.Right90);
                        }

                        var pageOutput = new MemoryStream();
                        rotated.Save(pageOutput, format);
                        // A rotated copy is disposed here; the unrotated image is disposed by its
                        // using.
                        if (!ReferenceEquals(rotated, imageFile))
                        {
                            rotated.Dispose();
                        }

                        pageOutput.Position = 0;
                        pageImages.Add(pageOutput);
                    }
                }

                // A single page is returned as it is, and it is removed from the list so the
                // finally block does not dispose it.
                if (pageImages.Count == 1)
                {
                    Stream single = pageImages[0];
                    pageImages.Clear();
                    return single;
                }

                var output = new MemoryStream();
                // CombineImages reads the page streams by index into one multipage stream; the
                // page streams are disposed in the finally block afterwards.
                MultipageFile.CombineImages(output, index => pageImages[index], pageImages.Count, format, compression ?? CompressionSettings.Default);
                output.Position = 0;
                return output;
            }
            finally
            {
                foreach (Stream pageImage in pageImages)
                {
                    pageImage.Dispose();
                }
            }
        }

        /// <summary>
        /// None is mapped explicitly; the other members are mapped by name, e.g. Portrait (3 in
        /// AutoRotationType) becomes the core member named Portrait, whatever its value.
        /// </summary>
        public Stream GetDocumentPagesAsImage(string docId, string renditionName, IList<int> pageNumbers, IncludeAnnotationOption includeAnnotations, string fileType, AutoRotationType rotationType)
        {
            // The two rotation enums share their member names, not their values.
            DalsaTix.Core.Model.Capture.AutorotationType coreRotation = rotationType == AutoRotationType.None
                ? DalsaTix.Core.Model.Capture.AutorotationType.None
                : (DalsaTix.Core.Model.Capture.AutorotationType)Enum.Parse(typeof(DalsaTix.Core.Model.Capture.AutorotationType), rotationType.ToString());
            return GetDocumentPagesAsImage(docId, renditionName, pageNumbers, includeAnnotations, fileType, coreRotation);
        }

        public Stream GetPageAsImage(string docId, string renditionName, int pageIndex, IncludeAnnotationOption includeAnnotations, string fileType, AutoRotationType rotationType)
        {
            // pageIndex is zero-based, so 0 asks for page number 1.
            return GetDocumentPagesAsImage(docId, renditionName, new[] { pageIndex + 1 }, includeAnnotations, fileType, rotationType);
        }

        /// <summary>
        /// A page's note as FlattenImage burns it: 16 by 16 at its place, as the viewer shows notes, with its text.
        /// </summary>
        private static Atalasoft.Annotate.AnnotationData BurntNote(IAnnotation note)
        {
            // A yellow box with black text whose top-left corner is the note's position.
            return new Atalasoft.Annotate.TextData { Location = new PointF(note.Left, note.Top), Size = new SizeF(16f, 16f), Text = note.Text, Fill = new Atalasoft.Annotate.AnnotationBrush(Color.Yellow), FontBrush = new Atalasoft.Annotate.AnnotationBrush(Color.Black) };
        }

        /// <summary>
        /// Falls back to the page image and its MIME type when the rendition is missing or has no
        /// data.
        /// </summary>
        private Stream GetRenditionStream(string docId, string pageId, string renditionName, out string mimeType)
        {
            Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData rendition = GetPageRendition(docId, pageId, renditionName);
            if (rendition == null || rendition.Data == null)
            {
                return Atomic.GetImage(Info, docId, pageId, out mimeType, -1, -1, null);
            }

            mimeType = rendition.MimeType;
            return rendition.Data;
        }

        /// <summary>
        /// Without a mask-bearing annotation option, or when page images are not asked for, Atomic
        /// does the whole export.
        /// </summary>
        public IList<DocumentFileData> GetDocumentFilesForExport(IStreamProvider streamProvider, string docId, string renditionName, FileRetrievingOptions options)
        {
            if ((options.IncludeAnnotations != IncludeAnnotationOption.AnnotationsAndMasks && options.IncludeAnnotations != IncludeAnnotationOption.FlattenImage) || !options.ExportFormats.HasFlag(DocumentExportFormats.PageImages))
            {
                return Atomic.GetDocumentFilesForExport(Info, streamProvider, docId, renditionName, options).ToList();
            }

            // The page images carry their masks, rendered as GetDocumentPagesAsImage renders them; the other files are exported as they are.
            options.ExportFormats &= ~DocumentExportFormats.PageImages;
            // Atomic exports everything except page images, and the flag is set back on the
            // caller's options right after.
            List<DocumentFileData> files = Atomic.GetDocumentFilesForExport(Info, streamProvider, docId, renditionName, options).ToList();
            options.ExportFormats |= DocumentExportFormats.PageImages;
            string name = null;
            // Reads the display name and each page's source MIME type in one read-only pass; name
            // is captured by the lambda.
            IList<string> pageTypes = DataAccessor.DefineDocumentOperation<IList<string>>(DSErrorCode.GetPageProperties, "GetDocumentFilesForExport for doc id ='{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc => { name = doc.DisplayName; return (IList<string>)doc.Pages.Select(p => p.SourceFile != null ? p.SourceFile.MimeType : null).ToList(); })
                .Run();
            // 1-based page numbers, without the first when SkipFirstPage is set; e.g. 4 pages with
            // SkipFirstPage give 2, 3, 4.
            List<int> numbers = Enumerable.Range(1, pageTypes.Count).Skip(options.SkipFirstPage ? 1 : 0).ToList();
            // Pages are combined only when the document has more than one page; otherwise each
            // page is its own file.
            bool combine = options.CombinePages && pageTypes.Count > 1;
            // Either one part holding all the numbers, or one part for each number.
            foreach (List<int> part in combine ? new[] { numbers } : numbers.Select(n => new List<int> { n }))
            {
                // Without a provider each file goes into a MemoryStream that is rewound below;
                // with one, the stream is completed instead.
                Stream stream = streamProvider != null ? streamProvider.GetNextStream(false) : new MemoryStream();
                // Rendered without rotation, with the export's TIFF compression option used when
                // pages are combined.
                using (Stream image = GetDocumentPagesAsImage(docId, renditionName, part, options.IncludeAnnotations, options.FileType, DalsaTix.Core.Model.Capture.AutorotationType.None, options.TiffCompressionOption))
                {
                    image.CopyTo(stream);
                }

                if (streamProvider != null)
                {
                    streamProvider.CompleteStream(stream);
                }
                else
                {
                    stream.Position = 0;
                }

                // The name is the document's display name when pages are combined, else
                // name_pageNumber, e.g. Doc_2. The MIME type is the export's file type, or the
                // source type of the part's first page.
                files.Add(new DocumentFileData { DisplayName = combine ? name : name + "_" + part[0], Stream = stream, MimeType = options.FileType != null ? options.FileType.ToMimeType() : pageTypes[part[0] - 1] });
            }

            return files;
        }

        /// <summary>
        /// Does nothing when the group has no chunks.
        /// </summary>
        public void DeleteChunks(string chunkGroupId)
        {
            // Committing the chunks joins them into one binary, which is then deleted.
            if (DataAccessor.GetRepository().BinaryStorage.GetChunkCount(chunkGroupId) > 0)
            {
                IBinaryData merged = DataAccessor.GetRepository().BinaryStorage.CommitChunks(chunkGroupId, null);
                DataAccessor.GetRepository().BinaryStorage.Delete(merged);
            }
        }

        /// <summary>
        /// An unknown id returns null; otherwise the whole binary is read into memory and returned
        /// as an array.
        /// </summary>
        public byte[] DownloadBinaryData(string binaryId)
        {
            IBinaryData binary = DataAccessor.GetRepository().BinaryStorage.Find(binaryId);
            if (binary == null)
            {
                return null;
            }

            using (var memory = new MemoryStream())
            {
                binary.DownloadTo(memory);
                return memory.ToArray();
            }
        }

        #endregion
    }
}
