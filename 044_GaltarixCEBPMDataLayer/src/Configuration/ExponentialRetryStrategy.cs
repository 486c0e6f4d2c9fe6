/*
 * Holds the settings of an exponential backoff retry: the number of attempts and the minimum,
 * maximum and delta backoff values, all optional with defaults.
 */
using System.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class ExponentialRetryStrategy : ConfigurationElement
    {
        /// <summary>
        /// Attribute names are lowercase, unlike the element names, so the file must spell count,
        /// minBackoff, maxBackoff and deltaBackoff exactly this way.
        /// </summary>
        private const string CountAttribute = "count";
        private const string MinBackoffAttribute = "minBackoff";
        private const string MaxBackoffAttribute = "maxBackoff";
        private const string DeltaBackoffAttribute = "deltaBackoff";
        private const int CountDefault = 5;
        private const double MaxBackoffDefault = 30000d; //30 sec. in milliseconds
        private const double MinBackofftDefault = 1000d; //1 sec. in milliseconds
        private const double DeltaBackofftDefault = 10000d; //10 sec. in milliseconds

        /// <summary>
        /// Every property here is marked IsKey as well as optional, so all four values take part in
        /// the element's key.
        /// </summary>
        [ConfigurationProperty(CountAttribute, DefaultValue = CountDefault, IsRequired = false, IsKey = true)]
        public int Count
        {
            get { return (int)base[CountAttribute]; }
            set { base[CountAttribute] = value; }
        }

        /// <summary>
        /// Backoff values are doubles, so fractional values such as 1500.5 are accepted.
        /// </summary>
        [ConfigurationProperty(MinBackoffAttribute, DefaultValue = MinBackofftDefault, IsRequired = false, IsKey = true)]
        public double MinBackoff
        {
            get { return (double) base[MinBackoffAttribute]; }
            set { base[MinBackoffAttribute] = value; }
        }

        [ConfigurationProperty(MaxBackoffAttribute, DefaultValue = MaxBackoffDefault, IsRequired = false, IsKey = true)]
        public double MaxBackoff
        {
            get { return (double)base[MaxBackoffAttribute]; }
            set { base[MaxBackoffAttribute] = value; }
        }

        [ConfigurationProperty(DeltaBackoffAttribute, DefaultValue = DeltaBackofftDefault, IsRequired = false, IsKey = true)]
        public double DeltaBackoff
        {
            get { return (double)base[DeltaBackoffAttribute]; }
            set { base[DeltaBackoffAttribute] = value; }
        }
    }
}
