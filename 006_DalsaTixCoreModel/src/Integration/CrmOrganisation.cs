/*
 * Describes a CRM organisation: its id, name, description and the URL of the CRM service behind
 * it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class CrmOrganisation
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CrmServiceUrl { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
