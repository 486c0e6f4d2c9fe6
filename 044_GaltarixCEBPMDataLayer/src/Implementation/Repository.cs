/*
 * Repository stores folder hierarchies either in process memory or through NHibernate sessions
 * with SQL and configured blob storages, and Configure picks the mode and must run before other
 * calls, because it sets the session manager, the retry handler, the isolation levels and the
 * binary storage. Most public operations check for disposal and stamp the access time through
 * Touch, then branch on InMemory: the in-memory path walks the shared root dictionary, and the
 * database path runs DAO calls inside RetryHandler executions. Bulk operations lock a whole
 * hierarchy exclusively under a lock id, change it through IFolder and IDocument wrappers, and
 * commit with ReleaseLock. Clone makes shallow copies that share the root dictionary, the session
 * manager and the storages, and only the original disposes those.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Transactions;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Azure;
    using Galtarix.CEBPM.DataLayer.Caching;
    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
    using Galtarix.CEBPM.DataLayer.Configuration;
    using Galtarix.CEBPM.DataLayer.Data;
    using Galtarix.CEBPM.DataLayer.Data.Hibernate;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Implementation.Data;
    using Galtarix.CEBPM.DataLayer.Exceptions;
    using Galtarix.CEBPM.DataLayer.Properties;
    using Galtarix.CEBPM.DataLayer.Retry;

    using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

    using IBlobStorage = Galtarix.CEBPM.DataLayer.Api.IBlobStorage;

    /// <summary>
    /// The document repository: folder hierarchies persisted through NHibernate, or kept in process
    /// memory when the repository is configured InMemory.
    /// </summary>
    internal class Repository : IConfigurableRepository, IInMemoryRepository
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<Repository>();

        /// <summary>
        /// Root folders of an in-memory repository, shared by its clones.
        /// </summary>
        private ConcurrentDictionary<Guid, FolderEntity> _inMemoryRootFolders = new ConcurrentDictionary<Guid, FolderEntity>();

        private DataLayerRepository _configuration;
        /// <summary>
        /// True only on copies made by Clone. Dispose reads it so that only the original disposes
        /// the binary storage and the session manager, which clones hold by reference.
        /// </summary>
        private bool _isClone;
        /// <summary>
        /// Set by Dispose, after which Touch throws ObjectDisposedException. MemberwiseClone copies
        /// the field, so a clone made before Dispose keeps its own false value.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Updated by Touch and by Clone. A clone starts with the value Clone has just written.
        /// </summary>
        private DateTime _lastAccessTime = DateTime.Now;

        /// <summary>
        /// Set by SetSessionId or by Clone. CreateRootFolder(lockId) uses it as the creator, so it
        /// is null there if neither has run.
        /// </summary>
        public string SessionId { get; private set; }

        /// <summary>
        /// Null until Configure runs. It is an InMemoryBinaryStorage in memory mode and a
        /// BinaryStorage over SQL and blob storages otherwise.
        /// </summary>
        public IBinaryStorage BinaryStorage { get; private set; }

        public DateTime LastAccessTime
        {
            get { return _lastAccessTime; }
        }

        /// <summary>
        /// Gets a value indicating whether the repository keeps its data in memory.
        /// </summary>
        internal bool InMemory { get; private set; }

        /// <summary>
        /// Stays null in memory mode. The in-memory branches never dereference it, and
        /// CreateRootFolder and AttachImported only call OpenSession when InMemory is false.
        /// </summary>
        internal SessionManager SessionManager { get; private set; }

        /// <summary>
        /// Built by Configure from the deadlock retry settings, or RetryHandler.Default when none
        /// are given. LoadFolder and GetDocumentById run their session work through it.
        /// </summary>
        internal RetryHandler Retry { get; private set; }

        /// <summary>
        /// Used for loads that take no lock and for the SQL blob storage. It defaults to
        /// ReadCommitted when the configured text does not parse.
        /// </summary>
        internal IsolationLevel IsolationLevel { get; private set; }

        /// <summary>
        /// Used for locking loads and for the stateless unlock and delete writes. It defaults to
        /// RepeatableRead when the configured text does not parse.
        /// </summary>
        internal IsolationLevel BlockingIsolationLevel { get; private set; }

        #region IConfigurableRepository

        public void SetSessionId(string sessionId)
        {
            SessionId = sessionId;
        }

        /// <summary>
        /// Copies the mode and isolation levels from the configuration and builds the retry
        /// handler, then returns early in memory mode. In database mode it creates the session
        /// manager and a SQL blob storage, then creates one blob storage per configured entry and
        /// combines them into BinaryStorage. Any configuration that cannot be built throws
        /// RepositoryConfigurationException before BinaryStorage is set.
        /// </summary>
        public void Configure(DataLayerRepository repositoryConfiguration)
        {
            if (repositoryConfiguration == null)
            {
                throw new ArgumentNullException("repositoryConfiguration");
            }

            using (Logger.StartNewActivity("Repository.Configure(id:{0}, inMemory:{1})", repositoryConfiguration.Id, repositoryConfiguration.InMemory))
            {
                _configuration = repositoryConfiguration;
                InMemory = repositoryConfiguration.InMemory;
                // ParseIsolationLevel ignores case, so a value of "serializable" yields
                // Serializable. Null, empty or unknown text yields the default given here.
                IsolationLevel = ParseIsolationLevel(repositoryConfiguration.IsolationLevel, IsolationLevel.ReadCommitted);
                BlockingIsolationLevel = ParseIsolationLevel(repositoryConfiguration.BlockingIsolationLevel, IsolationLevel.RepeatableRead);
                // The retry handler is built before the in-memory return, so both modes have one.
                Retry = CreateRetryHandler(repositoryConfiguration.RetryConfig);

                // Memory mode needs no session manager and no blob storages: binary data goes
                // through InMemoryBinaryStorage, which receives this repository.
                if (InMemory)
                {
                    BinaryStorage = new InMemoryBinaryStorage(this);
                    return;
                }

                var nhibernateConfig = repositoryConfiguration.NHibernateConfig;
                // Database mode cannot open sessions without configuration XML, so a missing or
                // empty ConfigXml is rejected here.
                if (nhibernateConfig == null || string.IsNullOrEmpty(nhibernateConfig.ConfigXml))
                {
                    throw new RepositoryConfigurationException(Resources.InvalidRepositoryConfiguration);
                }

                SessionManager = new SessionManager(nhibernateConfig.ConfigXml);

                // The SQL blob storage is always created in database mode, using the session
                // manager's Schema and the non-blocking isolation level.
                var sqlStorage = new SqlBlobStorage();
                sqlStorage.Init(BlobStorageParameters.SqlBlobStorageParameters(SessionManager.Schema, IsolationLevel));

                var blobStorages = new Dictionary<string, IBlobStorage>();
                string primaryId = null;
                // The list holds the collection entries first. The single BlobStorageConfig is
                // appended last, and only when it has a connection string.
                var storageConfigs = repositoryConfiguration.BlobStorageCollection.Cast<BlobStorageConfig>().ToList();
                if (repositoryConfiguration.BlobStorageConfig != null && !string.IsNullOrEmpty(repositoryConfiguration.BlobStorageConfig.StorageAccountConnectionString))
                {
                    storageConfigs.Add(repositoryConfiguration.BlobStorageConfig);
                }

                foreach (var storageConfig in storageConfigs)
                {
                    // The configured type name is resolved and instantiated. A name that does not
                    // resolve, or a type that is not a BlobStorage, leaves storage null and fails
                    // the whole configuration.
                    var storageType = Type.GetType(storageConfig.BlobStorageType);
                    var storage = storageType != null ? Activator.CreateInstance(storageType) as BlobStorage : null;
                    if (storage == null)
                    {
                        throw new RepositoryConfigurationException(Resources.InvalidRepositoryConfiguration);
                    }

                    // All Azure storages share the timeout and retry count of
                    // RetryConfig.BlobStorage.
                    var retryConfig = repositoryConfiguration.RetryConfig.BlobStorage;
                    storage.Init(BlobStorageParameters.AzureBlobStorageParameters(storageConfig.StorageAccountConnectionString, storageConfig.ContainerName, retryConfig.Timeout, retryConfig.Count));
                    // Storages are keyed by Id, so a later entry with a repeated Id replaces the
                    // earlier one.
                    blobStorages[storageConfig.Id] = storage;
                    // The first storage becomes primary until one marked Primary comes, and the
                    // last marked entry wins. For entries A (unmarked), B (Primary) and C
                    // (Primary), primaryId goes A, then B, then C. With no entries primaryId stays
                    // null.
                    if (storageConfig.Primary || primaryId == null)
                    {
                        primaryId = storageConfig.Id;
                    }
                }

                BinaryStorage = new BinaryStorage(this, sqlStorage, blobStorages, primaryId, repositoryConfiguration.BlobStorageCollection.EncryptionPassword);
            }
        }

        /// <summary>
        /// Stamps the original's access time, then makes a shallow copy. The copy shares the root
        /// dictionary, the configuration, the session manager and the binary storage, and differs
        /// only in SessionId and the clone flag.
        /// </summary>
        public IConfigurableRepository Clone(string sessionId)
        {
            _lastAccessTime = DateTime.Now;
            var clone = (Repository)MemberwiseClone();
            clone._isClone = true;
            clone.SessionId = sessionId;
            return clone;
        }

        #endregion

        #region IRepository: root folders

        public IRootFolder CreateRootFolder()
        {
            // A fresh GUID string serves as the lock id that the new root folder is locked with.
            return CreateRootFolder(Guid.NewGuid().ToString());
        }

        public IRootFolder CreateRootFolder(string lockId)
        {
            return CreateRootFolder(lockId, SessionId);
        }

        /// <summary>
        /// The context gets a new session in database mode and none in memory mode. It carries an
        /// exclusive lock and the read-only flag set to false. The new folder entity gets the
        /// default folder type, the creator and the exclusive lock under lockId. Only memory mode
        /// registers it here.
        /// </summary>
        public IRootFolder CreateRootFolder(string lockId, string createdBy)
        {
            using (Logger.StartNewActivity("IRepository.CreateRootFolder(lockId:{0}, createdBy:{1})", lockId, createdBy))
            {
                // A null or empty lock id is refused, because the new folder is always locked with
                // it.
                if (string.IsNullOrEmpty(lockId))
                {
                    throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "lockId");
                }

                Touch();
                var context = RepositoryContext.Create(InMemory ? null : SessionManager.OpenSession(), lockId, this, FolderLockType.Exclusive, false);
                var rootFolder = new RootFolder(context);
                rootFolder.FolderEntity.SetDefaultFolderType();
                rootFolder.FolderEntity.CreatedBy = createdBy;
                rootFolder.FolderEntity.Lock(FolderLockType.Exclusive, lockId);
                if (InMemory)
                {
                    // The key is the entity's Id, which FindInMemory's dictionary lookup and
                    // DeleteRootFolder use.
                    _inMemoryRootFolders[rootFolder.FolderEntity.Id.Value] = rootFolder.FolderEntity;
                }

                return rootFolder;
            }
        }

        /// <summary>
        /// Memory mode removes the folder from the root dictionary and sets IsDeleted, so wrappers
        /// still holding the entity can see the flag. Only root ids are keys, so a subfolder id
        /// throws the not-found RepositoryException. Database mode loads the folder under the
        /// blocking isolation level and deletes it through the DAO, refusing a folder that has a
        /// parent.
        /// </summary>
        public void DeleteRootFolder(string folderId)
        {
            using (Logger.StartNewActivity("IRepository.DeleteRootFolder(folderId:{0})", folderId))
            {
                var id = ParseId(folderId, "folderId");
                Touch();
                if (InMemory)
                {
                    FolderEntity removed;
                    if (!_inMemoryRootFolders.TryRemove(id, out removed))
                    {
                        throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, folderId));
                    }

                    removed.IsDeleted = true;
                    return;
                }

                RetryHandler.ExecuteStateless(this, BlockingIsolationLevel, (session, scope) =>
                {
                    var folder = scope.FolderDao.FindById(id);
                    if (folder.Parent != null)
                    {
                        throw new RepositoryException(Resources.MoveIsNotValid);
                    }

                    scope.FolderDao.DeleteRootFolder(folder);
                });
            }
        }

        #endregion

        #region IRepository: search

        /// <summary>
        /// Search is database-only: RequireDatabase throws NotSupportedException in memory mode.
        /// The result object receives the criteria and this repository.
        /// </summary>
        public ISearchResult<IFolder> SearchFolder(FolderSearchParameter searchCriteria)
        {
            if (searchCriteria == null)
            {
                throw new ArgumentNullException("searchCriteria");
            }

            RequireDatabase();
            Touch();
            return new SearchResult<IFolder, FolderEntity>.FolderSearchResult(searchCriteria, this);
        }

        public ISearchResult<IDocument> SearchDocument(DocumentSearchParameter searchCriteria)
        {
            if (searchCriteria == null)
            {
                throw new ArgumentNullException("searchCriteria");
            }

            RequireDatabase();
            Touch();
            return new SearchResult<IDocument, DocumentEntity>.DocumentSearchResult(searchCriteria, this);
        }

        /// <summary>
        /// Returns documents whose LastAccessedAt is earlier than unchangedSince, wrapped with a
        /// read-only context that has an empty lock id. A null maximumResults means no limit.
        /// </summary>
        public Api.IReadOnlyCollection<IDocumentInfo> SearchForOldDocuments(DateTime unchangedSince, int? maximumResults)
        {
            using (Logger.StartNewActivity("IRepository.SearchForOldDocuments(unchangedSince:{0}, maximumResults:{1})", unchangedSince, maximumResults))
            {
                Touch();
                if (InMemory)
                {
                    var context = CreateContext(null, string.Empty, FolderLockType.None);
                    // The scan covers the descendants of all roots in dictionary order. Documents
                    // with no LastAccessedAt never match. With maximumResults 2 and five matches,
                    // the first two found are returned.
                    var documents = _inMemoryRootFolders.Values
                        .SelectMany(root => root.GetAllDescendants())
                        .OfType<DocumentEntity>()
                        .Where(d => d.LastAccessedAt.HasValue && d.LastAccessedAt.Value < unchangedSince)
                        .Take(maximumResults ?? int.MaxValue)
                        .Select(d => (IDocumentInfo)new DocumentInfo(d, context));
                    return new Collection.ReadOnlyCollection<IDocumentInfo>(documents);
                }

                return RetryHandler.ExecuteTransactionless(this, (session, scope) =>
                {
                    // The context shares the transactionless session. CreateContext marks it
                    // read-only because the lock type is None.
                    var context = CreateContext(session, string.Empty, FolderLockType.None);
                    return new Collection.ReadOnlyCollection<IDocumentInfo>(scope.DocumentSearchDao
                        .SearchForOldItems(unchangedSince, maximumResults)
                        .Select(d => (IDocumentInfo)new DocumentInfo(d, context)));
                });
            }
        }

        /// <summary>
        /// Returns true when any stored document has a type matching one of docTypes by both Id and
        /// Version. In memory mode an empty repository gives false.
        /// </summary>
        public bool CheckDocumentTypeExistence(IEnumerable<IDocumentType> docTypes)
        {
            if (docTypes == null)
            {
                throw new ArgumentNullException("docTypes");
            }

            Touch();
            if (InMemory)
            {
                // docTypes is read once into a list, so the inner Any does not re-enumerate the
                // caller's sequence for each document.
                var types = docTypes.ToList();
                return _inMemoryRootFolders.Values
                    .SelectMany(root => root.GetAllDescendants())
                    .OfType<DocumentEntity>()
                    .Any(d => types.Any(t => t.Id == d.DocumentType.Id && t.Version.Equals(d.DocumentType.Version)));
            }

            return RetryHandler.ExecuteTransactionless(this, (session, scope) => scope.RepositoryDao.CheckDocumentTypeExistence(docTypes));
        }

        #endregion

        #region IRepository: loading and locking

        public IFolder GetFolderById(string folderId)
        {
            return GetFolderById(folderId, FolderLockType.None, string.Empty);
        }

        public IFolder GetFolderById(string folderId, FolderLockType lockType, string lockId)
        {
            using (Logger.StartNewActivity("IRepository.GetFolderById(folderId:{0}, lockType:{1}, lockId:{2})", folderId, lockType, lockId))
            {
                // LoadFolder with withDocuments true loads document collections in database mode.
                // WrapFolder then returns a RootFolder for a parentless folder and a Folder
                // otherwise.
                return WrapFolder(LoadFolder(folderId, lockType, lockId, true));
            }
        }

        public IFolder GetFolderStructureById(string folderId, FolderLockType lockType, string lockId)
        {
            using (Logger.StartNewActivity("IRepository.GetFolderStructureById(folderId:{0}, lockType:{1}, lockId:{2})", folderId, lockType, lockId))
            {
                // withDocuments false only changes the database load. The in-memory branch of
                // LoadFolder ignores it and returns the shared entity tree.
                return WrapFolder(LoadFolder(folderId, lockType, lockId, false));
            }
        }

        public IDocument GetDocumentById(string documentId)
        {
            return GetDocumentById(documentId, DocumentLockType.None, string.Empty);
        }

        /// <summary>
        /// Any document lock requires a non-empty lockId. The context records an exclusive folder
        /// lock for any document lock type and None otherwise. In database mode the lock is
        /// checked, written and flushed inside a retried transaction under the blocking isolation
        /// level, and then the details are loaded.
        /// </summary>
        public IDocument GetDocumentById(string documentId, DocumentLockType lockType, string lockId)
        {
            using (Logger.StartNewActivity("IRepository.GetDocumentById(documentId:{0}, lockType:{1}, lockId:{2})", documentId, lockType, lockId))
            {
                var id = ParseId(documentId, "documentId");
                if (lockType != DocumentLockType.None && string.IsNullOrEmpty(lockId))
                {
                    throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "lockId");
                }

                Touch();
                var folderLock = lockType != DocumentLockType.None ? FolderLockType.Exclusive : FolderLockType.None;
                DocumentEntity entity;
                if (InMemory)
                {
                    entity = FindInMemory<DocumentEntity>(id);
                    if (lockType == DocumentLockType.None)
                    {
                        // Not reopened (that gives the shared document, which another may hold locked, a read-only context), as LoadFolder.
                        return new Document(entity);
                    }

                    // locking is always true at this point. LockInMemory checks the document and
                    // its ancestors against lockId, then runs the lock, after which the entity and
                    // its subtree get a writable context.
                    LockInMemory(entity, lockType != DocumentLockType.None, lockId, () => entity.Lock(lockType, lockId));
                    SetContext(entity, CreateContext(null, lockId, folderLock));
                }
                else
                {
                    var session = SessionManager.OpenSession();
                    entity = Retry.Execute(lockType != DocumentLockType.None ? BlockingIsolationLevel : IsolationLevel, session, (s, scope) =>
                    {
                        var document = scope.DocumentDao.FindById(id);
                        if (lockType != DocumentLockType.None)
                        {
                            // Locking is refused when the DAO reports the hierarchy unavailable
                            // for this lock type, or when the document is already locked under
                            // another id. The same id passes, so a holder can reload its own lock.
                            if (!scope.DocumentDao.IsHierarchyAvailable(document, lockType) || document.IsLockedWithDifferentIdentifier(lockId))
                            {
                                throw new RepositoryObjectLockException(string.Format(CultureInfo.InvariantCulture, Resources.HierarhyContainsLockedObjects, documentId));
                            }

                            document.Lock(lockType, lockId);
                            scope.DocumentDao.Save(document);
                            // The flush writes the lock inside the transaction before the details
                            // are loaded.
                            s.Flush();
                        }

                        scope.DocumentDao.LoadDetails(document);
                        return document;
                    }, SessionManager.OpenSession);
                    // The context wraps the session opened above, and only the document entity is
                    // given it.
                    entity.Context = CreateContext(session, lockId, folderLock);
                }

                // An unlocked load is marked read-only. The in-memory unlocked path returned
                // earlier, so the shared entity's flag is not changed there.
                entity.IsReadOnly = lockType == DocumentLockType.None;
                return new Document(entity);
            }
        }

        /// <summary>
        /// Only Folder wrappers are accepted. The stored lock is cleared first by id, ignoring its
        /// lock id, and then the wrapper's own entity is unlocked, so a failing force-unlock leaves
        /// the wrapper locked.
        /// </summary>
        public void UnlockFolder(IFolder folder)
        {
            var wrapper = folder as Folder;
            if (wrapper == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "folder");
            }

            ForceUnlockFolder(wrapper.Id);
            wrapper.FolderEntity.Unlock();
        }

        /// <summary>
        /// Document counterpart of UnlockFolder, with the same order: the stored lock is cleared
        /// first, then the wrapper's entity.
        /// </summary>
        public void UnlockDocument(IDocument document)
        {
            var wrapper = document as Document;
            if (wrapper == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "document");
            }

            ForceUnlockDocument(wrapper.Id);
            wrapper.DocumentEntity.Unlock();
        }

        /// <summary>
        /// Clears whatever lock the folder holds, whichever id set it. Memory mode also unlocks all
        /// descendants. The database path unlocks, saves and flushes the loaded folder entity under
        /// the blocking isolation level.
        /// </summary>
        public void ForceUnlockFolder(string folderId)
        {
            using (Logger.StartNewActivity("IRepository.ForceUnlockFolder(folderId:{0})", folderId))
            {
                var id = ParseId(folderId, "folderId");
                Touch();
                if (InMemory)
                {
                    var folder = FindInMemory<FolderEntity>(id);
                    folder.Unlock(false);
                    foreach (var descendant in folder.GetAllDescendants())
                    {
                        descendant.Unlock(false);
                    }

                    return;
                }

                RetryHandler.ExecuteStateless(this, BlockingIsolationLevel, (session, scope) =>
                {
                    var folder = scope.FolderDao.FindById(id);
                    folder.Unlock(false);
                    scope.FolderDao.Save(folder);
                    session.Flush();
                });
            }
        }

        /// <summary>
        /// Clears whatever lock the document holds. The database path saves and flushes it under
        /// the blocking isolation level.
        /// </summary>
        public void ForceUnlockDocument(string documentId)
        {
            using (Logger.StartNewActivity("IRepository.ForceUnlockDocument(documentId:{0})", documentId))
            {
                var id = ParseId(documentId, "documentId");
                Touch();
                if (InMemory)
                {
                    FindInMemory<DocumentEntity>(id).Unlock(false);
                    return;
                }

                RetryHandler.ExecuteStateless(this, BlockingIsolationLevel, (session, scope) =>
                {
                    var document = scope.DocumentDao.FindById(id);
                    document.Unlock(false);
                    scope.DocumentDao.Save(document);
                    session.Flush();
                });
            }
        }

        #endregion

        #region IRepository: information

        /// <summary>
        /// In memory mode this wraps the shared entity without loading or locking it. In database
        /// mode it is a full read-only load with documents, through GetFolderById.
        /// </summary>
        public IFolderInfo GetFolderInformation(string folderId)
        {
            if (InMemory)
            {
                // Not reopened (that gives the shared folder, which a caller may hold locked, a read-only context).
                Touch();
                return WrapFolder(FindInMemory<FolderEntity>(ParseId(folderId, "folderId")));
            }

            return GetFolderById(folderId);
        }

        /// <summary>
        /// Memory mode pairs the shared entity with a fresh read-only context without attaching
        /// that context to the entity. Database mode loads only the document information through
        /// the DAO.
        /// </summary>
        public IDocumentInfo GetDocumentInformation(string documentId)
        {
            using (Logger.StartNewActivity("IRepository.GetDocumentInformation(documentId:{0})", documentId))
            {
                var id = ParseId(documentId, "documentId");
                Touch();
                if (InMemory)
                {
                    return new DocumentInfo(FindInMemory<DocumentEntity>(id), CreateContext(null, string.Empty, FolderLockType.None));
                }

                return RetryHandler.ExecuteTransactionless(this, (session, scope) =>
                    (IDocumentInfo)new DocumentInfo(scope.DocumentDao.LoadDocumentInfo(id), CreateContext(session, string.Empty, FolderLockType.None)));
            }
        }

        /// <summary>
        /// Memory mode returns the first field whose id string or FieldId equals fieldId, or null
        /// when none does.
        /// </summary>
        public IField GetFolderField(string folderId, string fieldId)
        {
            var id = ParseId(folderId, "folderId");
            Touch();
            if (InMemory)
            {
                return FindInMemoryField(FindInMemory<FolderEntity>(id), fieldId);
            }

            return RetryHandler.ExecuteTransactionless(this, (session, scope) => scope.FolderDao.LoadField(id, fieldId));
        }

        public IField GetDocumentField(string documentId, string fieldId)
        {
            var id = ParseId(documentId, "documentId");
            Touch();
            if (InMemory)
            {
                return FindInMemoryField(FindInMemory<DocumentEntity>(id), fieldId);
            }

            return RetryHandler.ExecuteTransactionless(this, (session, scope) => scope.DocumentDao.LoadField(id, fieldId));
        }

        /// <summary>
        /// The fields of a document, read as GetDocumentField reads one: the in-memory document is not reopened, so a
        /// caller that holds it locked keeps it writable.
        /// </summary>
        internal IEnumerable<IField> GetDocumentFields(string documentId)
        {
            var id = ParseId(documentId, "documentId");
            Touch();
            if (InMemory)
            {
                // The list is built at call time, so fields added to the entity later do not
                // appear in it.
                return FindInMemory<DocumentEntity>(id).Fields.Select(f => (IField)new Field(f)).ToList();
            }

            return RetryHandler.ExecuteTransactionless(this, (session, scope) => scope.DocumentDao.LoadFields(id));
        }

        /// <summary>
        /// A text extension of a document, read as GetDocumentFields reads its fields; null when it has none of that name.
        /// </summary>
        internal string GetDocumentTextExtension(string documentId, string name)
        {
            var id = ParseId(documentId, "documentId");
            Touch();
            var extensions = InMemory ? FindInMemory<DocumentEntity>(id).Extensions : RetryHandler.ExecuteTransactionless(this, (session, scope) => scope.DocumentDao.LoadExtensions(id));
            // Names are compared with ordinal string equality. When two extensions share a name,
            // the first one's text is returned.
            return extensions.Where(e => e.Name == name).Select(e => e.Text).FirstOrDefault();
        }

        #endregion

        #region IRepository: bulk operations

        /// <summary>
        /// Ids are split by stored type. Folders are moved and committed first, then documents,
        /// each appended at the end of the target. FindObjectType reports unknown ids as documents.
        /// Except drops duplicates, so ids F1, D1, D1 give folders [F1] and documents [D1].
        /// </summary>
        public void MoveObjects(IEnumerable<string> objectIds, string targetContainerId)
        {
            if (objectIds == null)
            {
                throw new ArgumentNullException("objectIds");
            }

            var ids = objectIds.ToList();
            var folders = ids.Where(id => FindObjectType(id) == typeof(FolderEntity)).ToList();
            var documents = ids.Except(folders).ToList();
            if (folders.Any())
            {
                MoveFolders(folders, targetContainerId, -1);
            }

            if (documents.Any())
            {
                MoveDocuments(documents, targetContainerId, -1);
            }
        }

        /// <summary>
        /// MoveInHierarchy locks the target's hierarchy. Each id must be a subfolder of that
        /// hierarchy or its root, otherwise FindSubfolderOrThrow throws. All ids are resolved
        /// before any move.
        /// </summary>
        public void MoveFolders(IEnumerable<string> objectIds, string targetFolderId, int insertIndex)
        {
            MoveInHierarchy(objectIds, targetFolderId, (target, ids) =>
            {
                var moved = ids.Select(id => target.RootFolder.FindSubfolder(id) ?? FindSubfolderOrThrow(target.RootFolder, id)).ToList();
                foreach (var folder in moved)
                {
                    var parent = folder.ParentFolder;
                    var index = Enumerable.Range(0, parent.Subfolders.Count).First(i => parent.Subfolders[i].Id == folder.Id);
                    // A negative insertIndex appends at the current end. Otherwise insertIndex
                    // grows after each move, so with insertIndex 2, folders A then B land at 2 and
                    // 3, keeping the list order.
                    parent.Subfolders.Move(new[] { index }, target, insertIndex < 0 ? target.Subfolders.Count : insertIndex++);
                }
            });
        }

        public void MoveDocuments(IEnumerable<string> objectIds, string targetFolderId, int insertIndex)
        {
            if (objectIds == null)
            {
                throw new ArgumentNullException("objectIds");
            }

            var ids = objectIds.ToList();
            // The target's root id decides which ids belong to the hierarchy MoveInHierarchy will
            // lock.
            var targetRootId = GetRootId(targetFolderId);
            if (InMemory)
            {
                // Documents of other hierarchies (e.g. a temporary root folder emptied into an
                // online learning folder) change their parent entity directly.
                var foreign = ids.Where(id => GetRootId(id) != targetRootId).ToList();
                if (foreign.Count > 0)
                {
                    MoveInMemoryDocuments(foreign, targetFolderId, insertIndex);
                    if (insertIndex >= 0)
                    {
                        // The remaining documents go after the ones already inserted. With
                        // insertIndex 0, foreign X and local Y, X is inserted at 0 and Y is moved
                        // to 1. Foreign documents always come first, whatever the order of ids.
                        insertIndex += foreign.Count;
                    }

                    ids = ids.Except(foreign).ToList();
                    // When every id was foreign, no hierarchy is locked or committed.
                    if (ids.Count == 0)
                    {
                        return;
                    }
                }
            }

            MoveInHierarchy(ids, targetFolderId, (target, list) =>
            {
                // Falls back to the target itself when RootFolder is null, so documents are
                // searched from the top of the hierarchy.
                var root = target.RootFolder ?? (IFolder)target;
                foreach (var id in list)
                {
                    var document = root.FindDocument(id);
                    if (document == null)
                    {
                        throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, id));
                    }

                    var parent = document.ParentFolder;
                    var index = Enumerable.Range(0, parent.Documents.Count).First(i => parent.Documents[i].Id == id);
                    // Same index rule as MoveFolders: append when insertIndex is negative,
                    // otherwise insert at insertIndex and advance it.
                    parent.Documents.Move(new[] { index }, target, insertIndex < 0 ? target.Documents.Count : insertIndex++);
                }
            });
        }

        /// <summary>
        /// Moves documents between in-memory hierarchies without taking a hierarchy lock. Each
        /// document is removed from its old parent, its ancestor list is cleared, and it is
        /// appended or inserted.
        /// </summary>
        private void MoveInMemoryDocuments(IEnumerable<string> ids, string targetFolderId, int insertIndex)
        {
            var target = FindInMemory<FolderEntity>(ParseId(targetFolderId, "targetFolderId"));
            foreach (var id in ids)
            {
                var document = FindInMemory<DocumentEntity>(ParseId(id, "objectIds"));
                if (document.Parent != null)
                {
                    document.Parent.Documents.Remove(document);
                }

                document.Ancestors.Clear();
                // An index past the end appends. A target holding 3 documents with insertIndex 5
                // gets the document at the end, and insertIndex is not advanced then.
                if (insertIndex < 0 || insertIndex >= target.Documents.Count)
                {
                    target.AddDocument(document);
                }
                else
                {
                    target.InsertDocument(insertIndex++, document);
                }
            }
        }

        /// <summary>
        /// Locks the source document's hierarchy under a fresh GUID. Both documents must lie in it.
        /// On success the commit releases the lock. Any failure after the lock is taken unlocks the
        /// root and rethrows, while a failed lock attempt throws before the try.
        /// </summary>
        public void MovePages(string sourceDocumentId, IEnumerable<int> pageIndexes, string targetDocumentId, int targetIndex)
        {
            using (Logger.StartNewActivity("IRepository.MovePages(sourceDocumentId:{0}, targetDocumentId:{1}, targetIndex:{2})", sourceDocumentId, targetDocumentId, targetIndex))
            {
                var lockId = Guid.NewGuid().ToString();
                var rootId = GetRootId(sourceDocumentId);
                var root = GetFolderById(rootId, FolderLockType.Exclusive, lockId);
                try
                {
                    var source = root.FindDocument(sourceDocumentId);
                    var target = root.FindDocument(targetDocumentId);
                    if (source == null || target == null)
                    {
                        throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, source == null ? sourceDocumentId : targetDocumentId));
                    }

                    source.Pages.Move(pageIndexes, target, targetIndex);
                    root.Commit(CommitBehavior.ReleaseLock);
                }
                catch
                {
                    UnlockFolder(root);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the caller's lockId, so a caller already holding the hierarchy under that id
        /// passes, since only a different id is refused. All ids are resolved before any merge.
        /// Later documents are merged into the first in list order, and the first one's parent is
        /// returned.
        /// </summary>
        public IFolder MergeDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId)
        {
            using (Logger.StartNewActivity("IRepository.MergeDocuments(hierarchyRootId:{0}, lockId:{1})", hierarchyRootId, lockId))
            {
                var root = GetFolderById(hierarchyRootId, FolderLockType.Exclusive, lockId);
                var documents = documentIds.Select(id => FindDocumentOrThrow(root, id)).ToList();
                if (!documents.Any())
                {
                    throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "documentIds");
                }

                var first = documents.First();
                foreach (var document in documents.Skip(1))
                {
                    first.Merge(document);
                }

                root.Commit(CommitBehavior.ReleaseLock);
                return first.ParentFolder;
            }
        }

        public void DeleteDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId)
        {
            using (Logger.StartNewActivity("IRepository.DeleteDocuments(hierarchyRootId:{0}, lockId:{1})", hierarchyRootId, lockId))
            {
                var root = GetFolderById(hierarchyRootId, FolderLockType.Exclusive, lockId);
                // ToList resolves every id before the first removal, so an unknown id throws
                // before anything is removed.
                foreach (var document in documentIds.Select(id => FindDocumentOrThrow(root, id)).ToList())
                {
                    document.ParentFolder.Documents.Remove(document);
                }

                root.Commit(CommitBehavior.ReleaseLock);
            }
        }

        public void RejectDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string rejectionReason, string lockId)
        {
            SetRejection(hierarchyRootId, documentIds, lockId, true, rejectionReason);
        }

        public void UnrejectDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId)
        {
            // Unrejecting clears the reason to null as well as the flag.
            SetRejection(hierarchyRootId, documentIds, lockId, false, null);
        }

        #endregion

        #region IInMemoryRepository

        public IRootFolder Import(FolderInformation folderInformation, string lockId, Func<string, ImageInfo> binaryStreamRetriever)
        {
            if (folderInformation == null)
            {
                throw new ArgumentNullException("folderInformation");
            }

            // The retriever is stored on folderInformation, and the two-argument Import receives
            // it with that object.
            folderInformation.BinaryStreamRetriever = binaryStreamRetriever;
            return this.Import(folderInformation, lockId);
        }

        /// <summary>
        /// Registers a folder hierarchy read from its export with the repository, locked with the
        /// given lock id.
        /// </summary>
        internal IRootFolder AttachImported(IFolder folder, string lockId)
        {
            var entity = ((Folder)folder).FolderEntity;
            var context = CreateContext(InMemory ? null : SessionManager.OpenSession(), lockId, FolderLockType.Exclusive);
            context.Detached = !InMemory;
            SetContext(entity, context);
            entity.Lock(FolderLockType.Exclusive, lockId);
            if (InMemory)
            {
                entity.GenerateId();
                _inMemoryRootFolders[entity.Id.Value] = entity;
            }

            return new RootFolder(entity);
        }

        #endregion

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (!_isClone)
            {
                var storage = BinaryStorage as IDisposable;
                if (storage != null)
                {
                    storage.Dispose();
                }

                if (SessionManager != null)
                {
                    SessionManager.Dispose();
                }
            }
        }

        #region Private methods

        /// <summary>
        /// Case-insensitive parse of the configured text. For example, "readuncommitted" gives
        /// ReadUncommitted, and null or unrecognised text gives defaultValue.
        /// </summary>
        private static IsolationLevel ParseIsolationLevel(string value, IsolationLevel defaultValue)
        {
            IsolationLevel level;
            return Enum.TryParse(value, true, out level) ? level : defaultValue;
        }

        /// <summary>
        /// Without a deadlock section with a positive Count, the default handler is used. Otherwise
        /// the Incremental strategy retries up to Count times, waiting Timeout ms and then
        /// Increment ms longer on each further try. Count 3, Timeout 100 and Increment 50 wait 100,
        /// 150 and 200 ms. The DeadlockDetectionStrategy type decides which errors are retried.
        /// </summary>
        private static RetryHandler CreateRetryHandler(RetryPolicyConfig config)
        {
            if (config == null || config.Deadlock == null || config.Deadlock.Count <= 0)
            {
                return RetryHandler.Default;
            }

            var deadlock = config.Deadlock;
            return new RetryHandler(new RetryPolicy<DeadlockDetectionStrategy>(
                new Incremental(deadlock.Count, TimeSpan.FromMilliseconds(deadlock.Timeout), TimeSpan.FromMilliseconds(deadlock.Increment))));
        }

        /// <summary>
        /// Null, empty and malformed ids all throw ArgumentException naming the given parameter.
        /// </summary>
        private static Guid ParseId(string id, string name)
        {
            Guid result;
            if (!Guid.TryParse(id, out result))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, name);
            }

            return result;
        }

        private static IField FindInMemoryField(RepositoryObjectEntity entity, string fieldId)
        {
            var field = entity.Fields.FirstOrDefault(f => f.GetIdAsString() == fieldId || f.FieldId == fieldId);
            return field != null ? new Field(field) : null;
        }

        /// <summary>
        /// Called after FindSubfolder returns null: the hierarchy root itself still qualifies, and
        /// any other id throws not-found.
        /// </summary>
        private static IFolder FindSubfolderOrThrow(IFolder root, string id)
        {
            if (root.Id == id)
            {
                return root;
            }

            throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, id));
        }

        private static IDocument FindDocumentOrThrow(IFolder root, string id)
        {
            var document = root.FindDocument(id);
            if (document == null)
            {
                throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, id));
            }

            return document;
        }

        /// <summary>
        /// Points every loaded object of a hierarchy at one context.
        /// </summary>
        private static void SetContext(RepositoryObjectEntity entity, RepositoryContext context)
        {
            entity.Context = context;
            var folder = entity as FolderEntity;
            if (folder != null)
            {
                // Descendants for which IsProxy is true are skipped and keep their current
                // context.
                foreach (var descendant in folder.GetAllDescendants().Where(d => !d.IsProxy()))
                {
                    descendant.Context = context;
                }
            }
        }

        private static IFolder WrapFolder(FolderEntity entity)
        {
            return entity.Parent == null ? new RootFolder(entity) : new Folder(entity);
        }

        /// <summary>
        /// Called at the start of most operations. It makes them throw after Dispose and keeps
        /// LastAccessTime current.
        /// </summary>
        private void Touch()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("Repository");
            }

            _lastAccessTime = DateTime.Now;
        }

        private void RequireDatabase()
        {
            if (InMemory)
            {
                throw new NotSupportedException(Resources.SerializationOfMockObjectsIsNotSupported);
            }
        }

        private RepositoryContext CreateContext(ISessionScope session, string lockId, FolderLockType lockType)
        {
            // The context is read-only exactly when no lock is held. lockType None gives a
            // read-only context, and Exclusive gives a writable one.
            return RepositoryContext.Create(session, lockId, this, lockType, lockType == FolderLockType.None);
        }

        /// <summary>
        /// Shared by GetFolderById and GetFolderStructureById. The caller must give a lockId when
        /// it requests a lock. An unlocked in-memory load returns the shared entity unchanged. A
        /// locked load locks and marks the entity writable.
        /// </summary>
        private FolderEntity LoadFolder(string folderId, FolderLockType lockType, string lockId, bool withDocuments)
        {
            var id = ParseId(folderId, "folderId");
            if (lockType != FolderLockType.None && string.IsNullOrEmpty(lockId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "lockId");
            }

            Touch();
            FolderEntity entity;
            if (InMemory)
            {
                entity = FindInMemory<FolderEntity>(id);
                if (lockType == FolderLockType.None)
                {
                    // Not reopened (that gives the shared folder, which another may hold locked, a read-only context), as GetFolderInformation.
                    return entity;
                }

                // locking is always true here. The check covers the folder, its ancestors and all
                // descendants before the lock is applied, and then the whole tree gets the new
                // context.
                LockInMemory(entity, lockType != FolderLockType.None, lockId, () => entity.Lock(lockType, lockId));
                SetContext(entity, CreateContext(null, lockId, lockType));
            }
            else
            {
                var session = SessionManager.OpenSession();
                // Locking loads run under BlockingIsolationLevel, and plain reads under
                // IsolationLevel.
                entity = Retry.Execute(lockType != FolderLockType.None ? BlockingIsolationLevel : IsolationLevel, session, (s, scope) =>
                {
                    var folder = scope.FolderDao.FindById(id);
                    if (lockType != FolderLockType.None)
                    {
                        // Same rule as for documents: an unavailable hierarchy or a lock under a
                        // different id is refused, and the holder's own id passes.
                        if (!scope.FolderDao.IsHierarchyAvailable(folder, lockType) || folder.IsLockedWithDifferentIdentifier(lockId))
                        {
                            throw new RepositoryObjectLockException(string.Format(CultureInfo.InvariantCulture, Resources.HierarhyContainsLockedObjects, folderId));
                        }

                        folder.Lock(lockType, lockId);
                        scope.FolderDao.Save(folder);
                        // The lock is flushed before the details are loaded, within the same
                        // retried transaction.
                        s.Flush();
                    }

                    if (withDocuments)
                    {
                        scope.FolderDao.LoadDetails(folder);
                    }
                    else
                    {
                        scope.FolderDao.LoadDetailsWithoutDocumentCollections(folder);
                    }

                    return folder;
                }, SessionManager.OpenSession);
                // Only the root entity of the load is given this context here.
                entity.Context = CreateContext(session, lockId, lockType);
            }

            entity.IsReadOnly = lockType == FolderLockType.None;
            return entity;
        }

        /// <summary>
        /// Does nothing when locking is false. Otherwise it refuses when the entity, any ancestor
        /// or, for a folder, any descendant is locked under another id. For example, a document
        /// inside folder F locked as "a" fails with lockId "b" and passes with "a".
        /// </summary>
        private void LockInMemory(RepositoryObjectEntity entity, bool locking, string lockId, Action lockAction)
        {
            if (!locking)
            {
                return;
            }

            var locked = new[] { entity }.Concat(entity.Ancestors).Concat(entity is FolderEntity ? ((FolderEntity)entity).GetAllDescendants() : Enumerable.Empty<RepositoryObjectEntity>());
            if (locked.Any(e => e.IsLockedWithDifferentIdentifier(lockId)))
            {
                throw new RepositoryObjectLockException(string.Format(CultureInfo.InvariantCulture, Resources.HierarhyContainsLockedObjects, entity.Id));
            }

            lockAction();
        }

        /// <summary>
        /// Root ids hit the dictionary directly. Anything else is found by scanning the descendants
        /// of all roots, so lookup time grows with the number of stored objects. Roots are not in
        /// the scan, so a root id asked for as a DocumentEntity ends in not-found.
        /// </summary>
        private T FindInMemory<T>(Guid id) where T : RepositoryObjectEntity
        {
            FolderEntity root;
            if (_inMemoryRootFolders.TryGetValue(id, out root) && root is T)
            {
                return root as T;
            }

            var found = _inMemoryRootFolders.Values
                .SelectMany(r => r.GetAllDescendants())
                .OfType<T>()
                .FirstOrDefault(e => e.Id == id);
            if (found == null)
            {
                throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, id));
            }

            return found;
        }

        private Type FindObjectType(string objectId)
        {
            var id = ParseId(objectId, "objectIds");
            if (InMemory)
            {
                // Roots and descendants are searched, and null is returned for an unknown id.
                var folder = _inMemoryRootFolders.Values.SelectMany(r => new RepositoryObjectEntity[] { r }.Concat(r.GetAllDescendants())).FirstOrDefault(e => e.Id == id);
                return folder != null ? folder.GetType() : null;
            }

            return RetryHandler.ExecuteTransactionless(this, (session, scope) =>
            {
                var found = scope.RepositoryObjectDao.FindObjects<RepositoryObjectEntity>(new[] { id }).FirstOrDefault();
                // Anything that is not a FolderEntity, including no match at all, is reported as
                // DocumentEntity.
                return found is FolderEntity ? typeof(FolderEntity) : typeof(DocumentEntity);
            });
        }

        /// <summary>
        /// An object's root is its RootFolder, or the object itself when RootFolder is null, which
        /// is the case for a root folder. In database mode, First throws InvalidOperationException
        /// for an unknown id.
        /// </summary>
        private string GetRootId(string objectId)
        {
            var id = ParseId(objectId, "objectId");
            if (InMemory)
            {
                var entity = FindInMemory<RepositoryObjectEntity>(id);
                return (entity.RootFolder ?? (FolderEntity)entity).GetIdAsString();
            }

            return RetryHandler.ExecuteTransactionless(this, (session, scope) =>
            {
                var entity = scope.RepositoryObjectDao.FindObjects<RepositoryObjectEntity>(new[] { id }).First();
                return (entity.RootFolder ?? (FolderEntity)entity).GetIdAsString();
            });
        }

        /// <summary>
        /// Locks the target's whole hierarchy under a fresh GUID and resolves the target as the
        /// root or one of its subfolders. It then runs the move callback on the materialised id
        /// list. Commit releases the lock, and on any exception the hierarchy is unlocked and the
        /// exception rethrown.
        /// </summary>
        private void MoveInHierarchy(IEnumerable<string> objectIds, string targetFolderId, Action<IFolder, List<string>> move)
        {
            if (objectIds == null)
            {
                throw new ArgumentNullException("objectIds");
            }

            var lockId = Guid.NewGuid().ToString();
            var rootId = GetRootId(targetFolderId);
            var root = GetFolderById(rootId, FolderLockType.Exclusive, lockId);
            try
            {
                var target = root.Id == targetFolderId ? root : root.FindSubfolder(targetFolderId);
                move(target, objectIds.ToList());
                root.Commit(CommitBehavior.ReleaseLock);
            }
            catch
            {
                UnlockFolder(root);
                throw;
            }
        }

        private void SetRejection(string hierarchyRootId, IEnumerable<string> documentIds, string lockId, bool rejected, string reason)
        {
            using (Logger.StartNewActivity("IRepository.SetRejection(hierarchyRootId:{0}, rejected:{1})", hierarchyRootId, rejected))
            {
                var root = GetFolderById(hierarchyRootId, FolderLockType.Exclusive, lockId);
                // Ids are resolved one at a time as the loop runs, so an unknown id throws after
                // earlier documents were flagged and before Commit runs.
                foreach (var document in documentIds.Select(id => FindDocumentOrThrow(root, id)))
                {
                    document.Rejected = rejected;
                    document.RejectionReason = reason;
                }

                root.Commit(CommitBehavior.ReleaseLock);
            }
        }

        #endregion
    }
}
