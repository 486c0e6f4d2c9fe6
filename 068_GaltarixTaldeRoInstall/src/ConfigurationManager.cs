using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Galtarix.TaldeRo.Install.Common;
using Microsoft.Data.SqlClient;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Reads the product information and the silent install file, and builds the install data
    /// from them.
    /// </summary>
    public partial class ConfigurationManager
    {
        /// <summary>
        /// Gives every database of the install the server, server type and login of one database.
        /// </summary>
        /// <param name="database">The database whose server settings are copied.</param>
        /// <param name="databases">The databases of the install.</param>
        /// <param name="installAction">The action of the run; on an upgrade the databases keep
        /// the server type read from their server.</param>
        /// <returns>The databases with the copied settings.</returns>
        public DatabaseEntityCollection SetAllDatabasesSameServerSettings(DatabaseEntity database, DatabaseEntityCollection databases, AgilityConstants.InstallAction installAction)
        {
            bool keepServerType = installAction == AgilityConstants.InstallAction.Upgrade;
            foreach (DatabaseEntity target in databases)
            {
                if (target == null || ReferenceEquals(target, database))
                {
                    continue;
                }

                target.Server = database.Server;
                if (!keepServerType)
                {
                    target.DatabaseServerType = database.DatabaseServerType;
                }

                target.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
                target.Security.UserName = database.Security.UserName;
                target.Security.Password = database.Security.Password;
                target.Security.AzureActiveDirectoryAuthentication = database.Security.AzureActiveDirectoryAuthentication;
                target.Security.ManagedIdentityName = database.Security.ManagedIdentityName;
                target.Security.ManagedIdentityClientId = database.Security.ManagedIdentityClientId;
            }

            return databases;
        }

        /// <summary>
        /// The install data of a new install: the databases laid out for the edition.
        /// </summary>
        public ConfigurationEntity CreateInstallDataDefaultValues(ConfigurationEntity installData)
        {
            installData = installData ?? new ConfigurationEntity();
            installData.DatabaseInformation = new DatabaseEntityCollection(installData);
            return installData;
        }

        /// <summary>
        /// The install data of an upgrade: the installed product's folder, version and databases.
        /// </summary>
        public ConfigurationEntity CreateUpgradeDefaultValues(ConfigurationEntity installData)
        {
            return this.ReadInstalledValues(installData ?? new ConfigurationEntity());
        }

        /// <summary>
        /// The install data of a hotfix: the installed product's folder, version and databases.
        /// </summary>
        public ConfigurationEntity CreateHotFixInstallDefaultValues(ConfigurationEntity installData)
        {
            return this.ReadInstalledValues(installData ?? new ConfigurationEntity());
        }

        /// <summary>
        /// The install data of an uninstall or repair: the installed product's folder, version
        /// and databases.
        /// </summary>
        public ConfigurationEntity CreateUninstallAndRepairDefaultValues(ConfigurationEntity installData)
        {
            return this.ReadInstalledValues(installData ?? new ConfigurationEntity());
        }

        /// <summary>
        /// Fills the install data from the product's uninstall entry and from the connection
        /// strings of its installed site configuration.
        /// </summary>
        private ConfigurationEntity ReadInstalledValues(ConfigurationEntity installData)
        {
            string installDirectory = WindowsManager.GetInstallLocation().FullName;
            installData.InstallDirectory = installDirectory.EndsWith("\\", StringComparison.Ordinal) ? installDirectory : installDirectory + "\\";
            installData.InstalledProductVersion = WindowsManager.GetDisplayVersionFromRegistry();
            installData.DatabaseInformation = new DatabaseEntityCollection(installData);
            bool isTenantManagement = installData.IsTenantManagementInstall && !installData.IsMultiTenancy;
            string configPath = installData.InstallDirectory + (isTenantManagement ? Constants.TenantManagementWebFolder : Constants.AgilityWebFolder) + Constants.WebConfigFile;
            if (!File.Exists(configPath))
            {
                return installData;
            }

            XmlDocument configDocument = new XmlDocument();
            configDocument.Load(configPath);
            foreach (KeyValuePair<string, DatabaseEntity> pair in InstallCommon.GetConnectionStringDatabases(installData.DatabaseInformation, isTenantManagement))
            {
                XmlElement connection = (XmlElement)configDocument.SelectSingleNode("/configuration/connectionStrings/add[@name='" + pair.Key + "']");
                if (pair.Value == null || connection == null)
                {
                    continue;
                }

                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connection.GetAttribute("connectionString"));
                pair.Value.Server = builder.DataSource;
                pair.Value.DatabaseName = builder.InitialCatalog;
                pair.Value.Security.WindowsAuthentication = builder.IntegratedSecurity;
                pair.Value.Security.UserName = builder.UserID;
                pair.Value.Security.Password = builder.Password;
            }

            DatabaseEntity first = installData.DatabaseInformation.Main ?? installData.DatabaseInformation.MasterTenantDatabase;
            installData.IsDatabaseWindowsAuthentication = first != null && first.Security.WindowsAuthentication;
            return installData;
        }

        /// <summary>
        /// Reads ProductInfo.xml from the setup folder: the ProductInfo element's attributes give
        /// this release, its PreviousProduct and CurrentProduct elements the releases it knows.
        /// </summary>
        public ProductInfoEntity ReadProductInfoXML(string startupPath)
        {
            XElement root = XDocument.Load(Path.Combine(startupPath, "ProductInfo.xml")).Root;
            Func<string, VersionEntity[]> versions = name => root.Elements(name).Select(e => new VersionEntity((string)e.Attribute("ProductID"), (string)e.Attribute("Version"))
            {
                InstallMode = e.Attribute("InstallMode") == null ? AgilityInstallMode.None : (AgilityInstallMode)Enum.Parse(typeof(AgilityInstallMode), (string)e.Attribute("InstallMode"))
            }).ToArray();
            return new ProductInfoEntity
            {
                ProductID = (string)root.Attribute("ProductID"),
                MajorVersion = (int?)root.Attribute("MajorVersion") ?? 0,
                MinorVersion = (int?)root.Attribute("MinorVersion") ?? 0,
                ServicePackVersion = (int?)root.Attribute("ServicePackVersion") ?? 0,
                HotFixVersion = (int?)root.Attribute("HotFixVersion") ?? 0,
                PreviousProductInfo = versions("PreviousProduct"),
                CurrentKTAProductsInfo = versions("CurrentProduct")
            };
        }

        /// <summary>
        /// Makes the product data read from ProductInfo.xml the data every screen and step uses.
        /// </summary>
        public void SetupProductInfoData(ProductInfoEntity productInfoEntity)
        {
            ProductInfo.ProductID = productInfoEntity.ProductID;
            ProductInfo.MajorVersion = productInfoEntity.MajorVersion;
            ProductInfo.MinorVersion = productInfoEntity.MinorVersion;
            ProductInfo.ServicePackVersion = productInfoEntity.ServicePackVersion;
            ProductInfo.HotFixVersion = productInfoEntity.HotFixVersion;
            ProductInfo.PreviousProductInfo = productInfoEntity.PreviousProductInfo;
            ProductInfo.CurrentKTAProductsInfo = productInfoEntity.CurrentKTAProductsInfo;
        }
    }
}
