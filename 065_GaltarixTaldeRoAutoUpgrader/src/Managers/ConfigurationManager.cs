// Ignore Spelling: config, xml

namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    using System;
    using System.Configuration;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.IO;
    using System.Web.Configuration;
    using System.Net;
    using System.Diagnostics;
    using DalsaTix.Common.Logging;

    /// <summary>
    /// ConfigurationManager manager
    /// </summary>
    public static class ConfigurationManager
    {
        // Fields
        private static Configuration configuration;
        private static AppSettingsSection connSection;

        /// <summary>
        /// Method to get the App setting value
        /// </summary>
        /// <param name="appSettingsKey">key paramater</param>
        /// <param name="configPath">config file path</param>
        /// <returns>AppSetting value returns</returns>
        public static string GetAppSettingValue(string appSettingsKey, string configPath)
        {
            try
            {
                string appSettingsValue = string.Empty;

                if (!string.IsNullOrEmpty(configPath) && File.Exists(configPath))
                {
                    configuration = ConfigurationManager.OpenConfigFile(configPath);
                    connSection = (AppSettingsSection)configuration.GetSection("appSettings");

                    if (connSection != null && connSection.Settings != null && connSection.Settings.Count > 0 && connSection.Settings[appSettingsKey] != null)
                    {
                        appSettingsValue = connSection.Settings[appSettingsKey].Value;
                    }
                }
                else
                {
                    Logger.LogMessage("Error getting " + appSettingsKey + " from " + configPath, LogCategory.Error);
                    throw new Exception("Error getting " + appSettingsKey + " from " + configPath);
                }

                return appSettingsValue;
            }
            catch (Exception)
            {
                Logger.LogMessage("Error getting " + appSettingsKey + " from " + configPath, LogCategory.Error);
                throw;
            }
        }

        /// <summary>
        /// WCF bindings has to be configured as given in <code>Context.svc</code> file
        /// of <code>TaldeRo/Services</code> folder.
        /// So far binding is same for both workers and desinger
        /// With HTTP enabled, BasicHttpBinding is meant
        /// With HTTPS enabled, http binding has to be configured specific to that of
        /// out-of-box Context.svc file.
        /// </summary>
        /// <param name="tenantUrl">the tenant URL</param>
        /// <param name="isSSLEnabled">a flag indicating whether SSL is enabled</param>
        /// <returns>a service channel factory</returns>
        public static ChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> CreateCoreWorkerServiceChannelFactory(string tenantUrl, bool isSSLEnabled)
        {
            EndpointAddress workerServiceAddress = SetupEndpointAddress(tenantUrl + "/ServerService.svc");
            return new ChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService>(GetCustomBinding(isSSLEnabled), workerServiceAddress);
        }

        /// <summary>
        /// WCF bindings has to be configured as given in <code>Context.svc</code> file
        /// of <code>TaldeRo/Services</code> folder.
        /// So far binding is same for both workers and desinger
        /// With HTTP enabled, BasicHttpBinding is meant
        /// With HTTPS enabled, http binding has to be configured specific to that of
        /// out-of-box Context.svc file.
        /// </summary>
        /// <param name="tenantUrl">the tenant URL</param>
        /// <param name="isSSLEnabled">a flag indicating whether SSL is enabled</param>
        /// <returns>a channel factory for a service</returns>
        public static ChannelFactory<Agility.Sdk.Model.Interfaces.Services.IServerService> CreateSdkWorkerServiceChannelFactory(string tenantUrl, bool isSSLEnabled)
        {
            EndpointAddress workerServiceAddress = SetupEndpointAddress(tenantUrl + "/ServerService.svc");
            return new ChannelFactory<Agility.Sdk.Model.Interfaces.Services.IServerService>(GetBasicHttpBinding(isSSLEnabled), workerServiceAddress);
        }

        /// <summary>
        /// To verify that SSL/TLS is used, a certificate policy is set for all requests made
        /// by the client
        /// </summary>
        /// <param name="sslEnabled">true if SSL is enabled, false otherwise</param>
        /// <param name="isWindowsAuthentication">true if windows authentication is enabled, false otherwise</param>
        /// <returns>a BasicHttpBinding instance</returns>
        public static BasicHttpBinding GetBasicHttpBinding(bool sslEnabled, bool isWindowsAuthentication = true)
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.ReceiveTimeout = new TimeSpan(10, 10, 0);
            binding.SendTimeout = new TimeSpan(10, 10, 0);
            binding.OpenTimeout = new TimeSpan(10, 10, 0);
            binding.CloseTimeout = new TimeSpan(10, 10, 0);
            binding.MaxBufferPoolSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            binding.ReaderQuotas.MaxDepth = int.MaxValue;
            binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            if (sslEnabled)
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            }

            return binding;
        }

        /// <summary>
        /// To verify that SSL/TLS is used, a certificate policy is set for all requests made
        /// by the client
        /// </summary>
        /// <param name="sslEnabled">true if SSL is enabled, false otherwise</param>
        /// <param name="isWindowsAuthentication">true if windows authentication is enabled, false otherwise</param>
        /// <returns>a CustomBinding instance</returns>
        public static CustomBinding GetCustomBinding(bool sslEnabled, bool isWindowsAuthentication = true)
        {
            CustomBinding binding = new CustomBinding();
            binding.ReceiveTimeout = new TimeSpan(10, 10, 0);
            binding.SendTimeout = new TimeSpan(10, 10, 0);
            binding.OpenTimeout = new TimeSpan(10, 10, 0);
            binding.CloseTimeout = new TimeSpan(10, 10, 0);

            BinaryMessageEncodingBindingElement messageEncodingBindingElement = new BinaryMessageEncodingBindingElement();
            messageEncodingBindingElement.ReaderQuotas.MaxArrayLength = int.MaxValue;
            messageEncodingBindingElement.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            messageEncodingBindingElement.ReaderQuotas.MaxDepth = int.MaxValue;
            messageEncodingBindingElement.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            messageEncodingBindingElement.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.Elements.Add(messageEncodingBindingElement);
            if (sslEnabled)
            {
                HttpsTransportBindingElement httpsTransportBindingElement = new HttpsTransportBindingElement();

                httpsTransportBindingElement.AuthenticationScheme = isWindowsAuthentication ? System.Net.AuthenticationSchemes.Negotiate : System.Net.AuthenticationSchemes.Anonymous;

                httpsTransportBindingElement.AllowCookies = true;
                httpsTransportBindingElement.MaxBufferPoolSize = int.MaxValue;
                httpsTransportBindingElement.MaxBufferSize = int.MaxValue;
                httpsTransportBindingElement.MaxReceivedMessageSize = int.MaxValue;
                binding.Elements.Add(httpsTransportBindingElement);
            }
            else
            {
                HttpTransportBindingElement httpTransportBindingElement = new HttpTransportBindingElement();
                httpTransportBindingElement.AuthenticationScheme = isWindowsAuthentication ? System.Net.AuthenticationSchemes.Negotiate : System.Net.AuthenticationSchemes.Anonymous;
                httpTransportBindingElement.AllowCookies = true;
                httpTransportBindingElement.MaxBufferPoolSize = int.MaxValue;
                httpTransportBindingElement.MaxBufferSize = int.MaxValue;
                httpTransportBindingElement.MaxReceivedMessageSize = int.MaxValue;
                binding.Elements.Add(httpTransportBindingElement);
            }

            return binding;
        }

        /// <summary>
        /// Invoke the install setup by Process class
        /// </summary>
        /// <param name="fileName">FileName</param>
        /// <param name="arguments">Arguments</param>
        /// <param name="workingDirectory">Working Directory</param>
        /// <param name="wait">Wait for process to complete</param>
        /// <returns>true or false</returns>
        public static bool RunSetupFile(string fileName, string arguments, string workingDirectory, bool wait)
        {
            try
            {
                int exitCode = 0;
                using (Process process = new Process())
                {
                    if (!string.IsNullOrEmpty(workingDirectory))
                    {
                        process.StartInfo.WorkingDirectory = workingDirectory;
                    }

                    process.StartInfo.FileName = fileName;
                    process.StartInfo.Arguments = arguments;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    process.StartInfo.Verb = "runas";
                    process.Start();
                    if (wait)
                    {
                        process.WaitForExit();
                        exitCode = process.ExitCode;
                    }
                }

                if (exitCode == 0 || exitCode == 3010)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error occured while running " + fileName + " upgrader : " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Validates the server certificate, passed as a parameter for ServicePointManager.ServerCertificateValidationCallback
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="cert">certificate</param>
        /// <param name="chain">chain</param>
        /// <param name="error">ssl policy errors</param>
        /// <returns>status</returns>
        public static bool RemoteCertificateValidate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            if (error != System.Net.Security.SslPolicyErrors.None)
            {
                Console.WriteLine("Warning, certificate rejected: " + error);
            }

            return error == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Method to open config file
        /// </summary>
        /// <param name="configPath">File path</param>
        /// <returns>Config file</returns>
        private static Configuration OpenConfigFile(string configPath)
        {
            FileInfo info = new FileInfo(configPath);

            VirtualDirectoryMapping vdm = new VirtualDirectoryMapping(info.DirectoryName, true, info.Name);
            WebConfigurationFileMap map = new WebConfigurationFileMap();
            map.VirtualDirectories.Add("/", vdm);

            return WebConfigurationManager.OpenMappedWebConfiguration(map, "/");
        }

        /// <summary>
        /// Setup EndpointAddress to match the core worker service location.
        /// </summary>
        /// <param name="coreServiceLocation"></param>
        /// <returns>The EndpointAddress this method has configured</returns>
        private static EndpointAddress SetupEndpointAddress(string coreServiceLocation)
        {
            EndpointAddress workerServiceAddress = null;
            if (!string.IsNullOrEmpty(coreServiceLocation))
            {
                if (WebRequest.DefaultWebProxy != null)
                {
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                }

                workerServiceAddress = new EndpointAddress(coreServiceLocation);
            }

            return workerServiceAddress;
        }
    }
}
