using System;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Folder type caching class
    /// </summary>
    public static class FolderTypeCache
    {
        private static ICache cache = null;

        /// <summary>
        /// Object type lock to initialize the cache
        /// </summary>
        private static object intializeCacheLock = new object();

        private static ICache FolderTypesCache
        {
            get
            {
                // Double-checked lock without volatile; only the first caller builds the cache.
                if (cache == null)
                {
                    lock (intializeCacheLock)
                    {
                        if (cache == null)
                        {
                            cache = CacheFactory.GetCache("FolderTypeCacheManager");
                        }
                    }
                }

                return cache;
            }
        }

        /// <summary>
        /// Initialize the Caching Class
        /// </summary>
        public static ICache Initialize()
        {
            // Called at startup so a failing cache configuration is found before the first
            // request.
            return FolderTypesCache;
        }

        /// <summary>
        /// Adding Item in Cache 
        /// </summary>
        /// <param name="name">string cacheKey where we need to create object</param>
        /// <param name="value">object to be added</param>
        public static void AddItem(string name, object value)
        {
            // Every operation uses the same key mapping, so a folder type always goes into the
            // tenant-specific key and is read back from it.
            name = GetFolderTypeCacheKey(name);
            FolderTypesCache.AddItem(name, value);
        }

        /// <summary>
        /// Updating Item in Cache 
        /// </summary>
        /// <param name="name">string cacheKey where we need to create object</param>
        /// <param name="value">object to be added</param>
        public static void UpdateItem(string name, object value)
        {
            name = GetFolderTypeCacheKey(name);
            // An update replaces the stored entry and starts its expiry again when the in-memory
            // cache is used.
            FolderTypesCache.UpdateItem(name, value);
        }

        /// <summary>
        /// Fetching cached Item
        /// </summary>
        /// <typeparam name="T">cached T</typeparam>
        /// <param name="name">string cacheKey</param>
        /// <returns>T</returns>
        public static T GetItem<T>(string name)
        {
            name = GetFolderTypeCacheKey(name);
            return FolderTypesCache.GetItem<T>(name);
        }

        /// <summary>
        /// Remove item from cache
        /// </summary>
        /// <param name="name">string cacheKey</param>
        public static void RemoveItem(string name)
        {
            name = GetFolderTypeCacheKey(name);
            FolderTypesCache.RemoveItem(name);
        }

        /// <summary>
        /// Clear all cache
        /// </summary>
        public static void Clear()
        {
            // Clears every folder type entry for all tenants that share the underlying cache.
            FolderTypesCache.Clear();
        }

        /// <summary>
        /// Get Folder from cache by key
        /// </summary>
        /// <param name="cacheKey">Folder cache key as string</param>
        /// <returns>Folder cache key as string</returns>
        private static string GetFolderTypeCacheKey(string cacheKey)
        {
            string key = cacheKey;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                // For example, "Case" becomes "Case_T01_Prod", scoped to both tenant and
                // environment.
                key = cacheKey + "_" + ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName;
            }

            return key;
        }
    }
}
