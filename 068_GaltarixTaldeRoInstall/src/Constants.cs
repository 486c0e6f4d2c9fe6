/*
 * Holds the installer's fixed values: configuration element and attribute names, XPath queries,
 * registry key paths, service and process names, folder and file name fragments, command-line
 * argument templates, wizard panel identifiers and resource keys. The class has no methods. Every
 * member is a const, a static readonly field or the nested DialogPanelID enum. The static readonly
 * fields are set in textual order when Constants is initialized, so a field built from another
 * static readonly field must stay below it. Many strings are string.Format templates with numbered
 * holes, and many path fragments carry a leading or trailing backslash so that callers can join
 * them by plain concatenation.
 */
using System.Configuration;
using System.IO;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// A static class of values only, reached as Constants.Name. Const members can serve as switch
    /// case labels and attribute arguments, while static readonly members cannot. Turning a const
    /// into static readonly can therefore break such uses elsewhere.
    /// </summary>
    public static class Constants
    {
        #region TaldeRo Constants
        public const string TaldeRoMain = "Main";
        public const string TaldeRoPasswordBlacklistFileName = "TaldeRoPasswordBlacklist.txt";
        public const string IISIUSRS = "IIS_IUSRS";
        /// <summary>
        /// The braces and the text inside them are part of the literal token. If this value ever
        /// appears inside a string.Format template, Format throws a FormatException on the
        /// non-numeric hole. Treat it as plain text only.
        /// </summary>
        public const string CCMServerPlaceholder = "{http://ccmserver:port}";
        /// <summary>
        /// Element and attribute names from XML configuration are matched case-sensitively, so
        /// values such as "connectionStrings" must keep their exact casing.
        /// </summary>
        public const string ConnectionStrings = "connectionStrings";
        public const string SystemUserName = "SPPSYSTEM";
        public const string TransformationDesignerConfigFileName = "ProjectBuilder.exe.config";
        public const string JapaneseFolder = "ja";
        public const string SendMailAuthenticationMode = "SendMailAuthenticationMode";
        public const string SendMailOAuthAccessTokenUrl = "SendMailOAuthAccessTokenUrl";
        public const string SendMailOAuthClientId = "SendMailOAuthClientId";
        public const string SendMailOAuthClientSecret = "SendMailOAuthClientSecret";
        public const string SendMailOAuthScope = "SendMailOAuthScope";
        #region Cache
        public const string CacheType = "CacheType";
        public const string CacheServer = "CacheServer";
        public const string CachePort = "CachePort";
        public const string CacheName = "CacheName";
        #endregion
        public const string IsDatabaseWindowsAuthentication = "IsDatabaseWindowsAuthentication";

        #region Core and Streaming Services
        public const string TrimCommunicatorServiceBindingName = "BasicHttpBinding_TrimCommunicatorService";
        public const string SharePointCommunicatorServiceBindingName = "BasicHttpBinding_SharepointCommunicatorService";
        public const string ExportWorkerHostConfigFile = "DalsaTix.Core.ExportWorker.Host.exe.config";
        public const string MaxExportProcessesNumber = "MaxExportProcessesNumber";
        /// <summary>
        /// The two switch texts include the leading slash, so any comparison against them has to
        /// include it too.
        /// </summary>
        public const string UninstallParameter = "/U";
        public const string PatchUninstallParameter = "/PU";

        #region Binding Service Name
        public const string DaxEntities = "DaxEntities";
        public const string GeneratedAssemblies = "Generated Assemblies";
        /// <summary>
        /// nameof yields the field's own name, so the value is "SafeScripting". Renaming the field
        /// silently changes the string, and the same holds for every other nameof-based field in
        /// this class.
        /// </summary>
        public const string SafeScripting = nameof(SafeScripting);
        public const string CoreServiceCustomBindingName = "CustomBinding_CoreService";
        /// <summary>
        /// A full type name with its namespace rather than a short name. It has to match the
        /// deployed type's namespace and name exactly.
        /// </summary>
        public const string PackageStreamingServiceCustomBindingName = "Agility.Sdk.Services.PackageStreamingService";
        public const string HPOxpdBindingName = "HPOxpd_Binding";
        public const string CoreServiceBasicHttpBindingName = "BasicHttpBinding_CoreService";
        public const string FullProgress = "FullProgress";
        public const string PercentReadProgress = "PercentReadProgress";
        public const string PercentMigratedProgress = "PercentMigratedProgress";
        public const string BasicHttpWindowsUserBindingService = "BasicHttpWindowsUserBinding_Service";
        public const string WebHttpWindowsUserBindingService = "WebHttpWindowsUserBinding_Service";
        public const string WebHttpBindingService = "WebHttpBinding_Service";
        public const string BasicHttpBindingService = "BasicHttpBinding_Service";
        public const string BasicHttpStreamingBindingService = "BasicHttpStreamingBinding_Service";
        public const string WebHttpImportBindingService = "WebHttpImportBinding_Service";
        /// <summary>
        /// These are attribute and element names used inside configuration XML. Because XML names
        /// are case-sensitive, "behaviorConfiguration" and "behaviorconfiguration" are different
        /// attributes.
        /// </summary>
        public const string BehaviorConfiguration = "behaviorConfiguration";
        public const string JsonBehaviorConfiguration = "jsonBehavior";
        public const string WebHttpBinding = "webHttpBinding";
        public const string EndPoint = "endpoint";
        public const string BindingContract = "contract";
        /// <summary>
        /// A full interface name, namespace included, of the kind used as a WCF endpoint contract
        /// value. It must match the interface's namespace and name exactly.
        /// </summary>
        public const string PackageStreamingBindingContract = "Agility.Sdk.Model.Interfaces.Services.IPackageStreamingService";
        public const string SdkServicesEndPointBehavior = "SdkServicesEndPointBehavior";
        public const string Ampersand = "&";
        public const string CookieSameSiteStrictMode = "Strict";
        #endregion
        #endregion

        #region ConfigNoded
        /// <summary>
        /// The name of the .NET configuration section that holds WCF settings such as bindings,
        /// client endpoints and services.
        /// </summary>
        public const string SystemServiceModel = "system.serviceModel";
        public const string Location = "location";
        public const string Runtime = "runtime";
        public const string Client = "client";
        public const string BindingConfiguration = "bindingConfiguration";
        public const string Binding = "binding";
        public const string CustomBinding = "customBinding";
        public const string Name = "name";
        /// <summary>
        /// An XPath expression that finds runtime elements at any depth. It uses local-name() so a
        /// match still succeeds when the element sits in an XML namespace; a plain "//runtime"
        /// would miss namespaced elements.
        /// </summary>
        public const string RuntimePath = "//*[local-name()='runtime']";
        /// <summary>
        /// These are attribute names, so they keep their camel casing. Changing the case would stop
        /// them from matching the attributes in configuration files.
        /// </summary>
        public const string OldVersion = "oldVersion";
        public const string NewVersion = "newVersion";
        public const string Address = "address";
        public const string JsonAddress = "json";
        public const string ImportAddress = "import";
        public const string Services = "services";
        public const string CoreIntegrationEventServiceEndpoint = "CoreIntegrationEventServiceEndpoint";
        public const string ErrorUpdatingBindingsForStreamingConfig = "Error updating the bindings for Streaming service config.";
        public const string BasicHttpBinding = "basicHttpBinding";
        /// <summary>
        /// The leading "//" makes this XPath match JobThreadPools elements anywhere in the
        /// document, not only directly under the root.
        /// </summary>
        public const string JobThreadPools = "//JobThreadPools";
        public const string WorkerTasks = "WorkerTasks";
        public const string Id = nameof(Id);
        public const string CaptureDataCleanUpSystemTask = nameof(CaptureDataCleanUpSystemTask);
        public const string ArchiveJobTask = "ArchiveJobTask";
        public const string TerminateJobTask = "TerminateJobTask";
        public const string DeArchiveJobTask = "DeArchiveJobTask";
        /// <summary>
        /// The stored text is "GenerativeAIItemTask", which differs from the field name. Whatever
        /// it is compared against sees the value, not the field name.
        /// </summary>
        public const string GenerativeAIProcessTask = "GenerativeAIItemTask";
        public const string SemiColon = ";";
        /// <summary>
        /// The leading space lets this be appended straight after a message, for example "Failed."
        /// + ErrorDescription + detail.
        /// </summary>
        public const string ErrorDescription = " Error Description:";
        #endregion

        #region Configuration File
        
        #region Web Servers Settings

        public const string CapturePreCheckUpdateLocation = "CapturePreCheckUpdateLocation";
        #endregion

        #region Unity
        /// <summary>
        /// In .NET configuration, configSections holds section elements whose name and type
        /// attributes register a custom section. These four names address that structure together
        /// with the "unity" section name.
        /// </summary>
        public const string ConfigSections = "configSections";
        public const string Unity = "unity";
        public const string Section = "section";
        public const string Type = "type";
        #warning do not change the value (Unity Assembly)
        /// <summary>
        /// An assembly-qualified type name. The runtime resolves it by assembly name, version,
        /// culture and public key token, so each part must match the assembly it refers to exactly.
        /// The New value differs from the Old one in assembly name, version and token, not only in
        /// version.
        /// </summary>
        public const string UnityTypeOldValue = "Microsoft.Practices.Unity.Configuration.UnityConfigurationSection, Microsoft.Practices.Unity.Configuration, Version=2.1.505.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
        public const string UnityTypeNewValue = "Microsoft.Practices.Unity.Configuration.UnityConfigurationSection, Unity.Configuration, Version=5.11.2.0, Culture=neutral, PublicKeyToken=489b6accfaf20ef0";
        public const string ContainerNode = "container";
        #endregion

        #region CVA
        public const string AllRule = "AllRule";
        public const string SectionExtension = "sectionExtension";
        /// <summary>
        /// This type name carries only the assembly's simple name, with no Version, Culture or
        /// PublicKeyToken, unlike the assembly-qualified Unity strings above.
        /// </summary>
        public const string SectionExtensionValue = "Microsoft.Practices.Unity.InterceptionExtension.Configuration.InterceptionConfigurationExtension, Unity.Interception.Configuration";
        #endregion

        #region Runtime
        public const string AtalaRuntimeNodes = "Atala";
        public const string NewtonsoftRuntimeNodes = "Newtonsoft";
        #endregion

        #region LibrariesList
        /// <summary>
        /// The two deployment type names are plain words with no separators. Any comparison against
        /// them depends on their exact spelling.
        /// </summary>
        public const string ProductionDeploymentType = "Production";
        public const string AdditionalDeploymentType = "Additional";
        public const string CompilerUnsafe = "System.Runtime.Compiler";
        #warning Do not include anything other than reduirement nuget for Async method
        public const string SystemDiagnosticsSource = "System.Diagnostics.DiagnosticSource";
        public const string AzureCore = "Azure.Core";
        public const string SystemTextJson = "System.Text.Json"; //System.Text.Json
        public const string MicrosoftIdentityModelAbstractions = "Microsoft.IdentityModel.Abstractions"; //Microsoft.IdentityModel.Abstractions
        public const string MicrosoftIdentityClient = "Microsoft.Identity.Client"; //Microsoft.Identity.Client
        public const string SystemMemory = "System.Memory";
        public const string AzureIdentity = "Azure.Identity";
        #endregion

        public const int LicenseHttpDefaultPort = 3581;
        public const int LicenseHttpsDefaultPort = 3582;
        #endregion

        #region Service Constants
        /// <summary>
        /// The trailing space lets a formatted DeleteServiceArguments be appended directly, for
        /// example "sc.exe delete \"TaldeRo Core Worker\"".
        /// </summary>
        public const string ServiceCreateExe = "sc.exe ";
        /// <summary>
        /// The hole is wrapped in escaped quotes so that a service name containing spaces reaches
        /// the delete command as one argument.
        /// </summary>
        public const string DeleteServiceArguments = "delete \"{0}\"";
        #endregion
        #region debug flag
        public const string IncludeExceptionDetailInFaults = "includeExceptionDetailInFaults";
        #endregion
        #region Export Synchronous ASC Release Library
        /// <summary>
        /// Begins with a backslash, so it is meant to be appended to a root folder that has no
        /// trailing separator. Appending it to a root that ends in "\" gives a doubled separator.
        /// </summary>
        public const string AscReleaseLibDllPath = @"\DalsaTix.Web\bin\DalsaTix.Export.AscReleaseLib.dll";
        #endregion

        #region Snapshot/StreamingServer constant
        public const int ReservedServerIdentitiesForProduction = 2;
        /// <summary>
        /// Holds the same number as ReservedServerIdentitiesForProduction + 1 (2 + 1 = 3). The two
        /// are separate literals, so changing one does not update the other.
        /// </summary>
        public const int startingServerIdentityForAdditionalDeployment = 3;
        public const string OnlineHelpURL = "OnlineHelpURL";
        #endregion

        #region Help Constants

        public const string OnlineHelpURLValue = "https://help.example/TaldeRo";
        public const string OnlineHelpURLValueForTMS = "https://help.example/Portal/Products";
        #endregion
        #region WSA Sender
        /// <summary>
        /// Written with an escaped backslash; the stored text ends in a single "\", so a file name
        /// can follow directly.
        /// </summary>
        public const string CoreWorkerServiceRegisterPath = "CoreWorkerService\\";
        public const string BPM = nameof(BPM);
        public const string KTASwitch = nameof(KTASwitch);
        public const string Information = nameof(Information);
        #endregion WSA Sender

        #region Installation Log Files
        public const string TungstenTaldeRoInstallLog = "TungstenTaldeRoInstallLog.txt";
        public const string TungstenTaldeRoTMSInstallLog = "TungstenTaldeRoTMSInstallLog.txt";
        public const string LicenseServerServiceInstallLog = "LicenseServerServiceInstallLog.txt";
        public const string ReportingServerServiceInstallLog = "ReportingServerServiceInstallLog.txt";
        /// <summary>
        /// Unlike the .txt names above, this base name has no extension. The instance suffixes
        /// below are joined to it, giving for example "MessageConnectorInstallLog-Instance2". The
        /// MC install templates further down append ".log" to their {3} argument.
        /// </summary>
        public const string MCServiceInstallLog = "MessageConnectorInstallLog";
        public const string MCServiceInstance1 = "-Instance1";
        public const string MCServiceInstance2 = "-Instance2";
        public const string MCServiceInstance3 = "-Instance3";
        public const string Logs = "InstallationLogs";
        #endregion
        #region Additional folders

        public const string Tungsten = "Tungsten";
        /// <summary>
        /// Built by concatenation into "ExportConnectors\bin" with no trailing separator.
        /// Documentation and Reporting, by contrast, end in "\" and take a file name directly.
        /// </summary>
        public static readonly string ExportConnectors = "ExportConnectors" + "\\" + "bin";
        public static readonly string Documentation = "Documentation" + "\\";
        public static readonly string Reporting = "Reporting" + "\\";
        public const string AgilitySdkModel = "Agility.Sdk.Model";
        /// <summary>
        /// This is built from the const Tungsten and gives "Tungsten\TaldeRo Tenant
        /// Management\". The trailing separator lets file names be appended directly.
        /// </summary>
        public static readonly string DefaultTmsFolder = Tungsten + "\\" + "TaldeRo Tenant Management" + "\\";
        /// <summary>
        /// Holds no trailing separator, unlike most folder fragments nearby, so callers must add
        /// one before appending a name.
        /// </summary>
        public static readonly string TenantManagementInstallSetupFolder = "TenantManagementInstall";
        public static readonly string AgilityWebFolder = "DalsaTix.Web" + "\\";
        #endregion
        #region CCM PROXY
        public static readonly string PreUpgradeDatabaseArtifacts = "PreUpgradeDatabaseArtifacts";
        /// <summary>
        /// Holds a leading backslash and a file name, so appending it to a folder path without a
        /// trailing separator yields the full file path. CCMProxyConfig further down holds the same
        /// file name without the backslash.
        /// </summary>
        public static readonly string SetupConfigPath = "\\Setup.exe.config";
        public static readonly string X86 = "x86";
        #endregion
        public static readonly string AgilityContainer = "agility";

        #region CCM Proxy
        public static readonly string CCMServerUrl = "CCMServerURL";    
        #endregion

        #region install/repair folders

        /// <summary>
        /// Evaluates to "backup\". The verbatim @"\" is a single backslash.
        /// </summary>
        public static readonly string PatchBackupFolder = "backup" + @"\";
        public static readonly string FullInstall = "Full Install";
        public static readonly string ExportConnectorFolderPath = "CoreWorkerService" + "\\" + "ExportedDocuments";
        /// <summary>
        /// Joined from four parts into a path that starts at Wow6432Node, with no "SOFTWARE\"
        /// prefix. ProductKey further down holds the same tail with that prefix, so this one must
        /// be opened beneath a key that is already SOFTWARE.
        /// </summary>
        public static readonly string ImageProductsRegistryKey = "Wow6432Node" + @"\" + "Galtarix Image Products" + @"\" + "Ascent Capture" + @"\" + "3.0";
        public static readonly string ServerPath = "ServerPath";

        public static readonly string DeltaInstall = "Delta Installation";
        public static readonly string ServicePackInstall = "Patch";
        /// <summary>
        /// A file name, not a folder. It sits in a group of install-mode labels but is used as a
        /// name only.
        /// </summary>
        public static readonly string AdditionalFiles = "DeltaInstallation.txt";

        #region New Connection String Changes

        public static readonly string CommentIntegrationEndpoints = "Integration End points";
        #endregion
        #endregion
        #region TMS

        /// <summary>
        /// Holds the same text as the const Client. This one is static readonly, so it cannot be
        /// used as a case label where Client can.
        /// </summary>
        public static readonly string clientNodeName = "client";
        public static readonly string TenantManagementWebFolder = "DalsaTix.Web.TenantManagement" + "\\";
        /// <summary>
        /// The same folder as TenantManagementWebFolder plus "bin\", spelled out as one literal
        /// rather than built from it.
        /// </summary>
        public static readonly string TenantManagementWebFolderpath = "DalsaTix.Web.TenantManagement\\bin\\";
        public static readonly string TenantManagementDatabaseScriptsFolder = "TenantScripts" + @"\";
        #endregion
        #region Redis Foldernames
        public static readonly string BinFolder = "bin" + @"\";
        public static readonly string CoreWorkerServicesFolder = "CoreWorkerService" + @"\";
        /// <summary>
        /// A verbatim literal, so the single backslashes are stored as written:
        /// "DalsaTix.Web\bin\".
        /// </summary>
        public static readonly string StreamingServiceFolder = @"DalsaTix.Web\bin\";
        #endregion
        #region Registry

        /// <summary>
        /// A string.Format template whose leading "/c" is the switch that makes cmd.exe run one
        /// command and exit, which suits passing it as arguments to CommandExe. {0} is the service
        /// name and {1} the service it depends on. Both are quoted, so names with spaces survive.
        /// The space after "depend=" is part of sc.exe syntax, which requires a space after each
        /// option's equals sign.
        /// </summary>
        public static readonly string CoreWorkerServiceDependency = " /c SC config \"{0}\" depend= \"{1}\"";
        public static readonly string CommandExe = "cmd.exe";
        public static readonly string SystemMapsFolder = "System Maps" + @"\";
        #endregion
        #region SdkModelClasses
        /// <summary>
        /// Each entry in this group is an assembly-qualified name: a type name, then the assembly,
        /// version, culture and public key token. Every part must match the shipped assembly, or
        /// the type will not resolve from this string.
        /// </summary>
        public static readonly string ReportServiceRepository = "DalsaTix.Core.Model.Interfaces.Repository.IReportRepository, DalsaTix.Core.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public static readonly string CaptureRuntimeRestService = "DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService, DalsaTix.Core.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public static readonly string IReportService = "DalsaTix.Core.Model.Interfaces.Services.IReportService, DalsaTix.Core.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public static readonly string SimulationServiceRepository = "DalsaTix.Core.Model.Interfaces.Repository.ISimulationRepository, DalsaTix.Core.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public static readonly string SimulationCoreModel = "DalsaTix.Core.Model.Interfaces.Services.ISimulationService, DalsaTix.Core.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public static readonly string SimulationSdkModel = "Agility.Sdk.Model.Interfaces.Services.ISimulationService, Agility.Sdk.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        /// <summary>
        /// The type part and the assembly part are independent. This entry names a type in a
        /// DalsaTix.Core.Model namespace but places it in the DalsaTix.Integration.Model assembly,
        /// and it is resolved from that assembly.
        /// </summary>
        public static readonly string ExchangeSubscribeCoreModel = "DalsaTix.Core.Model.Interfaces.Services.IExchangeSubscribe, DalsaTix.Integration.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public static readonly string VirtualFolderSdkModel = "Agility.Sdk.Model.Interfaces.Services.IVirtualFolderService, Agility.Sdk.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public static readonly string EmailNotificationServiceCoreModel = "DalsaTix.Core.Model.Interfaces.Services.INotificationServicePortType, DalsaTix.Integration.Model, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        #endregion
        #region Packages, Forms and System Maps
        /// <summary>
        /// Concatenation yields "DalsaTix.Web\Packages\Workspace Package.zip", a path relative to
        /// the install folder. The space in the file name means any command line built from it
        /// needs quoting.
        /// </summary>
        public static readonly string WorkspacePackageName = "DalsaTix.Web" + @"\" + "Packages" + @"\" + "Workspace Package.zip";
        public static readonly string DocAIWorkspacePackageName = "DalsaTix.Web" + @"\" + "Packages" + @"\" + "DocAI Workspace Package.zip";
        public static readonly string ManagementConsolePackageName = "DalsaTix.Web" + @"\" + "Packages" + @"\" + "Management Console Package.zip";

        /// <summary>
        /// Ends in a separator, so a localization package file name can be appended directly,
        /// unlike the sibling entries, which already end in a .zip name.
        /// </summary>
        public static readonly string LocalizationPackagePath = "DalsaTix.Web" + @"\" + "Packages" + @"\" + "Localization" + @"\";
        public static readonly string ArtifactsPackageName = "Artifacts.zip";
        public static readonly string StandardForms = "DalsaTix.Web" + @"\" + "StandardForms" + @"\" + "StandardForms.Zip";

        public static readonly string CoreDllName = "DalsaTix.Core.dll";
        #endregion
        #region Redis Banner and Manage Options
        public static readonly string OpenAPIFolder = "OpenAPI" + @"\";
        public static readonly string Licensing = "Licensing" + @"\";

        #endregion
        public static readonly string GaltarixConnectors = "TIC" + @"\";
        #region Scripts and Database Related folders
        /// <summary>
        /// Holds the same text as DatabaseScriptsFolder followed by "SQL Server\", but the two are
        /// separate literals.
        /// </summary>
        public static readonly string ScriptsLocation = "DatabaseScripts" + @"\" + "SQL Server" + @"\";
        public static readonly string DatabaseScriptsFolder = "DatabaseScripts" + @"\";
        #endregion

        #region CCM Proxy Related folders

        public static readonly string CCMProxyInstallation = "TCMProxyInstallation" + @"\";
        public static readonly string CCMProxyConfig = "Setup.exe.config";
        #endregion

        #region Registry

        /// <summary>
        /// Has no trailing backslash, whereas RegistryUninstallKey below holds the same path with
        /// one. Only the latter takes a product GUID by plain concatenation.
        /// </summary>
        public static readonly string RegistryUninstallDeleteKeyValue = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// Each product GUID includes its braces, which is the form used for subkey names under the
        /// Uninstall key. For example, RegistryUninstallKey + SharePointProductCodeGuid yields the
        /// full subkey path in one step.
        /// </summary>
        public static readonly string SharePointProductCodeGuid = "{D3D5387D-4628-4283-B412-019E3E387B67}";
        public static readonly string CrmProductGuid = "{9721BE59-E56D-4ce8-A2E8-57DE1A4EF82A}";
        public static readonly string TrimProductGuid = "{567EC2B9-6D53-4db1-9280-4F683AC47AB1}";
        #endregion

        /// <summary>
        /// The padding spaces on both sides let each name be dropped between other words without
        /// adding separators.
        /// </summary>
        public static readonly string SharePoint = " SharePoint ";
        public static readonly string Crm = " CRM ";
        public static readonly string Trim = " TRIM ";
        public static readonly string LocalisationLocation = "Localization Files";
        public static readonly string RedisserviceNotExists = "REDISSERVICE_NOT_EXISTS";

        /// <summary>
        /// Concatenation gives "Galtarix.TaldeRo.Install.DataModel.Strings", the same
        /// namespace-plus-class form as the DataModel.Strings type used further down.
        /// </summary>
        public static readonly string ResourceFileName = "Galtarix.TaldeRo.Install.DataModel" + ".Strings";

        /// <summary>
        /// The upper-case key values do not follow their field names. Renaming a field leaves
        /// lookups intact, but changing a value breaks any lookup that uses that text.
        /// </summary>
        public static readonly string BackupWarning = "BACKUP_WARNING";
        public static readonly string DbOverwrite = "DB_OVERWRITE";
        public static readonly string DbNotexist = "DB_NOTEXIST";
        public static readonly string ApppoolError = "APPPOOL_ERROR";
        public static readonly string PoolReconfigure = "POOL_RECONFIGURE";

        /// <summary>
        /// readonly fixes only the array reference. Any caller that writes an element changes it
        /// for every other user of the array.
        /// </summary>
        public static readonly string[] SilentHotfixParametes = { "/Silent", "/HotFix" };
        public static readonly string DbconnectionError2 = "DBCONNECTION_ERROR_2";
        public static readonly string ServerListError = "SERVER_LIST_ERROR";
        public static readonly string SourcedirectoryNotexist = "SOURCEDIRECTORY_NOTEXIST";
        public static readonly string RepairOptionNotselected = "REPAIR_OPTION_NOTSELECTED";
        public static readonly string SourcedirectoryEmpty = "SOURCEDIRECTORY_EMPTY";
        public static readonly string DbconnError = "DBCONN_ERROR";
        public static readonly string ConnError = "CONN_ERROR";
        public static readonly string NcacheText = "NCACHE_TEXT";
        public static readonly string RedislabelText = "REDISLABEL_TEXT";
        public static readonly string CacheBannerText = "CACHE_BANNER_TEXT";
        public static readonly string NcacheserviceNotExists = "NCACHESERVICE_NOT_EXISTS";
        public static readonly string NcacheClientInstallationNotExists = "NCACHE_CLIENT_INSTALLATION_NOT_EXISTS";
        public static readonly string DataErrorCacheName = "DATA_ERROR_CACHE_NAME";
        public static readonly string DataErrorFromAddressEmail = "DATA_ERROR_FROM_ADDRESS_EMAIL";
        public static readonly string DataErrorFromAddress = "DATA_ERROR_FROM_ADDRESS";
        public static readonly string DataErrorOAuthClientId = "DATA_ERROR_OAUTH_CLIENT_ID";
        public static readonly string DataErrorOAuthClientSecret = "DATA_ERROR_OAUTH_CLIENT_SECRET";
        public static readonly string DataErrorOAuthAccessTokenUrl = "DATA_ERROR_OAUTH_ACCESS_TOKEN_URL";
        public static readonly string DataErrorOAuthScope = "DATA_ERROR_OAUTH_SCOPE";
        public static readonly string ValidateError = "VALIDATE_ERROR";
        public static readonly string DataError = "DATA_ERROR";
        public static readonly string DataError1 = "DATA_ERROR_1";
        public static readonly string TaldeRoCaption = "TALDERO_CAPTION";
        public static readonly string DataErrorHostPort = "DATA_ERROR_HOST_PORT";
        public static readonly string ErrorServices = "ERROR_SERVICES";
        public static readonly string DatabaseRollbackWarningMessage = "DATABASE_ROLLBACK_WARNING_MESSAGE";
        #endregion


        /// <summary>
        /// These three wizard action words are compared as stored, in upper case.
        /// </summary>
        public static readonly string MoveToNextPanel = "NEXT";
        public static readonly string MoveBackAPanel = "BACK";
        public static readonly string Finish = "FINISH";

        #region Registry locations
        public static readonly string VersionText = "7.0.0.0";
        public static readonly string ProductName = "Tungsten TaldeRo";
        /// <summary>
        /// A one-character separator string, "\" after escaping.
        /// </summary>
        public static readonly string FolderSeperator = "\\";
        public static readonly string SQLExpressFolder = "SQLExpress";
        public static readonly string DefaultInstance = "SQLExpress";
        public static readonly string SQLExpressExeName = "SQLEXPR_x64_ENU.exe";

        public static readonly string SQLExpressParameters = "/q /ACTION=INSTALL /FEATURES=SQLEngine /INSTANCENAME=SQLEXPRESS /SQLSYSADMINACCOUNTS=\"{0}\" /IACCEPTSQLSERVERLICENSETERMS";
        /// <summary>
        /// ProductName and DataModel.Strings.VERSION are joined when Constants is initialized,
        /// while {0} stays as a hole for a later string.Format. ProductName must stay above this
        /// line, because a static readonly field that is read before its initializer runs is still
        /// null. The three lines below follow the same pattern with their names as literals.
        /// </summary>
        public static readonly string ProductDisplayNameAndVersion = ProductName + " (" + DataModel.Strings.VERSION + " {0})";
        public static readonly string IntegrationServerDisplayNameAndVersion = "Tungsten TaldeRo Integration Server (" + DataModel.Strings.VERSION + " {0})";
        public static readonly string MultiTenantInstallDisplayNameAndVersion = "Tungsten TaldeRo Multitenancy (" + DataModel.Strings.VERSION + " {0})";
        public static readonly string TenantManagementDisplayNameAndVersion = "Tungsten TaldeRo Tenant Management (" + DataModel.Strings.VERSION + " {0})";
        /// <summary>
        /// The spaces on both sides let it sit between a product name and a number without further
        /// separators.
        /// </summary>
        public static readonly string ServicePack = " Fix Pack ";

        public static readonly string AgilityFolder = "Tungsten\\TaldeRo\\";
        public static readonly string WebShareName = "DalsaTix.Web";
        public static readonly string WebShareAliasName = "TaldeRo";
        public static readonly string TenantManagementWebShareAliasName = "TenantManagementWebSite";
        public static readonly string DefaultSiteRoot = "Default Web Site";
        public static readonly string ApplicationPoolName = "TaldeRoAppPool";
        public static readonly string LicenseServiceConfigFile = "KSALicenseService.exe.config";
        public static readonly string ReportingServiceConfigFile = "Galtarix.CEBPM.Reporting.TAService.exe.config";
        public static readonly string ReportingAzureETLConfigFile = "Galtarix.CEBPM.Reporting.AzureETL.exe.config";
        /// <summary>
        /// Stored as text, not as an int. Any comparison must use the string form of a number, such
        /// as an error code's ToString() output.
        /// </summary>
        public static readonly string DefaultDataBaseAlreadyExists = "-2147199003";
        public static readonly string DefaultSite = "Default Web Site";
        public static readonly string CoreWorkerService = "DalsaTix.Core.WorkerService.exe";
        /// <summary>
        /// Process names in this class mostly omit the ".exe" of the matching file name, the form
        /// expected by APIs that look processes up by name. Here CoreWorkerService minus ".exe"
        /// equals WorkerServiceProcessName.
        /// </summary>
        public static readonly string WorkerServiceProcessName = "DalsaTix.Core.WorkerService";
        public static readonly string CoreWorkerServiceName = "TaldeRo Core Worker";
        public static readonly string CoreWorkerServiceDisplayName = "Tungsten TaldeRo Core Worker";
        public static readonly string StreamingService = "DalsaTix.StreamingService.exe";
        public static readonly string StreamingServiceDisplayName = "Tungsten TaldeRo Streaming Service";
        public static readonly string StreamingServiceName = "TaldeRo Streaming Service";
        public static readonly string StreamingServiceProcessName = "DalsaTix.StreamingService";
        public static readonly string ExportWorkerService = "DalsaTix.Core.ExportService.exe";
        public static readonly string CoreExecutor = "DalsaTix.Core.Executor.exe";
        public static readonly string ExportWorkerServiceProcessName = "DalsaTix.Core.ExportService";

        public static readonly string ImportConnectorServiceDisplayName = "KIC-ED-MC";

        public static readonly string ImportConnectorInstallPath = "C:\\Program Files (x86)\\Galtarix\\KIC-ED\\MC\\bin";

        /// <summary>
        /// The "*" is a file search wildcard that matches any run of characters, so one pattern
        /// covers several versioned zip names. KicFixPackName works the same way for .msp files.
        /// </summary>
        public static readonly string KicFixPackZipName = "TungstenImportConnector*.zip";

        /// <summary>
        /// The verbatim literal stores the same text as TicMCFixFolder further down. Its leading
        /// "\.." steps up one folder from the path it is appended to.
        /// </summary>
        public static readonly string ParentTicFixPackFolder = @"\..\TIC\FixPack\";
        public static readonly string TicFixPackFolder = "TIC\\FixPack\\";

        public static readonly string KicFixPackName = "MC-*.msp";

        public static readonly string KicFixPack4036ZipName = "GaltarixImportConnector-2.4.0.1.FIX4036.zip";

        public static readonly string KicFixPackDllName = "TNC_EWS.dll";

        public static readonly string ExportWorkerServiceName = "TaldeRo Export Worker";
        public static readonly string ExportWorkerServiceDisplayName = "Tungsten TaldeRo Export Worker";
        public static readonly string GaltarixTransformationServerServiceName = "GaltarixTransformationServerService";
        public static readonly string TransformationServerServiceName = "TungstenTransformationServerService";
        public static readonly string SdkServicesLocation = "SdkServicesLocation";
        public static readonly string CoreServicesLocation = "CoreServicesLocation";
        public static readonly string CoreStreamingServiceLocation = "CoreStreamingServiceLocation";
        public static readonly string WebsiteBaseName = "WebsiteBaseName";
        public static readonly string DevHostName = "TaldeRoHostNameDev";
        public static readonly string UseHostPrefixForCookiesAppSettingName = "UseHostPrefixForCookies";
        public static readonly string LiveHostName = "TaldeRoHostNameLive";
        public static readonly string TaldeRoHostName = "TaldeRoHostName";
        public static readonly string ProcessDocumentsRootFolder = "ProcessDocumentsRootFolder";
        public static readonly string WebsiteBaseNameValue = "TaldeRo";
        public static readonly string TenantManagementWebsiteBaseNameValue = "TenantManagementWebSite";
        public static readonly string ProcessDocumentsRootFolderValue = "/taldero/documents/process";
        public static readonly string ProductId = "Galtarix TaldeRo";
        public static readonly string TenantProductId = "Galtarix TaldeRo Tenant Management";
        public static readonly string PreviousProductId = "GaltarixTaldeRo";

        public static readonly string TungstenProductId = "Tungsten TaldeRo";
        public static readonly string TungstenTenantProductId = "Tungsten TaldeRo Tenant Management";
        public static readonly string TungstenPreviousProductId = "TungstenTaldeRo";
        public static readonly string ProductId55 = "{65D65FD0-A6CE-4557-8060-65F675C096ED}";

        public static readonly string InstallerExeName = "Galtarix.TaldeRo.Install.exe";
        public static readonly string InstallerSetupExeName = "Setup.exe";
        public static readonly string ExportConnectorExeName = "DalsaTix.ExportConnector.exe";
        /// <summary>
        /// {0} takes the host name, optionally with a port. The Ssl variant differs only in its
        /// scheme, so callers choose the template before formatting. The IDP pair below works the
        /// same way.
        /// </summary>
        public static readonly string QuickCaptureUrl = "http://{0}/TaldeRo/apps";
        public static readonly string QuickCaptureSslUrl = "https://{0}/TaldeRo/apps";
        public static readonly string QuickCapture = "TaldeRo Studio";
        public static readonly string TaldeRoIDPUrl = "http://{0}/TaldeRo/idp";
        public static readonly string TaldeRoIDPSslUrl = "https://{0}/TaldeRo/idp";
        public static readonly string TaldeRoIDP = "DocAI Studio";
        public static readonly string UpgradeExeName = "Agility.Installation.Server.Upgrade.exe";
        public static readonly string UninstallTooltip = "Uninstall or Repair Tungsten TaldeRo";
        public static readonly string UninstallTenantTooltip = "Uninstall Tungsten TaldeRo Tenant Management";
        public static readonly string UninstallConnectorTooltip = "Tungsten Export Connector";

        /// <summary>
        /// The trailing backslash lets a product GUID with braces be appended directly to form one
        /// product's Uninstall subkey.
        /// </summary>
        public static readonly string RegistryUninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        public static readonly string CpuServerRegistryUninstallKey = @"SOFTWARE\Classes\Installer\Products\830D2C87F2FD61446AC4D13D7A52F8B0";
        public static readonly string LicenseServerRegistryUninstallKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{AF1D8F88-1CF4-4B6A-A5B5-E94CB2E9C7AB}";
        /// <summary>
        /// This path points under the services branch of SYSTEM\CurrentControlSet, not under an
        /// Uninstall branch, even though its name says uninstall.
        /// </summary>
        public static readonly string LicenseProxyRegistryUninstallKey = @"SYSTEM\CurrentControlSet\services\KSALicenseProxyService";
        /// <summary>
        /// Wow6432Node is the 32-bit registry view on 64-bit Windows. The pair below holds the same
        /// tail with and without it, so both views can be checked.
        /// </summary>
        public static readonly string WSASender32BitRegistryUninstallKey = @"SOFTWARE\Wow6432Node\Galtarix\TARepotingServer";
        public static readonly string WSASenderRegistryUninstallKey = @"SOFTWARE\Galtarix\TARepotingServer";
        public static readonly string ImportConnectorRegistryUninstallKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{A30DCD0D-DD7F-4B63-8696-9801F6DD342D}";
        public static readonly string ImportConnectorRegistryProductCode = @"SOFTWARE\WOW6432Node\Galtarix\KIC-ED\";
        public static readonly string MessageConnectorKey = "MC";
        public static readonly string MCInstance2Key = "MC02";
        public static readonly string MCInstance3Key = "MC03";
        public static readonly string ImportConnectorProductCodeKey = "ProductCode";
        /// <summary>
        /// Ends with a backslash so a value or subkey name can follow by concatenation.
        /// </summary>
        public static readonly string RegistryRecognitionDesignerProjectconfigFilePathkey = "SOFTWARE\\Wow6432Node\\Galtarix\\TaldeRo\\Transformation Designer\\";
        public static readonly string InstallerFolder = "TaldeRo Installation Information\\";
        public static readonly string Galtarix32BitFolder = @"\Galtarix";

        public static readonly string SampleProcessFolder = "Sample Processes" + @"\";
        public static readonly string InstallerFolder55 = @"Singularity Installation Information\";
        public static readonly string ResourceAddErrMsg = "Resource with the same name already exists.";
        /// <summary>
        /// {0} is the host. The Sdk templates use a DalsaTix.Web path, while the Core templates use
        /// TaldeRo or TenantManagementWebSite, so they are not interchangeable.
        /// </summary>
        public static readonly string DefaultSdkService = "http://{0}/DalsaTix.Web/Services/Sdk";
        public static readonly string DefaultSSLSdkService = "https://{0}/DalsaTix.Web/Services/Sdk";
        public static readonly string DefaultCoreService = "http://{0}/TaldeRo/Services/Core";
        public static readonly string DefaultTmsCoreService = "http://{0}/TenantManagementWebSite/Services/Core";
        public static readonly string DefaultSSLCoreService = "https://{0}/TaldeRo/Services/Core";
        /// <summary>
        /// The leading slash lets this be appended straight after a host, for example "server01" +
        /// TaldeRo.
        /// </summary>
        public static readonly string TaldeRo = "/TaldeRo";
        public static readonly string DefaultTmsSSLCoreService = "https://{0}/TenantManagementWebSite/Services/Core";
        /// <summary>
        /// Holds the same text as CoreServicesLocationValue + CoreIntegrationServicesLocation, that
        /// is "Services/Core" + "/Integration". The three are separate literals and must be kept in
        /// step by hand.
        /// </summary>
        public static readonly string CoreIntegrationServicesLocationValue = "Services/Core/Integration";
        public static readonly string CoreServicesLocationValue = "Services/Core";

        /// <summary>
        /// A FileInfo given a relative name resolves it against the current directory at the moment
        /// the object is constructed, which is when Constants is initialized. Changing the current
        /// directory later does not move these paths. The array elements can be replaced by any
        /// caller.
        /// </summary>
        public static readonly System.IO.FileInfo[] SystemMaps = { new FileInfo("SystemMaps.zip") };
        public static readonly System.IO.FileInfo TaldeRoIcon = new FileInfo("TaldeRoAll.ico");

        /// <summary>
        /// nameof makes the value "ServerMode", tied to the field name.
        /// </summary>
        public static readonly string ServerMode = nameof(ServerMode);
        #endregion

        /// <summary>
        /// Slots of the repair and uninstall wizard pages; the wizard starts at slot 0.
        /// </summary>
        public enum DialogPanelID
        {
            /// <summary>
            /// The numbers are explicit, so reordering members keeps each value. Slots run 0 to 9
            /// without gaps. Several members share names with the string fields of the same name in
            /// this class; inside Constants a bare WelcomePanelRepairID means the string, and the
            /// enum member needs DialogPanelID.WelcomePanelRepairID.
            /// </summary>
            WelcomePanelRepairID = 0,
            WelcomePanelUninstallID = 1,
            ComponentstPanelID = 2,
            IdentityConfigurationPanelID = 3,
            DatabasePanelID = 4,
            DatabaseSummaryPanelID = 5,
            InstallSummaryPanelID = 6,
            ProgressPanelID = 7,
            TenantInformationPanelID = 8,
            FinishPanelUninstallID = 9
        }

        #region Panel Identifiers

        /// <summary>
        /// Panel identifiers built with nameof equal their field names, while the ones written as
        /// literals may differ from them.
        /// </summary>
        public static readonly string WelcomePanelUninstallID = "WelcomePanelUninstall";
        public static readonly string WelcomePanelRepairID = "WelcomePanelRepair";
        public static readonly string WelcomePanel = nameof(WelcomePanel);
        public static readonly string LicenseAgreementPanel = nameof(LicenseAgreementPanel);
        public static readonly string MultiTenancyInstallModePanel = "MultiTenancyInstallModePanel";
        public static readonly string InstallTypePanel = nameof(InstallTypePanel);
        public static readonly string InstallOptionPanel = nameof(InstallOptionPanel);
        public static readonly string InstallTenantWebSitePanel = nameof(InstallTenantWebSitePanel);
        public static readonly string EmailConfigPanel = nameof(EmailConfigPanel);
        public static readonly string TenantDatabaseConfigPanel = nameof(TenantDatabaseConfigPanel);
        public static readonly string WebServerPanel = nameof(WebServerPanel);
        public static readonly string InstallPathPanel = nameof(InstallPathPanel);
        public static readonly string IdentityConfigPanel = "IdentityConfigPanel";
        public static readonly string MasterTenantDatabaseConfig = nameof(MasterTenantDatabaseConfig);
        public static readonly string WelcomeUpgradePanel = nameof(WelcomeUpgradePanel);
        public static readonly string ApplicationServerInstallOptionsPanel = nameof(ApplicationServerInstallOptionsPanel);
        public static readonly string DatabasePanel = nameof(DatabasePanel);
        public static readonly string DatabaseSummaryPanel = nameof(DatabaseSummaryPanel);
        public static readonly string StorageTypeSelectionPanel = nameof(StorageTypeSelectionPanel);
        public static readonly string PreRequisitePanel = nameof(PreRequisitePanel);
        public static readonly string UserPasswordPanel = nameof(UserPasswordPanel);
        public static readonly string ImportOptionsPanel = nameof(ImportOptionsPanel);
        public static readonly string InstallSummaryPanel = nameof(InstallSummaryPanel);
        public static readonly string ProgressPanel = nameof(ProgressPanel);
        public static readonly string LicenseProxyConfigPanel = "LicenseProxyConfigPanel";
        public static readonly string LicenseActivationPanel = nameof(LicenseActivationPanel);
        public static readonly string LicenseServerInfoPanel = nameof(LicenseServerInfoPanel);
        /// <summary>
        /// The stored text is "ComponentstoRepair", not the field name.
        /// </summary>
        public static readonly string ComponentstPanelID = "ComponentstoRepair";
        public static readonly string ProgressPanelID = "ProgressPanel";
        public static readonly string FinishPanel = nameof(FinishPanel);
        public static readonly string FinishPanelUninstall = nameof(FinishPanelUninstall);
        public static readonly string IdentityConfigurationPanelID = "IdentityConfigurationPanel";
        public static readonly string ClientSelectSeverPathPanel = nameof(ClientSelectSeverPathPanel);
        public static readonly string TenantInformationDialog = "TenantInformationDialog";
        public static readonly string OPMTRttsTenantDatabaseConfigPanel = "OPMTRttsTenantDatabaseConfigPanel";
        #endregion
        #region Install Constants
        public static readonly string ADRDesignerArguments = " /quiet";
        /// <summary>
        /// Four holes: {0} service account, {1} password, {2} value for MCSERVICESTOPPED, {3} log
        /// path without extension. The template appends ".log", so {3} = @"C:\Logs\mc" logs to
        /// C:\Logs\mc.log. The switches follow Windows Installer syntax: /I installs, /qn shows no
        /// UI and -l*v writes a verbose log.
        /// </summary>
        public static readonly string KICInstallArgs = @"/I  MC.msi MCSERVICEACCOUNT=""{0}"" MCSERVICEPASSWORD=""{1}"" MCSERVICESTOPPED={2} /qn -l*v ""{3}.log"" /norestart";
        /// <summary>
        /// Uses the same four holes as KICInstallArgs, so one argument list fits every variant.
        /// TRANSFORMS=:I02 applies the package's embedded instance transform, and MSINEWINSTANCE=1
        /// installs it as a separate Windows Installer instance alongside the first.
        /// </summary>
        public static readonly string KicInstance2InstallArgs = @"/I  MC.msi MCSERVICEACCOUNT=""{0}""  MCSERVICEPASSWORD=""{1}"" MCSERVICESTOPPED={2} /qn TRANSFORMS=:I02 MSINEWINSTANCE=1 -l*v ""{3}.log"" /norestart";
        public static readonly string KicInstance3InstallArgs = @"/I  MC.msi MCSERVICEACCOUNT=""{0}""  MCSERVICEPASSWORD=""{1}"" MCSERVICESTOPPED={2} /qn TRANSFORMS=:I03 MSINEWINSTANCE=1 -l*v ""{3}.log"" /norestart";
        public static readonly string JapaneseLocale = "ja";
        /// <summary>
        /// {0} is the patch file for /update, {1} fills MCSERVICESTOPPED and {2} is the log path,
        /// to which ".log" is appended. /l*vx logs verbosely with extra debug output.
        /// </summary>
        public static readonly string KicFixPackArgs = "/update {0} KOFAXPRODUCTVERSION=2025.1.1.0.213 MCSERVICESTOPPED={1} /qn /l*vx \"{2}.log\" /n {{3}} /norestart";
        /// <summary>
        /// The Japanese variants keep the same four holes and add a language transform. In the
        /// instance forms, the instance and language transforms are chained with ";".
        /// </summary>
        public static readonly string KICInstallArgsForJapanese = @"/I  MC.msi MCSERVICEACCOUNT=""{0}"" MCSERVICEPASSWORD=""{1}"" MCSERVICESTOPPED={2} /qn -l*v ""{3}.log""  TRANSFORMS=:ja-jp.mst /norestart";
        public static readonly string KicInstance2InstallArgsForJapanese = @"/I  MC.msi MCSERVICEACCOUNT=""{0}""  MCSERVICEPASSWORD=""{1}"" MCSERVICESTOPPED={2} /qn TRANSFORMS=:I02;:ja-jp.mst MSINEWINSTANCE=1 -l*v ""{3}.log"" /norestart";
        public static readonly string KicInstance3InstallArgsForJapanese = @"/I  MC.msi MCSERVICEACCOUNT=""{0}""  MCSERVICEPASSWORD=""{1}"" MCSERVICESTOPPED={2} /qn TRANSFORMS=:I03;:ja-jp.mst MSINEWINSTANCE=1 -l*v ""{3}.log"" /norestart";
        public static readonly string KicFixPackArgsForJapanese = "/update {0} KOFAXPRODUCTVERSION=2025.1.1.0.213 MCSERVICESTOPPED={1} /qn /l*vx \"{2}.log\" /n {{3}} /norestart";

        /// <summary>
        /// Each instance's product code is kept with braces, the form used for Windows Installer
        /// product codes on command lines and as Uninstall subkey names.
        /// </summary>
        public static readonly string KICInstance1ProductKey = "{FB969A81-071E-4015-8B62-278359AE1B69}";
        public static readonly string KICInstance2ProductKey = "{5EBCED73-17B1-45C2-83D4-E3A819646843}";
        public static readonly string KICInstance3ProductKey = "{E2C3E772-52E2-48F1-A27C-4F5047273C40}";
        public static readonly string KicHotFixVersion = "25.1.1.0";

        /// <summary>
        /// Eight holes, {0} to {7}. {0} is the package path and {7} the log path, used as given
        /// with no ".log" added. The template ends in "installdir=" with nothing after it, so the
        /// caller appends the folder; a folder with spaces needs its own quotes.
        /// </summary>
        public static readonly string LicensingServerArgs = "/I {0} ALLUSERS=1 SALSVCUSER=\"{1}\" SALSVCPWD=\"{2}\" SALDBCONN=\"{3}\" SALSERVERID=\"{4}\" ENABLEHTTPS=\"{5}\" CERTHASH=\"{6}\" /qn -l*v \"{7}\" installdir=";

        public static readonly string LicensingProxyInstaller = "/I Galtarix.Licensing.TaldeRo.Proxy.Installer.msi";

        /// <summary>
        /// /famusv is Windows Installer repair: it reinstalls all files and rewrites machine and
        /// user registry entries and shortcuts, recaching the package from source.
        /// </summary>
        public static readonly string LicensingProxyUpgradeargs = "/famusv Galtarix.Licensing.TaldeRo.Proxy.Installer.msi";
        /// <summary>
        /// The leading space lets this be appended directly after LicensingProxyInstaller or
        /// LicensingProxyUpgradeargs.
        /// </summary>
        public static readonly string LicenseProxyargs = " /qn";
        public static readonly string LicensingServerUninstallArgs = "/uninstall {AF1D8F88-1CF4-4B6A-A5B5-E94CB2E9C7AB} /quiet";
        public static readonly string LicensingProxyUninstallArgs = "/uninstall {F32E3919-E0EA-4CE8-9C19-AD8BF4AEDE78} /quiet";
        /// <summary>
        /// Ends in "installdir=", so the install folder is appended by concatenation. The
        /// surrounding parentheses have no effect on the value.
        /// </summary>
        public static readonly string WsaSenderArgs = ("/I  Galtarix.Reporting.WSA.Sender.msi /qn installdir=");
        /// <summary>
        /// Nine holes. {8}, the log path, appears first in the text but is still the ninth
        /// argument. string.Format throws a FormatException when a hole's index is not below the
        /// argument count, so callers must pass at least nine values. {7} is unquoted and must
        /// contain no spaces.
        /// </summary>
        public static readonly string ReportingServiceArgs = @" /i Tungsten.Reporting.TAService.msi /q -l*v ""{8}"" WINSERV_ACCOUNT={0} WINSERV_PASSWORD=""{1}"" MAIN_DB_CONNECTION_STRING=""{2}"" INSTALLLOCATION=""{3}"" AUDIT_DB_CONNECTION_STRING=""{4}"" REPORTING_STAGING_DB_CONNECTION_STRING=""{5}"" REPORTING_WAREHOUSE_DB_CONNECTION_STRING=""{6}"" START_TA_REPORTING_SERVER_SERVICE={7}";
        /// <summary>
        /// Four holes and no log switch. The trailing space allows further properties to be
        /// appended.
        /// </summary>
        public static readonly string ReportingServiceSeparateWebAppArgs = @"/i Tungsten.Reporting.TAService.msi /q WINSERV_ACCOUNT={0} WINSERV_PASSWORD=""{1}"" SERVER_SERVICE_URL={2} TA_SESSION_ID={3} ";
        /// <summary>
        /// Also nine holes with the log at {8}, but the order of {2} to {7} differs from
        /// ReportingServiceArgs. The two argument lists cannot be swapped.
        /// </summary>
        public static readonly string ReportingServiceOPMTArgs = @" /i Tungsten.Reporting.TAService.msi /q -l*v ""{8}""  MULTITENANT_INSTALL=1 WINSERV_ACCOUNT={0} WINSERV_PASSWORD=""{1}"" TENANT_DB_CONNECTION_STRING=""{2}"" INSTALLLOCATION=""{3}"" DEPLOYMENT_TYPE=""{4}"" IS_DATABASE_WINDOWS_AUTH=""{5}"" START_TA_REPORTING_SERVER_SERVICE={6} DEPLOYMENT_NAME={7}";

        /// <summary>
        /// /p applies a patch package. {0} fills the start flag and {1} is the log path, used
        /// without an added extension.
        /// </summary>
        public static readonly string ReportingServerUpgradeArgs = @" /p Tungsten.Reporting.TAService.msp /q -l*v ""{1}""  /norestart START_TA_REPORTING_SERVER_SERVICE={0}";

        public static readonly string ReportingServerFolder = @"\Reporting";
        public static readonly string WsaSenderUninstallArgs = "/uninstall {751C29A6-160F-49DB-A5B6-33CADA6EB903} /quiet";
        /// <summary>
        /// {0} takes a braced product code, such as one read from the registry.
        /// </summary>
        public static readonly string ReportingUninstallArgs = "/uninstall {0} /quiet";
        public static readonly string ImportConnectorUninstallArgs = "/uninstall {0} /quiet";
        /// <summary>
        /// The leading space lets these arguments follow an executable path directly.
        /// </summary>
        public static readonly string ADRUninstallArguments = " /uninstall /quiet";
        public static readonly string TA55UninstallArguments = " /u /silent";

        /// <summary>
        /// These three argument strings start with "/", with no leading space, so callers add the
        /// separator themselves.
        /// </summary>
        public static readonly string SilentInstallArguments = "/silent";
        public static readonly string SilentUpgradeArguments = "/silent /upgrade";
        public static readonly string SilentHotfixArguments = "/silent /HotFix";
        /// <summary>
        /// The leading slash lets it be appended to a services location that has no trailing slash.
        /// </summary>
        public static readonly string CoreIntegrationServicesLocation = "/Integration";
        /// <summary>
        /// Each TS_ fragment starts with a space and ends in "=", so a command line is built by
        /// appending fragment, then value, then the next fragment. For example, "
        /// TS_INSTALLLOCATION=" + path + " TS_WCF_PORT=" + port. Values with spaces need quotes
        /// added by the caller.
        /// </summary>
        public static readonly string GaltarixCPUServerInstallArguments = " TS_INSTALLLOCATION=";
        public static readonly string GaltarixCPUServerInstallSyncronousArguments = " TS_SYNCHRONOUS_ONLY=";
        public static readonly string GaltarixCPUServerWCFPortArguments = " TS_WCF_PORT=";
        public static readonly string GaltarixCPUServerServiceUrlArguments = " TS_SERVER_SERVICE_URL=";
        public static readonly string GaltarixCPUServerMainConnstringArguments = " TS_MAIN_DB_CONNECTION_STRING=";
        public static readonly string GaltarixCPUServerTenantsConnstringArguments = " TS_TENANT_DB_CONNECTION_STRING=";
        public static readonly string RttsMultitenantDeployment = " TS_ISRTTSMULTITENANTDEPLOYMENT=TRUE";
        /// <summary>
        /// The trailing space expects a log file path to be appended next.
        /// </summary>
        public static readonly string GaltarixCPUServerSilentInstallArguments = " /quiet /log ";
        public static readonly string GaltarixCPUServerLicenseScreenArguments = " TS_SUPPRESS_LA_SCREEN=YES";
        public static readonly string GaltarixCPUServerStartServiceArguments = " TS_STARTSERVICE=TRUE";
        public static readonly string GaltarixCPUServerInifilePath = " TS_SETUP_CONFIG_FILE=";
        /// <summary>
        /// The product code is fixed in the text, so this string needs no formatting, unlike
        /// ReportingUninstallArgs.
        /// </summary>
        public static readonly string CPUServerUninstallArguments = "/uninstall {78C2D038-DF2F-4416-A64C-1DD3A7258F0B} /quiet";
        public static readonly string TransformationDesignerExe = "TransformationDesigner Installer.exe";
        public static readonly string TransformationServerExe = "TransformationServer Installer.exe";
        public static readonly string ApplicationProxyDisplayName = "TaldeRo (Application Proxy)";
        #region Published Reports and Dashboards
        /// <summary>
        /// Each script is listed with its .min.js twin, so code that handles one name of a pair can
        /// pick up the other.
        /// </summary>
        public static readonly string PublishedReports = "PublishedReports.js";
        public static readonly string PublishedReportsmin = "PublishedReports.min.js";
        public static readonly string ReportViewer = "ReportViewer.js";
        public static readonly string ReportViewermin = "ReportViewer.min.js";
        public static readonly string Dashboards = "Dashboards.js";
        public static readonly string Dashboardsmin = "Dashboards.min.js";
        #endregion
        public static readonly string TSBundleGuid = "{8BD6B7EC-EDCB-4008-8F20-4CDF439B7F40}";
        public static readonly string TDBundleGuid = "{BCE3DFBF-475F-4E48-83C7-9A86AD74F091}";

        public static readonly string TMProductGuid = "{BBB9DD0D-9B51-425F-909F-5FA22E5C2AEA}";
        #region Application Pages
        #warning CAUTION CHANGES: Take care while making any cahnges to the application pages URL

        /// <summary>
        /// The templates ending in "1" are the https forms of the ones without it. {0} takes the
        /// host, optionally with a port.
        /// </summary>
        public static readonly string DesignerHomePage = "http://{0}/TaldeRo/designer/#/logon";
        /// <summary>
        /// These two hold only a path, with no host or scheme, so they are appended to a base
        /// address that is already complete.
        /// </summary>
        public static readonly string DesignerHomepageAzure = "/designer/";
        public static readonly string CoreServicesExtension = "/services/core";        
        public static readonly string DesignerHomePage1 = "https://{0}/TaldeRo/designer/#/logon";
        public static readonly string WorkspaceHomePage = "http://{0}/TaldeRo/forms/custom/logon.html";
        public static readonly string WorkspaceHomePage1 = "https://{0}/TaldeRo/forms/custom/logon.html";
        public static readonly string ServerServiceUrl = "http://{0}/TaldeRo/Services/Core/ServerService.svc";
        public static readonly string SecureServerServiceUrl = "https://{0}/TaldeRo/Services/Core/ServerService.svc";
        public static readonly string SecureTenantServiceUrl = "https://{0}/TaldeRo/Services/Core/TenantService.svc";
        public static readonly string TenantManagementSiteLogonUrl = "http://{0}/TenantManagementWebSite/TenantManagement/TenantLogon.html";
        /// <summary>
        /// Same fragment style as the TS_ arguments above: a leading space, then either "="
        /// awaiting a value or a complete flag.
        /// </summary>
        public static readonly string GaltarixCPUServerTenantServiceUrl = " TS_TENANT_SERVICE_URL=";
        public static readonly string MultitenantInstallationCheckBox = " MultitenantInstallationCheckbox=1";
        public static readonly string IsAzureLicensing = " TS_ISAZURELICENSING=TRUE";
        public static readonly string GaltarixCPUServerMultitenantInstall = " TS_MULTITENANT_INSTALL=1";
        public static readonly string TSIsDatabaseWindowsAuthentication = " TS_ISDATABASEWINDOWSAUTHENTICATION=TRUE";
        public static readonly string GaltarixCPUServerDCSystemSessionid = " CPUSERVER_DC_SYSTEM_SESSION_ID=";
        public static readonly string TenantManagementSiteLogonUrlForSSLEnable = "https://{0}/TenantManagementWebSite/TenantManagement/TenantLogon.html";
        #endregion

        #region Registry Key
        /// <summary>
        /// The send-mail key names use their own casing, which can differ from the field names (for
        /// example "SendMailUsername" and "SendMailEnableSSL"). Lookups use the value.
        /// </summary>
        public static readonly string SendMailServer = "SendMailServer";
        public static readonly string SendMailUserName = "SendMailUsername";
        public static readonly string SendMailPassword = "SendMailPassword";
        public static readonly string SendMailEnableSsl = "SendMailEnableSSL";
        public static readonly string SendMailInternationalCharactersSupport = "SendMailInternationalCharactersSupport";
        public static readonly string SendMailFromAddress = "SendMailFromAddress";
        public static readonly string SendMailBccList = "SendMailBccList";
        public static readonly string MaxCaptureProjectSizeKey = "MaxCaptureProjectSize";
        /// <summary>
        /// Stored as text, not as a number.
        /// </summary>
        public static readonly string MaxCaptureProjectSizeValue = "500";
        public static readonly string LicenseServerFolder = "LicenseServer" + "\\";

        /// <summary>
        /// Each of these begins with a backslash, so it is appended to a root with no trailing
        /// separator. The TicMC entries start with "\..", which steps up one folder.
        /// </summary>
        public static readonly string KicFolder = "\\Galtarix\\KIC-ED\\";
        public static readonly string TicFolder = "\\Tungsten\\Import Connector\\";
        /// <summary>
        /// Appended to a base folder, this climbs one level before descending. For example,
        /// @"D:\Setup\Bin" + TicMCmsi resolves to D:\Setup\TIC\Export\MC\MC.msi.
        /// </summary>
        public static readonly string TicMCmsi = "\\..\\TIC\\Export\\MC\\MC.msi";
        public static readonly string TicMCFolder = "\\..\\TIC\\Export\\MC\\";
        public static readonly string TicMCFixFolder = "\\..\\TIC\\FixPack\\";
        public static readonly string ReportingFolder = "\\Galtarix\\Reporting\\";
        public static readonly string TaldeRoFolder = "\\Galtarix\\TaldeRo\\";
        public static readonly string LicenseServerProxyFolder = "LicenseServerProxy" + "\\";
        #endregion

        #region Patch Essentials
        /// <summary>
        /// Each registry key here and the uninstall argument after it contain the same braced GUID.
        /// A change to one must be matched in the other.
        /// </summary>
        public static readonly string WsaSender702RegistryUninstallKey = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{F3367BEF-2E0A-4E59-81DF-3F85DB45C1A1}";
        public static readonly string WsaSender702UninstallArgs = "/uninstall {F3367BEF-2E0A-4E59-81DF-3F85DB45C1A1} /quiet";
        public static readonly string WsaSender701RegistryUninstallKey = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{73A3DA64-13DA-41D2-998A-ACBA3DD992DC}";
        public static readonly string WsaSender701UninstallArgs = "/uninstall {73A3DA64-13DA-41D2-998A-ACBA3DD992DC} /quiet";
        public static readonly string ImportConnector702RegistryUninstallKey = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{40EFC140-0A2C-4264-97D8-8DD65FD92928}";
        public static readonly string ImportConnector702UninstallArgs = "/uninstall {40EFC140-0A2C-4264-97D8-8DD65FD92928} /quiet";
        #endregion
        /// <summary>
        /// DisplayName and DisplayVersion are the standard value names inside a Windows Uninstall
        /// subkey.
        /// </summary>
        public static readonly string RegistryDisplayNameText = "DisplayName";

        #region TaldeRo Session ID
        public static readonly string DefaultSessionId = "DefaultSessionId";
        public static readonly string SystemSessionId = "SystemSessionId";
        public static readonly string IntegrationServerMode = "IntegrationServerMode";
        #endregion

        #region Configuration File Names
        /// <summary>
        /// Each config file name is its executable's file name plus ".config". For example,
        /// CoreWorkerService + ".config" equals CoreServiceConfigFileName.
        /// </summary>
        public static readonly string CoreServiceConfigFileName = "DalsaTix.Core.WorkerService.exe.config";
        public static readonly string StreamingServiceConfigFileName= "DalsaTix.StreamingService.exe.config";
        public static readonly string DalsaTixWebBinFolder = @"DalsaTix.Web\bin\";
        public static readonly string ActivateSuspendedJobsTask = "ActivateSuspendedJobsTask";
        public static readonly string ExportConnectorConfigFile = "DalsaTix.ExportConnector.exe.config";
        public static readonly string RegAscScConfigFile = "RegAscSc.exe.config";
        public static readonly string RegAscScExe = "RegAscSc.exe";
        public static readonly string ExecutorConfigFile = "DalsaTix.Core.Executor.exe.config";
        public static readonly string ExportServiceConfigFile = "DalsaTix.Core.ExportService.exe.config";
        public static readonly string WebConfigFile = "web.config";
        public static readonly string UpgradeExeConfigFile = "Agility.Installation.Server.Upgrade.exe.config";

        /// <summary>
        /// Three install layouts for the streaming service. The values are plain words compared as
        /// written.
        /// </summary>
        public static readonly string StreamingServiceWebServerInstall = "WebServer";
        public static readonly string StreamingServiceWebAppServerInstall = "WebAppServer";
        public static readonly string StreamingServiceAppServerInstall = "AppServer";
        #endregion

        public static readonly string TransformationDesignerRegistryUninstallKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{C3EA546A-D308-4166-BDC2-E8EFCB2A4DE9}";
        /// <summary>
        /// {0} is inserted before ".exe", so formatting it with "3" gives
        /// "TransformationDesigner_Patch3.exe".
        /// </summary>
        public static readonly string TransformationDesignerPatchExe = "TransformationDesigner_Patch{0}.exe";

        /// <summary>
        /// {0} is the package to repair with /famusv, and {1} is the log path with ".log" added by
        /// the template.
        /// </summary>
        public static readonly string UpdateLicensingServerArgs = "/famusv {0} /qn -l*v \"{1}.log\"";
        public static readonly string LicenseServerMsi = @"GaltarixLicenseServer-2025.2.0.msi";
        public static readonly string ADALSQLMsi = "adalsql.msi";
        /// <summary>
        /// The log name ADAL.log has no folder, so Windows Installer writes it to the installer
        /// process's current directory.
        /// </summary>
        public static readonly string ADALInstallArgs = " /I adalsql.msi /qn -l*e ADAL.log /norestart";

        /// <summary>
        /// These are process names, matched without a path.
        /// </summary>
        public static readonly string LicenseServiceProcessName = "KSALicenseService";
        public static readonly string IISProcessName = "inetinfo";
        public static readonly string CPUServerProcessName = "galtarix.CEBPM.CPUServer.ServiceHost";
        public static readonly string ImportServiceProcessName = "MC_Master.exe";
        public static readonly string ReportingServiceName702 = "WSA-Sender";
        public static readonly string ReportingServiceName = "TungstenTAReportingServerService";
        public static readonly string ReportingGaltarixServiceName = "GaltarixTAReportingServerService";
        public static readonly string ReportingServiceProcessName = "Galtarix.CEBPM.Reporting.TAService";
        public static readonly string Vcredist = "vcredist_x64.exe";
        public static readonly string Jsmin = "jsmin.exe";

        public static readonly string AzureStartup = "AzureStartup.cmd";

        #region Database Constants
        public static readonly string RegistryDisplayVersionText = "DisplayVersion";
        public static readonly string TaldeRoLog = "TungstenTaldeRoInstallLog";
        /// <summary>
        /// Returns a single row with one column named "version", holding the SQL Server version
        /// text.
        /// </summary>
        public static readonly string CheckSqlExpressQuery = "select @@version as version;";
        /// <summary>
        /// sys.dm_exec_connections lists current connections. local_tcp_port is NULL for
        /// connections not made over TCP, so the filter drops them. The result can be empty when no
        /// TCP connection is open, and DISTINCT collapses repeats to one row per port.
        /// </summary>
        public static readonly string DynamicPortQuery = "SELECT DISTINCT local_tcp_port FROM sys.dm_exec_connections WHERE local_tcp_port IS NOT NULL";

        /// <summary>
        /// A key name; the interval itself is stored elsewhere.
        /// </summary>
        public static readonly string ScriptExecutorWaitIntervalInSeconds = "ScriptExecutorWaitIntervalInSeconds";
        /// <summary>
        /// Carries separators on both sides, so it sits between a root and a file name without
        /// extra joins.
        /// </summary>
        public static readonly string DbInstall = @"\DBinstall\";
        #endregion

        public static readonly string ClientBin = @"DalsaTix.Web\ClientBin";
        public static readonly string Designer = @"DalsaTix.Web\Designer";
        /// <summary>
        /// {0} is inserted into the log file name, for example a timestamp or a run identifier
        /// chosen by the caller.
        /// </summary>
        public static readonly string TsLogFile = "Galtarix_Transformation_Server_bundle_{0}.log";
        /// <summary>
        /// A mix of folders with and without trailing separators. Code that appends names must
        /// handle both. As with any static readonly array, element writes are shared by every user.
        /// </summary>
        public static readonly string[] RttsFolders = { @"Galtarix\DORDALIX\", @"Services\Sdk\", @"bin\Atalasoft", @"bin\x64", @"bin\x86", @"bin\Newtonsoft" };

        public static readonly string BackButton = "BackButton";
        public static readonly string Btnback = "btnBack";
        public static readonly string NextButton = "NextButton";
        public static readonly string TenantService = "TenantService.svc";
        public static readonly string ServerService = "ServerService.svc";
        /// <summary>
        /// The escaped backslash stores "NT AUTHORITY\NETWORK SERVICE", the name of the Windows
        /// built-in network service account.
        /// </summary>
        public static readonly string NetworkServiceAccount = "NT AUTHORITY\\NETWORK SERVICE";
        public static readonly string DummyPassword = "Dummypassword";
        /// <summary>
        /// The ".\" prefix means an account on the local machine.
        /// </summary>
        public static readonly string LocalSystemAccount = @".\LocalSystem";
        public static readonly string TransformationServerLog = @"Transformation Server\\Tslog.txt";
        public static readonly string TransformationServer = "Transformation Server";
        public static readonly string BackSlash = @"\";
        /// <summary>
        /// Appended to a host, this forms "HOST\SqlExpress,1433": a named instance followed by the
        /// TCP port, in SQL Server's server,port form.
        /// </summary>
        public static readonly string ServerInstanceWithPort = @"\SqlExpress,1433";
        public static readonly string SaUser = "sa";
        #region Clean Package Folder
        /// <summary>
        /// A PowerShell Get-Service call with a wildcard. It matches services named MSSQL$ followed
        /// by an instance name, which is the naming of named SQL Server instances; a default
        /// instance's service name has no "$" and does not match.
        /// </summary>
        public static readonly string GetSQLExpressServiceCommand = "get-service -Name \"MSSQL$*\"";
        #endregion
        public static readonly string ExePath = "ExePath";
        /// <summary>
        /// The same key as ImageProductsRegistryKey with the "SOFTWARE\\" prefix included, so it
        /// can be opened directly under the machine hive.
        /// </summary>
        public static readonly string ProductKey = "SOFTWARE\\Wow6432Node\\Galtarix Image Products\\Ascent Capture\\3.0";

        /// <summary>
        /// Prepended to a relative path, this moves up one folder. For example, ParentDirectory +
        /// "TIC" refers to a TIC folder beside the current one.
        /// </summary>
        public static readonly string ParentDirectory = @"..\";
        #endregion
    }
}
