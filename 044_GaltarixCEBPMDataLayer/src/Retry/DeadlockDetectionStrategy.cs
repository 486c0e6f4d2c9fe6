using System;
using System.Data.SqlClient;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.Data;

namespace Galtarix.CEBPM.DataLayer.Retry
{
    // see https://msdn.microsoft.com/en-us/library/bb399359.aspx
    // error codes
    internal class DeadlockDetectionStrategy : ITransientErrorDetectionStrategy
    {
        /// <summary>
        /// A SqlException is judged only by its error numbers and is never unwrapped. Other
        /// exception types are matched by type and otherwise followed down their InnerException
        /// chain.
        /// </summary>
        public virtual Boolean IsTransient(Exception ex)
        {
            if (ex != null)
            {
                var sqlException = ex as SqlException;

                if (sqlException != null)
                {
                    // Any single matching error among those the exception carries makes the whole
                    // exception transient.
                    foreach (SqlError sqlError in sqlException.Errors)
                    {
                        switch (sqlError.Number)
                        {
                            case 1205:
                            case 0:
                            case -2:
                            case 2:
                            case 64:
                            case 20:
                            case 53: //-- Named pipe: Could not open a connection to SQL Server
                            case 233: //-- Connection initialization error
                            case 109: //-- Msg 109: Transport-level error
                            case 1326: //-- Cannot open server requested by the login. The login failed.
                            case 10053:
                            case 10054:
                            case 10060:
                            case 40197: //-- The service has encountered an error processing the request. Please try again. Error code %d
                            case 40613: //-- Database not currently available
                            case 1396:
                            case 18456: // Login failed for user
                            case 40143: // The connection has been closed by the server.
                            // Also retried while the database is briefly unavailable just after a
                            // transaction commit.
                            case 4060: // Cannot open database, eg. if database is in "Updating" state after committing a transaction
                                return true;
                            case 40501:
                                // For throttling, the decoded throttling mode and condition are
                                // stored in the exception's Data dictionary under their type
                                // names, so handlers further up can inspect why the request was
                                // throttled.
                                var throttleCondition = ThrottlingCondition.FromError(sqlError);
                                sqlException.Data[throttleCondition.ThrottlingMode.GetType().Name] = throttleCondition.ThrottlingMode.ToString();
                                sqlException.Data[throttleCondition.GetType().Name] = throttleCondition;
                                return true;
                        }
                    }
                }
                else
                {
                    // if we got a timeout that indicates request timed out but didn't necessarily roll back the transaction
                    // so retry the operation again
                    if (ex is TimeoutException)
                    {
                        return true;
                    }

                    // if this ends up being a deadlock the SqlException will be set as the inner exception of this TransactionPromotionException
                    // and will get detected as a transient error and the transaction retried
                    if (ex is System.Transactions.TransactionPromotionException)
                    {
                        return true;
                    }

                    // the transaction manager throws a TransactionInDoubtException when a deadlock occurs
                    if (ex is System.Transactions.TransactionInDoubtException)
                    {
                        return true;
                    }

                    if (ex is RepositoryTimeoutException)
                    {
                        return true;
                    }

                    // Unwrapping happens only after none of the known wrapper types matched.
                    if (ex.InnerException != null)
                    {
                        return IsTransient(ex.InnerException);
                    }
                }
            }

            return false;
        }
    }
}
