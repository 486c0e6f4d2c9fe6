using System.Diagnostics.CodeAnalysis;
using System.Web;
using DalsaTix.Common.Constants;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Master Tenants cache.
    /// </summary>
    public static class MasterTenantsCache
    {
        /// <summary>
        /// Gets the master tenants cache.
        /// </summary>
        private static ICache MasterTenantCache
        {
            // Creates the cache on first use. The inner null check stops two threads that both
            // passed the outer check from creating it twice.
            get
            {
                // double lock for better performance.
                if (cache == null)
                {
                    lock (intializeCacheLock)
                    {
                        if (cache == null)
                        {
                            cache = CacheFactory.GetCache(FormConstants.MasterTenantsCacheManager);
                        }
                    }
                }

                return cache;
            }
        }

        /// <summary>
        /// Initializes the master tenants cache.
        /// </summary>
        /// <returns>The master tenants cache.</returns>
        public static ICache Initialize()
        {
            // Forces the lazy creation, so the cache is built at startup rather than on first
            // request.
            return MasterTenantCache;
        }

        /// <summary>
        /// Adds the master tenants system session id to the cache.
        /// </summary>
        /// <param name="value">The caching value.</param>
        public static void AddItem(object value)
        {
            // Every member uses the single fixed key "MasterTenantsSystemSessionId", so this cache
            // holds at most one session value.
            MasterTenantCache.AddItem("MasterTenantsSystemSessionId", value);
        }

        /// <summary>
        /// Updates the master tenants system session id in the cache.
        /// </summary>
        /// <param name="value">The cache value.</param>
        public static void UpdateItem(object value)
        {
            MasterTenantCache.UpdateItem("MasterTenantsSystemSessionId", value);
        }

        /// <summary>
        /// Gets the cached master tenants system session id.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <returns>The cached item.</returns>
        public static T GetItem<T>()
        {
            return MasterTenantCache.GetItem<T>("MasterTenantsSystemSessionId");
        }

        /// <summary>
        /// Removes the cached master tenants system session id.
        /// </summary>
        public static void RemoveItem()
        {
            MasterTenantCache.RemoveItem("MasterTenantsSystemSessionId");
        }

        /// <summary>
        /// Clears the master tenants cache.
        /// </summary>
        public static void Clear()
        {
            MasterTenantCache.Clear();
        }

        /// <summary>
        /// Null until the MasterTenantCache getter first runs; it is written only inside the lock.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "This is an established pattern for implementing a static class with lazy initialization.")]
        private static ICache cache = null;

        /// <summary>
        /// Lock object for cache initialization.
        /// </summary>
        private static object intializeCacheLock = new object();
    }
}
