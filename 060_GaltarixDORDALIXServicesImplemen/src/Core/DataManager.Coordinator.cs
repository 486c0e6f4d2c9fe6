using System;
using Galtarix.DORDALIX.DataStorage.Database;

namespace Galtarix.DORDALIX.DataManager.Coordinator
{
    /// <summary>
    /// A unit of work over the DORDALIX database: what the DAOs write inside it is kept only when
    /// it is committed; disposing it uncommitted rolls the work back.
    /// </summary>
    public interface ITransactionContext : IDisposable
    {
        void Commit();
        void Rollback();

        /// <summary>
        /// Sends pending writes to the database (they are sent as they happen).
        /// </summary>
        void Flush();
    }

    public static class TransactionContextFactory
    {
        public static ITransactionContext CreateTransactionContext()
        {
            return new TransactionContext();
        }

        private sealed class TransactionContext : ITransactionContext
        {
            private bool _ended;

            public TransactionContext()
            {
                DordalixDatabase.Instance.BeginTransaction();
            }

            private void End(bool commit)
            {
                if (!_ended)
                {
                    _ended = true;
                    DordalixDatabase.Instance.EndTransaction(commit);
                }
            }

            public void Commit()
            {
                End(true);
            }

            public void Rollback()
            {
                End(false);
            }

            public void Flush()
            {
            }

            public void Dispose()
            {
                End(false);
            }
        }
    }
}
