// Stands in for the Enterprise Library Caching block (not served): named in-process caches
// handed on to System.Runtime.Caching.MemoryCache, items expiring at an absolute time.
using System;
using System.Collections.Concurrent;
using System.Runtime.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public enum CacheItemPriority
    {
        None,
        Low,
        Normal,
        High,
        NotRemovable
    }

    public interface ICacheManager
    {
        void Add(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations);

        object GetData(string key);

        void Remove(string key);

        void Flush();
    }

    public interface ICacheItemRefreshAction
    {
        void Refresh(string removedKey, object expiredValue);
    }

    public static class CacheFactory
    {
        private static readonly ConcurrentDictionary<string, ICacheManager> CacheManagers = new ConcurrentDictionary<string, ICacheManager>();

        /// <summary>
        /// The cache of that name, made on first use; the same name gives the same cache.
        /// </summary>
        public static ICacheManager GetCacheManager(string cacheManagerName)
        {
            // Any name, configured or not, gets a cache made on first use, and a null name shares
            // the cache of the empty name; the Enterprise Library instead resolves names from its
            // configuration and throws for a name that is not configured.
            return CacheManagers.GetOrAdd(cacheManagerName ?? string.Empty, name => new MemoryCacheManager(name));
        }

        private sealed class MemoryCacheManager : ICacheManager
        {
            private readonly string name;
            private MemoryCache cache;

            public MemoryCacheManager(string name)
            {
                this.name = name;
                this.cache = new MemoryCache(string.IsNullOrEmpty(name) ? "Default" : name);
            }

            public void Add(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
            {
                CacheItemPolicy policy = new CacheItemPolicy();
                // Only NotRemovable carries over to MemoryCache; None, Low, Normal and High all
                // keep its default priority, so the order by priority in which the Enterprise
                // Library scavenger drops items is lost here.
                if (scavengingPriority == CacheItemPriority.NotRemovable)
                {
                    policy.Priority = System.Runtime.Caching.CacheItemPriority.NotRemovable;
                }

                if (expirations != null)
                {
                    foreach (ICacheItemExpiration expiration in expirations)
                    {
                        AbsoluteTime absoluteTime = expiration as AbsoluteTime;
                        if (absoluteTime != null && absoluteTime.AbsoluteExpirationTime < policy.AbsoluteExpiration)
                        {
                            policy.AbsoluteExpiration = absoluteTime.AbsoluteExpirationTime;
                        }
                    }
                }

                if (refreshAction != null)
                {
                    policy.RemovedCallback = arguments => refreshAction.Refresh(arguments.CacheItem.Key, arguments.CacheItem.Value);
                }

                this.cache.Set(key, value, policy);
            }

            public object GetData(string key)
            {
                return this.cache.Get(key);
            }

            public void Remove(string key)
            {
                this.cache.Remove(key);
            }

            public void Flush()
            {
                MemoryCache old = this.cache;
                this.cache = new MemoryCache(string.IsNullOrEmpty(this.name) ? "Default" : this.name);
                old.Dispose();
            }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Expirations
{
    public interface ICacheItemExpiration
    {
    }

    /// <summary>
    /// An item expires once the time given (from now, for a time span) has come.
    /// </summary>
    public class AbsoluteTime : ICacheItemExpiration
    {
        public AbsoluteTime(DateTime absoluteTime)
        {
            this.AbsoluteExpirationTime = absoluteTime.ToUniversalTime();
        }

        public AbsoluteTime(TimeSpan timeFromNow)
            : this(DateTime.UtcNow + timeFromNow)
        {
        }

        public DateTime AbsoluteExpirationTime { get; private set; }
    }
}
