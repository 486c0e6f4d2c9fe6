using System;
using System.Globalization;
using System.Linq;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using Xunit;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
using CaptureFieldType = DalsaTix.Core.Model.Enumerations.CaptureFieldType;
using CommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
using DocumentDataInput = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentDataInput;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

namespace Tests.TaldeRoDocumentServices
{
    [Collection("LicenseProvider")]
    public class TypedDocumentTests : IDisposable
    {
        private const string Vendor = "6F1C00000000000000000000000000A1";
        private const string Total = "6F1C00000000000000000000000000A2";
        private const string Lines = "6F1C00000000000000000000000000A3";
        private static readonly FieldIdentity TypeXml = new FieldIdentity("87CD1C8417224896876BC80C77D21A01", -1, -1);

        /// <summary>
        /// A document of the type Invoice (fields Vendor and Total), created in a folder with its field values as 025's
        /// CaptureDocumentProcessor creates one (the type's XML in its property, each value under the type's id of the field
        /// named), has its Vendor updated and read back; a field the type lacks is refused and leaves no document behind.
        /// </summary>
        [Fact]
        public void ATypedDocumentsFieldsAreSetUpdatedAndReadByTheTypesFieldIds()
        {
            var sdk = Sdk(out string folderId);
            string type = InvoiceXml;

            var created = sdk.CreateDocuments(folderId, null, null, new[] { new DocumentDataInput { Properties = new[] { new FieldIdentityValuePair(TypeXml, type, null), Value(Vendor, "Acme"), Value(Total, 12.5) } } }).Single();
            sdk.UpdateDocumentPropertyValues(created.DocumentId, new[] { Value(Vendor, "Globex") });

            var read = sdk.GetDocument(created.DocumentId).Fields;
            Assert.Equal("Globex", read.Single(f => f.Id == Vendor).Value);
            Assert.Equal(12.5, read.Single(f => f.Id == Total).DoubleValue);
            Assert.ThrowsAny<DocumentServicesException>(() => sdk.CreateDocuments(folderId, null, null, new[] { new DocumentDataInput { Properties = new[] { new FieldIdentityValuePair(TypeXml, type, null), Value("6F1C00000000000000000000000000A9", "x") } } }));
            Assert.Equal(new[] { created.DocumentId }, sdk.GetFolder(folderId).Documents.Select(d => d.Id));
        }

        /// <summary>
        /// An Invoice's Text field Vendor and Number field Total, read back by the type's field ids through
        /// GetDocumentPropertyValues as 025's CaptureDocumentProcessor reads a document's values, answer their values.
        /// </summary>
        [Fact]
        public void ATypedDocumentsFieldValuesAreReadByTheTypesFieldIds()
        {
            var sdk = Sdk(out string folderId);
            var created = sdk.CreateDocuments(folderId, null, null, new[] { new DocumentDataInput { Properties = new[] { new FieldIdentityValuePair(TypeXml, InvoiceXml, null), Value(Vendor, "Acme"), Value(Total, 12.5) } } }).Single();

            Assert.Equal(new object[] { "Acme", 12.5 }, sdk.GetDocumentPropertyValues(created.DocumentId, new[] { new FieldIdentity(Vendor, -1, -1), new FieldIdentity(Total, -1, -1) }));
        }

        /// <summary>
        /// An Invoice's Number field Total, created as 12.5 and updated to 7.25 under a culture with a decimal comma,
        /// keeps the texts "12.5" and "7.25", the invariant form that the services parse numbers in.
        /// </summary>
        [Fact]
        public void ANumbersTextIsInvariantUnderACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var sdk = Sdk(out string folderId);
                var created = sdk.CreateDocuments(folderId, null, null, new[] { new DocumentDataInput { Properties = new[] { new FieldIdentityValuePair(TypeXml, InvoiceXml, null), Value(Total, 12.5) } } }).Single();
                object text() => sdk.GetDocument(created.DocumentId).Fields.Single(f => f.Id == Total).Value;

                Assert.Equal("12.5", text());
                sdk.UpdateDocumentPropertyValues(created.DocumentId, new[] { Value(Total, 7.25) });
                Assert.Equal("7.25", text());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// A whole-table update of an Invoice's table Lines with a value that is not rows (a string) is refused and
        /// leaves the table's rows in place.
        /// </summary>
        [Fact]
        public void AWholeTableUpdateWithAValueThatIsNotRowsKeepsTheRows()
        {
            var sdk = Sdk(out string folderId);
            var created = sdk.CreateDocuments(folderId, null, null, new[] { new DocumentDataInput { Properties = new[] { new FieldIdentityValuePair(TypeXml, InvoiceXml, null) } } }).Single();
            var lines = new FieldIdentity(Lines, -1, -1);
            sdk.UpdateDocumentPropertyValue(created.DocumentId, lines, new[] { new object[] { "Bolt" } });

            Assert.ThrowsAny<Exception>(() => sdk.UpdateDocumentPropertyValue(created.DocumentId, lines, "Bolt"));
            Assert.Single(sdk.GetDocument(created.DocumentId).Fields.Single(f => f.Id == Lines).Table.Rows);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", null);
        }

        private static string InvoiceXml
        {
            get
            {
                var invoice = new DocumentType();
                invoice.Identity = new DocumentTypeIdentity { Id = "6F1C0000000000000000000000000D01", Name = "Invoice", Version = 1 };
                var fields = new FieldGroup { Name = "Main" };
                fields.Fields.Add(new SimpleField { Identity = new DalsaTix.Core.Model.Capture.FieldIdentity { Id = Vendor, Name = "Vendor" }, Name = "Vendor", FieldType = CaptureFieldType.Text });
                fields.Fields.Add(new SimpleField { Identity = new DalsaTix.Core.Model.Capture.FieldIdentity { Id = Total, Name = "Total" }, Name = "Total", FieldType = CaptureFieldType.Number });
                fields.Fields.Add(new DalsaTix.Core.Model.Capture.TableField { Identity = new DalsaTix.Core.Model.Capture.FieldIdentity { Id = Lines, Name = "Lines" }, Name = "Lines", FieldColumns = { new CaptureField("6F1C00000000000000000000000000A4", "Item", CaptureFieldType.Text) } });
                invoice.FieldGroups.Add(fields);
                return XmlConverter.ConvertToXml(invoice);
            }
        }

        /// <summary>The document services, with a folder of the type Mail made in them.</summary>
        private static ISdkService Sdk(out string folderId)
        {
            var sdk = DocumentServicesFactory.GetSdkDocumentService(new CommonInfo { UserId = "user", ActivityType = ActivityType.ValidationActivity }, InMemoryDocumentServicesTests.Configuration());
            string rootType = "<FolderType><Identity><Id>6f1c0000-0000-0000-0000-000000000021</Id><Name>Mail</Name><Version>1</Version></Identity>" +
                "<ChildFolderTypes><FolderType><Identity><Id>6f1c0000-0000-0000-0000-000000000020</Id><Name>Batch</Name><Version>1</Version></Identity></FolderType></ChildFolderTypes></FolderType>";
            folderId = sdk.CreateFolder(null, new[] { new FieldIdentityValuePair(TypeXml, rootType, null) });
            return sdk;
        }

        private static FieldIdentityValuePair Value(string fieldId, object value) => new FieldIdentityValuePair(new FieldIdentity(fieldId, -1, -1), value, null);
    }
}
