/*
 * Keeps every entity as a row of one DordalixObject table holding type, id and JSON body, and
 * offers load, save and delete by type and id. The single instance is built on first use from the
 * configured connection string, and it creates the table when a probe query fails. Each call opens
 * and closes its own connection unless the calling thread has begun a transaction. In that case
 * Open hands out a wrapper around the thread's connection, whose commands join the transaction and
 * whose Close does nothing. BeginTransaction and EndTransaction must be paired on one thread, and
 * only the outermost pair commits or rolls back.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace Galtarix.DORDALIX.DataStorage.Database
{
    /// <summary>
    /// The DORDALIX database, reached through the "DORDALIX" connection string and its provider
    /// (System.Data.SqlClient when none is named). Every entity is one row of the DordalixObject
    /// table: its type, its id and its body (JSON).
    /// </summary>
    public class DordalixDatabase
    {
        public const string ConnectionStringName = "DORDALIX";

        /// <summary>
        /// Guards creation of the single instance so that two threads cannot both build it and run
        /// EnsureTable.
        /// </summary>
        private static readonly object InitLock = new object();
        private static DordalixDatabase _instance;

        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;

        /// <summary>
        /// ThreadStatic gives each thread its own transaction connection, transaction and depth, so
        /// a transaction begun on one thread is not seen by the others.
        /// </summary>
        [ThreadStatic]
        private static DbConnection _transactionConnection;

        [ThreadStatic]
        private static DbTransaction _transaction;

        [ThreadStatic]
        private static int _transactionDepth;

        private DordalixDatabase(ConnectionStringSettings settings)
        {
            // An empty provider name falls back to the SqlClient provider.
            _factory = DbProviderFactories.GetFactory(string.IsNullOrEmpty(settings.ProviderName) ? "System.Data.SqlClient" : settings.ProviderName);
            _connectionString = settings.ConnectionString;
            EnsureTable();
        }

        public static DordalixDatabase Instance
        {
            get
            {
                // Every access takes the lock, even after creation. A missing connection string
                // throws on each access and leaves no instance.
                lock (InitLock)
                {
                    if (_instance == null)
                    {
                        var settings = ConfigurationManager.ConnectionStrings[ConnectionStringName];
                        if (settings == null)
                        {
                            throw new ConfigurationErrorsException("The connection string '" + ConnectionStringName + "' is not configured.");
                        }

                        _instance = new DordalixDatabase(settings);
                    }

                    return _instance;
                }
            }
        }

        private DbConnection OpenConnection()
        {
            var connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionString;
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The connection of the thread's open transaction (kept open until it ends), else a new
        /// connection that the caller disposes.
        /// </summary>
        private DbConnection Open()
        {
            // The test is on _transaction, which is set only between the outermost
            // BeginTransaction and its matching EndTransaction.
            return _transaction != null ? new SharedConnection(_transactionConnection) : OpenConnection();
        }

        /// <summary>
        /// Starts a transaction on this thread; nested calls join the outermost one, which alone
        /// commits or rolls back.
        /// </summary>
        public void BeginTransaction()
        {
            // The depth counts nesting: the first call opens the connection and the transaction,
            // and later calls only raise the count.
            if (_transactionDepth++ == 0)
            {
                _transactionConnection = OpenConnection();
                _transaction = _transactionConnection.BeginTransaction();
            }
        }

        public void EndTransaction(bool commit)
        {
            // An End with no open transaction is ignored, and inner Ends only lower the count, so
            // their commit flag has no effect. For example, Begin, Begin, End(false), End(true)
            // commits.
            if (_transactionDepth == 0 || --_transactionDepth > 0)
            {
                return;
            }

            try
            {
                if (commit)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Rollback();
                }
            }
            finally
            {
                // Cleanup runs even when Commit or Rollback throws, so the thread can begin a new
                // transaction afterwards.
                _transaction.Dispose();
                _transactionConnection.Dispose();
                _transaction = null;
                _transactionConnection = null;
            }
        }

        /// <summary>
        /// The thread's transaction connection, which stays open when a command's using block ends.
        /// </summary>
        private sealed class SharedConnection : DbConnection
        {
            private readonly DbConnection _inner;

            public SharedConnection(DbConnection inner)
            {
                _inner = inner;
            }

            public override string ConnectionString { get { return _inner.ConnectionString; } set { } }
            public override string Database { get { return _inner.Database; } }
            public override string DataSource { get { return _inner.DataSource; } }
            public override string ServerVersion { get { return _inner.ServerVersion; } }
            public override ConnectionState State { get { return _inner.State; } }
            public override void ChangeDatabase(string databaseName) { _inner.ChangeDatabase(databaseName); }
            /// <summary>
            /// Close and Open do nothing, and nothing in the wrapper closes the inner connection,
            /// so a command's using block leaves the transaction connection open for the next call.
            /// </summary>
            public override void Close() { }
            public override void Open() { }
            /// <summary>
            /// Asking the wrapper for a transaction returns the thread's existing one instead of
            /// starting another.
            /// </summary>
            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return _transaction; }

            protected override DbCommand CreateDbCommand()
            {
                var command = _inner.CreateCommand();
                // Each command is enlisted in the thread's transaction; SqlClient refuses to run a
                // command without it on a connection that has a pending local transaction.
                command.Transaction = _transaction;
                return command;
            }
        }

        private static DbCommand Command(DbConnection connection, string sql, params object[] namesAndValues)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = (string)namesAndValues[i];
                parameter.Value = namesAndValues[i + 1] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }

            return command;
        }

        private void EnsureTable()
        {
            using (var connection = Open())
            {
                try
                {
                    // The WHERE 1 = 0 probe returns no rows and only checks that the table exists.
                    // Any DbException is taken to mean the table is absent, and it is created.
                    using (var probe = Command(connection, "SELECT COUNT(*) FROM DordalixObject WHERE 1 = 0"))
                    {
                        probe.ExecuteScalar();
                        return;
                    }
                }
                catch (DbException)
                {
                }

                // The primary key on type and id allows one row per entity, which Save relies on
                // when it updates in place.
                using (var create = Command(connection, "CREATE TABLE DordalixObject (ObjectType VARCHAR(200) NOT NULL, ObjectID VARCHAR(400) NOT NULL, Body TEXT, PRIMARY KEY (ObjectType, ObjectID))"))
                {
                    create.ExecuteNonQuery();
                }
            }
        }

        public IList<string> LoadAll(string objectType)
        {
            var result = new List<string>();
            using (var connection = Open())
            using (var command = Command(connection, "SELECT Body FROM DordalixObject WHERE ObjectType = @type", "@type", objectType))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(reader.GetString(0));
                }
            }

            return result;
        }

        public string Load(string objectType, string objectId)
        {
            using (var connection = Open())
            using (var command = Command(connection, "SELECT Body FROM DordalixObject WHERE ObjectType = @type AND ObjectID = @id", "@type", objectType, "@id", objectId))
            {
                var body = command.ExecuteScalar();
                // ExecuteScalar yields null when no row matches and DBNull when the row's body is
                // NULL; both are returned as null.
                return body == null || body is DBNull ? null : (string)body;
            }
        }

        public void Save(string objectType, string objectId, string body)
        {
            using (var connection = Open())
            {
                using (var update = Command(connection, "UPDATE DordalixObject SET Body = @body WHERE ObjectType = @type AND ObjectID = @id", "@body", body, "@type", objectType, "@id", objectId))
                {
                    // The update runs first, and a new row is inserted only when no row was
                    // changed, so Save both creates and replaces.
                    if (update.ExecuteNonQuery() > 0)
                    {
                        return;
                    }
                }

                using (var insert = Command(connection, "INSERT INTO DordalixObject (ObjectType, ObjectID, Body) VALUES (@type, @id, @body)", "@type", objectType, "@id", objectId, "@body", body))
                {
                    insert.ExecuteNonQuery();
                }
            }
        }

        public bool Delete(string objectType, string objectId)
        {
            using (var connection = Open())
            using (var command = Command(connection, "DELETE FROM DordalixObject WHERE ObjectType = @type AND ObjectID = @id", "@type", objectType, "@id", objectId))
            {
                // Returns true only when a row was removed; a missing entity gives false.
                return command.ExecuteNonQuery() > 0;
            }
        }
    }
}
