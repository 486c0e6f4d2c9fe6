/*
 * Loads the installed product's settings from its XML config files into a
 * ConfigurationUtilitySettings object and writes edited values back. On the read side, each Read
 * method builds a file path from installConfiguration and asks the base ReadSettings for the
 * values of that section's KeyNames. A matching Populate method then maps those strings onto typed
 * properties, with fixed defaults for missing keys. On the write side, WriteSettings replaces both
 * fields, then each Write method turns a section object into a dictionary through DictionaryHelper
 * and writes it to one or more target files. The one-argument constructor leaves
 * installConfiguration null, so Read methods need the two-argument constructor or a prior
 * WriteSettings call.
 */
using Agility.Configuration.DataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;




namespace Agility.Configuration.OnPremiseMultiTenancy
{
    /// <summary>
    /// ReadSettings, WriteSettings with a dictionary and a path, GetJobthreadPools,
    /// WriteJobThreadPools and the sticky-session helpers are called unqualified and come from
    /// ConfigurationRepositoryBase.
    /// </summary>
    public class ConfigurationRepository : Agility.Configuration.Repository.ConfigurationRepositoryBase
    {
        /// <summary>
        /// Serves as both the source of each section's KeyNames and the target that the Populate
        /// methods fill.
        /// </summary>
        private ConfigurationUtilitySettings configurationUtilitySettings;
        /// <summary>
        /// Supplies the install roots (InstallLocationKTA, InstallLocationTS) and InstallationType
        /// that every path choice depends on.
        /// </summary>
        private InstallConfiguration installConfiguration;

        /// <summary>
        /// With only this constructor, installConfiguration stays null until WriteSettings assigns
        /// it, so any Read method called first fails on the null reference.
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
        /// Reads every key-value section in turn; ReadThreadPools is not part of this sequence, so
        /// ThreadPoolCollection keeps its earlier contents unless it is called separately, while
        /// WriteSettings always writes it back.
        /// </summary>
        public void ReadSettings()
        {
            ReadCommonSettings();
            ReadWebSettings();
            ReadAppSettings();
            ReadTMSSettings();
            ReadCoreWorkerServiceSettings();
            ReadStreamingServiceSettings();
            ReadTransformationServerSettings();
        }

        /// <summary>
        /// The common, web and app sections are all read from the same web config file, each with
        /// its own key list.
        /// </summary>
        public void ReadCommonSettings()
        {
            String WebConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + Constants.WebConfigFilePath;


            try
            {
                Dictionary<String, String> WebConfigDictionary = ReadSettings(configurationUtilitySettings.CommonSettings.KeyNames, WebConfigFilePath);
                PopulateCommonSettings(WebConfigDictionary);
            }
            catch (Exception ex)
            {
                // Any failure from the base read is passed on to the caller, so ReadSettings stops
                // before the remaining sections.
                throw ex;
            }

        }

        /// <summary>
        /// Replaces ThreadPoolCollection with the pools that the base class parses from the core
        /// worker config.
        /// </summary>
        public void ReadThreadPools()
        {
            String CoreWorkerConfigFilePath = installConfiguration.InstallLocationKTA + Constants.CoreWorkerConfigFilePath;
            configurationUtilitySettings.ThreadPoolCollection = GetJobthreadPools(CoreWorkerConfigFilePath);
        }

        public void ReadWebSettings()
        {
            String WebConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + Constants.WebConfigFilePath;
            Dictionary<String, String> webConfigDictionary = ReadSettings(configurationUtilitySettings.WebSettings.KeyNames, WebConfigFilePath);
            PopulateWebSettings(webConfigDictionary);
            // Sticky sessions are not part of the key-value dictionary and are read through a
            // separate base call on the same file.
            configurationUtilitySettings.WebSettings.EnableStickySessions = ReadEnableStickySession(WebConfigFilePath);
        }

        public void ReadAppSettings()
        {
            String WebConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + Constants.WebConfigFilePath;
            Dictionary<String, String> appConfigDictionary = ReadSettings(configurationUtilitySettings.AppSettings.KeyNames, WebConfigFilePath);
            PopulateAppSettings(appConfigDictionary);
        }

        public void ReadTMSSettings()
        {
            String TMSWebConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + Constants.TMSWebConfigFilePath;
            Dictionary<String, String> tmsConfigDictionary = ReadSettings(configurationUtilitySettings.TMSSettings.KeyNames, TMSWebConfigFilePath);
            PopulateTMSWebSettings(tmsConfigDictionary);
        }

        public void ReadCoreWorkerServiceSettings()
        {
            String CoreWorkerConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + Constants.CoreWorkerConfigFilePath;
            Dictionary<String, String> coreWorkerConfigDictionary = ReadSettings(configurationUtilitySettings.CoreWorkerSettings.KeyNames, CoreWorkerConfigFilePath);
            PopulateCoreWorkerServiceSettings(coreWorkerConfigDictionary);
        }

        public void ReadStreamingServiceSettings()
        {
            // Only one file is read: the web streaming config for WebServer, and the core
            // streaming config for every other type, including Both, although writes for Both go
            // to both files.
            String StreamingConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + (installConfiguration.InstallationType == InstallType.WebServer ? Constants.WebStreamingServiceConfigFilePath : Constants.CoreStreamingServiceConfigFilePath);
            Dictionary<String, String> streamingConfigDictionary = ReadSettings(configurationUtilitySettings.StreamingServiceSettings.KeyNames, StreamingConfigFilePath);
            PopulateStreamingServiceSettings(streamingConfigDictionary);
        }
        public void ReadTransformationServerSettings()
        {
            // This path is rooted at the Transformation Server install location, not the KTA one.
            String TSConfigFilePath = installConfiguration.InstallLocationTS + "\\" + Constants.TransformationServerConfigFilePath;
            Dictionary<String, String> transformationServerConfigDictionary = ReadSettings(configurationUtilitySettings.TSSettings.KeyNames, TSConfigFilePath);
            PopulateTransformationServerSettings(transformationServerConfigDictionary);
        }

        //Write Functions
        public void WriteSettings(ConfigurationUtilitySettings configurationUtilitySettings, InstallConfiguration installConfiguration)
        {
            this.installConfiguration = installConfiguration;
            this.configurationUtilitySettings = configurationUtilitySettings;

            WriteCommonSettings();
            WriteWebSettings();
            WriteAppSettings();
            WriteTMSSettings();
            WriteCoreWorkerServiceSettings();
            WriteStreamingServiceSettings();
            WriteTransformationServerSettings();
            WriteJobThreadPools();
        }

        public void WriteCommonSettings()
        {
            // CommonConfiguration decides which files receive the common section, so the same
            // dictionary may be written to several configs.
            List<String> listConfigFilePath = CommonConfiguration.GetConfigsToUpdateForCommon(installConfiguration);
            
            // The as cast hands WriteSettings the dictionary only when ConvertToDictionary returns
            // a Dictionary<string,string>; any other IDictionary type arrives as null.
            IDictionary<string, string> WebConfigDictionary = HelperClass.DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.CommonSettings);
            
            foreach (String configFilePath in listConfigFilePath)
            {
                WriteSettings(WebConfigDictionary as Dictionary<string, string>, configFilePath);
            }
        }

        public void WriteWebSettings()
        {
            String WebConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + Constants.WebConfigFilePath;
            IDictionary<string, string> WebConfigDictionary = HelperClass.DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.WebSettings);
            WriteSettings(WebConfigDictionary as Dictionary<string, string>, WebConfigFilePath);
            WriteEnableStickySession(WebConfigFilePath, configurationUtilitySettings.WebSettings.EnableStickySessions);
        }

        public void WriteAppSettings()
        {
            String WebConfigFilePath = installConfiguration.InstallLocationKTA + "\\" + Constants.WebConfigFilePath;
            IDictionary<string, string> AppConfigDictionary = HelperClass.DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.AppSettings);
            WriteSettings(AppConfigDictionary as Dictionary<string, string>, WebConfigFilePath);

        }

        public void WriteTMSSettings()
        {
            // The TMS values go to both the web config and the TMS web config.
            List<String> listConfigFilePath = GetConfigsToUpdateForTMS();
            IDictionary<string, string> TMSConfigDictionary = HelperClass.DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.TMSSettings);
            
            foreach (String configFilePath in listConfigFilePath)
            {
                WriteSettings(TMSConfigDictionary as Dictionary<string, string>, configFilePath);
            }
        }

        public void WriteCoreWorkerServiceSettings()
        {
            // CommonConfiguration supplies the core worker targets, which may be more than one
            // file depending on the install.
            List<String> listConfigFilePath = CommonConfiguration.GetConfigsToUpdateForCoreWorker(installConfiguration);
            IDictionary<string, string> CoreWorkerServiceConfigDictionary = HelperClass.DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.CoreWorkerSettings);
            foreach (String configFilePath in listConfigFilePath)
            {
                WriteSettings(CoreWorkerServiceConfigDictionary as Dictionary<string, string>, configFilePath);
            }
        }

        public void WriteJobThreadPools()
        {
            // Writes ThreadPoolCollection as it stands, whether or not ReadThreadPools filled it.
            String CoreWorkerConfigFilePath = installConfiguration.InstallLocationKTA + Constants.CoreWorkerConfigFilePath;
            WriteJobThreadPools(configurationUtilitySettings.ThreadPoolCollection, CoreWorkerConfigFilePath);
        }
        
        public void WriteStreamingServiceSettings()
        {
            List<String> listConfigFilePath = GetConfigsToUpdateForStreaming();
            // Overwrites the streaming section's CoreServicesLocation on the caller's settings
            // object with the web value before conversion, so any separately edited streaming
            // value is discarded.
            configurationUtilitySettings.StreamingServiceSettings.CoreServicesLocation = configurationUtilitySettings.WebSettings.CoreServicesLocation;
            IDictionary<string, string> StreamingServiceConfigDictionary = HelperClass.DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.StreamingServiceSettings);
            foreach (String configFilePath in listConfigFilePath)
            {
                WriteSettings(StreamingServiceConfigDictionary as Dictionary<string, string>, configFilePath);
            }
        }

        public void WriteTransformationServerSettings()
        {
            String TSConfigFilePath = installConfiguration.InstallLocationTS + "\\" + Constants.TransformationServerConfigFilePath;
            IDictionary<string, string> TSConfigDictionary = HelperClass.DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.TSSettings);
            WriteSettings(TSConfigDictionary as Dictionary<string, string>, TSConfigFilePath);

        }
        
        //Populate Methods

        private void PopulateCommonSettings(Dictionary<String, String> commonConfigDictionary)
        {
            // An exception in any assignment ends population silently, leaving that field and the
            // ones after it at their previous values.
            try
            {
                configurationUtilitySettings.CommonSettings.DeploymentType = GetStringValue(commonConfigDictionary, Constants.DeploymentType);
                configurationUtilitySettings.CommonSettings.TaldeRoHostNameLive = GetStringValue(commonConfigDictionary, Constants.TaldeRoHostNameLive);
                configurationUtilitySettings.CommonSettings.TaldeRoHostNameDev = GetStringValue(commonConfigDictionary, Constants.TaldeRoHostNameDev);
                // A missing key falls back to "false", so the property is false unless the config
                // says otherwise.
                configurationUtilitySettings.CommonSettings.PerformanceCountersMultitenanted = GetBoolValue(commonConfigDictionary, Constants.PerformanceCountersMultitenanted, "false");

                // The connection string is replaced only when the key holds a non-empty value;
                // otherwise the existing DatabaseEntity is kept. The indexer below cannot miss,
                // because a missing key yields an empty string here.
                if (!String.IsNullOrEmpty(GetStringValue(commonConfigDictionary, Constants.TenantDBConnectionString)))
                {
                    configurationUtilitySettings.CommonSettings.TenantDBConnectionString = new DatabaseEntity(commonConfigDictionary[Constants.TenantDBConnectionString]);
                }
            }
            catch
            {

            }
        }
        
        private void PopulateWebSettings(Dictionary<String, String> webConfigDictionary)
        {
            try
            {
                configurationUtilitySettings.WebSettings.CoreServicesLocation = GetStringValue(webConfigDictionary, Constants.CoreServicesLocation);
                configurationUtilitySettings.WebSettings.CorsAllowedOrigins = GetStringValue(webConfigDictionary, Constants.CorsAllowedOrigins);
                configurationUtilitySettings.WebSettings.OnlineHelpURL = GetStringValue(webConfigDictionary, Constants.OnlineHelpURL);
                // Unlike most flags, a missing MinifyDeployedForms key defaults to true.
                configurationUtilitySettings.WebSettings.MinifyDeployedForms = GetBoolValue(webConfigDictionary, Constants.MinifyDeployedForms, "true");
            }
            catch
            {

            }
        }

        private void PopulateAppSettings(Dictionary<String, String> appConfigDictionary)
        {
            try
            {
                configurationUtilitySettings.AppSettings.RecoveryModeSessionId = GetStringValue(appConfigDictionary, Constants.RecoveryModeSessionId);
                configurationUtilitySettings.AppSettings.CCMProxyURL = GetStringValue(appConfigDictionary, Constants.CCMProxyUrl);
                // A missing port becomes 0; text such as "80a" throws FormatException, so
                // CCMServerURL on the next line is left unset.
                configurationUtilitySettings.AppSettings.TSExternalServicePortForSyncProcessing = GetIntValue(appConfigDictionary, Constants.TsExternalServicePortForSyncProcessing);
                configurationUtilitySettings.AppSettings.CCMServerURL = GetStringValue(appConfigDictionary, Constants.CCMServerUrl);
            }
            catch
            {

            }
        }

        private void PopulateTMSWebSettings(Dictionary<String, String> tmsConfigDictionary)
        {
            try
            {
                // Same guard as the tenant connection string: an empty or missing value keeps the
                // current MasterTenantDBConnectionString.
                if (!String.IsNullOrEmpty(GetStringValue(tmsConfigDictionary, Constants.MasterTenantDBConnectionString)))
                {
                    configurationUtilitySettings.TMSSettings.MasterTenantDBConnectionString = new DatabaseEntity(tmsConfigDictionary[Constants.MasterTenantDBConnectionString]);
                }

                configurationUtilitySettings.TMSSettings.SendMailServer = GetStringValue(tmsConfigDictionary, Constants.SendMailServer);
                configurationUtilitySettings.TMSSettings.SendMailUserName = GetStringValue(tmsConfigDictionary, Constants.SendMailUserName);
                configurationUtilitySettings.TMSSettings.SendMailPassword = GetStringValue(tmsConfigDictionary, Constants.SendMailPassword);
                // SSL defaults to true when the key is absent.
                configurationUtilitySettings.TMSSettings.SendMailEnableSSL = GetBoolValue(tmsConfigDictionary, Constants.SendMailEnableSSL, "true");
                configurationUtilitySettings.TMSSettings.SendMailFromAddress = GetStringValue(tmsConfigDictionary, Constants.SendMailFromAddress);
                configurationUtilitySettings.TMSSettings.SendMailBccList = GetStringValue(tmsConfigDictionary, Constants.SendMailBccList);

            }
            catch
            {

            }
        }

        private void PopulateCoreWorkerServiceSettings(Dictionary<String, String> coreWorkerConfigDictionary)
        {
            // Every integer here defaults to 0 when its key is missing. The assignments run in
            // order, so one non-numeric value leaves all later fields unset, including
            // ImportConnectorName and the two after it.
            try
            {
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerMaxAutoActivityThreadPoolSize = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerMaxAutoActivityThreadPoolSize);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerMaxJobThreadPoolSize = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerMaxJobThreadPoolSize);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerMaxProcessActivitiesThreadPoolSize = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerMaxProcessActivitiesThreadPoolSize);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetTaskIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerResetTaskIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetActivityIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerResetActivityIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerActivityTimeoutIntervalInMinutes);
                configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfMessagesToImport = GetIntValue(coreWorkerConfigDictionary, Constants.MaximumNumberOfMessagesToImport);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerWorkQueueSize = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerWorkQueueSize);
                configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfEvaluateJobTasksToTake = GetIntValue(coreWorkerConfigDictionary, Constants.MaximumNumberOfEvaluateJobTasksToTake);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityOrder = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerActivityOrder);
                configurationUtilitySettings.CoreWorkerSettings.ImportConnectorName = GetStringValue(coreWorkerConfigDictionary, Constants.ImportConnectorName);
                configurationUtilitySettings.CoreWorkerSettings.PerformanceLoggingEnabled = GetBoolValue(coreWorkerConfigDictionary, Constants.PerformanceLoggingEnabled, "false");
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerThreadPoolMonitoringIntervalInSeconds = GetIntValue(coreWorkerConfigDictionary, Constants.CoreWorkerThreadPoolMonitoringIntervalInSeconds);
            }
            catch
            {

            }
        }

        private void PopulateStreamingServiceSettings(Dictionary<String, String> streamingConfigDictionary)
        {
            try
            {
                // Only BaseAddress is taken from the streaming config.
                configurationUtilitySettings.StreamingServiceSettings.BaseAddress = GetStringValue(streamingConfigDictionary, Constants.BaseAddress);
            }
            catch
            {

            }
        }

        private void PopulateTransformationServerSettings(Dictionary<String, String> transformationServerConfigDictionary)
        {
            try
            {
                // SynchronousOnlyProcessing, OnlineLearningExecutionEnabled and
                // EnableSynchronousCalls default to true, and IsMultitenantDeployment to false.
                configurationUtilitySettings.TSSettings.SynchronousOnlyProcessing = GetBoolValue(transformationServerConfigDictionary, Constants.SynchronousOnlyProcessing, "true");
                configurationUtilitySettings.TSSettings.PoolName = GetStringValue(transformationServerConfigDictionary, Constants.PoolName);
                configurationUtilitySettings.TSSettings.MaxProcessingSlotsNumber = GetIntValue(transformationServerConfigDictionary, Constants.MaxProcessingSlotsNumber);
                configurationUtilitySettings.TSSettings.TransformationServerActivityOrder = GetIntValue(transformationServerConfigDictionary, Constants.TransformationServerActivityOrder);
                configurationUtilitySettings.TSSettings.OnlineLearningExecutionEnabled = GetBoolValue(transformationServerConfigDictionary, Constants.OnlineLearningExecutionEnabled, "true");
                configurationUtilitySettings.TSSettings.EnableSynchronousCalls = GetBoolValue(transformationServerConfigDictionary, Constants.EnableSynchronousCalls, "true");
                configurationUtilitySettings.TSSettings.ReservedSlotsNumber = GetIntValue(transformationServerConfigDictionary, Constants.ReservedSlotsNumber);
                configurationUtilitySettings.TSSettings.IsMultitenantDeployment = GetBoolValue(transformationServerConfigDictionary, Constants.IsMultitenantDeployment, "false");
                configurationUtilitySettings.TSSettings.BaseAddress = GetStringValue(transformationServerConfigDictionary, Constants.BaseAddress);
                configurationUtilitySettings.TSSettings.TcpPortNumber = new Uri(configurationUtilitySettings.TSSettings.BaseAddress).Port;
                configurationUtilitySettings.TSSettings.TakenActivitiesResetTimeoutInMinutes = GetIntValue(transformationServerConfigDictionary, Constants.TakenActivitiesResetTimeoutInMinutes);
                configurationUtilitySettings.TSSettings.ResetActivitiesIntervalMinutes = GetIntValue(transformationServerConfigDictionary, Constants.ResetActivitiesIntervalMinutes);

            }
            catch
            {

            }
        }

        /// <summary>
        /// The default is passed as text and parsed the same way as a stored value;
        /// Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException for
        /// other text such as "yes" or "1".
        /// </summary>
        private bool GetBoolValue(Dictionary<String, String> configDictionary, String key, string defaultValue)
        {
            String value = configDictionary.ContainsKey(key) ? configDictionary[key] : defaultValue;
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing key yields 0. Non-numeric text throws FormatException, and values beyond the
        /// Int32 range throw OverflowException, which the calling Populate method then swallows.
        /// </summary>
        private int GetIntValue(Dictionary<String, String> configDictionary, String key)
        {
            String value = configDictionary.ContainsKey(key) ? configDictionary[key] : "0";
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing key gives String.Empty, which lets callers test with String.IsNullOrEmpty
        /// before using the indexer.
        /// </summary>
        private String GetStringValue(Dictionary<String, String> configDictionary, String key)
        {
            if (!configDictionary.ContainsKey(key))
            {
                return String.Empty;
            }
            return configDictionary[key];
        }

        private List<String> GetConfigsToUpdateForTMS()
        {
            // Always returns two paths: the web config and the TMS web config under the KTA
            // install root.
            return new List<string>() { installConfiguration.InstallLocationKTA + Constants.WebConfigFilePath, installConfiguration.InstallLocationKTA + Constants.TMSWebConfigFilePath };
        }
        /// <summary>
        /// WebServer adds only the web streaming config, ApplicationServer only the core one, and
        /// Both adds both. Any other InstallationType gives an empty list, so
        /// WriteStreamingServiceSettings writes nothing.
        /// </summary>
        private List<String> GetConfigsToUpdateForStreaming()
        {
            List<String> returnConfigFilePath = new List<string>();

            if (installConfiguration.InstallationType == InstallType.WebServer || installConfiguration.InstallationType == InstallType.Both)
            {
                returnConfigFilePath.Add(installConfiguration.InstallLocationKTA + Constants.WebStreamingServiceConfigFilePath);
            }
            if (installConfiguration.InstallationType == InstallType.ApplicationServer || installConfiguration.InstallationType == InstallType.Both)
            {
                returnConfigFilePath.Add(installConfiguration.InstallLocationKTA + Constants.CoreStreamingServiceConfigFilePath);
            }
            return returnConfigFilePath;
        }
    }
}
