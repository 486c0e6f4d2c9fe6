using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationSiteIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public IntegrationAddInIdentity AddInId { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string CategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Enumerations.ProcessReferenceType IntegrationType { get; set; }
    }
}
