/*
 * Declares the local client contract: authentication, destination lookup, a resource availability
 * check, orphan-transaction verification and a sync-start notice.
 */
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.WCF;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.ThinClient
{

    [ServiceContract]
    public interface ILocalClientService
    {
        [OperationContract]
        LocalAuthenticateResponse Authenticate(LocalAuthenticateRequest request);

        /// <summary>
        /// Without a UriTemplate, WebInvoke defaults to POST at the method name. The Wrapped body
        /// style is needed because two parameters travel in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        LookupResponse LookupDestination(string sessionID, LookupRequest request);

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/areSystemResourcesAvailable")]
        [DORDALIXOperation(SessionHandling = false)]
        bool AreServerResourcesAvailable();

        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        VerifyOrphanTransactionResponse VerifyOrphanTransactions(VerifyOrphanTransactionRequest request);

        /// <summary>
        /// This call is also wrapped, so hostname, userId and numberOfTransactions arrive as named
        /// members of one body.
        /// </summary>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        void SyncStarted(string hostname, string userId, int numberOfTransactions);
    }
}
