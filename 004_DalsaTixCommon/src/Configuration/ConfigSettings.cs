using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using System;
using System.Collections.Concurrent;
using System.Configuration;

namespace DalsaTix.Common.Configuration
{
    /// <summary>
    /// A utility class to provide config settings related methods.
    /// </summary>
    public static class ConfigSettings
    {
        /// <summary>
        /// Indexed by the enum's integer value, so FastToString only works while ConfigSetting
        /// values run from zero with no gaps, in declaration order.
        /// </summary>
        private static string[] configSettingStrings = Enum.GetNames(typeof(ConfigSetting));

        /// <summary>
        /// Keeping/Caching the IsAzure as static, for performance.
        /// No need to fetch it for every request
        /// </summary>
        private static ConcurrentDictionary<ConfigSetting, string> staticConfigurationSettings = new ConcurrentDictionary<ConfigSetting, string>();

        /// <summary>
        /// This method returns the app setting for the specified config setting
        /// </summary>
        /// <param name="setting">key</param>
        /// <returns>Returns congig values</returns>
        /// <exception cref="SystemException">Throws appset not found exception</exception>
        public static string GetAppSetting(ConfigSetting setting)
        {
            object appSetting = null;
            // On a cloud host this goes through the resolved provider, so the value may not come
            // from the application config file.
            appSetting = ConfigSettingsFactory.CreateConfigSettings().GetAppSetting(setting);
            // A missing setting is an error here, not a default; callers that can live without a
            // value must catch the SystemException with AppSettingMissing.
            if (appSetting == null)
            {
                string configSetting = setting.FastToString();
                throw ExceptionHandler.CreateSystemException(ErrorCode.AppSettingMissing, null, configSetting);
            }

            return appSetting.ToString();
        }

        /// <summary>
        /// This method returns true if it's azure environment.
        /// </summary>
        /// <returns>Returns true if it is azure envi</returns>
        public static bool IsAzure()
        {
            bool isAzure = false;
            string value = string.Empty;
            // The cached string was written by bool.ToString below, so it always parses back.
            if (staticConfigurationSettings.TryGetValue(ConfigSetting.IsAzure, out value))
            {
                return Boolean.Parse(value);
            }
            var appSetting = ConfigurationManager.AppSettings[ConfigSetting.IsAzure.FastToString()];
            // A missing IsAzure key means an on-premise host; a present value that is not "true"
            // or "false" makes Boolean.Parse throw, and nothing is cached then.
            if (appSetting != null)
            {
                isAzure = Boolean.Parse(appSetting);
            }
            // TryAdd keeps the first stored value if two threads race; both compute the same
            // result from the same config.
            staticConfigurationSettings.TryAdd(ConfigSetting.IsAzure, isAzure.ToString());
            return isAzure;
        }

        /// <summary>
        /// Get export document maximum page count
        /// </summary>
        /// <returns>Returns value</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.Parse(System.String)",
                                                         Justification = "ok")]
        public static int ExportDocumentMaxPageCount()
        {
            // Default used when the setting is absent or empty.
            int count = 10;
            try
            {
                var appSetting = GetAppSetting(ConfigSetting.ExportDocumentMaxPageCount);
                if (!string.IsNullOrEmpty(appSetting))
                {
                    // int.Parse uses the current culture and throws FormatException on a
                    // non-numeric value; that exception is not caught below.
                    count = int.Parse(appSetting);
                }
            }
            catch (DalsaTix.Common.ErrorHandling.SystemException ex)
            {
                if (ex.ErrorCode != ErrorCode.AppSettingMissing)
                {
                    throw;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the pre-calculated name of the enum value
        /// </summary>
        /// <param name="configSetting">Value fo enum</param>
        /// <returns> returns string</returns>
        public static string FastToString(this ConfigSetting configSetting)
        {
            // Returns the cached name without the reflection cost of Enum.ToString.
            return configSettingStrings[(int)configSetting];
        }
    }
}
