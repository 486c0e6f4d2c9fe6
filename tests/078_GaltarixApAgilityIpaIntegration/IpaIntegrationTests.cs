/*
 * Exercises the IPA invoice import. IpaImportProcessor drives IpaInvoiceImporter, which fetches
 * the capture document and its text extension, reads them through IpaInvoiceReader and the XML
 * field map, and converts the invoice with IpaInvoiceConverter before it is written to the
 * AP-Agility database. ApCaseRunner then starts the workflow case, and ApDocumentCreator copies
 * the document. Each component takes its collaborators through Set... methods, so the tests hand
 * in Fake services and accessor subclasses that record their arguments and return values the test
 * sets.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.IpaIntegration;
using Galtarix.ApAgility.IpaIntegration.FieldMap;
using Galtarix.ApAgility.IpaIntegration.Ipa;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.ObjectModel;
using Tests.Common;
using Xunit;

namespace Tests.ApAgilityIpaIntegration
{
    /// <summary>
    /// The import of a captured IPA invoice into AP-Agility. The workflow server's SDK services are
    /// stand-ins handed to the service context; the database accessors are handed in where the code
    /// takes them (SQL Server can't run here).
    /// </summary>
    public class IpaIntegrationTests : IDisposable
    {
        /// <summary>
        /// The document type id that the importer accepts. IpaDocument gives every test document
        /// this type, and ImportRefusesADocumentOfAnotherType overwrites it.
        /// </summary>
        private const string IpaDocumentType = "B1290565473F48E6901FF2BED5965D8E";

        /// <summary>
        /// Each property binds a model name to a database column and takes its value from an
        /// element of the extension XML (tag) or from a document field (field). It may also give a
        /// type (int, date or amount) and a dependsOn field. Values in root and header go to the
        /// invoice header. Lines, taxLines and glLines each produce invoice lines of their own
        /// kind.
        /// </summary>
        private const string Map =
            "<map>" +
            "<root><property name='ClientID' column='CLIENT_ID' tag='ClientID' type='int'/></root>" +
            "<header>" +
            "<property name='InvoiceNumber' column='INVOICE_NUMBER' tag='InvoiceNumber'/>" +
            "<property name='InvoiceDate' column='INVOICE_DATE' tag='InvoiceDate' type='date'/>" +
            "<property name='InvoiceAmount' column='INVOICE_AMOUNT' tag='Total' type='amount'/>" +
            "<property name='InvoiceType' column='INVOICE_TYPE' tag='InvoiceType'/>" +
            "<property name='VendorId' column='IPA_VENDOR_ID' tag='VendorId'/>" +
            "<property name='CompanyCode' column='COMPANY_CODE' field='Company'/>" +
            "<property name='Buyer' column='BUYER' field='Buyer'/>" +
            "<property name='BuyerPhone' column='BUYER_PHONE' field='BuyerPhone' dependsOn='Buyer'/>" +
            "</header>" +
            "<lines><property name='Description' column='DESCRIPTION' tag='Description'/><property name='UoQ' column='QUANTITY' tag='Qty' type='amount'/></lines>" +
            "<taxLines><property name='Description' column='DESCRIPTION' tag='Description'/></taxLines>" +
            "<glLines><property name='GlAccount' column='GL_ACCOUNT' tag='Account'/></glLines>" +
            "</map>";

        /// <summary>
        /// The text extension for the document. The invoice date 05.03.2024 read with DDMMYYYY
        /// gives 5 March 2024. The second item line has an empty Qty, and there is one tax line and
        /// one GL line.
        /// </summary>
        private const string Xml =
            "<Invoice><ClientID>5</ClientID>" +
            "<InvHeader><InvoiceNumber>INV-9</InvoiceNumber><InvoiceDate>05.03.2024</InvoiceDate><Total>120.5</Total><InvoiceType>NO-PO</InvoiceType><VendorId>V7</VendorId></InvHeader>" +
            "<InvLines><Line><Description>Paper</Description><Qty>3</Qty></Line><Line><Description>Pens</Description><Qty></Qty></Line></InvLines>" +
            "<TaxLines><Line><Description>VAT</Description></Line></TaxLines>" +
            "<GLLines><Line><Account>4711</Account></Line></GLLines>" +
            "</Invoice>";

        /// <summary>
        /// xUnit creates a new instance for each test, so each test writes and deletes its own
        /// randomly named map file.
        /// </summary>
        private readonly string _mapFile = Path.Combine(Path.GetTempPath(), "078_" + Path.GetRandomFileName() + ".xml");

        public IpaIntegrationTests()
        {
            File.WriteAllText(_mapFile, Map);
        }

        public void Dispose()
        {
            File.Delete(_mapFile);
        }

        [Fact]
        public void ImportInvoiceReadsTheDocumentMatchesItAndWritesItThroughTheApaDatabase()
        {
            // The map file ships beside the service's assemblies.
            string deployedMap = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, IpaInvoiceImporter.MapFileName);
            // The importer loads its map from the application's base directory under MapFileName,
            // so the file is written there and removed in the finally block below so that it does
            // not outlive this test.
            File.WriteAllText(deployedMap, Map);
            // GetDocument builds an IPA document whose id is the call's third argument and whose
            // Company field is "1000".
            var documents = new Fake<ICaptureDocumentService>()
                .On("GetDocument", a => IpaDocument((string)a[2], "1000"))
                .On("GetTextExtension", a => Xml);
            var context = Context(documents);
            // No SQL Server listens here: the invoice writer's connection is refused.
            context.SetApaConnectionString("Data Source=127.0.0.1,1;Connect Timeout=2;Integrated Security=false;User ID=x;Password=y");
            // Business unit 11 belongs to active organization 3, so unit matching succeeds and the
            // vendor lookup is asked with unit 11.
            var units = new Units { CompanyUnit = new BusinessUnitIdWithStatus { BusinessUnitId = 11, OrganizationId = 3, OrganizationIsActive = true } };
            // No Match is set, so the vendor lookup returns null.
            var vendors = new Vendors();
            var importer = new IpaInvoiceImporter(context);
            importer.SetInvoiceConverter(Converter(context, units, vendors));
            // The recording runner lets the test assert that no case was started when the write
            // failed.
            var caseRunner = new CaseRunner(context);
            var processor = new IpaImportProcessor("S1");
            processor.SetServiceContext(context);
            processor.SetImporter(importer);
            processor.SetCaseRunner(caseRunner);

            try
            {
                // The third argument is the comma-separated list of active document fields, so the
                // Company field is read into CompanyCode.
                Assert.ThrowsAny<SqlException>(() => processor.ImportInvoice("DOC1", "DDMMYYYY", "Company"));
            }
            finally
            {
                File.Delete(deployedMap);
            }

            // The trace up to the failing write: the document is read once by id, its extension is
            // read by ExtensionName, unit matching receives the company code "1000" from the
            // Company field, and the vendor lookup receives "V7" with unit 11.
            Assert.Equal(new[] { "DOC1" }, documents.CallsOf("GetDocument").Select(a => (string)a[2]));
            Assert.Equal(IpaInvoiceImporter.ExtensionName, documents.CallsOf("GetTextExtension").Single()[3]);
            Assert.Equal("1000", units.AskedCompanyCode);
            Assert.Equal(Tuple.Create("V7", 11), vendors.Asked);
            Assert.False(caseRunner.Started);
        }

        [Fact]
        public void ImportRefusesADocumentOfAnotherType()
        {
            // The document is otherwise valid, so the type id alone causes the refusal.
            var documents = new Fake<ICaptureDocumentService>().On("GetDocument", a => { var d = IpaDocument("DOC2", "1000"); d.DocumentType.Identity.Id = "OTHER"; return d; });
            var importer = new IpaInvoiceImporter(Context(documents));

            // Assert.Throws matches the exact type, so the importer throws a plain Exception here.
            var ex = Assert.Throws<Exception>(() => importer.ImportDocument("DOC2", "DDMMYYYY", "Company"));

            Assert.Contains("incorrect type", ex.Message);
            // The type check comes before the extension is fetched.
            Assert.Empty(documents.CallsOf("GetTextExtension"));
        }

        [Fact]
        public void ReaderTakesActiveFieldsAndTheLinesOfEachKind()
        {
            var document = IpaDocument("DOC1", "1000");
            document.Fields.Add(new RuntimeFieldData { Name = "BuyerPhone", Value = "555" });

            // "Company, Buyer" activates both field-bound properties; entries are separated by a
            // comma followed by a space.
            var invoice = new IpaInvoiceReader(new MapReader(_mapFile)).Read(document, Xml, "Company, Buyer", "DDMMYYYY");

            var header = invoice.Header;
            // ClientID comes from the root section and is typed int by the map, so 5 arrives as an
            // int.
            Assert.Equal(5, header.GetField<int?>(FieldNames.ClientId));
            Assert.Equal("INV-9", header.GetField<string>(FieldNames.InvoiceNumber));
            Assert.Equal(new DateTime(2024, 3, 5), header.GetField<DateTime?>(FieldNames.InvoiceDate));
            // InvoiceAmount reads the Total element as an amount, giving 120.5 as a double.
            Assert.Equal(120.5, header.GetField<double?>("InvoiceAmount"));
            Assert.Equal("1000", header.GetField<string>(FieldNames.CompanyCode));
            // Buyer is listed but the document lacks it; BuyerPhone is read because Buyer is listed.
            Assert.Null(header.GetField<string>("Buyer"));
            Assert.Equal("555", header.GetField<string>("BuyerPhone"));
            // The two item lines come first, then the tax line and then the GL line, each typed by
            // the section it came from.
            Assert.Equal(new[] { "Item", "Item", "Sales Tax", "Freight" }, invoice.Lines.Select(l => l.GetField<string>(FieldNames.LineType)));
            // The empty Qty on the Pens line comes out as 1.0, not null.
            Assert.Equal(new double?[] { 3.0, 1.0 }, invoice.Lines.Take(2).Select(l => l.GetField<double?>(FieldNames.UnitOfQuantity)));
            // Index 3 is the line read from the glLines section.
            Assert.Equal("4711", invoice.Lines[3].GetField<string>("GlAccount"));

            var withoutCompany = new IpaInvoiceReader(new MapReader(_mapFile)).Read(document, Xml, "Buyer", "DDMMYYYY");
            // With Company left out of the active list, CompanyCode is absent from the header, not
            // merely null.
            Assert.False(withoutCompany.Header.FieladExists(FieldNames.CompanyCode));
        }

        [Fact]
        public void DatesAreReadInTheConfiguredTokenOrder()
        {
            // The format fixes only the order of day, month and year: slashes, dashes and dots all
            // split the parts.
            Assert.Equal(new DateTime(2024, 3, 5), new IpaDateConverter("MMDDYYYY").ConvertDate("03/05/2024"));
            Assert.Equal(new DateTime(2024, 3, 5), new IpaDateConverter("YYYYMMDD").ConvertDate("2024-03-05"));
            // A two-digit year is read as 2024.
            Assert.Equal(new DateTime(2024, 3, 5), new IpaDateConverter("DDMMYYYY").ConvertDate("05.03.24"));
            // A date without a year takes the current year.
            Assert.Equal(new DateTime(DateTime.Now.Year, 3, 5), new IpaDateConverter("DDMMYYYY").ConvertDate("5/3"));
            Assert.Null(new IpaDateConverter("DDMMYYYY").ConvertDate(""));
            // Too few parts for the configured order throw rather than guess.
            Assert.Throws<Exception>(() => new IpaDateConverter("YYYYMMDD").ConvertDate("03-05"));
            Assert.Throws<Exception>(() => new IpaDateConverter("DDMMYYYY").ConvertDate("2024"));
        }

        [Fact]
        public void ConverterMatchesTheUnitByCompanyCodeThenTheVendorAndRenamesNoPo()
        {
            // No capture service is set because conversion works only on the invoice and the
            // database accessors.
            var context = Context(null);
            var units = new Units { CompanyUnit = new BusinessUnitIdWithStatus { BusinessUnitId = 11, OrganizationId = 3, OrganizationIsActive = true } };
            var vendors = new Vendors { Match = new InvoiceVendorData { Id = 70, Name = "ACME", City = "Oslo" } };
            // No ClientID is captured: a company code match does not need it.
            var invoice = Invoice(("CompanyCode", "1000"), ("VendorId", "V7"), ("InvoiceType", "NO-PO"), ("PoType", "STANDARD"));

            // Units answers the company code lookup with unit 11 in organization 3, and the vendor
            // lookup with unit 11 then finds vendor 70.
            Converter(context, units, vendors).ConvertInvoice(invoice);

            Assert.Equal(11, invoice.Header.GetField<int?>(FieldNames.BusinessUnitId));
            Assert.Equal(3, invoice.Header.GetField<int?>(FieldNames.OrganizationId));
            Assert.Equal(70, invoice.Header.GetField<int?>(FieldNames.ApaVendorId));
            Assert.Equal("Oslo", invoice.Header.GetField<string>(FieldNames.VendorCity));
            // NO-PO is stored as NON-PO, and the PoType field is removed from the header.
            Assert.Equal("NON-PO", invoice.Header.GetField<string>(FieldNames.InvoiceType));
            Assert.False(invoice.Header.FieladExists(FieldNames.PoType));
        }

        [Fact]
        public void UnmatchedCompanyFallsBackToTheClientsOrganizationAndAnInactiveOneRefusesTheInvoice()
        {
            var context = Context(null);
            // Units returns null for company code 9999, so the converter falls back to the
            // organization of IPA client 5.
            var units = new Units { ClientOrganization = new OrgIdWithStatus { OrganizationId = 4, IsActive = true } };
            var vendors = new Vendors { Match = new InvoiceVendorData { Id = 70 } };
            var invoice = Invoice(("CompanyCode", "9999"), ("ClientID", 5), ("VendorId", "V7"));

            Converter(context, units, vendors).ConvertInvoice(invoice);

            Assert.Equal(5, units.AskedClientId);
            Assert.Equal(4, invoice.Header.GetField<int?>(FieldNames.OrganizationId));
            // The fallback supplies an organization only, so the business unit stays null.
            Assert.Null(invoice.Header.GetField<int?>(FieldNames.BusinessUnitId));
            // Without a business unit no vendor is matched.
            Assert.Null(vendors.Asked);

            var inactive = new Units { CompanyUnit = new BusinessUnitIdWithStatus { BusinessUnitId = 11, OrganizationId = 3, OrganizationIsActive = false } };
            var refused = Invoice(("CompanyCode", "1000"), ("ClientID", 5));
            var ex = Assert.Throws<Exception>(() => Converter(context, inactive, vendors).ConvertInvoice(refused));
            Assert.Contains("can't be matched", ex.Message);
            // An inactive organization on a matched company refuses the invoice without trying the
            // client fallback.
            Assert.Null(inactive.AskedClientId);
        }

        [Fact]
        public void StartCaseCreatesTheCaseUnderAFreeReferenceAndRecordsItsId()
        {
            // The template names two placeholders: the invoice number and the uuid that Uuids
            // fixes at 77.
            var server = new Fake<IServerService>()
                .On("GetServerId", a => "SRV")
                .On("GetServerVariables", a => new VariableSummaryCollection { new VariableSummary { Identity = new VariableIdentity2 { Id = "APCASEREFERENCETEMPLATE" }, Value = "AP [InvoiceNumber] [Uuid]" } });
            // Only "AP INV-9 77" already exists, so the generator moves on to "AP INV-9 77-1",
            // which is free.
            var cases = new Fake<ICaseService>()
                .On("DoesCaseExist", a => ((CaseIdentity)a[1]).CaseReference == "AP INV-9 77")
                .On("CreateCase", a => "CASE-1");
            var kta = new TaldeRoFactory();
            kta.SetServerService(server.Object);
            kta.SetCaseService(cases.Object);
            var context = new ServiceContext("S1");
            context.SetTaldeRoFactory(kta);
            var invoices = new Invoices();
            var generator = new CaseReferenceGenerator(context);
            generator.SetUuidReader(new Uuids());
            var runner = new ApCaseRunner(context);
            runner.SetReferenceGenerator(generator);
            runner.SetInvoiceAccessor(invoices);

            var caseId = runner.StartCase(Invoice(("InvoiceId", 42), ("InvoiceNumber", "INV-9")));

            Assert.Equal("CASE-1", caseId);
            var created = cases.CallsOf("CreateCase").Single();
            // The case is created under this process id.
            Assert.Equal("66207EA0F67C489FA60A22F6A69BF15F", ((ProcessIdentity)created[1]).Id);
            Assert.Equal("AP INV-9 77-1", created[2]);
            var input = ((CaseInitialization)created[3]).InputVariables.Single();
            // The case receives a single input variable, INVOICEID, holding the invoice id 42.
            Assert.Equal(Tuple.Create("INVOICEID", (object)42), Tuple.Create(input.Id, input.Value));
            // After creation, the case id is stored as invoice 42's job id.
            Assert.Equal(Tuple.Create(42, "CASE-1"), invoices.JobIdSet);
        }

        [Fact]
        public void WriterSendsTheHeaderThenNumberedLinesWithTheMappedColumns()
        {
            var sql = new FakeSqlExecutor();
            var newId = new System.Data.DataTable();
            newId.Columns.Add("INVOICE_ID", typeof(int));
            newId.Rows.Add(42);
            // Only the header procedure returns a row, and it carries the new INVOICE_ID 42 that
            // each line command reuses.
            sql.Rows = procedure => procedure == "CreateInvoiceHeader" ? newId : new System.Data.DataTable();
            // No connection provider is given; every command goes to the executor set on the next
            // line.
            var writer = new InvoiceWriter(null);
            writer.SetExternalExecutor(sql);
            var map = new MapReader(_mapFile);
            var invoice = Invoice(("InvoiceNumber", "INV-9"), ("ClientID", 5));
            invoice.Lines.Add(Line(("Description", "Paper")));
            invoice.Lines.Add(Line(("Description", "Pens")));

            // The header and line fields from the map decide which parameters each command gets.
            var id = writer.CreateInvoice(invoice, map.GetAllHeaderFields(), map.GetAllLineFields());

            Assert.Equal(42, id);
            // One header command is followed by one command for each line, in line order.
            Assert.Equal(new[] { "CreateInvoiceHeader", "CreateInvoiceLine", "CreateInvoiceLine" }, sql.Commands.Select(c => c.CommandText));
            var header = sql.Commands[0].Parameters;
            Assert.Equal("INV-9", header["INVOICE_NUMBER"].Value);
            // A mapped column with no value in the invoice is sent as DBNull.
            Assert.Equal(DBNull.Value, header["COMPANY_CODE"].Value);
            var second = sql.Commands[2].Parameters;
            // Line numbers start at 1, so the second line carries 2 together with the header's id
            // 42.
            Assert.Equal(new object[] { 42, 2, "Pens" }, new[] { second["INVOICE_ID"].Value, second["LINE_NUMBER"].Value, second["DESCRIPTION"].Value });
        }

        [Fact]
        public void ApDocumentCopiesThePagesWithImagesAndTheSourceFile()
        {
            // Only IMG1 has image data; GetImage returns null for IMG2.
            var documents = new Fake<ICaptureDocumentService>()
                .On("GetImage", a => (string)a[2] == "IMG1" ? new DocumentImage { Image = new byte[] { 1 }, MimeType = "image/tiff" } : null)
                .On("CreateDocuments", a => new DocumentIdentityCollection { new DocumentIdentity { DocumentId = "APA1" } })
                .On("GetDocumentFile", a => new MemoryStream(new byte[] { 9, 9 }));
            var source = IpaDocument("DOC1", "1000");
            source.MimeType = "application/pdf";
            source.Pages.Add(new Page { ImageId = "IMG1" });
            source.Pages.Add(new Page { ImageId = "IMG2" });

            var id = new ApDocumentCreator(Context(documents).KtaContext).CreateDocument(source);

            Assert.Equal("APA1", id);
            // The sixth argument of CreateDocuments holds the document inputs, and exactly one
            // document is created.
            var input = ((DocumentDataInputCollection)documents.CallsOf("CreateDocuments").Single()[5]).Single();
            Assert.Equal("09EE5BD9977D46BAB4DCC76BDB6D6E87", input.DocumentTypeIdentity.Id);
            // Only the page whose image was found is copied; the IMG2 page without data is
            // dropped.
            Assert.Equal("image/tiff", input.PageDataList.Single().MimeType);
            // UpdateSourceFile has no configured result, but its call is still recorded.
            var update = documents.CallsOf("UpdateSourceFile").Single();
            Assert.Equal("APA1", update[2]);
            Assert.Equal("application/pdf", ((DocumentSourceFile)update[3]).MimeType);
            // The source file's bytes are copied into the new document unchanged.
            Assert.Equal(new byte[] { 9, 9 }, ((MemoryStream)((DocumentSourceFile)update[3]).SourceFile).ToArray());
        }

        [Fact]
        public void ApDocumentWithoutASourceFileIsStillReturned()
        {
            // Only CreateDocuments is configured, and the assertions show the copy still returns
            // its id without calling UpdateSourceFile.
            var documents = new Fake<ICaptureDocumentService>()
                .On("CreateDocuments", a => new DocumentIdentityCollection { new DocumentIdentity { DocumentId = "APA2" } });

            Assert.Equal("APA2", new ApDocumentCreator(Context(documents).KtaContext).CreateDocument(IpaDocument("DOC3", "1000")));
            Assert.Empty(documents.CallsOf("UpdateSourceFile"));
        }

        /// <summary>
        /// Tests that do not touch documents pass null, so no capture service is set. The
        /// connection string points at port 1 of the local machine.
        /// </summary>
        private static ServiceContext Context(Fake<ICaptureDocumentService> documents)
        {
            var kta = new TaldeRoFactory();
            if (documents != null)
            {
                kta.SetCaptureDocumentService(documents.Object);
            }

            var context = new ServiceContext("S1");
            context.SetTaldeRoFactory(kta);
            context.SetApaConnectionString("Data Source=127.0.0.1,1");
            return context;
        }

        /// <summary>
        /// Both matchers receive the context's connection provider, but their accessors are
        /// replaced, so no database is reached.
        /// </summary>
        private static IpaInvoiceConverter Converter(ServiceContext context, Units units, Vendors vendors)
        {
            var unitMatcher = new BusinessUnitMatcher(context.ApaConnectionProvider);
            unitMatcher.SetBusinessUnitAccessor(units);
            var vendorMatcher = new VendorMatcher(context.ApaConnectionProvider);
            vendorMatcher.SetVendorDbAccessor(vendors);
            var converter = new IpaInvoiceConverter(context);
            converter.SetBusinessUnitMatcher(unitMatcher);
            converter.SetVendorMatcher(vendorMatcher);
            return converter;
        }

        /// <summary>
        /// Builds a document of the accepted IPA type with a Company field and an empty page list.
        /// </summary>
        private static Document IpaDocument(string id, string companyCode)
        {
            return new Document
            {
                Id = id,
                DocumentType = new DocumentTypeSummary { Identity = new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = IpaDocumentType } },
                Fields = new RuntimeFieldDataCollection { new RuntimeFieldData { Name = "Company", Value = companyCode } },
                Pages = new PageCollection()
            };
        }

        /// <summary>
        /// Builds an invoice that has only header fields, set in the order given.
        /// </summary>
        private static IpaInvoice Invoice(params (string Name, object Value)[] fields)
        {
            var invoice = new IpaInvoice { Header = new FieldContainer() };
            foreach (var field in fields)
            {
                invoice.Header.SetField(field.Name, field.Value);
            }

            return invoice;
        }

        private static FieldContainer Line(params (string Name, object Value)[] fields)
        {
            var line = new FieldContainer();
            foreach (var field in fields)
            {
                line.SetField(field.Name, field.Value);
            }

            return line;
        }

        /// <summary>
        /// Each lookup records its argument and returns the value the test set. Company code 9999
        /// returns null to force the client fallback.
        /// </summary>
        private class Units : BusinessUnitDbAccessor
        {
            public Units() : base(null) { }
            public BusinessUnitIdWithStatus CompanyUnit { get; set; }
            public OrgIdWithStatus ClientOrganization { get; set; }
            public string AskedCompanyCode { get; private set; }
            public int? AskedClientId { get; private set; }

            public override BusinessUnitIdWithStatus GetBusinessUnitAndOrgIdFromCompanyCode(string companyCode)
            {
                AskedCompanyCode = companyCode;
                return companyCode == "9999" ? null : CompanyUnit;
            }

            public override OrgIdWithStatus GetOrganizationIdForIpaClient(int clientId)
            {
                AskedClientId = clientId;
                return ClientOrganization;
            }
        }

        /// <summary>
        /// Records the vendor id and business unit it was asked with and returns Match.
        /// </summary>
        private class Vendors : VendorDbAccessor
        {
            public Vendors() : base(null) { }
            public InvoiceVendorData Match { get; set; }
            public Tuple<string, int> Asked { get; private set; }

            public override InvoiceVendorData MatchIpaVendorId(string ipaVendorId, int businessUnitId)
            {
                Asked = Tuple.Create(ipaVendorId, businessUnitId);
                return Match;
            }
        }

        /// <summary>
        /// Records the invoice id and job id instead of writing them, and reports one updated row.
        /// </summary>
        private class Invoices : InvoiceDbAccessor
        {
            public Invoices() : base(null) { }
            public Tuple<int, string> JobIdSet { get; private set; }

            public override int UpdateJobId(int invoiceId, string jobId)
            {
                JobIdSet = Tuple.Create(invoiceId, jobId);
                return 1;
            }
        }

        /// <summary>
        /// A fixed uuid of 77 makes the case reference predictable.
        /// </summary>
        private class Uuids : CaseReferenceUuidReader
        {
            public Uuids() : base(null) { }
            public override int ReadCaseUuid() => 77;
        }

        /// <summary>
        /// StartCase records the call and returns without creating a case.
        /// </summary>
        private class CaseRunner : ApCaseRunner
        {
            public CaseRunner(ServiceContext context) : base(context) { }
            public bool Started { get; private set; }

            public override string StartCase(IpaInvoice invoice)
            {
                Started = true;
                return "CASE";
            }
        }
    }
}
