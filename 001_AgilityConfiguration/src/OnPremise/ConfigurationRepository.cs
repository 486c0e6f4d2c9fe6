/*
 * Reads and writes the settings of an on-premise installation's configuration files through one
 * shared ConfigurationUtilitySettings object. Each Read method joins an install location from
 * InstallConfiguration with a relative config path and asks the base class ReadSettings for the
 * keys in the matching section's KeyNames. A private Populate method then copies typed values from
 * the resulting dictionary back into that section. Each Write method goes the other way:
 * DictionaryHelper flattens a section into key/value pairs, and WriteSettings applies them to
 * every file the install type calls for. Some writes use values from other sections, such as
 * WebSettings.CoreServicesLocation and AuthenticationInfo.SslEnabled, so those sections must hold
 * current values before the write runs.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Constant = Agility.Configuration.Constants;
using Microsoft.Web.Administration;
using Agility.Configuration.DataModel;
using Agility.Configuration.HelperClass;
using Agility.Configuration.Repository;

namespace Agility.Configuration.OnPremise
{
    /// <summary>
    /// The base class supplies ReadSettings, WriteSettings and the authentication, sticky-session
    /// and thread pool helpers called here; this class chooses file paths and maps values between
    /// dictionaries and settings sections.
    /// </summary>
    public class ConfigurationRepository : ConfigurationRepositoryBase
    {
        #region --Variables--
        /// <summary>
        /// Supplies the KeyNames each read asks for and receives the values it populates; the
        /// writes serialize the same sections back out.
        /// </summary>
        private ConfigurationUtilitySettings configurationUtilitySettings;
        /// <summary>
        /// Supplies the install locations and InstallationType that decide which files are touched;
        /// it stays null when the one-argument constructor is used.
        /// </summary>
        private InstallConfiguration installConfiguration;
        #endregion

        #region  --Constructor--
        /// <summary>
        /// Leaves installConfiguration null, and every Read and Write method here dereferences it,
        /// so an instance built this way can't run them; use the two-argument constructor for
        /// those.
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
        #endregion

        #region Read
        public void ReadCommonSettings()
        {
            // The path is a plain concatenation, so either InstallLocationKTA or WebConfigFilePath
            // must supply the separator between them.
            var webConfigpath = this.installConfiguration.InstallLocationKTA + Constant.WebConfigFilePath;
            try
            {
                // The lookup keys come from CommonSettings.KeyNames, and PopulateCommonSettings
                // then reads the resulting dictionary by the same Constant key names.
                var commonConfig = ReadSettings(this.configurationUtilitySettings.CommonSettings.KeyNames, webConfigpath);
                PopulateCommonSettings(commonConfig);
            }
            catch (Exception ex)
            {
                // Only this read catches failures: the exception is logged under the
                // "CommonSettings" label and rethrown with a bare throw, so the caller still sees
                // it with its original stack trace.
                ExceptionLogger.WriteToLogFile("CommonSettings", ex.Message, ex);
                throw;
            }
        }

        public void ReadAppSettings()
        {
            var webConfigpath = this.installConfiguration.InstallLocationKTA + Constant.WebConfigFilePath;
            var commonConfig = ReadSettings(this.configurationUtilitySettings.AppSettings.KeyNames, webConfigpath);
            PopulateAppSettings(commonConfig);
        }

        public void ReadWebSettings()
        {
            var webConfigpath = this.installConfiguration.InstallLocationKTA + Constant.WebConfigFilePath;
            var commonConfig = ReadSettings(this.configurationUtilitySettings.WebSettings.KeyNames, webConfigpath);
            PopulateWebSettings(commonConfig);
            // EnableStickySessions comes from a separate base-class reader on the same file rather
            // than from the KeyNames dictionary.
            this.configurationUtilitySettings.WebSettings.EnableStickySessions = ReadEnableStickySession(webConfigpath);
        }

        public void ReadCoreWorkerSettings()
        {
            var filePath = this.installConfiguration.InstallLocationKTA + Constant.CoreWorkerConfigFilePath;
            var commonConfig = ReadSettings(configurationUtilitySettings.CoreWorkerSettings.KeyNames, filePath);
            PopulateCoreWorkerServiceSettings(commonConfig);
        }

        public void ReadTransformationServerSettings()
        {
            // The Transformation Server file lives under its own location, InstallLocationTS, and
            // a backslash is inserted between that location and the relative path.
            var filePath = this.installConfiguration.InstallLocationTS + "\\" + Constant.TransformationServerConfigFilePath;
            var commonConfig = ReadSettings(configurationUtilitySettings.TSSettings.KeyNames, filePath);
            PopulateTransformationServerSettings(commonConfig);
        }

        public void ReadExportWorkerSettings()
        {
            var filePath = this.installConfiguration.InstallLocationKTA + Constant.CoreExportServiceConfigFilePath;
            var commonConfig = ReadSettings(configurationUtilitySettings.ExportWorkerSettings.KeyNames, filePath);
            PopulateExportServiceSettings(commonConfig);
        }

        public void ReadStreamingServiceSettings()
        {
            // An ApplicationServer install reads the web streaming config; every other install
            // type, including Both, reads the core streaming config, so for Both the web copy is
            // not read here.
            var filePath = this.installConfiguration.InstallLocationKTA +
                            (this.installConfiguration.InstallationType == InstallType.ApplicationServer
                                ? Constant.WebStreamingServiceConfigFilePath
                                : Constant.CoreStreamingServiceConfigFilePath);
            var commonConfig = ReadSettings(configurationUtilitySettings.StreamingServiceSettings.KeyNames, filePath);
            PopulateStreamingServiceSettings(commonConfig);
        }

        /// <summary>
        /// Turns the SSL flag and the authentication mode into one combined setting. With any mode
        /// other than Windows or Anonymous, AuthenticationSetting keeps the value it
        /// already had.
        /// </summary>
        public void ReadAuthenticationSettings()
        {
            var webConfigpath = this.installConfiguration.InstallLocationKTA + Constant.WebConfigFilePath;
            // AuthenticationSetting is derived below only from SslEnabled and AuthenticationMode
            // as they stand after this base-class read.
            ReadAuthenticationSetting(configurationUtilitySettings.AuthenticationInfo, webConfigpath);
            // With a null AuthenticationInfo the mapping is skipped and nothing is set.
            if (configurationUtilitySettings.AuthenticationInfo != null)
            {
                // Example: SslEnabled true with Windows mode gives HTTPSWindowsAuthentication, and
                // SslEnabled false with Anonymous mode gives HTTPManualLogon.
                if (configurationUtilitySettings.AuthenticationInfo.SslEnabled &&
                    configurationUtilitySettings.AuthenticationInfo.AuthenticationMode ==
                    AuthenticationMode.Windows)
                {
                    configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting =
                        AuthenticationSetting.HTTPSWindowsAuthentication;
                }
                else if (configurationUtilitySettings.AuthenticationInfo.SslEnabled &&
                         configurationUtilitySettings.AuthenticationInfo.AuthenticationMode ==
                         AuthenticationMode.Anonymous)
                {
                    configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting =
                        AuthenticationSetting.HTTPSManualLogon;
                }
                else if (!configurationUtilitySettings.AuthenticationInfo.SslEnabled &&
                         configurationUtilitySettings.AuthenticationInfo.AuthenticationMode ==
                         AuthenticationMode.Windows)
                {
                    configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting =
                        AuthenticationSetting.HTTPWindowsAuthentication;
                }
                else if (!configurationUtilitySettings.AuthenticationInfo.SslEnabled &&
                         configurationUtilitySettings.AuthenticationInfo.AuthenticationMode ==
                         AuthenticationMode.Anonymous)
                {
                    configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting =
                        AuthenticationSetting.HTTPManualLogon;
                }
            }
        }
        #endregion

        #region Write
        public void WriteCommonSettings()
        {
            var configsToUpdate = new List<string>();
            // A Transformation Server install keeps its common settings only in the TS config;
            // every other install type asks CommonConfiguration for the list of files that share
            // them.
            if (this.installConfiguration.InstallationType == InstallType.TransformationServer)
            {
                configsToUpdate.Add(this.installConfiguration.InstallLocationTS + Constant.TransformationServerConfigFilePath);
            }
            else
            {
                configsToUpdate = CommonConfiguration.GetConfigsToUpdateForCommon(this.installConfiguration);
            }
            // The dictionary is built once and written unchanged to each target file.
            var commonDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.CommonSettings);
            foreach (var fileName in configsToUpdate)
            {
                WriteSettings(commonDictionary as Dictionary<string, string>, fileName);
            }

            // After the file writes, the Main connection string is pushed into the data layer
            // connection string for every install type, so Main must be among the converted keys.
            var connectionString = commonDictionary[Constant.Main];
            CommonConfiguration.UpdateDataLayerConnectionString(configurationUtilitySettings, connectionString);
        }

        public void WriteAppSettings()
        {
            var webConfigpath = this.installConfiguration.InstallLocationKTA + Constant.WebConfigFilePath;
            var appDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.AppSettings);
            WriteSettings(appDictionary as Dictionary<string, string>, webConfigpath);

            // EnableStickySessions belongs to WebSettings but is written here, after the app
            // settings, so WebSettings must already hold the intended value or the stored one is
            // overwritten with whatever it holds.
            WriteEnableStickySession(webConfigpath, configurationUtilitySettings.WebSettings.EnableStickySessions);
        }

        public void WriteWebSettings()
        {
            var webConfigpath = this.installConfiguration.InstallLocationKTA + Constant.WebConfigFilePath;
            var webDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.WebSettings);
            if (this.installConfiguration.InstallationType == InstallType.ApplicationServer && configurationUtilitySettings.AuthenticationInfo.SslEnabled)
            {
                webDictionary.Add(Constant.CoreIntegrationServicesLocation, configurationUtilitySettings.WebSettings.CoreServicesLocation + "/Integration");
            }
            WriteSettings(webDictionary as Dictionary<string, string>, webConfigpath);
        }

        public void WriteExportWorkerSettings()
        {
            // Export worker settings go to every file CommonConfiguration selects for the install
            // type, each receiving the same dictionary.
            var configsToUpdate = CommonConfiguration.GetConfigsToUpdateForExportWorker(this.installConfiguration);
            var claDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.ExportWorkerSettings);
            foreach (var fileName in configsToUpdate)
            {
                WriteSettings(claDictionary as Dictionary<string, string>, fileName);
            }
        }

        public void WriteCoreWorkerSettings()
        {
            // Thread pools are written separately by WriteJobThreadPools, to the core worker
            // config under InstallLocationKTA only.
            var configsToUpdate = CommonConfiguration.GetConfigsToUpdateForCoreWorker(this.installConfiguration);
            var cwDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.CoreWorkerSettings);
            foreach (var fileName in configsToUpdate)
            {
                WriteSettings(cwDictionary as Dictionary<string, string>, fileName);
            }
        }

        public void WriteJobThreadPools()
        {
            var filePath = this.installConfiguration.InstallLocationKTA + Constant.CoreWorkerConfigFilePath;
            // This is the same path ReadThreadPools reads from, so a read followed by this write
            // round-trips ThreadPoolCollection through one file.
            WriteJobThreadPools(this.configurationUtilitySettings.ThreadPoolCollection, filePath);
        }

        public void WriteStreamingServiceSettings()
        {
            // The target list is fixed before any value changes; an install type outside
            // ApplicationServer, DataWorkerServer and Both gives an empty list, so nothing is
            // written.
            var configFilesToUpdate = GetConfigsToUpdateForStreaming();
            // Streaming services get the same core services location as the web settings, so
            // WebSettings must be populated first; the copied value stays in
            // StreamingServiceSettings after the method returns.
            configurationUtilitySettings.StreamingServiceSettings.CoreServicesLocation =
                configurationUtilitySettings.WebSettings.CoreServicesLocation;
            var ssDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.StreamingServiceSettings);
            // For ApplicationServer installs this dereferences AuthenticationInfo, so it must be
            // non-null.
            if (installConfiguration.InstallationType == InstallType.ApplicationServer &&
                configurationUtilitySettings.AuthenticationInfo.SslEnabled)
            {
                var uriString = configurationUtilitySettings.WebSettings.CoreServicesLocation;
                var uriAddress = new Uri(uriString);
                uriString = new UriBuilder(uriAddress.Scheme, uriAddress.Host, uriAddress.Port).ToString();
                ssDictionary.Add(Constant.CoreStreamingServiceLocation, uriString);
            }
            foreach (var fileName in configFilesToUpdate)
            {
                WriteSettings(ssDictionary as Dictionary<string, string>, fileName);
            }
        }

        public void WriteTSSettings()
        {
            var filePath = this.installConfiguration.InstallLocationTS + Constant.TransformationServerConfigFilePath;
            var tsDictionary = DictionaryHelper.ConvertToDictionary(configurationUtilitySettings.TSSettings);

            WriteSettings(tsDictionary as Dictionary<string, string>, filePath);
        }

        public void WriteAuthenticationSettings()
        {

            // Authentication goes to the same streaming files as WriteStreamingServiceSettings
            // plus the WebConfigFilePath file, so an install type outside the streaming cases
            // updates only that file.
            var configFilesToUpdate = GetConfigsToUpdateForStreaming();
            configFilesToUpdate.Add(this.installConfiguration.InstallLocationKTA + Constant.WebConfigFilePath);

            foreach (var fileName in configFilesToUpdate)
            {
                WriteAuthenticationSetting(configurationUtilitySettings.AuthenticationInfo, fileName);
            }

        }


        #endregion

        #region Private Members
        private void PopulateCommonSettings(Dictionary<string, string> commonConfigDictionary)
        {
            // Main is built into a DatabaseEntity, and DataLayer is derived from it through
            // CommonConfiguration only when that entity has a database name; otherwise DataLayer
            // keeps its earlier value.
            var mainValue = GetStringValue(commonConfigDictionary, Constant.Main);
            if (!string.IsNullOrEmpty(mainValue))
            {
                configurationUtilitySettings.CommonSettings.Main = new DatabaseEntity(mainValue);
                if (!string.IsNullOrEmpty(configurationUtilitySettings.CommonSettings.Main.DatabaseName))
                {
                    configurationUtilitySettings.CommonSettings.DataLayer =
                        new DatabaseEntity(CommonConfiguration.GetDataLayerConnectionString(mainValue));
                }
            }
            // Each remaining database is replaced only when its key is present and non-empty, so a
            // missing key keeps the existing entity instead of clearing it.
            if (!string.IsNullOrEmpty(GetStringValue(commonConfigDictionary, Constant.Audit)))
            {
                configurationUtilitySettings.CommonSettings.Audit =
                    new DatabaseEntity(commonConfigDictionary[Constant.Audit]);
            }
            if (!string.IsNullOrEmpty(GetStringValue(commonConfigDictionary, Constant.FinishedJobs)))
            {
                configurationUtilitySettings.CommonSettings.FinishedJobs =
                    new DatabaseEntity(commonConfigDictionary[Constant.FinishedJobs]);
            }
            if (!string.IsNullOrEmpty(GetStringValue(commonConfigDictionary, Constant.Simulator)))
            {
                configurationUtilitySettings.CommonSettings.Simulator =
                    new DatabaseEntity(commonConfigDictionary[Constant.Simulator]);
            }
            if (!string.IsNullOrEmpty(GetStringValue(commonConfigDictionary, Constant.ReportingAnalytics)))
            {
                configurationUtilitySettings.CommonSettings.ReportingAnalytics =
                    new DatabaseEntity(commonConfigDictionary[Constant.ReportingAnalytics]);
            }
            if (!string.IsNullOrEmpty(GetStringValue(commonConfigDictionary, Constant.ReportingStaging)))
            {
                configurationUtilitySettings.CommonSettings.ReportingStaging =
                    new DatabaseEntity(commonConfigDictionary[Constant.ReportingStaging]);
            }
        }

        private void PopulateAppSettings(Dictionary<string, string> appConfigDictionary)
        {
            try
            {
                // Missing keys become string.Empty, so each of these properties is overwritten on
                // every read, even when the file lacks the key.
                configurationUtilitySettings.AppSettings.RecoveryModeSessionId =
                    GetStringValue(appConfigDictionary, Constant.RecoveryModeSessionId);
                configurationUtilitySettings.AppSettings.CCMProxyURL =
                    GetStringValue(appConfigDictionary, Constant.CCMProxyUrl);
                configurationUtilitySettings.AppSettings.CCMServerURL =
                    GetStringValue(appConfigDictionary, Constant.CCMServerUrl);
                configurationUtilitySettings.AppSettings.TSExternalServicePortForSyncProcessing =
                    GetStringValue(appConfigDictionary, Constant.TsExternalServicePortForSyncProcessing);
            }
            catch
            {
            }
        }

        private void PopulateCoreWorkerServiceSettings(Dictionary<string, string> coreWorkerConfigDictionary)
        {
            try
            {
                // Missing integer keys become 0 and a missing PerformanceLoggingEnabled becomes
                // false; a value that can't be converted throws, the catch discards it, and every
                // assignment after the failing one is skipped, leaving those fields unchanged.
                configurationUtilitySettings.CoreWorkerSettings.CoreworkerIntervalInSeconds =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerDBIntervalInSeconds =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerDBIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetTaskIntervalInSeconds =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerResetTaskIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerActivityTimeoutIntervalInMinutes);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetActivityIntervalInSeconds =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerResetActivityIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerActivityTimeoutIntervalInMinutes);
                configurationUtilitySettings.CoreWorkerSettings.CoreworkerIntervalInSeconds =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerIntervalInSeconds);
                configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfMessagesToImport =
                    GetIntValue(coreWorkerConfigDictionary, Constant.MaximumNumberOfMessagesToImport);
                configurationUtilitySettings.CoreWorkerSettings.CoreworkerWorkQueueSize =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerWorkQueueSize);
                configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfEvaluateJobTasksToTake =
                    GetIntValue(coreWorkerConfigDictionary, Constant.MaximumNumberOfEvaluateJobTasksToTake);
                configurationUtilitySettings.CoreWorkerSettings.CoreworkerActivityOrder =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerActivityOrder);
                configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfActivitiesToLock =
                    GetIntValue(coreWorkerConfigDictionary, Constant.MaximumNumberOfActivitiesToLock);
                configurationUtilitySettings.CoreWorkerSettings.ImportConnectorName =
                    GetStringValue(coreWorkerConfigDictionary, Constant.ImportConnectorName);
                configurationUtilitySettings.CoreWorkerSettings.PerformanceLoggingEnabled =
                    GetBoolValue(coreWorkerConfigDictionary, Constant.PerformanceLoggingEnabled, "false");
                configurationUtilitySettings.CoreWorkerSettings.CoreWorkerThreadPoolMonitoringIntervalInSeconds =
                    GetIntValue(coreWorkerConfigDictionary, Constant.CoreWorkerThreadPoolMonitoringIntervalInSeconds);

            }
            catch
            {
            }


        }

        public void ReadThreadPools()
        {
            // Replaces the whole ThreadPoolCollection with what the base class reads from the core
            // worker config.
            var filePath = this.installConfiguration.InstallLocationKTA + Constant.CoreWorkerConfigFilePath;
            this.configurationUtilitySettings.ThreadPoolCollection = GetJobthreadPools(filePath);
        }

        private void PopulateTransformationServerSettings(Dictionary<string, string> transformationServerConfigDictionary)
        {
            try
            {
                // Missing flags default to true for SynchronousOnlyProcessing,
                // OnlineLearningExecutionEnabled and EnableSynchronousCalls, and to false for
                // IsMultitenantDeployment; integer keys default to 0.
                configurationUtilitySettings.TSSettings.SynchronousOnlyProcessing =
                    GetBoolValue(transformationServerConfigDictionary, Constant.SynchronousOnlyProcessing, "true");
                configurationUtilitySettings.TSSettings.PoolName =
                    GetStringValue(transformationServerConfigDictionary, Constant.PoolName);
                configurationUtilitySettings.TSSettings.MaxProcessingSlotsNumber =
                    GetIntValue(transformationServerConfigDictionary, Constant.MaxProcessingSlotsNumber);
                configurationUtilitySettings.TSSettings.TransformationServerActivityOrder =
                    GetIntValue(transformationServerConfigDictionary, Constant.TransformationServerActivityOrder);
                configurationUtilitySettings.TSSettings.OnlineLearningExecutionEnabled =
                    GetBoolValue(transformationServerConfigDictionary, Constant.OnlineLearningExecutionEnabled, "true");
                configurationUtilitySettings.TSSettings.EnableSynchronousCalls =
                    GetBoolValue(transformationServerConfigDictionary, Constant.EnableSynchronousCalls, "true");
                configurationUtilitySettings.TSSettings.ReservedSlotsNumber =
                    GetIntValue(transformationServerConfigDictionary, Constant.ReservedSlotsNumber);
                configurationUtilitySettings.TSSettings.IsMultitenantDeployment =
                    GetBoolValue(transformationServerConfigDictionary, Constant.IsMultitenantDeployment, "false");
                configurationUtilitySettings.TSSettings.BaseAddress =
                    GetStringValue(transformationServerConfigDictionary, Constant.BaseAddress);
                if (!string.IsNullOrEmpty(configurationUtilitySettings.TSSettings.BaseAddress))
                {
                    configurationUtilitySettings.TSSettings.TcpPortNumber = new Uri(configurationUtilitySettings.TSSettings.BaseAddress).Port;
                }
                configurationUtilitySettings.TSSettings.TakenActivitiesResetTimeoutInMinutes =
                    GetIntValue(transformationServerConfigDictionary, Constant.TakenActivitiesResetTimeoutInMinutes);
                configurationUtilitySettings.TSSettings.ResetActivitiesIntervalMinutes =
                    GetIntValue(transformationServerConfigDictionary, Constant.ResetActivitiesIntervalMinutes);
            }
            catch
            {
            }
        }

        private void PopulateExportServiceSettings(Dictionary<string, string> exportConfigDictionary)
        {
            try
            {
                // Activity order uses its own export key, while the timeout, reset interval and
                // logging flag share key names with the core worker settings but are read from the
                // export service config.
                configurationUtilitySettings.ExportWorkerSettings.CoreworkerActivityOrder =
                    GetIntValue(exportConfigDictionary, Constant.ExportCoreworkerActivityOrder);
                configurationUtilitySettings.ExportWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes =
                    GetIntValue(exportConfigDictionary, Constant.CoreWorkerActivityTimeoutIntervalInMinutes);
                configurationUtilitySettings.ExportWorkerSettings.CoreWorkerResetActivityIntervalInSeconds =
                    GetIntValue(exportConfigDictionary, Constant.CoreWorkerResetActivityIntervalInSeconds);
                configurationUtilitySettings.ExportWorkerSettings.PerformanceLoggingEnabled =
                    GetBoolValue(exportConfigDictionary, Constant.PerformanceLoggingEnabled, "false");
                configurationUtilitySettings.ExportWorkerSettings.OnlineHelpURL =
                    GetStringValue(exportConfigDictionary, Constant.OnlineHelpURL);
            }
            catch
            {
            }
        }

        private void PopulateWebSettings(Dictionary<string, string> webConfigDictionary)
        {
            try
            {
                // Missing strings become empty and a missing MinifyDeployedForms becomes true;
                // EnableStickySessions is filled by ReadWebSettings after this returns.
                configurationUtilitySettings.WebSettings.CoreServicesLocation =
                    GetStringValue(webConfigDictionary, Constant.CoreServicesLocation);
                configurationUtilitySettings.WebSettings.CorsAllowedOrigins =
                    GetStringValue(webConfigDictionary, Constant.CorsAllowedOrigins);
                configurationUtilitySettings.WebSettings.OnlineHelpURL =
                    GetStringValue(webConfigDictionary, Constant.OnlineHelpURL);
                configurationUtilitySettings.WebSettings.MinifyDeployedForms =
                    GetBoolValue(webConfigDictionary, Constant.MinifyDeployedForms, "true");
            }
            catch
            {
            }
        }

        private void PopulateStreamingServiceSettings(Dictionary<string, string> streamingConfigDictionary)
        {
            try
            {
                // Only BaseAddress is read back; CoreServicesLocation is not read from this file
                // and is instead copied from WebSettings on write.
                configurationUtilitySettings.StreamingServiceSettings.BaseAddress =
                    GetStringValue(streamingConfigDictionary, Constant.BaseAddress);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A missing key falls back to defaultValue, which must itself be a boolean string;
        /// Convert.ToBoolean accepts true or false in any letter case with surrounding white space,
        /// returns false for null and throws FormatException for anything else, such as "1".
        /// </summary>
        private bool GetBoolValue(Dictionary<string, string> configDictionary, string key, string defaultValue)
        {
            var value = configDictionary.ContainsKey(key) ? configDictionary[key] : defaultValue;
            return Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing key yields 0 and a null value converts to 0, but a present empty or
        /// non-numeric value throws FormatException, and one outside the int range throws
        /// OverflowException.
        /// </summary>
        private int GetIntValue(Dictionary<string, string> configDictionary, string key)
        {
            var value = configDictionary.ContainsKey(key) ? configDictionary[key] : "0";

            return Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns string.Empty for a missing key, and otherwise the stored value as is, which may
        /// still be null or empty.
        /// </summary>
        private string GetStringValue(Dictionary<string, string> configDictionary, string key)
        {
            if (!configDictionary.ContainsKey(key))
            {
                return string.Empty;
            }

            return configDictionary[key];
        }

        /// <summary>
        /// ApplicationServer gets the web streaming config, DataWorkerServer the core one, and Both
        /// gets both in that order; any other install type returns an empty list, which
        /// WriteAuthenticationSettings then adds to.
        /// </summary>
        private List<string> GetConfigsToUpdateForStreaming()
        {
            List<string> configsToUpdate = new List<string>();
            if (this.installConfiguration.InstallationType == InstallType.ApplicationServer || this.installConfiguration.InstallationType == InstallType.Both)
            {
                configsToUpdate.Add(this.installConfiguration.InstallLocationKTA + Constant.WebStreamingServiceConfigFilePath);
            }
            if (this.installConfiguration.InstallationType == InstallType.DataWorkerServer || this.installConfiguration.InstallationType == InstallType.Both)
            {
                configsToUpdate.Add(this.installConfiguration.InstallLocationKTA + Constant.CoreStreamingServiceConfigFilePath);
            }
            return configsToUpdate;
        }
        #endregion
    }
}
