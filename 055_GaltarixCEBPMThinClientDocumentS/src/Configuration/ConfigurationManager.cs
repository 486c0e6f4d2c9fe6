using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Configuration
{
    /// <summary>
    /// The settings of the document services, read from the application settings of a
    /// configuration file (the application's own one for <see cref="GetInstance"/>).
    /// </summary>
    public class ConfigurationManager : IConfigurationSource
    {
        private const string TenantIdKey = "TenantId";
        private const string DeploymentTypeKey = "DeploymentType";
        private const string TenantPathKey = "TenantPath";
        private const string DbConnectionStringKey = "DbConnectionString";
        private const string SessionTimeoutKey = "SessionTimeout";
        private const string SessionStoreOptionKey = "SessionStoreOption";
        private const string CacheStoreOptionKey = "CacheStoreOption";
        private const string SerializeOptionKey = "SerializeOption";
        private const string OnPremiseKey = "IsOnPremise";

        private static readonly Lazy<ConfigurationManager> Instance = new Lazy<ConfigurationManager>(() => new ConfigurationManager(null));

        private readonly KeyValueConfigurationCollection _settings;

        /// <summary>
        /// Reads the settings of the given configuration file; null reads the application's own.
        /// </summary>
        public ConfigurationManager(string configFile)
        {
            System.Configuration.Configuration configuration = string.IsNullOrEmpty(configFile)
                ? System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                : System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = configFile }, ConfigurationUserLevel.None);
            _settings = configuration.AppSettings.Settings;

            SessionStoreOption = GetEnum(SessionStoreOptionKey, SessionStoreOption.MemorySessionStore);
            CacheConfiguration = new CacheConfiguration(GetEnum(SerializeOptionKey, SerializeOption.SplitStructure), GetEnum(CacheStoreOptionKey, CacheStoreOption.Memory))
            {
                TenantId = GetTenantId(),
                DeploymentType = GetDeploymentType(),
                Timeout = GetSessionTimeout()
            };
        }

        /// <summary>Gets a value indicating whether the binaries are kept in Azure storage.</summary>
        public static bool IsAzure
        {
            get { return GetAppBool("IsAzure", false); }
        }

        /// <summary>Gets a value indicating whether pages are loaded with their words on demand.</summary>
        public static bool UseOptimizedLoadPage
        {
            get { return GetAppBool("UseOptimizedLoadPage", false); }
        }

        /// <summary>Gets the most words read ahead for a page; below 1 means no limit.</summary>
        public static int MaxWordPrefetchBufferSize
        {
            get { return GetAppInt("MaxWordPrefetchBufferSize", 0); }
        }

        /// <summary>Gets the largest width an image is resized to.</summary>
        public static int ResizeMaxWidth
        {
            get { return GetAppInt("ResizeMaxWidth", 2480); }
        }

        /// <summary>Gets the largest height an image is resized to.</summary>
        public static int ResizeMaxHeight
        {
            get { return GetAppInt("ResizeMaxHeight", 3508); }
        }

        /// <summary>Gets a value indicating whether documents of a batch are loaded only when used.</summary>
        public static bool LazyLoadDocuments
        {
            get { return GetAppBool("LazyLoadDocuments", false); }
        }

        /// <summary>Gets the age after which temporary images are deleted.</summary>
        public static TimeSpan TempImagesAgeCriteria
        {
            get { return TimeSpan.FromMinutes(GetAppInt("TempImagesAgeMinutes", 60)); }
        }

        public SessionStoreOption SessionStoreOption { get; set; }

        public CacheConfiguration CacheConfiguration { get; private set; }

        public static ConfigurationManager GetInstance()
        {
            return Instance.Value;
        }

        public string GetTenantId()
        {
            return GetSetting(TenantIdKey) ?? string.Empty;
        }

        public string GetDeploymentType()
        {
            return GetSetting(DeploymentTypeKey) ?? string.Empty;
        }

        /// <summary>
        /// Gets the folder of the tenant's files.
        /// </summary>
        public string GetTenantPath()
        {
            return GetSetting(TenantPathKey) ?? Path.Combine(Path.GetTempPath(), "DocumentServices", GetTenantId());
        }

        public string GetDbConnectionString()
        {
            return GetSetting(DbConnectionStringKey);
        }

        public TimeSpan GetSessionTimeout()
        {
            return TimeSpan.FromMinutes(GetInt(SessionTimeoutKey, 20));
        }

        /// <summary>
        /// Gets the configuration Xml of the DataLayer repository.
        /// </summary>
        public string GetConfigurationXml()
        {
            return GetSettingXml(Configuration.SettingsType.RepositorySetting);
        }

        /// <summary>
        /// Gets a setting document, kept under the name of its kind.
        /// </summary>
        public string GetSettingXml(Configuration.SettingsType settingsType)
        {
            return GetSetting(settingsType.ToString());
        }

        public int GetGeneralSettingIntValue(string name)
        {
            return GetInt(name, 0);
        }

        /// <summary>
        /// Gets a value indicating whether the services run on the customer's own servers.
        /// </summary>
        public bool IsOnPremiseEnv()
        {
            return GetBool(OnPremiseKey, !IsAzure);
        }

        /// <summary>
        /// Gets the cache configuration of the given session store.
        /// </summary>
        public CacheConfiguration GetSessionStoreConfiguration(SessionStoreOption storeOption = SessionStoreOption.AppFabricSessionStore)
        {
            var storeOptionCache = storeOption == SessionStoreOption.DatabaseSessionStore ? CacheStoreOption.Database : CacheConfiguration.CacheStoreOption;
            return new CacheConfiguration(CacheConfiguration.ConfigXml, CacheConfiguration.SerializeOption, storeOptionCache, "sessions")
            {
                TenantId = GetTenantId(),
                DeploymentType = GetDeploymentType(),
                Timeout = GetSessionTimeout()
            };
        }

        private static string GetAppSetting(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }

        private static bool GetAppBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetAppSetting(key), out value) ? value : defaultValue;
        }

        private static int GetAppInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetAppSetting(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private string GetSetting(string key)
        {
            var element = _settings[key];
            return element != null ? element.Value : null;
        }

        private int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetSetting(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private bool GetBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetSetting(key), out value) ? value : defaultValue;
        }

        private T GetEnum<T>(string key, T defaultValue) where T : struct
        {
            T value;
            return Enum.TryParse(GetSetting(key), true, out value) ? value : defaultValue;
        }
    }
}
