using System;

namespace Galtarix.ApAgility.DatabaseLib
{
    /// <summary>
    /// Defines the scope block for connection object.
    /// </summary>
    public class SqlConnectionScope : IDisposable
    {
        /// <summary>
        /// The <see cref="SqlConnectionProvider"/> object.
        /// </summary>
        private readonly SqlConnectionProvider connectionProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlConnectionScope"/> class.
        /// </summary>
        /// <param name="connectionProvider">The <see cref="SqlConnectionProvider"/> object.</param>
        public SqlConnectionScope(SqlConnectionProvider connectionProvider)
        {
            this.connectionProvider = connectionProvider;
            // A null provider is allowed and makes the scope do nothing, so callers can always
            // wrap code in a using block.
            connectionProvider?.EnterScope();
        }

        /// <summary>
        /// Leaves the scope.
        /// </summary>
        public void Dispose()
        {
            // Must be disposed exactly once per construction; an extra dispose unbalances the
            // provider's count and can close a shared connection early.
            connectionProvider?.ExitScope();
        }
    }
}
