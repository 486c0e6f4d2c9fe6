/*
 * Holds an interval and a retention period in seconds for document volume data; Initialize leaves
 * Interval null and retention at zero, and no deserialization hook reapplies these.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class DocumentVolumeUsedSettings
    {
        public DocumentVolumeUsedSettings()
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
