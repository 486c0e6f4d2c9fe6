// Stands in for the Enterprise Library Transient Fault Handling block (not served): retry
// policies that run an action again, after the delays their retry strategy gives, while the
// detection strategy calls the failure transient.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling
{
    public interface ITransientErrorDetectionStrategy
    {
        bool IsTransient(Exception ex);
    }

    /// <summary>
    /// How often and after which delay a failed action is tried again.
    /// </summary>
    public abstract class RetryStrategy
    {
        protected RetryStrategy(int retryCount)
        {
            this.RetryCount = retryCount;
        }

        public int RetryCount { get; private set; }

        /// <summary>
        /// The delay before retry number retryNumber (1 for the first retry).
        /// </summary>
        public abstract TimeSpan GetDelay(int retryNumber);
    }

    /// <summary>
    /// Delays that grow by a fixed increment: initial, initial + increment, ...
    /// </summary>
    public class Incremental : RetryStrategy
    {
        private readonly TimeSpan initialInterval;
        private readonly TimeSpan increment;

        public Incremental(int retryCount, TimeSpan initialInterval, TimeSpan increment)
            : base(retryCount)
        {
            this.initialInterval = initialInterval;
            this.increment = increment;
        }

        public override TimeSpan GetDelay(int retryNumber)
        {
            return TimeSpan.FromMilliseconds(this.initialInterval.TotalMilliseconds + (this.increment.TotalMilliseconds * (retryNumber - 1)));
        }
    }

    /// <summary>
    /// Delays that double each time from the minimum by about delta (varied by up to a fifth so
    /// that clients do not retry in step), never above the maximum.
    /// </summary>
    public class ExponentialBackoff : RetryStrategy
    {
        private static readonly Random Random = new Random();
        private readonly TimeSpan minBackoff;
        private readonly TimeSpan maxBackoff;
        private readonly TimeSpan deltaBackoff;

        public ExponentialBackoff(int retryCount, TimeSpan minBackoff, TimeSpan maxBackoff, TimeSpan deltaBackoff)
            : base(retryCount)
        {
            this.minBackoff = minBackoff;
            this.maxBackoff = maxBackoff;
            this.deltaBackoff = deltaBackoff;
        }

        public override TimeSpan GetDelay(int retryNumber)
        {
            double factor;
            lock (Random)
            {
                factor = 0.8 + (Random.NextDouble() * 0.4);
            }

            double delta = (Math.Pow(2.0, retryNumber) - 1.0) * this.deltaBackoff.TotalMilliseconds * factor;
            return TimeSpan.FromMilliseconds(Math.Min(this.minBackoff.TotalMilliseconds + delta, this.maxBackoff.TotalMilliseconds));
        }
    }

    public class RetryingEventArgs : EventArgs
    {
        public RetryingEventArgs(int currentRetryCount, TimeSpan delay, Exception lastException)
        {
            this.CurrentRetryCount = currentRetryCount;
            this.Delay = delay;
            this.LastException = lastException;
        }

        public int CurrentRetryCount { get; private set; }

        public TimeSpan Delay { get; private set; }

        public Exception LastException { get; private set; }
    }

    public class RetryPolicy
    {
        public RetryPolicy(ITransientErrorDetectionStrategy errorDetectionStrategy, RetryStrategy retryStrategy)
        {
            this.ErrorDetectionStrategy = errorDetectionStrategy;
            this.RetryStrategy = retryStrategy;
        }

        public event EventHandler<RetryingEventArgs> Retrying;

        public ITransientErrorDetectionStrategy ErrorDetectionStrategy { get; private set; }

        public RetryStrategy RetryStrategy { get; private set; }

        public void ExecuteAction(Action action)
        {
            this.ExecuteAction<object>(() =>
            {
                action();
                return null;
            });
        }

        public TResult ExecuteAction<TResult>(Func<TResult> func)
        {
            for (int retryNumber = 1; ; retryNumber++)
            {
                try
                {
                    return func();
                }
                catch (Exception ex)
                {
                    TimeSpan delay;
                    if (!this.ShouldRetry(retryNumber, ex, out delay))
                    {
                        throw;
                    }

                    Thread.Sleep(delay);
                }
            }
        }

        public async Task ExecuteAsync(Func<Task> taskFunc)
        {
            for (int retryNumber = 1; ; retryNumber++)
            {
                TimeSpan delay;
                try
                {
                    await taskFunc().ConfigureAwait(false);
                    return;
                }
                catch (Exception ex)
                {
                    if (!this.ShouldRetry(retryNumber, ex, out delay))
                    {
                        throw;
                    }
                }

                await Task.Delay(delay).ConfigureAwait(false);
            }
        }

        private bool ShouldRetry(int retryNumber, Exception ex, out TimeSpan delay)
        {
            delay = TimeSpan.Zero;
            if (retryNumber > this.RetryStrategy.RetryCount || !this.ErrorDetectionStrategy.IsTransient(ex))
            {
                return false;
            }

            delay = this.RetryStrategy.GetDelay(retryNumber);
            EventHandler<RetryingEventArgs> retrying = this.Retrying;
            if (retrying != null)
            {
                retrying(this, new RetryingEventArgs(retryNumber, delay, ex));
            }

            return true;
        }
    }

    public class RetryPolicy<T> : RetryPolicy
        where T : ITransientErrorDetectionStrategy, new()
    {
        public RetryPolicy(RetryStrategy retryStrategy)
            : base(new T(), retryStrategy)
        {
        }
    }

    /// <summary>
    /// Transient failures of a storage service: time-outs, dropped connections, and the
    /// server-busy and unavailable answers.
    /// </summary>
    public class StorageTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        public bool IsTransient(Exception ex)
        {
            return NetworkFailures.IsTransient(ex);
        }
    }

    /// <summary>
    /// Transient failures of a service bus: time-outs and dropped connections.
    /// </summary>
    public class ServiceBusTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        public bool IsTransient(Exception ex)
        {
            return NetworkFailures.IsTransient(ex);
        }
    }

    /// <summary>
    /// Transient failures of a distributed cache: time-outs and dropped connections.
    /// </summary>
    public class CacheTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        public bool IsTransient(Exception ex)
        {
            return NetworkFailures.IsTransient(ex);
        }
    }

    internal static class NetworkFailures
    {
        public static bool IsTransient(Exception ex)
        {
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                if (current is TimeoutException || current is SocketException || current is IOException)
                {
                    return true;
                }

                WebException webException = current as WebException;
                if (webException != null)
                {
                    HttpWebResponse response = webException.Response as HttpWebResponse;
                    if (response == null)
                    {
                        return webException.Status != WebExceptionStatus.TrustFailure;
                    }

                    int status = (int)response.StatusCode;
                    return status == 408 || status == 500 || status == 503 || status == 504;
                }
            }

            return false;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.Data
{
    /// <summary>
    /// Transient failures of a cloud SQL database: throttling, a database moving, dead locks,
    /// time-outs and dropped connections.
    /// </summary>
    public class SqlDatabaseTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        private static readonly int[] TransientNumbers = { 40501, 40197, 40540, 40613, 10928, 10929, 10053, 10054, 10060, 4060, 233, 1205, 64, 20, -2 };

        public bool IsTransient(Exception ex)
        {
            Microsoft.Data.SqlClient.SqlException sqlException = ex as Microsoft.Data.SqlClient.SqlException;
            if (sqlException != null)
            {
                foreach (Microsoft.Data.SqlClient.SqlError error in sqlException.Errors)
                {
                    if (Array.IndexOf(TransientNumbers, error.Number) >= 0)
                    {
                        return true;
                    }
                }

                return false;
            }

            return ex is TimeoutException;
        }
    }

    /// <summary>
    /// What a throttled cloud SQL database still accepts, as told by its throttling error.
    /// </summary>
    public enum ThrottlingMode
    {
        NoThrottling = 0,
        RejectUpdateInsert = 1,
        RejectAllWrites = 2,
        RejectAll = 3,
        Unknown = -1
    }

    /// <summary>
    /// The throttling mode read from the reason code ("Code: N") of a throttling error (40501):
    /// its two lowest bits give the mode.
    /// </summary>
    public class ThrottlingCondition
    {
        public ThrottlingCondition(ThrottlingMode throttlingMode)
        {
            this.ThrottlingMode = throttlingMode;
        }

        public ThrottlingMode ThrottlingMode { get; private set; }

        public static ThrottlingCondition FromError(Microsoft.Data.SqlClient.SqlError error)
        {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(error != null && error.Message != null ? error.Message : string.Empty, @"Code:\s*(\d+)");
            int reasonCode;
            if (!match.Success || !int.TryParse(match.Groups[1].Value, out reasonCode))
            {
                return new ThrottlingCondition(ThrottlingMode.Unknown);
            }

            return new ThrottlingCondition((ThrottlingMode)(reasonCode & 3));
        }

        public override string ToString()
        {
            return this.ThrottlingMode.ToString();
        }
    }
}
