/*
 * Serializable identity of an integration event: its runtime name, together with the identities of
 * its integration site and its event source.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationEventIdentity
    {
        [DataMember]
        public string RuntimeName { get; set; }

        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        [DataMember]
        public IntegrationEventSourceIdentity IntegrationEventSourceIdentity { get; set; }
    }
}
