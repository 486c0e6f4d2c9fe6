namespace DalsaTix.Core.Integration.CCM
{
    using System;
    using System.Linq;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;

    /// <summary>
    /// Helper class for the sign doc process
    /// </summary>
    public class CCMSignDocHelper
    {
        private IntegrationSite signDocSite;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCMSignDocHelper" /> class.
        /// </summary>
        /// <param name="signDocSite">The sign doc site.</param>
        public CCMSignDocHelper(IntegrationSiteIdentity signDocSite)
        {
            // The constructor makes a service call, so building the helper needs the core
            // integration service to be reachable.
            this.PopulateSignDocSite(signDocSite);
        }

        /// <summary>
        /// Gets the sign doc URL.
        /// </summary>
        /// <returns>the sign doc URL</returns>
        public string GetSignDocUrl()
        {
            return this.signDocSite.WebServiceUrl.TrimEnd('/');
        }

        /// <summary>
        /// Gets the sign doc aPI key.
        /// </summary>
        /// <returns>The sign doc aPI key.</returns>
        public string GetSignDocAPIKey()
        {
            string signDocApiKey = string.Empty;
            
            // A plain "APIKey" setting takes precedence over the encrypted one.
            IntegrationSiteSetting encryptedAPiKeyField = this.signDocSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "APIKey");
            if (encryptedAPiKeyField != null)
            {
                signDocApiKey = encryptedAPiKeyField.Value;
            }
            else
            {
                // First throws if neither setting exists.
                encryptedAPiKeyField = this.signDocSite.IntegrationSiteSettings.First(x => x.Name == "EncryptedAPIKey");
                // Decryption uses the site's identity id together with the global security key, so
                // the stored value only decrypts for this site.
                signDocApiKey = PasswordEncryption.Decrypt(encryptedAPiKeyField.Value, this.signDocSite.Identity.Id, GlobalSettings.SecurityKey);
            }
            
            return signDocApiKey;
        }

        /// <summary>
        /// Populates the sign doc site.
        /// </summary>
        /// <param name="signDocSiteIdentity">The sign doc site identity.</param>
        private void PopulateSignDocSite(IntegrationSiteIdentity signDocSiteIdentity)
        {
            // Only these four identity fields are copied into the lookup identity.
            IntegrationSiteIdentity siteIdentity = new IntegrationSiteIdentity
            {
                AddInId = signDocSiteIdentity.AddInId,
                CategoryId = signDocSiteIdentity.CategoryId,
                Location = signDocSiteIdentity.Location,
                Name = signDocSiteIdentity.Name
            };

            using (CoreServiceChannelFactory<IIntegrationService> integrationSiteServiceChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                IIntegrationService integrationSiteServiceChannel = integrationSiteServiceChannelFactory.CreateChannel();
                // The site is read with the system session. Passing false leaves signDocSite
                // unusable if no site is found, and the getters then throw.
                this.signDocSite = integrationSiteServiceChannel.GetIntegrationSite(GlobalSettings.SystemSessionId, siteIdentity, false);
            }
        }
    }
}
