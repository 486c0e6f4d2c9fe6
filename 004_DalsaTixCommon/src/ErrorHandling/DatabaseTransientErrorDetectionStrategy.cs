using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Transactions;
using Microsoft.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.Data;
using System.Security;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Iterprets the various instesnces when an SQL should be re try
    /// </summary>
    [SecuritySafeCritical]
    class DatabaseTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        /// <summary>
        /// Kept as documentation of network library error codes; the switch below matches raw
        /// numbers directly.
        /// </summary>
        private enum ProcessNetLibErrorCode
        {
            // Handled Win32 errors
            // These are error codes that are mapped to Win32
            // errors with specific handling for legacy support

            // Out of memory
            InsufficientMemory = 1,

            // Access to the requested resource was denied.
            AccessDenied = 2,

            // Connection handshake failed because there is already an outstanding 
            // connection request for this connection.
            ConnectionBusy = 3,

            // Message indicating a fatal error - no information, no exception throw
            // and no connection (read and write thread exited) - alternatively a transaction has deadlocked
            ConnectionBroken = 4,

            // The number of active connections is equal to the maximum allowable number of 
            // connections
            ConnectionLimit = 5,

            // The server was not found or was not accessible.
            ServerNotFound = 6,

            // The network cannot be accessed or is not functioning correctly.
            NetworkNotFound = 7,

            // There are too many processes on the workstation. Resources could not be allocated to create 
            // a new connection.
            InsufficientResources = 8,

            // The network BIOS command limit has been reached.
            NetworkBusy = 9,

            // A network-specific error occurred while establishing a connection to SQL Server. 
            // The server was found, but a connection could not be established.
            NetworkAccessDenied = 10,

            // The network driver on this workstation reported a general error. Possible 
            // causes include the following conditions: the SQL Server name cannot be found or does not 
            // exist, access to the SQL Server is denied because you do not have access to a SQL Server, 
            // if a remote connection was made, remote access to SQL Server is not enabled, the network 
            // transport cannot establish a connection.
            GeneralError = 11,

            // This error code represents the (rarely occurring) 'function sequencing error' 
            // condition - it should never be visible to the user. If it is visible, then it is an error 
            // in the code and needs to be reported as such.
            IncorrectMode = 12,

            // The server name is not found or not accessible.
            NameNotFound = 13,

            // The connection handle is not valid.
            InvalidConnection = 14,

            // The read, write or reset operation was not completed because either the wait period 
            // for the completion of an asynchronous operation has timed out or no data is available.
            ReadWriteError = 15,

            // The maximum number of files that can be open has been exceeded.
            TooManyHandles = 16,

            // A general network error has occurred, but the specific error cannot be identified.
            ServerError = 17,

            // An SSL error has occurred, but the specific error could not be identified.
            SSLError = 18,

            // An encryption error has occurred, but the specific error could not be identified.
            EncryptionError = 19,

            // Data Encryption is not a supported by the server.
            EncryptionNotSupported = 20,

            /////////////////////////////////////////////////////////////////////////////////
            //                                                                             //
            // SNI specific errors - these are errors unique to SNI                        //
            //                                                                             //
            /////////////////////////////////////////////////////////////////////////////////

            // An unknown error has forced the SNI_Error class to be used
            Unknown = -1,

            // A timeout has occurred. Only used for write.
            // Timeouts do not map cleanly to Win32.
            Timeout = -2,

            // Zero bytes was indicated available by the native network layer.
            // Windows two byte issue not mapped to Win32.
            ZeroBytes = -3
        }
        /// <summary>
        /// Matched against the HRESULT of an InvalidOperationException. The same code is also
        /// raised for lock waits, not only COM timeouts.
        /// </summary>
        private const int ComTimeoutExpiredError = -2146233079; // 0x80131509 COR_E_INVALIDOPERATION

        /// <summary>
        /// Determines whether the exception is transient.
        /// </summary>
        /// <param name="ex">The current exception.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs to be investigated")]
        [SecuritySafeCritical]
        public virtual bool IsTransient(Exception ex)
        {
            if (ex != null)
            {
                // The SqlException may be nested anywhere in the inner-exception chain, as happens
                // when Entity Framework or other wrappers surround it.
                SqlException sqlException = CheckForSqlException(ex);
                if (sqlException != null && sqlException.Errors != null)
                {
                    // One retryable error anywhere in the collection makes the whole exception
                    // transient; later errors are not examined once a match is found.
                    foreach (SqlError err in sqlException.Errors)
                    {
                        switch (err.Number)
                        {
                            // Enterprise Library 5.0 version 2 (including Transient Fault Handling Application Block)
                            // Source: https://github.com/mspnp/enterprise-library/blob/EntLib_5.0_V2/src/TransientFaultHandling/Data/SqlAzure/SqlDatabaseTransientErrorDetectionStrategy.cs 

                            // SQL Error Code: 64
                            // A connection was successfully established with the server, but then an 
                            // error occurred during the login process.
                            case 64:
                                // SQL Error Code: 233
                                // The client was unable to establish a connection because of an error during 
                                // connection initialization process before login.Possible causes include the 
                                // following: the client tried to connect to an unsupported version of SQL Server; 
                                // the server was too busy to accept new connections; or there was a resource 
                                // limitation (insufficient memory or maximum allowed users) on the server.
                                case 233:
                                // SQL Error Code: -2
                                // Timeout expired.  The timeout period elapsed prior to 
                                // completion of the operation or the server is not responding.
                                case -2:
                                // SQL Error Code: 0
                                case 0:
                                // SQL Error Code: 2
                                // The login could not initialize authentication
                                case 2:
                                // SQL Error Code: 20
                                // The instance of SQL Server you attempted to connect to does not support 
                                // encryption.
                                case 20:
                                // SQL Error Code: 53
                                // Named Pipes Provider, error: 40 - Could not open a connection to SQL Server
                                case 53:
                                // SQL Error Code: 109
                                case 109:
                                // SQL Error Code: 121
                                // The semaphore timeout period has expired
                                case 121:
                                // SQL Error Code: 258
                                // The request failed to run because it exceeded the maximum 
                                // connection limit for this user.
                                case 258:
                                // SQL Error Code: 1205
                                // Deadlock
                                // Note: This has always existed in the block.
                                case 1205:

                                // Enterprise Library 6.0 (including Transient Fault Handling Application Block)

                                // Source: http://msdn.microsoft.com/en-us/library/dn440719(v=pandp.60).aspx

                                // SQL Error Code: 10053 - hrConnectAbort
                                // A connection was successfully established with the server, but then an 
                                // error occurred during the login process.
                                case 10053:
                                // SQL Error Code: 10054 - hrConnectionReset
                                // The client was unable to establish a connection because of an error during 
                                // connection initialization process before login.
                                case 10054:
                                // SQL Error Code: 10060 - hrConnectionTimeOut
                                // The connection's connect/login timeout elapsed before we received a reply
                                case 10060:
                                // SQL Error Code: 40143 - Service has encountered an error processing your request.
                                case 40143:
                                // SQL Error Code: 40197 - Service has encountered an error processing your request.
                                case 40197:
                                // SQL Error Code: 40613 - "Database 'X' on server 'Y' is not currently available. Please retry the connection later. 
                                // If the problem persists, contact customer support, and provide them the session tracing ID of 'Z'."
                                case 40613:
                                // SQL Error Code: 4060 - Cannot open database requested by the login. 
                                // The login failed.Login failed for user '%.*ls'
                                case 4060:
                                // SQL Error Code: 1326 - native mssql error code that indicates login failed.
                                case 1326:
                                // SQL Error Code: 1396 - native mssql error code that indicates login timeout.
                                case 1396:
                                // SQL Error Code: 18456 - Login failed.
                                case 18456:
                                    // All codes above fall through to here: connection, login,
                                    // timeout, deadlock and service-availability failures are
                                    // retried.
                                    return true;
                                // Throttling is retried too, but first it records the throttling
                                // details on the exception for callers to read.
                                case 40501:
                                    // SQL Error Code: 40501 - Throttling errors
                                    // Note: Unlike the other cases in this switch, this case needs to raise an extra argument
                                    //       which is captured by the caller and communicate it upwards...

                                    // Create a throttling condition and create named data elements in the SqlException object 
                                    // for the type and value of argument. This works because, for this error, the SQL 
                                    // error message has only one argument.
                                    ThrottlingCondition condition = ThrottlingCondition.FromError(err);
                                    // Keys are the type names, so a caller reads them back as
                                    // SqlException.Data["ThrottlingCondition"] plus the mode
                                    // type's name. A later throttling match overwrites earlier
                                    // values.
                                    sqlException.Data[condition.ThrottlingMode.GetType().Name] = condition.ThrottlingMode.ToString();
                                    sqlException.Data[condition.GetType().Name] = condition;
                                    // Notify caller that this a transient error.
                                    return true;
                                // An unmatched error lets the loop go on to the next error. If
                                // none match, the method falls through and returns false.
                                default:
                                    break;
                        }
                    }
                }
                else if (ex is TransactionException)
                {
                    // Note: This error case is sometimes returned by TransactionScope objects when we 
                    // cancel a transaction.
                    if (ex is TransactionAbortedException)
                        return true; //Retry
                    else if (ex.InnerException != null &&
                        (ex.InnerException is TimeoutException || ex.InnerException is TransactionAbortedException))
                        return true; //Retry
                }
                else if (ex is TimeoutException)
                {
                    // Any TimeoutException is retried, whatever its source.
                    return true; //Retry
                }
                else if (ex is InvalidOperationException)
                {
                    // Name remains COM Timeout but code is used by other causes such as waiting for a read lock
                    // to be released.
                    if (Marshal.GetHRForException(ex) == ComTimeoutExpiredError)
                        return true;
                }
                else if (ex is EntityException)
                {
                    // Only the inner exception decides the outcome. A null inner exception yields
                    // false through the null check at the top.
                    EntityException ee = (EntityException)ex;

                    // Note: Required behavior. We ignore the exception created by the ADO.NET layer
                    // since the specific error code isn't exposed by that library.
                    return IsTransient(ee.InnerException);
                }
            }

            return false; //Don't retry
        }

        /// <summary>
        /// Walks InnerException recursively until it finds a SqlException. It returns null when the
        /// chain ends without one.
        /// </summary>
        [SecuritySafeCritical]
        protected SqlException CheckForSqlException(Exception exception)
        {
            SqlException sqlException = exception as SqlException;
            if ((sqlException == null) && (exception != null))
            {
                sqlException = this.CheckForSqlException(exception.InnerException);
            }
            return sqlException;
        }
    }
}
