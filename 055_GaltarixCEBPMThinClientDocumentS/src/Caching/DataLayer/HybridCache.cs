using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer
{
  /// <summary>
  /// Two-level cache. Reads try the first level, then the second; writes go to the first level and,
  /// unless persistOnlyToMemCache is set, to the second as well.
  /// </summary>
  internal class HybridCache : IDataLayerCache
  {
    private static readonly Logger Logger = Logger.GetInstance();
    private readonly IDataLayerCache _secondLevelCache;
    private readonly IDataLayerCache _firstLevelCache;

    public HybridCache(IRepository repository, IDataLayerCache secondLevelCache, ConfigurationManager configManager, string batchId)
    {
      if (Logger.IsDebug()) Logger.LogDebug("HybridCache(" + secondLevelCache.GetType() + ")");
      _secondLevelCache = secondLevelCache;
      // On-premise runs use a plain in-memory first level. Otherwise the first level is a local
      // database keyed by batch and tenant.
      if (configManager.IsOnPremiseEnv())
      {
        _firstLevelCache = new InMemoryDataLayerCache();
      }
      else
      {
        var cache = new LocalDatabaseCache(batchId, configManager.GetTenantId(), configManager.GetDeploymentType(), configManager.CacheConfiguration.TCDataSerializeOption);
        _firstLevelCache = new SplitStructureCache(repository, cache, false);
      }
    }
    public void Dispose()
    {
      if (Logger.IsDebug()) Logger.LogDebug("HybridCache.Dispose");

      _firstLevelCache.Dispose();

      _secondLevelCache.Dispose();
    }

    public ICollection<string> PutBaseFolder(IFolder baseFolder, bool includeDocs = true, bool persistOnlyToMemCache = false)
  {
    using (new ScopeLog("HybridCache.PutBaseFolder" + " => " + "baseFolderId=" + "{0}" + " : " + "includeDocs=" + "{1}" + " : " + "persistOnlyToMemCache = {2}",
        baseFolder.Id, includeDocs, persistOnlyToMemCache))
      {
        // The first level is always written; the persist flag is not passed down, because it only
        // decides whether the second level is used.
        ICollection<string> storedIds = _firstLevelCache.PutBaseFolder(baseFolder, includeDocs);

        if (!persistOnlyToMemCache)
        {
          Logger.LogInfo("Persisting to DBCache ID-> " + baseFolder.Id);
          // When the second level is written, its returned ids are the ones reported to the
          // caller, not the first level's.
          return _secondLevelCache.PutBaseFolder(baseFolder, includeDocs);
        }

        return storedIds;
      }
    }

  public IFolder GetBaseFolder(string id)
    {
      using (new ScopeLog("HybridCache.GetBaseFolder" + " => " + "id=" + "{0}",
          id))
      {
        //Attempt to Get From Cache
        //Attempt to Get From Database

        return _firstLevelCache.GetBaseFolder(id) ?? _secondLevelCache.GetBaseFolder(id);
      }
    }

    public IFolder GetBaseFolder(string id, ICollection<string> docIds)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("HybridCache.GetBaseFolder" + " => " + "id=" + id + ": num docIds=" + (docIds == null ? 0 : docIds.Count)) : null;
      Logger.LogDebug("docIds = " + docIds.ToString<string>());

      try
      {
        //Attempt to Get From Cache
        IFolder folder = _firstLevelCache.GetBaseFolder(id, docIds);

        if (folder != null)
        {
          return folder;
        }

        // On a first-level miss the folder is copied back into the first level. If the second
        // level also misses, folder is null and nothing is added.
        folder = _secondLevelCache.GetBaseFolder(id, docIds);
        if (folder != null)
        {
          _firstLevelCache.PutBaseFolder(folder);
        }

        return folder;
      }
      finally
      {
        Logger.LogEnd(methodTracer);
      }
    }

    public void RemoveBaseFolder(string id, ICollection<string> docIds = null, bool persistOnlyToMemCache = false)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("HybridCache.RemoveBaseFolder" 
        + " => " + "id=" + id + ": num docIds=" + ((docIds == null) ? 0 : docIds.Count)  + " : " + "persistOnlyToMemCache=" + persistOnlyToMemCache) : null;
      Logger.LogDebug("docIds = " + docIds.ToString<string>());

      // Document removal goes through RemoveDocument, which touches both levels.
      if (docIds != null)
        foreach (var docId in docIds)
          RemoveDocument(docId, persistOnlyToMemCache);

      _firstLevelCache.RemoveBaseFolder(id);

      if (!persistOnlyToMemCache)
      {
        Logger.LogInfo("Deleting from DBCache ID-> " + id);
        _secondLevelCache.RemoveBaseFolder(id);
      }
      else
      {
        Logger.LogInfo("Deleting from MemCache ID-> " + id);
      }
      Logger.LogEnd(methodTracer);
    }

    public void PutDocument(IDocument doc, bool persistOnlyToMemCache = false)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("HybridCache.PutDocument" + " => " + "docId=" + doc.Id + " : " + "persistOnlyToMemCache=" + persistOnlyToMemCache) : null;

      _firstLevelCache.PutDocument(doc, persistOnlyToMemCache);

      if (!persistOnlyToMemCache)
      {
        Logger.LogInfo("Persisting to DBCache ID-> " + doc.Id);
        _secondLevelCache.PutDocument(doc);
      }
      else
      {
        Logger.LogInfo("Persisting only to MemCache ID-> " + doc.Id);
      }
      Logger.LogEnd(methodTracer);
    }

    public IDocument GetDocument(string id, string baseId = null)
    {
      IFolder _;
      return GetDocument(id, out _, baseId);
    }

    public IDocument GetDocument(string id, out IFolder dlBase, string baseId = null)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("HybridCache.GetDocument" + " => " + "id=" + id + " : " + "baseId=" + (baseId ?? "NULL")) : null;
      dlBase = null;
      IDocument result;

      if (baseId != null)
      {
        Logger.LogDebug("get doc from base");
        dlBase = _firstLevelCache.GetBaseFolder(baseId, new List<string>{id});
        if (dlBase != null)
        {
          result = dlBase.FindDocument(id);
        }
        else
        {
          IFolder folder = GetBaseFolder(baseId);
          // Falls back to the two-level lookup; if the folder is found in neither level, folder is
          // null and the result is null.
          result = folder != null ? folder.FindDocument(id) : null;
        }
      }
      else
      {
          Logger.LogDebug("get doc from cache");
        //Get doc from the cache also adds doc to the cache the the doc is retrieved from the secondLevel or the retrieval
        //process adds it to the 1st level cache
        result = _firstLevelCache.GetDocument(id);

        if (result == null)
        {
          // Refills the first level after a second-level hit; a miss in both levels leaves result
          // null, and nothing is added.
          result = _secondLevelCache.GetDocument(id);
          if (result != null)
          {
            _firstLevelCache.PutDocument(result);
            Logger.LogDebug("added doc=" + result.Id + " to memory cache");
          }
        }
      }

      Logger.LogEnd(methodTracer);

      return result;
    }

    public void RemoveDocument(string id, bool persistOnlyToMemCache = false)
    {
      Logger.MethodLogger methodTracer = Logger.IsDebug() ? Logger.LogDebugBegin("HybridCache.RemoveDocument" + " => " + "id=" + id + " : " + "persistOnlyToMemCache=" + persistOnlyToMemCache) : null;

      // The first level is always cleared; the second level only when the flag is not set.
      _firstLevelCache.RemoveDocument(id, persistOnlyToMemCache);

      if (!persistOnlyToMemCache)
      {
        Logger.LogInfo("Deleting from DBCache ID-> " + id);
        _secondLevelCache.RemoveDocument(id);
      }
      else
      {
        Logger.LogInfo("Deleting from MemCache ID-> " + id);
      }
      Logger.LogEnd(methodTracer);
    }
  }
}
