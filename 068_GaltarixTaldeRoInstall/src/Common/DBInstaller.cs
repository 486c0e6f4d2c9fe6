using System;
using System.Data.SqlClient;

namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// Runs the installer's SQL against SQL Server.
    /// </summary>
    public static class DBInstaller
    {
        /// <summary>
        /// The SQL Server instance of this machine, under the setup user's Windows account.
        /// </summary>
        private const string LocalServerConnectionString = "Data Source=(local);Initial Catalog=master;Integrated Security=True";

        /// <summary>
        /// First value of the query's first row against the local server; empty when there is none.
        /// </summary>
        public static string ExecuteDatabaseQuery(string query)
        {
            using (SqlConnection connection = new SqlConnection(LocalServerConnectionString))
            using (SqlCommand command = new SqlCommand(query, connection))
            {
                connection.Open();
                object value = command.ExecuteScalar();
                return value == null || value == DBNull.Value ? string.Empty : value.ToString();
            }
        }
    }
}
