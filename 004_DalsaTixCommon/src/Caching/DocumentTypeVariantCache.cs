using System;
using System.Globalization;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Document Type Variant cache 
    /// </summary>
    public static class DocumentTypeVariantCache
    {
        private static readonly object IntializeCacheLock = new object();

        /// <summary>
        /// Volatile, so the unlocked fast path reads a fully published reference.
        /// </summary>
        private static volatile ICache cache = null;

        /// <summary>
        /// Get DocumentTypeVariants cache
        /// </summary>
        private static ICache DocumentTypeVariantsCache
        {
            get
            {
                if (cache != null)
                {
                    return cache;
                }

                lock (IntializeCacheLock)
                {
                    // Checked again inside the lock so only one thread calls GetCache.
                    if (cache != null)
                    {
                        return cache;
                    }

                    cache = CacheFactory.GetCache("DocumentTypeVariantCacheManager");
                }

                return cache;
            }
        }

        /// <summary>
        /// Initialize the Cache for Document Type Variants
        /// </summary>
        /// <returns>Document Type Variants cache as ICache type</returns>
        public static ICache Initialize()
        {
            return DocumentTypeVariantsCache;
        }

        /// <summary>
        /// Add Item in cache 
        /// </summary>
        /// <param name="id">String Id of the item</param>
        /// <param name="version">Double version of the item</param>
        /// <param name="value">Added </param>
        public static void AddItem(string id, double version, object value)
        {
            string documentTypeVariantKey = BuildCacheKey(id, version);

            // Stores the time of insertion with the value so GetItem can apply its own 5-minute
            // limit on top of the cache's expiry.
            DocumentTypeVariantsCache.AddItem(documentTypeVariantKey, new Tuple<DateTime, object>(DateTime.UtcNow, value));
        }

        /// <summary>
        /// Gets Item 
        /// </summary>
        /// <typeparam name="T">Cached type</typeparam>
        /// <param name="id">Cache Id</param>
        /// <param name="version">Cached Version</param>
        /// <returns>T</returns>
        public static T GetItem<T>(string id, double version)
        {
            string documentTypeVariantKey = BuildCacheKey(id, version);

            // Tuple<DateTime, object> is used to hold Cached item and time (needed for Cache expiry)
            Tuple<DateTime, object> cachedItem = DocumentTypeVariantsCache.GetItem<Tuple<DateTime, object>>(documentTypeVariantKey);

            // A missing entry returns default(T), which is null for reference types.
            if (cachedItem != null)
            {
                // Checking to see if the cached item is older than 5 minutes.
                if (DateTime.UtcNow - cachedItem.Item1 < TimeSpan.FromMinutes(5d))
                {
                    // The cast throws InvalidCastException if the stored value is not a T.
                    return (T)cachedItem.Item2;
                }

                // Remove expired item from DocumentTypeVariantsCache
                DocumentTypeVariantsCache.RemoveItem(documentTypeVariantKey);
            }

            // Both a missing entry and an entry older than 5 minutes give default(T); the caller
            // must reload and add the item again.
            return default(T);
        }

        /// <summary>
        /// Clears the Cache
        /// </summary>
        public static void Clear()
        {
            DocumentTypeVariantsCache.Clear();
        }

        /// <summary>
        /// Builds the cache key out from Id and version
        /// </summary>
        /// <param name="id">string Id</param>
        /// <param name="version">double version</param>
        /// <returns>string</returns>
        private static string BuildCacheKey(string id, double version)
        {
            // For example, "DocumentTypeVariant_v1_3_T01_Prod". Without multitenancy the key ends
            // in an underscore.
            return String.Format(CultureInfo.InvariantCulture, "DocumentTypeVariant_{0}_{1}_{2}", id, version.ToString(CultureInfo.InvariantCulture), ApplicationSettings.IsMultitenantDeployment ? ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName : string.Empty);
        }
    }
}
