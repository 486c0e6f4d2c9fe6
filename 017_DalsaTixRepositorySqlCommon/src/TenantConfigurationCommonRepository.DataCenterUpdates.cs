/*
 * Writes changes to the master tenant database. It covers tenant rows and the per-environment
 * state inside their serialized XML, data centers, blacklisted email domains, storage accounts,
 * self-service licenses, system settings and worker tasks. Every method creates a new
 * DatabaseAccessor on MasterTenantDBConnectionString, builds a parameterized UPDATE, binds its
 * values and runs it with ExecuteNonQuery, converting string ids to binary parameters with
 * BinaryConverter. Database failures arrive as DbException and are rethrown as a system exception
 * with CommonFailedDatabaseCommand, though several methods first map key or uniqueness violations,
 * or a business-rule check, to a specific user exception. The two tenant-environment methods read
 * the tenant through GetTenantData, change it in memory and write the whole XML document back.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Tenants;
    public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
    {
        #region ITenantConfigurationRepository Members

        /// <summary>
        /// Sets the status and upgrade status of one additional environment of a tenant, then
        /// writes the tenant's whole XML back together with the last-modified date and user. The
        /// environment is chosen by an exact, case-sensitive string comparison of its name. If no
        /// environment matches, the XML is written back unchanged and only the last-modified
        /// columns actually change.
        /// </summary>
        public void UpdateAdditionalEnvironmentTenantStatus(TenantIdentity tenantIdentity, AdditionalEnvironmentStatus additionalEnvironmentStatus, String environmentName, ResourceIdentity lastModifiedResource)
        {
            try
            {
                // These checks sit inside the try, but the catch below handles only DbException,
                // so exceptions of other types propagate as thrown.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
                ArgumentValidator.ValidateForNotNull("lastModifiedResource", additionalEnvironmentStatus);
                TenantData tenantData = null;
                // The current tenant data is read first because the change below is applied to
                // this in-memory copy. The copy is then serialized over the stored DATA_XML, so
                // every other field is written back as it was read here.
                tenantData = GetTenantData(tenantIdentity);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);

                // The statement is started here and completed after the loop. The two pieces
                // together form one UPDATE of DATA_XML, LAST_MODIFIED_DATE and LAST_MODIFIED_USER
                // for the row with this ID.
                String sqlStatementUpdateTenant = @"UPDATE TENANT SET DATA_XML = @DATA_XML,";


                // A null or empty environment list skips the search, but the UPDATE below still
                // runs.
                if (tenantData.AdditionalEnvironments != null && tenantData.AdditionalEnvironments.Count > 0)
                {
                    foreach (TenantEnvironment tenantEnvironmentIdentity in tenantData.AdditionalEnvironments)
                    {
                        // Because of the break, only the first environment with this name is
                        // changed. A null environmentName matches only an environment whose name
                        // is also null, since string == treats two nulls as equal.
                        if (tenantEnvironmentIdentity.EnvironmentIdentity.Name == environmentName)
                        {
                            tenantEnvironmentIdentity.Status = additionalEnvironmentStatus.Status;
                            tenantEnvironmentIdentity.UpgradeStatus = additionalEnvironmentStatus.UpgradeStatus;
                            break;
                        }
                    }
                }
                    
                // The space at the start of this piece keeps it separated from the trailing comma
                // of the first piece.
                sqlStatementUpdateTenant += " LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_USER = @LastModifiedUser WHERE ID = @ID ";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatementUpdateTenant);             

                // The tenant id string is turned into bytes so it can be compared with the binary
                // ID column. The other ids in this file are converted the same way.
                databaseAccessor.AddInParameter(databaseCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                // The whole TenantData object, including the environment changed above, is
                // serialized and replaces the stored XML.
                databaseAccessor.AddInParameter(databaseCommand, "@DATA_XML", DbType.String, XmlConverter.ConvertToXml(tenantData));
                // DateTime.Now is the local clock of the machine running this code, not the
                // database server's clock.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                // The other tenant updates in this file store lastModifiedResource.Name directly,
                // but this method takes the user name from GetResourceName.
                string lastModifiedResourceName = GetResourceName(lastModifiedResource);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.String, lastModifiedResourceName);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                // The original DbException is passed in as the cause of the system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        /// <summary>
        /// Marks one additional environment of a tenant as using a separate database, with the same
        /// read-modify-write of the tenant XML as the status update above. Unlike that method, it
        /// leaves LAST_MODIFIED_DATE and LAST_MODIFIED_USER untouched. A name with no match still
        /// rewrites the XML unchanged.
        /// </summary>
        public void UpdateTenantEnvironmentSeparateDB(TenantIdentity tenantIdentity, EnvironmentIdentity tenantEnvironment)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("tenantEnvironment", tenantEnvironment);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                TenantData tenantData = null;
                tenantData = GetTenantData(tenantIdentity);

                if (tenantData.AdditionalEnvironments != null && tenantData.AdditionalEnvironments.Count > 0)
                {
                    foreach (TenantEnvironment tenantEnvironmentIdentity in tenantData.AdditionalEnvironments)
                    {
                        // Environments are matched by Name only. No other part of the passed
                        // EnvironmentIdentity is compared.
                        if (tenantEnvironmentIdentity.EnvironmentIdentity.Name == tenantEnvironment.Name)
                        {
                            // This method only ever sets the flag to true and offers no way to
                            // clear it.
                            tenantEnvironmentIdentity.SeparateDatabase = true;
                            break;
                        }
                    }
                }
                String sqlStatement = @"UPDATE TENANT SET DATA_XML = @DATA_XML WHERE ID = @ID";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                
                databaseAccessor.AddInParameter(databaseCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                // Serialization happens after the loop, so the stored XML includes the new flag.
                databaseAccessor.AddInParameter(databaseCommand, "@DATA_XML", DbType.String, XmlConverter.ConvertToXml(tenantData));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        #region DataCenter

        /// <summary>
        /// Overwrites the data center row with this id, replacing its name, live host name, system
        /// session id and additional deployments.
        /// </summary>
        public void UpdateDataCenter(DataCenter datacenter)
        {
            ArgumentValidator.ValidateForNotNull("DataCenter", datacenter);

            try
            {
                String sql = @"UPDATE DATA_CENTER  SET NAME= @NAME , LIVE_HOST_NAME= @LIVE_HOST_NAME,  SYSTEM_SESSION_ID = @SYSTEM_SESSION_ID,
                               ADDITIONAL_DEPLOYMENTS_XML = @ADDITIONAL_DEPLOYMENTS_XML
                               WHERE ID = @ID";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(datacenter.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, datacenter.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@LIVE_HOST_NAME", DbType.String, datacenter.LiveHostName);
                // The system session id is also stored as binary, converted from its string form
                // in the same way as the row id.
                databaseAccessor.AddInParameter(databaseCommand, "@SYSTEM_SESSION_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(datacenter.SystemSessionId));

                // Null and empty deployment lists are both stored as SQL NULL, so the column
                // cannot tell them apart afterwards. Only a list with at least one item is
                // serialized to XML.
                if (datacenter.AdditionalDeployments != null && datacenter.AdditionalDeployments.Count > 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ADDITIONAL_DEPLOYMENTS_XML", DbType.String, XmlConverter.ConvertToXml(datacenter.AdditionalDeployments));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ADDITIONAL_DEPLOYMENTS_XML", DbType.String, DBNull.Value);
                }
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                // A primary key or unique constraint violation is reported as the user error
                // CurrentDataContainerHasChangedException, and the database exception is not
                // attached. Any other database error becomes a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception) || DatabaseAccessor.IsUniqueConstraintError(exception))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CurrentDataContainerHasChangedException, null);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }

        }
        #endregion

        #region EmailDomain

        /// <summary>
        /// Renames the blacklisted email domain row with the given id.
        /// </summary>
        public void UpdateBlacklistedEmailDomain(EmailDomain emailDomain)
        {
            ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
            // A null, empty or whitespace-only domain name is rejected before any database work
            // starts.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);

            try
            {
                String sqlStatement = @"UPDATE EMAIL_DOMAIN_BLACKLIST
                                    SET DOMAIN_NAME = @Name
                                    WHERE ID = @Id";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, emailDomain.DomainName);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(emailDomain.Id));

                // An id that matches no row updates nothing, and the returned row count is not
                // checked, so no error follows.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                // A key or uniqueness violation becomes the user error
                // UpdateDomainFailedWhileUpdating without the original exception. Other database
                // errors become a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception) || DatabaseAccessor.IsUniqueConstraintError(exception))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UpdateDomainFailedWhileUpdating, null);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }
        #endregion

        #region StorageAccount

        /// <summary>
        /// Changes a storage account's name and connection string, but only while no tenant is
        /// associated with it.
        /// </summary>
        public void UpdateStorageAccount(StorageAccount storageAccount)
        {
            ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);
            ArgumentValidator.ValidateForNotNull("Identity", storageAccount.Identity);

            try
            {
                // The tenant count is read before any update. A count of 0 lets the update run. A
                // count of 1 or more, for example 3, throws AlreadyAssociatedWithTenants, and
                // nothing is written.
                if (this.GetNoOfTenantsForStorageAccount(storageAccount.Identity) < 1)
                {
                    String sqlStatement = @"UPDATE STORAGE_ACCOUNT
                                    SET NAME = @Name, CONNECTION_STRING = @ConnectionString
                                    WHERE ID = @StorageAccountId";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                    databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, storageAccount.Identity.Name);
                    // The connection string is passed through PasswordEncryption.EncryptBasedOnId
                    // with the account id and ApplicationSettings.AesKey. Only this encrypted
                    // result is bound to the column, never the plain text.
                    string encryptedConnectionString = PasswordEncryption.EncryptBasedOnId(storageAccount.ConnectionString, storageAccount.Identity.Id, ApplicationSettings.AesKey);
                    databaseAccessor.AddInParameter(databaseCommand, "@ConnectionString", DbType.String, encryptedConnectionString);
                    databaseAccessor.AddInParameter(databaseCommand, "@StorageAccountId", DbType.Binary, BinaryConverter.ConvertStringToByte(storageAccount.Identity.Id));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AlreadyAssociatedWithTenants, null);
                }
            }

            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        #endregion

        #region TenantResources

        /// <summary>
        /// Points a tenant at a different database server by setting DB_SERVER_ID. The change is
        /// stamped with the local time and the name of the modifying resource.
        /// </summary>
        public void UpdateTenantDBServer(TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("tenantDBServerIdentity", tenantDBServerIdentity);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            try
            {
                String sqlStatement = @"UPDATE TENANT
                                    SET DB_SERVER_ID = @DBServerId, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_USER = @LastModifiedUser
                                    WHERE ID = @TenantId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // The server id string is converted to bytes for the binary DB_SERVER_ID
                // parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@DBServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantDBServerIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.String, lastModifiedResource.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        #endregion

        #region SelfServiceLicense

        /// <summary>
        /// Replaces the product code, serial number and tenant code of the self-service license
        /// found by its existing product code and serial number.
        /// </summary>
        public void UpdateSelfServiceLicense(string existingProductCode, string existingSerialNumber, SelfServiceLicense updatedSelfServiceLicense)
        {
            // The two existing codes and the two new codes must be non-null and non-empty.
            // Whitespace-only values pass these checks, unlike the email domain name above.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("existingProductCode", existingProductCode);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("existingSerialNumber", existingSerialNumber);
            ArgumentValidator.ValidateForNotNull("updatedSelfServiceLicense", updatedSelfServiceLicense);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("updatedProductCode", updatedSelfServiceLicense.ProductCode);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("updatedSerialNumber", updatedSelfServiceLicense.SerialNumber);

            try
            {
                // A license that a tenant uses is never changed. The check runs before the UPDATE,
                // so nothing is written in that case.
                if (IsSelfServiceLicenseUsedByTenant(existingProductCode, existingSerialNumber))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SelfServiceLicenseCannotBeModifiedIfUsedByTenant, null);
                }
                else
                {
                    String sqlStatement = @"UPDATE SELF_SERVICE_LICENSE
                       SET PRODUCT_CODE = @UpdatedProductCode, SERIAL_NUMBER = @UpdatedSerialNumber, TENANT_CODE =@TenantCode
                       WHERE PRODUCT_CODE = @ExistingProductCode AND SERIAL_NUMBER = @ExistingSerialNumber";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                    databaseAccessor.AddInParameter(databaseCommand, "@UpdatedProductCode", DbType.String, updatedSelfServiceLicense.ProductCode);
                    databaseAccessor.AddInParameter(databaseCommand, "@UpdatedSerialNumber", DbType.String, updatedSelfServiceLicense.SerialNumber);
                    databaseAccessor.AddInParameter(databaseCommand, "@ExistingProductCode", DbType.String, existingProductCode);
                    databaseAccessor.AddInParameter(databaseCommand, "@ExistingSerialNumber", DbType.String, existingSerialNumber);
                    // TenantCode is bound without any validation, unlike the other four values.
                    databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, updatedSelfServiceLicense.TenantCode);

                    // ExecuteNonQuery returns the number of rows the UPDATE affected. That count
                    // is used below to detect a missing license.
                    int rowCount = databaseAccessor.ExecuteNonQuery(databaseCommand);

                    // If the pair (product A, serial 1) is not in the table, rowCount is 0 and the
                    // not-found user error is thrown. If the pair exists, the count is at least 1
                    // and the method returns normally.
                    if (rowCount == 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SelfServiceLicenseByProductCodeAndSerialNumberNotFound, null);
                    }
                }
            }
            catch (DbException exception)
            {
                // A key or uniqueness violation caused by the new values is mapped to the user
                // error SelfServiceLicenseCannotBeModifiedBecauseSelfServiceLicenseAlreadyExists.
                // Any other database error becomes a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception) || DatabaseAccessor.IsUniqueConstraintError(exception))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SelfServiceLicenseCannotBeModifiedBecauseSelfServiceLicenseAlreadyExists, null);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        #endregion

        #region Datacenter

        /// <summary>
        /// Moves a tenant to another data center by setting DATA_CENTER_ID. It stamps
        /// LAST_MODIFIED_DATE with the local time and LAST_MODIFIED_USER with the resource's Name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        public void UpdateTenantDataCenter(TenantIdentity tenantIdentity, DataCenterIdentity tenantDataCenterIdentity, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", tenantDataCenterIdentity);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            try
            {
                String sqlStatement = @"UPDATE TENANT
                                    SET DATA_CENTER_ID = @DataCenterId, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_USER = @LastModifiedUser
                                    WHERE ID = @TenantId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // The data center id is bound as binary. A tenant id that matches no row leaves
                // the table unchanged without an error.
                databaseAccessor.AddInParameter(databaseCommand, "@DataCenterId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantDataCenterIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.String, lastModifiedResource.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        #endregion
        #region StorageAccount

        /// <summary>
        /// Assigns a tenant to a storage account through STORAGE_ACCOUNT_ID and stamps the change.
        /// Unlike UpdateStorageAccount, it does not check how many tenants already use that
        /// account.
        /// </summary>
        public void UpdateTenantStorageAccount(TenantIdentity tenantIdentity, StorageAccountIdentity storageAccountIdentity, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            try
            {
                String sqlStatement = @"UPDATE TENANT
                                    SET STORAGE_ACCOUNT_ID = @StorageAccountId, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_USER = @LastModifiedUser
                                    WHERE ID = @TenantId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // The storage account id and the tenant id are both converted from strings to
                // binary before binding.
                databaseAccessor.AddInParameter(databaseCommand, "@StorageAccountId", DbType.Binary, BinaryConverter.ConvertStringToByte(storageAccountIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.String, lastModifiedResource.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        #endregion

        #region MultiTenancySystemSettings

        /// <summary>
        /// Overwrites the system settings. The email body and subject go into their own columns,
        /// the system session id into a binary column, and the rest of the object is serialized
        /// into SETTINGS_XML.
        /// </summary>
        public void UpdateSystemSettings(MultiTenancySystemSettings systemSettings)
        {
            ArgumentValidator.ValidateForNotNull("systemSettings", systemSettings);

            try
            {
                // The statement has no WHERE clause, so every row of SYSTEM_SETTINGS receives
                // these values.
                String sqlStatement = @"UPDATE SYSTEM_SETTINGS
                                    SET TENANT_EMAIL_BODY = @TenantEmailBody, 
                                    TENANT_EMAIL_SUBJECT = @TenantEmailSubject,
                                    SETTINGS_XML = @SettingsXml,
                                    SYSTEM_SESSION_ID = @systemSessionId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // The body and subject are copied into locals before the object is changed below,
                // so their columns still receive the real text.
                string emailBody = systemSettings.EmailBody;
                string emailSubject = systemSettings.EmailSubject;

                string systemSessionId = systemSettings.SystemSessionId;

                databaseAccessor.AddInParameter(databaseCommand, "@TenantEmailBody", DbType.String, emailBody);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantEmailSubject", DbType.String, emailSubject);
                databaseAccessor.AddInParameter(databaseCommand, "@systemSessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(systemSessionId));

                // Blanking the body and subject before serialization keeps their text out of
                // SETTINGS_XML, so it is stored only in its own columns. The caller's object keeps
                // these empty strings after the method returns.
                systemSettings.EmailBody = String.Empty;
                systemSettings.EmailSubject = String.Empty;

                // This parameter is bound as DbType.Xml, while the other XML payloads in this file
                // are bound as DbType.String.
                databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(systemSettings));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }
        #endregion

        #region TMSTaskWorkerService
        /// <summary>
        /// Returns worker tasks with an expired claim to the queue. Rows in Taken status whose
        /// timeout is at or before now are set to Active, and their taken and timeout times are
        /// cleared.
        /// </summary>
        public void ResetTimedOutWorkerTasks()
        {
            try
            {
                //Tasks that are timed-out
                String sqlStatement = @"UPDATE WORKER_TASK SET STATUS = @ActiveStatus, TAKEN_DATE_TIME = NULL,
                                    TAKEN_TIMEOUT_DATE_TIME = NULL 
                                    WHERE STATUS = @TakenStatus AND TAKEN_TIMEOUT_DATE_TIME <= @CurrentDateTime";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@TakenStatus", DbType.Int16, WorkerTaskStatus.Taken);
                databaseAccessor.AddInParameter(databaseCommand, "@ActiveStatus", DbType.Int16, WorkerTaskStatus.Active);
                // Now is the local time of the machine running this code. For example, with now at
                // 10:05, a task timing out at 10:00 or 10:05 is reset and one timing out at 10:10
                // is left alone. A NULL timeout never satisfies the <= test, so such rows are
                // never reset.
                databaseAccessor.AddInParameter(databaseCommand, "@CurrentDateTime", DbType.DateTime, DateTime.Now);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        /// <summary>
        /// Stores the given log type as the XML payload of every worker task of type
        /// TMSRetentionPolicySystemTask. If no such task exists, nothing changes and no error is
        /// raised.
        /// </summary>
        public void UpdateTMSRetentionPolicySystemTask(TenantHistoryLogType deleteTenantHistoryLogs)
        {
            try
            {
                //Update log history retention policy
                String sqlStatement = @"UPDATE WORKER_TASK SET DATA_XML = @DataXml
                                    WHERE TASK_TYPE = @TaskType";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // The enum is cast to int first, so XmlConverter receives its numeric value rather
                // than the enum itself.
                databaseAccessor.AddInParameter(databaseCommand, "@DataXml", DbType.String, XmlConverter.ConvertToXml((int)deleteTenantHistoryLogs));
                // The task type is cast to short to match the Int16 parameter type.
                databaseAccessor.AddInParameter(databaseCommand, "@TaskType", DbType.Int16, (short)WorkerTaskType.TMSRetentionPolicySystemTask);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        /// <summary>
        /// Finishes a run of the worker task with this id. It clears the payload, sets STATUS to 0,
        /// schedules the next due time and resets the claim timeout length.
        /// </summary>
        public void CompleteTMSRetentionPolicySystemTask(string workerTaskId)
        {
            try
            {
                //Reset the Retention Policy system task to Active and update the Next Start Date time
                String sqlStatement = @"UPDATE WORKER_TASK SET DATA_XML = NULL, STATUS = 0, DUE_DATE_TIME = DATEADD(second, INTERVAL_PERIOD_IN_SECS, GETDATE()), TAKEN_TIMEOUT_PERIOD_IN_SECS = @TakenTimeoutPeriodInSeconds
                                    WHERE ID = @WorkerTaskId";

                // The database computes DUE_DATE_TIME from its own clock through GETDATE plus the
                // row's INTERVAL_PERIOD_IN_SECS. For example, a row with an interval of 3600
                // completed at 02:00 becomes due at 03:00.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // On every completion, TAKEN_TIMEOUT_PERIOD_IN_SECS is overwritten with
                // ApplicationSettings.TenantWorkerResetTaskIntervalInSeconds, whatever value the
                // row held before.
                databaseAccessor.AddInParameter(databaseCommand, "@TakenTimeoutPeriodInSeconds", DbType.Int32, ApplicationSettings.TenantWorkerResetTaskIntervalInSeconds);
                // An id that matches no row makes the UPDATE change nothing, and no error is
                // raised.
                databaseAccessor.AddInParameter(databaseCommand, "@WorkerTaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskId));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }

        /// <summary>
        /// Runs the same SQL and parameters as CompleteTMSRetentionPolicySystemTask, so a change to
        /// one statement leaves the two methods behaving differently.
        /// </summary>
        public void CompleteTMSSystemTask(string workerTaskId)
        {
            try
            {
                //Reset the TMS master system task to Active and update the Next Start Date time
                String sqlStatement = @"UPDATE WORKER_TASK SET DATA_XML = NULL, STATUS = 0, DUE_DATE_TIME = DATEADD(second, INTERVAL_PERIOD_IN_SECS, GETDATE()), TAKEN_TIMEOUT_PERIOD_IN_SECS = @TakenTimeoutPeriodInSeconds
                                    WHERE ID = @WorkerTaskId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.Default);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // As in the retention policy completion, the timeout length comes from application
                // settings and the id is bound as binary.
                databaseAccessor.AddInParameter(databaseCommand, "@TakenTimeoutPeriodInSeconds", DbType.Int32, ApplicationSettings.TenantWorkerResetTaskIntervalInSeconds);
                databaseAccessor.AddInParameter(databaseCommand, "@WorkerTaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskId));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonFailedDatabaseCommand, exception);
            }
        }
        #endregion
        #endregion
    }
}
