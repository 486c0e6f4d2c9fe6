/*
 * Serializable mapping from an integration event to an action: its identity, the event, the
 * action, the mapped data items, and the time and resource of its last change.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class MappedIntegrationEvent
    {
        [DataMember]
        public MappedIntegrationEventIdentity Identity { get; set; }

        [DataMember]
        public IntegrationEvent Event { get; set; }

        [DataMember]
        public IntegrationEventAction Action { get; set; }

        [DataMember]
        public MappedIntegrationDataCollection Data { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }
    }
}
