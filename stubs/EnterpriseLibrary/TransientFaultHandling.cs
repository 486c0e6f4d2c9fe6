// Stands in for the Enterprise Library Transient Fault Handling Application Block
// (Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling and its .Data part), which no
// registry serves: a retry policy runs an action again while its detection strategy calls the
// error transient and its retry strategy allows another attempt, waiting the strategy's delay.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling
{
    /// <summary>Decides whether an error is transient, so the action may be tried again.</summary>
    public interface ITransientErrorDetectionStrategy
    {
        bool IsTransient(Exception ex);
    }

    /// <summary>Decides whether to retry and how long to wait first.</summary>
    public abstract class RetryStrategy
    {
        public const int DefaultClientRetryCount = 10;

        public static readonly TimeSpan DefaultRetryInterval = TimeSpan.FromSeconds(1);

        public static readonly TimeSpan DefaultRetryIncrement = TimeSpan.FromSeconds(1);

        protected RetryStrategy(string name)
        {
            Name = name;
        }

        /// <summary>Gets the default strategy: retries with a wait that grows by one second.</summary>
        public static RetryStrategy DefaultProgressive
        {
            get { return new Incremental(DefaultClientRetryCount, DefaultRetryInterval, DefaultRetryIncrement); }
        }

        public string Name { get; private set; }

        /// <summary>Returns whether attempt number <paramref name="retryCount"/> (from 0) may be retried, and after which delay.</summary>
        public abstract bool ShouldRetry(int retryCount, Exception lastException, out TimeSpan delay);
    }

    /// <summary>Waits the same interval before each retry.</summary>
    public class FixedInterval : RetryStrategy
    {
        private readonly int _retryCount;
        private readonly TimeSpan _interval;

        public FixedInterval(int retryCount, TimeSpan retryInterval)
            : this(null, retryCount, retryInterval)
        {
        }

        public FixedInterval(string name, int retryCount, TimeSpan retryInterval)
            : base(name)
        {
            _retryCount = retryCount;
            _interval = retryInterval;
        }

        public override bool ShouldRetry(int retryCount, Exception lastException, out TimeSpan delay)
        {
            delay = _interval;
            return retryCount < _retryCount;
        }
    }

    /// <summary>Waits an interval that grows by a fixed increment before each retry.</summary>
    public class Incremental : RetryStrategy
    {
        private readonly int _retryCount;
        private readonly TimeSpan _initialInterval;
        private readonly TimeSpan _increment;

        public Incremental(int retryCount, TimeSpan initialInterval, TimeSpan increment)
            : this(null, retryCount, initialInterval, increment)
        {
        }

        public Incremental(string name, int retryCount, TimeSpan initialInterval, TimeSpan increment)
            : base(name)
        {
            _retryCount = retryCount;
            _initialInterval = initialInterval;
            _increment = increment;
        }

        public override bool ShouldRetry(int retryCount, Exception lastException, out TimeSpan delay)
        {
            delay = TimeSpan.FromMilliseconds(_initialInterval.TotalMilliseconds + _increment.TotalMilliseconds * retryCount);
            return retryCount < _retryCount;
        }
    }

    /// <summary>Waits an interval that doubles before each retry, kept between a minimum and a maximum.</summary>
    public class ExponentialBackoff : RetryStrategy
    {
        private readonly int _retryCount;
        private readonly TimeSpan _minBackoff;
        private readonly TimeSpan _maxBackoff;
        private readonly TimeSpan _deltaBackoff;

        public ExponentialBackoff(int retryCount, TimeSpan minBackoff, TimeSpan maxBackoff, TimeSpan deltaBackoff)
            : this(null, retryCount, minBackoff, maxBackoff, deltaBackoff)
        {
        }

        public ExponentialBackoff(string name, int retryCount, TimeSpan minBackoff, TimeSpan maxBackoff, TimeSpan deltaBackoff)
            : base(name)
        {
            _retryCount = retryCount;
            _minBackoff = minBackoff;
            _maxBackoff = maxBackoff;
            _deltaBackoff = deltaBackoff;
        }

        public override bool ShouldRetry(int retryCount, Exception lastException, out TimeSpan delay)
        {
            // The full doubling is used with no random factor; the library's strategy scales the
            // delta by a random amount of about 80 to 120 percent. With a 1 s minimum, a 2 s delta
            // and a 30 s maximum, attempt 2 gives (4 - 1) * 2000 + 1000 = 7000 ms.
            double increment = (Math.Pow(2, retryCount) - 1) * _deltaBackoff.TotalMilliseconds;
            delay = TimeSpan.FromMilliseconds(Math.Min(_minBackoff.TotalMilliseconds + increment, _maxBackoff.TotalMilliseconds));
            return retryCount < _retryCount;
        }
    }

    /// <summary>Data of the <see cref="RetryPolicy.Retrying"/> event.</summary>
    public class RetryingEventArgs : EventArgs
    {
        public RetryingEventArgs(int currentRetryCount, TimeSpan delay, Exception lastException)
        {
            CurrentRetryCount = currentRetryCount;
            Delay = delay;
            LastException = lastException;
        }

        public int CurrentRetryCount { get; private set; }

        public TimeSpan Delay { get; private set; }

        public Exception LastException { get; private set; }
    }

    /// <summary>Runs actions and retries them on transient errors.</summary>
    public class RetryPolicy
    {
        public RetryPolicy(ITransientErrorDetectionStrategy errorDetectionStrategy, RetryStrategy retryStrategy)
        {
            if (errorDetectionStrategy == null)
            {
                throw new ArgumentNullException("errorDetectionStrategy");
            }

            if (retryStrategy == null)
            {
                throw new ArgumentNullException("retryStrategy");
            }

            ErrorDetectionStrategy = errorDetectionStrategy;
            RetryStrategy = retryStrategy;
        }

        /// <summary>Raised before each retry.</summary>
        public event EventHandler<RetryingEventArgs> Retrying;

        public ITransientErrorDetectionStrategy ErrorDetectionStrategy { get; private set; }

        public RetryStrategy RetryStrategy { get; private set; }

        public void ExecuteAction(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            ExecuteAction<object>(() =>
            {
                action();
                return null;
            });
        }

        public TResult ExecuteAction<TResult>(Func<TResult> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            for (int retryCount = 0; ; retryCount++)
            {
                try
                {
                    return func();
                }
                catch (Exception ex)
                {
                    TimeSpan delay;
                    if (!ErrorDetectionStrategy.IsTransient(ex) || !RetryStrategy.ShouldRetry(retryCount, ex, out delay))
                    {
                        throw;
                    }

                    var handler = Retrying;
                    if (handler != null)
                    {
                        handler(this, new RetryingEventArgs(retryCount + 1, delay, ex));
                    }

                    // The first retry waits its delay too. The library's policy skips the wait
                    // before the first retry when the strategy's FastFirstRetry is set, as it is
                    // by default. So DefaultProgressive retries at once there, but after 1000 +
                    // 1000 * 0 = 1000 ms here.
                    if (delay > TimeSpan.Zero)
                    {
                        Thread.Sleep(delay);
                    }
                }
            }
        }

        public async System.Threading.Tasks.Task ExecuteAsync(Func<System.Threading.Tasks.Task> taskFunc)
        {
            if (taskFunc == null)
            {
                throw new ArgumentNullException("taskFunc");
            }

            for (int retryCount = 0; ; retryCount++)
            {
                TimeSpan delay;
                try
                {
                    await taskFunc().ConfigureAwait(false);
                    return;
                }
                catch (Exception ex)
                {
                    if (!ErrorDetectionStrategy.IsTransient(ex) || !RetryStrategy.ShouldRetry(retryCount, ex, out delay))
                    {
                        throw;
                    }

                    var handler = Retrying;
                    if (handler != null)
                    {
                        handler(this, new RetryingEventArgs(retryCount + 1, delay, ex));
                    }
                }

                // As in ExecuteAction, the wait also comes before the first retry.
                if (delay > TimeSpan.Zero)
                {
                    await System.Threading.Tasks.Task.Delay(delay).ConfigureAwait(false);
                }
            }
        }
    }

    /// <summary>A retry policy whose detection strategy is created from its type.</summary>
    public class RetryPolicy<T> : RetryPolicy where T : ITransientErrorDetectionStrategy, new()
    {
        public RetryPolicy(RetryStrategy retryStrategy)
            : base(new T(), retryStrategy)
        {
        }
    }

    /// <summary>Calls SQL Server errors that end a connection or time out transient.</summary>
    public class SqlDatabaseTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        public bool IsTransient(Exception ex)
        {
            // Only TimeoutException and error number -2 count as transient here. The library's
            // strategy also treats the throttling and lost-connection errors of SQL Database, such
            // as 40501 and 40613, as transient.
            return ex is TimeoutException || (ex is SqlException && ((SqlException)ex).Number == -2)
                || (ex is Microsoft.Data.SqlClient.SqlException && ((Microsoft.Data.SqlClient.SqlException)ex).Number == -2);
        }
    }

    /// <summary>A SQL connection that opens, and runs commands, under retry policies.</summary>
    public sealed class ReliableSqlConnection : IDbConnection
    {
        public ReliableSqlConnection(string connectionString, RetryPolicy retryPolicy)
            : this(connectionString, retryPolicy, retryPolicy)
        {
        }

        public ReliableSqlConnection(string connectionString, RetryPolicy connectionRetryPolicy, RetryPolicy commandRetryPolicy)
        {
            Current = connectionString != null ? new SqlConnection(connectionString) : new SqlConnection();
            ConnectionRetryPolicy = connectionRetryPolicy;
            CommandRetryPolicy = commandRetryPolicy;
        }

        /// <summary>Gets the wrapped connection.</summary>
        public SqlConnection Current { get; private set; }

        public RetryPolicy ConnectionRetryPolicy { get; private set; }

        public RetryPolicy CommandRetryPolicy { get; private set; }

        public string ConnectionString
        {
            get { return Current.ConnectionString; }
            set { Current.ConnectionString = value; }
        }

        public int ConnectionTimeout
        {
            get { return Current.ConnectionTimeout; }
        }

        public string Database
        {
            get { return Current.Database; }
        }

        public ConnectionState State
        {
            get { return Current.State; }
        }

        public void Open()
        {
            ConnectionRetryPolicy.ExecuteAction(() =>
            {
                if (Current.State != ConnectionState.Open)
                {
                    Current.Open();
                }
            });
        }

        public void Close()
        {
            Current.Close();
        }

        public IDbTransaction BeginTransaction()
        {
            return Current.BeginTransaction();
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            return Current.BeginTransaction(il);
        }

        public void ChangeDatabase(string databaseName)
        {
            Current.ChangeDatabase(databaseName);
        }

        public SqlCommand CreateCommand()
        {
            return Current.CreateCommand();
        }

        IDbCommand IDbConnection.CreateCommand()
        {
            return CreateCommand();
        }

        /// <summary>Runs a command under the command retry policy, opening the connection first.</summary>
        public T ExecuteCommand<T>(IDbCommand command)
        {
            return CommandRetryPolicy.ExecuteAction(() =>
            {
                command.Connection = Current;
                Open();
                object result = typeof(T) == typeof(int) ? command.ExecuteNonQuery() : typeof(IDataReader).IsAssignableFrom(typeof(T)) ? (object)command.ExecuteReader() : command.ExecuteScalar();
                return (T)result;
            });
        }

        public void Dispose()
        {
            Current.Dispose();
        }
    }

    /// <summary>
    /// Transient failures of a storage service: time-outs, dropped connections, and the
    /// server-busy and unavailable answers.
    /// </summary>
    public class StorageTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        /// <summary>
        /// Shares NetworkFailures with the service bus and cache strategies. The library's three
        /// strategies each also check the exceptions of their own client library, which this stub
        /// does not.
        /// </summary>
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

    /// <summary>Holds named retry strategies and makes the default retry policies from them.</summary>
    public class RetryManager
    {
        private static RetryManager _instance;
        private readonly IDictionary<string, RetryStrategy> _strategies;
        private readonly string _defaultStrategyName;

        public RetryManager(IEnumerable<RetryStrategy> retryStrategies, string defaultRetryStrategyName)
        {
            _strategies = new Dictionary<string, RetryStrategy>();
            foreach (var strategy in retryStrategies)
            {
                _strategies[strategy.Name ?? string.Empty] = strategy;
            }

            _defaultStrategyName = defaultRetryStrategyName;
        }

        /// <summary>Gets the process-wide manager; set it first with <see cref="SetDefault"/>.</summary>
        public static RetryManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new InvalidOperationException("The default retry manager is not set.");
                }

                return _instance;
            }
        }

        /// <summary>Sets the process-wide manager; once set it is replaced only when allowed.</summary>
        public static void SetDefault(RetryManager retryManager, bool throwIfSet = true)
        {
            if (_instance != null && throwIfSet)
            {
                throw new InvalidOperationException("The default retry manager is already set.");
            }

            _instance = retryManager;
        }

        public RetryStrategy GetRetryStrategy(string name)
        {
            // A null name falls back to the default here, and an unknown one throws
            // KeyNotFoundException from the dictionary. The library's manager throws
            // ArgumentNullException and ArgumentOutOfRangeException in these cases.
            return _strategies[name ?? _defaultStrategyName];
        }

        /// <summary>Gets a policy for opening SQL connections, with the default strategy.</summary>
        public RetryPolicy GetDefaultSqlConnectionRetryPolicy()
        {
            // Always uses the default strategy; the library's manager uses its SQL connection
            // strategy name when one is configured and the default otherwise.
            return new RetryPolicy<SqlDatabaseTransientErrorDetectionStrategy>(GetRetryStrategy(_defaultStrategyName));
        }

        /// <summary>Gets a policy for SQL commands, with the default strategy.</summary>
        public RetryPolicy GetDefaultSqlCommandRetryPolicy()
        {
            return new RetryPolicy<SqlDatabaseTransientErrorDetectionStrategy>(GetRetryStrategy(_defaultStrategyName));
        }
    }

    /// <summary>Runs SQL commands under the default command retry policy of the retry manager.</summary>
    public static class SqlCommandExtensions
    {
        /// <summary>
        /// Runs on the command's connection as it stands, so the caller must open it first. The
        /// library's extension opens a closed connection under the connection retry policy first
        /// and closes it again afterwards.
        /// </summary>
        public static int ExecuteNonQueryWithRetry(this SqlCommand command)
        {
            return RetryManager.Instance.GetDefaultSqlCommandRetryPolicy().ExecuteAction(() => command.ExecuteNonQuery());
        }

        public static SqlDataReader ExecuteReaderWithRetry(this SqlCommand command)
        {
            return RetryManager.Instance.GetDefaultSqlCommandRetryPolicy().ExecuteAction(() => command.ExecuteReader());
        }
    }

    /// <summary>Makes retry managers with the usual strategies.</summary>
    public static class RetryPolicyFactory
    {
        /// <summary>Creates a manager whose default is the progressive (incremental) strategy.</summary>
        public static RetryManager CreateDefault()
        {
            return new RetryManager(new RetryStrategy[] { new Incremental("progressive", RetryStrategy.DefaultClientRetryCount, RetryStrategy.DefaultRetryInterval, RetryStrategy.DefaultRetryIncrement) }, "progressive");
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.Data
{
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
            return FromMessage(error != null ? error.Message : null);
        }

        public static ThrottlingCondition FromError(System.Data.SqlClient.SqlError error)
        {
            return FromMessage(error != null ? error.Message : null);
        }

        private static ThrottlingCondition FromMessage(string message)
        {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(message ?? string.Empty, @"Code:\s*(\d+)");
            int reasonCode;
            if (!match.Success || !int.TryParse(match.Groups[1].Value, out reasonCode))
            {
                return new ThrottlingCondition(ThrottlingMode.Unknown);
            }

            // Only the two mode bits are kept; the library's condition also reads from the higher
            // bits which resources are throttled. A reason code of 5 gives 5 & 3 = 1,
            // RejectUpdateInsert.
            return new ThrottlingCondition((ThrottlingMode)(reasonCode & 3));
        }

        public override string ToString()
        {
            return this.ThrottlingMode.ToString();
        }
    }
}
