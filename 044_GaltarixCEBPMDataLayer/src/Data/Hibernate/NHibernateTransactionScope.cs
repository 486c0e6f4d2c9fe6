/*
 * Groups the data access objects for one NHibernate session, each created at most once on first
 * access and bound to the same session and, for most, to this scope. The constructor that takes an
 * isolation level also opens an NHibernate transaction, which the caller has to commit before
 * Dispose, since Dispose rolls back any transaction still active. The session itself is neither
 * opened nor closed here; its lifetime belongs to the caller.
 */
using System;
using Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate;
using IsolationLevel = System.Transactions.IsolationLevel;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
    /// <summary>
    /// One unit of work on an NHibernate session: the DAOs bound to it and, unless it is read-only,
    /// the NHibernate transaction it runs in.
    /// </summary>
    internal class NHibernateTransactionScope : ITransactionScope, IDisposable
    {
        private readonly ISession _session;
        /// <summary>
        /// Null for a read-only scope, which makes Dispose do nothing.
        /// </summary>
        private readonly ITransaction _transaction;
        private readonly Lazy<IRepositoryDao> _repositoryDao;
        private readonly Lazy<IDocumentDao> _documentDao;
        private readonly Lazy<IFolderDao> _folderDao;
        private readonly Lazy<IFileDao> _fileDao;
        private readonly Lazy<IPageDao> _pageDao;
        private readonly Lazy<ISearchDao<FolderEntity>> _folderSearchDao;
        private readonly Lazy<ISearchDao<DocumentEntity>> _documentSearchDao;

        /// <summary>
        /// Opens a read-only scope, without a transaction.
        /// </summary>
        public NHibernateTransactionScope(ISession session, string schema)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            _session = session;
            Schema = schema;
            // The lambdas pass this scope to the DAOs, so each DAO can reach the scope's other
            // DAOs and its Schema.
            _repositoryDao = new Lazy<IRepositoryDao>(() => new RepositoryDao(_session, this));
            _documentDao = new Lazy<IDocumentDao>(() => new DocumentDao(_session, this));
            _folderDao = new Lazy<IFolderDao>(() => new FolderDao(_session, this));
            _fileDao = new Lazy<IFileDao>(() => new FileDao(_session, this));
            _pageDao = new Lazy<IPageDao>(() => new PageDao(_session, this));
            // The search DAOs get only the session, not the scope.
            _folderSearchDao = new Lazy<ISearchDao<FolderEntity>>(() => new SearchDao<FolderEntity>.FolderSearchDao(_session));
            _documentSearchDao = new Lazy<ISearchDao<DocumentEntity>>(() => new SearchDao<DocumentEntity>.DocumentSearchDao(_session));
        }

        /// <summary>
        /// Opens a scope that runs in an NHibernate transaction of the given isolation level; the
        /// caller commits it through the session.
        /// </summary>
        public NHibernateTransactionScope(ISession session, IsolationLevel level, string schema)
            : this(session, schema)
        {
            // Runs after the chained constructor, so the null check on session has already
            // happened.
            _transaction = session.BeginTransaction(ToDataIsolationLevel(level));
        }

        public IRepositoryDao RepositoryDao
        {
            get { return _repositoryDao.Value; }
        }

        public IRepositoryObjectDao RepositoryObjectDao
        {
            // Returns the same object as FolderDao, cast, so the folder DAO must implement
            // IRepositoryObjectDao or this getter throws InvalidCastException.
            get { return (IRepositoryObjectDao)_folderDao.Value; }
        }

        public IDocumentDao DocumentDao
        {
            get { return _documentDao.Value; }
        }

        public IFolderDao FolderDao
        {
            get { return _folderDao.Value; }
        }

        public IFileDao FileDao
        {
            get { return _fileDao.Value; }
        }

        public IPageDao PageDao
        {
            get { return _pageDao.Value; }
        }

        public ISearchDao<FolderEntity> FolderSearchDao
        {
            get { return _folderSearchDao.Value; }
        }

        public ISearchDao<DocumentEntity> DocumentSearchDao
        {
            get { return _documentSearchDao.Value; }
        }

        public string Schema { get; private set; }

        public void Dispose()
        {
            // A transaction still active here was not committed by the caller: it is rolled back.
            if (_transaction != null)
            {
                if (_transaction.IsActive)
                {
                    _transaction.Rollback();
                }

                // Disposed whether or not it was committed or rolled back.
                _transaction.Dispose();
            }
        }

        private static System.Data.IsolationLevel ToDataIsolationLevel(IsolationLevel level)
        {
            System.Data.IsolationLevel result;
            // Maps the System.Transactions level to the System.Data level of the same member name,
            // for example Serializable to Serializable; a name that does not parse falls back to
            // ReadCommitted.
            return Enum.TryParse(level.ToString(), out result) ? result : System.Data.IsolationLevel.ReadCommitted;
        }
    }
}
