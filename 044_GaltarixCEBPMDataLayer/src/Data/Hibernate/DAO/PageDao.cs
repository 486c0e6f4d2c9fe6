/*
 * Data access for page records and their extensions, image file and parent. Loading a page first
 * checks whether the page and those three associations are initialized; if not, it queues deferred
 * queries for the page by id, including a fetch of _pageExtensions, runs them together, then
 * initializes each association. Pages of a document are read in Index order with the image file
 * joined in, and several queries are marked cacheable.
 */
namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using NHibernate;
    using NHibernate.Criterion;

    using Domain;

    internal class PageDao : GenericDao<PageEntity, Guid?>, IPageDao
    {
        public PageDao(ISession session, ITransactionScope transactionScope)
            : base(session, transactionScope)
        {
            ClassName = "PageDao";
        }

        /// <summary>
        /// Static so callers can use it with their own session; the page query and the
        /// _pageExtensions fetch for the same criterion are deferred, and enumerating the returned
        /// future runs them.
        /// </summary>
        public static IEnumerable<PageEntity> LoadPages(ISession session, ICriterion criterion)
        {
            using (Logger.StartNewActivity("PageDao.LoadPages(session, criterion)"))
            {
                return PerformAction(() =>
                {
                    IEnumerable<PageEntity> future = session.CreateCriteria<PageEntity>().Add(criterion).SetCacheable(true).Future<PageEntity>();
                    FetchProperty<PageEntity>(session, criterion, "_pageExtensions");

                    return future;
                });
            }
        }

        public override bool IsLoaded(PageEntity entity)
        {
            // True only if the page and all three associations, ObjExtensions, ImageFile and
            // Parent, are initialized; one uninitialized part makes Load query again.
            return PerformAction(() => NHibernateUtil.IsInitialized(entity) && NHibernateUtil.IsInitialized(entity.ObjExtensions) && NHibernateUtil.IsInitialized(entity.ImageFile) && NHibernateUtil.IsInitialized(entity.Parent));
        }

        public override void Load(PageEntity entity)
        {
            using (Logger.StartNewActivity("PageDao.Load(entity:{0})", entity != null ? entity.Id.ToString() : "null"))
            {
                PerformAction(() =>
                {
                    if (!IsLoaded(entity))
                    {
                        QueryPageData(entity);

                        // Initialize does nothing for an association already loaded by the queries
                        // above, so these calls only fill in what is still a proxy.
                        NHibernateUtil.Initialize(entity.ObjExtensions);
                        NHibernateUtil.Initialize(entity.Parent);
                        NHibernateUtil.Initialize(entity.ImageFile);
                    }
                });
            }
        }

        public IEnumerable<PageEntity> LoadPagesForDocument(Guid? documentId)
        {
            using (Logger.StartNewActivity("PageDao.LoadPagesForDocument(id: {0})", documentId))
            {
                return PerformAction(() =>
                {
                    // Filters on the parent's id, orders by Index ascending and joins ImageFile
                    // into the same select so reading each page's image needs no extra query.
                    IEnumerable<PageEntity> future =
                        Session.CreateCriteria<PageEntity>()
                            .Add(Restrictions.Eq(Projections.Property("Parent.Id"), documentId))
                            .AddOrder(new Order("Index", true))
                            .SetFetchMode("ImageFile", FetchMode.Join)
                            .SetCacheable(true)
                            .Future<PageEntity>();

                    return future.ToList();
                });
            }
        }

        public IEnumerable<ExtensionEntity> LoadExtensions(Guid? objectId)
        {
            return LoadExtensions<PageExtensionEntity, PageEntity, ExtensionEntity>(objectId);
        }

        private void QueryPageData(PageEntity entity)
        {
            using (Logger.StartNewActivity("PageDoa.QueryPageData(entity:{0})", entity.Id))
            {
                ICriterion criterion = Restrictions.IdEq(entity.Id);

                // The FutureValue result is discarded; the call only queues the page query, so
                // executing the batch below loads the page into the session.
                Session.CreateCriteria<PageEntity>().Add(criterion).SetCacheable(true).FutureValue<PageEntity>();

                IEnumerable<PageEntity> future2 = LoadPages(Session, criterion);
                future2.ToList(); // trigger query execution
            }
        }
    }
}
