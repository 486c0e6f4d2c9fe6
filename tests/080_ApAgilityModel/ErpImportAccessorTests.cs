/*
 * Checks two database accessors through a FakeSqlExecutor installed with SetExternalExecutor, so
 * no connection is opened. A DBNull scalar must read as an unset flag and as a missing client id,
 * and term rows that share a code across two business units must both survive in the returned map.
 */
using System;
using System.Data;
using System.Linq;
using Galtarix.ApAgility.Model.Data;
using Tests.Common;
using Xunit;

namespace Tests.ApAgilityModel
{
    /// <summary>
    /// The accessors the ERP import reads its settings and lookups through, answered by a fake
    /// executor.
    /// </summary>
    public class ErpImportAccessorTests
    {
        [Fact]
        public void NullSettingAndNullIpaClientReadAsNone()
        {
            // One executor serves both accessors, and its scalar answer is DBNull whatever query
            // is run.
            var sql = new FakeSqlExecutor { Scalar = DBNull.Value };
            var import = new ErpImportDbAccessor(null);
            import.SetExternalExecutor(sql);
            var units = new BusinessUnitDbAccessor(null);
            units.SetExternalExecutor(sql);

            Assert.False(import.GetImportCsvDataToIpaProperty());
            Assert.Null(units.GetIpaClientIdByErpBusinessUnitId("BU1"));
        }

        [Fact]
        public void ATermCodeOfTwoBusinessUnitsKeepsTheTermOfEach()
        {
            var rows = new DataTable();
            rows.Columns.Add("TERM_CODE", typeof(string));
            rows.Columns.Add("TERM_ID", typeof(int));
            rows.Columns.Add("BUSINESS_UNIT_ID", typeof(int));
            // Both rows use the code NET30, with ids 1 and 2 in units 11 and 12; a map keyed by
            // the code alone would keep only one id.
            rows.Rows.Add("NET30", 1, 11);
            rows.Rows.Add("NET30", 2, 12);
            var terms = new PaymentTermDbAccessor(null);
            // The fake ignores the query text, so connection id 7 only has to be accepted.
            terms.SetExternalExecutor(new FakeSqlExecutor { Rows = query => rows });

            // The values are sorted because the dictionary's enumeration order is not part of the
            // expectation.
            Assert.Equal(new[] { 1, 2 }, terms.GetTermCodesByErpConnectionId(7).Values.OrderBy(id => id));
        }
    }
}
