/*
 * Reading merges two sources. First it parses base addresses as XML from the streaming service or
 * TS config, then it reads the requested appSettings keys from the file opened as a mapped exe
 * config. Writing runs in the same order, so the XML base address edit is saved before the file is
 * opened for the appSettings change. Thread pools, authentication and SSL go through
 * CommonConfiguration, and the session state mode is read through SessionStateSection but written
 * as XML. GetConfigSettingsName turns a path into the group name that every log entry uses.
 */
#region Namespaces
using System;
using System.IO;
using System.Linq;
using System.Xml;

using System.Globalization;
using System.Collections.Generic;
using System.Configuration;
using Agility.Configuration;
using Agility.Configuration.HelperClass;

using Agility.Configuration.DataModel;
using System.Web.Configuration;
#endregion

namespace Agility.Configuration.Repository
{
    /// <summary>
    /// Reads and writes platform configuration files: appSettings through System.Configuration, and
    /// WCF baseAddresses and the session state mode through raw XML. Failures are logged under a settings-group name and then
    /// rethrown to the caller.
    /// </summary>
    public class ConfigurationRepositoryBase
    {

        #region  Constructor
        public ConfigurationRepositoryBase()
        {

        }
        #endregion


        #region Methods

        /// <summary>
        /// Returns only the requested names that were found, keyed by their spelling in
        /// stringCollection; an empty stringCollection yields an empty dictionary. appSettings
        /// names are matched without regard to case. A file whose appSettings section has no
        /// entries at all counts as unreadable: the IOException is logged and thrown.
        /// </summary>
        public Dictionary<string, string> ReadSettings(string[] stringCollection, string configFileLocation)
        {         
            Dictionary<string, string> keyValueConfigDictionary = new Dictionary<string, string>();

            if (configFileLocation.Contains("DalsaTix.StreamingService.exe.config") || configFileLocation.Contains(Constants.TransformationServerConfigFilePath))
            {
                // The request for baseAddress is matched without case, but the key stored is
                // always the literal "baseAddress".
                if (stringCollection.Length > 0 && stringCollection.Contains("baseAddress", StringComparer.OrdinalIgnoreCase))
                {
                    GetConfigBaseAddresses(configFileLocation, keyValueConfigDictionary);
                }
            }

            // Runs even after the baseAddress step. If appSettings also holds a "baseAddress" key,
            // the value already read from the XML is kept.
            System.Configuration.Configuration configFile = GetConfigurationFileDetails(configFileLocation);
            if (configFile != null)
            {

                AppSettingsSection appSettings = configFile.AppSettings;
                if (appSettings != null && appSettings.Settings != null && stringCollection.Length > 0)
                {
                    if (appSettings.Settings.Count == 0)
                    {
                        IOException ex = new IOException("Unable to read the file in the location : " + configFileLocation);
                        ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFileLocation), ex.Message, ex);
                        throw ex;
                    }
                    foreach (string settingName in stringCollection)
                    {
                        if (appSettings.Settings.AllKeys.Contains(settingName, StringComparer.OrdinalIgnoreCase) && !keyValueConfigDictionary.ContainsKey(settingName))
                        {
                            keyValueConfigDictionary.Add(settingName, appSettings.Settings[settingName].Value);
                        }
                    }
                  
                }
            }

            return keyValueConfigDictionary;
        }

        /// <summary>
        /// Fills the passed AuthenticationInfo through CommonConfiguration and returns nothing.
        /// </summary>
        public void ReadAuthenticationSetting(AuthenticationInfo authenticationInfo, string configFilePath)
        {
            CommonConfiguration.GetAuthenticationMode(authenticationInfo, configFilePath);
        }

        /// <summary>
        /// The empty collection is only a start value. On failure the error is logged and rethrown,
        /// so a caller never receives it in place of a failed read.
        /// </summary>
        public ThreadPoolCollection GetJobthreadPools(string configFilePath)
        {
            ThreadPoolCollection threadPoolCollection = new ThreadPoolCollection();
            try
            {
                threadPoolCollection = CommonConfiguration.ReadThreadpools(configFilePath);
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile("Unable to read Jobthreadpools in the location " + configFilePath + "file: ", ex);
                throw;
            }
            return threadPoolCollection;
        }

        /// <summary>
        /// An empty path returns false without opening a file. Otherwise the result is true only
        /// for InProc and false for every other mode.
        /// </summary>
        public bool ReadEnableStickySession(string configFilePath)
        {
            bool enableStickySession = false;
            try
            {
                if (!string.IsNullOrEmpty(configFilePath))
                {
                    System.Configuration.Configuration configFile = GetConfigurationFileDetails(configFilePath);
                    System.Web.Configuration.SessionStateSection sessionSection = (System.Web.Configuration.SessionStateSection)configFile.GetSection("system.web/sessionState");
                    if (sessionSection.Mode == System.Web.SessionState.SessionStateMode.InProc)
                    {
                        enableStickySession = true;
                    }
                    else
                    {
                        enableStickySession = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile("Error reading sticky session in " + configFilePath + "file: ", ex);
                throw;
            }
            return enableStickySession;
        }

        /// <summary>
        /// Only keys the file's appSettings already has are overwritten; other keys are ignored,
        /// never added. A Constants.BaseAddress key also drives the base address rewrite of the
        /// streaming service or TS config, which runs before appSettings are handled.
        /// </summary>
        public void WriteSettings(Dictionary<string, string> configurationUtilitySettings, string configFileLocation)
        {
            if (!string.IsNullOrEmpty(configFileLocation))
            {
                if (configFileLocation.Contains("DalsaTix.StreamingService.exe.config") || configFileLocation.Contains(Constants.TransformationServerConfigFilePath))
                {
                    if (configurationUtilitySettings.Count > 0 && configurationUtilitySettings.ContainsKey(Constants.BaseAddress))
                    {
                        // The TS path takes its port from Constants.TcpPortNumber, which must be
                        // in the dictionary. The streaming path keeps the port of the new base
                        // address.
                        if (configFileLocation.Contains(Constants.TransformationServerConfigFilePath))
                        {
                            UpdateConfigBaseAddressesPortTS(configFileLocation, configurationUtilitySettings);
                        }
                        else
                        {
                            UpdateConfigBaseAddresses(configFileLocation, configurationUtilitySettings[Constants.BaseAddress]);
                        }
                    }
                }
            }

            System.Configuration.Configuration configFile = GetConfigurationFileDetails(configFileLocation);
            if (configFile != null)
            {

                AppSettingsSection appSettings = configFile.AppSettings;
                if (appSettings != null && appSettings.Settings != null && configurationUtilitySettings.Count > 0)
                {
                    // By the time this check throws, any base address change above is already
                    // saved. Only appSettings are left unchanged.
                    if (appSettings.Settings.Count == 0)
                    {
                        IOException ex = new IOException("Unable to write in to the file in the location : " + configFileLocation);
                        ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFileLocation), ex.Message, ex);
                        throw ex;
                    }
                    bool settingsChanged = false;
                    foreach (string settingName in configurationUtilitySettings.Keys)
                    {
                        if (appSettings.Settings.AllKeys.Contains(settingName, StringComparer.OrdinalIgnoreCase))
                        {
                            appSettings.Settings[settingName].Value = configurationUtilitySettings[settingName];
                            settingsChanged = true;
                        }
                    }
                    try
                    {
                        // A file that holds none of these keys is left as it is: saving it with its
                        // appSettings read but unchanged drops the whole section on Mono.
                        if (settingsChanged)
                        {
                            configFile.Save();
                        }
                        // Runs even when nothing was saved, dropping this process's cached
                        // appSettings so its next read comes from its own config file.
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFileLocation), ex.Message, ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Thread pool write failures are logged under the file's group name and rethrown.
        /// </summary>
        public void WriteJobThreadPools(ThreadPoolCollection jobThreadPools, string configFile)
        {
            try
            {
                CommonConfiguration.WriteThreadPoolCollection(jobThreadPools, configFile);
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFile), ex.Message, ex);
                throw;
            }
        }



        private void UpdateConfigBaseAddressesPortTS(string configFileLocation, Dictionary<string, string> configurationUtilitySettings)
        {
            string portNumber = configurationUtilitySettings[Constants.TcpPortNumber].ToString();
            XmlDocument xdoc = new XmlDocument();
            LoadConfigFile(xdoc, configFileLocation);
            XmlNodeList xNodeList = xdoc.GetElementsByTagName(Constants.BaseAddresses);
            foreach (XmlNode node in xNodeList)
            {
                // An element with no add child, or with no baseAddress attribute, makes this loop
                // throw before anything is saved.
                XmlNode addNode = node.SelectSingleNode(Constants.Add);
                string currentAddress = addNode.Attributes["baseAddress"].Value;
                addNode.Attributes[Constants.BaseAddress].Value = BuildBaseUrl(configurationUtilitySettings[Constants.BaseAddress], currentAddress, Convert.ToInt32(portNumber, CultureInfo.InvariantCulture));
            }
            try
            {
                xdoc.Save(configFileLocation);
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFileLocation), ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Does nothing for null info or an empty path. SSL settings are updated for every file,
        /// but the authentication mode is skipped for the streaming service exe config.
        /// </summary>
        public void WriteAuthenticationSetting(AuthenticationInfo authenticationInfo, string configFileLocation)
        {
            if (authenticationInfo != null && !string.IsNullOrEmpty(configFileLocation))
            {
                string authenticationSetting = authenticationInfo.AuthenticationSetting.ToString();
                string authenticationMode = authenticationInfo.AuthenticationMode.ToString();
                CommonConfiguration.UpdateSSLSettings(authenticationSetting, configFileLocation);
                if (!configFileLocation.Contains("DalsaTix.StreamingService.exe.config"))
                {
                    CommonConfiguration.UpdateWebconfigOPAuthenticationMode(authenticationMode, configFileLocation);
                }
            }
        }

        public void WriteEnableStickySession(string configFilePath, bool enableStickySession)
        {
            try
            {
                if (!string.IsNullOrEmpty(configFilePath))
                {
                    // The mode is set in the file's XML, as the base addresses are: Mono saves the
                    // section with all its attributes, one of which it then can't read back. A file
                    // without the section gets it, as a save of the section would add it.
                    XmlDocument xdoc = new XmlDocument();
                    LoadConfigFile(xdoc, configFilePath);
                    // Only the first sessionState element in the document is used. The XmlNodeList
                    // indexer gives null when there is none, which leads to the branch below.
                    XmlElement sessionSection = (XmlElement)xdoc.GetElementsByTagName("sessionState")[0];
                    if (sessionSection == null)
                    {
                        // The indexer returns the root's first system.web child element, and one
                        // is appended under the root when none exists.
                        XmlNode systemWeb = xdoc.DocumentElement["system.web"] ?? xdoc.DocumentElement.AppendChild(xdoc.CreateElement("system.web"));
                        sessionSection = (XmlElement)systemWeb.AppendChild(xdoc.CreateElement("sessionState"));
                    }
                    if (enableStickySession)
                    {
                        sessionSection.SetAttribute("mode", System.Web.SessionState.SessionStateMode.InProc.ToString());
                    }
                    else
                    {
                        sessionSection.SetAttribute("mode", System.Web.SessionState.SessionStateMode.Off.ToString());
                    }
                    xdoc.Save(configFilePath);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile("Error updating sticky session in " + configFilePath + "file: ", ex);
                throw;
            }
        }

        /// <summary>
        /// Maps the path as an exe config so that any file, not only this program's own, can be
        /// opened. Open errors are logged under the file's group name and rethrown.
        /// </summary>
        private System.Configuration.Configuration GetConfigurationFileDetails(string configFileLocation)
        {
            System.Configuration.Configuration returnValue = null;
            ExeConfigurationFileMap configurationFileMap = new ExeConfigurationFileMap(); //Sets the Configuration as External File
            configurationFileMap.ExeConfigFilename = configFileLocation;
            try
            {
                returnValue = ConfigurationManager.OpenMappedExeConfiguration(configurationFileMap, ConfigurationUserLevel.None);
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFileLocation), ex.Message, ex);
                throw;
            }
            return returnValue;
        }

        private Dictionary<string, string> GetConfigBaseAddresses(string configFileLocation, Dictionary<string, string> keyValueConfigDictionary)
        {
            //read from web/app.config and put it into dictionary
            XmlDocument fileToRead = new XmlDocument();
            File.SetAttributes(configFileLocation, FileAttributes.Normal);
            fileToRead.Load(configFileLocation);
            XmlNodeList xNodeList = fileToRead.GetElementsByTagName("baseAddresses");
            string currentAddress = string.Empty;
            foreach (XmlNode node in xNodeList)
            {
                XmlNode addNode = node.SelectSingleNode("add");
                currentAddress = addNode.Attributes["baseAddress"].Value;
                break;
            }
            Uri currentUrL = new Uri(currentAddress);
            string host = new UriBuilder(currentUrL.Scheme, currentUrL.Host, currentUrL.Port).ToString();
            // Add throws if the key is already present; ReadSettings always passes a fresh
            // dictionary.
            keyValueConfigDictionary.Add("baseAddress", host);
            return keyValueConfigDictionary;
        }

        private void UpdateConfigBaseAddresses(string configFileLocation, string value)
        {
            XmlDocument xdoc = new XmlDocument();
            LoadConfigFile(xdoc, configFileLocation);
            XmlNodeList xNodeList = xdoc.GetElementsByTagName(Constants.BaseAddresses);
            foreach (XmlNode node in xNodeList)
            {
                XmlNode addNode = node.SelectSingleNode(Constants.Add);
                string currentAddress = addNode.Attributes["baseAddress"].Value;
                addNode.Attributes[Constants.BaseAddress].Value = BuildBaseUrl(value, currentAddress, 0);
            }
            try
            {
                xdoc.Save(configFileLocation);
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFileLocation), ex.Message, ex);
                throw;
            }
        }

        private string BuildBaseUrl(string value, string url, int port)
        {
            var currentUri = new UriBuilder(url);
            var uriToScheme = new Uri(value);
            currentUri.Scheme = uriToScheme.Scheme;
            currentUri.Host = uriToScheme.Host;
            currentUri.Port = port == 0 ? uriToScheme.Port : port;
            string newUrl = currentUri.ToString();
            return newUrl;
        }


        private void LoadConfigFile(XmlDocument configFile, string configFileLocation)
        {
            try
            {
                // Resetting attributes to Normal removes read-only, so the later Save to the same
                // path isn't refused for that reason.
                File.SetAttributes(configFileLocation, FileAttributes.Normal);
                configFile.Load(configFileLocation);
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile(GetConfigSettingsName(configFileLocation), ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The checks run in the order shown and the first substring match wins. A path that
        /// matches none logs under an empty group name.
        /// </summary>
        private string GetConfigSettingsName(string configFileLocation)
        {
            if (configFileLocation.Contains(Constants.CoreStreamingServiceConfigFilePath))
                return "Streaming Settings";
            if (configFileLocation.Contains(Constants.WebConfigFilePath))
                return "App Settings";
            if (configFileLocation.Contains(Constants.TMSWebConfigFilePath))
                return "TMS Settings";
            if (configFileLocation.Contains(Constants.CoreWorkerConfigFilePath))
                return "CoreWorker Settings";
            if (configFileLocation.Contains(Constants.TransformationServerConfigFilePath))
                return "TS Settings";
            if (configFileLocation.Contains(Constants.WebStreamingServiceConfigFilePath))
                return "Streaming Settings";
            if (configFileLocation.Contains(Constants.WebExportConnectorConfigFilePath))
                return "Export Settings";
            if (configFileLocation.Contains(Constants.CoreExportServiceConfigFilePath))
                return "Export Settings";
            return string.Empty;
        }

       
        #endregion
        
    }
}
