using System;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace Galtarix.CEBPM.DataLayer.Retry
{
    /// <summary>
    /// This strategy could be useful when we use System.Data.Linq.Binary for image saving.
    /// For instance on inserting small image Linq calls SQL Server command twice to create 
    /// image object and append data to it. 
    /// This way when we retry saving, sql server is throwing exceptions that regarding to
    /// insert into image table. So to prevent this all other exceptions than 2627, 2601 
    /// we ignore.
    /// </summary>
    internal class SqlBlobErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        /// <summary>
        /// These are SQL Server's primary key and unique index violation numbers, the only errors
        /// this strategy treats as retryable.
        /// </summary>
        private const Int32 KeyViolationError = 2627;
        private const Int32 UniqueViolationError = 2601;

        public Boolean IsTransient(Exception ex)
        {
            if (ex != null)
            {
                var sqlException = ex as SqlException;
                if (sqlException != null)
                {
                    // The check matches if any error in the collection has one of the two numbers,
                    // not just the first one.
                    return sqlException.Errors.OfType<SqlError>().Any(err => err.Number == KeyViolationError || err.Number == UniqueViolationError);
                }

                // Wrapper exceptions are unwrapped recursively until a SqlException or the end of
                // the chain is reached. A SqlException ends the search even when it does not
                // match.
                if (ex.InnerException != null)
                {
                    return IsTransient(ex.InnerException);
                }
            }

            return false;
        }
    }
}
