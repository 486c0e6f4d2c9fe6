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
    public static class InstallCommon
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
        public static void UpdateAppSettings(string configFileName, string key, string value)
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
    }
}
