/*
 * Gathers the installer's fixed values in one static class: app-setting key names, SQL script file
 * names, folder and URL path fragments, connection-string format templates, placeholder tokens for
 * text substitution in scripts, XPath queries for configuration XML, and enums for install
 * choices, wizard panels and authentication modes. Fields declared const are copied into calling
 * assemblies at compile time, while static readonly fields are read at run time, so changing a
 * const needs dependent projects rebuilt. StartupPath is the only settable member; it starts as
 * null and is shared by every caller.
 */
#define CODE_ANALYSIS
#pragma warning disable CA1303

using System.ComponentModel;

using Galtarix.TaldeRo.Install.Common.DataModel;

namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// This is the Constants Class for the TaldeRo Install.
    /// </summary>
    public static class AgilityConstants
    {
        /// <summary>
        /// Holds a key, not a connection string: appSettingConnectionStringKeys lists this and five
        /// sibling keys as app-setting names. Like most keys here, the value repeats the
        /// identifier.
        /// </summary>
        public const string MainDBConnectionString = "MainDBConnectionString";

        public const string ArchiveDBConnectionString = "ArchiveDBConnectionString";

        public const string AuditDBConnectionString = "AuditDBConnectionString";

        public const string SimulatorDBConnectionString = "SimulatorDBConnectionString";

        public const string RecoveryModeSessionId = "RecoveryModeSessionId";

        public const string FormsDBConnectionString = "FormsDBConnectionString";

        /// <summary>
        /// Unlike its neighbours, the value does not repeat the identifier: the key text is
        /// ProcessIntelligenceDBConnectionString, so searching configuration for the text
        /// PIDBConnectionString finds nothing.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "PIDB", Justification = "required")]
        public const string PIDBConnectionString = "ProcessIntelligenceDBConnectionString";

        public const string MasterTenantDBConnectionString = "MasterTenantDBConnectionString";

        public const string TenantDBConnectionString = "TenantDBConnectionString";

        public const string DatabaseTimeoutInSeconds = "DatabaseTimeoutInSeconds";

        public const string ReportingMainDBConnectionString = "ReportingMainDBConnectionString";

        public const string ReportingStagingDBConnectionString = "ReportingStagingDBConnectionString";

        // ReSharper disable InconsistentNaming
        public const string DBVersionTableName = "DB_VERSION";

        /// <summary>
        /// Begins and ends with a semicolon so it can sit between two keyword pairs of a connection
        /// string; the SqlClient Connect Timeout keyword counts seconds, so this sets 30 seconds.
        /// </summary>
        public const string RepositoryConnectionDefaultTimeoutInScripts = ";Connect Timeout=30;";
        /// <summary>
        /// Each Replace pair maps a keyword to its SqlClient synonym: Server and Data Source name
        /// the same setting, as do Database and Initial Catalog. The Data Source form carries a
        /// leading semicolon and the others do not.
        /// </summary>
        public const string ReplaceServer = "Server=";
        public const string ReplaceServerWithDataSource = ";Data Source=";
        public const string ReplaceDatabase = "Database=";
        public const string ReplaceDatabaseWithInitialCatalog = "Initial Catalog=";

        /// <summary>
        /// Table names are bare identifiers with no schema or brackets, so any schema prefix is not
        /// part of these values.
        /// </summary>
        public const string ServerDataTableName = "SERVER_DATA";

        public const string LicenseServerInfoTableName = "LicServerInfo";

        public const string DatacenterTenantTableName = "TENANT";
        /// <summary>
        /// App-setting names for deployment flags; most values repeat the identifier, but
        /// DeploymentNameAppSetting holds DeploymentName, without the suffix.
        /// </summary>
        public const string DeploymentTypeAppSettingName = "DeploymentType";
        public const string DeploymentNameAppSetting = "DeploymentName";
        public const string IsDatabaseWindowsAuthentication = "IsDatabaseWindowsAuthentication";
        public const string IsMultitenantDeploymentAppSettingName = "IsMultitenantDeployment";
        public const string IsRttsMultitenantDeployment = "IsRttsMultitenantDeployment";
        public const string IsAzureLicensing = "IsAzureLicensing";
        public const string RttsUseHostedAzureBlobStorage = "RttsUseHostedAzureBlobStorage";
        public const string UsingAzureDeployment = "UsingAzureDeployment";
        /// <summary>
        /// A display text with spaces rather than a key, unlike the flag names around it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Galtarix")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Multitenancy")]
        public const string GaltarixTaldeRoMultitenancy = "Galtarix TaldeRo Multitenancy";

        public const string IsAzure = "IsAzure";

        // ReSharper restore InconsistentNaming
        public const string DevDeploymentTypeName = "DEV";

        /// <summary>
        /// Deployment type names are upper case, whereas LiveSchema, DevSchema and the
        /// DeploymentType array use lower-case live and dev, and ProductionDeploymentName uses
        /// Production; comparisons across these sets match only when case is ignored.
        /// </summary>
        public const string AdditionalDeploymentTypeName = "ADDITIONAL";

        // ReSharper disable once InconsistentNaming
        public const string ProdDeploymentTypeName = "PRODUCTION";

        public const string LiveDeploymentTypeName = "LIVE";

        /// <summary>
        /// Four-part version text, so System.Version.Parse accepts it and versions compare
        /// numerically; KTA731R2 further down has a fifth, non-numeric part and can only be
        /// compared as a string.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "KTA78ProductVersion needed")]
        public const string KTA78ProductVersion = "7.8.0.0";

        /// <summary>
        /// Holds the same file name as ReportingAnalyticsSqlInitialize, so the Azure and SQL Server
        /// paths share one script name; editing one field leaves the other unchanged.
        /// </summary>
        public const string ReportingAnalyticsAzureInitialize = "Galtarix.Reporting.Analytics.SQL_Initialize.sql";

        /// <summary>
        /// Post-upgrade script names follow PostUpgrade_ plus an area; the finished-jobs field
        /// points at the Archive file, matching FinishedJobsDBScriptCreate, and extensions vary
        /// between .SQL and .sql.
        /// </summary>
        public const string PostUpgradeMainDBConversionScript = "PostUpgrade_Main.SQL";

        public const string PostUpgradeFormsDBConversionScript = "PostUpgrade_Forms.SQL";

        public const string PostUpgradeFinishedDBConversionScript = "PostUpgrade_Archive.SQL";

        public const string PostUpgradeAuditDBConversionScript = "PostUpgrade_Audit.SQL";

        public const string PostUpgradeDataLayerDBConversionScript = "PostUpgrade_DataLayer.sql";

        public const string PostUpgradeReportingAnalyticsConversionScript = "PostUpgrade.Galtarix.Reporting.Analytics.sql";

        public const string PostUpgradeDORDALIXConversionScript = "PostUpgrade_DORDALIX.SQL";

        /// <summary>
        /// Differs from ReportingAnalyticsStagingSqlConvert only in the case of its extension;
        /// String.Equals and String.Replace are ordinal by default, so the two names are unequal as
        /// strings although Windows file lookup treats them as one file.
        /// </summary>
        public const string ReportingAnalyticsStagingConversionScript = "Galtarix.Reporting.Analytics.Staging.SQL_Convert.SQL";

        /// <summary>
        /// Likewise matches PostUpgradeReportingAnalyticsStagingConversionScript except for .SQL
        /// against .sql.
        /// </summary>
        public const string ReportingAnalyticsStagingPostUpgradeScript = "PostUpgrade.Galtarix.Reporting.Analytics.Staging.SQL";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Redis", Justification = "This is the feature name")]
        public const string RedisCache = "REDIS";

        public const string NCache = "NCACHE";

        public const string InMemoryCache = "INMEMORY";

        /// <summary>
        /// Starts with a slash, shaped as a path segment to append to a host or site address rather
        /// than a folder name.
        /// </summary>
        public const string TaldeRo = "/TaldeRo";

        // ReSharper disable once InconsistentNaming
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "KTA", Justification = "This is product name")]
        public const string KTA731R2 = "7.3.1.0.R2";

        public const string ConversionScriptFolder7310To7312 = "7.3.1.0 To 7.3.1.2 Conversion Scripts";

        /// <summary>
        /// Contains the {DevEnvironment} token of DevEnvironmentPlaceholderForDB and ends with an
        /// underscore; replacing the token with LiveSchema's live gives a prefix ending in
        /// _Main_live_.
        /// </summary>
        public const string TenantWindowsConnectionString = "TaldeRo_Main_{DevEnvironment}_";

        /// <summary>
        /// Composite format: {0} is the server and {1} the database, and Trusted_Connection=Yes
        /// selects Windows integrated authentication. For example, formatting with (local) and
        /// MasterTenants gives Server=(local);Trusted_Connection=Yes;Database=MasterTenants;.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str", Justification = "OK")]
        public const string ConnTrustedStr = "Server={0};Trusted_Connection=Yes;Database={1};";

        /// <summary>
        /// Takes server, database, user and password in slots {0} to {3}; the arguments are
        /// inserted verbatim, so a password containing a semicolon or an equals sign changes how
        /// the resulting string is parsed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str", Justification = "OK")]
        public const string ConnNonTrustedStr = "Server={0};Trusted_Connection=No;Database={1};User Id={2};Password={3};";

        public const string AppendEncrypt = ";Encrypt=false;";

        /// <summary>
        /// Slots are server, database, user and password; Persist Security Info=False keeps the
        /// password out of the string read back after opening, and Encrypt=True with
        /// TrustServerCertificate=False requires a validated server certificate.
        /// </summary>
        public const string ConnAzureActiveDirectoryPasswordAuthentication = "Server={0};Initial Catalog={1};Persist Security Info=False;User ID={2};Password={3};Encrypt=True;TrustServerCertificate=False;Authentication=Active Directory Password;";

        /// <summary>
        /// A system-assigned identity needs no user, so only {0} server and {1} database are
        /// filled; the Active Directory Managed Identity value is understood by
        /// Microsoft.Data.SqlClient.
        /// </summary>
        public const string ConnManagedSystemIdentityAuthentication = "Server={0};Authentication=Active Directory Managed Identity;Database={1};Encrypt=True;TrustServerCertificate=False;";

        /// <summary>
        /// The user-assigned variant adds {2} as User ID, which Microsoft.Data.SqlClient takes as
        /// the client id of the managed identity.
        /// </summary>
        public const string ConnManagedUserIdentityAuthentication = "Server={0};Authentication=Active Directory Managed Identity;Database={1};User ID={2};Encrypt=True;TrustServerCertificate=False;";

        /// <summary>
        /// Same text as the Authentication values inside the templates above; changing one here
        /// does not change the templates.
        /// </summary>
        public const string ActiveDirectoryManagedIdentity = "Active Directory Managed Identity";

        public const string ActiveDirectoryPassword = "Active Directory Password";

        /// <summary>
        /// Compared with SqlException.Number, which SQL Server sets to this value when a statement
        /// names a column the table lacks.
        /// </summary>
        public const int SqlInvalidColumnNameErrorNumber = 207;

        /// <summary>
        /// Measured in kilobytes: 50 * 1024 = 51200 KB, which is 50 MB.
        /// </summary>
        public const int CaptureFSBinarySizeThresholdKb = 50 * 1024;

        /// <summary>
        /// Service paths start with a slash and are appended to a base address; a base that already
        /// ends in a slash would produce a double slash.
        /// </summary>
        public const string LinkedServerServiceLocation = "/Services/Sdk/LinkedServerService.svc";

        public const string AuthTokenLocation = "/oauth/token";

        public const string TARestServiceLocation = "/Services/Sdk/v1";

        /// <summary>
        /// Queries built with local-name() match an element by name whatever XML namespace it is
        /// in, so no XmlNamespaceManager is needed; the leading // searches the whole document, and
        /// SelectSingleNode returns the first match in document order.
        /// </summary>
        public const string ContainerPath = "//*[local-name()='container']";

        public const string Repository = "Repository";

        public const string UnityPath = "//*[local-name()='unity']";

        public const string TracePath = "//*[local-name()='trace']";

        public const string SourcesPath = "//*[local-name()='sources']";

        public const string ServiceDebug = "//*[local-name()='serviceDebug']";

        /// <summary>
        /// A plain element name, not a query, unlike the local-name() paths around it.
        /// </summary>
        public const string Listeners = "listeners";

        public const string SharedListeners = "//*[local-name()='sharedListeners']";

        public const string Switches = "//*[local-name()='switches']";

        /// <summary>
        /// BPMSwitch names a switch entry, BPMSwitchValue its attribute and BPMSwitchInformation
        /// the value; Information is a level name that System.Diagnostics source switches accept.
        /// </summary>
        public const string BPMSwitch = "BPMSwitch";

        public const string BPMSwitchValue = "value";

        public const string BPMSwitchInformation = "Information";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "BPM", Justification = "required")]
        public const string BPMListener = "BPMListener";

        public const string ThinClientServer = "ThinClientServer";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "BPM", Justification = "required")]
        public const string BPM = "BPM";

        /// <summary>
        /// These initializeData fragments are literal text including the quotes, so a text search
        /// finds an attribute only when it is written exactly this way;
        /// CoreWorkerLogInitializeDataPath has a space before the equals sign.
        /// </summary>
        public const string WebConfigLogDataPath = "initializeData=\"KTALog.txt\"";

        public const string CoreWorkerLogInitializeDataPath = "initializeData =\"WorkerServiceLog.txt\"";

        public const string StreamingLogInitializeDataPath = "initializeData=\"StreamingLog.txt\"";

        /// <summary>
        /// The backslashes are escaped in a regular string, so the path part reads
        /// c:\temp\KTALog.txt.
        /// </summary>
        public const string OldCoreWorkerLogInitializeDataPath = "initializeData=\"c:\\temp\\KTALog.txt\"";

        public const string ThinClientServerLogInitializeDataPath = "initializeData=\"c:\\ThinClientServerLog.txt\"";

        public const string LoggingComment = "to enable TA Logging specify a trace listener with KTALog as name";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "KTA", Justification = "Ok")]
        public const string KTALog = "KTALog";

        /// <summary>
        /// Type name text as it appears in configuration; ExtensionPath further down finds comments
        /// containing LogMethodRegistration, its last segment.
        /// </summary>
        public const string OldLoggingMethod = "DalsaTix.Common.Logging.LogMethodRegistration";

        public const string EnableLogging = "EnableLogging";

        public const string CoreModelConstant = "DalsaTix.Core.Model.Interfaces";

        /// <summary>
        /// Unity configuration element and attribute names; XML names are case-sensitive, so these
        /// match only in exactly this casing.
        /// </summary>
        public const string InterceptorTag = "interceptor";

        public const string InterfaceInterceptor = "InterfaceInterceptor";

        public const string InterceptionBehaviorTag = "interceptionBehavior";

        public const string PolicyInjectionBehavior = "PolicyInjectionBehavior";

        public const string IsDefaultForType = "isDefaultForType";

        public const string Type = "type";

        public const string Register = "register";

        public const string Main = "Main";

        public const string DataLayer = "DataLayer";

        public const string ContainerTagConstant = "container";

        public const string RegisterBindingName = "IMatchingRule";

        /// <summary>
        /// Kept as a string, so arithmetic needs int.Parse first; the value allows five retry
        /// attempts.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Storagesettings", Justification = "OK")]
        public const string AzureBlobStoragesettingsMaxRetryAttempts = "5";

        /// <summary>
        /// 60000 milliseconds is a 60-second backoff step.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ms", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Backoff", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ms", Justification = "OK")]
        public const string AzureBlobStorageSettingsDeltaBackoffMs = "60000";

        /// <summary>
        /// 7200 seconds is two hours.
        /// </summary>
        public const string AzureBlobStorageSettingsMaxExecutionTimeSec = "7200";

        /// <summary>
        /// A relative path evaluated from a context node and written without local-name(), so it
        /// matches listeners and clear elements only when they are in no namespace.
        /// </summary>
        public const string ClearPath = "listeners/clear";

        public const string SectionExtension = "//*[local-name()='sectionExtension']";

        /// <summary>
        /// comment() queries select comment nodes whose text contains the quoted snippet, which
        /// locates configuration blocks that are commented out; SourceUnCommented and
        /// ThinClientSourceUncommented find the same blocks once they are real elements.
        /// </summary>
        public const string SourceCommented = "//comment()[contains(., 'source name=\"BPM\"')]";

        /// <summary>
        /// The snippet ends with a space after the closing quote, so it matches only when a space
        /// follows the name attribute inside the comment.
        /// </summary>
        public const string ThinClientListenerCommented = "//comment()[contains(., 'add name=\"ThinClientServer\" ')]";

        public const string SourceUnCommented = "//*[local-name()='BPMListener']";

        public const string ThinClientSourceUncommented = "//*[local-name()='ThinClientServer']";

        public const string ThinclientSourceCommented = "//comment()[contains(., 'source name=\"ThinClientServer\"')]";

        public const string InitializeData = "initializeData";

        /// <summary>
        /// Gets or sets the StartUp Path of the Installer ie where is this installer being run from.
        /// </summary>
        public static string StartupPath { get; set; }

        /// <summary>
        /// Folder fragments end with a backslash so a file name can be appended directly;
        /// ScriptsLocation and SqlConversionScriptsFolder hold the same text.
        /// </summary>
        public static readonly string AgilityWebFolder = "DalsaTix.Web\\";

        public static readonly string ScriptsLocation = "DatabaseScripts\\SQL Server\\";

        /// <summary>
        /// An absolute path under Program Files, fixed whatever StartupPath or the chosen install
        /// folder is.
        /// </summary>
        public static readonly string TenantManagementJPFilePath = @"C:\Program Files\Vendorsoft\TaldeRo\DalsaTix.Web.TenantManagement\TenantManagement\Common\Localization";

        public static readonly string UpgradeScriptDirectory = @"Upgrade 5.5 to 6.0\";

        public static readonly string CacheOption = "CacheOption";

        /// <summary>
        /// Value for the CacheOption setting; lower case and distinct from the three cache names
        /// above.
        /// </summary>
        public static readonly string CacheOptionValue = "db";

        public static readonly string UpgradeDatabaseScriptsFolder = @"Upgrade Database Scripts\";

        // Tenant management constants
        public static readonly string DefaultTenantDatabaseName = "TaldeRo_Tenant";

        public static readonly string DefaultMasterTenantsDatabaseName = "MasterTenants";

        public static readonly string DefaultDataCenterTenantsDatabaseName = "DataCenterTenants";

        /// <summary>
        /// Declared const, unlike the readonly names beside it, so its value is compiled into every
        /// caller.
        /// </summary>
        public const string TempTenantDatabaseName = "B5FB90D8710E4602A2AA6A756D590A44";

        public static readonly string DefaultMainDatabaseName = "TaldeRo";

        public static readonly string DefaultReportingDatabaseName = "TaldeRo_Reporting";

        public static readonly string DefaultReportingStagingDatabaseName = "TaldeRo_Reporting_Staging";

        /// <summary>
        /// DefaultAuditDatabaseName and DefaultFinishedDatabaseName below hold the same name as
        /// DefaultMainDatabaseName.
        /// </summary>
        public static readonly string DefaultAuditDatabaseName = "TaldeRo";

        public static readonly string DefaultFinishedDatabaseName = "TaldeRo";

        public static readonly string TenantManagementApplicationPoolName = "TenantManagementAppPool";

        /// <summary>
        /// 10080 minutes is 7 days (7 × 24 × 60); held as a double, the type TimeSpan.FromMinutes
        /// takes.
        /// </summary>
        public static readonly double TenantManagementApplicationPoolIdleTimeoutInMinutes = 10080;

        public static readonly string DefaultFormsDatabaseName = "KTAForms";

        public static readonly string DefaultPIDatabaseName = "TaldeRo_PI";

        /// <summary>
        /// Brace-wrapped tokens for text replacement in scripts and configuration; the braces make
        /// a token unlikely to occur in ordinary SQL.
        /// </summary>
        public static readonly string DataLayerDataSource = "{DATA_LAYER_DATASOURCE}";

        public static readonly string DataLayerUserId = "{DATA_LAYER_USERID}";

        public static readonly string DataLayerPassword = "{DATA_LAYER_PASSWORD]";

        public static readonly string DataLayerAuthType = "{DATA_LAYER_WINDOWS_AUTH}";

        public static readonly string DefaultDataLayerDatabaseNamePlaceholder = "{TALDERO_DOCUMENTS}";

        public static readonly string DataLayerBlobConnectionString = "{DATA_LAYER_BLOB_CONNSTRING}";

        public static readonly string DataLayerBlobContainerName = "{DATA_LAYER_BLOB_CONTAINER}";

        public static readonly string Audit = "AUDIT_LOG";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Finishedjob")]
        public static readonly string Finishedjob = "FINISHED_JOB";

        public static readonly string Form = "FORM";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Kfsdevice")]
        public static readonly string Kfsdevice = "DORDALIX_DEVICE";

        /// <summary>
        /// Hyphens and lower case fit blob container naming, which allows only lower-case letters,
        /// digits and hyphens.
        /// </summary>
        public static readonly string DataLayerBlobContainerNamePrefix = "-documents-";

        /// <summary>
        /// Includes the leading underscore, so replacing it with an empty string removes the whole
        /// suffix: X_{DevEnvironment} becomes X; DevEnvironmentPlaceholderForDB is the bare token
        /// for replacing with a value instead.
        /// </summary>
        public static readonly string DevEnvironmentPlaceholder = "_{DevEnvironment}";

        public static readonly string InstallErrorLog = "VendorsoftTaldeRoInstallErrorLog.txt";

        public static readonly string DevEnvironmentPlaceholderForDB = "{DevEnvironment}";

        /// <summary>
        /// A separate token for reporting staging names; the shorter {DevEnvironment} is not a
        /// substring of it, because its closing brace comes where this token continues, so
        /// replacing one leaves the other intact.
        /// </summary>
        public static readonly string DevEnvironmentReportingStagingPlaceholderForDB = "{DevEnvironmentReportingStaging}";

        public static readonly string DefaultDataLayerDisplayName = "TaldeRo_Documents";

        public static readonly string DefaultDataLayerDatabaseName = "TaldeRo_Documents";

        /// <summary>
        /// :setvar is a sqlcmd directive and DatabaseName below is the variable it sets, so
        /// changing the quoted name retargets any script text that uses $(DatabaseName).
        /// </summary>
        public static readonly string RepositoryPlaceholder2008 = @":setvar DatabaseName ""TaldeRo_Documents""";

        public static readonly string RepositoryPlaceholder2012 = @":setvar DatabaseName ""TaldeRo_Documents""";

        public static readonly string DatabaseName = @"DatabaseName";

        /// <summary>
        /// Per-database script names follow Create_, Drop_, Initialise_ and Convert_ prefixes; the
        /// files are spelled Initialise while the fields say Init.
        /// </summary>
        public static readonly string MainDBScriptCreate = "Create_Main.SQL";

        public static readonly string MainDBScriptDrop = "Drop_Main.sql";

        public static readonly string MainDBScriptInit = "Initialise_Main.sql";

        public static readonly string MainDBConversionScript = "Convert_Main.SQL";

        public static readonly string AuditDBScriptCreate = "Create_Audit.sql";

        public static readonly string AuditDBScriptDrop = "Drop_Audit.sql";

        public static readonly string AuditDBScriptInit = "Initialise_Audit.sql";

        public static readonly string AuditDBConversionScript = "Convert_Audit.SQL";

        public static readonly string FinishedJobsDBScriptCreate = "Create_Archive.sql";

        public static readonly string FinishedJobsDBScriptDrop = "Drop_Archive.sql";

        public static readonly string FinishedDBConversionScript = "Convert_Archive.SQL";

        public static readonly string FormsDBScriptCreate = "Create_Forms.SQL";

        public static readonly string FormsDBScriptDrop = "Drop_Forms.sql";

        public static readonly string FormsDBScriptInit = "Initialise_Forms.sql";

        public static readonly string FormsDBConversionScript = "Convert_Forms.SQL";

        /// <summary>
        /// License scripts come in on-premise and data-centre forms, each with a post-upgrade
        /// companion further down.
        /// </summary>
        public static readonly string LicenseConversionScript = "Convert_KLS_OnPremise.SQL";

        public static readonly string LicenseDatacenterConversionScript = "Convert_KLS_DataCenter.sql";

        public static readonly string ReportingAnalyticsSqlTablesCreate = "Galtarix.Reporting.Analytics.SQL_TablesCreate.sql";

        public static readonly string ReportingAnalyticsSqlDrop = "Galtarix.Reporting.Analytics.SQL_Drop.sql";

        public static readonly string ReportingAnalyticsSqlInitialize = "Galtarix.Reporting.Analytics.SQL_Initialize.sql";

        public static readonly string ReportingAnalyticsSqlConvert = "Galtarix.Reporting.Analytics.SQL_Convert.sql";

        public static readonly string ReportingAnalyticsStagingSqlTablesCreate = "Galtarix.Reporting.Analytics.Staging.SQL_TablesCreate.sql";

        public static readonly string ReportingAnalyticsStagingSqlDrop = "Galtarix.Reporting.Analytics.Staging.SQL_Drop.sql";

        public static readonly string ReportingAnalyticsStagingSqlInitialize = "Galtarix.Reporting.Analytics.Staging.SQL_Initialize.sql";

        public static readonly string ReportingAnalyticsStagingSqlConvert = "Galtarix.Reporting.Analytics.Staging.SQL_Convert.sql";

        /// <summary>
        /// These Azure table-create and initialise names equal the SQL Server staging and reporting
        /// names above.
        /// </summary>
        public static readonly string ReportingAnalyticsStagingAzureTablesCreate = "Galtarix.Reporting.Analytics.Staging.SQL_TablesCreate.sql";

        public static readonly string ReportingAnalyticsStagingAzureInitialize = "Galtarix.Reporting.Analytics.Staging.SQL_Initialize.sql";

        public static readonly string ReportingAnalyticsAzureTablesCreate = "Galtarix.Reporting.Analytics.SQL_TablesCreate.sql";

        public static readonly string DropSchemaObjects = "Drop_Schema_Objects.sql";

        public static readonly string PIDatabaseScriptCreate = "Create_PI.sql";

        public static readonly string PIDatabaseScriptDrop = "Drop_PI.sql";

        public static readonly string PIDatabaseConversionScript = "Convert_PI.SQL";

        public static readonly string MasterTenantsConversionScript = "Convert_MasterTenants.SQL";

        public static readonly string PostLicenseConversionScript = "PostUpgrade_KLS_OnPremise.SQL";

        public static readonly string PostLicenseDataCenterConversionScript = "PostUpgrade_KLS_DataCenter.SQL";

        public static readonly string PostMasterTenantsConversionScript = "PostUpgrade_MasterTenants.SQL";

        public static readonly string PostDataCenterTenantsConversionScript = "PostUpgrade_DataCenterTenants.SQL";

        public static readonly string PostUpgradeReportingAnalyticsStagingConversionScript = "PostUpgrade.Galtarix.Reporting.Analytics.Staging.sql";

        /// <summary>
        /// Another Windows-authentication template, using Data Source, Initial Catalog and
        /// Integrated Security instead of ConnTrustedStr's Server, Database and Trusted_Connection,
        /// with Encrypt=False; {0} is the server, {1} the database, and there is no trailing
        /// semicolon.
        /// </summary>
        public static readonly string ConnTrustedString = "Data Source={0};Initial Catalog={1};Encrypt=False;Integrated Security = True;TrustServerCertificate=False";

        /// <summary>
        /// Equals the leading part of TenantWindowsConnectionString before its {DevEnvironment}
        /// token.
        /// </summary>
        public static readonly string TaldeRoMain = "TaldeRo_Main";

        public static readonly string Underscore = "_";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "This is Ok")]
        public static readonly string DataCenterTenantsConversionScript = "Convert_DataCenterTenants.SQL";

        /// <summary>
        /// Same file as DataLayerScriptCreate2012; DataLayerScriptDrop and DataLayerScriptDrop2012
        /// likewise share one name.
        /// </summary>
        public static readonly string DataLayerScriptCreate = @"Repository2012_TablesCreate.sql";

        /// <summary>
        /// File-storage scripts come in enable and drop pairs, one pair for the data layer and one
        /// for the main database's training sets.
        /// </summary>
        public static readonly string DataLayerFileStorageCreateScript = @"FileSystemStorage_Enable.sql";

        public static readonly string DataLayerFileStorageDropScript = @"FileSystemStorage_Drop.sql";

        public static readonly string MainFileStorageCreateScript = @"TrainingSetsStorageFile_Enable.sql";

        public static readonly string MainFileStorageDropScript = @"TrainingSetsStorageFile_Drop.sql";

        public static readonly string DataLayerDocumentsDbFileGroupName = "DocumentsDbFileGroup";

        public static readonly string MainDbFileGroupName = "TrainingSets";

        public static readonly string ConversionScriptsFolder7510To76 = @"7.5.0.10 To 7.6.0.0";

        /// <summary>
        /// Option text for ALTER DATABASE ... SET, switching read committed isolation to or from
        /// row versioning.
        /// </summary>
        public static readonly string ReadCommittedON = "READ_COMMITTED_SNAPSHOT ON";

        public static readonly string ReadCommittedOFF = "READ_COMMITTED_SNAPSHOT OFF";

        public static readonly string DataLayerScriptCreate2012 = "Repository2012_TablesCreate.sql";

        public static readonly string DataLayerAzureScriptTablesCreate = "RepositoryAzure_TablesCreate.sql";

        /// <summary>
        /// Two spellings of the dbo schema as they appear in script text: the bracketed prefix
        /// [dbo]. and N'dbo', a T-SQL Unicode string literal; DataLayerDboSchema holds the same
        /// text as the second.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CEBPM", Justification = "needed")]
        public static readonly string DataLayerCEBPMRepositorySchema = @"[dbo].";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CEBPM", Justification = "needed")]
        public static readonly string DataLayerCEBPMRepositorySchema1 = "N'dbo'";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dbo", Justification = "name convention")]
        public static readonly string DataLayerDboSchema = "N'dbo'";

        public static readonly string DataLayerScriptDrop = "Repository2012_Drop.sql";

        public static readonly string DataLayerScriptDrop2012 = "Repository2012_Drop.sql";

        public static readonly string DataLayerScriptInit = "Repository2012_Init.sql";

        public static readonly string DataLayerConversionScript = "Convert_DataLayer.sql";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "acceptname")]
        public static readonly string GaltarixFrontOfficeCreateScript = "Create_DORDALIX.SQL";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "acceptname")]
        public static readonly string GaltarixFrontOfficeInitScript = "Initialise_DORDALIX.SQL";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "acceptname")]
        public static readonly string GaltarixFrontOfficeDropScript = "Drop_DORDALIX.SQL";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "ok")]
        public static readonly string GaltarixFrontOfficeConversionScript = "Convert_DORDALIX.SQL";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "acceptname")]
        public static readonly string LicenseCreateScript = "Create_KLS_OnPremise.SQL";

        public static readonly string LicenseOnpremiseTenantCreateScript = "Create_KLS_OnpremiseTenants.sql";

        public static readonly string LicenseOnpremiseTenantDropScript = "Drop_KLS_OnPremiseTenants.sql";

        // Tenant management scripts constants
        public static readonly string MasterDatabaseCreateScript = "Create_MasterTenants.sql";

        /// <summary>
        /// Master-tenant and data-centre scripts follow the same Create_, Initialise_ and Drop_
        /// pattern as the per-database scripts.
        /// </summary>
        public static readonly string MasterDatabaseInitializeScript = "Initialise_MasterTenants.sql";

        public static readonly string MasterDatabaseDropScript = "Drop_MasterTenants.sql";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Datacentre", Justification = "This is valid")]
        public static readonly string DatacentreDatabaseCreateScript = "Create_DataCenterTenants.sql";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Datacentre", Justification = "This is valid")]
        public static readonly string DatacentreDatabaseInitializeScript = "Initialise_DataCenterTenants.sql";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Datacentre", Justification = "This is valid")]
        public static readonly string DatacentreDatabaseDropScript = "Drop_DataCenterTenants.sql";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "acceptname")]
        // File names for drop scripts
        public static readonly string LicenseDropScript = "Drop_KLS_OnPremise.SQL";

        // Database Scripts Constants
        public static readonly string DatabaseScriptLoggedOnUserId = "INSTALL_NTUSERID";

        /// <summary>
        /// The @ entries are complete T-SQL assignment text: NEWID() yields a fresh
        /// uniqueidentifier each time the script runs, and the other two set NULL.
        /// </summary>
        public static readonly string DatabaseScriptLoggedOnUserName = "INSTALL_FULLNAME";

        public static readonly string DatabaseScriptLoggedOnUserGuid = @"@InstallUserGuid = NEWID()";

        public static readonly string DatabaseScriptLoggedOnUserPassword = @"@InstallUserPassword = NULL";

        public static readonly string DatabaseScriptLicense = @"@License = NULL";

        /// <summary>
        /// An unbraced plain word, so String.Replace changes every occurrence of CONNECTION_STRING
        /// in the script, not only a marked slot.
        /// </summary>
        public static readonly string DatabaseFormsScriptConnStringPlaceholder = "CONNECTION_STRING";

        /// <summary>
        /// [SERVER] uses T-SQL bracket quoting, so replacing it with a server name leaves the name
        /// unbracketed; &lt;OWNER&gt; pairs with DatabasePIScriptOwnerReplacement, which is dbo.
        /// </summary>
        public static readonly string DatabasePIScriptServerPlaceholder = "[SERVER]";

        public static readonly string DatabasePIScriptDatabaseMainPlaceholder = "<DATABASE_MAIN>";

        public static readonly string DatabasePIScriptDatabasePIPlaceholder = "<DATABASE_PI>";

        public static readonly string DatabasePIScriptDatabaseFinJobsPlaceholder = "<DATABASE_FIN_JOBS>";

        public static readonly string DatabasePIScriptOwnerPlaceholder = "<OWNER>";

        public static readonly string DatabasePIScriptOwnerReplacement = "dbo";

        /// <summary>
        /// Azure variants include the following dot, so replacing one with an empty string drops
        /// the qualifier and its dot together: &lt;DATABASE_MAIN&gt;.dbo.T becomes dbo.T.
        /// </summary>
        public static readonly string DatabasePIScriptServerPlaceholderAzure = "[SERVER].";

        public static readonly string DatabasePIScriptDatabaseMainPlaceholderAzure = "<DATABASE_MAIN>.";

        public static readonly string DatabasePIScriptDatabaseFinJobsPlaceholderAzure = "<DATABASE_FIN_JOBS>.";

        public static readonly string DatabasePIScriptOwnerPlaceholderAzure = "<OWNER>.";

        public static readonly string SqlConversionScriptsFolder = @"DatabaseScripts\SQL Server\";

        public static readonly string DatabaseScriptsFolder = @"DatabaseScripts\";

        public static readonly string AzureScriptsLocation = @"TenantManagement\Scripts\";

        /// <summary>
        /// FailedToExecute ends with a colon and SuccessfullyExecuted starts with a space, so a
        /// script name goes after the first and before the second.
        /// </summary>
        public static readonly string FailedToExecute = "Failed to Execute :";

        public static readonly string SuccessfullyExecuted = " is Successfully Executed. ";

        public static readonly string ContactAdministrator = @" : Please contact Administrator";

        public static readonly string UpgradeFailed = "UPGRADE FAILED";

        /// <summary>
        /// Leading and trailing spaces are part of these values: UpgradeFrom + a + UpgradeTo + b +
        /// UpgradeSuccessful reads UPGRADE From a To b is SUCCESSFUL.
        /// </summary>
        public static readonly string UpgradeFrom = "UPGRADE From ";

        public static readonly string UpgradeSuccessful = " is SUCCESSFUL ";

        public static readonly string UpgradeNotNeeded = "UPGRADE NOT NEEDED";

        public static readonly string UpgradeTo = " To ";

        public static readonly string UpgradeFor = " for ";

        /// <summary>
        /// Token standing for a schema name in script text.
        /// </summary>
        public static readonly string SchemaPlaceholder = "{Schema}";

        public static readonly string DataLayerScriptsFolder = @"DataLayer\";

        public static readonly string LicensingScriptFolder = @"LicenseScripts\";

        public static readonly string ReportingScriptFolder = @"Reporting\";

        public static readonly string TenantScriptFolder = @"TenantScripts\";

        public static readonly string UpgradeDirectoryPath = @"{0} To {1} Conversion Scripts\";

        public static readonly string LiveSchema = "live";

        public static readonly string DevSchema = "dev";

        /// <summary>
        /// ReportingStagingSchema is a prefix of ReportingLiveSchema, so a plain String.Replace of
        /// reportingstaging also alters every reportingstaginglive.
        /// </summary>
        public static readonly string ReportingLiveSchema = "reportingstaginglive";

        public static readonly string ReportingStagingSchema = "reportingstaging";

        // Default Schema Name
        public static readonly string DefaultSchemaName = @"dbo";

        /// <summary>
        /// Each DefaultSchema form is a distinct literal spelling of dbo. in script text: space,
        /// bracket, quote, N-quote, capital D and tab prefixed. String.Replace is ordinal and
        /// case-sensitive, so ' Dbo.' is not matched by ' dbo.' and needs its own entry.
        /// </summary>
        public static readonly string DefaultSchema = @" dbo.";

        public static readonly string DefaultSchema2 = @"[dbo].";

        public static readonly string DefaultSchema3 = @"'dbo.";

        public static readonly string DefaultSchema4 = @"N'[dbo].";

        public static readonly string DefaultSchema5 = @"N'dbo.";

        public static readonly string DefaultSchema6 = @" Dbo.";

        public static readonly string DefaultSchema7 = "\tdbo.";

        public static readonly string SysObjects = "sysobjects";

        // SharePoint Publishing Constants
        public static readonly string DefaultSiteRoot = "Default Web Site";

        public static readonly string WebServiceAliasName = @"TaldeRoSharepointCommunicator";

        // Command Line Constants
        public static readonly string SilentInstallParameter = @"/SILENT";

        /// <summary>
        /// Switches include the leading slash and are upper case, so a case-sensitive comparison
        /// with /silent does not match.
        /// </summary>
        public static readonly string InputFileParameter = @"/INPUTFILE";

        // SQL Version Constants
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SQL", Justification = "ValidName")]
        public static readonly string SQL2008 = @"SQL2008";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SQL", Justification = "ValidName")]
        public static readonly string SQL2012 = @"SQL2012";

        /// <summary>
        /// MSSQLSERVER is the name SQL Server gives a default instance, and (local) below addresses
        /// the default instance on this machine.
        /// </summary>
        public static readonly string DefaultInstance = "MSSQLSERVER";

        public static readonly string AzureDatabaseServerType = "Azure";

        /// <summary>
        /// VCRuntimeFolder has leading and trailing backslashes and VC64RuntimeFolder only a
        /// trailing one, so joining them gives \VCRunTime\x64\.
        /// </summary>
        public static readonly string VC64RuntimeFolder = @"x64\";

        public static readonly string DefaultServerName = "(local)";

        public static readonly string VCRuntimeFolder = @"\VCRunTime\";

        public static readonly string VCRuntimeFolder2019 = @"\VCRunTime2019\";

        public static readonly string ArgumentsTorunExe = @"/s /v /qn /min /norestart";

        public static readonly string HttpsProtocol = "https";

        public static readonly string HttpProtocol = "http";

        public static readonly string TransformationServer = "Transformation Server";

        public static readonly string LicenseProxyServer = "LicenseServerProxy";

        public static readonly string StyleSheetsFolder = @"DalsaTix.Web\Forms\StyleSheets";

        public static readonly string ImagesFolder = @"DalsaTix.Web\Forms\Images";

        /// <summary>
        /// Registry path under which .NET Framework 4.5 and later write a DWORD named Release; the
        /// Release field below holds that name in lower case, which works because registry value
        /// names are case-insensitive.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dotnet", Justification = "Intended")]
        public static readonly string DotnetFrameworkKey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full";

        public static readonly string WcfHttpActivation45 = "WCF-HTTP-ACTIVATION45";

        public static readonly string Enabled = "ENABLED";

        public static readonly string Release = "release";

        public static readonly string Localhost = "localhost";

        public static readonly int Windows81Version = 378675;

        public static readonly int Windows78Version = 378758;

        public static readonly int Windows2008Version = 379893;

        public static readonly string TenantManagementWebFolder = @"DalsaTix.Web.TenantManagement\";

        public static readonly string TenantManagementFolder = "DalsaTix.Web.TenantManagement";

        /// <summary>
        /// Leading and trailing backslash, so TenantManagementFolder + LocalizationFolder ends in
        /// TenantManagement\Localization\.
        /// </summary>
        public static readonly string LocalizationFolder = "\\Localization\\";

        /// <summary>
        /// Lower case, while many script names end in .SQL, so an ordinal EndsWith check with this
        /// value misses names such as Create_Main.SQL.
        /// </summary>
        public static readonly string SqlExtension = ".sql";

        public static readonly string FolderDataTable = "FolderData";

        /// <summary>
        /// Like ConversionScriptsFolder7510To76, lacks the Conversion Scripts suffix that
        /// UpgradeDirectoryPath adds.
        /// </summary>
        public static readonly string ConversionScriptFolder77To78 = "7.7.0.0 To 7.8.0.0";

        /// <summary>
        /// readonly fixes only the reference: Add or Remove on this list changes it for every
        /// caller for the rest of the process. It starts with five version strings.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Constant strings only")]
        public static readonly System.Collections.Generic.List<string> ProductVersionRelatedHotFixes = new System.Collections.Generic.List<string> { "6.0.0.1", "6.0.0.2", "6.0.0.3", "6.0.1.0", "6.0.1.1" };

        // The ModuleInfo type is serialized with namespace "DalsaTix.Core.Model" and version 1.0.0.0. If the type is
        // renamed or has incompatible changes this query needs to reflect the changes, otherwise inserted entries will be ignored
        // when loading modules into the platform.
        public static readonly string ModulesQuery = @"INSERT INTO dbo.MODULE([ID],[NAME],[TYPE],[CLIENT_PLATFORM],[SORT_ORDER],[DATA])
                                                        VALUES(0x0A93483062314CCF9194ED6A7E1E2CEF,'Insight',1,0,9,'<?xml version=""1.0"" encoding=""utf-8""?><ModuleInfo xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema""><Id>0A93483062314CCF9194ED6A7E1E2CEF</Id><Name>MODULE_NAME_INSIGHT</Name><Description>MODULE_DESC_INSIGHT</Description><ImagePath>/Agility.Client.SL.Common;component/Assets/Images/HomeInsight.png</ImagePath><ImageHighlight>false</ImageHighlight><Assembly /><ClassName/><ModuleType>Client</ModuleType><SatelliteAssembly /><RequiredAssemblies /><Url></Url></ModuleInfo>')";

        /// <summary>
        /// Assembly-qualified type name; its Version, Culture and PublicKeyToken parts must match
        /// the assembly that loads, or a strong-named type load fails.
        /// </summary>
        public static readonly string LoggingWithIOConstant = @"DalsaTix.Common.Logging.LogMethodWithIOCallHandler, DalsaTix.Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";

        // Xml Nodes
        public static readonly string RegisterPath = "//*[local-name()='register']";

        public static readonly string UnityInterceptionPath = "//*[local-name()='interception']";

        /// <summary>
        /// Matches comments containing LogMethodRegistration; ExtensionPathForUncomment finds the
        /// extension element once that text is markup again.
        /// </summary>
        public static readonly string ExtensionPath = "//comment()[contains(., 'LogMethodRegistration')]";

        public static readonly string ExtensionPathForUncomment = "//*[local-name()='extension']";

        /// <summary>
        /// Property names for binding a file-group drop-down: Name is displayed and Code is the
        /// selected value.
        /// </summary>
        public static readonly string FileGroupDropDownDisplayMember = "Name";

        public static readonly string FileGroupDropDownValueMember = "Code";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "CPP needed")]
        public static readonly string CPPX86RegistryKey = @"Installer\Products\21EE4A31AE32173319EEFE3BD6FDFFE3";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "CPP needed")]
        public static readonly string CPPX64RegistryKey = @"Installer\Products\6E8D947A316B3EB3F8F540C548BE2AB9";

        /// <summary>
        /// SQLNCLI11 and SQLNCLI10 are the registry names of the SQL Server Native Client versions,
        /// each with a CurrentVersion key.
        /// </summary>
        public static readonly string Sql2012ClientToolsRegistryKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\SQLNCLI11\CurrentVersion";

        public static readonly string Sql2008ClientToolsRegistryKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\SQLNCLI10\CurrentVersion";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Aspnet is OK")]
        public static readonly string AspnetRegistryKey = @"SOFTWARE\Microsoft\InetStp\Components";

        // Description for Visual C++ Packages for Visual Studio 2013
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "CPP needed")]
        public static readonly string VisualCPP2013X86Description = "Visual C++ Packages for Visual Studio 2013 (X86)";

        public static readonly string WindowsServer = "Server";

        public static readonly string ProductionDeploymentName = "Production";

        public static readonly string DuplicateDatabaseName = "Database already exists.";

        public static readonly string WcfActivationKeyforIIS7 = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.0\Setup\Windows Communication Foundation\HTTPActivation";

        public static readonly string WcfActivationKeyforIIS8 = @"SOFTWARE\Microsoft\ServerManager\ServicingStorage\ServerComponentCache\NET-WCF-Services45\";

        public static readonly string SynchronousOnlyProcessing = "SynchronousOnlyProcessing";

        /// <summary>
        /// Includes the colon, so it is appended straight to a host name: localhost plus this gives
        /// localhost:443.
        /// </summary>
        public static readonly string DefaultSslPortWithColon = @":443";

        /// <summary>
        /// A readonly array whose elements any caller can still reassign; the order is live, then
        /// dev.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly", Justification = "Required")]
        public static readonly string[] DeploymentType = { "live", "dev" };

        // To excecute the database scripts during the appsetting section added for encrypt the connection string
        public static readonly string[] appSettingConnectionStringKeys = new string[]
        {
            MainDBConnectionString,
            ArchiveDBConnectionString,
            AuditDBConnectionString,
            PIDBConnectionString,
            ReportingMainDBConnectionString,
            ReportingStagingDBConnectionString
        };

        /// <summary>
        /// Two-letter culture name for Japanese, a form CultureInfo accepts.
        /// </summary>
        public static readonly string JapaneseLocalName = "ja";

        public enum SQLServerAuthenticationMode
        {
            [LocalizedDescription("WINDOWS_AUTHENTICATION", typeof(Strings))]
            WindowsAuthentication,

            /// <summary>
            /// Uses the same description key as AzureAuthenticationMode.SQLServerAuthentication.
            /// </summary>
            [LocalizedDescription("SQL_SERVER_AUTHENTICATION", typeof(Strings))]
            SQLServerAuthentication
        }

        public enum DatabaseConnectionStatus
        {
            /// <summary>
            /// None is 0 and therefore the default value of this type.
            /// </summary>
            None,
            SuccessfullyConnected,
            DatabaseConnectionError,
            InsufficientPermissions
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "bypassing")]
        public enum InstallType
        {
            /// <summary>
            /// Values run from 0 in declaration order, WebServer 0 through UpgradeDatabasesOnly 11,
            /// so inserting a member shifts every later number.
            /// </summary>
            [LocalizedDescription("WEBSERVERRTTS", typeof(Strings))]
            WebServer,

            [LocalizedDescription("APPLICATIONSERVER", typeof(Strings))]
            ApplicationServer,

            [LocalizedDescription("WEBAPPLICATIONSERVER", typeof(Strings))]
            Both,

            [LocalizedDescription("DATABASEONLY", typeof(Strings))]
            DatabaseOnly,

            [LocalizedDescription("RTTS", typeof(Strings))]
            RTTS,

            [LocalizedDescription("LICENSESERVER", typeof(Strings))]
            LicenseServer,

            [LocalizedDescription("REPORTINGSERVER", typeof(Strings))]
            ReportingServer,

            [LocalizedDescription("INTEGRATIONSERVER", typeof(Strings))]
            IntegrationServer,

            [LocalizedDescription("TRANSFORMATIONSERVER", typeof(Strings))]
            TransformationServer,

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OPMT", Justification = "needed")]
            [LocalizedDescription("OPMTAPPSERVER", typeof(Strings))]
            OPMTApplicationServer,

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OPMT", Justification = "Needed")]
            [LocalizedDescription("OPMTBOTH", typeof(Strings))]
            OPMTBoth,

            [LocalizedDescription("UPGRADEDATABASESONLY", typeof(Strings))]
            UpgradeDatabasesOnly,
            /// <summary>
            /// From here on members carry no LocalizedDescription attribute, so a lookup of that
            /// attribute finds none for them.
            /// </summary>
            ClientToolsOnly,
            RttsOnly,
            Client,
            NEWINSTALL,
            DEDICATEDCORE,
            RTTSCAPTURE,
            DalsaTixInstall,
            /// <summary>
            /// Fullinstall and FullInstall differ only by case and are separate values, 19 and 31,
            /// so a case-insensitive Enum.Parse cannot tell them apart.
            /// </summary>
            Fullinstall,
            KtaStandAlone,
            UPGRADE,
            UpgradeDbOnly,
            Database,
            ImportConnector,
            Restore,
            AgilityWorkerAndServerInstall,
            AgilityWorkerInstall,
            ClientToolsAndLicensingService,
            DbOnly,
            Express,
            FullInstall,
            HA,
            LicensingService,
            NewLicense,
            PostGaUpdateUninstall,
            RTTSEXPORTER,
            Repair,
            Server,
            TMS,
            TenantManagementDbOnlyWithoutMaster,
            Complete,
            MultiTenancyComplete
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "bypassing")]
        public enum AuthType
        {
            /// <summary>
            /// None is 2, not the default; the default value 0 is Windows.
            /// </summary>
            Windows,
            Anonymous,
            None
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "bypassing")]
        public enum DatabaseServerType
        {
            /// <summary>
            /// SQLAzure is 0 and therefore the default.
            /// </summary>
            [LocalizedDescription("SQL_AZURE", typeof(Strings))]
            SQLAzure,

            [LocalizedDescription("SQL_SERVER_NONSSL", typeof(Strings))]
            SQLServerNonSSL
        }

        public enum AzureAuthenticationMode
        {
            /// <summary>
            /// Numbers line up with AzureActiveDirectoryAuthentication: password is 1,
            /// system-assigned 2 and user-assigned 3 in both, with SQL authentication and Off both
            /// at 0.
            /// </summary>
            [LocalizedDescription("SQL_SERVER_AUTHENTICATION", typeof(Strings))]
            SQLServerAuthentication,

            [LocalizedDescription("AZURE_ACTIVE_DIRECTORY_PASSWORD", typeof(Strings))]
            AzureActiveDirectoryPassword,

            [LocalizedDescription("AZURE_MANAGED_IDENTITY_SYSTEM_ASSIGNED", typeof(Strings))]
            AzureManagedIdentitySystemAssigned,

            [LocalizedDescription("AZURE_MANAGED_IDENTITY_USER_ASSIGNED", typeof(Strings))]
            AzureManagedIdentityUserAssigned
        }

        public enum AzureActiveDirectoryAuthentication
        {
            /// <summary>
            /// Off has no Description attribute, unlike the other three members.
            /// </summary>
            Off,

            [Description("Azure Active Directory - Password")]
            AzureActiveDirectoryPassword,

            [Description("Active Directory ManagedIdentity - System Assigned")]
            SystemAssignedManagedIdentity,

            [Description("Active Directory ManagedIdentity - User Assigned")]
            UserAssignedManagedIdentity,
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "bypassing")]
        public enum InstallAction
        {
            /// <summary>
            /// Install through Upgrade take 0 to 4.
            /// </summary>
            Install,
            Uninstall,
            Repair,
            HotFix,
            Upgrade,
            /// <summary>
            /// The explicit 7 leaves 5 and 6 unused; each later member counts up from here, so
            /// MultiTenancyUninstall is 8 and TenantManagementInstall 9, and casting 5 or 6 gives
            /// an unnamed value for which Enum.IsDefined returns false.
            /// </summary>
            MultiTenancyInstall = 7,
            MultiTenancyUninstall,
            TenantManagementInstall,
            TenantManagementUninstall,
            IntegrationServerInstall,
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnInstall", Justification = "ok")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "ok")]
            IntegrationServerUnInstall,
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
            MultiTenancyRepair,
            IntegrationServerUpgrade,
            IntegrationServerHotfix,
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
            MultiTenancyUpgrade,
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
            MultiTenancyHotfix,
            TenantManagementUpgrade,
            TenantManagementHotfix,
            /// <summary>
            /// Using only from OPMT for uninstall KTA Patch file. The server name information
            /// will be fetched from config file of KTA to uninstall or install patch file of KTA
            /// </summary>
            PatchUninstall,
            UpgradeDBOnly,
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "KTA")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Bfor")]
            UpgradeDBforExistingKTA,
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multitenancy")]
            MultitenancyUpgradeDBOnly,
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Bfor")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multitenancy")]
            UpgradeDBforExistingMultitenancy,
            TenantManagementUpgradeDBOnly,
            UpgradeFromTenantPack_2_0_0_6,
            UpgradeFromTenantPack_2_0_0_7,
            UpgradeFromIP680,
            New,
            NEWINSTALL,
            PATCHTMS,
            DatabaseUpgrade,
            MODIFYRTTSCAD,
            Modify,
            PATCH,
            UpgradeTaldeRo,
            InstallTaldeRo,
            MODIFY,
            REPAIROPMT,
            UNINSTALLTMS,
            UnInstallPatch,
            /// <summary>
            /// UnInstallTaldeRo and UninstallTaldeRo, like InstallHotFix and InstallHotfix, differ
            /// only in case and are distinct values, so parsing text into this enum must be
            /// case-sensitive to reach the intended member.
            /// </summary>
            UnInstallTaldeRo,
            UninstallTaldeRo,
            UpgradeDatabasesOnly,
            UpgradeTenantManagementDatabasesOnly,
            UpgradeingExistingMultiTenancyDatabases,
            AddServices,
            HotFixInstaller,
            INSTALLRTTSEXP,
            InstallComponentHotfix,
            InstallHotFix,
            InstallHotfix,
            InstallPatch,
            InstallTA,
            InstallZipHotfix,
            Install_10_2_AddHotfix,
            MODIFYRTTSEXP,
            MultiTenancyDatabaseUpgrade,
            MultiTenancyTAInstall,
            MultiTenancyTAUpgrade,
            MultiTenantInstallTA,
            MultiTenantManagementUninstall,
            MultiTenantRemoveTA,
            PATCHRTTSCAD,
            RemoveHotfix,
            RemoveTA,
            SilentDatabaseUpgrade,
            TenantManagementServiceInstall,
            TenantManagementServiceUninstall,
            UNINSTALLOPMT,
            UpdateCoreAndTMDB,
            UpdateCoreDB,
            UpgradeDbOnlyFailure,
            UpgradeOneVM2106Patch4,
            UpgradePatch,
            UpgradeTA,
            AgilityInstall,
            TaldeRoUpgrade,
            EditServerLocations,
            TaldeRoUnInstall,
            PartialUninstall,
            HotFixInstall,
            TenantSecureInstall
        }

        /// <summary>
        /// Slots of the install and hotfix wizard pages; the wizard starts at slot 0. The hotfix
        /// wizard has its own three slots.
        /// </summary>
        public enum DialogPanelID
        {
            WelcomePanelInstallID = 0,
            LicenseAgreementPanelInstallID = 1,
            InstallOptionPanelInstallID = 2,
            InstallTypePanelInstallID = 3,
            ASInstallOptionsPanelInstallId = 4,
            PreRequisitePanelInstallID = 5,
            InstallPathPanelInstallID = 6,
            IdentityConfigPanelInstallID = 7,
            DatabasePanelInstallID = 8,
            DatabaseSummaryPanelInstallID = 9,
            StorageTypeSelectionPanelId = 10,
            UserPasswordPanelInstallID = 11,
            ImportOptionsPanelInstallID = 12,
            InstallSummaryPanelInstallID = 13,
            ProgressPanelInstallID = 14,
            LicenseServerInfoPanelInstallID = 15,
            LicenseActivationPanelInstallId = 16,
            FinishPanelInstallID = 17,
            ClientSelectSeverPathID = 18,
            TenantInformationPanelInstallID = 19,
            /// <summary>
            /// These three reuse 0, 1 and 2, so HotfixWelcomePanelInstallID equals
            /// WelcomePanelInstallID; a switch cannot list both as separate cases, and ToString on
            /// 0 may return either name.
            /// </summary>
            HotfixWelcomePanelInstallID = 0,
            HotfixProgressPanelInstallID = 1,
            HotfixFinishPanelInstallID = 2
        }

        public enum InstallDatabaseType
        {
            /// <summary>
            /// Automatic is 0 and therefore the default; New, Install and NewUpgradeDatabase are
            /// separate values.
            /// </summary>
            Automatic,
            Manual,
            None,
            Install,
            NewUpgradeDatabase,
            New,
            SkipDatabaseCreation,
            Upgrade
        }

        public enum Prerequisite
        {
            /// <summary>
            /// Each prerequisite carries a LocalizedDescription key tied to the Strings type; the
            /// order gives OperatingSystem 0 through SqlServerMixedMode 7.
            /// </summary>
            [LocalizedDescription("PREREQUISITE_WINDOWS", typeof(Strings))]
            OperatingSystem,

            [LocalizedDescription("DOT_NET_FRAMEWORK", typeof(Strings))]
            DotnetFramework,

            [LocalizedDescription("IIS", typeof(Strings))]
            IIS,

            [LocalizedDescription("WCF_HTTP_ACTIVATION", typeof(Strings))]
            WCFHttpActivation,

            [LocalizedDescription("SQL_COMMAND_UTILITIES", typeof(Strings))]
            SqlCommandUtilities,

            [LocalizedDescription("DATA_BASE_CREATION_PERMISSONS", typeof(Strings))]
            DatabaseCreationPermissions,

            [LocalizedDescription("VISUAL_PLUS_FOR_VISUALSTUDIO", typeof(Strings))]
            VisualCPlusPlusForVisualStudio2013,

            [LocalizedDescription("SQL_SERVER_MIXED_MODE", typeof(Strings))]
            SqlServerMixedMode
        }

        /// <summary>
        /// Upgrade status kept in the data-centre and master tenant databases.
        /// </summary>
        public enum DatabaseUpgradeStatus
        {
            /// <summary>
            /// NotStarted is 0, so a status field never assigned reads NotStarted.
            /// </summary>
            NotStarted,
            Completed
        }

        public enum LicenseServerType
        {
            /// <summary>
            /// Numbering starts at 1, so default(LicenseServerType), 0, matches neither member; the
            /// texts are System.ComponentModel Description attributes, read through reflection.
            /// </summary>
            [Description("Primary Server")]
            Primary = 1,

            [Description("Backup Server")]
            Backup = 2
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "bypassing")]
        public enum InstallMode
        {
            /// <summary>
            /// Normal is 0 and therefore the default.
            /// </summary>
            Normal,
            Silent,
            Create,
        }

        public enum InstallOption
        {
            OneTime,
            UserPreference,
            Unattended
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is valid")]
        public enum MultiTenancyInstallMode
        {
            /// <summary>
            /// Production and Live, Additional and AdditionalServers are separate members with
            /// distinct numbers.
            /// </summary>
            Production,
            Additional,
            Live,
            Dev,
            AdditionalServers,
            First,
            MonolithicToMultiTenancy
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi")]
        public enum MultiTenantedAzureSQLAuthenticationMode
        {
            /// <summary>
            /// The only member, value 0, so a value of this type reads SQLServerAuthentication
            /// unless an undefined number is cast in.
            /// </summary>
            [Description("SQL Authentication")]
            SQLServerAuthentication
        }

        /// <summary>
        /// Verbatim string of one backslash, the Windows path separator.
        /// </summary>
        public static readonly string FolderSeperator = @"\";

        /// <summary>
        /// SQLExpressFolder and DefaultSqlExpressInstance hold the same text for different uses;
        /// SQLExpressParameters names the instance SQLEXPRESS in upper case, which SQL Server
        /// treats as the same instance name.
        /// </summary>
        public static readonly string SQLExpressFolder = @"SQLExpress";

        public static readonly string DefaultSqlExpressInstance = "SQLExpress";

        public static readonly string SQLExpressExeName = "SQLEXPR_x64_ENU.exe";

        /// <summary>
        /// Slots: {0} SQL service account, {1} sa password, {2} service account password, {3}
        /// sysadmin accounts. Each is wrapped in double quotes, so values with spaces survive, but
        /// a value containing a double quote ends the argument early. SECURITYMODE=SQL turns on
        /// mixed authentication, which SQL Server setup accepts only together with SAPWD.
        /// </summary>
        public static readonly string SQLExpressParameters = "/q /ACTION=INSTALL /FEATURES=SQLEngine /INSTANCENAME=SQLEXPRESS /SQLSVCACCOUNT=\"{0}\" /SECURITYMODE=SQL /SAPWD=\"{1}\" /SQLSVCPASSWORD=\"{2}\" /SQLSYSADMINACCOUNTS=\"{3}\" /AGTSVCACCOUNT=\"NT AUTHORITY\\Network Service\" /SQLSVCINSTANTFILEINIT=\"True\" /IACCEPTSQLSERVERLICENSETERMS";

        // Log File And directory Constants
        // ReSharper disable once InconsistentNaming
        public static readonly string GaltarixTaldeRo = @"\Galtarix\TaldeRo\";

        public static readonly string ProductionEnvironmentID = "1434F1697B070BB02346764E43178820";
    }
}
