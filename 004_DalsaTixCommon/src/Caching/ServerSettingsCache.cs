using System;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Server settings caching class
    /// </summary>
    public static class ServerSettingsCache
    {
        private static ICache cache = null;

        /// <summary>
        /// Object type lock to initialize the cache
        /// </summary>
        private static object intializeCacheLock = new object();

        /// <summary>
        /// Returns the Server Data Cache instance
        /// </summary>
        private static ICache ServerDataCache
        {
            get
            {
                // Double-checked lock so only one thread ever calls CacheFactory.GetCache for this
                // cache.
                if (cache == null)
                {
                    lock (intializeCacheLock)
                    {
                        if (cache == null)
                        {
                            cache = CacheFactory.GetCache("ServerSettingsCacheManager");
                        }
                    }
                }

                return cache;
            }
        }

        /// <summary>
        /// Initalize Server Data Cache 
        /// </summary>
        public static ICache Initialize()
        {
            // Called at startup so cache configuration errors surface before the first request.
            return ServerDataCache;
        }

        /// <summary>
        /// Adds Server Data in Cache and name is ServerSettings
        /// </summary>
        /// <param name="value">object</param>
        public static void AddItem(object value)
        {
            // There is one fixed key and no tenant suffix here. In-memory caches add the
            // environment name, but any split by tenant depends on the cache itself.
            ServerDataCache.AddItem("ServerSettings", value);
        }

        /// <summary>
        /// Updates Server Data in Cache and name is ServerSettings
        /// </summary>
        /// <param name="value">object</param>
        public static void UpdateItem(object value)
        {
            ServerDataCache.UpdateItem("ServerSettings", value);
        }

        /// <summary>
        /// return the cached item
        /// </summary>
        /// <typeparam name="T">string </typeparam>
        /// <returns>T</returns>
        public static T GetItem<T>()
        {
            return ServerDataCache.GetItem<T>("ServerSettings");
        }

        /// <summary>
        /// Remove Server Data from cache
        /// </summary>
        public static void RemoveItem()
        {
            ServerDataCache.RemoveItem("ServerSettings");
        }

        /// <summary>
        /// Clears the Cache
        /// </summary>
        public static void Clear()
        {
            // Clears the whole server settings cache, not only the ServerSettings entry.
            ServerDataCache.Clear();
        }
    }
}
