namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview.Request
{
    public class AdminDeleteProcessesRequest
    {
        public global::DummyNs.D__AdminDeleteProcessesRequest__ProcessIDs ProcessIDs { get; set; }
    }

    public class AdminDeleteTransactionsByUserIDsRequest
    {
        public global::DummyNs.D__AdminDeleteTransactionsByUserIDsRequest__Users Users { get; set; }
    }

    public class AdminInboxProcessesRequest
    {
        public global::DummyNs.D__AdminInboxProcessesRequest__ProcessIDs ProcessIDs { get; set; }
        public string UserID { get; set; }
    }

    public class AdminRestartProcessesRequest
    {
        public global::DummyNs.D__AdminRestartProcessesRequest__ProcessIDs ProcessIDs { get; set; }
    }
}
