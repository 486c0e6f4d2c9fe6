/*
 * Builds IRepository instances from tenant configuration through the data layer's RepositoryCache.
 * If RepositoryCache already reports the name as configured, the repository is opened directly by
 * name and machine name. If it does not, the connection settings XML is written to a temporary
 * file under the tenant path. That file is registered under the name, the repository is opened,
 * and the file is deleted. Names are "<tenant>-<deployment>", with "-inmemory" appended for the
 * in-memory variant.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using CEBPM.DataLayer;
    using CEBPM.DataLayer.Api;
    using CEBPM.ThinClient.DocumentServices.Configuration;

    internal static class RepositoryHelper
    {
        private const string DataLayerConfig = "DataLayerConfig-";

        public static IRepository ContructRepository(ConfigurationManager configurationManager, string repositoryName)
        {
            return ContructRepositoryImpl(configurationManager, repositoryName, false);
        }

        public static IRepository ContructInMemoryRepository(ConfigurationManager configurationManager, string repositoryName)
        {
            return ContructRepositoryImpl(configurationManager, repositoryName, true);
        }

        public static string GetRepositoryName(ConfigurationManager configMgr)
        {
            // For example, tenant "t1" with deployment "Prod" gives "t1-Prod".
            return string.Format("{0}-{1}", configMgr.GetTenantId(), configMgr.GetDeploymentType());
        }

        public static string GetInMemoryRepositoryName(ConfigurationManager configMgr)
        {
            // For example, "t1-Prod" becomes "t1-Prod-inmemory".
            return GetRepositoryName(configMgr) + "-inmemory";
        }

        private static IRepository ContructRepositoryImpl(ConfigurationManager configurationManager, string repositoryName, bool inMemoryRepository)
        {
            IRepository repository;
            // A configured name skips reading the settings and writing the file.
            if (RepositoryCache.IsRepositoryConfigured(repositoryName))
            {
                repository = RepositoryCache.OpenConfiguredRepository(repositoryName, Environment.MachineName);
            }
            else
            {
                // The in-memory flag matters only here, when the name is not yet configured, and
                // picks which connection settings are read.
                Configuration.SettingsType settingsType = inMemoryRepository
                                                              ? Configuration.SettingsType.InMemoryDocumentServerConnection
                                                              : Configuration.SettingsType.DocumentServerConnection;

                String dlSettingXml = configurationManager.GetSettingXml(settingsType);
                repository = OpenRepository(configurationManager, dlSettingXml, repositoryName);
            }

            return repository;
        }

        private static IRepository OpenRepository(ConfigurationManager configurationManager, string dlSettingXml, string repositoryName)
        {
            IRepository repository;
            string tempFile = SaveConfigFile(configurationManager, dlSettingXml);

            //try remember configuration here:
            try
            {
                // The file must exist while the name is configured and the repository opened;
                // finally deletes it whether these succeed or throw.
                RepositoryCache.ConfigureRepository(repositoryName, tempFile, string.Empty);
                repository = RepositoryCache.OpenConfiguredRepository(
                        repositoryName,
                        Environment.MachineName);
            }
            finally
            {
                // Remove config file from disk.
                File.Delete(tempFile);
            }

            return repository;
        }

        private static string SaveConfigFile(ConfigurationManager configurationManager, string dlSettingXml)
        {
            string directory = configurationManager.GetTenantPath();
            // Creates the tenant directory on first use so that the file can be written there.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // A fresh Guid prefix keeps concurrent calls from sharing a file, giving names such as
            // "<guid>cebpmtc-dl.config" with no separator.
            string tempFile = Path.Combine(directory, Guid.NewGuid() + "cebpmtc-dl.config");
            File.WriteAllText(tempFile, dlSettingXml);

            return tempFile;
        } 
    }  
}
