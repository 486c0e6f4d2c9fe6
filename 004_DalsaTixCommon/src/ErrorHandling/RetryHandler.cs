using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.Data;
using System;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    ///     The Retry Handler uses Enterprise Library's Transient Fault Handling library
    ///     to implement retry policies for various external services such as Azure Storage,
    ///     Azure Cache, and Azure Service Bus.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public static class RetryHandler
    {
        /// <summary>
        ///     The method used to execute actions difficult to the retry based on the retry strategy type and the max retries
        /// </summary>
        /// <param name="action">
        ///     the action to execute
        /// </param>
        /// <param name="retryType">
        ///     the type of retry strategy
        /// </param>
        /// <param name="maxRetryCount">
        ///     maximum number of retries to attempt
        /// </param>
        public static void ExecuteAction(Action action, RetryType retryType, short maxRetryCount)
        {
            ExecuteAction(action, retryType, maxRetryCount, null, null);
        }

        /// <summary>
        ///     The method used to execute actions which takes a function based on the retry strategy type and the max retries
        /// </summary>
        /// <param name="action">
        ///     the function to execute
        /// </param>
        /// <param name="retryType">
        ///     the type of retry strategy
        /// </param>
        /// <param name="maxRetryCount">
        ///     maximum number of retries to perform
        /// </param>
        /// <param name="initialInterval">
        ///     initial interval
        /// </param>
        /// <param name="increment">
        ///     incremental value
        /// </param>
        public static void ExecuteAction(Action action, RetryType retryType, short maxRetryCount, TimeSpan? initialInterval, TimeSpan? increment)
        {
            ArgumentValidator.ValidateForNotNull("action", action);
            // The policy is built on every call, so interval settings are read fresh each time and
            // nothing is cached between calls.
            RetryPolicy rp = SetupRetryPolicy(retryType, maxRetryCount, initialInterval, increment);
            if (rp != null) rp.ExecuteAction(action);
            else action();
        }

        /// <summary>
        ///     The method used to execute actions which takes a function with a return type based on the retry strategy type and the max retries
        /// </summary>
        /// <param name="function">
        ///     the function to execute
        /// </param>
        /// <param name="retryType">
        ///     the retry strategy type
        /// </param>
        /// <param name="maxRetryCount">
        ///     max number of retry to perform
        /// </param>
        /// <typeparam name="TResult">
        ///     the type of the return value
        /// </typeparam>
        /// <returns>
        ///     returns the result of the function
        /// </returns>
        public static TResult ExecuteFunction<TResult>(Func<TResult> function, RetryType retryType, short maxRetryCount)
        {
            return ExecuteFunction(function, retryType, maxRetryCount, null, null);
        }

        /// <summary>
        ///     The method used to execute actions which takes a function with a return type based on the retry strategy type and the max retries
        /// </summary>
        /// <param name="function">
        ///     the function to execute
        /// </param>
        /// <param name="retryType">
        ///     the retry strategy type
        /// </param>
        /// <param name="maxRetryCount">
        ///     max number of retry to perform
        /// </param>
        /// <param name="initialInterval">
        ///     initial interval
        /// </param>
        /// <param name="increment">
        ///     incremental value
        /// </param>
        /// <typeparam name="TResult">
        ///     the type of the return value
        /// </typeparam>
        /// <returns>
        ///     returns the result of the function
        /// </returns>
        public static TResult ExecuteFunction<TResult>(Func<TResult> function, RetryType retryType, short maxRetryCount, TimeSpan? initialInterval, TimeSpan? increment)
        {
            ArgumentValidator.ValidateForNotNull("function", function);
            RetryPolicy rp = SetupRetryPolicy(retryType, maxRetryCount, initialInterval, increment);
            if (rp != null) return rp.ExecuteAction(function);
            return function();
        }

        /// <summary>
        ///     The method used to setup the retry policy based on the retry strategy type and the max retries
        /// </summary>
        /// <param name="retryType">
        ///     the type of retry
        /// </param>
        /// <param name="maxRetryCount">
        ///     the maximum retry count
        /// </param>
        /// <returns></returns>
        [System.CLSCompliant(false)]
        public static RetryPolicy SetupRetryPolicy(RetryType retryType, short maxRetryCount)
        {
            return SetupRetryPolicy(retryType, maxRetryCount, null, null);
        }

        /// <summary>
        ///     The method used to setup the retry policy based on the retry strategy type and the max retries
        /// </summary>
        /// <param name="retryType">
        ///     the type of retry
        /// </param>
        /// <param name="maxRetryCount">
        ///     the maximum retry count
        /// </param>
        /// <param name="initialInterval">
        ///     initial interval
        /// </param>
        /// <param name="increment">
        ///     incremental value
        /// </param>
        /// <returns></returns>
        [System.CLSCompliant(false)]
        public static RetryPolicy SetupRetryPolicy(RetryType retryType, short maxRetryCount, TimeSpan? initialInterval, TimeSpan? increment)
        {
            RetryPolicy retryPolicy = null;
            RetryStrategy retryStrategy = null;
            // Each retry type pairs a detection strategy, which decides whether an exception is
            // worth retrying, with a backoff strategy, which decides how long to wait.
            // Non-transient exceptions propagate on the first failure.
            switch (retryType)
            {
                // Normal is what session validation asks for around its database call.
                case RetryType.Database:
                case RetryType.Normal:
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    retryPolicy = new RetryPolicy<DatabaseTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.SqlAzure:
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    retryPolicy = new RetryPolicy<SqlDatabaseTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.AzureStorage:
                    // Incremental waits initial plus increment times the retry index. For example,
                    // with 1 s initial and 2 s increment, the waits are 1 s, 3 s and 5 s for three
                    // retries.
                    retryStrategy = new Incremental(maxRetryCount, ApplicationSettings.AzureStorageRetryInitialInterval, ApplicationSettings.AzureStorageRetryIncrement);
                    retryPolicy = new RetryPolicy<StorageTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.AzureCache:
                    // Cache, service bus, assembly generation and OPMT cache all share the fixed 1
                    // s / 2 s incremental schedule, unlike storage, which reads its intervals from
                    // settings.
                    retryStrategy = new Incremental(maxRetryCount, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2));
                    retryPolicy = new RetryPolicy<CacheTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.AppFabric:
                    retryStrategy = new Incremental(maxRetryCount, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2));
                    retryPolicy = new RetryPolicy<CacheTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.FixedNoDelay:
                    retryStrategy = new FixedInterval(maxRetryCount, TimeSpan.Zero);
                    retryPolicy = new RetryPolicy<CacheTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.AzureServiceBus:
                    retryStrategy = new Incremental(maxRetryCount, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2));
                    retryPolicy = new RetryPolicy<ServiceBusTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                // Same backoff as Database, but the detection strategy also treats duplicate
                // primary key errors as transient.
                case RetryType.DatabaseWithPKConstraint:
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    retryPolicy = new RetryPolicy<DatabaseTransientErrorDetectionStrategy2>(retryStrategy);
                    break;
                case RetryType.AssemblyGeneration:
                    retryStrategy = new Incremental(maxRetryCount, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2));
                    retryPolicy = new RetryPolicy<AssemblyGenerationErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.OPMTCache:
                    retryStrategy = new Incremental(maxRetryCount, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2));
                    retryPolicy = new RetryPolicy<CacheTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.WcfService:
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    retryPolicy = new RetryPolicy<WcfServiceErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.ExternalHttpService:
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    retryPolicy = new RetryPolicy<ExternalHttpServiceErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.SpecifiedRetry:
                    // The exponential backoff is the fallback; it is replaced only when both
                    // interval and increment are supplied. Supplying just one of them is ignored.
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    if (initialInterval.HasValue && increment.HasValue) retryStrategy = new Incremental(maxRetryCount, initialInterval.Value, increment.Value);
                    // Whichever schedule is chosen, only database transient errors are retried
                    // here.
                    retryPolicy = new RetryPolicy<DatabaseTransientErrorDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.DatabaseWithPKAndUniqueConstraint:
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    retryPolicy = new RetryPolicy<DatabaseTransientErrorDetectionStrategy3>(retryStrategy);
                    break;
                // Retries any exception, so failures that can never succeed are repeated until
                // maxRetryCount is exhausted.
                case RetryType.BasicRetry:
                    retryStrategy = SetupExponentialBackoff(maxRetryCount);
                    retryPolicy = new RetryPolicy<AlwaysRetryDetectionStrategy>(retryStrategy);
                    break;
                case RetryType.GenerativeAIRetry:
                    retryStrategy = SetupGenerativeAIExponentialBackOff(maxRetryCount);
                    retryPolicy = new RetryPolicy<GenerativeAIErrorDetectionStrategy>(retryStrategy);
                    break;
                // Uses the same generative AI backoff; only the detection strategy differs.
                case RetryType.AIRagNoRetryOnTimeout:
                    retryStrategy = SetupGenerativeAIExponentialBackOff(maxRetryCount);
                    retryPolicy = new RetryPolicy<AIRagNoRetryOnTimeoutDetectionStrategy>(retryStrategy);
                    break;
                default:
                    break;
            }

            // A type with no policy gets none: its callers then run the action once.
            if (retryPolicy == null) return null;

            // Raised before each wait, so the log records the retry number, the delay about to be
            // taken and the exception that caused it. The final failure is not logged here.
            retryPolicy.Retrying += (sender, args) =>
                                    {
                                        Logger.Log(LogMessage.RetryHandler, LogCategory.Information, args.CurrentRetryCount, args.Delay, args.LastException);
                                    };

            return retryPolicy;
        }

        private static RetryStrategy SetupExponentialBackoff(short retryCount)
        {
            // Settings are read as milliseconds. The minimum, maximum and delta values bound each
            // randomized exponential wait.
            return new ExponentialBackoff(retryCount, TimeSpan.FromMilliseconds(ApplicationSettings.MinBackOffDefault),
                    TimeSpan.FromMilliseconds(ApplicationSettings.MaxBackOffDefault), TimeSpan.FromMilliseconds(ApplicationSettings.DeltaBackOffDefault));
        }

        private static RetryStrategy SetupGenerativeAIExponentialBackOff(short retryCount)
        {
            // A separate set of millisecond settings, so AI calls can back off on a different
            // scale from database and web-service calls.
            return new ExponentialBackoff(retryCount,
                TimeSpan.FromMilliseconds(ApplicationSettings.GenerativeAIMinBackOffInMilliseconds),
                TimeSpan.FromMilliseconds(ApplicationSettings.GenerativeAIMaxBackOffInMilliseconds),
                TimeSpan.FromMilliseconds(ApplicationSettings.GenerativeAIDeltaBackOffInMilliseconds));
        }
    }
}
