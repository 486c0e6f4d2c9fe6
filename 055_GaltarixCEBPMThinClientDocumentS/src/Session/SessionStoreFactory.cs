/*
 * Chooses the ISessionStore for SessionDataManager from the configured SessionStoreOption. On
 * premises, when a hybrid cache is requested, it wraps that store in a HybridSessionStore together
 * with a local-database store built for the batch. The memory store is a single static instance,
 * so every caller that selects it shares the same sessions.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
  /// <summary>
  /// Session store factory class.
  /// <para />
  /// Returns instance of the session store that will be used by the SessionDataManager.
  /// </summary>
  public class SessionStoreFactory
  {
    private static readonly ISessionStore _memoryStore = new MemorySessionStore();
    private static readonly Logger Logger = Galtarix.CEBPM.ThinClient.DocumentServices.Logging.Logger.GetInstance();

    public static ISessionStore GetStore( ConfigurationManager configMgr, bool useHybridCache=false, string batchId=null )
    {
      ISessionStore store = GetStore( configMgr.SessionStoreOption, configMgr );
      // The hybrid wrapper is used only when it is requested and the environment is on premises;
      // otherwise the configured store is returned alone.
      if (useHybridCache && configMgr.IsOnPremiseEnv())
      {
        //Use LocalDatabaseSessionStore as a local cache for on-premise scenarios
        var localStoreOption = configMgr.IsOnPremiseEnv() ? SessionStoreOption.LocalDatabaseSessionStore : SessionStoreOption.MemorySessionStore;
        store = new HybridSessionStore(store, GetStore(localStoreOption, configMgr, batchId));
      }
      return store;
    }

    private static ISessionStore GetStore( SessionStoreOption storeOption, ConfigurationManager configMgr, string batchId=null )
    {
      if ( Logger.IsDebug() )
        Logger.LogDebug( "SessionStoreFactory.GetStore: storeOption=" + storeOption );
      // An option with no case, such as SessionStoreOption.None, leaves this null and the factory
      // returns null.
      ISessionStore store = null;
      switch ( storeOption )
      {
        case SessionStoreOption.DatabaseSessionStore:
          store = new CacheSessionStore( configMgr.GetSessionStoreConfiguration( SessionStoreOption.DatabaseSessionStore ) );
          break;
        case SessionStoreOption.LocalDatabaseSessionStore:
          // The local store's configuration is built here without serialization and is scoped by
          // tenant, deployment type and batch id instead of being read from the session store
          // configuration.
          store = new CacheSessionStore( new CacheConfiguration( SerializeOption.None, CacheStoreOption.LocalDatabase, "default", false ) { TenantId = configMgr.GetTenantId(), DeploymentType = configMgr.GetDeploymentType(), BatchId = batchId } );
          break;
        case SessionStoreOption.AppFabricSessionStore:
          store = new CacheSessionStore( configMgr.GetSessionStoreConfiguration() );
          break;
        case SessionStoreOption.MemorySessionStore:
          store = _memoryStore;
          break;
        case SessionStoreOption.WebSessionStore:
          store = new WebSessionStore();
          break;
      }
      return store;
    }
  }
}
