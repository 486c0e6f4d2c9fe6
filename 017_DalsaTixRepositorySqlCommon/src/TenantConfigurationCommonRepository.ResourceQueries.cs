/*
 * Reads tenant, resource, logged-on-user and data-center records from the master tenant database
 * and maps each row into the domain objects of the repository interface. Each method opens its own
 * DatabaseAccessor on MasterTenantDBConnectionString, builds a parameterized SQL command and reads
 * columns by ordinal position. Binary ID columns are converted to and from strings with
 * BinaryConverter, and XML columns become typed collections through XmlConverter. Most methods
 * wrap a DbException in a system exception but let their own not-found user exceptions pass
 * through, since those are not DbExceptions. Calls share nothing but the connection string and the
 * AES key setting, so they can run in any order.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Security;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
    {
        #region Public Methods

        /// <summary>
        /// Loads one tenant, together with its DB server, data center, optional storage account and
        /// statuses, looked up by ID when one is given and by code otherwise.
        /// </summary>
        public Tenant GetTenant(TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            Tenant tenant = null;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);

                // Column ordinals 0 to 18 below follow this SELECT list exactly, so adding or
                // reordering a column means renumbering every GetColumnValue call. The inner joins
                // mean a tenant whose DB server or data center row is missing yields no row at
                // all.
                var queryString = @"SELECT TENANT.ID, CODE, DESCRIPTION, DATA_XML, LIVE_STATUS, DATE_STARTED, 
                               LAST_MODIFIED_DATE, LAST_MODIFIED_USER, DB_SERVER_ID, TENANT_DB_SERVER.NAME, EXPIRY_DATE, DATA_CENTER_ID,
                               DATA_CENTER.NAME, DATA_CENTER.LIVE_HOST_NAME, DATA_CENTER.SYSTEM_SESSION_ID, 
                               STORAGE_ACCOUNT_ID, STORAGE_ACCOUNT.NAME, STORAGE_ACCOUNT.CONNECTION_STRING, ADDITIONAL_DEPLOYMENTS_XML
                               FROM TENANT 
                               INNER JOIN TENANT_DB_SERVER ON TENANT_DB_SERVER.ID= TENANT.DB_SERVER_ID 
                               INNER JOIN DATA_CENTER ON DATA_CENTER.ID = TENANT.DATA_CENTER_ID
                               LEFT OUTER JOIN STORAGE_ACCOUNT ON STORAGE_ACCOUNT.ID = TENANT.STORAGE_ACCOUNT_ID WHERE ";
                // A non-empty Id wins over Code. For example, Id "" with Code "ACME" filters on
                // TENANT.CODE, while any non-empty Id filters on TENANT.ID and ignores Code.
                if (string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    queryString += "TENANT.CODE = @TenantId";
                }
                else
                {
                    queryString += "TENANT.ID = @TenantId";
                }

                var command = databaseAccessor.GetSqlStringCommand(queryString);
                // This repeats the test above so that the parameter's type matches the WHERE
                // clause that was chosen: a string for the code, bytes for the binary ID column.
                if (string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    databaseAccessor.AddInParameter(command, "@TenantId", DbType.String, tenantIdentity.Code);
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                }

                using (var dataReader = databaseAccessor.ExecuteReader(command))
                {
                    // Only the first row is read; the ID or code filter is expected to match at
                    // most one tenant.
                    if (dataReader.Read())
                    {
                        tenant = new Tenant();
                        // Binary ID columns are turned back into strings with the inverse of the
                        // conversion used for the parameter, so the same string form can be passed
                        // into later lookups.
                        tenant.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        tenant.Identity.Code = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tenant.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string tenantDataXml = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The deserialized TenantData is needed again further down, where the
                        // additional environment statuses are built from it.
                        tenant.TenantData = (TenantData)XmlConverter.ConvertFromXml(tenantDataXml, typeof(TenantData));

                        // DATE_STARTED may be NULL; DateStarted then keeps whatever default Tenant
                        // gives it.
                        if (!dataReader.IsDBNull(5))
                        {
                            tenant.DateStarted = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }

                        tenant.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        tenant.LastModifiedUser = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        tenant.TenantDBServerIdentity.Id = (BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8)));
                        tenant.TenantDBServerIdentity.Name = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // EXPIRY_DATE is optional in the same way as DATE_STARTED.
                        if (!dataReader.IsDBNull(10))
                        {
                            tenant.ExpiryDate = Convert.ToDateTime(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        }

                        var datacenter = new DataCenter();
                        datacenter.Identity = new DataCenterIdentity();
                        datacenter.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(11));
                        datacenter.Identity.Name = Convert.ToString(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        datacenter.LiveHostName = Convert.ToString(dataReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        datacenter.SystemSessionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(14));
                        // Ordinal 18 is the last column in the SELECT, but it is read here because
                        // it belongs to the data center being built.
                        var additionalDeploymentsXml = Convert.ToString(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                        if (!String.IsNullOrWhiteSpace(additionalDeploymentsXml))
                        {
                            // Deserialization is skipped for a NULL or whitespace-only column,
                            // which leaves AdditionalDeployments at its default.
                            datacenter.AdditionalDeployments = (AdditionalDeploymentCollection)XmlConverter.ConvertFromXml(additionalDeploymentsXml, typeof(AdditionalDeploymentCollection));
                        }

                        tenant.DataCenter = datacenter;

                        // STORAGE_ACCOUNT is left-joined, so its columns are DBNull when the tenant
                        // has no storage account; StorageAccount then stays unset.
                        if (!dataReader.IsDBNull(15))
                        {
                            var storageAccount = new StorageAccount();                        
                            var storageAccountIdentity = new StorageAccountIdentity();
                            storageAccountIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(15));
                            storageAccountIdentity.Name = Convert.ToString(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                            storageAccount.Identity = storageAccountIdentity;
                            storageAccount.ConnectionString = Convert.ToString(dataReader.GetColumnValue(17), CultureInfo.InvariantCulture);                        
                            // The stored connection string is decrypted with the storage account's
                            // own ID and the application AES key, so the ID has to be read first.
                            storageAccount.ConnectionString = PasswordEncryption.DecryptBasedOnId(storageAccount.ConnectionString, storageAccountIdentity.Id,ApplicationSettings.AesKey);
                            tenant.StorageAccount = storageAccount;
                        }

                        var statuses = new TenantStatuses();
                        // LIVE_STATUS is read as Int16 and cast straight to TenantStatus; the cast
                        // does not check that the value is a defined member.
                        statuses.LiveStatus = (TenantStatus)Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Each additional environment's status, upgrade status and deployment name
                        // is copied into a separate status collection. When there are no
                        // environments, AdditionalEnvironmentStatuses is left unset instead of
                        // being set to an empty collection.
                        if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                        {
                            var envStatuses = new AdditionalEnvironmentStatusCollection();
                            foreach (var env in tenant.TenantData.AdditionalEnvironments)
                            {
                                var envStatus = new AdditionalEnvironmentStatus();
                                envStatus.EnvironmentIdentity = env.EnvironmentIdentity;
                                envStatus.Status = env.Status;
                                envStatus.UpgradeStatus = env.UpgradeStatus;
                                envStatus.AssociatedDeploymentName = env.AssociatedDeploymentName;
                                envStatuses.Add(envStatus);
                            }
                            statuses.AdditionalEnvironmentStatuses = envStatuses;
                        }
                        tenant.TenantStatuses = statuses;
                    }
                    else if (!string.IsNullOrEmpty(tenantIdentity.Code))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TenantNotFound, null, tenantIdentity.Code);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only database errors are wrapped here; the TenantNotFound exception above is not
                // a DbException and reaches the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }

            // The result is null only when no row matched and Code was empty.
            return tenant;
        }

        /// <summary>
        /// Returns every resource row with its NT name, lock state and failed logon count.
        /// Passwords are masked unless getPassword is true.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK.")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this needs to be a method")]
        public TenantResourceCollection GetResources(bool getPassword = false)
        {
            TenantResourceCollection resources = new TenantResourceCollection();
            try
            {
                // The LEFT JOIN keeps resources that have no NT_RESOURCE row, and their UserName
                // stays unset. A resource with several NT_RESOURCE rows appears once per row.
                // NOLOCK applies only to NT_RESOURCE, so reads from it take no shared locks and
                // can see uncommitted data.
                var queryString = @"SELECT 
                                    r.RESOURCE_ID,
                                    RESOURCE_NAME,
                                    PASSWORD,
                                    RESOURCE_TYPE,
                                    nt.NT_NAME,
                                    IS_LOCKED_OUT,
                                    LOCKED_OUT_DATETIME,
                                    FAILED_LOGON_ATTEMPTS
                                FROM AW_RESOURCE r
                                LEFT JOIN dbo.NT_RESOURCE nt WITH(NOLOCK) 
                                     ON r.RESOURCE_ID = nt.RESOURCE_ID";

                var databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);
                var command = databaseAccessor.GetSqlStringCommand(queryString);

                using (var dataReader = databaseAccessor.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        var resource = new TenantResource();
                        resource.Identity = new TenantResourceIdentity();

                        resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        resource.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // In masked mode a NULL password becomes an empty string and any stored
                        // value becomes the same fixed run of fifteen asterisks, so the mask shows
                        // only whether a password exists and never its length.
                        if (getPassword == false)
                        {

                            resource.Password = dataReader.IsDBNull(2) == true ? string.Empty : "***************";
                        }
                        else
                        {
                            // With getPassword true, the column value is returned as stored, with
                            // no decryption step.
                            resource.Password = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        // RESOURCE_TYPE is cast unchecked to TenantResourceType, just as
                        // IsAdminUser compares the same column as a raw Int16.
                        resource.ResourceType = (TenantResourceType)Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        if (dataReader.IsDBNull(4) == false)
                        {

                            resource.UserName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        resource.IsLockedOut = Convert.ToBoolean(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Comparing to DBNull.Value has the same effect as IsDBNull;
                        // LockedOutDateTime stays at its default when the column is NULL.
                        if (dataReader.GetColumnValue(6) != DBNull.Value)
                        {
                            resource.LockedOutDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        // FAILED_LOGON_ATTEMPTS is converted to Int16, so a stored value above
                        // 32767 would make Convert throw an OverflowException.
                        resource.FailedLogonAttempts = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        resources.Add(resource);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }
            return resources;
        }

        /// <summary>
        /// Loads one resource by ID with the same columns and mapping as GetResources. The password
        /// is always masked here and there is no option to read it.
        /// </summary>
        public TenantResource GetResource(TenantResourceIdentity resource)
        {
            TenantResource tenantResource = null;
            try
            {
                // Validation runs inside the try, but its exception is not a DbException, so it is
                // not wrapped.
                ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", resource);

                var queryString = @"SELECT 
                                    r.RESOURCE_ID,
                                    RESOURCE_NAME,
                                    PASSWORD,
                                    RESOURCE_TYPE,
                                    nt.NT_NAME,
                                    IS_LOCKED_OUT,
                                    LOCKED_OUT_DATETIME,
                                    FAILED_LOGON_ATTEMPTS
                                FROM AW_RESOURCE r
                                LEFT JOIN dbo.NT_RESOURCE nt WITH(NOLOCK)
                                     ON r.RESOURCE_ID = nt.RESOURCE_ID
                                WHERE r.RESOURCE_ID = @ResourceId";

                var databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);
                var command = databaseAccessor.GetSqlStringCommand(queryString);
                // The string ID is converted to bytes because RESOURCE_ID is compared as a binary
                // value.
                databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(command))
                {
                    // Every row overwrites tenantResource, so if the NT_RESOURCE join yields
                    // several rows, the last one wins. With no row, the method returns null
                    // instead of throwing.
                    while (dataReader.Read())
                    {
                        tenantResource = new TenantResource();
                        tenantResource.Identity = new TenantResourceIdentity();

                        tenantResource.Identity.Id = (BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)));
                        tenantResource.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The password is always masked the same way as the default mode of
                        // GetResources.
                        tenantResource.Password = dataReader.IsDBNull(2) == true ? string.Empty : "***************";
                        tenantResource.ResourceType = (TenantResourceType)Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        if (dataReader.IsDBNull(4) == false)
                        {
                            tenantResource.UserName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        tenantResource.IsLockedOut = Convert.ToBoolean(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        if (dataReader.GetColumnValue(6) != DBNull.Value)
                        {
                            tenantResource.LockedOutDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        tenantResource.FailedLogonAttempts = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }

            return tenantResource;
        }

        /// <summary>
        /// Returns only the RESOURCE_NAME of a resource, with trailing whitespace removed.
        /// </summary>
        public String GetResourceName(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            string resourceName = string.Empty;

            var queryString = "SELECT RESOURCE_NAME FROM AW_RESOURCE WITH (NOLOCK) WHERE RESOURCE_ID = @ResourceId";

            try
            {
                var databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);
                var command = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // ExecuteScalar gives null when no row matches and DBNull for a NULL name, and
                // Convert.ToString turns both into an empty string. An unknown ID therefore yields
                // "" instead of an exception. TrimEnd turns, for example, "Printer01   " into
                // "Printer01".
                resourceName = Convert.ToString(databaseAccessor.ExecuteScalar(command), CultureInfo.InvariantCulture).TrimEnd();
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }

            return resourceName;
        }

        /// <summary>
        /// Looks up a logged-on session for the resource. The userIdentity argument is validated
        /// but not used in the query.
        /// </summary>
        public Session IsLoggedOnSameOrCriticalProtocol(UserIdentity userIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity", resourceIdentity.Id);

            // A Session is always returned, never null. When the resource has no logged-on row,
            // its fields stay at their defaults, so callers must check SessionId to tell the two
            // cases apart.
            Session session = new Session();

            try
            {
                var DatabaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);

                var QueryString = "SELECT SESSION_ID FROM AW_LOGGEDON_USER WITH (NOLOCK) WHERE RESOURCE_ID =@ResourceId";
                var command = DatabaseAccessor.GetSqlStringCommand(QueryString);
                DatabaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (var dataReader = DatabaseAccessor.ExecuteReader(command))
                {
                    // Only the first AW_LOGGEDON_USER row is used, even if the resource has
                    // several sessions.
                    if (dataReader.Read())
                    {
                        session.SessionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        session.ResourceId = resourceIdentity.Id;
                        // DisplayName is taken from the caller's identity, not from the database.
                        session.DisplayName = resourceIdentity.Name;
                    }
                }

                return session;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }
        }


        /// <summary>
        /// Returns true as soon as any AW_LOGGEDON_USER row exists for the resource; no column
        /// values are read. There is no try block, so a DbException reaches the caller unwrapped.
        /// </summary>
        public bool IsUserLoggedOn(TenantResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", resource);
            var QueryString = "SELECT * FROM AW_LOGGEDON_USER WHERE RESOURCE_ID = @ResourceId";

            var DatabaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);
            var command = DatabaseAccessor.GetSqlStringCommand(QueryString);
            DatabaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

            using (var dataReader = DatabaseAccessor.ExecuteReader(command))
            {
                // The loop returns on the first row, so it acts as a simple existence test.
                while (dataReader.Read())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reports whether the resource's RESOURCE_TYPE equals 0 and throws when the resource does
        /// not exist. A DbException is not wrapped here either.
        /// </summary>
        public bool IsAdminUser(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            var QueryString = "SELECT RESOURCE_TYPE FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

            var DatabaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);
            var command = DatabaseAccessor.GetSqlStringCommand(QueryString);
            DatabaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

            using (var dataReader = DatabaseAccessor.ExecuteReader(command))
            {
                if (dataReader.Read())
                {
                    // The type is read as Int16 and only the value 0 gives true: type 0 returns
                    // true, and type 1 or 2 returns false.
                    return Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture) == 0 ? true : false;
                }
                else
                {
                    // Unlike IsResourceLocked, an unknown ID is treated as an error instead of a
                    // false result.
                    throw ExceptionHandler.CreateUserException(ErrorCode.TenantResourceNotFound, null);
                }
            }
        }

        /// <summary>
        /// Reads IS_LOCKED_OUT for one resource.
        /// </summary>
        public bool IsResourceLocked(string resourceIdentityId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentityId", resourceIdentityId);

            bool isLocked = false;

            try
            {
                var DatabaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);

                var QueryString = "SELECT IS_LOCKED_OUT FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                var command = DatabaseAccessor.GetSqlStringCommand(QueryString);
                DatabaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentityId));

                using (var dataReader = DatabaseAccessor.ExecuteReader(command))
                {
                    // An unknown ID leaves isLocked false, so a missing resource cannot be told
                    // apart from one that is not locked.
                    if (dataReader.Read())
                    {
                        isLocked = Convert.ToBoolean(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                return isLocked;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }
        }

        /// <summary>
        /// Loads one data center by ID, or by name when the ID is empty, and throws
        /// DatacenterNotFound when none matches.
        /// </summary>
        public DataCenter GetDataCenter(DataCenterIdentity datacenterIdentity)
        {
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", datacenterIdentity);
            DataCenter datacenter = null;

            try
            {
                var queryString = new StringBuilder();
                queryString.Append("SELECT ID, NAME, LIVE_HOST_NAME, SYSTEM_SESSION_ID, ADDITIONAL_DEPLOYMENTS_XML FROM DATA_CENTER ");
                // A non-empty Id takes precedence and Name is ignored. An empty Id falls back to
                // the name filter, even if Name is also empty.
                if (!string.IsNullOrEmpty(datacenterIdentity.Id))
                {
                    queryString.Append(" WHERE ID = @ID ");
                }
                else
                {
                    queryString.Append(" WHERE Name = @Name ");
                }

                var databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);

                var command = databaseAccessor.GetSqlStringCommand(queryString.ToString());
                // This repeats the Id test so that the parameter name and type match the WHERE
                // clause that was appended above.
                if (!string.IsNullOrEmpty(datacenterIdentity.Id))
                {
                    databaseAccessor.AddInParameter(command, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(datacenterIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@Name", DbType.String, datacenterIdentity.Name);
                }

                using (var dataReader = databaseAccessor.ExecuteReader(command))
                {
                    // Only the first row is mapped; the field order and the XML handling are the
                    // same as for the data center built in GetTenant.
                    if (dataReader.Read())
                    {
                        datacenter = new DataCenter();
                        datacenter.Identity = new DataCenterIdentity();
                        datacenter.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        datacenter.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        datacenter.LiveHostName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        datacenter.SystemSessionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        var additionalDeploymentsXml = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        if (!String.IsNullOrWhiteSpace(additionalDeploymentsXml))
                        {
                            datacenter.AdditionalDeployments = (AdditionalDeploymentCollection)XmlConverter.ConvertFromXml(additionalDeploymentsXml, typeof(AdditionalDeploymentCollection));
                        }
                    }
                    else
                    {
                        // The not-found user exception is thrown inside the try but is not a
                        // DbException, so it passes through the catch unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.DatacenterNotFound, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }

            return datacenter;
        }

        /// <summary>
        /// Loads every data center row with the same mapping as GetDataCenter.
        /// </summary>
        public DataCenterCollection GetDataCenters()
        {
            DataCenterCollection datacenters = null;

            try
            {
                var queryString = "SELECT ID, NAME, LIVE_HOST_NAME, SYSTEM_SESSION_ID, ADDITIONAL_DEPLOYMENTS_XML FROM DATA_CENTER";

                var databaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString);
                var command = databaseAccessor.GetSqlStringCommand(queryString);

                using (var dataReader = databaseAccessor.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        // The collection is created only when the first row is read, so an empty
                        // DATA_CENTER table makes the method return null instead of an empty
                        // collection.
                        if (datacenters == null)
                        {
                            datacenters = new DataCenterCollection();
                        }

                        var datacenter = new DataCenter();
                        datacenter.Identity = new DataCenterIdentity();
                        datacenter.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        datacenter.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        datacenter.LiveHostName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        datacenter.SystemSessionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        var additionalDeploymentsXml = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        if (!String.IsNullOrWhiteSpace(additionalDeploymentsXml))
                        {
                            datacenter.AdditionalDeployments = (AdditionalDeploymentCollection)XmlConverter.ConvertFromXml(additionalDeploymentsXml, typeof(AdditionalDeploymentCollection));
                        }

                        // Rows are added in the order the reader returns them; the query has no
                        // ORDER BY, so that order is not guaranteed.
                        datacenters.Add(datacenter);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurred, dbException);
            }

            // Callers must handle null here, as well as a collection with one or more data
            // centers.
            return datacenters;
        }

        #endregion Public Methods
    }
}
