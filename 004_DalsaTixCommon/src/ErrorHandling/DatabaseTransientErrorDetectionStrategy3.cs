using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Database retry detection strategy that also treats SQL error 2601 as transient.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "This class is used for internal purpose only and is not intended for customer usage")]
    [SecuritySafeCritical]
    internal class DatabaseTransientErrorDetectionStrategy3 : DatabaseTransientErrorDetectionStrategy2
    {
        /// <summary>
        /// Determines whether the specified exception represents a transient failure that can be compensated by a retry.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns>
        ///   <see langword="true"/> if the specified exception is considered as transient; otherwise, <see langword="false"/>.
        /// </returns>
        [SecuritySafeCritical]
        public override bool IsTransient(Exception ex)
        {
            // The base rules decide first, and this override can only turn a false into true,
            // never the other way.
            bool isTransient = base.IsTransient(ex);
            if (!isTransient && ex != null)
            {
                // CheckForSqlException is used here so a SqlException can still be found when it
                // is not the exception passed in directly.
                SqlException sqlException = CheckForSqlException(ex);
                if (sqlException != null && sqlException.Errors != null)
                {
                    foreach (SqlError error in sqlException.Errors)
                    {
                        // A single matching error anywhere in the collection is enough, whatever
                        // the other errors in it are.
                        if (error.Number == 2601)
                        {
                            isTransient = true;
                            break;
                        }
                    }
                }
            }

            return isTransient;
        }
    }
}
