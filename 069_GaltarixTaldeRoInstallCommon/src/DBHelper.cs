using System;
using System.Collections.Generic;
using System.Globalization;
using DalsaTix.Core.Model;
using Microsoft.Data.SqlClient;

namespace Galtarix.TaldeRo.Install.Common
{
	/// <summary>
	/// Database version helpers.
	/// </summary>
	public static partial class DBHelper
	{
		/// <summary>
		/// Parses a product or database version such as "7.2", "8.1.0" or "8.1.0.12"; missing parts are 0.
		/// </summary>
		/// <param name="version">The version text.</param>
		/// <returns>The version.</returns>
		public static ProductVersionInfo GetProductVersionInfo(string version)
		{
			if (string.IsNullOrWhiteSpace(version))
			{
				throw new ArgumentNullException("version");
			}

			int[] parts = new int[4];
			string[] items = version.Trim().Split('.');
			for (int i = 0; i < items.Length && i < parts.Length; i++)
			{
				parts[i] = int.Parse(items[i], CultureInfo.InvariantCulture);
			}

			return new ProductVersionInfo(parts[0], parts[1], parts[2], parts[3]);
		}

		/// <summary>
		/// Writes a database version with all four parts, e.g. "7.3" as "7.3.0.0", so that versions can
		/// be compared as strings of one form.
		/// </summary>
		public static string FormatDBVersion(string version)
		{
			ProductVersionInfo info = GetProductVersionInfo(version);
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", info.Major, info.Minor, info.Build, info.Revision);
		}

		/// <summary>
		/// Whether the database of the entity exists on its server.
		/// </summary>
		/// <param name="databaseEntity">The database.</param>
		/// <param name="isInstall">Whether the check runs during install; either way it asks the server's master database.</param>
		/// <returns>True when the server lists the database.</returns>
		public static bool DatabaseExists(DatabaseEntity databaseEntity, bool isInstall = true)
		{
			if (databaseEntity == null || string.IsNullOrEmpty(databaseEntity.DatabaseName))
			{
				return false;
			}

			object id = ExecuteScalar(AgilityCommon.GetServerTypeConnectionString(databaseEntity), "SELECT DB_ID(@name)", "@name", databaseEntity.DatabaseName);
			return id != null && id != DBNull.Value;
		}

		/// <summary>
		/// Whether FILESTREAM access is enabled on the server of the database.
		/// </summary>
		/// <param name="databaseEntity">The database.</param>
		/// <returns>True when the server allows FILESTREAM access.</returns>
		public static bool IsFileStreamEnabled(DatabaseEntity databaseEntity)
		{
			object level = ExecuteScalar(AgilityCommon.GetServerTypeConnectionString(databaseEntity), "SELECT SERVERPROPERTY('FilestreamEffectiveLevel')", null, null);
			return level != null && level != DBNull.Value && Convert.ToInt32(level, CultureInfo.InvariantCulture) > 0;
		}

		/// <summary>
		/// The FILESTREAM file groups of an existing database.
		/// </summary>
		/// <param name="databaseEntity">The database.</param>
		/// <returns>The names of its FILESTREAM file groups.</returns>
		public static List<string> GetFileStreamFileGroups(DatabaseEntity databaseEntity)
		{
			List<string> fileGroups = new List<string>();
			using (SqlConnection connection = new SqlConnection(AgilityCommon.GetConnectionString(databaseEntity, false)))
			using (SqlCommand command = new SqlCommand("SELECT name FROM sys.filegroups WHERE type = 'FD'", connection))
			{
				connection.Open();
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						fileGroups.Add(reader.GetString(0));
					}
				}
			}

			return fileGroups;
		}

		/// <summary>
		/// First value of the first row of a query with at most one parameter.
		/// </summary>
		private static object ExecuteScalar(string connectionString, string query, string parameterName, object parameterValue)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			using (SqlCommand command = new SqlCommand(query, connection))
			{
				if (parameterName != null)
				{
					command.Parameters.AddWithValue(parameterName, parameterValue);
				}

				connection.Open();
				return command.ExecuteScalar();
			}
		}
	}
}