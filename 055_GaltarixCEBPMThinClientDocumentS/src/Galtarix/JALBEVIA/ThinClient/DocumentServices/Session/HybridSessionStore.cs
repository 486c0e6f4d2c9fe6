/*
 * Layers two session stores. A first-level store is consulted first, and a second-level store
 * backs it. Puts write to the first level and, unless commitOnlyToMemoryCache is set, to the
 * second as well. A Get that misses the first level reads the second and copies any hit into the
 * first. Every key this instance writes to the first level is recorded in _cachedIds, so Dispose
 * can evict just those keys from a first-level store whose data other instances may share. Each
 * instance takes a sequential InstanceId that tags its debug log lines.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    public class HybridSessionStore : ISessionStore
    {
        private readonly ISessionStore _firstLevelCache;
        private readonly ISessionStore _secondLevelCache;
        private static long _idCounter;

        /// <summary>
        /// Used as a concurrent set of the keys this instance has placed in the first level; the
        /// stored byte is always 0.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> _cachedIds = new ConcurrentDictionary<string, byte>();

        internal long InstanceId { get; private set; }

        private static readonly Logger Logger = Logger.GetInstance();

        public HybridSessionStore(ISessionStore sessionStore, ISessionStore firstLevelStore)
        {
            // Interlocked keeps ids unique even when stores are created concurrently. The counter
            // is static, so ids keep rising across all instances.
            InstanceId = Interlocked.Increment(ref _idCounter);
            _secondLevelCache = sessionStore;
            _firstLevelCache = firstLevelStore;
            if (Logger.IsDebug())
            {
                Logger.LogDebug("HybridSessionStore<" + InstanceId + "> ctor(sessionStore) => _secondLevelCache class=" + _secondLevelCache.GetType() +
                    "> ctor(sessionStore) => _firstLevelCache class=" + ( _firstLevelCache != null ? _firstLevelCache.GetType().ToString() : "none"));
            }
        }

        public void Put(SessionData sessionData, bool errorIfExists = true, bool commitOnlyToMemoryCache = false)
        {
            if (sessionData == null)
            {
                throw new DocumentServicesException(DSErrorCode.SESSION_NOT_VALID, "SESSION_NOT_VALID", null, null);
            }
            // The duplicate check looks at the first level only, so a session held only in the
            // second level does not count as existing.
            if (_firstLevelCache.Get(sessionData.BatchId) != null)
            {
                if (errorIfExists)
                {
                    throw new ArgumentException("An item with the same key has already been added.");
                }
            }
            // errorIfExists is forwarded, so the first-level store may still throw if another
            // thread added the same batch between the check above and this call.
            PutInFirstLevelCache(sessionData, errorIfExists);
            if (!commitOnlyToMemoryCache)
            {
                // The second level is always written with errorIfExists false, because the
                // first-level check has already decided whether a duplicate is an error.
                _secondLevelCache.Put(sessionData, errorIfExists: false, commitOnlyToMemoryCache: false);
            }
            if (Logger.IsDebug())
            {
                Logger.LogDebug("HybridSessionStore<" + InstanceId+">.Put => batchId=" + sessionData.BatchId + " : _firstLevelCache.Get(batchId) is "+ ((_firstLevelCache.Get(sessionData.BatchId) != null)?"NOT NULL" : "NULL"));
            }
        }

        public void Put(UpdatableSessionData sessionData, bool errorIfExists = true, bool commitOnlyToMemoryCache = false)
        {
            if (sessionData == null)
            {
                throw new DocumentServicesException(DSErrorCode.SESSION_NOT_VALID, "SESSION_NOT_VALID", null, null);
            }
            var key = sessionData.Id;
            if (_firstLevelCache.Get(key) != null)
            {
                if (errorIfExists)
                {
                    throw new ArgumentException("An item with the same key has already been added.");
                }
            }

            // The caller's errorIfExists is passed on, so an existing entry is replaced when it is false.
            _firstLevelCache.Put(sessionData, errorIfExists, commitOnlyToMemoryCache: false);
            // The key is recorded only after the first-level write has returned, so a throwing Put
            // leaves nothing in _cachedIds for Dispose to evict.
            _cachedIds.TryAdd(key, 0);

            if (!commitOnlyToMemoryCache)
            {
                _secondLevelCache.Put(sessionData, errorIfExists: false, commitOnlyToMemoryCache: false);
            }
            if (Logger.IsDebug())
            {
                Logger.LogDebug("HybridSessionStore<" + InstanceId + ">.Put => batchId=" + sessionData.BatchId + " : _firstLevelCache.Get(batchId) is " + ((_firstLevelCache.Get(sessionData.BatchId) != null) ? "NOT NULL" : "NULL"));
            }
        }

        public SessionData Get(string batchId)
        {
            var session = _firstLevelCache.Get(batchId);
            if (Logger.IsDebug())
            {
                Logger.LogDebug("HybridSessionStore<" + InstanceId + ">.Get => batchId=" + batchId + " : _firstLevelCache.Get(batchId) is " + ((session != null) ? "NOT NULL" : "NULL"));
            }
            if (session == null)
            {
                // On a first-level miss the second level is tried. When both miss, null is
                // returned and nothing is cached.
                session = _secondLevelCache.Get(batchId);
                if (session != null)
                {
                    // The loaded copy is marked clean before it enters the first level.
                    session.ResetDirty();
                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("HybridSessionStore<" + InstanceId + ">.Get => batchId=" + batchId + " : retrieved from 2nd-level cache. Storing in 1st-level");
                    }
                    // With errorIfExists false, a concurrent request that filled the first level in
                    // the meantime does not make this Get throw.
                    PutInFirstLevelCache(session, false);
                }
            }
            return session;
        }

        public UpdatableSessionData GetUpdatableSessionData(string id)
        {
            var session = _firstLevelCache.GetUpdatableSessionData(id);
            if (Logger.IsDebug())
            {
                Logger.LogDebug("HybridSessionStore<" + InstanceId + ">.GetUpdatableSessionData => id=" + id + " : _firstLevelCache.Get(batchId) is " + ((session != null) ? "NOT NULL" : "NULL"));
            }
            if (session == null)
            {
                session = _secondLevelCache.GetUpdatableSessionData(id);
                if (session != null)
                {
                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("HybridSessionStore<" + InstanceId + ">.Get => GetUpdatableSessionData=" + id + " : retrieved from 2nd-level cache. Storing in 1st-level");
                    }
                    // Updatable data is promoted without a ResetDirty call and always with
                    // errorIfExists false.
                    PutUpdatableInFirstLevelCache(session);
                }
            }
            return session;
        }

        public void Remove(string batchId)
        {
            // Both levels are cleared, and the key is dropped from _cachedIds so Dispose does not
            // revisit it.
            _firstLevelCache.Remove(batchId);
            byte v;
            _cachedIds.TryRemove(batchId, out v);

            _secondLevelCache.Remove(batchId);
        }

        public void Remove(SessionData sessionData)
        {
            // Only InternalSessionData carries an UpdatedId; any other session comes down to
            // removal by batch id.
            var internalSession = sessionData as InternalSessionData;
            if (internalSession == null)
            {
                Remove(sessionData.BatchId);
                return;
            }

            _firstLevelCache.Remove(sessionData);
            byte v;
            _cachedIds.TryRemove(sessionData.BatchId, out v);

            _secondLevelCache.Remove(sessionData);

            // The auxiliary UpdatedId key is also removed from the first level and untracked, so
            // Dispose will not try it again.
            var updatedId = internalSession.UpdatedId;
            if (!String.IsNullOrEmpty(updatedId))
            {
                _firstLevelCache.Remove(updatedId);
                _cachedIds.TryRemove(updatedId, out v);
            }
        }

        public SessionData GetBySessionId(string sessionId)
        {
            // Session ids are looked up as batch-id keys, including the second-level fallback and
            // the promotion to the first level.
            return Get(sessionId);
        }

        /// <summary>
        /// disposes only the entries cached in THIS object, not all the entries in the MemorySessionStore
        /// </summary>
        public void Dispose()
        {
            if (Logger.IsDebug())
            {
                Logger.LogDebug("HybridSessionStore.Dispose");
            }
            // ConcurrentDictionary.Keys returns a snapshot, so removing entries from the first
            // level during this loop is allowed.
            foreach (var cachedId in _cachedIds.Keys)
            {
                _firstLevelCache.Remove(cachedId);
            }
            _cachedIds.Clear();
            // The first-level store is not disposed, only emptied of this instance's keys, while
            // the second level is disposed outright.
            _secondLevelCache.Dispose();
        }

        /// <summary>
        /// Put and Get both write through this helper, so every SessionData placed in the first
        /// level is tracked in _cachedIds.
        /// </summary>
        private void PutInFirstLevelCache(SessionData sessionData, bool errorIfExists)
        {
            var key = sessionData.BatchId;
            _firstLevelCache.Put(sessionData, errorIfExists, commitOnlyToMemoryCache: false);
            _cachedIds.TryAdd(key, 0);
        }

        private void PutUpdatableInFirstLevelCache(UpdatableSessionData sessionData)
        {
            var key = sessionData.Id;
            _firstLevelCache.Put(sessionData, errorIfExists: false, commitOnlyToMemoryCache: false);
            _cachedIds.TryAdd(key, 0);
        }
    }
}
