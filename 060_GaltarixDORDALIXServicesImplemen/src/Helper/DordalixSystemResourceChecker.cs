/*
 * Decides whether the service has enough free disk space to accept requests. It checks at most
 * once per configured interval and hands every other caller the cached result.
 * SystemResourceCheckerConfig reloads its settings from SettingsManager each time Instance is
 * read. That includes enabled, a semicolon-separated list of limits, the check interval in
 * milliseconds and how to treat disk check errors. DordalixSystemResourceChecker keeps the last
 * check time, the last result and the last error-log time in static fields shared by all threads.
 * A lock ensures only one thread runs a check per interval.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Galtarix.Common.Logging;
    using Galtarix.DORDALIX.DataModel.Common.Setup;
    using Galtarix.DORDALIX.DataStorage.Settings;
    using Galtarix.DORDALIX.Services.Implementation.Resources;
    using Galtarix.DORDALIX.Utils;
    using Galtarix.DORDALIX.Utils.IO;

    using Galtarix.Common.Utils.Configuration;

    /// <summary>
    /// Immutable outcome of a resource check. The parameterless form means Success with an empty
    /// error text.
    /// </summary>
    public class SystemResourcesCheckResult
    {
        public SystemResourcesCheckResult()
            : this(SystemResourcesCheckCode.Success, "")
        {
        }

        public SystemResourcesCheckResult(SystemResourcesCheckCode code, string error)
        {
            Code = code;
            Error = error;
        }

        public SystemResourcesCheckCode Code { get; private set; }

        public string Error { get; private set; }
    }

    public class DordalixSystemResourceChecker
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(DordalixSystemResourceChecker));

        // Log low disk space no more often than once in ten minutes
        private static readonly TimeSpan ErrorLogFrequency = TimeSpan.FromMinutes(10);

        private static readonly object CheckLock = new object();

        /// <summary>
        /// Starts at DateTime.MinValue, so the first call after startup always runs a check.
        /// </summary>
        private static DateTime _lastCheckTime;
        private static DateTime _lastErrorLoggedTime;

        /// <summary>
        /// Cached result returned between checks. It starts as Success, so callers are served
        /// before any check has completed.
        /// </summary>
        private static SystemResourcesCheckResult _lastCheckResult = new SystemResourcesCheckResult();

        public static SystemResourcesCheckResult CheckSystemResources()
        {
            SystemResourceCheckerConfig config = SystemResourceCheckerConfig.Instance;
            if (!config.Enabled)
            {
                // When disabled, a new Success result is returned and the cached state is left
                // untouched.
                return new SystemResourcesCheckResult();
            }

            // Unlocked fast path: within the interval the cached result is returned without taking
            // the lock.
            if (!ShouldCheck(config))
            {
                return _lastCheckResult;
            }
            
            bool isChecking;

            lock (CheckLock)
            {
                // Re-tested under the lock because several threads can pass the fast path
                // together. The first thread in resets _lastCheckTime, so the others see false and
                // return the cached result.
                isChecking = ShouldCheck(config);

                // Restart timespan for next check
                _lastCheckTime = DateTime.Now;
            }

            // The disk check runs outside the lock, so slow disk queries do not block other
            // callers.
            if (isChecking)
            {
                SystemResourcesCheckResult result = new SystemResourcesCheckResult();
                if (!IsDiskSpaceOk(config))
                {
                    result = new SystemResourcesCheckResult(SystemResourcesCheckCode.LowDiskSpace, ServiceResources.ErrorMsgLowDiskSpace);
                }

                _lastCheckResult = result;
            }

            return _lastCheckResult;
        }

        private static bool ShouldCheck(SystemResourceCheckerConfig config)
        {
            // With the default setting of 60000 ms, a check runs only when more than one minute
            // has passed since the last reset.
            return (DateTime.Now - _lastCheckTime) > config.CheckFrequency;
        }

        private static bool IsDiskSpaceOk(SystemResourceCheckerConfig config)
        {
            SystemResourceChecker checker = new SystemResourceChecker();
            bool isOk = false;

            foreach (Limit limit in config.Limits)
            {
                // HasLowDiskSpace is given the setting for what to do when the disk query itself
                // fails. The loop stops at the first limit that reports low space.
                isOk = !checker.HasLowDiskSpace(limit, config.AcceptRequestsOnDiskCheckError);
                if (!isOk)
                {
                    // Logging is throttled to once per ErrorLogFrequency, even though the check
                    // itself may fail every interval.
                    if ((DateTime.Now - _lastErrorLoggedTime) > ErrorLogFrequency)
                    {
                        SpaceChecker spaceChecker = new SpaceChecker { Path = limit.Path };
                        string value = string.Format(new FileSizeFormatProvider(), "{0:fs}", spaceChecker.FreeBytesAvailable);
                        Logger.Error("Low on diskspace ({0} available on {1}), refusing new requests", value, limit.Path);
                        _lastErrorLoggedTime = DateTime.Now;
                    }
                    break;
                }
            }

            return isOk;
        }
    }

    /// <summary>
    /// This is a holder for internal representation of system resource check configuration
    /// This class is thread-safe
    /// </summary>
    internal class SystemResourceCheckerConfig
    {
        private const string SystemResourceCheckerProperties = "system.resource.checker.properties";

        private List<Limit> _limits;
        public TimeSpan CheckFrequency { get; private set; }
        /// <summary>
        /// Callers get a new list copied under the same lock that Refresh holds while rebuilding,
        /// so they never see a half-filled list.
        /// </summary>
        public List<Limit> Limits
        {
            get
            {
                // We need to lock to make sure no one is changing this list while we are copying it
                // The new list we return contains copy of the original list, so it is safe
                lock (_limits)
                {
                    Limit[] localList = new Limit[_limits.Count];
                    _limits.CopyTo(localList);
                    return localList.ToList();
                }
            }
            private set
            {
                _limits = value;
            }
        }

        public bool Enabled { get; private set; }
        public bool AcceptRequestsOnDiskCheckError { get; private set; }

        protected DateTime LastInitTime { get; private set; }

        private SystemResourceCheckerConfig()
        {
            _limits = new List<Limit>();
        }

        private static readonly SystemResourceCheckerConfig InternalInstance = new SystemResourceCheckerConfig();

        /// <summary>
        /// Every read reloads all settings, so changes take effect on the next CheckSystemResources
        /// call.
        /// </summary>
        public static SystemResourceCheckerConfig Instance
        {
            get
            {
                SystemResourceCheckerConfig internalInstance = InternalInstance;
                internalInstance.Refresh();
                return internalInstance;
            }
        }


        private void Refresh()
        {
            SettingsManager settingsManager = SettingsManager.Instance;
            // The default for enabled is true outside TaldeRo mode and false within it.
            bool localClientMode = !DordalixEnvironment.IsTaldeRo;

            Enabled = settingsManager.GetBooleanSetting(new GlobalSettingsKey(SystemResourceCheckerProperties, "enabled"), localClientMode);
            if (!Enabled)
            {
                // When disabled, the limits and check interval keep whatever values they had from
                // the last enabled refresh.
                return;
            }

            // We need to lock while re-initializing the list of limits, because Limits will be returning a copy of this list
            // We don't want to modify this list while we are copying it from another thread
            lock (_limits)
            {
                LastInitTime = DateTime.Now;

                _limits.Clear();
                string limitsSetting = settingsManager.GetSetting(new GlobalSettingsKey(SystemResourceCheckerProperties, "limits"));
                // Each semicolon-separated entry becomes one Limit. The Limit constructor parses
                // the entry's text.
                string[] limitSettingsStrings = limitsSetting.Split(';');
                foreach (string limitSettingsString in limitSettingsStrings)
                {
                    Limit limit = new Limit(limitSettingsString);
                    // The placeholder path "{SharedStorage}" is replaced with the actual shared
                    // folder location.
                    if (limit.Path.Equals("{SharedStorage}", StringComparison.OrdinalIgnoreCase))
                    {
                        limit.Path = DordalixPathUtil.GetDordalixSharedFolder(false);
                    }

                    _limits.Add(limit);
                }
            }

            const long ticksInMillis = 10000;
            long millis = settingsManager.GetLongSetting(new GlobalSettingsKey(SystemResourceCheckerProperties, "check.frequency.millis"), 60000);
            // One millisecond equals 10,000 TimeSpan ticks. For example, 60000 ms becomes
            // 600,000,000 ticks, which is one minute.
            long ticks = millis * ticksInMillis;
            CheckFrequency = new TimeSpan(ticks);

            // Defaults to true when the setting is absent.
            AcceptRequestsOnDiskCheckError = settingsManager.GetBooleanSetting(new GlobalSettingsKey(SystemResourceCheckerProperties, "accept.requests.on.disk.check.error"), true);
        }
    }
}
