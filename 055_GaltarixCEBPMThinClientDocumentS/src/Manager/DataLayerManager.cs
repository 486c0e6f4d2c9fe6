/*
 * Gives document services one place to read, cache, save and commit data layer folders and
 * documents for a batch, keeping a cache of folder hierarchies and the batch's session data in
 * step with the repository. Reads try the cache first, unless the operation is atomic or no cache
 * exists, then fall back to the repository with the requested lock. Loaded objects are tagged with
 * the batch id and put back into the cache. Saves either commit to the repository or update the
 * cache and the session's pending document lists. Commits apply the JSON command and activity
 * rules, commit, then evict the cache entries. The constructor must run before any other member,
 * because every path reads the cache configuration and the session data manager that it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using DocumentServicesExceptionEx = Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions.DocumentServicesExceptionEx;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.JsonCommand;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;


namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    /// <summary>
    /// Works per batch: the repository, the cache wrapper built from the cache configuration and
    /// the session data manager are set once in the constructor and shared by every method below,
    /// which pass session data in and out rather than storing it.
    /// </summary>
    internal class DataLayerManager : IReportingDataLayerManager, IDisposable
    {
        #region Private Members

        private static readonly Logger Logger = Logger.GetInstance();

        /// <summary>
        /// Name of the text extension that records which batch last loaded or cached a base folder
        /// or document. Reads rewrite it when it differs from the current batch, and commits
        /// compare it with the session's BatchId to detect objects taken over by another activity.
        /// </summary>
        private const string EXTENSION_BATCHID = "Galtarix.CEBPM.TC.Ext.BatchId";

        #endregion

        #region Public Properties

        /// <summary>
        /// Set only by the constructor. Dispose releases it only when the cache is not a
        /// HybridCache and the store is not a local memory store.
        /// </summary>
        public IRepository Repository { get; private set; }

        /// <summary>
        /// Helper object to support the memory storage option for data layer objects
        /// </summary>
        internal IDataLayerCache Cache { get; set; }

        /// <summary>
        /// Its CacheStoreOption chooses which cache wrapper InitializeDataLayer builds, and its
        /// SerializeOption decides whether saves go through the cache or straight to the
        /// repository.
        /// </summary>
        internal CacheConfiguration CacheConfig { get; private set; }

        /// <summary>
        /// Owns the session data store; its SessionStoreOption also feeds IsAtomicOperation, so it
        /// must exist before any read or save runs.
        /// </summary>
        public SessionDataManager SessionDataManager { get; private set; }

        #endregion

        #region constructor

        /// <summary>
        /// These three defaults are overwritten by the constructor and are read only to build the
        /// repository key written to the log in Dispose.
        /// </summary>
        private string _tenantId = "tenant-on-premise";
        private string _deploymentType = "live";
        private string _batchId = string.Empty;
        /// <summary>
        /// CacheConfig and Repository are assigned before InitializeDataLayer because that method
        /// reads both to build the cache wrapper; the session data manager receives the same
        /// repository and batch id.
        /// </summary>
        public DataLayerManager(string batchId, IRepository repository, ConfigurationManager configMgr, bool useInMemoryCache)
        {
            _tenantId = configMgr.GetTenantId();
            _deploymentType = configMgr.GetDeploymentType();
            _batchId = batchId;

            CacheConfig = configMgr.CacheConfiguration;
            Repository = repository;

            SessionDataManager = new SessionDataManager(configMgr, repository, useInMemoryCache, batchId);

            InitializeDataLayer(batchId, configMgr);
        }

        /// <summary>
        /// Builds the Cache wrapper. An HttpSession store always gets a SplitStructureCache over a
        /// store made from a fixed configuration, whatever SerializeOption is configured. Other
        /// stores get a WholeHierarchyCache or SplitStructureCache by SerializeOption. Any other
        /// option leaves Cache null, and UseCache then returns false everywhere, so all reads and
        /// saves go to the repository.
        /// </summary>
        private void InitializeDataLayer(string batchId, ConfigurationManager configMgr)
        {
            if (CacheConfig.CacheStoreOption == CacheStoreOption.HttpSession)
            {
                // The configured serialize option is replaced by SerializeOption.None with the
                // "default" name for this store.
                CacheConfiguration cacheConfiguration = new CacheConfiguration(SerializeOption.None, CacheStoreOption.HttpSession,
                    "default", false);
                Cache = new SplitStructureCache(Repository, CacheFactory.GetCache(cacheConfiguration));
                // Returning here keeps the switch below from replacing the HttpSession wrapper.
                return;
            }

            // The store is created even when the switch below builds no wrapper for it.
            var cache = CacheFactory.GetCache(configMgr.CacheConfiguration);
            switch (CacheConfig.SerializeOption)
            {
                case SerializeOption.WholeHierarchy:
                    Cache = new WholeHierarchyCache(Repository, cache);
                    break;
                case SerializeOption.SplitStructure:
                    Cache = new SplitStructureCache(Repository, cache);
                    break;
            }
        }

        #endregion

        #region public methods

        #region get/cache methods

        /// <summary>
        /// Puts the base folder of dlFolder into the cache, or dlFolder itself when
        /// Utils.FindBaseFolder returns null, then merges the document ids the cache reports into
        /// the session data and stores it. With no session store the session data is left
        /// untouched. With includeDocs false only the cache is refreshed, although the session data
        /// is still stored. Example: CachedDocIds [a,b] and cached ids [b,c] give CachedDocIds
        /// [a,b,c], and b and c are added to DocIdsChangedInSession.
        /// </summary>
        internal void CacheFolder(InternalSessionData sessionData, IFolder dlFolder, bool isSessionDataUpdated,
            bool includeDocs = true, bool commitOnlyToMemoryCache = false, bool commitToRepository = false)
        {
            var logger = Logger.IsInformation()
                ? Logger.LogInfoBegin("DataLayerManager.CacheFolder[" + sessionData.BatchId + "] dlFolder=" + dlFolder.Id + " : isSessionDataUpdated=" + isSessionDataUpdated +
                                      " : includeDocs=" + includeDocs + " : commitOnlyToMemoryCache=" + commitOnlyToMemoryCache)
                : null;

            var dlBase = Utils.FindBaseFolder(sessionData, dlFolder);
            // The memory-only put is requested only for a HybridCache; other wrappers always
            // receive false, whatever commitOnlyToMemoryCache says.
            var localCacheOption = Cache is HybridCache;
            var cachedDocIds = Cache.PutBaseFolder(dlBase ?? dlFolder, includeDocs, localCacheOption && commitOnlyToMemoryCache);

            // Materialized once because the ids are then enumerated by up to three separate
            // updates below.
            var cachedDocIdsList = new List<string>(cachedDocIds);

            if (SessionDataManager.SessionStoreOption != SessionStoreOption.None)
            {
                if (includeDocs) // if false, cache updated but not session data (docs are the same)
                {
                    if (sessionData.CachedDocIds == null)
                    {
                        // On the first caching the list is taken as is, and DocIdsChangedInSession
                        // and DocIdsToBeCommitted are left unchanged in this branch.
                        sessionData.CachedDocIds = cachedDocIdsList;
                    }
                    else
                    {
                        // add to CachedDocIds but not DocIdsChangedInSession
                        foreach (string docId in cachedDocIdsList.Where(docId => !sessionData.CachedDocIds.Contains(docId)))
                        {
                            sessionData.CachedDocIds.Add(docId);
                        }

                        // Update the DocIdsChangedInSession and DocIdsToBeCommitted scection of the session data
                        // Since this is basically a newly cached folder, DocIdsChangedInSession should be a list of
                        // all documents in this folder (cachedDocIds).
                        sessionData.DocIdsChangedInSession.UnionWith(cachedDocIdsList);

                        // Docs added to DocIdsToBeCommitted imply that they will be commited. here in caching(memory only) folder, 
                        // so we need to removed whatever is commited to repository
                        if (!commitToRepository)
                        {
                            // When the caller has already committed to the repository, the
                            // documents are not queued again. This keeps the DocIdsToBeCommitted
                            // list that SaveSessionFolder just cleared empty.
                            sessionData.DocIdsToBeCommitted.UnionWith(cachedDocIdsList);
                        }

                    }
                }

                // Runs for every enabled session store, also when includeDocs is false, so the
                // session data is written back after each caching.
                SessionDataManager.PutSessionData(sessionData, commitOnlyToMemoryCache: commitOnlyToMemoryCache);
            }

            Logger.LogEnd(logger);
        }

        /// <summary>
        /// Drops a base folder from the session: the repository lock is released unless the folder
        /// was deleted, then the cached hierarchy and its documents are evicted and the session's
        /// cached document list is cleared. With no cache only the unlock happens.
        /// </summary>
        internal void ResetFolder(InternalSessionData sessionData, string folderId, bool isDeleted = false)
        {
            if (!isDeleted)
            {
                // just remove the lock, the following removal from the cache will throw an exception if the lock is removed first
                Repository.ForceUnlockFolder(folderId);
            }
            if (Cache != null)
            {
                // The session's CachedDocIds tells the cache which document entries belong to this
                // folder, so it is passed before ClearCachedDocuments empties it.
                Cache.RemoveBaseFolder(folderId, sessionData.CachedDocIds);
                SessionDataManager.ClearCachedDocuments(sessionData);
            }
        }

        /// <summary>
        /// Resolves the root folder of the session's current object. A document id, existing or
        /// new, takes precedence over a base folder id. repositoryObject receives the loaded
        /// document or folder. When neither id is set, both results are null. The lock type and
        /// lock id are used only with lockFlag; without it no lock is requested and the lock id is
        /// empty. A cache hit is returned without any lock check.
        /// </summary>
        public IRootFolder GetRootFolder(InternalSessionData data,
            out object repositoryObject, bool lockFlag = false, ICollection<string> docIdsToLoadFromCache = null)
        {
            IRootFolder dlRootFolder = null;
            repositoryObject = null;
            // The session's base folder id is the cache key for both the document and the folder
            // lookup.
            string folderId = InternalSessionData.GetBaseFolderId(data, true);
            // determine if it was folder or document
            if (!string.IsNullOrEmpty(data.DocumentId) || !string.IsNullOrEmpty(data.NewDocumentId))
            {
                // An empty or null DocumentId falls back to NewDocumentId.
                var docId = string.IsNullOrEmpty(data.DocumentId) ? data.NewDocumentId : data.DocumentId;
                IDocument repositoryDocument = null;
                if (UseCache(data))
                {
                    // try to get from cache, if null try the data layer
                    repositoryDocument = Cache.GetDocument(docId, folderId);
                }

                if (repositoryDocument == null)
                {
                    // The repository load runs only on a cache miss or when the cache is not used,
                    // and it takes an exclusive document lock only when lockFlag is set.
                    repositoryDocument = Repository.GetDocumentById(docId,
                        lockFlag
                            ? DocumentLockType.ExclusiveLock
                            : DocumentLockType.None, lockFlag ? SessionDataManager.GetLockId(data) : string.Empty);
                }

                UpdateDocumentNamePattern(data, repositoryDocument);

                dlRootFolder = repositoryDocument.RootFolder;
                repositoryObject = repositoryDocument;

            }
            else if (!string.IsNullOrEmpty(data.BaseFolderId) || !string.IsNullOrEmpty(data.NewBaseFolderId))
            {
                // Only a null BaseFolderId falls back to NewBaseFolderId; an empty BaseFolderId is
                // used as it is.
                var subfolderId = data.BaseFolderId ?? data.NewBaseFolderId;
                IFolder repositoryFolder = null;
                if (IsAtomicOperation(data.BatchId))
                {
                    folderId = subfolderId;
                }
                if (UseCache(data))
                {
                    if (Logger.IsInformation()) 
                        Logger.LogInfo("DataLayerManager.GetRootFolder from cache: id=" + folderId + Environment.NewLine +
                                       "    CachedDocIds=[" + Utils.ToString(data.CachedDocIds) + ']' + Environment.NewLine +
                                       "    docIdsToLoadFromCache=[" + Utils.ToString(docIdsToLoadFromCache) + ']' + Environment.NewLine +
                                       "    DocIdsChangedInSession=[" + Utils.ToString(data.DocIdsChangedInSession) + ']');

                    // try to get from cache, if null try the data layer
                    repositoryFolder = Cache.GetBaseFolder(folderId, docIdsToLoadFromCache ?? data.DocIdsChangedInSession);
                }

                if (repositoryFolder == null)
                {
                    // A repository load fetches the requested folder itself, not the session base
                    // folder used as the cache key.
                    repositoryFolder = Repository.GetFolderById(subfolderId, lockFlag
                        ? FolderLockType.WriteExclusiveLock
                        : FolderLockType.None, lockFlag ? SessionDataManager.GetLockId(data) : string.Empty);
                }

                UpdateFolderNamePattern(data, repositoryFolder);
                // Counts only documents that are not read-only.
                Logger.LogInfo("No. of loaded docs = " + repositoryFolder.Documents.Count(d => !d.IsReadOnly));
                // A folder without a RootFolder is taken as the root itself, which yields null
                // when the folder does not implement IRootFolder.
                dlRootFolder = repositoryFolder.RootFolder ?? repositoryFolder as IRootFolder;
                repositoryObject = repositoryFolder;
            }

            return dlRootFolder;
        }

        /// <summary>
        /// Collects document ids depth-first, placing each subfolder's ids before the folder's own
        /// ids and keeping duplicates. Example: folder F holding document d1 and subfolder S
        /// holding d2 gives [d2, d1]. Documents must be non-null on every folder.
        /// </summary>
        internal static List<string> RetrieveDocsIDsForOffspring(IFolder dlFolder)
        {
            var docIDs = new List<string>();
            if ((dlFolder.Subfolders != null) && (dlFolder.Subfolders.Count > 0))
            {
                foreach (var subfolder in dlFolder.Subfolders)
                {
                    docIDs.AddRange(RetrieveDocsIDsForOffspring(subfolder));
                }
            }

            docIDs.AddRange(dlFolder.Documents.Select(curDoc => curDoc.Id));

            return docIDs;
        }

        internal IFolderInfo GetDataLayerFolderInfo(string id)
        {
            // This one exact id returns null without a repository call, so
            // GetDataLayerFolderTextExtension also yields null for it through the null-conditional
            // call.
            if (id == "Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionData_do not create")
            {
                return null;
            }
            return Repository.GetFolderInformation(id);
        }

        internal IDocumentInfo GetDataLayerDocumentInfo(string id)
        {
            return Repository.GetDocumentInformation(id);
        }

        internal string GetDataLayerFolderTextExtension(string id, string extensionName)
        {
            var info = GetDataLayerFolderInfo(id);
            return info?.LoadTextExtension(extensionName);
        }

        internal string GetDataLayerDocumentTextExtension(string id, string extensionName)
        {
            var info = GetDataLayerDocumentInfo(id);
            return info.LoadTextExtension(extensionName);
        }

        /// <summary>
        /// Returns the folder from the cache, or null when the cache is not used or does not hold
        /// the base folder. The cache key is id itself for atomic or base-folder requests,
        /// otherwise the session base folder id. A lock request needs the cached base to be locked
        /// by the session user. A base tagged with another batch takes over that batch's session
        /// data and is re-tagged and re-cached. The result is the base or its subfolder with the
        /// given id, which is null when that subfolder is missing.
        /// </summary>
        internal IFolder GetCachedFolder(InternalSessionData sessionData, string id, FolderLockType lockType,
            bool isBaseFolder, IList<string> docIds)
        {
            if (Logger.IsInformation())
            {
                Logger.LogInfo("DataLayerManager.GetCachedFolder: id=" + id + " : docIds=" + Utils.ToString(docIds) + " : CachedDocIds=" + Utils.ToString(sessionData.CachedDocIds));
            }

            IFolder dlFolder = null;
            var folderId = IsAtomicOperation(sessionData.BatchId) || isBaseFolder ? id : InternalSessionData.GetBaseFolderId(sessionData, true);
            if (UseCache(sessionData))
            {
                // try to get from cache, if null try the data layer
                var dlBase = Cache.GetBaseFolder(folderId, docIds ?? sessionData.CachedDocIds);
                if (dlBase != null)
                {
                    // Computed before the batch switch below, so CachedDocIds copied in from
                    // another batch does not change whether the full reload runs.
                    var docsLimited = docIds != null || sessionData.CachedDocIds != null;

                    // check the lock id
                    if (lockType != FolderLockType.None)
                    {
                        // A cached lock is only compared by user id; nothing is locked in the
                        // repository here.
                        if (sessionData.UserId != dlBase.LockedBy)
                        {
                            Logger.LogError("DataLayerManager.GetCachedFolder FOLDER_LOCKED_BY_ANOTHER_USER: sessionUser=" + sessionData.UserId + " : lockedUser=" + dlBase.LockedBy);
                            throw new DocumentServicesException(DSErrorCode.FOLDER_LOCKED_BY_ANOTHER_USER,
                                new object[] { dlBase.LockedBy });
                        }
                    }

                    // update the batch which this folder belongs to
                    var batchId = dlBase.GetTextExtension(EXTENSION_BATCHID);
                    if (batchId != sessionData.BatchId)
                    {
                        // The other batch's session data is copied only if it exists. The folder
                        // is re-tagged either way, and CacheFolder with includeDocs false stores
                        // only the structure and the session data.
                        var loadedBatchData = SessionDataManager.GetSessionData(batchId);
                        if (loadedBatchData != null)
                        {
                            sessionData.CopyFrom(loadedBatchData);
                        }
                        dlBase.SetTextExtension(EXTENSION_BATCHID, sessionData.BatchId);
                        CacheFolder(sessionData, dlBase, false, includeDocs: false);
                    }

                    if (!docsLimited)
                    {
                        // With no limit given, every document of the hierarchy becomes the
                        // session's cached set.
                        sessionData.CachedDocIds = RetrieveDocsIDsForOffspring(dlBase);

                        // A hierarchy without documents skips the second cache load.
                        if (sessionData.CachedDocIds != null && sessionData.CachedDocIds.Count > 0)
                        {
                            dlBase = Cache.GetBaseFolder(folderId, sessionData.CachedDocIds);
                        }
                    }

                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("loaded from cache: dlBase.Id = " + dlBase.Id + " is readOnly = " +
                            dlBase.IsReadOnly +
                            " and locked = " + dlBase.Locked);
                    }

                    // Both ids are compared with Utils.IdEquals; a subfolder id absent from the
                    // base gives null.
                    dlFolder = Utils.IdEquals(id, folderId) ? dlBase : dlBase.FindSubfolder(id);
                }
                else if (Logger.IsDebug())
                {
                    Logger.LogDebug("dlBase does not exist in the cache"); 
                }
            }

            // Also called with null after a miss; the static overload ignores a null folder.
            UpdateFolderNamePattern(sessionData, dlFolder);
            return dlFolder;
        }

        /// <summary>
        /// Updates the session data content with session folder template. To be used by Import Service and Review and etc
        /// </summary>
        /// <param name="sessionData">The session data</param>
        /// <param name="dlFolder">the folder in question, so in the case of the Import Service, this is the session folder.</param>
        public void UpdateFolderNamePattern(SessionData sessionData, IFolder dlFolder)
        {
            UpdateFolderNamePattern(sessionData.FolderNameTemplates, sessionData.DocumentNameTemplates, dlFolder);
        }

        /// <summary>
        /// Applies only the session's document templates, keyed by document type id.
        /// </summary>
        public void UpdateDocumentNamePattern(SessionData sessionData, IDocument dlDocument)
        {
            UpdateDocumentNamePattern(sessionData.DocumentNameTemplates, dlDocument);
        }

        /// <summary>
        /// Updates the given folder and its offsprings with the given name templates, if the object is not
        /// read-only and if the associated template is not null. 
        /// </summary>
        internal static void UpdateFolderNamePattern(IList<string> folderNameTemplates,
            IDictionary<string, string> documentNameTemplates, IFolder folder)
        {
            if (folder != null)
            {
                // Level indexes folderNameTemplates, so level 0 takes the first entry. Example:
                // two templates and a folder at level 2 leave that folder's template alone, but
                // its documents and subfolders are still visited.
                var level = folder.Level;
                string folderNameTemplate;
                if ((folderNameTemplates != null) && (level < folderNameTemplates.Count))
                {
                    folderNameTemplate = folderNameTemplates[level];
                    if ((!folder.IsReadOnly) && (folder.FolderType != null) && (folder.FolderType.NameTemplate != folderNameTemplate))
                    {
                        folder.SetNamingTemplate(folderNameTemplate);
                    }
                }

                var subfolders = folder.Subfolders;
                var documents = folder.Documents;
                if (documentNameTemplates != null && documentNameTemplates.Count > 0)
                {
                    foreach (var document in documents)
                    {
                        UpdateDocumentNamePattern(documentNameTemplates, document);
                    }
                }

                // Recursion stops only when both template collections are null or empty. A
                // non-empty folder list keeps descending even though deeper levels may have no
                // entry.
                if ((documentNameTemplates != null && documentNameTemplates.Count > 0) || (folderNameTemplates != null && folderNameTemplates.Count > 0))
                {
                    foreach (var subfolder in subfolders)
                    {
                        UpdateFolderNamePattern(folderNameTemplates, documentNameTemplates, subfolder);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the template from nameTemplates under the document type's id, but only on an
        /// editable, typed document whose current type template differs. Null document or null map
        /// is a no-op.
        /// </summary>
        internal static void UpdateDocumentNamePattern(IDictionary<string, string> nameTemplates,
            IDocument document)
        {
            string documentNameTemplate;

            if ((document != null) && (!document.IsReadOnly) && (document.DocumentType != null) &&
                (nameTemplates != null) &&
                (nameTemplates.TryGetValue(document.DocumentType.Id, out documentNameTemplate)) &&
                (document.DocumentType.NameTemplate != documentNameTemplate))
            {
                // The partial document is loaded in full before the template is set, so the
                // template applies to the whole document.
                document.LoadPartialDocument();
                document.SetNamingTemplate(documentNameTemplate);
            }
        }

        /// <summary>
        /// Returns the folder from the cache when possible, else from the repository. ignoreCache
        /// skips the cache entirely. DocumentServicesException from the cache, such as a lock held
        /// by another user, propagates. Any other cache error is logged and the repository is used
        /// instead. With autoCommit the folder is committed keeping its lock. Every failure is
        /// logged with the session data and rethrown.
        /// </summary>
        internal IFolder GetDataLayerFolderById(InternalSessionData sessionData, string id, string lockId = "",
            FolderLockType lockType = FolderLockType.None, bool isBaseFolder = false, IList<string> docIds = null, bool ignoreCache = false, bool autoCommit = false)
        {
            var logger =
                Logger.IsInformation()
                    ? Logger.LogInfoBegin("DocumentServices.GetDataLayerFolderById[" + SessionDataManager.GetBatchId(sessionData) + "] id = " + id + " : lockType = " + lockType +
                                          " : docIds=" + (docIds == null ? "null" : docIds.Count.ToString()))
                    : null;

            IFolder dlFolder = null;
            try
            {
                if (!ignoreCache)
                {
                    try
                    {
                        dlFolder = GetCachedFolder(sessionData, id, lockType, isBaseFolder, docIds);
                    }
                    catch (DocumentServicesException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        var msg = $"DataLayerManager.GetDataLayerFolderById: Could not retrieve folder '{id}' from cache due to error: {ex.Message}";
                        // Only errors whose message contains "Serialization failed" are logged as
                        // errors with the exception; other cache failures become plain warnings.
                        if (ex.Message.Contains("Serialization failed"))
                        {
                            Logger.LogError(msg, ex);
                        }
                        else
                        {
                            Logger.LogWarning(msg);
                        }

                    }
                }

                if (dlFolder == null)
                {
                    // Reached after a cache miss, an ignored cache or a swallowed cache error;
                    // this call throws instead of returning null, so dlFolder is set below.
                    dlFolder = GetDataLayerRepositoryFolderById(sessionData, id, lockType, isBaseFolder);
                }

                // With autoCommit the loaded folder is committed at once, which stores its lock.
                if (autoCommit)
                {
                    dlFolder.Commit(CommitBehavior.DontReleaseLock);
                }

                return dlFolder;
            }
            catch (Exception ex)
            {
                Logger.LogError("DataLayerManager.GetDataLayerFolderById: " + ex + "\nsessionData=" + sessionData, ex);
                throw;
            }
            finally
            {
                Logger.LogEnd(logger);
            }
        }

        /// <summary>
        /// Only scan, document review and validation activities may load folder structure without
        /// documents.
        /// </summary>
        internal bool IsActivityLazyLoadable(ActivityType activityType)
        {
            return activityType == ActivityType.ScanActivity || activityType == ActivityType.DocumentReviewActivity ||
                   activityType == ActivityType.ValidationActivity;
        }

        /// <summary>
        /// Loads the base folder from the repository with the session lock id: the folder id itself
        /// when atomic or isBaseFolder, else the session base folder id. It checks consistency,
        /// caches the base with the batch tag when the cache is used, and returns the base or the
        /// requested subfolder. A missing subfolder throws RepositoryException after the base has
        /// already been cached.
        /// </summary>
        internal IFolder GetDataLayerRepositoryFolderById(InternalSessionData sessionData, string id,
            FolderLockType lockType = FolderLockType.None, bool isBaseFolder = false)
        {
                var logger =
                Logger.IsInformation()
                    ? Logger.LogInfoBegin("DocumentServices.GetDataLayerRepositoryFolderById[" + SessionDataManager.GetBatchId(sessionData) + "] id = " + id + " : isBaseFolder = " + isBaseFolder +
                                          " : lockType = " + lockType)
                    : null;

            var isAtomic = IsAtomicOperation(sessionData.BatchId);
            var folderId = isAtomic || isBaseFolder ? id : InternalSessionData.GetBaseFolderId(sessionData, true);
            try
            {
                IFolder dlBase;
                try
                {
                    // Structure-only loading needs a non-atomic batch, a lazy-loadable activity
                    // and LazyLoadDocuments switched on; every other case loads documents too.
                    if (!isAtomic && IsActivityLazyLoadable(sessionData.ActivityType) && ConfigurationManager.LazyLoadDocuments)
                    {
                        dlBase = Repository.GetFolderStructureById(folderId, lockType,
                            SessionDataManager.GetLockId(sessionData));
                    }
                    else
                    {
                        dlBase = Repository.GetFolderById(folderId, lockType,
                            SessionDataManager.GetLockId(sessionData));
                    }

                }
                catch (RepositoryAccessException ex)
                {
                    if (!isAtomic && ex.Message.Contains("not found in the repository"))
                    {
                        // Only non-atomic loads turn a "not found in the repository" message into
                        // DOCUMENT_FOLDER_REMOVED; other access errors are rethrown unchanged.
                        throw new DocumentServicesException(DSErrorCode.DOCUMENT_FOLDER_REMOVED, string.Empty, ex);
                    }
                    throw;
                }
                catch (RepositoryObjectLockException)
                {
                    // On a lock conflict, the locks the session user holds on descendants are
                    // forced off using a load through the one-argument overload, and the locked
                    // load is then retried once. A second conflict reaches the outer lock handler
                    // below.
                    UnlockSubfoldersAndDocuments(Repository.GetFolderById(folderId), sessionData.UserId);
                    dlBase = Repository.GetFolderById(folderId, lockType,
                            SessionDataManager.GetLockId(sessionData));
                }

                if (Logger.IsDebug())
                {
                    Logger.LogDebug("loaded from DB: dlBase.Id = " + dlBase.Id + " is readOnly = " + dlBase.IsReadOnly +
                                   " and locked = " + dlBase.Locked);
                }

                if (!dlBase.IsReadOnly)
                {
                    // Consistency is ensured only on editable bases; read-only bases are returned
                    // as loaded.
                    LogicalLayerApi.EnsureConsistency(dlBase);
                }

                var dlFolder = Utils.IdEquals(id, folderId) ? dlBase : dlBase.FindSubfolder(id);
                

                if (UseCache(sessionData))
                {
                    // Tagging happens before CacheFolder so the cached copy records this batch,
                    // which GetCachedFolder and CommitFolder later compare.
                    dlBase.SetTextExtension(EXTENSION_BATCHID, sessionData.BatchId);
                    CacheFolder(sessionData, dlBase, true);
                }

                if (dlFolder == null)
                {
                    throw new RepositoryException(id + " not found in the repository.");
                }
                
                if (Logger.IsDebug())
                {
                    Logger.LogDebug("dlFolder = " + dlFolder.Id + " is readOnly = " + dlFolder.IsReadOnly);
                }

                UpdateFolderNamePattern(sessionData, dlFolder);

                return dlFolder;
            }
            catch (RepositoryObjectLockException ex)
            {
                Logger.LogError("DataLayerManager.GetDataLayerFolderById: " + ex + "\nsessionData=" + sessionData, ex);
                // The holder is the text after the marker. Example: a message ending "already
                // locked by u1" yields u1. A marker at position 0 or absent falls through to
                // rethrowing the original exception.
                var index = ex.Message.IndexOf("already locked by ", StringComparison.Ordinal);
                if (index > 0)
                {
                    // for retry message we don't want to expose the lock id, only the user id
                    var user = ex.Message.Substring(index + "already locked by ".Length);
                    throw new DocumentServicesException(DSErrorCode.FOLDER_LOCKED_BY_ANOTHER_USER,
                        new object[] { user });
                }
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("DataLayerManager.GetDataLayerFolderById: " + ex + "\nsessionData=" + sessionData, ex);
                throw;
            }
            finally
            {
                Logger.LogEnd(logger);
            }
        }

        /// <summary>
        /// Looks the document up in the cache under the session base folder key. dlBase receives
        /// the base folder the cache returns with it, and is null when the cache is not used.
        /// </summary>
        internal IDocument GetCachedDocument(InternalSessionData sessionData, string id, out IFolder dlBase)
        {
            var folderId = InternalSessionData.GetBaseFolderId(sessionData, true);
            IDocument dlDocument = null;
            dlBase = null;

            if (UseCache(sessionData))
            {
                // try to get from cache, if null try the data layer
                dlDocument = Cache.GetDocument(id, out dlBase, folderId);
            }

            UpdateDocumentNamePattern(sessionData, dlDocument);
            return dlDocument;
        }

        /// <summary>
        /// Returns the document from the cache or the repository. A missing or partial cached
        /// document is loaded or completed, checked, tagged and cached. A complete cached one is
        /// checked against the session user when a lock is requested and re-tagged to this batch.
        /// Lock conflicts become DOCUMENT_LOCKED_BY_ANOTHER_USER. setIfDiffBatchId false skips
        /// re-tagging, so a later batch comparison still sees the tag of the batch that cached it.
        /// </summary>
        public IDocument GetDataLayerDocumentById(InternalSessionData sessionData, string id, String lockId = "",
            DocumentLockType lockType = DocumentLockType.None, bool setIfDiffBatchId = true, bool ignoreCache = false, bool autoCommit = false)
        {
            IFolder dlBase = null;
            IDocument dlDoc = null;

            if (!ignoreCache)
            {
                try
                {
                    dlDoc = GetCachedDocument(sessionData, id, out dlBase);
                }
                catch (DocumentServicesException ex)
                {
                    // Only a lock held by another user stops the read; any other cache failure
                    // falls through to the repository load.
                    if (ex.ErrorCode.Equals(DSErrorCode.DOCUMENT_LOCKED_BY_ANOTHER_USER))
                        throw;
                    Logger.LogWarning(
                        "DataLayerManager.GetDataLayerDocumentById: Could not retrieve document from cache. Load from DB: " +
                        ex.Message);
                }
                catch (Exception ex)
                {
                    Logger.LogWarning(
                        "DataLayerManager.GetDataLayerDocumentById: Could not retrieve document from cache. Load from DB: " +
                        ex.Message);
                }
            }
            if (dlDoc == null || dlDoc.IsPartial)
            {
                try
                {
                    if (dlDoc == null)
                    {
                        dlDoc = Repository.GetDocumentById(id, lockType, SessionDataManager.GetLockId(sessionData));
                    }
                    else
                    {
                        // A partial cached document is completed in place rather than reloaded, so
                        // no repository lock is requested for it here.
                        dlDoc.LoadPartialDocument();
                    }
                    

                    if ((!dlDoc.IsReadOnly))
                    {
                        LogicalLayerApi.EnsureConsistency(dlDoc);
                    }

                    if (UseCache(sessionData))
                    {
                        dlDoc.SetTextExtension(EXTENSION_BATCHID, sessionData.BatchId);
                        Cache.PutDocument(dlDoc, Cache is HybridCache);
                    }
                }
                catch (RepositoryObjectLockException ex)
                {
                    Logger.LogError("DataLayerManager.GetDataLayerDocumentById: " + ex + "\nsessionData=" + sessionData, ex);
                    var messageStartIndex = ex.Message.IndexOf("already locked by ", StringComparison.Ordinal);
                    if (messageStartIndex > 0)
                    {
                        // for retry message we don't want to expose the lock id, only the user id
                        var user = ex.Message.Substring(messageStartIndex + "already locked by ".Length);
                        throw new DocumentServicesException(DSErrorCode.DOCUMENT_LOCKED_BY_ANOTHER_USER, new object[] { user });
                    }
                    throw;
                }
            }
            else
            {
                if (lockType != DocumentLockType.None)
                {
                    // When the cache returned the base folder, the folder's lock holder is
                    // compared; otherwise the document's own holder is compared.
                    if ((dlBase != null) ? (sessionData.UserId != dlBase.LockedBy) : (sessionData.UserId != dlDoc.LockedBy))
                    {
                        throw new DocumentServicesException(DSErrorCode.DOCUMENT_LOCKED_BY_ANOTHER_USER,
                            new object[] { dlDoc.LockedBy });
                    }
                }
                // CommitDocument passes setIfDiffBatchId false because re-tagging here would make
                // its batch comparison always match.
                if (UseCache(sessionData) && setIfDiffBatchId)
                {
                    if (dlBase != null)
                    {
                        var batchId = dlBase.GetTextExtension(EXTENSION_BATCHID);
                        if (batchId != sessionData.BatchId)
                        {
                            dlBase.SetTextExtension(EXTENSION_BATCHID, sessionData.BatchId);
                            // The base's structure is re-cached with includeDocs false, so the
                            // session's document lists stay unchanged.
                            CacheFolder(sessionData, dlBase, false, includeDocs: false);
                        }
                    }
                    else
                    {
                        var batchId = dlDoc.GetTextExtension(EXTENSION_BATCHID);
                        if (batchId != sessionData.BatchId)
                        {
                            dlDoc.SetTextExtension(EXTENSION_BATCHID, sessionData.BatchId);
                            Cache.PutDocument(dlDoc, Cache is HybridCache);
                        }
                    }
                }
            }
            // With autoCommit the loaded document is committed at once, which stores its lock.
            if (autoCommit)
            {
                // Runs on both the repository and the cache path, keeping the lock.
                dlDoc.Commit(CommitBehavior.DontReleaseLock);
            }

            UpdateDocumentNamePattern(sessionData, dlDoc);
            return dlDoc;
        }

        /// <summary>
        /// Copies the client folder model into the data layer folder and recurses through
        /// subfolders and documents. Ids that Utils.IsNew marks as new create data layer objects,
        /// and other ids are found by id. The folder name is always taken from the data layer's
        /// display name. Creation reports are queued in delayedReports rather than sent, and the
        /// caller runs them later.
        /// </summary>
        internal IFolder UpdateDataLayerFolder(InternalSessionData sessionData,
            IFolder dlFolder, Folder folder, IList<Action<IGaltarixReporting>> delayedReports)
        {
            if (folder.Type == null)
            {
                folder.Type = new FolderType(dlFolder.FolderType);
            }
            folder.Name = dlFolder.DisplayName;

            folder.UpdateDataLayer(dlFolder, sessionData.ActivityType);

            if (folder.Folders != null)
            {

                foreach (var subfolder in folder.Folders)
                {
                    // Name templates are applied to the subfolder before its fields are read, so
                    // field conversion sees the templated folder.
                    IFolder dlSubfolder = Utils.IsNew(subfolder.Id) ? dlFolder.CreateSubfolder() : dlFolder.FindSubfolder(subfolder.Id);
                    UpdateFolderNamePattern(sessionData, dlSubfolder);
                    var subfields = subfolder.Fields;
                    if (subfields == null || subfields.Count == 0)
                    {
                        var fields = dlSubfolder.Fields;
                        if (fields != null && fields.Count > 0)
                        {
                            // A subfolder model without fields is filled from the data layer
                            // fields before recursing, so the recursive update does not clear
                            // them.
                            subfolder.Fields = FieldContainer.ToFields(dlSubfolder.Fields, true, sessionData.ActivityType);
                        }
                    }
                    UpdateDataLayerFolder(sessionData, dlSubfolder, subfolder, delayedReports);
                }
            }

            if (folder.Documents != null)
            {

                foreach (var doc in folder.Documents)
                {
                    var dlDoc = Utils.IsNew(doc.Id) ? dlFolder.CreateDocument() : dlFolder.FindDocument(doc.Id);
                    if (Utils.IsNew(doc.Id))
                    {
                        // dlDoc is declared inside the loop, so each queued report reads the id of
                        // its own newly created document when the report runs.
                        delayedReports.Add(reporting => reporting.ReportCreateDocument(dlDoc.Id, new List<string>()));
                    }

                    UpdateDataLayerDocument(sessionData, dlDoc, doc, delayedReports);
                }
            }

            return dlFolder;
        }

        internal IDocument UpdateDataLayerDocument(InternalSessionData sessionData, IDocument dlDoc, Document doc,
            IList<Action<IGaltarixReporting>> delayedReports = null)
        {
            // Supplies the atomic flag for this batch and the manager's repository to the static
            // overload.
            return UpdateDataLayerDocument(IsAtomicOperation(sessionData.BatchId), Repository, sessionData, dlDoc, doc, delayedReports);
        }

        /// <summary>
        /// Resolves the document type before copying the model. An explicit type xml wins. An empty
        /// xml with the default type name uses the default xml. Otherwise, in non-atomic batches,
        /// the type name is looked up in DocumentTypeXmlMap. A name template is then applied, and
        /// doc.UpdateDataLayer does the final copy with the queued reports. A null delayedReports
        /// gets a local list whose reports are never run by a caller.
        /// </summary>
        internal static IDocument UpdateDataLayerDocument(bool isAtomicOperation, IRepository repository, InternalSessionData sessionData, IDocument dlDoc, Document doc,
            IList<Action<IGaltarixReporting>> delayedReports = null)
        {
            var info = sessionData.CommonInfo;

            if (delayedReports == null)
            {
                delayedReports = new List<Action<IGaltarixReporting>>();
            }

            string xml = doc.TypeXml;

            // for a scan activity, when the user hits the 'reject document button', the type is null.
            // then set it to the default one and clear all fields. 
            if (string.IsNullOrEmpty(xml) && string.Equals(doc.TypeName, sessionData.DefaultDocTypeName))
            {
                xml = SessionData.DefaultDocumentTypeXml;
            }

            ////////// Session Conversion //////////
            #region Kcm

            if (Utils.IsNew(doc.Id))
            {
                // Only new documents in session or scan activities get variant info, and only when
                // the session names a variant. The (variant name, type name) pair selects mapped
                // info, else a VariantInfo carrying only the variant name.
                if ((sessionData.ActivityType == ActivityType.Session) ||
                    (sessionData.ActivityType == ActivityType.ScanActivity))
                {
                    if (!string.IsNullOrEmpty(sessionData.DocumentVariantName))
                    {
                        if (!string.IsNullOrEmpty(doc.TypeName) && sessionData.DocumentTypeVariantMap != null)
                        {
                            VariantInfo variantInfo = null;
                            doc.VariantInfo = sessionData.DocumentTypeVariantMap.TryGetValue(
                                new Tuple<string, string>(sessionData.DocumentVariantName, doc.TypeName),
                                out variantInfo) ? variantInfo : new VariantInfo {Name = sessionData.DocumentVariantName};
                        }
                        else
                        {
                            doc.VariantInfo = new VariantInfo {Name = sessionData.DocumentVariantName};
                        }
                    }
                }
            }

            #endregion

            if (xml == null && !isAtomicOperation)
            {
                // An empty or unmapped type name resets the model to the default type with no name
                // and no fields. If the default name is itself missing from the map, the next
                // block throws DOCUMENT_TYPE_NOT_FOUND.
                if (string.IsNullOrEmpty(doc.TypeName) || !sessionData.DocumentTypeXmlMap.ContainsKey(doc.TypeName))
                {
                    doc.TypeName = sessionData.DefaultDocTypeName;
                    doc.Name = null;
                    doc.Fields = new List<Field>();
                }

                // The xml is looked up only when the name differs from the document's current
                // type; a matching name keeps the existing type.
                if (doc.TypeName != null && !doc.TypeName.Equals(dlDoc.DocumentType.Name))
                {
                    // this needs to be done for Galtarix Transformation Modules document processing which 
                    // don't sent the type xml node, only the type (name) node, which means that we need to 
                    // lookup the type.
                    if (sessionData.DocumentTypeXmlMap.ContainsKey(doc.TypeName))
                    {
                        xml = sessionData.DocumentTypeXmlMap[doc.TypeName];
                    }
                    else
                    {
                        var msg = $"The document type '{doc.TypeName}' could not be found.";
                        Logger.LogError(msg);
                        throw new DocumentServicesException(DSErrorCode.GENERAL_ERROR, "DOCUMENT_TYPE_NOT_FOUND",
                                                            null, doc.TypeName);
                        
                    }
                }
            }

            if (xml != null)
            {
                // The partial document is loaded before its type is replaced, and the model's Type
                // is rebuilt from the result so the template lookup below sees the new type id.
                dlDoc.LoadPartialDocument();
                dlDoc.SetDocumentTypeFromXml(xml);
                doc.Type = new DocumentType(dlDoc.DocumentType);
                delayedReports.Add(reporting => reporting.ReportUpdateDocumentType(dlDoc.Id, dlDoc.ClassificationUnconfident));
            }

            string nameTemplate = null;
            if (doc.Type != null)
            {
                if (string.IsNullOrEmpty(doc.TypeName))
                {
                    doc.TypeName = doc.Type.Name;
                }

                if (sessionData.DocumentNameTemplates != null)
                {
                    // Session templates take precedence; the common info templates are used only
                    // for atomic operations and only when the session has none.
                    sessionData.DocumentNameTemplates.TryGetValue(doc.Type.Id, out nameTemplate);
                } 
                else if (isAtomicOperation && info.documentNameTemplates != null)
                {
                    info.documentNameTemplates.TryGetValue(doc.Type.Id, out nameTemplate);
                }
            }

            if (!string.IsNullOrEmpty(nameTemplate))
            {
                var fields = doc.Fields;
                var dlFields = dlDoc.Fields;
                if (fields == null || fields.Count == 0)
                {
                    if (dlFields != null && dlFields.Count > 0)
                    {
                        // A model without fields takes the data layer fields first, so the later
                        // UpdateDataLayer copy does not clear them after the template change.
                        doc.Fields = FieldContainer.ToFields(dlDoc.Fields, false, sessionData.ActivityType);
                    }
                }
                UpdateDocumentNamePattern(sessionData.DocumentNameTemplates, dlDoc);

            }
            return doc.UpdateDataLayer(dlDoc, repository, delayedReports, sessionData.ActivityType);

        }

        #endregion

        #region GetFolder methods

        /// <summary>
        /// Loads the session base folder as a base folder with WriteExclusiveLock and the session
        /// lock id, optionally limited to docIds. Returns null when the session has no base folder
        /// id.
        /// </summary>
        internal IFolder GetSessionBaseFolder(InternalSessionData sessionData, IList<string> docIds = null)
        {
            var baseFolderId = InternalSessionData.GetBaseFolderId(sessionData, true);
            if (baseFolderId != null)
            { 
                return GetDataLayerFolderById(sessionData, baseFolderId, SessionDataManager.GetLockId(sessionData),
                    FolderLockType.WriteExclusiveLock, isBaseFolder: true, docIds: docIds);                
            }
            return null;
        }

        /// <summary>
        /// With a base folder, returns the base or its subfolder, which is null when that subfolder
        /// is missing. Without one, a single-document session fails with
        /// SINGLE_DOCUMENT_ACCESS_ONLY. Other sessions load the folder directly with the given lock
        /// type.
        /// </summary>
        internal IFolder GetSessionFolder(InternalSessionData sessionData, string folderId, out IFolder dlBase, FolderLockType lockType, IList<string> docIds)
        {
            dlBase = GetSessionBaseFolder(sessionData, docIds);
            if ((dlBase == null) && (sessionData != null) && sessionData.IsSingleDocument)
            {
                Logger.LogError($"Batch {sessionData.BatchId} only has access to document {sessionData.DocumentId ?? sessionData.NewDocumentId}.");
                throw new DocumentServicesException(DSErrorCode.GENERAL_ERROR, "SINGLE_DOCUMENT_ACCESS_ONLY");
            }

            var folder = dlBase != null ? (Utils.IdEquals(dlBase.Id, folderId) ? dlBase : dlBase.FindSubfolder(folderId)) : GetDataLayerFolderById(sessionData, folderId, SessionDataManager.GetLockId(sessionData), lockType);

            return folder;

        }

        internal IFolder GetSessionFolder(InternalSessionData sessionData, string folderId, out IFolder dlBase,
            FolderLockType lockType = FolderLockType.WriteExclusiveLock, FolderLoadOptions loadOptions = FolderLoadOptions.NoDocs, string destFolderId = null)
        {                       
            var logger =
                Logger.IsInformation()
                    ? Logger.LogInfoBegin("DataLayerManager.GetSessionFolder[" + sessionData.BatchId + "] folderId = " + folderId + " : lockType=" + lockType + " : loadOptions=" + loadOptions + " : destFolderId=" + (destFolderId ?? "NULL"))
                    : null;

            var bSaveMode = sessionData.DocIdsToBeCommitted.Count < 0;
            // AllDocs takes precedence and passes null, which lets the cache fall back to the
            // session's cached ids. NoDocs passes an empty list. Any other option passes the ids
            // still waiting for commit.
            var docIds = loadOptions.HasFlag(FolderLoadOptions.AllDocs) ? null: (bSaveMode || loadOptions.HasFlag(FolderLoadOptions.NoDocs)) ? Utils.EMPTY_STRING_LIST : sessionData.DocIdsToBeCommitted.ToList();
            var ret = GetSessionFolder(sessionData, folderId, out dlBase, lockType, docIds);
            Logger.LogEnd(logger);
            return ret;
        }

        /// <summary>
        /// Finds the document in the session base folder loaded for just this id, or loads it
        /// directly with an exclusive lock unless read-only. A missing document throws
        /// DOCUMENT_NOT_FOUND with a user message. When siblings or a different destination folder
        /// are needed in a non-atomic batch, the base is reloaded with those extra document ids.
        /// The document is loaded in full unless read-only.
        /// </summary>
        internal IDocument GetSessionDocument(InternalSessionData sessionData, string docId, out IFolder dlBase, 
            bool isReadOnly = false, bool includeSiblingDocs = false, string destFolderId = null)
        {
            var logger =
                Logger.IsInformation()
                    ? Logger.LogInfoBegin("DataLayerManager.GetSessionDocument[" + sessionData.BatchId + "] docId = " + docId + " : isReadOnly=" + isReadOnly +
                                          " : includeSiblingDocs=" + includeSiblingDocs +
                                          " : destFolderId=" + (destFolderId ?? "NULL"))
                    : null;

            var sessionFull = (includeSiblingDocs || !string.IsNullOrEmpty(destFolderId)) && !IsAtomicOperation(sessionData.BatchId);

            dlBase = GetSessionBaseFolder(sessionData, new[] {docId});
            var notFoundMessage = string.Format("Document with id '{0}' couldn't be found in database", docId);
            IDocument doc;

            try
            {
                doc = dlBase != null
                    ? dlBase.FindDocument(docId)
                    : GetDataLayerDocumentById(sessionData, docId, SessionDataManager.GetLockId(sessionData),
                        isReadOnly ? DocumentLockType.None : DocumentLockType.ExclusiveLock);

                if (doc == null)
                {
                    LogTool.LogError("DataLayerManager.GetSessionDocument ERROR: Document '{0}' not found in folder '{1}'", docId, dlBase != null ? dlBase.Id : "null");
                    throw new DocumentServicesExceptionEx(DSErrorCode.DOCUMENT_NOT_FOUND, "") { UserMessage = notFoundMessage };
                }
            }
            catch (RepositoryAccessException e)
            {
                // The repository error goes to ExceptionHandler with DOCUMENT_NOT_FOUND; if the
                // handler returns, the original exception is rethrown.
                ExceptionHandler.HandleGenericException(notFoundMessage, e, DSErrorCode.DOCUMENT_NOT_FOUND, "");
                throw;
            }

            if (sessionFull)
            {
                var docIds = new HashSet<string> { docId };

                if (includeSiblingDocs)
                {
                    var parentFolder = doc.ParentFolder;
                    // Siblings are added only when the parent holds at least one read-only
                    // document; if every sibling is already editable, only this document's id is
                    // kept.
                    var readOnlyDoc = parentFolder.Documents.Where(d => d.IsReadOnly).FirstOrDefault();

                    if (readOnlyDoc != null)
                    {
                        foreach (var subDoc in parentFolder.Documents)
                        {
                            docIds.Add(subDoc.Id);
                        }
                    }
                }

                // Destination documents are added only when the destination differs from the
                // current parent and a base folder exists to search.
                if (!string.IsNullOrEmpty(destFolderId) && (!Utils.IdEquals(destFolderId, doc.ParentFolder.Id)) && dlBase != null)
                {
                    var destFolder = Utils.IdEquals(dlBase.Id, destFolderId) ? dlBase : dlBase.FindSubfolder(destFolderId);
                    if (destFolder != null)
                    {
                        foreach (var subDoc in destFolder.Documents)
                        {
                            docIds.Add(subDoc.Id);
                        }
                    }
                }

                // The base is loaded again with the widened id set, and the document is taken from
                // this new base so that it belongs to the same hierarchy as its siblings.
                dlBase = GetSessionBaseFolder(sessionData, docIds.ToList());

                doc = dlBase.FindDocument(docId);
            }

            if (!isReadOnly && doc.IsPartial)
            {
                doc.LoadPartialDocument();
            }

            Logger.LogEnd(logger);

            return doc;
        }

        /// <summary>
        /// Returns the page whose id matches pageId, compared case-insensitively, or throws
        /// PAGE_NOT_FOUND. A read-only, single-document request with the cache in use first tries
        /// the cache by document id alone, leaving dlBase null. Otherwise the document comes from
        /// GetSessionDocument.
        /// </summary>
        internal IPage GetSessionPage(InternalSessionData sessionData, string docId, string pageId, out IFolder dlBase, bool isReadOnly = false, bool loadOneDocument = false)
        {
            dlBase = null;

            IDocument doc = null;
            if (loadOneDocument && isReadOnly && UseCache(sessionData))
            {
                doc = Cache.GetDocument(docId);
            }
            if (doc == null)
            {
                doc = GetSessionDocument(sessionData, docId, out dlBase, isReadOnly);
            }

            if (!isReadOnly && doc.IsPartial)
            {
                doc.LoadPartialDocument();
            }

            var page = doc.Pages.FirstOrDefault(p => string.Equals(p.Id, pageId, StringComparison.OrdinalIgnoreCase));
            if (page == null)
            {
                Logger.LogError("Couldn't find page for doc Id = '" + docId+"' and page id = '" + pageId + "'");
                throw new DocumentServicesException(DSErrorCode.PAGE_NOT_FOUND, string.Empty);
            }

            return page;
        }
        #endregion

        #region commit methods

        /// <summary>
        /// Saves the folder, or the document when no folder is given. An atomic folder update is
        /// committed to the repository; an atomic document operation saves the document even when
        /// a folder is given; ignoreParentReload saves the folder itself instead of its base
        /// folder; ignoreThisSaveInSynchMode skips the save when saves go straight to the
        /// repository (no cache).
        /// </summary>
        internal void SaveSession(InternalSessionData sessionData, IFolder dlFolder, IFolder toDlFolder = null, IDocument dlDoc = null, IDocument toDlDoc = null,
            bool commitToRepository = false, bool isSessionDataUpdated = false, bool commitOnlyToMemoryCache = false, bool preserveDataLayerLock = false,
            bool isAtomicFolderUpdate = false, bool isDocumentOperationAtomicOperation = false, bool ignoreParentReload = false, bool ignoreThisSaveInSynchMode = false)
        {
            if (ignoreThisSaveInSynchMode && !UseCache(sessionData))
            {
                return;
            }

            // An atomic folder update always commits to the repository, whatever the caller
            // passed.
            commitToRepository = commitToRepository || isAtomicFolderUpdate;

            var logger =
                Logger.IsInformation()
                    ? Logger.LogInfoBegin("DataLayerManager.SaveSession[" + sessionData.BatchId + "] dlFolder=" + (dlFolder != null ? (dlFolder.Id ?? "dlFolder.Id is NULL") : "NULL") + " : toDlFolder=" + (toDlFolder != null ? (toDlFolder.Id ?? "toDlFolderId is NULL") : "NULL") +
                                          " : dlDoc=" + (dlDoc != null ? (dlDoc.Id ?? "dlDoc.Id is NULL") : "NULL") + " : toDlDoc=" + (toDlDoc != null ? (toDlDoc.Id ?? "toDlDoc.Id is NULL") : "NULL") +
                                          " : commitToRepository=" + commitToRepository + " : isSessionDataUpdated=" + isSessionDataUpdated + " : commitOnlyToMemoryCache=" + commitOnlyToMemoryCache, true)
                    : null;

            // An atomic document operation saves only the document even when a folder is also
            // given.
            if (dlFolder != null && !(isDocumentOperationAtomicOperation && dlDoc != null))
            {
                SaveSessionFolder(sessionData, dlFolder, commitToRepository, isSessionDataUpdated, commitOnlyToMemoryCache, preserveDataLayerLock, ignoreParentReload);
            }
            else
            {
                SaveSessionDocument(sessionData, dlDoc, commitToRepository, commitOnlyToMemoryCache, preserveDataLayerLock);
            }

            Logger.LogEnd(logger);
        }

        /// <summary>
        /// Saves a folder that is not in memory. Local memory stores and the split or whole
        /// serialize options go through the cache, committing first when asked. Other
        /// configurations commit straight to the repository and release the lock in atomic batches
        /// unless preserveDataLayerLock is set. An in-memory folder is only committed to release
        /// its lock in an atomic operation.
        /// </summary>
        internal void SaveSessionFolder(InternalSessionData sessionData, IFolder dlFolder, bool commitToRepository = false,
            bool isSessionDataUpdated = false, bool commitOnlyToMemoryCache = false, bool preserveDataLayerLock = false, bool ignoreParentReload = false)
        {
            if (!dlFolder.IsInMemory())
            {
                var isAtomic = IsAtomicOperation(sessionData.BatchId);
                // ignoreParentReload saves the folder itself. Atomic saves use the parent only for
                // a folder without an id. Non-atomic saves use the session base of any folder that
                // has a parent.
                var dlBase = ignoreParentReload ? dlFolder : isAtomic
                    ? (dlFolder.Id == null && dlFolder.ParentFolder != null) ? dlFolder.ParentFolder : dlFolder
                    : (dlFolder.ParentFolder != null ? Utils.FindBaseFolder(sessionData, dlFolder) : dlFolder);
                if (Logger.IsDebug())
                {
                    Logger.LogDebug("dlBase = " + dlBase.Id);
                }

                var localMemoryCache = CacheConfiguration.IsLocalMemoryCache(CacheConfig.CacheStoreOption);
                Logger.LogInfo("DataLayerManager.SaveSessionFolder => IsLocalMemoryCache=" + localMemoryCache);

                if (localMemoryCache || CacheConfig.SerializeOption == SerializeOption.SplitStructure ||
                    CacheConfig.SerializeOption == SerializeOption.WholeHierarchy)
                {
                    if (commitToRepository)
                    {
                        // Committing before CacheFolder matters: the pending list is cleared here,
                        // and CacheFolder, told that the repository was committed, does not queue
                        // the ids again.
                        dlBase.Commit(CommitBehavior.DontReleaseLock);
                        sessionData.DocIdsToBeCommitted.Clear();
                        isSessionDataUpdated = true;
                    }

                    // A local memory store never takes the memory-only path; the flag reaches
                    // CacheFolder only for other stores.
                    CacheFolder(sessionData, dlBase, isSessionDataUpdated,
                        commitOnlyToMemoryCache: commitOnlyToMemoryCache && !localMemoryCache, commitToRepository: commitToRepository);
                }
                else
                {
                    // Direct commits keep the lock in non-atomic batches so the session keeps
                    // ownership between requests.
                    dlBase.Commit(isAtomic && !preserveDataLayerLock
                        ? CommitBehavior.ReleaseLock
                        : CommitBehavior.DontReleaseLock);
                }
            }
            else if (IsAtomicOperation(sessionData.BatchId) && !preserveDataLayerLock)
            {
                // A folder in memory needs no commit, but an atomic operation releases its lock as the commit above does.
                dlFolder.Commit(CommitBehavior.ReleaseLock);
            }
        }

        /// <summary>
        /// Saves a document that is not in memory. On the cache path a repository commit removes it
        /// from the pending list and stores the session data; otherwise it is added to the pending
        /// list. Either way it is marked changed and put in the cache. Other configurations commit
        /// directly, releasing the lock only in atomic batches without preserveDataLayerLock. The
        /// session data is written only in the commit branch.
        /// </summary>
        public void SaveSessionDocument(InternalSessionData sessionData, IDocument dlDoc, bool commitToRepository = false,
            bool commitOnlyToMemoryCache = false, bool preserveDataLayerLock = false)
        {
            var logger = Logger.IsInformation()
                ? Logger.LogInfoBegin("DataLayerManager.SaveSessionDocument[" + sessionData.BatchId + "] dlDoc=" + dlDoc.Id +
                                      " : commitToRepository=" +
                                      commitToRepository +
                                      " : commitOnlyToMemoryCache=" + commitOnlyToMemoryCache, true)
                : null;
            if (Logger.IsDebug())
            {
                Logger.LogDebug("DataLayerManager.SaveSessionDocument => IsLocalMemoryCache=" +
                        CacheConfiguration.IsLocalMemoryCache(CacheConfig.CacheStoreOption) +
                        " : SerializeOption=" + CacheConfig.SerializeOption);
            }
            if (!dlDoc.IsInMemory())
            {
                if (CacheConfiguration.IsLocalMemoryCache(CacheConfig.CacheStoreOption) ||
                    CacheConfig.SerializeOption == SerializeOption.SplitStructure ||
                    CacheConfig.SerializeOption == SerializeOption.WholeHierarchy)
                {
                    // After a repository commit this document is removed from the pending list,
                    // which is then stored. Otherwise this document is added to the pending list
                    // and committed later.
                    if (commitToRepository)
                    {
                        dlDoc.Commit(CommitBehavior.DontReleaseLock);
                        sessionData.DocIdsToBeCommitted.Remove(dlDoc.Id);
                        SessionDataManager.PutSessionData(sessionData, commitOnlyToMemoryCache: commitOnlyToMemoryCache);
                    }
                    else
                    {
                        sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);
                    }


                    sessionData.DocIdsChangedInSession.Add(dlDoc.Id);
                    Cache.PutDocument(dlDoc);

                }
                else
                {
                    dlDoc.Commit(IsAtomicOperation(sessionData.BatchId) && !preserveDataLayerLock
                        ? CommitBehavior.ReleaseLock
                        : CommitBehavior.DontReleaseLock);
                }
            }
            Logger.LogEnd(logger);
        }

        internal void CommitFolder(CommonInfo info, string folderId, string json = null, bool commitToDataLayer = false)
        {
            // Resolves the session data from the common info and delegates.
            CommitFolder(SessionDataManager.GetSessionData(info), folderId, json, commitToDataLayer);
        }

        /// <summary>
        /// With the cache in use, the base folder comes from the cache limited to the pending
        /// documents, and null on a miss makes the commit a no-op. Otherwise folderId is loaded
        /// from the repository with WriteExclusiveLock.
        /// </summary>
        internal IFolder CommitFolder(InternalSessionData sessionData, string folderId, string json = null, bool commitToDataLayer = false)
        {
            var baseFolderId = InternalSessionData.GetBaseFolderId(sessionData, false);

            var folder = UseCache(sessionData)
                ? Cache.GetBaseFolder(baseFolderId, docIds: sessionData.DocIdsToBeCommitted)
                : GetDataLayerFolderById(sessionData, folderId, SessionDataManager.GetLockId(sessionData), FolderLockType.WriteExclusiveLock, isBaseFolder: false);

            return CommitFolder(sessionData, folder, json, commitToDataLayer);
        }

        /// <summary>
        /// Commits the folder only when there is no cache or the folder is tagged with this batch.
        /// The steps run in order: the JSON command gets the json, session and scan activities set
        /// review flags, the command updates the folder, validation copies validated text, the
        /// folder commits, and the cached hierarchy is evicted. A folder tagged with another batch
        /// is logged and null is returned.
        /// </summary>
        internal IFolder CommitFolder(InternalSessionData sessionData, IFolder folder, string json = null, bool commitToDataLayer = false)
        {
            var baseFolderId = InternalSessionData.GetBaseFolderId(sessionData, false);

            var logger =
                Logger.IsInformation()
                    ? Logger.LogInfoBegin("DataLayerManager.CommitFolder[" + sessionData.BatchId + "] folder=" +
                                          (folder == null ? "null" : folder.Id) + " : json='" + json + '\'')
                    : null;

            if (folder != null)
            {
                if (Cache == null || sessionData.BatchId == folder.GetTextExtension(EXTENSION_BATCHID))
                {
                    var command = JsonCommandFactory.GetCommand(Repository, sessionData);
                    if (command != null)
                    {
                        command.setJson(json);
                    }

                    if (sessionData.ActivityType == ActivityType.Session ||
                        sessionData.ActivityType == ActivityType.ScanActivity)
                    {
                        // Review flags are set before the command's UpdateFolder, so the command
                        // sees them and may change them.
                        SetReviewValidBasedOnDocType(folder, sessionData.DefaultDocTypeGUID);
                    }

                    if (command != null)
                    {
                        command.UpdateFolder(sessionData, folder);
                    }

                    if (sessionData.ActivityType == ActivityType.ValidationActivity)
                    {
                        SetValidatedTextForFields(folder);
                    }

                    // Committed with the default behavior rather than DontReleaseLock.
                    folder.Commit();

                    if (UseCache(sessionData))
                    {
                        // Eviction uses the session's cached document ids so the documents cached
                        // with the hierarchy go with it.
                        Cache.RemoveBaseFolder(baseFolderId, sessionData.CachedDocIds);
                        Logger.LogDebug("Removed folder " + baseFolderId + " from cache");
                        Logger.LogDebug("Removed docs from cache: " + Utils.ToString(sessionData.CachedDocIds));
                    }
                }
                else
                {
                    var batchId = folder.GetTextExtension(EXTENSION_BATCHID);
                    if (sessionData.BatchId != batchId)
                    {
                        Logger.LogWarning($"DataLayerManager.CommitFolder => current batch = '{sessionData.BatchId}' is different from the folder batch = '{batchId}' for folder = {folder.Id}");
                    }

                    // moved by another activity, nothing to do, let the user get the latest copy....
                    
                    folder = null;
                }
            }

            Logger.LogEnd(logger);
            return folder;
        }

        public void CommitDocument(CommonInfo info, string docId, string json = null, bool commitToDataLayer = false)
        {
            CommitDocument(SessionDataManager.GetSessionData(info), docId, json, commitToDataLayer);
        }

        public void CommitDocument(string batchId, string docId, string json = null, bool commitToDataLayer = false)
        {
            CommitDocument(SessionDataManager.GetSessionData(batchId), docId, json, commitToDataLayer);
        }

        internal IDocument CommitDocument(InternalSessionData sessionData, string docId, string json = null, bool commitToDataLayer = false)
        {
            // setIfDiffBatchId false keeps the cached batch tag as it was, so the comparison in
            // the next overload can detect a document taken over by another batch.
            var dlDoc = GetDataLayerDocumentById(sessionData, docId, SessionDataManager.GetLockId(sessionData),
                DocumentLockType.ExclusiveLock, setIfDiffBatchId: false);                       
            return CommitDocument(sessionData, dlDoc, json, commitToDataLayer);   
        }

        /// <summary>
        /// Applies the JSON command and, for validation, the validated text. It commits and evicts
        /// the document only with commitToDataLayer; without it the changes stay on the returned
        /// object and are not cached again here. A document tagged with another batch, while a
        /// cache exists, yields null.
        /// </summary>
        internal IDocument CommitDocument(InternalSessionData sessionData, IDocument dlDoc, string json = null, bool commitToDataLayer = false)
        {
            var logger =
                Logger.IsInformation()
                    ? Logger.LogInfoBegin("DataLayerManager.CommitDocument[" + sessionData.BatchId + "] docId = " + dlDoc.Id +
                                          " : json = '" + json + '\'')
                    : null;
            var cachedDocId = dlDoc.Id;
            if (Cache == null || sessionData.BatchId == dlDoc.GetTextExtension(EXTENSION_BATCHID))
            {
                var command = JsonCommandFactory.GetCommand(Repository, sessionData);

                if (command != null)
                {
                    command.setJson(json);
                    command.UpdateDocument(sessionData, dlDoc);

                }

                if (sessionData.ActivityType == ActivityType.ValidationActivity)
                {
                    SetValidatedTextForFields(dlDoc);
                }

                if (commitToDataLayer)
                {
                    dlDoc.Commit();

                    if (UseCache(sessionData))
                    {
                        Cache.RemoveDocument(cachedDocId);
                    }
                }
            }
            else
            {
                // moved by another activity, nothing to do, let the user get the latest copy....
                dlDoc = null;
            }

            Logger.LogEnd(logger);
            return dlDoc;
        }

        /// <summary>
        /// For editable, fully loaded documents, ReviewValid is true exactly when the type differs
        /// from the default, and ClassificationUnconfident is its opposite. Recurses through
        /// subfolders. Example: default id D and a document of type D give ReviewValid false and
        /// ClassificationUnconfident true.
        /// </summary>
        private static void SetReviewValidBasedOnDocType(IFolder folder, string defaultDocTypeId)
        {
            foreach (var document in folder.Documents.Where(d => !d.IsReadOnly && !d.IsPartial))
            {
                document.ReviewValid = document.DocumentType.Id != defaultDocTypeId;
                document.ClassificationUnconfident = !document.ReviewValid;
            }
            foreach (var subfolder in folder.Subfolders)
            {
                SetReviewValidBasedOnDocType(subfolder, defaultDocTypeId);
            }
        }

        /// <summary>
        /// Copies Text into ValidatedText for every valid field of the document.
        /// </summary>
        private static void SetValidatedTextForFields(IDocument doc)
        {
            foreach (var field in doc.Fields.Where(field => field.Valid))
            {
                field.ValidatedText = field.Text;
            }
        }

        /// <summary>
        /// Same copy for the folder's own fields and for the fields of its editable, fully loaded
        /// documents, then recursively for each subfolder.
        /// </summary>
        private static void SetValidatedTextForFields(IFolder folder)
        {
            foreach (var field in folder.Fields.Where(field => field.Valid))
            {
                field.ValidatedText = field.Text;
            }

            foreach (var doc in folder.Documents.Where(d => !d.IsReadOnly && !d.IsPartial))
            {
                foreach (var field in doc.Fields.Where(f => f.Valid))
                {
                    field.ValidatedText = field.Text;
                }
            }
            foreach (var subfolder in folder.Subfolders)
            {
                SetValidatedTextForFields(subfolder);
            }
        }
        #endregion

        #region other methods

        /// <summary>
        /// Forces the repository lock off; null is a no-op and failures are only logged as
        /// warnings, so cleanup continues.
        /// </summary>
        internal void UnlockFolder(IFolder dlFolder)
        {
            if (dlFolder == null)
            {
                return;
            }
            try
            {
                Repository.ForceUnlockFolder(dlFolder.Id);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(MethodInfo.GetCurrentMethod(), "Could not unlock folder '"+dlFolder.Id + "' : " + ex.Message, null);
                Logger.LogWarning(ex.StackTrace);
            }
        }


        /// <summary>
        /// Releases, depth-first, every descendant folder and document locked by userId, leaving
        /// the given folder's own lock in place. Each failure is logged and the loop goes on.
        /// </summary>
        internal void UnlockSubfoldersAndDocuments(IFolder dlFolder, string userId)
        {
            if (dlFolder == null)
            {
                return;
            }

            var subfolders = dlFolder.Subfolders;
            var count = subfolders.Count;
            for (var i = 0; i < count; i++)
            {
                var subfolder = subfolders[i];
                // Deeper levels are released before the subfolder itself.
                UnlockSubfoldersAndDocuments(subfolder, userId);
                if (subfolder.LockedBy == userId)
                {
                    try
                    {
                        Repository.ForceUnlockFolder(subfolder.Id);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogWarning(MethodInfo.GetCurrentMethod(), "Could not unlock folder '" + subfolder.Id + "' : " + ex.Message, null);
                        Logger.LogWarning(ex.StackTrace);
                    }
                }
            }

            var docs = dlFolder.Documents;

            count = docs.Count;
            for (var i = 0; i < count; i++)
            {
                var doc = docs[i];
                if (doc.LockedBy == userId)
                {
                    try
                    {
                        Repository.ForceUnlockDocument(doc.Id);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogWarning(MethodInfo.GetCurrentMethod(), "Could not unlock document '" + doc.Id + "' : " + ex.Message, null);
                        Logger.LogWarning(ex.StackTrace);
                    }
                }
            }
        }

        internal void UnlockDocument(IDocument dlDoc)
        {
            if (dlDoc == null)
            {
                return;
            }
            try
            {
                Repository.ForceUnlockDocument(dlDoc.Id);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(MethodInfo.GetCurrentMethod(), "Could not unlock document '" + dlDoc.Id + "' : " + ex.Message, null);
                Logger.LogWarning(ex.StackTrace);
            }
        }

        internal void Cleanup(string batchId, IFolder dlFolder = null, IDocument dlDoc = null, IFolder toDlFolder = null, IDocument toDlDoc = null)
        {
            // Only atomic batches release locks here; non-atomic batches keep them across requests
            // until the session commits or resets.
            if (!IsAtomicOperation(batchId))
            {
                return;
            }

            UnlockFolder(dlFolder);
            UnlockDocument(dlDoc);

            UnlockFolder(toDlFolder);
            UnlockDocument(toDlDoc);
        }

        /// <summary>
        /// A batch counts as atomic when InternalSessionData marks its id atomic, or when no cache
        /// serialization and no session store are configured, so nothing survives between requests.
        /// </summary>
        internal bool IsAtomicOperation(string batchId)
        {
            // if it's not a KEEP_IN_CACHE batch, then it's atomic the or session data in cache or nocache option was selected
            return InternalSessionData.IsBatchAtomic(batchId) || (CacheConfig.SerializeOption == SerializeOption.None &&
                   SessionDataManager.SessionStoreOption == SessionStoreOption.None);
        }

        /// <summary>
        /// Atomic reads take no lock; session reads take a write-exclusive lock.
        /// </summary>
        internal FolderLockType GetReadOperationLockType(string batchId)
        {
            return IsAtomicOperation(batchId) ? FolderLockType.None : FolderLockType.WriteExclusiveLock;
        }

        /// <summary>
        /// Atomic folder-only updates take a write lock; session updates take a write-exclusive
        /// lock.
        /// </summary>
        internal FolderLockType GetUpdateFolderOnlyOperationLockType(string batchId)
        {
            return IsAtomicOperation(batchId) ? FolderLockType.WriteLock : FolderLockType.WriteExclusiveLock;
        }

        /// <summary>
        /// Atomic folder-only reads take no lock; session reads take a write lock.
        /// </summary>
        internal FolderLockType GetReadFolderOnlyOperationLockType(string batchId)
        {
            return IsAtomicOperation(batchId) ? FolderLockType.None : FolderLockType.WriteLock;
        }

        /// <summary>
        /// The cache is used only when a wrapper exists, session data is given, and the batch is
        /// not atomic; null session data gives false.
        /// </summary>
        private bool UseCache(BaseInfo sessionData = null)
        {
            return Cache != null && sessionData != null && !IsAtomicOperation(sessionData.BatchId);
        }

        internal void RemoveSessionOrphans(InternalSessionData sessionData)
        {
            // Finds the batch's orphaned binary data in binary storage and deletes it through
            // RemoveOrphans.
            var bs = Repository.BinaryStorage;
            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IBinaryData> orphans = bs.FindSessionOrphans(sessionData.BatchId);

            RemoveOrphans(orphans);
        }

        internal void RemoveHierarchyOrphans(string id)
        {
            // Same as above for orphans of the hierarchy with the given id.
            var bs = Repository.BinaryStorage;
            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IBinaryData> orphans = bs.FindHierarchyOrphans(id);
            
            RemoveOrphans(orphans);
        }

        private void RemoveOrphans(Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IBinaryData> orphans)
        {
            var bs = Repository.BinaryStorage;
            // Copied to a list for the count and for the ranges below.
            var orphList = new List<IBinaryData>(orphans);

            if (Logger.IsDebug())
            {
                Logger.LogDebug("num orphans to delete = " + orphList.Count);
            }

            if (orphList.Count < 2000)
            { // workaround for SQLCE limit in some internal queries
                bs.Delete(orphans);
            }
            else
            {
                // Deletes in chunks of up to 2000 items. Example: 4500 orphans give ranges (0,
                // 2000), (2000, 2000) and (4000, 500). Exactly 2000 takes this path as one chunk.
                int startIndex = 0;
                int nextBatch = orphList.Count;
                while (nextBatch > 0)
                {
                    const int MAX_SIZE = 2000;
                    int size = nextBatch > MAX_SIZE ? MAX_SIZE : nextBatch;
                    bs.Delete(orphList.GetRange(startIndex, size));
                    nextBatch -= size;
                    startIndex += size;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the cache wrapper, then the repository, except when the cache is a HybridCache
        /// or the store is a local memory store; the repository must implement IDisposable for the
        /// cast.
        /// </summary>
        public void Dispose()
        {
            Logger.LogDebug("DataLayerManager.Dispose");

            if (Cache != null)
            {
                Cache.Dispose();
            }

            if (Repository != null && !(Cache is HybridCache) &&
                !CacheConfiguration.IsLocalMemoryCache(CacheConfig.CacheStoreOption))
            {
                ((IDisposable) Repository).Dispose();
                Logger.LogDebug("DataLayerManager.Dispose => clear repository with key=" + Utils.GenerateRepositoryKey(_tenantId, _deploymentType, _batchId));
            }
        }
        #endregion
    }
}
#endregion
