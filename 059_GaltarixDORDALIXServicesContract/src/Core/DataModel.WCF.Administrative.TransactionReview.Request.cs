/*
 * Request bodies for bulk actions on transactions: string process IDs to delete or restart,
 * process IDs paired with a UserID for the inbox request, and string user IDs whose transactions
 * are deleted.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview.Request
{
    public class AdminDeleteProcessesRequest
    {
        public global::System.Collections.Generic.List<string> ProcessIDs { get; set; }
    }

    public class AdminDeleteTransactionsByUserIDsRequest
    {
        public global::System.Collections.Generic.List<string> Users { get; set; }
    }

    public class AdminInboxProcessesRequest
    {
        public global::System.Collections.Generic.List<string> ProcessIDs { get; set; }
        public string UserID { get; set; }
    }

    public class AdminRestartProcessesRequest
    {
        public global::System.Collections.Generic.List<string> ProcessIDs { get; set; }
    }
}
