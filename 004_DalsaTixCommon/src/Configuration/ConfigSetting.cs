namespace DalsaTix.Common.Configuration
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents config settings.
    /// IMPORTANT: DO NOT REORGANIZE/DELETE/EDIT the enum. New values should be added to the end of the list, since it is persisited in the database.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "one of the setting was no longer needed and was removed")]
    public enum ConfigSetting
    {
        /// <summary>
        /// The main database connection string.
        /// </summary>
        MainDBConnectionString,

        /// <summary>
        /// The archive database connection string.
        /// </summary>
        ArchiveDBConnectionString,

        /// <summary>
        /// The audit database connection string.
        /// </summary>
        AuditDBConnectionString,

        /// <summary>
        /// The simulator database connection string.
        /// </summary>
        SimulatorDBConnectionString,

        /// <summary>
        /// The process intelligence database connection string.
        /// </summary>
        ProcessIntelligenceDBConnectionString,

        /// <summary>
        /// The core services location.
        /// </summary>
        CoreServicesLocation,

        /// <summary>
        /// The SDK services location.
        /// </summary>
        SdkServicesLocation,

        /// <summary>
        /// The Core Worker interval in seconds.
        /// </summary>
        CoreWorkerIntervalInSeconds,

        /// <summary>
        /// The Azure Log Transfer interval in seconds.
        /// </summary>
        AzureLogTransferPeriodInSeconds,

        /// <summary>
        /// The Event Log Transfer interval in seconds.
        /// </summary>
        EventLogTransferPeriodInSeconds,

        /// <summary>
        /// The Azure Performance Counters Transfer interval in seconds.
        /// </summary>
        PerformanceCountersTransferPeriodInSeconds,

        /// <summary>
        /// The Core Worker work queue size.
        /// </summary>
        CoreWorkerWorkQueueSize,

        /// <summary>
        /// The tenant database connection string.
        /// </summary>
        TenantDBConnectionString,

        /// <summary>
        /// Is this a single role deployment.
        /// </summary>
        IsSingleRoleDeployment,

        /// <summary>
        /// Is this a multitenant deployment.
        /// </summary>
        IsMultitenantDeployment,

        /// <summary>
        /// The maximum number of tasks to lock at one time.
        /// </summary>
        MaximumNumberOfActivitiesToLock,

        /// <summary>
        /// The folder that holds the form files.
        /// </summary>
        FormsRootFolder,

        /// <summary>
        /// TaldeRo host.
        /// </summary>
        TaldeRoHostName,

        /// <summary>
        /// TaldeRo host name for dev machines.
        /// </summary>
        TaldeRoHostNameDev,

        /// <summary>
        /// Tenant Management URL.
        /// </summary>
        TenantManagementUrl,

        /// <summary>
        /// Mail server for send mail subscriptions.
        /// </summary>
        SendMailServer,

        /// <summary>
        /// User name for authenticating against the SMTP server when sending mail.
        /// </summary>
        SendMailUserName,

        /// <summary>
        /// Password for authenticating against the SMTP server when sending mail.
        /// </summary>
        SendMailPassword,

        /// <summary>
        /// Option to enable SSL on SMTP.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "SSL")]
        SendMailEnableSSL,

        /// <summary>
        /// Reset Task interval in seconds.
        /// </summary>
        CoreWorkerResetTaskIntervalInSeconds,

        /// <summary>
        /// Reset Activity interval in seconds.
        /// </summary>
        CoreWorkerResetActivityIntervalInSeconds,

        /// <summary>
        /// Activity time out interval in minutes.
        /// </summary>
        CoreWorkerActivityTimeoutIntervalInMinutes,

        /// <summary>
        /// The SQL DB is Azure-based or SQL-based.
        /// </summary>
        DeploymentType,

        /// <summary>
        /// The CRM Service URL.
        /// </summary>
        CrmServiceUrl,

        /// <summary>
        /// The CRM Metadata Service URL.
        /// </summary>
        CrmMetadataServiceUrl,

        /// <summary>
        /// The database retry count.
        /// </summary>
        DatabaseRetryCount,

        /// <summary>
        /// The Azure Cache name.
        /// </summary>
        AzureCacheName,

        /// <summary>
        /// The Azure Cache port.
        /// </summary>
        AzureCachePort,

        /// <summary>
        /// The Azure Authorization string for accessing cache.
        /// </summary>
        AzureCacheAuthorizationInfo,

        /// <summary>
        /// The azure cache retry count.
        /// </summary>
        AzureCacheRetryCount,

        /// <summary>
        /// The timeout for objects to be maintained in local cache.
        /// </summary>
        AzureCacheLocalTimeoutInSeconds,

        /// <summary>
        /// The number of objects that should be cached locally.
        /// </summary>
        AzureCacheLocalMaxObjects,

        /// <summary>
        /// The address to send mail emails from.
        /// </summary>
        SendMailFromAddress,

        /// <summary>
        /// The BCC list for email messages.
        /// </summary>
        SendMailBccList,

        /// <summary>
        /// The document processing root folder.
        /// </summary>
        ProcessDocumentsRootFolder,

        /// <summary>
        /// Whether to minify the forms deployed to D8 tenants.
        /// </summary>
        MinifyDeployedForms,

        /// <summary>
        /// Deployment is Azure or onsite.
        /// </summary>
        IsAzure,

        /// <summary>
        /// The upgrade version this specific environment.
        /// </summary>
        TAUpgradeVersion,

        /// <summary>
        /// The import interval in seconds.
        /// </summary>
        ImportIntervalInSeconds,

        /// <summary>
        /// The maximum number of messages to import in each poll.
        /// </summary>
        MaximumNumberOfMessagesToImport,

        /// <summary>
        /// Export mode to be used.
        /// </summary>
        ExportMode,

        /// <summary>
        /// The Azure storage retry count.
        /// </summary>
        AzureStorageRetryCount,

        /// <summary>
        /// The Azure storage connection string.
        /// </summary>
        AzureStorageConnectionString,

        /// <summary>
        /// The min back off in milliseconds.
        /// </summary>
        MinBackOffInMilliseconds,

        /// <summary>
        /// The max back off in milliseconds.
        /// </summary>
        MaxBackOffInMilliseconds,

        /// <summary>
        /// The delta back off in milliseconds.
        /// </summary>
        DeltaBackOffInMilliseconds,

        /// <summary>
        /// The transformation server call retry timeout in seconds.
        /// </summary>
        TransformationServerCallRetryTimeoutInSeconds,

        /// <summary>
        /// Gets or sets the period in seconds before elaborating a
        /// job that failed because of a deadlock.
        /// </summary>
        JobEvaluationRetryPeriodInSeconds,

        /// <summary>
        /// Gets or sets the number of retry jobs that did not evaluate.
        /// </summary>
        JobEvaluationRetryCount,

        /// <summary>
        /// Auto Activities Pool name.
        /// </summary>
        AutoActivitiesPoolName,

        /// <summary>
        /// Auto Activities Pool ID.
        /// </summary>
        AutoActivitiesPoolId,

        /// <summary>
        /// The maximum number of evaluate job tasks to take.
        /// </summary>
        MaximumNumberOfEvaluateJobTasksToTake,

        /// <summary>
        /// Gets or sets the website base name (used to compose the asset URL)
        /// </summary>
        WebsiteBaseName,

        /// <summary>
        /// Gets or sets the Insight Server URL.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "Intended")]
        InsightServerURL,

        /// <summary>
        /// Gets or sets the Insight User Name.
        /// </summary>
        InsightUserName,

        /// <summary>
        /// Gets or sets the Insight Password.
        /// </summary>
        InsightPassword,

        /// <summary>
        /// The Core Integration services location.
        /// </summary>
        CoreIntegrationServicesLocation,

        /// <summary>
        /// The integration server mode.
        /// </summary>
        IntegrationServerMode,

        /// <summary>
        /// The system session Id.
        /// </summary>
        SystemSessionId,

        /// <summary>
        /// The server will by-pass any certificate errors.
        /// </summary>
        IgnoreCertificateError,

        /// <summary>
        /// The master tenant database connection string.
        /// This is actually the "registration" database that the host uses
        /// to store tenant/licensing information.
        /// </summary>
        MasterTenantDBConnectionString,

        /// <summary>
        /// The robot cache timeout in seconds.
        /// </summary>
        RobotCacheTimeoutInSeconds,

        /// <summary>
        /// The job thread pool size.
        /// </summary>
        JobThreadPoolSize,

        /// <summary>
        /// The process activities thread pool size
        /// </summary>
        ProcessActivitiesThreadPoolSize,

        /// <summary>
        /// The auto activities thread pool size
        /// </summary>
        AutoActivitiesThreadPoolSize,

        /// <summary>
        /// The maximum size of a binary that can be transferred on the server
        /// </summary>
        MaxServerTransferBinarySize,

        /// <summary>
        /// The max server transfer retry count.
        /// </summary>
        MaxServerTransferRetryCount,

        /// <summary>
        /// The retry count for OPMT AppFabric cache.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OPMT", Justification = "This is feature name")]
        OPMTCacheRetryCount,

        /// <summary>
        /// Using azure deployment.
        /// </summary>
        UsingAzureDeployment,

        /// <summary>
        /// The SSDT deploy activity wait time.
        /// </summary>
        ScriptExecutorWaitIntervalInSeconds,

        /// <summary>
        /// The max number of tenant processes.
        /// </summary>
        MaxNumberOfTenantProcesses,

        /// <summary>
        /// Process wait for shutdown interval in seconds.
        /// </summary>
        TenantExecutorProcessWaitForShutdownIntervalInSeconds,

        /// <summary>
        /// Process shutdown retry count.
        /// </summary>
        TenantExecutorProcessShutdownRetryCount,

        /// <summary>
        /// The executor process response time out in milliseconds.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "TimeOut", Justification = "ok")]
        ExecutorProcessResponseTimeOutInMilliseconds,

        /// <summary>
        /// The secured method execution max error retry count.
        /// </summary>
        SecuredMethodExecutionMaxErrorRetryCount,

        /// <summary>
        /// The secured method execution error retry interval in seconds.
        /// </summary>
        SecuredMethodExecutionErrorRetryIntervalInSeconds,

        /// <summary>
        /// Reporting main database connection string.
        /// </summary>
        ReportingMainDBConnectionString,

        /// <summary>
        /// Reporting staging database connection string.
        /// </summary>
        ReportingStagingDBConnectionString,

        /// <summary>
        /// Maximum number of KB of capture files(pages/documents) that will be included in capture project/batch class package.
        /// </summary>
        MaxCaptureProjectSize,

        /// <summary>
        /// Number of times to retry calls to TA Integration Services.
        /// </summary>
        WcfServiceRetryCount,

        /// <summary>
        /// Gets or sets the Core Worker DB interval in seconds.
        /// </summary>
        CoreWorkerDBIntervalInSeconds,

        /// <summary>
        /// Core Worker Single Tenant Mode.
        /// </summary>
        CoreWorkerSingleTenantMode,

        /// <summary>
        /// The size of Core Worker system tasks queue.
        /// </summary>
        CoreWorkerSystemTaskQueueMaxSize,

        /// <summary>
        /// Default System Session Id.
        /// </summary>
        DefaultSessionId,

        /// <summary>
        /// When true, the in-memory cache is enabled.
        /// </summary>
        IsInMemoryCacheEnabled,

        /// <summary>
        /// The select job thread pool size which is needed for Core Worker.
        /// </summary>
        CoreWorkerMaxJobThreadPoolSize,

        /// <summary>
        /// The select auto activity thread pool size which is needed for the Core Worker.
        /// </summary>
        CoreWorkerMaxAutoActivityThreadPoolSize,

        /// <summary>
        /// The select process activity thread pool size which is needed for the Core Worker.
        /// </summary>
        CoreWorkerMaxProcessActivitiesThreadPoolSize,

        /// <summary>
        /// Direct ingest connector name
        /// </summary>
        ImportConnectorName,

        /// <summary>
        /// Custom database Timeout,
        /// </summary>
        CustomDatabaseTimeoutInSeconds,

        /// <summary>
        /// Maximum Database size;
        /// </summary>
        MaximumDatabaseSizeInGigabytes,

        /// <summary>
        /// Maximum Document size;
        /// </summary>
        MaximumDocumentSizeInGigabytes,

        /// <summary>
        /// Tenant Worker interval in seconds.
        /// </summary>
        TenantWorkerIntervalInSeconds,

        /// <summary>
        /// Tenant Worker reset task interval in seconds.
        /// </summary>
        TenantWorkerResetTaskIntervalInSeconds,

        /// <summary>
        /// Tenant Worker work queue size.
        /// </summary>
        TenantWorkerWorkQueueSize,

        /// <summary>
        /// Tenant DatacenterDB connection string.
        /// </summary>
        DatacenterTenantDBConnectionString,

        /// <summary>
        /// When true, debug information is included in form views.
        /// </summary>
        DebugForms,

        /// <summary>
        /// The server deployment mode.
        /// </summary>
        ServerMode,

        /// <summary>
        /// The transformation server core worker activity order.
        /// </summary>
        CoreWorkerActivityOrder,

        /// <summary>
        /// The number of times to retry on external http service call failures.
        /// </summary>
        RestServiceRetryCount,

        /// <summary>
        /// The maximum number of isolated environments a tenant can have.
        /// </summary>
        MaxDevEnvironments,

        /// <summary>
        /// HTTPS only is enabled to secure the site.
        /// </summary>
        SecureHttps,

        /// <summary>
        /// The Recovery Mode System Session Id.
        /// </summary>
        RecoveryModeSessionId,

        /// <summary>
        /// The value of the Cross-Original Request Sharing (CORS) header.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
        CorsAllowedOrigins,

        /// <summary>
        /// Provider (CCM Proxy) URL.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "The name is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
        CCMProxyURL,

        /// <summary>
        /// The SSL Cipher suites.
        /// </summary>
        SecureHttpsCipherSuites,

        /// <summary>
        /// Port number to connect to a sync process executor.
        /// </summary>
        TSExternalServicePortForSyncProcessing,

        /// <summary>
        /// Port.
        /// </summary>
        CachePort,

        /// <summary>
        /// Name.
        /// </summary>
        CacheName,

        /// <summary>
        /// Cache Provider.
        /// </summary>
        CacheType,

        /// <summary>
        /// Memcached server names separated by semicolons.
        /// </summary>
        CacheServer,

        /// <summary>
        /// Limit to the number of pages that will be exported to all supported image formats for export activities.
        /// </summary>
        ExportDocumentMaxPageCount,

        /// <summary>
        /// The URL where CCM is located.
        /// </summary>
        CCMServerURL,

        /// <summary>
        /// The multitenant cache expiration interval.
        /// </summary>
        CacheExpirationIntervalInSeconds,

        /// <summary>
        /// The Azure storage retry initial interval.
        /// </summary>
        AzureStorageRetryInitialInterval,

        /// <summary>
        /// The Azure storage retry increment interval.
        /// </summary>
        AzureStorageRetryIncrement,

        /// <summary>
        /// The number of threads in the upgrade jobs threadpool.
        /// </summary>
        UpgradeJobsThreadPoolSize,

        /// <summary>
        /// The maximum number of export processes.
        /// </summary>
        MaxExportProcessesNumber,

        /// <summary>
        /// When safe scripting is enabled, server will not process scripts that contain:
        /// Invoke-Expression, Invoke-Command or Start-Job.
        /// </summary>
        SafeScripting,

        /// <summary>
        /// Time in hours accepted on export process before restart.
        /// </summary>
        ExportProcessRestartInHours,

        /// <summary>
        /// SSDT command tineout.
        /// </summary>
        CommandTimeoutForDatabaseInSeconds,

        /// <summary>
        /// The document clean up wait time in minutes.
        /// </summary>
        DocumentCleanUpWaitTimeInMinutes,

        /// <summary>
        /// Time in seconds that a export service process tries until it gets an available export activity.
        /// </summary>
        WaitForAvailableExportActivitiesTimeoutInSeconds,

        /// <summary>
        /// The Core Worker thread pool monitoring interval in seconds.
        /// </summary>
        CoreWorkerThreadPoolMonitoringIntervalInSeconds,

        /// <summary>
        /// Cached URL for online help.
        /// </summary>
        OnlineHelpURL,

        /// <summary>
        /// Flag indicating whether performance counters are multitenanted or not.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multitenanted", Justification = "Intended")]
        PerformanceCountersMultitenanted,

        /// <summary>
        /// Gets the number of archive tasks to be retrieved from SYSTEM_TASKS table in one trip.
        /// </summary>
        ArchiveDeleteWorkerTasksToRetrieve,

        /// <summary>
        /// Retry wait after a retriable error occurs when archiving or restoring an archive. Value is in seconds.
        /// </summary>
        ArchiveDeleteRetryIntervalInSeconds,

        /// <summary>
        /// The number of suspended jobs or system tasks to retrieve from SYSTEM_TASKS table in one trip.
        /// </summary>
        MaximumSuspendedJobsToRetrieve,

        /// <summary>
        /// The File size in MB that will be used for uploading and downloading chunked data.
        /// </summary>
        SPUploadChunkSizeInMB,

        /// <summary>
        /// The number of jobs that should be archived in one batch.
        /// </summary>
        ArchiveJobBatchSize,

        /// <summary>
        /// Is this a RTTS multitenant deployment.
        /// </summary>
        IsRttsMultitenantDeployment,

        /// <summary>
        /// Is RTTS licensed.
        /// </summary>
        IsRtts,

        /// <summary>
        /// DatabaseWindowsAuthentication to true enables Windows authentication when connecting to a SQL database.
        /// </summary>
        IsDatabaseWindowsAuthentication,

        /// <summary>
        /// This is a Azure DB based licensing.
        /// </summary>
        IsAzureLicensing,

        /// <summary>
        /// Kapow RESTful service timeout in milliseconds.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "Its a Product Name")]
        KapowRestfulServiceTimeoutMilliseconds,

        /// <summary>
        /// Stores the symmetric key that is used to encrypt and decrypt tenant, master db connection strings.
        /// </summary>
        AesKey,

        /// <summary>
        /// Stores the initialization vector that is used to encrypt and decrypt tenant, master db connection strings.
        /// </summary>
        SecurityIV,

        /// <summary>
        /// Stores the Azure DB Edition options.
        /// </summary>
        SQLAzureDBEditionOptions,

        /// <summary>
        /// Stores the transformation server host name.
        /// </summary>
        TargetHostName,

        /// <summary>
        /// Stores the transformation server port number.
        /// </summary>
        TargetPortNo,

        /// <summary>
        /// The transformation server activity order.
        /// </summary>
        TransformationServerActivityOrder,

        /// <summary>
        /// Enabling the Tenant Management User Interface.
        /// </summary>
        IsTenantManagement,

        /// <summary>
        /// The timeout in minutes before an archive/restore job task times out.
        /// </summary>
        ArchiveJobTaskTimeoutIntervalInMins,

        /// <summary>
        /// The web server to use host prefix on cookie names.
        /// </summary>
        UseHostPrefixForCookies,

        /// <summary>
        /// Gets or sets whether worker tasks should be ignored.
        /// </summary>
        IgnoreWorkerTasks,

        /// <summary>
        /// Gets or sets whether the installation is for zero downtime upgrade.
        /// </summary>
        IsZeroDowntimeUpgrade,

        /// <summary>
        /// Gets or sets whether international characters are supported when sending emails.
        /// </summary>
        SendMailInternationalCharactersSupport,

        /// <summary>
        /// Gets or sets whether users see generic error messages when an exception is thrown.
        /// </summary>
        UseGenericErrorMessages,

        /// <summary>
        /// Gets or sets whether partial export flag is enabled.
        /// </summary>
        EnablePartialExport,

        /// <summary>
        /// Gets or sets the git respository clone refresh interval in minutes.
        /// </summary>
        GitRespositoryCloneRefreshIntervalInMinutes,

        /// <summary>
        /// Gets or sets the maximum git local repository size in MB.
        /// </summary>
        MaxGitLocalRepositorySize,

        /// <summary>
        /// Gets or sets the maximum direct ingest thread count.
        /// </summary>
        MaximumDirectIngestThreads,

        /// <summary>
        /// Gets the direct ingest burst wait time.
        /// </summary>
        DirectIngestBurstDurationInSeconds,

        /// <summary>
        /// Gets or sets the timeout or max wait for messages that are being processed.
        /// </summary>
        DirectIngestTimeoutInSeconds,

        /// <summary>
        /// Gets or sets the timeout or max wait for confirming messages that are being processed.
        /// </summary>
        DirectIngestConfirmTimeoutInSeconds,

        /// <summary>
        /// Gets or sets the time between tenant activation attempts.
        /// </summary>
        TenantActivationIntervalInSeconds,

        /// <summary>
        /// Gets or sets the tenant activation retry count.
        /// </summary>
        TenantActivationRetryCount,

        /// <summary>
        /// Gets or sets whether date time is stored in UTC time
        /// </summary>
        IsUtcTime,

        /// <summary>
        /// Gets or sets a flag indicating whether to enable replay protection.
        /// </summary>
        EnableReplayProtection,

        /// <summary>
        /// Gets or sets the timeout for request token validation.
        /// </summary>
        RequestTokenTimeoutIntervalInMinutes,

        /// <summary>
        /// Gets or sets the http outgoing connection limit for each service.
        /// </summary>
        OutgoingHttpConnectionLimit,

        /// <summary>
        /// Gets or sets the maximum number of capture cleanup tasks to take at any given time.
        /// </summary>
        CaptureCleanupTaskTakeChunkSize,

        /// <summary>
        /// The telemetry service URL to report usage telemetry
        /// </summary>
        TelemetryUrl,

        /// <summary>
        /// The maximum number of times a failed activity should be retried by the server.
        /// </summary>
        MaxActivityRetryCount,

        /// <summary>
        /// The max wait time in milliseconds between activity retries.  
        /// The server randomizes retry times between 1 and max wait time using exponential back off strategy. 
        /// </summary>
        MaxActivityRetryIntervalInMilliseconds,

        /// <summary>
        /// The name of the current deployment environment.
        /// </summary>
        DeploymentName,

        /// <summary>
        /// The distributed queue priority.
        /// </summary>
        QueuePriority,

        /// <summary>
        /// The distributed queue timeout in seconds.
        /// </summary>
        QueueTimeout,

        /// <summary>
        /// The CloudOCR Operational Mode.
        /// </summary>
        CloudOCRMode,

        /// <summary>
        /// The CloudOCR database connection string.
        /// </summary>
        OCRDatabaseConnectionString,

        /// <summary>
        /// The maximum number of records fetched at a time from SharePoint List using CAML query.
        /// </summary>
        MaxSPListItemsToFetchUsingCamlQuery,

        /// <summary>
        /// The long database transaction timeout in seconds.
        /// </summary>
        LongDatabaseTransactionTimeoutInSeconds,

        /// <summary>
        /// The number of OCR tasks to take from database to process asynchronously.
        /// </summary>
        NumberOfOcrTasksToTake,

        /// <summary>
        /// The time interval between tasks of OCR Worker process asynchronously.
        /// </summary>
        OcrAsyncProcessingIntervalInSecs,

        /// <summary>
        /// The CloudOCR blob storage connection string
        /// </summary>
        OCRBlobStorageConnectionString,

        /// <summary>
        /// Flag indicating whether Transformation Server target is multitenanted.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multitenanted", Justification = "Intended")]
        IsIntegrationServerTargetMultitenanted,

        /// <summary>
        /// The timeout for the tasks processed as async by OCR worker
        /// </summary>
        OcrAsyncProcessingTimeoutInSecs,

        /// <summary>
        /// Time interval after which OCR worker should reset tasks processed as async and not completed in time
        /// </summary>
        OcrAsyncProcessingResetTasksIntervalInSecs,

        /// <summary>
        /// The retention period of OCR results processed asynchronously used to determine which results are already partially or fully handled and can be deleted
        /// </summary>
        OcrAsyncResultsRetentionPeriodInSecs,

        /// <summary>
        /// The time interval between tasks to delete OCR results processed as async and partially/fully handled
        /// </summary>
        OcrAsyncResultsDeleteTasksIntervalInSecs,

        /// <summary>
        /// Maximum content size in MB for a package.
        /// </summary>
        PackageContentMaxSizeInMb,

        /// <summary>
        /// Gets or sets how often the core worker records outstanding tasks.
        /// </summary>
        RecordOutstandingTasksIntervalInSecs,

        /// <summary>
        /// Gets or sets the allowed size of binary content on read in KB.
        /// </summary>
        ReadBinaryContentSizeInKB,

        /// <summary>
        /// Gets or sets the wait interval period before starting another query to get auto activities to process in the transformation server.
        /// </summary>
        NoAutoActivitiesFoundIntervalInSeconds,

        /// <summary>
        /// The maximum number of system tasks to record in the archives per each tenant.
        /// </summary>
        SystemTasksHistoryToRecord,

        /// <summary>
        /// Number of system tasks to be executed at a time.
        /// </summary>
        SystemTaskThreadPoolSize,

        /// <summary>
        /// The lifetime in seconds to identify a timestamp
        /// </summary>
        CloudExtractTimestampLifetimeInSeconds,

        /// <summary>
        /// Flag indicating whether license needs to be validated for Cloud Extract calls
        /// </summary>
        CloudExtractShouldValidateLicense,

        /// <summary>
        /// Database connection string used by cloud extract service 
        /// </summary>
        CloudExtractDatabaseConnectionString,

        /// <summary>
        /// Host url which is configured while deploying rest service
        /// </summary>
        ExtractServerUrl,

        /// <summary>
        /// Flag indicating whether tenant should collect trace logging or not
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Name should be same as in config file")]
        TRACE_LOGGING,

        /// <summary>
        /// Gets or sets whether OOB logging is enabled.
        /// </summary>
        EnableLogging,

        /// <summary>
        /// Gets or sets how often Core Worker should report monitoring.
        /// </summary>
        MonitorReportingCount,

        /// <summary>
        /// Gets or sets the number of parallel compilations.
        /// </summary>
        MaxGeneratedAssemblyParallelCompilations,

        /// <summary>
        /// The number of GenerativeAITasks to take.
        /// </summary>
        NumberOfGenerativeAITasksToTake,

        /// <summary>
        /// Time interval between retrying CoPilot API call failures.
        /// </summary>
        CoPilotUIRetryIntervalInMilliseconds,

        /// <summary>
        /// Number of generative AI service call retries.
        /// </summary>
        GenerativeAIRetryCount,

        /// <summary>
        /// Generative AI min back off  in milliseconds.
        /// </summary>
        GenerativeAIMinBackOffInMilliseconds,

        /// <summary>
        /// Generative AI max back off  in milliseconds.
        /// </summary>
        GenerativeAIMaxBackOffInMilliseconds,

        /// <summary>
        /// Generative AI delta back off in milliseconds.
        /// </summary>
        GenerativeAIDeltaBackOffInMilliseconds,

        /// <summary>
        /// Whether RTTS uses the hosted Azure blob storage.
        /// </summary>
        RttsUseHostedAzureBlobStorage,

        /// <summary>
        /// Copilot request timeout in minutes.
        /// </summary>
        CopilotRequestTimeoutInMinutes,

        /// <summary>
        /// Maximum file size (in KB) accepted for AI scan requests.
        /// </summary>
        MaxAIImageFileSizeKb,

        /// <summary>
        /// Age criteria (time elapsed since creation) for temporary images.
        /// </summary>
        TempImagesAgeCriteria,

        /// <summary>
        /// The number of times the system will iteratively check if an analyze result is ready. 
        /// Takes effect only when polling is enabled
        /// </summary>
        AnalyzeResultRetryCount,

        /// <summary>
        /// Maximum time to wait for an AI search query in (mm:ss)
        /// </summary>
        AzureAISearchIndexTimeout,

        /// <summary>
        /// The management console enable key.
        /// </summary>
        ManagementConsoleEnableKey,

        /// <summary>
        /// Connection string containing account key for secured Azure Blob Storage.
        /// It is used to retrieve sample documents and build AI schema.
        /// Should be provided by support.
        /// </summary>
        CloudExtractSampleBlobStorageConnectionString,

        /// <summary>
        /// Container name which contains sample documents and built AI schema.
        /// It belongs to the secured Azure Blob Storage Account defined in 'Extract_SampleBlobStorageConnectionString'.
        /// Should be provided by support.
        /// </summary>
        CloudExtractSampleBlobStorageContainerName,

        /// <summary>
        /// Time between attempts to download an asset from Azure Blob Storage.
        /// </summary>
        AssetDownloadRetryWaitTimeInMilliseconds,

        /// <summary>
        /// Number of retry attempts to download an asset from Azure Blob Storage in case of exceptions.
        /// </summary>
        AssetDownloadRetryCount,

        /// <summary>
        /// The time in seconds the process should wait until refreshing in-memory system tasks.
        /// </summary>
        RefreshMultitenantInMemorySystemTasksIntervalInSeconds,

        /// <summary>
        /// Flag to indicate if the server is in self service mode.
        /// </summary>
        IsSelfServiceMode,

        /// <summary>
        /// Maximum number of active auto activities.
        /// </summary>
        MaxTenantActiveAutoActivities,

        /// <summary>
        /// The back off time in seconds for the maximum number of active auto activities set to for a tenant.
        /// </summary>
        MaxTenantActiveAutoActivitiesBackoffInSecs,

        /// <summary>
        /// Licensing URL for processing UCH license key file.
        /// </summary>
        UpgradeLicenseURL,

        /// <summary>
        /// OAuth access token endpoint url.
        /// </summary>
        SendMailOAuthAccessTokenUrl,

        /// <summary>
        /// OAuth client id.
        /// </summary>
        SendMailOAuthClientId,

        /// <summary>
        /// OAuth client secret.
        /// </summary>
        SendMailOAuthClientSecret,

        /// <summary>
        /// Send mail authentication mode.
        /// </summary>
        SendMailAuthenticationMode,

        /// <summary>
        /// OAuth scope.
        /// </summary>
        SendMailOAuthScope,

        /// <summary>
        /// The maximum duration in seconds that a synchronous process can run
        /// </summary>
        MaxSyncProcessingDurationInSeconds,

        /// <summary>
        /// Interval for checking for tenant trace logging changes
        /// </summary>
        TenantTraceLoggingRefreshIntervalInMins,

        /// <summary>
        /// Time in seconds to wait, before web roles can recycled after receiving the termination notification (used for zero downtime installs).
        /// </summary>
        WebRoleShutDownWaitTimeInSeconds,

        /// <summary>
        /// The number of threads in the knowledge base threadpool.
        /// </summary>
        KnowledgeBaseThreadPoolSize,

        /// <summary>
        /// Gets or sets the interval between getting the AI Prompt results using polling.
        /// </summary>
        AiProxyGetPromptResultPollIntervalInMilliseconds,
        AzureCacheDomainName,
        AzureCacheLocalCacheObjectCount,
        AzureCacheLocalCacheTimeoutSec,
    }
}
