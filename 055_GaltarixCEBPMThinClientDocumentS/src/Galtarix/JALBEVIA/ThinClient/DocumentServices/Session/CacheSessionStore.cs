/*
 * Stores session objects in an ICache that CacheFactory builds from the given configuration.
 * SessionData entries are keyed by their batch id, normalised through GenerateKey.
 * UpdatableSessionData entries use their Id unchanged, so both kinds live in the same cache.
 * Static counters shared by all instances count Get, Put, Remove and GetBySessionId calls, and
 * PrintNumberOfCalls writes them to the debug log.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    /// <summary>
    /// Saves session data into Cache.
    /// 1 session per batch is stored
    /// </summary>
    class CacheSessionStore : ISessionStore
    {
        private readonly ICache _cache;

        /// <summary>
        /// The counters are incremented with Interlocked so concurrent requests do not lose counts.
        /// GetUpdatableSessionData also counts as a Get.
        /// </summary>
        static private int _numGetCalls = 0;
        static private int _numPutCalls = 0;
        static private int _numRemCalls = 0;
        static private int _numGetBySessionIdCalls = 0;

        private static readonly Logger Logger = Logger.GetInstance();

        public CacheSessionStore(CacheConfiguration cacheConfig)
        {
            _cache = CacheFactory.GetCache(cacheConfig);
            if (Logger.IsDebug())
            {
                Logger.LogDebug("CacheSessionStore ctor: cacheConfig.CacheStoreOption=" + cacheConfig.CacheStoreOption + " : _cache class=" + _cache?.GetType());
            }
        }

        public void Put(SessionData sessionData, bool errorIfExists = true, bool commitOnlyToMemoryCache = false)
        {
            Interlocked.Increment(ref _numPutCalls);
            // Whether a duplicate key is an error is decided by _cache.Put through errorIfExists.
            var key = GenerateKey(sessionData.BatchId);
            _cache.Put(key, sessionData, errorIfExists);
        }

        public void Put(UpdatableSessionData sessionData, bool errorIfExists = true, bool commitOnlyToMemoryCache = false)
        {
            Interlocked.Increment(ref _numPutCalls);
            var key = sessionData.Id;
            _cache.Put(key, sessionData, errorIfExists);
        }

        public SessionData Get(string batchId)
        {
            Interlocked.Increment(ref _numGetCalls);
            return _cache.Get(GenerateKey(batchId)) as SessionData;
        }

        public UpdatableSessionData GetUpdatableSessionData(string id)
        {
            Interlocked.Increment(ref _numGetCalls);
            return _cache.Get(id) as UpdatableSessionData;
        }

        public void Remove(string batchId)
        {
            Interlocked.Increment(ref _numRemCalls);
            _cache.Remove(GenerateKey(batchId));
        }

        public void Remove(SessionData sessionData)
        {
            // Remove(string) updates the removal counter. The UpdatedId removal below goes
            // straight to the cache and is not counted.
            Remove(sessionData.BatchId);
            var internalSession = sessionData as InternalSessionData;
            if (internalSession != null)
            {
                // also remove auxiliar data
                if (!String.IsNullOrEmpty(internalSession.UpdatedId))
                {
                    _cache.Remove(internalSession.UpdatedId);
                }
            }
        }

        public SessionData GetBySessionId(string sessionId)
        {
            Interlocked.Increment(ref _numGetBySessionIdCalls);
            // The session id goes through the same GUID normalisation as a batch id, so it must
            // also parse as a GUID.
            return _cache.Get(GenerateKey(sessionId)) as SessionData;
        }

        public void Dispose()
        {
        }

        public static string GenerateKey(string batchId)
        {
            // Guid.Parse accepts several GUID spellings, and ToString returns the lowercase
            // hyphenated form, so equal GUIDs written differently share one key:
            // "{6F9619FF-8B86-D011-B42D-00C04FC964FF}" becomes
            // "6f9619ff-8b86-d011-b42d-00c04fc964ff". A non-GUID string throws FormatException,
            // and null throws ArgumentNullException.
            return Guid.Parse(batchId).ToString();
        }

        static internal void PrintNumberOfCalls()
        {
            if (Logger.IsDebug())
            {
                Logger.LogDebug("CacheSessionStore => calls[Get,Put,Remove] = [" 
                    + _numGetCalls + ","
                    + _numPutCalls + ","
                    + _numRemCalls + "]"
                    + " : GetBySessionIdCalls = " + _numGetBySessionIdCalls);
            }
        }
    }
}
