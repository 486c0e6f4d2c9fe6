using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Globalization;
using System.IO;
using DalsaTix.Core.Model;
using Galtarix.TaldeRo.Install.Common.DataModel;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Wmi;
using Microsoft.Web.Administration;
using System.Net.NetworkInformation;
using System.Net;
using System.Security.Principal;
using System.ServiceProcess;
using StackExchange.Redis;
using Alachisoft.NCache.Web.Caching;
using System.Text.RegularExpressions;
using DalsaTix.Common.Logging;
using System.Web.Configuration;
namespace Galtarix.TaldeRo.Install.Common
{
	public static class AgilityCommon
	{
		#region "Private data members"
		private static System.Configuration.Configuration configuration;
		private static System.Configuration.AppSettingsSection connSection;
		#endregion

		#region "Public methods"

		/// <summary>
		/// Used to check whether the User configured as the identity for the app pool is same as the logged in user.
		/// </summary>
		/// <param name="userName">The user name to check against</param>
		/// <returns>returns true if the identity used for the app pool and logged in user are same, otherwise returns false.</returns>
		public static bool IsIdentitySameAsLoggedOnUser(string userName)
		{
			bool isIdentitySameAsLoggedOnUser = true;
			if (0 !=
				string.Compare(AgilityCommon.GetLoggedOnUser(), userName, true, CultureInfo.InvariantCulture))
			{
				isIdentitySameAsLoggedOnUser = false;
			}
			return isIdentitySameAsLoggedOnUser;
		}

		/// <summary>
		/// Gets the windows logged in user.
		/// </summary>
		/// <returns>returns the windows logged in user.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "existing code")]
		public static string GetLoggedOnUser()
		{
			return WindowsIdentity.GetCurrent().Name.ToString();
		}

		/// <summary>
		/// Gets the windows logged in user name.
		/// </summary>
		/// <returns>returns the user name of the logged in user.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "existing code")]
		public static string GetLoggedOnUserName()
		{
			return System.Environment.UserName;
		}

		/// <summary>
		/// Gets the name of the instance configured.
		/// </summary>
		/// <param name="databaseServerName">PC name \ InstanceName.</param>
		/// <returns>returns the Name of the instance.</returns>
		public static string GetNamedInstance(string databaseServerName)
		{
			if (null != databaseServerName)
			{
				if (databaseServerName.Contains("\\"))
				{
					string[] instanceNameToTuple = databaseServerName.Split(
						new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
					return instanceNameToTuple[instanceNameToTuple.Length - 1];
				}
			}

			return AgilityConstants.DefaultInstance;
		}

		/// <summary>
		/// Gets value from the application settings section form web.config.
		/// </summary>
		/// <param name="installData">The installation data.</param>
		/// <param name="appSettingsKey">The application settings key.</param>
		/// <param name="configPath">The config path.</param>
		/// <returns>returns the application setting value</returns>
		public static string GetAppSettingValue(
			ConfigurationEntity installData,
			string appSettingsKey,
			string configPath = "")
		{
			try
			{
				if (string.IsNullOrEmpty(configPath) && installData != null)
				{
					configPath = installData.InstallDirectory
												 + AgilityConstants.AgilityWebFolder
												 + "web.config";
				}

				string result = string.Empty;

				if (installData != null)
				{
					configuration = OpenConfigFile(configPath);
					connSection = (AppSettingsSection)configuration.GetSection("appSettings");

					if (null != connSection &&
							null != connSection.Settings &&
							connSection.Settings.Count > 0 &&
							connSection.Settings[appSettingsKey] != null)
					{
						result = connSection.Settings[appSettingsKey].Value;
					}
				}

				return result;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// used to generate connection string from the database entity.
		/// </summary>
		/// <param name="databaseEntity">The database entity.</param>
		/// <param name="isInstall">if set to <c>true</c> when [is install].</param>
		/// <returns>returns the connection string from the database entity.</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
		public static SqlConnectionStringBuilder GetConnectionStringFromDatabaseEntity(
			DatabaseEntity databaseEntity,
			bool isInstall = false)
		{
			SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder();

			if (databaseEntity != null &&
					!string.IsNullOrEmpty(databaseEntity.Server))
			{
				sqlConnectionStringBuilder.DataSource = databaseEntity.Server;
				sqlConnectionStringBuilder.InitialCatalog = isInstall
					? "'" + databaseEntity.DatabaseName.Replace("'", "''") + "'"
					: databaseEntity.DatabaseName;

				if (databaseEntity.Security.WindowsAuthentication)
				{
					sqlConnectionStringBuilder.IntegratedSecurity = true;
				}

				if (!databaseEntity.Security.WindowsAuthentication &&
					 AgilityConstants.AzureActiveDirectoryAuthentication.SystemAssignedManagedIdentity !=
					 databaseEntity.Security.AzureActiveDirectoryAuthentication &&
					 AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity !=
					 databaseEntity.Security.AzureActiveDirectoryAuthentication)
				{

					sqlConnectionStringBuilder.IntegratedSecurity = false;
					sqlConnectionStringBuilder.UserID = isInstall
						? "'" + databaseEntity.Security.UserName.Replace("'", "''") + "'"
						: databaseEntity.Security.UserName;
					sqlConnectionStringBuilder.Password = isInstall
						 ? "'" + databaseEntity.Security.Password.Replace("'", "''") + "'"
						 : databaseEntity.Security.Password;
				}

				if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
						AgilityConstants.AzureActiveDirectoryAuthentication.AzureActiveDirectoryPassword)
				{
					sqlConnectionStringBuilder.Encrypt = true;
					sqlConnectionStringBuilder.Authentication =
						SqlAuthenticationMethod.ActiveDirectoryPassword;
				}

				if (IsManagedIdentity(databaseEntity))
				{
					sqlConnectionStringBuilder.Authentication =
						SqlAuthenticationMethod.ActiveDirectoryManagedIdentity;
					sqlConnectionStringBuilder.Encrypt = true;
					if (!string.IsNullOrEmpty(databaseEntity.Security.ManagedIdentityClientId))
					{
						sqlConnectionStringBuilder.UserID = databaseEntity.Security.ManagedIdentityClientId;
					}
				}
			}

			if (!IsEncryptExists(Convert.ToString(sqlConnectionStringBuilder, CultureInfo.InvariantCulture)))
			{
				sqlConnectionStringBuilder.Encrypt = false;
			}

			return sqlConnectionStringBuilder;
		}

		/// <summary>
		/// Determines whether using azure managed identity.
		/// </summary>
		/// <param name="databaseEntity">The database entity.</param>
		/// <returns>
		///   <c>true</c> if is azure managed identity; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsManagedIdentity(DatabaseEntity databaseEntity)
		{
			return databaseEntity != null &&
					 (AgilityConstants.AzureActiveDirectoryAuthentication.SystemAssignedManagedIdentity ==
					 databaseEntity.Security.AzureActiveDirectoryAuthentication ||
					 AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity ==
					 databaseEntity.Security.AzureActiveDirectoryAuthentication);
		}

		/// <summary>
		/// Determines whether [is encrypt exists] [the specified connection string].
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <returns>
		///   <c>true</c> if [is encrypt exists] [the specified connection string]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsEncryptExists(string connectionString)
		{
			if (!string.IsNullOrEmpty(connectionString))
			{
				if (!Regex.IsMatch(connectionString, "(?i)(^|;)\\s*Encrypt\\s*="))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Generates the connection string for the license setup from the database entity values.
		/// </summary>
		/// <param name="databaseEntity">The database entity.</param>
		/// <returns>
		/// returns connection string
		/// </returns>
		public static string GetConnectionStringForLicenseSetup(DatabaseEntity databaseEntity)
		{
			string connectionString = string.Empty;

			if (databaseEntity != null && !string.IsNullOrEmpty(databaseEntity.Server))
			{
				string databaseName = databaseEntity.DatabaseName;
				string userName = databaseEntity.Security.UserName;
				string password = databaseEntity.Security.Password;
				string server = databaseEntity.Server;

				databaseName = GetEscapedString(databaseName);
				if (!databaseEntity.Security.WindowsAuthentication)
				{
					userName = GetEscapedString(userName);
					password = GetEscapedString(password);
				}

				if (databaseEntity.Security.WindowsAuthentication)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Trusted_Connection=Yes;Database={1};",
								  server,
								  databaseName);
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
							AgilityConstants.AzureActiveDirectoryAuthentication.AzureActiveDirectoryPassword)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Initial Catalog={1};Persist Security Info=False;User ID={2};Password={3};Encrypt=True;" +
								  "TrustServerCertificate=False;Authentication=Active Directory Password;",
								  databaseEntity.Server,
								  databaseEntity.DatabaseName,
								  databaseEntity.Security.UserName,
								  databaseEntity.Security.Password);
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
							AgilityConstants.AzureActiveDirectoryAuthentication.SystemAssignedManagedIdentity)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Authentication=Active Directory Managed Identity;Database={1};Encrypt=True;TrustServerCertificate=False;",
								  databaseEntity.Server,
								  databaseEntity.DatabaseName);
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
							AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Authentication=Active Directory Managed Identity;Database={1};User ID={2};Encrypt=True;TrustServerCertificate=False;",
								  databaseEntity.Server,
								  databaseEntity.DatabaseName,
								  databaseEntity.Security.ManagedIdentityClientId);
				}
				else
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Trusted_Connection=No;Database={1};User Id={2};Password={3};",
								  server,
								  databaseName,
								  userName,
								  password);
				}

				connectionString = AppendEncrypt(connectionString);
			}

			return connectionString;
		}

		/// <summary>
		/// Appends the encrypt keyword.
		/// </summary>
		/// <param name="connectionString">connectionstring.</param>
		/// <returns>return connection string.</returns>
		public static string AppendEncrypt(string connectionString)
		{
			if (!string.IsNullOrEmpty(connectionString))
			{
				if (!IsEncryptExists(Convert.ToString(connectionString, CultureInfo.InvariantCulture)))
				{
					connectionString = connectionString.TrimEnd(new char[] { ';' }) +
											 ";Encrypt=false;";
				}
			}

			return connectionString;
		}

		/// <summary>
		/// Gets the sq l version from named instance.
		/// </summary>
		/// <param name="databaseEntity">The database entity.</param>
		/// <returns>returns the SQL Server version installed on the machine from named instance.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SQL",
			 Justification = "Supress")]
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times",
			 Justification = "This is fine")]
		[SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails",
			 Justification = "This is fine")]
		[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities",
			 Justification = "This is fine")]
		public static string GetSQLVersionFromNamedInstance(DatabaseEntity databaseEntity)
		{
			string sql2008Version = "10";
			string sql2012Version = "11";
			string productVersion = string.Empty;

			SqlConnectionStringBuilder sqlConnectionStringBuilder =
					GetConnectionStringFromDatabaseEntity(databaseEntity);

			//Empty catalog to connect to server.
			sqlConnectionStringBuilder.InitialCatalog = string.Empty;
			using (SqlConnection connection = new SqlConnection(Convert.ToString(sqlConnectionStringBuilder, CultureInfo.InvariantCulture)))
			using (SqlCommand commandSQLVersion = connection.CreateCommand())
			{
				connection.Open();
				commandSQLVersion.CommandText = "SELECT SERVERPROPERTY('productversion')";

				using (SqlDataReader dataReaderSqlVersion = commandSQLVersion.ExecuteReader())
				{
					if (dataReaderSqlVersion.Read())
					{
						productVersion = dataReaderSqlVersion.GetString(0);
					}
				}

				if (productVersion.StartsWith(
						  sql2008Version,
						  StringComparison.OrdinalIgnoreCase))
				{
					return AgilityConstants.SQL2008;
				}
				else if (productVersion.StartsWith(
						sql2012Version,
						StringComparison.OrdinalIgnoreCase))
				{
					return AgilityConstants.SQL2012;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Used to test the redis cache connection.
		/// </summary>
		/// <param name="installData">The configuration data.</param>
		/// <returns>result value</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			 Justification = "Exception not needed")]
		public static bool GetRedisCache(
		 CacheConfigEntity installData
		 )
		{
			bool result;
			if (installData != null)
			{
				try
				{
					ConnectionMultiplexer connection = ConnectionMultiplexer.Connect(installData.ServerName);
					IDatabase database = connection.GetDatabase();
					result = true;
				}
				catch
				{
					result = false;
				}
			}
			else
			{
				return false;
			}

			return result;
		}

		/// <summary>
		/// Used to test the ncache connection.
		/// </summary>
		/// <param name="installData">The configuration data.</param>
		/// <returns>result value</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			 Justification = "Exception not needed")]
		public static bool GetNCache(
		 CacheConfigEntity installData
		 )
		{
			bool result;
			if (installData != null)
			{
				try
				{
					CacheInitParams initps = new CacheInitParams();
					CacheServerInfo[] servers = new CacheServerInfo[1];
					servers[0] = new CacheServerInfo(installData.ServerName, installData.PortNumber);
					initps.ServerList = servers;
					Cache cache = NCache.InitializeCache(installData.CacheName, initps);
					result = true;
				}
				catch
				{
					result = false;
				}
			}
			else
			{
				return false;
			}

			return result;
		}

		/// <summary>
		/// Set the startup path for the install.
		/// </summary>
		/// <param name="path">startup path.</param>
		public static void SetStartupPath(string path)
		{
			AgilityConstants.StartupPath = path;
		}

		/// <summary>
		/// Gets the upgrade scripts root folder.
		/// </summary>
		/// <param name="installData">The installation data.</param>
		/// <returns>
		/// returns a string that has a path to the database upgrade scripts folder.
		/// </returns>
		public static string GetUpgradeScriptsRootFolder(ConfigurationEntity installData)
		{
			if (installData != null && installData.IsTmsOpmtInSameLocation &&
				 installData.InstallAction == AgilityConstants.InstallAction.TenantManagementUpgrade)
			{
				return installData.InstallDirectory
						 + AgilityConstants.TenantManagementWebFolder
						 + AgilityConstants.TenantScriptFolder
						 + AgilityConstants.UpgradeDatabaseScriptsFolder;
			}
			else if (installData != null)
			{
				return installData.InstallDirectory
						 + AgilityConstants.SqlConversionScriptsFolder
						 + AgilityConstants.UpgradeDatabaseScriptsFolder;
			}

			return string.Empty;
		}

		/// <summary>
		/// Gets the conversion script connected folder path.
		/// </summary>
		/// <param name="installData">The install data.</param>
		/// <param name="upgradeToVersion">The upgrade version.</param>
		/// <param name="databaseConversionFolder">The database conversion folder.</param>
		/// <returns>
		/// returns the conversion script connected folder path.
		/// </returns>
		public static DatabaseUpgradeScriptEntity GetConversionScriptConnectedFolderPath
		(ConfigurationEntity installData, string upgradeToVersion, string databaseConversionFolder)
		{
			if (installData != null && installData.IsTmsOpmtInSameLocation &&
				 installData.InstallAction == AgilityConstants.InstallAction.TenantManagementUpgrade)
			{
				return new DatabaseUpgradeScriptEntity(
							  upgradeToVersion,
							  AgilityConstants.TenantManagementWebFolder
								+ AgilityConstants.TenantScriptFolder
								+ AgilityConstants.UpgradeDatabaseScriptsFolder
								+ databaseConversionFolder);
			}
			else if (installData != null
					  && (installData.InstallAction == AgilityConstants.InstallAction.Upgrade
						   || installData.InstallAction == AgilityConstants.InstallAction.MultiTenancyUpgrade
						   || installData.InstallAction == AgilityConstants.InstallAction.HotFix
						   || installData.InstallAction == AgilityConstants.InstallAction.MultiTenancyHotfix
						   || installData.InstallAction == AgilityConstants.InstallAction.UpgradeDBOnly
						   || installData.InstallAction == AgilityConstants.InstallAction.UpgradeDBforExistingKTA
						   || installData.InstallAction == AgilityConstants.InstallAction.MultitenancyUpgradeDBOnly
						   || installData.InstallAction == AgilityConstants.InstallAction.UpgradeDBforExistingMultitenancy
						   || installData.InstallAction == AgilityConstants.InstallAction.TenantManagementUpgrade
						   || installData.InstallAction == AgilityConstants.InstallAction.TenantManagementUpgradeDBOnly
						   || installData.InstallAction == AgilityConstants.InstallAction.TenantManagementHotfix
						 )
					)
			{
				return new DatabaseUpgradeScriptEntity(
						  upgradeToVersion,
						  AgilityConstants.SqlConversionScriptsFolder
							+ AgilityConstants.UpgradeDatabaseScriptsFolder
							+ databaseConversionFolder);
			}

			return new DatabaseUpgradeScriptEntity(
						  upgradeToVersion,
						  AgilityConstants.SqlConversionScriptsFolder
								 + databaseConversionFolder);
		}

		/// <summary>
		/// Gets the fully qualified domain name.
		/// </summary>
		/// <returns>returns FQDN of the machine</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
			Justification = "This is ok.")]
		public static string GetFullyQualifiedDomainName()
		{
			string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
			string machineName = Dns.GetHostName();
			string computerFQDN = string.Empty;
			if (!machineName.Contains(domainName))
			{
				computerFQDN = machineName + "." + domainName;
			}
			else
			{
				computerFQDN = machineName;
			}

			return computerFQDN;
		}

		/// <summary>
		/// Gets the fully qualified domain name with port.
		/// </summary>
		/// <param name="installData">The installation data.</param>
		/// <returns>
		/// returns FQDN with port of the machine
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			Justification = "This is ok.")]
		public static string GetFullyQualifiedDomainNameWithPort(ConfigurationEntity installData)
		{
			string fQDNWithPort = "localhost";
			try
			{
				fQDNWithPort = GetFullyQualifiedDomainName();

				WebManager webManager = new WebManager(installData);
				Binding webBinding = webManager.GetBindingConfiguration();

				if (!string.IsNullOrEmpty(webBinding.Host))
				{
					fQDNWithPort = webBinding.Host;
				}

				fQDNWithPort = fQDNWithPort + ":" + webBinding.EndPoint.Port.ToString(
							CultureInfo.InvariantCulture);

				return fQDNWithPort;
			}
			catch (Exception)
			{
				return fQDNWithPort;
			}
		}

		/// <summary>
		/// check whether account is GMSA or SMSA.
		/// </summary>
		/// <param name="userName">account name.</param>
		/// <returns>it returns true if account is GMSA or SMSA</returns>
		public static bool IsAccountGMSA_SMSA(string userName)
		{
			if (!string.IsNullOrWhiteSpace(userName) && userName.EndsWith("$", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// To configure sql default port - 1433.
		/// </summary>
		/// <returns>It returns true if default port is configured.</returns>
		public static bool ConfigureSqlDefaultPort()
		{
			string instanceName = AgilityConstants.DefaultSqlExpressInstance;
			try
			{
				ManagedComputer mangedComputer = new ManagedComputer();
				mangedComputer.ConnectionSettings.ProviderArchitecture = ProviderArchitecture.Use64bit;

				ServiceController servcieName = new ServiceController("MSSQL$" + instanceName);
				ServerProtocol tcpipProtocol = mangedComputer.
				  ServerInstances[instanceName]?.ServerProtocols["Tcp"];

				tcpipProtocol.IsEnabled = true;
				ServerIPAddressCollection tcpIPAddress = tcpipProtocol?.IPAddresses;

				if (tcpIPAddress != null)
				{
					for (int i = 0; i < tcpIPAddress?.Count; i++)
					{
						var ipAddress = tcpIPAddress[i];

						if (string.Equals(ipAddress.Name, "IPAll", StringComparison.OrdinalIgnoreCase))
						{
							if (servcieName.Status == ServiceControllerStatus.Running)
							{
								servcieName.Stop();
								servcieName.WaitForStatus(ServiceControllerStatus.Stopped);
							}

							ipAddress.IPAddressProperties["TcpDynamicPorts"].Value = string.Empty;
							ipAddress.IPAddressProperties["TcpPort"].Value = "1433";
							tcpipProtocol.Alter();
							break;
						}
					}
				}

				if (servcieName.Status == ServiceControllerStatus.Running)
				{
					return true;
				}

				servcieName.Start();
				servcieName.WaitForStatus(ServiceControllerStatus.Running);
				return true;
			}
			catch (Exception ex)
			{
				Logger.LogMessage("TCP_PORT_SETTING_ERROR " + ex.ToString(), LogCategory.Error);
				return false;
			}
		}

		/// <summary>
		/// Gets an appSetting value from the web.config of the tenant management folder.
		/// </summary>
		/// <param name="installData">The install data.</param>
		/// <param name="appSettingsKey">The appsettings key.</param>
		/// <returns>
		/// returns the appSetting value from the tenant management web.config
		/// </returns>
		public static string GetAppSettingValueFromTenantManagementFolder(
		   ConfigurationEntity installData, string appSettingsKey)
		{
			try
			{
				string result = string.Empty;

				if (installData != null)
				{
					configuration = OpenConfigFile(installData.InstallDirectory
												 + AgilityConstants.TenantManagementWebFolder
												 + "web.config");
					connSection = (AppSettingsSection)configuration.GetSection("appSettings");

					if (null != connSection
						  && null != connSection.Settings
						  && connSection.Settings.Count > 0
						  && connSection.Settings[appSettingsKey] != null)
					{
						result = connSection.Settings[appSettingsKey].Value;
					}
				}

				return result;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Generates the connection string from the database entity.
		/// </summary>
		/// <param name="databaseEntity">The database entity.</param>
		/// <param name="isInstall">if set to <c>true</c> [is install].</param>
		/// <returns>
		/// returns the connection string from the database entity .
		/// </returns>
		public static string GetConnectionString(DatabaseEntity databaseEntity, bool isInstall)
		{
			string connectionString = string.Empty;
			if (databaseEntity != null && databaseEntity.DatabaseName != null)
			{
				if (databaseEntity.Security.WindowsAuthentication)
				{
					if (isInstall)
					{
						connectionString = string.Format(
							  CultureInfo.InvariantCulture,
							  "Server={0};Trusted_Connection=Yes;Database={1};",
							  databaseEntity.Server,
							  "'" + databaseEntity.DatabaseName.Replace("'", "''") + "'");
					}
					else
					{
						connectionString = string.Format(
							  CultureInfo.InvariantCulture,
							  "Server={0};Trusted_Connection=Yes;Database={1};",
							  databaseEntity.Server,
							  databaseEntity.DatabaseName);
					}
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
							 AgilityConstants.AzureActiveDirectoryAuthentication.AzureActiveDirectoryPassword)
				{
					connectionString = string.Format(
								 CultureInfo.InvariantCulture,
								 "Server={0};Initial Catalog={1};Persist Security Info=False;User ID={2};Password={3};Encrypt=True;" +
								 "TrustServerCertificate=False;Authentication=Active Directory Password;",
								 databaseEntity.Server,
								 databaseEntity.DatabaseName,
								 databaseEntity.Security.UserName,
								 databaseEntity.Security.Password);
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
							AgilityConstants.AzureActiveDirectoryAuthentication.SystemAssignedManagedIdentity)
				{
					connectionString = string.Format(
								 CultureInfo.InvariantCulture,
								 "Server={0};Authentication=Active Directory Managed Identity;Database={1};Encrypt=True;TrustServerCertificate=False;",
								 databaseEntity.Server,
								 databaseEntity.DatabaseName);
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
							AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity)
				{
					connectionString = string.Format(
								 CultureInfo.InvariantCulture,
								 "Server={0};Authentication=Active Directory Managed Identity;Database={1};User ID={2};Encrypt=True;TrustServerCertificate=False;",
								 databaseEntity.Server,
								 databaseEntity.DatabaseName,
								 databaseEntity.Security.ManagedIdentityClientId);
				}
				else if (isInstall)
				{
					connectionString = string.Format(
							CultureInfo.InvariantCulture,
							"Server={0};Trusted_Connection=No;Database={1};User Id={2};Password={3};",
							databaseEntity.Server,
							"'" + databaseEntity.DatabaseName.Replace("'", "''") + "'",
							"'" + databaseEntity.Security.UserName.Replace("'", "''") + "'",
							"'" + databaseEntity.Security.Password.Replace("'", "''") + "'");
				}
				else
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Trusted_Connection=No;Database={1};User Id={2};Password={3};",
								  databaseEntity.Server,
								  databaseEntity.DatabaseName,
								  databaseEntity.Security.UserName,
								  databaseEntity.Security.Password);
				}

				connectionString = AgilityCommon.AppendEncrypt(connectionString);
			}

			return connectionString;
		}

		/// <summary>
		/// Determines whether [is azure active driectory) using azure managed identity.
		/// </summary>
		/// <param name="databaseEntity">The database entity.</param>
		/// <param name="installAction">The install action.</param>
		/// <returns>
		///   <c>true</c> if is using azure managed identity; otherwise, <c>false</c>.
		/// </returns>
		public static bool UseAzureADAuthentication(DatabaseEntity databaseEntity, AgilityConstants.InstallAction installAction)
		{
			if (AgilityConstants.InstallAction.Install == installAction &&
				 databaseEntity != null && AgilityCommon.IsManagedIdentity(databaseEntity))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets the connection string of the server type.
		/// </summary>
		/// <param name="databaseEntity">The database entity.</param>
		/// <returns>
		/// returns the connection string of the server type
		/// </returns>
		public static string GetServerTypeConnectionString(DatabaseEntity databaseEntity)
		{
			string connectionString = string.Empty;
			if (databaseEntity != null && databaseEntity.Server != null)
			{
				if (databaseEntity.Security.WindowsAuthentication)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Trusted_Connection=Yes;Database={1};",
								  databaseEntity.Server,
								  "Master");
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
					  AgilityConstants.AzureActiveDirectoryAuthentication.AzureActiveDirectoryPassword)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Initial Catalog={1};Persist Security Info=False;User ID={2};Password={3};Encrypt=True;" +
								  "TrustServerCertificate=False;Authentication=Active Directory Password;",
								  databaseEntity.Server,
								  "Master",
								  databaseEntity.Security.UserName,
								  databaseEntity.Security.Password);
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
					  AgilityConstants.AzureActiveDirectoryAuthentication.SystemAssignedManagedIdentity)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Authentication=Active Directory Managed Identity;Database={1};Encrypt=True;TrustServerCertificate=False;",
								  databaseEntity.Server,
								  "Master");
				}
				else if (databaseEntity.Security.AzureActiveDirectoryAuthentication ==
					  AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity)
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Authentication=Active Directory Managed Identity;Database={1};User ID={2};Encrypt=True;TrustServerCertificate=False;",
								  databaseEntity.Server,
								  "Master",
								  databaseEntity.Security.ManagedIdentityClientId);
				}
				else
				{
					connectionString = string.Format(
								  CultureInfo.InvariantCulture,
								  "Server={0};Trusted_Connection=No;Database={1};User Id={2};Password={3};",
								  databaseEntity.Server,
								  "Master",
								  databaseEntity.Security.UserName,
								  databaseEntity.Security.Password);
				}
			}

			return connectionString;
		}

		/// <summary>
		/// Gets the escaped string (replace the single quotes '-- with two single quotes--'' and double quotes " with two double quotes ""),
		/// to handle this case username contains GMSA account for sql server connection string.
		/// </summary>
		/// <param name="stringToEscape">string to escape.</param>
		/// <returns>return the escped string.</returns>
		private static string GetEscapedString(string stringToEscape)
		{
			stringToEscape = stringToEscape.Replace("'", "''");
			stringToEscape = stringToEscape.Replace("\"", "\"\"");
			stringToEscape = "'" + stringToEscape + "'";
			return stringToEscape;
		}

		/// <summary>
		/// Opens web.config file using WebConfigurationManager.OpenMappedWebConfiguration.
		/// </summary>
		/// <param name="configPath">The config file path.</param>
		/// <returns>returns the configuration object.</returns>
		private static System.Configuration.Configuration OpenConfigFile(string configPath)
		{
			FileInfo fileInfo = new FileInfo(configPath);
			VirtualDirectoryMapping virtualDirectoryMapping =
						 new VirtualDirectoryMapping(fileInfo.DirectoryName, true, fileInfo.Name);
			WebConfigurationFileMap fileMap = new WebConfigurationFileMap();
			fileMap.VirtualDirectories.Add("/", virtualDirectoryMapping);
			return WebConfigurationManager.OpenMappedWebConfiguration(fileMap, "/");
		}
		#endregion
	}
}
