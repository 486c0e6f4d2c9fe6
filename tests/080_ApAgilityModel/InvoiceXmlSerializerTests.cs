/*
 * Serializes an invoice with two header values and two lines, one of them empty, against a list of
 * enabled field names, then reads the XML root. Header fields map to their element names, such as
 * CompanyCode to BusinessUnitID; a field not in the list is absent, and both lines become LineItem
 * elements even though one is blank.
 */
using System.Linq;
using Galtarix.ApAgility.Model.ObjectModel;
using Galtarix.ApAgility.Model.Utils;
using Xunit;

namespace Tests.ApAgilityModel
{
    public class InvoiceXmlSerializerTests
    {
        [Fact]
        public void InvoiceIsWrittenWithItsEnabledHeaderAndLineFields()
        {
            var invoice = new Invoice { Currency = "EUR", CompanyCode = "1000" };
            invoice.LineItems.Add(new InvoiceLine { Description = "Paper", GlAccount = "4711" });
            invoice.LineItems.Add(new InvoiceLine());
            // The names with a leading dot are the ones the test expects on the line elements;
            // GlAccount is asserted below without appearing in this list.
            var fields = new[] { "CURRENCY", "COMPANY_CODE", ".DESCRIPTION" }.Select(name => new OrganizationField { InvoiceFieldName = name }).ToList();

            var xInvoice = InvoiceXmlSerializer.GetInvoiceXml(invoice, fields).Root;

            Assert.Equal("EUR", (string)xInvoice.Element("Currency"));
            Assert.Equal("1000", (string)xInvoice.Element("BusinessUnitID"));
            Assert.Null(xInvoice.Element("Custom1"));
            var lines = xInvoice.Elements("LineItem").ToList();
            Assert.Equal(2, lines.Count);
            Assert.Equal("Paper", (string)lines[0].Element("Description"));
            Assert.Equal("4711", (string)lines[0].Element("GlAccount"));
        }
    }
}
