/*
 * Reads configuration from the master tenant database: blacklisted email domains, storage
 * accounts, self-service licences, tenant summaries, expired tenants and system settings. Each
 * public method opens its own DatabaseAccessor on MasterTenantDBConnectionString, runs one SQL
 * text command, and maps each row by column position into model objects. Binary ID columns become
 * strings through BinaryConverter, and XML columns become objects through XmlConverter. Every
 * public method that touches the database itself turns a DbException into a DatabaseError system
 * exception. GetTraceLoggingOutput builds on GetSystemSettings, and
 * GetTenantsAssociatedWithEnvironments builds on GetTenantsAssociatedToDatacenter; apart from the
 * connection string, the methods share no state.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Logging;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Integration.Model;

    public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
    {
        #region ITenantConfigurationRepository Members

        /// <summary>
        /// Returns every row of EMAIL_DOMAIN_BLACKLIST as an EmailDomain, in whatever order the
        /// database yields them since there is no ORDER BY; an empty table gives an empty
        /// collection, not null.
        /// </summary>
        public EmailDomainCollection GetBlacklistedEmailDomains()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                string commandText = @"SELECT ID, DOMAIN_NAME FROM EMAIL_DOMAIN_BLACKLIST";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                EmailDomainCollection emailDomains = new EmailDomainCollection();
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        EmailDomain emailDomain = new EmailDomain();

                        // The ID column is cast to a byte array and turned into the same string
                        // form the other methods use for identities, so a NULL or non-binary ID
                        // would fail the cast.
                        emailDomain.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        emailDomain.DomainName = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        emailDomains.Add(emailDomain);
                    }
                }

                return emailDomains;
            }
            catch (System.Data.Common.DbException exception)
            {
                // Only DbException is translated here; other exceptions, such as an invalid cast
                // while mapping a row, pass through to the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Looks up one storage account by Id when the identity carries one, otherwise by Name, and
        /// returns it with its connection string passed through DecryptBasedOnId. When no row
        /// matches, a StorageAccountNotFound user exception is thrown rather than null being
        /// returned.
        /// </summary>
        public StorageAccount GetStorageAccount(StorageAccountIdentity storageAccountIdentity)
        {
            ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                var commandTextBuilder = new StringBuilder();

                commandTextBuilder.Append("SELECT ID, NAME, CONNECTION_STRING ");
                commandTextBuilder.Append("FROM STORAGE_ACCOUNT ");

                // Id takes precedence: when both Id and Name are set, only Id is used in the
                // query.
                if (!string.IsNullOrEmpty(storageAccountIdentity.Id))
                {
                    commandTextBuilder.Append(" WHERE ID = @StorageAccountId ");
                }
                else
                {
                    commandTextBuilder.Append(" WHERE Name = @StorageAccountName ");
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandTextBuilder.ToString());

                // The same test as above is repeated so that the parameter added always matches
                // the placeholder put into the SQL; changing one branch without the other would
                // leave the placeholder unbound.
                if (!string.IsNullOrEmpty(storageAccountIdentity.Id))
                {
                    // The string Id is turned back into bytes because the ID column is compared as
                    // binary.
                    databaseAccessor.AddInParameter(dbCommand, "@StorageAccountId", DbType.Binary, BinaryConverter.ConvertStringToByte(storageAccountIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@StorageAccountName", DbType.String, storageAccountIdentity.Name);
                }

                StorageAccount storageAccount = null;
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; if a name matched several accounts, the others
                    // would be ignored.
                    if (dataReader.Read())
                    {
                        byte[] storageAccountId = (byte[])dataReader.GetColumnValue(0);
                        string storageAccountName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string connectionString = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        storageAccount = new StorageAccount();
                        storageAccount.Identity = new StorageAccountIdentity();
                        storageAccount.Identity.Id = BinaryConverter.ConvertByteToString(storageAccountId);
                        storageAccount.Identity.Name = storageAccountName;
                        storageAccount.ConnectionString = connectionString;
                        // The decryption is keyed on the account's Id string together with
                        // ApplicationSettings.AesKey, so it has to run after Identity.Id has been
                        // set from the row.
                        storageAccount.ConnectionString = PasswordEncryption.DecryptBasedOnId(storageAccount.ConnectionString, storageAccount.Identity.Id, ApplicationSettings.AesKey);
                    }
                    else
                    {
                        // This user exception is not a DbException, so it leaves through the catch
                        // below without being wrapped; the using block still disposes the reader
                        // on the way out.
                        throw ExceptionHandler.CreateUserException(ErrorCode.StorageAccountNotFound, null);
                    }
                }

                return storageAccount;
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Lists every storage account together with its connection string. Unlike
        /// GetStorageAccount, no DecryptBasedOnId call is made, so each value is returned as
        /// stored, only trimmed of surrounding whitespace.
        /// </summary>
        public StorageAccountCollection GetStorageAccountsWithConnectionStrings()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                string commandText = @"SELECT ID, NAME, CONNECTION_STRING
                                FROM STORAGE_ACCOUNT";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                StorageAccountCollection storageAccounts = new StorageAccountCollection();
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        StorageAccount account = new StorageAccount();
                        account.Identity = new StorageAccountIdentity();
                        account.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        account.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Convert.ToString gives an empty string for a NULL column, so Trim never
                        // receives null here.
                        account.ConnectionString = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        storageAccounts.Add(account);
                    }
                }

                return storageAccounts;
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Returns only the id and name of each storage account; the result has no connection
        /// strings.
        /// </summary>
        public StorageAccountIdentityCollection GetStorageAccounts()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                string commandText = @"SELECT ID, NAME, CONNECTION_STRING
                                FROM STORAGE_ACCOUNT";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                StorageAccountIdentityCollection storageAccounts = new StorageAccountIdentityCollection();
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        StorageAccountIdentity account = new StorageAccountIdentity();
                        account.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        account.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        storageAccounts.Add(account);
                    }
                }

                return storageAccounts;
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Lists every self-service licence, assigned or not. The LEFT OUTER JOIN keeps licences
        /// whose tenant code matches no tenant, and for those rows the tenant columns come back as
        /// DBNull.
        /// </summary>
        public SelfServiceLicenseCollection GetSelfServiceLicenses()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                string commandText =
                    @" SELECT SSL.PRODUCT_CODE, SSL.SERIAL_NUMBER, SSL.TENANT_CODE, 
                         T.DATA_XML FROM SELF_SERVICE_LICENSE SSL LEFT OUTER JOIN 
                        TENANT T ON SSL.TENANT_CODE = T.CODE";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                SelfServiceLicenseCollection licenses = new SelfServiceLicenseCollection();
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // A NULL TENANT_CODE is mapped to null here, whereas NULL product codes or
                        // serial numbers would become empty strings through Convert.ToString.
                        var license =
                            new SelfServiceLicense
                            {
                                ProductCode = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture),
                                SerialNumber =
                                    Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture),
                                TenantCode = dbReader.IsDBNull(2)
                                                ? null
                                                : Convert.ToString(
                                                    dbReader.GetColumnValue(2)
                                                    , CultureInfo.InvariantCulture)
                            };

                        // For an unmatched join row DATA_XML is DBNull, which Convert.ToString
                        // turns into an empty string, so the check below skips deserialisation and
                        // CompanyName stays unset.
                        var tenantData = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        if (string.IsNullOrEmpty(tenantData) == false)
                        {
                            // Only CompanyName is taken from the tenant's deserialised data.
                            var td = (TenantData)XmlConverter.ConvertFromXml(tenantData, typeof(TenantData));

                            license.CompanyName = td.CompanyName;
                        }

                        licenses.Add(license);
                    }
                }

                return licenses;
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Picks one licence that is not yet bound to a tenant, treating a NULL and an empty
        /// TENANT_CODE alike as free, and returns null when no free licence is left.
        /// </summary>
        public SelfServiceLicense GetAvailableSelfServiceLicense()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                // TOP 1 with no ORDER BY leaves it to the database which free licence is returned.
                string commandText = @" SELECT TOP 1 * FROM SELF_SERVICE_LICENSE WHERE TENANT_CODE IS NULL OR TENANT_CODE = ''";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                SelfServiceLicense license = null;
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // With SELECT *, columns 0 and 1 are read by position as product code and
                        // serial number, so the result depends on the table's column order.
                        license = new SelfServiceLicense
                            {
                                ProductCode = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture),
                                SerialNumber = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture)
                            };
                    }
                }

                return license;
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Builds one summary per tenant, ordered by code, holding its DB server, data center,
        /// optional storage account, live status and any additional environment statuses taken from
        /// its XML data.
        /// </summary>
        public TenantSummaryCollection GetTenantSummaries()
        {
            // The collection is created only when the first row is read, so a query with no
            // tenants returns null rather than an empty collection.
            TenantSummaryCollection tenantSummaries = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                // The INNER JOINs leave out any tenant whose DB server or data center row is
                // missing; the storage account join is outer, so tenants without a storage account
                // still appear.
                string commandText =
                    @"SELECT TENANT.ID, CODE, LIVE_STATUS,  DB_SERVER_ID, TENANT_DB_SERVER.NAME, DATA_CENTER_ID, DATA_CENTER.NAME, STORAGE_ACCOUNT_ID, STORAGE_ACCOUNT.NAME, DATA_XML
                               FROM TENANT 
                               INNER JOIN TENANT_DB_SERVER ON TENANT_DB_SERVER.ID= TENANT.DB_SERVER_ID 
                               INNER JOIN DATA_CENTER ON DATA_CENTER.ID = TENANT.DATA_CENTER_ID
                               LEFT OUTER JOIN STORAGE_ACCOUNT ON STORAGE_ACCOUNT.ID = TENANT.STORAGE_ACCOUNT_ID ORDER BY CODE";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        if (tenantSummaries == null)
                        {
                            tenantSummaries = new TenantSummaryCollection();
                        }

                        TenantSummary tenant = new TenantSummary();

                        tenant.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        tenant.Identity.Code = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);


                        TenantStatuses tenantStatuses = new TenantStatuses();
                        // LIVE_STATUS is read as a 16-bit integer and cast straight to
                        // TenantStatus, with no check that the value is a defined member.
                        tenantStatuses.LiveStatus = (TenantStatus)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        tenant.TenantDBServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        tenant.TenantDBServerIdentity.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        tenant.TenantDataCenterIdentity = new DataCenterIdentity();
                        tenant.TenantDataCenterIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                        tenant.TenantDataCenterIdentity.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        tenant.TenantStorageAccountIdentity = new StorageAccountIdentity();
                        // The storage account is joined with LEFT OUTER JOIN, so columns 7 and 8
                        // may be DBNull for a tenant without one; the Id is then left unset.
                        if (!dbReader.IsDBNull(7))
                        {
                            tenant.TenantStorageAccountIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        }
                        // The name needs no DBNull guard, because Convert.ToString returns an
                        // empty string for DBNull.
                        tenant.TenantStorageAccountIdentity.Name = Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        // DATA_XML is deserialised for every tenant, but only
                        // AdditionalEnvironments is used from it.
                        TenantData data = (TenantData)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture), typeof(TenantData));
                        // IsDevEnvironmentExist is true exactly when the tenant has at least one
                        // additional environment; a null data object or an empty list both give
                        // false and leave AdditionalEnvironmentStatuses unset.
                        if (data != null && data.AdditionalEnvironments != null && data.AdditionalEnvironments.Count > 0)
                        {
                            var additionalEnvironmentStatus = new AdditionalEnvironmentStatusCollection();
                            foreach (TenantEnvironment additionalEnvironment in data.AdditionalEnvironments)
                            {
                                var environmentStatus = new AdditionalEnvironmentStatus();
                                environmentStatus.EnvironmentIdentity = additionalEnvironment.EnvironmentIdentity;
                                environmentStatus.Status = additionalEnvironment.Status;
                                environmentStatus.UpgradeStatus = additionalEnvironment.UpgradeStatus;
                                environmentStatus.AssociatedDeploymentName = additionalEnvironment.AssociatedDeploymentName;

                                additionalEnvironmentStatus.Add(environmentStatus);
                            }

                            tenantStatuses.AdditionalEnvironmentStatuses = additionalEnvironmentStatus;
                            tenant.IsDevEnvironmentExist = true;
                        }
                        else
                        {
                            tenant.IsDevEnvironmentExist = false;
                        }

                        // The statuses object is attached only after the additional environment
                        // statuses have been added to it.
                        tenant.TenantStatuses = tenantStatuses;

                        tenantSummaries.Add(tenant);
                    }
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return tenantSummaries;
        }

        /// <summary>
        /// Finds tenants past their expiry date. With a retention period of zero, it returns fully
        /// loaded Provisioned tenants whose expiry date is strictly before now. With any other
        /// value, it returns only the id and code of tenants of any status whose expiry date is on
        /// or before now minus that many seconds.
        /// </summary>
        public TenantCollection GetExpiredTenants(long retentionPeriodInSeconds)
        {
            TenantCollection expiredTenants = new TenantCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                string commandText = string.Empty;
                // The mode chosen here must agree with the parameter step and the column reads
                // below. The non-zero query selects only two columns, so reading columns 2 to 5 in
                // that mode would fail.
                if (retentionPeriodInSeconds == 0)
                {
                    commandText =
                        @"SELECT TENANT.ID, CODE, LIVE_STATUS, EXPIRY_DATE, DATA_CENTER_ID, DATA_XML
                              FROM TENANT WHERE EXPIRY_DATE < @currentDate AND LIVE_STATUS = @status ";
                }
                else
                {
                    commandText = @"SELECT TENANT.ID, CODE FROM TENANT WHERE EXPIRY_DATE <= @currentDate ";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                if (retentionPeriodInSeconds == 0)
                {
                    // Only the zero-retention query filters by status, so only it receives the
                    // @status parameter.
                    databaseAccessor.AddInParameter(dbCommand, "@status", DbType.Int16, TenantStatus.Provisioned);
                }
                // For example, at 12:00 local time with a retention of 3600 seconds the cutoff is
                // 11:00, and tenants that expired at or before 11:00 are returned. With zero the
                // cutoff is now, and a negative value moves it into the future. DateTime.Now means
                // EXPIRY_DATE is compared against the server's local clock.
                databaseAccessor.AddInParameter(dbCommand, "@currentDate", DbType.DateTime, DateTime.Now.AddSeconds(-retentionPeriodInSeconds));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        Tenant tenant = new Tenant();
                        tenant.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        tenant.Identity.Code = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (retentionPeriodInSeconds == 0)
                        {
                            TenantStatuses tenantStatuses = new TenantStatuses();
                            tenantStatuses.LiveStatus = (TenantStatus)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                            // The WHERE clause already leaves out NULL expiry dates, since a
                            // comparison with NULL is never true; the guard keeps
                            // Convert.ToDateTime from receiving DBNull.
                            if (!dbReader.IsDBNull(3))
                            {
                                tenant.ExpiryDate = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            }

                            // Only the data center Id is filled in; its name is not read.
                            tenant.DataCenter = new DataCenter();
                            tenant.DataCenter.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));

                            string tenantDataXml = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            tenant.TenantData = (TenantData)XmlConverter.ConvertFromXml(tenantDataXml, typeof(TenantData));
                        }

                        expiredTenants.Add(tenant);
                    }
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
            return expiredTenants;
        }

        /// <summary>
        /// Returns the settings from the first SYSTEM_SETTINGS row. If the table is empty, the
        /// freshly constructed MultiTenancySystemSettings is returned instead of null.
        /// </summary>
        public MultiTenancySystemSettings GetSystemSettings()
        {
            MultiTenancySystemSettings multiTenancySystemSettings = new MultiTenancySystemSettings();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                string commandText = @"SELECT TENANT_EMAIL_BODY, TENANT_EMAIL_SUBJECT, SETTINGS_XML, SYSTEM_SESSION_ID
                               FROM SYSTEM_SETTINGS";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // The object deserialised from SETTINGS_XML replaces the default instance.
                        // The email body, subject and session id are then read from their own
                        // columns and overwrite whatever the XML held for those properties, so
                        // this order of steps matters.
                        multiTenancySystemSettings = (MultiTenancySystemSettings)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture), typeof(MultiTenancySystemSettings));
                        multiTenancySystemSettings.EmailBody = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        multiTenancySystemSettings.EmailSubject = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // SYSTEM_SESSION_ID has to be a non-NULL binary value for this cast to
                        // succeed.
                        multiTenancySystemSettings.SystemSessionId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                    }
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return multiTenancySystemSettings;
        }

        /// <summary>
        /// Reads only the session id from the first SYSTEM_SETTINGS row and returns an empty string
        /// when the table has no rows. It runs its own query instead of calling GetSystemSettings,
        /// so no XML is deserialised.
        /// </summary>
        public string GetMasterTenantsSystemSessionId()
        {
            string systemSessionId = string.Empty;

            string commandText = @"SELECT SYSTEM_SESSION_ID FROM SYSTEM_SETTINGS";
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        systemSessionId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    }
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return systemSessionId;
        }

        /// <summary>
        /// Returns the tenants of the given data center that have an additional environment whose
        /// name matches any of the given environment identities. Both arguments are checked for
        /// null before any database access.
        /// </summary>
        public TenantSummaryCollection GetTenantsAssociatedWithEnvironments(
            DataCenterIdentity dataCenterIdentity,
            EnvironmentIdentityCollection environmentIdentities)
        {
            ArgumentValidator.ValidateForNotNull("environmentIdentities", environmentIdentities);
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);

            TenantSummaryCollection tenantsFound = new TenantSummaryCollection();

            try
            {
                // The database access happens inside this call, which is why the DbException catch
                // surrounds the whole loop.
                TenantCollection tenants = this.GetTenantsAssociatedToDatacenter(dataCenterIdentity);
                if (tenants != null && tenants.Count > 0)
                {
                    // Environments form the outer loop and tenants the inner one, so a tenant that
                    // matches several environments is passed to AddUnique once for each match.
                    foreach (EnvironmentIdentity environmentIdentity in environmentIdentities)
                    {
                        foreach (Tenant tenant in tenants)
                        {
                            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                            {
                                // Names are compared with ==, which is an exact, case-sensitive
                                // string comparison. SingleOrDefault throws
                                // InvalidOperationException when a tenant has two environments
                                // with the same name, and that exception is not a DbException, so
                                // it reaches the caller unwrapped.
                                TenantEnvironment tenantEnv =
                                    tenant.TenantData.AdditionalEnvironments.SingleOrDefault(
                                        env => env.EnvironmentIdentity.Name == environmentIdentity.Name);
                                if (tenantEnv != null)
                                {
                                    TenantSummary tenantSummary = new TenantSummary();
                                    // Only the tenant's Identity is copied into the summary; every
                                    // other summary field keeps its default.
                                    tenantSummary.Identity = tenant.Identity;

                                    tenantsFound.AddUnique(tenantSummary);
                                }
                            }
                        }
                    }
                }

                return tenantsFound;
            }
            catch (System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delegates to GetSystemSettings and returns its TraceLoggingOutput, so each call costs a
        /// full settings query and XML deserialisation. On an empty settings table it yields
        /// whatever a new MultiTenancySystemSettings holds.
        /// </summary>
        public TraceLoggingOutput GetTraceLoggingOutput()
        {
            TraceLoggingOutput traceLoggingOutput = new TraceLoggingOutput();
            MultiTenancySystemSettings mtSettings = this.GetSystemSettings();

            return mtSettings.TraceLoggingOutput;
        }
        #endregion

        /// <summary>
        /// Loads and deserialises the DATA_XML of one tenant, found by Id when Id is set and
        /// otherwise by Code. This method has no DbException wrapping, so database errors reach the
        /// caller as raised.
        /// </summary>
        private TenantData GetTenantData(TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            TenantData data = null;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

            string commandText = "SELECT DATA_XML FROM TENANT WHERE ";

            // The same placeholder name @TenantId serves both lookups; the branch below binds it
            // as a string for a code and as binary for an Id.
            if (string.IsNullOrEmpty(tenantIdentity.Id))
            {
                commandText += "CODE = @TenantId";
            }
            else
            {
                commandText += "ID = @TenantId";
            }

            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

            if (string.IsNullOrEmpty(tenantIdentity.Id))
            {
                databaseAccessor.AddInParameter(dbCommand, "@TenantId", DbType.String, tenantIdentity.Code);
            }
            else
            {
                databaseAccessor.AddInParameter(dbCommand, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
            }

            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                if (dbReader.Read())
                {
                    data = (TenantData)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(TenantData));
                }
                else
                {
                    // When no row is found, TenantNotFound is thrown with the code whenever Code
                    // is set, even if the lookup was by Id. When only an Id was given, null is
                    // returned instead.
                    if (!string.IsNullOrEmpty(tenantIdentity.Code))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TenantNotFound, null, tenantIdentity.Code);
                    }
                }
            }

            return data;
        }
    }
}
