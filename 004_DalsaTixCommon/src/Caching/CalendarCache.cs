using System;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Calendar Caching Class
    /// </summary>
    public static class CalendarCache
    {
        private static ICache cache = null;

        /// <summary>
        /// Object type lock to initialize the cache
        /// </summary>
        private static object intializeCacheLock = new object();

        /// <summary>
        /// Get the Calendars cache
        /// </summary>
        private static ICache CalendarsCache
        {
            get
            {
                // Double-checked lock: only the first caller builds the cache and later calls skip
                // the lock. The field is not volatile, unlike FormCache.
                if (cache == null)
                {
                    lock (intializeCacheLock)
                    {
                        if (cache == null)
                        {
                            cache = CacheFactory.GetCache("BusinessCalendarCacheManager");
                        }
                    }
                }

                return cache;
            }
        }

        /// <summary>
        /// Initialize cache
        /// </summary>
        public static ICache Initialize()
        {
            // Called at startup so that a configuration or connection failure shows up at once and
            // not on the first request.
            return CalendarsCache;
        }

        /// <summary>
        /// Add item into cache
        /// </summary>
        /// <param name="name">string object</param>
        /// <param name="value">object value</param>
        public static void AddItem(string name, object value)
        {
            // Every operation maps the name through the same key function, so a value stored under
            // one name is always found again under that name.
            name = GetCalendarCacheKey(name);
            CalendarsCache.AddItem(name, value);
        }

        /// <summary>
        /// Update item in cache
        /// </summary>
        /// <param name="name">string object</param>
        /// <param name="value">object value</param>
        public static void UpdateItem(string name, object value)
        {
            name = GetCalendarCacheKey(name);
            CalendarsCache.UpdateItem(name, value);
        }

        /// <summary>
        /// Get item from cache
        /// </summary>
        /// <typeparam name="T">object</typeparam>
        /// <param name="name">name as string</param>
        /// <returns>T</returns>
        public static T GetItem<T>(string name)
        {
            name = GetCalendarCacheKey(name);
            return CalendarsCache.GetItem<T>(name);
        }

        /// <summary>
        /// Remove item from cache
        /// </summary>
        /// <param name="name">string object</param>
        public static void RemoveItem(string name)
        {
            name = GetCalendarCacheKey(name);
            CalendarsCache.RemoveItem(name);
        }

        /// <summary>
        /// Clear cache
        /// </summary>
        public static void Clear()
        {
            // Flushes every tenant's calendars in the underlying store, not only the current
            // tenant's.
            CalendarsCache.Clear();
        }

        /// <summary>
        /// Get Calendaar from cache by cacheKey
        /// </summary>
        /// <param name="cacheKey">Calendar cache key as string</param>
        /// <returns>Calendar cache key as string</returns>
        private static string GetCalendarCacheKey(string cacheKey)
        {
            string key = cacheKey;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                // For example, "Standard" becomes "Standard_T01_Prod", which keeps tenants and
                // environments apart in a shared cache.
                key = cacheKey + "_" + ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName;
            }

            return key;
        }
    }
}
