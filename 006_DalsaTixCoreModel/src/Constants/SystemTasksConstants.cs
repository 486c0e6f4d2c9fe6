namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for the system task names
    /// </summary>
    public static class SystemTasksConstants
    {        
        /// <summary>
        /// Archive\Delete Task
        /// </summary>
        public const string ArchiveOrDeleteItemsSystemTask = "Archive/Delete Items";
        /// <summary>
        /// Create Exceptions task
        /// </summary>
        public const string CreateExceptionsSystemTask = "Create Exceptions";
        /// <summary>
        /// Create Jobs task
        /// </summary>
        public const string CreateJobsSystemTask = "Create Jobs";
        /// <summary>
        /// Job Scheduling task
        /// </summary>
        public const string JobSchedulingSystemTask = "Job Scheduling";
        /// <summary>
        /// Monitoring Task
        /// </summary>
        public const string MonitoringSystemTask = "Monitoring";
        /// <summary>
        /// Perform Auto Activities Task
        /// </summary>
        public const string PerformAutoActivitiesSystemTask = "Perform Auto Activities";
        /// <summary>
        /// Process Activities Task
        /// </summary>
        public const string ProcessActivitiesSystemTask = "Process Activities";
        /// <summary>
        /// Process Session Timeouts Task
        /// </summary>
        public const string ProcessSessionTimeoutsSystemTask = "Process Session Timeouts";
        /// <summary>
        /// Process State Actions Task
        /// </summary>
        public const string ProcessStateActionsSystemTask = "Process State Actions";
        /// <summary>
        /// Transformation Server Execution Task
        /// </summary>
        public const string TransformationServerExecutionSystemTask = "Transformation Server Execution";
        /// <summary>
        /// Cpu Server Task
        /// </summary>
        public const string CpuServerSystemTask = "Transformation Server Execution";
        /// <summary>
        /// Online Learning Task
        /// </summary>
        public const string OnlineLearningSystemTask = "Online Learning";
        /// <summary>
        /// Obrefen FtpFetch System Task
        /// </summary>
        public const string ObrefenFtpFetchSystemTask = "Obrefen FtpFetch";
        /// <summary>
        /// KM Ftp Fetch Task
        /// </summary>
        public const string KMFtpFetchSystemTask = "KM FilesFetch";
        /// <summary>
        /// Process Timeout Task
        /// </summary>
        public const string ProcessCaptureTimeoutsSystemTask = "Process Capture Timeouts";    
        /// <summary>
        /// Ingest Task
        /// </summary>
        public const string IngestSystemTask = "Ingest";
        /// <summary>
        /// Device Management Cleanup Task
        /// </summary>
        public const string DeviceManagementCleanupSystemTask = "Device Management Cleanup";
        /// <summary>
        /// Export System Task
        /// </summary>
        public const string ExportSystemTask = "Export";
        /// <summary>
        /// Reporting system task
        /// </summary>
        public const string ReportingSystemTask = "Reporting";
        /// <summary>
        /// Evaluate Jobs task
        /// </summary>
        public const string EvaluateJobsSystemTask = "Evaluate Jobs";
        /// <summary>
        /// Retention Policy System Task
        /// </summary>
        public const string RetentionPolicySystemTask = "Retention Policy";
        /// <summary>
        /// LicenseMonitoring
        /// </summary>
        public const string LicenseMonitoringSystemTask = "License Threshold Monitoring";

        /// <summary>
        /// OAuth Server Token Refresh
        /// </summary>
        public const string OAuthServerTokenRefreshSystemTask = "OAuth Server Token Refresh";
        /// <summary>
        /// Capture Data cleanup system task
        /// </summary>
        public const string CaptureDataCleanUpSystemTaskDisplayName = "Capture Data Clean-up";
        /// <summary>
        /// MS exchange event system task
        /// </summary>
        public const string ExchangeEventsSystemTask = "Process MS Exchange Events";
        /// <summary>
        /// Upgrade Jobs Task
        /// </summary>
        public const string UpgradeJobsSystemTask = "Upgrade Jobs";
        /// <summary>
        /// Capture Data cleanup system task
        /// </summary>
        public const string CaptureDataCleanUpSystemTask = "CaptureDataCleanUpSystemTask";
    }
}
