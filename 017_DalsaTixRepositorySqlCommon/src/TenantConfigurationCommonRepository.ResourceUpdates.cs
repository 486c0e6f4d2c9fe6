/*
 * Writes tenant, database-server, storage-account and resource (user or client) rows in the master
 * tenant database on SQL Server, and reads tenants by datacenter and self-service license use.
 * Each method checks its arguments, builds a parameterized statement, opens a new DatabaseAccessor
 * on MasterTenantDBConnectionString, binds values and runs it. String identities become binary
 * parameters through BinaryConverter, and binary columns read back become strings the same way.
 * Most methods wrap a DbException as a system exception with ErrorCode.DbError. UpdateResource and
 * UpdateTenantEnvironmentStatus assemble their SQL by condition, so the clauses they append and
 * the parameters they bind must stay in step.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using System.Linq.Expressions;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Inherits abstract repository and implements the ITenantConfigurationRepository interface 
	/// and provides the implementation for data access methods.
	/// </summary>
	public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
	{
		#region Tenant/Datacenter

		/// <summary>
		/// Method to get the Tenants associated to the DataCenter
		/// </summary>
		/// <param name="dataCenterIdentity">Datacenter identity</param>
		/// <returns>Collection of tenants</returns>
		private TenantCollection GetTenantsAssociatedToDatacenter(DataCenterIdentity dataCenterIdentity)
		{
			// Starts empty and is returned as is when no tenant row has the given datacenter, so
			// callers get an empty collection rather than null.
			TenantCollection tenants = new TenantCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				string getTenantForDatacenterIdSql = @"SELECT TENANT.ID, CODE, DATA_XML
                               FROM TENANT 
                               WHERE DATA_CENTER_ID = @DatacenterId";

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(getTenantForDatacenterIdSql);
				// The datacenter id string is turned into bytes because DATA_CENTER_ID is compared
				// as binary; the same conversion is reversed when ID is read below.
				databaseAccessor.AddInParameter(command, "@DatacenterId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(dataCenterIdentity.Id));
				using (DatabaseReader dr = databaseAccessor.ExecuteReader(command))
				{
					while (dr.Read())
					{
						Tenant tenant = new Tenant();
						// Column indexes follow the SELECT order: 0 is TENANT.ID, 1 is CODE, 2 is
						// DATA_XML. Reordering the SELECT means changing these indexes too.
						tenant.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
						tenant.Identity.Code = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
						string tenantXml = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
						// The tenant's settings live in DATA_XML and are deserialized here into
						// TenantData, so the returned tenants carry the XML-held data along with
						// id and code.
						tenant.TenantData = (TenantData)XmlConverter.ConvertFromXml(tenantXml, typeof(TenantData));
						tenants.Add(tenant);
					}
				}
			}
			catch (DbException dbException)
			{
				// A DbException raised partway through the read loses the tenants already
				// collected; the caller gets only the wrapped error.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
			return tenants;
		}

		/// <summary>
		/// Returns true when a SELF_SERVICE_LICENSE row for this product code and serial number
		/// holds a non-empty TENANT_CODE. This method has no DbException handler, so database
		/// errors reach the caller unwrapped.
		/// </summary>
		private bool IsSelfServiceLicenseUsedByTenant(string productCode, string serialNumber)
		{
			// Both values are required and are checked before any connection is opened.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", productCode);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);

			string sql = @"SELECT TENANT_CODE FROM SELF_SERVICE_LICENSE
                            WHERE PRODUCT_CODE = @ProductCode AND SERIAL_NUMBER = @SerialNumber";

			var accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
			var command = accessor.GetSqlStringCommand(sql);
			accessor.AddInParameter(command, "@ProductCode", System.Data.DbType.String, productCode);
			accessor.AddInParameter(command, "@SerialNumber", System.Data.DbType.String, serialNumber);

			using (var reader = accessor.ExecuteReader(command))
			{
				// Only the first matching row is inspected; if several rows share the product code
				// and serial number, the later ones are ignored.
				if (reader.Read())
				{
					// IsDBNull is checked first, so a NULL tenant code becomes null and the method
					// returns false for it.
					var tenantCode = reader.IsDBNull(0) ? null : Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					if (!string.IsNullOrEmpty(tenantCode))
						return true;
				}
			}

			// Reached when no row matches or the first row's tenant code is null or empty.
			return false;
		}

		/// <summary>
		/// Updates the physical location of the connection string for a storage account's SQL database.
		/// </summary>
		/// <param name="storageAccountCollection"></param>
		public void UpdateStorageAccountsConnectionStrings(StorageAccountCollection storageAccountCollection)
		{
			// A null collection is rejected; an empty one runs no command.
			ArgumentValidator.ValidateForNotNull("storageAccount", storageAccountCollection);

			try
			{
				// Each account gets its own UPDATE with no transaction opened here, so if one
				// fails, the earlier accounts keep their new connection strings and the remaining
				// ones are not processed.
				foreach (StorageAccount storageAccount in storageAccountCollection)
				{
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
					string updateStorageServerSql = @"UPDATE STORAGE_ACCOUNT 
                                    SET CONNECTION_STRING = @ConnectionString 
                                    WHERE ID = @StorageAccountId";
					DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateStorageServerSql);

					databaseAccessor.AddInParameter(command, "@ConnectionString", System.Data.DbType.String, storageAccount.ConnectionString);
					// The row is matched on the account's identity id in binary form; an id with
					// no row updates nothing and raises no error.
					databaseAccessor.AddInParameter(command, "@StorageAccountId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(storageAccount.Identity.Id));

					databaseAccessor.ExecuteNonQuery(command);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Method to update the database servers' passwords
		/// </summary>
		/// <param name="tenantDBServerCollection">collection of database servers</param>
		public void UpdateTenantDBServersPasswords(TenantDBServerCollection tenantDBServerCollection)
		{
			ArgumentValidator.ValidateForNotNull("tenantDBServerCollection", tenantDBServerCollection);

			try
			{
				// The statement is built once and reused for every server; only the two password
				// columns change, and every other server column keeps its stored value.
				string updateTenantDBServerSql = @"UPDATE TENANT_DB_SERVER
                                    SET DB_CREATOR_PASSWORD = @DBCreatorPwd,
                                        LOGIN_CREATOR_PASSWORD = @LogincreatorPwd
                                    WHERE ID = @ServerId";

				foreach (TenantDBServer tenantDBServer in tenantDBServerCollection)
				{
					// A fresh accessor and command are made per server, each run independently, so
					// a failure stops the loop with earlier servers already updated.
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
					DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateTenantDBServerSql);
					databaseAccessor.AddInParameter(command, "@DBCreatorPwd", System.Data.DbType.String, tenantDBServer.DBCreatorPassword);
					databaseAccessor.AddInParameter(command, "@LogincreatorPwd", System.Data.DbType.String, tenantDBServer.LoginCreatorPassword);
					// The server row is matched on TenantServerIdentity.Id, not on a separate id
					// property.
					databaseAccessor.AddInParameter(command, "@ServerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenantDBServer.TenantServerIdentity.Id));

					databaseAccessor.ExecuteNonQuery(command);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Updates the database server
		/// </summary>
		/// <param name="tenantDBServer">tenantDBServer object</param>
		public void UpdateDBServer(TenantDBServer tenantDBServer)
		{
			// Only the server object itself is checked; TenantServerIdentity is dereferenced
			// below, so it must be set as well.
			ArgumentValidator.ValidateForNotNull("tenantServerSummary", tenantDBServer);
			try
			{
				// Every listed column is overwritten from the object, so values left unset on
				// tenantDBServer are written as they are rather than keeping the stored ones.
				string updateTenantDBServerSql = @"UPDATE TENANT_DB_SERVER
                                    SET NAME = @Name, NO_OF_TENANTS = @NoOfTenants, 
                                    AZURE_DB_SERVER = @AzureDBServer, DB_CREATOR= @DBCreator, DB_CREATOR_PASSWORD = @DBCreatorPwd,
                                    LOGIN_CREATOR = @LoginCreator, LOGIN_CREATOR_PASSWORD = @LogincreatorPwd, DB_SERVER_TYPE =@DBServerType
                                    WHERE ID = @ServerId";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateTenantDBServerSql);
				databaseAccessor.AddInParameter(command, "@Name", System.Data.DbType.String, tenantDBServer.TenantServerIdentity.Name);
				// NoOfTenants is bound as Int16, so the value must fit in a short.
				databaseAccessor.AddInParameter(command, "@NoOfTenants", System.Data.DbType.Int16, tenantDBServer.NoOfTenants);
				databaseAccessor.AddInParameter(command, "@AzureDBServer", System.Data.DbType.String, tenantDBServer.AzureDBServer);
				databaseAccessor.AddInParameter(command, "@DBCreator", System.Data.DbType.String, tenantDBServer.DBCreator);
				databaseAccessor.AddInParameter(command, "@DBCreatorPwd", System.Data.DbType.String, tenantDBServer.DBCreatorPassword);
				databaseAccessor.AddInParameter(command, "@LoginCreator", System.Data.DbType.String, tenantDBServer.LoginCreator);
				databaseAccessor.AddInParameter(command, "@LogincreatorPwd", System.Data.DbType.String, tenantDBServer.LoginCreatorPassword);
				// The server type enum is stored as its numeric value cast to short.
				databaseAccessor.AddInParameter(command, "@DBServerType", System.Data.DbType.Int16, (short)tenantDBServer.DatabaseServerType);
				databaseAccessor.AddInParameter(command, "@ServerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenantDBServer.TenantServerIdentity.Id));
				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}
		#endregion Tenant/Datacenter

		#region Resources/Clients/Users
		/// <summary>
		/// Updates the resource
		/// </summary>
		/// <param name="resource">resource to be updated</param>
		/// <param name="updatingResource">updatingResource</param>
		/// <param name="updatePassword">updatePassword</param>
		public void UpdateResource(TenantResource resource, TenantResourceIdentity updatingResource, bool updatePassword)
		{
			// Argument checks sit inside the try, but their exceptions are not DbException, so
			// they pass through unwrapped.
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantResource", resource);
				ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", updatingResource);
				// Clauses are appended by condition; each placeholder added to the text must get a
				// parameter below under exactly the same condition.
				StringBuilder updateSqlBuilder = new StringBuilder();

				updateSqlBuilder.Append(@"UPDATE AW_RESOURCE SET RESOURCE_NAME = @ResourceName,");

				// The password column is set only when updatePassword is true and a non-empty
				// password is supplied; otherwise the stored password is kept. The same test
				// repeats where @Password is bound.
				if (updatePassword && !string.IsNullOrEmpty(resource.Password))
				{
					updateSqlBuilder.Append("Password = @Password,");
				}

				updateSqlBuilder.Append("IS_LOCKED_OUT = @IsLockedOut,");

				// The stored lock state is read before the update and decides both whether the
				// lock clause is appended and which lock values are bound.
				bool isResourceLocked = this.IsResourceLocked(resource.Identity.Id);

				//For locked resource, LockedOutDateTime already set to the datetime of the first lock-out
				if (!(resource.IsLockedOut && isResourceLocked))
				{
					// Cases: locked now and already locked in storage, clause skipped, first lock
					// time and attempts kept; locked now but not stored as locked, time set to now
					// and attempts 0; not locked, time cleared to NULL and attempts 0.
					updateSqlBuilder.Append("LOCKED_OUT_DATETIME = @LockedOutDateTime, FAILED_LOGON_ATTEMPTS = @FailedLogonAttempts,");
				}

				// The common tail also overwrites RESOURCE_TYPE and records who changed the row
				// and when, keyed on RESOURCE_ID.
				updateSqlBuilder.Append("LAST_MODIFIED_DATE = @ModifiedDate, LAST_MODIFIED_RESOURCE_ID = @UpdatingResourceId, RESOURCE_TYPE = @ResourceType WHERE RESOURCE_ID = @ResourceId");

				string updateSql = updateSqlBuilder.ToString();

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);

				databaseAccessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
				databaseAccessor.AddInParameter(command, "@UpdatingResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(updatingResource.Id));
				databaseAccessor.AddInParameter(command, "@ResourceName", System.Data.DbType.String, resource.Identity.Name);
				// The resource type enum goes through int to short to match the Int16 parameter.
				databaseAccessor.AddInParameter(command, "@ResourceType", System.Data.DbType.Int16, (short)(int)resource.ResourceType);
				// The modified date is the server's local time from DateTime.Now, not UTC.
				databaseAccessor.AddInParameter(command, "@ModifiedDate", System.Data.DbType.DateTime, DateTime.Now);

				if (updatePassword && !string.IsNullOrEmpty(resource.Password))
				{
					databaseAccessor.AddInParameter(command, "@Password", System.Data.DbType.String, resource.Password);
				}
				// The lock flag itself is written in every case, even when the lock time and
				// attempt count are left alone.
				databaseAccessor.AddInParameter(command, "@IsLockedOut", System.Data.DbType.Boolean, resource.IsLockedOut);

				if (resource.IsLockedOut)
				{
					// When the row is already locked, nothing is bound here, which matches the
					// skipped clause above; binding here would add parameters the text never uses.
					if (!isResourceLocked)
					{
						databaseAccessor.AddInParameter(command, "@LockedOutDateTime", System.Data.DbType.DateTime, DateTime.Now);
						databaseAccessor.AddInParameter(command, "@FailedLogonAttempts", System.Data.DbType.Int16, 0);
					}
				}
				else
				{
					// Unlocking clears the lock time with DBNull and resets failed attempts to
					// zero.
					databaseAccessor.AddInParameter(command, "@LockedOutDateTime", System.Data.DbType.DateTime, DBNull.Value);
					databaseAccessor.AddInParameter(command, "@FailedLogonAttempts", System.Data.DbType.Int16, 0);
				}

				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Updates the Failed Login Attempts and IsLockedOut
		/// </summary>
		/// <param name="userSummary">userSummary</param>		
		/// <param name="failedLogOnAttempts">failed login attempt count</param>
		public void LockUser(UserSummary userSummary, short failedLogOnAttempts)
		{
			try
			{
				// The summary, its ResourceIdentity and a non-empty id are all required before the
				// statement is built.
				ArgumentValidator.ValidateForNotNull("userSummary", userSummary);
				ArgumentValidator.ValidateForNotNull("ResourceIdentity", userSummary.ResourceIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", userSummary.ResourceIdentity.Id);

				// Unlike UpdateResource, this overwrites LOCKED_OUT_DATETIME on every call, so
				// locking an already locked user moves its lock time to now.
				const string updateSql = @"UPDATE AW_RESOURCE SET IS_LOCKED_OUT = @IsLockedOut, FAILED_LOGON_ATTEMPTS = @FailedLogonAttempts, LOCKED_OUT_DATETIME = @LockedDateTime WHERE RESOURCE_ID = @ResourceId";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);

				databaseAccessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(userSummary.ResourceIdentity.Id));
				// The caller supplies the attempt count to store; it is written as given, not
				// incremented here.
				databaseAccessor.AddInParameter(command, "@FailedLogonAttempts", System.Data.DbType.Int16, failedLogOnAttempts);
				databaseAccessor.AddInParameter(command, "@IsLockedOut", System.Data.DbType.Boolean, true);
				databaseAccessor.AddInParameter(command, "@LockedDateTime", System.Data.DbType.DateTime, DateTime.Now);

				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Updates the Failed Login Attempts and IsLockedOut
		/// </summary>
		/// <param name="userSummary">userSummary</param>		
		public void UnlockUser(UserSummary userSummary)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("userSummary", userSummary);
				ArgumentValidator.ValidateForNotNull("ResourceIdentity", userSummary.ResourceIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", userSummary.ResourceIdentity.Id);

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				// The lock time is cleared by the literal NULL in the SQL, so no parameter is
				// bound for it.
				const string updateSql = @"UPDATE AW_RESOURCE SET IS_LOCKED_OUT = @IsLockedOut, FAILED_LOGON_ATTEMPTS = @FailedLogonAttempts, LOCKED_OUT_DATETIME = NULL WHERE RESOURCE_ID = @ResourceId";

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);

				databaseAccessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(userSummary.ResourceIdentity.Id));
				databaseAccessor.AddInParameter(command, "@FailedLogonAttempts", System.Data.DbType.Int16, 0);
				// The lock flag is passed as the integer 0 under a Boolean type, meaning not
				// locked.
				databaseAccessor.AddInParameter(command, "@IsLockedOut", System.Data.DbType.Boolean, 0);

				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Update FailedLogons attempts on Resource Table for GAC User
		/// </summary>
		/// <param name="userSummary">userSummary</param>
		/// <param name="failedLogOnAttempts">failedLogOnAttempts</param>
		public void UpdateFailedLogOnAttempts(UserSummary userSummary, short failedLogOnAttempts)
		{
			// Checks run before the try, so a null summary, a null identity or an empty id throws
			// before any connection is made.
			ArgumentValidator.ValidateForNotNull("internalUserIdentity", userSummary);
			ArgumentValidator.ValidateForNotNull("internalUserIdentity", userSummary.ResourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("UserId", userSummary.ResourceIdentity.Id);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				// Only the attempt count changes; the lock flag and lock time keep their stored
				// values.
				string updateSql = @"UPDATE AW_RESOURCE SET FAILED_LOGON_ATTEMPTS = @FailedLogonAttempts WHERE RESOURCE_ID = @ResourceId";

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);

				databaseAccessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(userSummary.ResourceIdentity.Id));
				databaseAccessor.AddInParameter(command, "@FailedLogonAttempts", System.Data.DbType.Int16, failedLogOnAttempts);

				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Updates the User
		/// </summary>
		/// <param name="resource">TenantResource</param>
		public void UpdateUser(TenantResource resource)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantResource", resource);

				// Writes NT_NAME in NT_RESOURCE from resource.UserName, whereas UpdateResource
				// writes Identity.Name to RESOURCE_NAME in AW_RESOURCE.
				string updateSql = @"UPDATE NT_RESOURCE SET NT_NAME = @NTName WHERE RESOURCE_ID = @ResourceId";
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);

				databaseAccessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
				databaseAccessor.AddInParameter(command, "@NTName", System.Data.DbType.String, resource.UserName);
				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Updates the password for User/Client identity
		/// </summary>
		/// <param name="tenantResources">tenant resources with their new passwords</param>
		public void UpdateTenantUserPasswords(TenantResourceCollection tenantResources)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantResources", tenantResources);

				// One accessor serves the whole loop, while each resource gets its own command run
				// separately.
				string updateSql = @"UPDATE AW_RESOURCE SET PASSWORD = @Password WHERE RESOURCE_ID = @ResourceId";
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);

				foreach (TenantResource tenantResource in tenantResources)
				{
					DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);
					// Passwords are written as given, with no empty check, unlike UpdateResource,
					// which skips an empty password.
					databaseAccessor.AddInParameter(command, "@Password", System.Data.DbType.String, tenantResource.Password);
					databaseAccessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenantResource.Identity.Id));

					databaseAccessor.ExecuteNonQuery(command);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// Logs off sessions related to a tenant
		/// </summary>
		/// <param name="tenantResources">Identities of the resources to log off</param>
		/// <param name="sessionIdToExclude">Session Id to Exclude</param>
		public void LogOffTenantUsers(TenantResourceIdentityCollection tenantResources, string sessionIdToExclude)
		{
			// A null collection is rejected; the identities are then converted to bytes for the IN
			// list.
			ArgumentValidator.ValidateForNotNull("tenantResources", tenantResources);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				var parameters = new DatabaseParameterCollection();

				var sqlStatement = "DELETE FROM AW_LOGGEDON_USER WHERE RESOURCE_ID ";
				// The generator returns the IN-list text that follows RESOURCE_ID and receives the
				// parameters collection, which is later bound in one call together with
				// @SESSION_ID.
				sqlStatement += new SqlGenerators.CommonSqlGenerator().GenerateSqlForInOperator(tenantResources.Select(x => BinaryConverter.ConvertStringToByte(x.Id)), System.Data.DbType.Binary, parameters, 0);

				// With no session to exclude, every logged-on row of the listed resources is
				// deleted. For example, resources A and B with session S excluded deletes the rows
				// of A and B except the one whose SESSION_ID is S.
				if (!string.IsNullOrEmpty(sessionIdToExclude))
				{
					sqlStatement += " AND SESSION_ID <> @SESSION_ID";
					parameters.Add(new DatabaseParameter("@SESSION_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionIdToExclude)));
				}

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlStatement);
				// All gathered parameters, both the IN-list values and the optional session id,
				// are bound in one call after the text is complete.
				databaseAccessor.AddInParameters(command, parameters);

				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}
		#endregion Resources/Clients/Users

		#region Tenant

		/// <summary>
		/// Updates the tenant
		/// </summary>
		/// <param name="tenant">Tenant to be updated</param>
		/// <param name="lastModifiedResource">Resource identity object of the one who modifies the tenant</param>
		public void UpdateTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);

				// Every listed column is overwritten, so the tenant object must carry complete
				// values, including the datacenter, server and storage account links.
				string updateSql = @"UPDATE TENANT SET CODE=@CODE, DESCRIPTION=@DESCRIPTION, DATA_XML=@DATA_XML,LIVE_STATUS=@LIVE_STATUS, EXPIRY_DATE=@EXPIRY_DATE, DATA_CENTER_ID = @DATA_CENTER_ID,
                                DATE_STARTED=@DATE_STARTED, LAST_MODIFIED_DATE=@LAST_MODIFIED_DATE, LAST_MODIFIED_USER=@LAST_MODIFIED_RESOURCE, DB_SERVER_ID=@DB_SERVER_ID, STORAGE_ACCOUNT_ID = @STORAGE_ACCOUNT_ID 
                                WHERE ID = @ID";

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);

				// Need to do this before we serialize the tenant to data XML so we don't inadvertently
				// write Azure-specific client IDs and secrets
				ClearAzureTenantActivationCode(tenant);

				databaseAccessor.AddInParameter(command, "@ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Identity.Id));
				databaseAccessor.AddInParameter(command, "@CODE", System.Data.DbType.String, tenant.Identity.Code);
				databaseAccessor.AddInParameter(command, "@DESCRIPTION", System.Data.DbType.String, tenant.Description);

				// The data returned by GetTenantDataWithoutPasswords is what is serialized into
				// DATA_XML, not tenant.TenantData itself.
				TenantData data = GetTenantDataWithoutPasswords(tenant.TenantData);
				databaseAccessor.AddInParameter(command, "@DATA_XML", System.Data.DbType.String, XmlConverter.ConvertToXml(data));

				// The live status is bound as Int16 from TenantStatuses.LiveStatus.
				databaseAccessor.AddInParameter(command, "@LIVE_STATUS", System.Data.DbType.Int16, tenant.TenantStatuses.LiveStatus);
				databaseAccessor.AddInParameter(command, "@EXPIRY_DATE", System.Data.DbType.DateTime, tenant.ExpiryDate);
				databaseAccessor.AddInParameter(command, "@DATE_STARTED", System.Data.DbType.DateTime, tenant.DateStarted);
				databaseAccessor.AddInParameter(command, "@LAST_MODIFIED_DATE", System.Data.DbType.DateTime, DateTime.Now);

				// An empty modifier name is replaced by a fixed fallback name; this assignment
				// changes the caller's lastModifiedResource object as well.
				if (string.IsNullOrEmpty(lastModifiedResource.Name)) lastModifiedResource.Name = "TaldeRo";
				databaseAccessor.AddInParameter(command, "@LAST_MODIFIED_RESOURCE", System.Data.DbType.String, lastModifiedResource.Name);
				// TenantDBServerIdentity, DataCenter and StorageAccount are all dereferenced here,
				// so each must be set or a NullReferenceException escapes the DbException handler.
				databaseAccessor.AddInParameter(command, "@DB_SERVER_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.TenantDBServerIdentity.Id));
				databaseAccessor.AddInParameter(command, "@DATA_CENTER_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.DataCenter.Identity.Id));
				databaseAccessor.AddInParameter(command, "@STORAGE_ACCOUNT_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.StorageAccount.Identity.Id));

				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				//Unique constraint error
				if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
				{
					// A unique-constraint violation from this update is reported as a user error
					// with ErrorCode.CodeExists instead of the generic DbError.
					throw ExceptionHandler.CreateUserException(ErrorCode.CodeExists);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		/// <summary>
		/// For the environment named exactly "live" the status goes into LIVE_STATUS; for any other
		/// name it is stored in the matching additional environment inside DATA_XML. Either way,
		/// the modified date and user are updated.
		/// </summary>
		public void UpdateTenantEnvironmentStatus(TenantIdentity tenantIdentity, short tenantStatus, string environmentName, ResourceIdentity lastModifiedResource)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
				ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

				// The current TenantData is read first so an additional environment's status can
				// be changed and the whole XML written back; the read and the write are separate
				// commands.
				TenantData tenantData = GetTenantData(tenantIdentity);
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);

				string updateSql = @"UPDATE TENANT SET ";

				// The comparison is exact and case-sensitive, so "Live" takes the DATA_XML branch.
				if (environmentName == "live")
				{
					updateSql += "LIVE_STATUS = @LIVE_STATUS, ";
				}
				else
				{
					// For a non-live environment, the whole DATA_XML is rewritten; if no
					// additional environment has the given name, it is written back unchanged.
					updateSql += "DATA_XML = @DATA_XML, ";

					if (tenantData.AdditionalEnvironments != null && tenantData.AdditionalEnvironments.Count > 0)
					{
						foreach (var additionalEnv in tenantData.AdditionalEnvironments)
						{
							// Only the first environment with a matching name is updated, because
							// the loop breaks there.
							if (additionalEnv.EnvironmentIdentity.Name == environmentName)
							{
								// The short status is cast to TenantStatus; it is not checked
								// against the enum's defined values.
								additionalEnv.Status = (TenantStatus)tenantStatus;
								break;
							}
						}
					}
				}

				// Both branches end their clause with a comma, so this tail completes the SET list
				// and keys the update on the tenant id.
				updateSql += " LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_USER = @LastModifiedUser WHERE ID = @ID ";

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateSql);

				databaseAccessor.AddInParameter(command, "@ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
				// @LIVE_STATUS and @DATA_XML are bound in both branches, but only the one the
				// chosen branch put into the SQL text is used.
				databaseAccessor.AddInParameter(command, "@LIVE_STATUS", System.Data.DbType.Int16, tenantStatus);
				databaseAccessor.AddInParameter(command, "@DATA_XML", System.Data.DbType.String, XmlConverter.ConvertToXml(tenantData));
				databaseAccessor.AddInParameter(command, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);

				// The modifier's name comes from GetResourceName here, whereas UpdateTenant takes
				// lastModifiedResource.Name with a fallback.
				string lastModifiedUser = GetResourceName(lastModifiedResource);
				databaseAccessor.AddInParameter(command, "@LastModifiedUser", System.Data.DbType.String, lastModifiedUser);

				databaseAccessor.ExecuteNonQuery(command);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
			}
		}

		#endregion
	}
}
