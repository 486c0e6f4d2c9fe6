/*
 * Backs ICache with the ASP.NET session state, so its entries are visible only within the current
 * user's session. Each call reads the session afresh, from the injected session if one was set and
 * otherwise from the current HTTP context.
 */
using System.Collections.Generic;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary>
    /// HttpCache implementation of ICache interface. Caches in the HttpSession. 
    /// </summary>
    internal class HttpSessionCache : ICache
    {
        /// <summary>
        /// Normally HttpContext.Current.Session, but during application (global.asax) startup the HttpContext may not be fully created
        /// and so we need to grab the Session when it is injected.
        /// </summary>
        private System.Web.SessionState.HttpSessionState _session = null;
        /// <summary>
        /// Before InjectSession is called, every access needs a live HttpContext.Current with
        /// session state enabled.
        /// </summary>
        private System.Web.SessionState.HttpSessionState HttpSession { get { return _session != null ? _session : HttpContext.Current.Session; } }

        public void Dispose()
        {
        }

        public object Get(string key)
        {
            return HttpSession[key];
        }

        public IDictionary<string, object> Get(ICollection<string> keys)
        {
            var ret = new Dictionary<string, object>();
            foreach (var key in keys)
            {
                // Missing keys, and keys whose stored value is null, are left out of the returned
                // dictionary.
                if (HttpSession[key] != null)
                {
                    ret[key] = HttpSession[key];
                }
            }
            return ret;
        }

        public void Put(string key, object item, bool errorIfExists = false)
        {
            // Without errorIfExists, an existing entry is overwritten.
            if (errorIfExists && Exists(key))
            {
                throw new System.Exception("An item with the same key has already been added");
            }
            HttpSession[key] = item;
        }

        public void Remove(string key)
        {
            HttpSession.Remove(key);
        }

        public void Remove(ICollection<string> keys)
        {
            keys.ForEach(Remove);
        }

        public bool Exists(string key)
        {
            // A stored null counts as absent, so Put with errorIfExists can replace it.
            return HttpSession[key] != null;
        }

        public void Clear()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The session applies only to this instance. CacheFactory creates a new HttpSessionCache
        /// on each call, so the injected instance must be kept and reused.
        /// </summary>
        internal void InjectSession(System.Web.SessionState.HttpSessionState session)
        {
            _session = session;
        }
    }
}
