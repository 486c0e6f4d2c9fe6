/*
 * Serializable identity of a mapped integration event, holding only its id.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class MappedIntegrationEventIdentity
    {
        [DataMember]
        public string Id { get; set; }
    }
}
