/*
 * Data shapes for synchronisation. FileIdentifierWrapper carries one file identifier string, the
 * orphan-check pair exchanges lists of transaction Guids, and SyncStatistics records change counts
 * and start and end times for one run. Most of the other classes here declare no members.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Synchronization
{
    public class FileIdentifierWrapper
    {
        /// <summary>
        /// Leaves FileIndentifier null; the other constructor sets it from its argument.
        /// </summary>
        public FileIdentifierWrapper()
        {
        }

        public FileIdentifierWrapper(string fileIndentifier)
        {
            FileIndentifier = fileIndentifier;
        }

        public string FileIndentifier { get; set; }
    }

    public class FileInformation
    {
    }

    public class GetChangesParameters
    {
    }

    public class RemoteFile
    {
    }

    public class RemoteJobRequest
    {
    }

    public class RemoteJobResponse
    {
    }

    public class ServerInformationRequest
    {
    }

    public class ServerInformationResponse
    {
    }

    public class SyncBatchParameters
    {
    }

    public class SyncFileResponse
    {
    }

    public class VerifyOrphanTransactionRequest
    {
        public global::System.Collections.Generic.List<global::System.Guid> PotentialOrphanGuids { get; set; }
    }

    public class VerifyOrphanTransactionResponse
    {
        public global::System.Collections.Generic.List<global::System.Guid> OrphansNotFound { get; set; }
    }

    public class WebSyncFaultException
    {
    }

    /// <summary>
    /// What one synchronisation of a local client did.
    /// </summary>
    public class SyncStatistics
    {
        public int UploadChangesApplied { get; set; }
        public int DownloadChangesApplied { get; set; }
        /// <summary>
        /// Start and end are independent DateTime values, and their Kind (local or UTC) is whatever
        /// the setter supplies.
        /// </summary>
        public global::System.DateTime SyncStartTime { get; set; }
        public global::System.DateTime SyncEndTime { get; set; }
    }
}
