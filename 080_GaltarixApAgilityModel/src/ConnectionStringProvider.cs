/*
 * Looks up a named connection string in the application configuration on the first read of
 * ConnectionString and caches it. Each read also writes a trace entry with the password masked.
 * The two constants are the names ServiceContext passes in for its two databases. A missing entry
 * is not cached, so every later read looks it up again and throws again.
 */
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System;

namespace Galtarix.ApAgility.Model
{
    public class ConnectionStringProvider
    {
        public const string ApaConnection = @"APA Database";
        public const string IpaConnection = @"IPA Database";

        private readonly string connectionName;
        private string connectionString;

        public ConnectionStringProvider(string connectionName)
        {
            this.connectionName = connectionName;
        }

        public string ConnectionString
        {
            get
            {
                if (null == connectionString)
                {
                    // The null-conditional yields null when no entry has that name, so the error
                    // below is raised instead of a NullReferenceException here.
                    connectionString = ConfigurationManager.ConnectionStrings[connectionName]?.ConnectionString;
                }

                if (null == connectionString)
                {
                    Trace.TraceError("APA connection string isn't specified");
                    throw new Exception("APA connection string isn't specified");
                }

                // Tracing runs on every read, not just the first. SqlConnectionStringBuilder
                // throws on text it can't parse, so a malformed entry is cached and then makes
                // every read fail.
                TraceConnectionString();

                return connectionString;
            }
        }

        private void TraceConnectionString()
        {
            // The builder parses its own copy, so setting Password changes only the traced text
            // and leaves the cached connectionString as it was.
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(connectionString);
            if (sb.ContainsKey("Password"))
            {
                sb.Password = "*****";
            }

            Trace.TraceInformation($"Connection string {connectionName} = {sb.ConnectionString}");
        }
    }
}
