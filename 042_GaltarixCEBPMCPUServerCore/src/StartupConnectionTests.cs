/*
 * Startup checks that report whether the cache and the database can be reached. They return true
 * or false and log the exception on failure instead of throwing. The cache check round-trips one
 * test item through a named cache manager, and the database check opens and closes one SQL
 * connection.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Core
{
    public static class StartupConnectionTests
    {
        private const string TestedCacheManager = "DocumentGroupCacheManager";

        /// <summary>
        /// Logs under the ServerInstance type rather than this class.
        /// </summary>
        private static readonly Logger Logger =
            Logger.GetAssemblyLogger<ServerInstance>();

        public static bool IsCacheConnected()
        {
            try
            {
                TryCacheConnection();
            }
            catch (Exception exception)
            {
                // The log reports the raw CacheType setting, so an empty or non-numeric setting
                // cannot throw from inside this catch.
                Logger.LogError("Failed to connect to {0} cache: {1}",
                                ConfigSettings.GetAppSetting(ConfigSetting.CacheType),
                                exception.ToString());
                return false;
            }

            return true;
        }

        private static void TryCacheConnection()
        {
            // A new GUID in "N" form (32 hex digits, no hyphens) makes the key unique on each
            // call, so a leftover or concurrent test item cannot be read back by mistake.
            var key = "TransformationServerCacheTest" + Guid.NewGuid().ToString("N");
            ICache cache = CacheFactory.GetCache(TestedCacheManager);
            cache.AddItem(key,
                          new DocumentGroupIdentity { Name = key });
            DocumentGroupIdentity cachedValue = cache.GetItem<DocumentGroupIdentity>(key);
            // The item is removed before the comparison, so a mismatch does not leave it behind.
            // If the cache returns no item, reading Name throws, and IsCacheConnected reports
            // false in the same way.
            cache.RemoveItem(key);

            if (cachedValue.Name != key)
            {
                throw new CPUServerException(
                    "Problem during caching test: returned cache item doesn't match the entered cache item.");
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
                         Justification = "Needs to be caught all in order to handle errors manually.")]
        public static bool CheckDatabaseConnection()
        {
            try
            {
                // Multitenant deployments test the tenant database string and others the main one;
                // only one database is tried.
                string databaseConnectionString = ApplicationSettings.IsMultitenantDeployment
                                                      ? ApplicationSettings.TenantDBConnectionString
                                                      : ApplicationSettings.MainDBConnectionString;
                // Opening and then disposing is the whole test. A malformed connection string,
                // which throws from the constructor, also reaches the catch and gives false.
                using (var connection = new SqlConnection(databaseConnectionString))
                {
                    connection.Open();
                }
            }
            catch (Exception exception)
            {
                Logger.LogError("Cannot connect to TaldeRo database: {0}", exception.ToString());
                return false;
            }

            return true;
        }
    }
}
