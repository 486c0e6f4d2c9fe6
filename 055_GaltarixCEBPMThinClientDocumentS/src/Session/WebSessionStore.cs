/*
 * Keeps session objects in the ASP.NET session of the current request, under a key made from the
 * full name of the SessionData type followed by an id. SessionData entries are keyed by BatchId
 * and UpdatableSessionData entries by their Id, both in the same key space. Without a current
 * HttpContext or session, writes throw DS_ERR_NO_SESSION, reads return null and removals do
 * nothing.
 */
using System;
using System.Text;
using System.Web;
using System.Web.SessionState;

using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    internal class WebSessionStore : ISessionStore
    {
        private static readonly Logger Logger = Logger.GetInstance();

        public void Put(SessionData sessionData, bool errorIfExists = false, bool commitOnlyToMemoryCache = false)
        {
            if (IsSessionAlive())
            {
                if (Logger.IsDebug())
                {
                    Logger.LogDebug("WebSessionStore.Put with session = " + HttpContext.Current.Session.SessionID);
                }
                // Overwrites any entry already stored for this batch id.
                HttpContext.Current.Session[GetSessionKey(sessionData.BatchId)] = sessionData;
            }
            else
            {
                throw new DocumentServicesException(DSErrorCode.DS_ERR_NO_SESSION);
            }
        }

        public void Put(UpdatableSessionData updatableData, bool errorIfExists, bool commitOnlyToMemoryCache = false)
        {
            if (IsSessionAlive())
            {
                if (Logger.IsDebug())
                {
                    Logger.LogDebug("WebSessionStore.Put (updatable) with session = " + HttpContext.Current.Session.SessionID);
                }
                HttpContext.Current.Session[GetSessionKey(updatableData.Id)] = updatableData;
            }
            else
            {
                throw new DocumentServicesException(DSErrorCode.DS_ERR_NO_SESSION);
            }
        }

        /// <summary>
        /// This static variant reads from an explicitly passed session state instead of
        /// HttpContext.Current, and skips the liveness check.
        /// </summary>
        public static SessionData Get(HttpSessionState session, String batchId)
        {
            return session[GetSessionKey(batchId)] as SessionData;
        }

        public SessionData Get(String batchId)
        {
            if (!IsSessionAlive())
            {
                return null;
            }
            // The as cast returns null both when the key is absent and when the entry holds
            // another type.
            return HttpContext.Current.Session[GetSessionKey(batchId)] as SessionData;
        }

        public UpdatableSessionData GetUpdatableSessionData(String id)
        {
            if (!IsSessionAlive())
            {
                return null;
            }
            return HttpContext.Current.Session[GetSessionKey(id)] as UpdatableSessionData;
        }

        public void Remove(String batchId)
        {
            if (!IsSessionAlive())
            {
                return;
            }
            if (Logger.IsDebug())
            {
                Logger.LogDebug("WebSessionStore.Remove with session = " + HttpContext.Current.Session.SessionID);
            }
            HttpContext.Current.Session.Remove(GetSessionKey(batchId));
        }

        /// <summary>
        /// Removes the batch entry and, for an InternalSessionData with an UpdatedId, the matching
        /// updatable snapshot as well. The second removal rechecks the session because the first
        /// call returns silently when there is none.
        /// </summary>
        public void Remove(SessionData sessionData)
        {
            Remove(sessionData.BatchId);
            var data = sessionData as InternalSessionData;
            if (data != null && !String.IsNullOrEmpty(data.UpdatedId) && IsSessionAlive())
            {
                HttpContext.Current.Session.Remove(GetSessionKey(data.UpdatedId));
            }
        }

        /// <summary>
        /// Treats the given id as a batch id.
        /// </summary>
        public SessionData GetBySessionId(String sessionId)
        {
            return Get(sessionId);
        }

        public void Dispose()
        {
        }

        private static Boolean IsSessionAlive()
        {
            return HttpContext.Current != null && HttpContext.Current.Session != null;
        }

        /// <summary>
        /// Example: id "42" gives the SessionData type name with "42" appended, while a null id
        /// leaves just the type name.
        /// </summary>
        private static String GetSessionKey(String batchId)
        {
            return new StringBuilder().Append(typeof(SessionData).ToString()).Append(batchId).ToString();
        }
    }
}
