/*
 * Builds and reconnects the local data accessor that document services use when working against a
 * local context. Creating one picks a storage backend from the deployment kind and the in-memory
 * flag, wraps it in a LocalContextDataAccessor and returns it. Attaching takes a storage key,
 * finds which backend owns it, and reports whether the repository is in memory. A separate check
 * answers whether a key still points at a live local context. Both factory paths set ContextInfo
 * last, after the scope log is disposed.
 */
using System.Runtime.Caching;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Context
{
  internal static class LocalDataContextFactory
  {
    public static LocalContextDataAccessor CreateLocalDataContextAccessor(
      CommonInfo contextInfo, 
      ConfigurationManager configMgr,
      bool inMemoryDataLayer)
    {
      LocalContextDataAccessor access;
      using (new ScopeLog("LocalContextDataAccessor.CreateLocalDataContextAccessor"))
      {
        //initialize new local storage implementation
        ILocalContextStorage newStorage;

        // Multi-tenant deployments get out-of-process storage, using the in-memory variant when
        // requested; any other deployment gets in-process storage with the flag passed through.
        if (IsMultiTenantDeployment(configMgr))
        {
          // use MM file
          newStorage = inMemoryDataLayer
            ? (ILocalContextStorage)InMemoryOutProcLocalStorage.CreateNewStorage(configMgr)
            : OutProcLocalContextStorage.CreateNewStorage(configMgr);
        }
        else
        {
          // use in-process storage for on premise
          newStorage = InProcLocalContextStorage.CreateNewStorage(configMgr, inMemoryDataLayer);
        }

        //initialize data accessor based on new local storage
        access = new LocalContextDataAccessor(newStorage, configMgr);

        // The storage key logged here is the kind of value AttachLocalDataContextAccessor takes to
        // reconnect to this storage.
        LogTool.LogDebug("LocalContextDataAccessor is created with new storage '{0}' and key '{1}'", newStorage.GetType().Name, newStorage.GetStorageKey());
      }

      access.ContextInfo = contextInfo;

      return access;

    }
    /// <summary>
    /// Attaches to data layer in local mode
    /// </summary>
    /// <param name="contextInfo"></param>
    /// <param name="configMgr"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static LocalContextDataAccessor AttachLocalDataContextAccessor(
      CommonInfo contextInfo, 
      ConfigurationManager configMgr, 
      string key,
      out bool attachedToInMemoryRepository)
    {
      LocalContextDataAccessor access;

      using (new ScopeLog("LocalContextDataAccessor.AttachLocalDataContextAccessor"))
      {
        /////////////////////////////////////////////////////////
        //check whether InProcLocalContextStorage is set or not
        if (InProcLocalContextStorage.IsInMemoryContextSet(key))
        {
          LogTool.LogDebug("Found existing InProcLocalContextStorage context");
          var existingStorage = InProcLocalContextStorage.AttachToExistingStorage(key);
          access = new LocalContextDataAccessor(existingStorage, configMgr);

          // For in-process storage the in-memory answer comes from the repository itself rather
          // than from the key.
          attachedToInMemoryRepository = existingStorage.GetRepository().IsInMemory();
        }
        /////////////////////////////////////////////////////////
        //check whether OutProcLocalContextStorage is set or not
        else
        {
          LogTool.LogDebug("Found existing LocalContextDataAccessor context for storage key '{0}'", key);

          // For out-of-process storage the key alone decides the backend, and the out flag is set
          // to match it.
          if (InMemoryOutProcLocalStorage.KeyBelongsToInMemoryOutProcLocalStorage(key))
          {
            LogTool.LogDebug("Constructing local context based on in-memory repository");
            access = new LocalContextDataAccessor(InMemoryOutProcLocalStorage.AttachToExistingStorage(configMgr, key), configMgr);
            attachedToInMemoryRepository = true;

          }
          else
          {
            access = new LocalContextDataAccessor(OutProcLocalContextStorage.AttachToExistingStorage(configMgr, key), configMgr);
            attachedToInMemoryRepository = false;
          }
        }
      }

      access.ContextInfo = contextInfo;
      return access;

    }

    private static bool IsMultiTenantDeployment(ConfigurationManager configManager)
    {
      // Example: a null, empty or whitespace id, or exactly "tenant-on-premise", counts as single
      // tenant; any other id, compared case-sensitively, counts as multi-tenant.
      var tenantId = configManager.GetTenantId();
      // no tenant id in single tenant, it's null
      return !string.IsNullOrWhiteSpace(tenantId) && tenantId != "tenant-on-premise";
    }

    /// <summary>
    /// Is this code executed under local context?
    /// </summary>
    /// <param name="localContextKey"></param>
    /// <returns></returns>
    public static bool IsRunninngUnderLocalContext(string localContextKey)
    {
      // True when the key is registered as an in-process context or a memory-mapped file storage
      // exists under it.
      return InProcLocalContextStorage.IsInMemoryContextSet(localContextKey)
        || MemoryMappedFileStorage.IsStorageExists(localContextKey);
    }

  }
}
