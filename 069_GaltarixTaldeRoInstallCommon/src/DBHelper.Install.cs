using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;

namespace Galtarix.TaldeRo.Install.Common
{
	/// <summary>
	/// Database checks of the install and upgrade runs.
	/// </summary>
	public static partial class DBHelper
	{
		private static IEnumerable<DatabaseEntity> ProductDatabases(DatabaseEntityCollection databases)
		{
			foreach (DatabaseEntity database in new[] { databases.Main, databases.Audit, databases.FinishedJobs, databases.Forms, databases.ProcessIntelligence, databases.ReportingAnalytics, databases.ReportingStaging, databases.MasterTenantDatabase, databases.DataCentreDatabase })
			{
				if (database != null && !string.IsNullOrEmpty(database.DatabaseName))
				{
					yield return database;
				}
			}
		}

		/// <summary>
		/// The names of the install's databases that already exist on their servers, comma
		/// separated; empty when none does.
		/// </summary>
		/// <param name="databases">The databases of the install.</param>
		/// <param name="isInstall">Whether the check runs during install.</param>
		public static string DatabasesExists(DatabaseEntityCollection databases, bool isInstall)
		{
			List<string> existing = new List<string>();
			foreach (DatabaseEntity database in ProductDatabases(databases))
			{
				if (DatabaseExists(database, isInstall))
				{
					existing.Add(database.DatabaseName);
				}
			}

			return string.Join(", ", existing);
		}

		/// <summary>
		/// The names of the databases to upgrade that do not exist on their servers, comma
		/// separated; empty when all exist.
		/// </summary>
		public static string UpgradeDatabasesExists(DatabaseEntityCollection databases)
		{
			List<string> missing = new List<string>();
			foreach (DatabaseEntity database in ProductDatabases(databases))
			{
				if (!DatabaseExists(database, false))
				{
					missing.Add(database.DatabaseName);
				}
			}

			return string.Join(", ", missing);
		}

		/// <summary>
		/// Whether a table exists in the database.
		/// </summary>
		public static bool DoesDatabaseTableExist(DatabaseEntity databaseEntity, string tableName, bool isInstall)
		{
			object id = ExecuteScalar(AgilityCommon.GetConnectionString(databaseEntity, isInstall), "SELECT OBJECT_ID(@table, 'U')", "@table", tableName);
			return id != null && id != DBNull.Value;
		}

		/// <summary>
		/// The product version kept in DB_VERSION of the schema; empty when there is none.
		/// </summary>
		public static string GetTaldeRoProductVersion(string connectionString, string schemaName)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			using (SqlCommand command = new SqlCommand("SELECT TOP 1 PRODUCT_VERSION FROM " + new SqlCommandBuilder().QuoteIdentifier(schemaName) + ".DB_VERSION", connection))
			{
				connection.Open();
				object value = command.ExecuteScalar();
				return value == null || value == DBNull.Value ? string.Empty : value.ToString();
			}
		}

		/// <summary>
		/// Whether the connection string's login can connect.
		/// </summary>
		public static bool IsConnectionExistsForUser(string connectionString)
		{
			if (string.IsNullOrEmpty(connectionString))
			{
				return false;
			}

			try
			{
				using (SqlConnection connection = new SqlConnection(connectionString))
				{
					connection.Open();
					return true;
				}
			}
			catch (SqlException)
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the tenant rows of the master tenant database already name their database
		/// server (TENANT.DB_SERVER_ID set).
		/// </summary>
		public static bool IsDBCreatorElementExistsInTenantData(string connectionString)
		{
			object count = ExecuteScalar(connectionString, "SELECT COUNT(*) FROM TENANT WHERE DB_SERVER_ID IS NULL", null, null);
			return count != null && Convert.ToInt32(count) == 0;
		}

		/// <summary>
		/// Links the tenant rows without a database server to the server of the data-centre
		/// database.
		/// </summary>
		public static void UpdateTenantDataWithDBServer(string masterTenantConnectionString, string dataCentreConnectionString)
		{
			string server = new SqlConnectionStringBuilder(dataCentreConnectionString).DataSource;
			using (SqlConnection connection = new SqlConnection(masterTenantConnectionString))
			using (SqlCommand command = new SqlCommand("UPDATE TENANT SET DB_SERVER_ID = (SELECT TOP 1 ID FROM TENANT_DB_SERVER WHERE NAME = @server) WHERE DB_SERVER_ID IS NULL", connection))
			{
				command.Parameters.AddWithValue("@server", server);
				connection.Open();
				command.ExecuteNonQuery();
			}
		}
	}
}
