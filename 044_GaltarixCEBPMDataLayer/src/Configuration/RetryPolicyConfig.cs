/*
 * Groups five retry settings for a repository, each a nested element with its own strategy type:
 * incremental for blob storage, SQL commands and deadlocks, exponential for connections, and a
 * count-and-timeout form for locks. ToString renders all of them as bracketed multi-line text.
 */
using System.Configuration;
using System.Globalization;
using System.Text;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class RetryPolicyConfig : ConfigurationElement
    {
        /// <summary>
        /// Names of the nested elements inside the RetryPolicy element; they are case-sensitive.
        /// </summary>
        private const string BlobstorageElement = "BlobStorage";
        private const string SqlCommandElement = "SqlCommand";
        private const string ConnectionElement = "Connection";
        private const string DeadlockElement = "Deadlock";
        private const string LockElement = "Lock";

        /// <summary>
        /// An absent nested element still yields an element object whose properties return their
        /// defaults, so the ToString accesses below get values even when the file lists no retry
        /// settings.
        /// </summary>
        [ConfigurationProperty(BlobstorageElement)]
        public IncrementalRetryStrategy BlobStorage
        {
            get { return (IncrementalRetryStrategy)base[BlobstorageElement]; }
            set { base[BlobstorageElement] = value; }
        }

        [ConfigurationProperty(SqlCommandElement)]
        public IncrementalRetryStrategy SqlCommand
        {
            get { return (IncrementalRetryStrategy)base[SqlCommandElement]; }
            set { base[SqlCommandElement] = value; }
        }

        [ConfigurationProperty(ConnectionElement)]
        public ExponentialRetryStrategy Connection
        {
            get { return (ExponentialRetryStrategy)base[ConnectionElement]; }
            set { base[ConnectionElement] = value; }
        }

        [ConfigurationProperty(DeadlockElement)]
        public IncrementalRetryStrategy Deadlock
        {
            get { return (IncrementalRetryStrategy)base[DeadlockElement]; }
            set { base[DeadlockElement] = value; }
        }

        [ConfigurationProperty(LockElement)]
        public LockRetryStrategy Lock
        {
            get { return (LockRetryStrategy)base[LockElement]; }
            set { base[LockElement] = value; }
        }

        /// <summary>
        /// With all defaults, the SqlCommand entry reads "SqlCommand: count: 10, timeout: 1000,
        /// increment: 1000" and the Lock entry reads "Lock: count: 3, timeout: 100". BlobStorage
        /// and Lock list only count and timeout.
        /// </summary>
        public override string ToString()
        {
            // Numbers are formatted with the current culture, so a fractional value such as 1500.5
            // may print with a comma as its decimal separator under some cultures.
            return new StringBuilder()
                .AppendLine("Retry Policy [")
                .AppendFormat(CultureInfo.CurrentCulture, "\tSqlCommand: count: {0}, timeout: {1}, increment: {2}",
                    SqlCommand.Count,
                    SqlCommand.Timeout,
                    SqlCommand.Increment)
                .AppendLine()
                .AppendFormat(CultureInfo.CurrentCulture, "\tBlobStorage: count: {0}, timeout: {1}",
                    BlobStorage.Count,
                    BlobStorage.Timeout)
                .AppendLine()
                .AppendFormat(CultureInfo.CurrentCulture, "\tConnection: count: {0}, minBackoff: {1}, maxBackoff: {2}, deltaBackoff: {3}",
                    Connection.Count,
                    Connection.MinBackoff,
                    Connection.MaxBackoff,
                    Connection.DeltaBackoff)
                .AppendLine()
                .AppendFormat(CultureInfo.CurrentCulture, "\tDeadlock: count: {0}, timeout: {1}, increment: {2}",
                    Deadlock.Count,
                    Deadlock.Timeout,
                    Deadlock.Increment)
                .AppendLine()
                .AppendFormat(CultureInfo.CurrentCulture, "\tLock: count: {0}, timeout: {1}",
                    Lock.Count,
                    Lock.Timeout)
                .AppendLine()
                .Append("]")
                .ToString();
        }
    }
}
