using System;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary>
    /// Cache Configuration. By default : No Serialization, Memory implemenation, default instance 
    /// </summary>
    public sealed class CacheConfiguration
    {
        /// <summary>
        /// Represents the Serialization Option. 
        /// SerializeOption.Execute: For Database Cache. Whenever Put or Get is called the object will be serialized/deserialized.
        /// SerializeOption.Clone (Recommended): For Database Cache. Whenever cache.Put(key, value) is called, the value or items 
        /// within the object value are persisted in the database (if not already persisted). Whenever cache.Get(key) is called
        /// the cached object is not recreated from database (in XML format) and deserialized. Instead, the cached object is cloned. 
        /// This option allows properties (List instances) to maintain the same instance types. For example, 
        /// List&lt;Document&gt; maintains the instance type of List.
        /// SerializeOption.None (Default): Cache.Put's item object will stored as a reference of the instance in memory. 
        /// Cache.Get will return the reference of the existing object. This option is also the most performant of the three.
        /// </summary>
        public SerializeOption SerializeOption { get; set; }
        /// <summary>
        /// Database Cache Serialization Option. Xml is default.
        /// </summary>
        public TCDataSerializeOption TCDataSerializeOption { get; set; }
        /// <summary>
        /// Refers to caching implementation
        /// </summary>
        public CacheStoreOption CacheStoreOption { get; set; }
        /// <summary>
        /// XML String of the configuration. Used for Database Cache. (null is default)
        /// </summary>
        public string ConfigXml { get; set; }
        /// <summary>
        /// Cache instance identifier
        /// </summary>
        public string CacheName { get; set; }
        /// <summary>
        /// If true, Cache Instance will be destory the contents of the cache during initialization (to see any effect, this must have be set by the initial instantiation of a cache instance)
        /// </summary>
        public bool ClearCache { get; set; }
        /// <summary>
        /// Not implemented
        /// </summary>
        public TimeSpan Timeout { get; set; }
        /// <summary>
        /// Used by the Database cache to decide whether or not the "Session" DataItem needs to be stored separately
        /// from all of the other DataItems in the database.  Performance gains realized by storing SessionData separately
        /// are due to the fact that SessionData is very small in size, but is stored and retrieved very frequently for the
        /// CAPTURE deployment type.
        /// </summary>
        public bool SplitSessionData { get; set; }

        /// <summary>
        /// Used by LocalDatabase cache
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// Passed to LocalDatabaseCache by CacheFactory together with TenantId and BatchId.
        /// </summary>
        public string DeploymentType { get; set; }

        /// <summary>
        /// Only read when CacheStoreOption is LocalDatabase.
        /// </summary>
        public string BatchId { get; set; }

        /// <summary>
        /// Defaults give an in-memory cache named "default" that stores references and is not
        /// cleared; database entries default to XML.
        /// </summary>
        public CacheConfiguration(SerializeOption serializeOption = SerializeOption.None, CacheStoreOption cacheStoreOption = CacheStoreOption.Memory, string cacheName = "default", bool clearCache = false)
        {
            // The debug check avoids building the log string when debug logging is off.
            if (Logger.GetInstance().IsDebug())
            {
                Logger.GetInstance().LogDebug("CacheConfiguration ctor : cacheStoreOption=" + cacheStoreOption);
            }
            SerializeOption = serializeOption;
            CacheStoreOption = cacheStoreOption;
            CacheName = cacheName;
            ClearCache = clearCache;
            // Not a constructor parameter; set the property afterwards to choose binary storage.
            TCDataSerializeOption = TCDataSerializeOption.Xml;
            // Off by default, so session data is stored with the other items unless enabled.
            SplitSessionData = false;
        }

        /// <summary>
        /// ConfigXml is applied after the chained constructor, so it is the only field this
        /// overload adds.
        /// </summary>
        public CacheConfiguration(string configXml, SerializeOption serializeOption = SerializeOption.None, CacheStoreOption cacheStoreOption = CacheStoreOption.Memory, string cacheName = "default", bool clearCache = false)
            : this(serializeOption, cacheStoreOption, cacheName, clearCache)
        {
            ConfigXml = configXml;
        }

        /// <summary>
        /// True if the specified cache option keeps its entries in the user's own HTTP session.
        /// False for the caches shared beyond one session: Memory (one store for the whole
        /// process), Database and LocalDatabase, whose entries callers remove themselves.
        /// </summary>
        /// <param name="cacheOption"></param>
        public static bool IsLocalMemoryCache(CacheStoreOption cacheOption)
        {
            // Only HttpSession returns true; Memory, Database and LocalDatabase all return false.
            return cacheOption == CacheStoreOption.HttpSession;
        }
    }
}
