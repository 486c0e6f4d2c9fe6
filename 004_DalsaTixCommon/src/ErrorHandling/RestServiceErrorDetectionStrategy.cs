using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using System.Net;
using System.ServiceModel;
using System;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Detects if an exception is a transient error for a rest service.
    /// </summary>
    public class RestServiceErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        #region ITransientErrorDetectionStrategy Members

        /// <summary>
        /// Determines whether the specified exception represents a transient failure that can be
        /// compensated by a retry.
        /// </summary>
        /// <param name="ex">The exception object to be verified.</param>
        /// <returns>True if the specified exception is considered as transient, otherwise false.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
        public virtual bool IsTransient(Exception ex)
        {
            // A null exception is treated as not transient, so the retry policy gives up rather
            // than retrying.
            if (ex == null) 
                return false;

            // Only WebException is inspected. Any other exception type, including WCF
            // communication faults, falls through to the non-transient result.
            var WebEx = ex as WebException;

            if (WebEx != null)
            {
                // Listed statuses are failures to reach or keep a connection, where a later
                // attempt may succeed. Statuses not listed, such as ProtocolError for an HTTP
                // error response, fall through and are not retried.
                switch (WebEx.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.Timeout:
                    case WebExceptionStatus.ConnectionClosed:
                        return true;
                }
            }

            // Any other status is treated as permanent, so a retry policy stops at the first such
            // failure.
            return false;
        }

        #endregion
    }
}
