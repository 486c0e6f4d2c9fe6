using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;


namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    ///     AsyncRetryHandler
    /// </summary>
    public class RetryHandlerAsync
    {
        #region ExecuteAction

        /// <summary>
        /// Executes the action under the retry policy for the given retry type.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="retryType"></param>
        /// <param name="maxRetryCount"></param>
        /// <returns></returns>
        public async Task ExecuteAction(Func<Task> action, RetryType retryType, short maxRetryCount)
        {
            // Passing null for both interval and increment leaves the policy timing to whatever
            // RetryHandler.SetupRetryPolicy chooses for this retry type and count.
            await ExecuteAction(action, retryType, maxRetryCount, null, null);
        }
        #endregion
        #region Helper methods

        /// <summary>
        ///     ExecuteAction
        /// </summary>
        /// <param name="action"></param>
        /// <param name="retryType"></param>
        /// <param name="maxRetryCount"></param>
        /// <returns></returns>
        private static async Task ExecuteAction(Func<Task> action, RetryType retryType, short maxRetryCount, TimeSpan? initialInterval, TimeSpan? increment)
        {
            // The argument is checked before the policy is built, so a null action fails at once
            // and never goes through a retry.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("action", action);

            #pragma warning disable 0618
            RetryPolicy retryPolicy = RetryHandler.SetupRetryPolicy(retryType, maxRetryCount, initialInterval, increment);
            #pragma warning restore 0618

            // When no policy comes back, the action runs exactly once and any exception goes
            // straight to the caller.
            if (retryPolicy != null)
            {
                // ExecuteAsync calls the delegate again on each attempt, so the action has to
                // start new work each time rather than return a task it already started.
                await retryPolicy.ExecuteAsync(action);
            }
            else
            {
                await action();
            }
        }

        #endregion
    }
}
