// Stands in for the AppFabric caching client (Microsoft.ApplicationServer.Caching), which no
// registry serves and whose cache cluster can't run here. The "cluster" is this process: every
// factory hands out named caches kept in memory, shared by all factories of the process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Microsoft.ApplicationServer.Caching
{
    public enum DataCacheLocalCacheInvalidationPolicy
    {
        NotificationBased,
        TimeoutBased
    }

    public class DataCacheServerEndpoint
    {
        public DataCacheServerEndpoint(string hostName, int cachePort)
        {
            HostName = hostName;
            CachePort = cachePort;
        }

        public string HostName { get; private set; }

        public int CachePort { get; private set; }
    }

    /// <summary>Cluster discovery: the in-process cluster needs none.</summary>
    public class DataCacheAutoDiscoverProperty
    {
        public DataCacheAutoDiscoverProperty(bool enable, string identifier)
        {
        }
    }

    /// <summary>A client-side copy of the cache: the in-process cache is already local.</summary>
    public class DataCacheLocalCacheProperties
    {
        public DataCacheLocalCacheProperties(long objectCount, TimeSpan defaultTimeout, DataCacheLocalCacheInvalidationPolicy invalidationPolicy)
        {
        }
    }

    /// <summary>The client's settings; no servers unless the host adds them.</summary>
    public class DataCacheFactoryConfiguration
    {
        public DataCacheFactoryConfiguration()
        {
            Servers = new List<DataCacheServerEndpoint>();
            SecurityProperties = new DataCacheSecurity();
        }

        public IEnumerable<DataCacheServerEndpoint> Servers { get; set; }

        public DataCacheSecurity SecurityProperties { get; set; }

        public DataCacheAutoDiscoverProperty AutoDiscoverProperty { get; set; }

        public DataCacheLocalCacheProperties LocalCacheProperties { get; set; }
    }

    public sealed class DataCacheFactory : IDisposable
    {
        private const string DefaultCacheName = "default";
        private static readonly ConcurrentDictionary<string, DataCache> Caches = new ConcurrentDictionary<string, DataCache>(StringComparer.OrdinalIgnoreCase);
        private bool isDisposed;

        public DataCacheFactory(DataCacheFactoryConfiguration configuration)
        {
        }

        public DataCache GetDefaultCache()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return Caches.GetOrAdd(DefaultCacheName, name => new DataCache());
        }

        public void Dispose()
        {
            isDisposed = true;
        }
    }

    /// <summary>A named cache: Put adds or replaces, Get gives null for a missing key.</summary>
    public class DataCache
    {
        private readonly ConcurrentDictionary<string, object> items = new ConcurrentDictionary<string, object>();

        public void Put(string key, object value)
        {
            items[key] = value;
        }

        public object Get(string key)
        {
            object value;
            return items.TryGetValue(key, out value) ? value : null;
        }

        public bool Remove(string key)
        {
            object value;
            return items.TryRemove(key, out value);
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}
