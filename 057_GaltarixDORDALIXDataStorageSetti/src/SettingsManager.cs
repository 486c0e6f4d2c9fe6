/*
 * Holds one tenant's configuration in memory and answers typed lookups from it. It merges two
 * sources: rows loaded from the database through the settings DAO, and read-only values parsed
 * from legacy property files. A lookup tries the database first, then the legacy files, then the
 * caller's default. Masked and password values are decrypted on the way out and encrypted on the
 * way in. Every write passes through the static ValidateSettings chain before the shared
 * dictionary is changed and the row is persisted. Static tables also record which settings can be
 * uploaded, downloaded or previewed, together with the dialog text for each.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Galtarix.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using Galtarix.DORDALIX.DataManager.Coordinator;
using System.Net;
using Galtarix.DORDALIX.DataModel.Common.Settings;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.IO;
using Galtarix.DORDALIXLib.Security;
using Galtarix.DORDALIX.DataManager;
using System.Reflection;
using System.Globalization;
using System.Linq;
using Galtarix.DORDALIX.DataManager.Interfaces;
using System.Web;
using System.ServiceModel;

namespace Galtarix.DORDALIX.DataStorage.Settings
{
    [Obfuscation(Exclude = true)]
    public class SettingsManager
    {
        #region Constants

        /// <summary>
        /// Namespace used by the name-only overloads (GetBooleanSetting, GetIntSetting and
        /// SetSetting), and the namespace SetValue checks for the two store-type switches.
        /// </summary>
        public const string GeneralSettingNamespace = "Galtarix.Data";

        #endregion

        #region Fields

        /// <summary>
        /// Category stamped on every setting read from property files; for settings whose name
        /// contains "password", IsEncrypted treats this category as encrypted.
        /// </summary>
        public const string CategoryLegacy = "Legacy";
        /// <summary>
        /// Category given to settings created through AddSetting; RemoveSetting deletes only
        /// settings in this category.
        /// </summary>
        public const string CategoryCustom = "Custom";

        /// <summary>
        /// Second category in which a "password" name makes IsEncrypted report true.
        /// </summary>
        public const string EmailNotification = "Email Notification";

        static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(SettingsManager));

        /// <summary>
        /// Volatile because RefreshDatabaseCache swaps in a whole new dictionary; readers then see
        /// either the old or the new reference, never a half-built one.
        /// </summary>
        private volatile IDictionary<GlobalSettingsKey, GlobalSettings> _databaseSettings;
        /// <summary>
        /// Keys in this dictionary are upper-cased namespace and name pairs built by ReadFileCache;
        /// FindLegacySetting upper-cases its lookups to match.
        /// </summary>
        private volatile IDictionary<GlobalSettingsKey, GlobalSettings> _legacyFileSettings;

        private readonly IGlobalSettingDAO _dao;

        /// <summary>
        /// Private, so instances come only from Instance, which caches one per tenant.
        /// </summary>
        private SettingsManager()
        {
            _dao = DAOClassFactory.DefaultClassFactory.GetSettingsDAO();
            // The database settings are loaded first, because LoadSecuritySettings below reads
            // through GetSetting, which consults this dictionary before the legacy files.
            _databaseSettings = _dao.GetDictionary();

            //Legacy file settings
            _legacyFileSettings = new ConcurrentDictionary<GlobalSettingsKey, GlobalSettings>();

            // The TaldeRo edition never reads legacy property files, and FindLegacySetting
            // returns null there as well.
            if (!DordalixEnvironment.IsTaldeRo)
            {
                // Replaces the empty dictionary set just above; when IsTaldeRo is set, that empty
                // dictionary stays in place.
                _legacyFileSettings = ReadFileCache();

                //for performance, we only load this setting for Controller/WorkerService/KTAService
                if (!DordalixEnvironment.IsLocalClient)
                {
                    LoadSecuritySettings();
                }
            }

            // The per-area managers are created last, after both dictionaries are filled, so
            // anything they read back through this instance finds the settings already loaded.
            _hpSettingsMgr = new HPSettings(this);
            _ricohSettingsManager = new RicohSettings(this);
            _kmSettingsManager = new KmSettings(this);
            _kyoceraSettingsManager = new KyoceraSettings(this);
            _obrefenSettinsManager = new ObrefenSettingsManager(this);
            _canonSettingsManager = new CanonSettingsManager(this);
            _brivotixSettingsManager = new BrivotixSettingsManager(this);
            _systemSettingsManager = new SystemSettings(this);
            _kcSettingsManager = new GaltarixCaptureSettings(this);
        }

        /// <summary>
        /// Passes the current SecurityHelper.ADForestQuery as the default, so a missing or
        /// unparsable setting leaves that flag unchanged.
        /// </summary>
        private void LoadSecuritySettings()
        {
            try
            {
                SecurityHelper.ADForestQuery = this.GetBooleanSetting("kfslib.properties", "dordalix.security.forest.query", SecurityHelper.ADForestQuery);
                Logger.Info("{0}/{1}={2}", "kfslib.properties", "dordalix.security.forest.query", SecurityHelper.ADForestQuery);
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed so that a bad setting cannot stop the
                // SettingsManager from being constructed.
                Logger.Error(ex, "Failed to load ADForestQuery setting.");
            }
        }

        #endregion

        #region Brivotix

        // Delegate declaration.
        public static event ValidateSettingDelegate ValidateSettings = delegate { return true; };

        /// <summary>
        /// The static constructor runs once per process, before the first use of the class. It adds
        /// the built-in validator after the no-op default handler and fills the upload table, whose
        /// keys must be lower case because getUploadableSetting lower-cases the setting name before
        /// looking it up.
        /// </summary>
        static SettingsManager()
        {
            ValidateSettings += new ValidateSettingDelegate(SettingsManager_ValidateSettings);
            UploadableSettingList.Add("brivotix.csf.application.cert", new UploadInforDialog()
            {
                UploadDialogTitle = "Upload server certificate file.",
                UploadDialogBodyMessage = "Select certificate file to upload.",
                UploadErrorMessate = "Invalid certificate file. Select a valid certificate file with a .crt or .cer extension",
                UploadFileExtendtion = ".crt,.cer",
                isAllowDownload = false,
                isAllowUpload = true,
                isKTASupport = true,
                isPreviewable = false,
            });
            UploadableSettingList.Add("brivotix.csf.application.icon", new UploadInforDialog()
            {
                UploadDialogTitle = "Upload application icon file.",
                UploadDialogBodyMessage = "Select icon file to upload.",
                UploadErrorMessate = "Invalid icon file. Select a valid icon file with a .png extension.",
                UploadFileExtendtion = ".png",
                isAllowDownload = true,
                isAllowUpload = true,
                isKTASupport = true,
                isPreviewable = true,
            });
            UploadableSettingList.Add("brivotix.csf.application.additionalcerts", new UploadInforDialog()
            {
                UploadDialogTitle = "Upload additional certificates file.",
                UploadDialogBodyMessage = "Select additional certificates file to upload.",
                UploadErrorMessate = "Invalid certificate file. Select a valid certificate file with a .pem extension.",
                UploadFileExtendtion = ".pem",
                isAllowDownload = false,
                isAllowUpload = true,
                isKTASupport = true,
                isPreviewable = false,
            });
            UploadableSettingList.Add("CMISDestinationXmlConfig".ToLower(), new UploadInforDialog()//"CMIS full name : Full path to destination XML files" key is smaller than "CMIS full name : FULL PATH TO DESTINATION XML FILES" vales
           {
               UploadDialogTitle = "Upload configuration file",
               UploadDialogBodyMessage = "Select xml file to upload",
               UploadErrorMessate = "File must be a xml file and must end with .xml",
               UploadFileExtendtion = ".xml",
               isAllowDownload = true,
               isAllowUpload = true,
               isKTASupport = false,
               isPreviewable = false,
           });
        }

        /// <summary>
        /// Built-in validator attached to ValidateSettings. It returns true for any key it does not
        /// handle. For the keys it does handle, it signals a bad value by throwing
        /// InvalidSettingValueException rather than by returning false.
        /// </summary>
        private static bool SettingsManager_ValidateSettings(GlobalSettingsKey key, ref string newValue)
        {
            if (key.Namespace == "Performance")
            {
                if (key.Name == "GaltarixCaptureRestartInterval")
                {
                    // For example, "-5" fails here because it is below 0, while "0" passes.
                    ValidateSetting(key, newValue, 0); // minimum of zero to force a disable
                }
            }
            else if (key.Namespace == "kfsportal.properties")
            {
                if (key.Name == "client.session.timeout")
                {
                    // The value stored in the database and cache is in seconds.
                    ValidateSetting(key, newValue, 60); // The minimum must be 60 seconds.

                    // This second check rejects numbers that exceed the Int32 range. For example,
                    // "3000000000" passes the 60-second minimum, but Convert.ToInt32 overflows on
                    // 3e9 seconds, and that overflow becomes an InvalidSettingValueException.
                    try
                    {
                        double dVal;
                        // A value with a leading underscore fails this parse, which leaves dVal at
                        // zero, so for such values only the ValidateSetting call above does any
                        // checking.
                        double.TryParse(newValue, out dVal);
                        var seconds = TimeSpan.FromSeconds(dVal);
                        Convert.ToInt32(seconds.TotalSeconds);
                    }
                    catch (OverflowException)
                    {
                        /**
                         * The value string with the invalid format is just an instance of a number, but it represents a number greater than Int32.MaxValue, 
                         * or less than Int32.MinValue.
                         **/ 
                        throw new InvalidSettingValueException(key, newValue, "Unable to parse value");
                    }
                }
            }
            else if (key.Namespace == "shared_resources.properties" && key.Name == "email.smtp.timeout.millis")
            {
                // The value is in milliseconds, so 100000 is the 100-second floor; "_50" would
                // bypass the floor through the underscore rule in ValidateSetting.
                ValidateSetting(key, newValue, 100000); //minimum of 100 seconds

                // The same overflow guard as for the session timeout: any parsed number above
                // Int32.MaxValue throws OverflowException, which is rethrown as an
                // InvalidSettingValueException.
                try
                {
                    double dVal;
                    double.TryParse(newValue, out dVal);
                    var seconds = TimeSpan.FromSeconds(dVal);
                    Convert.ToInt32(seconds.TotalSeconds);
                }
                catch (OverflowException)
                {
                    throw new InvalidSettingValueException(key, newValue, "Unable to parse value");
                }

            }

            return true;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a masked setting is always treated as encrypted. An
        /// unmasked setting counts only when its category is Legacy or Email Notification and its
        /// name contains "password" in any case; for example, a Legacy setting named "SmtpPassword"
        /// qualifies.
        /// </summary>
        public static bool IsEncrypted(GlobalSettings setting)
        {
            return setting.IsMasked || (setting.Category == CategoryLegacy || setting.Category == EmailNotification) &&
                                       setting.Key.Name.ToLower().Contains("password");
        }

        /// <summary>
        /// Describes how one uploadable setting is presented: the allowed file extensions, the
        /// dialog text, and flags for upload, download, KTA support and preview.
        /// </summary>
        private class UploadInforDialog
        {
            public string UploadFileExtendtion { get; set; }
            public string UploadDialogTitle { get; set; }
            public string UploadErrorMessate { get; set; }
            public string UploadDialogBodyMessage { get; set; }
            public bool isAllowUpload { get; set; }
            public bool isAllowDownload { get; set; }
            public bool isKTASupport { get; set; }
            public bool isPreviewable { get; set; }
        }


        /// <summary>
        /// Keyed by the lower-case setting name only, so one entry applies to that name in every
        /// namespace.
        /// </summary>
        static Dictionary<string, UploadInforDialog> UploadableSettingList = new Dictionary<string, UploadInforDialog>();

        /// <summary>
        /// An unlisted setting gets a fresh object whose flags are all false and whose strings are
        /// null, so the static getters below return false or null for it.
        /// </summary>
        private static UploadInforDialog getUploadableSetting(GlobalSettings setting)
        {
            UploadInforDialog settingToReturn = new UploadInforDialog()
            {
                isAllowUpload = false,
                isAllowDownload = false,
                isKTASupport = false,
            };
            // The setting name is lower-cased before the lookup; for example,
            // "Brivotix.CSF.Application.Icon" finds the icon entry.
            string key = setting.Key.Name.ToLower();
            if (UploadableSettingList.Keys.Contains(key))
            {
                return UploadableSettingList[key];
            }
            return settingToReturn;


        }

        public static bool isAllowDownLoadable(GlobalSettings setting)
        {
            return getUploadableSetting(setting).isAllowDownload;
        }

        public static bool isAllowUpLoadable(GlobalSettings setting)
        {
            return getUploadableSetting(setting).isAllowUpload;
        }

        public static string getUploadFileExtendtion(GlobalSettings setting)
        {
            return getUploadableSetting(setting).UploadFileExtendtion;
        }

        public static string getUploadDialogTitle(GlobalSettings setting)
        {
            return getUploadableSetting(setting).UploadDialogTitle;
        }

        public static string getUploadDialogBodyMessage(GlobalSettings setting)
        {
            return getUploadableSetting(setting).UploadDialogBodyMessage;
        }

        public static string getUploadErrorMessate(GlobalSettings setting)
        {
            return getUploadableSetting(setting).UploadErrorMessate;
        }

        public static bool isKtaSupport(GlobalSettings setting)
        {
            return getUploadableSetting(setting).isKTASupport;
        }

        public static bool isPreviewable(GlobalSettings setting)
        {
            return getUploadableSetting(setting).isPreviewable;
        }

        #endregion
        #region Settings Managers
        private HPSettings _hpSettingsMgr;
        private RicohSettings _ricohSettingsManager;
        private KmSettings _kmSettingsManager;
        private KyoceraSettings _kyoceraSettingsManager;
        private ObrefenSettingsManager _obrefenSettinsManager;
        private CanonSettingsManager _canonSettingsManager;
        private BrivotixSettingsManager _brivotixSettingsManager;
        private SystemSettings _systemSettingsManager;
        private GaltarixCaptureSettings _kcSettingsManager;

        /// <summary>
        /// The per-area managers are each created once in the constructor and share this instance,
        /// so they read from and write to the same tenant dictionaries.
        /// </summary>
        public SystemSettings DordalixSystem
        {
            get { return _systemSettingsManager; }
        }

        public HPSettings HP
        {
            get { return _hpSettingsMgr; }
        }

        public RicohSettings Ricoh
        {
            get { return _ricohSettingsManager; }
        }

        public KmSettings KM
        {
            get { return _kmSettingsManager; }
        }

        public KyoceraSettings Koycera
        {
            get { return _kyoceraSettingsManager; }
        }

        public ObrefenSettingsManager Obrefen
        {
            get { return _obrefenSettinsManager; }
        }

        public CanonSettingsManager Canon
        {
            get { return _canonSettingsManager; }
        }

        public BrivotixSettingsManager Brivotix
        {
            get { return _brivotixSettingsManager; }
        }

        public GaltarixCaptureSettings KC
        {
            get { return _kcSettingsManager; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// One SettingsManager per tenant, kept in DordalixCache under the tenant code. An empty tenant
        /// code shares the single "Default tenant" entry. The cache lookup runs first without a
        /// lock, so the usual read path never blocks.
        /// </summary>
        public static SettingsManager Instance
        {
            get
            {
                // Each tenant code maps to its own cache entry; a null or empty code falls back to
                // the single "Default tenant" key.
                var cacheKey = DordalixEnvironment.TenantCode;
                if (string.IsNullOrEmpty(cacheKey))
                {
                    cacheKey = "Default tenant";
                }

                var result = DordalixCache.Instance.Get(cacheKey, DordalixCacheType.Other) as SettingsManager;
                if (result == null)
                {
                    // The lock is per tenant, so building the manager for one tenant does not
                    // block lookups for other tenants.
                    lock (GetObjectLock(cacheKey))
                    {

                        // This second check inside the lock stops two threads that both missed the
                        // first lookup from each building a manager; the second thread takes the
                        // instance the first one added.
                        if (DordalixCache.Instance.ItemExists(cacheKey, DordalixCacheType.Other))
                        {
                            result = DordalixCache.Instance.Get(cacheKey, DordalixCacheType.Other) as SettingsManager;
                        }
                        else
                        {
                            // The object Add returns is what is used, so callers share the cached
                            // instance.
                            result = DordalixCache.Instance.Add(cacheKey, DordalixCacheType.Other, new SettingsManager()) as SettingsManager;
                        }
                    }
                }

                return result;

            }
        }

        /// <summary>
        /// Returns the Server IP Address for making the callback to the Hydration Service.  Uses DNS to get computer name.
        /// </summary>
        /// <returns>string IP Address</returns>
        public static string GetIPAddress()
        {
            string ip = string.Empty;

            // Picks the first IPv4 address of the host; IPv6 addresses are skipped, and if no IPv4
            // address exists the result is an empty string.
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    ip = address.ToString();
                    break;
                }
            }

            return ip;
        }

        /// <summary>
        /// Generates the protocol that is used when inserting address into the exported batch message. 
        /// The pseudo-code below describes how the protocol is determined(defaultValue is 'defaultProtocol').
        /// if(UseProxyServerProtocolDb) then
        ///     return defaultValue;
        /// else
        /// {
        ///     if(from web page request)
        ///         return HttpContext.Request.Url.Scheme
        ///     if(from web service call)
        ///         return OperationContext.Current.IncomingMessageHeaders.To.Scheme
        ///     
        ///     return defaultValue
        /// }
        /// </summary>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        ///   returns default protocol
        /// </returns>
        public static string GenerateProtocol(Func<string> defaultValue)
        {
            // defaultValue is invoked only when no protocol came from the context, so callers can
            // pass a callback that does a costly lookup.
            string protocol = string.Empty;
            // When UseProxyServerProtocolDb is true, the request context is ignored and the
            // protocol always comes from defaultValue.
            if (!Instance.DordalixSystem.UseProxyServerProtocolDb)
            {
                protocol = GetProtocolFromContext();
            }

            if (String.IsNullOrEmpty(protocol))
            {
                protocol = defaultValue();
            }
            return protocol;
        }

        /// <summary>
        /// Determines of the protocol from context (web or service).
        /// </summary>
        /// <returns>The protocol from context.</returns>
        public static string GetProtocolFromContext()
        {
            string protocol = String.Empty;
            // An ASP.NET request is checked before a WCF operation; if neither context exists, the
            // result is an empty string.
            if (HttpContext.Current != null)
            {
                protocol = HttpContext.Current.Request.Url.Scheme;
            }
            else if (OperationContext.Current != null)
            {
                protocol = OperationContext.Current.IncomingMessageHeaders.To.Scheme;
            }
            return protocol;
        }
        #endregion

        #region Public API

        /// <summary>
        /// Builds a fresh snapshot on every call. Each entry is a new GlobalSettings with decrypted
        /// values, and hidden keys are filtered out, so changing the result never changes the cache
        /// or the database.
        /// </summary>
        public IDictionary<GlobalSettingsKey, GlobalSettings> AllSettings
        {
            get
            {
                var result = DatabaseSettings.Values.Select(s => new GlobalSettings()
                {
                    Key = s.Key,
                    Category = s.Category,
                    Description = s.Description,
                    IsMasked = s.IsMasked,
                    Value = IsEncrypted(s) ? SecureDataHelper.DecryptXmlData(s.Value) : s.Value,
                }).Where(a => !HideSetting(a.Key)).ToDictionary(a => a.Key);

                return result;
            }
        }

        /// <summary>
        /// Specify if any settings should be hidden that are in the database
        /// </summary>
        /// <param name="setting">setting</param>
        private bool HideSetting(GlobalSettingsKey setting)
        {
            // Currently only the server host mapping keys, as identified by
            // KmSettings.IsServerHostMapping, are hidden.
            bool hideSetting = KmSettings.IsServerHostMapping(setting);
            return hideSetting;
        }

        private IDictionary<GlobalSettingsKey, GlobalSettings> DatabaseSettings
        {
            get
            {
                return _databaseSettings;
            }
        }

        /// <summary>
        /// Parses every properties file in the shared config folder into Legacy settings keyed by
        /// upper-case file name and property name. If the same key appears twice, the file read
        /// later wins because of the indexer assignment.
        /// </summary>
        private  IDictionary<GlobalSettingsKey, GlobalSettings> ReadFileCache()
        {
            var reader = new PropertiesFileParser();
            var objPropsSet = reader.ParseDirectory(DordalixPathUtil.GetDordalixSharedConfigFolder(false), false);

            var databaseSettings = new ConcurrentDictionary<GlobalSettingsKey, GlobalSettings>();

            // When IsUpgrade is set, the directory is still parsed but an empty dictionary is
            // returned, so no legacy values are offered.
            if (IsUpgrade)
            {
                return databaseSettings;
            }

            foreach (PropertiesFile propFile in objPropsSet.PropertiesFiles)
            {
                string fileName = Path.GetFileName(propFile.FileName);

                foreach (Property prop in propFile.Properties)
                {
                    // The key uses only the file name, without the folder, so a namespace such as
                    // "dordalix.properties" matches a file anywhere under the shared config
                    // folder.
                    var key = new GlobalSettingsKey(fileName.ToUpperInvariant(),
                                                    prop.Name.ToUpperInvariant());
                    GlobalSettings setting = new GlobalSettings
                    {
                        Key = key,
                        Description = prop.Comment,
                        Category = CategoryLegacy,
                        Value = prop.Value
                    };

                    databaseSettings[key] = setting;
                }
            }

            return databaseSettings;
        }

        public bool IsUpgrade { get; set; }

        /// <summary>
        /// Reloads the database rows into a new dictionary; the legacy file values are not reread.
        /// </summary>
        public void RefreshDatabaseCache()
        {
            _databaseSettings = _dao.GetDictionary();
        }

        public GlobalSettings FindLegacySetting(GlobalSettingsKey key)
        {
            // Translating legacy setting definition to corresponding setting defined or retrieved from database, if migration was completed.
            if (DordalixEnvironment.IsTaldeRo)
            {
                /**
                * Here we assume that the legacy settings were migrated into the database-based settings only if the upgrade was performed. 
                * In such a case just the TA-based settings should be used as primary ones and legacy ones should not be triggered. 
                **/
                return null;
            }

            // Legacy lookups ignore case: both parts of the key are upper-cased the same way
            // ReadFileCache stored them.
            var legacykey = new GlobalSettingsKey(key.Namespace.ToUpperInvariant(), key.Name.ToUpperInvariant());
            if (_legacyFileSettings.ContainsKey(legacykey))
            {
                return _legacyFileSettings[legacykey];
            }
            // A namespace without the file extension also matches the file. For example, "dordalix"
            // with "ProxyServerPort" is tried as "DORDALIX.PROPERTIES"/"PROXYSERVERPORT".
            if (!key.Namespace.EndsWith(".properties", StringComparison.OrdinalIgnoreCase))
            {
                string ns = string.Format("{0}{1}", legacykey.Namespace, ".properties".ToUpperInvariant());
                legacykey = new GlobalSettingsKey(ns, legacykey.Name);
                if (_legacyFileSettings.ContainsKey(legacykey))
                {
                    return _legacyFileSettings[legacykey];
                }
            }
            return null;
        }

        /// <summary>
        /// Lookup order is exact database key, then legacy file, then defaultValue. A setting that
        /// exists but holds an empty value also yields defaultValue, so an empty value never
        /// overrides the default.
        /// </summary>
        public string GetSetting(GlobalSettingsKey key, string defaultValue)
        {
            GlobalSettings setting;
            if (DatabaseSettings.ContainsKey(key))
            {
                setting = DatabaseSettings[key];
            }
            else
            {
                setting = FindLegacySetting(key);
            }

            if (setting == null || string.IsNullOrEmpty(setting.Value))
            {
                return defaultValue;
            }

            if (!IsEncrypted(setting))
            {
                return setting.Value;
            }

            return SecureDataHelper.DecryptXmlData(setting.Value);
        }   

        public string GetSetting(string settingNamespace, string settingName)
        {
            var key = new GlobalSettingsKey(settingNamespace, settingName);
            return GetSetting(key);
        }

        public string GetSetting(GlobalSettingsKey key)
        {
            return GetSetting(key, string.Empty);
        }

        public bool GetBooleanSetting(GlobalSettingsKey key)
        {
            return GetBooleanSetting(key, false);
        }

        public bool GetBooleanSetting(string name, bool defaultValue)
        {
            return GetBooleanSetting(new GlobalSettingsKey(GeneralSettingNamespace, name), defaultValue);
        }

        public bool GetBooleanSetting(string settingNamespace, string settingName, bool defaultValue)
        {
            return GetBooleanSetting(new GlobalSettingsKey(settingNamespace, settingName), defaultValue); 
        }

        /// <summary>
        /// The default is passed on as "True" or "False", so a missing setting parses straight back
        /// to it. bool.TryParse ignores case, so "TRUE" returns true, while "yes" or "1" falls back
        /// to defaultValue.
        /// </summary>
        public bool GetBooleanSetting(GlobalSettingsKey key, bool defaultValue)
        {
            string valueStr = GetSetting(key, defaultValue.ToString(CultureInfo.InvariantCulture));

            bool result;
            if (!bool.TryParse(valueStr, out result))
            {
                return defaultValue;
            }

            return result;
        }

        public int GetIntSetting(string name, int defaultValue)
        {
            return GetIntSetting(new GlobalSettingsKey(GeneralSettingNamespace, name), defaultValue);
        }

        /// <summary>
        /// Parses with the current culture. For example, "abc" or "3000000000" returns
        /// defaultValue, because int.TryParse fails on non-numbers and on values that overflow.
        /// </summary>
        public int GetIntSetting(GlobalSettingsKey key, int defaultValue)
        {
            string valueStr = GetSetting(key, defaultValue.ToString(CultureInfo.InvariantCulture));

            int result;
            if (!int.TryParse(valueStr, out result))
            {
                return defaultValue;
            }

            return result;
        }

        public long GetLongSetting(GlobalSettingsKey key, long defaultValue)
        {
            string valueStr = GetSetting(key, defaultValue.ToString(CultureInfo.InvariantCulture));

            long result;
            if (!long.TryParse(valueStr, out result))
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// double.TryParse uses the current culture here, while the default is formatted with
        /// InvariantCulture, so a decimal separator can read differently on machines with different
        /// cultures.
        /// </summary>
        public double GetDoubleSetting(GlobalSettingsKey key, double defaultValue)
        {
            string valueStr = GetSetting(key, defaultValue.ToString(CultureInfo.InvariantCulture));

            double result;
            if (!double.TryParse(valueStr, out result))
            {
                return defaultValue;
            }

            return result;
        }

        public double GetDoubleSetting(string settingNamespace, string settingName, double defaultValue)
        {
            return GetDoubleSetting(new GlobalSettingsKey(settingNamespace, settingName), defaultValue);
        }

        internal void SetSetting(string name, string value)
        {
            Update(new GlobalSettingsKey(GeneralSettingNamespace, name), value);
        }

        public int ProxyServerPort(string protocol)
        {
            // Any protocol other than "http", including "https", an empty string or null, selects
            // the secure port, which defaults to 443.
            if (string.Compare(protocol, "http", StringComparison.OrdinalIgnoreCase) != 0)
            {
                return GetIntSetting(new GlobalSettingsKey("dordalix.properties", "ProxyServerSecurePort"), 443);
            }

            return GetIntSetting(new GlobalSettingsKey("dordalix.properties", "ProxyServerPort"), 80);
        }

        public void Update(string settingNamespace, string settingName, string value)
        {
            var key = new GlobalSettingsKey(settingNamespace, settingName);
            Update(key, value);
        }

        /// <summary>
        /// Runs each handler in the event separately so the first veto can stop the loop. Because
        /// newValue is passed by reference, a handler can rewrite it and later handlers see the
        /// rewritten value. A false return is logged and stops the update quietly; an
        /// InvalidSettingValueException is logged and rethrown to the caller.
        /// </summary>
        private bool TriggerUpdate(GlobalSettingsKey key, ref string newValue)
        {
            foreach (ValidateSettingDelegate d in ValidateSettings.GetInvocationList())
            {
                try
                {
                    if (!d(key, ref newValue))
                    {
                        Logger.Info("Preventing update of setting {0} due to invalid value {1}", key, newValue);
                        return false;
                    }
                }
                catch (InvalidSettingValueException ex)
                {
                    Logger.Info(ex, "Preventing update of setting {0} due to invalid value {1}", key, newValue);
                    throw;
                }
            }

            return true;
        }

        public void Update(GlobalSettingsKey key, string value)
        {
            GetSetting(key); // Make sure in cache

            if (!TriggerUpdate(key, ref value))
            {
                return;
            }

            // SetValue returns null when the key is one of the two store-type switches or is
            // absent from the database dictionary; in those cases nothing is persisted through the
            // DAO.
            var setting = SetValue(key, value);

            if (setting != null)
            {
                _dao.Update(setting);
            }
        }

        /// <summary>
        /// If the key already exists, only its value and description change; the category and
        /// isMasked arguments are ignored for existing settings.
        /// </summary>
        public void Insert(GlobalSettingsKey key, string category, string description, string value, bool isMasked = false)
        {
            if (!TriggerUpdate(key, ref value))
            {
                return;
            }

            GlobalSettings setting;

            if (DatabaseSettings.TryGetValue(key, out setting))
            {
                SetValue(key, value);

                setting.Description = description;
                _dao.Update(setting);
            }
            else
            {
                // For a new setting, IsMasked is set and the setting is added to the dictionary
                // before SetValue runs. SetValue writes only to settings it finds in the
                // dictionary, and it encrypts based on IsEncrypted, so this order is what gets a
                // masked value stored encrypted.
                setting = _dao.CreateNewModelObject();
                setting.Key = key;
                setting.Category = category;
                setting.Description = description;
                setting.IsMasked = isMasked;

                DatabaseSettings.Add(key,setting);
                SetValue(key, value);

                _dao.Insert(setting);
            }

        }

        /// <summary>
        /// Writes the value into the cached setting and returns that setting for the caller to
        /// persist; the database is not touched here.
        /// </summary>
        private GlobalSettings SetValue(GlobalSettingsKey key, string value)
        {
            // The two store-type keys only flip process-wide security flags and are never stored.
            // bool.Parse throws FormatException for anything other than "true" or "false", in any
            // case.
            if (key.Namespace == GeneralSettingNamespace && key.Name == "BlobStoreType")
            {
                BlobStoreFactory.IsSecure = bool.Parse(value);
                return null;
            }

            if (key.Namespace == GeneralSettingNamespace && key.Name == "DataStoreType")
            {
                SecureDataHelper.IsSecure = bool.Parse(value);
                return null;
            }

            GlobalSettings setting;

            if (DatabaseSettings.TryGetValue(key, out setting))
            {
                // An empty value is stored as is even for encrypted settings, and GetSetting then
                // returns the caller's default for it.
                if ((IsEncrypted(setting)) && !string.IsNullOrEmpty(value))
                {
                    setting.Value = SecureDataHelper.EncryptData(value);
                }
                else
                {
                    setting.Value = value;
                }
            }

            return setting;
        }

        /// <summary>
        /// Throws InvalidSettingValueException when the value is not a number or is below
        /// threshold. For example, with a threshold of 60, "30" fails, "_30" passes, and "_" alone
        /// is parsed as is and fails.
        /// </summary>
        public static void ValidateSetting(GlobalSettingsKey key, string newValue, double threshold)
        {
            /**
             * If the value has starting underscore, the underscore is stripped and the value is allowed to be below the minimum. 
             * This allows you to have an advanced setting need to enter minimum values, but hide it from KC web admin.
             **/ 
            if (newValue.StartsWith("_") && newValue.Length > 1)
            {
                threshold = 0;
                // The stripped value exists only inside this check; the caller's string, with the
                // underscore still in it, is what gets stored.
                newValue = newValue.Substring(1);
            }

            double val;
            if (!double.TryParse(newValue, out val))
            {
                throw new InvalidSettingValueException(key, newValue, "Unable to parse value");
            }

            if (val < threshold)
            {
                throw new InvalidSettingValueException(key, newValue, "Value is lower than the minimum: {0}", threshold.ToString(CultureInfo.InvariantCulture));
            }
        }
        #endregion

        /// <summary>
        /// Goes through Insert, so the validators still run. A new setting is created in the Custom
        /// category, while an existing key keeps its original category.
        /// </summary>
        public void AddSetting(string ns, string name, string value, string desc, bool isMasked)
        {
            Insert(new GlobalSettingsKey(ns, name), CategoryCustom, desc, value, isMasked);
        }

        public void RemoveSetting(string ns, string name)
        {
            var key = new GlobalSettingsKey(ns, name);
            if (!DatabaseSettings.ContainsKey(key))
            {
                return;
            }

            var setting = DatabaseSettings[key];

            // Settings in any other category are silently left in place, so only settings created
            // through AddSetting can be removed.
            if (setting.Category.Equals(CategoryCustom))
            {
                // The row is deleted from the database only when the in-memory entry was actually
                // removed.
                if (DatabaseSettings.Remove(key))
                {
                    _dao.Delete(setting);
                }

            }
        }
        
        #region Tenants

        /// <summary>
        /// Holds one lock object per tenant code seen; entries are kept for the life of the
        /// process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Lazy<object>> _tenantLocks = new ConcurrentDictionary<string, Lazy<object>>();

        private static object GetObjectLock(string tenantID)
        {
            // GetOrAdd can run its factory more than once under contention, but only one Lazy is
            // stored and its Value is created once, so every thread locks the same object for a
            // given tenant.
            return _tenantLocks.GetOrAdd(tenantID, a => new Lazy<object>(() => new object())).Value;
        }
        #endregion

    }
}
