using System;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Core.Integration.CCM.ServiceReferences;
using DalsaTix.Core.Model.Integration.CCM;

namespace DalsaTix.Core.Integration.CCM
{
    /// <summary>
    /// Represents the CCM Communicator class.
    /// </summary>
    public class CCMCommunicator50 : CCMCommunicator45
    {
        /// <summary>
        /// Initializes an instance of the CCMCommunicator class.
        /// </summary>
        /// <param name="siteSummary">An object that contains the integration site summary required to send the message via the CCM integration.</param>
        public CCMCommunicator50(
            DalsaTix.Core.Model.Integration.IntegrationSiteSummary siteSummary)
            : base(siteSummary)
        {
        }

        /// <summary>
        /// This method compose/merges documents with a data backbone and sign package using the SignDoc platform.
        /// </summary>
        /// <param name="composeActivityConfiguration">An object that contains the parameters required for the compose and, sign activity.</param>
        /// <param name="ktaActivityId">The activity identifier.</param>
        /// <returns>The output of the compose and sign activity.</returns>
        protected override CCMComposeActivityOutput ExecuteComposeAndSign(
            CCMComposeActivityConfiguration composeActivityConfiguration,
            string ktaActivityId)
        {

            // Only the configuration, its SignDoc distribution settings and their GarrotixSite are
            // checked here; Project, Template and DataBackboneXml are dereferenced unchecked in
            // the service call below.
            ArgumentValidator.ValidateForNotNull("composeActivityConfiguration", composeActivityConfiguration);
            ArgumentValidator.ValidateForNotNull(
                "composeActivityConfiguration.SignDocDistributionSettings",
                composeActivityConfiguration.SignDocDistributionSettings);
            ArgumentValidator.ValidateForNotNull(
                "composeActivityConfiguration.SignDocDistributionSettings.GarrotixSite",
                composeActivityConfiguration.SignDocDistributionSettings.GarrotixSite);
            CCMComposeActivityOutput composeActivityOutput = new CCMComposeActivityOutput();
            // The helper is built from the GarrotixSite, so the SignDoc URL and API key passed to
            // the service both come from that site's settings.
            CCMSignDocHelper signDocHelper =
                new CCMSignDocHelper(composeActivityConfiguration.SignDocDistributionSettings.GarrotixSite);
            byte [] documentPack = null;
            string trackingId = string.Empty;
            string signDocPackageId = string.Empty;

            // Execute the compose and sign action
            using (TPInTheCloudClientDistribute tpInTheCloudClient =
                    new TPInTheCloudClientDistribute(this.Binding, this.Endpoint))
            {
                // This scope is necessary to AddAuthenticationToClient because OperationContext.Current becomes null when some server side code is called
                using (OperationContextScope scope = new OperationContextScope(tpInTheCloudClient.InnerChannel))
                {
                    AddAuthenticationToClient();
                    // This call must stay inside the scope, because the authentication added just
                    // before is attached to this operation context. When the configuration has no
                    // tracking ID, this.TraceJobId is sent instead. The SignDoc base URL is joined
                    // to "cirrus/rest" with a single slash, so a URL that already ends in "/"
                    // gives a double slash.
                    tpInTheCloudClient.KTAComposeAndSignDocumentPackV2(
                        this.PartnerId,
                        this.CustomerId,
                        "KTACCMDistribution",
                        "V2",
                        string.IsNullOrEmpty(composeActivityConfiguration.TrackingId) ? this.TraceJobId :
                        composeActivityConfiguration.TrackingId,
                        composeActivityConfiguration.Project.Name,
                        CCMGeneralProcessor.GetTemplateTypeAsString(composeActivityConfiguration.Template.TemplateType),
                        CCMGeneralProcessor.GetTemplateName(composeActivityConfiguration.Template),
                        System.Text.Encoding.UTF8.GetBytes(composeActivityConfiguration.DataBackboneXml),
                        new Uri(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1}",
                            signDocHelper.GetSignDocUrl(), "cirrus/rest")),
                        signDocHelper.GetSignDocAPIKey(),
                        ktaActivityId,
                        null,
                        TemplateVersion,
                        CCMSerializer.SerializeToByteArray(CCMGeneralProcessor.CreateOutputFormats(composeActivityConfiguration)),
                        string.Empty,
                        composeActivityConfiguration.StorePackage,
                        out trackingId,
                        out signDocPackageId,
                        out documentPack);
                }
            }

            // The package ID is copied whether or not the package is stored. The tracking ID the
            // service returns is not used in the output.
            composeActivityOutput.SignDocPackageId = signDocPackageId;
            // When the package is stored, the data backbone is read back from the returned pack
            // rather than the input, so the output reflects what the service composed.
            if (composeActivityConfiguration.StorePackage)
            {
                composeActivityOutput.DocumentData = documentPack;
                composeActivityOutput.DataBackboneXml =
                    CCMZipFileProcessor.ExtractDataBackboneFromDocumentPack(documentPack);
            }
            else
            {
                // Without a stored package there is no pack to read, so the output echoes the XML
                // that was sent.
                composeActivityOutput.DataBackboneXml = composeActivityConfiguration.DataBackboneXml;
            }

            // An empty or null backbone is left as it is, so the declaration tag is stripped only
            // when there is XML to strip.
            if (!string.IsNullOrEmpty(composeActivityOutput.DataBackboneXml))
            {
                composeActivityOutput.DataBackboneXml =
                    ExtractXmlWithoutDeclarationTag(composeActivityOutput.DataBackboneXml);
            }

            return composeActivityOutput;
        }
    }
}
