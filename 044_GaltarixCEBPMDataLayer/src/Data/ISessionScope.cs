using System;
using Galtarix.CEBPM.DataLayer.Domain;
using System.Transactions;

namespace Galtarix.CEBPM.DataLayer.Data
{
    /// <summary>
    /// Defines how repository sessions are opened.
    /// </summary>
    internal interface ISessionScope : IDisposable
    {
        /// <summary>
        /// Do with scope data if success commit data or else rollback
        /// </summary>
        /// <param name="action">action to do</param>
        void Transaction(Action<ITransactionScope> action);

        /// <summary>
        /// Do with scope data with specified isolation level.
        ///  If success commit data or else rollback
        /// </summary>
        /// <param name="action">action to do</param>
        /// <param name="level">isolation level</param>
        void Transaction(IsolationLevel level, Action<ITransactionScope> action);

        /// <summary>
        /// Do with scope data if success commit data or else rollback
        /// </summary>
        /// <param name="func">action that return some result</param>
        /// <typeparam name="T">type of result returned by function</typeparam>
        /// <returns>result of function execution</returns>
        T Transaction<T>(Func<ITransactionScope, T> func);

        /// <summary>
        /// Do with scope data if success commit data or else rollback
        /// </summary>
        /// <param name="func">action that return some result</param>
        /// <param name="level">isolation level</param>
        /// <typeparam name="T">type of result returned by function</typeparam>
        /// <returns>result of function execution</returns>
        T Transaction<T>(IsolationLevel level, Func<ITransactionScope, T> func);

        /// <summary>
        /// Do with scope data in read only mode(rollback after execution)
        /// </summary>
        /// <param name="func">action to execute</param>
        /// <typeparam name="T">type of result returned by function</typeparam>
        /// <returns>result of function execution</returns>
        T ReadOnlyStatement<T>(Func<ITransactionScope, T> func);

        /// <summary>
        /// Do with scope data in read only mode(rollback after execution)
        /// </summary>
        /// <param name="action">action to execute</param>
        void ReadOnlyStatement(Action<ITransactionScope> action);

        /// <summary>
        /// Put repository object to db
        /// </summary>
        /// <param name="obj">repository object</param>
        void Put(object obj);

        /// <summary>
        /// Flush repository object to db
        /// </summary>
        void Flush();

        /// <summary>
        /// Flush repository object to db in recover mode
        /// </summary>
        void RecoverFlush();

        /// <summary>
        /// Complete flush repository object to db
        /// </summary>
        void CompleteFlush();

        /// <summary>
        /// Evict repository object
        /// </summary>
        /// <param name="obj">repository object to evict</param>
        void Evict(object obj);

        /// <summary>
        /// Check if entity loaded as readonly
        /// </summary>
        /// <param name="obj">entity to check</param>
        /// <returns>true if readonly, otherwise false</returns>
        bool IsReadOnly(object obj);

        /// <summary>
        /// Removes all queries from batch.
        /// </summary>
        void ClearFutureCriteriaBatch();

        /// <summary>
        /// Caches the incremented version of the entity in session
        /// </summary>
        void CacheVerionIncrementedEntity(VersionedEntity entity);
    }
}
