/*
 * Turns named configuration entries into typed static properties; most getters pass a key equal to
 * the property's own name and a default to one of the Get helpers. Every helper goes through
 * GetString, which fetches the raw text once per key through settingValues.GetOrAdd and
 * ReadSetting, then maps null or empty text to the default. The typed helpers parse that text on
 * each read with invariant culture or case-insensitive rules. Only raw text is cached, so defaults
 * are reapplied and parsing is repeated every time, and malformed text throws on every read.
 * MachineName and the IsAzure default bypass the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Globalization;
using System.Net;

namespace DalsaTix.Common.Configuration
{
    /// <summary>
    /// The typed settings of the program, read from its configuration file (appSettings, or the
    /// cloud provider for the keys ConfigSetting names) under the property's name. A setting that
    /// is absent or empty gives the default shown. Values are cached until ClearTenantCache.
    /// </summary>
    public static class ApplicationSettings
    {
        /// <summary>
        /// Holds raw setting text keyed by setting name, using the default case-sensitive string
        /// comparer, and is filled lazily by GetString. An absent key is stored with a null value,
        /// so a missing setting is looked up only once until ClearTenantCache empties the
        /// dictionary. Parsed values and defaults are never stored here.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> settingValues = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// A multitenant deployment that is not hosted in the cloud.
        /// </summary>
        public static bool IsOnPremiseMultitenantDeployment
        {
            // Ands the IsMultitenantDeployment setting with the negation of
            // ConfigSettings.IsAzure(). Because && short-circuits, IsAzure is called only when the
            // setting reads true. Example: "True" with IsAzure() false gives true, while an absent
            // setting gives false without calling IsAzure at all.
            get { return IsMultitenantDeployment && !ConfigSettings.IsAzure(); }
        }

        public static bool UsingAzureDeployment
        {
            // ConfigSettings.IsAzure() is evaluated on every read to supply the default, even when
            // the setting is present. An explicit "false" overrides a true IsAzure, and only
            // absent or empty text falls back to it. The IsAzure result is never cached here.
            get { return GetBoolean("UsingAzureDeployment", ConfigSettings.IsAzure()); }
        }

        public static MachineNames MachineName
        {
            get
            {
                // Builds a fresh MachineNames on each read, outside the settings cache.
                // Dns.GetHostName and Environment.MachineName are queried separately each time, so
                // the two names can differ from each other.
                return new MachineNames { DnsHostName = Dns.GetHostName(), EnvironmentMachineName = Environment.MachineName };
            }
        }

        /// <summary>
        /// Forgets the values read so far, so the next reads see changed settings.
        /// </summary>
        public static void ClearTenantCache()
        {
            // Drops every cached raw text, including the null entries kept for absent keys, so
            // each property's next read calls ReadSetting again. Defaults need no reset, because
            // they are applied per read and never cached.
            settingValues.Clear();
        }

        public static string AesKey
        {
            // Returned as the stored text with no trimming or decoding. Absent and empty entries
            // both yield null, so the two cases cannot be told apart from the value.
            get { return GetString("AesKey", null); }
        }

        public static int AiProxyGetPromptResultPollIntervalInMilliseconds
        {
            // The value is whole milliseconds. " 250 " parses to 250 because NumberStyles.Integer
            // allows white space on either side, while "1.5" throws FormatException on each read.
            get { return GetInt32("AiProxyGetPromptResultPollIntervalInMilliseconds", 1000); }
        }

        public static int AnalyzeResultRetryCount
        {
            // This is a count, not a time. "-1" also parses, because NumberStyles.Integer allows a
            // leading sign and no range check is made here.
            get { return GetInt32("AnalyzeResultRetryCount", 60); }
        }

        public static short AppFabricCacheRetryCount
        {
            // Parsed as Int16, so text beyond 32767, such as "40000", throws OverflowException on
            // every read rather than falling back to 3.
            get { return GetInt16("AppFabricCacheRetryCount", 3); }
        }

        public static string ArchiveDBConnectionString
        {
            // Connection strings are returned exactly as stored, with no parsing. An empty entry
            // gives null, the same as a missing one.
            get { return GetString("ArchiveDBConnectionString", null); }
        }

        public static int ArchiveDeleteRetryIntervalInSeconds
        {
            get { return GetInt32("ArchiveDeleteRetryIntervalInSeconds", 60); }
        }

        public static int ArchiveDeleteWorkerTasksToRetrieve
        {
            get { return GetInt32("ArchiveDeleteWorkerTasksToRetrieve", 100); }
        }

        public static int ArchiveJobBatchSize
        {
            // The default 1000 applies only when the entry is missing or empty. An explicit "0" is
            // returned as 0 and is not replaced by the default.
            get { return GetInt32("ArchiveJobBatchSize", 1000); }
        }

        public static int ArchiveJobTaskTimeoutIntervalInMins
        {
            // Unlike most neighbouring settings, this interval is in minutes, so the default 60
            // means one hour.
            get { return GetInt32("ArchiveJobTaskTimeoutIntervalInMins", 60); }
        }

        public static int AssetDownloadRetryCount
        {
            get { return GetInt32("AssetDownloadRetryCount", 3); }
        }

        public static int AssetDownloadRetryWaitTimeInMilliseconds
        {
            get { return GetInt32("AssetDownloadRetryWaitTimeInMilliseconds", 1000); }
        }

        public static string AuditDBConnectionString
        {
            get { return GetString("AuditDBConnectionString", null); }
        }

        public static short AutoActivitiesPoolId
        {
            // Returns 0 both when the entry is absent and when it is explicitly "0", so the value
            // alone cannot show whether it was configured.
            get { return GetInt16("AutoActivitiesPoolId", 0); }
        }

        public static string AutoActivitiesPoolName
        {
            get { return GetString("AutoActivitiesPoolName", null); }
        }

        public static int AutoActivitiesThreadPoolSize
        {
            get { return GetInt32("AutoActivitiesThreadPoolSize", 10); }
        }

        public static short AzureAISearchIndexTimeout
        {
            get { return GetInt16("AzureAISearchIndexTimeout", 100); }
        }

        public static short AzureCacheRetryCount
        {
            get { return GetInt16("AzureCacheRetryCount", 3); }
        }

        public static short AzureStorageRetryCount
        {
            get { return GetInt16("AzureStorageRetryCount", 3); }
        }

        public static TimeSpan AzureStorageRetryIncrement
        {
            // TimeSpan text is parsed with invariant culture. "00:00:05" gives five seconds,
            // whereas a bare "5" gives five days, because TimeSpan.Parse reads a lone integer as
            // days.
            get { return GetTimeSpan("AzureStorageRetryIncrement", TimeSpan.FromSeconds(2)); }
        }

        public static TimeSpan AzureStorageRetryInitialInterval
        {
            // The default is one second. "00:00:00.500" would give half a second, since a fraction
            // after the seconds is read as fractional seconds.
            get { return GetTimeSpan("AzureStorageRetryInitialInterval", TimeSpan.FromSeconds(1)); }
        }

        public static int CacheExpirationIntervalInSeconds
        {
            // 300 seconds is five minutes. No bounds are enforced, so "0" or a negative number
            // reaches callers unchanged.
            get { return GetInt32("CacheExpirationIntervalInSeconds", 300); }
        }

        public static string CCMProxyURL
        {
            get { return GetString("CCMProxyURL", null); }
        }

        public static string CCMServerURL
        {
            get { return GetString("CCMServerURL", null); }
        }

        public static string CloudExtractDatabaseConnectionString
        {
            get { return GetString("CloudExtractDatabaseConnectionString", null); }
        }

        public static string CloudExtractSampleBlobStorageConnectionString
        {
            get { return GetString("CloudExtractSampleBlobStorageConnectionString", null); }
        }

        public static string CloudExtractSampleBlobStorageContainerName
        {
            get { return GetString("CloudExtractSampleBlobStorageContainerName", null); }
        }

        public static bool CloudExtractShouldValidateLicense
        {
            // One of two Boolean settings with a fixed default of true, the other being
            // MinifyDeployedForms. Only an explicit "false", in any letter case and with
            // surrounding spaces trimmed, turns it off.
            get { return GetBoolean("CloudExtractShouldValidateLicense", true); }
        }

        public static int CloudExtractTimestampLifetimeInSeconds
        {
            get { return GetInt32("CloudExtractTimestampLifetimeInSeconds", 300); }
        }

        public static int CommandTimeoutForDatabaseInSeconds
        {
            get { return GetInt32("CommandTimeoutForDatabaseInSeconds", 30); }
        }

        public static int CoPilotUIRetryIntervalInMilliseconds
        {
            get { return GetInt32("CoPilotUIRetryIntervalInMilliseconds", 1000); }
        }

        public static string CoreActivityServiceLocation
        {
            // Like each Core…ServiceLocation property here, the text is returned untouched. No URI
            // validation or trailing-slash handling happens in this class, and an absent or empty
            // entry gives null.
            get { return GetString("CoreActivityServiceLocation", null); }
        }

        public static string CoreAIServiceLocation
        {
            get { return GetString("CoreAIServiceLocation", null); }
        }

        public static string CoreAssetServiceLocation
        {
            get { return GetString("CoreAssetServiceLocation", null); }
        }

        public static string CoreAuditServiceLocation
        {
            get { return GetString("CoreAuditServiceLocation", null); }
        }

        public static string CoreBusinessCalendarServiceLocation
        {
            get { return GetString("CoreBusinessCalendarServiceLocation", null); }
        }

        public static string CoreSimulationServiceLocation
        {
            get { return GetString("CoreSimulationServiceLocation", null); }
        }

        public static string CoreBusinessEventServiceLocation
        {
            get { return GetString("CoreBusinessEventServiceLocation", null); }
        }

        public static string CoreBusinessIntelligenceServiceLocation
        {
            get { return GetString("CoreBusinessIntelligenceServiceLocation", null); }
        }

        public static string CoreCaptureConfigurationServiceLocation
        {
            get { return GetString("CoreCaptureConfigurationServiceLocation", null); }
        }

        public static string CoreCaptureDesignServiceLocation
        {
            get { return GetString("CoreCaptureDesignServiceLocation", null); }
        }

        public static string CoreCaptureDocumentServiceLocation
        {
            get { return GetString("CoreCaptureDocumentServiceLocation", null); }
        }

        public static string CoreCaptureDordalixServiceLocation
        {
            get { return GetString("CoreCaptureDordalixServiceLocation", null); }
        }

        public static string CoreCaptureProjectServiceLocation
        {
            get { return GetString("CoreCaptureProjectServiceLocation", null); }
        }

        public static string CoreCaptureProjectStreamingServiceLocation
        {
            get { return GetString("CoreCaptureProjectStreamingServiceLocation", null); }
        }

        public static string CoreCaptureRuntimeRestServiceLocation
        {
            get { return GetString("CoreCaptureRuntimeRestServiceLocation", null); }
        }

        public static string CoreCaptureRuntimeServiceLocation
        {
            get { return GetString("CoreCaptureRuntimeServiceLocation", null); }
        }

        public static string CoreCaptureSolutionServiceLocation
        {
            get { return GetString("CoreCaptureSolutionServiceLocation", null); }
        }

        public static string CoreCaseServiceLocation
        {
            get { return GetString("CoreCaseServiceLocation", null); }
        }

        public static string CoreCategoryServiceLocation
        {
            get { return GetString("CoreCategoryServiceLocation", null); }
        }

        public static string CoreCCMIntegrationServiceLocation
        {
            get { return GetString("CoreCCMIntegrationServiceLocation", null); }
        }

        public static string CoreChecklistServiceLocation
        {
            get { return GetString("CoreChecklistServiceLocation", null); }
        }

        public static string CoreClientServiceLocation
        {
            get { return GetString("CoreClientServiceLocation", null); }
        }

        public static string CoreCloudExtractServiceLocation
        {
            get { return GetString("CoreCloudExtractServiceLocation", null); }
        }

        public static string CoreCloudOCRServiceLocation
        {
            get { return GetString("CoreCloudOCRServiceLocation", null); }
        }

        public static string CoreCloudStorageServiceLocation
        {
            get { return GetString("CoreCloudStorageServiceLocation", null); }
        }

        public static string CoreCmisIntegrationServiceLocation
        {
            get { return GetString("CoreCmisIntegrationServiceLocation", null); }
        }

        public static string CoreCustomActivityTypeServiceLocation
        {
            get { return GetString("CoreCustomActivityTypeServiceLocation", null); }
        }

        public static string CoreDashboardServiceLocation
        {
            get { return GetString("CoreDashboardServiceLocation", null); }
        }

        public static string CoreDASIntegrationServiceLocation
        {
            get { return GetString("CoreDASIntegrationServiceLocation", null); }
        }

        public static string CoreDataModelServiceLocation
        {
            get { return GetString("CoreDataModelServiceLocation", null); }
        }

        public static string CoreDocumentSetServiceLocation
        {
            get { return GetString("CoreDocumentSetServiceLocation", null); }
        }

        public static string CoreDocumentTypeVariantServiceLocation
        {
            get { return GetString("CoreDocumentTypeVariantServiceLocation", null); }
        }

        public static string CoreDocumentViewerServiceLocation
        {
            get { return GetString("CoreDocumentViewerServiceLocation", null); }
        }

        public static string CoreDotNetIntegrationServiceLocation
        {
            get { return GetString("CoreDotNetIntegrationServiceLocation", null); }
        }

        public static string CoreDynamicResourceServiceLocation
        {
            get { return GetString("CoreDynamicResourceServiceLocation", null); }
        }

        public static string CoreDynamicsAxIntegrationServiceLocation
        {
            get { return GetString("CoreDynamicsAxIntegrationServiceLocation", null); }
        }

        public static string CoreDynamicsCrmIntegrationServiceLocation
        {
            get { return GetString("CoreDynamicsCrmIntegrationServiceLocation", null); }
        }

        public static string CoreExchangeIntegrationServiceLocation
        {
            get { return GetString("CoreExchangeIntegrationServiceLocation", null); }
        }

        public static string CoreExportConnectorServiceLocation
        {
            get { return GetString("CoreExportConnectorServiceLocation", null); }
        }

        public static string CoreExportIntegrationServiceLocation
        {
            get { return GetString("CoreExportIntegrationServiceLocation", null); }
        }

        public static string CoreFormServiceLocation
        {
            get { return GetString("CoreFormServiceLocation", null); }
        }

        public static string CoreFormVariantServiceLocation
        {
            get { return GetString("CoreFormVariantServiceLocation", null); }
        }

        public static string CoreImportIntegrationServiceLocation
        {
            get { return GetString("CoreImportIntegrationServiceLocation", null); }
        }

        public static string CoreIntegrationConfigurationServiceLocation
        {
            get { return GetString("CoreIntegrationConfigurationServiceLocation", null); }
        }

        public static string CoreIntegrationEventHandlerServiceLocation
        {
            get { return GetString("CoreIntegrationEventHandlerServiceLocation", null); }
        }

        public static string CoreIntegrationEventServiceLocation
        {
            get { return GetString("CoreIntegrationEventServiceLocation", null); }
        }

        public static string CoreIntegrationServiceLocation
        {
            get { return GetString("CoreIntegrationServiceLocation", null); }
        }

        public static string CoreJobDebugServiceLocation
        {
            get { return GetString("CoreJobDebugServiceLocation", null); }
        }

        public static string CoreJobServiceLocation
        {
            get { return GetString("CoreJobServiceLocation", null); }
        }

        public static string CoreKapowIntegrationServiceLocation
        {
            get { return GetString("CoreKapowIntegrationServiceLocation", null); }
        }

        public static string CoreLicenseClientServiceLocation
        {
            get { return GetString("CoreLicenseClientServiceLocation", null); }
        }

        public static string CoreLicenseServerServiceLocation
        {
            get { return GetString("CoreLicenseServerServiceLocation", null); }
        }

        public static string CoreLinkedServerServiceLocation
        {
            get { return GetString("CoreLinkedServerServiceLocation", null); }
        }

        public static string CoreManagementServiceLocation
        {
            get { return GetString("CoreManagementServiceLocation", null); }
        }

        public static string CoreNgClientServiceLocation
        {
            get { return GetString("CoreNgClientServiceLocation", null); }
        }

        public static string CoreOAuthServerServiceLocation
        {
            get { return GetString("CoreOAuthServerServiceLocation", null); }
        }

        public static string CoreOCRServiceLocation
        {
            get { return GetString("CoreOCRServiceLocation", null); }
        }

        public static string CorePackageServiceLocation
        {
            get { return GetString("CorePackageServiceLocation", null); }
        }

        public static string CorePerceptiveContentIntegrationServiceLocation
        {
            get { return GetString("CorePerceptiveContentIntegrationServiceLocation", null); }
        }

        public static string CorePersonaServiceLocation
        {
            get { return GetString("CorePersonaServiceLocation", null); }
        }

        public static string CoreProcessServiceLocation
        {
            get { return GetString("CoreProcessServiceLocation", null); }
        }

        public static string CoreProcessTestServiceLocation
        {
            get { return GetString("CoreProcessTestServiceLocation", null); }
        }

        public static string CoreQueryServiceLocation
        {
            get { return GetString("CoreQueryServiceLocation", null); }
        }

        public static string CoreQuickAppServiceLocation
        {
            get { return GetString("CoreQuickAppServiceLocation", null); }
        }

        public static string CoreResourceServiceLocation
        {
            get { return GetString("CoreResourceServiceLocation", null); }
        }

        public static string CoreSecurityServiceLocation
        {
            get { return GetString("CoreSecurityServiceLocation", null); }
        }

        public static string CoreServerIntegrationServiceLocation
        {
            get { return GetString("CoreServerIntegrationServiceLocation", null); }
        }

        public static string CoreServerServiceLocation
        {
            get { return GetString("CoreServerServiceLocation", null); }
        }

        public static string CoreServerStreamingLocation
        {
            // The key omits "Service" but still equals the property name, which is what
            // ReadSetting looks up.
            get { return GetString("CoreServerStreamingLocation", null); }
        }

        public static string CoreServicesLocation
        {
            get { return GetString("CoreServicesLocation", null); }
        }

        public static string CoreSharepointIntegrationServiceLocation
        {
            get { return GetString("CoreSharepointIntegrationServiceLocation", null); }
        }

        public static string CoreSigningServiceLocation
        {
            get { return GetString("CoreSigningServiceLocation", null); }
        }

        public static string CoreSourceControlServiceLocation
        {
            get { return GetString("CoreSourceControlServiceLocation", null); }
        }

        public static string CoreTagServiceLocation
        {
            get { return GetString("CoreTagServiceLocation", null); }
        }

        public static string CoreTenantConfigurationServiceLocation
        {
            get { return GetString("CoreTenantConfigurationServiceLocation", null); }
        }

        public static string CoreTenantServiceLocation
        {
            get { return GetString("CoreTenantServiceLocation", null); }
        }

        public static string CoreTrimIntegrationServiceLocation
        {
            get { return GetString("CoreTrimIntegrationServiceLocation", null); }
        }

        public static string CoreUserServiceLocation
        {
            get { return GetString("CoreUserServiceLocation", null); }
        }

        public static string CoreWebServiceIntegrationServiceLocation
        {
            get { return GetString("CoreWebServiceIntegrationServiceLocation", null); }
        }

        public static LockActivitiesOrder CoreWorkerActivityOrder
        {
            // Text is matched to LockActivitiesOrder member names ignoring case, so
            // "activitypriority" works. An unknown name throws ArgumentException on every read,
            // and a numeric string converts even when no member has that value.
            get { return GetEnum("CoreWorkerActivityOrder", LockActivitiesOrder.ActivityPriority); }
        }

        /// <summary>
        /// Minutes, not seconds: the default 60 is one hour.
        /// </summary>
        public static int CoreWorkerActivityTimeoutIntervalInMinutes
        {
            get { return GetInt32("CoreWorkerActivityTimeoutIntervalInMinutes", 60); }
        }

        public static int CoreWorkerDBIntervalInSeconds
        {
            get { return GetInt32("CoreWorkerDBIntervalInSeconds", 60); }
        }

        public static int CoreWorkerIntervalInSeconds
        {
            // The shortest default interval among the core-worker settings, at 5 seconds; "0" is
            // accepted as is.
            get { return GetInt32("CoreWorkerIntervalInSeconds", 5); }
        }

        public static int CoreWorkerMaxAutoActivityThreadPoolSize
        {
            get { return GetInt32("CoreWorkerMaxAutoActivityThreadPoolSize", 10); }
        }

        public static int CoreWorkerMaxJobThreadPoolSize
        {
            get { return GetInt32("CoreWorkerMaxJobThreadPoolSize", 10); }
        }

        public static int CoreWorkerMaxProcessActivitiesThreadPoolSize
        {
            get { return GetInt32("CoreWorkerMaxProcessActivitiesThreadPoolSize", 10); }
        }

        public static int CoreWorkerResetActivityIntervalInSeconds
        {
            // 600 seconds equals ten minutes. CoreWorkerResetTaskIntervalInSeconds below has the
            // same default, but the two are read independently.
            get { return GetInt32("CoreWorkerResetActivityIntervalInSeconds", 600); }
        }

        public static int CoreWorkerResetTaskIntervalInSeconds
        {
            get { return GetInt32("CoreWorkerResetTaskIntervalInSeconds", 600); }
        }

        public static int CoreWorkerThreadPoolMonitoringIntervalInSeconds
        {
            get { return GetInt32("CoreWorkerThreadPoolMonitoringIntervalInSeconds", 60); }
        }

        /// <summary>
        /// Any integer, including 0 or a negative value, is passed through. The default 100 applies
        /// only to absent or empty text.
        /// </summary>
        public static int CoreWorkerWorkQueueSize
        {
            get { return GetInt32("CoreWorkerWorkQueueSize", 100); }
        }

        public static string CoreWorkQueueDefinitionServiceLocation
        {
            get { return GetString("CoreWorkQueueDefinitionServiceLocation", null); }
        }

        public static string CorsAllowedOrigins
        {
            // Returned as one string; nothing here splits it into separate origins or checks their
            // form.
            get { return GetString("CorsAllowedOrigins", null); }
        }

        public static int CustomDatabaseTimeoutInSeconds
        {
            get { return GetInt32("CustomDatabaseTimeoutInSeconds", 300); }
        }

        public static short DatabaseRetryCount
        {
            // Int16 like the other retry counts. "3 " parses, since trailing white space is
            // allowed, while "3.0" throws FormatException.
            get { return GetInt16("DatabaseRetryCount", 3); }
        }

        public static bool DebugForms
        {
            // bool.Parse accepts only "true" or "false" in any letter case, after trimming. "1",
            // "yes" or "on" throw FormatException rather than mapping to true.
            get { return GetBoolean("DebugForms", false); }
        }

        public static int DeltaBackOffDefault
        {
            // Read independently of MinBackOffDefault (1000) and MaxBackOffDefault (30000).
            // Nothing here makes the minimum at most the maximum.
            get { return GetInt32("DeltaBackOffDefault", 2000); }
        }

        public static string DeploymentName
        {
            get { return GetString("DeploymentName", null); }
        }

        public static string DeploymentType
        {
            get { return GetString("DeploymentType", null); }
        }

        public static int DirectIngestBurstDurationInSeconds
        {
            get { return GetInt32("DirectIngestBurstDurationInSeconds", 10); }
        }

        public static int DirectIngestConfirmTimeoutInSeconds
        {
            get { return GetInt32("DirectIngestConfirmTimeoutInSeconds", 60); }
        }

        public static int DirectIngestTimeoutInSeconds
        {
            get { return GetInt32("DirectIngestTimeoutInSeconds", 300); }
        }

        public static int DocumentCleanUpWaitTimeInMinutes
        {
            get { return GetInt32("DocumentCleanUpWaitTimeInMinutes", 60); }
        }

        public static bool EnablePartialExport
        {
            get { return GetBoolean("EnablePartialExport", false); }
        }

        public static bool EnableReplayProtection
        {
            // Defaults to off; an entry of "  TRUE  " turns it on, because the text is trimmed and
            // compared without regard to case.
            get { return GetBoolean("EnableReplayProtection", false); }
        }

        public static int RequestTokenTimeoutIntervalInMinutes
        {
            // The default of 60 minutes is one hour.
            get { return GetInt32("RequestTokenTimeoutIntervalInMinutes", 60); }
        }

        public static string EnvironmentName
        {
            get { return GetString("EnvironmentName", null); }
        }

        public static int ExecutorProcessResponseTimeoutInMilliseconds
        {
            // 60000 milliseconds is one minute.
            get { return GetInt32("ExecutorProcessResponseTimeoutInMilliseconds", 60000); }
        }

        public static bool ExportMode
        {
            get { return GetBoolean("ExportMode", false); }
        }

        public static string ExtractServerUrl
        {
            get { return GetString("ExtractServerUrl", null); }
        }

        public static string FormsRootFolder
        {
            get { return GetString("FormsRootFolder", null); }
        }

        public static int GenerativeAIDeltaBackOffInMilliseconds
        {
            // With GenerativeAIMinBackOffInMilliseconds (1000) and
            // GenerativeAIMaxBackOffInMilliseconds (60000), this mirrors the …BackOffDefault trio
            // but with a larger maximum. Each of the three is read on its own, with no
            // cross-check.
            get { return GetInt32("GenerativeAIDeltaBackOffInMilliseconds", 2000); }
        }

        public static int GenerativeAIMaxBackOffInMilliseconds
        {
            get { return GetInt32("GenerativeAIMaxBackOffInMilliseconds", 60000); }
        }

        public static int GenerativeAIMinBackOffInMilliseconds
        {
            get { return GetInt32("GenerativeAIMinBackOffInMilliseconds", 1000); }
        }

        public static int GitRespositoryCloneRefreshIntervalInMinutes
        {
            get { return GetInt32("GitRespositoryCloneRefreshIntervalInMinutes", 60); }
        }

        public static bool IgnoreWorkerTasks
        {
            get { return GetBoolean("IgnoreWorkerTasks", false); }
        }

        public static string ImportConnectorName
        {
            get { return GetString("ImportConnectorName", null); }
        }

        public static ServerMode InstallationMode
        {
            // Parsed into ServerMode with case ignored. An absent or empty entry gives
            // WebAppServer, while an unknown name throws ArgumentException rather than falling
            // back.
            get { return GetEnum("InstallationMode", ServerMode.WebAppServer); }
        }

        public static bool IntegrationServerMode
        {
            get { return GetBoolean("IntegrationServerMode", false); }
        }

        public static bool IsDatabaseWindowsAuthentication
        {
            get { return GetBoolean("IsDatabaseWindowsAuthentication", false); }
        }

        public static bool IsInCloudOCRMode
        {
            get { return GetBoolean("IsInCloudOCRMode", false); }
        }

        public static bool IsIntegrationServerTargetMultitenanted
        {
            get { return GetBoolean("IsIntegrationServerTargetMultitenanted", false); }
        }

        public static bool IsManagementConsoleDisabled
        {
            get { return GetBoolean("IsManagementConsoleDisabled", false); }
        }

        public static bool IsMultitenantDeployment
        {
            // Also read by IsOnPremiseMultitenantDeployment, so a change here affects that
            // property after the next cache miss.
            get { return GetBoolean("IsMultitenantDeployment", false); }
        }

        public static bool IsRtts
        {
            get { return GetBoolean("IsRtts", false); }
        }

        public static bool IsRttsMultitenantDeployment
        {
            get { return GetBoolean("IsRttsMultitenantDeployment", false); }
        }

        public static bool IsTenantManagement
        {
            get { return GetBoolean("IsTenantManagement", false); }
        }

        public static bool IsTMSSelfServiceMode
        {
            get { return GetBoolean("IsTMSSelfServiceMode", false); }
        }

        public static bool IsUtcTime
        {
            get { return GetBoolean("IsUtcTime", false); }
        }

        public static bool IsZeroDowntimeUpgrade
        {
            get { return GetBoolean("IsZeroDowntimeUpgrade", false); }
        }

        public static short JobEvaluationRetryCount
        {
            get { return GetInt16("JobEvaluationRetryCount", 3); }
        }

        public static int JobEvaluationRetryPeriodInSeconds
        {
            get { return GetInt32("JobEvaluationRetryPeriodInSeconds", 30); }
        }

        public static string MainDBConnectionString
        {
            get { return GetString("MainDBConnectionString", null); }
        }

        public static string MasterTenantDBConnectionString
        {
            get { return GetString("MasterTenantDBConnectionString", null); }
        }

        public static int MaxActivityRetryCount
        {
            get { return GetInt32("MaxActivityRetryCount", 10); }
        }

        public static int MaxActivityRetryIntervalInMilliseconds
        {
            get { return GetInt32("MaxActivityRetryIntervalInMilliseconds", 1000); }
        }

        public static int MaxBackOffDefault
        {
            get { return GetInt32("MaxBackOffDefault", 30000); }
        }

        public static int MaxDevEnvironments
        {
            get { return GetInt32("MaxDevEnvironments", 3); }
        }

        public static int MaxGeneratedAssemblyParallelCompilations
        {
            get { return GetInt32("MaxGeneratedAssemblyParallelCompilations", 4); }
        }

        public static long MaxGitLocalRepositorySize
        {
            // Int64, so values beyond int.MaxValue parse. The default 1073741824 equals 1024 ×
            // 1024 × 1024, and the key states no unit.
            get { return GetInt64("MaxGitLocalRepositorySize", 1073741824); }
        }

        public static int MaximumDirectIngestThreads
        {
            get { return GetInt32("MaximumDirectIngestThreads", 4); }
        }

        public static int MaximumNumberOfActivitiesToLock
        {
            get { return GetInt32("MaximumNumberOfActivitiesToLock", 10); }
        }

        public static int MaximumNumberOfEvaluateJobTasksToTake
        {
            get { return GetInt32("MaximumNumberOfEvaluateJobTasksToTake", 100); }
        }

        public static int MaximumNumberOfMessagesToImport
        {
            get { return GetInt32("MaximumNumberOfMessagesToImport", 100); }
        }

        public static int MaximumSuspendedJobsToRetrieve
        {
            get { return GetInt32("MaximumSuspendedJobsToRetrieve", 100); }
        }

        public static int MaxNumberOfTenantProcesses
        {
            get { return GetInt32("MaxNumberOfTenantProcesses", 10); }
        }

        public static long MaxServerTransferBinarySize
        {
            // The default 10485760 equals 10 × 1024 × 1024. The Int64 parse still rejects group
            // separators such as "10,485,760".
            get { return GetInt64("MaxServerTransferBinarySize", 10485760); }
        }

        public static int MaxServerTransferRetryCount
        {
            get { return GetInt32("MaxServerTransferRetryCount", 3); }
        }

        public static int MaxSyncProcessingDurationInSeconds
        {
            get { return GetInt32("MaxSyncProcessingDurationInSeconds", 300); }
        }

        public static int MaxTenantActiveAutoActivities
        {
            get { return GetInt32("MaxTenantActiveAutoActivities", 100); }
        }

        public static int MaxTenantActiveAutoActivitiesBackoffInSecs
        {
            get { return GetInt32("MaxTenantActiveAutoActivitiesBackoffInSecs", 60); }
        }

        public static int MinBackOffDefault
        {
            get { return GetInt32("MinBackOffDefault", 1000); }
        }

        public static bool MinifyDeployedForms
        {
            get { return GetBoolean("MinifyDeployedForms", true); }
        }

        public static int NoAutoActivitiesFoundIntervalInSeconds
        {
            get { return GetInt32("NoAutoActivitiesFoundIntervalInSeconds", 5); }
        }

        public static int NumberOfGenerativeAITasksToTake
        {
            get { return GetInt32("NumberOfGenerativeAITasksToTake", 10); }
        }

        public static int NumberOfOcrTasksToTake
        {
            get { return GetInt32("NumberOfOcrTasksToTake", 10); }
        }

        public static int OcrAsyncProcessingIntervalInSecs
        {
            get { return GetInt32("OcrAsyncProcessingIntervalInSecs", 5); }
        }

        public static int OcrAsyncProcessingTimeoutInSecs
        {
            // 600 seconds is ten minutes.
            get { return GetInt32("OcrAsyncProcessingTimeoutInSecs", 600); }
        }

        public static int OcrAsyncProcessingResetTasksIntervalInSecs
        {
            get { return GetInt32("OcrAsyncProcessingResetTasksIntervalInSecs", 600); }
        }

        public static int OcrAsyncResultsDeleteTasksIntervalInSecs
        {
            // 3600 seconds is one hour.
            get { return GetInt32("OcrAsyncResultsDeleteTasksIntervalInSecs", 3600); }
        }

        public static int OcrAsyncResultsRetentionPeriodInSecs
        {
            // 86400 seconds is 24 hours.
            get { return GetInt32("OcrAsyncResultsRetentionPeriodInSecs", 86400); }
        }

        public static string OCRBlobStorageConnectionString
        {
            get { return GetString("OCRBlobStorageConnectionString", null); }
        }

        public static string OCRDatabaseConnectionString
        {
            get { return GetString("OCRDatabaseConnectionString", null); }
        }

        public static string OnlineHelpURL
        {
            get { return GetString("OnlineHelpURL", null); }
        }

        /// <summary>
        /// The MaxCaptureProjectSize app setting (see ConfigSetting.MaxCaptureProjectSize); 500 when
        /// absent, the value the multi-tenancy installer writes.
        /// </summary>
        public static int MaxCaptureProjectSize
        {
            get { return GetInt32("MaxCaptureProjectSize", 500); }
        }

        public static int OutgoingHttpConnectionLimit
        {
            get { return GetInt32("OutgoingHttpConnectionLimit", 100); }
        }

        public static string ProcessDocumentsRootFolder
        {
            get { return GetString("ProcessDocumentsRootFolder", null); }
        }

        public static string QueuePriority
        {
            // The only string setting here with a non-null default. The text is not checked
            // against any list of priorities, so any non-empty entry comes back as written, in its
            // own letter case.
            get { return GetString("QueuePriority", "MEDIUM"); }
        }

        public static int QueueTimeout
        {
            get { return GetInt32("QueueTimeout", 600); }
        }

        public static int ReadBinaryContentSizeInKB
        {
            get { return GetInt32("ReadBinaryContentSizeInKB", 1024); }
        }

        public static int RecordOutstandingTasksIntervalInSecs
        {
            get { return GetInt32("RecordOutstandingTasksIntervalInSecs", 60); }
        }

        public static int RefreshMultitenantInMemorySystemTasksIntervalInSecondsInSeconds
        {
            // The key repeats "InSeconds" twice, exactly as the property name does, and
            // ReadSetting looks up that exact text.
            get { return GetInt32("RefreshMultitenantInMemorySystemTasksIntervalInSecondsInSeconds", 60); }
        }

        public static string ReportingStagingDBConnectionString
        {
            get { return GetString("ReportingStagingDBConnectionString", null); }
        }

        public static short RestServiceRetryCount
        {
            get { return GetInt16("RestServiceRetryCount", 3); }
        }

        public static long RobotCacheTimeoutInSeconds
        {
            // Parsed as Int64 although the default 300 fits an int. Values past int.MaxValue are
            // still accepted.
            get { return GetInt64("RobotCacheTimeoutInSeconds", 300); }
        }

        public static bool SafeScripting
        {
            get { return GetBoolean("SafeScripting", false); }
        }

        public static int ScriptExecutorWaitIntervalInSeconds
        {
            get { return GetInt32("ScriptExecutorWaitIntervalInSeconds", 300); }
        }

        public static int SecuredMethodExecutionErrorRetryIntervalInSeconds
        {
            get { return GetInt32("SecuredMethodExecutionErrorRetryIntervalInSeconds", 5); }
        }

        public static int SecuredMethodExecutionMaxErrorRetryCount
        {
            get { return GetInt32("SecuredMethodExecutionMaxErrorRetryCount", 3); }
        }

        public static string SdkServicesLocation
        {
            get { return GetString("SdkServicesLocation", null); }
        }

        public static string SecurityIV
        {
            get { return GetString("SecurityIV", null); }
        }

        public static EmailAuthenticationMode SendMailAuthenticationMode
        {
            // Parsed into EmailAuthenticationMode with case ignored and surrounding spaces
            // trimmed. Absent or empty text gives Basic.
            get { return GetEnum("SendMailAuthenticationMode", EmailAuthenticationMode.Basic); }
        }

        public static string SendMailBccList
        {
            get { return GetString("SendMailBccList", null); }
        }

        public static bool SendMailEnableSsl
        {
            get { return GetBoolean("SendMailEnableSsl", false); }
        }

        public static string SendMailFromAddress
        {
            get { return GetString("SendMailFromAddress", null); }
        }

        public static bool SendMailInternationalCharactersSupport
        {
            get { return GetBoolean("SendMailInternationalCharactersSupport", false); }
        }

        public static string SendMailOAuthAccessTokenUrl
        {
            get { return GetString("SendMailOAuthAccessTokenUrl", null); }
        }

        public static string SendMailOAuthClientId
        {
            get { return GetString("SendMailOAuthClientId", null); }
        }

        public static string SendMailOAuthClientSecret
        {
            // Read and cached as plain configuration text like every other string setting here. It
            // stays in settingValues until ClearTenantCache.
            get { return GetString("SendMailOAuthClientSecret", null); }
        }

        public static string SendMailOAuthScope
        {
            get { return GetString("SendMailOAuthScope", null); }
        }

        public static string SendMailPassword
        {
            get { return GetString("SendMailPassword", null); }
        }

        public static string SendMailServer
        {
            get { return GetString("SendMailServer", null); }
        }

        public static string SendMailUserName
        {
            get { return GetString("SendMailUserName", null); }
        }

        public static string SystemSessionId
        {
            get { return GetString("SystemSessionId", null); }
        }

        public static string TaldeRoHostName
        {
            get { return GetString("TaldeRoHostName", null); }
        }

        public static string TaldeRoHostPort
        {
            // Kept as a string rather than parsed as a number, so a non-numeric entry is returned
            // unchanged.
            get { return GetString("TaldeRoHostPort", null); }
        }

        public static string TAUpgradeVersion
        {
            get { return GetString("TAUpgradeVersion", null); }
        }

        public static TimeSpan TempImagesAgeCriteria
        {
            // The default is one day. "12:00:00" gives twelve hours and "2.00:00:00" gives two
            // days.
            get { return GetTimeSpan("TempImagesAgeCriteria", TimeSpan.FromDays(1)); }
        }

        public static int TenantActivationIntervalInSeconds
        {
            get { return GetInt32("TenantActivationIntervalInSeconds", 10); }
        }

        public static int TenantActivationRetryCount
        {
            get { return GetInt32("TenantActivationRetryCount", 3); }
        }

        public static string TenantCode
        {
            get { return GetString("TenantCode", null); }
        }

        /// <summary>
        /// The address the server posts its telemetry data to; none when not configured.
        /// </summary>
        public static string TelemetryUrl
        {
            get { return GetString("TelemetryUrl", null); }
        }

        public static string TenantDBConnectionString
        {
            get { return GetString("TenantDBConnectionString", null); }
        }

        public static int TenantExecutorProcessShutdownRetryCount
        {
            get { return GetInt32("TenantExecutorProcessShutdownRetryCount", 3); }
        }

        public static int TenantExecutorProcessWaitForShutdownIntervalInSeconds
        {
            get { return GetInt32("TenantExecutorProcessWaitForShutdownIntervalInSeconds", 30); }
        }

        public static string TenantManagementUrl
        {
            get { return GetString("TenantManagementUrl", null); }
        }

        public static int TenantTraceLoggingRefreshIntervalInMins
        {
            get { return GetInt32("TenantTraceLoggingRefreshIntervalInMins", 5); }
        }

        public static int TenantWorkerResetTaskIntervalInSeconds
        {
            get { return GetInt32("TenantWorkerResetTaskIntervalInSeconds", 600); }
        }

        public static string TransformationServerActivityOrder
        {
            // Unlike CoreWorkerActivityOrder, this order comes back as raw text and is never
            // parsed into LockActivitiesOrder here.
            get { return GetString("TransformationServerActivityOrder", null); }
        }

        public static int TransformationServerCallRetryTimeoutInSeconds
        {
            get { return GetInt32("TransformationServerCallRetryTimeoutInSeconds", 30); }
        }

        public static int TSExternalServicePortForSyncProcessing
        {
            // 0 is returned both when absent and when set to "0".
            get { return GetInt32("TSExternalServicePortForSyncProcessing", 0); }
        }

        public static string UpgradeLicenseURL
        {
            get { return GetString("UpgradeLicenseURL", null); }
        }

        public static short UpgradeJobsThreadPoolSize
        {
            // Unlike the other thread-pool sizes here, whose default is 0, this one defaults to 1.
            get { return GetInt16("UpgradeJobsThreadPoolSize", 1); }
        }

        public static bool UseGenericErrorMessages
        {
            get { return GetBoolean("UseGenericErrorMessages", false); }
        }

        public static bool UseHostPrefixForCookies
        {
            get { return GetBoolean("UseHostPrefixForCookies", false); }
        }

        public static short WcfServiceRetryCount
        {
            get { return GetInt16("WcfServiceRetryCount", 3); }
        }

        public static short WebRoleShutDownWaitTimeInSeconds
        {
            get { return GetInt16("WebRoleShutDownWaitTimeInSeconds", 30); }
        }

        public static string WebsiteBaseName
        {
            get { return GetString("WebsiteBaseName", null); }
        }

        public static short KnowledgeBaseThreadPoolSize
        {
            // Returns 0 when absent. No clamping is applied, so a negative Int16 is passed
            // through.
            get { return GetInt16("KnowledgeBaseThreadPoolSize", 0); }
        }

        public static short ProcessActivitiesThreadPoolSize
        {
            get { return GetInt16("ProcessActivitiesThreadPoolSize", 0); }
        }

        public static bool RttsUseHostedAzureBlobStorage
        {
            get { return GetBoolean("RttsUseHostedAzureBlobStorage", false); }
        }

        /// <summary>
        /// Comma-separated worker task types whose history is recorded (-1 for all).
        /// </summary>
        public static string SystemTasksHistoryToRecord
        {
            get { return GetString("SystemTasksHistoryToRecord", null); }
        }

        public static short SystemTaskThreadPoolSize
        {
            // Same Int16 parsing as the other pool sizes: "-5" parses, and "70000" throws
            // OverflowException.
            get { return GetInt16("SystemTaskThreadPoolSize", 0); }
        }

        #region Reading

        private static string GetString(string name, string defaultValue)
        {
            // GetOrAdd returns the cached text, or calls ReadSetting for a new key. Under
            // contention ReadSetting may run more than once for the same key, but only one result
            // is stored. The empty check runs on every read, so an empty entry stays cached as ""
            // and still maps to the default each time.
            string value = settingValues.GetOrAdd(name, ReadSetting);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private static bool GetBoolean(string name, bool defaultValue)
        {
            // Passes a null default so that absence can be detected here and replaced by the typed
            // default.
            string value = GetString(name, null);
            // Trimming lets " false " parse. Any other text, including a value of only spaces,
            // makes bool.Parse throw FormatException.
            return value == null ? defaultValue : bool.Parse(value.Trim());
        }

        private static short GetInt16(string name, short defaultValue)
        {
            string value = GetString(name, null);
            // NumberStyles.Integer allows surrounding white space and a leading sign, but no group
            // separators or decimal point. Example: " -12 " gives -12, and "1,000" throws
            // FormatException.
            return value == null ? defaultValue : short.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        private static int GetInt32(string name, int defaultValue)
        {
            string value = GetString(name, null);
            // Same rules as GetInt16 at Int32 range. "2147483648" throws OverflowException, since
            // the value is checked on every read and never cached.
            return value == null ? defaultValue : int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        private static long GetInt64(string name, long defaultValue)
        {
            string value = GetString(name, null);
            // Same parsing at Int64 range; used for the size and robot-cache settings.
            return value == null ? defaultValue : long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        private static TimeSpan GetTimeSpan(string name, TimeSpan defaultValue)
        {
            string value = GetString(name, null);
            // No Trim is needed, because TimeSpan.Parse already tolerates surrounding white space.
            // Example: "00:02" reads as hours and minutes, giving two minutes, and "1.12:00:00"
            // gives 36 hours.
            return value == null ? defaultValue : TimeSpan.Parse(value, CultureInfo.InvariantCulture);
        }

        private static T GetEnum<T>(string name, T defaultValue) where T : struct
        {
            string value = GetString(name, null);
            // T is constrained only to struct. The shown callers pass LockActivitiesOrder,
            // ServerMode and EmailAuthenticationMode, and a comma-separated list of names is also
            // accepted by Enum.Parse.
            return value == null ? defaultValue : (T)Enum.Parse(typeof(T), value.Trim(), true);
        }

        private static string ReadSetting(string name)
        {
            ConfigSetting setting;
            // Matches only keys that exactly equal a ConfigSetting member name, since the generic
            // TryParse used here is case-sensitive. Every other key goes to appSettings.
            if (Enum.TryParse(name, out setting))
            {
                // Requests a new settings object from the factory on each cache miss. Its
                // GetAppSetting result, null included, is what GetString caches.
                return ConfigSettingsFactory.CreateConfigSettings().GetAppSetting(setting);
            }

            // The AppSettings indexer returns null for a missing key. That null is cached by
            // GetString and turned into the caller's default.
            return ConfigurationManager.AppSettings[name];
        }

        #endregion
    }
}
