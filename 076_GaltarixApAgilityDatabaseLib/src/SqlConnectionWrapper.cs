using System;
using System.Data.SqlClient;

namespace Galtarix.ApAgility.DatabaseLib
{
    /// <summary>
    /// Wraps <see cref="SqlConnection"/> object and manages disposing.
    /// </summary>
    public class SqlConnectionWrapper : IDisposable
    {
        /// <summary>
        /// The <see cref="SqlConnection"/> object.
        /// </summary>
        private readonly SqlConnection connection;

        /// <summary>
        /// The flag that indicates whether wrapped connection object should dispose in the wrapper
        /// object is disposed.
        /// </summary>
        private readonly bool dispose;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlConnectionWrapper"/> class.
        /// </summary>
        /// <param name="connection">The <see cref="SqlConnection"/> connection.</param>
        /// <param name="dispose"><c>true</c> to dispose the connection object in the wrapper object
        /// is disposed, <c>false</c> to not dispose.</param>
        public SqlConnectionWrapper(SqlConnection connection, bool dispose)
        {
            // The wrapper never opens the connection; it receives one already open from the
            // provider.
            this.connection = connection;
            this.dispose = dispose;
        }

        /// <summary>
        /// Gets the <see cref="SqlConnection"/>.
        /// </summary>
        public SqlConnection Connection => connection;

        /// <summary>
        /// Disposed the wrapped <see cref="SqlConnection"/> object.
        /// </summary>
        public void Dispose()
        {
            // Shared scoped or external connections are passed with dispose false, so disposing
            // the wrapper leaves them open for other users.
            if (dispose)
            {
                connection.Dispose();
            }
        }
    }
}
