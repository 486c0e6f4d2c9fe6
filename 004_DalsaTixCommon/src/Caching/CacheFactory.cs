/*
 * Builds the ICache instances held by the static per-area cache classes, and warms those caches at
 * startup. Initialize calls Initialize on each cache class in a fixed order. For classes such as
 * CalendarCache, that resolves a lazy cache property, which calls back into GetCache with the
 * class's own cache name. GetCache chooses the backing store from deployment settings: an
 * in-memory cache unless the deployment is on-premise multitenant, in which case the configured
 * cache type selects in-memory, Redis or NCache. Connection failures are rethrown as error-coded
 * system exceptions, and GetCacheSettings returns the raw cache connection settings through out
 * parameters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Class to create cache instance 
    /// </summary>
    public static class CacheFactory
    {
        private const string AzureCacheTypeName = "DalsaTix.Azure.Common.Caching.AzureCache, Enterprise";
        /// <summary>
        /// Assembly-qualified type names are resolved with Type.GetType only when that cache type
        /// is selected.
        /// </summary>
        private const string RedisCacheTypeName = "DalsaTix.Cache.RedisCache, DalsaTix.Cache, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        private const string NCacheTypeName = "DalsaTix.Cache.NCache, DalsaTix.Cache, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";

        /// <summary>
        /// This method Initialize the Caching Mechanism
        /// </summary>
        public static void Initialize()
        {
            Logger.LogMessage(Strings.GetString(StringName.InitializingCache), LogCategory.Information);
            CalendarCache.Initialize();
            DocumentGroupCache.Initialize();
            DocumentTypeCache.Initialize();
            DocumentTypeVariantCache.Initialize();
            FolderTypeCache.Initialize();
            TenantsCache.Initialize();
            FormCache.Initialize();
            ServerSettingsCache.Initialize();
            OAuthClientCache.Initialize();
            CaptureDocumentCache.Initialize();
            // MasterTenantsCache is warmed only in tenant-management deployments.
            if (ApplicationSettings.IsTenantManagement)
            {
                MasterTenantsCache.Initialize();
            }
            Logger.LogMessage(Strings.GetString(StringName.InitializedCache), LogCategory.Information);
        }

        /// <summary>
        /// This method will get caching mechanism either through config or through needs
        /// </summary>
        /// <param name="cacheName">System.string</param>
        /// <returns>ICache</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000: Dispose objects before losing scope", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Usage", "CA1801: ReviewUnusedParameters", Scope = "class", Justification = "Don't need")]
        public static ICache GetCache(string cacheName)
        {
            // Stays null when the configured cache type matches none of the handled types, and
            // that null is returned to the caller.
            ICache cache = null;
            bool success = true;

            try
            {
                // A deployment that is not on-premise multitenant uses the per-process in-memory
                // cache and ignores the CacheType setting.
                if (!ApplicationSettings.IsOnPremiseMultitenantDeployment)
                {
                    cache = new InMemoryCache(cacheName);
                }
                else
                {
                    // The setting is parsed as Int16 with the invariant culture and cast to
                    // CacheType. Non-numeric or empty text throws FormatException, which is
                    // handled by the catch below.
                    CacheType cacheType = (CacheType)Convert.ToInt16(ConfigSettings.GetAppSetting(ConfigSetting.CacheType), CultureInfo.InvariantCulture);

                    if (cacheType == CacheType.InMemory)
                    {
                        cache = new InMemoryCache(cacheName);
                    }
                    else if (cacheType == CacheType.Redis)
                    {
                        cache = (ICache)DependencyInjector.ResolveType(typeof(ICache), success, Type.GetType(RedisCacheTypeName));
                    }
                    else if (cacheType == CacheType.NCache)
                    {
                        cache = (ICache)DependencyInjector.ResolveType(typeof(ICache), success, Type.GetType(NCacheTypeName));
                    }
                }
            }
            catch (Exception ex)
            {
                // Outside Azure, the cache type is read again to choose an error code. A Redis or
                // NCache failure becomes a coded system exception that wraps the original one, and
                // the NCache case also passes the configured cache name.
                if (!ConfigSettings.IsAzure())
                {
                    // If this second read fails on the same bad setting, its FormatException
                    // replaces the original exception.
                    CacheType _cacheType = (CacheType)Convert.ToInt16(ConfigSettings.GetAppSetting(ConfigSetting.CacheType), CultureInfo.InvariantCulture);

                    if (_cacheType == CacheType.Redis)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.RedisConnectionFailed, ex);
                    }
                    else if (_cacheType == CacheType.NCache)
                    {
                        string cachename = ConfigSettings.GetAppSetting(ConfigSetting.CacheName);
                        throw ExceptionHandler.CreateSystemException(ErrorCode.NCacheConnectionFailed, ex, cachename);
                    }

                    // Any other cache type, including in-memory, rethrows the original exception
                    // with its stack trace kept.
                    throw;
                }
                else
                {
                    // On Azure, every failure is reported as an Azure cache connection failure,
                    // whatever cache type is configured.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.AzureCacheConnectionFailed, ex);
                }
            }

            return cache;
        }

        /// <summary>
        ///This method get the cache setting from Config files.
        /// </summary>
        /// <param name="cacheServer">out system.string</param>
        /// <param name="cacheName">out system.string</param>
        /// <param name="cachePort">out system.int32</param>
        /// <param name="cacheType">out system.int16</param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#", Justification = "this is required")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "this is required")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "this is required")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "this is required")]
        public static void GetCacheSettings(out string cacheServer, out string cacheName, out int cachePort, out short cacheType)
        {
            cacheServer = ConfigSettings.GetAppSetting(ConfigSetting.CacheServer);

            // A null or empty port gives 0 instead of throwing; a non-numeric port still throws
            // FormatException.
            if (!string.IsNullOrEmpty(ConfigSettings.GetAppSetting(ConfigSetting.CachePort)))
            {
                cachePort = Convert.ToInt32(ConfigSettings.GetAppSetting(ConfigSetting.CachePort), CultureInfo.InvariantCulture);
            }
            else
            {
                cachePort = 0;
            }

            cacheName = ConfigSettings.GetAppSetting(ConfigSetting.CacheName);
            // Unlike the port, the type has no empty check: null converts to 0, while empty text
            // throws FormatException.
            cacheType = Convert.ToInt16(ConfigSettings.GetAppSetting(ConfigSetting.CacheType), CultureInfo.InvariantCulture);
        }
    }
}
