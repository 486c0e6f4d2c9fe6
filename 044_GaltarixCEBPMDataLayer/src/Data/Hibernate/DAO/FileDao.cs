/*
 * Data access for binary file records and their chunk rows through an NHibernate session. New
 * binaries are saved flagged as orphans with a UTC creation date, and FindOrphans later selects
 * orphans by session, deletion token and storage. DeleteByQuery removes such sets with bulk HQL
 * deletes, chunks first. Lookups by many ids are split into batches of at most 1000 deferred
 * queries, while MergeChunks runs a schema-qualified stored procedure over one binary's chunks.
 * Several operations run inside PerformAction and a logger activity from the base class.
 */
namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using NHibernate;
    using NHibernate.Criterion;

    using Domain;

    using Properties;

    internal class FileDao : GenericDao<BinaryEntity, Guid?>, IFileDao
    {
        /// <summary>
        /// Template whose {0} is filled with the transaction scope's schema in the constructor; the
        /// binaryId and blobId placeholders are bound per call in MergeChunks.
        /// </summary>
        private readonly string _mergeChunksQuery = "exec {0}.MergeChunks @binaryId = :binaryId, @blobId = :blobId ";

        public FileDao(ISession session, ITransactionScope transactionScope) : base(session, transactionScope)
        {
            ClassName = "FileDao";
            // Formatted once per instance, so every MergeChunks call on this DAO targets the
            // schema the scope had at construction.
            _mergeChunksQuery = string.Format(CultureInfo.InvariantCulture, _mergeChunksQuery, transactionScope.Schema);
        }

        public override void Load(BinaryEntity entity)
        {
            // Logs the id or the text null, then delegates to Initialize, which loads the entity
            // only if it is still an uninitialized proxy.
            using (Logger.StartNewActivity("FileDao.Load(entity:{0})", entity != null ? entity.Id.ToString() : "null"))
            {
                Initialize(entity);
            }
        }

        public IEnumerable<BinaryEntity> FindOrphans(string sessionId, string storageId)
        {
            // Passing null for the deletion token adds no token filter, so orphans with any token
            // match.
            return FindOrphans(sessionId, null, storageId);
        }

        public IEnumerable<BinaryEntity> FindOrphans(string sessionId, Guid? deleteToken, string storageId)
        {
            using (Logger.StartNewActivity("FileDao.FindOrphans(sessionId:{0})", sessionId))
            {
                return PerformAction(() =>
                {
                    ICriteria entities = Session.CreateCriteria<BinaryEntity>().Add(Restrictions.Eq("IsOrphan", true));
                    // A null sessionId adds no filter, so orphans from every session match.
                    if (sessionId != null)
                        entities.Add(Restrictions.Eq("SessionId", sessionId));
                    if (deleteToken != null)
                        entities.Add(Restrictions.Eq("DeletionToken", deleteToken));
                    // Unlike sessionId, a null storageId is not ignored: it restricts to rows
                    // whose StorageId is null, so orphans bound to a storage are excluded.
                    entities.Add(storageId != null ? Restrictions.Eq("StorageId", storageId) : Restrictions.IsNull("StorageId"));
                    return entities.List<BinaryEntity>();
                });
            }
        }

        public BinaryEntity FindByImageId(string imageId)
        {
            ICriterion criterion = Restrictions.Eq("ChunkedDataId", imageId);
            // Queued as a future rather than run at once; reading entity.Value below executes it
            // after the FetchProperty call for _chunks with the same criterion.
            IFutureValue<BinaryEntity> entity = Session.CreateCriteria<BinaryEntity>().Add(criterion).FutureValue<BinaryEntity>();
            FetchProperty<BinaryEntity>(Session, criterion, "_chunks");

            return entity.Value;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208", Justification = "Parameter name is captured from method body.")]
        public virtual ICollection<BinaryEntity> FindImages(IEnumerable<string> itemIds)
        {
            using (Logger.StartNewActivity("FileDao.FindImages(itemIds)"))
            {
                if (itemIds == null)
                    throw new ArgumentNullException("itemIds");
                // Duplicates are removed before parsing; any id that is not a valid Guid,
                // including an empty string, aborts the whole call with ArgumentException before
                // any query runs, since ToList parses every id here.
                List<Guid> ids = itemIds.Distinct().Select(id =>
                {
                    Guid result;
                    if (!Guid.TryParse(id, out result))
                        throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "itemIds");
                    return result;
                }).ToList();

                List<IEnumerable<BinaryEntity>> binaries = new List<IEnumerable<BinaryEntity>>();

                // Ids are queried in slices of at most 1000, e.g. 2500 ids give slices of 1000,
                // 1000 and 500; with no ids the loop never runs and an empty list is returned.
                var idsList = ids.Take(1000).ToList();

                int i = 0;

                while (idsList.Any())
                {

                    // ToList forces the deferred future from QueryBinaries to run for this slice
                    // before the next slice is built.
                    binaries.Add(QueryBinaries(idsList).ToList());
                    i++;
                    // i counts finished slices; with 2500 ids, after the third slice Skip(3000)
                    // yields nothing and the loop ends.
                    idsList = ids.Skip(i * 1000).Take(1000).ToList();

                }

                // Concatenates the per-slice results into one list in slice order.
                return binaries.Aggregate(new List<BinaryEntity>(), (list, entities) =>
                {
                    list.AddRange(entities);
                    return list;
                });
            }
        }

        public void Initialize(BinaryEntity entity)
        {
            PerformAction(
                () =>
                {
                    if (!NHibernateUtil.IsInitialized(entity))
                        NHibernateUtil.Initialize(entity);
                });
        }

        public override void Save(BinaryEntity entity)
        {
            // Every save through this override stamps the UTC time and marks the record as an
            // orphan, which is the flag FindOrphans filters on.
            entity.CreationDate = DateTime.UtcNow;
            entity.IsOrphan = true;
            base.Save(entity);
        }

        public void DeleteByQuery(IEnumerable<BinaryEntity> entities)
        {
            using (Logger.StartNewActivity("FileDao.DeleteByQuery(entities)"))
            {
                PerformAction(() =>
                {
                    List<Guid?> ids = new List<Guid?>();
                    List<BinaryEntity> chunkedEntities = new List<BinaryEntity>();

                    foreach (BinaryEntity entity in entities)
                    {
                        // Each entity is evicted so the session no longer tracks objects whose
                        // rows the bulk deletes below remove outside its knowledge.
                        Session.Evict(entity);
                        ids.Add(entity.Id);
                        // Only entities with a ChunkedDataId have chunk rows to delete.
                        if (!string.IsNullOrEmpty(entity.ChunkedDataId))
                        {
                            chunkedEntities.Add(entity);
                        }
                    }

                    if (chunkedEntities.Count > 0)
                    {
                        // Chunk rows referencing these binaries through ParentBinaryEntity are
                        // deleted before the binaries themselves.
                        Session.CreateQuery("DELETE FROM ChunkEntity WHERE ParentBinaryEntity IN (:binaries)")
                                .SetParameterList("binaries", chunkedEntities)
                                .ExecuteUpdate();
                    }

                    // This statement is skipped when entities is empty, so the IN list is never
                    // empty.
                    if (ids.Count > 0)
                    {
                        Session.CreateQuery("DELETE FROM BinaryEntity WHERE Id IN (:idsList)")
                                .SetParameterList("idsList", ids)
                                .ExecuteUpdate();
                    }
                });
            }
        }

        public void MergeChunks(BinaryEntity entity, string blobId)
        {
            // An entity without an Id cannot be bound as binaryId, so it is rejected up front, as
            // is a null entity.
            if (entity == null || !entity.Id.HasValue)
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "entity");
            if (string.IsNullOrEmpty(blobId))
                throw new ArgumentNullException("blobId");
            using (Logger.StartNewActivity("FileDao.MergeChunks(entity:{0}, blobId:{1})", entity.Id.ToString(), blobId))
            {
                PerformAction(() =>
                {
                    // Raw SQL call of the MergeChunks procedure in the configured schema for this
                    // one binary and blob id.
                    Session.CreateSQLQuery(_mergeChunksQuery)
                           .SetParameter("binaryId", entity.Id)
                           .SetParameter("blobId", blobId)
                           .ExecuteUpdate();
                });
            }
        }

        public void SaveChunk(ChunkEntity chunk)
        {
            using (Logger.StartNewActivity(ClassName + ".SaveChunk(entity)"))
            {
                Save(Session, chunk);
            }
        }

        /// <summary>
        /// Returns an unexecuted future for one slice of ids; the query runs only when the result
        /// is enumerated, as FindImages does with ToList.
        /// </summary>
        private IEnumerable<BinaryEntity> QueryBinaries(List<Guid> idsList)
        {
            return PerformAction(() =>
            {
                IEnumerable<BinaryEntity> entities = Session.CreateCriteria<BinaryEntity>()
                    .Add(Restrictions.In(Projections.Id(), idsList)).Future<BinaryEntity>();

                return entities;
            });
        }
    }
}
