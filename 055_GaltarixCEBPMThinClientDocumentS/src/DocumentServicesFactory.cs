/*
 * Static entry points that build DocumentServices instances and their atomic and thin-client
 * wrappers for a batch id and configuration. When no repository is supplied, GetRepository names
 * one from the tenant id and deployment type. It reuses that repository if RepositoryCache already
 * has it configured. Otherwise it takes the repository settings XML from CacheLayer or the
 * configuration manager, writes it to a temporary file, configures and opens the repository from
 * that file, and deletes the file. Atomic services get a freshly generated batch id and a
 * configuration with serialization, session storing and cache storing set to None.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Service;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class DocumentServicesFactory
    {
        /// <summary>
        /// Prefix for the CacheLayer key that holds a repository's settings XML; for example,
        /// repository "A-B" is cached under "DataLayerConfig-A-B".
        /// </summary>
        private const string DataLayerConfig = "DataLayerConfig-";

        #region Service methods

        /// <summary>
        /// The repository is used as given, and useInMemoryCache is only passed on to the
        /// DocumentServices constructor.
        /// </summary>
        public static IDocumentServices GetService(string batchId, IRepository repository, ConfigurationManager configMgr, bool useInMemoryCache = false)
        {
            return new DocumentServices(batchId, repository, configMgr, useInMemoryCache);
        }
        /// <summary>
        /// The repository is resolved with useInMemoryRepository left false, whatever
        /// useInMemoryCache holds.
        /// </summary>
        public static IDocumentServices GetService(string batchId, ConfigurationManager configMgr, bool useInMemoryCache = false)
        {
            var repository = GetRepository(batchId, configMgr);
            IDocumentServices instance = GetService(batchId, repository, configMgr, useInMemoryCache);

            return instance;
        }
        public static IDocumentServices GetService(string batchId, string dataLayerConfigPath, ConfigurationManager configMgr, bool useInMemoryCache = false)
        {
            var repository = GetRepository(batchId, configMgr);
            IDocumentServices instance = GetService(batchId, repository, configMgr, useInMemoryCache);

            return instance;
        }

        /// <summary>
        /// ConfigureAtomicService changes the options on the configMgr object itself, so the None
        /// settings stay on that object for anyone else holding it. The cast holds because
        /// GetService builds a DocumentServices.
        /// </summary>
        public static IDocumentServicesAtomic GetAtomicService(string dataLayerConfigPath, ConfigurationManager configMgr)
        {
            configMgr = ConfigureAtomicService(configMgr);
            return new DocumentServicesAtomic((DocumentServices)GetService(GenerateAtomicBatchId(), dataLayerConfigPath, configMgr));
        }
        public static IDocumentServicesAtomic GetAtomicService(ConfigurationManager configMgr)
        {
            configMgr = ConfigureAtomicService(configMgr);
            return new DocumentServicesAtomic((DocumentServices)GetService(GenerateAtomicBatchId(), configMgr));
        }

        /// <summary>
        /// Wraps an ordinary DocumentServices for the batch, resolved through the configMgr
        /// overload of GetService.
        /// </summary>
        public static IThinClientServices GetThinClientService(string batchId, ConfigurationManager configMgr, bool useInMemoryCache = false)
        {
            return new ThinClientServices(GetService(batchId, configMgr, useInMemoryCache));
        }

        #endregion

        #region Initialization/Deinitialization
        public static void Initialize()
        {
        }

        public static void Denitialize()
        {
            GaltarixReporting.Close();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Produces ids of the form "AtomicBatch." followed by a GUID in its default hyphenated
        /// format, so each atomic service gets a batch id of its own.
        /// </summary>
        internal static string GenerateAtomicBatchId()
        {
            return new StringBuilder().Append("AtomicBatch")
                                      .Append('.')
                                      .Append(Guid.NewGuid()).ToString();
        }

        /// <summary>
        /// Same form as the atomic ids, with the prefix "InMemoryBatch.".
        /// </summary>
        private static string GenerateInMemoryBatchId()
        {
            return new StringBuilder().Append("InMemoryBatch")
                                      .Append('.')
                                      .Append(Guid.NewGuid()).ToString();
        }

        /// <summary>
        /// A null configMgr is replaced with ConfigurationManager.GetInstance(). The three options
        /// are then set in place on that object, and the same object is returned.
        /// </summary>
        internal static ConfigurationManager ConfigureAtomicService(ConfigurationManager configMgr)
        {
            if (configMgr == null)
            {
                configMgr = ConfigurationManager.GetInstance();
            }
            configMgr.CacheConfiguration.SerializeOption = SerializeOption.None;
            configMgr.SessionStoreOption = SessionStoreOption.None;
            configMgr.CacheConfiguration.CacheStoreOption = CacheStoreOption.None;

            return configMgr;
        }
        #endregion
        internal static IRepository GetRepository(string sessionId, ConfigurationManager configurationManager, bool useInMemoryRepository = false)
        {
            IRepository repository;

            // Example: tenant "T" and deployment "D" give "T-D", or "T-D-inMemory" when
            // useInMemoryRepository is true, so the two kinds are configured and cached
            // separately.
            var repositoryName = configurationManager.GetTenantId() + "-" + configurationManager.GetDeploymentType() + (useInMemoryRepository ? "-inMemory" : "");

            // Once a name is configured, later calls skip the settings lookup and the temporary
            // file entirely.
            if (RepositoryCache.IsRepositoryConfigured(repositoryName))
            {
                repository = RepositoryCache.OpenConfiguredRepository(repositoryName, sessionId);
            }
            else
            {
                string repositoryDictKey = DataLayerConfig + repositoryName;
                string dlSettingXml;

                // The settings XML is cached under the prefixed name, so for each key the
                // configuration manager is asked only while the cache lacks it.
                if (CacheLayer.Exists(repositoryDictKey))
                {
                    dlSettingXml = CacheLayer.Get<string>(repositoryDictKey);
                }
                else
                {
                    var settingsType = useInMemoryRepository ? Configuration.Configuration.SettingsType.InMemoryRepositorySetting : Configuration.Configuration.SettingsType.RepositorySetting;
                    dlSettingXml = configurationManager.GetSettingXml(settingsType);

                    CacheLayer.Add(dlSettingXml, repositoryDictKey);
                }

                repository = OpenRepository(sessionId, configurationManager, dlSettingXml, repositoryName);
            }

            return repository;
        }

        private static IRepository OpenRepository(string sessionId, ConfigurationManager configurationManager,
                                                  string dlSettingXml, string repositoryName)
        {
            IRepository repository;

            // RepositoryCache.ConfigureRepository is given a file path, so the XML is first
            // written to a temporary file.
            var configFile = SaveConfigFile(configurationManager, dlSettingXml);

            try
            {
                RepositoryCache.ConfigureRepository(repositoryName, configFile, string.Empty);
                repository = RepositoryCache.OpenConfiguredRepository(repositoryName, sessionId);
            }
            finally
            {
                // The temporary file is deleted whether configuring or opening succeeds or throws.
                File.Delete(configFile);
            }

            return repository;
        }

        private static string SaveConfigFile(ConfigurationManager configurationManager, string dlSettingXml)
        {
            var folderPath = configurationManager.GetTenantPath();
            // Creates the tenant folder on first use.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            // A fresh GUID prefix gives each call its own file name, for example
            // "<guid>cebpmtc-dl.config", with no separator between the two parts.
            var configFile = Path.Combine(folderPath, new StringBuilder().Append(Guid.NewGuid())
                                                                         .Append("cebpmtc-dl.config")
                                                                         .ToString());

            File.WriteAllText(configFile, dlSettingXml);
            return configFile;
        }
    }
}
