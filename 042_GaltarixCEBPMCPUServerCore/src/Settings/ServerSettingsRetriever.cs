/*
 * Builds server-wide and tenant settings from the global CEBPM configuration text. Each public
 * call parses that text afresh with ServerSettingsParser, then either copies the two timeouts out
 * or turns the generated data layer configuration into an opened repository. The repository is
 * configured through a temporary file only when RepositoryCache reports that configuration text as
 * not yet configured.
 */
using System;
using DalsaTix.Core.Model;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public static class ServerSettingsRetriever
    {
        private static readonly Logger Logger = Logger.GetCurrentAssemblyLogger();

        /// <summary>
        /// Gets server scope settings from the CEBPM configuration settings
        /// </summary>
        /// <param name="tenant">Tenant scope.</param>
        /// <returns>ServerScopeSettings instance</returns>
        public static ServerScopeSettings GetServerScopeSettings(TenantSpecificScope tenant)
        {
            var tempParser = new ServerSettingsParser(GetCebpmConfigurationSettings(tenant));

            return GetServerScopeSettings(tempParser);
        }

        public static TenantScopeSettings GetTenantSettings(TenantSpecificScope tenant)
        {
            var tempParser = new ServerSettingsParser(GetCebpmConfigurationSettings(tenant));
            // Every call opens a repository through GetRepositoryFromCache, even when the
            // configuration is already cached.
            var tenantSettings = new TenantScopeSettings
            {
                DataLayerRepository = GetRepositoryFromCache(tempParser.DataLayerConfig)
            };

            return tenantSettings;
        }

        private static IRepository GetRepositoryFromCache(string config)
        {
            // The cache is queried with the full generated configuration text, so any change in
            // the settings text leads to a new configuration.
            if (!RepositoryCache.IsRepositoryConfigured(config))
            {
                // RepositoryCache.ConfigureRepository is given a file path, so the text is first
                // written to a temporary file in the tenant file system's temp folder.
                var tempDlConfigFile = Utilities.GetTempFileName(Singleton<TenantFileSystem>.Instance.TempFolder, "config");
                try
                {
                    Logger.LogVerbose("DataLayer configuration file: {0}", config);

                    System.IO.File.WriteAllText(tempDlConfigFile, config);

                    RepositoryCache.ConfigureRepository(config, tempDlConfigFile, string.Empty);
                }
                finally
                {
                    // The temporary file is deleted whether configuring succeeded or threw, and
                    // the existence check covers a failure before the file was written.
                    if (System.IO.File.Exists(tempDlConfigFile))
                    {
                        System.IO.File.Delete(tempDlConfigFile);
                    }
                }
            }

            // Opens the configured repository under this machine's name.
            return RepositoryCache.OpenConfiguredRepository(config, Environment.MachineName);
        }

        /// <summary>
        ///     Gets CEBPM configuration settings.
        /// </summary>
        /// <param name="tenant">Tenant scope.</param>
        /// <exception cref="CPUServerException">CEBPM configuration settings is null.</exception>
        /// <returns>CEBPM settings.</returns>
        private static string GetCebpmConfigurationSettings(TenantSpecificScope tenant)
        {
            var cebpmSettings = GlobalSettings.GetCEBPMConfigurationSettings();
            // A null configuration stops here with CPUServerException instead of failing later
            // inside the parser.
            if (cebpmSettings == null)
            {
                throw new CPUServerException("CEBPM configuration settings is null");
            }

            return cebpmSettings;
        }

        private static ServerScopeSettings GetServerScopeSettings(ServerSettingsParser parser)
        {
            if (string.IsNullOrEmpty(parser.DataLayerConfig))
            {
                throw new CPUServerException("Configuration for data layer is empty");
            }

            // Only the two timeouts are copied out; the data layer configuration is not carried in
            // ServerScopeSettings.
            return new ServerScopeSettings
            {
                ProjectsCacheTimeToLive = parser.ProjectsCacheTimeToLive,
                TasksPollingTimeout = parser.TasksPollingTimeout
            };
        }
    }
}
