/*
 * Stores and removes rows in the master tenant database: it claims due worker tasks, issues and
 * consumes request tokens, tracks logged-on sessions, and deletes tenants, servers, resources,
 * data centers, storage accounts, licenses and blacklisted domains. Every query goes through a new
 * DatabaseAccessor on MasterTenantDBConnectionString, and most public methods turn a DbException
 * into a GenericError system exception. The session methods form a cycle: ValidateSession
 * refreshes LAST_ACCESSED_TIME, GetResourcesExceededTimeout lists sessions idle for 15 minutes,
 * and LogOffInactiveUsers passes that list to LogOff to delete them. Request tokens follow a
 * similar cycle: AddRequestToken or AddRequestTokens creates them, DeleteRequestToken consumes
 * one, and DeleteRequestTokensExceededTimeout removes stale ones.
 */
using System;
using System.Text;
using DalsaTix.Core.Model;
using System.Data.Common;
using System.Data;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Logging;
using System.ServiceModel;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
    {
        #region Tasks

        /// <summary>
        /// Takes the worker tasks.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter)
        {
            // The filter is checked before the try, so a null filter fails with the validator's
            // exception rather than a system exception.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            WorkerTaskCollection workerTaskCollection = new WorkerTaskCollection();
            try
            {
                // One statement both selects and claims the tasks. The subquery takes up to
                // MaxNumberOfTasks rows that are due, active and have a due time no later than
                // now, choosing the earliest due first. The outer UPDATE marks them taken and
                // returns them through OUTPUT. With READPAST, rows locked by another caller's
                // claim are skipped rather than waited on. UPDLOCK holds the chosen rows until the
                // update. Each row's timeout comes from its own period: a period of 300 seconds
                // claimed at 10:00:00 gives a timeout of 10:05:00.
                string queryString = @"UPDATE WORKER_TASK SET STATUS = @TakenStatus, TAKEN_DATE_TIME = @CurrentDateTime,
                                    TAKEN_TIMEOUT_DATE_TIME = DATEADD(second, TAKEN_TIMEOUT_PERIOD_IN_SECS, @CurrentDateTime) 
                                    OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, 
                                    INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL, INSERTED.INTERVAL_PERIOD_IN_SECS,
                                    INSERTED.TENANT_ID, INSERTED.TENANT_CODE
                                    FROM WORKER_TASK WITH (ROWLOCK, READPAST, UPDLOCK)
                                    WHERE ID IN (SELECT TOP(@MaxNumberOfTasks) (ID) FROM WORKER_TASK WITH
                                    (ROWLOCK, READPAST, UPDLOCK)
                                    WHERE STATUS =@TaskStatus AND ACTIVE = @ActiveStatus AND DUE_DATE_TIME <= @CurrentDateTime
                                    ORDER BY DUE_DATE_TIME)";

                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);

                // Both status parameters are Int16, so WorkerTaskStatus and WorkerTaskActiveStatus
                // values must fit the database column types.
                accessor.AddInParameter(command, "@TakenStatus", DbType.Int16, WorkerTaskStatus.Taken);
                accessor.AddInParameter(command, "@CurrentDateTime", DbType.DateTime, DateTime.Now);
                // TOP(0) claims nothing and returns an empty collection. A negative value makes
                // SQL Server raise an error, which is surfaced as a GenericError system exception.
                accessor.AddInParameter(command, "@MaxNumberOfTasks", DbType.Int32, filter.MaxNumberOfTasks);
                accessor.AddInParameter(command, "@ActiveStatus", DbType.Int16, WorkerTaskActiveStatus.Active);
                accessor.AddInParameter(command, "@TaskStatus", DbType.Int16, WorkerTaskStatus.Due);

                // The OUTPUT rows come back as the first table of the DataSet. Their column order
                // is the one the OUTPUT list fixes, and the index-based reads below depend on it.
                DataSet dataSet = accessor.ExecuteDataSet(command);

                if (dataSet != null)
                {
                    // Only the rows that this statement moved to Taken are mapped, so the caller
                    // owns every task in the returned collection.
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        WorkerTask workerTask = new WorkerTask();

                        // Index 0 is INSERTED.ID, a binary identifier that is turned into its
                        // string form. The same conversion is used for the tenant ID at index 7.
                        workerTask.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr[0]);
                        workerTask.TaskType = (WorkerTaskType)(Int16)dr[1];
                        // DATA_XML is the only column checked for DBNull. If any other OUTPUT
                        // column holds NULL, its direct cast throws InvalidCastException, which
                        // the DbException handler does not convert.
                        if (dr[2] != DBNull.Value)
                        {
                            workerTask.DataXML = dr[2].ToString();
                        }
                        workerTask.CreatedDateTime = (DateTime)dr[3];
                        workerTask.DueDateTime = (DateTime)dr[4];
                        // SYSTEM_LEVEL must come back as a bit column for this cast to bool to
                        // succeed, and INTERVAL_PERIOD_IN_SECS must come back as an int for the
                        // cast below.
                        workerTask.SystemLevel = (bool)dr[5];
                        workerTask.IntervalPeriodInSeconds = (int)dr[6];
                        workerTask.TenantIdentity = new TenantIdentity();
                        workerTask.TenantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr[7]);
                        workerTask.TenantIdentity.Code = dr[8].ToString();

                        workerTaskCollection.Add(workerTask);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }

            // If the DataSet is null, the empty collection created at the start is returned.
            return workerTaskCollection;
        }


        #endregion

		#region Token

		/// <summary>
		/// Creates one GUID-based token, stores it as binary together with its creation time, and
		/// returns the string form. If the insert fails, a system exception is thrown instead, so
		/// the caller never receives a token that was not stored.
		/// </summary>
		public string AddRequestToken()
		{
			string token = BinaryConverter.GenerateGuid();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
				string queryString = "INSERT INTO REQUEST_TOKEN(TOKEN_ID, CREATED_DATE) VALUES(@TokenId, @CreatedDate)";
				DatabaseCommand command = accessor.GetSqlStringCommand(queryString);

				// The token is stored as bytes converted from its string form. DeleteRequestToken
				// must convert the same way for its WHERE clause to match.
				accessor.AddInParameter(command, "@TokenId", DbType.Binary, BinaryConverter.ConvertStringToByte(token));
				accessor.AddInParameter(command, "@CreatedDate", DbType.DateTime, DateTime.Now);

				accessor.ExecuteNonQuery(command);
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
			}
			return token;
		}

		/// <summary>
		/// Creates ten tokens with a single multi-row INSERT. Because it is one statement, either
		/// all ten rows are stored or none are. The returned collection holds the tokens in the
		/// same order as their parameter indexes.
		/// </summary>
		public StringCollection AddRequestTokens()
		{
			StringCollection tokens = new StringCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
				StringBuilder queryString = new StringBuilder();

				queryString.Append("INSERT INTO REQUEST_TOKEN (TOKEN_ID, CREATED_DATE) VALUES ");

				// only allow 10 items in batch statement
				for (int i = 0; i < 10; i++)
				{
					// Each pass appends one value tuple and generates the matching token. For
					// example, i = 0 gives "(@TokenId0, @CreatedDate0),". The trailing comma left
					// after the tenth tuple is removed with TrimEnd before the command is built.
					queryString.Append("(@TokenId").Append(i).Append(", @CreatedDate").Append(i).Append("),");
					tokens.Add(BinaryConverter.GenerateGuid());
				}

				// create statement
				DatabaseCommand command = accessor.GetSqlStringCommand(queryString.ToString().TrimEnd(new char[] { ',' }));

				// add command parameters
				Int32 indexer = 0;
				// The parameters are added in collection order, with names built from indexer. The
				// token at position n must get the names @TokenIdn and @CreatedDaten that the
				// first loop wrote into the SQL. Otherwise the statement would reference
				// parameters that do not exist.
				foreach (string token in tokens)
				{
					// The index is formatted with the invariant culture. For the values 0 to 9,
					// this gives the same digits as the StringBuilder appends in the first loop.
					string indexerValue = Convert.ToString(indexer, System.Globalization.CultureInfo.InvariantCulture);
					accessor.AddInParameter(command, "@TokenId" + indexerValue, DbType.Binary, BinaryConverter.ConvertStringToByte(token));
					accessor.AddInParameter(command, "@CreatedDate" + indexerValue, DbType.DateTime, DateTime.Now);
					indexer++;
				}

				// execute query
				accessor.ExecuteNonQuery(command);
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
			}
			return tokens;
		}
		#endregion



        /// <summary>
        /// Constructs the tenant logon params.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        private void ConstructTenantLogonParams(Session session, ResourceIdentity resourceIdentity)
        {

            // Keeps at most one logged-on row per resource through update-then-insert. The
            // existing row for the resource gets the new session and access time. Only when no row
            // was updated is a new one inserted. This method has no DbException handler, so
            // database errors reach the caller unchanged.
            DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
            string queryString = "UPDATE AW_LOGGEDON_USER SET SESSION_ID = @SessionId, LAST_ACCESSED_TIME =@LastAccessedTime WHERE RESOURCE_ID =@ResourceId";
            DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
            accessor.AddInParameter(command, "@SessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(session.SessionId));
            accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id.ToString()));
            accessor.AddInParameter(command, "@LastAccessedTime", DbType.DateTime, DateTime.Now);
            // ExecuteNonQuery returns the number of affected rows. Zero means the resource had no
            // logged-on row yet.
            if (accessor.ExecuteNonQuery(command) == 0)
            {
                string queryStringInsert = "INSERT INTO AW_LOGGEDON_USER(SESSION_ID, RESOURCE_ID, LAST_ACCESSED_TIME) VALUES(@SessionId, @ResourceId, @LastAccessedTime)";
                // A new command is built for the insert, so its parameters are added again with
                // the same values as for the update.
                command = accessor.GetSqlStringCommand(queryStringInsert);
                accessor.AddInParameter(command, "@SessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(session.SessionId));
                accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id.ToString()));
                accessor.AddInParameter(command, "@LastAccessedTime", DbType.DateTime, DateTime.Now);

                accessor.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// When running on Azure, clear the Azure activation code for the tenant
        /// </summary>
        /// <param name="tenant"></param>
        private void ClearAzureTenantActivationCode(Tenant tenant)
        {
            // Nothing is changed outside Azure, so the tenant reaches the database with its
            // activation codes as given.
            if (ConfigSettings.IsAzure())
            {
                // Clear out the activation code for the tenant because the activation Code is a special activationcode used just for Azure
                // so we want to remove it before saving to the DB.
                // NOTE: If an Azure DataCenter doesn't exist for the passed in TimeZone then it will just use the provided activation code    
                // so no work needs to be done.
                if (tenant.ProductLicenses != null &&
                    tenant.ProductLicenses.LicenseDetails != null &&
                    String.IsNullOrWhiteSpace(tenant.ProductLicenses.LicenseDetails.ActivationCode))
                {
                    tenant.ProductLicenses.LicenseDetails.ActivationCode = null;
                }
                    
                // On Azure, every additional environment that has license details gets its
                // activation code set to null, whatever its current value.
                foreach (TenantEnvironment tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
                {
                    if (tenantEnvironment.EnvironmentLicenses != null && tenantEnvironment.EnvironmentLicenses.LicenseDetails != null)
                    {
                        tenantEnvironment.EnvironmentLicenses.LicenseDetails.ActivationCode = null;
                    }
                }
            }
        }

        /// <summary>
        /// Blanks out the passwords of all environment before committing to the DB.
        /// </summary>
        /// <param name="tenantData">The tenant data.</param>
        /// <returns></returns>
        private TenantData GetTenantDataWithoutPasswords(TenantData tenantData)
        {
            // The XML round trip produces the TenantData instance that is edited and returned, so
            // the blanking below works on that result rather than on the tenantData argument. If
            // the deserialized object is not a TenantData, the as cast yields null, and reading
            // AdditionalEnvironments throws.
            TenantData data = XmlConverter.ConvertFromXml(XmlConverter.ConvertToXml(tenantData), typeof(TenantData)) as TenantData;
            if (data.AdditionalEnvironments != null && data.AdditionalEnvironments.Count > 0)
            {
                foreach (TenantEnvironment environment in data.AdditionalEnvironments)
                {
                    // Passwords are set to an empty string, not null.
                    environment.AdministratorPassword = String.Empty;
                }
            }
            return data;
        }

        /// <summary>
        /// Logs the user off by sessionId
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public void LogOff(string sessionId)
        {
            // Null is rejected, but an empty or whitespace session ID is passed on to the byte
            // conversion.
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                string queryString = "DELETE FROM AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId";
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                // A session ID with no matching row deletes nothing and raises no error, so
                // logging off twice is harmless.
                accessor.AddInParameter(command, "@SessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId.ToString()));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes the tenant.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        public void DeleteTenant(Tenant tenant)
        {
            // The validation sits inside the try, but only DbException is translated, so a null
            // tenant still fails with the validator's own exception.
            try
            {
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                string queryString = "DELETE FROM TENANT WHERE ID = @TenantId";
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Identity.Id));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes the DB server.
        /// </summary>
        /// <param name="tenantServerIdentity">The tenant server identity.</param>
        public void DeleteDBServer(TenantDBServerIdentity tenantServerIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantServerIdentity", tenantServerIdentity);
            try
            {
                // The server row is deleted only when the tenant count for it is below one.
                // Otherwise the ServerInUse user exception is thrown from inside the try, where
                // only DbException is caught.
                if (GetNoOfTenantsForDBServer(tenantServerIdentity) < 1)
                {
                    DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                    string queryString = "DELETE FROM TENANT_DB_SERVER WHERE ID = @ServerID";
                    DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                    accessor.AddInParameter(command, "@ServerID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantServerIdentity.Id));
                    accessor.ExecuteNonQuery(command);
                }
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.ServerInUse, null);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes the resource.
        /// </summary>
        /// <param name="resource">The resource.</param>
        public void DeleteResource(TenantResourceIdentity resource)
        {
            try
            {
                // Deletes the AW_RESOURCE row keyed by RESOURCE_ID. A resource with no such row is
                // a silent no-op.
                ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", resource);
                string queryString = "DELETE FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="resource">The resource.</param>
        public void DeleteUser(TenantResourceIdentity resource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", resource);
                // Uses the same identity type and key column as DeleteResource, but deletes from
                // the NT_RESOURCE table.
                string queryString = "DELETE FROM NT_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes the data center.
        /// </summary>
        /// <param name="datacenterIdentity">The datacenter identity.</param>
        public void DeleteDataCenter(DataCenterIdentity datacenterIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("DataCenterIdentity", datacenterIdentity);
                // Same guard as DeleteDBServer: the data center row is removed only when no tenant
                // counts against it. Otherwise the DataCenterInUse user exception is thrown.
                if (GetNoOfTenantsForDataCenter(datacenterIdentity) < 1)
                {
                    string queryString = "DELETE FROM DATA_CENTER WHERE ID = @ID";
                    DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                    accessor.AddInParameter(command, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(datacenterIdentity.Id));
                    accessor.ExecuteNonQuery(command);
                }
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataCenterInUse, null);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes a blacklisted email domain
        /// </summary>
        /// <param name="domainId">The domain id.</param>
        public void DeleteBlacklistedEmailDomain(string domainId)
        {
            // Unlike LogOff, this rejects empty and whitespace IDs before any database work.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("domainId", domainId);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                string queryString = "DELETE FROM EMAIL_DOMAIN_BLACKLIST WHERE ID = @Id";
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(domainId));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }

        }

        /// <summary>
        /// Deletes the storage account.
        /// </summary>
        /// <param name="storageAccountIdentity">The storage account identity.</param>
        public void DeleteStorageAccount(StorageAccountIdentity storageAccountIdentity)
        {
            ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);
            try
            {
                // Same guard as DeleteDBServer: the storage account row is removed only when no
                // tenant counts against it. Otherwise the StorageAccountInUse user exception is
                // thrown.
                if (GetNoOfTenantsForStorageAccount(storageAccountIdentity) < 1)
                {
                    string queryString = "DELETE FROM STORAGE_ACCOUNT WHERE ID = @StorageAccountId";
                    DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                    accessor.AddInParameter(command, "@StorageAccountId", DbType.Binary, BinaryConverter.ConvertStringToByte(storageAccountIdentity.Id));
                    accessor.ExecuteNonQuery(command);
                }
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.StorageAccountInUse, null);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes a self service license.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="serialNumber">The serial number.</param>
        public void DeleteSelfServiceLicense(string productCode, string serialNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", productCode);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);

            try
            {
                // A license is identified by the pair of product code and serial number, and both
                // parts must match for a row to be deleted.
                string deleteSelfServiceLicenseQuery = @"DELETE FROM dbo.SELF_SERVICE_LICENSE
                       WHERE PRODUCT_CODE = @ProductCode AND SERIAL_NUMBER = @SerialNumber";

                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(deleteSelfServiceLicenseQuery);
                accessor.AddInParameter(command, "@ProductCode", DbType.String, productCode);
                accessor.AddInParameter(command, "@SerialNumber", DbType.String, serialNumber);
                // Deleting nothing counts as an error here: an unknown combination of product code
                // and serial number raises InvalidSelfServicedLicenseToDelete.
                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSelfServicedLicenseToDelete, null);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Logs the off inactive users.
        /// </summary>
        /// <param name="loggedOnUserCollection">The logged on user collection.</param>
        public void LogOffInactiveUsers(LoggedOnUserCollection loggedOnUserCollection)
        {
            // Expects the list built by GetResourcesExceededTimeout. A null or empty collection
            // does nothing.
            try
            {
                if (loggedOnUserCollection != null && loggedOnUserCollection.Count > 0)
                {
                    // Each session is deleted by its own LogOff statement. If one fails, the
                    // sessions before it stay deleted and the ones after it are not processed.
                    foreach (LoggedOnUser loggedOnUser in loggedOnUserCollection)
                    {
                        LogOff(loggedOnUser.SessionId);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Deletes the worker task.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        public void DeleteWorkerTask(TenantIdentity tenantIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                // Matches on TENANT_CODE rather than the tenant ID, and removes every worker task
                // of that tenant, including ones already taken.
                string queryString = "DELETE FROM WORKER_TASK WHERE TENANT_CODE = @CODE";
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@CODE", DbType.String, tenantIdentity.Code);
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Consumes a token. The result is true when at least one row was deleted, so a second call
        /// with the same token returns false. This lets the caller treat a token as single-use.
        /// </summary>
        public bool DeleteRequestToken(string requestToken)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("requestToken", requestToken);
            bool deleted = false;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                string queryString = "DELETE FROM REQUEST_TOKEN WHERE TOKEN_ID = @TokenId";
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                // The string is converted to bytes in the same way AddRequestToken stored it, so
                // only the exact token strings that were issued can match.
                accessor.AddInParameter(command, "@TokenId", DbType.Binary, BinaryConverter.ConvertStringToByte(requestToken));
                deleted = accessor.ExecuteNonQuery(command) > 0;
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
            return deleted;
        }

        /// <summary>
        /// Deletes the request tokens exceeded timeout.
        /// </summary>
        /// <param name="requestTokenTimeoutIntervalInMinutes">The request token timeout interval in minutes.</param>
        public void DeleteRequestTokensExceededTimeout(int requestTokenTimeoutIntervalInMinutes)
        {
            // Removes every token created at or before now minus the given number of minutes.
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DateTime sysDateTime = DateTime.Now;
                // The TimeSpan constructor normalizes the minutes, so 90 becomes 1:30:00. For
                // example, 30 minutes at 12:00 gives a cutoff of 11:30. Zero removes every token
                // created up to now. A negative value puts the cutoff in the future.
                TimeSpan timeoutInterval = new TimeSpan(0, requestTokenTimeoutIntervalInMinutes, 0);
                DateTime checkDateTime = sysDateTime.Subtract(timeoutInterval);
                string queryString = "DELETE FROM REQUEST_TOKEN WHERE CREATED_DATE <= @CheckDateTime ";
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@CheckDateTime", DbType.DateTime, checkDateTime);
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
        }

        /// <summary>
        /// Checks a session and keeps it alive with a single statement. The UPDATE refreshes
        /// LAST_ACCESSED_TIME, which keeps the session out of GetResourcesExceededTimeout, and
        /// OUTPUT returns the session's resource. An unknown session updates no row, so the Session
        /// returned is the new one with SessionId and ResourceId never assigned.
        /// </summary>
        public Session ValidateSession(string sessionId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Session Id", sessionId);
            Session session = new Session();
            try
            {
                // OUTPUT returns only RESOURCE_ID, so SessionColumns.ResourceId must be the
                // ordinal of that first and only column.
                string queryString = @"UPDATE AW_LOGGEDON_USER SET LAST_ACCESSED_TIME = @LastAccessedTime 
                                OUTPUT INSERTED.RESOURCE_ID
                                FROM AW_LOGGEDON_USER 
                                WHERE SESSION_ID = @SessionId";

                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@SessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));
                accessor.AddInParameter(command, "@LastAccessedTime", DbType.DateTime, DateTime.Now);
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        session.SessionId = sessionId;
                        // A NULL resource ID becomes an empty string. SessionId is assigned only
                        // when a row matched.
                        session.ResourceId = reader.IsDBNull((int)SessionColumns.ResourceId)
                            ? string.Empty
                            : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue((int)SessionColumns.ResourceId));
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }
            return session;
        }

        /// <summary>
        /// Lists every logged-on row whose last access is at least 15 minutes old. For example, at
        /// 10:00 a session last accessed at 09:45 is included, and one accessed at 09:46 is not.
        /// The idle limit is fixed here and, unlike for request tokens, is not passed in.
        /// </summary>
        public LoggedOnUserCollection GetResourcesExceededTimeout()
        {
            string queryString = null;
            LoggedOnUser loggedOnUser = null;
            LoggedOnUserCollection loggedOnUserCollection = new LoggedOnUserCollection();
            try
            {
                DateTime sysDateTime = DateTime.Now;
                TimeSpan timeoutInterval = new TimeSpan(0, 15, 0);
                DateTime checkDateTime = sysDateTime.Subtract(timeoutInterval);
                // RESOURCE_ID is selected first and SESSION_ID second. LoggedOnUserColumns must
                // give those ordinals for the reads below.
                queryString = "SELECT RESOURCE_ID, SESSION_ID FROM AW_LOGGEDON_USER WHERE LAST_ACCESSED_TIME <= @CheckDateTime ";
                DatabaseAccessor accessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(queryString);
                accessor.AddInParameter(command, "@CheckDateTime", DbType.DateTime, checkDateTime);

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        loggedOnUser = new LoggedOnUser();
                        // NULL binary values become empty strings. Because LogOff deletes by
                        // session ID, an entry whose session ID is empty will not match any stored
                        // session.
                        loggedOnUser.ResourceId = reader.IsDBNull((int)LoggedOnUserColumns.ResourceId) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue((int)LoggedOnUserColumns.ResourceId));
                        loggedOnUser.SessionId = reader.IsDBNull((int)LoggedOnUserColumns.SessionId) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue((int)LoggedOnUserColumns.SessionId));
                        loggedOnUserCollection.Add(loggedOnUser);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericError, e);
            }

            return loggedOnUserCollection;
        }
    }
}
