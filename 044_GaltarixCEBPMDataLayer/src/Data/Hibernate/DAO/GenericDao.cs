namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;

    using Common.Diagnostics;

    using Exceptions;

    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Exceptions;

    /// <summary>
    /// Generic DAO for same-type operations
    /// </summary>
    /// <typeparam name="T">Type of entities this DAO operates with</typeparam>
    /// <typeparam name="TId">Type of the entity ID</typeparam>
    internal abstract class GenericDao<T, TId> : IGenericDao<T, TId> where T : class
    {
        /// <summary>
        /// SQL procedure error code for some specific errors.
        /// </summary>
        private const int SqlProcedureErrorCode = 50000;

        /// <summary>
        /// Holds the name of the classes using this class.
        /// </summary>
        /// <remarks>
        /// This is inteded to be used by the child classes, and will be used as the base of all log messages inside the methods in this class. Will default to GenericDao.
        /// </remarks>
        private string _className = "GenericDao";

        /// <summary>
        /// The transaction scope
        /// </summary>
        private readonly ITransactionScope _transactionScope;

        /// <summary>
        /// The nHibernate session
        /// </summary>
        private readonly ISession _session;

        /// <summary>
        /// Data Access Layer class log
        /// </summary>
        protected static readonly Logger Logger = Logger.GetAssemblyLogger<GenericDao<T, TId>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericDao{T, TId}"/> class.
        /// </summary>
        /// <param name="session">The NHibernate session to be used in this DAO</param>
        /// <param name="transactionScope">
        /// The holder for the logical transaction to which this DAO belongs; may be null
        /// </param>
        protected GenericDao(ISession session, ITransactionScope transactionScope)
        {
            _session = session;
            _transactionScope = transactionScope;
        }

        /// <summary>
        /// Gets the NHibernate session
        /// </summary>
        protected ISession Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Gets the current transaction scope.
        /// </summary>
        protected ITransactionScope TransactionScope
        {
            get { return _transactionScope; }
        }

        protected string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        /// <summary>
        /// Finds the instance of entity of the type defined in generics T by id
        /// </summary>
        /// <param name="id">The identifier</param>
        /// <returns>Resulted instance of entity</returns>
        /// <exception cref="RepositoryAccessException">
        /// When entity with the given id is not found in the repository
        /// </exception>
        public virtual T FindById(TId id)
        {
            return FindById(id, true);
        }

        /// <summary>
        /// Finds the instance of entity of the type defined in generics T by id
        /// </summary>
        /// <param name="id">The identifier</param>
        /// <param name="allowNotFoundException">If set to <c>true</c> then if entity is not found then throws an exception.</param>
        /// <returns>Resulted instance of entity</returns>
        /// <exception cref="RepositoryAccessException">
        /// When entity with the given id is not found in the repository
        /// </exception>
        public virtual T FindById(TId id, bool allowNotFoundException)
        {
            using (Logger.StartNewActivity("{0}.FindById(id:{1})", ClassName, id))
            {
                // Session.Get returns null for a missing row instead of a proxy, so a null result
                // here means the id is not stored; with allowNotFoundException false the caller
                // receives that null.
                var result = PerformAction(() => Session.Get<T>(id));
                if (result == null && allowNotFoundException)
                {
                    throw new RepositoryAccessException(
                        string.Format(CultureInfo.InvariantCulture, Properties.Resources.ObjectNotFoundById, id));
                }
                return result;
            }
        }

        /// <summary>
        /// Loads the instance of entity of the type defined in generics T by id
        /// </summary>
        /// <param name="id">The identifier</param>
        /// <returns>Resulted instance of entity</returns>
        public virtual T LoadById(TId id)
        {
            using (Logger.StartNewActivity("{0}.LoadById(id:{1})", ClassName, id))
            {
                // Session.Load may return an uninitialized proxy without touching the database, so
                // a missing id can surface only later, when the proxy is first used, and outside
                // this PerformAction wrapper.
                return PerformAction(() => Session.Load<T>(id));
            }
        }

        /// <summary>
        /// Lists all instances of entity of the type defined in generics T
        /// </summary>
        /// <returns>List of all instances of entity</returns>
        public virtual IList<T> FindAll()
        {
            using (Logger.StartNewActivity("{0}.FindAll", ClassName))
            {
                // With no criterion this reads every row of T in one list; cost grows with the
                // table size.
                return PerformAction(() => Session.CreateCriteria(typeof(T)).List<T>());
            }
        }

        /// <summary>
        /// Saves instance of entity of the type defined in generics T
        /// </summary>
        /// <param name="entity">The entity</param>
        public virtual void Save(T entity)
        {
            using (Logger.StartNewActivity("{0}.Save(entity)", ClassName))
            {
                Save(Session, entity);
            }
        }


        public virtual T Merge(T entity, ISessionScope scope, ISessionScope previousSession)
        {
            using (Logger.StartNewActivity("{0}.Merge(entity, scope, previousSession)", ClassName))
            {
                // Only an NHibernate-backed previous scope carries an interceptor whose pending
                // changes can be replayed; any other scope, or null, goes straight to the plain
                // merge.
                var previousNhSession = previousSession as NHibernateSessionScope;
                if (previousNhSession != null)
                {
                    var interceptor = previousNhSession.Session.GetSessionImplementation().Interceptor as DefaultInterceptor;
                    if (interceptor != null)
                    {
                        // Each entity updated in the previous session is attached to this session
                        // so its changes are flushed here rather than lost with the old session.
                        foreach (var e in interceptor.UpdatedEntities)
                        {
                            Session.SaveOrUpdate(e);
                            interceptor.UpdatedEntities.Add(e);
                        }

                        // Entities queued for deletion in the previous session are deleted through
                        // this session before the merge, so the merge does not bring them back.
                        foreach (var e in interceptor.DetachedEntitiesToDelete)
                        {
                            Session.Delete(e);
                            var binaryObject = e as Domain.BinaryEntity;

                            if (binaryObject != null)
                            {
                                // The deletion type is set only after the delete is queued,
                                // marking the binary record as removed by an explicit request.
                                binaryObject.DeletionType = Domain.DeletionType.Manual;
                            }
                        }
                    }
                }
                // Replay of the previous session happens before the merge so the merged graph sees
                // the same pending updates and deletions.
                return Merge(entity, scope);
            }
        }

        /// <summary>
        /// Merges the instance of entity of the type defined in generics T
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <param name="scope">The scope</param>
        public virtual T Merge(T entity, ISessionScope scope)
        {
            using (Logger.StartNewActivity("{0}.Merge(entity, scope)", ClassName))
            {
                return PerformAction(
                    () =>
                    {
                        // Merge copies the state of the detached entity onto the persistent
                        // instance and returns that instance; callers must use the returned
                        // object, not the argument.
                        var tempEntity = Session.Merge(entity);
                        return tempEntity;
                    });
            }
        }

        /// <summary>
        /// Deletes the instance of entity of the type defined in generics T
        /// </summary>
        /// <param name="entity">The entity</param>
        public virtual void Delete(T entity)
        {
            using (Logger.StartNewActivity("{0}.Delete(entity)", ClassName))
            {
                PerformAction(() =>
                {
                    // LockMode.None reattaches a detached entity without a database lock or
                    // version check, so Delete can act on an object loaded by another session.
                    Session.Lock(entity, LockMode.None);
                    Session.Delete(entity);
                });
            }
        }

        /// <summary>
        /// Checks whether the specified entity is initialized/loaded.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>
        /// Returns True if the specified entity is loaded. False otherwise.
        /// </returns>
        public virtual bool IsLoaded(T entity)
        {
            // The base class always reports not loaded; subclasses that can inspect their
            // associations override this.
            return false;
        }

        /// <summary>
        /// Loades the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public virtual void Load(T entity)
        {
        }

        /// <summary>
        /// Sets the object of the entity to read-only state
        /// </summary>
        /// <param name="entity">The entity.</param>
        public virtual void SetReadOnly(T entity)
        {
            SetReadOnly(entity, true);
        }

        /// <summary>
        /// Sets whether the specified entity is read-only state or not based on the value flag.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="value">Flag indicates to set to read-only or not.</param>
        public virtual void SetReadOnly(T entity, bool value)
        {
            Logger.LogInfo("{0}.SetReadOnly(entity, {1})", ClassName, value);

            // A read-only entity is skipped by dirty checking, so later changes to it are not
            // written on flush.
            PerformAction(() => Session.SetReadOnly(entity, value));
        }

        /// <summary>
        /// Saves the entity of the specified type with the specified ISession.
        /// </summary>
        /// <typeparam name="TEtity">The type of the entity.</typeparam>
        /// <param name="session">The nHibernate session.</param>
        /// <param name="entity">The entity.</param>
        protected static void Save<TEtity>(ISession session, TEtity entity)
        {
            // SaveOrUpdate inserts when the entity has no identifier yet and updates otherwise.
            PerformAction(() => session.SaveOrUpdate(entity));
        }

        /// <summary>
        /// Performs the action with the return value of the specified operation.
        /// </summary>
        /// <typeparam name="TReturn">The type of the return value.</typeparam>
        /// <param name="operation">The operation.</param>
        /// <returns>The return value of the operation.</returns>
        /// <exception cref="RepositoryAccessException">Occurs if errors are occured in the repository.</exception>
        /// <exception cref="ConcurrentUpdateException">Occurs if multiple updates synchronized with the repository.</exception>
        protected static TReturn PerformAction<TReturn>(Func<TReturn> operation)
        {
            try
            {
                // Every exception leaving the operation is turned into a repository-level
                // exception; the order of the catch blocks decides which mapping applies.
                return operation();
            }
            catch (RepositoryAccessException)
            {
                // Repository errors raised inside the operation, such as a not-found result, pass
                // through unchanged instead of being wrapped again.
                throw;
            }
            catch (StaleObjectStateException se)
            {
                // A version mismatch on flush means another transaction changed the row first;
                // callers get a concurrency error they can handle apart from general failures.
                throw new ConcurrentUpdateException(Properties.Resources.ObjectWasConcurrentlyChanged, se);
            }
            catch (GenericADOException ge)
            {
                var sce = ge.InnerException as SqlException;
                // Error number 50000 is what SQL Server reports for a user error raised by a
                // stored procedure; the procedure's state value then names the specific condition.
                if (sce != null && sce.Number == SqlProcedureErrorCode)
                {
                    // The state cast maps directly onto SqlProcedureErrorState, so the numbers in
                    // that enum must match what the procedures raise.
                    var code = (SqlProcedureErrorState)sce.State;
                    switch (code)
                    {
                        case SqlProcedureErrorState.HierarchyContainsLockedFolder:
                            throw new RepositoryObjectLockException(
                                string.Format(CultureInfo.InvariantCulture, Properties.Resources.HierarhyContainsLockedObjects, "folder"));
                        case SqlProcedureErrorState.HierarchyContainsLockedDocument:
                            throw new RepositoryObjectLockException(
                                string.Format(CultureInfo.InvariantCulture, Properties.Resources.HierarhyContainsLockedObjects, "document"));
                        case SqlProcedureErrorState.IndexOutOfRange:
                            // The parameter name refers to the caller's insert position, not to
                            // any argument of this method.
                            throw new ArgumentOutOfRangeException("insertIndex");
                        case SqlProcedureErrorState.DocumentsAreNotPartOfFolderHierarchy:
                            throw new RepositoryException(Properties.Resources.DocumentsAreNotPartOfFolderHierarchy);
                    }
                }
                // Stored procedure errors with an unknown state, and all other ADO errors, fall
                // through to a general database access error.
                throw new RepositoryAccessException(Properties.Resources.DatabaseAccessError, ge);
            }
            catch (Exception ex)
            {
                // Catch-all so no NHibernate or ADO.NET exception type leaks past the data layer.
                throw new RepositoryAccessException(Properties.Resources.DatabaseAccessError, ex);
            }
        }

        /// <summary>
        /// Performs the specified operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        protected static void PerformAction(Action operation)
        {
            PerformAction(
                () =>
                {
                    // The action is wrapped as a function so both overloads share one
                    // error-mapping path; the returned value is discarded.
                    operation();
                    return true;
                });
        }

        /// <summary>
        /// Fetches the property objects of an entity or mulitple entitites.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entity.</typeparam>
        /// <param name="session">The nHibernate session.</param>
        /// <param name="criterion">The criterion.</param>
        /// <param name="properties">The properties.</param>
        /// <returns>The entities with initialized property objects.</returns>
        protected static IEnumerable<TEntity> FetchProperty<TEntity>(ISession session, ICriterion criterion, params string[] properties) where TEntity : class
        {
            return FetchProperty<TEntity>(session, criterion, true, properties);
        }

        /// <summary>
        /// Fetches the property objects of an entity or mulitple entitites.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entity.</typeparam>
        /// <param name="session">The nHibernate session.</param>
        /// <param name="criterion">The criterion.</param>
        /// <param name="cacheable">Indicates that whether the property object will be kept in session cache for next reuse.</param>
        /// <param name="properties">The properties.</param>
        /// <returns>The entities with initialized property objects.</returns>
        protected static IEnumerable<TEntity> FetchProperty<TEntity>(ISession session, ICriterion criterion, bool cacheable, params string[] properties) where TEntity : class
        {
            // Future defers execution: all future criteria in the session are sent together in one
            // round trip when the first result is read.
            var crit = session.CreateCriteria<TEntity>().Add(criterion).SetCacheable(cacheable);
            foreach (var p in properties)
            {
                // Eager fetch joins each named association into this query so it is loaded with
                // the entity instead of lazily.
                crit.SetFetchMode(p, FetchMode.Eager);
            }
            // Callers may ignore the result; the query still runs with the batch and fills the
            // session cache, initializing the associations of entities already tracked.
            return crit.Future<TEntity>();
        }

        /// <summary>
        /// Loads the extensions with the given objectId of the extension.
        /// </summary>
        /// <typeparam name="TExtension">The type of the extension.</typeparam>
        /// <typeparam name="TOwner">The type of the owner.</typeparam>
        /// <typeparam name="TEntity">The type of the entity.</typeparam>
        /// <param name="objectId">The owner object ID.</param>
        /// <returns>Collection of the extensions with its entity objects.</returns>
        protected IEnumerable<TEntity> LoadExtensions<TExtension, TOwner, TEntity>(Guid? objectId)
            where TExtension : Domain.IntermediateEntity<TOwner, TEntity>
            where TOwner : Domain.Entity<Guid?>
            where TEntity : Domain.Entity<Guid?>, Domain.IOwnedEntity<TOwner>
        {
            using (Logger.StartNewActivity("RepositoryDao.LoadExtensions()"))
            {
                // List runs the query immediately, but Select is lazy, so the Entity of each
                // extension is read only when the result is enumerated.
                return PerformAction(
                    () =>
                        Session.CreateCriteria<TExtension>()
                            .Add(Restrictions.Eq(Projections.Property("Owner.Id"), objectId))
                            .SetCacheable(true)
                            .List<TExtension>()
                            .Select(e => e.Entity));
            }
        }

        /// <summary>
        /// SQL procedure error's code when deleting/moving a folder or file in hierarchy which contains locked folder or file
        /// </summary>
        private enum SqlProcedureErrorState
        {
            /// <summary>
            /// These values must match the state codes raised by the stored procedures; they are
            /// read from SqlException.State.
            /// </summary>
            HierarchyContainsLockedFolder = 1,
            HierarchyContainsLockedDocument = 2,
            IndexOutOfRange = 3,
            DocumentsAreNotPartOfFolderHierarchy = 4
        }
    }
}
