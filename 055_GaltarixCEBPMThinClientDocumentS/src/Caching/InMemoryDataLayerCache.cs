using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using System.Collections.Generic;
using System.Runtime.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary>
    /// In-Memory caching for the DataLayer. The DataLayer requires that any cache being fed to the DataLayer behave in a certain fashion
    /// The hybrid cache meets these requirements, and should be substituted in instances where the Document Services DLL is being used
    /// WITHOUT REQUIRING NETWORK OVERHEAD.  This cache exists for the very sole purpose of saving network calls to resources that
    /// are not being used in the first place (such as an InputPath in the CAPTURE deployment type)
    /// </summary>
    internal class InMemoryDataLayerCache : IDataLayerCache
    {
        /// <summary>
        /// Shares MemoryCache.Default with the rest of the process; _cachedIds records what this
        /// instance added so Dispose removes only those entries.
        /// </summary>
        private readonly System.Runtime.Caching.MemoryCache _inMemoryCache = System.Runtime.Caching.MemoryCache.Default;
        /// <summary>
        /// HashSet is not thread-safe; an instance must not be used from several threads
        /// concurrently.
        /// </summary>
        private readonly HashSet<string> _cachedIds = new HashSet<string>();

        public void Dispose()
        {
            foreach (var id in _cachedIds)
            {
                _inMemoryCache.Remove(id);
            }
            _cachedIds.Clear();
        }

        #region BaseFolderMethods

        /// <summary>
        /// Always stores in memory only, ignoring includeDocs and persistOnlyToMemCache, and
        /// returns an empty list of persisted ids.
        /// </summary>
        public ICollection<string> PutBaseFolder(IFolder baseFolder, bool includeDocs = true, bool persistOnlyToMemCache = false)
        {
            LogTool.LogInfo("Persisting only to MemCache ID-> {0}", baseFolder.Id);
            // Items have no expiration and stay until removed or Dispose runs.
            _inMemoryCache.Set(baseFolder.Id, baseFolder, new CacheItemPolicy());
            _cachedIds.Add(baseFolder.Id);
            return new List<string>();
        }

        public IFolder GetBaseFolder(string id)
        {
            return _inMemoryCache.Get(id) as IFolder;
        }

        /// <summary>
        /// docIds is ignored; the whole cached folder is returned.
        /// </summary>
        public IFolder GetBaseFolder(string id, ICollection<string> docIds)
        {
            return GetBaseFolder(id);
        }

        public void RemoveBaseFolder(string id, ICollection<string> docIds = null, bool persistOnlyToMemCache = false)
        {
            _inMemoryCache.Remove(id);
            _cachedIds.Remove(id);
        }
        #endregion

        #region Document Methods

        public void PutDocument(IDocument doc, bool persistOnlyToMemCache = false)
        {
            _inMemoryCache.Set(doc.Id, doc, new CacheItemPolicy());
            _cachedIds.Add(doc.Id);
        }

        public IDocument GetDocument(string id, string baseId)
        {
            return _inMemoryCache.Get(id) as IDocument;
        }

        /// <summary>
        /// dlBase is always null because no base folder is resolved here.
        /// </summary>
        public IDocument GetDocument(string id, out IFolder dlBase, string baseId)
        {
            dlBase = null;
            return _inMemoryCache.Get(id) as IDocument;
        }

        public void RemoveDocument(string id, bool persistOnlyToMemCache = false)
        {
            _inMemoryCache.Remove(id);
            _cachedIds.Remove(id);
        }
        #endregion
    }
}
