/*
 * Checks integration sites, site summaries, schedule settings, job documents and one service
 * contract. The site tests build core sites and convert them to the SDK: one has a credentials
 * setting whose value is the XML of a variable collection, and one has no identity. The other
 * carriers are read from XML with parts left out. The contract test reads the operations of
 * ICaptureRuntimeService through WCF's ContractDescription.
 */
using System.ServiceModel.Description;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Jobs;
using DalsaTix.Common.Xml;
using Xunit;
using CoreIntegration = DalsaTix.Core.Model.Integration;
using CoreVariables = DalsaTix.Core.Model.Variables;

namespace Tests.SdkModel
{
    /// <summary>SDK integration sites, schedules, job documents and service contracts.</summary>
    public class SdkSiteScheduleAndJobDocumentConversionTests
    {
        /// <summary>
        /// Namespace put on the root element of each message built from it in this class.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void ACoreUscSiteWithCredentialVariablesConvertsTwice()
        {
            var variables = new CoreVariables.VariableIdentityCollection { new CoreVariables.VariableIdentity { Id = "V1", Name = "Secret" } };
            // The credential variables are turned into XML with XmlConverter and stored as the
            // value of the CredentialsSecretNameVars setting.
            string xml = XmlConverter.ConvertToXml(variables);
            var core = new CoreIntegration.IntegrationSite();
            // The add-in id is set to a fixed value taken as it stands.
            core.Identity.AddInId.Id = "A8D90EC3527C4A67989C191E24AB429A";
            core.IntegrationSiteSettings.Add(new CoreIntegration.IntegrationSiteSetting { Name = "CredentialsSecretNameVars", Value = xml });

            // The same core site is converted twice. This lets the test check that the core
            // setting's value is left unchanged and that both conversions give the same setting
            // value.
            var first = new IntegrationSite();
            first.ConvertFromCoreModel(core);
            var second = new IntegrationSite();
            second.ConvertFromCoreModel(core);

            Assert.Equal(xml, core.IntegrationSiteSettings[0].Value);
            Assert.Equal(first.IntegrationSiteSettings[0].Value, second.IntegrationSiteSettings[0].Value);
        }

        [Fact]
        public void ACoreSiteWithSettingsButNoIdentityConverts()
        {
            // With a null Identity and one settings entry, the setting's value must still reach
            // the SDK site.
            var core = new CoreIntegration.IntegrationSite { Identity = null, Name = "Archive" };
            core.IntegrationSiteSettings.Add(new CoreIntegration.IntegrationSiteSetting { Name = "Url", Value = "http://archive" });

            var site = new IntegrationSite();
            site.ConvertFromCoreModel(core);

            Assert.Equal("http://archive", site.IntegrationSiteSettings[0].Value);
        }

        [Fact]
        public void ASiteSummaryReceivedWithoutIdentityOrSettingsConverts()
        {
            // Only WebServiceUrl is sent, with no identity or settings.
            var summary = SdkCaptureCarrierConversionTests.Read<IntegrationSiteSummary>("<IntegrationSiteSummary xmlns=\"" + Sdk + "\"><WebServiceUrl>http://ecm</WebServiceUrl></IntegrationSiteSummary>");

            var core = summary.ConvertToCoreModel();

            Assert.Equal("http://ecm", core.WebServiceUrl);
        }

        [Fact]
        public void ScheduleSettingsReceivedWithoutDeploymentSettingsConvert()
        {
            // An empty element must still give non-null DeploymentScheduleSettings in the core.
            var settings = SdkCaptureCarrierConversionTests.Read<ScheduleSettings>("<ScheduleSettings xmlns=\"" + Sdk + "\"/>");

            Assert.NotNull(settings.ConvertToCoreModel().DeploymentScheduleSettings);
        }

        [Fact]
        public void AJobDocumentReceivedWithoutStatusConverts()
        {
            // Only Name is sent, with no status.
            var document = SdkCaptureCarrierConversionTests.Read<JobDocument>("<JobDocument xmlns=\"" + Sdk + "\"><Name>Invoice</Name></JobDocument>");

            Assert.Equal("Invoice", document.ConvertToCoreModel().Name);
        }

        [Fact]
        public void TheCaptureRuntimeContractOffersRestoreDocumentProblem2()
        {
            // GetContract builds the description from the service contract type, and Find looks up
            // the operation by name, returning null when it is absent.
            var contract = ContractDescription.GetContract(typeof(ICaptureRuntimeService));

            Assert.NotNull(contract.Operations.Find("RestoreDocumentProblem2"));
        }
    }
}
