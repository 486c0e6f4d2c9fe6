using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationSiteSummary
    {
        [DataMember]
        public IntegrationSiteIdentity Identity { get; set; }

        [DataMember]
        public string WebServiceUrl { get; set; }

        [DataMember]
        public IntegrationSiteSettingCollection IntegrationSiteSettings { get; set; }

        [DataMember]
        public bool Online { get; set; }
    }
}
