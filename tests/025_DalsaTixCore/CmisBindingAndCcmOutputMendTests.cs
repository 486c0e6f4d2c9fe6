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
            var site = new IntegrationSite();
            site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "RepositoryService", Value = "http://cmis.example/repository" });

            BasicHttpBinding binding = CmisHelper.GetServiceBinding(site);

            Assert.Equal(BasicHttpSecurityMode.None, binding.Security.Mode);
            Assert.Equal(50000000L, binding.MaxReceivedMessageSize);
        }

        [Fact]
        public void AnOutputManagementRequestCarriesOrganisationalMetadataThatHasNoValue()
        {
            var configuration = new CCMOutputManagementConfiguration();
            var recipient = new CCMRecipient { RecipientType = "Customer" };
            recipient.ContactItems.Add(new CCMContactItem { Name = "Email", Value = "customer@example.com" });
            configuration.Recipients.Add(recipient);
            var metadata = new OrganisationalMetaDataCollection();
            metadata.Add(new OrganisationalMetaData { Name = "Branch", MetaDataValue = "North" });
            metadata.Add(new OrganisationalMetaData { Name = "Region", MetaDataValue = null });

            string xml = CCMGeneralProcessor.CreateOutputManagementDistribution(configuration, metadata, "Pack", "Project");

            Assert.Contains(">North</Branch>", xml);
            Assert.Contains("<Region", xml);
        }
    }
}
