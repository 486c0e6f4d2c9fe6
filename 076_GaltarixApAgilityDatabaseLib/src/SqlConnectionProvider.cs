using System;
using System.Data.SqlClient;

namespace Galtarix.ApAgility.DatabaseLib
{
    /// <summary>
    /// Provides database connection.
    /// </summary>
    public class SqlConnectionProvider
    {
        /// <summary>
        /// The connection string.
        /// </summary>
        private readonly string connectionString;

        /// <summary>
        /// The external connection.
        /// </summary>
        private readonly SqlConnection externalConnection;

        /// <summary>
        /// The scoped connection.
        /// </summary>
        private SqlConnection scopedConnection;

        /// <summary>
        /// The nesting scope level.
        /// </summary>
        private int scopeLevel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlConnectionProvider"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public SqlConnectionProvider(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlConnectionProvider"/> class.
        /// </summary>
        /// <param name="externalConnection">The external connection.</param>
        public SqlConnectionProvider(SqlConnection externalConnection)
        {
            this.externalConnection = externalConnection;
        }

        /// <summary>
        /// Creates the connection.
        /// </summary>
        /// <returns>The <see cref="SqlConnectionWrapper"/> object.</returns>
        public SqlConnectionWrapper CreateConnection()
        {
            // An external connection always wins; otherwise the connection already open in the
            // current scope is reused.
            SqlConnection result = externalConnection ?? scopedConnection;
            if (result == null)
            {
                result = CreateConnectionObject(connectionString);
                // Inside a scope the new connection is kept so nested calls in that scope share it
                // until the outermost scope exits.
                if (scopeLevel > 0)
                {
                    scopedConnection = result;
                }
            }

            // The wrapper disposes the connection only when it was made outside any scope and is
            // not external; scoped and external connections outlive the wrapper.
            return new SqlConnectionWrapper(result, externalConnection == null && scopeLevel == 0);
        }

        /// <summary>
        /// Creates a new connection.
        /// </summary>
        /// <returns>The <see cref="SqlConnectionWrapper"/> object.</returns>
        public SqlConnectionWrapper CreateNewConnection()
        {
            // Always opens a separate connection owned by the wrapper, even inside a scope; with
            // only an external connection that connection is cloned, keeping its credentials.
            if (connectionString != null)
            {
                return new SqlConnectionWrapper(CreateConnectionObject(connectionString), true);
            }

            SqlConnection result = (SqlConnection)((ICloneable)externalConnection).Clone();
            try
            {
                result.Open();
            }
            catch (SqlException)
            {
                result.Dispose();
                throw;
            }

            return new SqlConnectionWrapper(result, true);
        }

        /// <summary>
        /// Enters a new connection scope.
        /// </summary>
        public void EnterScope()
        {
            // Scopes nest by counting; only the outermost exit releases the shared connection.
            scopeLevel++;
        }

        /// <summary>
        /// Exits the connection scope.
        /// </summary>
        public void ExitScope()
        {
            // More exits than entries means scopes were not paired.
            if (scopeLevel == 0)
            {
                throw new InvalidOperationException();
            }

            scopeLevel--;
            // Dropping the reference matters, so the next scope opens a fresh connection instead
            // of reusing a disposed one.
            if (scopeLevel == 0 && scopedConnection != null)
            {
                scopedConnection.Dispose();
                scopedConnection = null;
            }
        }

        /// <summary>
        /// Creates and opens the connection object.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        /// <returns>An instance of <see cref="SqlConnection"/>.</returns>
        /// <remarks>Don't forget to dispose the connection after use.</remarks>
        private SqlConnection CreateConnectionObject(string connectionString)
        {
            SqlConnection result = null;
            try
            {
                result = new SqlConnection(connectionString);
                // The connection is returned already open; callers never call Open themselves.
                result.Open();
            }
            catch (SqlException)
            {
                // Only SqlException is caught here; other exceptions from construction or Open
                // leave the object undisposed.
                result?.Dispose();
                throw;
            }

            return result;
        }
    }
}
