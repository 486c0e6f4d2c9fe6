/*
 * Wraps an activity data values collection. Initialize and the deserialization hook set nothing,
 * so Values is null until assigned or read from a payload that includes it.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantActivityThroughput
    {
        public TenantActivityThroughput()
        {
            Initialize();
        }

        [DataMember]
        public ActivityDataValuesCollection Values { get; set; }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
