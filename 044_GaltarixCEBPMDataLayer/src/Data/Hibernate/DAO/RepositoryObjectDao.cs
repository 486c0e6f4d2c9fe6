namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Common.Diagnostics;
    using Domain;
    using Collection;

    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Engine.Query;
    using NHibernate.Util;

    using Exceptions;

    /// <summary>
    /// Repositoyr object DAO for generic repository object, specifically for operations involving folders and files
    /// </summary>
    /// <typeparam name="T">Type of repository object entity</typeparam>
    internal class RepositoryObjectDao<T, TId> : GenericDao<T, TId>, IRepositoryObjectDao where T : RepositoryObjectEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryObjectDao{T, TId}"/> class.
        /// </summary>
        /// <param name="session">The NHibernate session to be used in this DAO</param>
        /// <param name="transactionScope">
        /// The holder for the logical transaction to which this DAO belongs; may be null
        /// </param>
        public RepositoryObjectDao(ISession session, ITransactionScope transactionScope)
            : base(session, transactionScope)
        {
            ClassName = "RepositoryObjectDao";
        }

        /// <summary>
        /// Loads the folder and file entities according to the given conditions.
        /// </summary>
        /// <param name="session">The NHibernate session.</param>
        /// <param name="criterion">The criterion to which entities need to satisfy.</param>
        /// <param name="loadCollections">Indicates whether to load the associated collections or not.</param>
        /// <returns>Collection of loaded folder or file entities.</returns>
        public static IEnumerable<T> LoadObjects(ISession session, ICriterion criterion, bool loadCollections = true)
        {
            // Associations are spread across separate futures to avoid one query with several
            // collection joins, which would multiply rows; all futures run in one batch.
            var results = FetchProperty<T>(session, criterion, "Parent", "RootFolder");
            FetchProperty<T>(session, criterion, "_ancestors");

            // Without collections only the parent, root folder and ancestors are fetched.
            if (!loadCollections)
            {
                return results;
            }

            // These futures are never read; they only load the field and extension collections
            // into the session for the entities in results.
            FetchProperty<T>(session, criterion, "_objectFields");
            FetchProperty<T>(session, criterion, "_objectExtensions");

            return results;
        }

        /// <summary>
        /// Checks whether the Parent, Extensions and Fields collections of the specified entity are initialized already.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>
        ///     If all those collections are initialized then returns True. Otherwise returns False.
        /// </returns>
        public override bool IsLoaded(T entity)
        {
            // IsInitialized returns true for a null reference, so an entity with no parent counts
            // as loaded on that association.
            return NHibernateUtil.IsInitialized(entity.Parent) &&
                    NHibernateUtil.IsInitialized(entity.ObjExtensions) &&
                    NHibernateUtil.IsInitialized(entity.ObjFields);
        }

        /// <summary>
        /// Finds folders or documents with specified IDs including their parents and fields
        /// </summary>
        /// <typeparam name="TObject">The type of the object.</typeparam>
        /// <param name="ids">List of IDs of the folders or documents to find.</param>
        /// <returns>List of resulted folders or documents</returns>
        public IEnumerable<TObject> FindObjects<TObject>(IEnumerable<Guid> ids)
            where TObject : RepositoryObjectEntity
        {
            using (Logger.StartNewActivity("{0}.FindObjects(ids)", GetType().Name))
            {
                var tasks = new Dictionary<Guid?, Tuple<IFutureValue<TObject>, IEnumerable<RepositoryObjectEntity>>>();
                // This call reads its results immediately and throws if any id is missing, before
                // any of the later futures are queued.
                var fetchedObjects = FetchWithParents<TObject>(ids);

                var fetchedParentIds = new HashSet<RepositoryObjectEntity>();

                foreach (var fetchedObject in fetchedObjects)
                {
                    var query = CreateObjectQueryById<TObject>(fetchedObject.Id);

                    // for subfolder hierarchy
                    IEnumerable<RepositoryObjectEntity> descendantsTask = null;
                    // Only folders have descendants; for documents the descendants entry stays
                    // null and nothing is assigned later.
                    if (fetchedObject as FolderEntity != null)
                    {
                        // The subquery restricts the field and ancestor fetches to the same
                        // descendant set, so those collections come in the same batch as the
                        // descendants.
                        var subfolderSubQuery = Subqueries.PropertyIn("Id", GetDescendantsCriteria<RepositoryObjectEntity>(fetchedObject.Id).SetProjection(Projections.Id()));
                        descendantsTask = GetDescendantsCriteria<RepositoryObjectEntity>(fetchedObject.Id).GetExecutableCriteria(Session).Future<RepositoryObjectEntity>();
                        FetchProperty<RepositoryObjectEntity>(Session, subfolderSubQuery, "_objectFields");
                        FetchProperty<RepositoryObjectEntity>(Session, subfolderSubQuery, "_ancestors");
                    }

                    // Each distinct parent is queued once, so siblings sharing a parent do not
                    // repeat the subfolder and document fetches.
                    if (fetchedObject.Parent != null && !fetchedParentIds.Contains(fetchedObject.Parent))
                    {
                        var subfolderCriteria = Restrictions.IdEq(fetchedObject.Parent.Id);
                        FetchProperty<FolderEntity>(Session, subfolderCriteria, "_subfolders");
                        FetchProperty<FolderEntity>(Session, subfolderCriteria, "_documents");
                        fetchedParentIds.Add(fetchedObject.Parent);
                    }

                    // Dictionary.Add throws on a repeated id, so ids passed more than once fail
                    // here.
                    tasks.Add(fetchedObject.Id, new Tuple<IFutureValue<TObject>, IEnumerable<RepositoryObjectEntity>>(query, descendantsTask));
                }

                var result = new List<TObject>(tasks.Count);
                foreach (var task in tasks)
                {
                    // Reading the first future value runs every pending future in the session as
                    // one batch.
                    var item = task.Value.Item1.Value;
                    if (item == null)
                    {
                        throw new RepositoryAccessException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.ObjectNotFoundById, task.Key));
                    }

                    var folderEntity = item as FolderEntity;
                    if (folderEntity != null && task.Value.Item2 != null)
                    {
                        // Descendants is filled from the batched query, so walking the subtree
                        // later does not load each level separately.
                        folderEntity.Descendants = task.Value.Item2.ToList();
                    }

                    result.Add(item);
                }

                return result;
            }
        }

        /// <summary>
        /// Finds documents with specified IDs
        /// </summary>
        /// <param name="ids">List of IDs of the documents to find.</param>
        /// <returns>List of resulted documents</returns>
        public IEnumerable<DocumentEntity> FindDocuments(IEnumerable<Guid> ids)
        {
            using (Logger.StartNewActivity("{0}.FindDocuments(ids)", GetType().Name))
            {
                var result = FetchWithParents<DocumentEntity>(ids).ToList();

                // Initialize parent documents
                var initializedFolders = new HashSet<RepositoryObjectEntity>();
                IFutureValue<FolderEntity> loadParentTask = null;
                foreach (var d in result)
                {
                    // Only one parent query is queued per distinct folder; loadParentTask keeps
                    // the last one queued.
                    if (d.Parent != null && !initializedFolders.Contains(d.Parent))
                    {
                        loadParentTask = Session.CreateCriteria<FolderEntity>().Add(Restrictions.IdEq(d.Parent.Id)).SetFetchMode("_documents", FetchMode.Eager).SetCacheable(true).FutureValue<FolderEntity>();
                        initializedFolders.Add(d.Parent);
                    }
                }

                if (loadParentTask != null)
                {
                    // Reading the last future runs all queued parent queries in one batch, which
                    // loads every parent's document collection.
                    var parent = loadParentTask.Value;
                    if (!NHibernateUtil.IsInitialized(parent.Documents))
                    {
                        NHibernateUtil.Initialize(parent.Documents);
                    }
                    foreach (DocumentEntity d in result)
                    {
                        // Any parent whose documents are still lazy after the batch is loaded here
                        // one by one.
                        if (d.Parent != null && !NHibernateUtil.IsInitialized(d.Parent.Documents))
                        {
                            NHibernateUtil.Initialize(d.Parent.Documents);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets detached criteria for retrieving descendants of a parent folder.
        /// </summary>
        /// <typeparam name="TObj">The type of the child object.</typeparam>
        /// <param name="id">The parent folder ID.</param>
        /// <returns>Detached criteria for child objects retrieval.</returns>
        protected static DetachedCriteria GetDescendantsCriteria<TObj>(Guid? id)
            where TObj : RepositoryObjectEntity
        {
            // Every object that lists the folder among its ancestors is matched, so the whole
            // subtree is returned, not only direct children.
            return DetachedCriteria
                    .For<TObj>()
                    .CreateAlias("_ancestors", "ancestor")
                    .Add(Restrictions.Eq("ancestor.Id", id))
                    .SetCacheable(true);
        }

        /// <summary>
        /// Fixes the associations.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected static void FixAssociations(RepositoryObjectEntity entity)
        {
            entity.FixAssociations();
        }

        /// <summary>
        /// Creates the query for object retrieval with the specified ID.
        /// </summary>
        /// <typeparam name="TObject">The type of the object.</typeparam>
        /// <param name="id">The object ID.</param>
        /// <returns>The query for object retrieval.</returns>
        protected virtual IFutureValue<TObject> CreateObjectQueryById<TObject>(Guid? id) where TObject : RepositoryObjectEntity
        {
            return PerformAction(
                () =>
                {
                    var criteria = Restrictions.IdEq(id);

                    // Ancestors are joined eagerly so each object found by id arrives with its
                    // full ancestor chain.
                    var query = Session.CreateCriteria<TObject>().Add(criteria)
                        .SetFetchMode("_ancestors", FetchMode.Eager).SetCacheable(true).FutureValue<TObject>();

                    return query;
                });
        }

        /// <summary>
        /// Fetches the repository objects with parents with the specified list of IDs.
        /// </summary>
        /// <typeparam name="TObject">The type of the repository object.</typeparam>
        /// <param name="ids">The IDs.</param>
        /// <returns>The fetched repository objects.</returns>
        /// <exception cref="RepositoryAccessException">
        /// When an object with one of the given IDs is not found.
        /// </exception>
        private IEnumerable<TObject> FetchWithParents<TObject>(IEnumerable<Guid> ids) where TObject : RepositoryObjectEntity
        {
            var parentsLoadTasks = new Dictionary<Guid, IFutureValue<TObject>>();
            foreach (var id in ids)
            {
                var loadObjectTask = Session.CreateCriteria<TObject>()
                    .SetCacheable(true)
                    .Add(Restrictions.IdEq(id))
                    .SetFetchMode("Parent", FetchMode.Eager)
                    .SetFetchMode("_objectFields", FetchMode.Eager)
                    .FutureValue<TObject>();
                // Indexing rather than Add means a repeated id keeps one query and the result has
                // no duplicates.
                parentsLoadTasks[id] = loadObjectTask;
            }

            // Avoid lazy get since we already got future values
            var result = new List<TObject>();
            foreach (var t in parentsLoadTasks.Keys)
            {
                // The first Value runs all queued futures together; the later ones are already
                // resolved.
                var tValue = parentsLoadTasks[t].Value;
                if (tValue == null)
                {
                    // One missing id fails the whole call; no partial list is returned.
                    throw new RepositoryAccessException(
                        string.Format(CultureInfo.InvariantCulture, Properties.Resources.ObjectNotFoundById, t));
                }
                result.Add(tValue);
            }

            return result;
        }
    }
}
