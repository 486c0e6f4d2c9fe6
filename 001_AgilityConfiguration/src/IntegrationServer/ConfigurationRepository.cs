/*
 * Loads and saves the web, core worker and streaming service settings of one installation. Each
 * Read method builds a config file path from installConfiguration, asks ReadSettings in the base
 * class for the key names listed in the matching settings object, and copies the values it finds
 * into that object through a Populate method. Each Write method turns the same settings object
 * into a key/value dictionary and hands it to WriteSettings. Web and streaming settings each go to
 * one file, and core worker settings go to every file that CommonConfiguration lists. The
 * ConfigurationUtilitySettings passed in is the shared state: reads fill it, and writes take their
 * values from it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Agility.Configuration.Repository;
using Agility.Configuration.DataModel;
using Agility.Configuration.HelperClass;
using System.Globalization;


namespace Agility.Configuration.IntegrationServer
{
    public class ConfigurationRepository : ConfigurationRepositoryBase
    {
        private ConfigurationUtilitySettings configurationUtilitySettings;
        /// <summary>
        /// Holds the install location and install type that choose the files. Only the two-argument
        /// constructor sets it, and every Read and Write method dereferences it.
        /// </summary>
        private InstallConfiguration installConfiguration;

        /// <summary>
        /// Leaves installConfiguration null, so an instance built this way can't run any of the
        /// Read or Write methods without a NullReferenceException.
        /// </summary>
        public ConfigurationRepository(ConfigurationUtilitySettings configurationUtilitySettings)
        {
            this.configurationUtilitySettings = configurationUtilitySettings;
        }

        public ConfigurationRepository(ConfigurationUtilitySettings configurationUtilitySettings, InstallConfiguration installConfiguration)
        {
            this.configurationUtilitySettings = configurationUtilitySettings;
            this.installConfiguration = installConfiguration;
        }

        /// <summary>
        /// On a WebServer install the file is WebStreamingServiceConfigFilePath, otherwise
        /// CoreStreamingServiceConfigFilePath; only BaseAddress is taken from the result.
        /// </summary>
        public void ReadStreamingServiceSettings()
        {
            string configFileLocation = installConfiguration.InstallLocationKTA +
                (installConfiguration.InstallationType == InstallType.WebServer ? Constants.WebStreamingServiceConfigFilePath : Constants.CoreStreamingServiceConfigFilePath);
            // The dictionary holds only the requested keys that were found, so any missing key
            // falls to the default of the Get method that reads it.
            Dictionary<string, string> streamingConfigDictionary = ReadSettings(configurationUtilitySettings.StreamingServiceSettings.KeyNames, configFileLocation);
            PopulateStreamingServiceSettings(streamingConfigDictionary);
        }

        public void ReadWebSettings()
        {
            string configFileLocation = installConfiguration.InstallLocationKTA + "\\" + Constants.WebConfigFilePath;
            Dictionary<string, string> WebConfigDictionary = ReadSettings(configurationUtilitySettings.WebSettings.KeyNames, configFileLocation);
            PopulateWebSettings(WebConfigDictionary);
        }

        public void ReadCoreWorkerServiceSettings()
        {
            string configFileLocation = installConfiguration.InstallLocationKTA + "\\" + Constants.CoreWorkerConfigFilePath;
            Dictionary<string, string> coreWorkerConfigDictionary = ReadSettings(configurationUtilitySettings.CoreWorkerSettings.KeyNames, configFileLocation);
            PopulateCoreWorkerServiceSettings(coreWorkerConfigDictionary);
        }


       
        public void WriteWebSettings()
        {
            string configFileLocation = installConfiguration.InstallLocationKTA + "\\" + Constants.WebConfigFilePath;
            IDictionary<string, string> WebConfigDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.WebSettings);
            // WriteSettings takes the concrete Dictionary type, hence the as cast of the helper's
            // result.
            WriteSettings(WebConfigDictionary as Dictionary<string, string>, configFileLocation);
        }

        public void WriteCoreWorkerServiceSettings()
        {
            // Every listed file gets the whole dictionary. WriteSettings overwrites only keys a
            // file already holds, so a key absent from one file stays absent there.
            List<string> configFilesToCoreWorker = CommonConfiguration.GetConfigsToUpdateForCoreWorker(installConfiguration);
            IDictionary<string, string> coreWorkerConfigDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.CoreWorkerSettings);

            foreach (string configFileLocation in configFilesToCoreWorker)
            {
                WriteSettings(coreWorkerConfigDictionary as Dictionary<string, string>, configFileLocation);
            }
        }

        public void WriteStreamingServiceSettings()
        {
            string configFileLocation = installConfiguration.InstallLocationKTA + "\\" +
                (installConfiguration.InstallationType == InstallType.WebServer ? Constants.WebStreamingServiceConfigFilePath : Constants.CoreStreamingServiceConfigFilePath);
            IDictionary<string, string> streamingConfigDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.StreamingServiceSettings);
            WriteSettings(streamingConfigDictionary as Dictionary<string, string>, configFileLocation);
        }

        /// <summary>
        /// Values are read in the order shown. If one conversion throws, the empty catch drops the
        /// exception: fields set before it keep their new values, and the rest keep what they held.
        /// </summary>
        private void PopulateCoreWorkerServiceSettings(Dictionary<string, string> coreWorkerConfigDictionary)
        {
            try
            {
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerMaxAutoActivityThreadPoolSize = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerMaxAutoActivityThreadPoolSize);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetTaskIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerResetTaskIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetActivityIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerResetActivityIntervalInSeconds);                
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerActivityTimeoutIntervalInMinutes);
                configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfMessagesToImport = GetIntValue(coreWorkerConfigDictionary, Constants.MaximumNumberOfMessagesToImport);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityOrder = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerActivityOrder);
                configurationUtilitySettings.CoreWorkerSettings.CoreIntegrationServicesLocation = GetStringValue(coreWorkerConfigDictionary, Constants.CoreIntegrationServicesLocation);
                configurationUtilitySettings.CoreWorkerSettings.CoreServicesLocation           = GetStringValue(coreWorkerConfigDictionary, Constants.CoreServicesLocation);
                configurationUtilitySettings.CoreWorkerSettings.PerformanceLoggingEnabled = GetBoolValue(coreWorkerConfigDictionary, Constants.PerformanceLoggingEnabled, "false");
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerThreadPoolMonitoringIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerThreadPoolMonitoringIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.PerformanceCountersMultitenanted = GetBoolValue(coreWorkerConfigDictionary, Constants.PerformanceCountersMultitenanted, "false");
                
            }
            catch
            {

            }
        }

        private void PopulateStreamingServiceSettings(Dictionary<string, string> streamingConfigDictionary)
        {
            try
            {
                configurationUtilitySettings.StreamingServiceSettings.BaseAddress = GetStringValue(streamingConfigDictionary, Constants.BaseAddress);
            }
            catch
            {
            }
        }

        private void PopulateWebSettings(Dictionary<string, string> WebConfigDictionary)
        {
            try
            {
                configurationUtilitySettings.WebSettings.CoreIntegrationServicesLocation = GetStringValue(WebConfigDictionary, Constants.CoreIntegrationServicesLocation);
                configurationUtilitySettings.WebSettings.CoreServicesLocation           = GetStringValue(WebConfigDictionary, Constants.CoreServicesLocation);
                configurationUtilitySettings.WebSettings.OnlineHelpURL = GetStringValue(WebConfigDictionary, Constants.OnlineHelpURL);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A missing key gives "0" and so 0; "30" gives 30, and non-numeric text throws
        /// FormatException, which the Populate callers swallow. The lookup is case-sensitive, so
        /// the constant must match the spelling in KeyNames, because ReadSettings stores that
        /// spelling.
        /// </summary>
        private int GetIntValue(Dictionary<string, string> configDictionary, string key)
        {
            string value = configDictionary.ContainsKey(key) ? configDictionary[key] : "0";
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing key yields string.Empty, so a read can blank a location the settings object
        /// already held.
        /// </summary>
        private string GetStringValue(Dictionary<string, string> configDictionary, string key)
        {
            if(!configDictionary.ContainsKey(key))
            {
                return string.Empty;
            }
            return configDictionary[key];
        }

        /// <summary>
        /// A missing key uses defaultValue, here always "false". A present value must be True or
        /// False, in any case, or Convert.ToBoolean throws.
        /// </summary>
        private bool GetBoolValue(Dictionary<string, string> configDictionary, string key, string defaultValue)
        {
            string value = configDictionary.ContainsKey(key) ? configDictionary[key] : defaultValue;
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

    }
}
