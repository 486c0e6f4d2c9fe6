using System;
using System.Threading.Tasks;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Custom RAG retry detection strategy.
    /// </summary>
    public class AIRagNoRetryOnTimeoutDetectionStrategy : ITransientErrorDetectionStrategy
    {
        /// <summary>
        /// Determines whether the specified exception represents a transient failure that can be compensated by a retry.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns>
        ///   <see langword="true"/> if the specified exception is considered as transient; otherwise, <see langword="false"/>.
        /// </returns>
        public bool IsTransient(Exception ex)
        {
            var tempEx = ex as UserException;
            if(tempEx != null)
            {
                // Only these error codes retry. A UserException with any other code fails on the
                // first try, and that includes a TaskCanceledException wrapped in one.
                return tempEx.ErrorCode == PlatformException.ErrorCodeTypes.GenerativeAITransientFailure ||
                       tempEx.ErrorCode == PlatformException.ErrorCodeTypes.GenerativeAIConnectionFailure ||
                       tempEx.ErrorCode == PlatformException.ErrorCodeTypes.HttpRequestException ||
                       tempEx.ErrorCode == PlatformException.ErrorCodeTypes.HttpConnectionFailure ||
                       tempEx.ErrorCode == PlatformException.ErrorCodeTypes.FAILED_TO_EXECUTE_WORKFLOW ||
                       tempEx.ErrorCode == PlatformException.ErrorCodeTypes.FAILED_TO_GENERATE_COMPLETION;
            }

            // Cancellation is not retried here, so a timed-out request fails on the first try,
            // as does any other exception that is not a UserException.
            return false;
        }
    }
}
