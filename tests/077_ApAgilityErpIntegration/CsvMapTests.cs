/*
 * Reads a two-row purchase order header CSV through CsvHelper with PoHeaderMap. The test shows
 * that columns bind by position rather than by header name, and that an empty boolean cell reads
 * as null.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using Galtarix.ApAgility.ErpIntegration.CsvImportModel;
using Xunit;

namespace Tests.ApAgilityErpIntegration
{
    public class CsvMapTests
    {
        [Fact]
        public void PoHeaderFileIsReadByColumnPosition()
        {
            const string file = "id,bu,number,type,vendor,name,site,sitecode,status,active\n"
                                + "H1,BU1,PO-1,STANDARD,V1,ACME,S1,MAIN,OPEN,true\n"
                                + "H2,BU1,PO-2,BLANKET,V2,Globex,S2,EAST,CLOSED,\n";

            // Read as the importer reads each ERP file.
            using (var csv = new CsvReader(new StringReader(file)))
            {
                csv.Configuration.HasHeaderRecord = true;
                csv.Configuration.CultureInfo = CultureInfo.InvariantCulture;
                csv.Configuration.RegisterClassMap(typeof(PoHeaderMap));
                // Header validation is switched off, so header names such as "number" that differ
                // from the model's property names do not fail the read.
                csv.Configuration.HeaderValidated = null;
                var headers = csv.GetRecords<PoHeaderCsvModel>().ToList();

                Assert.Equal(new[] { "PO-1", "PO-2" }, headers.Select(h => h.PoNumber));
                // Globex is the sixth column of the second row; the map binds it to VendorName1.
                Assert.Equal("Globex", headers[1].VendorName1);
                Assert.True(headers[0].Active);
                // The last cell of the second row is empty, so the nullable Active reads as null
                // rather than false.
                Assert.Null(headers[1].Active);
            }
        }
    }
}
