/*
 * Reads and writes tenant records and server-wide settings through DatabaseAccessor commands,
 * turning each DbException into a system error, or into a user error when AddTenant or
 * UpdateTenant hits a unique key. GetTenant and GetTenants decrypt a tenant's connection strings
 * with its Id and the AES key from ApplicationSettings. AddTenant and UpdateTenant encrypt with
 * the same Id and key before binding parameters. Capture settings and version data come from a
 * database whose connection string the caller passes in. Tenant rows and capture storage settings
 * come from TenantDBConnectionString, which the constructor sets. The schema-based version queries
 * build their table name through QuoteIdentifier.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        /// <summary>
        /// Sets the connection string used by GetTenants, GetCaptureStorageSettings, AddTenant and
        /// UpdateTenant; the other methods take a connection string or a tenant instead.
        /// </summary>
        public TenantCommonRepository() : base()
        {
            TenantDBConnectionString = ApplicationSettings.TenantDBConnectionString;
        }
        /// <summary>
        /// Returns CEBPM_SETTINGS from SERVER_DATA in the database named by connectionString, or
        /// null when the table has no row or the column is NULL. The WITH (NOLOCK) hint reads
        /// without taking shared locks, so uncommitted changes can be seen.
        /// </summary>
        public String GetCaptureSettings(String connectionString)
        {
            String captureSettings;

            captureSettings = null;
            try
            {
                DatabaseAccessor da;
                DatabaseCommand dc;
                const String sql =
                    @"SELECT CEBPM_SETTINGS  
                            FROM SERVER_DATA WITH (NOLOCK)";

                da = new DatabaseAccessor(connectionString, DatabaseType.CoreDatabase);

                dc = da.GetSqlStringCommand(sql);

                using (DatabaseReader dr = da.ExecuteReader(dc))
                {
                    // Only the first row is read; any further rows are ignored.
                    if (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            captureSettings = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated; any other exception passes through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return captureSettings;
        }

        /// <summary>
        /// Writes captureSettings and the audit columns to SERVER_DATA in the tenant's own
        /// database. The statement has no WHERE clause, so every row in SERVER_DATA receives the
        /// same values.
        /// </summary>
        public void UpdateCaptureSettings(Tenant tenant, String captureSettings)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            // Null is rejected here, but an empty string is accepted and handled below.
            ArgumentValidator.ValidateForNotNull("captureSettings", captureSettings);

            DateTime lastModifiedDate;

            // Local time, not UTC, is stored in LAST_MODIFIED_DATE.
            lastModifiedDate = System.DateTime.Now;

            try
            {
                DatabaseAccessor da;
                DatabaseCommand dc;
                const string sql =
@"UPDATE SERVER_DATA 
                                SET LAST_MODIFIED_DATE = @LastModifiedDate,
                                    LAST_MODIFIED_BY = @LastModifiedBy,
                                    CEBPM_SETTINGS = @CaptureSettings";

                da = new DatabaseAccessor(tenant.ConnectionString, DatabaseType.CoreDatabase);

                dc = da.GetSqlStringCommand(sql);

                da.AddInParameter(dc, "@LastModifiedDate", System.Data.DbType.DateTime, lastModifiedDate);
                // LAST_MODIFIED_BY is a binary column, so BinaryConverter turns the fixed string
                // into bytes; the value does not come from the tenant or the caller.
                da.AddInParameter(dc, "@LastModifiedBy", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));

                // An empty string that passed the null check is stored as DBNull, so a later
                // GetCaptureSettings returns null rather than an empty string.
                if (!String.IsNullOrEmpty(captureSettings))
                {
                    da.AddInParameter(dc, "@CaptureSettings", System.Data.DbType.String, captureSettings);
                }
                else
                {
                    da.AddInParameter(dc, "@CaptureSettings", System.Data.DbType.String, DBNull.Value);
                }
                da.ExecuteNonQuery(dc);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Returns the trimmed VERSION from the first row of DB_VERSION in the given schema, or
        /// String.Empty when the table has no rows.
        /// </summary>
        public String GetTaldeRoDatabaseVersionOnSchemaBased(String connectionString, String schema)
        {
            String databaseVersion;

            databaseVersion = String.Empty;
            try
            {
                DatabaseAccessor da;
                DatabaseCommand dc;
                String sql;

                da = new DatabaseAccessor(connectionString, DatabaseType.CoreDatabase);

                // With Windows authentication the schema argument is ignored and dbo is queried;
                // otherwise the caller's schema is used.
                schema = ApplicationSettings.IsDatabaseWindowsAuthentication ? "dbo" : schema;

                // The schema is spliced in, bracket-quoted, because SQL identifiers cannot be
                // bound as parameters. For example, schema tenant1 gives SELECT VERSION FROM
                // [tenant1].DB_VERSION.
                sql = String.Format(CultureInfo.InvariantCulture, "SELECT "
                        + "VERSION"
                        + " FROM "
                        + QuoteIdentifier(schema)
                        + ".DB_VERSION");

                dc = da.GetSqlStringCommand(sql);

                using (DatabaseReader dr = da.ExecuteReader(dc))
                {
                    if (dr.Read())
                    {
                        databaseVersion = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return databaseVersion;
        }

        /// <summary>
        /// Works the same way as the VERSION query above but reads PRODUCT_VERSION. Any change to
        /// how the schema is handled has to be made in both methods.
        /// </summary>
        public String GetTaldeRoProductVersionBasedOnSchema(String connectionString, String schema)
        {
            String ProductVersion;

            ProductVersion = String.Empty;
            try
            {
                DatabaseAccessor da;
                DatabaseCommand dc;
                String sql;

                da = new DatabaseAccessor(connectionString, DatabaseType.CoreDatabase);

                schema = ApplicationSettings.IsDatabaseWindowsAuthentication ? "dbo" : schema;

                sql = String.Format(CultureInfo.InvariantCulture, "SELECT "
                        + "PRODUCT_VERSION"
                        + " FROM "
                        + QuoteIdentifier(schema)
                        + ".DB_VERSION");

                dc = da.GetSqlStringCommand(sql);

                using (DatabaseReader dr = da.ExecuteReader(dc))
                {
                    if (dr.Read())
                    {
                        ProductVersion = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return ProductVersion;
        }

        /// <summary>
        /// Returns whatever InternalGetTenant produces, without the decryption steps that GetTenant
        /// applies afterwards.
        /// </summary>
        public Tenant GetTenantToUpgrade(TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            Tenant tenant;

            tenant = null;
            try
            {
                tenant = InternalGetTenant(tenantIdentity);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            return tenant;
        }

        /// <summary>
        /// Loads the tenant and, when one is found, decrypts its connection string, its storage
        /// connection string and any non-empty creator passwords with the tenant Id and the AES
        /// key. A null result is returned as null.
        /// </summary>
        public Tenant GetTenant(TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            Tenant tenant;

            tenant = null;
            try
            {
                tenant = InternalGetTenant(tenantIdentity);
                if (tenant != null)
                {
                    // StorageAccount and TenantData are dereferenced without a check, so both must
                    // be non-null on any tenant that InternalGetTenant returns.
                    tenant.ConnectionString = PasswordEncryption.DecryptBasedOnId(tenant.ConnectionString, tenant.Identity.Id,
                        ApplicationSettings.AesKey);
                    tenant.StorageAccount.ConnectionString = PasswordEncryption.DecryptBasedOnId(tenant.StorageAccount.ConnectionString, tenant.Identity.Id,
                        ApplicationSettings.AesKey);
                    // Empty or missing passwords are left as they are, matching AddTenant and
                    // UpdateTenant, which only encrypt non-empty values.
                    if (!string.IsNullOrEmpty(tenant.TenantData.DBCreatorPassword))
                    {
                        tenant.TenantData.DBCreatorPassword = PasswordEncryption.DecryptBasedOnId(tenant.TenantData.DBCreatorPassword, tenant.Identity.Id, ApplicationSettings.AesKey);
                    }
                    if (!string.IsNullOrEmpty(tenant.TenantData.LoginCreatorPassword))
                    {
                        tenant.TenantData.LoginCreatorPassword = PasswordEncryption.DecryptBasedOnId(tenant.TenantData.LoginCreatorPassword, tenant.Identity.Id, ApplicationSettings.AesKey);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return tenant;
        }

        /// <summary>
        /// Loads every TENANT row ordered by CODE and rebuilds each Tenant by column position,
        /// decrypting its connection strings. A row that fails to convert, deserialize or decrypt
        /// goes to ExceptionHandler.ProcessException and, unless that call throws, is not added.
        /// The result can therefore hold fewer tenants than the table.
        /// </summary>
        public TenantCollection GetTenants()
        {
            var tenantCollection = new TenantCollection();
            try
            {
                DatabaseAccessor da;
                DatabaseCommand dc;

                const string sql =
                @"SELECT TENANT.ID, CODE, DESCRIPTION, ADMINISTRATOR_USER_ID,ADMINISTRATOR_RESOURCE_ID, DATA_XML,STATUS, EXPIRY_DATE,
                               LICENSE, DATE_STARTED, LAST_MODIFIED_DATE, LAST_MODIFIED_USER, CONN_STRING, DB_SERVER_ID, STORAGE_CONN_STRING,
                               LIVE_UPGRADE_STATUS
                               FROM TENANT ORDER BY CODE";

                da = new DatabaseAccessor(TenantDBConnectionString, DatabaseType.CoreDatabase);

                dc = da.GetSqlStringCommand(sql);

                using (DatabaseReader dr = da.ExecuteReader(dc))
                {
                    while (dr.Read())
                    {
                        try
                        {
                            var tenant = new Tenant();

                            // Column indexes follow the SELECT list, from 0 for ID to 15 for
                            // LIVE_UPGRADE_STATUS. Adding or reordering a selected column shifts
                            // every index used below.
                            tenant.Identity.Id = Convert.ToString(BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0)), CultureInfo.InvariantCulture);
                            tenant.Identity.Code = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                            tenant.Description = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                            tenant.AdministratorUserID = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                            tenant.Administrator.Id = Convert.ToString(BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4)), CultureInfo.InvariantCulture);

                            String StringXml = Convert.ToString(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                            // TenantData must be deserialized before the environment loop below,
                            // which reads AdditionalEnvironments from it.
                            tenant.TenantData = (TenantData)XmlConverter.ConvertFromXml(StringXml, typeof(TenantData));

                            // EXPIRY_DATE and DATE_STARTED may be NULL, in which case the Tenant
                            // keeps its default values; LAST_MODIFIED_DATE at index 10 is
                            // converted without such a check.
                            if (!dr.IsDBNull(7))
                            {
                                tenant.ExpiryDate = Convert.ToDateTime(dr.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }

                            tenant.License = Convert.ToString(dr.GetColumnValue(8), CultureInfo.InvariantCulture);
                            if (!dr.IsDBNull(9))
                            {
                                tenant.DateStarted = Convert.ToDateTime(dr.GetColumnValue(9), CultureInfo.InvariantCulture);
                            }

                            tenant.LastModifiedDate = Convert.ToDateTime(dr.GetColumnValue(10), CultureInfo.InvariantCulture);
                            tenant.LastModifiedUser = Convert.ToString(dr.GetColumnValue(11), CultureInfo.InvariantCulture);

                            tenant.ConnectionString = Convert.ToString(dr.GetColumnValue(12), CultureInfo.InvariantCulture);
                            // Decryption needs the tenant Id, so Identity.Id is filled from index
                            // 0 before this step.
                            tenant.ConnectionString = PasswordEncryption.DecryptBasedOnId(tenant.ConnectionString, tenant.Identity.Id,
                                ApplicationSettings.AesKey);
                            tenant.TenantDBServerIdentity.Id = Convert.ToString(BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(13)), CultureInfo.InvariantCulture);

                            var TenantStatuses = new TenantStatuses();
                            // STATUS at index 6 and LIVE_UPGRADE_STATUS at index 15 are cast
                            // straight to their enums. No range check is made, so an unknown
                            // number becomes an undefined enum value.
                            TenantStatuses.LiveStatus = (TenantStatus)Convert.ToInt16(dr.GetColumnValue(6), CultureInfo.InvariantCulture);
                            TenantStatuses.LiveUpgradeStatus = (UpgradeScriptOption)Convert.ToInt16(dr.GetColumnValue(15), CultureInfo.InvariantCulture);
                            // Per-environment statuses are copied from the deserialized DATA_XML,
                            // not from table columns. With no additional environments,
                            // AdditionalEnvironmentStatuses is not assigned.
                            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                            {
                                var additionalEnvironmentStatusCollection = new AdditionalEnvironmentStatusCollection();
                                foreach (TenantEnvironment tenantEnvironment in (tenant.TenantData.AdditionalEnvironments))
                                {

                                    var environmentStatus = new AdditionalEnvironmentStatus();
                                    environmentStatus.EnvironmentIdentity = tenantEnvironment.EnvironmentIdentity;
                                    environmentStatus.Status = tenantEnvironment.Status;
                                    environmentStatus.UpgradeStatus = tenantEnvironment.UpgradeStatus;
                                    environmentStatus.AssociatedDeploymentName = tenantEnvironment.AssociatedDeploymentName;
                                    additionalEnvironmentStatusCollection.Add(environmentStatus);
                                }

                                TenantStatuses.AdditionalEnvironmentStatuses = additionalEnvironmentStatusCollection;
                            }

                            tenant.TenantStatuses = TenantStatuses;

                            // Each row gets a new StorageAccount, so no instance is shared between
                            // tenants.
                            tenant.StorageAccount = new StorageAccount();
                            tenant.StorageAccount.ConnectionString = Convert.ToString(dr.GetColumnValue(14), CultureInfo.InvariantCulture);
                            tenant.StorageAccount.ConnectionString = PasswordEncryption.DecryptBasedOnId(tenant.StorageAccount.ConnectionString, tenant.Identity.Id,
                                ApplicationSettings.AesKey);

                            tenantCollection.Add(tenant);
                        }
                        catch (Exception ex)
                        {
                            // Catches any exception raised while building this row, including a
                            // DbException from reading a column. The outer handler therefore only
                            // sees failures in opening, executing or advancing the reader.
                            ExceptionHandler.ProcessException(true, ex);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return tenantCollection;
        }

        /// <summary>
        /// Builds CaptureStorageSettings from SETTINGS_XML in the first SERVER_DATA row of the
        /// database at TenantDBConnectionString. At most one BlobStorageSettings is added, taken
        /// from the first BlobStorage element under CaptureConfiguration/BlobStorageConfiguration.
        /// With no row, no CaptureConfiguration or no BlobStorage node, nothing is added to
        /// BlobStorageSettings.
        /// </summary>
        public CaptureStorageSettings GetCaptureStorageSettings()
        {
            CaptureStorageSettings captureStorageSettings = new CaptureStorageSettings();

            try
            {
                DatabaseAccessor da;
                DatabaseCommand dc;
                const string sql =
                    @"SELECT SETTINGS_XML FROM SERVER_DATA";

                da = new DatabaseAccessor(TenantDBConnectionString, DatabaseType.CoreDatabase);

                dc = da.GetSqlStringCommand(sql);

                using (DatabaseReader dr = da.ExecuteReader(dc))
                {
                    if (dr.Read())
                    {
                        XmlDocument xmlDocument = XmlHelper.GetXmlDocument(Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture));
                        // The leading // lets the root element match at any depth, and
                        // SelectSingleNode keeps only the first match.
                        XmlNode masterNode = xmlDocument.SelectSingleNode("//root/CaptureConfiguration");
                        if (masterNode != null)
                        {
                            var BlobStorageConfigurationNode = masterNode.SelectSingleNode("BlobStorageConfiguration");
                            // If the BlobStorageConfiguration node is missing, no blob storage
                            // entry is added.
                            XmlNode blobStorageNode = BlobStorageConfigurationNode == null ? null : BlobStorageConfigurationNode.SelectSingleNode("BlobStorage");
                            if (blobStorageNode != null)
                            {
                                BlobStorageSettings blobStorageSetting = new BlobStorageSettings();
                                // Each attribute is read through Attributes[name].Value. A missing
                                // attribute gives a null XmlAttribute and a
                                // NullReferenceException, which the DbException handler below does
                                // not catch.
                                blobStorageSetting.Id = blobStorageNode.Attributes["Id"].Value;

                                String strBlobStorageType = blobStorageNode.Attributes["Type"].Value;
                                // Enum.Parse without ignoreCase needs a BlobStorageType name in
                                // exact case, such as Azure; an unknown name throws
                                // ArgumentException.
                                blobStorageSetting.StorageType = (BlobStorageType)Enum.Parse(typeof(BlobStorageType), strBlobStorageType);
                                if (blobStorageSetting.StorageType == BlobStorageType.Azure)
                                {
                                    blobStorageSetting.AzureSettings = new AzureBlobStorageSettings();
                                    blobStorageSetting.AzureSettings.AccountConnectionString = blobStorageNode.Attributes["AccountConnectionString"].Value;
                                }
                                else if (blobStorageSetting.StorageType == BlobStorageType.Amazon)
                                {
                                    blobStorageSetting.AmazonSettings = new AmazonBlobStorageSettings();
                                    blobStorageSetting.AmazonSettings.AccessKey = blobStorageNode.Attributes["AccessKey"].Value;
                                    blobStorageSetting.AmazonSettings.SecretKey = blobStorageNode.Attributes["SecretKey"].Value;
                                    blobStorageSetting.AmazonSettings.Region = blobStorageNode.Attributes["Region"].Value;

                                    var val = blobStorageNode.Attributes["AuthenticationType"].Value;
                                    // The attribute holds a number parsed with the invariant
                                    // culture, so "1" becomes 1; non-numeric text throws
                                    // FormatException.
                                    blobStorageSetting.AmazonSettings.AuthenticationType = Convert.ToInt16(val, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    // Any StorageType other than Azure or Amazon is treated as SQL
                                    // Server FileStream, so a new enum member would fall into this
                                    // branch.
                                    blobStorageSetting.FileStreamStorageSettings = new SqlServerFileStreamSettings();
                                    blobStorageSetting.FileStreamStorageSettings.FileStreamFileGroup = blobStorageNode.Attributes["FileStreamFileGroup"].Value;
                                    // Convert.ToBoolean accepts only "true" or "false" in any
                                    // case. Convert.ToInt32 here uses the current culture.
                                    blobStorageSetting.FileStreamStorageSettings.Enabled = Convert.ToBoolean(blobStorageNode.Attributes["Enabled"].Value);
                                    blobStorageSetting.FileStreamStorageSettings.BinarySizeThresholdKb = Convert.ToInt32(blobStorageNode.Attributes["BinarySizeThresholdKb"].Value);
                                    blobStorageSetting.FileStreamStorageSettings.RootPath = blobStorageNode.Attributes["RootPath"].Value;
                                }

                                captureStorageSettings.BlobStorageSettings.Add(blobStorageSetting);
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return captureStorageSettings;
        }

        /// <summary>
        /// Inserts the tenant under the Id the caller supplied and returns that same Identity.
        /// Non-empty creator passwords are encrypted in place on the passed tenant, so the caller's
        /// object holds the encrypted values afterwards. The two connection strings are encrypted
        /// into locals and stay unchanged on the object.
        /// </summary>
        public TenantIdentity AddTenant(Tenant tenant, Core.Model.Resources.ResourceIdentity lastModifiedResource)
        {
            try
            {
                // These checks sit inside the try, but their exceptions are not DbException, so
                // they pass through untranslated.
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

                DatabaseAccessor da;
                DatabaseCommand dc;
                const string sql =
                @"INSERT INTO TENANT(ID, CODE, DESCRIPTION, ADMINISTRATOR_USER_ID, ADMINISTRATOR_RESOURCE_ID, DATA_XML,STATUS, EXPIRY_DATE,
                                LICENSE, DATE_STARTED, LAST_MODIFIED_DATE, LAST_MODIFIED_USER, CONN_STRING, DB_SERVER_ID, STORAGE_CONN_STRING,
                                LIVE_UPGRADE_STATUS) 
						     VALUES(@ID,@CODE,@DESCRIPTION,@ADMINISTRATOR_USER_ID, @ADMINISTRATOR_RESOURCE_ID, @DATA_XML,@LIVE_STATUS, @EXPIRY_DATE,
                                @LICENSE, @DATE_STARTED, @LAST_MODIFIED_DATE, @LAST_MODIFIED_RESOURCE, @CONN_STRING, @DB_SERVER_ID, @STORAGE_CONN_STRING, 
                                @LIVE_UPGRADE_STATUS)";

                //remove the azure activation code before adding the tenant.
                ClearAzureTenantActivationCode(tenant);

                da = new DatabaseAccessor(TenantDBConnectionString, DatabaseType.CoreDatabase);

                dc = da.GetSqlStringCommand(sql);

                // The passwords live inside TenantData, so they are encrypted before ConvertToXml
                // serializes it into @DATA_XML. For the same reason,
                // ClearAzureTenantActivationCode runs earlier, so its changes are part of the
                // stored XML.
                if (!string.IsNullOrEmpty(tenant.TenantData.DBCreatorPassword))
                {
                    tenant.TenantData.DBCreatorPassword = PasswordEncryption.Encrypt(tenant.TenantData.DBCreatorPassword, tenant.Identity.Id, ApplicationSettings.AesKey);
                }

                if (!string.IsNullOrEmpty(tenant.TenantData.LoginCreatorPassword))
                {
                    tenant.TenantData.LoginCreatorPassword = PasswordEncryption.Encrypt(tenant.TenantData.LoginCreatorPassword, tenant.Identity.Id, ApplicationSettings.AesKey);
                }

                // Parameters bind by name, so their order need not match the VALUES list. Ids are
                // strings converted to bytes for the binary columns, the reverse of
                // ConvertByteToString in GetTenants.
                da.AddInParameter(dc, "@ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Identity.Id));
                da.AddInParameter(dc, "@CODE", System.Data.DbType.String, tenant.Identity.Code);
                da.AddInParameter(dc, "@DESCRIPTION", System.Data.DbType.String, tenant.Description);
                da.AddInParameter(dc, "@ADMINISTRATOR_USER_ID", System.Data.DbType.String, tenant.AdministratorUserID);
                da.AddInParameter(dc, "@ADMINISTRATOR_RESOURCE_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Administrator.Id));
                da.AddInParameter(dc, "@DATA_XML", System.Data.DbType.String, XmlConverter.ConvertToXml(tenant.TenantData));
                // @LIVE_STATUS fills the STATUS column; the enum is bound as Int16, matching the
                // Convert.ToInt16 cast used when reading.
                da.AddInParameter(dc, "@LIVE_STATUS", System.Data.DbType.Int16, tenant.TenantStatuses.LiveStatus);
                da.AddInParameter(dc, "@LIVE_UPGRADE_STATUS", System.Data.DbType.Int16, tenant.TenantStatuses.LiveUpgradeStatus);
                da.AddInParameter(dc, "@EXPIRY_DATE", System.Data.DbType.DateTime, tenant.ExpiryDate);
                da.AddInParameter(dc, "@LICENSE", System.Data.DbType.String, tenant.License);
                da.AddInParameter(dc, "@DATE_STARTED", System.Data.DbType.DateTime, tenant.DateStarted);
                // The stored modification time is the local DateTime.Now, and LAST_MODIFIED_USER
                // receives the resource's Name.
                da.AddInParameter(dc, "@LAST_MODIFIED_DATE", System.Data.DbType.DateTime, DateTime.Now);
                da.AddInParameter(dc, "@LAST_MODIFIED_RESOURCE", System.Data.DbType.String, lastModifiedResource.Name);

                // Encrypted with the tenant Id as input, the same Id that GetTenant and GetTenants
                // pass when decrypting this column.
                String CONN_STRING = PasswordEncryption.EncryptBasedOnId(tenant.ConnectionString, tenant.Identity.Id,
                    ApplicationSettings.AesKey);
                da.AddInParameter(dc, "@CONN_STRING", System.Data.DbType.String, CONN_STRING);
                da.AddInParameter(dc, "@DB_SERVER_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.TenantDBServerIdentity.Id));

                String STORAGE_CONN_STRING = PasswordEncryption.EncryptBasedOnId(tenant.StorageAccount.ConnectionString,
                    tenant.Identity.Id,
                    ApplicationSettings.AesKey);
                da.AddInParameter(dc, "@STORAGE_CONN_STRING", System.Data.DbType.String, STORAGE_CONN_STRING);

                da.ExecuteNonQuery(dc);
            }

            catch (DbException ex)
            {
                // A unique-key violation, such as a second tenant with an existing CODE, is
                // reported as ValidationTenantCodeAlreadyExists whichever unique key was hit. Any
                // other database error becomes a system error.
                if (DalsaTix.Common.Database.DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.CoreDatabase))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ValidationTenantCodeAlreadyExists, ex);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return tenant.Identity;
        }

        /// <summary>
        /// Updates the row whose ID matches tenant.Identity.Id. CONN_STRING is not in the SET list,
        /// so the stored tenant connection string is left as it is, while STORAGE_CONN_STRING is
        /// re-encrypted and overwritten. An Id that matches no row updates nothing and raises no
        /// error.
        /// </summary>
        public void UpdateTenant(Tenant tenant, Core.Model.Resources.ResourceIdentity lastModifiedResource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

                DatabaseAccessor da;
                DatabaseCommand dc;
                string sql =
                @"UPDATE TENANT SET CODE=@CODE, DESCRIPTION=@DESCRIPTION, ADMINISTRATOR_USER_ID=@ADMINISTRATOR_USER_ID, ADMINISTRATOR_RESOURCE_ID =@ADMINISTRATOR_RESOURCE_ID, DATA_XML=@DATA_XML,STATUS=@LIVE_STATUS, EXPIRY_DATE=@EXPIRY_DATE,
                                DATE_STARTED=@DATE_STARTED, LAST_MODIFIED_DATE=@LAST_MODIFIED_DATE, LAST_MODIFIED_USER=@LAST_MODIFIED_RESOURCE, DB_SERVER_ID=@DB_SERVER_ID , STORAGE_CONN_STRING = @STORAGE_CONN_STRING ";

                // LICENSE is updated only when the tenant carries a non-empty license; for
                // example, a null License keeps the stored one. The WHERE clause is appended in
                // both branches.
                if (!String.IsNullOrEmpty(tenant.License))
                {
                    sql = sql + ", LICENSE=@LICENSE WHERE ID = @ID";
                }
                else
                {
                    sql = sql + " WHERE ID = @ID";
                }

                //remove the azure activation code before update the tenant.
                ClearAzureTenantActivationCode(tenant);

                da = new DatabaseAccessor(TenantDBConnectionString, DatabaseType.CoreDatabase);

                dc = da.GetSqlStringCommand(sql);

                // As in AddTenant, passwords are encrypted in place on the passed tenant before
                // TenantData is serialized into DATA_XML.
                if (!string.IsNullOrEmpty(tenant.TenantData.DBCreatorPassword))
                {
                    tenant.TenantData.DBCreatorPassword = PasswordEncryption.Encrypt(tenant.TenantData.DBCreatorPassword, tenant.Identity.Id, ApplicationSettings.AesKey);
                }

                if (!string.IsNullOrEmpty(tenant.TenantData.LoginCreatorPassword))
                {
                    tenant.TenantData.LoginCreatorPassword = PasswordEncryption.Encrypt(tenant.TenantData.LoginCreatorPassword, tenant.Identity.Id, ApplicationSettings.AesKey);
                }

                da.AddInParameter(dc, "@ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Identity.Id));
                da.AddInParameter(dc, "@CODE", System.Data.DbType.String, tenant.Identity.Code);
                da.AddInParameter(dc, "@DESCRIPTION", System.Data.DbType.String, tenant.Description);
                da.AddInParameter(dc, "@ADMINISTRATOR_USER_ID", System.Data.DbType.String, tenant.AdministratorUserID);
                da.AddInParameter(dc, "@ADMINISTRATOR_RESOURCE_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Administrator.Id));
                da.AddInParameter(dc, "@DATA_XML", System.Data.DbType.String, XmlConverter.ConvertToXml(tenant.TenantData));
                // LIVE_UPGRADE_STATUS is not part of this update, so only the live status changes.
                da.AddInParameter(dc, "@LIVE_STATUS", System.Data.DbType.Int16, tenant.TenantStatuses.LiveStatus);
                da.AddInParameter(dc, "@EXPIRY_DATE", System.Data.DbType.DateTime, tenant.ExpiryDate);
                // Must stay in step with the SQL built above: the @LICENSE parameter exists only
                // when the LICENSE clause was added.
                if (!String.IsNullOrEmpty(tenant.License))
                {
                    da.AddInParameter(dc, "@LICENSE", System.Data.DbType.String, tenant.License);
                }

                da.AddInParameter(dc, "@DATE_STARTED", System.Data.DbType.DateTime, tenant.DateStarted);
                da.AddInParameter(dc, "@LAST_MODIFIED_DATE", System.Data.DbType.DateTime, DateTime.Now);
                da.AddInParameter(dc, "@LAST_MODIFIED_RESOURCE", System.Data.DbType.String, lastModifiedResource.Name);
                da.AddInParameter(dc, "@DB_SERVER_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.TenantDBServerIdentity.Id));
                String STORAGE_CONN_STRING = PasswordEncryption.EncryptBasedOnId(tenant.StorageAccount.ConnectionString,
                    tenant.Identity.Id,
                    ApplicationSettings.AesKey);
                da.AddInParameter(dc, "@STORAGE_CONN_STRING", System.Data.DbType.String, STORAGE_CONN_STRING);

                da.ExecuteNonQuery(dc);
            }

            catch (DbException ex)
            {
                // Translated the same way as in AddTenant, so a clash on a unique key, such as a
                // changed CODE that is already taken, becomes a user error.
                if (DalsaTix.Common.Database.DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.CoreDatabase))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ValidationTenantCodeAlreadyExists, ex);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Wraps an identifier in square brackets for SQL Server and doubles any closing bracket
        /// inside it, so a]b becomes [a]]b]. Null or empty input is returned unchanged, without
        /// brackets.
        /// </summary>
        private static String QuoteIdentifier(String identifier)
        {
            if (String.IsNullOrEmpty(identifier))
            {
                return identifier;
            }

            return "[" + identifier.Replace("]", "]]") + "]";
        }
    }
}
