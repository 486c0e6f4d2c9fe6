using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationSite
    {
        /// <summary>
        /// A new site has an identity (with its add-in identity) and an empty settings list, which
        /// the SDK conversions and the site readers fill.
        /// </summary>
        public IntegrationSite()
        {
            this.Identity = new IntegrationSiteIdentity();
            this.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
        }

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

        /// <summary>
        /// Orders two sites by the server they call (their web service address, case and a closing
        /// slash ignored): 0 means both sites call one server.
        /// </summary>
        public int Compare(IntegrationSite x, IntegrationSite y)
        {
            string first = x == null || x.WebServiceUrl == null ? null : x.WebServiceUrl.TrimEnd('/');
            string second = y == null || y.WebServiceUrl == null ? null : y.WebServiceUrl.TrimEnd('/');
            return string.Compare(first, second, StringComparison.OrdinalIgnoreCase);
        }
    }
}
