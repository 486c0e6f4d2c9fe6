/*
 * Maps a CacheConfiguration to an ICache by its CacheStoreOption. The Memory option returns one
 * shared static instance, while the Database, LocalDatabase and HttpSession options each build a
 * new cache on every call.
 */
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using System;
using System.Text;
using Logger = Galtarix.CEBPM.ThinClient.DocumentServices.Logging.Logger;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    public class CacheFactory
    {
        /// <summary>
        /// A single process-wide store wrapped in KeyFormattingCache with GuidFormatter, so every
        /// Memory caller sees the same entries.
        /// </summary>
        private static readonly ICache _memCache = new KeyFormattingCache(new MemoryCache(), new GuidFormatter());
        private static readonly Logger Logger = Logger.GetInstance();
        /// <summary>
        /// Returns the cache implementation. This method is used primarily by the DataLayer and the application layer 
        /// </summary>
        /// <param name="config">specifies the cache configuration</param>
        public static ICache GetCache(CacheConfiguration config)
        {
            ICache retCache = null;
            if (Logger.IsDebug())
            {
                Logger.LogDebug(new StringBuilder().Append("CacheFactory.GetCache: config.CacheStoreOption=").Append(config.CacheStoreOption).ToString());
            }
            // An option that no case matches leaves retCache null, and null is returned.
            switch (config.CacheStoreOption)
            {
                case CacheStoreOption.Database:
                    retCache = new DatabaseCache(config.TCDataSerializeOption);
                    break;
                case CacheStoreOption.LocalDatabase:
                    // Only the LocalDatabase cache takes the batch, tenant and deployment type
                    // from the configuration. The other options ignore them.
                    retCache = new LocalDatabaseCache(config.BatchId, config.TenantId, config.DeploymentType, config.TCDataSerializeOption);
                    break;
                case CacheStoreOption.Memory:
                    retCache = _memCache;
                    break;
                case CacheStoreOption.HttpSession:
                    retCache = new HttpSessionCache();
                    break;
            }

            return retCache;
        }
    }
}
