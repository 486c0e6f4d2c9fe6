/*
 * Overrides the partial-page handling of the legacy device service: each submitted image part is
 * stored as a chunk under a group key, and combining commits the stored chunks into one image and
 * thumbnail and adds it as a new page through a scan job service. The key is the transaction's
 * global ID followed by the page count of its first document, so saves and the later combine only
 * meet if that count does not change between them. Part numbers for unexpected partial pages are
 * not logged.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Request;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.TaldeRo.DORDALIX.Common;
using System;
using System.Linq;
using System.ServiceModel.Activation;

namespace Galtarix.DORDALIX.Services.Implementation.Legacy
{
    /// <summary>
    /// Provides an legacy javadevice service interface that is specific to the integrated solution
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class TaldeRoJavaDeviceService : JavaDeviceService
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(TaldeRoJavaDeviceService));

        /// <summary>
        /// Stores the partial page
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="device">The device.</param>
        /// <param name="image">The encoded and compressed image.</param>
        /// <param name="isRESTful">True if RESTful service</param>
        protected override void SavePartialPage(JavaMfpSubmitRequest request, Transaction transaction, Device device, byte[] image, bool isRESTful)
        {
            // The atomic document service is disposed when the using block ends, after the store
            // and the part-number save.
            using (var imageService = DocumentServicesHelper.GetDocumentServiceAtomic())
            {
                string imageChunkGroupID;
                // Worked key: a global ID of "abc" with no documents gives "abc0"; with a first
                // document of 3 pages it gives "abc3". The two are joined with no separator.
                if(transaction.Documents.Count() == 0)
                {
                    imageChunkGroupID = transaction.GlobalID + (0).ToString();
                }
                else
                {
                    imageChunkGroupID = transaction.GlobalID + (transaction.Documents[0].Pages.Count()).ToString();
                }

                // The error is logged and rethrown with its stack intact, and the message part
                // number is then not saved for the failed part.
                try
                {
                    imageService.StoreImageChunk(imageChunkGroupID, request.ImagePartNumber, image, 0, image.Length);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Could not persist image part to data layer!");
                    throw;
                }

                // The message part number is recorded only for non-RESTful requests.
                if (!isRESTful)
                {
                    SaveMessagePartNumber(device, request.JobID, request.PartNumber);
                }
            }
        }

        /// <summary>
        /// The RESTful flag is ignored; both kinds of request are combined the same way.
        /// </summary>
        protected override bool CombinePartialPages(JavaMfpSubmitRequest request, Transaction transaction, Device device, bool isRestful)
        {
            return CombinePartialPages(request, transaction, device);
        }

        /// <summary>
        /// Combines the partial pages
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="device">The device.</param>
        protected override bool CombinePartialPages(JavaMfpSubmitRequest request, Galtarix.DORDALIX.DataModel.Common.Document.Transaction transaction, Device device)
        {
            using (var imageService = Galtarix.TaldeRo.DORDALIX.Common.DocumentServicesHelper.GetDocumentServiceAtomic())
            {
                string imageChunkGroupID;
                // The key must be derived exactly as in SavePartialPage so that it finds the
                // chunks stored there.
                if (transaction.Documents.Count() == 0)
                {
                    imageChunkGroupID = transaction.GlobalID + (0).ToString();
                }
                else
                {
                    imageChunkGroupID = transaction.GlobalID + (transaction.Documents[0].Pages.Count()).ToString();
                }

                // With no stored chunks for the key, no page is added and false is returned.
                if (imageService.GetImageChunkCount(imageChunkGroupID) > 0)
                {
                    // The MIME type for the commit is mapped from the request's file extension.
                    var mimeType = Galtarix.CEBPM.ThinClient.DocumentServices.Utils.ToMimeType(request.GetFileExtension());
                    var imageForDataStore = imageService.CommitImageChunksAndThumbnail(imageChunkGroupID, mimeType, true);

                    var scanJobService = new TaldeRoScanJobService();

                    // The new page is attached to the collection returned for this request and
                    // transaction, which may be created here.
                    var pageCollection = GetOrCreatePageCollection(request, transaction);

                    // The page content is left null; ScanPage gets the committed image by its ID
                    // and XML form instead. A fresh GUID identifies each page request.
                    var request2 = new ScanPageRequest
                    {
                        ID = Guid.NewGuid().ToString(),
                        PageContent = null,
                        TransactionID = request.JobID,
                        PageCollectionID = pageCollection.GlobalID.ToString(),
                        FileExtension = request.GetFileExtension(),
                        BypassVolumeLicense = true
                    };
                    scanJobService.ScanPage(request2, pageCollection, imageForDataStore.ImageId, imageForDataStore.ToXml());
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Empty override, so partial pages with unexpected numbers are accepted without any log
        /// entry.
        /// </summary>
        protected override void LogUnexpectedPartialPageNumber(JavaMfpSubmitRequest request, Transaction transaction)
        {
        }
    }
}
