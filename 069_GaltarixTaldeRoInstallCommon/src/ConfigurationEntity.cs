namespace Galtarix.TaldeRo.Install.Common
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Eventing.Reader;
    using System.Globalization;
    using System.Linq;
    using System.Timers;
    using System.Xml.Serialization;
    using DalsaTix.Common;
    using Galtarix.TaldeRo.Install.Common.DataModel;

    #endregion

    /// <summary>
    /// Configuration Entity
    /// </summary>
    public class ConfigurationEntity
    {
        #region local variables
        /// <summary>
        /// local variable declaration for InstallDirectory
        /// </summary>
        private string installDirectory;

        /// <summary>
        /// local variable declaration for WebConfigContent
        /// </summary>
        private string webConfigContent;

        /// <summary>
        /// local variable db for CCMServerUrl
        /// </summary>
        private string ccmServerUrl;

        /// <summary>
        /// local variable declaration for ApplicationServerName
        /// </summary>
        private string applicationServerName;

        /// <summary>
        /// local variable InstallType
        /// </summary>
        private AgilityConstants.InstallType installType;

        /// <summary>
        /// local variable DatabaseServerType
        /// </summary>
        private AgilityConstants.DatabaseServerType databaseServerType;

        /// <summary>
        /// local variable MultiTenancyInstallMode
        /// </summary>
        private AgilityConstants.MultiTenancyInstallMode multiTenancyInstallMode;

        /// <summary>
        /// local variable CacheType
        /// </summary>
        private DalsaTix.Common.CacheType cacheType;

        /// <summary>
        /// local variable InstallAction
        /// </summary>
        private AgilityConstants.InstallAction installAction;

        /// <summary>
        /// local variable InstallLicenseProxy
        /// </summary>
        private bool installLicenseProxy;

        /// <summary>
        /// local variable TenantServiceURL
        /// </summary>
        private string tenantServiceURL;

        /// <summary>
        /// local variable DatabaseInformation
        /// </summary>
        private DatabaseEntityCollection databaseInformation;

        /// <summary>
        /// local variable IdentityInformation
        /// </summary>
        private IdentityEntity identityInformation;

        /// <summary>
        /// ServicesInstallOptions
        /// </summary>
        private ApplicationServerInstallOptions servicesInstallOptions;

        /// <summary>
        /// EmailConfig
        /// </summary>
        private EmailConfigEntity emailConfig;

        /// <summary>
        /// local variable PreRequisiteInfo
        /// </summary>
        private PreRequisiteEntity preRequisiteInfo;

        private LicenseEntity licenseInformation;
        private RepairOptionEntity repairInformation;
        private CacheConfigEntity cacheConfigEntity;
        private string sourceDirectory;
        /// <summary>
        /// This starts empty rather than null, so string operations on it are valid before a
        /// version is detected.
        /// </summary>
        private string installedProductVersion = string.Empty;
        private bool installTransformationServer;
        private bool sslEnabled;
        private string azureStorageConnectionString;
        private string userName;
        private string password;
        /// <summary>
        /// The site root starts at the shared default constant. An install file that leaves the
        /// site root out keeps this value.
        /// </summary>
        private string siteRoot = AgilityConstants.DefaultSiteRoot;
        /// <summary>
        /// This starts empty rather than null, like the installed version.
        /// </summary>
        private string webServerName = string.Empty;
        private string tenantConnectionString;
        private List<BindingEntity> bindingCollection;
        private List<BindingEntity> coreWorkerServiceBindings;
        private List<AppSettingEntity> webConfigAppSettings;
        private List<AppSettingEntity> coreWorkerServiceAppSettings;
        private List<BindingEntity> exportServiceBindings;
        private List<AppSettingEntity> exportServiceAppSettings;
        private List<BindingEntity> exportConnectorBindings;
        private List<AppSettingEntity> exportConnectorAppSettings;
        private List<BindingEntity> regAscBindings;
        private List<AppSettingEntity> regAscAppSettings;
        private List<BindingEntity> tmsBindings;
        private List<AppSettingEntity> tmsAppSettings;
        private List<AppSettingEntity> streamingServiceAppSettings;
        private string ktaResourcePassword;
        private string ktaResourceUserName;
        private bool startServices;
        private bool importWorkspacePackage;
        private string rollBackToVersion;
        /// <summary>
        /// This is kept as text exactly as given in the configuration. Consumers must parse it as a
        /// number of seconds and handle empty or non-numeric values.
        /// </summary>
        private string scriptExecutorWaitIntervalInSeconds;
        /// <summary>
        /// This is kept as text like the wait interval above. Parsing and range checks happen where
        /// it is used.
        /// </summary>
        private string coreWorkerJobThreadPoolSize;
        /// <summary>
        /// Null means the setting was not given. The constructor replaces null with false, so null
        /// appears only if a caller sets it.
        /// </summary>
        private bool? isDatabaseWindowsAuthentication;
        /// <summary>
        /// This holds the authentication mode found before the change, so it can be compared with
        /// IsDatabaseWindowsAuthentication during upgrade.
        /// </summary>
        private bool? previousIsDatabaseWindowsAuthentication;
        private bool? checkDatabaseCompatibility;
        private bool inactivateAllTenants;
        private bool isDocker;
        /// <summary>
        /// This records that the ADAL step already ran. The constructor starts it as false.
        /// </summary>
        private bool adalInstallationCompleted;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationEntity"/> class. 
        /// </summary>
        public ConfigurationEntity()
        {
            // The constructor gives defaults so a configuration built in code, or read from a file
            // that leaves elements out, has these members ready. The export, registration, TMS and
            // streaming lists, DatabaseInformation, LicenseInformation and PreRequisiteInfo are
            // not created here and stay null until assigned.
            this.RepairInformation = new RepairOptionEntity();
            this.IdentityInformation = new IdentityEntity();
            this.LicenseServer = new ProductLicenseServerEntity();
            this.EmailConfig = new EmailConfigEntity();
            // This sets the field directly. The CacheConfigEntity setter only stores the value, so
            // the effect is the same as setting the property.
            this.cacheConfigEntity = new CacheConfigEntity();
            this.BindingCollection = new List<BindingEntity>();
            this.CoreWorkerServiceBindings = new List<BindingEntity>();
            this.WebConfigAppSettings = new List<AppSettingEntity>();
            this.CoreWorkerServiceAppSettings = new List<AppSettingEntity>();
            // The transformation server starts with WCF port 9001 and an empty config file path.
            // An install file that leaves these out keeps these values.
            this.TransformationServerInfo = new TransformationServerInfo
            {
                WcfPort = 9001,         // Port initialized to the default port
                TSConfigFile = string.Empty // TSConfigFile Path initialized
            };
            // Services start after install unless the configuration turns this off.
            this.StartServices = true;  // Start services
            // Both nullable flags start as false, meaning SQL authentication, not null. A null
            // here appears only if a caller assigns it later.
            this.IsDatabaseWindowsAuthentication = false;    //SQL Authentication
            this.PreviousIsDatabaseWindowsAuthentication = false;        //If previous is SQL Authentication
            // False here, not null, so a reader that treats null as "not specified" sees an
            // explicit no by default.
            this.CheckDatabaseCompatibility = false;
            this.ServicesInstallOptions = new ApplicationServerInstallOptions();
            // Null, not empty, marks the host names as not supplied. Code testing these values
            // should treat null and empty as different unless it checks both.
            this.DevHostName = null;
            this.LiveHostName = null;
            this.KTAResourceUserName = string.Empty;
            this.IsDocker = false;
            this.IgnoreBrokenFoldersOnUpgrade = false;
            this.CaptureConfiguration = new CaptureConfigurationEntity();
            // UserPreference is the starting install option until the configuration chooses
            // another.
            this.InstallOption = AgilityConstants.InstallOption.UserPreference;
            this.SkipLicenseActivation = false;
            // This matches the value PopulateEnum sets again whenever InstallInfo is present.
            this.InactivateAllTenants = true;
            this.AdditionalDeploymentName = string.Empty;
            // The integration server target is assumed to be multitenanted unless the
            // configuration says otherwise.
            this.IsIntegrationServerTargetMultitenanted = true;
            this.IsLiveAndAdditionalHostNamesSame = false;
            this.AdditionalHostNameUpdateRequired = false;
            this.AdditionalDeploymentHostName = null;
            this.ADALInstallationCompleted = false;
            this.RttsUseHostedAzureBlobStorage = false;
        }

        /// <summary>
        /// Gets or sets UserName
        /// </summary>
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Gets or sets Password
        /// </summary>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// Gets or sets BrokenRootFoldersList
        /// </summary>
        [XmlIgnore]
        public IReadOnlyCollection<string> BrokenRootFoldersList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsDocker
        /// </summary>
        public bool IsDocker
        {
            get { return isDocker; }
            set { this.isDocker = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether ADALInstallationCompleted
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ADAL")]
        public bool ADALInstallationCompleted
        {
            get { return this.adalInstallationCompleted; }
            set { this.adalInstallationCompleted = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether SslEnabled
        /// </summary>
        public bool SslEnabled
        {
            get { return this.sslEnabled; }
            set { this.sslEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IgnoreBrokenFoldersOnUpgrade
        /// </summary>
        public bool IgnoreBrokenFoldersOnUpgrade { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether InstallLicenseProxy
        /// </summary>
        public bool InstallLicenseProxy
        {
            get { return this.installLicenseProxy; }
            set { this.installLicenseProxy = value; }
        }

        /// <summary>
        /// Gets or sets TenantServiceURL
        /// </summary>
        public string TenantServiceURL
        {
            get { return this.tenantServiceURL; }
            set { this.tenantServiceURL = value; }
        }

        /// <summary>
        /// Gets or sets InstalledProductVersion
        /// </summary>
        public string InstalledProductVersion
        {
            get { return this.installedProductVersion; }
            set { this.installedProductVersion = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether DoesDBVersionTableExistForInstalledOPMT
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OPMT",
           Justification = "needed")]
        public bool DoesDBVersionTableExistForInstalledOPMT
        { get; set; }
        /// <summary>
        /// Gets or sets SiteRoot
        /// </summary>
        public string SiteRoot
        {
            get { return this.siteRoot; }
            set { this.siteRoot = value; }
        }

        /// <summary>
        /// Gets or sets AzureStorageConnectionString
        /// </summary>
        public string AzureStorageConnectionString
        {
            get { return this.azureStorageConnectionString; }
            set { this.azureStorageConnectionString = value; }
        }

        /// <summary>
        /// Gets or sets Licensing license text or server url
        /// </summary>
        public LicenseEntity LicenseInformation
        {
            get { return this.licenseInformation; }
            set { this.licenseInformation = value; }
        }

        /// <summary>
        /// Gets or sets Source Product Directory
        /// </summary>
        public string InstallDirectory
        {
            get { return this.installDirectory; }
            set { this.installDirectory = value; }
        }

        /// <summary>
        /// Gets or sets WebConfig Content
        /// </summary>
        public string WebConfigContent
        {
            get { return this.webConfigContent; }
            set { this.webConfigContent = value; }
        }

        /// <summary>
        /// Gets or sets CCM Server URL
        /// </summary>
        public string CCMServerUrl
        {
            get { return this.ccmServerUrl; }
            set { this.ccmServerUrl = value; }
        }

        /// <summary>
        /// Gets or sets Application Server Name
        /// </summary>
        public string ApplicationServerName
        {
            get { return this.applicationServerName; }
            set { this.applicationServerName = value; }
        }

        /// <summary>
        /// Gets or sets Install Type
        /// </summary>
        [XmlIgnore]
        public AgilityConstants.InstallType InstallType
        {
            // InstallType has XmlIgnore, so XmlSerializer neither writes nor reads it. After
            // loading a configuration, PopulateEnum must run to rebuild it from InstallInfo.
            get { return this.installType; }
            set { this.installType = value; }
        }

        /// <summary>
        /// Gets or sets Database Server Type
        /// </summary>
        [XmlIgnore]
        public AgilityConstants.DatabaseServerType DatabaseServerType
        {
            // DatabaseServerType is not serialized either. PopulateEnum fills it from the
            // InstallInfo string.
            get { return this.databaseServerType; }
            set { this.databaseServerType = value; }
        }

        /// <summary>
        /// Gets or sets Multi Tenancy Install Mode
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi",
            Justification = "ths is valid")]
        [XmlIgnore]
        public AgilityConstants.MultiTenancyInstallMode MultiTenancyInstallMode
        {
            // MultiTenancyInstallMode is also excluded from XML and must be rebuilt by
            // PopulateEnum after loading.
            get { return this.multiTenancyInstallMode; }
            set { this.multiTenancyInstallMode = value; }
        }

        /// <summary>
        /// Gets or sets Cache Type
        /// </summary>
        public CacheType CacheType
        {
            // CacheType has no XmlIgnore, so it is serialized as an enum. PopulateEnum can still
            // replace it when InstallInfo gives a cache type.
            get { return this.cacheType; }
            set { this.cacheType = value; }
        }

        /// <summary>
        /// Gets or sets Install Action
        /// </summary>
        [XmlIgnore]
        public AgilityConstants.InstallAction InstallAction
        {
            // InstallAction has XmlIgnore. Its only source after loading is PopulateEnum.
            get { return this.installAction; }
            set { this.installAction = value; }
        }

        /// <summary>
        /// Gets or sets Database Information
        /// </summary>
        public DatabaseEntityCollection DatabaseInformation
        {
            get { return this.databaseInformation; }
            set { this.databaseInformation = value; }
        }

        /// <summary>
        /// Gets or sets Identity Information
        /// </summary>
        public IdentityEntity IdentityInformation
        {
            get { return this.identityInformation; }
            set { this.identityInformation = value; }
        }

        /// <summary>
        /// Gets or sets Email Config
        /// </summary>
        public EmailConfigEntity EmailConfig
        {
            get { return this.emailConfig; }
            set { this.emailConfig = value; }
        }

        /// <summary>
        /// Gets or sets Services Install Options
        /// </summary>
        public ApplicationServerInstallOptions ServicesInstallOptions
        {
            get { return this.servicesInstallOptions; }
            set { this.servicesInstallOptions = value; }
        }

        /// <summary>
        /// Gets or sets Cache Config
        /// </summary>
        public CacheConfigEntity CacheConfigEntity
        {
            get { return this.cacheConfigEntity; }
            set { this.cacheConfigEntity = value; }
        }

        /// <summary>
        /// Gets or sets Pre Requisite Info
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PreRequisite", Justification = "bypassing")]
        public PreRequisiteEntity PreRequisiteInfo
        {
            get { return this.preRequisiteInfo; }
            set { this.preRequisiteInfo = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Install Tenant Management Website
        /// </summary>
        public bool InstallTenantManagementWebsite { get; set; }

        /// <summary>
        /// Gets or sets Install Mode
        /// </summary>
        [XmlIgnore]
        public AgilityConstants.InstallMode InstallMode { get; set; }

        /// <summary>
        /// Gets or sets Additional Deployment Name
        /// </summary>
        public string AdditionalDeploymentName { get; set; }

        /// <summary>
        /// Gets or sets Repair Infromation
        /// </summary>
        public RepairOptionEntity RepairInformation
        {
            get { return this.repairInformation; }
            set { this.repairInformation = value; }
        }

        /// <summary>
        /// Gets or sets Source Directory
        /// </summary>
        public string SourceDirectory
        {
            get { return this.sourceDirectory; }
            set { this.sourceDirectory = value; }
        }

        /// <summary>
        /// Gets or sets Tenant Connection String
        /// </summary>
        public string TenantConnectionString
        {
            get { return this.tenantConnectionString; }
            set { this.tenantConnectionString = value; }
        }

        /// <summary>
        /// Gets or sets Install Option from Install UI
        /// </summary>
        public InstallInfo InstallInfo { get; set; }

        /// <summary>
        /// Gets or sets a boolean value inticating whether this is install integration server
        /// </summary>
        public bool IsIntegrationServer { get; set; }

        /// <summary>
        /// Gets or sets a boolean value inticating whether this is setup to multi tenancy
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi",
            Justification = "ok")]
        public bool IsMultiTenancy { get; set; }

        /// <summary>
        /// Gets or sets a boolean value inticating whether this is a Azure installation
        /// </summary>
        public bool IsAzure { get; set; }

        /// <summary>
        /// Gets or sets Tenant Id
        /// </summary>
        public string TenantId { get; set; }
        
        /// <summary>
        /// Gets or sets a boolean value inticating whether Tenant Need to be validated or not
        /// </summary>
        public bool ValidateTenant { get; set; }

        /// <summary>
        /// Gets or sets System Session Id
        /// </summary>
        public string SystemSessionId { get; set; }

        /// <summary>
        /// Gets or sets Script Executor Wait Interval required for installing in azure setup
        /// </summary>
        public string ScriptExecutorWaitIntervalInSeconds
        {
            get { return this.scriptExecutorWaitIntervalInSeconds; }
            set { this.scriptExecutorWaitIntervalInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether InstallTransformationServer
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CPU",
            Justification = "this is the correct name")]
        public bool InstallTransformationServer
        {
            get { return this.installTransformationServer; }
            set { this.installTransformationServer = value; }
        }

        /// <summary>
        /// Gets or sets TransformationServerInfo
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CPU",
            Justification = "this is the valid name")]
        public TransformationServerInfo TransformationServerInfo { get; set; }

        /// <summary>
        /// Gets or sets LicenseServer.
        /// </summary>
        public ProductLicenseServerEntity LicenseServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Tenant Management Install
        /// </summary>
        public bool IsTenantManagementInstall { get; set; }

        /// <summary>
        /// Gets or sets Authentication Mode
        /// </summary>
        [XmlIgnore]
        public AgilityConstants.AuthType AuthenticationMode { get; set; }

        /// <summary>
        /// Gets or sets Web Server Name
        /// </summary>
        public string WebServerName
        {
            get { return this.webServerName; }
            set { this.webServerName = value; }
        }

        /// <summary>
        /// Gets or sets Binding Collection
        /// </summary>
        public List<BindingEntity> BindingCollection
        {
            get { return this.bindingCollection; }
            set { this.bindingCollection = value; }
        }

        /// <summary>
        /// Gets or sets CoreWorkerServiceBindings
        /// </summary>
        public List<BindingEntity> CoreWorkerServiceBindings
        {
            get { return this.coreWorkerServiceBindings; }
            set { this.coreWorkerServiceBindings = value; }
        }

        /// <summary>
        /// Gets or sets WebConfigAppSettings
        /// </summary>
        public List<AppSettingEntity> WebConfigAppSettings
        {
            get { return this.webConfigAppSettings; }
            set { this.webConfigAppSettings = value; }
        }

        /// <summary>
        /// Gets or sets CoreWorkerServiceAppSettings
        /// </summary>
        public List<AppSettingEntity> CoreWorkerServiceAppSettings
        {
            get { return this.coreWorkerServiceAppSettings; }
            set { this.coreWorkerServiceAppSettings = value; }
        }

        /// <summary>
        /// Gets or sets ExportServiceBindings
        /// </summary>
        public List<BindingEntity> ExportServiceBindings
        {
            get { return this.exportServiceBindings; }
            set { this.exportServiceBindings = value; }
        }

        /// <summary>
        /// Gets or sets ExportServiceAppSettings
        /// </summary>
        public List<AppSettingEntity> ExportServiceAppSettings
        {
            get { return this.exportServiceAppSettings; }
            set { this.exportServiceAppSettings = value; }
        }

        /// <summary>
        /// Gets or sets ExportConnectorBindings
        /// </summary>
        public List<BindingEntity> ExportConnectorBindings
        {
            get { return this.exportConnectorBindings; }
            set { this.exportConnectorBindings = value; }
        }

        /// <summary>
        /// Gets or sets ExportConnectorAppSettings
        /// </summary>
        public List<AppSettingEntity> ExportConnectorAppSettings
        {
            get { return this.exportConnectorAppSettings; }
            set { this.exportConnectorAppSettings = value; }
        }

        /// <summary>
        /// Gets or sets RegAscBindings
        /// </summary>
        public List<BindingEntity> RegAscBindings
        {
            get { return this.regAscBindings; }
            set { this.regAscBindings = value; }
        }

        /// <summary>
        /// Gets or sets RegAscAppSettings
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Asc", 
            Justification = "Needed")]
        public List<AppSettingEntity> RegAscAppSettings
        {
            get { return this.regAscAppSettings; }
            set { this.regAscAppSettings = value; }
        }

        /// <summary>
        /// Gets or sets TMSBindings
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "TMS", 
            Justification = "Needed")]
        public List<BindingEntity> TMSBindings
        {
            get { return this.tmsBindings; }
            set { this.tmsBindings = value; }
        }

        /// <summary>
        /// Gets or sets TMSAppSettings
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "TMS", Justification = "Needed")]
        public List<AppSettingEntity> TMSAppSettings
        {
            get { return this.tmsAppSettings; }
            set { this.tmsAppSettings = value; }
        }

        /// <summary>
        /// Gets or sets StreamingServiceAppSettings
        /// </summary>
        public List<AppSettingEntity> StreamingServiceAppSettings
        {
            get { return this.streamingServiceAppSettings; }
            set { this.streamingServiceAppSettings = value; }
        }

        /// <summary>
        /// Gets or sets KTAResourcePassword
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "KTA", Justification = "Ok")]
        public string KTAResourcePassword
        {
            get { return this.ktaResourcePassword; }
            set { this.ktaResourcePassword = value; }
        }

        /// <summary>
        /// Gets or sets KTAResourceUserName
        /// </summary>
        public string KTAResourceUserName
        {
            get { return this.ktaResourceUserName; }
            set { this.ktaResourceUserName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Whether to start Services
        /// </summary>
        public bool StartServices
        {
            get { return this.startServices; }
            set { this.startServices = value; }
        }

        /// <summary>
        /// Gets or sets RollBackToVersion
        /// </summary>
        public string RollBackToVersion
        {
            get { return this.rollBackToVersion; }
            set { this.rollBackToVersion = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ImportWorkspacePackage
        /// </summary>
        public bool ImportWorkspacePackage
        {
            get { return this.importWorkspacePackage; }
            set { this.importWorkspacePackage = value; }
        }

        /// <summary>
        /// Gets or sets CoreWorkerJobThreadPoolSize
        /// </summary>
        public string CoreWorkerJobThreadPoolSize
        {
            get { return this.coreWorkerJobThreadPoolSize; }
            set { this.coreWorkerJobThreadPoolSize = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsDatabaseWindowsAuthentication
        /// </summary>
        public bool? IsDatabaseWindowsAuthentication
        {
            get { return this.isDatabaseWindowsAuthentication; }
            set { this.isDatabaseWindowsAuthentication = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PreviousIsDatabaseWindowsAuthentication
        /// </summary>
        [XmlIgnore]
        public bool? PreviousIsDatabaseWindowsAuthentication
        {
            get { return this.previousIsDatabaseWindowsAuthentication; }
            set { this.previousIsDatabaseWindowsAuthentication = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether CheckDatabaseCompatibility
        /// </summary>
        public bool? CheckDatabaseCompatibility
        {
            get { return this.checkDatabaseCompatibility; }
            set { this.checkDatabaseCompatibility = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether RttsUseHostedAzureBlobStorage
        /// </summary>
        public bool RttsUseHostedAzureBlobStorage { get; set; }

        /// <summary>
        /// Gets or sets Live Host Name
        /// </summary>
        public string LiveHostName { get; set; }

        /// <summary>
        /// Gets or sets Dev Host Name
        /// </summary>
        public string DevHostName { get; set; }

        /// <summary>
        /// Gets or sets a value for Capture Configuration data
        /// </summary>
        public CaptureConfigurationEntity CaptureConfiguration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the user specific option for install existing site or new site/install if integration server
        /// </summary>
        public AgilityConstants.InstallOption InstallOption { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether skip license activation
        /// </summary>
        public bool SkipLicenseActivation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Import connector is installed
        /// </summary>
        [XmlIgnore]
        public bool ImportConnectorInstalled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Import connector Instance 2 is installed
        /// </summary>
        [XmlIgnore]
        public bool ImportConnectorInstance2Installed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Import connector Instance 3 is installed
        /// </summary>
        [XmlIgnore]
        public bool ImportConnectorInstance3Installed { get; set; }

        /// <summary>
        /// Gets or sets the pre upgrade problems collect from check compatible page.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyDictionary<string, string> PreCheckBrokenHierarchies { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether RunCaptureMigration Ignoring Errors
        /// </summary>
        public bool RunCaptureMigrationIgnoringErrors { get; set; }

        /// <summary>
        /// Gets or sets a the deployment type selected
        /// </summary>
        public string DeploymentType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether InactivateAllTenants
        /// </summary>
        [XmlIgnore]
        public bool InactivateAllTenants
        {
            // InactivateAllTenants has XmlIgnore, so a saved configuration does not keep it. Its
            // value comes from the constructor or PopulateEnum.
            get { return this.inactivateAllTenants; }
            set { this.inactivateAllTenants = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether does TMS AND OPMT Exist
        /// </summary>
        [XmlIgnore]
        public bool DoesTMSAndOPMTExist { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is TMS OPMT In Same Location
        /// </summary>
        public bool IsTmsOpmtInSameLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Integration Server Target Multitenanted
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multitenanted")]
        public bool IsIntegrationServerTargetMultitenanted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsLiveAndAdditionalHostNamesSame
        /// </summary>
        public bool IsLiveAndAdditionalHostNamesSame { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether AdditionalHostName Update Required
        /// </summary>
        public bool AdditionalHostNameUpdateRequired { get; set; }

        /// <summary>
        /// Null by default, meaning no additional deployment host name was supplied. It is read
        /// alongside AdditionalHostNameUpdateRequired and IsLiveAndAdditionalHostNamesSame.
        /// </summary>
        public string AdditionalDeploymentHostName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Tenants Updated With New DBServer
        /// </summary>
        [XmlIgnore]
        public bool DoesTenantsUpdatedWithDBServer { get; set; }

        /// <summary>
        /// Gets or sets MasterTenantDatabaseConnectionString
        /// </summary>
        [XmlIgnore]
        public string MasterTenantDatabaseConnectionString { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether UpdateDatabases
        /// </summary>
        public bool UpdateDatabases { get; set; }

        /// <summary>
        /// Converts the strings in install config to enums to be used further
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        public void PopulateEnum()
        {
            // Nothing is parsed when InstallInfo is null, so every typed setting keeps its
            // constructor or earlier value. Callers must set InstallInfo before calling this
            // method.
            if (InstallInfo != null)
            {
                // This is reset to true on every call. Only the UPGRADEMULTITENANTCOMPONENTS
                // action clears it, so a stale false from an earlier call cannot carry over.
                InactivateAllTenants = true;

                if (!string.IsNullOrEmpty(InstallInfo.InstallMode))
                {
                    // The value is upper-cased with the invariant culture, trimmed, and written
                    // back into InstallInfo. Matching is therefore case-insensitive and ignores
                    // outer spaces, and a second call sees the already normalised text. For
                    // example, " silent" becomes "SILENT".
                    InstallInfo.InstallMode = InstallInfo.InstallMode.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim();
                    // Any text that matches no case leaves InstallMode unchanged.
                    switch (InstallInfo.InstallMode)
                    {
                        case "SILENT":
                            InstallMode = AgilityConstants.InstallMode.Silent;
                            break;

                        case "NORMAL":
                            InstallMode = AgilityConstants.InstallMode.Normal;
                            break;
                    }
                }

                // Only the action cases below write UpdateDatabases. Actions that do not set it,
                // such as INSTALL or REPAIR, keep whatever value it already had.
                if (!string.IsNullOrEmpty(InstallInfo.InstallAction))
                {
                    InstallInfo.InstallAction = InstallInfo.InstallAction.ToUpper(CultureInfo.InvariantCulture).Trim();
                    // Several option strings map to one InstallAction and differ only in the
                    // UpdateDatabases and InactivateAllTenants flags they set. For example,
                    // UPGRADE and UPGRADETALDEROCOMPONENTS both give Upgrade, with
                    // UpdateDatabases true and false.
                    switch (InstallInfo.InstallAction)
                    {
                        case "INSTALL":
                            this.installAction = AgilityConstants.InstallAction.Install;
                            break;

                        case "UNINSTALL":
                            this.installAction = AgilityConstants.InstallAction.Uninstall;
                            break;

                        case "HOTFIX":
                            this.installAction = AgilityConstants.InstallAction.HotFix;
                            break;

                        case "REPAIR":
                            this.installAction = AgilityConstants.InstallAction.Repair;
                            break;

                        case "MULTITENANCYINSTALL":
                            this.installAction = AgilityConstants.InstallAction.MultiTenancyInstall;
                            break;

                        case "MULTITENANCYUNINSTALL":
                            this.installAction = AgilityConstants.InstallAction.MultiTenancyUninstall;
                            break;

                        case "MULTITENANCYUPGRADE":
                            this.installAction = AgilityConstants.InstallAction.MultiTenancyUpgrade;
                            break;

                        case "UPGRADE":
                            this.installAction = AgilityConstants.InstallAction.Upgrade;
                            this.UpdateDatabases = true;
                            break;

                        case "INTEGRATIONSERVERUPGRADE":
                            this.installAction = AgilityConstants.InstallAction.IntegrationServerUpgrade;
                            break;

                        case "UPGRADETALDEROCOMPONENTS":
                            this.installAction = AgilityConstants.InstallAction.Upgrade;
                            this.UpdateDatabases = false;
                            break;

                        case "UPGRADETALDERODATABASES":
                            this.installAction = AgilityConstants.InstallAction.UpgradeDBOnly;
                            this.UpdateDatabases = true;
                            break;

                        case "UPGRADEDATABASESFOREXISTINGTALDERO":
                            // This assigns through the property instead of the field. The setter
                            // only stores the value, so the result is the same as in the other
                            // cases.
                            InstallAction = AgilityConstants.InstallAction.UpgradeDBforExistingKTA;
                            break;

                        case "UPGRADEDATABASESFOREXISTINGMULTITENANCY":
                            InstallAction = AgilityConstants.InstallAction.UpgradeDBforExistingMultitenancy;
                            break;

                        case "UPGRADEMULTITENANTCOMPONENTS":
                            // Upgrading the multitenant components alone keeps tenants active.
                            // Every other action leaves InactivateAllTenants at the true set
                            // above.
                            this.installAction = AgilityConstants.InstallAction.MultiTenancyUpgrade;
                            this.UpdateDatabases = false;
                            this.InactivateAllTenants = false;
                            break;

                        case "UPGRADEMULTITENANTDATABASES":
                            this.installAction = AgilityConstants.InstallAction.MultitenancyUpgradeDBOnly;
                            this.UpdateDatabases = true;
                            break;

                        case "TENANTMANAGEMENTUPGRADE":
                            this.installAction = AgilityConstants.InstallAction.TenantManagementUpgrade;
                            break;

                        case "UPGRADETENANTMANAGEMENTCOMPONENTS":
                            this.InstallAction = AgilityConstants.InstallAction.TenantManagementUpgrade;
                            this.UpdateDatabases = false;
                            break;

                        case "UPGRADETENANTMANAGEMENTDATABASES":
                            this.InstallAction = AgilityConstants.InstallAction.TenantManagementUpgradeDBOnly;
                            this.UpdateDatabases = true;
                            break;
                    }
                }

                // The install type is parsed after the install action, so the UpdateDatabases
                // value set here wins. For example, action UPGRADE (true) with type RTTS ends with
                // UpdateDatabases false.
                if (!string.IsNullOrEmpty(InstallInfo.InstallType))
                {
                    InstallInfo.InstallType = InstallInfo.InstallType.ToUpper(CultureInfo.InvariantCulture).Trim();
                    // WEBSERVER, APPLICATIONSERVER and BOTH do not touch UpdateDatabases, so the
                    // action's choice stands for them.
                    switch (InstallInfo.InstallType)
                    {
                        case "WEBSERVER":
                            InstallType = AgilityConstants.InstallType.WebServer;
                            break;

                        case "APPLICATIONSERVER":
                            InstallType = AgilityConstants.InstallType.ApplicationServer;
                            break;

                        case "BOTH":
                            InstallType = AgilityConstants.InstallType.Both;
                            break;

                        case "DATABASEONLY":
                            InstallType = AgilityConstants.InstallType.DatabaseOnly;
                            UpdateDatabases = true;
                            break;

                        case "RTTS":
                            InstallType = AgilityConstants.InstallType.RTTS;
                            UpdateDatabases = false;
                            break;

                        case "UPGRADEDATABASESONLY":
                            this.installType = AgilityConstants.InstallType.UpgradeDatabasesOnly;
                            UpdateDatabases = true;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(InstallInfo.MultiTenancyInstallMode))
                {
                    InstallInfo.MultiTenancyInstallMode = InstallInfo.MultiTenancyInstallMode.ToUpper(CultureInfo.InvariantCulture).Trim();
                    // An unmatched tenancy mode leaves MultiTenancyInstallMode at its current
                    // value, which is the enum default if nothing was set earlier.
                    switch (InstallInfo.MultiTenancyInstallMode)
                    {
                        case "LIVE":
                            MultiTenancyInstallMode = AgilityConstants.MultiTenancyInstallMode.Live;
                            break;

                        case "DEV":
                            MultiTenancyInstallMode = AgilityConstants.MultiTenancyInstallMode.Dev;
                            break;

                        case "PRODUCTION":
                            MultiTenancyInstallMode = AgilityConstants.MultiTenancyInstallMode.Production;
                            break;

                        case "ADDITIONAL":
                            MultiTenancyInstallMode = AgilityConstants.MultiTenancyInstallMode.Additional;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(InstallInfo.DatabaseServerType))
                {
                    InstallInfo.DatabaseServerType = InstallInfo.DatabaseServerType.ToUpper(CultureInfo.InvariantCulture).Trim();
                    // Only the two listed server types are recognised. Any other text keeps the
                    // current DatabaseServerType.
                    switch (InstallInfo.DatabaseServerType)
                    {
                        case "SQLSERVERNONSSL":
                            DatabaseServerType = AgilityConstants.DatabaseServerType.SQLServerNonSSL;
                            break;

                        case "SQLAZURE":
                            DatabaseServerType = AgilityConstants.DatabaseServerType.SQLAzure;
                            break;
                    }
                }

                // Unlike the options above, the cache and authentication strings are normalised
                // only for the comparison. The original text stays in InstallInfo.
                if (!string.IsNullOrEmpty(InstallInfo.CacheType))
                {
                    // An unrecognised cache name keeps the current CacheType.
                    switch (InstallInfo.CacheType.ToUpper(CultureInfo.InvariantCulture).Trim())
                    {
                        case "INMEMORY":
                            CacheType = CacheType.InMemory;
                            break;

                        case "REDIS":
                            CacheType = CacheType.Redis;
                            break;

                        case "NCACHE":
                            CacheType = CacheType.NCache;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(InstallInfo.AuthenticationMode))
                {
                    // An unrecognised authentication mode keeps the current AuthenticationMode.
                    switch (InstallInfo.AuthenticationMode.ToUpper(CultureInfo.InvariantCulture).Trim())
                    {
                        case "ANONYMOUS":
                            AuthenticationMode = AgilityConstants.AuthType.Anonymous;
                            break;

                        case "WINDOWS":
                            AuthenticationMode = AgilityConstants.AuthType.Windows;
                            break;
                    }

                }
            }
        }
    }
}
