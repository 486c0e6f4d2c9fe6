/*
 * Wraps the configured ISessionStore to save, load and remove InternalSessionData per batch, and
 * decides when a batch is handled atomically without the store. Saving serializes Reporting into
 * ReportingBatchSession and writes only dirty data. It writes the whole object, or only
 * ToUpdateableSessionData when the cache configuration splits session data, and then resets the
 * dirty state. Loading in split mode merges the updatable part found under UpdatedId back through
 * Update. With SessionStoreOption.None, saving does nothing and loading returns null. A
 * DataContractSerializer that knows InternalSessionData turns session data into a stream and back.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
  internal class SessionDataManager : IDisposable
  {
    private static readonly ILogger Logger = Logging.Logger.GetInstance();

    private readonly CacheConfiguration _cacheConfig;
    private readonly IRepository Repository;

    internal SessionStoreOption SessionStoreOption { get; private set; }
    private ISessionStore SessionStore { get; set; }

    internal SessionDataManager( ConfigurationManager configMgr, IRepository repository, bool useInMemoryCache, string batchId = null )
    {
      _cacheConfig = configMgr.CacheConfiguration;
      SessionStoreOption = configMgr.SessionStoreOption;
      // useInMemoryCache reaches the factory as its useHybridCache flag, so it asks for the hybrid
      // store, not a plain memory store.
      SessionStore = SessionStoreFactory.GetStore( configMgr, useInMemoryCache, batchId );
      if ( Logger.IsDebug() )
        Logger.LogDebug( "SessionDataManager ctor: SessionStoreOption=" + SessionStoreOption + " : useInMemoryCache=" + useInMemoryCache 
          + " : SessionStore class=" + ( SessionStore != null ? SessionStore.GetType() : null ) );
      Repository = repository;
    }

    internal bool IsAtomicOperation( string batchId )
    {
      // A batch is atomic when InternalSessionData says so, or when there is neither serialization
      // nor a session store; for example, SerializeOption.None with SessionStoreOption.None makes
      // every batch id atomic.
      return InternalSessionData.IsBatchAtomic( batchId ) || ( ( _cacheConfig.SerializeOption == SerializeOption.None ) && ( SessionStoreOption == SessionStoreOption.None ) );
    }

    internal string GetBatchId( SessionData sessionData )
    {
      return GetBatchId(sessionData.BatchId);
    }

    internal string GetBatchId( CommonInfo info )
    {
      return GetBatchId(info.BatchId);
    }

    internal string GetBatchId( string batchId )
    {
      // Every atomic batch maps to the same key, "ATOMIC".
      return IsAtomicOperation( batchId ) ? "ATOMIC" : batchId;
    }

    internal void PutSessionData( InternalSessionData sessionData, bool errorIfExists=false, bool commitOnlyToMemoryCache=false, bool forceAll=false )
    {
      if ( sessionData.IsTransient || ( SessionStoreOption == SessionStoreOption.None ) ) return;

      try
      {
        // This runs before the dirty check, on every call that gets past the early return.
        if ( sessionData.Reporting != null )
          sessionData.ReportingBatchSession = sessionData.Reporting.SerializeBatch();
        if ( sessionData.IsDirty )
        {
          // forceAll writes the full object even when split session data is configured.
          if ( forceAll || !_cacheConfig.SplitSessionData )
            SessionStore.Put( sessionData, errorIfExists, commitOnlyToMemoryCache);
          else
            SessionStore.Put( sessionData.ToUpdateableSessionData(), errorIfExists, commitOnlyToMemoryCache );

          // Reached only after a successful Put, so a failed write leaves the instance dirty for
          // the next attempt.
          sessionData.ResetDirty();
        }
      }
      catch ( ArgumentException ex )
      {
        // A duplicate key raised by the store is turned into BatchAlreadyImported; any other
        // ArgumentException is passed on to the caller.
        if ( ex.Message.Contains( "An item with the same key has already been added" ) )
          throw new DocumentServicesException( DSErrorCode.BatchAlreadyImported );
        throw;
      }
    }

    internal InternalSessionData GetSessionData( CommonInfo info )
    {
      // Atomic batches are rebuilt from the caller's info and never read from the store.
      if ( InternalSessionData.IsBatchAtomic( info.BatchId ) )
        return new InternalSessionData( info );
     
      var data = GetSessionData( info.BatchId );
      // The caller's DocumentTypeXmlMap replaces the stored one.
      if ( data != null )
        data.DocumentTypeXmlMap = info.DocumentTypeXmlMap;

      return data;
    }
    
    internal InternalSessionData GetSessionData( string batchId, bool errorIfNotFound=true )
    {
      if ( SessionStoreOption == SessionStoreOption.None )
        return null;

      var sd = SessionStore.Get( batchId ) as InternalSessionData;
      if ( sd == null )
      {
        if ( errorIfNotFound )
          throw new DocumentServicesException( DSErrorCode.BatchExpired );
      }
      else 
      {
        if ( _cacheConfig.SplitSessionData )
        {
          var updateInfo = SessionStore.GetUpdatableSessionData( sd.UpdatedId );
          if ( updateInfo != null )
            sd.Update( updateInfo );
        }
      }

      return sd;
    }

    internal void RemoveSessionData( SessionData sessionData )
    {
      SessionStore.Remove( sessionData );
    }

    internal string GetLockId( InternalSessionData sessionData )
    {
      // Non-atomic batches lock on the user id; atomic ones lock on the repository session id.
      return !InternalSessionData.IsBatchAtomic(sessionData.BatchId) ? sessionData.UserId : Repository.SessionId;
    }

    internal string GetLockId( CommonInfo info )
    {
      return !InternalSessionData.IsBatchAtomic(info.BatchId) ? info.UserId : Repository.SessionId;
    }

    internal static void RemoveCachedDocument( InternalSessionData sessionData, String id )
    {
      sessionData.CachedDocIds.Remove( id );
      sessionData.DocIdsToBeCommitted.Remove( id );
      sessionData.DocIdsChangedInSession.Remove( id );
    }
    
    internal static void ClearCachedDocuments( InternalSessionData sessionData )
    {
      sessionData.CachedDocIds?.Clear();
      sessionData.DocIdsToBeCommitted.Clear();
      sessionData.DocIdsChangedInSession.Clear();
    }

    private static DataContractSerializer CreateSessionDataSerializer()
    {
      return new DataContractSerializer( typeof( SessionData ), new[] { typeof( InternalSessionData ) } );
    }

    public Stream SerializeSessionData( SessionData sessionData )
    {
      var serializer = CreateSessionDataSerializer();
      Stream stream = new MemoryStream();
      serializer.WriteObject( stream, sessionData );

      // Reset the read position
      stream.Seek( 0, SeekOrigin.Begin );
      return stream;
    }

    public SessionData DeSerializeSessionData( Stream stream )
    {
      var serializer = CreateSessionDataSerializer();
      return serializer.ReadObject( stream ) as SessionData;
    }

    public void Dispose()
    {
      if ( SessionStore != null )
      {
        SessionStore.Dispose();
      }
    }

  }
}
