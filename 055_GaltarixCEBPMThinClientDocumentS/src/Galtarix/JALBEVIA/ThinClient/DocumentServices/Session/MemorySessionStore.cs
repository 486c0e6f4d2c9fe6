/*
 * Keeps sessions in two static concurrent dictionaries: one holds SessionData keyed by BatchId,
 * the other UpdatableSessionData keyed by Id. Because the dictionaries are static, every instance
 * reads and writes the same entries. Dispose leaves them in place, so entries outlive any one
 * instance, and callers such as HybridSessionStore remove their own keys.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    /// <summary>
    /// store session information in memory.
    /// </summary>
    internal class MemorySessionStore : ISessionStore
    {
        // Intentionally static: only one session per batch/workflow is allowed! -> shared among all threads
        private static readonly ConcurrentDictionary<string, SessionData> _sessions = new ConcurrentDictionary<string, SessionData>();
        /// <summary>
        /// Kept apart from _sessions, so a SessionData and an UpdatableSessionData with the same
        /// key string do not collide.
        /// </summary>
        private static readonly ConcurrentDictionary<string, UpdatableSessionData> _updatables = new ConcurrentDictionary<string, UpdatableSessionData>();

        public void Put(SessionData sessionData, bool errorIfExists, bool commitOnlyToMemoryCache = false)
        {
            // TryAdd inserts atomically. On an existing key the method throws when errorIfExists
            // is true, and otherwise overwrites through the indexer. A null BatchId makes the
            // dictionary throw ArgumentNullException.
            if (!_sessions.TryAdd(sessionData.BatchId, sessionData))
            {
                if (errorIfExists)
                {
                    throw new ArgumentException("An item with the same key has already been added.");
                }
                _sessions[sessionData.BatchId] = sessionData;
            }
        }

        public void Put(UpdatableSessionData updatableData, bool errorIfExists, bool commitOnlyToMemoryCache = false)
        {
            // The same add-or-overwrite rule as the SessionData overload, applied to the updatable
            // dictionary keyed by Id.
            if (!_updatables.TryAdd(updatableData.Id, updatableData))
            {
                if (errorIfExists)
                {
                    throw new ArgumentException("An item with the same key has already been added.");
                }
                _updatables[updatableData.Id] = updatableData;
            }
        }

        public SessionData Get(string batchId)
        {
            SessionData sessionData;
            // TryGetValue leaves null on a miss, so an unknown batch id returns null instead of
            // throwing.
            _sessions.TryGetValue(batchId, out sessionData);
            return sessionData;
        }

        public UpdatableSessionData GetUpdatableSessionData(string id)
        {
            UpdatableSessionData updatableData;
            _updatables.TryGetValue(id, out updatableData);
            return updatableData;
        }

        public void Remove(string batchId)
        {
            SessionData sessionData;
            // Removing a key that is not present does nothing.
            _sessions.TryRemove(batchId, out sessionData);
        }

        public void Remove(SessionData sessionData)
        {
            Remove(sessionData.BatchId);
            var internalSession = sessionData as InternalSessionData;
            if (internalSession != null)
            {
                // also remove auxiliar data
                if (!String.IsNullOrEmpty(internalSession.UpdatedId))
                {
                    UpdatableSessionData updatableSessionData;
                    // The auxiliary entry is removed by UpdatedId; a null or empty UpdatedId skips
                    // this step.
                    _updatables.TryRemove(internalSession.UpdatedId, out updatableSessionData);
                }
            }
        }

        public SessionData GetBySessionId(string sessionId)
        {
            // The session id is used directly as the batch-id key.
            return Get(sessionId);
        }

        public void Dispose()
        {
        }
    }
}
