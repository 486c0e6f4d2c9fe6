/*
 * Exposes typed configuration values, all stored under one namespace of a shared SettingsManager,
 * as read-only properties. Each property builds a GlobalSettingsKey from the namespace constant
 * and a literal setting name, then calls the matching typed getter on the wrapped manager. Every
 * read goes back to the manager, and nothing is cached here. Several properties turn the raw
 * number into a TimeSpan, and two return constants without reading any setting. The file also
 * declares a delegate type for checking a proposed setting value.
 */
using System;
using System.Linq;

using Galtarix.DORDALIX.DataModel.Common.Setup;

namespace Galtarix.DORDALIX.DataStorage.Settings
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class ObrefenSettingsManager
    {
        /// <summary>
        /// Assigned only by the constructor; every property reads through it on each access.
        /// </summary>
        private SettingsManager _settingsManager = null;

        public const string ObrefenNamespace = "mfp.obrefen.properties";

        /// <summary>
        /// No null check is made, so a null manager shows up later as a NullReferenceException from
        /// whichever property is read first.
        /// </summary>
        public ObrefenSettingsManager(SettingsManager mgr)
        {
            _settingsManager = mgr;
        }

        /// <summary>
        /// A new dictionary is built on every read, so callers get a snapshot that later setting
        /// changes do not update.
        /// </summary>
        public System.Collections.Generic.IDictionary<string, string> AllSettingValues
        {
            get
            {
                // Only settings in the Obrefen namespace are kept, keyed by the bare setting name.
                // ToDictionary throws if two settings share a name within this namespace.
                return _settingsManager.AllSettings.Values.Where(a => a.Key.Namespace == ObrefenNamespace).ToDictionary(a => a.Key.Name, a => a.Value);
            }
        }

        public string FtpServerAddress
        {
            get
            {
                return _settingsManager.GetSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.host"));
            }
        }

        public string FtpServerDirectory
        {
            get
            {
                return _settingsManager.GetSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.path"));
            }
        }

        public bool PreviewSetting
        {
            get
            {
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "mfp.scan.preview"));
            }
        }

        public bool HttpScanEnable
        {
            get
            {
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "http.scan.enabled"));
            }
        }

        /// <summary>
        /// Tests only whether the key exists, unlike HttpScanEnable, which reads its value. It
        /// rebuilds the whole filtered dictionary on each call, so it can throw the same
        /// duplicate-name exception.
        /// </summary>
        public bool IsHttpScanEnableInstalled
        {
            get
            {
                return AllSettingValues.ContainsKey("http.scan.enabled");
            }
        }

        public int FtpPortNo
        {
            get
            {
                // 21 is supplied as the default, the standard FTP control port.
                return _settingsManager.GetIntSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.port"), 21);
            }
        }

        public string FtpUserName
        {
            get
            {
                return _settingsManager.GetSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.username"));
            }
        }

        public string FtpUserPassword
        {
            get
            {
                return _settingsManager.GetSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.password"));
            }
        }

        public double FtpPollingIntervalMs
        {
            get
            {
                // Returned as a raw millisecond count with 0.0 as the default, rather than wrapped
                // in a TimeSpan like the failed-jobs interval.
                return _settingsManager.GetDoubleSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.polling.interval.ms"), 0.0);
            }
        }

        public TimeSpan FtpLockTimeout
        {
            get
            {
                // The stored number is read as minutes, with 10 as the default, so a stored "2.5"
                // yields 2 minutes 30 seconds.
                return TimeSpan.FromMinutes(_settingsManager.GetDoubleSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.lock.timeout"), 10D));
            }
        }

        public bool EncryptionEnable
        {
            get
            {
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "enable.image.encryption"));
            }
        }

        public bool AllowAnonymous
        {
            get
            {
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.anonymous"));
            }
        }

        public bool UseProxy
        {
            get
            {
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.proxy"));
            }
        }

        public bool DefaultToNoAuthentication
        {
            get
            {
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "default.no.authentication"));
            }
        }

        public bool RequireUserToAuthenticate
        {
            get
            {
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "require.user.auth"));
            }
        }

        public bool UsePassive
        {
            get
            {
                // Constant: no setting is consulted, so configuration cannot turn passive mode on.
                return false;
            }
        }

        public int PollingPeriodMilliseconds
        {
            get
            {
                // Fixed at 30,000 ms (30 seconds), independent of the
                // ftp.server.polling.interval.ms setting that FtpPollingIntervalMs reads.
                return 30000;
            }
        }

        public long ServerMaxJobAgeMins
        {
            get
            {
                return _settingsManager.GetLongSetting(new GlobalSettingsKey(ObrefenNamespace, "server.max.job.age.mins"), 0L);
            }
        }

        public int MaxFtpJobAttempts
        {
            get
            {
                return _settingsManager.GetIntSetting(new GlobalSettingsKey(ObrefenNamespace, "ftp.server.max.job.processing.attempts"), 0);
            }
        }

        public string FailedJobsDir
        {
            get
            {
                return _settingsManager.GetSetting(new GlobalSettingsKey(ObrefenNamespace, "FailedJobsDir"));
            }
        }

        public TimeSpan FailedJobsPollingInterval
        {
            get
            {
                // The stored value is in milliseconds. The default is 5 minutes converted to
                // 300,000 ms, so with no stored value the interval is 5 minutes.
                return  TimeSpan.FromMilliseconds(_settingsManager.GetDoubleSetting(new GlobalSettingsKey(ObrefenNamespace, "failed.jobs.polling.interval.ms"), TimeSpan.FromMinutes(5D).TotalMilliseconds));
            }
        }

        public TimeSpan FailedJobThreashold
        {
            get
            {
                // Stored in minutes; the default works out to 5.0, so a stored "0.5" gives 30
                // seconds.
                return TimeSpan.FromMinutes(_settingsManager.GetDoubleSetting(new GlobalSettingsKey(ObrefenNamespace, "failed.job.threashold.min"), TimeSpan.FromMinutes(5D).TotalMinutes));
            }
        }

        public bool OverrideKeyboard
        {
            get
            {
                // Unlike the other boolean properties, this one passes an explicit false default.
                return _settingsManager.GetBooleanSetting(new GlobalSettingsKey(ObrefenNamespace, "mfp.override.keyboard"),false);
            }
        }

        /// <summary>
        /// The attribute mapped inside the active directory for the site
        /// </summary>
        public string SSOMappedActiveDirectoryAttribute
        {
            get {
                return _settingsManager.GetSetting(new GlobalSettingsKey(ObrefenNamespace, "sso.mapped.activedirectory.attribute")); 
            }
        }
    }

    /// <summary>
    /// The ref parameter lets an implementation replace the proposed value in place while also
    /// returning a bool result for the key.
    /// </summary>
    public delegate bool ValidateSettingDelegate(GlobalSettingsKey key, ref string newValue);
}
