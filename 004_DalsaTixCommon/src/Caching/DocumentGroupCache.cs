using System;
using System.Globalization;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Document Group Caching Class
    /// </summary>
    public static class DocumentGroupCache
    {
        private static readonly object IntializeCacheLock = new object();

        /// <summary>
        /// Volatile, so the unlocked first check never sees a cache reference that is only partly
        /// published.
        /// </summary>
        private static volatile ICache cache = null;

        /// <summary>
        /// Get the DocumentGroups cache
        /// </summary>
        private static ICache DocumentGroupsCache
        {
            get
            {
                if (cache != null)
                {
                    return cache;
                }

                lock (IntializeCacheLock)
                {
                    // A second check under the lock makes sure only one thread builds the cache.
                    if (cache != null)
                    {
                        return cache;
                    }

                    cache = CacheFactory.GetCache("DocumentGroupCacheManager");
                }

                return cache;
            }
        }

        /// <summary>
        /// Initialize cache
        /// </summary>
        public static ICache Initialize()
        {
            // Forces creation at startup so configuration or connection errors appear early.
            return DocumentGroupsCache;
        }

        /// <summary>
        /// Add item into cache
        /// </summary>
        /// <param name="id">string id</param>
        /// <param name="version">double</param>
        /// <param name="value">object value</param>
        public static void AddItem(string id, double version, object value)
        {
            // Each id and version pair is its own entry, so older versions of a group stay cached
            // next to newer ones.
            string groupKey = BuildCacheKey(id, version);

            DocumentGroupsCache.AddItem(groupKey, value);
        }

        /// <summary>
        /// Get document group from cache
        /// </summary>
        /// <typeparam name="T">Cached Type</typeparam>
        /// <param name="id">string id</param>
        /// <param name="version">double </param>
        /// <returns>System.object</returns>
        public static T GetItem<T>(string id, double version)
        {
            string groupKey = BuildCacheKey(id, version);
            return DocumentGroupsCache.GetItem<T>(groupKey);
        }

        /// <summary>
        /// Clear cache
        /// </summary>
        public static void Clear()
        {
            // Clears every entry, for all versions and all tenants sharing this cache.
            DocumentGroupsCache.Clear();
        }

        /// <summary>
        /// Build Cache Key from combination of Id and version
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="version">double version</param>
        /// <returns>built cache key</returns>
        private static string BuildCacheKey(string id, double version)
        {
            // Invariant formatting, for example "DocumentGroup_g1_2_T01_Prod". Without
            // multitenancy the key ends in an underscore.
            return String.Format(CultureInfo.InvariantCulture, "DocumentGroup_{0}_{1}_{2}", id, version.ToString(CultureInfo.InvariantCulture), ApplicationSettings.IsMultitenantDeployment ? ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName : string.Empty);
        }
    }
}
