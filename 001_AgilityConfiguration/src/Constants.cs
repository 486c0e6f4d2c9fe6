namespace Agility.Configuration
{
    /// <summary>
    /// Common Configuration Constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Name of the Streaming Service Configuration File
        /// </summary>
        public const string StreamingServiceConfigName = "DalsaTix.StreamingService.exe.config";
        /// <summary>
        /// Relative path of CoreWorker Host Config file.
        /// </summary>
        public const string CoreExportWorkerHostConfigFilePath = @"CoreWorkerService\DalsaTix.Core.ExportWorker.Host.exe.config";
        /// <summary>
        /// Not Installed Message
        /// </summary>
        public static readonly string KTANotInstalled = "No compatible version of Galtarix TaldeRo is installed.";

        /// <summary>
        /// Registry key name for Installation Location
        /// </summary>
        public static readonly string InstallLocation = "InstallLocation";
        /// <summary>
        /// Registry key name for CoreWCFService installed.
        /// </summary>
        public static readonly string CoreWCFServiceExists = "CoreWCFServiceExists";

        /// <summary>
        /// Default Schema Name
        /// </summary>
        public static readonly string DefaultSchemaName = "dbo";

        /// <summary>
        /// Connection String for Trusted
        /// </summary>
        public static string ConnTrustedStr = "Server={0};Trusted_Connection=Yes;Database={1};";

        /// <summary>
        /// Connection String for Non Trusted
        /// </summary>
        public static string ConnNonTrustedStr = "Server={0};Trusted_Connection=No;Database={1};User Id={2};Password={3};";

        /// <summary>
        /// Resource File Name
        /// </summary>
        public static readonly string ResourceFileName = "Agility.Configuration.Common.Strings";

        /// <summary>
        /// Represents the name of the web share alias.
        /// </summary>
        public static readonly string WebShareAliasName = "TaldeRo";
        /// <summary>
        /// Represents the name of the Tenant Management web share alias.
        /// </summary>
        public static readonly string TenantManagementWebShareAliasName = "TenantManagementWebSite";

        /// <summary>
        /// Represents the name of the web site's alias as it exists within inetmgr.
        /// </summary>
        public static readonly string DefaultSiteRoot = "Default Web Site";
        /// <summary>
        /// Path of Web Config File from Install Location
        /// </summary>
        public static readonly string WebConfigFilePath = @"DalsaTix.Web\web.config";
        /// <summary>
        /// Path of Tenant Management Web Config File from Install Location
        /// </summary>
        public static readonly string TMSWebConfigFilePath = @"DalsaTix.Web.TenantManagement\web.config";

        /// <summary>
        /// Path of Worker COnfig File from Install Location
        /// </summary>
        public static readonly string CoreWorkerConfigFilePath = @"CoreWorkerService\DalsaTix.Core.WorkerService.exe.config";
        /// <summary>
        /// Path of STreaming Service Config File from Install Location
        /// </summary>
        public static readonly string CoreStreamingServiceConfigFilePath = @"CoreWorkerService\DalsaTix.StreamingService.exe.config";
        /// <summary>
        /// Path of Transformation Server Service Config File from Install Location
        /// </summary>
        public static readonly string TransformationServerConfigFilePath = @"\Galtarix.CEBPM.CPUServer.ServiceHost.exe.config";
        /// <summary>
        /// Path of Map Stream Service Path
        /// </summary>
        public static readonly string WebStreamingServiceConfigFilePath = @"DalsaTix.Web\bin\DalsaTix.StreamingService.exe.config";

        /// <summary>
        /// Path of Web ExportConnector File Path
        /// </summary>
		public static readonly string WebExportConnectorConfigFilePath = @"DalsaTix.Web\bin\DalsaTix.ExportConnector.exe.config";

        /// <summary>
        /// Path of ExportService Path
        /// </summary>
        public static readonly string CoreExportServiceConfigFilePath = @"CoreWorkerService\DalsaTix.Core.ExportService.exe.config";

        /// <summary>
        /// Path of Core executor installed.
        /// </summary>
        public static readonly string CoreExecutorConfigFilePath = @"CoreWorkerService\DalsaTix.Core.Executor.exe.config";

        /// <summary>
        /// Path of Web executor installed.
        /// </summary>
        public static readonly string WebExecutorConfigFilePath = @"DalsaTix.Web\bin\DalsaTix.Core.Executor.exe.config";

        /// <summary>
        /// Path of Reporting Service Path
        /// </summary>
        public static readonly string ReportingServiceConfigFilePath = @"Galtarix.CEBPM.Reporting.TAService.exe.config";

        /// <summary>
        /// Registry Uninstall Key Name
        /// </summary>
        public static readonly string RegistryUninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>
        /// Registry key used to store the installation information for Transformation Server 64 bit applications.
        /// </summary>
        public static readonly string TSRegistryKey = @"SOFTWARE\Wow6432Node\Galtarix\TransformationServer";

        /// <summary>
        /// Registry key used to store the installation information for the Reporting Server.
        /// </summary>
        public static readonly string ReportingRegistryKey = @"SOFTWARE\Wow6432Node\Galtarix\TARepotingServer";

        /// <summary>
        /// Represents the uninstall key for the KTA Bundle
        /// </summary>
        public static readonly string TSBundleGuid = "{8BD6B7EC-EDCB-4008-8F20-4CDF439B7F40}";

        /// <summary>
        /// Contains the registry key of the workspace assistant sender for 32 bit applications
        /// </summary>
        public static readonly string WSASender32BitRegistryUninstallKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{751C29A6-160F-49DB-A5B6-33CADA6EB903}";

        /// <summary>
        /// Contains the registry key of the workspace assistant sender for  64 bit applications
        /// </summary>
        public static readonly string WSASenderRegistryUninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{751C29A6-160F-49DB-A5B6-33CADA6EB903}";

        /// <summary>
        /// Name of the service that hosts the Core Worker
        /// </summary>
        public static readonly string CoreWorkerServiceName = "TaldeRo Core Worker";

        /// <summary>
        /// Name of the service that hosts the Export Worker.
        /// </summary>
        public static readonly string ExportWorkerServiceName = "TaldeRo Export Worker";

        /// <summary>
        /// Name of the service that hosts the Streaming Service
        /// </summary>
        public static readonly string StreamingServiceName = "TaldeRo Streaming Service";

        /// <summary>
        /// Name of the service that hosts Transformation Server
        /// </summary>
        public static readonly string TransformationServerServiceName = "GaltarixTransformationServerService";

        /// <summary>
        /// Name of the service that hosts the Reporting
        /// </summary>
        public static readonly string ReportingServiceName = "GaltarixTAReportingServerService";

        /// <summary>
        /// Process name of the Streaming Service as it appears
        /// in the Windows Task Manager
        /// </summary>
        public static readonly string StreamingServiceProcessName = "DalsaTix.StreamingService";

        /// <summary>
        /// Process name of the Core Worker service as it appears
        /// in the Windows Task Manager
        /// </summary>
        public static readonly string WorkerServiceProcessName = "DalsaTix.Core.WorkerService";

        /// <summary>
        /// Process name of the License Service as it appears
        /// in the Windows Task Manager
        /// </summary>
        public static readonly string LicenseServiceProcessName = "KSALicenseService";

        /// <summary>
        /// Process name of the TS Service as it appears
        /// in the Windows Task Manager
        /// </summary>
        public static readonly string CPUServerProcessName = "galtarix.CEBPM.CPUServer.ServiceHost";

        /// <summary>
        /// Process name of the Reporting service as it appears
        /// in the Windows Task Manager
        /// </summary>
        public static readonly string ReportingServiceProcessName = "Galtarix.CEBPM.Reporting.TAService";

        /// <summary>
        /// Process name of the Export Worker service as it appears in Windows Task Manager.
        /// </summary>
        public static readonly string ExportWorkerServiceProcessName = "DalsaTix.Core.ExportService";

        /// <summary>
        /// Represents the MainDBConnectionString key that is found within the database related configuration files.
        /// </summary>
        public static readonly string Main="MainDBConnectionString";

        /// <summary>
        /// Represents the AuditDBConnectionString key that is found within the database related configuration files.
        /// </summary>
        public static readonly string Audit="AuditDBConnectionString";

        /// <summary>
        /// Represents the ArchiveDBConnectionString key that is found within the database related configuration files.
        /// </summary>
        public static readonly string FinishedJobs = "ArchiveDBConnectionString";

        /// <summary>
        /// Represents the ProcessIntelligenceDBConnectionString key that is found within the database related configuration files.
        /// </summary>
        public static readonly string ProcessIntelligence = "ProcessIntelligenceDBConnectionString";

        /// <summary>
        /// Represents the ReportingMainDBConnectionString key that is found within the database related configuration files.
        /// </summary>
        public static readonly string ReportingAnalytics="ReportingMainDBConnectionString";

        /// <summary>
        /// Represents the ReportingStagingDBConnectionString  key that is found within the database related configuration files.
        /// </summary>
        public static readonly string ReportingStaging="ReportingStagingDBConnectionString";

        /// <summary>
        /// Represents the SimulatorDBConnectionString key that is found within the database related configuration files.
        /// </summary>
        public static readonly string Simulator="SimulatorDBConnectionString";

        /// <summary>
        /// Represents the DeploymentType key that is found within the Web.config's appSettings
        /// </summary>
        public static readonly string DeploymentType="DeploymentType";

        /// <summary>
        /// Represents the TaldeRoHostNameLive key that is found within the Web.config.
        /// </summary>
        public static readonly string TaldeRoHostNameLive="TaldeRoHostNameLive";

        /// <summary>
        /// Represents the TaldeRoHostNameDev key that is found within the Web.config.
        /// </summary>
        public static readonly string TaldeRoHostNameDev = "TaldeRoHostNameDev";

        /// <summary>
        /// Represents the TenantDBConnectionString key that is found within the Web.config.
        /// </summary>
        public static readonly string TenantDBConnectionString="TenantDBConnectionString";

        /// <summary>
        /// Represents the PerformanceCountersMultitenanted key that is found within the appSettings element of each Config file for Server and Worker.
        /// </summary>
        public static readonly string PerformanceCountersMultitenanted="PerformanceCountersMultitenanted";

        /// <summary>
        /// Represents the RecoveryModeSessionId key that is found within the Web.config.
        /// </summary>
        public static readonly string RecoveryModeSessionId="RecoveryModeSessionId";

        /// <summary>
        /// Represents the CCMProxyUrl key that is found within Transformation Server's Service Host Config file.
        /// </summary>
        public static readonly string CCMProxyUrl="CCMProxyURL";

        /// <summary>
        /// Represents the TsExternalServicePortForSyncProcessing key that is found within Transformation Server's Service Host Config file.
        /// </summary>
        public static readonly string TsExternalServicePortForSyncProcessing="TSExternalServicePortForSyncProcessing";

        /// <summary>
        /// Represents the CCMServerUrl key that is found within Transformation Server's Service Host Config file.
        /// </summary>
        public static readonly string CCMServerUrl="CCMServerURL";

        /// <summary>
        /// Represents the CoreServicesLocation key that is found within Transformation Server's Service Host Config file.
        /// </summary>
        public static readonly string CoreServicesLocation="CoreServicesLocation";

        /// <summary>
        /// Represents the MinifyDeployedForms key that is found within each of the config files for the Server and the Core Worker.
        /// </summary>
        public static readonly string MinifyDeployedForms="MinifyDeployedForms";

        /// <summary>
        /// Represents the CorsAllowedOriginsconfig file key.
        /// </summary>
        public static readonly string CorsAllowedOrigins = "CorsAllowedOrigins";

        /// <summary>
        /// Represents the OnlineHelpURL key that is found within the Web.config's appSettings
        /// </summary>
        public static readonly string OnlineHelpURL="OnlineHelpURL";

        /// <summary>
        /// Constant containing the CoreWorkerMaxAutoActivityThreadPoolSize configuration key
        /// </summary>
        public static readonly string CoreWorkerMaxAutoActivityThreadPoolSize = "CoreWorkerMaxAutoActivityThreadPoolSize";

        /// <summary>
        /// Represents the number of threads available to execute evaluate job tasks.
        /// </summary>
        public static readonly string CoreWorkerMaxJobThreadPoolSize = "CoreWorkerMaxJobThreadPoolSize";

        /// <summary>
        /// Constant containing the CoreWorkerMaxProcessActivitiesThreadPoolSize configuration key
        /// </summary>
        public static readonly string CoreWorkerMaxProcessActivitiesThreadPoolSize = "CoreWorkerMaxProcessActivitiesThreadPoolSize";

        /// <summary>
        /// Represents the CoreWorkerIntervalInSeconds key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string CoreWorkerIntervalInSeconds="CoreWorkerIntervalInSeconds";

        /// <summary>
        /// Represents the CoreWorkerDBIntervalInSeconds key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string CoreWorkerDBIntervalInSeconds="CoreWorkerDBIntervalInSeconds";

        /// <summary>
        /// Represents the CoreWorkerResetTaskIntervalInSeconds key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string CoreWorkerResetTaskIntervalInSeconds="CoreWorkerResetTaskIntervalInSeconds";
        /// <summary>
        /// Represents the CoreWorkerResetActivityIntervalInSeconds key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string CoreWorkerResetActivityIntervalInSeconds="CoreWorkerResetActivityIntervalInSeconds";
        /// <summary>
        /// Represents the CoreWorkerActivityTimeoutIntervalInMinutes key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string CoreWorkerActivityTimeoutIntervalInMinutes="CoreWorkerActivityTimeoutIntervalInMinutes";

        /// <summary>
        /// Constant containing the CoreWorkerThreadPoolMonitoringIntervalInSeconds configuration key.
        /// </summary>
        public static readonly string CoreWorkerThreadPoolMonitoringIntervalInSeconds = "CoreWorkerThreadPoolMonitoringIntervalInSeconds";

        /// <summary>
        /// Constant Containing the MaximumNumerOfActivitiesToLock configuration key.
        /// </summary>
        public static readonly string MaximumNumberOfActivitiesToLock = "MaximumNumberOfActivitiesToLock";

        /// <summary>
        /// Represents the MaximumNumberOfMessagesToImport key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string MaximumNumberOfMessagesToImport="MaximumNumberOfMessagesToImport";

        /// <summary>
        /// Represents the CoreWorkerWorkQueueSize key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string CoreWorkerWorkQueueSize = "CoreWorkerWorkQueueSize";

        /// <summary>
        /// Represents the MaximumNumberOfEvaluateJobTasksToTake key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string MaximumNumberOfEvaluateJobTasksToTake = "MaximumNumberOfEvaluateJobTasksToTake";

        /// <summary>
        /// Represents the CoreWorkerActivityOrder key that is found within the Core Worker config file.
        /// </summary>
        public static readonly string CoreWorkerActivityOrder="CoreWorkerActivityOrder";

        /// <summary>
        /// Represents the CoreIntegrationServicesLocation key that is found within the appSettings element of the Core Worker config file.
        /// </summary>
        public static readonly string CoreIntegrationServicesLocation="CoreIntegrationServicesLocation";

        /// <summary>
        /// Represents the ImportConnectorName key that is found within the appSettings element of the Core Worker config file.
        /// </summary>
        public static readonly string ImportConnectorName="ImportConnectorName";

        /// <summary>
        /// Represents the PerformanceLoggingEnabled key that is found within the appSettings element of each Config file for Server and Worker.
        /// </summary>
        public static readonly string PerformanceLoggingEnabled="PerformanceLoggingEnabled";

        /// <summary>
        /// Represents the add key that is found in web.config.
        /// </summary>
        public static readonly string Add = "add";

        /// <summary>
        /// Represents the baseAddresses key that is found in workerservice.host.config and export worker host config file.
        /// </summary>
        public static readonly string BaseAddresses = "baseAddresses";

        /// <summary>
        /// Represents the baseAddress key that is found in export worker host config file.
        /// </summary>
        public static readonly string BaseAddress = "baseAddress";

        /// <summary>
        /// Represents the CoreStreamingServiceLocation key that is found within the appSettings element of the Config of the streaming services.
        /// </summary>
        public static readonly string CoreStreamingServiceLocation="CoreStreamingServiceLocation";

        /// <summary>
        /// Represents master tenant database connection string.
        /// </summary>
        public static readonly string MasterTenantDBConnectionString = "MasterTenantDBConnectionString";

        /// <summary>
        /// Represents SendMailServer key in configuration file.
        /// </summary>
        public static readonly string SendMailServer = "SendMailServer";

        /// <summary>
        /// Represents Mail server username key in configuration file.
        /// </summary>
        public static readonly string SendMailUserName = "SendMailUsername";

        /// <summary>
        /// Represents Mail server password key in configuration file.
        /// </summary>
        public static readonly string SendMailPassword = "SendMailPassword";

        /// <summary>
        /// Represents SendMailEnableSSL key in configuration file.
        /// </summary>
        public static readonly string SendMailEnableSSL = "SendMailEnableSSL";

        /// <summary>
        /// Represents SendMailFromAddress key in configuration file.
        /// </summary>
        public static readonly string SendMailFromAddress = "SendMailFromAddress";

        /// <summary>
        /// Represents SendMailBccList key in configuration file.
        /// </summary>
        public static readonly string SendMailBccList = "SendMailBccList";

        /// <summary>
        /// Represents SynchronousOnlyProcessing key that is found within the Transformation config file.
        /// </summary>
        public static readonly string SynchronousOnlyProcessing="SynchronousOnlyProcessing";

        /// <summary>
        /// Represents PoolName key that is found within the Transformation config file.
        /// </summary>
        public static readonly string PoolName="PoolName";

        /// <summary>
        /// Represents MaxProcessingSlotsNumber key that is found within the Transformation config file.
        /// </summary>
        public static readonly string MaxProcessingSlotsNumber="MaxProcessingSlotsNumber";

        /// <summary>
        /// Represents TransformationServerActivityOrder key that is found within the Transformation config file.
        /// </summary>
        public static readonly string TransformationServerActivityOrder="TransformationServerActivityOrder";

        /// <summary>
        /// Represents EnableSynchronousCalls key that is found within the Transformation config file.
        /// </summary>
        public static readonly string EnableSynchronousCalls="EnableSynchronousCalls";

        /// <summary>
        /// Represents ReservedSlotsNumber key that is found within the Transformation config file.
        /// </summary>
        public static readonly string ReservedSlotsNumber="ReservedSlotsNumber";

        /// <summary>
        /// Represents OnlineLearningExecutionEnabled key that is found within the Transformation config file.
        /// </summary>
        public static readonly string OnlineLearningExecutionEnabled="OnlineLearningExecutionEnabled";

        /// <summary>
        /// Label for Transformation Server Group
        /// </summary>
        public static readonly string TSLabel = "Transformation Server Configuration";

        /// <summary>
        /// Key For Multitenanted
        /// </summary>
        public static readonly string IsMultitenantDeployment = "IsMultitenantDeployment";

        /// <summary>
        /// Represents TcpPortNumber key that is found within the Streaming Service config file.
        /// </summary>
        public static readonly string TcpPortNumber="TcpPortNumber";

        /// <summary>
        /// Represents TakenActivitiesResetTimeoutInMinutes key that is found within the Streaming Service config file.
        /// </summary>
        public static readonly string TakenActivitiesResetTimeoutInMinutes="TakenActivitiesResetTimeoutInMinutes";

        /// <summary>
        /// Represents ResetActivitiesIntervalMinutes key that is found within the Streaming Service config file.
        /// </summary>
        public static readonly string ResetActivitiesIntervalMinutes="ResetActivitiesIntervalMinutes";

        /// <summary>
        /// Represents CoreWorkerResetTaskIntervalInSeconds key that is found in Export worker config file.
        /// </summary>
        public static readonly string ExportCoreWorkerResetTaskIntervalInSeconds = "CoreWorkerResetTaskIntervalInSeconds";

        /// <summary>
        /// Represents CoreWorkerActivityOrder key that is found in Export worker config file.
        /// </summary>
        public static readonly string ExportCoreworkerActivityOrder = "CoreWorkerActivityOrder";

        /// <summary>
        /// Https prtocol text.
        /// </summary>
        public static readonly string HttpsProtocol = "https";

        /// <summary>
        /// Http prtocol text.
        /// </summary>
        public static readonly string HttpProtocol = "http";

        /// <summary>
        /// represents Highlights folder path
        /// </summary>
        public static readonly string shortcutFolder = @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\Galtarix TaldeRo\";

        /// <summary>
        /// Highlights shortcut file names
        /// </summary>
        public static readonly string[] shortcutFileNames = new[] { "Designer.lnk", "Workspace.lnk" };

        /// <summary>
        /// Path for Designer Home page.
        /// </summary>
        public static readonly string DesignerHomePage = "{0}/TaldeRo/designer/default.htm";

        /// <summary>
        /// Path for Workspace Home page.
        /// </summary>
        public static readonly string WorkspaceHomePage = "{0}/TaldeRo/forms/custom/logon.html";
    }
}
