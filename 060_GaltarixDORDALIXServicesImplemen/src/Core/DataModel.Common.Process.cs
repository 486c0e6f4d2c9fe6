/*
 * Plain data types for the job, process and sync records that the services store and pass around,
 * with the enums their fields use. JobHistory holds one job with a typed status and source, while
 * JobHistoryLogItem carries a similar set of fields with status, source and type as strings.
 * Process is a queued unit of work whose Options text is the XML of ProcessOptionsXml.
 * DordalixOperationContext keeps per-thread state in a static field that callers set and read
 * through Current, and its WCF hooks do nothing.
 */
using System;
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.Security;

namespace Galtarix.DORDALIX.DataModel.Common.Process
{
    /// <summary>
    /// Created and Updated are always present, while DateCreated and DateSubmitted are nullable, so
    /// a job not yet submitted can leave DateSubmitted null.
    /// </summary>
    public class JobHistory : ModelObject
    {
        public Guid TransactionID { get; set; }
        public string UserName { get; set; }
        public string UserIdentity { get; set; }
        public string TransactionName { get; set; }
        public string HostName { get; set; }
        public string Module { get; set; }
        public StatusType Status { get; set; }
        public string JobUniqueID { get; set; }
        public string JobName { get; set; }
        public int PageCount { get; set; }
        public string Source { get; set; }
        public SourceType SourceType { get; set; }
        public JobHistoryType Type { get; set; }
        public string UserID { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime Created { get; set; }
        public DateTime? DateSubmitted { get; set; }
        public DateTime Updated { get; set; }
        public string Description { get; set; }
        public Guid DestinationID { get; set; }
        public string DestinationName { get; set; }
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }
        public string DeviceModel { get; set; }
    }

    /// <summary>
    /// Unlike JobHistory, SourceType, Status and Type are strings here, and the date appears both
    /// as a DateTime and as LocalDate text.
    /// </summary>
    public class JobHistoryLogItem
    {
        public int ID { get; set; }
        public string JobID { get; set; }
        public string JobName { get; set; }
        public int PageCount { get; set; }
        public string Source { get; set; }
        public string SourceType { get; set; }
        public string Status { get; set; }
        public string StatusDescription { get; set; }
        public string Type { get; set; }
        public string User { get; set; }
        public DateTime Date { get; set; }
        public DateTime DateUpdated { get; set; }
        public string LocalDate { get; set; }
        public string Description { get; set; }
        public string DestinationName { get; set; }
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }
        public string DeviceModel { get; set; }
        public string LogItemLabel { get; set; }
        public string LogItemDetail { get; set; }
    }

    /// <summary>
    /// Members take implicit values from their position (Email 0, ThinClient 8), so inserting or
    /// reordering shifts every later number; Thinclient and ThinClient are distinct members with
    /// distinct values.
    /// </summary>
    public enum SourceType
    {
        Email,
        Fax,
        File,
        MFP,
        Thinclient,
        Client,
        TaxStation,
        SCAN,
        ThinClient,
    }

    /// <summary>
    /// Values again follow position, from Export 0 to ProcessingError 32; upper-case members such
    /// as COMPLETED are separate from mixed-case namesakes such as Completed.
    /// </summary>
    public enum StatusType
    {
        Export,
        Unknown,
        Deleted,
        ReadyForFormWork,
        Cancelled,
        Error,
        Queued,
        Failed,
        Pending,
        Uploading,
        Processing,
        Inbox,
        Merged,
        Completed,
        Retry,
        ValidationError,
        Aborting,
        AbortPending,
        Canceling,
        CancelPending,
        RetryPending,
        Retrying,
        Sending,
        Submitted,
        UPLOADED,
        SCANNED,
        FAILED,
        BLOCKED,
        COMPLETED,
        Active,
        Scanning,
        QueueFailed,
        ProcessingError,
    }

    public class ExportPackage
    {
        /// <summary>The MFP sent the images encrypted (AES, with this key and IV as hex).</summary>
        public bool MFPEncryptionEnabled { get; set; }
        public string MFPEncryptionKey { get; set; }
        public string MFPEncryptionIV { get; set; }
        public List<DestinationField> RuntimeFields { get; set; }
        public string ExportUserID { get; set; }
        public string ExportPassword { get; set; }
        public List<DestinationField> ConnectionFields { get; set; }
        public string UniqueTypeID { get; set; }
        public string Locale { get; set; }
        public ScanSettingsXml ScanSettings { get; set; }
        public ExportSettingsXml ExportSettings { get; set; }
        public string FriendlyDestinationName { get; set; }
        public Guid ShortcutID { get; set; }
        public Guid DestinationID { get; set; }
        public bool SaveOriginals { get; set; }
        public Dictionary<string, string> PackageOptions { get; set; }
        public DordalixSession Session { get; set; }
        public bool SkipVrs { get; set; }
        public string MFPId { get; set; }
        public string MFPVendor { get; set; }
        public string MFPModel { get; set; }
        public string ScanOperator { get; set; }
        public string DeviceVendor { get; set; }
    }

    public enum JobHistoryType
    {
        MFP,
        MFPInbox,
        Unknown,
        WITHSHORTCUT,
        WITHOUTSHORTCUT,
        DestinationPostProcessing,
    }

    /// <summary>
    /// The DORDALIX context of a service operation, attached to the WCF operation while it runs.
    /// </summary>
    public class DordalixOperationContext : System.ServiceModel.IExtension<System.ServiceModel.OperationContext>
    {
        /// <summary>
        /// ThreadStatic gives every thread its own copy: a value set on one thread is not seen by
        /// another, and a pooled thread keeps its last value until something resets it.
        /// </summary>
        [ThreadStatic]
        private static DordalixOperationContext _current;

        /// <summary>The context of the operation running on this thread; null outside one.</summary>
        public static DordalixOperationContext Current
        {
            get { return _current; }
            set { _current = value; }
        }

        /// <summary>
        /// Attach and Detach leave Current untouched, so adding this object to an
        /// OperationContext's extensions does not make it current; code must set Current itself.
        /// </summary>
        public void Attach(System.ServiceModel.OperationContext owner)
        {
        }

        public void Detach(System.ServiceModel.OperationContext owner)
        {
        }
    }


    /// <summary>
    /// Options is the XML that ProcessOptionsXml.ToXml writes and FromXml reads back, so readers
    /// must handle FromXml giving null.
    /// </summary>
    public class Process : ModelObject
    {
        public string Options { get; set; }
        public string ID { get; set; }
        public string ErrorMessage { get; set; }
        public string StackTrace { get; set; }
        public string CreatedBy { get; set; }
        public OperationClass CurrentOperationClass { get; set; }
        public string Payload { get; set; }
        public ProcessStatus Status { get; set; }
        public DateTime Updated { get; set; }
        public int Attempts { get; set; }
        public string UniqueID { get; set; }
        public int Priority { get; set; }
        public DateTime Received { get; set; }
    }


    /// <summary>
    /// NotStarted is 0, the default of an unset field, so a new Process reports NotStarted until
    /// Status is assigned.
    /// </summary>
    public enum ProcessStatus
    {
        NotStarted,
        Error,
        Cancelled,
        InProgress,
    }

    public class SyncHistory : ModelObject
    {
        public SyncHistoryKey Key { get; set; }
        public int TransactionCount { get; set; }
        public DateTime LastSyncDate { get; set; }
    }

    /// <summary>
    /// Declares no equality of its own: two keys with the same HostName and UserID compare unequal
    /// unless they are one instance, so a dictionary lookup with a freshly built key misses.
    /// </summary>
    public class SyncHistoryKey
    {
        public string HostName { get; set; }
        public string UserID { get; set; }
    }

    /// <summary>
    /// Export is 0, so a Process whose CurrentOperationClass is never set counts as an export.
    /// </summary>
    public enum OperationClass
    {
        Export,
        Notification,
    }
}
