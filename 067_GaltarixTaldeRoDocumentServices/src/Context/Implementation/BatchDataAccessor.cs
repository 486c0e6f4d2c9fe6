/*
 * Serves documents and folders through a session-bound cache in front of a data layer accessor.
 * Reads look in the cache first, and on a miss they load from the data layer and cache the result.
 * Writes either go only to the cache or go to the data layer and then the cache, depending on
 * BatchSaveOptions. Each read or write that changes the session's DocIdsToBeCommitted,
 * DocIdsChangedInSession or CachedDocIds writes the session back through SessionManager. Dispose
 * releases both the cache and the data layer accessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Reporting;
using DSErrorCode = Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode;
using SessionDataManager = Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionDataManager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;

namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation
{
    ///<summary>
    /// Provides a "batch based" data accessor, which is based on sessions. In this mode we always work with the Web-scenario, 
    /// which means in case you actual work in an offline environment, we still handle the data via sessions - which has the advantage
    /// that the little less number of requests are sent
    /// </summary>
    internal class BatchDataAccessor : IDataAccessor
    {
        #region public methods
        public CommonInfo ContextInfo { get; set; }

        public InternalSessionData Session { get; set; }
        
        public ConfigurationManager ConfigManager { get; set; }

        private IDataLayerCache Cache { get; set; }

        private IDataAccessor DataLayerAccessor { get; set; }

        private Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionDataManager SessionManager { get; set; }

        private String BatchId { get; set; }

        /// <summary>
        /// Constructor to instantiate the data accessor. Sets ContextInfo to the default one.
        /// </summary>
        /// <param name="contextInfo"> Info like the BaseUri of the module being accessed, the Document Service instance to use, transaction/session id. </param>
        /// <param name="configMgr"> needed because of particularities of the different implementations </param>
        /// <param name="useHybridCache"> Indicates if a hybrid cache should be used or not. </param>
        public BatchDataAccessor(CommonInfo contextInfo, ConfigurationManager configMgr, Boolean useHybridCache = false,
            Boolean useInMemoryRepository = false, AccessorConfig accessorConfig = null)
        {
            // The batch id is kept so that later calls fetch the current session data by it.
            String batchId = contextInfo.BatchId;
            this.BatchId = batchId;

            DataLayerAccessor = new DataLayerAccessor(ContextInfo, configMgr);
     
            this.SessionManager = new SessionDataManager(configMgr, this.DataLayerAccessor.GetRepository(), useHybridCache, batchId);
            // Once the session is loaded, ContextInfo becomes the session's CommonInfo, and the
            // data layer accessor is pointed at that same object.
            Session = this.SessionManager.GetSessionData(contextInfo);
            Session.DocumentTypeVariantMap = contextInfo.DocumentTypeVariantMap;
            ContextInfo = Session.CommonInfo;
            this.DataLayerAccessor.ContextInfo = ContextInfo;

            if (accessorConfig != null)
            {
                // An activity type given in the accessor config overrides the one held by the
                // session's context.
                ContextInfo.ActivityType = accessorConfig.ActType;
            }

            ConfigManager = configMgr;

            // The split structure cache sits over the repository and is always built.
            this.Cache = new Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer.SplitStructureCache(DataLayerAccessor.GetRepository(),CacheFactory.GetCache(configMgr.CacheConfiguration), false);
            if (useHybridCache && configMgr.IsOnPremiseEnv())
            {
                // Only when a hybrid cache is requested and the environment is on-premise is the
                // split cache wrapped in a HybridCache.
                this.Cache = new HybridCache(DataLayerAccessor.GetRepository(), this.Cache, configMgr, batchId);
            }
        }

        public IDocument GetDocument(string id, DocumentLoadOptions docLoadOptions)
        {
            // Session data is fetched again by batch id, so changes made through the session
            // manager are seen.
            var sessionData = this.SessionManager.GetSessionData(BatchId);
            IDocument doc;

            var baseFolderId = InternalSessionData.GetBaseFolderId(sessionData);
            if (baseFolderId != null)
            {
                // With a base folder, the document is found inside the cached base folder, which
                // is asked to load just this id.
                var baseFolder = this.Cache.GetBaseFolder(baseFolderId, new[] { id });
                doc = baseFolder.FindDocument(id);
            }
            else
            {
                doc = this.Cache.GetDocument(id, null);
            }

            bool needToCache = false;
            if (doc == null)
            {
                doc = this.DataLayerAccessor.GetDocument(id, docLoadOptions);
                if (doc != null)
                {
                    // A document loaded from the data layer is cached so the next call finds it
                    // there.
                    needToCache = true;
                }
            }

            if (doc != null)
            {
                if (doc.IsPartial)
                {
                    // A partial document is fully loaded and cached again, so the cache then holds
                    // the full document.
                    doc.LoadPartialDocument();
                    needToCache = true;
                }

                if (needToCache)
                {
                    this.Cache.PutDocument(doc, false);
                    if (sessionData.CachedDocIds == null)
                    {
                        // The cached-id list is created on first use.
                        sessionData.CachedDocIds = new List<string>();
                    }
                    sessionData.CachedDocIds.Add(doc.Id);
                    // The session is written back so the new cached id survives across calls.
                    this.SessionManager.PutSessionData(sessionData, false, false, false);
                }
            }
            return doc;
        }

        public IDocumentInfo GetDocumentInformation(string id)
        {
            var sessionData = this.SessionManager.GetSessionData(BatchId);

            // On a miss, information comes straight from the repository and nothing is cached.
            var doc = Cache.GetDocument(id, sessionData.BaseFolderId);
            if (doc == null)
            {
                return this.DataLayerAccessor.GetRepository().GetDocumentInformation(id);
            }
            if (doc.IsPartial)
            {
                doc.LoadPartialDocument();
            }
            return doc;
        }

        public IDocument SaveDocument(IDocument document, SaveOptions options)
        {
            IRootFolder rootFolder = document.RootFolder;
            var sessionData = Session;
            IFolder baseFolder;
            // Every save marks the document as changed in this session and as pending commit,
            // whichever path follows.
            sessionData.DocIdsToBeCommitted.Add(document.Id);
            sessionData.DocIdsChangedInSession.Add(document.Id);


            if (options.BatchSaveOptions.ToCacheOnly)
            {
                var baseFolderId = InternalSessionData.GetBaseFolderId(sessionData);
                if (baseFolderId != null)
                {
                    // The base folder is the root folder when their ids match, otherwise a
                    // subfolder found by id.
                    baseFolder = rootFolder.Id == baseFolderId ? rootFolder : rootFolder.FindSubfolder(baseFolderId);
                    // In cache-only mode the whole base folder holding the document is cached.
                    // Without a base folder only the document itself is cached.
                    this.Cache.PutBaseFolder(baseFolder, true, options.BatchSaveOptions.ToMemoryOnly);
                }
                else
                {
                    this.Cache.PutDocument(document, options.BatchSaveOptions.ToMemoryOnly);
                }
            }
            else
            {
                // A locked, writable document is saved by itself to the data layer. Otherwise the
                // whole base folder is saved, if the session has one.
                if (document.Locked && !document.IsReadOnly)
                {
                    //Lock is released while saving the document
                    DataLayerAccessor.SaveDocument(document, new SaveOptions(true));
                    this.Cache.PutDocument(document, options.BatchSaveOptions.ToMemoryOnly);
                    // Only this document was saved; other documents stay pending commit.
                    sessionData.DocIdsToBeCommitted.Remove(document.Id);
                }
                else
                {
                    var baseFolderId = InternalSessionData.GetBaseFolderId(sessionData);
                    if (baseFolderId != null)
                    {
                        baseFolder = rootFolder.Id == baseFolderId ? rootFolder : rootFolder.FindSubfolder(baseFolderId);
                        DataLayerAccessor.SaveFolder(baseFolder, new SaveOptions(true));
                        this.Cache.PutBaseFolder(baseFolder, true, options.BatchSaveOptions.ToMemoryOnly);
                    }
                    // After the base folder is saved to the data layer nothing is left to commit,
                    // so the whole list is emptied, not only this document.
                    sessionData.DocIdsToBeCommitted.Clear();
                }

                if (sessionData.CachedDocIds != null)
                {
                    // After a write to the data layer the document is dropped from the session's
                    // cached ids.
                    sessionData.CachedDocIds.Remove(document.Id);
                }
            }

            // Every path ends by writing the session back.
            SessionManager.PutSessionData(sessionData, false, false, false);

            return document;
        }

    	public IFolder GetFolder(string id, FolderLoadOptions folderLoadOptions)
        {
            var sessionData = this.SessionManager.GetSessionData(BatchId);

            string baseFolderId = InternalSessionData.GetBaseFolderId(sessionData);
            var docIdsToLoad = folderLoadOptions.DocIds;
            // The base folder is taken from the cache with the requested document ids, and the
            // folder is either that base folder or one of its subfolders.
            var baseFolder = this.Cache.GetBaseFolder(baseFolderId, docIdsToLoad);
            var folder =  baseFolder.Id == id ? baseFolder : baseFolder.FindSubfolder(id);
            if (folder == null)
            {
                folder = DataLayerAccessor.GetFolder(id, folderLoadOptions);
                if (folder != null)
                {
                    // A folder loaded from the data layer is cached as a base folder with all its
                    // documents.
                    this.Cache.PutBaseFolder(folder, true, false);
                }
            }

            if (folder != null && docIdsToLoad != null) // need to load full documents in case only partial documents are stored.
            {
                foreach (var docId in docIdsToLoad)
                {
                    IDocument document = folder.FindDocument(docId);
                    // Each requested document must exist in the folder, or a DocumentNotFound
                    // error is thrown.
                    CheckDocumentIsFound(document, docId);

                    if (document.IsPartial)
                    {
                        document.LoadPartialDocument();
                    }
                }
            }
            return folder;
        }

        public IFolderInfo GetFolderInformation(string id)
        {
            var sessionData = this.SessionManager.GetSessionData(BatchId);

            var baseFolderId = InternalSessionData.GetBaseFolderId(sessionData);
            var baseFolder = Cache.GetBaseFolder(baseFolderId);
            var folder = baseFolder.Id == id ? baseFolder : baseFolder.FindSubfolder(id);
            if (folder == null)
            {
                // On a miss the information comes from the data layer and is not cached.
                return DataLayerAccessor.GetFolderInformation(id);
            }
            return folder;
        }

        public IFolder SaveFolder(IFolder folder, SaveOptions options)
        {
            var sessionData = Session;
            // The session maps the given folder to its base folder, and that base folder is what
            // gets saved and cached.
            IFolder baseFolder = sessionData.FindBaseFolder(folder);

            // backend items are saved (if we don't work with caches only)
            if (!options.BatchSaveOptions.ToCacheOnly)
            {
                this.DataLayerAccessor.SaveFolder(baseFolder, new SaveOptions(true));
            }

            // put base folder and it documents into cache - depending on batch save option
            var cachedDocIds = this.Cache.PutBaseFolder(baseFolder, options.BatchSaveOptions.IncludeAllDocs, options.BatchSaveOptions.ToMemoryOnly);

            #region update session data on what was changed and on what has to be committed on batch commit
            var cachedDocIdsList = new List<string>(cachedDocIds);
            // On the first save the list is simply taken over.
            if (sessionData.CachedDocIds == null)
            {
                sessionData.CachedDocIds = cachedDocIdsList;
            }
            else
            {
                // Later saves add only the ids not yet in the list, so no id is listed twice.
                foreach (var cachedDocId in cachedDocIdsList.Where(docId => !sessionData.CachedDocIds.Contains(docId)))
                {
                    sessionData.CachedDocIds.Add(cachedDocId);
                }
            }

            sessionData.DocIdsChangedInSession.UnionWith(cachedDocIdsList);
            if (options.BatchSaveOptions.ToCacheOnly)
            {
                // Cache-only saves leave these documents pending commit. A save that reached the
                // data layer leaves nothing pending, so the list is emptied.
                sessionData.DocIdsToBeCommitted.UnionWith(cachedDocIds);
            }
            else
            {
                sessionData.DocIdsToBeCommitted.Clear();
            }
            #endregion

            SessionManager.PutSessionData(sessionData, false, false, false);

            return folder;
        }
        
        public ReportingSupport GetReportingSupport()
        {
            // The reporting support shares this accessor's session manager.
            return new BatchContextReportingSupport { SessionManager = this.SessionManager };
        }

        public IRepository GetRepository()
        {
            return DataLayerAccessor.GetRepository();
        }

        public void ResetFolder(InternalSessionData sessionData, String folderId, Boolean isDeleted = false)
        {
            if (!isDeleted)
            {
                // A folder that still exists is force-unlocked. For a deleted folder the unlock is
                // skipped.
                GetRepository().ForceUnlockFolder(folderId);
            }

            if (Cache != null)
            {
                // The base folder and the session's cached documents are removed from the cache,
                // and the session's cached-document record is cleared too.
                Cache.RemoveBaseFolder(folderId, sessionData.CachedDocIds, false);
                SessionDataManager.ClearCachedDocuments(sessionData);
            }
        }
        #endregion

        #region private methods

        #region methods used by the interface methods
        internal  static void CheckDocumentIsFound(IDocumentInfo doc, string docId) 
        { 
            if (doc == null)
            {
                // The thrown error carries the DocumentNotFound code, the id, and a user message
                // naming the id.
                DocumentServicesExceptionEx ex = new DocumentServicesExceptionEx(DSErrorCode.DocumentNotFound, docId);
                ex.UserMessage = String.Format("Document with id '{0}' can't be found", docId);
                throw ex;
            }
        }

        #endregion

        #region IDisposable
        public void Dispose()
        {
            if (this.Cache != null)
            {
                this.Cache.Dispose();
            }
            if (DataLayerAccessor != null)
            {
                this.DataLayerAccessor.Dispose();
            }
        }
        #endregion
        
        #endregion
    }
}
