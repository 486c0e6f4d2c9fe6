using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	/// <summary>
	/// Only TenantDBConnectionString and the two settings-backed strings below are data members;
	/// the others are read from local global settings on each access.
	/// </summary>
	[DataContract]
	public class BaseRepository
	{
		/// <summary>
		/// Gets main database connection string
		/// </summary>		
		public string MainDBConnectionString => GlobalSettings.MainDBConnectionString;

		/// <summary>
		/// Gets the type of the main database (SQL Server)
		/// </summary>
		public DalsaTix.Common.Database.DatabaseType DatabaseType => DalsaTix.Common.Database.DatabaseType.SqlServer;

		/// <summary>
		/// Archive database connection
		/// </summary>
		public string ArchiveDBConnectionString => GlobalSettings.ArchiveDBConnectionString;
		/// <summary>
		/// Gets the simulator database connection string
		/// </summary>
		public string SimulatorDBConnectionString => ConfigSettings.GetAppSetting(ConfigSetting.SimulatorDBConnectionString);
		/// <summary>
		/// Gets the settings of this server
		/// </summary>
		public Server.ServerSettings ServerSettings => GlobalSettings.ServerSettings;

		/// <summary>
		/// Gets audit database connection string
		/// </summary>
		public string AuditDBConnectionString => GlobalSettings.AuditDBConnectionString;

		/// <summary>
		/// Gets Process Intelligence database connection string
		/// </summary>
		public string ProcessIntelligenceDBConnectionString => GlobalSettings.ProcessIntelligenceDBConnectionString;

		/// <summary>
		/// Gets or sets TenantDBConnectionString from ProcessRepositoryService
		/// </summary>
		[DataMember]
		public string TenantDBConnectionString { get; set; }
		/// <summary>
		/// Gets Reporting database staging connection string
		/// </summary>
		public string ReportingStagingConnectionString => GlobalSettings.ReportingStagingConnectionString;

		/// <summary>
		/// Gets Reporting database Main connection string
		/// </summary>
		public string ReportingMainConnectionString => GlobalSettings.ReportingMainConnectionString;

		/// <summary>
		/// Gets OCR database connection string
		/// </summary>
		[DataMember]
		public string OCRDatabaseConnectionString { get => ApplicationSettings.OCRDatabaseConnectionString; private set { } }
		/// <summary>
		/// Gets CloudExtractDatabase connection string
		/// </summary>
		[DataMember]
		public string CloudExtractDatabaseConnectionString { get => ApplicationSettings.CloudExtractDatabaseConnectionString; private set { } }
	}
}
