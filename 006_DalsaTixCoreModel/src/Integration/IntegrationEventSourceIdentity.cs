/*
 * Serializable identity of an integration event source, holding only its id.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationEventSourceIdentity
    {
        [DataMember]
        public string EventSourceId { get; set; }
    }
}
