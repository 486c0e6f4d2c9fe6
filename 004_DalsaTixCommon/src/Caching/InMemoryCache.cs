using System;
using System.Threading;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// ICache built on an Enterprise Library cache manager named in configuration; every entry
    /// expires after a fixed interval from the time it is added.
    /// </summary>
    public class InMemoryCache : ICache
    {
        private ICacheManager cacheManager;
        /// <summary>
        /// Writes take the writer lock so that the remove and add in UpdateItem happen as one step
        /// with no reader seeing the gap between them.
        /// </summary>
        private readonly ReaderWriterLock readWriteLock = new ReaderWriterLock();

        /// <summary>
        /// Initializes a new instance of InMemoryCache Class
        /// </summary>
        /// <param name="cacheName">System.string</param>
        public InMemoryCache(string cacheName)
        {
            cacheManager = Microsoft.Practices.EnterpriseLibrary.Caching.CacheFactory.GetCacheManager(cacheName);
        }

        /// <summary>
        /// Add Item in the cache based on name and value
        /// </summary>
        /// <param name="name">AddItem as object</param>
        /// <param name="value">Value to be added</param>
        public void AddItem(string name, object value)
        {
            // Null or empty names and null values fail validation before the lock is taken, so the
            // lock cannot be left held.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            ArgumentValidator.ValidateForNotNull("value", value);
            name = GetInMemoryCacheKey(name);
            readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Absolute expiry counted from the add, not sliding. If the interval is 0 the item
                // is already out of date as soon as it is added.
                cacheManager.Add(name, value, CacheItemPriority.Normal, null, new AbsoluteTime(TimeSpan.FromSeconds(ApplicationSettings.CacheExpirationIntervalInSeconds)));
            }
            catch (Exception ex)
            {
                // Cache failures are logged and swallowed; the caller goes on as if the add had
                // worked.
                Logger.LogMessage("Adding an item to cache " + ex.ToString(), LogCategory.Error);
            }
            finally
            {
                readWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Update Item in the cache based on name and value
        /// </summary>
        /// <param name="name">UpdateItem as object</param>
        /// <param name="value">Value to be added</param>
        public void UpdateItem(string name, object value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            ArgumentValidator.ValidateForNotNull("value", value);
            name = GetInMemoryCacheKey(name);
            readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Removed first so that the new value replaces any existing entry and starts its
                // expiry again.
                cacheManager.Remove(name);
                cacheManager.Add(name, value, CacheItemPriority.Normal, null, new AbsoluteTime(TimeSpan.FromSeconds(ApplicationSettings.CacheExpirationIntervalInSeconds)));
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Updating an item to cache " + ex.ToString(), LogCategory.Error);
            }
            finally
            {
                readWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Get item from cache
        /// </summary>
        /// <typeparam name="T">Cached type</typeparam>
        /// <param name="name">name as object</param>
        /// <returns>T</returns>
        public T GetItem<T>(string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            name= GetInMemoryCacheKey(name);
            object result = null;
            readWriteLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // Returns null for a missing or expired item, and also after a logged read
                // failure.
                result = cacheManager.GetData(name);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Reading data from cache " + ex.ToString(), LogCategory.Error);
            }
            finally
            {
                readWriteLock.ReleaseReaderLock();
            }

            // The cast throws if the stored type does not match, and it throws
            // NullReferenceException on a miss when T is a non-nullable value type.
            return (T)result;
        }

        /// <summary>
        /// Remove an item from cache
        /// </summary>
        /// <param name="name">name as object to be removed </param>
        public void RemoveItem(string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            name = GetInMemoryCacheKey(name);
            readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                cacheManager.Remove(name);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Removing item from cache " + ex.ToString(), LogCategory.Error);
            }
            finally
            {
                readWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Clears all the Cache
        /// </summary>
        public void Clear()
        {
            readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Flush removes every item in this cache manager, across all environments and
                // tenants that share it.
                cacheManager.Flush();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Clearing Cache Manager " + ex.ToString(), LogCategory.Error);
            }
            finally
            {
                readWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Get cache from cache by key
        /// </summary>
        /// <param name="cacheKey">cache key as string</param>
        /// <returns>cache key as string</returns>
        private string GetInMemoryCacheKey(string cacheKey)
        {
            string key = cacheKey;
            // Adds the environment name only; the callers' keys already carry the tenant. Tenant
            // management servers keep their keys unchanged.
            if (ApplicationSettings.IsMultitenantDeployment && !ApplicationSettings.IsTenantManagement)
            {
                key = cacheKey + "_" + ApplicationSettings.EnvironmentName;
            }

            return key;
        }
    }
}
