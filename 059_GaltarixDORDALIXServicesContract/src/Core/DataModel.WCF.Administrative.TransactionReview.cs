/*
 * Review rows: TransactionInfo describes one process with its state, operation class, page count,
 * timing and failure details, and UserTransactionInfo gives a count of transactions per user.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview
{
    public class TransactionInfo
    {
        public string ProcessID { get; set; }
        public string DestinationName { get; set; }
        public string JobName { get; set; }
        /// <summary>
        /// DateCreated and FailureTime are strings, so their format is set by the code that fills
        /// them, and they compare as text, not as times.
        /// </summary>
        public string DateCreated { get; set; }
        public string StatusText { get; set; }
        public int PageCount { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.StatusType State { get; set; }
        public string TransactionID { get; set; }
        public string FailureTime { get; set; }
        public string Location { get; set; }
        public string Error { get; set; }
        public string StackTrace { get; set; }
        public string UserID { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.OperationClass OperationClass { get; set; }
    }

    public class UserTransactionInfo
    {
        public string UserIdentity { get; set; }
        public string UserName { get; set; }
        public int TransactionCount { get; set; }
    }
}
