/*
 * Loads and saves Transformation Server configuration through a settings object that the caller
 * owns and that this class changes in place. Each read builds the config file path from the
 * install location, asks the base class ReadSettings for the key names listed in one settings
 * section, and copies the returned string dictionary into typed properties. Each write flattens a
 * section with DictionaryHelper and hands it to WriteSettings. All four public methods need the
 * two-argument constructor: with the one-argument constructor the install configuration stays
 * null, and every read or write then throws on its first line.
 */
namespace Agility.Configuration.TransformationServer
{
    using System;
    using System.Collections.Generic;
    using System.ServiceProcess;
    using Agility.Configuration.DataModel;
    using Agility.Configuration.HelperClass;
    using Agility.Configuration.Repository;


    /// <summary>
    /// Class to manage the Transformation Server configuration file.
    /// </summary>
    public class ConfigurationRepository : ConfigurationRepositoryBase
    {
        /// <summary>
        /// The configuration utility settings
        /// </summary>
        private ConfigurationUtilitySettings configurationUtilitySettings;
        /// <summary>
        /// Supplies InstallLocationTS for every file path; only the two-argument constructor sets
        /// it.
        /// </summary>
        private InstallConfiguration installConfiguration;

        /// <summary>
        /// Initializes a new instance of the ConfigurationRepository class.
        /// </summary>
        /// <param name="configurationUtilitySettings">The configuration settings.</param>
        public ConfigurationRepository(ConfigurationUtilitySettings configurationUtilitySettings)
        {
            // Only the reference is stored, so the Populate methods change the caller's own
            // settings object.
            this.configurationUtilitySettings = configurationUtilitySettings;
        }

        /// <summary>
        /// Use this constructor whenever any Read or Write method will be called, since those
        /// methods read the install location from the second argument.
        /// </summary>
        public ConfigurationRepository(
            ConfigurationUtilitySettings configurationUtilitySettings,
            InstallConfiguration installConfiguration)
        {
            this.configurationUtilitySettings = configurationUtilitySettings;
            this.installConfiguration = installConfiguration;
        }

        /// <summary>
        /// Reads the common settings.
        /// </summary>
        public void ReadCommonSettings()
        {
            // The path is joined by plain string concatenation, with no separator added between
            // the install location and the constant.
            var pathLocation = this.installConfiguration.InstallLocationTS + Constants.TransformationServerConfigFilePath;
            try
            {
                // Only the keys listed in CommonSettings.KeyNames are requested, so any other
                // entries in the file never reach PopulateCommonSettings.
                Dictionary<string, string> settingFileContent = this.ReadSettings(this.configurationUtilitySettings.CommonSettings.KeyNames, pathLocation);
                this.PopulateCommonSettings(settingFileContent);
            }
            catch (Exception exception)
            {
                ExceptionLogger.WriteToLogFile("CommonSettings", exception.Message, exception);
                // The bare throw keeps the original stack trace, so the caller still sees the
                // failure after it has been logged under the "CommonSettings" label.
                throw;
            }
        }

        /// <summary>
        /// Reads the Transformation Server settings
        /// </summary>
        public void ReadTransformationServerSettings()
        {
            var pathLocation = this.installConfiguration.InstallLocationTS + @"\" + Constants.TransformationServerConfigFilePath;

            // There is no try block here: a ReadSettings failure reaches the caller without being
            // logged, while parse failures are logged inside PopulateTransformationServerSettings
            // before they are rethrown.
            Dictionary<string, string> settingFileContent = this.ReadSettings(this.configurationUtilitySettings.TSSettings.KeyNames, pathLocation);
            this.PopulateTransformationServerSettings(settingFileContent);
        }

        /// <summary>
        /// Writes the common settings.
        /// </summary>
        public void WriteCommonSettings()
        {
            var pathLocation = this.installConfiguration.InstallLocationTS + Constants.TransformationServerConfigFilePath;

            IDictionary<string, string> commonSettingsDictionary = DictionaryHelper.ConvertToDictionary(this.configurationUtilitySettings.CommonSettings);
            // The as cast passes the result on only when it is a Dictionary<string, string>; any
            // other IDictionary implementation reaches WriteSettings as null.
            this.WriteSettings(commonSettingsDictionary as Dictionary<string, string>, pathLocation);
        }


        /// <summary>
        /// Writes the Transformation Server settings
        /// </summary>
        public void WriteTSSettings()
        {
            var pathLocation = this.installConfiguration.InstallLocationTS + Constants.TransformationServerConfigFilePath;

            IDictionary<string, string> tsSettingsDictionary = DictionaryHelper.ConvertToDictionary(this.configurationUtilitySettings.TSSettings);
            // The same as cast applies here, so WriteSettings gets a non-null argument only when
            // ConvertToDictionary returns a Dictionary<string, string>.
            this.WriteSettings(tsSettingsDictionary as Dictionary<string, string>, pathLocation);
        }


        #region PRIVATE_METHODS

        /// <summary>
        /// Populates the transformation server settings.
        /// </summary>
        /// <param name="transformationServerConfigDictionary">The transformation server config dictionary.</param>
        private void PopulateTransformationServerSettings(Dictionary<string, string> transformationServerConfigDictionary)
        {
            // Every assignment sits in one try block whose catch logs and rethrows, so the first failure (a
            // non-boolean or non-integer value, or an empty or relative base address) stops the
            // remaining settings from being set and leaves their previous values.
            try
            {
                // A missing key falls back to "true". Convert.ToBoolean ignores case, so "True"
                // gives true, while a value such as "yes" or "1" throws a FormatException.
                this.configurationUtilitySettings.TSSettings.SynchronousOnlyProcessing = this.GetBoolValue(transformationServerConfigDictionary, Constants.SynchronousOnlyProcessing, "true");
                this.configurationUtilitySettings.TSSettings.PoolName = this.GetStringValue(transformationServerConfigDictionary, Constants.PoolName);
                // A missing slot count becomes 0 through GetIntValue's "0" fallback, not an error.
                this.configurationUtilitySettings.TSSettings.MaxProcessingSlotsNumber = this.GetIntValue(transformationServerConfigDictionary, Constants.MaxProcessingSlotsNumber);
                this.configurationUtilitySettings.TSSettings.TransformationServerActivityOrder = this.GetIntValue(transformationServerConfigDictionary, Constants.TransformationServerActivityOrder);
                this.configurationUtilitySettings.TSSettings.OnlineLearningExecutionEnabled = this.GetBoolValue(transformationServerConfigDictionary, Constants.OnlineLearningExecutionEnabled, "true");
                this.configurationUtilitySettings.TSSettings.EnableSynchronousCalls = this.GetBoolValue(transformationServerConfigDictionary, Constants.EnableSynchronousCalls, "true");
                this.configurationUtilitySettings.TSSettings.ReservedSlotsNumber = this.GetIntValue(transformationServerConfigDictionary, Constants.ReservedSlotsNumber);
                // This is the only boolean whose fallback is "false", so a file without this key
                // reads as a single-tenant deployment.
                this.configurationUtilitySettings.TSSettings.IsMultitenantDeployment = this.GetBoolValue(transformationServerConfigDictionary, Constants.IsMultitenantDeployment, "false");
                this.configurationUtilitySettings.TSSettings.BaseAddress = this.GetStringValue(transformationServerConfigDictionary, Constants.BaseAddress);
                this.configurationUtilitySettings.TSSettings.TcpPortNumber = new Uri(this.configurationUtilitySettings.TSSettings.BaseAddress).Port;
                this.configurationUtilitySettings.TSSettings.TakenActivitiesResetTimeoutInMinutes = this.GetIntValue(transformationServerConfigDictionary, Constants.TakenActivitiesResetTimeoutInMinutes);
                this.configurationUtilitySettings.TSSettings.ResetActivitiesIntervalMinutes = this.GetIntValue(transformationServerConfigDictionary, Constants.ResetActivitiesIntervalMinutes);
            }
            catch (Exception exception)
            {
                ExceptionLogger.WriteToLogFile("TransformationServerSettings", exception.Message, exception);
                throw;
            }
        }

        /// <summary>
        /// Populates the common settings.
        /// </summary>
        /// <param name="commonConfigDictionary">The common config dictionary.</param>
        private void PopulateCommonSettings(Dictionary<string, string> commonConfigDictionary)
        {
            // Each database entry is replaced only when its key is present and non-empty;
            // otherwise the entity already held in CommonSettings is kept.
            string databaseInstance = this.GetStringValue(commonConfigDictionary, Constants.Main);
            if (!string.IsNullOrEmpty(databaseInstance))
            {
                // Indexing the dictionary directly cannot miss the key here, because
                // GetStringValue returns a non-empty string only when the key is present.
                this.configurationUtilitySettings.CommonSettings.Main = new DatabaseEntity(commonConfigDictionary[Constants.Main]);
            }
            if (!string.IsNullOrEmpty(this.GetStringValue(commonConfigDictionary, Constants.Audit)))
            {
                this.configurationUtilitySettings.CommonSettings.Audit = new DatabaseEntity(commonConfigDictionary[Constants.Audit]);
            }

            if (!string.IsNullOrEmpty(this.GetStringValue(commonConfigDictionary, Constants.FinishedJobs)))
            {
                this.configurationUtilitySettings.CommonSettings.FinishedJobs = new DatabaseEntity(commonConfigDictionary[Constants.FinishedJobs]);
            }

            if (!string.IsNullOrEmpty(this.GetStringValue(commonConfigDictionary, Constants.Simulator)))
            {
                this.configurationUtilitySettings.CommonSettings.Simulator = new DatabaseEntity(commonConfigDictionary[Constants.Simulator]);
            }

            if (!string.IsNullOrEmpty(this.GetStringValue(commonConfigDictionary, Constants.ReportingStaging)))
            {
                this.configurationUtilitySettings.CommonSettings.ReportingStaging = new DatabaseEntity(commonConfigDictionary[Constants.ReportingStaging]);
            }

            if (!string.IsNullOrEmpty(this.GetStringValue(commonConfigDictionary, Constants.TenantDBConnectionString)))
            {
                this.configurationUtilitySettings.CommonSettings.TenantDBConnectionString = new DatabaseEntity(commonConfigDictionary[Constants.TenantDBConnectionString]);
            }

            // Unlike the database entries, DeploymentType is always assigned, so a missing key
            // overwrites any previous value with an empty string.
            this.configurationUtilitySettings.CommonSettings.DeploymentType = this.GetStringValue(commonConfigDictionary, Constants.DeploymentType);
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="configDictionary">The config dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns>instance of string.</returns>
        private string GetStringValue(Dictionary<string, string> configDictionary, string key)
        {
            // A missing key yields an empty string, which the callers treat as "not set" rather
            // than as an error.
            if (!configDictionary.ContainsKey(key))
            {
                return string.Empty;
            }

            return configDictionary[key];
        }

        /// <summary>
        /// Gets the boolean value.
        /// </summary>
        /// <param name="configDictionary">The config dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value</param>
        /// <returns>Instance of bool.</returns>
        private bool GetBoolValue(Dictionary<string, string> configDictionary, string key, string defaultValue)
        {
            var temporaryValue = configDictionary.ContainsKey(key) ? configDictionary[key] : defaultValue;
            // InvariantCulture keeps the parse independent of the machine's regional settings.
            return Convert.ToBoolean(temporaryValue, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the integer value.
        /// </summary>
        /// <param name="configDictionary">The config dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns>Instance of Int32.</returns>
        private int GetIntValue(Dictionary<string, string> configDictionary, string key)
        {
            // A missing key reads as 0, but a key that is present must hold a whole number in
            // Int32 range. An empty value or "10.5" throws a FormatException, and "2147483648"
            // throws an OverflowException; both are logged and rethrown by
            // PopulateTransformationServerSettings.
            var temporaryValue = configDictionary.ContainsKey(key) ? configDictionary[key] : "0";
            return Convert.ToInt32(temporaryValue, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
