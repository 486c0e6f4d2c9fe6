using System.Diagnostics.CodeAnalysis;
using System.Web;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// OAuth Client cache that allows caching of each OAuth client.
    /// </summary>
    public static class OAuthClientCache
    {
        /// <summary>
        /// Gets the OAuth clients cache.
        /// </summary>
        private static ICache OAuthClientsCache
        {
            // Creates the cache on first use with double-checked locking; only the first caller
            // pays the CacheFactory cost.
            get
            {
                //cache for better performance.
                if (cache == null)
                {
                    lock (intializeCacheLock)
                    {
                        if (cache == null)
                        {
                            cache = CacheFactory.GetCache("OAuthClientCacheManager");
                        }
                    }
                }

                return cache;
            }
        }

        /// <summary>
        /// Initializes the OAuth clients cache.
        /// </summary>
        /// <returns>The OAuth clients cache.</returns>
        public static ICache Initialize()
        {
            // Forces the lazy creation so that later calls find the cache ready.
            return OAuthClientsCache;
        }

        /// <summary>
        /// Adds an item to the OAuth clients cache.
        /// </summary>
        /// <param name="name">The key value to cache.</param>
        /// <param name="value">The cache value.</param>
        public static void AddItem<T>(string name, T value)
        {
            // Every member passes the name through GetOAuthClientCacheKey, so entries added, read,
            // updated and removed resolve to the same key.
            name = GetOAuthClientCacheKey(name);
            OAuthClientsCache.AddItem(name, value);
        }

        /// <summary>
        /// Updates an item in the OAuth clients cache.
        /// </summary>
        /// <param name="name">The cache name key.</param>
        /// <param name="value">The cache value.</param>
        public static void UpdateItem(string name, object value)
        {
            name = GetOAuthClientCacheKey(name);
            OAuthClientsCache.UpdateItem(name, value);
        }

        /// <summary>
        /// Gets an item from the OAuth clients cache.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="name">The cache key.</param>
        /// <returns>The cached item.</returns>
        public static T GetItem<T>(string name)
        {
            name = GetOAuthClientCacheKey(name);
            return OAuthClientsCache.GetItem<T>(name);
        }

        /// <summary>
        /// Removes an item from the OAuth clients cache.
        /// </summary>
        /// <param name="name">The cache key.</param>
        public static void RemoveItem(string name)
        {
            name = GetOAuthClientCacheKey(name);
            OAuthClientsCache.RemoveItem(name);
        }

        /// <summary>
        /// Clears the OAuth clients cache.
        /// </summary>
        public static void Clear()
        {
            // Clear removes entries for every key in this cache, not only those of the current
            // tenant.
            OAuthClientsCache.Clear();
        }

        /// <summary>
        /// In a multitenant deployment the tenant code and environment are appended, so tenants
        /// sharing the cache do not see each other's clients. For example, "client" becomes
        /// "client_T1_prod". Otherwise the name is used unchanged.
        /// </summary>
        private static string GetOAuthClientCacheKey(string cacheKey)
        {
            string oAuthClientCacheKey = cacheKey;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                oAuthClientCacheKey = cacheKey + "_" + ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName;
            }

            return oAuthClientCacheKey;
        }

        /// <summary>
        /// Null until the OAuthClientsCache getter first runs; it is written only inside the lock.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "This is an established pattern for implementing a static class with lazy initialization.")]
        private static ICache cache = null;

        /// <summary>
        /// Lock object for cache initialization.
        /// </summary>
        private static object intializeCacheLock = new object();
    }
}
