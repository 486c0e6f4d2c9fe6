using System;
using System.IO;
using System.Linq;
using Galtarix.DORDALIX.DataManager.Coordinator;

using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;

using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Utils;

using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.KonicaMinolta.Processing;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;

namespace Galtarix.DORDALIX.KonicaMinolta.DORDALIXServices
{
    public class SendResult
    {
        public bool Success { get; set; }
    }

    // Defines the functions needed for DORDALIX to send scanned file through the destination
    public class SendToDestination
    {
        /// <summary>
        /// Uploads the job's local image files as pages of one collection, then ends the
        /// transaction; the first page error stops the upload and is returned.
        /// </summary>
        public static EndTransactionResponse Submit(KonicaMinoltaScanJob jobTicket)
        {
            try
            {
                // Fetch the destination' info from DB by the given scanJobId
                ITransactionDAO transDao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                Transaction transaction = transDao.GetTransactionByUniqueID(jobTicket.ScanJobID);

                // The destination package is stored encrypted; it holds the user session that the
                // upload runs under.
                ExportPackage exportPackage = Galtarix.Common.Utils.Xml.XmlSerializerUtil.FromXmlDataContract<ExportPackage>(SecureDataHelper.DecryptXmlData(transaction.DestinationXml));
                // Every scan service call below runs as the user recorded in the package; cleared
                // in finally.
                DordalixSession.CurrentSession = new DordalixSession(exportPackage.Session.CurrentUserName, exportPackage.Session.CurrentUserID, exportPackage.Session.CurrentUserIdentity, exportPackage.Session.CurrentUserPassword, exportPackage.Session.CurrentUserEmailAddress, exportPackage.Session.RemoteHostName, exportPackage.Session.RemoteIPAddress, DordalixSession.ModuleName.RestService);

                // Null on the first page, so the service creates a new page collection and returns
                // its ID.
                string pageCollectionID = null;

                using (var sds = ServiceFactory.CreateScanJobService())
                {

                    // Files are sent in list order, and that order becomes the page order.
                    foreach (String file in jobTicket.LocalTempProcessingFiles)
                    {
                        // All TIF files must go into "ScanJobs.ScanPage" service call, otherwise they will not go into the same page collection.
                        if (file.EndsWith(".tif") || file.EndsWith(".jpg"))
                        {
                            // Matching is case sensitive; only ".tif" and ".jpg" are sent, and
                            // other files are skipped.
                            var request = new ScanPageRequest()
                            {
                                ID = Guid.NewGuid().ToString(),
                                TransactionID = transaction.UniqueID,
                                PageCollectionID = pageCollectionID,
                                FileName = file,
                                FileExtension = Path.GetExtension(file),
                                PageContent = File.OpenRead(file),
                                BypassVolumeLicense = true
                            };

                            // Any file that was already uploaded stays in the collection if a
                            // later page fails.
                            ScanPageResponse response = sds.Service.ScanPage(request);
                            // When error occurred in the Scan Page operation, the return pageCollectionID is null.
                            if (response.ErrorCode != ResponseErrorCode.ErrorNone)
                            {
                                var endTransResponse = new EndTransactionResponse();
                                endTransResponse.ErrorCode = response.ErrorCode;
                                endTransResponse.ErrorMessage = response.ErrorMessage;
                                return endTransResponse;
                            }
                            else
                            {
                                // Once ScanPage operation finish successfully, it should return the Page ID. This ID should be assigned to the pageCollectionID so that the pages should go to the same Page Collection.
                                pageCollectionID = response.PageCollectionUniqueID;
                            }
                        }
                    }

                    // The session must still exist; DeviceID and Locale come from its state.
                    var sessionState = SessionManager.GetSessionState(jobTicket.SessionID);
                    var endTransRequest = new EndTransactionRequest()
                    {
                        TransactionUniqueID = transaction.UniqueID,
                        DestinationUniqueID = null,
                        Fields = null,
                        SourceType = SourceType.MFP,
                        DeviceID = sessionState.DeviceInformation.DeviceID,
                        Locale = sessionState.Language
                    };

                    // Call EndTransaction response
                    var response2 = sds.Service.EndTransaction(endTransRequest);
                    // The end-transaction response is returned as is; its error code is not
                    // checked here.
                    return response2;
                }
            }
            finally
            {
                // Clear out any lingering DORDALIX session state information.
                DordalixSession.CurrentSession = null;
            }
        }
    }
}
