/*
 * Holds an interval and a retention period in seconds for logged-on user counts; Interval starts
 * null and the retention period at zero, with no deserialization hook.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class LoggedOnUserCountSettings
    {
        public LoggedOnUserCountSettings()
        {
            Initialize();
        }

        [DataMember]
        public TimePeriod Interval { get; set; }

        [DataMember]
        public long RetentionPeriodInSeconds { get; set; }

        private void Initialize()
        {
            Interval = null;
            RetentionPeriodInSeconds = 0;
        }
    }
}
