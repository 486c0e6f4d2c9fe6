/*
 * Serializable integration event: its name, its identity, the runtime data it carries and the
 * event source it comes from.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationEvent
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IntegrationEventIdentity Identity { get; set; }

        [DataMember]
        public IntegrationDataCollection RuntimeData { get; set; }

        [DataMember]
        public IntegrationEventSource EventSource { get; set; }
    }
}
