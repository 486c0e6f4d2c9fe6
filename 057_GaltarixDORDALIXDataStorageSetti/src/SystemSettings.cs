/*
 * Exposes typed properties with defaults over configuration values held by a SettingsManager, one
 * property per setting, and each access goes back to that manager instead of caching here. Keys
 * are either bare names or a namespace paired with a name, usually wrapped in a GlobalSettingsKey,
 * and the constants below supply both parts. Setters store values as invariant-culture strings,
 * and durations are read as plain numbers and turned into TimeSpan values by unit. Proxy
 * properties fall back from stored values to the current HTTP or WCF request, and
 * CreateDORDALIXInformationFile combines them into a Base64-encoded file in the shared
 * configuration folder.
 */
using System;
using System.Globalization;
using System.Linq;
using Galtarix.Common.Logging;

namespace Galtarix.DORDALIX.DataStorage.Settings
{

    /// <summary>
    /// Holds no state besides the manager, so instances built over the same manager see the same
    /// values. An instance built with a null manager fails only when a member first reads through
    /// it, with a NullReferenceException.
    /// </summary>
    public class SystemSettings
    {
        /// <summary>
        /// Bare setting names, passed to the manager overloads that take only a name. Renaming a
        /// constant leaves storage untouched, but changing its value makes the property read a
        /// different stored setting.
        /// </summary>
        public const string GeneralSettingNameIntegratedWindowsAuthentication = "IntegratedWindowsAuthentication";
        public const string GeneralSettingNameMfpAutoRegistration = "AutoRegistration";
        public const string GeneralSettingNameMfpSendConfirmation = "MfpSendConfirmation";
        public const string GeneralSettingNameScanHistoryRetention = "ScanHistoryRetentionPeriod";
        public const string GeneralSettingNameScanHistoryDisplayLimit = "ScanHistoryDisplayLimit";
        public const string GeneralSettingNameEncryptImageData = "BlobStoreType";
        public const string GeneralSettingNameEncryptIndexData = "DataStoreType";
        public const string GeneralSettingNamePreferIpV6 = "PreferIpV6";
        public const string GeneralSettingNameMfpSelfRegAuthRequired = "AutoRegistrationWithAuthentication";
        public const string GeneralSettingNameMfpSingleSignOnDisabled = "MfpSingleSignOnDisabled";
        public const string GeneralSettingNameOriginalImagesOutputDirectory = "OriginalImagesOutputDirectory";
        /// <summary>
        /// Has the same value as DordalixApiKeySettingName, which is the constant ApiKey uses.
        /// </summary>
        public const string GeneralSettingNameApiKey = "apikey";


        /// <summary>
        /// Proxy keys, each read under DordalixPropertiesNamespace by the proxy properties further
        /// down.
        /// </summary>
        public const string SettingProxyServer = "ProxyServer";
        public const string SettingProxyServerProtocol = "ProxyServerProtocol";
        public const string SettingProxyServerPort = "ProxyServerPort";
        public const string SettingProxyServerSecurePort = "ProxyServerSecurePort";
        public const string SettingProxyServerPath = "ProxyServerPath";
        public const string SettingUseProxyServerProtocol = "UseProxyServerProtocol";

        /// <summary>
        /// Namespace and names for the fax integration; the four fax properties wrap a
        /// GlobalSettingsKey built with this namespace.
        /// </summary>
        public const string FaxSettingNamespace = "rightfax.properties";
        public const string FaxSettingNameEnabled = "rightfax.isRightFaxIntEnabled";
        public const string FaxSettingNameServer = "rightfax.serverName";
        public const string FaxSettingNameUser = "rightfax.userName";
        public const string FaxSettingNamePassword = "rightfax.password";
        public const string FaxSettingNamePasswordVerify = "rightfax.passwordVerify";

        public const string DateTimeMacroTimeZoneSetting = "datetimemacro.timezone";


        /// <summary>
        /// Namespace for the licensing group; the licensing properties pass it with the name
        /// directly to the manager's three-argument overloads instead of building a
        /// GlobalSettingsKey.
        /// </summary>
        public const string LicenseSettingsNamespace = "Licensing";
        public const string LicenseSettingNameEvaluationEnablesConcurrentMobileLicensing = "EvaluationEnablesConcurrentMobileLicensing";
        public const string LicenseSettingNameConcurrentMobileLicenseDuration = "ConcurrentMobileLicenseDuration";
        public const string LicenseSettingNameConcurrentMobileCleanupFrequency = "ConcurrentMobileDeviceCleanupFrequency";
        /// <summary>
        /// Private because only LocalClientLicenseDuration reads it, and that property has no
        /// setter.
        /// </summary>
        private const string LicenseSettingNameLocalClientLicenseDuration = "LocalClientLicenseDuration";

        /// <summary>
        /// Namespace for thread-pool sizes and the capture restart interval; every thread-count
        /// name here goes through GetThreadPoolSize.
        /// </summary>
        public const string PerformanceSettingsNamespace = "Performance";
        public const string PerformanceJobProcessingThreads = "JobProcessingThreads";
        public const string PerformanceEmailNotificationThreads = "EmailNotificationThreads";
        public const string PerformanceVrsThreads = "VrsThreads";
        public const string PerformancePdfThreads = "PdfThreads";
        public const string PerformanceFaxThreads = "FaxThreads";
        public const string PerformanceGaltarixCaptureExportThreads = "GaltarixCaptureExportThreads";
        public const string PerformanceGaltarixCaptureScriptingThreads = "GaltarixCaptureScriptingThreads";
        public const string PerformanceGaltarixCaptureRestartInterval = "GaltarixCaptureRestartInterval";

        /// <summary>
        /// SMTP timeout key under the shared resources namespace; the key name states milliseconds,
        /// which is how the SMTPTimeout default reads.
        /// </summary>
        public const string SharedResourcesSettingsNamespace = "shared_resources.properties";
        public const string SharedResourcesSmtpTimeout = "email.smtp.timeout.millis";
        // text extraction configuration settings
        public const string SettingLockInterval = "LockInterval";
        public const string SettingRetryInterval = "RetryInterval";

        // caching configuration settings
        public const string SettingDisableCaching = "DisableCaching";
        public const string SettingCacheMaxAge = "CacheMaxAge";

        /// <summary>
        /// Portal namespace, used for the session timeout, alive interval, directory-server and
        /// upload restriction settings.
        /// </summary>
        public const string KfsportalPropertiesNamespace = "kfsportal.properties";
        public const string DordalixPortalClientSestimeoutsionTimeout = "client.session.timeout";

        public const string DordalixPropertiesNamespace = "dordalix.properties";
        public const string MfpPropertiesNamespace = "mfp.properties";

        /// <summary>
        /// Private file name, joined to the shared configuration folder by
        /// GetDordalixInformationFilePath.
        /// </summary>
        private const string DordalixInformationFileName = "dordalix.info";

        public const string DordalixApiKeySettingName = "apikey";

        public const string EnableScanActivityShortcutsSettingsName = "enable.scan.activity.shortcuts";
        public const string ScanActivityShortcutsToDisplayName = "activity.shortcuts.displayed";
        public const string ScanActivityAllowedDevicesName = "scan.activity.allowed.devices";

        /// <summary>
        /// Upload restriction keys: the two restrict flags switch checks on, and the two allowed
        /// lists hold comma-separated values split by the Restricted* properties.
        /// </summary>
        public const string KfsportalRestrictExtensions = "restrict.upload.extensions";
        public const string KfsportalRestrictCompressionTypes = "restrict.upload.compression.types";
        public const string KfsportalAllowedExtentions = "allowed.upload.extensions";
        public const string KfsportalAllowedCompressionTypes = "allowed.upload.compression.types";

        /// <summary>
        /// One static logger for the type; only GetThreadPoolSize writes to it.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof (SystemSettings));


        /// <summary>
        /// The only instance state; every instance property reads or writes through it on each
        /// access.
        /// </summary>
        private SettingsManager _settingsManager;

        public SystemSettings(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }


        public bool IsIntegratedWindowsAuthenticationEnabled
        {
            // false is the default handed to the manager; the setter writes bool.ToString, which
            // is "True" or "False".
            get { return _settingsManager.GetBooleanSetting(GeneralSettingNameIntegratedWindowsAuthentication, false); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameIntegratedWindowsAuthentication,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public bool IsAutomaticMfpRegistrationEnabled
        {
            // Unlike the integrated authentication flag, this one defaults to true, so it reads as
            // on until a stored value says otherwise.
            get { return _settingsManager.GetBooleanSetting(GeneralSettingNameMfpAutoRegistration, true); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameMfpAutoRegistration,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public bool IsAuthenticationRequiredForMfpRegistrationEnabled
        {
            // Also defaults to true when nothing is stored.
            get { return _settingsManager.GetBooleanSetting(GeneralSettingNameMfpSelfRegAuthRequired, true); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameMfpSelfRegAuthRequired,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public bool IsMfpSingleSignOnDisabled
        {
            get { return _settingsManager.GetBooleanSetting(GeneralSettingNameMfpSingleSignOnDisabled, false); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameMfpSingleSignOnDisabled,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public bool IsMfpConfirmationMessageEnabled
        {
            get { return _settingsManager.GetBooleanSetting(GeneralSettingNameMfpSendConfirmation, false); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameMfpSendConfirmation,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int ScanHistoryRetentionPeriod
        {
            // Default of 30 when no integer is stored; the unit is whatever the consumer of this
            // value assumes.
            get { return _settingsManager.GetIntSetting(GeneralSettingNameScanHistoryRetention, 30); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameScanHistoryRetention,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int ScanHistoryDisplayLimit
        {
            // Default display limit of 20.
            get { return _settingsManager.GetIntSetting(GeneralSettingNameScanHistoryDisplayLimit, 20); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameScanHistoryDisplayLimit,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public string OriginalImagesOutputDirectory
        {
            // The getter reads under the explicit "Galtarix.Data" namespace while the setter
            // passes only the bare name to SetSetting. Calling ToString on a null string throws
            // NullReferenceException, so a null value fails before anything is stored.
            get { return _settingsManager.GetSetting("Galtarix.Data", GeneralSettingNameOriginalImagesOutputDirectory); }
            set
            {
                _settingsManager.SetSetting(GeneralSettingNameOriginalImagesOutputDirectory,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public string ApiKey
        {
            // Reads DordalixApiKeySettingName under "Galtarix.Data"; as with the images directory,
            // a null value throws in the setter before anything is stored.
            get { return _settingsManager.GetSetting("Galtarix.Data", DordalixApiKeySettingName); }
            set { _settingsManager.SetSetting(DordalixApiKeySettingName, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public bool IsPreferIpV6
        {
            get { return _settingsManager.GetBooleanSetting(GeneralSettingNamePreferIpV6, false); }
            set { _settingsManager.SetSetting(GeneralSettingNamePreferIpV6, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public bool EnableScanActivityShortcuts
        {
            get
            {
                // Read-only, looked up under DordalixPropertiesNamespace with false as the
                // default.
                return _settingsManager.GetBooleanSetting(new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, EnableScanActivityShortcutsSettingsName), false);
            }
        }

        public string ScanActivityAllowedDevices
        {
            get
            {
                // Stored extra vendors are appended to a fixed built-in list instead of replacing
                // it. Example: a stored "ABC,DEF" yields the fixed list, a comma, then "ABC,DEF";
                // an empty or missing value yields just the fixed list with no trailing comma.
                string allowedDevices = _settingsManager.GetSetting(new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, ScanActivityAllowedDevicesName), string.Empty);
                allowedDevices = "LM,Brivotix,HP,Hewlett Packard,MFP Emulator" + (!string.IsNullOrEmpty(allowedDevices) ? "," + allowedDevices : string.Empty);
                return allowedDevices;
            }
        }

        public int ScanActivityShortcutsToDisplay
        {
            get
            {
                // Default 100; negative stored values clamp to 0, so -5 reads as 0, while larger
                // values pass through uncapped.
                int maxShortcuts = _settingsManager.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, ScanActivityShortcutsToDisplayName), 100);
                return (maxShortcuts < 0 ? 0 : maxShortcuts);
            }
        }

        public string GroupShortcutsOrCategoryAllowedDevices
        {
            get
            {
                // A fixed literal, not read from storage, so changing it needs a code change.
                return "Ricoh";
            }
        }

        public bool IsRightFaxIntegrationEnabled
        {
            // No default argument is passed, so the manager's own default for a missing value
            // applies.
            get { return _settingsManager.GetBooleanSetting(new DataModel.Common.Setup.GlobalSettingsKey(FaxSettingNamespace, FaxSettingNameEnabled)); }
        }

        public string RightFaxLoginUserID
        {
            get { return _settingsManager.GetSetting(new DataModel.Common.Setup.GlobalSettingsKey(FaxSettingNamespace, FaxSettingNameUser)); }
        }

        public string RightFaxLoginPassword
        {
            get { return _settingsManager.GetSetting(new DataModel.Common.Setup.GlobalSettingsKey(FaxSettingNamespace, FaxSettingNamePassword)); }
        }

        public string RightFaxServer
        {
            get { return _settingsManager.GetSetting(new DataModel.Common.Setup.GlobalSettingsKey(FaxSettingNamespace, FaxSettingNameServer)); }
        }

        public string DateTimeMacroTimeZone
        {
            // The default is the string "0", returned as text; any parsing happens in the caller.
            get { return _settingsManager.GetSetting(new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, DateTimeMacroTimeZoneSetting), "0"); }
        }

        public bool EvaluationEnablesConcurrentMobileLicensing
        {
            get
            {
                // Default true, read via the namespace-plus-name overload.
                var value = _settingsManager.GetBooleanSetting(LicenseSettingsNamespace, LicenseSettingNameEvaluationEnablesConcurrentMobileLicensing, true);
                return value;
            }
            set
            {
                // Writes through Update instead of SetSetting, the call all three licensing
                // setters use.
                _settingsManager.Update(LicenseSettingsNamespace,
                    LicenseSettingNameEvaluationEnablesConcurrentMobileLicensing,
                    value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        public TimeSpan ConcurrentMobileLicenseDuration
        {
            get
            {
                // Stored as minutes with a default of 15. Example: a stored "30" reads as 30
                // minutes, and setting 1.5 hours writes "90"; fractions survive, so 90 seconds
                // writes "1.5".
                var value = _settingsManager.GetDoubleSetting(LicenseSettingsNamespace, LicenseSettingNameConcurrentMobileLicenseDuration, 15d);
                return TimeSpan.FromMinutes(value);
            }
            set
            {
                _settingsManager.Update(LicenseSettingsNamespace,
                    LicenseSettingNameConcurrentMobileLicenseDuration,
                    value.TotalMinutes.ToString(CultureInfo.InvariantCulture));
            }
        }

        public TimeSpan ConcurrentMobileCleanupFrequency
        {
            get
            {
                // Same minutes encoding and 15-minute default as the license duration.
                var value = _settingsManager.GetDoubleSetting(LicenseSettingsNamespace, LicenseSettingNameConcurrentMobileCleanupFrequency, 15d);
                return TimeSpan.FromMinutes(value);
            }
            set
            {
                _settingsManager.Update(LicenseSettingsNamespace,
                    LicenseSettingNameConcurrentMobileCleanupFrequency,
                    value.TotalMinutes.ToString(CultureInfo.InvariantCulture));
            }
        }

        public TimeSpan LocalClientLicenseDuration
        {
            get
            {
                // Stored as days with a default of 7, so a stored "0.5" reads as 12 hours.
                var value = _settingsManager.GetDoubleSetting(LicenseSettingsNamespace, LicenseSettingNameLocalClientLicenseDuration, 7d);
                return TimeSpan.FromDays(value);
            }
        }

        /// <summary>
        /// Tries to get threadPool size from database. A value of 0 means the processor count is used.
        /// </summary>
        /// <param name="poolName">The pool name</param>
        /// <param name="defaultValue">The default value</param>
        /// <returns></returns>
        private int GetThreadPoolSize(string poolName, int defaultValue)
        {
            // Stays empty unless the processor-count fallback is taken, so the log line only
            // explains substituted values.
            var annotation = string.Empty;

            int size = _settingsManager.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(PerformanceSettingsNamespace, poolName), defaultValue);

            // Only an exact 0 triggers the fallback; negative values pass through unchanged.
            // Example: a stored 0 on an 8-core machine returns 8 and logs "JobProcessingThreads =
            // 8 (based on processor count)".
            if (size == 0)
            {
                size = Environment.ProcessorCount;
                annotation = " (based on processor count)";
            }

            // Logs on every call, so each read of a thread-count property produces an info entry
            // as well as a fresh settings lookup.
            Logger.Info(string.Format("{0} = {1}{2}", poolName, size, annotation));

            return size;
        }

        /// <summary>
        /// Defaults differ per pool: 0, meaning processor count, here and for VRS, fax and capture
        /// export; 2 for notifications; 1 for PDF and capture scripting.
        /// </summary>
        public int JobProcessorThreads { get { return GetThreadPoolSize(PerformanceJobProcessingThreads, 0); } }

        public int NotificationProcessorThreads { get { return GetThreadPoolSize(PerformanceEmailNotificationThreads, 2); } }

        public int VrsThreads { get { return GetThreadPoolSize(PerformanceVrsThreads, 0); } }

        public int PdfThreads { get { return GetThreadPoolSize(PerformancePdfThreads, 1); } }

        public int FaxThreads
        {
            get
            {
                return GetThreadPoolSize(PerformanceFaxThreads, 0);
            }
        }

        public int GaltarixCaptureExportThreads
        {
            get
            {
                return GetThreadPoolSize(PerformanceGaltarixCaptureExportThreads, 0);
            }
        }

        public int GaltarixCaptureScriptingThreads
        {
            get
            {
                return GetThreadPoolSize(PerformanceGaltarixCaptureScriptingThreads, 1);
            }
        }

        public TimeSpan? GaltarixCaptureRestartInterval
        {
            get
            {
                var key = new DataModel.Common.Setup.GlobalSettingsKey(PerformanceSettingsNamespace, PerformanceGaltarixCaptureRestartInterval);
                const double defaultValue = 1.0;
                // Stored as hours; TimeSpan.FromHours(1.0).TotalHours is just 1.0, so a missing
                // value means one hour.
                double value = _settingsManager.GetDoubleSetting(key, TimeSpan.FromHours(defaultValue).TotalHours);
                // Comparing against double.Epsilon matches only 0 or -0, which returns null; 2.5
                // returns 2 hours 30 minutes, and a negative value yields a negative TimeSpan.
                return Math.Abs(value) < double.Epsilon ? null : (TimeSpan?)TimeSpan.FromHours(value);
            }
        }

        public string FailedJobTransmissionProcessName
        {
            // No default is passed, so a missing value falls to the manager's own default.
            get { return _settingsManager.GetSetting(new DataModel.Common.Setup.GlobalSettingsKey(MfpPropertiesNamespace, "failed.job.transmission.process.name")); }

        }

        public int MfpLogRetentionPeriod
        {
            // Default retention of 10 when no integer is stored.
            get { return _settingsManager.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(MfpPropertiesNamespace, "mfp.log.retention.period"),10); }
        }

        public string ProxyServerProtocol
        {
            // Passes GetProxyServerProtocolDbValue as an uncalled method group, so
            // GenerateProtocol decides how the stored or request-derived scheme is used.
            get { return SettingsManager.GenerateProtocol(GetProxyServerProtocolDbValue); }
        }

        public int ProxyServerPort
        {
            get {
                // Exact, case-sensitive comparison: only "https" selects the secure port key with
                // default 443, and anything else, including "HTTPS", reads the plain port with
                // default 80. Each read re-evaluates ProxyServerProtocol and its lookups.
                if (ProxyServerProtocol.Equals("https"))
                {
                    return _settingsManager.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, SettingProxyServerSecurePort), 443);
                }
                return _settingsManager.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, SettingProxyServerPort), 80);
            }
        }

        public string ProxyServer
        {
            get
            {
                var serverValue = this._settingsManager.GetSetting(
                    new DataModel.Common.Setup.GlobalSettingsKey(
                        DordalixPropertiesNamespace,
                        SettingProxyServer),
                    "");
                // An empty stored server falls back to the local IP address from the manager, and
                // in the TaldeRo environment that fallback is replaced by the host taken from the
                // incoming request.
                if (string.IsNullOrEmpty(serverValue))
                {
                    serverValue = SettingsManager.GetIPAddress();

                    // In the specific TA scenario, load the host and port from the inbound request
                    // rather than a local service call
                    if (Galtarix.DORDALIX.Utils.DordalixEnvironment.IsTaldeRo)
                    {
                        serverValue = LoadTAProxyServer();
                    }
                }
                return serverValue;
            }
        }

        public bool UseProxyServerProtocolDb
        {
            get
            {
                var value = this._settingsManager.GetSetting(
                                    new DataModel.Common.Setup.GlobalSettingsKey(
                                        DordalixPropertiesNamespace,
                                        SettingUseProxyServerProtocol), string.Empty);

                bool useProtocol;
                // bool.TryParse ignores case and surrounding whitespace, so " TRUE " reads as
                // true, while "yes", "1" or an empty value read as false.
                if (!Boolean.TryParse(value, out useProtocol))
                {
                    useProtocol = false;
                }

                return useProtocol;
            }
        }

        private string GetProxyServerProtocolDbValue()
        {
            var value = this._settingsManager.GetSetting(
                                new DataModel.Common.Setup.GlobalSettingsKey(
                                    DordalixPropertiesNamespace,
                                    SettingProxyServerProtocol), string.Empty);

            // A stored protocol wins; when empty, the scheme of the current HTTP request is used
            // only in the TaldeRo environment with a live HttpContext, otherwise "https".
            if (string.IsNullOrEmpty(value))
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                value = (context != null && Galtarix.DORDALIX.Utils.DordalixEnvironment.IsTaldeRo ? context.Request.Url.Scheme : "https");
            }

            return value;
        }

        private string LoadTAProxyServer()
        {
            var proxyServer = string.Empty;
            // Outside an HTTP request an empty header collection is used, so the WCF branch below
            // can still reach the message's To address.
            var headers = System.Web.HttpContext.Current != null
                ? System.Web.HttpContext.Current.Request.Headers
                : new System.Collections.Specialized.NameValueCollection();
            // When either TaldeRoEnvironment flag is set, the host comes from the
            // X-Original-WebServer header when present, else from the Host header; without an
            // HttpContext it stays empty.
            if (TaldeRo.DORDALIX.Common.TaldeRoEnvironment.IsAzure || TaldeRo.DORDALIX.Common.TaldeRoEnvironment.IsOnPremiseMultitenant)
            {
                if (System.Web.HttpContext.Current != null)
                {
                    proxyServer = headers[headers.AllKeys.Contains("X-Original-WebServer") ? "X-Original-WebServer" : "Host" ];
                }
            }
            else
            {
                // Otherwise a WCF operation context is needed: the forwarded header still wins if
                // present, and the host of the incoming message's To address is used only when it
                // is absent.
                if (System.ServiceModel.OperationContext.Current != null)
                {
                    proxyServer = headers.AllKeys.Contains("X-Original-WebServer") ?
                                    headers["X-Original-WebServer"] :
                                    System.ServiceModel.OperationContext.Current.IncomingMessageHeaders.To.Host;
                }
            }

            // Remove the port
            System.Text.RegularExpressions.Regex beforePort = new System.Text.RegularExpressions.Regex("(?<beforePort>.*):.*");
            // Strips everything from the last colon onward. Example: "host:8443" becomes "host"
            // here and is left alone by the next step.
            if (beforePort.IsMatch(proxyServer))
            {
                proxyServer = beforePort.Match(proxyServer).Groups["beforePort"].Value;
            }
            
            // Regex.Replace leaves a string without a colon unchanged; with a greedy pattern it
            // removes text from the last remaining colon onward, so a value with two colons loses
            // two trailing segments across both steps.
            proxyServer = System.Text.RegularExpressions.Regex.Replace(proxyServer, "(.*):(.*)", "$1");
            return proxyServer;
        }

        public string ProxyServerPath
        {
            get
            {
                var path = this._settingsManager.GetSetting(
                            new DataModel.Common.Setup.GlobalSettingsKey(
                                DordalixPropertiesNamespace,
                                SettingProxyServerPath),
                            "");

                // Mirrors the protocol fallback: an empty stored path becomes the request's
                // ApplicationPath only in TaldeRo with an HttpContext, otherwise an empty string.
                if (string.IsNullOrEmpty(path))
                {
                    System.Web.HttpContext context = System.Web.HttpContext.Current;
                    if (context == null || !Galtarix.DORDALIX.Utils.DordalixEnvironment.IsTaldeRo)
                    {
                        return string.Empty;
                    }
                    return context.Request.ApplicationPath;
                }

                return path;
            }
        }

        public bool DisableCaching
        {
            get
            {
                var key = new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, SettingDisableCaching);
                // Default false, so caching stays on unless stored otherwise.
                return _settingsManager.GetBooleanSetting(key, false);
            }
        }

        public int CacheMaxAge
        {
            get
            {
                var key = new DataModel.Common.Setup.GlobalSettingsKey(DordalixPropertiesNamespace, SettingCacheMaxAge);
                // Default 3600 when no integer is stored.
                return _settingsManager.GetIntSetting(key, 3600);
            }
        }

        public int GetClientAliveNotificationInterval(int defaultValue)
        {
            // Callers choose the default, so different call sites can fall back to different
            // intervals.
            int interval = _settingsManager.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(KfsportalPropertiesNamespace, "client.alive.notification.interval"), defaultValue);
            return interval;
        }

        public TimeSpan ClientSessionDuration
        {
            get
            {
                TimeSpan ret = TimeSpan.FromMinutes(10.0);
                // Stored in seconds, with the 10-minute default passed as 600. Example: a stored
                // "1800" reads as 30 minutes.
                double timeout = _settingsManager.GetDoubleSetting(KfsportalPropertiesNamespace, DordalixPortalClientSestimeoutsionTimeout, ret.TotalSeconds);
                TimeSpan value = TimeSpan.FromSeconds(timeout);
                return value;
            }
        }

        public string ConfExchangeDomain
        {
            // Raw string with no default passed; the two Exchange properties below follow the same
            // pattern.
            get { return _settingsManager.GetSetting(KfsportalPropertiesNamespace, "conf.exchange.domain"); }
        }

        public string ConfExchangeWebServiceUrl
        {
            get { return _settingsManager.GetSetting(KfsportalPropertiesNamespace, "conf.exchange.web.service.url"); }
        }

        public string ConfExchangeServer
        {
            get { return _settingsManager.GetSetting(KfsportalPropertiesNamespace, "conf.exchange.server"); }

        }

        /// <summary>
        /// Gets the value of any advanced setting in the database.
        /// </summary>
        /// <param name="advancedSettingsNamespace">The Namespace of the setting (Explained on System Configuration -> Advanced settings)</param>
        /// <param name="advancedSettingsKey">The Key of the setting (Explained on System Configuration -> Advanced settings)</param>
        public string GetAdvancedSettingsValue(string advancedSettingsNamespace, string advancedSettingsKey)
        {
            // Pass-through to the manager, reaching any namespace and key, including ones with no
            // typed property here.
            return _settingsManager.GetSetting(advancedSettingsNamespace, advancedSettingsKey);
        }

        public bool ConfLdapGlobalCatalogEnabled
        {
            // Default false when nothing is stored.
            get { return _settingsManager.GetBooleanSetting(new DataModel.Common.Setup.GlobalSettingsKey(KfsportalPropertiesNamespace, "conf.ldap.global.catalog.enabled"), false); }
        }

        public int SMTPTimeout
        {
            get
            {
                // Default 1200000, which in the milliseconds named by the key is 20 minutes.
                return _settingsManager.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(SharedResourcesSettingsNamespace, SharedResourcesSmtpTimeout), 1200000);
            }
        }

        public bool UseSftp
        {
            // Read under "Galtarix.Data" with a default of true, so SFTP is used unless stored
            // false.
            get { return _settingsManager.GetBooleanSetting(new DataModel.Common.Setup.GlobalSettingsKey("Galtarix.Data", "UseSFTP"), true); }
        }

        /// During an empty Submit, do not add jobs on the non-ricoh devices. Only for Ricoh
        public static bool isAllowedEmptySubmit(string device_vendor)
        {
            // Static and reads SettingsManager.Instance, not the instance field. A null or empty
            // vendor is allowed, any vendor other than the one literal name (compared after
            // ToUpper) is allowed, and that vendor is allowed only when the manager's empty-submit
            // flag for it is on.
            if (string.IsNullOrEmpty(device_vendor))
            {
                return true;
            }
            return (!String.Equals(device_vendor.ToUpper(), "RICOH") || SettingsManager.Instance.Ricoh.RicohMfpEmptySubmitEnabled);
        }

        /// <summary>
        /// Writes the DORDALIX information file into the shared configuration folder.
        /// </summary>
        public void CreateDORDALIXInformationFile()
        {
            // All three values are looked up before the file is opened, so a failing lookup leaves
            // any existing file as it was. The port comes from the manager's
            // ProxyServerPort(protocol) method, not from this class's ProxyServerPort property.
            string protocol = ProxyServerProtocol;
            string serverName = ProxyServer;
            string portToUse = _settingsManager.ProxyServerPort(protocol).ToString(CultureInfo.InvariantCulture);
            // Get the dordalix information path and open the file for writing.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(this.GetDordalixInformationFilePath()))
            {
                // The StreamWriter path constructor creates or overwrites the file, so each call
                // replaces the whole content; the two header lines stay plain text and only the
                // key=value lines are encoded.
                sw.WriteLine("# Internal use only.  This is a generated file.  Changes made to this file will be lost.");
                // DateTime.Now is local time, formatted with the current culture.
                sw.WriteLine("# Generated: " + DateTime.Now);

                // Encode the settings before writing them into the file.
                sw.WriteLine(encodeSetting("ProxyServerProtocol=" + protocol));
                sw.WriteLine(encodeSetting("ProxyServer=" + serverName));
                sw.WriteLine(encodeSetting("ProxyServerPort=" + portToUse));
            }
        }
        /// <summary>
        /// Encodes the provided string in a way such that it cannot be easily read by a human.
        /// </summary>
        /// <param name="setting">The setting that needs to be encoded.</param>
        /// <returns>The encoded result of the setting to be saved in the file.</returns>
        private string encodeSetting(string setting)
        {
            // UTF-16 little-endian bytes then Base64, reversible with Convert.FromBase64String and
            // Encoding.Unicode.GetString. Example: "A" becomes bytes 0x41 0x00, written as "QQA=".
            return Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(setting));
        }
        /// <summary>
        /// Returns the path to the DORDALIX information file.
        /// </summary>
        /// <returns>The path to the DORDALIX information file in the shared configuration folder.</returns>
        public string GetDordalixInformationFilePath()
        {
            // Path.Combine joins the shared folder and the fixed file name, so the writer and any
            // reader of the file get the same location from here.
            return System.IO.Path.Combine(Utils.IO.DordalixPathUtil.GetDordalixSharedConfigFolder(), DordalixInformationFileName);
        }

        public bool EnableRestrictFileUploadExtensions
        {
            get
            {
                // Namespace-plus-name overload with a default of false; the compression flag below
                // reads the same way.
                return this._settingsManager.GetBooleanSetting(KfsportalPropertiesNamespace, KfsportalRestrictExtensions, false);
            }
        }

        public bool EnableRestrictFileUploadCompressionType
        {
            get
            {
                return this._settingsManager.GetBooleanSetting(KfsportalPropertiesNamespace, KfsportalRestrictCompressionTypes, false);
            }
        }

        public System.Collections.Generic.IEnumerable<string> RestrictedFileUploadExtensions
        {
            get
            {
                var allowedRestrictedFileUploadExtensions = this._settingsManager.GetSetting(KfsportalPropertiesNamespace, KfsportalAllowedExtentions);
                // Splits on commas and drops empty entries without trimming: "pdf,,tif," gives
                // "pdf" and "tif", while "pdf, tif" keeps the leading space in " tif".
                return allowedRestrictedFileUploadExtensions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public System.Collections.Generic.IEnumerable<string> RestrictedFileUploadCompressionTypes
        {
            get
            {
                var allowedCompressionExtractionTypes = this._settingsManager.GetSetting(KfsportalPropertiesNamespace, KfsportalAllowedCompressionTypes);
                // Same splitting rules as the extension list.
                return allowedCompressionExtractionTypes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            }
        }
    }
}
