using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationSite
    {
        [DataMember]
        public IntegrationSiteIdentity Identity { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string WebServiceUrl { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }

        [DataMember]
        public IntegrationSiteSettingCollection IntegrationSiteSettings { get; set; }

        [DataMember]
        public bool Online { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// The OAuth access token the integration calls send; empty when the site uses no OAuth server.
        /// </summary>
        [DataMember]
        public string OAuthAccessToken { get; set; }
    }
}
