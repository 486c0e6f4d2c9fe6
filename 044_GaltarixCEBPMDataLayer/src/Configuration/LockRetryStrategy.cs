/*
 * Holds the lock retry settings, an attempt count and a timeout, both optional and read from the
 * lowercase count and timeout attributes.
 */
using System.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class LockRetryStrategy : ConfigurationElement
    {
        private const string CountAttribute = "count";
        private const string TimeoutAttribute = "timeout";
        private const int CountDefault = 3;
        /// <summary>
        /// When the attributes are omitted, the count is 3 and the timeout is 100.
        /// </summary>
        private const double TimeoutDefault = 100d;

        [ConfigurationProperty(CountAttribute, DefaultValue = CountDefault, IsRequired = false, IsKey = true)]
        public int Count
        {
            get { return (int)base[CountAttribute]; }
            set { base[CountAttribute] = value; }
        }

        /// <summary>
        /// Stored as a double, so fractional values parse.
        /// </summary>
        [ConfigurationProperty(TimeoutAttribute, DefaultValue = TimeoutDefault, IsRequired = false, IsKey = true)]
        public double Timeout
        {
            get { return (double)base[TimeoutAttribute]; }
            set { base[TimeoutAttribute] = value; }
        }
    }
}
