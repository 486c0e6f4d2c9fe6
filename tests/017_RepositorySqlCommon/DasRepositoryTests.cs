/*
 * Runs DasCommonRepository against a real ODBC data source. xUnit creates a new instance for each
 * test, so the constructor resets the server settings and recreates das_orders with three rows
 * before every test. Each test then reads something through the repository: the table list, query
 * results, a function's output parameter, or column descriptions.
 */
using System.Data;
using System.Data.Odbc;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.DAS;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Repository.SqlCommon;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// The DAS repository on an outside database reached through ODBC: the PostgreSQL database and
    /// DSN "dastest" that .ci/run sets up on this machine.
    /// </summary>
    public class DasRepositoryTests
    {
        /// <summary>
        /// The same string is used for setup and for each repository call, so the repository reads
        /// the table the constructor just wrote.
        /// </summary>
        private const string ConnectionString = "DSN=dastest;Uid=dastest;Pwd=dastest;";

        public DasRepositoryTests()
        {
            // What the server keeps of its settings; a new one allows every connection string.
            ServerSettingsCache.UpdateItem(new ServerSettings());
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                // Dropping the table first gives each test the same rows, ids 1 to 3 for Ann, Bob
                // and Cid, whatever an earlier test left behind.
                foreach (var sql in new[]
                {
                    "DROP TABLE IF EXISTS das_orders",
                    "CREATE TABLE das_orders (id integer PRIMARY KEY, customer varchar(40) NOT NULL)",
                    "INSERT INTO das_orders VALUES (1, 'Ann'), (2, 'Bob'), (3, 'Cid')",
                })
                {
                    new OdbcCommand(sql, connection).ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void TablesAndQueryResultsOfAnOdbcDatabaseAreRead()
        {
            var repository = new DasCommonRepository();

            var tables = repository.RetrieveDatabaseInfo(ConnectionString, DASObjectType.Table);
            // With true every matching row comes back: ids 2 and 3, giving Bob then Cid.
            var rows = repository.ExecuteQuery(ConnectionString, true, "SELECT customer FROM das_orders WHERE id > 1 ORDER BY id", new DASParamValueCollection());
            // With false only one row is expected, and its table is looked up by the name Table1.
            var firstRow = repository.ExecuteQuery(ConnectionString, false, "SELECT customer FROM das_orders ORDER BY id", new DASParamValueCollection());

            Assert.Contains(tables.Cast<DASObject>(), table => table.Name == "das_orders");
            Assert.Equal(new[] { "Bob", "Cid" }, rows.Tables[0].Rows.Cast<DataRow>().Select(row => (string)row[0]));
            Assert.Equal("Ann", (string)Assert.Single(firstRow.Tables["Table1"].Rows.Cast<DataRow>())[0]);
        }

        [Fact]
        public void AParameterWhoseNameBeginsAnotherParametersNameKeepsItsOwnValue()
        {
            // Id is a prefix of IdTo. If @Id were substituted inside @IdTo, the second placeholder
            // would be broken, so the expected Ann and Cid (ids 1 and 3) show that each parameter
            // got its own value.
            var values = new DASParamValueCollection { new DASParamValue("Id", DASDataType.Integer, "1"), new DASParamValue("IdTo", DASDataType.Integer, "3") };
            var rows = new DasCommonRepository().ExecuteQuery(ConnectionString, true, "SELECT customer FROM das_orders WHERE id = @Id OR id = @IdTo ORDER BY id", values);

            Assert.Equal(new[] { "Ann", "Cid" }, rows.Tables[0].Rows.Cast<DataRow>().Select(row => (string)row[0]));
        }

        [Fact]
        public void AProceduresOutputOnlyParameterComesBack()
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                // A PostgreSQL function with an OUT parameter. With minimum 2 it counts ids 2 and
                // 3, giving 2.
                new OdbcCommand("CREATE OR REPLACE FUNCTION das_count(minimum integer, OUT total integer) AS 'SELECT count(*)::integer FROM das_orders WHERE id >= minimum' LANGUAGE sql", connection).ExecuteNonQuery();
            }

            // Parameters reach the repository as XML: one procedureparameter each with name,
            // numeric type and direction enum values, value and size. The output parameter has an
            // empty value.
            string parameters = "<procedure>"
                + "<procedureparameter><name>minimum</name><type>" + (int)DASDataType.integer + "</type><direction>" + (int)DASParamDirection.Input + "</direction><value>2</value><size>4</size></procedureparameter>"
                + "<procedureparameter><name>total</name><type>" + (int)DASDataType.integer + "</type><direction>" + (int)DASParamDirection.Output + "</direction><value /><size>4</size></procedureparameter>"
                + "</procedure>";
            var outputs = new DASParamValueCollection();
            new DasCommonRepository().ExecuteSPForResults(ConnectionString, parameters, "das_count", ref outputs);

            // Only the output parameter is handed back in outputs, not the input one.
            Assert.Equal("2", Assert.Single(outputs.Cast<DASParamValue>()).Value);
        }

        [Fact]
        public void ColumnsOfATableAreDescribed()
        {
            var fields = new DasCommonRepository().RetrieveFieldInfo(ConnectionString, "das_orders", DASObjectType.Table).Cast<DASField>().ToList();

            // Names are sorted so the order the columns are listed in does not matter.
            Assert.Equal(new[] { "customer", "id" }, fields.Select(field => field.Name).OrderBy(name => name));
            // customer was created NOT NULL.
            Assert.False(fields.Single(field => field.Name == "customer").IsNullable);
        }
    }
}
