/*
 * Holds static helpers used while reconfiguring an installation: they rewrite WCF and web config
 * XML for SSL and authentication mode, and read those settings back. They also move a data-layer
 * connection string stored as XML in a database row, manage Windows services, IIS pools and
 * desktop shortcuts, and read and write a thread pool section. The data-layer path runs in a fixed
 * order: ReadDatalayerConnectionString fills a caller's XmlDocument and returns a node inside it,
 * ReadDataLayerConnection edits that node in place, and UpdateDataLayerConnectionString writes the
 * whole document back. The only shared state is the three connection string format fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Xml;

using Agility.Configuration.DataModel;
using Agility.Configuration.HelperClass;
using Agility.Configuration.OnPremise;

using Microsoft.Web.Administration;
using Microsoft.Win32;

using Shell32;

using ThreadPool = Agility.Configuration.DataModel.ThreadPool;

namespace Agility.Configuration
{
    /// <summary>
    /// CommonConfiguration class
    /// </summary>
    public static class CommonConfiguration
    {
        /// <summary>
        /// Trusted connection string format
        /// </summary>
        private static string connTrustedStr = "Server={0};Trusted_Connection=Yes;Database={1};";

        /// <summary>
        /// Non trusted connection string format
        /// </summary>
        private static string connNonTrustedStr = "Server={0};Trusted_Connection=No;Database={1};User Id={2};Password={3};";

        /// <summary>
        /// Data layer connection string suffix
        /// </summary>
        private static readonly string DataLayerConString = "Integrated Security=True;Connect Timeout=30;Encrypt=False;TrustServerCertificate=False";

        /// <summary>
        /// Update the SSL configuration in Wcf config
        /// </summary>
        /// <param name="authenticationSetting">authenticationSetting</param>
        /// <param name="configFile">config file</param>
        /// <returns>status</returns>
        public static bool UpdateSSLSettings(string authenticationSetting, string configFile)
        {
            // HTTPS is chosen only when the setting string equals the name of one of the two HTTPS
            // enum members; anything else, null or an unknown name included, takes the plain HTTP
            // path. Any exception, such as a missing file, bad XML or a missing attribute, returns
            // false. Save runs only at the end, so the file is then left unchanged.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Setting the attributes to Normal clears a read-only flag, so the Save at the end
                // can overwrite the file.
                File.SetAttributes(configFile, FileAttributes.Normal);
                xmlDoc.Load(configFile);

                // Each serviceMetadata element gets exactly one of its two get flags set to true,
                // so metadata is served over the scheme in use. GetAuthenticationMode later reads
                // httpsGetEnabled back to report whether SSL is on.
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName("serviceMetadata");
                for (int index = 0; index < nodeList.Count; index++)
                {
                    XmlElement xmlElement = (XmlElement)nodeList[index];
                    if (authenticationSetting == AuthenticationSetting.HTTPSManualLogon.ToString() || authenticationSetting == AuthenticationSetting.HTTPSWindowsAuthentication.ToString())
                    {
                        xmlElement.SetAttribute("httpsGetEnabled", "true");
                        xmlElement.SetAttribute("httpGetEnabled", "false");
                    }
                    else
                    {
                        xmlElement.SetAttribute("httpsGetEnabled", "false");
                        xmlElement.SetAttribute("httpGetEnabled", "true");
                    }
                }

                // Only security elements that carry a mode attribute are changed. Example: for
                // HTTPSManualLogon each such element becomes Transport. For any other setting they
                // become TransportCredentialOnly, except the one under the binding named
                // TransformationServerExternalService_Binding, which is set back to Transport.
                XmlNodeList security = xmlDoc.GetElementsByTagName("security");
                for (int index = 0; index < security.Count; index++)
                {
                    var xmlElement = (XmlElement)security[index];
                    if (xmlElement.HasAttribute("mode"))
                    {
                        if (authenticationSetting == AuthenticationSetting.HTTPSManualLogon.ToString() || authenticationSetting == AuthenticationSetting.HTTPSWindowsAuthentication.ToString())
                        {
                            xmlElement.SetAttribute("mode", "Transport");
                        }
                        else
                        {
                            xmlElement.SetAttribute("mode", "TransportCredentialOnly");
                            // The parent of a non-HTTPS security element must have a name
                            // attribute; without one the lookup yields null, the exception is
                            // caught and the method returns false.
                            if (string.Equals(xmlElement.ParentNode.Attributes["name"].Value, "TransformationServerExternalService_Binding"))
                            {
                                xmlElement.SetAttribute("mode", "Transport");
                            }
                        }
                    }
                }

                // The walk goes customBinding, then each binding inside it, then each binding
                // element. A transport element of the wrong scheme is swapped for one of the
                // scheme that matches the setting.
                XmlNodeList customBinding = xmlDoc.GetElementsByTagName("customBinding");
                for (int customBindingIndex = 0; customBindingIndex < customBinding.Count; customBindingIndex++)
                {
                    for (int bindingIndex = 0; bindingIndex < customBinding[customBindingIndex].ChildNodes.Count; bindingIndex++)
                    {
                        for (int bindingElementIndex = 0; bindingElementIndex < customBinding[customBindingIndex].ChildNodes[bindingIndex].ChildNodes.Count; bindingElementIndex++)
                        {
                            if (authenticationSetting == AuthenticationSetting.HTTPSManualLogon.ToString() || authenticationSetting == AuthenticationSetting.HTTPSWindowsAuthentication.ToString())
                            {
                                if (customBinding[customBindingIndex].ChildNodes[bindingIndex].ChildNodes[bindingElementIndex].Name ==
                                    "httpTransport")
                                {
                                    // The new element carries only
                                    // authenticationScheme="Anonymous". No other attribute of the
                                    // removed element is copied, and the new one is appended as
                                    // the binding's last child instead of taking the old position.
                                    XmlElement newElement = xmlDoc.CreateElement("httpsTransport");
                                    newElement.SetAttribute("authenticationScheme", "Anonymous");
                                    customBinding[customBindingIndex].ChildNodes[bindingIndex].RemoveChild(
                                        customBinding[customBindingIndex].ChildNodes[bindingIndex].ChildNodes[bindingElementIndex]);
                                    customBinding[customBindingIndex].ChildNodes[bindingIndex].AppendChild(newElement);
                                }
                            }
                            else
                            {
                                if (customBinding[customBindingIndex].ChildNodes[bindingIndex].ChildNodes[bindingElementIndex].Name ==
                                    "httpsTransport")
                                {
                                    XmlElement newElement = xmlDoc.CreateElement("httpTransport");
                                    newElement.SetAttribute("authenticationScheme", "Anonymous");
                                    customBinding[customBindingIndex].ChildNodes[bindingIndex].RemoveChild(
                                        customBinding[customBindingIndex].ChildNodes[bindingIndex].ChildNodes[bindingElementIndex]);
                                    customBinding[customBindingIndex].ChildNodes[bindingIndex].AppendChild(newElement);
                                }
                            }
                        }
                    }
                }

                // Only the two signing-integration bindings are touched. Every binding element in
                // the file must have a name attribute, or the lookup throws and the method returns
                // false without saving.
                XmlNodeList bindingNode = xmlDoc.GetElementsByTagName("binding");
                for (int index = 0; index < bindingNode.Count; index++)
                {
                    XmlElement xmlElement = (XmlElement)bindingNode[index];
                    if (string.Equals(((XmlElement)bindingNode[index]).Attributes["name"].Value, "BasicHttpBinding_SigningIntegrationService") || string.Equals(((XmlElement)bindingNode[index]).Attributes["name"].Value, "WebHttpBinding_SigningIntegrationService"))
                    {
                        if (authenticationSetting == AuthenticationSetting.HTTPSManualLogon.ToString() || authenticationSetting == AuthenticationSetting.HTTPSWindowsAuthentication.ToString())
                        {
                            // An existing security element is reused, and its first transport
                            // child is edited. A security element with no transport child makes
                            // that lookup null, and the call fails with false. When there is no
                            // security element, a new security/transport pair is built and
                            // appended to the binding.
                            bool removeSecurityElement = xmlElement.GetElementsByTagName("security").Count != 0;
                            var securityElement = removeSecurityElement
                                ? (XmlElement)xmlElement.GetElementsByTagName("security")[0]
                                : xmlDoc.CreateElement("security");
                            securityElement.SetAttribute("mode", "Transport");
                            var transportElement = removeSecurityElement
                                ? (XmlElement)securityElement.GetElementsByTagName("transport")[0]
                                : xmlDoc.CreateElement("transport");
                            transportElement.SetAttribute("clientCredentialType", "None");
                            if (!removeSecurityElement)
                            {
                                securityElement.AppendChild(transportElement);
                                xmlElement.AppendChild(securityElement);
                            }
                        }
                        else
                        {
                            // GetElementsByTagName returns a live list, so each RemoveChild
                            // shrinks Count and index 0 always points at the next remaining
                            // security element. The loop ends when none remain.
                            XmlNodeList security1 = xmlElement.GetElementsByTagName("security");
                            var j = 0;
                            while (j < security1.Count)
                            {
                                xmlElement.RemoveChild(security1[j]);
                            }
                        }
                    }
                }

                // All four passes edit the same in-memory document, so the file is written once
                // with every change or not at all.
                xmlDoc.Save(configFile);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Update the config with the authentication mode
        /// </summary>
        /// <param name="authenticationMode">authenticationMode</param>
        /// <param name="configFile">config file</param>
        /// <returns>status</returns>
        public static bool UpdateWebconfigOPAuthenticationMode(string authenticationMode, string configFile)
        {
            try
            {
                // The requested mode maps to a clientCredentialType: Anonymous gives None, and any
                // other value, null included, gives Windows.
                string selection = string.Empty;
                if (authenticationMode == AuthenticationMode.Anonymous.ToString())
                {
                    selection = "None";
                }
                else
                {
                    selection = "Windows";
                }

                XmlDocument xmlDoc = new XmlDocument();
                File.SetAttributes(configFile, FileAttributes.Normal);
                xmlDoc.Load(configFile);

                // Security elements under the five named bindings keep their own credential type,
                // and GetAuthenticationMode skips the same five names, so what is written here is
                // what that method reads back. A parent that has attributes but no name attribute
                // throws, and the method returns false without saving.
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName("security");
                for (int index = 0; index < nodeList.Count; index++)
                {
                    XmlElement xmlParentElement = (XmlElement)nodeList[index];
                    if (xmlParentElement != null && xmlParentElement.ParentNode != null && xmlParentElement.ParentNode.Attributes.Count > 0 && xmlParentElement.ParentNode.Attributes["name"].Value != "BasicHttpBinding_ExchangeNotificationService"
                        && xmlParentElement.ParentNode.Attributes["name"].Value != "BasicHttpStreamingBinding_Service"
                        && xmlParentElement.ParentNode.Attributes["name"].Value != "BasicHttpBinding_DeviceManagerService"
                        && xmlParentElement.ParentNode.Attributes["name"].Value != "WebHttpBinding_DeviceManagerService"
                        && xmlParentElement.ParentNode.Attributes["name"].Value != "TransformationServerExternalService_Binding"
                        && xmlParentElement.HasAttribute("mode"))
                    {
                        // Each child of a matching security element, such as transport or message,
                        // gets the same clientCredentialType. The children must all be elements; a
                        // comment node fails the cast and aborts the update.
                        XmlNodeList childNodes = xmlParentElement.ChildNodes;
                        for (int nodeIndex = 0; nodeIndex < childNodes.Count; nodeIndex++)
                        {
                            ((XmlElement)childNodes[nodeIndex]).SetAttribute("clientCredentialType", selection);
                        }
                    }
                }

                xmlDoc.Save(configFile);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Get Previous Version Product Info
        /// </summary>
        /// <returns>InstallTypeEntity</returns>
        public static InstallTypeEntity GetPreviousVersionProductInfo()
        {
            InstallTypeEntity installerInfo;
            RegistryKey registrySubKey;
            try
            {
                installerInfo = null;
                // Each subkey name under the uninstall key is compared with the ProductID of every
                // known previous product. The break leaves only the inner loop, so the scan goes
                // on and a later matching subkey overwrites an earlier one; null is returned when
                // none match. If the uninstall key cannot be opened, OpenSubKey gives null and the
                // enumeration throws to the caller.
                using (registrySubKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey))
                {
                    foreach (string productID in registrySubKey.GetSubKeyNames())
                    {
                        foreach (var item in ProductInfo.PreviousProductInfo)
                        {
                            if (productID == item.ProductID)
                            {
                                installerInfo = item;
                                break;
                            }
                        }
                    }
                }

                return installerInfo;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get Authentication Mode
        /// </summary>
        /// <param name="authenticationInfo">authenticationInfo</param>
        /// <param name="configFilePath">configFilePath</param>
        public static void GetAuthenticationMode(AuthenticationInfo authenticationInfo, string configFilePath)
        {
            try
            {
                // A null info object or an empty path makes the call do nothing. SslEnabled is
                // only ever set to true here, so a true already set by the caller survives a file
                // without HTTPS metadata.
                if (authenticationInfo != null && !string.IsNullOrEmpty(configFilePath))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    File.SetAttributes(configFilePath, FileAttributes.Normal);
                    xmlDoc.Load(configFilePath);

                    XmlNodeList nodeList = xmlDoc.GetElementsByTagName("serviceMetadata");
                    for (int index = 0; index < nodeList.Count; index++)
                    {
                        var isSSLEnabled = ((XmlElement)nodeList[index]).GetAttribute("httpsGetEnabled");
                        // Convert.ToBoolean accepts "true" and "false" in any case. Other text
                        // throws FormatException, which is rethrown to the caller.
                        if (!string.IsNullOrEmpty(isSSLEnabled) && Convert.ToBoolean(isSSLEnabled, CultureInfo.InvariantCulture))
                        {
                            authenticationInfo.SslEnabled = true;
                            break;
                        }
                    }

                    // Anonymous is the default result. The first child of a non-excluded security
                    // element whose clientCredentialType equals Windows, ignoring case, switches
                    // the result to Windows and ends the method. Example: a transport child with
                    // clientCredentialType="windows" yields Windows.
                    authenticationInfo.AuthenticationMode = AuthenticationMode.Anonymous;
                    XmlNodeList nodeList1 = xmlDoc.GetElementsByTagName("security");
                    for (int index = 0; index < nodeList1.Count; index++)
                    {
                        XmlElement xmlParentElement = (XmlElement)nodeList1[index];
                        if (xmlParentElement != null && xmlParentElement.ParentNode != null && xmlParentElement.ParentNode.Attributes.Count > 0 && ((XmlElement)nodeList1[index]).HasAttribute("mode")
                            && xmlParentElement.ParentNode.Attributes["name"].Value != "BasicHttpBinding_ExchangeNotificationService"
                            && xmlParentElement.ParentNode.Attributes["name"].Value != "BasicHttpStreamingBinding_Service"
                            && xmlParentElement.ParentNode.Attributes["name"].Value != "BasicHttpBinding_DeviceManagerService"
                            && xmlParentElement.ParentNode.Attributes["name"].Value != "WebHttpBinding_DeviceManagerService"
                            && xmlParentElement.ParentNode.Attributes["name"].Value != "TransformationServerExternalService_Binding")
                        {
                            XmlNodeList childNodes = ((XmlElement)nodeList1[index]).ChildNodes;
                            for (int childIndex = 0; childIndex < childNodes.Count; childIndex++)
                            {
                                var authenticationModeSecurity =
                                    ((XmlElement)childNodes[childIndex]).GetAttribute("clientCredentialType");
                                if (string.Compare(authenticationModeSecurity, "Windows", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    authenticationInfo.AuthenticationMode = AuthenticationMode.Windows;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Get Data Layer Connection string
        /// </summary>
        /// <param name="dataSource">dataSource</param>
        /// <returns>connectionString</returns>
        public static string GetDataLayerConnectionString(string dataSource)
        {
            // The helper loads the stored settings into xmlDoc and returns the second child of the
            // first Common_Settings element. On any read failure it returns null, which yields an
            // empty string here.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode commonSettingsNode = ReadDatalayerConnectionString(xmlDoc, dataSource);
            string connectionString = string.Empty;
            try
            {
                if (commonSettingsNode != null)
                {
                    // The connection string is taken from the node's first attribute, so the
                    // attribute order in the stored XML matters.
                    connectionString = commonSettingsNode.Attributes[0].Value;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return connectionString;
        }

        /// <summary>
        /// Read Data Layer Connection
        /// </summary>
        /// <param name="configSettings">config Settings</param>
        /// <param name="dataSource">data Source</param>
        /// <returns>xmlDOc</returns>
        public static XmlDocument ReadDataLayerConnection(ConfigurationUtilitySettings configSettings, string dataSource)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The returned node belongs to xmlDoc, so changing its attribute changes the document
            // this method returns. When the read fails, the document is returned as loaded,
            // possibly with no root, for UpdateDataLayerConnectionString to check.
            XmlNode commonSettingsNode = ReadDatalayerConnectionString(xmlDoc, dataSource);

            try
            {
                if (commonSettingsNode != null)
                {
                    // Example: Windows authentication, server SQL01, database Main gives
                    // "Server=SQL01;Trusted_Connection=Yes;Database=Main;" plus the suffix. After
                    // the replacements this becomes ";Data Source=SQL01;Initial
                    // Catalog=Main;Integrated Security=True;Connect
                    // Timeout=30;Encrypt=False;TrustServerCertificate=False".
                    string connectionString = GetConnectionString(configSettings.CommonSettings.DataLayer) + DataLayerConString;
                    connectionString = connectionString.Replace("Server=", ";Data Source=").Replace("Database", "Initial Catalog").Replace("Trusted_Connection=Yes;", string.Empty);
                    // For a SQL login the text keeps "Trusted_Connection=No;" and adds User Id and
                    // Password after Initial Catalog. This check then turns Integrated Security to
                    // False, so the stored string uses the credentials.
                    if (connectionString.ToUpperInvariant().Contains("TRUSTED_CONNECTION=NO"))
                    {
                        connectionString = connectionString.Replace("Integrated Security=True",
                                                                    "Integrated Security=False");
                    }

                    // Only the node's first attribute is overwritten; every other part of the
                    // settings document keeps the value read from the database.
                    commonSettingsNode.Attributes[0].Value = connectionString;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return xmlDoc;
        }

        /// <summary>
        /// Update DataLayer connection string
        /// </summary>
        /// <param name="configSettings">Configuration Settings</param>
        /// <param name="dataSource">dataSource</param>
        /// <returns>status</returns>
        public static bool UpdateDataLayerConnectionString(ConfigurationUtilitySettings configSettings, string dataSource)
        {
            // The stored settings are read and rewritten in full. If the read fails, the document
            // stays empty and nothing is written.
            var connectionXml = ReadDataLayerConnection(configSettings, dataSource);
            if (connectionXml.DocumentElement == null)
            {
                configSettings.IsAuthorised = false;
                return false;
            }

            try
            {
                // dataSource is a full connection string to the settings database. This write
                // opens a second connection, separate from the one the read used.
                using (var sqlCon = new SqlConnection(dataSource))
                {
                    using (var sqlCommand = sqlCon.CreateCommand())
                    {
                        sqlCommand.CommandTimeout = 90;
                        sqlCon.Open();
                        var transformationSchemaName = Constants.DefaultSchemaName;
                        // The UPDATE has no WHERE clause, so every row of SERVER_DATA receives the
                        // same document. The XML travels as a typed Xml parameter, and the schema
                        // name comes from a constant.
                        string strQuery = "UPDATE " + transformationSchemaName +
                                             ".SERVER_DATA SET CEBPM_SETTINGS=@XMLDOC";
                        sqlCommand.Parameters.Add("@XMLDOC", SqlDbType.Xml);
                        sqlCommand.Parameters["@XMLDOC"].Value = connectionXml.InnerXml;

                        sqlCommand.CommandText = strQuery;
                        sqlCommand.ExecuteNonQuery();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // On any database error the failure is logged, IsAuthorised is cleared and false
                // is returned; no exception reaches the caller.
                ExceptionLogger.WriteToLogFile("Error occured while updating the data layer connection string to the database.", ex);
                configSettings.IsAuthorised = false;
                return false;
            }
        }

        /// <summary>
        /// Get Connection String
        /// </summary>
        /// <param name="databaseEntity">databaseEntity</param>
        /// <returns>connectionString</returns>
        public static string GetConnectionString(DatabaseEntity databaseEntity)
        {
            // Example: server SQL01, database Main with Windows authentication gives
            // "Server=SQL01;Trusted_Connection=Yes;Database=Main;". A SQL login adds User Id and
            // Password from Security. A null entity gives an empty string; Security must be set
            // whenever the entity is.
            if (databaseEntity != null)
            {
                string connectionString = string.Empty;
                if (databaseEntity.Security.WindowsAuthentication)
                {
                    connectionString = string.Format(CultureInfo.InvariantCulture, connTrustedStr, databaseEntity.Server, databaseEntity.DatabaseName);
                }
                else
                {
                    connectionString = string.Format(CultureInfo.InvariantCulture, connNonTrustedStr, databaseEntity.Server, databaseEntity.DatabaseName, databaseEntity.Security.UserName, databaseEntity.Security.Password);
                }

                return connectionString;
            }

            return string.Empty;
        }

        /// <summary>
        /// Get Numeric value
        /// </summary>
        /// <param name="value">string value</param>
        /// <returns>int value</returns>
        public static int GetNumericValue(string value)
        {
            // Null or empty gives 0 and "42" gives 42. Text that is not an integer throws
            // FormatException, and values outside the Int32 range throw OverflowException.
            int numericValue = 0;
            if (!string.IsNullOrEmpty(value))
            {
                numericValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }

            return numericValue;
        }

        /// <summary>
        /// Get the success message based on the install type
        /// </summary>
        /// <param name="installationConfiguration">installationConfiguration</param>
        /// <returns>Success Message</returns>
        public static string GetSuccessMessageBasedOnInstallType(InstallConfiguration installationConfiguration)
        {
            // The generic message is the result for a null configuration and for any install type
            // not listed in the switch.
            string message = ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_CONFIG_SUCCESS");
            if (installationConfiguration != null)
            {
                switch (installationConfiguration.InstallationType)
                {
                    case InstallType.WebServer:
                        message = ResourceHelper.GetText(Constants.ResourceFileName, "WEB_SERVER_UPDATE_CONFIG_SUCCESS");
                        break;
                    case InstallType.ApplicationServer:
                    case InstallType.Both:
                        // Example: ApplicationServer with the transformation server installed
                        // picks TA_WITH_TS_UPDATE_CONFIG_SUCCESS. If the installed type is also
                        // OPMTWithTMS or OPMTWithoutTMS, TA_OPMT_WITH_TS_UPDATE_CONFIG_SUCCESS
                        // replaces it.
                        var resourceText = installationConfiguration.IsTransformationServerInstalled
                                                   ? "TA_WITH_TS_UPDATE_CONFIG_SUCCESS"
                                                   : "TA_UPDATE_CONFIG_SUCCESS";
                        message = ResourceHelper.GetText(Constants.ResourceFileName, resourceText);
                        if (installationConfiguration.InstalledKTAType == InstalledKTAType.OPMTWithTMS
                            || installationConfiguration.InstalledKTAType == InstalledKTAType.OPMTWithoutTMS)
                        {
                            resourceText = installationConfiguration.IsTransformationServerInstalled
                                               ? "TA_OPMT_WITH_TS_UPDATE_CONFIG_SUCCESS"
                                               : "TA_OPMT_UPDATE_CONFIG_SUCCESS";
                            message = ResourceHelper.GetText(Constants.ResourceFileName, resourceText);
                        }

                        break;
                    case InstallType.RTTS:
                    case InstallType.TransformationServer:
                        message = ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_TS_CONFIG_SUCCESS");
                        break;
                }
            }

            return message;
        }

        /// <summary>
        /// Stop all the services before running the config utility
        /// </summary>
        public static void StopServices()
        {
            // Each StopService call waits until its service reports Stopped before the next one
            // starts. Services that are not installed are skipped without a message.
            StopService(Constants.CoreWorkerServiceName);
            StopService(Constants.StreamingServiceName);
            StopService(Constants.ExportWorkerServiceName);
            StopService(Constants.TransformationServerServiceName);
            StopService(Constants.ReportingServiceName);

            // The process checks then poll every 1000 ms until no process with the given name
            // remains. There is no upper bound, so the method returns only after all five process
            // names are gone.
            CheckForRunningProcesses(Constants.StreamingServiceProcessName, 1000);
            CheckForRunningProcesses(Constants.WorkerServiceProcessName, 1000);
            CheckForRunningProcesses(Constants.ExportWorkerServiceProcessName, 1000);
            CheckForRunningProcesses(Constants.CPUServerProcessName, 1000);
            CheckForRunningProcesses(Constants.ReportingServiceProcessName, 1000);
        }

        /// <summary>
        /// Restart all the services after running Config utility.
        /// </summary>
        public static void RestartServices()
        {
            // StartService stops a running service before starting it, so each call here acts as a
            // restart. Services that are not installed are skipped.
            StartService(Constants.CoreWorkerServiceName);
            StartService(Constants.ExportWorkerServiceName);
            StartService(Constants.StreamingServiceName);
            StartService(Constants.TransformationServerServiceName);
            StartService(Constants.ReportingServiceName);
        }

        /// <summary>
        /// Create List of config to be taken for backup when choosing for core worker
        /// </summary>
        /// <param name="installConfiguration">Install configuration object</param>
        /// <returns>list of config files that needs for backup</returns>
        public static List<string> GetConfigsToUpdateForCoreWorker(InstallConfiguration installConfiguration)
        {
            List<string> configsToUpdate = new List<string>();
            // Paths are built by plain concatenation, so InstallLocationKTA must end with a path
            // separator for the literal "CoreWorkerService\\..." below to land inside it.
            configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreWorkerConfigFilePath);
            configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.WebExecutorConfigFilePath);
            configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreExecutorConfigFilePath);
            configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreExportServiceConfigFilePath);
            // The export worker host config joins the list only if the file exists on disk. The
            // four constant paths are added whether or not their files exist.
            if (File.Exists(installConfiguration.InstallLocationKTA + "CoreWorkerService\\DalsaTix.Core.ExportWorker.Host.exe.config"))
            {
                configsToUpdate.Add(installConfiguration.InstallLocationKTA + "CoreWorkerService\\DalsaTix.Core.ExportWorker.Host.exe.config");
            }

            return configsToUpdate;
        }

        /// <summary>
        /// Create List of config to be taken for backup when choosing for export worker
        /// </summary>
        /// <param name="installConfiguration">Install configuration object</param>
        /// <returns>list of config files that needs for backup</returns>
        public static List<string> GetConfigsToUpdateForExportWorker(InstallConfiguration installConfiguration)
        {
            List<string> configsToUpdate = new List<string>();
            // The same rule holds here: the two constant paths are always added, and the host
            // config only when its file is present.
            configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.WebExportConnectorConfigFilePath);
            configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreExportServiceConfigFilePath);
            if (File.Exists(installConfiguration.InstallLocationKTA + "CoreWorkerService\\DalsaTix.Core.ExportWorker.Host.exe.config"))
            {
                configsToUpdate.Add(installConfiguration.InstallLocationKTA + "CoreWorkerService\\DalsaTix.Core.ExportWorker.Host.exe.config");
            }

            return configsToUpdate;
        }

        /// <summary>
        /// Create List of config to be taken for backup (updated for all the core worker, export worker, executor, web and core service)
        /// </summary>
        /// <param name="installConfiguration">Install configuration object</param>
        /// <returns>list of config files that needs for backup</returns>
        public static List<string> GetConfigsToUpdateForCommon(InstallConfiguration installConfiguration)
        {
            List<string> configsToUpdate = new List<string>();
            // Example: install type Both, with the core worker installed and the export worker
            // not, and no transformation or reporting server, yields six paths: web, web
            // streaming, web executor, core worker, core streaming and core executor. RTTS or
            // TransformationServer get the web config plus any optional server configs that are
            // flagged.
            configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.WebConfigFilePath);
            if (installConfiguration.InstallationType == InstallType.WebServer || installConfiguration.InstallationType == InstallType.Both)
            {
                configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.WebStreamingServiceConfigFilePath);
                configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.WebExecutorConfigFilePath);
            }

            if (installConfiguration.InstallationType == InstallType.ApplicationServer || installConfiguration.InstallationType == InstallType.Both)
            {
                if (installConfiguration.IsCoreworkerServiceInstalled)
                {
                    configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreWorkerConfigFilePath);
                }

                if (installConfiguration.IsExportworkerServiceInstalled)
                {
                    configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreExportServiceConfigFilePath);
                }

                configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreStreamingServiceConfigFilePath);
                configsToUpdate.Add(installConfiguration.InstallLocationKTA + Constants.CoreExecutorConfigFilePath);
            }

            if (installConfiguration.IsTransformationServerInstalled)
            {
                // The transformation and reporting configs are built from their own install roots,
                // not from InstallLocationKTA.
                configsToUpdate.Add(installConfiguration.InstallLocationTS + Constants.TransformationServerConfigFilePath);
            }

            if (installConfiguration.IsReportingServerInstalled)
            {
                configsToUpdate.Add(installConfiguration.InstallLocationReporting + Constants.ReportingServiceConfigFilePath);
            }

            return configsToUpdate;
        }

        /// <summary>
        /// check if service is installed
        /// </summary>
        /// <param name="servicename">name of the service</param>
        /// <returns>true - if service is installed</returns>
        public static bool GetInstalledServiceInfo(string servicename)
        {
            // The match is on ServiceName with ordinal, case-sensitive equality, so a display name
            // or a name in different casing reports the service as not installed.
            ServiceController myService = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == servicename);

            if (myService == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Start the application pool
        /// </summary>
        /// <returns>boolean value: result of pool start</returns>
        public static bool StartPool()
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    // The two target applications are identified as the root site plus "/" plus
                    // each alias, and each application's ToString text is compared against them.
                    string webAppRootURL = GetRootWebSite();
                    var applicationsToStart = new string[]
                        {
                            webAppRootURL + "/" + Constants.WebShareAliasName,
                            webAppRootURL + "/" + Constants.TenantManagementWebShareAliasName
                        };

                    foreach (Site site in serverManager.Sites)
                    {
                        foreach (var application in site.Applications)
                        {
                            if (applicationsToStart.Contains(application.ToString()))
                            {
                                var ktaPool = serverManager.ApplicationPools[application.ApplicationPoolName];
                                // Only stopped pools are started, each followed by a fixed
                                // five-second pause. Any exception, such as a missing pool entry,
                                // makes the method return false.
                                if (ktaPool.State == ObjectState.Stopped)
                                {
                                    ktaPool.Start();
                                    Thread.Sleep(5000);
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Get Root website name from registry
        /// </summary>
        /// <returns>root web site</returns>
        public static string GetRootWebSite()
        {
            try
            {
                // Constants.DefaultSiteRoot is returned when the registry key is absent. A key
                // that exists without a RootWebsite value throws on ToString, and every exception
                // yields null, not the default.
                var rootWebsite = Constants.DefaultSiteRoot;
                RegistryKey registryKey = Registry.LocalMachine;
                RegistryKey rootWebsiteReg = registryKey.OpenSubKey(
                    Constants.RegistryUninstallKey + ProductInfo.PreviousProductInfo);
                if (rootWebsiteReg != null)
                {
                    rootWebsite = rootWebsiteReg.GetValue("RootWebsite").ToString();
                    rootWebsiteReg.Close();
                    return rootWebsite;
                }

                return rootWebsite;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Get fully qualified domain name
        /// </summary>
        /// <param name="isSslEnabled">ssl status</param>
        /// <returns>URL with port</returns>
        public static string GetFullyQualifiedDomainNameWithPort(bool isSslEnabled)
        {
            // "localhost" survives only if resolving the domain name itself throws.
            string serverWithPort = "localhost";
            try
            {
                serverWithPort = GetFullyQualifiedDomainName();
                Binding bindingConfiguration = null;
                // When the site or a binding for the scheme is missing, the binding is null and
                // the Host access throws. The catch then returns the host name without a port.
                bindingConfiguration = GetBindingConfiguration(isSslEnabled);
                if (!string.IsNullOrEmpty(bindingConfiguration.Host))
                {
                    serverWithPort = bindingConfiguration.Host;
                }

                // Example: host web01 in domain corp.local, with an HTTPS binding on port 443 and
                // no host header, gives "web01.corp.local:443". A binding host header replaces the
                // machine name but keeps the port.
                serverWithPort = serverWithPort + ":" + bindingConfiguration.EndPoint.Port.ToString(CultureInfo.InvariantCulture);
                return serverWithPort;
            }
            catch (Exception)
            {
                return serverWithPort;
            }
        }

        /// <summary>
        /// Get binding configuration
        /// </summary>
        /// <param name="isSslEnabled">ssl status</param>
        /// <returns>Binding Configuration</returns>
        public static Binding GetBindingConfiguration(bool isSslEnabled)
        {
            Binding bindingConfiguration = null;
            string bindingType = Constants.HttpProtocol;
            if (isSslEnabled)
            {
                bindingType = Constants.HttpsProtocol;
            }

            using (ServerManager serverManager = new ServerManager())
            {
                // Only the site whose name equals Constants.DefaultSiteRoot is searched. The
                // result is its first binding of the requested protocol, or null if the site or
                // the binding is missing.
                Site site = serverManager.Sites.FirstOrDefault(s => s.Name == Constants.DefaultSiteRoot);
                if (site != null)
                {
                    BindingCollection bindingCollection = site.Bindings;
                    bindingConfiguration = bindingCollection.Where(b => b.Protocol == bindingType).FirstOrDefault();
                }
            }

            return bindingConfiguration;
        }

        /// <summary>
        /// Change the link target
        /// </summary>
        /// <param name="shortcutFileNames">short cut file names</param>
        /// <param name="isSslEnabled">ssl status</param>
        public static void ChangeLinkTarget(string[] shortcutFileNames, bool isSslEnabled)
        {
            foreach (string shortcutFileName in shortcutFileNames)
            {
                // Each shortcut is handled in its own try block, so a missing or unreadable
                // shortcut is skipped without stopping the rest, and without any log entry.
                try
                {
                    // The Shell automation object is created through COM from a fixed class id.
                    // The shortcut is then looked up by file name inside the directory part of
                    // Constants.shortcutFolder.
                    Shell shell = (Shell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("13709620-C279-11CE-A49E-444553540000")));
                    Folder folder =
                        shell.NameSpace(Path.GetDirectoryName(Constants.shortcutFolder));

                    FolderItem folderItem = folder.Items().Item(Path.GetFileName(shortcutFileName));
                    ShellLinkObject link = (ShellLinkObject)folderItem.GetLink;

                    // Replace old link target with new target
                    link.Path = GetTargetUrl(isSslEnabled, shortcutFileName);
                    // Save writes the new target back into the .lnk file; until then the change
                    // exists only on the COM object.
                    link.Save();
                }
                catch
                {
                }
            }
        }

        private static string GetTargetUrl(bool isSslEnabled, string shortcutFileName)
        {
            string targetUrl = isSslEnabled ? "https://" + GetFullyQualifiedDomainNameWithPort(isSslEnabled) : "http://" + GetFullyQualifiedDomainNameWithPort(isSslEnabled);
            // Matching is exact and case-sensitive on the name as passed, so a name with a path or
            // in different casing gets only the bare base URL.
            switch (shortcutFileName)
            {
                case "Designer.lnk":
                    targetUrl = string.Format(CultureInfo.InvariantCulture, Constants.DesignerHomePage, targetUrl);
                    break;
                case "Workspace.lnk":
                    targetUrl = string.Format(CultureInfo.InvariantCulture, Constants.WorkspaceHomePage, targetUrl);
                    break;
            }

            return targetUrl;
        }

        private static string GetFullyQualifiedDomainName()
        {
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string hostName = Dns.GetHostName();
            string fqdn = string.Empty;
            // Example: host web01 with domain corp.local gives "web01.corp.local". A host name
            // that already contains the domain text, compared case-sensitively, is returned
            // unchanged.
            if (!hostName.Contains(domainName))
            {
                fqdn = hostName + "." + domainName;
            }
            else
            {
                fqdn = hostName;
            }

            return fqdn;
        }

        private static void StartService(string serviceName)
        {
            try
            {
                using (ServiceController service = new ServiceController())
                {
                    service.MachineName = Environment.MachineName;
                    service.ServiceName = serviceName;
                    // A running service is stopped and waited on first, so this method acts as a
                    // restart. WaitForStatus has no timeout here, so a service that never stops
                    // blocks the call.
                    if (service.Status == ServiceControllerStatus.Running)
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped);
                    }

                    // Only a service in the Stopped state is started; one still in a pending state
                    // is left as it is. The start is not waited on.
                    if (service.Status == ServiceControllerStatus.Stopped)
                    {
                        service.Start();
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Win32Exception ex)
            {
                // An InvalidOperationException, as raised for a service that does not exist, is
                // ignored. Win32 errors are logged and not rethrown.
                ExceptionLogger.WriteToLogFile("Error starting Service: " + serviceName, ex);
            }
        }

        private static void StopService(string serviceName)
        {
            try
            {
                using (ServiceController service = new ServiceController())
                {
                    service.MachineName = Environment.MachineName;
                    service.ServiceName = serviceName;
                    if (service.Status == ServiceControllerStatus.Running)
                    {
                        service.Stop();
                    }

                    // The wait runs even when the service was not running. A service that is
                    // already stopped returns at once, while one in a pending state is waited on
                    // with no timeout.
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Win32Exception ex)
            {
                ExceptionLogger.WriteToLogFile("Error stopping Service: " + serviceName, ex);
            }
        }

        private static void CheckForRunningProcesses(string serviceName, int sleepValue)
        {
            // The argument is a process name, not a service name; GetProcessesByName expects it
            // without the .exe extension. The loop has no iteration limit.
            while (CheckForRunningProcess(serviceName))
            {
                Thread.Sleep(sleepValue);
            }
        }

        private static bool CheckForRunningProcess(string processName)
        {
            // Any process with that name counts, whatever session or user it runs under.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(processName);
            if (processes.Length > 0)
            {
                return true;
            }

            return false;
        }

        private static XmlNode ReadDatalayerConnectionString(XmlDocument xmlDoc, string dataSource)
        {
            XmlNode commonSettingsNode = null;
            string commonSettings = string.Empty;
            try
            {
                // Only the first row's CEBPM_SETTINGS value is read. With no rows, the text stays
                // empty, LoadXml throws, the error is logged, and the caller's document is left
                // without a root.
                using (var sqlCon = new SqlConnection(dataSource))
                {
                    using (var sqlCommand = sqlCon.CreateCommand())
                    {
                        sqlCommand.CommandTimeout = 90;
                        sqlCon.Open();
                        var transformationSchemaName = Constants.DefaultSchemaName;
                        string strQuery = string.Format(CultureInfo.InvariantCulture, "SELECT CEBPM_SETTINGS FROM " + transformationSchemaName + ".SERVER_DATA");

                        sqlCommand.CommandText = strQuery;
                        SqlDataReader rdr = sqlCommand.ExecuteReader();
                        if (rdr.Read())
                        {
                            commonSettings = rdr.GetString(0).Trim();
                        }
                    }
                }

                // The document is loaded into the caller's XmlDocument so that the returned node
                // stays attached to it and edits to the node show up in that document.
                xmlDoc.LoadXml(commonSettings);
                XmlNodeList commonSettingsList = xmlDoc.GetElementsByTagName("Common_Settings");
                commonSettingsNode = commonSettingsList.Item(0);
                {
                    // The result is the child at index 1 of the first Common_Settings element, and
                    // comment nodes count toward that index. If Common_Settings is absent, the
                    // null dereference is logged and null is returned.
                    commonSettingsList = commonSettingsNode.ChildNodes;
                    commonSettingsNode = commonSettingsList.Item(1);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile("Error occured while reading the data layer connection string", ex);
            }

            return commonSettingsNode;
        }

        /// <summary>
        /// Read the configuration
        /// </summary>
        /// <param name="configFile">config file</param>
        /// <returns>jobThreadPools</returns>
        public static ThreadPoolCollection ReadThreadpools(string configFile)
        {
            // Each child of each JobThreadPools element becomes one ThreadPool, in document order.
            // Every child must be an element, and Id and Size must parse as integers; a missing or
            // non-numeric value throws FormatException to the caller.
            ThreadPoolCollection jobThreadPools = new ThreadPoolCollection();
            XmlDocument xmlDoc = new XmlDocument();
            File.SetAttributes(configFile, FileAttributes.Normal);
            xmlDoc.Load(configFile);
            XmlNodeList nodeList = xmlDoc.GetElementsByTagName("JobThreadPools");
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNodeList childNodes = ((XmlElement)nodeList[i]).ChildNodes;
                for (int j = 0; j < childNodes.Count; j++)
                {
                    ThreadPool poolItem = new ThreadPool();
                    poolItem.Id = Convert.ToInt32(((XmlElement)childNodes[j]).GetAttribute("Id"), CultureInfo.InvariantCulture);
                    poolItem.Size = Convert.ToInt32(((XmlElement)childNodes[j]).GetAttribute("Size"), CultureInfo.InvariantCulture);
                    poolItem.WorkerTasks = ((XmlElement)childNodes[j]).GetAttribute("WorkerTasks");
                    jobThreadPools.Add(poolItem);
                }
            }

            return jobThreadPools;
        }

        /// <summary>
        /// Write thread pool collection
        /// </summary>
        /// <param name="jobThreadPools">thread pools</param>
        /// <param name="configFile">config file</param>
        public static void WriteThreadPoolCollection(ThreadPoolCollection jobThreadPools, string configFile)
        {
            // A null collection leaves the file untouched. RemoveAll clears all children and
            // attributes of the first JobThreadPools element, then one add element per pool is
            // appended in collection order. When no such element exists, the file is still saved
            // with its content unchanged.
            if (jobThreadPools != null)
            {
                XmlDocument xmlDoc = new XmlDocument();
                File.SetAttributes(configFile, FileAttributes.Normal);
                xmlDoc.Load(configFile);
                XmlNode node = xmlDoc.SelectSingleNode("//JobThreadPools");

                if (node != null)
                {
                    node.RemoveAll();
                    foreach (ThreadPool pool in jobThreadPools)
                    {
                        XmlStringToXmlNode(xmlDoc, pool);
                    }
                }

                xmlDoc.Save(configFile);
            }
        }

        private static void XmlStringToXmlNode(XmlDocument xDoc, ThreadPool threadPool)
        {
            // The first JobThreadPools element is found again on each call, which is the one the
            // writer just cleared. Example: a pool with Id 2, Size 5 and WorkerTasks "Export"
            // produces an add element with Id="2", Size="5" and WorkerTasks="Export", the shape
            // ReadThreadpools reads back.
            XmlElement xemp = (XmlElement)xDoc.SelectSingleNode("//JobThreadPools");
            XmlElement xe1 = xDoc.CreateElement("add");
            xe1.SetAttribute("Id", Convert.ToString(threadPool.Id, CultureInfo.InvariantCulture).Trim());
            xe1.SetAttribute("Size", Convert.ToString(threadPool.Size, CultureInfo.InvariantCulture).Trim());
            xe1.SetAttribute("WorkerTasks", threadPool.WorkerTasks.ToString().Trim());
            xemp.AppendChild(xe1);
        }

        /// <summary>
        /// Check for the presence of SQL Server 2008 or SQL Server 2012 in the system
        /// </summary>
        /// <returns>true - Atleast one of the client tools is installed. false - SQL Server Client tools not installed.</returns>
        public static bool CheckForClientTools()
        {
            var availableSQLClientTools = false;

            try
            {
                // The SQLNCLI10 check runs first, and the SQLNCLI11 check runs only if it fails;
                // either one being present gives true.
                if (CheckForSql2008ClientTools())
                {
                    availableSQLClientTools = true;
                }
                else if (CheckForSql2012ClientTools())
                {
                    availableSQLClientTools = true;
                }
            }
            catch
            {
                availableSQLClientTools = false;
            }

            return availableSQLClientTools;
        }

        /// <summary>
        /// Check for the presence of SQL Server 2008 client tools in the system
        /// </summary>
        /// <returns>true - SQL Server 2008 client tools are installed. false - not installed.</returns>
        public static bool CheckForSql2008ClientTools()
        {
            var sqlKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\SQLNCLI10\CurrentVersion";
            var sqlExist = false;

            try
            {
                // Presence means the CurrentVersion key under SQLNCLI10 exists and has a Version
                // value; the content of that value is not checked. Any registry error counts as
                // absent.
                var regKey = Registry.LocalMachine.OpenSubKey(sqlKey);
                if (regKey != null && regKey.GetValue("Version") != null)
                {
                    sqlExist = true;
                }
            }
            catch
            {
                sqlExist = false;
            }

            return sqlExist;
        }

        /// <summary>
        /// Check for the presence of SQL Server 2012 client tools in the system
        /// </summary>
        /// <returns>true - SQL Server 2012 client tools are installed. false - not installed.</returns>
        public static bool CheckForSql2012ClientTools()
        {
            var sqlKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\SQLNCLI11\CurrentVersion";
            var sqlExist = false;

            try
            {
                // The test is the same as the 2008 check but uses the SQLNCLI11 key.
                var regKey = Registry.LocalMachine.OpenSubKey(sqlKey);
                if (regKey != null && regKey.GetValue("Version") != null)
                {
                    sqlExist = true;
                }
            }
            catch
            {
                sqlExist = false;
            }

            return sqlExist;
        }
    }
}
