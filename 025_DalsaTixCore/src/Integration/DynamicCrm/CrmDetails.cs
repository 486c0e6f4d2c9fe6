namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.ServiceModel.Description;

    /// <summary>
    /// The connection details of one Dynamics CRM site, read from its site settings by
    /// CrmHelper.GetCrmDetails.
    /// </summary>
    public class CrmDetails
    {
        public string ServerAddress { get; set; }

        public string OrganizationName { get; set; }

        public string Domain { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsSecure { get; set; }

        /// <summary>
        /// True for a CRM Online site, which is reached by OAuth with ClientId.
        /// </summary>
        public bool IsOnline { get; set; }

        public string ClientId { get; set; }

        public Uri OrganizationServiceUrl { get; set; }

        public ClientCredentials ClientCredentials { get; set; }

        public ClientCredentials DeviceCredentials { get; set; }
    }
}
