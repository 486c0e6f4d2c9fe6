using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationSiteIdentity
    {
        /// <summary>
        /// A new identity has an add-in identity, whose id the site readers and callers set.
        /// </summary>
        public IntegrationSiteIdentity()
        {
            this.AddInId = new IntegrationAddInIdentity();
        }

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
