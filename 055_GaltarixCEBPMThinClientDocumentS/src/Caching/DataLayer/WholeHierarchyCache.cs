/*
 * Caches a whole folder hierarchy as one serialized stream under the folder id, with documents
 * storable as separate entries under their own ids. A document is read back only through its base
 * folder: the hierarchy is deserialized whole and the document looked up in it, so the separately
 * stored document entry is not what GetDocument returns. Timing values come from one stopwatch
 * started in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer
{
  class WholeHierarchyCache : IDataLayerCache
  {
    private IRepository _serializer;
    private ICache _cache;
    private Stopwatch _stopwatch;

        public WholeHierarchyCache(IRepository serializer, ICache cache)
    {
      _serializer = serializer;
      _cache = cache;
      _stopwatch = Stopwatch.StartNew();
    }

    public ICollection<string> PutBaseFolder(IFolder baseFolder, bool includeDocs = true, bool persistOnlyToMemCache = false)
    { 
      // Any stream already cached under this id is disposed before the new one takes its key.
      var stream = (Stream)_cache.Get(baseFolder.Id);

      if (stream != null)
      {
        stream.Dispose();
      }

      stream = new MemoryStream();

      long startSerialize = _stopwatch.ElapsedMilliseconds;
      _serializer.Serialize(baseFolder, stream);
      long endSerialize = _stopwatch.ElapsedMilliseconds;
      _cache.Put(baseFolder.Id, stream, false);

      // The hierarchy goes into a single entry, so there are no document ids to report.
      return new List<string>();
    }

    public IFolder GetBaseFolder(string baseId)
    {
      return GetBaseFolder(baseId, null);
    }

    /// <summary>
    /// docIds has no effect; the full hierarchy is always deserialized.
    /// </summary>
    public IFolder GetBaseFolder(string baseId, ICollection<string> docIds)
    {
      IFolder baseFolder = null;
      long startDeserialize = _stopwatch.ElapsedMilliseconds;
      var stream = (Stream)_cache.Get(baseId);

      if (stream != null)
      {
        stream.Seek(0, SeekOrigin.Begin);
        startDeserialize = _stopwatch.ElapsedMilliseconds;
        baseFolder = _serializer.Deserialize(stream);
      }

      return baseFolder;
    }

    public void RemoveBaseFolder(string id, ICollection<string> docIds = null, bool persistOnlyToMemCache = false)
    {
      _cache.Remove(id);
    }

    public void PutDocument(IDocument doc, bool persistOnlyToMemCache = false)
    { 
      var stream = (Stream)_cache.Get(doc.Id);

      if (stream != null)
      {
        stream.Dispose();
      }

      stream = new MemoryStream();
      _serializer.SerializeDocument(doc, stream);
      _cache.Put(doc.Id, stream, false);
    }

    public IDocument GetDocument(string id, string baseId = null)
    {
     IFolder dlBase;
      return GetDocument(id, out dlBase, baseId);
    }

    /// <summary>
    /// A document is found only when baseId names a cached folder that contains it; dlBase is that
    /// folder or null.
    /// </summary>
    public IDocument GetDocument(string id, out IFolder dlBase, string baseId)
    {
      IDocument result = null;
      dlBase = GetBaseFolder(baseId);

      if (dlBase != null)
      {
        result = dlBase.FindDocument(id);
      }

      return result;
    }

    public void RemoveDocument(string id, bool persistOnlyToMemCache = false)
    {
      _cache.Remove(id);
    }

    public void Dispose()
    {
      _cache.Dispose();
    }

    /// <summary>
    /// Walks up from the document's parent, not the document, and returns the first ancestor whose
    /// id equals baseId, or null at the root.
    /// </summary>
    private IFolder FindBaseFolder(IDocument doc, string baseId)
    {
      IFolder parent = doc.ParentFolder;

      while (parent != null && !parent.Id.Equals(baseId))
      {
        parent = parent.ParentFolder;
      }

      return parent;
    }
  }
}
