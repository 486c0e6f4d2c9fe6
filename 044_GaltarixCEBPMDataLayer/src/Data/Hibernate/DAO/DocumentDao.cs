/*
 * Loads and merges document entities through NHibernate criteria queries, each public operation
 * wrapped in a logging activity and, for most, in the base class's PerformAction. The core path is
 * the static LoadDocuments overloads: they load the documents matching a criterion and fetch their
 * image file and pages. They then reuse the same criterion as an id subquery to fetch field
 * entities with their table rows and the page objects, so these are already in the session when
 * later code reads them. The list form of FindById splits ids into chunks of 140 before taking
 * that path, and Load and LoadDetails reach it through QueryDocumentData for a single id. Field,
 * info and folder lookups build their own criteria against the same session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using NHibernate;
using NHibernate.Criterion;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
    /// <summary>Hibernate DAO for the Document object type.</summary>
    internal class DocumentDao : RepositoryObjectDao<DocumentEntity, Guid?>, IDocumentDao
    {
        /// <summary>
        /// Constructs the document DAO with a session and transaction scope.
        /// </summary>
        /// <param name="session">Hibernate session instance.</param>
        /// <param name="transactionScope">Transaction scope.</param>
        public DocumentDao(ISession session, ITransactionScope transactionScope)
            : base(session, transactionScope)
        {
            ClassName = "DocumentDao";
        }

        /// <summary>Load a range of documents.</summary>
        /// <param name="session">The nHibernate session.</param>
        /// <param name="documents">The ids of documents to load.</param>
        /// <returns>The documents.</returns>
        public static IEnumerable<DocumentEntity> LoadDocuments(ISession session, ICollection documents)
        {
            // Matches documents whose id projection is one of the given ids, so the collection
            // must hold id values, not entities.
            var criterion = Restrictions.In(Projections.Id(), documents);

            // The page query is not cached (cacheQuery false), and fields with table rows are
            // always fetched (loadCollections true).
            return LoadDocuments(session, criterion, false, true);
        }

        /// <summary>
        /// With this overload the page query is always cacheable; only whether fields are fetched
        /// is left to the caller.
        /// </summary>
        public static IEnumerable<DocumentEntity> LoadDocuments(ISession session, ICriterion criterion, bool loadCollections=true)
        {
            return LoadDocuments(session, criterion, true, loadCollections);
        }

        /// <summary>
        /// List runs the query at once, so the returned field entities, and whatever the mapping
        /// fetches for Entity._rows, are in the session before the caller continues; callers that
        /// ignore the result use it only for that effect.
        /// </summary>
        private static IList<DocumentFieldEntity> FetchDocumentFieldsWithTableRowsImmediately(ISession session, ICriterion criterion, bool cacheable)
        {
            return session.CreateCriteria<DocumentFieldEntity>()
                .Add(criterion)
                .SetCacheable(cacheable)
                .SetFetchMode("Entity._rows", FetchMode.Default)
                .List<DocumentFieldEntity>();
        }

        public static IEnumerable<DocumentEntity> LoadDocuments(ISession session, ICriterion criterion, bool cacheQuery, bool loadCollections)
        {
            using (Logger.StartNewActivity("DocumentDao.LoadDocuments(session, criterion)"))
            {
                // The documents come from the base LoadObjects, and the two FetchProperty calls
                // reuse the same criterion to pull ImageFile and the _pages collection for the
                // same documents; only the _pages fetch honours cacheQuery.
                var documents = LoadObjects(session, criterion, loadCollections);
                FetchProperty<DocumentEntity>(session, criterion, "ImageFile");
                FetchProperty<DocumentEntity>(session, criterion, cacheQuery, "_pages");

                // An id-only projection of the matching documents, used as a subquery below so the
                // database evaluates the criterion again instead of the ids being passed back in
                // from memory.
                var documentCriteria = DetachedCriteria
                    .For<DocumentEntity>()
                    .SetProjection(Projections.Id())
                    .Add(criterion)
                    .SetCacheable(true);

                // With loadCollections false the fields are skipped, but pages are still loaded
                // below.
                if (loadCollections)
                {
                    // Notes on NHibernate: must be both in the same statement because of error message
                    // "NHibernate.QueryException: Query specified join fetching, but the owner of the fetched association was not present in the select list"
                    var fieldsCriterion = Subqueries.PropertyIn("Owner.Id", documentCriteria);
                    // The returned list is discarded; the call exists to load the fields and their
                    // rows into the session.
                    FetchDocumentFieldsWithTableRowsImmediately(session, fieldsCriterion, cacheQuery);
                }

                // Fetch pages
                var pagesCriterion = Subqueries.PropertyIn("Parent.Id", documentCriteria);
                // Pages whose Parent.Id is one of the matched documents are loaded whatever
                // loadCollections says.
                PageDao.LoadPages(session, pagesCriterion);

                // Returns only the LoadObjects result; the later fetches serve to populate the
                // session for these same instances.
                return documents;
            }
        }

        /// <summary>
        /// Finds the document object by ID.
        /// </summary>
        /// <param name="id">ID of the document.</param>
        /// <returns>Document name if exist. Throws exception otherwise.</returns>
        public override DocumentEntity FindById(Guid? id)
        {
            using (Logger.StartNewActivity("DocumentDao.FindById(id:{0})", id))
            {
                return PerformAction(
                    () =>
                    {
                        var entities = CreateObjectQueryById<DocumentEntity>(id).Value;
                        // A null from the id query becomes a RepositoryAccessException with an
                        // invariant-culture message carrying the id, so callers never receive null
                        // from this overload.
                        if (entities == null)
                        {
                            throw new RepositoryAccessException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                Properties.Resources.ObjectNotFoundById, id));
                        }

                        return entities;
                    });
            }
        }

        public virtual IEnumerable<DocumentEntity> FindById(IEnumerable<Guid> idList)
        {
            using (Logger.StartNewActivity("DocumentDao.FindByManyId(collection)"))
            {
                return PerformAction(
                    () =>
                        {
                            // Bounds the size of each IN list; for 300 ids the loop starts at 0,
                            // 140 and 280, giving chunks of 140, 140 and 20.
                            const int Step = 140;
                            // Materialising once means the input sequence is enumerated a single
                            // time; an empty input skips the loop and returns an empty list.
                            var inputList = idList.ToList();
                            var result = new List<DocumentEntity>();

                            for (var top = 0; top < inputList.Count; top += Step)
                            {
                                var chunk = inputList.Skip(top).Take(Step).ToList();
                                // Distinct drops repeated references within one chunk only; an id
                                // that appears in two chunks is loaded in both and appears twice
                                // in the result.
                                var page = LoadDocuments(Session, chunk).ToList().Distinct();
                                result.AddRange(page);
                            }

                            return result;
                        });
            }
        }

        /// <summary>
        /// Merges the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="scope">Session scope for the transaction.</param>
        /// <returns>
        /// Merged entity.
        /// </returns>
        public override DocumentEntity Merge(DocumentEntity entity, ISessionScope scope)
        {
            using (Logger.StartNewActivity("DocumentDao.Merge(id:{0})", entity.Id))
            {
                // The base merge runs first, then the merged instance is adjusted inside
                // PerformAction.
                var mergedDocument = base.Merge(entity, scope);

                return PerformAction(() =>
                    {
                        // The merged instance gets the caller's read-only flag and a new
                        // repository context bound to the supplied scope, built from the same lock
                        // id, repository, folder lock and read-only values; a null context stays
                        // null.
                        mergedDocument.IsReadOnly = entity.IsReadOnly;
                        mergedDocument.Context = entity.Context != null ? Implementation.RepositoryContext.Create(scope, entity.Context.LockId, entity.Context.Repository, entity.Context.FolderLock, entity.Context.Readonly) : null;

                        return mergedDocument;
                    });
            }
        }
		
		/// <summary>Fetches all detail properties of the document.</summary>
        /// <remarks>This misleading method actually fetches the following document details:
        /// <list type="bullet">
        /// <item>The document's associated folder</item>
        /// <item>The associated document type</item>
        /// <item>All descendant objects of the document, such as other objects and/or pages</item>
        /// <item>The underlying image file object</item>
        /// <item>The document additional property fields</item>
        /// <item>The document all extensions</item>
        /// </list>
        /// </remarks>
        /// <param name="entity">The document for which the details are fetched.</param>
        /// <exception cref="RepositoryAccessException">Repository access failed.</exception>
        public void LoadDetails(DocumentEntity entity)
        {
            using (Logger.StartNewActivity("DocumentDao.LoadDetails(entity:{0})", entity != null ? entity.Id.ToString() : "null"))
            {
                PerformAction(() =>
                    {
                        // The full document load for this id runs before FixAssociations, so
                        // associations are adjusted on data that is already loaded.
                        QueryDocumentData(entity);
                        FixAssociations(entity);
                    });
            }
        }

		public override bool IsLoaded(DocumentEntity entity)
        {
            // A document counts as loaded only when the base check passes and both the Pages
            // collection and the ImageFile proxy are initialized; any other lazy member may still
            // be uninitialized.
            return base.IsLoaded(entity) && NHibernateUtil.IsInitialized(entity.Pages) &&
                   NHibernateUtil.IsInitialized(entity.ImageFile);
        }

		public override void Load(DocumentEntity entity)
        {
            using (Logger.StartNewActivity("DocumentDao.Load(entity:{0})", entity.Id))
            {
                PerformAction(() =>
                {
                    // Skips all queries when IsLoaded already holds, so calling Load repeatedly
                    // costs only the check.
                    if (!IsLoaded(entity))
                    {
                        QueryDocumentData(entity);
                        // After the query, each remaining lazy association is forced; members the
                        // query already filled are left as they are.
                        NHibernateUtil.Initialize(entity.Parent);
                        NHibernateUtil.Initialize(entity.RootFolder);
                        NHibernateUtil.Initialize(entity.Pages);
                        NHibernateUtil.Initialize(entity.ObjExtensions);
                        NHibernateUtil.Initialize(entity.ImageFile);
                        NHibernateUtil.Initialize(entity.ObjFields);
                    }
                });
            }
        }

        /// <summary>
        /// Checks if hierarchy is loaded by given lock type.
        /// </summary>
        /// <param name="entity">Document to check.</param>
        /// <param name="lockMode">Lock mode to check.</param>
        /// <returns>True if hierarchy is loaded. False otherwise.</returns>
        public virtual bool IsHierarchyAvailable(DocumentEntity entity, DocumentLockType lockMode)
        {
            return PerformAction(
                () =>
                    {
                        // With no lock requested the hierarchy is always treated as available,
                        // without reading Ancestors.
                        if (lockMode == DocumentLockType.None)
                        {
                            return true;
                        }

                        // Any other lock mode gives true only when every ancestor is either
                        // unlocked or holds a lock type other than TransformationLock; a document
                        // with no ancestors yields true, and one ancestor with a
                        // TransformationLock yields false.
                        return entity.Ancestors.All(
                            folder => !folder.Locked || folder.LockType != (byte)DocumentLockType.TransformationLock);
                    });
        }

        public DocumentEntity LoadDocumentInfo(Guid? id)
        {
            using (Logger.StartNewActivity("DocumentDao.LoadDocumentInfo(id: {0})", id))
            {
                return PerformAction(
                    () =>
                    {
                        // The image file is joined into the same select; a missing id yields null
                        // here rather than the exception FindById throws.
                        var criterion = Restrictions.IdEq(id);
                        var query = Session.CreateCriteria<DocumentEntity>()
                            .Add(criterion)
                            .SetFetchMode("ImageFile", FetchMode.Join)
                            .SetCacheable(true)
                            .FutureValue<DocumentEntity>();

                        return query.Value;
                    });
            }
        }

        public IField LoadField(Guid? documentId, string fieldId)
        {
            using (Logger.StartNewActivity("DocumentDao.LoadField(documentId: {0}, fieldId: {1})", documentId, fieldId))
            {
                return PerformAction(
                    () =>
                    {
                        // The Future query does not run yet; it is first executed when query.Any()
                        // enumerates it below.
                        var query =
                            Session.CreateCriteria<DocumentFieldEntity>()
                                .CreateAlias("Entity", "entity")
                                .Add(
                                    Restrictions.And(
                                        Restrictions.Eq("entity.FieldId", fieldId),
                                        Restrictions.Eq(Projections.Property("Owner.Id"), documentId)))
                                .SetCacheable(true)
                                .Future<DocumentFieldEntity>();

                        // Every field of the document is loaded with its table rows first, so the
                        // Field built from the match finds its rows in the session.
                        FetchDocumentFieldsWithTableRowsImmediately(
                            Session,
                            Restrictions.Eq(Projections.Property("Owner.Id"), documentId),
                            true);

                        // No field with this FieldId on the document gives null.
                        if (!query.Any())
                        {
                            return null;
                        }

                        // Only the first match is wrapped if several fields share the FieldId.
                        return new Field(query.First().Entity);
                    });
            }
        }

        public IEnumerable<IField> LoadFields(Guid? documentId)
        {
            using (Logger.StartNewActivity("DocumentDao.LoadFields(documentId: {0})", documentId))
            {
                return PerformAction(
                    () =>
                    {
                        var documentFields = FetchDocumentFieldsWithTableRowsImmediately(
                            Session,
                            Restrictions.Eq(Projections.Property("Owner.Id"), documentId),
                            true);

                        // ToList builds every Field inside PerformAction, so a lazy enumeration
                        // never escapes it.
                        return documentFields.Select(f => new Field(f.Entity)).ToList();
                    });
            }
        }

        public DocumentEntity LoadCollections(DocumentEntity entity, out bool attached)
        {
            using (Logger.StartNewActivity("DocumentDao.LoadFields(entity:{0})", entity.Id))
            {
                // Records whether the entity belonged to this session before the fetches below add
                // instances to it.
                attached = Session.Contains(entity);
                var criterion = Restrictions.IdEq(entity.Id);
                // Both fetches target the same single document, loading its _objectFields and
                // _objectExtensions collections.
                var query = FetchProperty<DocumentEntity>(Session, criterion, "_objectFields");
                FetchProperty<DocumentEntity>(Session, criterion, "_objectExtensions");

                // Requires that the document exists; with no row the [0] indexer throws.
                var doc = query.ToList()[0];

                // Loads the table rows of this document's fields into the session so the fetched
                // field collection can read them without further queries.
                FetchDocumentFieldsWithTableRowsImmediately(
                    Session,
                    Restrictions.Eq("Owner.Id", entity.Id),
                    true);

                return doc;
            }
        }

        public IEnumerable<DocumentEntity> LoadDocumentsForFolder(Guid? folderId)
        {
            using (Logger.StartNewActivity("DocumentDao.LoadDocumentsForFolder(id: {0})", folderId))
            {
                return PerformAction(() =>
                    {
                        // Only documents whose direct parent is the given folder are matched, each
                        // with its image file joined.
                        var query = Session.CreateCriteria<DocumentEntity>()
                                           .Add(
                                               Restrictions.Eq(
                                                   Projections.Property("Parent.Id"), folderId))
                                           .SetFetchMode("ImageFile", FetchMode.Join)
                                           .SetCacheable(true)
                                           .Future<DocumentEntity>();

                        return query.ToList();
                    });
            }
        }

        public IEnumerable<ExtensionEntity> LoadExtensions(Guid? objectId)
        {
            // Delegates to the base generic extension loader, fixing the entity and extension
            // types for documents.
            return this.LoadExtensions<DocumentExtensionEntity, RepositoryObjectEntity, ExtensionEntity>(objectId);
        }

        private List<DocumentEntity> QueryDocumentData(DocumentEntity entity)
        {
            using (Logger.StartNewActivity("DocumentDao.QueryDocumentData(entity:{0})", entity.Id))
            {
                // The same id criterion drives every fetch that LoadDocuments issues, so the whole
                // load covers this one document.
                var criterion = Restrictions.IdEq(entity.Id);

                var query = Session.CreateCriteria<DocumentEntity>().Add(criterion).SetCacheable(true).FutureValue<DocumentEntity>();

                // Uses the defaults: a cacheable page query, with fields and their table rows
                // fetched.
                var documents = LoadDocuments(Session, criterion);

                return documents.ToList();
            }
        }
    }
}
