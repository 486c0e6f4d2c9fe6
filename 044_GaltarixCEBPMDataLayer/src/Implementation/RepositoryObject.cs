/*
 * Wraps a persistence entity as a repository object, routing every property read and write through
 * a synchronization scope that also refuses changes to deleted or partially loaded entities.
 * Parent and root folder wrappers and the field collection are built lazily from the entity and
 * cached until the entity's graph changes. Extension access first makes sure the entity's
 * extension collection is loaded and then hands the work to ExtensionManager. Commit runs inside
 * the repository's retry policy, merging or saving the entity, and UpdateWrappersHierarchy then
 * rebinds the cached wrappers to the merged entity. Replacing the entity through the Entity setter
 * reruns Initialize, which recreates the scope and the lazy field collection.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Api;
    using Collection;
    using Common.Diagnostics;
    using Galtarix.CEBPM.DataLayer.Data;
    using Galtarix.CEBPM.DataLayer.Data.Hibernate;
    using Domain;
    using Exceptions;
    using NHibernate.Proxy;
    using Properties;

    /// <summary>
    /// Subclasses supply LoadEntity, which is called whenever the entity's fields or extensions are
    /// not yet initialized. They can also override the commit hooks PrepareEntityForMerge and
    /// ReplaceProxyDocumentsByPartialDocuments, which do nothing here.
    /// </summary>
    internal abstract class RepositoryObject
    {
        protected static readonly Logger Logger = Logger.GetAssemblyLogger<RepositoryObject>();
        /// <summary>
        /// Created in Initialize and replaced each time Initialize runs again; its delegates read
        /// Entity on each call, so they follow whatever entity is current.
        /// </summary>
        private SynchronizationScope _sync;

        /// <summary>
        /// Cached wrapper; on each read of ParentFolder it is compared by reference with
        /// Entity.Parent and rebuilt when the two differ.
        /// </summary>
        private Folder _parentFolder;

        private RootFolder _rootFolder;

        /// <summary>
        /// Replaced with a new Lazy on every Initialize, so a previously built collection is
        /// dropped whenever the entity is swapped through the setter.
        /// </summary>
        private Lazy<FieldsCollection> _fields;

        // Should be obtained using Entity property.
        private RepositoryObjectEntity _entity;

        /// <summary>
        /// Order matters: the entity is stored first, then in-memory ids, context and read-only
        /// flag are set, then Initialize builds the scope, and only then is a given parent cached.
        /// </summary>
        protected RepositoryObject(RepositoryObjectEntity entity, Folder parentFolder, RepositoryContext context, bool isReadOnly)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            if (context == null)
            {
                throw new ArgumentException(Resources.ContextShouldntBeNull, "entity");
            }

            _entity = entity;

            // For an in-memory repository the id is generated at construction; IsNew still reports
            // true for every in-memory object.
            if (context.Repository.InMemory)
            {
                entity.GenerateId();
            }

            // An uninitialized NHibernate proxy is left untouched here, so setting these
            // properties does not force it to load.
            if (NHibernateSessionScope.IsInitialized(entity))
            {
                _entity.Context = context;
                // Read-only stays set only if the entity already was read-only and the caller also
                // asks for it: entity true with isReadOnly false gives false, and entity false
                // with isReadOnly true also gives false.
                _entity.IsReadOnly = _entity.IsReadOnly && isReadOnly;
            }

            Initialize();

            // A null parent leaves the cache empty; ParentFolder then builds the wrapper from
            // Entity.Parent on first read.
            if (parentFolder != null)
            {
                _parentFolder = parentFolder;
            }
        }

        /// <see cref="IRepositoryObject.Id" />
        public virtual string Id
        {
            get
            {
                return SynchronizationScope.Read(() => Entity == null ? null : Entity.GetIdAsString());
            }
        }

        /// <see cref="IFolder.ParentFolderId" />
        public virtual string ParentFolderId
        {
            get
            {
                var folder = ParentFolder;
                if (folder == null)
                {
                    return null;
                }

                return folder.Id;
            }
        }

        /// <see cref="IDocument.RootFolderId" />
        public virtual string RootFolderId
        {
            get
            {
                var folder = RootFolder;
                if (folder == null)
                {
                    return null;
                }

                return folder.Id;
            }
        }

        /// <see cref="IRepositoryObject.ParentFolder" />
        public virtual IFolder ParentFolder
        {
            get
            {
                return SynchronizationScope.ExclusiveRead(() =>
                {
                    // ExclusiveRead is used because this getter writes the cache. A parent whose
                    // own Parent is null is wrapped as a RootFolder, any other parent as a Folder.
                    if (_parentFolder == null || !ReferenceEquals(_parentFolder.FolderEntity, Entity.Parent))
                    {
                        if (Entity.Parent == null)
                        {
                            return null;
                        }

                        // The entity's own context is preferred, with the wrapper's Context
                        // property as the fallback.
                        InitiailzeParentEntity(Entity.Context ?? this.Context, Entity.Parent);
                        _parentFolder = Entity.Parent.Parent == null ? new RootFolder(Entity.Parent) : new Folder(Entity.Parent);
                    }

                    return _parentFolder;
                });
            }

            internal set
            {
                SynchronizationScope.Write(() =>
                {
                    // A value that is not a Folder becomes null through the cast, so it clears the
                    // cache just as null does.
                    var folder = value as Folder;
                    // The check only applies when both the new and the current folder exist; their
                    // entities must share one context object.
                    if (folder != null && _parentFolder != null && !ReferenceEquals(folder.FolderEntity.Context, _parentFolder.FolderEntity.Context))
                    {
                        throw new RepositoryException(Resources.ObjectsShouldBeInSameContext);
                    }

                    _parentFolder = folder;
                });
            }
        }

        /// <see cref="IRepositoryObject.RootFolder" />
        public virtual IRootFolder RootFolder
        {
            get
            {
                return SynchronizationScope.ExclusiveRead(() =>
                {
                    // Rebuilt when no wrapper is cached or when Entity.RootFolder now refers to
                    // another entity instance, such as after a merge.
                    if (_rootFolder == null || !ReferenceEquals(Entity.RootFolder, _rootFolder.FolderEntity))
                    {
                        if (Entity.RootFolder == null)
                        {
                            return null;
                        }

                        InitiailzeParentEntity(Entity.Context ?? this.Context, Entity.RootFolder);
                        _rootFolder = new RootFolder(Entity.RootFolder);
                    }

                    return _rootFolder;
                });
            }
        }

        /// <see cref="IRepositoryObject.Fields" />
        public IFieldCollection Fields
        {
            get
            {
                // Connected collections are required before entering the scope; the lazy value
                // itself may call LoadEntity on first use.
                Entity.RequireConnectedCollections();
                return SynchronizationScope.Read(() => _fields.Value);
            }
        }

        /// <see cref="IRepositoryObject.CreatedAt" />
        public DateTime? CreatedAt
        {
            get { return SynchronizationScope.Read(() => Entity.CreatedAt); }
        }

        /// <see cref="IRepositoryObject.LastAccessedAt" />
        public DateTime? LastAccessedAt
        {
            get { return SynchronizationScope.Read(() => Entity.LastAccessedAt); }
        }

        /// <see cref="IRepositoryObject.Locked" />
        public bool Locked
        {
            get { return SynchronizationScope.Read(() => Entity.Locked); }
        }

        /// <see cref="IRepositoryObject.LockedBy" />
        public string LockedBy
        {
            get { return SynchronizationScope.Read(() => Entity.LockedBy); }
        }

        /// <see cref="IRepositoryObject.LockedAt" />
        public DateTime? LockedAt
        {
            get { return SynchronizationScope.Read(() => Entity.LockedAt); }
        }

        /// <see cref="IRepositoryObject.IsReadOnly" />
        public virtual bool IsReadOnly
        {
            get { return SynchronizationScope.Read(() => Entity.IsReadOnly); }
        }

        /// <see cref="IRepositoryObject.Valid" />
        public virtual bool Valid
        {
            get
            {
                return SynchronizationScope.Read(() => Entity.Valid);
            }

            set
            {
                SynchronizationScope.Write(() => Entity.Valid = value);
            }
        }

        /// <see cref="IRepositoryObject.ValidateAllPerformed" />
        public bool ValidateAllPerformed
        {
            get
            {
                return SynchronizationScope.Read(() => Entity.ValidationPerformed);
            }

            set
            {
                SynchronizationScope.Write(() => Entity.ValidationPerformed = value);
            }
        }

        /// <see cref="IDocument.Verified" />
        public virtual bool Verified
        {
            get
            {
                return SynchronizationScope.Read(() => Entity.Verified);
            }

            set
            {
                SynchronizationScope.Write(() => Entity.Verified = value);
            }
        }

        /// <see cref="IRepositoryObject.DisplayName" />
        public string DisplayName
        {
            get { return SynchronizationScope.Read(() => Entity.DisplayName); }

            // The setter writes CachedName while the getter reads DisplayName, so what is read
            // back depends on how the entity derives DisplayName.
            set { SynchronizationScope.Write(() => Entity.CachedName = value); }
        }

        /// <see cref="IRepositoryObject.ErrorDescription" />
        public string ErrorDescription
        {
            get
            {
                return SynchronizationScope.Read(() => Entity.ErrorDescription);
            }

            set
            {
                SynchronizationScope.Write(() => Entity.ErrorDescription = value);
            }
        }

        /// <see cref="IRepositoryObject.ReviewValid" />
        public bool ReviewValid
        {
            get
            {
                return SynchronizationScope.Read(() => Entity.ReviewValid);
            }

            set
            {
                SynchronizationScope.Write(() => Entity.ReviewValid = value);
            }
        }

        /// <see cref="IRepositoryObject.ExtensionNames" />
        public Api.IReadOnlyCollection<string> ExtensionNames
        {
            get
            {
                Entity.RequireConnectedCollections();
                // Unlike the extension methods below, the load here happens before entering the
                // read scope.
                if (!NHibernateSessionScope.IsInitialized(Entity.ObjExtensions))
                {
                    LoadEntity();
                }

                return SynchronizationScope.Read(() => ExtensionManager.ExtensionNames(Entity));
            }
        }

        protected SynchronizationScope SynchronizationScope
        {
            get { return _sync; }
        }

        /// <summary>
        /// Assigning a new entity drops the cached folders and rebuilds the scope and field
        /// collection through InitializeWrapperProperties.
        /// </summary>
        protected virtual RepositoryObjectEntity Entity
        {
            get
            {
                return _entity;
            }

            set
            {
                _entity = value;
                InitializeWrapperProperties();
            }
        }

        /// <summary>
        /// Used only as a fallback when the entity's own context is null while parent or root
        /// folders are being initialized.
        /// </summary>
        protected virtual RepositoryContext Context { get; set; }

        internal bool IsParentInitialized
        {
            get
            {
                // True only when both the entity and its parent are loaded rather than
                // uninitialized proxies.
                return NHibernateSessionScope.IsInitialized(_entity) && NHibernateSessionScope.IsInitialized(_entity.Parent);
            }
        }

        internal bool IsNew
        {
            get
            {
                // For a database-backed repository an object counts as new until it has an Id.
                return Entity.Context.Repository.InMemory ? true : !Entity.Id.HasValue;
            }
        }

        internal virtual bool IsDeleted
        {
            get
            {
                // The && binds tighter than ||, so with no root folder only the entity's own
                // IsDeleted flag counts.
                return Entity.IsDeleted || Entity.RootFolder != null && Entity.RootFolder.IsDeleted;
            }
        }

        /// <see cref="IRepositoryObject.DeleteExtension" />
        public void DeleteExtension(string name)
        {
            // All extension methods follow one pattern: open a log activity, enter a scope, load
            // the extensions if needed, then delegate to ExtensionManager with this entity.
            using (Logger.StartNewActivity("[{0}] " + GetType().Name + ".DeleteExtension(name:{1})", Id, name))
            {
                SynchronizationScope.Write(() =>
                {
                    EnsureExtensionsLoaded();
                    ExtensionManager.DeleteExtension(name, Entity);
                });
            }
        }

        /// <see cref="IRepositoryObject.GetTextExtension" />
        public string GetTextExtension(string name)
        {
            // The getters check connected collections before logging; the delete and set variants
            // run inside a write scope instead.
            Entity.RequireConnectedCollections();

            using (Logger.StartNewActivity("[{0}] " + GetType().Name + ".GetTextExtension(name:{1})", Id, name))
            {
                return SynchronizationScope.Read(() =>
                {
                    EnsureExtensionsLoaded();
                    return ExtensionManager.GetTextExtension(name, Entity);
                });
            }
        }

        /// <see cref="IRepositoryObject.SetTextExtension" />
        public void SetTextExtension(string name, string value)
        {
            using (Logger.StartNewActivity("[{0}] " + GetType().Name + ".SetTextExtension(name:{1}, value:{2})", Id, name, value))
            {
                SynchronizationScope.Write(() =>
                {
                    EnsureExtensionsLoaded();
                    ExtensionManager.SetTextExtension(name, value, Entity, Entity.Context);
                });
            }
        }

        /// <see cref="IRepositoryObject.GetBinaryExtension" />
        public Stream GetBinaryExtension(string name)
        {
            Entity.RequireConnectedCollections();

            using (Logger.StartNewActivity("[{0}] " + GetType().Name + ".GetBinaryExtension(name:{1})", Id, name))
            {
                return SynchronizationScope.Read(() =>
                {
                    EnsureExtensionsLoaded();
                    return ExtensionManager.GetBinaryExtension(name, Entity, Entity.Context);
                });
            }
        }

        /// <see cref="IRepositoryObject.GetBinaryDataExtension" />
        public IBinaryData GetBinaryDataExtension(string name)
        {
            Entity.RequireConnectedCollections();

            using (Logger.StartNewActivity("[{0}] " + GetType().Name + ".GetBinaryDataExtension(name:{1})", Id, name))
            {
                return SynchronizationScope.Read(() =>
                {
                    EnsureExtensionsLoaded();
                    return ExtensionManager.GetBinaryDataExtension(name, Entity, Entity.Context);
                });
            }
        }

        /// <see cref="IRepositoryObject.SetBinaryExtension(System.String,System.IO.Stream)" />
        public void SetBinaryExtension(string name, Stream stream)
        {
            using (Logger.StartNewActivity(GetType().Name + "{0}.SetBinaryExtension(name:{1}, stream)", Id, name))
            {
                SynchronizationScope.Write(() =>
                {
                    EnsureExtensionsLoaded();
                    ExtensionManager.SetBinaryExtension(name, stream, Entity, Entity.Context);
                });
            }
        }

        /// <see cref="IRepositoryObject.SetBinaryExtension(System.String,Galtarix.CEBPM.DataLayer.Api.IBinaryData)" />
        public void SetBinaryExtension(string name, IBinaryData data)
        {
            using (Logger.StartNewActivity(GetType().Name + "{0}.SetBinaryExtension(name:{1}, stream)", Id, name))
            {
                SynchronizationScope.Write(() =>
                {
                    EnsureExtensionsLoaded();
                    // Any IBinaryData that is not a BinaryData instance reaches ExtensionManager
                    // as null because of the cast.
                    ExtensionManager.SetBinaryExtension(name, data as BinaryData, Entity, Entity.Context);
                });
            }
        }

        /// <see cref="ICaptureFolder.SetNamingTemplate(string)" />
        public void SetNamingTemplate(string nameTemplate)
        {
            SynchronizationScope.Write(() => Entity.SetNameTemplate(nameTemplate));
        }

        /// <summary>
        /// Root is updated first, then the parent, then the object itself. The shared set lets each
        /// UpdateWrapper record what it has already rebound, so a wrapper reached earlier is
        /// skipped later.
        /// </summary>
        internal static void UpdateWrappersHierarchy(RepositoryObject obj, RepositoryObjectEntity entity)
        {
            using (Logger.StartNewActivity("RepositoryObject.UpdateWrappersHierarchy(objectId: {0}, entityId: {1})", obj.Id, entity.Id))
            {
                var updatedObjects = new HashSet<object>();

                if (obj._rootFolder != null)
                {
                    obj._rootFolder.UpdateWrapper(entity.RootFolder, entity.Context, updatedObjects);
                }

                if (obj._parentFolder != null && !updatedObjects.Contains(obj._parentFolder))
                {
                    obj._parentFolder.UpdateWrapper(entity.Parent, entity.Context, updatedObjects);
                }

                if (!updatedObjects.Contains(obj))
                {
                    obj.UpdateWrapper(entity, entity.Context, updatedObjects);
                }
            }
        }

        /// <summary>
        /// Rebinds this wrapper to a freshly merged entity without rerunning Initialize, so the
        /// existing scope and lazy field collection stay and are pointed at the new entity.
        /// </summary>
        internal virtual void UpdateWrapper(RepositoryObjectEntity entity, RepositoryContext context, HashSet<object> updatedObjects)
        {
            using (Logger.StartNewActivity("RepositoryObject.UpdateWrapper(entityId: {0})", entity.Id))
            {
                if (entity.HasConnectedCollections)
                {
                    // A field collection that was never created is left alone; it will be built
                    // from the new entity on first access.
                    if (_fields.IsValueCreated)
                    {
                        _fields.Value.Reinitialize(entity.Fields, entity, context, updatedObjects);
                    }

                    if (NHibernateSessionScope.IsInitialized(entity.ObjExtensions))
                    {
                        // Only extensions whose binary data is present and already loaded are
                        // touched, so no proxy is loaded here.
                        foreach (var extension in entity.Extensions.Where(extension => extension.BinaryData != null && NHibernateSessionScope.IsInitialized(extension.BinaryData)))
                        {
                            extension.BinaryData.Context = context;
                            // Each loaded binary is moved to the new context and registered in its
                            // cache with this entity as owner.
                            context.CacheBinaryOwner(extension.BinaryData, entity as IChildEntity<Entity<Guid?>, FolderEntity>);
                        }
                    }
                }

                // This must run before _entity is overwritten, because it reads the state held by
                // the old instance.
                entity.CopyMemoryState(_entity);
                _entity = entity;
                _entity.Context = context;

                updatedObjects.Add(this);
            }
        }

        /// <summary>
        /// Appends this object's extension binaries to the caller's list, so callers can accumulate
        /// binaries across several objects in one list.
        /// </summary>
        protected internal virtual void AggregateBinaries(List<IBinaryData> seed)
        {
            if (seed == null)
            {
                throw new ArgumentNullException("seed");
            }

            seed.AddRange(ExtensionManager.FindBinaryObjects(Entity, Entity.Context));
        }

        /// <summary>
        /// Clearing both caches makes the folder getters rebuild wrappers from the new entity on
        /// their next read.
        /// </summary>
        protected virtual void InitializeWrapperProperties()
        {
            Logger.LogVerbose("[{0}] RepositoryObject.InitializeWrapperProperties().", Id);
            _parentFolder = null;
            _rootFolder = null;
            Initialize();
        }

        protected abstract void LoadEntity();

        /// <summary>
        /// Each attempt of the first delegate works in a transaction scope. A detached context
        /// merges existing entities and saves new ones, then merges detached binaries, while an
        /// attached context saves directly. The second delegate handles a transient error by
        /// opening a fresh session, merging the entity into it, rebinding the wrappers and
        /// returning that session.
        /// </summary>
        protected virtual void ExecuteCommit<T>(Func<ITransactionScope, IGenericDao<T, Guid?>> getDaoFunc) where T : RepositoryObjectEntity
        {
            // The cast requires the repository's binary storage to be a BinaryStorage; anything
            // else throws InvalidCastException.
            var repository = ((BinaryStorage)Entity.Context.Repository.BinaryStorage).Repository;
            repository.Retry.Execute(repository.IsolationLevel, Entity.Context.Session, (session, scope) =>
            {
                var dao = getDaoFunc.Invoke(scope);

                Logger.LogVerbose("[{0}] RepositoryObject: Executing commit.", Id);

                // Keyed by document id, this keeps the partial documents so they can be put back
                // after the flush.
                var cachedPartialDocuments = new Dictionary<Guid?, DocumentEntity>();
                ReplacePartialDocumentsByProxy(Entity, scope, cachedPartialDocuments);

                if (Entity.Context.Detached)
                {
                    if (!IsNew)
                    {
                        PrepareEntityForMerge(Entity, session, scope);
                        var mergedEntity = dao.Merge((T)Entity, session);
                        // Merge yields another entity instance, so the wrappers are rebound to it
                        // at once.
                        UpdateWrappersHierarchy(this, mergedEntity);
                    }
                    else
                    {
                        dao.Save((T)Entity);
                    }

                    MergeDetachedBinaries(session, scope);
                }
                else
                {
                    dao.Save((T)Entity);
                }

                // RootId is set only once: the root folder's id, or the entity's own id when it
                // has no root folder.
                Entity.Context.RootId = Entity.Context.RootId ??
                                        (Entity.RootFolder != null ? Entity.RootFolder.Id : Entity.Id);

                // The flush happens while the proxies are still in place; partial documents are
                // restored only afterwards.
                session.Flush();
                ReplaceProxyDocumentsByPartialDocuments(Entity, cachedPartialDocuments, session);
            }, () =>
            {
                Logger.LogWarning("[{0}] RepositoryObject: Retrying transient error on commit.", Id);

                // The failed session's flush state is recovered before the entity is merged into a
                // new session.
                Entity.Context.Session.RecoverFlush();
                var session = repository.SessionManager.OpenSession();
                try
                {
                    // Refresh the session's view of the new data.
                    var detachedEntity = session.ReadOnlyStatement(scope =>
                    {
                        var dao = getDaoFunc.Invoke(scope);
                        var mergedEntity = dao.Merge((T)Entity, session, Entity.Context.Session);
                        MergeDetachedBinaries(session, scope);
                        return mergedEntity;
                    });
                    UpdateWrappersHierarchy(this, detachedEntity);
                }
                catch (Exception)
                {
                    // If merging into the new session fails, that session is recovered and
                    // disposed before the error propagates, so it is not leaked.
                    session.RecoverFlush();
                    session.Dispose();
                    throw;
                }

                return session;
            });

            // Reached only after the retry call returns, so a commit that keeps failing never
            // clears the binary tracking collections below.
            Entity.Context.Session.CompleteFlush();

            Entity.Context.Clear(context => context.AttachedBinaries);
            Entity.Context.Clear(context => context.DetachedBinaries);
            Entity.Context.Clear(context => context.PersistentBinaryReferences);
        }

        protected virtual void PrepareEntityForMerge(RepositoryObjectEntity entity, ISessionScope session, ITransactionScope transaction)
        {
        }

        /// <summary>
        /// Binaries that the session interceptor has already queued for deletion are not merged.
        /// Example: detached keys {A, B} with B queued for deletion merges only A. Without a
        /// DefaultInterceptor nothing is excluded.
        /// </summary>
        protected virtual void MergeDetachedBinaries(ISessionScope session, ITransactionScope transaction)
        {
            Logger.LogVerbose("[{0}] RepositoryObject.MergeDetachedBinaries().", Id);

            var interceptor = (session as NHibernateSessionScope).Session.GetSessionImplementation().Interceptor as DefaultInterceptor;

            var detachedEntitiesToDeleteIds = interceptor != null
                ? new HashSet<Guid?>(interceptor.DetachedEntitiesToDelete.OfType<Entity<Guid?>>().Select(e => e.Id))
                : new HashSet<Guid?>();

            foreach (var id in Entity.Context.DetachedBinaries.Keys.Except(detachedEntitiesToDeleteIds))
            {
                transaction.FileDao.Merge(Entity.Context.DetachedBinaries[id], session);
            }
        }

        protected virtual void ClearFieldWrappers()
        {
            // Reading Value creates the collection first if needed, which may call LoadEntity.
            _fields.Value.Clear();
        }

        protected virtual void ConnectCollections()
        {
            Entity.HasConnectedCollections = true;
        }

        protected virtual void ResetCollections(RepositoryObjectEntity entity)
        {
            _entity.ResetCollections(entity);
        }

        protected virtual void ReplaceProxyDocumentsByPartialDocuments(RepositoryObjectEntity entity, IDictionary<Guid?, DocumentEntity> cachedPartialDocuments, ISessionScope session)
        {
        }

        /// <summary>
        /// Recurses through subfolders. Each loaded document without connected collections is
        /// cached and replaced in its list by a read-only proxy loaded by the same id. A non-folder
        /// entity is left unchanged. Add throws ArgumentException if the same document id is met
        /// twice.
        /// </summary>
        private static void ReplacePartialDocumentsByProxy(RepositoryObjectEntity entity, ITransactionScope scope, IDictionary<Guid?, DocumentEntity> cachedPartialDocuments)
        {
            using (Logger.StartNewActivity("RepositoryObject.ReplacePartialDocumentsByProxy(entityId: {0})", entity.Id))
            {
                // Replace partial documents by proxy
                var folder = entity as FolderEntity;
                if (folder == null)
                {
                    return;
                }

                for (var i = 0; i < folder.Documents.Count; i++)
                {
                    var documentEntity = folder.Documents[i];
                    if (NHibernateSessionScope.IsInitialized(documentEntity) && !documentEntity.HasConnectedCollections)
                    {
                        cachedPartialDocuments.Add(documentEntity.Id, documentEntity);
                        var proxyDocument = scope.DocumentDao.LoadById(documentEntity.Id);
                        scope.DocumentDao.SetReadOnly(proxyDocument);
                        folder.Documents[i] = proxyDocument;
                    }
                }

                foreach (var subfolder in folder.Subfolders)
                {
                    ReplacePartialDocumentsByProxy(subfolder, scope, cachedPartialDocuments);
                }
            }
        }

        private void Initialize()
        {
            // The first delegate reports a read-only scope when the entity is read-only or its
            // collections are not connected. The second throws for a deleted entity first, then
            // for a partial one.
            _sync = SynchronizationScope.Create(() => Entity.IsReadOnly || !Entity.HasConnectedCollections, () =>
            {
                if (IsDeleted)
                {
                    throw new RepositoryException(Resources.ObjectIsDeleted);
                }
                if (!Entity.HasConnectedCollections)
                {
                    throw new RepositoryException(Resources.PartialDocumentIsReadOnly);
                }
            });

            // ExclusiveRead is used because building the collection may call LoadEntity to fill
            // the fields.
            _fields = new Lazy<FieldsCollection>(() => SynchronizationScope.ExclusiveRead(() =>
            {
                if (!NHibernateSessionScope.IsInitialized(Entity.ObjFields))
                {
                    LoadEntity();
                }

                return new FieldsCollection(Entity.Fields, Entity);
            }));
        }

        private void InitiailzeParentEntity(RepositoryContext currentContext, FolderEntity parentEntity)
        {
            // For a proxy the folder is queried by id through the retry policy; the result is
            // discarded. The context is assigned in every case.
            if (NHibernateProxyHelper.IsProxy(parentEntity))
            {
                SynchronizationScope.ExclusiveRead(delegate
                {
                    currentContext.Repository.Retry.ExecuteQuery(currentContext.Session, (s, t) => t.FolderDao.FindById(parentEntity.Id));
                });
            }

            parentEntity.Context = currentContext;
        }

        /// <summary>
        /// Shared by all extension methods; always called inside their scope, before
        /// ExtensionManager is used.
        /// </summary>
        private void EnsureExtensionsLoaded()
        {
            if (!NHibernateSessionScope.IsInitialized(Entity.ObjExtensions))
            {
                LoadEntity();
            }
        }
    }
}
