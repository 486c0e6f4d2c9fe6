using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Galtarix.DORDALIX.DataModel.Common.Setup;

namespace Galtarix.DORDALIX.DataStorage.Settings
{
    /// <summary>
    /// "mfp.brivotix.properties"
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class BrivotixSettingsManager
    {
        public const string BrivotixNamespace = "mfp.brivotix.properties";
        private const string CsfApplicationUrl = "brivotix.csf.application.url";
        public const string CsfApplicationCertPath = "brivotix.csf.application.cert";
        public const string CsfApplicationAdditionalCerts = "brivotix.csf.application.additionalcerts";
        private const string CsfApplicationAppName = "brivotix.csf.application.name";
        public const string CsfApplicationIconFile = "brivotix.csf.application.icon";

        private SettingsManager _settingsManager;

        public BrivotixSettingsManager(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }

        public System.Collections.Generic.IDictionary<string, string> AllSettingValues
        {
            get
            {
                // Only entries in the Brivotix namespace are kept, keyed by their bare name.
                // ToDictionary throws if two entries share a name. Each access builds a new
                // dictionary.
                return _settingsManager
                    .AllSettings
                    .Values
                    .Where(a => a.Key.Namespace == BrivotixNamespace)
                    .ToDictionary(a => a.Key.Name, a => a.Value);
            }
        }

        /// <summary>
        /// SSO Domain
        /// </summary>
        public string BrivotixSSODomainSetting
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(BrivotixNamespace, "sso.activedirectory.domain")); }
        }

        public string BrivotixCsfAppCert
        {
            get
            {
                // No need to default - this is a requried field for the CSF App, if empty don't serve it up
                return _settingsManager.GetSetting(new GlobalSettingsKey(BrivotixNamespace, CsfApplicationCertPath));
            }
        }

        public string BrivotixCsfAppAdditionalCerts
        {
            get
            {
                return _settingsManager.GetSetting(new GlobalSettingsKey(BrivotixNamespace, CsfApplicationAdditionalCerts));
            }
        }
        public string BrivotixCsfAppUrl
        {
            get
            {
                // No need to default - this is a requried field for the CSF App, if empty don't serve it up
                return _settingsManager.GetSetting(new GlobalSettingsKey(BrivotixNamespace, CsfApplicationUrl));
            }
        }

        public string BrivotixCsfAppName
        {
            get
            {
                // No need to default - this is a requried field for the CSF App, if empty don't serve it up
                return _settingsManager.GetSetting(new GlobalSettingsKey(BrivotixNamespace, CsfApplicationAppName));
            }
        }

        public string BrivotixCsfAppIcon
        {
            get
            {
                // No need to default - this is a requried field for the CSF App, if empty don't serve it up
                return _settingsManager.GetSetting(new GlobalSettingsKey(BrivotixNamespace, CsfApplicationIconFile));
            }
        }
    }

    /// <summary>
    /// "mfp.canon.properties"
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class CanonSettingsManager
    {
        #region Private Fields

        private const string CanonNamespace = "mfp.canon.properties";

        private SettingsManager _settingsManager;

        #endregion Private Fields

        #region Public Constructors

        public CanonSettingsManager(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }

        #endregion Public Constructors

        public System.Collections.Generic.IDictionary<string, string> AllSettingValues
        {
            get
            {
                // Only entries in the Canon namespace are kept, keyed by bare name. A duplicate
                // name makes ToDictionary throw.
                return _settingsManager
                    .AllSettings
                    .Values
                    .Where(a => a.Key.Namespace == CanonNamespace)
                    .ToDictionary(a => a.Key.Name, a => a.Value);
            }
        }


        #region Public Properties

        /// <summary>
        /// SSO Mapped AD Attribute Setting
        /// </summary>
        public string CanonSSOMappedAttributesSetting
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(CanonNamespace, "sso.mapped.activedirectory.attributes")); }
        }

        /// <summary>
        /// MFP Password.
        /// </summary>
        public string MfpPassword
        {
            // The password defaults to an empty string rather than null, unlike most credential
            // settings here.
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(CanonNamespace, "mfp.password"), string.Empty); }
        }

        /// <summary>
        /// MFP Protocol (http/https).
        /// </summary>
        public string MfpProtocol
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(CanonNamespace, "mfp.protocol"), "http"); }
        }

        /// <summary>
        /// MFP Port.
        /// </summary>
        public int MfpPort
        {
            // The port defaults to 80, which matches the "http" default of MfpProtocol. If the
            // protocol changes to https, this port is not adjusted.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(CanonNamespace, "mfp.port"), 80); }
        }

        /// <summary>
        /// Scan Complete Timeout.
        /// </summary>
        public int ScanCompleteTimeOut
        {
            // The value is in minutes and defaults to 5.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(CanonNamespace, "timeout.scancomplete.mins"), 5); }
        }

        /// <summary>
        /// Server Max Job Age.
        /// </summary>
        public int ServerMaxJobAgeMins
        {
            // The value is in minutes and defaults to 60.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(CanonNamespace, "server.max.job.age.mins"), 60); }
        }

        #endregion Public Properties
    }

    public class HPSettings
    {
        private const string HPNamespace = "mfp.hp.properties";

        private SettingsManager _settingsManager;

        public HPSettings(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }

        /// <summary>
        /// Count of the number of types an HP device should retry a notify when FrontChannel job submit.
        /// </summary>
        public string RetryCount
        {
            // The value is returned as an invariant-culture string, so it never carries locale
            // digits or group separators. It defaults to "20".
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(HPNamespace, "mfp.retry.count"), 20).ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// User preferred interval between retries for the device.
        /// </summary>
        public string RetryInterval
        {
            // The interval is returned as an invariant-culture string and defaults to "10".
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(HPNamespace, "mfp.retry.interval"), 10).ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Authentication option used.
        /// </summary>
        public string AuthMode
        {
            get
            {
                // When nothing is stored, "none" is returned rather than null.
                var value=_settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "server.authmode"), "none");                
                return value;
            }
        }

        /// <summary>
        /// MFP Password for Nt Lan Manager.
        /// </summary>
        public string HPPassword
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "mfp.password")); }
        }

        /// <summary>
        /// MFP Username for Nt Lan Manager.
        /// </summary>
        public string HPUsername
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "mfp.username")); }
        }

        /// <summary>
        /// FC server protocol http/https.
        /// </summary>
        public string HPServerProtocol
        {
            // The protocol is taken from the HP "server.protocol" setting when it is non-empty.
            // Otherwise it falls back to the system-wide proxy protocol through the singleton, not
            // through the manager passed to this instance. The result is then passed through
            // GenerateProtocol.
            get { return SettingsManager.GenerateProtocol(() =>
                    {
                        var protocol = _settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "server.protocol"));

                        if (!string.IsNullOrEmpty(protocol))
                        {
                            return protocol;
                        }
                        return SettingsManager.Instance.DordalixSystem.ProxyServerProtocol;
                    });
            }
        }

        /// <summary>
        /// FC server port information.
        /// </summary>
        public string HPServerPort
        {
            get
            {
                var port = _settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "server.port"));

                if (string.IsNullOrEmpty(port))
                {
                    // With no explicit port, the port follows the resolved protocol.
                    // HPServerProtocol is evaluated again here, so a change to the protocol
                    // setting also changes the default port.
                    return _settingsManager.ProxyServerPort(HPServerProtocol).ToString(CultureInfo.InvariantCulture);
                }

                return port;
            }
        }

        /// <summary>
        /// HP MFP protocol information.
        /// </summary>
        public string HpMfpProtocol
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "mfp.protocol")); }
        }

        /// <summary>
        /// HP MFP Port information.
        /// </summary>
        public string HpMfpPort
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "mfp.port")); }
        }

        /// <summary>
        /// User preferred option for days to retain the failed Scan Images for debugging issues.
        /// </summary>
        public int DaysToRetainFailedScanImages
        {
            get
            {
                return _settingsManager.GetIntSetting(new GlobalSettingsKey(HPNamespace, HPSettingsNameDaysToRetainFailedScanImages), 5);
            }
            set
            {
                // The value is written with the "G" format and invariant culture, so it reads back
                // the same under any server locale.
                _settingsManager.Update(new GlobalSettingsKey(HPNamespace, HPSettingsNameDaysToRetainFailedScanImages), value.ToString("G", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// HP Device specific setting stored under device kind or the top level properties for the HP device.
        /// </summary>
        /// <param name="hpDeviceModel">Devicemodel for which the setting value is retrieved</param>
        /// <param name="keyName">Key for which the value is retrieved.</param>
        /// <returns></returns>
        public string GetModelSetting(string hpDeviceModel, string keyName)
        {
            // The model name is placed unescaped in the namespace. For example, model "X1" reads
            // from "mfp.hp.X1.properties".
            var deviceModelNamespace = string.Format("mfp.hp.{0}.properties", hpDeviceModel);

            var value = _settingsManager.GetSetting(deviceModelNamespace, keyName);

            // A null or empty model value falls through to the top-level HP namespace. An empty
            // string therefore cannot override an HP-wide value.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            return _settingsManager.GetSetting(HPNamespace, keyName);
        }

        /// <summary>
        /// SSO mapped Active Directory attribute.
        /// </summary>
        public string SSOMappedActiveDirectoryAttribute
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(HPNamespace, "sso.mapped.activedirectory.attribute")); }
        }

        /// <summary>
        /// Validation lock timeout.
        /// </summary>
        public int FieldValidationLockTimeout
        {
            get
            {
                var timeOut = _settingsManager.GetIntSetting(new GlobalSettingsKey(HPNamespace, "mfp.oxpd1.4.field.validation.lock.timeout"), 0);
                // The stored value is in minutes and the result is in milliseconds, so 2 becomes
                // 120000. The default of 0 yields 0 ms.
                return timeOut * 60000;
            }
        }

        private const string HPSettingsNamespace = "mfp.hp.properties";

        private const string HPSettingsNameDaysToRetainFailedScanImages = "days.to.retain.failed.scan.images";
    }

    [Obfuscation(Exclude = true)]
    public class KmSettings
    {
        public const string KonicaMinoltaNamespace = "mfp.konica_minolta.properties";
        public const string ImageTransferMethodName = "imagetransfer.method";

        /// <summary>
        /// Members.
        /// </summary>
        private readonly SettingsManager _settingsManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mgr"></param>
        public KmSettings(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }

        /// <summary>
        /// SSO Domain for konica minolta.
        /// </summary>
        public string KmSsoDomainSetting
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "sso.activedirectory.domain")); }
        }

        /// <summary>
        /// ftp address.
        /// </summary>
        public string Address 
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.address")); }
        }
        
        /// <summary>
        /// Upload folder.
        /// </summary>
        public string Directory 
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.upload.folder")); }
        }

        /// <summary>
        /// Port No.
        /// </summary>
        public int PortNo
        {
            // The port defaults to 21 when nothing is stored.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.port"), 21); }
        }

        /// <summary>
        /// User Name
        /// </summary>
        public string FtpUserName 
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.username")); }
        }

        /// <summary>
        /// User Password.
        /// </summary>
        public string FtpUserPassword 
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.password")); }
        }

        /// <summary>
        /// File Lock Timeout.
        /// </summary>
        public TimeSpan FtpLockTimeout
        {
            // The setting is read as a double, so fractional minutes are kept. For example, 0.5
            // becomes 30 seconds. The default is 10 minutes.
            get { return TimeSpan.FromMinutes(_settingsManager.GetDoubleSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.lock.timeout"), 10)); }
        }

        /// <summary>
        /// Encryption Enabled for the FTP Service.
        /// </summary>
        public bool EncryptionEnable 
        {
            // Unlike the FTP flags below, encryption is on only for the stored value 1. The FTP
            // flags use 2 instead.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "enable.image.encryption"), 0) == 1 ? true : false; }
        }

        /// <summary>
        /// Anonymous login for the FTP service.
        /// </summary>
        public bool AllowAnonymous 
        {
            // Only the stored value 2 turns this on. A value of 1, which enables the encryption
            // and authentication flags in this class, leaves it false here.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.anonymous"), 0) == 2 ? true : false; }
        }

        /// <summary>
        /// Name of use Proxy autority to connect to the service.
        /// </summary>
        public bool UseProxy 
        {
            // As with anonymous login, only the stored value 2 enables the proxy. Any other
            // number, including 1, reads as false.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.proxy"), 0) == 2 ? true : false; }
        }

        /// <summary>
        /// Check the usage of passive mode for connecting the service.
        /// </summary>
        public bool UsePassive 
        {
            // Passive mode is on only when the stored value is 2. An absent setting falls back to
            // 0 and so reads as false.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "ftp.server.passive"), 0) == 2 ? true : false; }
        }

        public string ImageTransferMethod
        {
            // The method defaults to "webdav" when nothing is stored.
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, ImageTransferMethodName), "webdav"); }
        }

        public string WebDavPath
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "webdav.path")); }
        }

        public string WebDavDomain
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "webdav.domain")); }
        }

        public string WebDavServer
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "webdav.server")); }
        }

        public string WebDavUserName
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "webdav.username")); }
        }
      
        public string WebDavUserPassword
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "webdav.password")); }
        }

        public string WebDavProtocol
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "webdav.protocol"),"http"); }
        }

        public int WebDavPortNo
        {
            // The default port of 80 is paired with the "http" default of WebDavProtocol. It does
            // not change when the protocol changes.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "webdav.port"), 80); }
        }

        public bool WebDavTrustAllCertificates
        {
            get { return _settingsManager.GetBooleanSetting(KonicaMinoltaNamespace, "webdav.trust.all.certificates", false); }
        }

        /// <summary>
        /// File Lock Timeout.
        /// </summary>
        public TimeSpan FileLockTimeout
        {
            // This is separate from FtpLockTimeout and is read from its own key. It is also in
            // fractional minutes and defaults to 10.
            get { return TimeSpan.FromMinutes(_settingsManager.GetDoubleSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "imagetransfer.lock.timeout"), 10)); }
        }

        /// <summary>
        /// Default To No Authentication.
        /// </summary>
        public bool DefaultToNoAuthentication
        {
            // This flag is true only for the stored value 1. Every other number, and the default
            // 0, gives false.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "default.user.auth.option"), 0) == 1 ? true : false; }
        }

        /// <summary>
        /// Authentication required.
        /// </summary>
        public bool RequireUserToAuthenticate
        {
            // This flag is true only for the stored value 1, matching DefaultToNoAuthentication
            // rather than the FTP flags that test for 2.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "require.user.auth"), 0) == 1 ? true : false; }
        }

        /// <summary>
        /// Polling interval.
        /// </summary>
        public int PollingPeriodMilliseconds
        {
            // The default of 0 applies when no polling period is stored.
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KonicaMinoltaNamespace, "polling.period"), 0); }
        }
        
        public static bool IsServerHostMapping(GlobalSettingsKey key)
        {
            // Matching uses Contains, so any Konica Minolta key with the prefix anywhere in its
            // name counts as a host mapping. The namespace is compared case-insensitively, but the
            // name match is case-sensitive.
            return key.Namespace.Equals(KonicaMinoltaNamespace, StringComparison.OrdinalIgnoreCase) && key.Name.Contains(ServerMappingKeyPrefix);
        }

        public string GetServerMapping(string key)
        {
            // The database cache is refreshed before the read, so a mapping written by another
            // process is seen. SetServerMapping and DeleteServerMapping do not refresh the cache.
            _settingsManager.RefreshDatabaseCache();
            var gsKey = new GlobalSettingsKey(KonicaMinoltaNamespace, GenerateServerMappingName(key));
            return _settingsManager.GetSetting(gsKey);
        }

        public void SetServerMapping(string key, string value)
        {
            var gsKey = new GlobalSettingsKey(KonicaMinoltaNamespace, GenerateServerMappingName(key));
            // The mapping is stored under the Konica Minolta namespace with the "Custom" category,
            // an empty description and a final false argument. Only these calls and
            // IsServerHostMapping agree on the name layout.
            _settingsManager.Insert(gsKey, "Custom", string.Empty, value, false);
        }

        private string GenerateServerMappingName(string key)
        {
            // Names take the form "prefix;key". For example, key "host1" becomes
            // "mfp.serverhost;host1". Get, Set and Delete must all build the name here so they
            // address the same entry.
            return $"{ServerMappingKeyPrefix};{key}";
        }

        public void DeleteServerMapping(string key)
        {
            _settingsManager.RemoveSetting(KonicaMinoltaNamespace, GenerateServerMappingName(key));
        }
                
        /// <summary>
        /// This field is static but not readonly or const, so every instance shares one value. It
        /// is initialised before any member can read it.
        /// </summary>
        private static string ServerMappingKeyPrefix = "mfp.serverhost";
    }

    [Obfuscation(Exclude = true)]
    public class GaltarixCaptureSettings
    {
        /// <summary>
        /// Members.
        /// </summary>
        private const string GaltarixCapturePropertiesNamespace = "kc.properties";

        private SettingsManager _settingsManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mgr"></param>
        public GaltarixCaptureSettings(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }

        /// <summary>
        /// Field to store Is Use Galtarix Capture Settings For Batch Name.
        /// </summary>
        /// <param name="defaultValue">Default value of this settings, default is false.</param>
        /// <returns></returns>
        public bool GetBatchNameUseDefault(bool defaultValue)
        {
            // The caller supplies the fallback, so different callers may resolve the same unset
            // key differently.
            return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "batchname.kofaxcapture.usedefault"), defaultValue);
        }

        /// <summary>
        /// name of batch for the field index
        /// </summary>
        public string BatchNameIndexField
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "batchname.indexfield")); }
        }

        /// <summary>
        /// scan user Id for the field index
        /// </summary>
        public string ScanUserIdIndexField
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "batch.indexfield.scanuserid")); }
        }

        /// <summary>
        /// scan Station for the field index
        /// </summary>
        public string ScanStationField
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "batch.indexfield.scanstationid")); }
        }

        /// <summary>
        /// scan time for the field index
        /// </summary>
        public string ScanTimeIndexField
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "batch.indexfield.scantime")); }
        }

        /// <summary>
        /// Field to store Is Use Fully Qualified Domain Name for station Id.
        /// </summary>
        /// <param name="defaultValue">Default value of this settings, default is false.</param>
        /// <returns></returns>
        public bool GetBatchStationIdFqDn(bool defaultValue)
        {
            return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "batch.stationid.usefqdn"), defaultValue);
        }

        public int GetStationIDLength(int defaultValue)
        {
            // The caller supplies the fallback, and it is used only when the setting is absent or
            // cannot be read as an int.
            return _settingsManager.GetIntSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "batch.stationid.maxlength"), defaultValue);
        }

        public string IsIgnoreDateTimeMacro
        {
            // This is returned as text, "false" by default, not as a bool. Callers must parse it
            // themselves.
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(GaltarixCapturePropertiesNamespace, "datetimefield.datetimemacro.ignore"), "false"); }
        }

    }

    [Obfuscation(Exclude=true)]
    public class KyoceraSettings
    {
        public const string KyoceraNamespace = "mfp.kyocera.properties";

        private readonly SettingsManager _settingsManager;

        public KyoceraSettings(SettingsManager manager)
        {
            _settingsManager = manager;
        }

        /// <summary>
        /// Gets the title height.
        /// </summary>
        public int TitleHeight
        {
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KyoceraNamespace, "mfp.title.height"), 22); }
        }

        /// <summary>
        /// Gets the application toolbar height.
        /// </summary>
        public int ToolbarHeight
        {
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KyoceraNamespace, "mfp.toolbar.height"), 35); }
        }

        /// <summary>
        /// Gets the shortcut width.
        /// </summary>
        public int ShortcutWidth
        {
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KyoceraNamespace, "mfp.shortcut.width"), 200); }
        }

        /// <summary>
        /// Gets the shortcut width with padding.
        /// </summary>
        public int ShortcutWidthWithPadding
        {
            // There are 10 units of padding in total. For example, the default width of 200
            // becomes 210.
            get { return this.ShortcutWidth + 10; }
        }

        /// <summary>
        /// Gets the shortcut height.
        /// </summary>
        public int ShortcutHeight
        {
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KyoceraNamespace, "mfp.shortcut.height"), 56); }
        }
        
        /// <summary>
        /// Gets the shortcut height with padding.
        /// </summary>
        public int ShortcutHeightWithPadding
        {
            // Padding adds 10 to the configured height. For example, the default height of 56
            // becomes 66.
            get { return this.ShortcutHeight + 10; }
        }

        /// <summary>
        /// Gets the height of the index field entry.
        /// </summary>
        /// <value>
        /// The height of the index field entry.
        /// </value>
        public int IndexFieldEntryHeight
        {
            get { return _settingsManager.GetIntSetting(new GlobalSettingsKey(KyoceraNamespace, "mfp.indexfield.height"), 70);}
        }
    }

    /// <summary>
    /// "mfp.ricoh.properties"
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class RicohSettings
    {
        private const string RicohSettingNamespace = "mfp.ricoh.properties";

        private SettingsManager _settingsManager;

        public RicohSettings(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }

        /// <summary>
        /// Ricoh MFP port.
        /// </summary>
        public string RicohMfpPort
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(RicohSettingNamespace, "mfp.port")); }
        }

        /// <summary>
        /// Ricoh MFP user name.
        /// </summary>
        public string RicohUserName
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(RicohSettingNamespace, "mfp.username")); }
        }

        /// <summary>
        /// Ricoh MFP password.
        /// </summary>
        public string RicohPassword
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(RicohSettingNamespace, "mfp.password")); }
        }

        /// <summary>
        /// Ricoh MFP protocol.
        /// </summary>
        public string RicohMfpProtocol
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(RicohSettingNamespace, "mfp.protocol")); }
        }

        /// <summary>
        /// Ricoh MFP root category
        /// </summary>
        public string RicohMfpRootCategory
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(RicohSettingNamespace, "mfp.root.category")); }
        }

        /// <summary>
        /// SSO Domain
        /// </summary>
        public string RicohSSODomainSetting
        {
            get { return _settingsManager.GetSetting(new GlobalSettingsKey(RicohSettingNamespace, "sso.activedirectory.domain")); }
        }

        /// <summary>
        /// Ricoh MFP Empty Submit supported.
        /// </summary>
        public bool RicohMfpEmptySubmitEnabled
        {
            get { return _settingsManager.GetBooleanSetting(RicohSettingNamespace, "job.empty.submit.enabled", false); }
        }
    }
}
