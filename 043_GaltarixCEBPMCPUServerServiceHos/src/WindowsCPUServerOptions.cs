/*
 * Supplies server options to the Windows host by reading appSettings from the application
 * configuration file on every property get. Most properties go through GetAndParseSetting, which
 * returns a fixed default when the key is missing, empty or does not parse. In multitenant
 * deployments, the polling timeout, disk cache lifetime and sandbox type come from tenant-specific
 * keys. Outside multitenant deployments, the polling timeout default and the cache lifetime come
 * from _serverSettings. The parameterless constructor leaves that field null until
 * UpdateServerScopeSettings provides it.
 */
using System;
using System.Configuration;
using System.IO;

using DalsaTix.Common.Configuration;

using Galtarix.CEBPM.CPUServer.Core;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.CPUServer.Core.Settings;

namespace Galtarix.CEBPM.CPUServer.ServiceHost
{
    public class WindowsCPUServerOptions : CPUServerOptions
    {
        /// <summary>
        /// Root folder that BaseDataDirectory uses when LocalCacheFolder is not configured.
        /// </summary>
        private readonly string _baseDataDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galtarix");

        /// <summary>
        /// In non-multitenant mode, PollingTimeout and CacheDiskTimeToLive read from this field, so
        /// it must be set before either getter runs.
        /// </summary>
        private ServerScopeSettings _serverSettings;

        /// <summary>
        /// Creates empty settings, to be modified later
        /// </summary>
        public WindowsCPUServerOptions()
        {
            _serverSettings = null;
        }

        public WindowsCPUServerOptions(ServerScopeSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _serverSettings = settings;
        }

        public override int PollingTimeout
        {
            get
            {
                // The default argument is evaluated before the call. In non-multitenant mode,
                // TasksPollingTimeout is read even when the "PollingTimeout" key is present and
                // valid.
                return ApplicationSettings.IsMultitenantDeployment
                    ? GetAndParseSetting(
                        "MultitenantPollingTimeout",
                        (string input, out int output) => int.TryParse(input, out output),
                        30)
                    : GetAndParseSetting(
                        "PollingTimeout",
                        (string input, out int output) => int.TryParse(input, out output),
                        _serverSettings.TasksPollingTimeout);
            }
        }

        public override int CacheDiskTimeToLive
        {
            get
            {
                // Outside multitenant mode there is no config override; the value comes straight
                // from the server settings.
                return ApplicationSettings.IsMultitenantDeployment
                    ? GetAndParseSetting(
                        "MultitenantCacheDiskTime",
                        (string input, out int output) => int.TryParse(input, out output),
                        14)
                    : _serverSettings.ProjectsCacheTimeToLive;
            }
        }

        public override string PoolName
        {
            get
            {
                // A missing key gives an empty string, never null.
                return ConfigurationManager.AppSettings["PoolName"] ?? string.Empty;
            }
        }

        public override bool OnlineLearningExecutionEnabled
        {
            get
            {
                return GetAndParseSetting(
                    "OnlineLearningExecutionEnabled",
                    (string input, out bool output) => bool.TryParse(input, out output),
                    defaultValue: true);
            }
        }

        public override int ReservedSlotsNumber
        {
            get
            {
                return GetAndParseSetting(
                    "ReservedSlotsNumber",
                    (string input, out int output) => int.TryParse(input, out output),
                    defaultValue: 0);
            }
        }

        public override int MaxProcessingSlotsNumber
        {
            get
            {
                return GetAndParseSetting(
                    "MaxProcessingSlotsNumber",
                    (string input, out int output) => int.TryParse(input, out output),
                    defaultValue: 0);
            }
        }

        public override int ResourcesCleanupIntervalMin
        {
            get
            {
                return GetAndParseSetting(
                    "ResourcesCleanupIntervalMin",
                    (string input, out int output) => int.TryParse(input, out output),
                    defaultValue: 10);
            }
        }

        public override string BaseDataDirectory
        {
            get
            {
                // If LocalCacheFolder is unset or empty, the result is _baseDataDir\TS. If it is
                // set to D:\Cache, the result is D:\Cache\TS.
                return Path.Combine(string.IsNullOrEmpty(ConfigurationManager.AppSettings["LocalCacheFolder"]) ? _baseDataDir : ConfigurationManager.AppSettings["LocalCacheFolder"], "TS");
            }
        }

        public override bool SynchronousCallsEnabled
        {
            get
            {
                return GetAndParseSetting(
                    "EnableSynchronousCalls",
                    (string input, out bool output) => bool.TryParse(input, out output),
                    defaultValue: false);
            }
        }

        public override int SystemTasksToTake
        {
            get
            {
                return GetAndParseSetting(
                    "SystemTasksToTake",
                    (string input, out int output) => int.TryParse(input, out output),
                    defaultValue: 10);
            }
        }

        public override int WaitForNewSystemTasksSec
        {
            get
            {
                return GetAndParseSetting(
                    "WaitForNewSystemTasksSec",
                    (string input, out int output) => int.TryParse(input, out output),
                    defaultValue: 5);
            }
        }

        public override bool TraceDocumentTypes
        {
            get
            {
                return GetAndParseSetting(
                    "TraceDocumentTypes",
                    (string input, out bool output) => bool.TryParse(input, out output),
                    defaultValue: false);
            }
        }

        public override ActivityProcessingOrder TransformationServerActivityOrder
        {
            get
            {
                // Enum.TryParse<T>(string, out T) matches ParserFunc directly. This overload is
                // case-sensitive, so "lifo" fails and the default Lifo is returned. Numeric
                // strings also parse, even when they name no defined member.
                return GetAndParseSetting(
                    "TransformationServerActivityOrder",
                    Enum.TryParse<ActivityProcessingOrder>,
                    defaultValue: ActivityProcessingOrder.Lifo);
            }
        }

        public override SandboxType SandboxType
        {
            get
            {
                // Outside multitenant mode the result is always Disabled, and TenantConfiguration
                // is ignored.
                return ApplicationSettings.IsMultitenantDeployment
                    ? GetAndParseSetting(
                        "TenantConfiguration",
                        Enum.TryParse<SandboxType>,
                        defaultValue: SandboxType.Full)
                    : SandboxType.Disabled;
            }
        }

        public override bool WaitForDebugger
        {
            get
            {
                return GetAndParseSetting(
                    "WaitForDebugger",
                    (string input, out bool output) => bool.TryParse(input, out output),
                    defaultValue: false);
            }
        }

        public override bool SynchronousOnlyProcessing
        {
            get
            {
                return GetAndParseSetting(
                    "SynchronousOnlyProcessing",
                    (string input, out bool output) => bool.TryParse(input, out output),
                    defaultValue: false);
            }
        }

        public override string ExternalServiceEndpointUrl
        {
            // Always empty, and there is no config lookup. The same holds for
            // ExternalServiceMexEndpointUrl.
            get { return string.Empty; }
        }

        public override string ExternalServiceMexEndpointUrl
        {
            get { return string.Empty; }
        }

        public override void UpdateServerScopeSettings(ServerScopeSettings settings)
        {
            // Replaces the settings used by the non-multitenant fallbacks. Nothing is cached, so
            // the next property read uses them.
            _serverSettings = settings;
        }
        
        /// <summary>
        /// A custom delegate is needed because Func cannot declare out parameters. The lambdas and
        /// Enum.TryParse all fit this signature.
        /// </summary>
        private delegate bool ParserFunc<T>(string input, out T output);
        
        /// <summary>
        /// Reads setting from config and converts it value to type T
        /// </summary>
        /// <returns>Converted setting value or defaultValue if settings is not found</returns>
        private static T GetAndParseSetting<T>(string settingName, ParserFunc<T> parser, T defaultValue)
        {
            // Worked cases for ReservedSlotsNumber: a missing key or "" returns 0, "abc" fails
            // TryParse and returns 0, and " 7 " returns 7 because int.TryParse trims whitespace.
            var returnValue = defaultValue;
            var setting = ConfigurationManager.AppSettings[settingName];
            if (!string.IsNullOrEmpty(setting))
            {
                T value;
                // A failed parse keeps the default instead of throwing. bool.TryParse ignores
                // case, so "TRUE" yields true.
                if (parser(setting, out value))
                {
                    returnValue = value;
                }
            }

            return returnValue;
        }
    }
}
