/*
 * Deserializes SDK carriers from hand-written XML, as a service would receive them with members
 * left out, and checks that each converts to the core model with usable values. One document goes
 * the other way, from core to SDK. Read is shared with the other test classes in this namespace.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.CaptureSolutions;
using Xunit;

namespace Tests.SdkModel
{
    /// <summary>SDK capture and capture solution carriers (export requests, project definitions, runtime fields and documents) as they convert.</summary>
    public class SdkCaptureCarrierConversionTests
    {
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        /// <summary>
        /// Parses the message with DataContractSerializer for the given type. Elements must be in
        /// the SDK namespace to bind, and members absent from the XML stay unset, because that
        /// serializer builds the object without running its constructor.
        /// </summary>
        internal static T Read<T>(string message) =>
            (T)new DataContractSerializer(typeof(T)).ReadObject(XmlReader.Create(new StringReader(message)));

        [Fact]
        public void AnExportRequestWithoutThePagesFlagExportsPagesAndSourceFiles()
        {
            // No pages flag is sent, yet the core request is expected to export pages and source
            // files.
            var input = Read<ExportZipInput>("<ExportZipInput xmlns=\"" + Sdk + "\"><FolderId>F1</FolderId><JobId>J1</JobId></ExportZipInput>");

            Assert.True(input.ConvertToCoreModel().ExportPagesAndSourceFile);
        }

        [Fact]
        public void AProjectDefinitionSentWithoutItsInfoConverts()
        {
            // Only ProjectFile is sent; its base64 content must arrive as the bytes listed below,
            // and the core Info must still be non-null.
            var definition = Read<ProjectDefinition>("<ProjectDefinition xmlns=\"" + Sdk + "\"><ProjectFile>AQID</ProjectFile></ProjectDefinition>");

            var core = definition.ConvertToCoreModel();

            Assert.Equal(new byte[] { 1, 2, 3 }, core.ProjectFile);
            Assert.NotNull(core.Info);
        }

        [Fact]
        public void AFieldKeepsItsIdWhenSentToTheCore()
        {
            var field = new RuntimeFieldData { Id = "5D1C0E2A", Name = "InvoiceNumber", Value = "INV-0042" };

            var core = field.ConvertToCoreModel();

            Assert.Equal("5D1C0E2A", core.Id);
            Assert.Equal("InvoiceNumber", core.Name);
        }

        [Fact]
        public void ADocumentFromTheCoreKeepsItsTypeNameAndGroup()
        {
            // The document group is never assigned, only its Id and Name set, so the core document
            // must already hold one when it is created.
            var core = new DalsaTix.Core.Model.Capture.RuntimeDocument { DocumentTypeName = "Invoice" };
            core.DocumentGroup.Id = "G1";
            core.DocumentGroup.Name = "Finance";

            var document = new RuntimeDocument();
            document.ConvertFromCoreModel(core);

            Assert.Equal("Invoice", document.DocumentTypeName);
            Assert.Equal("G1", document.DocumentGroup.Id);
            Assert.Equal("Finance", document.DocumentGroup.Name);
        }
    }
}
