/*
 * Adds pages to a stored document and reads page data back out of it. ToPages turns incoming
 * PageData into Page objects, saving any missing image or thumbnail through ImageManager and
 * collecting the pages marked for image-volume charging. AddPages then inserts those pages in one
 * document operation and returns a PageModification for each one. GetAnnotationPropertyValues and
 * GetPageRendition are read-only lookups that locate a page with GetDocumentPageById, which throws
 * NotFound when no page Id matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using PageModification = Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResult.PageModification;

namespace Galtarix.TaldeRo.DocumentServices.Implementation
{
    internal static class PageManager
    {        
        internal static IList<PageModification> AddPages(IDataAccessor accessor, string docId, IEnumerable<Page> pages, int insertIndex, IList<Page> pagesToCharge)
        {
            var repository = accessor.GetRepository();
            
            // The operation validates docId and a non-null, non-empty pages list before the lambda
            // runs; the lambda calls SaveDocument itself and reports only after that save.
            return accessor.DefineDocumentOperation<IList<PageModification>>((DSErrorCode)165, "Adding pages to doc '{0}'", docId)
                .WithReporting()
                .WithValidation(check =>
                {
                    check.Parameter(docId, "docId").IsValidId();
                    check.Parameter(pages, "pages")
                                    .IsNotNull()
                                    .IsNotEmpty();
                })
                .WithCustomSave()
                .ProcessDocument(docId, (doc, reporting) =>
                {
                    // UpdateDataLayer queues report actions here; they run only after the
                    // add-pages report, once the save has gone through.
                    var preReporting = new List<Action<IGaltarixReporting>>();

                    var result = new List<PageModification>();

                    // An out-of-range insertIndex appends. With 3 existing pages, insertIndex -1
                    // or 5 gives index 3, while insertIndex 1 puts the new pages at 1, 2 and so
                    // on, in input order.
                    var index = (insertIndex < 0 || insertIndex > doc.Pages.Count) ? doc.Pages.Count : insertIndex;

                    foreach (var page in pages)
                    {
                        // A page with a FileName has its file stored and its ImageId and
                        // ThumbnailId replaced before the page is mapped onto the data layer.
                        HandleFileForPage(page, repository);

                        var dlPage = doc.AddPage(index);

                        page.UpdateDataLayer(dlPage, preReporting, repository);
                        
                        // Only pages found in pagesToCharge, by Page equality, are flagged
                        // RequiresLicensing.
                        var requiresLicensing = pagesToCharge.Contains(page);
                        // The post-increment records the page's own position and moves the next
                        // insert one slot later, so the pages stay contiguous.
                        result.Add(
                            new PageModification(index++, page.ImageId, page.ThumbnailId, dlPage.Size, dlPage.Rotation, null)
                        {
                            RequiresLicensing = requiresLicensing
                        });
                    }

                    accessor.SaveDocument(doc, new SaveOptions(false, default(BatchSaveOptions)));

                    // Ids are filled in after the save by looking up each recorded index in the
                    // saved document's page list.
                    result.ForEach(pageMod => { pageMod.Id = doc.Pages[pageMod.Index].Id; });
                    reporting.ReportAddPages(doc.Id, result.Select(pageMod => pageMod.Id));

                    reporting.ReportDelayedOperations(preReporting);

                    return result;
                })
                .Run();
        }

        /// <summary>
        /// Pages with no ImageId get their image saved from the PageData. Pages that already have
        /// an image but no thumbnail get one only when generateThumbnails is set. Each page whose
        /// PageData sets DecrementImageVolumeForPages is also appended to licensedPages.
        /// </summary>
        internal static IEnumerable<Page> ToPages(IRepository repository, IEnumerable<PageData> pageDataList, bool generateThumbnails, ref IList<Page> licensedPages)
        {
            var result = new List<Page>();
            
            var imageManager = new ImageManager(repository);
            
            foreach (var pageData in pageDataList)
            {
                var page = new Page(pageData.Properties);

                if (string.IsNullOrEmpty(page.ImageId))
                {
                    SavePageImage(imageManager, page, pageData, generateThumbnails);
                }
                else if (generateThumbnails && string.IsNullOrEmpty(page.ThumbnailId))
                {
                    // The existing image is downloaded and its stream passed with "image/png" as
                    // the type to generate and store a thumbnail.
                    var image = repository.BinaryStorage.Find(page.ImageId);
                    using (var stream = image.Download())
                    {
                        var thumbnail = ImageManager.GenerateAndSaveThumbnail(repository, stream, "image/png");
                        page.ThumbnailId = thumbnail.Id;
                    }
                }

                result.Add(page);
                if (pageData.DecrementImageVolumeForPages)
                {
                    licensedPages.Add(page);
                }
            }

            return result;
        }        

        internal static void SavePageImage(ImageManager imageManager, Page page, PageData pageData, bool generateThumbnails)
        {
            // An in-memory Stream takes precedence over FilePath. The caller's stream is not
            // disposed here; a file opened below is disposed after saving.
            if (pageData.Stream != null)
            {
                SavePageImage(imageManager, page, pageData.Stream, pageData.MimeType, generateThumbnails);
                return;
            }

            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (var str = File.Open(pageData.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                SavePageImage(imageManager, page, str, pageData.MimeType, generateThumbnails);
        }

        internal static void SavePageImage(ImageManager imageManager, Page page, Stream stream, string mimeType, bool generateThumbnail = true)
        {
            // The binary and its thumbnail are stored in one call. ThumbnailId is copied only when
            // a thumbnail was requested, so an existing ThumbnailId survives otherwise.
            var info = imageManager.SaveBinaryData(stream, mimeType, generateThumbnail);

            page.ImageId = info.ImageId;
            if (generateThumbnail)
                page.ThumbnailId = info.ThumbnailId;


            // Size is read from the image stream only when the page has none, so a size already
            // carried by the page is kept.
            if(page.Size.IsEmpty)
                page.UpdateImageInfo(stream);
        }

        private static void HandleFileForPage(Page page, IRepository repository)
        {
            var fileName = page.FileName;

            var imageManager = new ImageManager(repository);

            // An empty FileName leaves the page untouched. Otherwise an explicit page MimeType
            // wins over one derived from the file extension.
            if (!string.IsNullOrEmpty(fileName))
            {
                using (var strm = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // A file name without a dot gives an empty extension.
                    var extension = Path.GetExtension(fileName);
                    var mimeType = string.IsNullOrEmpty(page.MimeType) ? extension.ToMimeType() : page.MimeType;
                    var imageInfo = imageManager.SaveBinaryData(strm, mimeType);
                    page.ImageId = imageInfo.ImageId;
                    page.ThumbnailId = imageInfo.ThumbnailId;

                    if (page.Size.IsEmpty)
                        page.UpdateImageInfo(strm);
                }
            }
        }

        /// <summary>
        /// Returns one value per field identity, in the same order. A field whose lookup throws
        /// DocumentServicesException yields null instead of failing the whole call; any other
        /// exception propagates.
        /// </summary>
        internal static object[] GetAnnotationPropertyValues(IDataAccessor accessor, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return accessor
                .DefineDocumentOperation<object[]>("GetAnnotationPropertyValues for doc id '{0}' page id '{1}'", docId, pageId)
                .AsReadOnly()
                .ProcessDocument(docId, doc =>
                {
                    var page = GetDocumentPageById(doc, pageId);
                    // ElementAt throws if itemIndex is outside the page's annotations.
                    var annotation = page.Annotations.ElementAt(itemIndex);
                    var propertyValues = new object[fieldIdentities.Count()];
                    for (int i = 0; i < fieldIdentities.Count(); ++i)
                    {
                        try
                        {
                            propertyValues[i] = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.PageManager.GetAnnotationPropertyValue(annotation, fieldIdentities.ElementAt(i));
                        }
                        catch (DocumentServicesException)
                        {
                            propertyValues[i] = null;
                        }
                    }

                    return propertyValues;
                })
                .Run();
        }
        

        /// <summary>
        /// Tries the binary named by imageId first and falls back to the named rendition on the
        /// document page only if that lookup gave nothing. The mime type defaults to PNG, and an
        /// empty result stream is disposed, returning null.
        /// </summary>
        internal static Stream GetPageRendition(IDataAccessor accessor, string docId, string pageId, string imageId, string renditionName, out string mimeType, string desiredFormat = null)
        {
            Stream resultStream;
            using (new ScopeLog("PageManager.GetPageRendition => docId = {0}, pageId = {1}, imageId = {2}, renditionName = {3}", docId, pageId, imageId, renditionName))
            {
                try
                {
                    IBinaryData renditionBinary = null;
                    mimeType = MimeType.Png.ContentType;        // Renditions should always be images

                    if (!String.IsNullOrEmpty(imageId))
                    {
                        var repository = accessor.GetRepository();
                        try
                        {
                            renditionBinary = repository.BinaryStorage.Find(imageId);
                        }
                        catch (Galtarix.CEBPM.DataLayer.Exceptions.RepositoryAccessException ex)
                        {
                            LogTool.LogInfo("Could not get rendition binary data with id '{0}'.\n{1}", imageId, ex);
                        }
                    }

                    // The fallback needs both docId and pageId; without them a missing binary
                    // simply yields null.
                    if (renditionBinary == null && !String.IsNullOrWhiteSpace(docId) && !String.IsNullOrWhiteSpace(pageId))
                    {
                        accessor.DefineDocumentActionOperation()
                            .AsReadOnly()
                            .WithValidation(checker =>
                            {
                                checker.Parameter(docId, "docId").IsValidId();
                                checker.Parameter(pageId, "pageId").IsValidId();
                                checker.Parameter(renditionName, "renditionName").IsNotNullOrWhiteSpace();
                            })
                            .ProcessDocument(docId, doc =>
                            {
                                var page = GetDocumentPageById(doc, pageId);

                                // A rendition name the page lacks leaves renditionBinary null
                                // rather than throwing.
                                if (page.Renditions.ContainsKey(renditionName))
                                {
                                    var rendition = page.Renditions[renditionName];
                                    renditionBinary = rendition.Data;
                                }
                            }).Run();
                    }

                    resultStream = (renditionBinary != null
                        ? ImageManager.GetImage(renditionBinary, out mimeType, false, -1, -1, desiredFormat : desiredFormat)
                        : null);
                }
                catch (Exception ex)
                {
                    // The handler is given the exception first, then it is rethrown unchanged.
                    ExceptionHandler.HandleGenericException(ex, DSErrorCode.Undefined);
                    throw;
                }
            }
            if (resultStream != null && resultStream.Length > 0)
                return resultStream;
            if (resultStream != null)
                resultStream.Dispose();
            return null;
        }

        private static IPage GetDocumentPageById(IDocument doc, string pageId)
        {
            // Page ids are matched ordinally and case-insensitively.
            var page = doc.Pages.FirstOrDefault(p => string.Equals(p.Id, pageId, StringComparison.OrdinalIgnoreCase));
            if (page == null)
            {
                throw new DocumentServicesExceptionEx(DSErrorCode.NotFound,
                    "CANNOT_GET_PAGE")
                { UserMessage = string.Format("Couldn't find page for doc Id = '{0}' and page id = '{1}'", doc.Id, pageId) };
            }

            return page;
        }
    }
}
