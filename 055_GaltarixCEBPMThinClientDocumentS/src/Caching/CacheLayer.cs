/*
 * Gives static get, add, remove, exists and list-keys helpers over the process-wide
 * MemoryCache.Default. Entries expire two hours after their last access, and IDisposable values
 * are disposed when they leave the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary>
    /// The object caching is the old memory cache for TC. It's-now deprecated
    /// </summary>
    public class CacheLayer
    {
        /// <summary>
        /// MemoryCache.Default is shared with any other code in the process that uses it, so keys
        /// must not collide.
        /// </summary>
        private static readonly ObjectCache Cache = System.Runtime.Caching.MemoryCache.Default;
        private const double CacheExpireTime = 2;

        public static T Get<T>(string key) where T : class
        {
            try
            {
                // A missing key yields null. A value of another type throws InvalidCastException,
                // which the catch turns into null.
                return (T)Cache[key];
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void Add<T>(T objectToCache, string key) where T : class
        {
            var policy = new CacheItemPolicy
            {
                SlidingExpiration = TimeSpan.FromHours(CacheExpireTime)
            };

            if (objectToCache is IDisposable)
            {
                // The callback disposes the value whenever the entry is removed, whether through
                // Clear, expiry or eviction.
                policy.RemovedCallback = a =>
                {
                    var disposable = a.CacheItem.Value as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                };
            }

            Cache.Set(key, objectToCache, policy);
        }

        public static void Clear(string key)
        {
            Cache.Remove(key);
        }

        public static bool Exists(string key)
        {
            return Cache.Get(key) != null;
        }

        public static List<string> GetAll()
        {
            // Lists the keys only, in no set order, as a snapshot taken at the time of the call.
            return Cache.Select(keyValuePair => keyValuePair.Key).ToList();
        }
    }
}
