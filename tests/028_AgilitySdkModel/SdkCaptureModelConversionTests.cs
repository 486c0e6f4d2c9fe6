/*
 * Converts SDK capture types both ways: a scan job message parsed from XML, a document field
 * collection, a runtime field with text alternatives, and a folder with a document but no folder
 * type. The round trips check that going SDK to core and back loses none of these values. They
 * also check that missing parts stay empty or null rather than being filled in.
 */
using Agility.Sdk.Model.Capture;
using Xunit;
using CoreCapture = DalsaTix.Core.Model.Capture;

namespace Tests.SdkModel
{
    /// <summary>SDK scan job inputs, document fields, runtime fields and folders as they convert to and from the core model.</summary>
    public class SdkCaptureModelConversionTests
    {
        [Fact]
        public void AScanJobMessageWithOnlyDocumentFieldsConvertsToTheCore()
        {
            // The scan form sends either document or folder fields, never both.
            const string message = "<DordalixScanCreateNewJobInputs xmlns=\"http://www.galtarix.com/agility/services/sdk\">"
                + "<DocumentTypeId>DT1</DocumentTypeId><ProcessIdentity><Id>P1</Id></ProcessIdentity>"
                + "<DocumentFields><RuntimeField><Id>F1</Id></RuntimeField></DocumentFields></DordalixScanCreateNewJobInputs>";
            // Uses the shared DataContractSerializer reader from the carrier tests, so the message
            // root must carry the SDK namespace.
            var inputs = SdkCaptureCarrierConversionTests.Read<DordalixScanCreateNewJobInputs>(message);

            var core = inputs.ConvertToCoreModel();

            Assert.Equal("DT1", core.DocumentTypeId);
            Assert.Equal("P1", core.ProcessIdentity.Id);
            Assert.Equal("F1", Assert.Single(core.DocumentFields).Id);
            // FolderFields was never sent, yet the core must hold an empty collection, not null.
            Assert.Empty(core.FolderFields);
        }

        [Fact]
        public void DocumentFieldsConvertFromTheCore()
        {
            // The core fields sit in a plain BaseCollection of core DocumentField, while the SDK
            // side uses its own DocumentFieldCollection.
            var core = new DalsaTix.Core.Model.BaseCollection<CoreCapture.DocumentField>
            {
                new CoreCapture.DocumentField { FieldDefinition = new CoreCapture.CaptureField { Name = "Amount" }, RuntimeField = "42" }
            };
            var fields = new DocumentFieldCollection();

            fields.ConvertFromCoreModel(core);

            Assert.Equal("Amount", Assert.Single(fields).FieldDefinition.Name);
            Assert.Equal("42", fields[0].RuntimeField);
        }

        [Fact]
        public void AFieldWithAlternativesRoundTripsThroughTheCore()
        {
            // A single alternative, text 1O0 at confidence 40, nested under the field's system
            // properties.
            var alternatives = new CoreCapture.FieldAlternativeCollection { new CoreCapture.FieldAlternative { Text = "1O0", Confidence = 40 } };
            var core = new CoreCapture.RuntimeField2 { Id = "F1", SystemProperties = new CoreCapture.FieldSystemProperties { DocumentFieldAlternatives = alternatives } };
            var field = new RuntimeField2();

            field.ConvertFromCoreModel(core);
            var back = field.ConvertToCoreModel();

            // The alternative is checked twice: on the SDK field after the first conversion, and
            // on the core field after converting back.
            Assert.Equal("1O0", Assert.Single(field.SystemProperties.DocumentFieldAlternatives).Text);
            Assert.Equal("1O0", Assert.Single(back.SystemProperties.DocumentFieldAlternatives).Text);
        }

        [Fact]
        public void AFolderWithoutATypeRoundTripsThroughTheCoreWithItsDocument()
        {
            var core = new CoreCapture.Folder { Id = "FO1" };
            core.Documents.Add(new CoreCapture.Document { FileName = "scan1.tif" });
            var folder = new Folder();

            folder.ConvertFromCoreModel(core);
            // The folder type is never set, so after core to SDK to core it must still be null,
            // with the one document and its file name intact.
            var back = (CoreCapture.Folder)folder.ConvertToCoreModel();

            Assert.Equal("FO1", back.Id);
            Assert.Null(back.FolderType);
            Assert.Equal("scan1.tif", Assert.Single(back.Documents).FileName);
        }
    }
}
