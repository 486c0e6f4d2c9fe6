using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The silent install file and the settings of the running setup.
    /// </summary>
    public partial class ConfigurationManager
    {
        /// <summary>
        /// Name of the silent install file in the setup folder, used when the command line names none.
        /// </summary>
        public const string SilentInstallConfigFile = "SilentInstallConfig.xml";

        private static readonly NameValueCollection appSettings = new NameValueCollection(System.Configuration.ConfigurationManager.AppSettings);

        /// <summary>
        /// The setup's app settings, which the install steps can change for the rest of the run
        /// (the connection strings of the databases being installed).
        /// </summary>
        public static NameValueCollection AppSettings
        {
            get { return appSettings; }
        }

        /// <summary>
        /// Loads the silent install file: the .xml file named on the command line, else
        /// SilentInstallConfig.xml of the setup folder.
        /// </summary>
        public XmlDocument ReadSilentInstallXML(string[] parameters)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SilentInstallConfigFile);
            if (parameters != null)
            {
                foreach (string parameter in parameters)
                {
                    string candidate = parameter.Trim('"');
                    if (candidate.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && File.Exists(candidate))
                    {
                        path = candidate;
                    }
                }
            }

            XmlDocument document = new XmlDocument();
            document.Load(path);
            return document;
        }

        /// <summary>
        /// The install data of a silent run: the defaults of the install, then each element of the
        /// silent file under the root set on the property of the same name (nested elements on
        /// the nested entity).
        /// </summary>
        public ConfigurationEntity CreateSilentInstallData(XmlDocument silentInstallXml)
        {
            ConfigurationEntity installData = this.CreateInstallDataDefaultValues(new ConfigurationEntity());
            installData.InstallMode = AgilityConstants.InstallMode.Silent;
            if (silentInstallXml != null && silentInstallXml.DocumentElement != null)
            {
                ApplyElements(installData, silentInstallXml.DocumentElement);
            }

            return installData;
        }

        /// <summary>
        /// The upgrade-only run of an on-premise multi-tenant install reads its upgrade scripts
        /// from the install folder.
        /// </summary>
        public void DefaultScriptValuesForUpgradeOnlyOPMTDatabases(ConfigurationEntity installData)
        {
            installData.DatabaseInformation.ScriptsLocation = installData.InstallDirectory + Constants.ScriptsLocation;
            installData.DatabaseInformation.InstallDatabases = false;
            installData.UpdateDatabases = true;
        }

        private static void ApplyElements(object target, XmlElement parent)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }

                PropertyInfo property = target.GetType().GetProperty(element.LocalName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(string) || type.IsPrimitive || type.IsEnum)
                {
                    if (property.CanWrite && element.InnerText.Length > 0)
                    {
                        object value = type.IsEnum ? Enum.Parse(type, element.InnerText.Trim(), true) : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(element.InnerText.Trim());
                        property.SetValue(target, value, null);
                    }
                }
                else if (type.IsClass && element.HasChildNodes)
                {
                    object child = property.GetValue(target, null);
                    if (child == null && property.CanWrite && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        child = Activator.CreateInstance(type);
                        property.SetValue(target, child, null);
                    }

                    if (child != null)
                    {
                        ApplyElements(child, element);
                    }
                }
            }
        }
    }
}
