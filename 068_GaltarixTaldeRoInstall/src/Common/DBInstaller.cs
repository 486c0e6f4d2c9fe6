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

        /// <summary>
        /// Creates the install's databases: for each database to create, drops an existing one
        /// when the install overwrites, creates it on its server and runs its create and
        /// initialise scripts from the scripts folder (batches split at GO).
        /// </summary>
        public static void InstallDatabases(ConfigurationEntity installData)
        {
            DatabaseEntityCollection databases = installData.DatabaseInformation;
            string scriptsFolder = string.IsNullOrEmpty(databases.ScriptsLocation) ? installData.InstallDirectory + "DatabaseScripts\\SQL Server\\" : databases.ScriptsLocation;
            foreach (DatabaseEntity database in new[] { databases.Main, databases.Audit, databases.FinishedJobs, databases.Forms, databases.ProcessIntelligence, databases.ReportingAnalytics, databases.ReportingStaging, databases.MasterTenantDatabase, databases.DataCentreDatabase })
            {
                if (database == null || string.IsNullOrEmpty(database.DatabaseName) || !database.NewDatabase)
                {
                    continue;
                }

                if (DBHelper.DatabaseExists(database))
                {
                    if (!databases.OverwriteIfExisting)
                    {
                        continue;
                    }

                    RunScript(AgilityCommon.GetServerTypeConnectionString(database), scriptsFolder, database.SqlScript == null ? null : database.SqlScript.DropScript, database.DatabaseName);
                }

                RunScript(AgilityCommon.GetServerTypeConnectionString(database), scriptsFolder, database.SqlScript == null ? null : database.SqlScript.CreateScript, database.DatabaseName);
                if (database.SqlScript != null)
                {
                    RunScript(AgilityCommon.GetConnectionString(database, true), scriptsFolder, database.SqlScript.InitializeScript, database.DatabaseName);
                }
            }
        }

        /// <summary>
        /// Runs a script file of the scripts folder batch by batch; $(DatabaseName) in the script
        /// stands for the database's name, as for sqlcmd, and {Schema} for the schema when one is
        /// given (a tenant environment).
        /// </summary>
        internal static void RunScript(string connectionString, string scriptsFolder, string scriptFile, string databaseName, string schemaName = null)
        {
            if (string.IsNullOrEmpty(scriptFile))
            {
                return;
            }

            string path = System.IO.Path.IsPathRooted(scriptFile) ? scriptFile : System.IO.Path.Combine(scriptsFolder, scriptFile);
            string script = System.IO.File.ReadAllText(path).Replace("$(DatabaseName)", databaseName);
            if (schemaName != null)
            {
                script = script.Replace(AgilityConstants.SchemaPlaceholder, schemaName);
            }

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    if (batch.Trim().Length == 0)
                    {
                        continue;
                    }

                    using (SqlCommand command = new SqlCommand(batch, connection))
                    {
                        command.CommandTimeout = 0;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
