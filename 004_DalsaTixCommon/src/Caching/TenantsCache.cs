using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Static class to cache list of tenants with there configuration
    /// </summary>
    public static class TenantsCache
    {
        private static readonly ReaderWriterLock ReadWriteLock = new ReaderWriterLock();
        /// <summary>
        /// Built without a lock, so two threads starting at once may each create a cache, and the
        /// last one assigned wins.
        /// </summary>
        private static ICache cache = null;

        /// <summary>
        /// Gets instance of cache manager initialized for tenants
        /// </summary>
        private static ICache TenantCache
        {
            get
            {
                if (cache == null)
                {
                    if (cache == null)
                    {
                        cache = CacheFactory.GetCache("TenantsCacheManager");
                    }
                }
                
                return cache;
            }
        }

        /// <summary>
        /// Initialize Cache
        /// </summary>
        public static ICache Initialize()
        {
            return TenantCache;
        }

        /// <summary>
        /// Adding tenant item from cache based on name
        /// </summary>
        /// <param name="name">System.string</param>
        /// <param name="value">value to be added</param>
        public static void AddTenantToCache(string name, object value)
        {
            // This lock only makes writes through this class one at a time; the in-memory cache
            // also takes its own lock on each write.
            ReadWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                TenantCache.AddItem(name, value);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell that the tenant was
                // not cached.
                Logging.Logger.LogMessage("Adding tenant an item to cache " + ex.ToString(), Logging.LogCategory.Error);
            }
            finally
            {
                ReadWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Update tenant to cache based on name and value
        /// </summary>
        /// <param name="name">System.string</param>
        /// <param name="value">value to be added</param>
        public static void UpdateTenantToCache(string name, object value)
        {
            ReadWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                TenantCache.UpdateItem(name, value);
            }
            catch (Exception ex)
            {
                Logging.Logger.LogMessage("Updating tenant to cache " + ex.ToString(), Logging.LogCategory.Error);
            }
            finally
            {
                ReadWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Gets tenants item from cache based on name
        /// </summary>
        /// <typeparam name="T">Cached item type</typeparam>
        /// <param name="name">System.string</param>
        /// <returns>T</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "for Testing")]
        public static T GetTenantFromCache<T>(string name)
        {
            // Reads take no lock here and depend on the locking inside the underlying cache.
            return TenantCache.GetItem<T>(name);
        }

        /// <summary>
        /// Removes tenant item from cache based on name
        /// </summary>
        /// <param name="name">System.string</param>
        public static void RemoveTenantFromCache(string name)
        {
            ReadWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                TenantCache.RemoveItem(name);
            }
            catch (Exception ex)
            {
                Logging.Logger.LogMessage("Removing an item from cache " + ex.ToString(), Logging.LogCategory.Error);
            }
            finally
            {
                ReadWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Clears all tenants in cache
        /// </summary>
        public static void ClearTenantsCache()
        {
            // Clear takes no writer lock, unlike add, update and remove.
            TenantCache.Clear();           
        }
    }
}
