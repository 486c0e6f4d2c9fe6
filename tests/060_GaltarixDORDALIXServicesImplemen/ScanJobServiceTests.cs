using System;
using System.IO;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.Services.Implementation;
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
            transaction.UniqueID = Guid.NewGuid().ToString("N");
            transaction.Name = "scan test";
            transactionDao.Insert(transaction);

            var response = new ScanJobService().ScanPage(new ScanPageRequest
            {
                TransactionID = transaction.UniqueID,
                FileExtension = ".tif",
                PageContent = new MemoryStream(new byte[] { 1, 2, 3 }),
            });

            Assert.Equal(0, response.ErrorCode);
            var page = DAOClassFactory.DefaultClassFactory.GetPageDAO().Get(response.PageUniqueID);
            Assert.Equal(response.PageCollectionUniqueID, page.PageCollectionID.ToString());
            Assert.EndsWith(".tif", page.OriginalFile);

            var missing = new ScanJobService().ScanPage(new ScanPageRequest { TransactionID = "no such job", FileExtension = ".tif", PageContent = new MemoryStream() });
            Assert.Equal(1, missing.ErrorCode);
        }
    }
}
