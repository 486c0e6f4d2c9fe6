/*
 * Three tests cover integration helpers: the WCF binding built from a CMIS site's settings, the
 * XML distribution built for a CCM output management request, and the URL whitelist check made
 * when a CCM communicator is created. The last test writes server settings into the shared cache
 * and removes them in finally, so later tests do not see its whitelist.
 */
using System.ServiceModel;
using DalsaTix.Core.Integration.CCM;
using DalsaTix.Core.Integration.Cmis;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using Xunit;

namespace Tests.Core
{
    /// <summary>The binding of a CMIS site and the organisational metadata of a CCM output management request.</summary>
    public class CmisBindingAndCcmOutputMendTests
    {
        [Fact]
        public void ACmisSiteWithoutAnAuthenticationSettingStillGetsItsBinding()
        {
            // The site's only setting is the repository service address, with no authentication
            // setting.
            var site = new IntegrationSite();
            site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "RepositoryService", Value = "http://cmis.example/repository" });

            BasicHttpBinding binding = CmisHelper.GetServiceBinding(site);

            Assert.Equal(BasicHttpSecurityMode.None, binding.Security.Mode);
            // Besides having no security, the binding must accept messages of up to 50,000,000
            // bytes.
            Assert.Equal(50000000L, binding.MaxReceivedMessageSize);
        }

        [Fact]
        public void AnOutputManagementRequestCarriesOrganisationalMetadataThatHasNoValue()
        {
            var configuration = new CCMOutputManagementConfiguration();
            var recipient = new CCMRecipient { RecipientType = "Customer" };
            recipient.ContactItems.Add(new CCMContactItem { Name = "Email", Value = "customer@example.com" });
            configuration.Recipients.Add(recipient);
            // Region's value is null, which is the case being tested.
            var metadata = new OrganisationalMetaDataCollection();
            metadata.Add(new OrganisationalMetaData { Name = "Branch", MetaDataValue = "North" });
            metadata.Add(new OrganisationalMetaData { Name = "Region", MetaDataValue = null });

            string xml = CCMGeneralProcessor.CreateOutputManagementDistribution(configuration, metadata, "Pack", "Project");

            Assert.Contains(">North</Branch>", xml);
            // Matching only "<Region" accepts an empty element in either its self-closing or
            // open-close form.
            Assert.Contains("<Region", xml);
        }

        [Fact]
        public void ACcmSiteOutsideTheUrlWhitelistIsRefusedBeforeItIsAskedForItsVersion()
        {
            var settings = new DalsaTix.Core.Model.Server.ServerSettings();
            // Only ccm.example is allowed, so localhost falls outside the whitelist.
            settings.ServerEntity.Whitelists.AllowAll = false;
            settings.ServerEntity.Whitelists.Urls.Add("http://ccm.example");
            DalsaTix.Common.Caching.ServerSettingsCache.UpdateItem(settings);
            var site = new IntegrationSiteSummary { WebServiceUrl = "http://localhost" };
            site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "PortNumber", Value = "18479" });
            try
            {
                // ThrowsAny also accepts derived exception types. The test relies on the message
                // matching the whitelist error string.
                var refused = Assert.ThrowsAny<System.Exception>(() => DalsaTix.Core.Integration.Factories.CCMCommunicatorFactory.CreateCommunicator(site));
                Assert.Equal(DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.CSWhitelistInvalidWebService), refused.Message);
            }
            finally
            {
                DalsaTix.Common.Caching.ServerSettingsCache.RemoveItem();
            }
        }
    }
}
