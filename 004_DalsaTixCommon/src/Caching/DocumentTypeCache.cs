using System;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Document type caching class
    /// </summary>
    public static class DocumentTypeCache
    {
        private static ICache cache = null;

        /// <summary>
        /// Object type lock to initialize the cache
        /// </summary>
        private static object intializeCacheLock = new object();

        private static ICache DocumentTypesCache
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
                            cache = CacheFactory.GetCache("DocumentTypeCacheManager");
                        }
                    }
                }

                return cache;
            }
        }

        /// <summary>
        /// Initialize Document Type Cache
        /// </summary>
        /// <returns>Document Type</returns>
        public static ICache Initialize()
        {
            // Called at startup to build the cache early so configuration failures show up at
            // once.
            return DocumentTypesCache;
        }

        /// <summary>
        /// Add item in to the Document Type Cache
        /// </summary>
        /// <param name="name">string cacheKey where we need to create object</param>
        /// <param name="value">object to be added</param>
        public static void AddItem(string name, object value)
        {
            // The name is suffixed in the same way for add, update, get and remove; if a key were
            // built here any other way, stored items could no longer be found.
            name = GetDocumentTypeCacheKey(name);
            DocumentTypesCache.AddItem(name, value);
        }

        /// <summary>
        /// Update item of the Document Type Cache
        /// </summary>
        /// <param name="name">string cacheKey where we need to create object</param>
        /// <param name="value">object to be added</param>
        public static void UpdateItem(string name, object value)
        {
            name = GetDocumentTypeCacheKey(name);
            // Update is sent to the underlying cache, which for the in-memory cache removes and
            // re-adds the entry, so its expiry starts again.
            DocumentTypesCache.UpdateItem(name, value);
        }

        /// <summary>
        ///  Get document type from cache
        /// </summary>
        /// <typeparam name="T">Type of cached object</typeparam>
        /// <param name="name">string cacheKey</param>
        /// <returns>T</returns>
        public static T GetItem<T>(string name)
        {
            name = GetDocumentTypeCacheKey(name);
            return DocumentTypesCache.GetItem<T>(name);
        }

        /// <summary>
        /// Removed item from Document Type Cache
        /// </summary>
        /// <param name="name">string cacheKey</param>
        public static void RemoveItem(string name)
        {
            name = GetDocumentTypeCacheKey(name);
            DocumentTypesCache.RemoveItem(name);
        }

        /// <summary>
        /// Clears Cache
        /// </summary>
        public static void Clear()
        {
            // Flushes every document type entry for all tenants that share the underlying cache.
            DocumentTypesCache.Clear();
        }

        /// <summary>
        /// Get Document from cache by key
        /// </summary>
        /// <param name="cacheKey">Document cache key as string</param>
        /// <returns>Document cache key as string</returns>
        private static string GetDocumentTypeCacheKey(string cacheKey)
        {
            string key = cacheKey;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                // For example, "Invoice" becomes "Invoice_T01_Prod", scoped to both tenant and
                // environment.
                key = cacheKey + "_" + ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName;
            }

            return key;
        }
    }
}
