/*
 * Defines the serializable contracts for an AI proxy service: an endpoint with a URL and region, a
 * collection of such endpoints, and an info object carrying an API key, remaining token counts and
 * a tenant code. The tenant code is resolved when it is read.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Core.Model.AIProxyServices
{
    [DataContract]
    public class AIProxyServiceInfo
    {
        /// <summary>
        /// Starts empty, so TenantCode returns an empty string rather than null when nothing was
        /// assigned and the deployment is single-tenant.
        /// </summary>
        private string tenantCode = string.Empty;

        public AIProxyServiceInfo()
        {
        }

        [DataMember]
        public string APIKey { get; set; }

        [DataMember]
        public long RemainingTokensForDevelopment { get; set; }

        [DataMember]
        public long RemainingTokensForExtraction { get; set; }

        [DataMember]
        public string TenantCode { get => getTenantCode(); set => tenantCode = value; }

        #region PrivateMethods
        /// <summary>
        /// This method identifies the tenant by getting the TenantCode from the application settings.
        /// </summary>
        private string getTenantCode()
        {
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                // Overwrites any value given to the setter on every read, so in a multitenant
                // deployment the application setting always wins.
                tenantCode = ApplicationSettings.TenantCode;
            }

            return tenantCode;
        }
        #endregion PrivateMethods
    }

    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Reviewed and approved.")]
    [DataContract]
    public class AIProxyService
    {
        public AIProxyService()
        {
        }

        [DataMember]
        public string URL { get; set; }

        [DataMember]
        public string Region { get; set; }
    }

    [CollectionDataContract]
    public class AIProxyServiceCollection : BaseCollection<AIProxyService>
    {
        public AIProxyServiceCollection()
            : base()
        {
        }
    }
}
