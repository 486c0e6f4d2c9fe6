/*
 * Stores a folder structure and its documents as separate serialized streams in one ICache, with
 * the folder under its id and each document under its own id. PutBaseFolder asks the repository to
 * serialize the structure, which hands back one stream per document; the structure is always
 * stored, and the document streams only when includeDocs is true. GetBaseFolder reads the
 * structure, preloads the requested document streams, and passes OnDocStreamRetriever so the
 * repository can pull other documents from the same cache by id. Static counters shared by all
 * instances feed PrintNumberOfCalls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer
{
  /// <summary>
  /// Folders and documents share one key space in the wrapped cache, so a document id equal to a
  /// folder id overwrites that entry.
  /// </summary>
  internal class SplitStructureCache : IDataLayerCache
  {
    private static readonly Logger Logger = Logger.GetInstance();
    /// <summary>
    /// Used only to turn folders and documents into streams and back; this class never loads data
    /// from the repository.
    /// </summary>
    private readonly IRepository _serializer;
    private readonly ICache _cache;
    /// <summary>
    /// Static, so these totals cover every instance and are read only by PrintNumberOfCalls.
    /// </summary>
    private static int _getBaseFolderCalls;
    private static int _getDocumentCalls;

    internal ICache UnderlyingCache
    {
      get { return _cache; }
    }

    public SplitStructureCache(IRepository serializer, ICache cache, bool useAllDocs = false)
    {
      _serializer = serializer;
      _cache = cache;
    }

    public ICollection<string> PutBaseFolder(IFolder baseFolder, bool includeDocs = true, bool persistOnlyToMemCache = false)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("SplitStructureCache.PutBaseFolder" + " => " + "baseFolder=[" + baseFolder.Id + baseFolder.Id + ", " + baseFolder.LockedBy + "]" + " : includeDocs=" + includeDocs + " : " + "persistOnlyToMemCache=" + persistOnlyToMemCache, true) : null;
      Stream baseStream = new MemoryStream();
      IList<string> storedIds = new List<string>();

      try
      {
        // serialize the base folder
        IDictionary<string, Stream> docStreams = _serializer.SerializeStructure(baseFolder, baseStream);
        // errorIfExists is false, so storing the same folder again replaces its structure entry
        // instead of throwing.
        _cache.Put(baseFolder.Id, baseStream, false);

        // With includeDocs false the document streams are dropped and an empty list is returned;
        // those documents must already be cached under their ids for later reads to find them.
        if (includeDocs)
        {
          foreach (KeyValuePair<string, Stream> bit in docStreams)
          {
            _cache.Put(bit.Key, bit.Value, false);
            // Recorded as each entry is written so the catch block can undo exactly those entries.
            storedIds.Add(bit.Key);
          }
        }

        // Holds document ids only, never the folder id: a folder with documents A and B returns
        // [A, B].
        return storedIds;
      }
      catch (Exception ex)
      {
        Logger.LogError("Could not add '" + baseFolder.Id + "' to cache: " + ex.Message);
        // The folder key and any document entries already written before the failure are removed
        // here.
        RemoveBaseFolder(baseFolder.Id, storedIds);
        throw;
      }
      finally
      {
        Logger.LogEnd(methodTracer);
      }
    }

    //this signature is needed for extension methods calling with null docIds.
    public IFolder GetBaseFolder(string baseId)
    {
      return GetBaseFolder(baseId, null);
    }

    /// <summary>
    /// A missing structure entry returns null whatever docIds holds; null docIds means no documents
    /// are preloaded.
    /// </summary>
    public IFolder GetBaseFolder(string baseId, ICollection<string> docIds)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("SplitStructureCache.GetBaseFolder" + " => " + "baseId=" + baseId + ": num docIds=" + (docIds == null ? 0 : docIds.Count), true) : null;
      _getBaseFolderCalls++;

      IFolder baseFolder = null;
      var stream = (Stream)_cache.Get(baseId);

      if (stream != null)
      {
        var documentStreamsInBase = new Dictionary<string, Stream>();
        if (docIds != null)
        {
          // retrieve all document blocks
          IDictionary<string, object> documentStreams = _cache.Get(docIds);
          foreach (KeyValuePair<string, object> pair in documentStreams)
          {
            var documentStream = (Stream)pair.Value;
            // The cache may return the stream object that was written, left at its end, so it is
            // rewound before reading.
            documentStream.Seek(0, SeekOrigin.Begin);
            documentStreamsInBase[pair.Key] = documentStream;
          }
        }

        stream.Seek(0L, SeekOrigin.Begin);
        // Preloaded streams are keyed by document id; the callback gives the repository access to
        // any further document stream in this cache.
        baseFolder = _serializer.DeserializeStructure(stream, documentStreamsInBase, OnDocStreamRetriever);
      }

      Logger.LogEnd(methodTracer);
      return baseFolder;
    }

    public void RemoveBaseFolder(string id, ICollection<string> docIds = null, bool persistOnlyToMemCache = false)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("SplitStructureCache.RemoveBaseFolder" + " => " + "id=" + id + ": num docIds=" + ((docIds == null) ? 0 : docIds.Count) + " : " + "persistOnlyToMemCache=" + persistOnlyToMemCache) : null;
      Logger.LogDebug("docIds = " + docIds.ToString<string>());

      // With null docIds only the folder entry goes; document entries stay cached.
      if(docIds != null)
        foreach (var docId in docIds)
          _cache.Remove(docId);

      _cache.Remove(id);

      Logger.LogEnd(methodTracer);
    }

    public void PutDocument(IDocument doc, bool persistOnlyToMemCache = false)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("SplitStructureCache.PutDocument" + " => " + "docId=" + doc.Id + ", " + doc.LockedBy + "]" + " : " + "persistOnlyToMemCache=" + persistOnlyToMemCache) : null;
      Stream stream = new MemoryStream();
      _serializer.SerializeDocument(doc, stream);
      // Replaces any earlier entry under this document id.
      _cache.Put(doc.Id, stream, false);
      Logger.LogEnd(methodTracer);
    }

    public IDocument GetDocument(string id, string baseId = null)
    {
      IFolder dlBase;
      return GetDocument(id, out dlBase, baseId);
    }

    /// <summary>
    /// A hit needs the document entry, plus the folder entry when baseId is given; otherwise null.
    /// dlBase is set only on the baseId path.
    /// </summary>
    public IDocument GetDocument(string id, out IFolder dlBase, string baseId = null)
    {
      const string source = "SplitStructureCache.GetDocument";
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin(source + " => " + "id=" + id + " : " + "baseId=" + (baseId ?? "NULL")) : null;

      Interlocked.Increment(ref _getDocumentCalls);
      IDocument result = null;
      dlBase = null;
      var stream = (Stream)_cache.Get(id);

      if (stream != null)
      {
        stream.Seek(0L, SeekOrigin.Begin);
        if (baseId != null)
        {
          // Only this document is supplied up front; the folder's other documents are left to the
          // callback.
          var documentStreams = new Dictionary<string, Stream> { { id, stream } };
          var baseStream = (Stream)_cache.Get(baseId);
          // If the folder entry is missing, the document is reported as a cache miss.
          if (baseStream != null)
          {
            baseStream.Seek(0L, SeekOrigin.Begin);
            IFolder folder = _serializer.DeserializeStructure(baseStream, documentStreams, OnDocStreamRetriever);
            result = folder.FindDocument(id);
            dlBase = folder;
          }
        }
        else
        {
          // Without baseId the document is read on its own, with no folder around it.
          result = _serializer.DeserializeDocument(stream);
        }
      }

      Logger.LogEnd(methodTracer);
      return result;
    }

    /// <summary>
    /// Fetches one document stream by id for the repository, rewinding it when seekable and logging
    /// the time taken at debug level.
    /// </summary>
    private Stream OnDocStreamRetriever(string documentId)
    {
      DateTime start = DateTime.Now;

      Stream documentStream = (Stream)_cache.Get(documentId);
      if (documentStream.CanSeek) documentStream.Seek(0L, SeekOrigin.Begin);

      if (Logger.IsDebug()) Logger.LogDebug("SplitStructureCache.OnDocStreamRetriever" + " => " + "Get Document from cache" + " ---> " + Utils.GetElapsedMillis(start));

      return documentStream;
    }

    public void RemoveDocument(string id, bool persistOnlyToMemCache = false)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("SplitStructureCache.RemoveDocument" + " => " + "id=" + id + " : " + "persistOnlyToMemCache=" + persistOnlyToMemCache) : null;
      _cache.Remove(id);
    Logger.LogEnd(methodTracer);
    }

    public void Dispose()
    {
      _cache.Dispose();
    }

    /// <summary>
    /// Writes both counters only when debug logging is enabled.
    /// </summary>
    internal static void PrintNumberOfCalls()
    {
      if (Logger.IsDebug())
      {
        Logger.LogDebug(new StringBuilder("SplitStructureCache.PrintNumberOfCalls")
          .Append(" => GetBaseFolderCalls = ").Append(_getBaseFolderCalls)
          .Append(" : GetDocumentCalls = ").Append(_getDocumentCalls).ToString());
      }
    }
  }
}
