using Agility.Common.Validation;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using Microsoft.ApplicationServer.Caching;
using System;
using System.Globalization;

namespace DalsaTix.Azure.Common.Caching
{
    /// <summary>
    /// Azure implimentation of ICache
    /// </summary>
    public class AzureCache : ICache, IDisposable
    {
        private bool isDisposed;
        private DataCache defaultCache;
        /// <summary>
        /// Owns the cache connection; it is released in Dispose.
        /// </summary>
        private readonly DataCacheFactory cacheFactory;

        /// <summary>
        /// initializes a new instance of AzureCache using defaults for settings
        /// </summary>
        public AzureCache()
        {
            //create azure cache instance
            DataCacheFactoryConfiguration dataCacheFactoryConfig = new DataCacheFactoryConfiguration();
            dataCacheFactoryConfig.AutoDiscoverProperty = new DataCacheAutoDiscoverProperty(true, ConfigSettings.GetAppSetting(ConfigSetting.AzureCacheDomainName));
            // The setting is in whole seconds, so "300" gives a local cache timeout of five
            // minutes.
            TimeSpan timeoutCache = new TimeSpan(0, 0, int.Parse(ConfigSettings.GetAppSetting(ConfigSetting.AzureCacheLocalCacheTimeoutSec), CultureInfo.InvariantCulture));
            // Missing or non-numeric settings make these parses throw, so construction fails.
            long localCacheObjectCount = long.Parse(ConfigSettings.GetAppSetting(ConfigSetting.AzureCacheLocalCacheObjectCount), CultureInfo.InvariantCulture);

            // Timeout-based invalidation means a local copy can stay stale for up to the timeout
            // after the shared item changes.
            DataCacheLocalCacheProperties localCache = new DataCacheLocalCacheProperties(localCacheObjectCount, timeoutCache, DataCacheLocalCacheInvalidationPolicy.TimeoutBased);
            dataCacheFactoryConfig.LocalCacheProperties = localCache;
            this.cacheFactory = new DataCacheFactory(dataCacheFactoryConfig);
            // Getting the default cache is retried back to back with no delay, up to the
            // configured retry count.
            RetryHandler.ExecuteAction(() => { this.defaultCache = this.cacheFactory.GetDefaultCache(); }, RetryType.FixedNoDelay, ApplicationSettings.AzureCacheRetryCount);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~AzureCache()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Saves the item in Azure cache
        /// </summary>
        /// <param name="name">Name of the cache item.</param>
        /// <param name="value">The object to cache.</param>
        public void AddItem(string name, object value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            ArgumentValidator.ValidateForNotNull("value", value);
            // Keys carry the environment name, so environments sharing one cache never collide;
            // "users" in environment "Prod" becomes "users_Prod".
            string cacheKeyName = name + "_" + ApplicationSettings.EnvironmentName;

            // Put overwrites any existing item, so adding a name that is already present replaces
            // its value.
            RetryHandler.ExecuteAction(() => this.defaultCache.Put(cacheKeyName, value), RetryType.FixedNoDelay, ApplicationSettings.AzureCacheRetryCount);
        }

        /// <summary>
        ///  Updates the item in the Azure cache.
        /// </summary>
        /// <param name="name">Name of the cache item.</param>
        /// <param name="value">The object to cache.</param>
        public void UpdateItem(string name, object value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            ArgumentValidator.ValidateForNotNull("value", value);
            string cacheKeyName = name + "_" + ApplicationSettings.EnvironmentName;

            // Same Put as AddItem, so updating a missing name creates the item.
            RetryHandler.ExecuteAction(() => this.defaultCache.Put(cacheKeyName, value), RetryType.FixedNoDelay, ApplicationSettings.AzureCacheRetryCount);
        }

        /// <summary>
        /// Gets the item from the Azure cache
        /// </summary>
        /// <typeparam name="T">
        /// The type of object.
        /// </typeparam>
        /// <param name="name">
        /// Name of the cache item to retrieve.
        /// </param>
        /// <returns>
        /// The object from the cache.
        /// </returns>
        public T GetItem<T>(string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            object dataObject = null;
            string cacheKeyName = name + "_" + ApplicationSettings.EnvironmentName;

            RetryHandler.ExecuteAction(() => { dataObject = this.defaultCache.Get(cacheKeyName); }, RetryType.FixedNoDelay, ApplicationSettings.AzureCacheRetryCount);

            // A missing key gives null; for a value type T the unboxing cast then throws.
            return (T)dataObject;
        }

        /// <summary>
        /// Removes an item from the Azure cache
        /// </summary>
        /// <param name="name">Name of the cache item to remove.</param>
        public void RemoveItem(string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            string cacheKeyName = name + "_" + ApplicationSettings.EnvironmentName;

            RetryHandler.ExecuteAction(() => this.defaultCache.Remove(cacheKeyName), RetryType.FixedNoDelay, ApplicationSettings.AzureCacheRetryCount);
        }

        /// <summary>
        /// Clears all cache items from the Azure cache
        /// </summary>
        public void Clear()
        {
            if (this.defaultCache != null)
            {
                // Unlike the other operations, this call is not retried.
                this.defaultCache.Clear();
            }
        }

        /// <summary>
        /// The dispose method.
        /// </summary> 
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// The dispose method.
        /// </summary> 
        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (this.cacheFactory != null)
                {
                    // The factory is disposed on both the explicit and the finalizer path.
                    this.cacheFactory.Dispose();
                }

                if (disposing)
                {
                    // Finalization is skipped only after an explicit Dispose.
                    GC.SuppressFinalize(this);
                }
            }

            // Set after the first call, so any later Dispose does nothing.
            this.isDisposed = true;
        }
    }
}
