/*
 * Supplies the server's settings from the application configuration file, with a fixed default for
 * each missing value. Fields wrapped in Lazy are read on first access and then kept for the life
 * of the instance, whereas the other properties read configuration again on every access. Integer
 * settings go through Utilities.GetConfigItem. Bool, long and enum settings go through the generic
 * parser, which logs a warning and keeps the default when a value does not parse. Several settings
 * depend on ApplicationSettings.IsMultitenantDeployment.
 */
using System.Configuration;
using System.IO;
using System;
using DalsaTix.Common.Configuration;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.JALBEVIA.CPUServer.Core.Settings;
using Galtarix.JALBEVIA.CPUServer.Core.ScriptSecurity;

namespace Galtarix.JALBEVIA.CPUServer.ServiceHost
{
    public class WindowsCpuServerOptions : CPUServerOptions
    {
        /// <summary>
        /// Default root for local data, a fixed subfolder of the machine-wide CommonApplicationData
        /// folder.
        /// </summary>
        private readonly string _baseDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Tungsten");
        /// <summary>
        /// A missing PoolName gives an empty string, not null.
        /// </summary>
        private readonly Lazy<string> _poolNameLazy = new Lazy<string>(() => ConfigurationManager.AppSettings["PoolName"] ?? string.Empty);
        /// <summary>
        /// With this Lazy constructor, the factory runs once even under concurrent first reads, and
        /// the value it returns is kept even if the configuration changes later.
        /// </summary>
        private readonly Lazy<bool> _onlineLearningExecutionEnabledLazy =
          new Lazy<bool>(() => GetAndParseSetting("OnlineLearningExecutionEnabled", bool.TryParse, defaultValue: true));
        private readonly Lazy<int> _onlineLearningMaximumDocumentsToTrainLazy =
          new Lazy<int>(() => GetAndParseSetting("OnlineLearningMaximumDocumentsToTrain", int.TryParse, defaultValue: 1000));
        private readonly Lazy<int> _reservedSlotsNumberLazy =
          new Lazy<int>(() => GetAndParseSetting("ReservedSlotsNumber", int.TryParse, defaultValue: 0));
        private readonly Lazy<int> _maxProcessingSlotsNumberLazy =
          new Lazy<int>(() => GetAndParseSetting("MaxProcessingSlotsNumber", int.TryParse, defaultValue: 0));
        private readonly Lazy<bool> _synchronousCallsEnabledLazy =
        new Lazy<bool>(() => GetAndParseSetting("EnableSynchronousCalls", bool.TryParse, defaultValue: false));
        /// <summary>
        /// Enum.TryParse through this delegate is case-sensitive, so "roundrobin" fails to parse,
        /// logs a warning and falls back to RoundRobin; numeric strings parse even when they name
        /// no defined member.
        /// </summary>
        private readonly Lazy<ActivityProcessingOrder> _transformationServerActivityOrderLazy =
          new Lazy<ActivityProcessingOrder>(() => GetAndParseSetting("TransformationServerActivityOrder", Enum.TryParse, ActivityProcessingOrder.RoundRobin));
        private readonly Lazy<int> _takenActivitiesResetTimeoutInMinutesLazy =
            new Lazy<int>(() => GetAndParseSetting("TakenActivitiesResetTimeoutInMinutes", int.TryParse, defaultValue: 120));
        private readonly Lazy<int> _resetActivitiesIntervalMinutesLazy =
            new Lazy<int>(() => GetAndParseSetting("ResetActivitiesIntervalMinutes", int.TryParse, defaultValue: 10));
        private readonly Lazy<int> _maximumNumberOfActivitiesToLockLazy =
            new Lazy<int>(() => GetAndParseSetting("MaximumNumberOfActivitiesToLock", int.TryParse, defaultValue: 1));
        private readonly Lazy<int> _maxTenantActiveAutoActivitiesLazy =
            new Lazy<int>(() => GetAndParseSetting("MaxTenantActiveAutoActivities", int.TryParse, defaultValue: 0));
        private readonly Lazy<int> _maxTenantActiveAutoActivitiesBackOffInSecsLazy =
            new Lazy<int>(() => GetAndParseSetting("MaxTenantActiveAutoActivitiesBackOffInSecs", int.TryParse, defaultValue: 1));
        private readonly Lazy<int> _waitForNewSystemTasksSecLazy =
             new Lazy<int>(() => GetAndParseSetting("WaitForNewSystemTasksSec", int.TryParse, defaultValue: 1));
        private readonly Lazy<int> _systemTasksToTake =
             new Lazy<int>(() => GetAndParseSetting("SystemTasksToTake", int.TryParse, defaultValue: 10));
        /// <summary>
        /// The key is chosen by deployment type on first access and then fixed:
        /// MultitenantCacheDiskTime in a multitenant deployment, ProjectCacheTime otherwise, both
        /// defaulting to 14.
        /// </summary>
        private readonly Lazy<int> _projectCacheDiskTimeToLive = new Lazy<int>(() => ApplicationSettings.IsMultitenantDeployment ?
                                                                                     GetAndParseSetting("MultitenantCacheDiskTime", int.TryParse, defaultValue: 14) :
                                                                                     GetAndParseSetting("ProjectCacheTime", int.TryParse, defaultValue: 14));
        private readonly Lazy<int> _maxSyncProcessingDurationInSeconds =
          new Lazy<int>(() => GetAndParseSetting("MaxSyncProcessingDurationInSeconds", int.TryParse, defaultValue: 230));
        /// <summary>
        /// Static because the static GetAndParseSetting methods log through it.
        /// </summary>
        private static readonly Logger Logger = Logger.GetTransServerLogger();

        /// <summary>
        /// Not cached, so both the deployment check and the setting are read again on each access;
        /// both keys default to 30.
        /// </summary>
        public override int PollingTimeout => ApplicationSettings.IsMultitenantDeployment ? 
                                              GetAndParseSetting("MultitenantPollingTimeout", int.TryParse, defaultValue: 30) :
                                              GetAndParseSetting("PollingTimeout", int.TryParse, defaultValue: 30);

        public override int ProjectCacheDiskTimeToLive => _projectCacheDiskTimeToLive.Value;

        public override string PoolName => _poolNameLazy.Value;
        public override bool OnlineLearningExecutionEnabled => _onlineLearningExecutionEnabledLazy.Value;
        public override int OnlineLearningMaximumDocumentsToTrain => _onlineLearningMaximumDocumentsToTrainLazy.Value;
        public override int ReservedSlotsNumber => _reservedSlotsNumberLazy.Value;
        public override int MaxProcessingSlotsNumber => _maxProcessingSlotsNumberLazy.Value;
        /// <summary>
        /// Read again on every access, unlike the Lazy-backed counts above; the default is 10.
        /// </summary>
        public override int ResourcesCleanupIntervalMin => GetAndParseSetting("ResourcesCleanupIntervalMin", int.TryParse, defaultValue: 10);
        /// <summary>
        /// LocalCacheFolder replaces the default root when it is set and non-empty, and "TS" is
        /// always appended, so a value of D:\Cache gives D:\Cache\TS.
        /// </summary>
        public override string BaseDataDirectory => Path.Combine(string.IsNullOrEmpty(ConfigurationManager.AppSettings["LocalCacheFolder"]) ? _baseDataDir : ConfigurationManager.AppSettings["LocalCacheFolder"], "TS");
        public override long MinDiskFree => GetAndParseSetting("MinDiskFree", long.TryParse, defaultValue: 0L);
        public override bool SynchronousCallsEnabled => _synchronousCallsEnabledLazy.Value;
        public override bool CaptureDesignEnabled => GetAndParseSetting("EnableCaptureDesign", bool.TryParse, defaultValue: false);
        public override int SystemTasksToTake => _systemTasksToTake.Value;
        public override int WaitForNewSystemTasksSec => _waitForNewSystemTasksSecLazy.Value;
        public override int MaximumNumberOfActivitiesToLock => _maximumNumberOfActivitiesToLockLazy.Value;
        public override bool TraceDocumentTypes => GetAndParseSetting("TraceDocumentTypes", bool.TryParse, defaultValue: false);
        public override ActivityProcessingOrder TransformationServerActivityOrder => _transformationServerActivityOrderLazy.Value;
        public override int TakenActivitiesResetTimeoutInMinutes => _takenActivitiesResetTimeoutInMinutesLazy.Value;
        public override int ResetActivitiesIntervalMinutes => _resetActivitiesIntervalMinutesLazy.Value;
        /// <summary>
        /// Outside a multitenant deployment this is always Strict and TenantConfiguration is
        /// ignored; inside one, TenantConfiguration is parsed and defaults to Extended.
        /// </summary>
        public override SandboxType SandboxType => ApplicationSettings.IsMultitenantDeployment ? GetAndParseSetting("TenantConfiguration", Enum.TryParse, SandboxType.Extended) : SandboxType.Strict;
        public override bool WaitForDebugger => GetAndParseSetting("WaitForDebugger", bool.TryParse, defaultValue: false);
        public override bool SynchronousOnlyProcessing => GetAndParseSetting("SynchronousOnlyProcessing", bool.TryParse, defaultValue: false);
        public override string ExternalServiceEndpointUrl => string.Empty; // Not implemented
        public override string ExternalServiceMexEndpointUrl => string.Empty; // Not implemented
        public override int MaxTenantActiveAutoActivities => _maxTenantActiveAutoActivitiesLazy.Value;
        public override int MaxTenantActiveAutoActivitiesBackOffInSecs => _maxTenantActiveAutoActivitiesBackOffInSecsLazy.Value;
        public override int MaxSyncProcessingDurationInSeconds => _maxSyncProcessingDurationInSeconds.Value;

        /// <summary>
        /// Integer settings bind to this non-generic overload rather than the generic one, so
        /// Utilities.GetConfigItem reads them with the given default and they never reach the
        /// parse-and-warn path below.
        /// </summary>
        private static int GetAndParseSetting(string settingName, ParserFunc<int> parser, int defaultValue)
        {
            return Utilities.GetConfigItem<int>(settingName, defaultValue);
        }

        private static T GetAndParseSetting<T>(string settingName, ParserFunc<T> parser, T defaultValue)
        {
            // An absent or empty setting returns the default without a warning; for example,
            // EnableCaptureDesign set to "yes" fails bool.TryParse, logs a warning and yields
            // false.
            var result = defaultValue;
            var stringSetting = ConfigurationManager.AppSettings[settingName];
            if (!string.IsNullOrEmpty(stringSetting))
            {
                if (parser(stringSetting, out var parsedValue))
                {
                    result = parsedValue;
                }
                else
                {
                    // The warning quotes the raw text and the default that replaces it.
                    Logger.LogWarning($"Configuration item {settingName}: parse error with value specified \"{stringSetting}\"; using default value {defaultValue} instead.");
                }
            }
            return result;
        }

        // TryParse prototype delegate
        private delegate bool ParserFunc<T>(string input, out T output);
    }
}
