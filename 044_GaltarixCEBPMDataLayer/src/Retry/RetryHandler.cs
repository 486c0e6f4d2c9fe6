using System;
using System.Transactions;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Diagnostics;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Properties;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace Galtarix.CEBPM.DataLayer.Retry
{
    /// <summary>
    /// Runs database work under a retry policy, reopening or recovering the session between
    /// attempts so that a retry never reuses a broken session.
    /// </summary>
    internal class RetryHandler
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<RetryHandler>();

        private readonly RetryPolicy _retryPolicy;
        /// <summary>
        /// This is one shared static policy, and Default hands it out directly, so changing
        /// DefaultRetryPolicy affects every later caller of Default.
        /// </summary>
        private static RetryPolicy _defaultRetryPolicy = new RetryPolicy<DeadlockDetectionStrategy>(DefaultRetryStrategy);

        public RetryHandler()
            : this(new RetryPolicy<DeadlockDetectionStrategy>(DefaultRetryStrategy))
        {
        }

        public RetryHandler(RetryPolicy retryPolicy)
        {
            if (retryPolicy == null)
            {
                throw new ArgumentNullException("retryPolicy");
            }

            _retryPolicy = retryPolicy;
        }

        //create a new retry handler with the same strategy and its own retry logging
        public RetryHandler(RetryHandler retryHandler)
        {
            // Building a fresh RetryPolicy instead of sharing the instance keeps the Retrying
            // handler below from piling up on the shared default policy.
            _retryPolicy = new RetryPolicy(retryHandler.RetryPolicy.ErrorDetectionStrategy, retryHandler.RetryPolicy.RetryStrategy);

            // Logging goes through the Retrying event, which fires before each delay, so the final
            // failure is not logged here and is rethrown to the caller.
            _retryPolicy.Retrying += (sender, args) => { Logger.LogWarning("Iteration {0}. Retrying error {1}.", args.CurrentRetryCount, args.LastException); };
        }

        public static RetryHandler Default
        {
            // A new wrapper is created on every access, but it wraps the same shared policy object
            // and attaches no logging.
            get { return new RetryHandler(DefaultRetryPolicy); }
        }

        internal static RetryStrategy DefaultRetryStrategy
        {
            get { return RetryStrategy.DefaultProgressive; }
        }

        internal static RetryPolicy DefaultRetryPolicy
        {
            get
            {
                return _defaultRetryPolicy;
            }

            set
            {
                _defaultRetryPolicy = value;
            }
        }


        /// <summary>
        /// The retry policy for execution of transactional operations.
        /// </summary>
        /// <returns>The retry policy.</returns>
        internal RetryPolicy RetryPolicy
        {
            get { return _retryPolicy; }
        }

        /// <summary>
        /// Creates new session and executes a transaction, retries it if transient exception occurs.
        /// </summary>
        /// <typeparam name="T">Result type of transaction.</typeparam>
        /// <param name="repository">Repository that requires stateless operation execution.</param>
        /// <param name="transaction">The transaction to execute</param>
        /// <returns>result of the given transaction.</returns>
        public static T ExecuteStateless<T>(Repository repository, Func<ISessionScope, ITransactionScope, T> transaction)
        {
            return ExecuteStateless(repository, repository.IsolationLevel, transaction);
        }

        /// <summary>
        /// Creates new session and executes a transaction, retries it if transient exception occurs.
        /// </summary>
        /// <param name="repository">Repository that requires stateless operation execution.</param>
        /// <param name="transaction">The transaction to execute</param>
        public static void ExecuteStateless(Repository repository, Action<ISessionScope, ITransactionScope> transaction)
        {
            ExecuteStateless(repository, repository.IsolationLevel, transaction);
        }

        /// <summary>
        /// Creates new session, sets custom transaction's isolation level and executes a transaction, 
        /// retries it if transient exception occurs.
        /// </summary>
        /// <param name="repository">Repository that requires stateless operation execution.</param>
        /// <param name="isolationLevel">Custom isolation level for the transaction.</param>
        /// <param name="transaction">The transaction to execute</param>
        public static void ExecuteStateless(Repository repository, IsolationLevel isolationLevel, Action<ISessionScope, ITransactionScope> transaction)
        {
            // Each attempt opens and disposes its own session, so a retry after a transient error
            // starts on a fresh session with no leftover state from the failed one.
            repository.Retry.RetryPolicy.ExecuteAction(() =>
            {
                // We just access active session to reset it if transient
                // error will occur.
                using (var session = repository.SessionManager.OpenSession())
                {
                    // The whole transaction, including the caller's delegate, is re-run on every
                    // attempt, so the delegate must be safe to execute more than once.
                    session.Transaction(isolationLevel, scope => transaction(session, scope));
                }
            });
        }

        /// <summary>
        /// Creates new session, sets custom transaction's isolation level and executes a transaction,
        /// retries it if transient exception occurs.
        /// </summary>
        /// <typeparam name="T">Result type of transaction.</typeparam>
        /// <param name="repository">Repository that requires stateless operation execution.</param>
        /// <param name="isolationLevel">Custom isolation level for the transaction.</param>
        /// <param name="transaction">The transaction to execute</param>
        /// <returns>result of the given transaction.</returns>
        public static T ExecuteStateless<T>(Repository repository, IsolationLevel isolationLevel, Func<ISessionScope, ITransactionScope, T> transaction)
        {
            return repository.Retry.RetryPolicy.ExecuteAction(() =>
            {
                using (var session = repository.SessionManager.OpenSession())
                {
                    return session.Transaction(isolationLevel, scope => transaction(session, scope));
                }
            });
        }

        /// <summary>
        /// Creates new session and executes a read-only operation, retries it if transient exception occurs.
        /// </summary>
        /// <typeparam name="T">Result type of transaction.</typeparam>
        /// <param name="repository">Repository that requires stateless operation execution.</param>
        /// <param name="transaction">The transaction to execute</param>
        /// <returns>result of the given readOnly transaction.</returns>
        public static T ExecuteTransactionless<T>(Repository repository, Func<ISessionScope, ITransactionScope, T> transaction)
        {
            return repository.Retry.RetryPolicy.ExecuteAction(() =>
            {
                // We just access active session to reset it if transient
                // error will occur.
                using (var session = repository.SessionManager.OpenSession())
                {
                    return session.ReadOnlyStatement(scope => transaction(session, scope));
                }
            });
        }

        /// <summary>
        /// Creates new session and executes a read-only operation, retries it if transient exception occurs.
        /// </summary>
        /// <param name="repository">Repository that requires stateless operation execution.</param>
        /// <param name="transaction">The read-only operation to execute</param>
        public static void ExecuteTransactionless(Repository repository, Action<ISessionScope, ITransactionScope> transaction)
        {
            repository.Retry.RetryPolicy.ExecuteAction(() =>
            {
                // We just access active session to reset it if transient
                // error will occur.
                using (var session = repository.SessionManager.OpenSession())
                {
                    session.ReadOnlyStatement(scope => transaction(session, scope));
                }
            });
        }

        // re-execute the query if it fails due to a transient issue (like deadlock)
        // Clear any criteria that may have been 'batched' 
        // If you don't clear the 'batch' the criteria on the next retry will be trying to get added to the previous batch that failed
        // with the same key, and NH will throw an exception: "Illegal attempt to associate a collection with two open sessions"
        // 
        //      At System.Collections.Generic.Dictionary`2.Insert(TKey key, TValue value, Boolean add)
        //      At System.Collections.Generic.Dictionary`2.set_Item(TKey key, TValue value)
        //      At NHibernate.Impl.SessionImpl.BatchFetchQueue.AddBatchLoadableEntityKey(EntityKey key)
        //      At NHibernate.Loader.Loader.LoadEntity(ISessionImplementor session, Object id, IType identifierType, Object optionalObject, String optionalEntityName, Object optionalIdentifier, IEntityPersister persister, LockMode lockMode, Boolean attemptLoadByUniqueKey, Boolean checkDeleted)
        //      At NHibernate.Loader.Loader.LoadEntity(ISessionImplementor session, Object id, IType identifierType, Object obj, String entityName, Object optionalIdentifier, IEntityPersister persister, LockMode lockMode)
        //      At NHibernate.Loader.Loader.ProcessResultSet(IDbCommand st, ISessionImplementor session, QueryParameters queryParameters, IPersistenceContext persistenceContext, HashedSet`1 subselectResultKeys, IList hydratedObjects)
        public void ExecuteQuery(ISessionScope session, Action<ISessionScope, ITransactionScope> transaction)
        {
            // The session is supplied by the caller and is not recreated between attempts, so the
            // batch-clearing below is the only state reset a retry gets.
            RetryPolicy.ExecuteAction(delegate()
            {
                session.ReadOnlyStatement((transactionScope) =>
                {
                    try
                    {
                        transaction(session, transactionScope);
                    }
                    catch (Exception)
                    {
                        // The batch is cleared for every exception, not only transient ones, and
                        // the original exception is rethrown with its stack intact so the policy
                        // can classify it.
                        session.ClearFutureCriteriaBatch();
                        throw;
                    }
                });
            });
        }

        /// <summary>
        /// Opens a session, and executes operations that change DB.
        /// If a transient error is returned from the operation, the operation is re-executed.
        /// </summary>
        /// <typeparam name="T">Operation result type.</typeparam>
        /// <param name="isolationLevel">A transaction isolation level.</param>
        /// <param name="session">An existing session scope.</param>
        /// <param name="transaction">Operation that is executed within a session and transaction scopes.</param>
        /// <param name="recoverSessionAction">Action that recovers session in the case of a transient exception.</param>
        /// <returns>An operation result.</returns>
        public T Execute<T>(IsolationLevel isolationLevel, ISessionScope session, Func<ISessionScope, ITransactionScope, T> transaction, Func<ISessionScope> recoverSessionAction)
        {
            return Execute(isolationLevel, session, transaction, recoverSessionAction, false);
        }

        /// <summary>
        /// Opens a session, and executes operations that change DB.
        /// If a transient error is returned from the operation, the operation is re-executed.
        /// </summary>
        /// <param name="isolationLevel">A transaction isolation level.</param>
        /// <param name="session">An existing session scope.</param>
        /// <param name="transaction">Operation that is executed within a session and transaction scopes.</param>
        /// <param name="recoverSessionAction">Action that recovers session in the case of a transient exception.</param>
        public void Execute(IsolationLevel isolationLevel, ISessionScope session, Action<ISessionScope, ITransactionScope> transaction, Func<ISessionScope> recoverSessionAction)
        {
            Execute(isolationLevel, session,
                delegate(ISessionScope s, ITransactionScope t)
                {
                    transaction(s, t);
                    // The returned value is a dummy that lets the void overload share the generic
                    // retry path.
                    return true;
                }, recoverSessionAction);
        }

        /// <summary>
        /// Opens a read-only session, and executes operations that doesn't change DB.
        /// If a transient error is returned from the operation, the operation is re-executed.
        /// </summary>
        /// <typeparam name="T">Operation result type.</typeparam>
        /// <param name="session">An existing read-only session scope.</param>
        /// <param name="action">Operation that is executed within a session and transaction scopes.</param>
        /// <param name="recoverSessionAction">Action that recovers session in the case of a transient exception.</param>
        /// <returns>An operation result.</returns>
        public T ExecuteReadonly<T>(ISessionScope session, Func<ISessionScope, ITransactionScope, T> action, Func<ISessionScope> recoverSessionAction)
        {
            // A read-only execution ignores the isolation level. ReadCommitted is passed only
            // because the parameter is required.
            return Execute(IsolationLevel.ReadCommitted, session, action, recoverSessionAction, true);
        }

        /// <summary>
        /// Opens a read-only session, and executes operations that doesn't change DB.
        /// If a transient error is returned from the operation, the operation is re-executed.
        /// </summary>
        /// <param name="session">An existing read-only session scope.</param>
        /// <param name="action">Operation that is executed within a session and transaction scopes.</param>
        /// <param name="recoverSessionAction">Action that recovers session in the case of a transient exception.</param>
        public void ExecuteReadonly(ISessionScope session, Action<ISessionScope, ITransactionScope> action, Func<ISessionScope> recoverSessionAction)
        {
            Execute<bool>(IsolationLevel.ReadCommitted, session,
                delegate(ISessionScope s, ITransactionScope t)
                {
                    action(s, t);
                    return true;
                }, recoverSessionAction, true);
        }

        /// <summary>
        /// Opens a session, and executes operations that change DB.
        /// If a transient error is returned from the operation, the operation is re-executed.
        /// </summary>
        /// <typeparam name="T">Operation result type.</typeparam>
        /// <param name="isolationLevel">A transaction isolation level.</param>
        /// <param name="session">An existing session scope.</param>
        /// <param name="transaction">Operation that is executed within a session and transaction scopes.</param>
        /// <param name="recoverSessionAction">Action that recovers session in the case of a transient exception.</param>
        /// <param name="transactionless">True to execute as a read-only statement without a transaction; otherwise false.</param>
        /// <returns>An operation result.</returns>
        private T Execute<T>(IsolationLevel isolationLevel, ISessionScope session, Func<ISessionScope, ITransactionScope, T> transaction, Func<ISessionScope> recoverSessionAction, Boolean transactionless)
        {
            // The wrapper gives every attempt a shared, replaceable reference, so a session
            // recovered in one attempt is the one used by the next.
            var wrapper = new Wrapper<ISessionScope>(session);
            return RetryPolicy.ExecuteAction(() =>
            {
                try
                {
                    // session can be closed by stored procedure, recover it
                    // if such situation occurs.
                    if (wrapper.Value == null)
                    {
                        wrapper.Value = recoverSessionAction();
                    }
                    // The lambdas read wrapper.Value at call time, so they always see the session
                    // used by the current attempt.
                    return transactionless ? wrapper.Value.ReadOnlyStatement(txScope => transaction(wrapper.Value, txScope)) : wrapper.Value.Transaction(isolationLevel, txScope => transaction(wrapper.Value, txScope));
                }
                catch (Exception ex)
                {
                    Logger.LogInfo("RetryHandler.Execute<T>: Transaction exception {0}", ex);
                    // Only transient errors replace the session. Any other error leaves the
                    // caller's session undisposed and is rethrown, which ends the retries.
                    if (wrapper.Value != null && RetryPolicy.ErrorDetectionStrategy.IsTransient(ex))
                    {
                        // It's possibly that session closed by stored procedure 
                        // so it should be recovered.
                        // Also for explicitly error handling we reset session using callback delegate.
                        wrapper.Value.Dispose();
                        try
                        {
                            wrapper.Value = recoverSessionAction();
                        }
                        catch (Exception ex2)
                        {
                            Logger.LogWarning("RetryHandler.Execute<T>: recoverSessionAction exception {0}", ex2);
                            // A recovery failure is swallowed so that the original transient
                            // exception drives the retry, and the null value makes the next
                            // attempt try recovery again.
                            wrapper.Value = null;
                        }
                    }
                    // Rethrowing hands the original exception to the policy, which decides whether
                    // another attempt happens.
                    throw;
                }
            });
        }

        private class Wrapper<T>
        {
            public Wrapper(T value)
            {
                Value = value;
            }

            public T Value { get; set; }
        }
    }
}
