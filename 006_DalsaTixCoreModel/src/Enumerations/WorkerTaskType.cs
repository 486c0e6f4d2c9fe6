namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the type of tasks.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is OK")]
    [DataContract]
    public enum WorkerTaskType
    {
        /// <summary>
        /// Represents a task for processing archive/delete jobs.
        /// </summary>
        [EnumMember]
#pragma warning disable CS0618 // Type or member is obsolete
        [Description("Archive/Delete Items")]
        ArchiveJobsSystemTask = 0,
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// Represents a task for creating exceptions. 
        /// </summary>
        [EnumMember]
        [Description("Create Exceptions")]
        CreateExceptionsSystemTask = 1,

        /// <summary>
        /// Represents a task for creating jobs. 
        /// </summary>
        [EnumMember]
        [Description("Create Jobs")]
        CreateJobsSystemTask = 2,

        /// <summary>
        /// Represents a task for processing scheduled activities. 
        /// </summary>
        [EnumMember]
        [Description("Scheduling")]
        SchedulingSystemTask = 3,

        /// <summary>
        /// Represents a task for monitoring. 
        /// </summary>
        [EnumMember]
        [Description("Monitoring")]
        MonitoringSystemTask = 4,

        /// <summary>
        /// Represents a task for performing auto activities.
        /// </summary>
        [EnumMember]
        [Description("Perform Auto Activities")]
        PerformAutoActivitiesSystemTask = 5,

        /// <summary>
        /// Represents a task for processing activities. 
        /// </summary>
        [EnumMember]
        [Description("Process Activities")]
        ProcessActivitiesSystemTask = 6,

        /// <summary>
        /// Represents a task for processing session timeouts.
        /// </summary>
        [EnumMember]
        [Description("Process Session Timeouts")]
        ProcessSessionTimeoutsSystemTask = 7,

        /// <summary>
        /// Represents a task for processing state actions. 
        /// </summary>
        [EnumMember]
        [Description("Process State Actions")]
        ProcessStateActionsSystemTask = 8,

        /// <summary>
        /// Represents a task for creating an exception. 
        /// </summary>
        [EnumMember]
        [Description("Create Exception")]
        CreateExceptionTask = 9,

        /// <summary>
        /// Represents a task for creating a job. 
        /// </summary>
        [EnumMember]
        [Description("Create Job")]
        CreateJobTask = 10,

        /// <summary>
        /// Represents a task for processing an activity. 
        /// </summary>
        [EnumMember]
        [Description("Process Activity")]
        ProcessActivityTask = 11,

        /// <summary>
        /// Represents a task for archiving a job. 
        /// </summary>
        [EnumMember]
        [Description("Archive Job")]
        ArchiveJobTask = 12,

        /// <summary>
        /// Represents a task for processing state action.
        /// </summary>
        [EnumMember]
        [Description("Process State Action")]
        ProcessStateActionTask = 13,

        /// <summary>
        /// Represents a task for creating job exception. 
        /// </summary>
        [EnumMember]
        [Description("Create Job Exception")]
        CreateJobExceptionTask = 14,

        /// <summary>
        /// To run the tranformation server execution process as a scheduled task.
        /// </summary>
        [EnumMember]
        [Description("Transformation Server Execution")]
        TransformationServerExecutionSystemTask = 15,

        /// <summary>
        /// To run the online learning process as a scheduled task.
        /// </summary>
        [EnumMember]
        [Description("Online Learning")]
        OnlineLearningSystemTask = 16,

        /// <summary>
        /// To run the Obrefen FtpFetch Connector process as a scheduled task.
        /// </summary>
        [EnumMember]
        [Description("Obrefen FtpFetch")]
        ObrefenFtpFetchSystemTask = 17,

        /// <summary>
        /// To run the KM FtpFetch Connector process as a scheduled task.
        /// </summary>
        [EnumMember]
        [Description("KM FtpFetch")]
        KMFtpFetchSystemTask = 18,

        /// <summary>
        /// Represents a task for processing capture timeouts.
        /// </summary>
        [EnumMember]
        [Description("Process Capture Timeouts")]
        ProcessCaptureTimeoutsSystemTask = 19,

        /// <summary>
        /// Represents a task for Ingest.
        /// </summary>
        [EnumMember]
        [Description("Ingest")]
        IngestSystemTask = 20,

        /// <summary>
        /// Represents a task for Device Management Cleanup.
        /// </summary>
        [EnumMember]
        [Description("Device Management Cleanup")]
        DeviceManagementCleanupSystemTask = 21,

        /// <summary>
        /// Represents a task for reporting.
        /// </summary>
        [EnumMember]
        [Description("Reporting")]
        ReportingSystemTask = 23,

        /// <summary>
        /// Represents a task for batch power capture.
        /// </summary>
        [EnumMember]
        [Description("Capture Batch")]
        CaptureBatchTask = 24,

        /// <summary>
        /// Represents a task for evaluating jobs.
        /// </summary>
        [EnumMember]
        [Description("Evaluate Jobs")]
        EvaluateJobsSystemTask = 25,

        /// <summary>
        /// Represents a task for evaluating a job.
        /// </summary>
        [EnumMember]
        [Description("Evaluate Job")]
        EvaluateJobTask = 26,

        /// <summary>
        /// Represents a task for transporting reports.
        /// </summary>
        [EnumMember]
        [Description("Reporting Transport")]
        ReportingTransportTask = 27,

        /// <summary>
        /// Represents a task for creating tenants.
        /// </summary>
        [EnumMember]
        [Description("Create Tenant")]
        CreateTenantTask = 28,

        /// <summary>
        /// Represents a task for updating tenants.
        /// </summary>
        [EnumMember]
        [Description("Update Tenant")]
        UpdateTenantTask = 29,

        /// <summary>
        /// Represents a task for deleting tenants.
        /// </summary>
        [EnumMember]
        [Description("Delete Tenant")]
        DeleteTenantTask = 30,

        /// <summary>
        /// Represents a task for Retention policy.
        /// </summary>
        [EnumMember]
#pragma warning disable CS0618 // Type or member is obsolete
        [Description("Retention Policy")]
        RetentionPolicySystemTask = 31,
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// Represents a task for deleting jobs.
        /// </summary>
        [EnumMember]
        [Description("Delete Item")]
        DeleteItemTask = 32,

        /// <summary>
        /// Represents a task for license monitoring.
        /// </summary>
        [EnumMember]
        [Description("License Monitoring")]
        LicenseMonitoringSystemTask = 33,

        /// <summary>
        /// Represents a task to scan for jobs that need upgrading.
        /// </summary>
        [EnumMember]
        [Description("Upgrade Jobs")]
        UpgradeJobsSystemTask = 34,

        /// <summary>
        /// Represents a task for upgrading jobs.
        /// </summary>
        [EnumMember]
        [Description("Upgrade Jobs")]
        UpgradeJobsTask = 35,

        /// <summary>
        /// Represents a task for upgrading a job.
        /// </summary>
        [EnumMember]
        [Description("Upgrade Job")]
        UpgradeJobTask = 36,

        /// <summary>
        /// Represents a task for Capture data clean-up.
        /// </summary>
        [EnumMember]
        [Description("Capture Data Clean-up")]
        CaptureDataCleanUpSystemTask = 37,

        /// <summary>
        /// Represents a task to attempt activation of suspended jobs.
        /// </summary>
        [EnumMember]
        [Description("Activate Suspended")]
        ActivateSuspendedJobsTask = 38,

        /// <summary>
        /// Represents a task for upgrading an entire tenant.
        /// </summary>
        [EnumMember]
        [Description("Upgrade Tenant")]
        UpgradeTenantTask = 39,

        /// <summary>
        /// Represents a task to terminate a set of jobs.
        /// </summary>
        [EnumMember]
        [Description("Terminate Job")]
        TerminateJobTask = 40,

        /// <summary>
        /// Represents a task for deleting capture binary.
        /// </summary>
        [EnumMember]
        [Description("Delete Capture Binary")]
        DeleteCaptureBinaryTask = 41,

        /// <summary>
        /// Represents a task for refreshing OAuth token of the Application Server Level WINDOW AUTH VIA OAUTH token.
        /// </summary>
        [EnumMember]
        [Description("OAuth Server Token Refresh")]
        OAuthServerTokenRefreshSystemTask = 42,

        /// <summary>
        /// Represents a task for processing Microsoft Exchange push notification events.
        /// </summary>
        [EnumMember]
        [Description("Process MS Exchange Events")]
        ExchangeEventsSystemTask = 43,

        /// <summary>
        /// Represents a task for direct ingest.
        /// </summary>
        [EnumMember]
        [Description("Direct Ingest")]
        DirectIngestTask = 44,

        /// <summary>
        /// Represents a task for Ingest of Cross Account Connectors.
        /// </summary>
        [EnumMember]
        [Description("Ingest Shared Connectors")]
        IngestSharedConnectorsSystemTask = 45,

        /// <summary>
        /// Represents a task for telemetry.
        /// </summary>
        [EnumMember]
        [Description("Telemetry")]
        TelemetrySystemTask = 46,

        /// <summary>
        /// Represents a task for CloudOCR.
        /// </summary>
        [EnumMember]
        [Description("Cloud OCR system task")]
        CloudOCRSystemTask = 47,

        /// <summary>
        /// Represents a task for processing Microsoft Sharepoint Online push notification events.
        /// </summary>
        [EnumMember]
        [Description("Process MS Sharepoint Online Events")]
        SharepointOnlineEventsSystemTask = 48,

        /// <summary>
        /// Represents a task for cloud OCR job processing.
        /// </summary>
        [EnumMember]
        [Description("Cloud OCR job task")]
        CloudOCRJobTask = 49,

        /// <summary>
        /// Represents a task for Dearchive job processing.
        /// </summary>
        [EnumMember]
        [Description("DeArchive job task")]
        DeArchiveJobTask = 50,

        /// <summary>
        /// Represents a task to monitor PSLA DB and EAC Search Indexes latency.
        /// </summary>
        [EnumMember]
        [Description("Monitor Reporting System Task")]
        MonitorReportingSystemTask = 51,

        /// <summary>
        /// Represents a task for Generative AI.
        /// </summary>
        [EnumMember]
        [Description("Generative AI System Task")]
        GenerativeAISystemTask = 52,

        /// <summary>
        /// Represents a task for Generative AI.
        /// </summary>
        [EnumMember]
        [Description("Generative AI Item Task")]
        GenerativeAIItemTask = 53,

        /// <summary>
        /// Represents a task for Abandoned scan sessions retention.
        /// </summary>
        [EnumMember]
        [Description("Abandoned Scan Sessions Retention System Task")]
        AbandonedScanSessionsRetentionSystemTask = 54,

        /// <summary>
        /// Represents a task for the management console.
        /// </summary>
        [EnumMember]
        [Description("ManagementConsole System Task")]
        ManagementConsoleSystemTask = 55,

        /// <summary>
        /// Represents a task for  Auto removal of Tenant Management Workspace logs.
        /// </summary>
        [EnumMember]
        [Description("TMS Retention Policy System Task")]
        TMSRetentionPolicySystemTask = 56,

        /// <summary>
        /// Represents a task for sending TMS license notifications.
        /// </summary>
        [EnumMember]
        [Description("TMS License Notification System Task")]
        TMSLicenseNotificationSystemTask = 57,

        /// <summary>
        /// Represents a task for license expiration.
        /// </summary>
        [EnumMember]
        [Description("License Expiration System Task")]
        LicenseExpirationSystemTask = 58,

        /// <summary>
        /// Represents a task for deactivating or deleting expired tenants.
        /// </summary>
        [EnumMember]
        [Description("TMS Deactivate or delete expired tenants System Task")]
        TMSDeactivateOrDeleteTenantsSystemTask = 59,

        [EnumMember]
        ProcessTMSDocumentVolumeUsedTask = 60,
        [EnumMember]
        SkypeWorker = 61,
        // The items 008's retention policy worker has the core delete (ServerService.DeleteItems) run as delete item
        // tasks, so it asks for the room of their job thread pool.
        [EnumMember]
        Case = DeleteItemTask,
        [EnumMember]
        ImportPassiveInput = IngestSystemTask,
        [EnumMember]
        FtpFetchAndDelete = 64,
        [EnumMember]
        FtpFetchMarkBatchAndRetain = 65,
        [EnumMember]
        FetchMfpBatchFiles = 66,
        [EnumMember]
        FetchMfpLogFiles = 67,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AnalyzeStatus = 68,
        [EnumMember]
        AutoDeleteActivityLogs = 69,
        [EnumMember]
        BrowseWorkerTaskOnSite = 70,
        [EnumMember]
        CheckDatabaseStatus = 71,
        [EnumMember]
        CheckTableSpaceForQuarterLock = 72,
        [EnumMember]
        CleanWorkFile = 73,
        [EnumMember]
        CleanupRequestLogTable = 74,
        [EnumMember]
        CollectMonitorReportingData = 75,
        [EnumMember]
        DefragmentIndex = 76,
        [EnumMember]
        DeprecateAllComponents = 77,
        [EnumMember]
        DeprecateAllInstances = 78,
        [EnumMember]
        IndexDocument = 79,
        [EnumMember]
        KeysForSnapshotCollectionsUpdate = 81,
        [EnumMember]
        MarkDeletedAssetsForFullTextSearch = 82,
        [EnumMember]
        MarkUnchangedAssetsForReindexingFullTextSearch = 83,
        [EnumMember]
        PollBatchPerformance = 84,
        [EnumMember]
        PopulateSpecializationInstanceTables = 85,
        [EnumMember]
        ProcessContentViewQueries = 86,
        [EnumMember]
        ProcessDeployedInstances = 87,
        [EnumMember]
        ProcessUndeployedComponents = 89,
        [EnumMember]
        ProcessUndeployedInstances = 90,
        [EnumMember]
        ReadWorkFile = 91,
        [EnumMember]
        RebuildAssetPublications = 92,
        [EnumMember]
        RemoveExpiredWorkFile = 93,
        [EnumMember]
        RemoveExpiredWorkTemp = 94,
        [EnumMember]
        RemoveOrphanedAttachmentRelatedFilesForFile = 95,
        [EnumMember]
        RemoveRecentlyDeletedAttachmentRelatedFilesForFile = 96,
        [EnumMember]
        RemoveStaleDesignJobs = 97,
        [EnumMember]
        RepeatingBackup = 98,
        [EnumMember]
        ServerRegistryChannelScheduledRebuild = 99,
        [EnumMember]
        TenancyActivation = 102,
        [EnumMember]
        TransformExecutedTasks = 103,
        [EnumMember]
        UpdateAlanextAssetSync = 104,
        [EnumMember]
        UpdateContentViewActiveProcesses = 105,
        [EnumMember]
        UpdateIndexStatistics = 106,
        [EnumMember]
        UpdateStatistics = 107,
        [EnumMember]
        CaptureBatchExpiration = 110,
        [EnumMember]
        CaptureLearnCsvDownloadTask = 111,
        [EnumMember]
        CaptureLearnDocParameterizedTagsTask = 112,
        [EnumMember]
        ExecuteComEvent = 114,
        [EnumMember]
        RecalculateLicenseStatistics = 122,
        [EnumMember]
        StepExecutionByStepType = 123,
        [EnumMember]
        UpdateAPJobStateOnCaseCompletion = 124,
        [EnumMember]
        WebProcessing = ProcessActivityTask,
        [EnumMember]
        OcrInput = 128,
        // Member 007's ServerService names.
        [EnumMember]
        DeployEnvironment = 129,
        // Members 007's TenantService names.
        [EnumMember]
        UpgradeJobCommon = 130,
        [EnumMember]
        ThinClientKeyloadTask = 131,
    }
}
