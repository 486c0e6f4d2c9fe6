/*
 * Tests how scanned images are stored. ScanPage adds a page to a new document of a known
 * transaction and reports error codes. Images submitted by a device for a job id the server does
 * not know start a new job. Both tests read their results back through
 * DAOClassFactory.DefaultClassFactory, so they check what was stored, not only the responses.
 */
using System;
using System.IO;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Request;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.Legacy;
using Xunit;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    public class ScanJobServiceTests
    {
        [Fact]
        public void ScannedPageIsStoredInANewDocumentOfTheJob()
        {
            var transactionDao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transaction = transactionDao.CreateNewModelObject();
            // A unique id per run keeps the TransactionID lookup in ScanPage from finding rows
            // left by other runs.
            transaction.UniqueID = Guid.NewGuid().ToString("N");
            transaction.Name = "scan test";
            transactionDao.Insert(transaction);

            // The page content is three arbitrary bytes; only where and how it is stored matters.
            var response = new ScanJobService().ScanPage(new ScanPageRequest
            {
                TransactionID = transaction.UniqueID,
                FileExtension = ".tif",
                PageContent = new MemoryStream(new byte[] { 1, 2, 3 }),
            });

            // Error code 0 means the page was stored.
            Assert.Equal(0, response.ErrorCode);
            var page = DAOClassFactory.DefaultClassFactory.GetPageDAO().Get(response.PageUniqueID);
            // The response's collection id must equal the stored page's PageCollectionID in string
            // form, which ties the page to the document created for it.
            Assert.Equal(response.PageCollectionUniqueID, page.PageCollectionID.ToString());
            // The stored file name keeps the requested ".tif" extension.
            Assert.EndsWith(".tif", page.OriginalFile);

            // An unknown transaction id gives error code 1 instead of an exception.
            var missing = new ScanJobService().ScanPage(new ScanPageRequest { TransactionID = "no such job", FileExtension = ".tif", PageContent = new MemoryStream() });
            Assert.Equal(1, missing.ErrorCode);
        }

        [Fact]
        public void StreamedLastPageOfAJobTheServerDoesNotKnowIsKeptInANewJob()
        {
            var jobId = Guid.NewGuid().ToString("N");
            // IsHostingProcess is static, so it is set only around the call and reset in finally
            // to keep it from affecting other tests.
            ServiceFactory.IsHostingProcess = true;
            try
            {
                // Done = true with ImagePartNumber -1 sends the image as a single final streamed
                // part. The JobID is new, so the server has no job for it yet.
                new JavaDeviceService().SubmitImages(new JavaMfpSendImagesRequest
                {
                    DeviceID = Guid.NewGuid().ToString("N"),
                    JobID = jobId,
                    Done = true,
                    ImagePartNumber = -1,
                    ImageStream = new MemoryStream(new byte[] { 1, 2, 3 }),
                    ShortcutDestination = new JavaShortcutDestination { ButtonContext = 2, ButtonID = Guid.NewGuid().ToString() },
                });
            }
            finally
            {
                ServiceFactory.IsHostingProcess = false;
            }

            var transaction = DAOClassFactory.DefaultClassFactory.GetTransactionDAO().GetTransactionByUniqueID(jobId);
            Assert.NotNull(transaction);
            // The new job holds exactly one page, in its first document.
            Assert.Single(transaction.Documents[0].Pages);
        }
    }
}
