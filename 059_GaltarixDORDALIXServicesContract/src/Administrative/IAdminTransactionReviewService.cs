/*
 * Declares the admin REST operations for reviewing failed transactions: listing them, counting
 * them per user, and deleting, restarting or sending them to the inbox. Every operation carries
 * the custom operation attribute with UseAdminCookieSession set. Every operation that changes
 * state also sets TransactionHandling to false, while the two reads leave it at its default.
 */
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview.Request;
using Galtarix.DORDALIX.WCF;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    [ServiceContract(Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IAdminTransactionReviewService
    {
        /// <summary>
        /// The query key is queued but binds to the includeQueued parameter, so a request such as
        /// queued=true is converted from the query string text to the bool.
        /// </summary>
        [WebInvoke(Method = "GET", UriTemplate = "/?queued={includeQueued}")]
        [OperationContract]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<TransactionInfo> GetFailedTransactions(bool includeQueued);

        [OperationContract]
        [DORDALIXOperation(UseAdminCookieSession = true, TransactionHandling = false)]
        [WebInvoke(Method = "DELETE", UriTemplate = "/")]
        AdminObjectListResponse<bool> DeleteFailedTransactions(AdminDeleteProcessesRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/restart/")]
        [OperationContract]
        [DORDALIXOperation(UseAdminCookieSession = true, TransactionHandling = false)]
        AdminObjectListResponse<bool> RetryFailedTransactions(AdminRestartProcessesRequest request);

        [WebInvoke(Method = "GET", UriTemplate = "/userTransactionCounts")]
        [OperationContract]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<UserTransactionInfo> GetUserTransactionCounts();

        /// <summary>
        /// This is a DELETE whose selection of users travels in the request body rather than in the
        /// URI, so clients must send a body with this verb.
        /// </summary>
        [WebInvoke(Method = "DELETE", UriTemplate = "/deleteTransactionsForUsers")]
        [OperationContract]
        [DORDALIXOperation(UseAdminCookieSession = true, TransactionHandling = false)]
        AdminObjectListResponse<bool> DeleteTransactionsForUsers(AdminDeleteTransactionsByUserIDsRequest request);

        [OperationContract]
        [DORDALIXOperation(UseAdminCookieSession = true, TransactionHandling = false)]
        [WebInvoke(Method = "POST", UriTemplate = "/inbox/")]
        AdminObjectInfoResponse<string> InboxFailedTransactions(AdminInboxProcessesRequest request);
    }
}
