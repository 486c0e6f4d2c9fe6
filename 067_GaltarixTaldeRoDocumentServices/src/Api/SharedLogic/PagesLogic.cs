/*
 * Turns caller page data into stored pages and inserts them into a document, then settles
 * image-volume licensing for new pages. ToPages uploads each page image that has no ImageId, or
 * makes a thumbnail for a stored image that lacks one, and collects the pages to be charged.
 * AddPages inserts pages one after another at a clamped index and saves the document once. It then
 * reads the page ids back by index and reports the additions. The UpdateLicensing overloads find
 * new pages through IndexInDoc, so they need those pages already placed in the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using BatchEditResult = Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResult;
using ImageManager = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.ImageManager;

namespace Galtarix.TaldeRo.DocumentServices.Api.SharedLogic
{
    internal static class PagesLogic
    {
        internal static IList<BatchEditResult.PageModification> AddPages(IDataAccessor accessor, IDocument doc, IGaltarixReporting reporting, IEnumerable<Page> pages, int insertIndex, IList<Page> pagesToCharge)
        {
            var pageReportingActions = new List<Action<IGaltarixReporting>>();
            List<BatchEditResult.PageModification> res = new List<BatchEditResult.PageModification>();

            // An index below zero or past the end appends, e.g. with 5 pages an insertIndex of -1
            // or 7 both become 5.
            int index = (insertIndex < 0 || insertIndex > doc.Pages.Count) ? doc.Pages.Count : insertIndex;
            foreach (Page page in pages)
            {
                // A page that carries a FileName has its file uploaded first, so the image and
                // thumbnail ids exist before UpdateDataLayer copies them to the data layer page.
                HandleFileForPage(page, accessor.GetRepository());
                IPage dataLayerPage = doc.AddPage(index);
                page.UpdateDataLayer(dataLayerPage, pageReportingActions, accessor.GetRepository());
                bool pageToCharge = pagesToCharge.Contains(page);
                // The index is recorded before it is incremented. Each new page goes right after
                // the previous one, so earlier recorded indices stay valid, e.g. 5, 6, 7.
                res.Add(new BatchEditResult.PageModification(index++, page.ImageId, page.ThumbnailId, dataLayerPage.Size, dataLayerPage.Rotation, null) { RequiresLicensing = pageToCharge });
            }

            // The document is saved once for the whole batch, not per page.
            accessor.SaveDocument(doc, new SaveOptions(true));

            // Ids are read back after the save by the recorded index, so the reports below carry
            // the ids of the saved pages.
            res.ForEach(pageMod => pageMod.Id = doc.Pages[pageMod.Index].Id);
            reporting.ReportAddPages((doc as IRepositoryObjectInfo).Id, res.Select(pageMod => pageMod.Id));
            // Delayed actions collected by UpdateDataLayer run only after the add-pages report.
            reporting.ReportDelayedOperations(pageReportingActions);

            return res;
        }

        internal static IEnumerable<Page> ToPages(IRepository repository, IEnumerable<PageData> pageDataList, bool generateThumbnails, ref IList<Page> licensedPages)
        {
            List<Page> res = new List<Page>();
            ImageManager imageManager = new ImageManager(repository);

            foreach (PageData pageData in pageDataList)
            {
                Page page = new Page(pageData.Properties);

                if (string.IsNullOrEmpty(page.ImageId))
                {
                    // With no ImageId the page image comes from the page data's stream or file.
                    SavePageImage(imageManager, page, pageData, generateThumbnails);
                }
                else if (generateThumbnails && string.IsNullOrEmpty(page.ThumbnailId))
                {
                    // The image is already stored, so it is downloaded only to build the missing
                    // thumbnail.
                    var binaryData = repository.BinaryStorage.Find(page.ImageId);
                    using (Stream contentStream = binaryData.Download())
                    {
                        var binaryDataThumb = imageManager.GenerateAndSaveThumbnail(contentStream, "image/png");
                        page.ThumbnailId = binaryDataThumb.Id;
                    }
                }
                res.Add(page);

                // The page is added to licensedPages whether its image was just uploaded or
                // already stored.
                if(pageData.DecrementImageVolumeForPages)
                {
                    licensedPages.Add(page);
                }
            }

            return res;
        }

        private static void HandleFileForPage(Page page, IRepository repository)
        {
            string fileName = page.FileName;
            ImageManager imageManager = new ImageManager(repository);
            if (!string.IsNullOrEmpty(fileName))
            {
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    int extensionIndex = fileName.LastIndexOf('.');
                    // The extension keeps its dot, e.g. "scan.tif" gives ".tif"; a name with no
                    // dot gives an empty string.
                    string extension = extensionIndex >= 0 ? fileName.Substring(extensionIndex) : string.Empty;
                    // A MimeType set on the page wins over the one derived from the extension.
                    string mimeType = string.IsNullOrEmpty(page.MimeType) ? Galtarix.CEBPM.ThinClient.DocumentServices.Utils.ToMimeType(extension) : page.MimeType;
                    var identifiers = imageManager.SaveBinaryData(fileStream, mimeType, true);

                    page.ImageId = identifiers.ImageId;
                    page.ThumbnailId = identifiers.ThumbnailId;

                    if (page.Size.IsEmpty)
                    {
                        page.UpdateImageInfo(fileStream);
                    }
                }
            }
        }

        internal static void SavePageImage(ImageManager imageManager, Page page, PageData pageData, bool generateThumbnails)
        {
            if (pageData.Stream != null)
            {
                // A supplied stream is used before FilePath and is not disposed here, so the
                // caller still owns it.
                SavePageImage(imageManager, page, pageData.Stream, pageData.MimeType, generateThumbnails);
            }
            else
            {
                // A file is opened read-only with read sharing and closed once the image is saved.
                using (FileStream fileStream = File.Open(pageData.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    SavePageImage(imageManager, page, fileStream, pageData.MimeType, generateThumbnails);
                }
            }
        }

        internal static void SavePageImage(ImageManager imageManager, Page page, Stream stream, string mimeType, bool generateThumbnail = true)
        {
            var identifiers = imageManager.SaveBinaryData(stream, mimeType, generateThumbnail);

            page.ImageId = identifiers.ImageId;
            // Without a new thumbnail the page keeps any ThumbnailId it already had.
            if (generateThumbnail)
            {
                page.ThumbnailId = identifiers.ThumbnailId;
            }

            // Size info is read from the stream only when the page has no size yet.
            if (page.Size.IsEmpty)
            {
                page.UpdateImageInfo(stream);
            }
        }

        internal static int UpdateLicensing(IDocument doc, IList<Page> newPages)
        {
            IList<IPage> dataLayerPages = new List<IPage>();
            foreach (Page newPage in newPages)
            {
                // IndexInDoc must point at the page's place in this document.
                dataLayerPages.Add(doc.Pages[newPage.IndexInDoc]);
            }
            return dataLayerPages.UpdateImagingVolume();
        }

        internal static int UpdateLicensing(IList<Tuple<IDocument, IList<Page>>> newDocsAndPages)
        {
            // The counts from every document are summed, and the license volume is decremented
            // once by the total, and only when it is above zero.
            int ret = newDocsAndPages.Sum(newDocAndPages => UpdateLicensing(newDocAndPages.Item1, newDocAndPages.Item2));

            if (ret > 0)
            {
                LicensingManager.Instance.DecrementPageVolume(ret, true);
            }
            return ret;
        }

        internal static void UpdateLicensing(InternalSessionData sessionData, IList<Tuple<IDocument, IList<Page>>> newDocsAndPages)
        {
            for (int i = 0; i < newDocsAndPages.Count; ++i)
			{
			    foreach (Page newPage in newDocsAndPages[i].Item2)
			    {
                    // This overload does not decrement the license volume; it records the ids of
                    // the new pages in the session as not yet licensed.
                    sessionData.NewPagesNotLicensed.Add(newDocsAndPages[i].Item1.Pages[newPage.IndexInDoc].Id);
			    }
			}
        }
    }
}
