/*
 * Serializable event identity given as two plain strings, an event source id and an event name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationEventIdentity2
    {
        [DataMember]
        public string EventSourceId { get; set; }

        [DataMember]
        public string EventName { get; set; }
    }
}
