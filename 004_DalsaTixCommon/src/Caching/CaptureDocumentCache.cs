using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using DalsaTix.Common.CaptureContext;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Capture Document cache that allows you to cache documents from the currently executing capture activity in a web request only.
    /// </summary>
    public static class CaptureDocumentCache
    {
        // Declares the cache name used by CacheFactory.GetCache(...) to retrieve the correct cache configuration for this capture-document cache.
        private const string CacheName = "CaptureDocumentCacheManager";

        /// <summary>
        /// Lock object used to ensure thread-safe initialization of the static cache instance.
        /// </summary>
        private static readonly object InitializeCacheLock = new object();

        /// <summary>
        /// Gets the capture document cache.
        /// </summary>
        private static ICache CurrentCache
        {
            // Lazily creates the shared cache instance on first access.
            get
            {
                //cache for better performance.
                if (cache == null)
                {
                    // Use double-checked locking to initialize the cache in a thread-safe way.
                    lock (InitializeCacheLock)
                    {
                        // Ensure only a single thread performs the expensive initialization; subsequent calls short-circuit before acquiring the lock.
                        if (cache == null)
                        {
                            // Retrieve the underlying cache implementation configured for the capture-document cache (by name).
                            cache = CacheFactory.GetCache(CacheName);
                        }
                    }
                }

                return cache;
            }
        }

        /// <summary>
        /// Initializes the capture document cache.
        /// </summary>
        /// <returns>The capture document cache.</returns>
        public static ICache Initialize()
        {
            // Forces the lazy creation, so the cache is built before the first capture request.
            return CurrentCache;
        }

        /// <summary>
        /// Gets capture document data, cached for the current web request.
        /// </summary>
        /// <typeparam name="T">The data type.</typeparam>
        /// <param name="category">The cache category.</param>
        /// <param name="itemId">The item id within the category.</param>
        /// <param name="getDataFunc">Function that loads the data.</param>
        /// <returns>The data.</returns>
        public static T GetCaptureDocumentData<T>(string category, string itemId, Func<T> getDataFunc)
            where T : class
        {
            // Only getDataFunc is checked here. Category and item id are checked by the service,
            // and only on the cached path.
            ValidateParams(getDataFunc);

            // Outside a web request or capture activity, the data is loaded directly and nothing
            // is cached.
            if (HttpContext.Current == null || CaptureContextData.Current == null || !CaptureContextData.Current.ActivityCacheId.HasValue)
            {
                return getDataFunc.Invoke();
            }

            // A new service is built for each call around the shared cache and the current
            // request, so keys and cleanup stay bound to that request.
            var captureDocumentCacheService = new CaptureDocumentCacheService(CurrentCache, HttpContext.Current, CaptureContextData.Current);
            return captureDocumentCacheService.GetCaptureDocumentData(category, itemId, getDataFunc);
        }

        private static void ValidateParams<T>(Func<T> getDataFunc)
        {
            if (getDataFunc == null)
            {
                throw new ArgumentNullException(nameof(getDataFunc));
            }
        }

        /// <summary>
        /// Null until CurrentCache first runs; it is written only inside the lock.
        /// </summary>
        private static ICache cache = null;
    }
}
