/*
 * Holds one string constant per system worker task. Every value follows one pattern, so a new
 * entry should match how the table stores that task. Because the values are `const`, the compiler
 * copies each one into the code that reads it.
 */
namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Names of the system worker tasks as the worker task table holds them, upper-cased as the
    /// repositories compare them (the display names come from the string resources).
    /// </summary>
    internal static class WorkerTaskNames
    {
        /// <summary>
        /// Each value is the constant's name with the trailing "Name" removed and every letter
        /// upper-cased. For example, AbandonedScanSessionsRetentionSystemTaskName becomes
        /// ABANDONEDSCANSESSIONSRETENTIONSYSTEMTASK.
        /// </summary>
        public const string AbandonedScanSessionsRetentionSystemTaskName = "ABANDONEDSCANSESSIONSRETENTIONSYSTEMTASK";
        public const string ArchiveDeleteItemsSystemTaskName = "ARCHIVEDELETEITEMSSYSTEMTASK";
        public const string ArchiveJobsSystemTaskName = "ARCHIVEJOBSSYSTEMTASK";
        public const string CaptureDataCleanUpSystemTaskName = "CAPTUREDATACLEANUPSYSTEMTASK";
        public const string CpuServerSystemTaskName = "CPUSERVERSYSTEMTASK";
        public const string CreateExceptionsSystemTaskName = "CREATEEXCEPTIONSSYSTEMTASK";
        public const string CreateJobsSystemTaskName = "CREATEJOBSSYSTEMTASK";
        public const string DeviceManagementCleanupSystemTaskName = "DEVICEMANAGEMENTCLEANUPSYSTEMTASK";
        public const string EvaluateJobsSystemTaskName = "EVALUATEJOBSSYSTEMTASK";
        public const string ExchangeEventsSystemTaskName = "EXCHANGEEVENTSSYSTEMTASK";
        public const string ExportSystemTaskName = "EXPORTSYSTEMTASK";
        /// <summary>
        /// The AI acronym runs straight into the rest of the name, giving GENERATIVEAISYSTEMTASK,
        /// with no separator added.
        /// </summary>
        public const string GenerativeAISystemTaskName = "GENERATIVEAISYSTEMTASK";
        public const string IngestSharedConnectorsSystemTaskName = "INGESTSHAREDCONNECTORSSYSTEMTASK";
        /// <summary>
        /// INGESTSYSTEMTASK and INGESTSHAREDCONNECTORSSYSTEMTASK differ after "INGESTS", so a
        /// comparison on the whole string tells the two tasks apart.
        /// </summary>
        public const string IngestSystemTaskName = "INGESTSYSTEMTASK";
        public const string JobSchedulingSystemTaskName = "JOBSCHEDULINGSYSTEMTASK";
        /// <summary>
        /// The leading capitals are kept as one run, KMFTPFETCH, exactly as they appear in the
        /// constant's name.
        /// </summary>
        public const string KMFTPFetchSystemTaskName = "KMFTPFETCHSYSTEMTASK";
        public const string LicenseExpirationSystemTaskName = "LICENSEEXPIRATIONSYSTEMTASK";
        public const string LicenseMonitoringSystemTaskName = "LICENSEMONITORINGSYSTEMTASK";
        public const string ManagementConsoleSystemTaskName = "MANAGEMENTCONSOLESYSTEMTASK";
        public const string MonitorReportingSystemTaskName = "MONITORREPORTINGSYSTEMTASK";
        /// <summary>
        /// MONITORINGSYSTEMTASK and MONITORREPORTINGSYSTEMTASK are separate tasks whose names
        /// differ only after "MONITOR".
        /// </summary>
        public const string MonitoringSystemTaskName = "MONITORINGSYSTEMTASK";
        /// <summary>
        /// OAuth is upper-cased as a whole to OAUTH, following the same name-to-value rule as every
        /// other entry.
        /// </summary>
        public const string OAuthServerTokenRefreshSystemTaskName = "OAUTHSERVERTOKENREFRESHSYSTEMTASK";
        public const string OnlineLearningSystemTaskName = "ONLINELEARNINGSYSTEMTASK";
        public const string PerformAutoActivitiesSystemTaskName = "PERFORMAUTOACTIVITIESSYSTEMTASK";
        public const string ProcessActivitiesSystemTaskName = "PROCESSACTIVITIESSYSTEMTASK";
        public const string ProcessCaptureTimeoutsSystemTaskName = "PROCESSCAPTURETIMEOUTSSYSTEMTASK";
        public const string ProcessSessionTimeoutsSystemTaskName = "PROCESSSESSIONTIMEOUTSSYSTEMTASK";
        public const string ProcessStateActionsSystemTaskName = "PROCESSSTATEACTIONSSYSTEMTASK";
        public const string ReportingSystemTaskName = "REPORTINGSYSTEMTASK";
        public const string RetentionPolicySystemTaskName = "RETENTIONPOLICYSYSTEMTASK";
        /// <summary>
        /// SCHEDULINGSYSTEMTASK and JOBSCHEDULINGSYSTEMTASK are distinct values, so one must not
        /// stand in for the other.
        /// </summary>
        public const string SchedulingSystemTaskName = "SCHEDULINGSYSTEMTASK";
        public const string SharepointOnlineEventsSystemTaskName = "SHAREPOINTONLINEEVENTSSYSTEMTASK";
        public const string TelemetrySystemTaskName = "TELEMETRYSYSTEMTASK";
        public const string TransformationServerExecutionSystemTaskName = "TRANSFORMATIONSERVEREXECUTIONSYSTEMTASK";
        /// <summary>
        /// The last entry follows the same rule, giving UPGRADEJOBSSYSTEMTASK.
        /// </summary>
        public const string UpgradeJobsSystemTaskName = "UPGRADEJOBSSYSTEMTASK";
    }
}
