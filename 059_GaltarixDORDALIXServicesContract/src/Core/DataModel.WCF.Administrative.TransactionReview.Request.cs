namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview.Request
{
    public class AdminDeleteProcessesRequest
    {
    }

    public class AdminDeleteTransactionsByUserIDsRequest
    {
    }

    public class AdminInboxProcessesRequest
    {
    }

    public class AdminRestartProcessesRequest
    {
    }
}
