/*
 * Wraps one NHibernate session so callers can run delegates inside transactions, reattach or evict
 * objects, flush, and roll back in-memory flush effects, with failures rethrown as repository
 * exception types. Transaction runs work under Sync.Write inside a System.Transactions scope. The
 * outermost call opens an NHibernateTransactionScope, stores it in _currentTransaction and commits
 * it, while nested calls reuse it. _transactionDepth counts the nesting, so only the outermost
 * call disconnects the session and clears the stored scope. Flush bookkeeping lives in the
 * session's DefaultInterceptor: RecoverFlush reverts versions and ids recorded there, and
 * CompleteFlush empties its lists.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;

using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;

using NHibernate;
using NHibernate.Util;

using IsolationLevel = System.Transactions.IsolationLevel;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
    internal class NHibernateSessionScope : ISessionScope
    {
        /// <summary>
        /// Set only by the two-argument constructor; every operation below goes through it.
        /// </summary>
        internal readonly ISession Session;
        private readonly string _schema;
        /// <summary>
        /// One instance per scope; transactions, read-only statements, Put, Evict and
        /// ClearFutureCriteriaBatch run their session work through its Write method.
        /// </summary>
        private readonly SynchronizationScope _sync = SynchronizationScope.Create(() => false, null);

        /// <summary>
        /// Scope opened by the outermost active call; nested Transaction calls hand it to their
        /// delegate instead of opening another one.
        /// </summary>
        private NHibernateTransactionScope _currentTransaction;
        /// <summary>
        /// Number of Transaction calls currently running on this scope; the finally block
        /// decrements it, and reaching zero triggers disconnect and reset.
        /// </summary>
        private int _transactionDepth;

        protected static readonly Logger Logger = Logger.GetAssemblyLogger<NHibernateSessionScope>();

        /// <summary>
        /// A null session is rejected here; schema is not checked and is passed unchanged to every
        /// NHibernateTransactionScope created later.
        /// </summary>
        internal NHibernateSessionScope(ISession session, string schema)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            Session = session;
            _schema = schema;
        }

        internal NHibernateSessionScope()
        {
        }

        public SynchronizationScope Sync
        {
            get { return _sync; }
        }

        public static bool IsInitialized(object obj)
        {
            // Static and needs no session: reports whether a proxy or lazy collection has already
            // been loaded.
            return NHibernateUtil.IsInitialized(obj);
        }

        [Obsolete("Use overload with explicit transaction isolation level specification.")]
        public void Transaction(Action<ITransactionScope> action)
        {
            // Obsolete overloads default to ReadCommitted isolation.
            Transaction(IsolationLevel.ReadCommitted, action);
        }

        [Obsolete("Use overload with explicit transaction isolation level specification.")]
        public T Transaction<T>(Func<ITransactionScope, T> func)
        {
            return Transaction(IsolationLevel.ReadCommitted, func);
        }

        public void Transaction(IsolationLevel level, Action<ITransactionScope> action)
        {
            // Adapts the action to a function returning null, so one generic implementation serves
            // both forms.
            Transaction<object>(level, tx =>
                {
                    action.Invoke(tx);
                    return null;
                });
        }

        public T Transaction<T>(IsolationLevel level, Func<ITransactionScope, T> func)
        {
            // Required joins an ambient System.Transactions transaction when one exists and
            // otherwise starts a new one.
            return Transaction(level, func, TransactionScopeOption.Required);
        }

        public void ReadOnlyStatement(Action<ITransactionScope> func)
        {
            ReadOnlyStatement<object>(tx =>
            {
                func.Invoke(tx);
                return null;
            });
        }

        public T ReadOnlyStatement<T>(Func<ITransactionScope, T> func)
        {
            // Unlike Transaction, this opens no System.Transactions scope, gives no isolation
            // level, never commits and leaves _transactionDepth untouched.
            using (Logger.StartNewActivity("ISessionScope.Transaction"))
            {
                return Sync.Write(() =>
                {
                    try
                    {
                        using (var scope = new NHibernateTransactionScope(Session, _schema))
                        {
                            // While func runs, a Transaction call made inside it sees this scope
                            // and reuses it instead of opening a second one.
                            _currentTransaction = scope;
                            T result = func(scope);
                            return result;
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Argument and repository errors pass through unchanged; only other
                        // exceptions are wrapped as RepositoryAccessException below.
                        throw;
                    }
                    catch (RepositoryException)
                    {
                        throw;
                    }
                    catch (Exception error)
                    {
                        throw new RepositoryAccessException(Resources.DatabaseAccessError, error);
                    }
                    finally
                    {
                        // Runs after every read-only statement, releasing the connection. An
                        // InvalidOperationException from Disconnect becomes
                        // RepositoryTimeoutException and replaces any exception already
                        // propagating.
                        if (_currentTransaction != null && Session.IsConnected)
                        {
                            try
                            {
                                Session.Disconnect();
                            }
                            catch (InvalidOperationException e)
                            {
                                throw new RepositoryTimeoutException(Resources.SessionDisconnectError, e);
                            }
                        }
                        _currentTransaction = null;
                    }
                });
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2219", Justification = "Due to MS bug, exception were masked in finally block. Change logic to suppress error that causes null reference.")]
        public T Transaction<T>(IsolationLevel level, Func<ITransactionScope, T> func, TransactionScopeOption transactionScopeOption)
        {
            using (Logger.StartNewActivity("ISessionScope.Transaction"))
            {
                return Sync.Write(() =>
                {
                    try
                    {
                        using (var txScope = new TransactionScope(transactionScopeOption, new TransactionOptions
                        {
                            IsolationLevel = level
                        }))
                        {
                            // Incremented inside the using, after the TransactionScope exists, and
                            // matched by the decrement in finally.
                            _transactionDepth++;

                            // Nested call: the outer call owns commit and disconnect, so this call
                            // only votes to complete the ambient scope.
                            if (_currentTransaction != null)
                            {
                                T result = func(_currentTransaction);
                                txScope.Complete();
                                return result;
                            }

                            using (var scope = new NHibernateTransactionScope(Session, level, _schema))
                            {
                                _currentTransaction = scope;
                                var result = func(scope);
                                // Commit runs before Complete. If func or Commit throws, Complete
                                // is skipped and disposing txScope rolls the ambient transaction
                                // back.
                                Session.Transaction.Commit();
                                txScope.Complete();
                                return result;
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                        throw;
                    }
                    catch (RepositoryException)
                    {
                        throw;
                    }
                    catch (Exception error)
                    {
                        throw new RepositoryAccessException(Resources.DatabaseAccessError, error);
                    }
                    finally
                    {
                        _transactionDepth--;
                        // Only the outermost call reaches zero; inner calls must keep the session
                        // connected and the stored scope available for the caller.
                        if (_transactionDepth == 0)
                        {
                            if (_currentTransaction != null && Session.IsConnected)
                            {
                                try
                                {
                                    Session.Disconnect();
                                }
                                catch (InvalidOperationException e)
                                {
                                    // This exception replaces whatever was already being thrown
                                    // from the try block.
                                    throw new RepositoryTimeoutException(Resources.SessionDisconnectError, e);
                                }
                            }
                            _currentTransaction = null;

                        }

                    }

                });
            }
        }

        public void Put(object obj)
        {
            // Lock with LockMode.None reattaches a detached object to the session without a
            // database lock or version check.
            using (Logger.StartNewActivity("ISessionScope.Put: {0}", obj))
            {
                try
                {
                    Sync.Write(() => Session.Lock(obj, LockMode.None));
                }
                catch (NonUniqueObjectException e)
                {
                    // Raised when the session already holds a different instance with the same
                    // identifier.
                    throw new RepositoryException(Resources.NonUniqueObjectSessionLock, e);
                }
                catch (Exception e)
                {
                    throw new RepositoryAccessException(Resources.DatabaseAccessError, e);
                }
            }
        }

        public void Flush()
        {
            using (Logger.StartNewActivity("ISessionScope.Flush"))
            {
                // Flushing is refused unless the session reports a transaction.
                if (Session.Transaction == null)
                {
                    throw new RepositoryAccessException(Resources.SessionFlushWithoutTransaction);
                }

                try
                {
                    Session.Flush();
                }
                catch (StaleObjectStateException e)
                {
                    // A version mismatch during flush means another writer changed the row, so it
                    // is surfaced as a concurrency error.
                    throw new ConcurrentUpdateException(Resources.ObjectWasConcurrentlyChanged, e);
                }
                catch (Exception e)
                {
                    Logger.LogInfo("NHibernateSessionScope.Flush() exception: \n {0}", e);
                    throw new RepositoryAccessException(Resources.DatabaseAccessError, e);
                }
            }
        }

        public void RecoverFlush()
        {
            var interceptor = ExtractSessionInterceptor();
            foreach (var entity in interceptor.VersionedEntities)
            {
                Logger.LogVerbose("Decrement entity version for: [{0}] {1}; v.{2}.", entity.Id, entity.GetType(), entity.Version);
                entity.Version -= 1;
            }

            foreach (var entity in interceptor.PersistedEntities)
            {
                Logger.LogVerbose("Revert entity id for: [{0}] {1}.", entity.Id, entity.GetType());
                entity.ResetId();
            }
            interceptor.PersistedEntities.Clear();
            interceptor.VersionedEntities.Clear();
        }

        public void CompleteFlush()
        {
            var interceptor = ExtractSessionInterceptor();
            interceptor.DetachedEntitiesToDelete.Clear();
            interceptor.DeletedEntities.Clear();
            interceptor.UpdatedEntities.Clear();
            interceptor.PersistedEntities.Clear();
            interceptor.VersionedEntities.Clear();
        }

        public void Evict(object obj)
        {
            using (Logger.StartNewActivity("ISessionScope.Evict: {0}", obj))
            {
                try
                {
                    Sync.Write(() => Session.Evict(obj));
                }
                catch (Exception e)
                {
                    throw new RepositoryAccessException(Resources.DatabaseAccessError, e);
                }
            }
        }

        public bool IsReadOnly(object obj)
        {
            // Contains is checked first, so objects outside this session report false without
            // asking the session about their read-only state.
            return Session.Contains(obj) && Session.IsReadOnly(obj);
        }

        public void ClearFutureCriteriaBatch()
        {
            // Uses reflection to reach the FutureCriteriaBatch property, public or not, on the
            // session implementation's type, then sets it to null on Session to discard queued
            // future criteria.
            Sync.Write(() =>
            {
                var futureCriteriaBatch = Session.GetSessionImplementation().GetType().GetProperty("FutureCriteriaBatch", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty);
                futureCriteriaBatch.SetValue(Session, null, null);
            });
        }

        public void CacheVerionIncrementedEntity(VersionedEntity entity)
        {
            // Null entities are ignored; each added entity has its version lowered by one in the
            // next RecoverFlush.
            if (entity != null)
            {
                var interceptor = ExtractSessionInterceptor();
                interceptor.VersionedEntities.Add(entity);
            }
        }

        public void Dispose()
        {
            // Standard dispose pattern; there is no finalizer work, so finalization is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // A NullReferenceException from disposing the session is logged and swallowed,
                    // while other NHibernate errors are rethrown as RepositoryAccessException.
                    Session.Dispose();
                }
                catch (NullReferenceException e)
                {
                    Logger.GetAssemblyLogger<SessionManager>().LogInfo("Disposing session that probably have had RepositoryTimeoutException. Ignoring exception {0}", e);
                }
                catch (HibernateException e)
                {
                    throw new RepositoryAccessException(Resources.TransactionCommitError, e);
                }
            }
        }

        private DefaultInterceptor ExtractSessionInterceptor()
        {
            // The as-cast yields null unless the session was opened with a DefaultInterceptor, and
            // every flush-bookkeeping method here dereferences the result.
            var factory = Session.GetSessionImplementation().Interceptor as DefaultInterceptor;
            return factory;
        }
    }
}
