/*
 * Reads the next case-reference number by running the GetNextCaseReference stored procedure and
 * taking the integer in the first column of its result.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using System.Data;
    using System.Data.SqlClient;
    using Galtarix.ApAgility.DatabaseLib;

    public class CaseReferenceUuidReader : DatabaseAccessBase
    {
        public CaseReferenceUuidReader(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        public virtual int ReadCaseUuid()
        {
            var executor = this.CreateExecutor();

            var result = 0;
            executor.ExecuteReader(
                "GetNextCaseReference",
                command =>
                    {
                        command.CommandType = CommandType.StoredProcedure;

                    },
                reader =>
                    {
                        // .Value throws InvalidOperationException if the column is null; if this
                        // callback never runs, the method returns 0.
                        result = RecordReaderHelper.GetInt32Column(reader, 0).Value;
                    });

            return result;
        }
    }
}
