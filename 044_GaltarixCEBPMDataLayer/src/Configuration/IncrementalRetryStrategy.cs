/*
 * Holds the settings of an incremental retry: an attempt count, a timeout and an increment, each
 * optional with a default.
 */
using System.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class IncrementalRetryStrategy : ConfigurationElement
    {
        private const string CountAttribute = "count";
        private const string TimeoutAttribute = "timeout";
        private const string IncrementAttribute = "increment";
        /// <summary>
        /// With no attributes set, the element reads as count 10, timeout 1000 and increment 1000;
        /// RetryPolicyConfig uses this type for BlobStorage, SqlCommand and Deadlock.
        /// </summary>
        private const int CountDefault = 10;
        private const double TimeoutDefault = 1000d; //1 sec. in milliseconds
        private const double IncrementDefault = 1000d; //1 sec. in milliseconds

        /// <summary>
        /// All three properties are IsKey, so together they form the element's key.
        /// </summary>
        [ConfigurationProperty(CountAttribute, DefaultValue = CountDefault, IsRequired = false, IsKey = true)]
        public int Count
        {
            get { return (int)base[CountAttribute]; }
            set { base[CountAttribute] = value; }
        }

        [ConfigurationProperty(TimeoutAttribute, DefaultValue = TimeoutDefault, IsRequired = false, IsKey = true)]
        public double Timeout
        {
            get { return (double)base[TimeoutAttribute]; }
            set { base[TimeoutAttribute] = value; }
        }

        [ConfigurationProperty(IncrementAttribute, DefaultValue = IncrementDefault, IsRequired = false, IsKey = true)]
        public double Increment
        {
            get { return (double)base[IncrementAttribute]; }
            set { base[IncrementAttribute] = value; }
        }
    }
}
