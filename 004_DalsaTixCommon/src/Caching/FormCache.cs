using System;
using System.Globalization;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Form Caching class
    /// </summary>
    public static class FormCache
    {
        private static readonly object IntializeCacheLock = new object();

        /// <summary>
        /// Volatile, so the unlocked first check never reads a reference that was assigned but is
        /// not yet fully visible to other threads.
        /// </summary>
        private static volatile ICache cache = null;

        /// <summary>
        /// Summary for Form property
        /// </summary>
        private static ICache FormsCache
        {
            get
            {
                if (cache != null)
                {
                    return cache;
                }

                lock (IntializeCacheLock)
                {
                    // Checked again inside the lock because another thread may have built the
                    // cache while this one waited.
                    if (cache != null)
                    {
                        return cache;
                    }

                    cache = CacheFactory.GetCache("FormCacheManager");
                }

                return cache;
            }
        }

        /// <summary>
        /// Initialize cache
        /// </summary>
        public static ICache Initialize()
        {
            // Forces creation at startup so that a configuration or connection failure appears
            // early.
            return FormsCache;
        }

        /// <summary>
        /// Json form cacheKey 
        /// </summary>
        /// <param name="id">string cache Id</param>
        /// <param name="version">double</param>
        /// <param name="value">Add cache</param>
        public static void AddItem(string id, double version, object value)
        {
            // Each id and version pair has its own entry, so adding a new form version never
            // replaces an older one.
            string formKey = BuildCacheKey(id, version);
            FormsCache.AddItem(formKey, value);
        }

        /// <summary>
        /// Get Cached item from cahce based on Id
        /// </summary>
        /// <typeparam name="T">cached type</typeparam>
        /// <param name="id">string id</param>
        /// <param name="version">double Version type</param>
        /// <returns>T</returns>
        public static T GetItem<T>(string id, double version)
        {
            string formKey = BuildCacheKey(id, version);
            return FormsCache.GetItem<T>(formKey);
        }

        /// <summary>
        /// Clear all cache.  
        /// </summary>
        public static void Clear()
        {
            FormsCache.Clear();
        }

        /// <summary>
        /// Creates a Cache Key
        /// </summary>
        /// <param name="id">Cache Id</param>
        /// <param name="version">double version</param>
        /// <returns>Built Cache as String</returns>
        private static string BuildCacheKey(string id, double version)
        {
            // Invariant formatting keeps the version stable, for example "Form_abc_1.5_T01_Prod".
            // With no multitenancy the key ends in an underscore, as in "Form_abc_1.5_".
            return String.Format(CultureInfo.InvariantCulture, "Form_{0}_{1}_{2}", id, version.ToString(CultureInfo.InvariantCulture), ApplicationSettings.IsMultitenantDeployment ? ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName : string.Empty);
        }
    }
}
