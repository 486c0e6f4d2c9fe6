#if !CLOUD
#endif
using System;
using System.Data;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
    {
        /// <para>#####################</para>
        /// <para>Constructors</para>
        /// <para>#####################</para>
        public TenantConfigurationCommonRepository()
        {
            MasterTenantDBConnectionString = ApplicationSettings.MasterTenantDBConnectionString;
        }

        /// <para>#####################</para>
        /// <para>Properties</para>
        /// <para>#####################</para>
        public string MasterTenantDBConnectionString { get; set; }

        /// <para>#####################</para>
        /// <para>Managed methods</para>
        /// <para>#####################</para>
        public TenantSession LogOn(UserIdentity userIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            TenantSession tenantSession = new TenantSession();

            tenantSession.ResourceId = resourceIdentity.Id;
            tenantSession.DisplayName = resourceIdentity.Name;

            const int maxNumberOfAttempts = 3;
            int attemptCounter = 1;
            bool success = false;
            try
            {
                while (attemptCounter <= maxNumberOfAttempts && (!success))
                {
                    tenantSession.SessionId = BinaryConverter.GenerateRandomGuid();
                    try
                    {
                        ConstructTenantLogonParams(tenantSession, resourceIdentity);
                        success = true;
                    }
                    catch (DbException e)
                    {
                        if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer))
                        {
                            attemptCounter++;
                            if (attemptCounter > maxNumberOfAttempts)
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.SessionAlreadyExists,
                        null);
                }
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    ex);
            }

            return tenantSession;

        }

        /// <summary>
        /// Method takes the inputs and saves the details on Database
        /// </summary>
        public TenantIdentity AddTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            TenantIdentity tenantIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                const string sql = @"INSERT INTO TENANT(ID, CODE, DESCRIPTION, DATA_XML,LIVE_STATUS, EXPIRY_DATE,
                                DATE_STARTED, LAST_MODIFIED_DATE, LAST_MODIFIED_USER, DB_SERVER_ID, DATA_CENTER_ID, STORAGE_ACCOUNT_ID) 
						      VALUES(@ID,@CODE,@DESCRIPTION, @DATA_XML,@LIVE_STATUS, @EXPIRY_DATE,
                                @DATE_STARTED, @LAST_MODIFIED_DATE, @LAST_MODIFIED_RESOURCE, @DB_SERVER_ID, @DATA_CENTER_ID, @STORAGE_ACCOUNT_ID)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                tenantIdentity = tenant.Identity;
                if (string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    tenantIdentity.Id = BinaryConverter.GenerateGuid();
                }
                tenantIdentity.Code = tenant.Identity.Code;

                ClearAzureTenantActivationCode(tenant);

                databaseAccessor.AddInParameter(databaseCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@CODE", DbType.String, tenant.Identity.Code);
                databaseAccessor.AddInParameter(databaseCommand, "@DESCRIPTION", DbType.String, tenant.Description);
                var tenantData = GetTenantDataWithoutPasswords(tenant.TenantData);
                databaseAccessor.AddInParameter(databaseCommand, "@DATA_XML", DbType.String, XmlConverter.ConvertToXml(tenantData));
                databaseAccessor.AddInParameter(databaseCommand, "@LIVE_STATUS", DbType.Int16, tenant.TenantStatuses.LiveStatus);
                databaseAccessor.AddInParameter(databaseCommand, "@EXPIRY_DATE", DbType.DateTime, tenant.ExpiryDate);
                databaseAccessor.AddInParameter(databaseCommand, "@DATE_STARTED", DbType.DateTime, tenant.DateStarted);
                databaseAccessor.AddInParameter(databaseCommand, "@LAST_MODIFIED_DATE", DbType.DateTime, DateTime.Now);
                if (string.IsNullOrEmpty(lastModifiedResource.Name))
                {
                    lastModifiedResource.Name = "TaldeRo";
                }
                databaseAccessor.AddInParameter(databaseCommand, "@LAST_MODIFIED_RESOURCE", DbType.String, lastModifiedResource.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@DB_SERVER_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.TenantDBServerIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@DATA_CENTER_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.DataCenter.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@STORAGE_ACCOUNT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.StorageAccount.Identity.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.AddTenantAlreadyExists,
                        null);
                }
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }
            return tenantIdentity;
        }

        public void AddDBServer(TenantDBServer tenantDBServer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantServerSummary", tenantDBServer);

                if (String.IsNullOrEmpty(tenantDBServer.TenantServerIdentity.Id))
                {
                    tenantDBServer.TenantServerIdentity.Id = BinaryConverter.GenerateGuid();
                }
                const string sql = @"INSERT INTO TENANT_DB_SERVER(ID, NAME, NO_OF_TENANTS, 
                                    AZURE_DB_SERVER, DB_CREATOR, DB_CREATOR_PASSWORD, LOGIN_CREATOR, LOGIN_CREATOR_PASSWORD, DB_SERVER_TYPE) 
                                    VALUES (@ServerId, @Name, @NoOfTenants, @AzureDBServer,
                                    @DBCreator, @DBCreatorPwd, @LoginCreator, @LogincreatorPwd, @DBServerType)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantDBServer.TenantServerIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, tenantDBServer.TenantServerIdentity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@NoOfTenants", DbType.Int16, tenantDBServer.NoOfTenants);
                databaseAccessor.AddInParameter(databaseCommand, "@AzureDBServer", DbType.String, tenantDBServer.AzureDBServer);
                databaseAccessor.AddInParameter(databaseCommand, "@DBCreator", DbType.String, tenantDBServer.DBCreator);
                databaseAccessor.AddInParameter(databaseCommand, "@DBCreatorPwd", DbType.String, tenantDBServer.DBCreatorPassword);
                databaseAccessor.AddInParameter(databaseCommand, "@LoginCreator", DbType.String, tenantDBServer.LoginCreator);
                databaseAccessor.AddInParameter(databaseCommand, "@LogincreatorPwd", DbType.String, tenantDBServer.LoginCreatorPassword);
                databaseAccessor.AddInParameter(databaseCommand, "@DBServerType", DbType.Int16, (short)tenantDBServer.DatabaseServerType);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.AzureDBServerAlreadyExist,
                        null);
                }
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }

        }

        public TenantResourceIdentity AddResource(TenantResource resource, TenantResourceIdentity addingResource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantResource", resource);
                ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", addingResource);
                const string sql = @"INSERT INTO AW_RESOURCE(RESOURCE_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, RESOURCE_NAME , RESOURCE_TYPE, PASSWORD, IS_LOCKED_OUT, FAILED_LOGON_ATTEMPTS) 
                              VALUES(@ResourceId,@ModifiedDate, @AddingResourceId, @ResourceName, @ResourceType, @Password, @AccountLocked, @FailedLogonAttempts)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@AddingResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(addingResource.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceName", DbType.String, resource.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceType", DbType.Int16, (short)resource.ResourceType);
                databaseAccessor.AddInParameter(databaseCommand, "@ModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(databaseCommand, "@Password", DbType.String, resource.Password);
                databaseAccessor.AddInParameter(databaseCommand, "@AccountLocked", DbType.String, resource.IsLockedOut);
                databaseAccessor.AddInParameter(databaseCommand, "@FailedLogonAttempts", DbType.Int16, 0);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }
            return resource.Identity;
        }

        public void AddUser(TenantResource resource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantResource", resource);
                const string sql = @"INSERT INTO NT_RESOURCE(RESOURCE_ID, NT_NAME) 
                              VALUES(@ResourceId, @UserName)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@UserName", DbType.String, resource.UserName);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.ConfigurationUserAlreadyExists,
                        null);
                }
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }

        }

        public DataCenterIdentity AddDataCenter(DataCenter datacenter)
        {
            ArgumentValidator.ValidateForNotNull("DataCenter", datacenter);
            try
            {
                const string sql = @"INSERT INTO DATA_CENTER(ID, NAME, LIVE_HOST_NAME, SYSTEM_SESSION_ID, ADDITIONAL_DEPLOYMENTS_XML) 
                              VALUES(@ID, @NAME, @LIVE_HOST_NAME, @SYSTEM_SESSION_ID ,@ADDITIONAL_DEPLOYMENTS_XML)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(datacenter.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, datacenter.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@LIVE_HOST_NAME", DbType.String, datacenter.LiveHostName);
                databaseAccessor.AddInParameter(databaseCommand, "@SYSTEM_SESSION_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(datacenter.SystemSessionId));
                if (datacenter.AdditionalDeployments != null && datacenter.AdditionalDeployments.Count > 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ADDITIONAL_DEPLOYMENTS_XML", DbType.String, XmlConverter.ConvertToXml(datacenter.AdditionalDeployments));
                }
                else 
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ADDITIONAL_DEPLOYMENTS_XML", DbType.String, System.DBNull.Value);
                }
                

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataCenterAlreadyExists, null);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
            return datacenter.Identity;
        }

        public void AddBlacklistedEmailDomain(EmailDomain emailDomain)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);
                if (String.IsNullOrEmpty(emailDomain.Id))
                {
                    emailDomain.Id = BinaryConverter.GenerateGuid();
                }
                const string sql = @"INSERT INTO EMAIL_DOMAIN_BLACKLIST (ID, DOMAIN_NAME) 
                                    VALUES (@Id, @DomainName)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(emailDomain.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@DomainName", DbType.String, emailDomain.DomainName);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.EmailDomainBlacklistedDomainAlreadyExists,
                        null);
                }
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }
        }

        public StorageAccountIdentity AddStorageAccount(StorageAccount storageAccount)
        {

            try
            {
                ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);

                if (String.IsNullOrEmpty(storageAccount.Identity.Id))
                {
                    storageAccount.Identity.Id = BinaryConverter.GenerateGuid();
                }
                const string sql = @"INSERT INTO STORAGE_ACCOUNT(ID, NAME, CONNECTION_STRING) 
                                    VALUES (@Id, @Name, @Connectionstring)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(storageAccount.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, storageAccount.Identity.Name);

                var encryptedConnectionString = PasswordEncryption.EncryptBasedOnId(storageAccount.ConnectionString, storageAccount.Identity.Id,
                                                                                    ApplicationSettings.AesKey);
                databaseAccessor.AddInParameter(databaseCommand, "@Connectionstring", DbType.String, encryptedConnectionString);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.StorageAccountAlreadyExists,
                        null);
                }
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }
            return storageAccount.Identity;
        }

        public void AddSelfServiceLicense(SelfServiceLicense selfServiceLicense)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("selfServiceLicense", selfServiceLicense);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", selfServiceLicense.ProductCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", selfServiceLicense.SerialNumber);
                const string sql = @"INSERT INTO SELF_SERVICE_LICENSE (PRODUCT_CODE, SERIAL_NUMBER, TENANT_CODE)
                       VALUES (@ProductCode, @SerialNumber, @TenantCode)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ProductCode", DbType.String, selfServiceLicense.ProductCode);
                databaseAccessor.AddInParameter(databaseCommand, "@SerialNumber", DbType.String, selfServiceLicense.SerialNumber);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, (object)selfServiceLicense.TenantCode ?? DBNull.Value);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.SelfServiceLicenseAlreadyExists,
                        null);
                }
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }
        }

        public void AddWorkerTask(WorkerTask workerTask)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTask", workerTask);
                workerTask.Identity.Id = BinaryConverter.GenerateGuid();

                const string sql = @"INSERT INTO WORKER_TASK(ID, NAME, TASK_TYPE, CREATED_DATE_TIME, 
                                    DUE_DATE_TIME, SYSTEM_LEVEL, STATUS, TAKEN_TIMEOUT_PERIOD_IN_SECS, INTERVAL_PERIOD_IN_SECS, START_DATE_TIME, ACTIVE, DATA_XML, TENANT_CODE, DEPLOYMENT_TYPE, TENANT_ID) 
                                    VALUES (@TaskId, @Name, @TaskType, @CreatedDateTime,
                                    @DueDateTime, @SystemLevel, @Status, @TakenTimeoutPeriodInSeconds, @IntervalPeriodInSecs, @StartDateTime, @Active, @DataXml, @TenantCode, @DeployType, @TenantId)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@TaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTask.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, workerTask.TaskType.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@TaskType", DbType.Int16, (short)workerTask.TaskType);
                databaseAccessor.AddInParameter(databaseCommand, "@CreatedDateTime", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(databaseCommand, "@DueDateTime", DbType.DateTime, workerTask.DueDateTime);
                databaseAccessor.AddInParameter(databaseCommand, "@SystemLevel", DbType.Int16, workerTask.SystemLevel ? 1 : 0);
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, workerTask.Status);
                databaseAccessor.AddInParameter(databaseCommand, "@TakenTimeoutPeriodInSeconds", DbType.Int32, workerTask.TakenTimeoutPeriodInSeconds);
                databaseAccessor.AddInParameter(databaseCommand, "@DataXml", DbType.Xml, !string.IsNullOrEmpty(workerTask.DataXML) ? (object)workerTask.DataXML : DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, workerTask.TenantIdentity == null ? DBNull.Value : (object)workerTask.TenantIdentity.Code);
                databaseAccessor.AddInParameter(databaseCommand, "@DeployType", DbType.Int16, (short)0);
                databaseAccessor.AddInParameter(databaseCommand, "@IntervalPeriodInSecs", DbType.Int32, workerTask.IntervalPeriodInSeconds);
                databaseAccessor.AddInParameter(databaseCommand, "@StartDateTime", DbType.DateTime, workerTask.StartDateTime);
                databaseAccessor.AddInParameter(databaseCommand, "@Active", DbType.Boolean, workerTask.Active);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantId", DbType.Binary, workerTask.TenantIdentity == null ? DBNull.Value : (object)BinaryConverter.ConvertStringToByte(workerTask.TenantIdentity.Id));
   
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError,
                    e);
            }
        }
    }
}
