using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationSiteSummary
    {
        /// <summary>
        /// A new summary has an identity and an empty settings list, which the SDK conversion fills.
        /// </summary>
        public IntegrationSiteSummary()
        {
            this.Identity = new IntegrationSiteIdentity();
            this.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
        }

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
