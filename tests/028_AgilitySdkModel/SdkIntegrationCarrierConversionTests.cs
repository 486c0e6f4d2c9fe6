/*
 * Converts SDK integration carriers to the core model. A CCM server comes from the core with its
 * projects. A Dax field, sign-documents settings, a signing document and an AI provider summary
 * are parsed from hand-written XML by the shared Read helper. Each XML message leaves out a nested
 * member, and the test checks that the core object still gets a non-null or empty value in its
 * place.
 */
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.CCM;
using Agility.Sdk.Model.Integration.Garrotix;
using Agility.Sdk.Model.Integration.GenerativeAI;
using Xunit;
using CoreCCM = DalsaTix.Core.Model.Integration.CCM;

namespace Tests.SdkModel
{
    /// <summary>SDK CCM, Dynamics AX, Garrotix signing and generative AI carriers as they convert.</summary>
    public class SdkIntegrationCarrierConversionTests
    {
        /// <summary>
        /// The XML roots need this SDK namespace for the serializer to bind their elements.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void ACCMServerFromTheCoreGetsItsProjects()
        {
            var core = new CoreCCM.CCMServer
            {
                Identity = new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity { Name = "CCM" },
                Projects = new CoreCCM.CCMProjectCollection(),
            };
            // The project gets an empty pack collection; only the server name and the project name
            // are checked.
            core.Projects.Add(new CoreCCM.CCMProject { Identity = new CoreCCM.CCMProjectIdentity { Name = "Letters" }, Packs = new CoreCCM.CCMPackCollection() });

            var server = new CCMServer();
            server.ConvertFromCoreModel(core);

            Assert.Equal("CCM", server.Identity.Name);
            Assert.Equal("Letters", Assert.Single(server.Projects).Identity.Name);
        }

        [Fact]
        public void ADynamicsAxFieldSentWithoutChildFieldsConverts()
        {
            // The element is named VariableId on the SDK side, and the test expects its value on
            // the core VariableName.
            var field = SdkCaptureCarrierConversionTests.Read<DaxField>("<DaxField xmlns=\"" + Sdk + "\"><AttributeName>CustAccount</AttributeName><VariableId>V1</VariableId></DaxField>");

            var core = field.ConvertToCoreModel();

            Assert.Equal("CustAccount", core.AttributeName);
            Assert.Equal("V1", core.VariableName);
        }

        [Fact]
        public void ASignDocumentsActivitySentWithoutItsTemplatesConverts()
        {
            var settings = SdkCaptureCarrierConversionTests.Read<SignDocumentsActivitySettings>("<SignDocumentsActivitySettings xmlns=\"" + Sdk + "\"><TemplateType>1</TemplateType></SignDocumentsActivitySettings>");

            // TemplateType 1 must carry over as the number 1, and both template members must exist
            // although neither was sent.
            var core = (DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings)settings.ConvertToCoreModel();

            Assert.Equal(1, (int)core.TemplateType);
            Assert.NotNull(core.GarrotixTemplate);
            Assert.NotNull(core.GeneratedDocumentTemplate);
        }

        [Fact]
        public void ASigningDocumentSentWithoutItsFieldListsConverts()
        {
            var document = SdkCaptureCarrierConversionTests.Read<SigningDocument>("<SigningDocument xmlns=\"" + Sdk + "\"><Id>D1</Id><Name>Contract</Name></SigningDocument>");

            var core = document.ConvertToCoreModel();

            Assert.Equal("Contract", core.Name);
            // TextFields was not sent, so the core document must hold an empty list.
            Assert.Empty(core.TextFields);
        }

        [Fact]
        public void ANewProviderSummarySentWithoutAnIdentityConverts()
        {
            // AIProviderType is sent as the number 1, and Identity is not sent, yet the core
            // summary must still have an identity.
            var summary = SdkCaptureCarrierConversionTests.Read<AIProviderSummary>("<AIProviderSummary xmlns=\"" + Sdk + "\"><DisplayName>Gpt</DisplayName><AIProviderType>1</AIProviderType></AIProviderSummary>");

            var core = summary.ConvertToCoreModel();

            Assert.Equal("Gpt", core.DisplayName);
            Assert.NotNull(core.Identity);
        }
    }
}
