/*
 * Reads a client's vendor partition or PO partition number from BRWClient by ClientID. Both
 * methods run the same parameterised scalar query against a different column.
 */
using System.Data.SqlClient;
using Galtarix.ApAgility.DatabaseLib;

namespace Galtarix.ApAgility.Model.Data
{
    public class IpaClientDbAccessor : DatabaseAccessBase
    {
        public IpaClientDbAccessor(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        public int GetIpaClientVendorPartitionByClientId(int clientId)
        {
            const string sqlQuery = @"
                SELECT 
                    VendorPartition
                FROM 
                    BRWClient
                WHERE
                    ClientID = @clientId
                ";

            // The scalar result is unboxed directly to int, so it must be a boxed int. A null or
            // DBNull result makes the cast throw instead of returning a default.
            return (int)CreateExecutor().ExecuteScalar(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@clientId", clientId);
            });
        }

        public int GetIpaClientPoPartitionByClientId(int clientId)
        {
            const string sqlQuery = @"
                SELECT 
                    POPartition
                FROM 
                    BRWClient
                WHERE
                    ClientID = @clientId
                ";

            // This query matches the vendor one except that it selects POPartition. The same
            // unboxing rule applies to its result.
            return (int)CreateExecutor().ExecuteScalar(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@clientId", clientId);
            });
        }
    }
}
