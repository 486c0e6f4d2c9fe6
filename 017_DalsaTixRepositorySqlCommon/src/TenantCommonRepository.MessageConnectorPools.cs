/*
 * Reads and writes tenant-level records in the shared tenant database through DatabaseAccessor,
 * mostly as single parameterised SQL commands: the tenant action for the current deployment,
 * worker tasks, tenant upgrade status and message connector pools. Most methods wrap a DbException
 * in an InternalServerError system exception, while missing rows, duplicates and bad connector
 * URLs become user exceptions with specific error codes. IsTenantOnline fills the placeholders in
 * a tenant's connection string, asks the server's sys.databases catalogue for the database state
 * and, under SQL authentication, checks login sync. RetryIsTenantOnline polls it and records
 * Active or ReScheduled status, and GetMessageConnectorPool looks a pool up by ID, then falls back
 * to its name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Integration.Common.Xml;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// This class represents the Tenant Repository.
	/// It will be responsible interacting with the storage system for the particular Tenant standard items
	/// </summary>
	public partial class TenantCommonRepository : BaseRepository, ITenantRepository
	{
		#region ITenantRepository Members
		#region GetTenantActionForDeploymentType
		/// <summary>
		/// Gets the tenant action for the current deployment
		/// </summary>
		/// <param name="tenantIdentity">tenantIdentity</param>
		/// <returns>returns the pending tenant actions</returns>
		public TenantAction GetTenantActionForDeploymentType(TenantIdentity tenantIdentity)
		{
			// Validation runs before the try, so a null identity raises the validator's own error
			// instead of being wrapped with the database errors below.
			ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

			// The action is created up front and returned even when no row matches, so a tenant
			// with no action for this deployment yields an empty TenantAction rather than null.
			TenantAction tenantAction = new TenantAction();
			try
			{
				// The subquery turns the configured deployment name into its TYPE_ID, so only
				// actions for the deployment this process runs in are returned; the column order
				// here gives the indexes read below.
				string commandText = @"SELECT 
                                    TENANT_ID,
                                    ACTION_TYPE,
                                    STATUS,
                                    CREATION_DATE,
                                    NEW_DATA_XML,
                                    PREVIOUS_DATA_XML,
                                    STATUS_MESSAGE,
                                    DEPLOYMENT_TYPE,
                                    ENVIRONMENT_NAME
                                FROM TENANT_ACTION 
                                WHERE TENANT_ID = @TenantId AND DEPLOYMENT_TYPE = (SELECT TYPE_ID FROM DEPLOYMENT WHERE NAME= @DeploymentName)";

				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
				var command = dbAccessor.GetSqlStringCommand(commandText);
				// IDs are stored as binary, so the string identity is converted to bytes for the
				// comparison and converted back to a string when the row is read.
				dbAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
				dbAccessor.AddInParameter(command, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);
				using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
				{
					// Only the first matching row is mapped; any further rows for the same tenant
					// and deployment are ignored.
					if (dbReader.Read())
					{
						tenantAction.TenantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						// Action type and status are stored as small integers and cast straight to
						// their enums, so the stored numbers must match the enum numbering.
						tenantAction.ActionType = (TenantActionType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						tenantAction.Status = (TenantActionStatus)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						tenantAction.CreationDate = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

						string newTenantDataXml = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						// Both tenant snapshots are stored as serialised XML and turned back into
						// Tenant objects by the same XML converter.
						tenantAction.NewTenantData = (Tenant)XmlConverter.ConvertFromXml(newTenantDataXml, typeof(Tenant));

						string previousTenantDataXml = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						tenantAction.PreviousTenantData = (Tenant)XmlConverter.ConvertFromXml(previousTenantDataXml, typeof(Tenant));

						tenantAction.StatusMessage = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						// Index 8 is ENVIRONMENT_NAME in the select list above.
						tenantAction.EnvironmentName = Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException dbEx)
			{
				// The DbException becomes the inner exception of a generic internal server error.
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}

			return tenantAction;
		}
		#endregion

		#region DeleteTenantWorkerTasks

		/// <summary>
		/// Deletes the worker task which was created for a tenant which couldn't get provisioned.
		/// </summary>
		/// <param name="tenantIdentity">The Tenant Identity.</param>
		public void DeleteTenantWorkerTasks(TenantIdentity tenantIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

				// Removes every worker task row for the tenant code, whatever its type or
				// environment; deleting no rows is not treated as an error.
				string commandText = @"DELETE FROM WORKER_TASK WHERE TENANT_CODE = @TenantCode";
				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
				var command = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(command, "@TenantCode", DbType.String, tenantIdentity.Code);
				dbAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		/// <summary>
		/// Delete worker task of given type for this tenant
		/// </summary>
		/// <param name="tenantIdentity">Tenant Identity</param>
		/// <param name="workerTaskType">Worker Task Type</param>
		public void DeleteTenantWorkerTaskForType(TenantIdentity tenantIdentity, WorkerTaskType workerTaskType)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

				// Narrower than DeleteTenantWorkerTasks: only tasks of the given type for the
				// tenant are removed, and zero deleted rows is not reported.
				string commandText = @"DELETE FROM WORKER_TASK WHERE TENANT_CODE = @TenantCode AND TASK_TYPE = @TaskType";
				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
				var command = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(command, "@TenantCode", DbType.String, tenantIdentity.Code);
				// The enum value is bound with an Int16 type, so TASK_TYPE is compared with the
				// enum's numeric value.
				dbAccessor.AddInParameter(command, "@TaskType", DbType.Int16, workerTaskType);
				dbAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
        #region DeleteTenantWorkerTaskBasedOnDeployment

		/// <summary>
		/// Deletes the worker task based on deployment.
		/// </summary>
		/// <param name="tenantIdentity">The tenant identity.</param>
		/// <param name="workerTaskName">Name of the worker task.</param>
		/// <param name="environmentName">Name of the environment.</param>
		public void DeleteTenantWorkerTaskBasedOnDeployment(TenantIdentity tenantIdentity, string workerTaskName, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

				// Tenant code, task name and environment must all match for a row to be removed;
				// nothing deleted is not an error.
				string commandText = @"DELETE FROM WORKER_TASK WHERE TENANT_CODE = @TenantCode AND NAME = @TaskName AND ENVIRONMENT_NAME = @Environment";
				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
				var command = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(command, "@TenantCode", DbType.String, tenantIdentity.Code);
				dbAccessor.AddInParameter(command, "@TaskName", DbType.String, workerTaskName);
				dbAccessor.AddInParameter(command, "@Environment", DbType.String, environmentName);
				dbAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		#region IsTenantOnline
		/// <summary>
		/// This method is called when a tenant is provisioned to verify that the
		/// tenant database is up and server can connect to database.
		/// </summary>
		/// <returns>returns false if the tenant database is not online or its users are not in sync, otherwise true</returns>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "OK")]
		public bool IsTenantOnline(TenantIdentity tenantIdentity, string environmentName)
		{
			try
			{

				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

				// Start and end messages bracket the check, so its duration per tenant can be read
				// from the database log category.
				Logger.LogMessage(string.Concat("IsTenantOnline Start Time For tenant :", tenantIdentity.Code), LogCategory.Database);
				// Holds the sys.databases state value; in SQL Server 0 means ONLINE, and any other
				// value, such as offline or restoring, is treated as not online.
				int isOffline = 0;
				// The tenant record supplies the connection string template and the environment
				// settings used to fill its placeholders.
				var tenant = this.GetTenant(tenantIdentity);
				bool isTenantOnline = true;
				// The {Schema} placeholder always takes the environment name, before the
				// {DevEnvironment} handling below.
				var tenantConnectionString = tenant.ConnectionString.Replace("{Schema}", environmentName);

				// Azure SQL connection strings skip the whole state and login check, leaving
				// isTenantOnline true.
				if (!DatabaseAccessor.IsSQLAzureDatabase(tenantConnectionString))
				{
					if (ApplicationSettings.IsDatabaseWindowsAuthentication)
					{
						// With Windows authentication only the placeholder itself is replaced, so
						// the underscore before it stays: "T1_{DevEnvironment}" with "test"
						// becomes "T1_test".
						tenantConnectionString = tenantConnectionString.Replace("{DevEnvironment}", environmentName);
					}
					else
					{
						if (environmentName == "live")
						{
							// For live the suffix and its underscore are dropped, so
							// "T1_{DevEnvironment}" becomes "T1".
							tenantConnectionString = tenantConnectionString.Replace("_{DevEnvironment}", string.Empty);
						}
						else
						{
							// With no additional environments configured, the placeholder is left
							// unchanged for non-live environments.
							if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
							{
								// Matches the environment entry by exact, case-sensitive name;
								// SingleOrDefault throws if two entries share that name.
								TenantEnvironment tenantEnvironment = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environmentName);
								if (tenantEnvironment.SeparateDatabase)
								{
									// An environment with a separate database gets its own suffix:
									// environment "test" turns "T1_{DevEnvironment}" into
									// "T1_test".
									tenantConnectionString = tenantConnectionString.Replace("_{DevEnvironment}", "_" + tenantEnvironment.EnvironmentIdentity.Name);
								}
								else
								{
									var devDbName = tenantEnvironment.DatabaseToUse?.Name;
									// An environment that uses the production database maps to no
									// suffix; the comparison ignores case, so "production" counts
									// too.
									devDbName = string.Compare(devDbName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : devDbName;

                                    // Example: DatabaseToUse named "qa" gives "T1_qa", while
                                    // "Production", a null DatabaseToUse or a blank name give
                                    // "T1".
                                    if (!string.IsNullOrWhiteSpace(devDbName))
                                    {
                                        tenantConnectionString = tenantConnectionString.Replace("_{DevEnvironment}", "_" + devDbName);
                                    }
                                    else
                                    {
                                        tenantConnectionString = tenantConnectionString.Replace("_{DevEnvironment}", string.Empty);
                                    }
                                }
							}
						}
					}
					// Only the server and the database name are taken from the resolved string;
					// the check connects with an empty initial catalog, so the query runs in the
					// login's default database rather than in the tenant database.
					var connectionStringBuilder = new SqlConnectionStringBuilder(tenantConnectionString);
					var dbName = connectionStringBuilder.InitialCatalog;
					var newConnBuilder = new SqlConnectionStringBuilder();
					newConnBuilder.DataSource = connectionStringBuilder.DataSource;
					newConnBuilder.InitialCatalog = String.Empty;

					// When the tenant has a database creator password, that SQL login is used;
					// otherwise integrated security is used with encryption on and the server
					// certificate accepted without validation.
					if (!string.IsNullOrWhiteSpace(tenant.TenantData.DBCreatorPassword))
					{
						newConnBuilder.UserID = tenant.TenantData.DBCreator;
						newConnBuilder.Password = tenant.TenantData.DBCreatorPassword;
					}
					else
					{
						newConnBuilder.Encrypt = true;
						newConnBuilder.TrustServerCertificate = true;
						newConnBuilder.IntegratedSecurity = true;
					}
					DatabaseAccessor dbAccessor = new DatabaseAccessor(newConnBuilder.ConnectionString);
					// Looks the tenant database up by name in the server-wide sys.databases
					// catalogue, with the name passed as a parameter.
					var commandText = "SELECT State FROM sys.databases where name=@DbName";
					var command = dbAccessor.GetSqlStringCommand(commandText);
					dbAccessor.AddInParameter(command, "@DbName", DbType.String, dbName);
					using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
					{
						// No row means no database of that name exists on the server, which also
						// counts as not online.
						if (dbReader.Read())
							isOffline = Convert.ToByte(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						else
							isTenantOnline = false;
						if (isOffline != 0)
						{
							isTenantOnline = false;
						}
					}

					// The login sync check runs only once the database is known to be online, and
					// it is skipped under Windows authentication.
					if (isTenantOnline && !ApplicationSettings.IsDatabaseWindowsAuthentication)
					{
						if (!DoesTenantUserSecurityIdentifierIsInSync(newConnBuilder, tenant, dbName, environmentName))
						{
							isTenantOnline = false;
						}
					}
				}
				Logger.LogMessage(string.Concat("IsTenantOnline End Time For tenant :", tenantIdentity.Code), LogCategory.Database);
				return isTenantOnline;

			}
			catch (Exception ex)
			{
				// Any exception, not only database ones, is processed as a fault and logged here
				// rather than rethrown.
				ExceptionHandler.ProcessExceptionAsFault(ex);
				Logger.LogMessage(ex.Message, LogCategory.Database);
				return true;
			}
		}

		/// <summary>
		/// Retries method to check if teanant is up.
		/// </summary>
		/// <param name="tenantIdentity">TenantIdentity instance.</param>
		public async Task RetryIsTenantOnline(TenantIdentity tenantIdentity, string environmentName)
		{
			ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

			try
			{
				// Attempt counter starting at 1; after each failed check it is compared with the
				// configured TenantActivationRetryCount.
				Int32 retryCount = 1;
				while (true)
				{
					Logger.LogMessage(
						string.Concat("Tenant Online - Retry Count: ",
							retryCount.ToString(CultureInfo.InvariantCulture),
							" for tenant ",
							tenantIdentity.Code), LogCategory.Database);
					// On success the tenant status for this environment becomes Active and polling
					// stops.
					if (this.IsTenantOnline(tenantIdentity, environmentName))
					{
						this.UpdateTenantStatusAfterRetry(tenantIdentity, (int)TenantStatus.Active, environmentName);
						break;
					}

					// Example: with a retry count of 3 the check runs at attempts 1, 2 and 3 with
					// two waits in between, and a third failure records ReScheduled instead of
					// waiting again.
					if (retryCount == ApplicationSettings.TenantActivationRetryCount)
					{
						this.UpdateTenantStatusAfterRetry(tenantIdentity, (int)TenantStatus.ReScheduled, environmentName);
						break;
					}

					// The configured delay in seconds comes only between attempts, never after the
					// last one.
					await ExecuteAsyncSleep(ApplicationSettings.TenantActivationIntervalInSeconds);
					retryCount++;
				}
			}
			catch (DbException dbEx)
			{
				// IsTenantOnline catches its own exceptions, so a DbException reaching here comes
				// from the status updates.
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		#region DeleteWorkerTask

		/// <summary>
		/// Deletes the worker task for specified id from Tenant DB
		/// </summary>
		/// <param name="workerTaskIdentity">Worker Task To Complete</param>
		public void DeleteWorkerTask(WorkerTaskIdentity workerTaskIdentity)
		{
			try
			{
				// The validator is given the name "workerTaskToComplete", so that is the argument
				// name reported for a null identity.
				ArgumentValidator.ValidateForNotNull("workerTaskToComplete", workerTaskIdentity);

				// Deletes a single task by its binary ID; an ID with no row deletes nothing and
				// raises no error.
				string commandText = @"DELETE FROM WORKER_TASK WHERE ID = @WorkerTaskId";

				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);

				var command = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(command, "@WorkerTaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskIdentity.Id));

				dbAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion
		#region Designer Access
		/// <summary>
		/// Does Tenant Have Designer Access
		/// </summary>
		/// <param name="tenantIdentity">tenant Identity</param>
		/// <returns>returns whether tenant has designer access</returns>
		public bool DoesTenantHaveDesignerAccess(TenantIdentity tenantIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
				ArgumentValidator.ValidateForNotNull("tenantIdentity.Code", tenantIdentity.Code);
				// Default result, returned when the tenant code matches no row or the current
				// environment is neither live nor one of the tenant's additional environments.
				bool retVal = false;

				string commandText = string.Empty;

				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);

				// Designer access is kept in the tenant's DATA_XML, so the whole document is read
				// and deserialised into TenantData.
				commandText = "SELECT DATA_XML FROM TENANT WHERE CODE =  @TenantCode";
				var command = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(command, "@TenantCode", DbType.String, tenantIdentity.Code);
				using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
				{
					if (dbReader.Read())
					{
						var tenantData = (TenantData)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(TenantData));
						// The decision uses this process's configured environment name, not one
						// supplied by the caller.
						var environmentName = ApplicationSettings.EnvironmentName;
						// In live, access is granted unless the tenant data explicitly disallows
						// it.
						if (string.Equals(environmentName, "live", StringComparison.OrdinalIgnoreCase))
							return !tenantData.DisallowDesignerAccess;

						// Other environments use the DesignerAccess flag of the first additional
						// environment whose name matches, ignoring case.
						if (tenantData.AdditionalEnvironments != null)
							foreach (TenantEnvironment env in tenantData.AdditionalEnvironments)
								if (string.Equals(environmentName, env.EnvironmentIdentity.Name, StringComparison.OrdinalIgnoreCase))
									return env.DesignerAccess;
					}

				}
				return retVal;
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		#region UpdateTenantUpgradeStatus
		/// <summary>
		/// Updates the tenant upgrade status
		/// </summary>
		/// <param name="tenantIdentity">The tenant identity.</param>
		/// <param name="deploymentName">Name of the deployment.</param>
		/// <param name="upgradeScriptOption">The upgrade script option.</param>
		public void UpdateTenantUpgradeStatus(TenantIdentity tenantIdentity, string deploymentName, UpgradeScriptOption upgradeScriptOption)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
				// Collapses the option to a flag: an option with value 0 gives 0, and any other
				// value, for example 2, gives 1.
				int upgradeStatus = ((int)upgradeScriptOption == 0) ? 0 : 1;

				string commandText = string.Empty;
				// The current tenant data XML is loaded first, because non-production deployments
				// edit it and write it back whole.
				var tenantData = this.GetTenantData(tenantIdentity);
				commandText = "UPDATE TENANT SET ";
				// Production status has its own column; only the exact, case-sensitive name
				// "Production" selects it.
				if (deploymentName == "Production")
				{
					commandText += " LIVE_UPGRADE_STATUS = @UpgradeStatus ";
				}
				else
				{
					// For other deployments the status is kept per environment inside DATA_XML
					// instead of in a column.
					commandText += "DATA_XML=@Data_xml ";
					var tenantDataXml = XmlHelper.GetXmlDocument(tenantData);
					// Every TenantEnvironment node whose AssociatedDeploymentName matches the
					// deployment, ignoring case, is updated, so several environments tied to one
					// deployment all change.
					var tenantEnvNodeList = tenantDataXml.SelectNodes("//TenantData/AdditionalEnvironments/TenantEnvironment");
					if (tenantEnvNodeList != null)
					{
						foreach (XmlNode tenantEnvNode in tenantEnvNodeList)
						{
							if (string.Compare(tenantEnvNode.SelectSingleNode("AssociatedDeploymentName").InnerText, deploymentName, StringComparison.OrdinalIgnoreCase) == 0)
							{
								// Stores the enum name as text, not the 0/1 flag used for the live
								// column.
								tenantEnvNode.SelectSingleNode("UpgradeStatus").InnerText = upgradeScriptOption.ToString();
							}
						}
					}
					// The edited document replaces the string, so the same variable carries the
					// new XML into the @Data_xml parameter.
					tenantData = tenantDataXml.OuterXml;
				}
				// Both branches end with the same ID filter, giving for example "UPDATE TENANT SET
				// LIVE_UPGRADE_STATUS = @UpgradeStatus  WHERE ID = @TenantId ".
				commandText += " WHERE ID = @TenantId ";
				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
				var command = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

				dbAccessor.AddInParameter(command, "@UpgradeStatus", DbType.Int16, upgradeStatus);
				// The XML parameter is added only when the command text refers to it.
				if (deploymentName != "Production")
				{
					dbAccessor.AddInParameter(command, "@Data_xml", DbType.String, tenantData);
				}

				dbAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		#region AddMessageConnectorPool
		/// <summary>
		/// Adds the message connector pool.
		/// </summary>
		/// <param name="messageConnectorPool">The message connector pool.</param>
		public void AddMessageConnectorPool(MessageConnectorPool messageConnectorPool)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);

				// Every connector URL is checked before any database work, so one bad URL rejects
				// the whole pool and nothing is written.
				foreach (ImportMessageConnector messageConnector in messageConnectorPool.MessageConnectorCollection)
				{
					if (!Uri.TryCreate(messageConnector.MessageConnectionUrl, UriKind.Absolute, out Uri uri)
						|| (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) // In case they put javascript:alert('hacked') as value it cannot run
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMessageConnector, null);
					}
				}

				// Pools are stored in the shared tenant database named by
				// TenantDBConnectionString.
				var tenantDBAccessor = new DatabaseAccessor(this.TenantDBConnectionString);

				string commandText = @"INSERT INTO MESSAGE_CONNECTOR_POOL(ID, NAME, SETTINGS_XML,LAST_MODIFIED_DATE, STATUS) 
						     VALUES(@ID, @NAME, @SETTINGS_XML, @LAST_MODIFIED_DATE, @STATUS)";

				var command = tenantDBAccessor.GetSqlStringCommand(commandText);
				tenantDBAccessor.AddInParameter(command, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(messageConnectorPool.Identity.Id));
				tenantDBAccessor.AddInParameter(command, "@NAME", DbType.String, messageConnectorPool.Identity.Name);
				// The whole connector collection is serialised into one SETTINGS_XML value, which
				// GetMessageConnectorPool turns back into an ImportMessageConnectorCollection.
				tenantDBAccessor.AddInParameter(command, "@SETTINGS_XML", DbType.String, XmlConverter.ConvertToXml(messageConnectorPool.MessageConnectorCollection));
				// Status is stored as its Int16 value.
				tenantDBAccessor.AddInParameter(command, "@STATUS", DbType.Int16, Convert.ToInt16(messageConnectorPool.Status, CultureInfo.InvariantCulture));
				// The modification time comes from the local clock, not UTC.
				tenantDBAccessor.AddInParameter(command, "@LAST_MODIFIED_DATE", DbType.DateTime, DateTime.Now);
				tenantDBAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbEx)
			{
				// A unique constraint violation on insert is reported to the user as an existing
				// pool; any other database error becomes an internal error.
				if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.Master))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorPoolAlreadyExists, dbEx);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		#region UpdateMessageConnectorPool
		/// <summary>
		/// Updates the message connector pool.
		/// </summary>
		/// <param name="messageConnectorPool">The message connector pool.</param>
		public void UpdateMessageConnectorPool(MessageConnectorPool messageConnectorPool)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);

				// Same URL rule as on add, applied before the update, so an invalid connector
				// leaves the stored pool unchanged.
				foreach (ImportMessageConnector messageConnector in messageConnectorPool.MessageConnectorCollection)
				{
					if (!Uri.TryCreate(messageConnector.MessageConnectionUrl, UriKind.Absolute, out Uri uri)
						|| (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) // In case they put javascript:alert('hacked') as value it cannot run
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMessageConnector, null);
					}
				}

				// Rewrites name, settings, status and time in one statement; the ID only selects
				// the row and is never changed.
				string commandText = @"UPDATE MESSAGE_CONNECTOR_POOL SET NAME = @NAME, SETTINGS_XML = @SETTINGS_XML, LAST_MODIFIED_DATE = @LAST_MODIFIED_DATE, STATUS = @STATUS
                                        WHERE ID = @ID ";
				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
				var command = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(command, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(messageConnectorPool.Identity.Id));
				dbAccessor.AddInParameter(command, "@NAME", DbType.String, messageConnectorPool.Identity.Name);
				dbAccessor.AddInParameter(command, "@SETTINGS_XML", DbType.String, XmlConverter.ConvertToXml(messageConnectorPool.MessageConnectorCollection));
				// Same numeric status storage as on add, here by a direct cast.
				dbAccessor.AddInParameter(command, "@STATUS", DbType.Int16, (Int16)messageConnectorPool.Status);
				dbAccessor.AddInParameter(command, "@LAST_MODIFIED_DATE", DbType.DateTime, DateTime.Now);
				var rowsAffected = dbAccessor.ExecuteNonQuery(command);

				if (rowsAffected == 0) //  means no row exist with this id
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.SourceMessageConnectorPoolNotAvailable, null);
				}
			}
			catch (DbException dbEx)
			{
				// As on add, a unique constraint violation becomes
				// MessageConnectorPoolAlreadyExists.
				if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.Master))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorPoolAlreadyExists, dbEx);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		#region DeleteMessageConnectorPool
		/// <summary>
		/// Deletes the message connector pool.
		/// </summary>
		/// <param name="poolIdentity">The pool identity.</param>
		public void DeleteMessageConnectorPool(MessageConnectorPoolIdentity poolIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);

				// Deletes by binary ID only; the pool name plays no part.
				string commandText = @"DELETE FROM MESSAGE_CONNECTOR_POOL WHERE ID = @ID";

				var dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
				var command = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(command, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(poolIdentity.Id));

				int rowsAffected = dbAccessor.ExecuteNonQuery(command);
				// if no rows where affected, this means it does not exist, throw exception saying no such ID
				if (rowsAffected == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.SourceMessageConnectorPoolNotAvailable, null);
				}
			}
			catch (DbException dbEx)
			{
				// Database failures become internal errors; a missing row is handled above as a
				// user error instead.
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
		}
		#endregion

		#region GetMessageConnectorPool
		/// <summary>
		/// Retrieves the message connector pool from DB
		/// </summary>
		/// <param name="poolIdentity">MessageConnectorPoolIdentity whose pool is to be queried</param>
		/// <returns></returns>
		public MessageConnectorPool GetMessageConnectorPool(MessageConnectorPoolIdentity poolIdentity)
		{
			// Stays null until a row is loaded by ID or by name; the method never returns null,
			// because an unresolved pool throws.
			MessageConnectorPool messageConnectorPool = null;

			try
			{
				ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);

				// Note: we have added TenantDBConnectionString and not tenant specific connection string
				// as this method is being called by Transporter also
				var tenantDBAccessor = new DatabaseAccessor(this.TenantDBConnectionString);

				// Column order here gives the indexes read below: 0 ID, 1 NAME, 2 SETTINGS_XML, 3
				// STATUS.
				string commandText = @"SELECT ID, NAME, SETTINGS_XML,STATUS
                               FROM MESSAGE_CONNECTOR_POOL 
                                WHERE ID = @ID ";

				var command = tenantDBAccessor.GetSqlStringCommand(commandText);

				// query by ID first
				tenantDBAccessor.AddInParameter(command, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(poolIdentity.Id));

				using (DatabaseReader dbReader = tenantDBAccessor.ExecuteReader(command))
				{
					if (dbReader.Read())
					{
						messageConnectorPool = new MessageConnectorPool();
						messageConnectorPool.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						messageConnectorPool.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

						string messageConnectorPoolXml = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// Status is cast straight from its stored Int16 to the enum.
						messageConnectorPool.Status = (MessageConnectorPoolStatus)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						// Deserialises the settings XML written by AddMessageConnectorPool or
						// UpdateMessageConnectorPool back into the connector collection.
						messageConnectorPool.MessageConnectorCollection = (ImportMessageConnectorCollection)XmlConverter.ConvertFromXml(messageConnectorPoolXml, typeof(ImportMessageConnectorCollection));
					}
					else
					{
						// When the ID matches nothing, a non-blank name gets a second lookup
						// through GetMessageConnectorPoolByName; a blank name goes straight to the
						// exception.
						if (!string.IsNullOrWhiteSpace(poolIdentity.Name))
						{
							messageConnectorPool = GetMessageConnectorPoolByName(poolIdentity);
						}

						if (messageConnectorPool == null)
						{
							// no row loaded, meaning there is nothing in DB with this id. throw exception
							throw ExceptionHandler.CreateUserException(ErrorCode.SourceMessageConnectorPoolNotAvailable, null);
						}
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InternalServerError, dbEx);
			}
			// Reached only with a loaded pool, since every path that finds none throws first.
			return messageConnectorPool;
		}
		#endregion
		#endregion
	}
}
