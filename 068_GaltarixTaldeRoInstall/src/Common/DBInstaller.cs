using System;
using System.Data.SqlClient;
using DalsaTix.Common.Utilities;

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

        /// <summary>
        /// The system session of the product, kept in SERVER_DATA of the main database.
        /// </summary>
        public static string GetSystemSessionId(ConfigurationEntity installData)
        {
            using (SqlConnection connection = new SqlConnection(AgilityCommon.GetConnectionString(installData.DatabaseInformation.Main, false)))
            using (SqlCommand command = new SqlCommand("SELECT SYSTEM_SESSION_ID FROM SERVER_DATA", connection))
            {
                connection.Open();
                object value = command.ExecuteScalar();
                return value == null || value == DBNull.Value ? string.Empty : BinaryConverter.ConvertByteToString((byte[])value);
            }
        }

        /// <summary>
        /// The connection string of a database for a quoted setup argument: double quotes in the
        /// password are doubled, except on repair, where the password read back from the
        /// installed configuration is already escaped.
        /// </summary>
        public static string ReplaceEscapeCharactersFromPassword(DatabaseEntity database, bool isRepair)
        {
            if (isRepair || database.Security.WindowsAuthentication || string.IsNullOrEmpty(database.Security.Password))
            {
                return AgilityCommon.GetConnectionString(database, false);
            }

            string password = database.Security.Password;
            try
            {
                database.Security.Password = password.Replace("\"", "\"\"");
                return AgilityCommon.GetConnectionString(database, false);
            }
            finally
            {
                database.Security.Password = password;
            }
        }

        /// <summary>
        /// The server type of the server the connection string reaches: Azure SQL Database
        /// (engine edition 5) or SQL Server.
        /// </summary>
        public static short GetServerType(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand("SELECT SERVERPROPERTY('EngineEdition')", connection))
            {
                connection.Open();
                object edition = command.ExecuteScalar();
                return Convert.ToInt32(edition, System.Globalization.CultureInfo.InvariantCulture) == 5
                    ? (short)AgilityConstants.DatabaseServerType.SQLAzure
                    : (short)AgilityConstants.DatabaseServerType.SQLServerNonSSL;
            }
        }
    }
}
