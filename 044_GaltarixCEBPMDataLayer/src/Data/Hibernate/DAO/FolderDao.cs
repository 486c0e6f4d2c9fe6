using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
    /// <summary>
    /// Implements DAO operations for folders
    /// </summary>
    internal class FolderDao : RepositoryObjectDao<FolderEntity, Guid?>, IFolderDao
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderDao" /> class.
        /// </summary>
        /// <param name="session">The Hibernate session for data access.</param>
        /// <param name="transactionScope">DAO factory used in this transaction.</param>
        public FolderDao(ISession session, ITransactionScope transactionScope)
            : base(session, transactionScope)
        {
            ClassName = "FolderDao";
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Loads folders matching the criterion together with their documents and subfolders
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="criterion">The criterion.</param>
        /// <param name="loadObjectCollections">true, if object collections should be loaded, false - otherwise</param>
        /// <returns>The loaded folders</returns>
        public static IEnumerable<FolderEntity> LoadFolders(ISession session, ICriterion criterion, bool loadObjectCollections = true)
        {
            // The three queries share one criterion; the property fetches add eager-loading
            // queries for the documents and subfolders of the same folders, so the returned
            // folders come back with those collections filled without per-folder lazy loads.
            var folders = LoadObjects(session, criterion, loadObjectCollections);
            FetchProperty<FolderEntity>(session, criterion, "_documents");
            FetchProperty<FolderEntity>(session, criterion, "_subfolders");
            return folders;
        }

        /// <summary>
        /// Finds a folder by its id and loads it with subfolders and documents hierarchy information
        /// </summary>
        /// <param name="id">The folder id.</param>
        /// <returns>Folder entity</returns>
        public override FolderEntity FindById(Guid? id)
        {
            using (Logger.StartNewActivity("FolderDao.FindById(id:{0})", id))
            {
                return PerformAction(() =>
                {
                    var qOver = CreateObjectQueryById<FolderEntity>(id);
                    // Queued as a future with the folder query so both run in one round trip when
                    // Value is read below.
                    var ancestorsQuery = GetDescendantsCriteria<RepositoryObjectEntity>(id).GetExecutableCriteria(Session).Future<RepositoryObjectEntity>();

                    // Reading Value executes the batched queries; a missing folder yields null
                    // rather than an exception, hence the explicit check.
                    var folder = qOver.Value;
                    if (folder == null)
                {
                        throw new Exceptions.RepositoryAccessException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.ObjectNotFoundById, id));
                    }

                    folder.Descendants = ancestorsQuery.ToList();

                    return folder;
                });
            }
        }

        /// <summary>
        /// Merges the specified entity with the repository
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="scope">The current session scope</param>
        /// <returns>The merged entity</returns>
        public override FolderEntity Merge(FolderEntity entity, ISessionScope scope)
        {
            using (Logger.StartNewActivity("FolderDao.Merge(id:{0})", entity.Id))
            {
                // The base merge runs first and returns a different instance; the inherited
                // fields, read-only flag and context are not carried over by it, so they are
                // copied from the incoming entity afterwards.
                var mergedFolder = base.Merge(entity, scope);
                return PerformAction(() =>
                {
                    // A null set of inherited fields leaves the merged folder's fields as they are
                    // rather than clearing them.
                    if (entity.InheritedFields != null)
                    {
                        mergedFolder.SetInheritedFields(entity.InheritedFields);
                    }

                    mergedFolder.IsReadOnly = entity.IsReadOnly;

                    // The context is rebuilt against the current scope instead of reusing the
                    // incoming one; a null context is passed through as null.
                    mergedFolder.Context = entity.Context != null
                        ? Implementation.RepositoryContext.Create(
                            scope,
                            entity.Context.LockId,
                            entity.Context.Repository,
                            entity.Context.FolderLock,
                            entity.Context.Readonly)
                        : null;

                    return mergedFolder;
                });
            }
        }

        /// <summary>
        /// Special merge method which is used in folder copy operation
        /// </summary>
        /// <param name="entity">The folder for merge</param>
        /// <param name="scope">The current session scope</param>
        /// <param name="previousSession">The previous session</param>
        /// <returns>The merged folder</returns>
        public override FolderEntity Merge(FolderEntity entity, ISessionScope scope, ISessionScope previousSession)
        {
            // Only a structure lock swaps documents for loaded proxies and marks them read-only
            // before merging, so in that mode document content is not written back by the copy;
            // Context must not be null here.
            if (entity.Context.FolderLock == FolderLockType.Structure)
            {
                ReplaceDocumentsWithProxy(entity, TransactionScope, true, true);
            }

            return base.Merge(entity, scope, previousSession);
        }

        /// <summary>
        /// Loads folder details
        /// </summary>
        /// <param name="entity">The folder.</param>
        public void LoadDetails(FolderEntity entity)
        {
            LoadFolderDetails(entity, true, true, true, true);
        }

        public void LoadDetailsWithoutDocumentCollections(FolderEntity entity)
        {
            LoadFolderDetails(entity, true, true, true, false);
        }

        /// <summary>
        /// Loads folder details but not document holders
        /// </summary>
        /// <param name="entity">The folder.</param>
        /// <param name="markDocumentsAsReadOnly">The flag that indicates whether to mark documents as read only or not</param>
        public void LoadDetailsWithoutDocuments(FolderEntity entity, bool markDocumentsAsReadOnly = true)
        {
            LoadFolderDetails(entity, true, false, markDocumentsAsReadOnly, true);
        }

        /// <summary>
        /// Returns true if the object is loaded
        /// </summary>
        /// <param name="entity">The folder entity</param>
        /// <returns>Flag whether the object is loaded</returns>
        public override bool IsLoaded(FolderEntity entity)
        {
            // A folder counts as loaded only when both child collections are initialized, not just
            // the entity itself; otherwise Load re-queries.
            return base.IsLoaded(entity) && NHibernateUtil.IsInitialized(entity.Subfolders) && NHibernateUtil.IsInitialized(entity.Documents);
        }

        /// <summary>
        /// Loads folder for the current repository object and repository.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public override void Load(FolderEntity entity)
        {
            using (Logger.StartNewActivity("FolderDao.Load(entity:{0})", entity.Id.ToString()))
            {
                PerformAction(
                    delegate
                    {
                        if (IsLoaded(entity))
                        {
                            return;
                        }

                        // Queries only the folder itself and its field hierarchy; subfolders and
                        // documents are not loaded deeply here, only their direct collections
                        // initialized below.
                        QueryFolderData(entity, false, false);

                        NHibernateUtil.Initialize(entity.Parent);
                        NHibernateUtil.Initialize(entity.RootFolder);
                        NHibernateUtil.Initialize(entity.Subfolders);
                        NHibernateUtil.Initialize(entity.Documents);
                        NHibernateUtil.Initialize(entity.ObjExtensions);
                        InitializeFieldHierarchy(entity);
                    });
            }
        }

        /// <summary>
        /// Determines whether all descendants are not locked
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="lockMode">The lock mode</param>
        /// <returns>true, if all descendants are not locked, false - otherwise</returns>
        public virtual bool IsHierarchyAvailable(FolderEntity entity, FolderLockType lockMode)
        {
            return PerformAction(() =>
            {
                // Ancestors must be free of any lock for every mode, while descendants are checked
                // with the requested mode; NoLock needs no check at all.
                return lockMode != FolderLockType.NoLock
                           ? IsObjectsAvailable(FolderLockType.Exclusive, entity.Ancestors)
                                 && IsObjectsAvailable(lockMode, entity.Descendants)
                           : true;
            });
        }

        /// <summary>
        /// Deletes the root folder.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public virtual void DeleteRootFolder(FolderEntity entity)
        {
            PerformAction(() =>
            {
                // Only the schema name is formatted into the text; the folder id goes in as a
                // bound parameter.
                var sql = string.Format(CultureInfo.InvariantCulture, "EXEC {0}.[DeleteRootFolder] :folderId", TransactionScope.Schema);
                var query = Session.CreateSQLQuery(sql);
                query.SetParameter("folderId", entity.Id, NHibernateUtil.Guid);
                query.ExecuteUpdate();
            });
        }

        /// <summary>
        /// Return <see cref="FolderEntity"/> with all subfolders placed in flat list.
        /// Other properties and documents are not popuolated.
        /// </summary>
        /// <param name="id">Id of the folder</param>
        /// <returns>Folder entity</returns>
        public FolderEntity LoadHierarchyInfo(Guid? id)
        {
            using (Logger.StartNewActivity("FolderDao.LoadHierarchyInfo(id: {0})", id))
            {
                return PerformAction(() =>
                {
                    var criterion = Restrictions.IdEq(id);
                    var folderFuture = Session.CreateCriteria<FolderEntity>()
                        .Add(criterion)
                        .SetCacheable(true)
                        .FutureValue<FolderEntity>();
                    // The subfolder fetch is queued with the folder future so the Value read below
                    // fills the direct subfolder collection in the same round trip.
                    FetchProperty<FolderEntity>(Session, criterion, "_subfolders");

                    return folderFuture.Value;
                });
            }
        }

        /// <summary>
        /// Loads field with defined id from folder and all its parents
        /// </summary>
        /// <param name="folderId">The folder id</param>
        /// <param name="fieldId">The field id</param>
        /// <returns>The field</returns>
        public IField LoadField(Guid? folderId, string fieldId)
        {
            using (Logger.StartNewActivity("FolderDao.LoadField(folderId: {0}, fieldId: {1})", folderId, fieldId))
            {
                return LoadFields(folderId).FirstOrDefault(f => f.Id == fieldId);
            }
        }

        /// <summary>
        /// Loads all fields from folder and all its parents
        /// </summary>
        /// <param name="folderId">The folder id</param>
        /// <returns>The collection with loaded fields</returns>
        public IEnumerable<IField> LoadFields(Guid? folderId)
        {
            using (Logger.StartNewActivity("FolderDao.LoadFields(folderId: {0})", folderId))
            {
                return PerformAction(() =>
                {
                    // Detached subquery yielding the ids of all ancestors of the folder, used to
                    // pull inherited fields.
                    var folderIds = CreateCriteriaForAncestors(folderId);

                    // to load all folder fields without restrictions
                    var folderFieldsFuture = Session.CreateCriteria<FolderFieldEntity>()
                        .Add(Restrictions.Eq(Projections.Property("Owner.Id"), folderId))
                        .SetCacheable(true)
                        .Future<FolderFieldEntity>();

                    // to load all parent folder fields without restrictions
                    var parentFolderFieldsFuture = Session.CreateCriteria<FolderFieldEntity>()
                        .Add(Subqueries.PropertyIn("Owner.Id", folderIds))
                        .SetCacheable(true)
                        .Future<FolderFieldEntity>();

                    // union both result sets
                    var fields = folderFieldsFuture.Concat(parentFolderFieldsFuture);

                    return fields.Select(f => new Implementation.Data.Field(f.Entity)).ToList();
                });
            }
        }

        /// <summary>
        /// Loads subfolders for the folder. They are not comletely loaded with documents and fields.
        /// </summary>
        /// <param name="folderId">The folder id</param>
        /// <returns>Collection of subfolders</returns>
        public IEnumerable<FolderEntity> LoadSubfoldersForFolder(Guid? folderId)
        {
            using (Logger.StartNewActivity("FolderDao.LoadSubfoldersForFolder(id: {0})", folderId))
            {
                return PerformAction(
                    () =>
                        {
                            // Only direct children of the folder, ordered by Index ascending.
                            var criterion = Restrictions.Eq(Projections.Property("Parent.Id"), folderId);
                            var query = Session.CreateCriteria<FolderEntity>().SetCacheable(true)
                                .Add(criterion)
                                .AddOrder(new Order("Index", true))
                                .Future<FolderEntity>();
                            // Only the subfolder collections of the children are fetched; their
                            // documents and fields stay unloaded.
                            FetchProperty<FolderEntity>(Session, criterion, "_subfolders");

                            return query.ToList();
                        });
            }
        }

        /// <summary>
        /// Loads extensions from folder
        /// </summary>
        /// <param name="objectId">The objectId</param>
        /// <returns>The loaded extensions collection</returns>
        public IEnumerable<ExtensionEntity> LoadExtensions(Guid? objectId)
        {
            return LoadExtensions<FolderExtensionEntity, RepositoryObjectEntity, ExtensionEntity>(objectId);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Creates criteria for ancestors
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <returns>Detached criteria</returns>
        private static DetachedCriteria CreateCriteriaForAncestors(Guid? folderId)
        {
            return DetachedCriteria.For<FolderEntity>()
                .CreateAlias("_ancestors", "ancestor")
                .SetProjection(Projections.Property("ancestor.Id"))
                .Add(Restrictions.Eq("Id", folderId))
                .SetCacheable(true);
        }

        /// <summary>
        /// Loads field hierarchy for folder and documents
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="entity">The folder.</param>
        private static void LoadFieldHierarchy(ISession session, FolderEntity entity)
        {
            Logger.LogInfo(string.Format(CultureInfo.InvariantCulture, "FolderDao.LoadFieldHierarchy(session, entity:{0})", entity.Id));
            // Loads the field collections of all ancestor folders in one query so the later parent
            // walk finds them already in the session.
            var detachedCriteria = CreateCriteriaForAncestors(entity.Id);
            var criterion = Subqueries.PropertyIn("Id", detachedCriteria);

            FetchProperty<FolderEntity>(session, criterion, "_objectFields");
        }

        /// <summary>
        /// Initializes fields of folder and its documents hierarchy
        /// </summary>
        /// <param name="entity">The folder entity</param>
        private static void InitializeFieldHierarchy(FolderEntity entity)
        {
            Logger.LogInfo(string.Format(CultureInfo.InvariantCulture, "FolderDao.InitializeFieldHierarchy(entity:{0})", entity.Id));
            // Walks up through Parent until the root, so each ancestor gets its proxy and fields
            // initialized and its associations fixed.
            var folder = entity;
            while (folder != null)
            {
                NHibernateUtil.Initialize(folder);
                NHibernateUtil.Initialize(folder.ObjFields);
                FixAssociations(folder);

                folder = folder.Parent;
            }
        }

        /// <summary>
        /// Fixes all instances in hierarchy of folder
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <param name="loadSubfolders">A flag that indicates whether subfolders should be loaded</param>
        /// <param name="loadDocuments">A flag that indicates whether documents should be loaded</param>
        private static void FixLinks(FolderEntity folder, bool loadSubfolders, bool loadDocuments)
        {
            FixAssociations(folder);

            if (loadSubfolders)
            {
                // Recursion through Subfolders goes as deep as the loaded tree, always keeping the
                // subfolder flag on.
                foreach (var subfolder in folder.Subfolders)
                {
                    FixLinks(subfolder, true, loadDocuments);
                }
            }

            if (loadDocuments)
            {
                foreach (var doc in folder.Documents)
                {
                    FixAssociations(doc);
                }
            }
        }

        /// <summary>
        /// Determines whether all objects are available for specified lock mode
        /// </summary>
        /// <param name="lockMode">The lock mode</param>
        /// <param name="objects">The collection with objects</param>
        /// <returns>true, if all objects are not locked, false - otherwise</returns>
        private static bool IsObjectsAvailable(FolderLockType lockMode, IEnumerable<RepositoryObjectEntity> objects)
        {
            var available = true;

            foreach (var ro in objects)
            {
                // Exclusive requires every object to be unlocked; any other mode only blocks on
                // locked folders, so locked documents are tolerated.
                available = lockMode == FolderLockType.Exclusive ? !ro.Locked : !(ro is FolderEntity) || !ro.Locked;

                // Stops at the first unavailable object; an empty collection counts as available.
                if (!available)
                {
                    break;
                }
            }

            return available;
        }

        /// <summary>
        /// Replaces all documents in entity with proxy instances
        /// </summary>
        /// <param name="entity">The folder entity.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="replaceEntity">A flag that indicates whether documents should be replaced with proxies or not</param>
        /// <param name="markDocumentAsReadOnly">Flag that indicates whether to mark document as readonly of not</param>
        private static void ReplaceDocumentsWithProxy(FolderEntity entity, ITransactionScope transaction, bool replaceEntity, bool markDocumentAsReadOnly = true)
        {
            using (Logger.StartNewActivity("FolderDao.ReplaceDocumentsWithProxy(entity:{0}, transaction)", entity.Id))
            {
                // Indexed loop because entries may be replaced in place; documents without an id
                // are new and skipped.
                for (var i = 0; i < entity.Documents.Count; i++)
                {
                    var document = entity.Documents[i];
                    if (document.Id == null)
                    {
                        continue;
                    }

                    if (replaceEntity)
                    {
                        // Replaces the in-memory document with the instance loaded by id.
                        entity.Documents[i] = transaction.DocumentDao.LoadById(document.Id);
                    }

                    if (markDocumentAsReadOnly)
                    {
                        transaction.DocumentDao.SetReadOnly(entity.Documents[i]);
                    }
                }

                foreach (var subfolder in entity.Subfolders)
                {
                    ReplaceDocumentsWithProxy(subfolder, transaction, replaceEntity, markDocumentAsReadOnly);
                }
            }
        }

        /// <summary>
        /// Loads details for folder based on specified parameters
        /// </summary>
        /// <param name="entity">The folder</param>
        /// <param name="loadSubfolders">true, if child folders are needed, false - otherwise</param>
        /// <param name="loadDocuments">true, if documents are needed, false - otherwise</param>
        /// <param name="markDocumentsAsReadOnly">true, if documents should be marked as readonly, false - otherwise</param>
        /// <param name="loadDocumentCollections">true, if documents collections should be loaded, false - otherwise</param>
        private void LoadFolderDetails(FolderEntity entity, bool loadSubfolders, bool loadDocuments, bool markDocumentsAsReadOnly, bool loadDocumentCollections = true)
        {
            using (Logger.StartNewActivity("FolderDao.LoadFolderDetails(entity:{0}, loadSubfolders: {1}, loadDocuments: {2})", entity != null ? entity.Id.ToString() : "null", loadSubfolders, loadDocuments))
            {
                PerformAction(
                    delegate
                    {
                        QueryFolderData(entity, loadSubfolders, loadDocuments, markDocumentsAsReadOnly, loadDocumentCollections);
                        InitializeFieldHierarchy(entity);
                        // Document associations are fixed only when documents and their
                        // collections were both loaded.
                        FixLinks(entity, loadSubfolders, loadDocuments && loadDocumentCollections);
                    });
            }
        }

        /// <summary>
        /// Queries the folder data.
        /// </summary>
        /// <param name="entity">The folder entity</param>
        /// <param name="loadSubfolders">if set to <c>true</c> [load subfolders].</param>
        /// <param name="loadDocuments">if set to <c>true</c> [load documents].</param>
        /// <param name="markDocumentsAsReadOnly">if set to <c>true</c> [mark documents as read only].</param>
        /// <param name="loadDocumentCollections">if set to <c>true</c> [load document collections].</param>
        private void QueryFolderData(FolderEntity entity, bool loadSubfolders = true, bool loadDocuments = true, bool markDocumentsAsReadOnly = true, bool loadDocumentCollections = true)
        {
            using (Logger.StartNewActivity("FolderDao.QueryFolderData(entity: {0}, loadSubfolders: {1}, loadDocuments: {2})", entity.Id, loadSubfolders, loadDocuments))
            {
                // A folder with no id has never been stored, so there is nothing to query; the
                // caller still runs field initialization and link fixing on it.
                if (!entity.Id.HasValue)
                {
                    return;
                }

                var idCriterion = Restrictions.IdEq(entity.Id);
                var f = LoadFolders(Session, idCriterion);
                LoadFieldHierarchy(Session, entity);

                if (loadSubfolders)
                {
                    // Selects every folder that has this folder among its ancestors, i.e. the
                    // whole subtree at any depth, not just direct children, so one query covers
                    // all levels.
                    var detachedCriteria = DetachedCriteria.For<FolderEntity>()
                        .CreateAlias("_ancestors", "ancestor")
                        .SetProjection(Projections.Id())
                        .Add(Restrictions.Eq("ancestor.Id", entity.Id))
                        .SetCacheable(true);

                    var criterion = Subqueries.PropertyIn("Id", detachedCriteria);
                    LoadFolders(Session, criterion);
                }

                if (loadDocuments)
                {
                    // Same ancestor match for documents: every document anywhere below this folder
                    // is loaded in the same batch.
                    var detachedCriteria = DetachedCriteria.For<DocumentEntity>()
                        .CreateAlias("_ancestors", "ancestor")
                        .SetProjection(Projections.Id())
                        .Add(Restrictions.Eq("ancestor.Id", entity.Id))
                        .SetCacheable(true);

                    var criterion = Subqueries.PropertyIn("Id", detachedCriteria);

                    DocumentDao.LoadDocuments(Session, criterion, loadDocumentCollections);
                }

                // The folder query was queued as a future before the subfolder and document
                // queries, so enumerating it here runs the whole batch at once; the document and
                // subfolder collections of every loaded folder are filled from that one round
                // trip.
                var folders = f.ToList();
                // When the tree was loaded without documents, the document lists hold
                // uninitialized entries, so each folder's documents are only marked read-only in
                // place (no reload, replaceEntity is false) to keep them from being saved back as
                // edited.
                if (loadSubfolders && !loadDocuments)
                {
                    foreach (var folder in folders)
                    {
                        ReplaceDocumentsWithProxy(folder, TransactionScope, false, markDocumentsAsReadOnly);
                    }
                }
            }
        }

        #endregion
    }
}
