/*
 * Request and response shapes for the scan job service and for reading job history logs. The start
 * response returns the transaction's IDs. Page, update and end requests then name the transaction
 * by a string ID: TransactionID in ScanPageRequest and TransactionUniqueID in the others. The
 * error fields are not uniform across responses. Start and end responses carry ErrorCode,
 * ErrorMessage and RetryOk. The page and log responses have no RetryOk. The update response has no
 * ErrorCode.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.ScanJobs
{
    public class GetJobHistoryLogsRequest
    {
        public string User { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.JobHistoryLogQuery QueryType { get; set; }
        public string Language { get; set; }
        public string DeviceID { get; set; }
        public string Source { get; set; }
        public string Locale { get; set; }
    }

    public class ScanPageRequest
    {
        public string ID { get; set; }
        public string TransactionID { get; set; }
        public string PageCollectionID { get; set; }
        public string FileExtension { get; set; }
        public bool BypassVolumeLicense { get; set; }
        /// <summary>
        /// The page content arrives as a Stream rather than a byte array, so it is read from the
        /// stream. A non-seekable stream can be read through only once.
        /// </summary>
        public global::System.IO.Stream PageContent { get; set; }
        public string DocumentNote { get; set; }
        public string FileName { get; set; }
    }

    public class ScanPageResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string PageUniqueID { get; set; }
        public string PageCollectionUniqueID { get; set; }
    }

    public class StartTransactionRequest
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.TransactionMetadata JobMetadata { get; set; }
        public string TransactionName { get; set; }
        public string Locale { get; set; }
    }

    public class StartTransactionResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string TransactionUniqueID { get; set; }
        /// <summary>
        /// Returns the transaction as both a string TransactionUniqueID and a Guid TransactionID;
        /// the end and update requests in this file refer to it by the string.
        /// </summary>
        public global::System.Guid TransactionID { get; set; }
        public string JobName { get; set; }
        public bool RetryOk { get; set; }
    }

    public class EndTransactionRequest
    {
        public string TransactionUniqueID { get; set; }
        public string DeviceID { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.SourceType SourceType { get; set; }
        public bool Canceled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.ClientDevice DeviceInfo { get; set; }
        public bool Aborted { get; set; }
        public string AbortedReason { get; set; }
        public string Locale { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public int ButtonContext { get; set; }
        public string ShortcutUniqueID { get; set; }
        public string DestinationUniqueID { get; set; }
        public bool SaveOnly { get; set; }
    }

    public class EndTransactionResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool RetryOk { get; set; }
    }

    /// <summary>
    /// Repeats every field of EndTransactionRequest except DestinationUniqueID and SaveOnly, and
    /// adds EventType.
    /// </summary>
    public class UpdateTransactionRequest
    {
        public string TransactionUniqueID { get; set; }
        public string DeviceID { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.SourceType SourceType { get; set; }
        public bool Canceled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.ClientDevice DeviceInfo { get; set; }
        public bool Aborted { get; set; }
        public string AbortedReason { get; set; }
        public string Locale { get; set; }
        public string EventType { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public int ButtonContext { get; set; }
        public string ShortcutUniqueID { get; set; }
    }

    /// <summary>
    /// Unlike the other responses in this file it has no ErrorCode, only the retry flag and a
    /// message.
    /// </summary>
    public class UpdateTransactionResponse
    {
        public bool RetryOk { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class GetJobHistoryLogsResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistoryLogItem> Logs { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
