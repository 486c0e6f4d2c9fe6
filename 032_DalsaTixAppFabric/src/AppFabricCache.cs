/*
 * Stores, reads and removes objects in the default AppFabric DataCache behind ICache, appending
 * the deployment type to each key. The constructor builds a DataCacheFactory from the default
 * configuration and fetches its default cache. Each data call, including that fetch, runs through
 * RetryHandler with the configured AppFabric retry count. The factory is the one owned resource,
 * released by Dispose or by the finalizer.
 */
using System;
using System.Linq;
using Microsoft.ApplicationServer.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;
using Agility.Common.Validation;
using DalsaTix.Common.Caching;

namespace DalsaTix.AppFabric
{
    public class AppFabricCache : ICache
    {
        private bool isDisposed;
        /// <summary>
        /// Assigned only inside the constructor's retried action; AddItem, UpdateItem, GetItem and
        /// RemoveItem all depend on it.
        /// </summary>
        private DataCache defaultCache;
        private DataCacheFactory cacheFactory;

        public AppFabricCache()
        {
            DataCacheFactoryConfiguration factoryConfiguration = new DataCacheFactoryConfiguration();
            cacheFactory = new DataCacheFactory(factoryConfiguration);
            RetryHandler.ExecuteAction(() =>
                                           {
                                               defaultCache = cacheFactory.GetDefaultCache();

                                           }, RetryType.AppFabric, ApplicationSettings.AppFabricCacheRetryCount);

        }

        ~AppFabricCache()
        {
            Dispose(false);
        }


        public void AddItem(string name, object value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            ArgumentValidator.ValidateForNotNull("value", value);

            // For example, name "orders" with DeploymentType "Prod" becomes "orders_Prod", so
            // deployments sharing one cache cluster keep separate entries.
            string cacheKeyName = name + "_" + ApplicationSettings.DeploymentType;

            RetryHandler.ExecuteAction(
                    () =>
                    {
                        // Put adds or replaces, so AddItem and UpdateItem behave the same.
                        defaultCache.Put(cacheKeyName, value);
                    }, RetryType.AppFabric, ApplicationSettings.AppFabricCacheRetryCount);
        }


        public void UpdateItem(string name, object value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);
            ArgumentValidator.ValidateForNotNull("value", value);

            string cacheKeyName = name + "_" + ApplicationSettings.DeploymentType;

            RetryHandler.ExecuteAction(
                    () =>
                    {
                        defaultCache.Put(cacheKeyName, value);
                    }, RetryType.AppFabric, ApplicationSettings.AppFabricCacheRetryCount);

        }


        public T GetItem<T>(string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);

            object dataObject = null;
            string cacheKeyName = name + "_" + ApplicationSettings.DeploymentType;

            RetryHandler.ExecuteAction(
                    () =>
                    {
                        dataObject = defaultCache.Get(cacheKeyName);
                    }, RetryType.AppFabric, ApplicationSettings.AppFabricCacheRetryCount);

            // A missing key leaves dataObject null: a reference type T then gets null, while a
            // value type T throws on unboxing. A stored object of another type throws
            // InvalidCastException.
            return (T)dataObject;
        }

        /// <summary>
        /// Reads a fresh default configuration, not the factory's, and reports only the first
        /// server endpoint. The outputs stay empty or 0 when no server is configured.
        /// </summary>
        public void GetCacheSettings(out string hostName, out int cachePort, out string dataCacheSecurityMode, out string dataCacheProtectionLevel)
        {
            hostName = string.Empty;
            cachePort = 0;
            dataCacheSecurityMode = string.Empty;
            dataCacheProtectionLevel = string.Empty;

            DataCacheFactoryConfiguration factoryConfiguration = new DataCacheFactoryConfiguration();
            if (factoryConfiguration.Servers != null)
            {
                DataCacheServerEndpoint server = factoryConfiguration.Servers.FirstOrDefault();
                if (server == null)
                    return;
                hostName = server.HostName;
                cachePort = server.CachePort;
                dataCacheSecurityMode = factoryConfiguration.SecurityProperties.SecurityMode.ToString();
                dataCacheProtectionLevel = factoryConfiguration.SecurityProperties.ProtectionLevel.ToString();
            }
        }

        public void RemoveItem(string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cacheName", name);

            string cacheKeyName = name + "_" + ApplicationSettings.DeploymentType;
            RetryHandler.ExecuteAction(
                    () =>
                    {
                        defaultCache.Remove(cacheKeyName);
                    }, RetryType.AppFabric, ApplicationSettings.AppFabricCacheRetryCount);

        }

        public void Clear()
        {
            // This cache does not support clearing; callers get an exception.
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// isDisposed keeps the factory from being disposed twice. SuppressFinalize runs only on an
        /// explicit Dispose, so the finalizer does not repeat the work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (cacheFactory != null)
                    cacheFactory.Dispose();

                if (disposing)
                    GC.SuppressFinalize(this);
            }

            isDisposed = true;
        }

    }

}
