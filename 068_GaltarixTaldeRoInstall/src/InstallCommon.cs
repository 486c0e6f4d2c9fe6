using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Xml;
using Galtarix.TaldeRo.Install.Common;
using Microsoft.Win32;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Helpers shared by the install steps: installed services' config files, app settings and
    /// WCF bindings in those files, and version texts.
    /// </summary>
    public static partial class InstallCommon
    {
        /// <summary>
        /// The .config file beside a Windows service's executable (its ImagePath in the service
        /// registry key).
        /// </summary>
        public static string GetServiceExeConfigPath(string serviceName)
        {
            using (RegistryKey serviceKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName))
            {
                object imagePath = serviceKey == null ? null : serviceKey.GetValue("ImagePath");
                if (imagePath == null)
                {
                    return string.Empty;
                }

                string exePath = imagePath.ToString().Trim();
                if (exePath.StartsWith("\"", StringComparison.Ordinal))
                {
                    exePath = exePath.Substring(1, exePath.IndexOf('"', 1) - 1);
                }

                return exePath + ".config";
            }
        }

        /// <summary>
        /// Version text "major.minor.build.revision" as a version info; missing parts are 0.
        /// </summary>
        public static DalsaTix.Core.Model.ProductVersionInfo GetInstalledProductVersionInfo(string productVersion)
        {
            int[] parts = new int[4];
            string[] texts = (productVersion ?? string.Empty).Split('.');
            for (int i = 0; i < parts.Length && i < texts.Length; i++)
            {
                int.TryParse(texts[i], out parts[i]);
            }

            return new DalsaTix.Core.Model.ProductVersionInfo(parts[0], parts[1], parts[2], parts[3]);
        }

        /// <summary>
        /// Sets an appSettings value in a config file, adding the key where it is missing.
        /// </summary>
        public static bool UpdateAppSettings(string configFileName, string key, string value)
        {
            XmlDocument configDocument = new XmlDocument();
            File.SetAttributes(configFileName, FileAttributes.Normal);
            configDocument.Load(configFileName);
            XmlElement appSettings = (XmlElement)configDocument.SelectSingleNode("/configuration/appSettings");
            if (appSettings == null)
            {
                appSettings = configDocument.CreateElement("appSettings");
                configDocument.DocumentElement.AppendChild(appSettings);
            }

            XmlElement setting = (XmlElement)appSettings.SelectSingleNode("add[@key='" + key + "']");
            if (setting == null)
            {
                setting = configDocument.CreateElement("add");
                setting.SetAttribute("key", key);
                appSettings.AppendChild(setting);
            }

            setting.SetAttribute("value", value);
            configDocument.Save(configFileName);
            return true;
        }

        /// <summary>
        /// The HTTP listener scheme that matches a WCF client credential type (None, Windows,
        /// Ntlm, Basic, Digest).
        /// </summary>
        public static AuthenticationSchemes ConvertHttpClientCredentialTypeToAuthenticationSchemes(string credentialType)
        {
            switch (credentialType)
            {
                case "Windows":
                    return AuthenticationSchemes.Negotiate;
                case "Ntlm":
                    return AuthenticationSchemes.Ntlm;
                case "Basic":
                    return AuthenticationSchemes.Basic;
                case "Digest":
                    return AuthenticationSchemes.Digest;
                default:
                    return AuthenticationSchemes.Anonymous;
            }
        }

        /// <summary>
        /// Makes a custom binding's transport https or http as isSSL asks, with the given
        /// authentication scheme; the transport's other attributes are kept.
        /// </summary>
        public static void UpdateCustomBinding(XmlNode binding, bool? isSSL, AuthenticationSchemes authenticationSchemes)
        {
            if (binding == null)
            {
                return;
            }

            XmlNode transport = binding.SelectSingleNode("httpsTransport") ?? binding.SelectSingleNode("httpTransport");
            XmlElement newTransport = binding.OwnerDocument.CreateElement(isSSL == true ? "httpsTransport" : "httpTransport");
            if (transport != null)
            {
                foreach (XmlAttribute attribute in transport.Attributes)
                {
                    newTransport.SetAttribute(attribute.Name, attribute.Value);
                }

                binding.ReplaceChild(newTransport, transport);
            }
            else
            {
                binding.AppendChild(newTransport);
            }

            newTransport.SetAttribute("authenticationScheme", authenticationSchemes.ToString());
        }

        /// <summary>
        /// Starts a program from its folder; when asked to wait, it succeeds only if the program
        /// exits with code 0.
        /// </summary>
        public static bool RunProcess(string exeName, string arguments, string exeFolder, bool waitForExit)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(System.IO.Path.Combine(exeFolder, exeName), arguments);
            startInfo.WorkingDirectory = exeFolder;
            startInfo.UseShellExecute = false;
            using (Process process = Process.Start(startInfo))
            {
                if (!waitForExit)
                {
                    return true;
                }

                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        /// <summary>
        /// An install step's error: a log with the error flag set and the resource text of the
        /// key, formatted with the detail where the text takes one.
        /// </summary>
        public static LoggingEntity RaiseError(string resourceKey, string detail)
        {
            LoggingEntity log = new LoggingEntity();
            string text = ResourceHelper.GetText(Constants.ResourceFileName, resourceKey);
            log.Messages.Add(string.IsNullOrEmpty(detail) ? text : string.Format(System.Globalization.CultureInfo.CurrentCulture, text, detail));
            log.ErrorsOccurred = true;
            return log;
        }

        /// <summary>
        /// The streaming service mode of an install type: web server, application server, or both.
        /// </summary>
        public static string GetInstallType(ConfigurationEntity installData)
        {
            switch (installData.InstallType)
            {
                case AgilityConstants.InstallType.WebServer:
                    return Constants.StreamingServiceWebServerInstall;
                case AgilityConstants.InstallType.ApplicationServer:
                case AgilityConstants.InstallType.OPMTApplicationServer:
                    return Constants.StreamingServiceAppServerInstall;
                default:
                    return Constants.StreamingServiceWebAppServerInstall;
            }
        }

        /// <summary>
        /// The scheme, host and port part of a service URL.
        /// </summary>
        public static string GetPartServiceUrl(string serviceUrl)
        {
            Uri uri = new Uri(serviceUrl);
            return new UriBuilder(uri.Scheme, uri.Host, uri.Port).ToString();
        }

        /// <summary>
        /// The core services location an installed configuration file names; with
        /// <paramref name="partOnly"/> only its scheme, host and port.
        /// </summary>
        public static string GetCoreServicesLocation(ConfigurationEntity installData, string relativeConfigPath, bool partOnly)
        {
            XmlDocument configDocument = new XmlDocument();
            configDocument.Load(installData.InstallDirectory + relativeConfigPath);
            XmlElement setting = (XmlElement)configDocument.SelectSingleNode("/configuration/appSettings/add[@key='" + Constants.CoreServicesLocation + "']");
            string location = setting == null ? string.Empty : setting.GetAttribute("value");
            return partOnly && location.Length > 0 ? GetPartServiceUrl(location) : location;
        }

        /// <summary>
        /// Writes the install's database connection strings, wherever the configuration file
        /// under the install folder names them, and whether the databases use Windows
        /// authentication. The tenant management site takes the master tenant database only.
        /// </summary>
        public static bool UpdateServicesAppConfig(ConfigurationEntity installData, string relativeConfigPath, bool isTenantManagement)
        {
            string configPath = installData.InstallDirectory + relativeConfigPath;
            if (!File.Exists(configPath))
            {
                return false;
            }

            System.Collections.Generic.Dictionary<string, DatabaseEntity> byName = GetConnectionStringDatabases(installData.DatabaseInformation, isTenantManagement);
            try
            {
                XmlDocument configDocument = new XmlDocument();
                File.SetAttributes(configPath, FileAttributes.Normal);
                configDocument.Load(configPath);
                foreach (System.Collections.Generic.KeyValuePair<string, DatabaseEntity> pair in byName)
                {
                    if (pair.Value == null || string.IsNullOrEmpty(pair.Value.DatabaseName))
                    {
                        continue;
                    }

                    string connectionString = AgilityCommon.GetConnectionString(pair.Value, false);
                    XmlElement connection = (XmlElement)configDocument.SelectSingleNode("/configuration/connectionStrings/add[@name='" + pair.Key + "']");
                    if (connection != null)
                    {
                        connection.SetAttribute("connectionString", connectionString);
                    }

                    XmlElement setting = (XmlElement)configDocument.SelectSingleNode("/configuration/appSettings/add[@key='" + pair.Key + "']");
                    if (setting != null)
                    {
                        setting.SetAttribute("value", connectionString);
                    }
                }

                XmlElement windowsAuthentication = (XmlElement)configDocument.SelectSingleNode("/configuration/appSettings/add[@key='" + Constants.IsDatabaseWindowsAuthentication + "']");
                if (windowsAuthentication != null)
                {
                    windowsAuthentication.SetAttribute("value", (installData.IsDatabaseWindowsAuthentication == true).ToString().ToLowerInvariant());
                }

                configDocument.Save(configPath);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// The databases of an install under the connection string names the configuration
        /// files give them; the tenant management site has the master tenant database only.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, DatabaseEntity> GetConnectionStringDatabases(DatabaseEntityCollection databases, bool isTenantManagement)
        {
            System.Collections.Generic.Dictionary<string, DatabaseEntity> byName = new System.Collections.Generic.Dictionary<string, DatabaseEntity>();
            byName[AgilityConstants.MasterTenantDBConnectionString] = databases.MasterTenantDatabase;
            if (!isTenantManagement)
            {
                byName[AgilityConstants.MainDBConnectionString] = databases.Main;
                byName[AgilityConstants.ArchiveDBConnectionString] = databases.FinishedJobs;
                byName[AgilityConstants.AuditDBConnectionString] = databases.Audit;
                byName[AgilityConstants.FormsDBConnectionString] = databases.Forms;
                byName[AgilityConstants.PIDBConnectionString] = databases.ProcessIntelligence;
                byName[AgilityConstants.ReportingMainDBConnectionString] = databases.ReportingAnalytics;
                byName[AgilityConstants.ReportingStagingDBConnectionString] = databases.ReportingStaging;
                byName[AgilityConstants.TenantDBConnectionString] = databases.DataCentreDatabase;
            }

            return byName;
        }

        /// <summary>
        /// Installs the Visual C++ runtime shipped in the setup's VCRunTime folder and waits for
        /// it; a setup without the folder has nothing to install.
        /// </summary>
        public static bool InstallVCRuntime()
        {
            string runtimeFolder = System.Windows.Forms.Application.StartupPath + AgilityConstants.VCRuntimeFolder;
            if (!File.Exists(Path.Combine(runtimeFolder, Constants.Vcredist)))
            {
                return true;
            }

            return RunProcess(Constants.Vcredist, "/install /quiet /norestart", runtimeFolder, true);
        }

        /// <summary>
        /// Whether the site's cookies are sent over HTTPS only.
        /// </summary>
        public static bool UpdateHttpCookies(string configPath, bool sslEnabled)
        {
            return EditConfig(configPath, configDocument =>
            {
                XmlElement systemWeb = GetOrCreateElement(configDocument.DocumentElement, "system.web");
                XmlElement httpCookies = GetOrCreateElement(systemWeb, "httpCookies");
                httpCookies.SetAttribute("httpOnlyCookies", "true");
                httpCookies.SetAttribute("requireSSL", sslEnabled.ToString().ToLowerInvariant());
            });
        }

        /// <summary>
        /// Turns the WCF bindings and client addresses of a configuration file to HTTPS or back
        /// to HTTP, as the install's SSL choice says, keeping each binding's credential type.
        /// </summary>
        public static bool UpdateWebConfigUsingHttps(ConfigurationEntity installData, string configPath)
        {
            bool ssl = installData.SslEnabled;
            return EditConfig(configPath, configDocument =>
            {
                SetBindingSecurity(configDocument, ssl, null);
                foreach (XmlElement endpoint in configDocument.SelectNodes("/configuration/system.serviceModel/client/endpoint[@address]"))
                {
                    endpoint.SetAttribute("address", SwitchScheme(endpoint.GetAttribute("address"), ssl));
                }

                foreach (XmlElement metadata in configDocument.SelectNodes("//serviceMetadata"))
                {
                    if (metadata.HasAttribute("httpGetEnabled") || metadata.HasAttribute("httpsGetEnabled"))
                    {
                        metadata.SetAttribute("httpGetEnabled", (!ssl).ToString().ToLowerInvariant());
                        metadata.SetAttribute("httpsGetEnabled", ssl.ToString().ToLowerInvariant());
                    }
                }
            });
        }

        /// <summary>
        /// Makes the WCF bindings of a configuration file authenticate callers with Windows.
        /// </summary>
        public static bool UpdateConfigForWindowsAuthentication(ConfigurationEntity installData, string configPath)
        {
            bool ssl = installData.SslEnabled;
            return EditConfig(configPath, configDocument => SetBindingSecurity(configDocument, ssl, "Windows"));
        }

        /// <summary>
        /// Makes the WCF bindings of a configuration file accept anonymous callers.
        /// </summary>
        public static bool UpdateWebConfigForAnonymous(string configPath)
        {
            return EditConfig(configPath, configDocument => SetBindingSecurity(configDocument, null, "None"));
        }

        /// <summary>
        /// Points the base addresses of the self-hosted services at this machine's name and
        /// site port, over HTTPS when the install uses SSL.
        /// </summary>
        public static bool UpdateConfigBaseAddresses(ConfigurationEntity installData, string configPath)
        {
            string authority = AgilityCommon.GetFullyQualifiedDomainNameWithPort(installData);
            string scheme = installData.SslEnabled ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
            return EditConfig(configPath, configDocument =>
            {
                foreach (XmlElement baseAddress in configDocument.SelectNodes("//host/baseAddresses/add[@baseAddress]"))
                {
                    Uri current = new Uri(baseAddress.GetAttribute("baseAddress"));
                    baseAddress.SetAttribute("baseAddress", scheme + "://" + authority + current.PathAndQuery);
                }
            });
        }

        /// <summary>
        /// Loads a configuration file, applies an edit and saves it; false when the file is
        /// missing or cannot be read or written.
        /// </summary>
        private static bool EditConfig(string configPath, Action<XmlDocument> edit)
        {
            if (!File.Exists(configPath))
            {
                return false;
            }

            try
            {
                XmlDocument configDocument = new XmlDocument();
                configDocument.PreserveWhitespace = true;
                File.SetAttributes(configPath, FileAttributes.Normal);
                configDocument.Load(configPath);
                edit(configDocument);
                configDocument.Save(configPath);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the security of every HTTP binding: the transport (HTTPS or HTTP; null keeps the
        /// one in place) and the client credential type (null keeps it).
        /// </summary>
        private static void SetBindingSecurity(XmlDocument configDocument, bool? ssl, string credentialType)
        {
            foreach (XmlElement binding in configDocument.SelectNodes("/configuration/system.serviceModel/bindings/*[self::basicHttpBinding or self::webHttpBinding or self::wsHttpBinding]/binding"))
            {
                XmlElement security = GetOrCreateElement(binding, "security");
                XmlElement transport = GetOrCreateElement(security, "transport");
                string credential = credentialType ?? (transport.HasAttribute("clientCredentialType") ? transport.GetAttribute("clientCredentialType") : "None");
                transport.SetAttribute("clientCredentialType", credential);
                bool useSsl = ssl ?? security.GetAttribute("mode") == "Transport";
                security.SetAttribute("mode", useSsl ? "Transport" : credential == "None" ? "None" : "TransportCredentialOnly");
            }

            foreach (XmlElement binding in configDocument.SelectNodes("/configuration/system.serviceModel/bindings/customBinding/binding"))
            {
                XmlElement transport = (XmlElement)(binding.SelectSingleNode("httpsTransport") ?? binding.SelectSingleNode("httpTransport"));
                if (transport == null)
                {
                    continue;
                }

                AuthenticationSchemes scheme = credentialType == null
                    ? (transport.HasAttribute("authenticationScheme") ? (AuthenticationSchemes)Enum.Parse(typeof(AuthenticationSchemes), transport.GetAttribute("authenticationScheme")) : AuthenticationSchemes.Anonymous)
                    : ConvertHttpClientCredentialTypeToAuthenticationSchemes(credentialType);
                UpdateCustomBinding(binding, ssl ?? transport.Name == "httpsTransport", scheme);
            }
        }

        private static string SwitchScheme(string address, bool ssl)
        {
            if (ssl && address.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                return "https://" + address.Substring("http://".Length);
            }

            if (!ssl && address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return "http://" + address.Substring("https://".Length);
            }

            return address;
        }

        private static XmlElement GetOrCreateElement(XmlElement parent, string name)
        {
            XmlElement element = parent.SelectSingleNode(name) as XmlElement;
            if (element == null)
            {
                element = parent.OwnerDocument.CreateElement(name);
                parent.AppendChild(element);
            }

            return element;
        }

        /// <summary>
        /// The deployment type name of a multi-tenant install mode, as the configuration files
        /// and the transformation server setup take it.
        /// </summary>
        public static string SetDeploymentType(ConfigurationEntity installData)
        {
            switch (installData.MultiTenancyInstallMode)
            {
                case AgilityConstants.MultiTenancyInstallMode.Live:
                    return AgilityConstants.LiveDeploymentTypeName;
                case AgilityConstants.MultiTenancyInstallMode.Dev:
                    return AgilityConstants.DevDeploymentTypeName;
                case AgilityConstants.MultiTenancyInstallMode.Production:
                    return AgilityConstants.ProdDeploymentTypeName;
                default:
                    return AgilityConstants.AdditionalDeploymentTypeName;
            }
        }

        /// <summary>
        /// The deployment name: "Production" for the production deployment, else the name given
        /// to the additional deployment.
        /// </summary>
        public static string SetDeploymentTypeName(ConfigurationEntity installData)
        {
            return installData.MultiTenancyInstallMode == AgilityConstants.MultiTenancyInstallMode.Production ? "Production" : installData.AdditionalDeploymentName;
        }

        /// <summary>
        /// Whether this is a new install of the real-time transformation server only.
        /// </summary>
        public static bool IsRTTSCleanInstall(ConfigurationEntity installData)
        {
            return (installData.InstallType == AgilityConstants.InstallType.RTTS || installData.InstallType == AgilityConstants.InstallType.RttsOnly)
                && (installData.InstallAction == AgilityConstants.InstallAction.Install || installData.InstallAction == AgilityConstants.InstallAction.New);
        }

        /// <summary>
        /// Records the errors and warnings of a run in the Application event log and in the log
        /// file of the run in the temporary folder.
        /// </summary>
        public static void AddEventLog(string errorMessages, string warningMessages, ConfigurationEntity installData, string fileName)
        {
            string source = installData != null && installData.IsMultiTenancy ? AgilityConstants.GaltarixTaldeRoMultitenancy : "Galtarix TaldeRo";
            string logText = string.Empty;
            if (!string.IsNullOrEmpty(errorMessages))
            {
                logText += errorMessages + Environment.NewLine;
                WriteEventLogEntry(source, errorMessages, EventLogEntryType.Error);
            }

            if (!string.IsNullOrEmpty(warningMessages))
            {
                logText += warningMessages + Environment.NewLine;
                WriteEventLogEntry(source, warningMessages, EventLogEntryType.Warning);
            }

            if (logText.Length > 0)
            {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), fileName), DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + logText);
            }
        }

        /// <summary>
        /// Writes one entry in the Application event log; where the source cannot be registered
        /// (no administrator rights) the log file alone keeps the message.
        /// </summary>
        private static void WriteEventLogEntry(string source, string message, EventLogEntryType entryType)
        {
            try
            {
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, "Application");
                }

                EventLog.WriteEntry(source, message, entryType);
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Sends the installer log (the BPM trace source) to a file of this name on the user's
        /// desktop, before any step that may log.
        /// </summary>
        public static void SetupLoggerConfigFile(string fileName)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            Directory.CreateDirectory(folder);
            TraceSource source = Galtarix.TA.Logging.TraceLogSources.GetSource("BPM");
            source.Switch.Level = SourceLevels.Information;
            source.Listeners.Add(new TextWriterTraceListener(Path.Combine(folder, fileName)));
            Trace.AutoFlush = true;
        }

        /// <summary>
        /// Accepts a server certificate only when it has no SSL policy errors; a rejection is logged.
        /// </summary>
        public static bool RemoteCertificateValidate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            if (error != System.Net.Security.SslPolicyErrors.None)
            {
                DalsaTix.Common.Logging.Logger.LogMessage("Certificate rejected: " + error, DalsaTix.Common.Logging.LogCategory.Warning);
            }

            return error == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
