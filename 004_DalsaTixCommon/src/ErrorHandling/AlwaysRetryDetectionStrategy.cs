using System;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Retry detection strategy that treats every exception as transient.
    /// </summary>
    public class AlwaysRetryDetectionStrategy : ITransientErrorDetectionStrategy
    {
        /// <summary>
        /// Determines whether the specified exception represents a transient failure that can be compensated by a retry.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns>Always <see langword="true"/>.</returns>
        public virtual bool IsTransient(Exception ex)
        {
            // No exception ever stops the retries early, so the policy's retry count alone limits
            // how long a failing call repeats.
            return true;
        }
    }
}
