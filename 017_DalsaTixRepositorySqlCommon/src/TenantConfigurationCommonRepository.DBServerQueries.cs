/*
 * Reads tenant, tenant database server, user logon and email lookup data from the master tenant
 * database for TenantConfigurationCommonRepository. Each method opens its own DatabaseAccessor on
 * MasterTenantDBConnectionString against SQL Server and builds a SQL text command, binding any
 * inputs as parameters. It then maps reader columns by position into model objects, so no state is
 * shared between calls and they can run in any order. Binary key columns are turned into strings
 * with BinaryConverter when read, and string ids are turned back into bytes when bound. Only
 * DbException is translated, into a system exception with ErrorCode.DBGenericError; conversion
 * errors and user exceptions raised inside the try reach the caller unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region namespaces

    using System;
    using System.Data.Common;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Tenants;
    #endregion

    public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
    {
        /// <summary>
        /// Gets the user summary. Used for logging on to tenants.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        public UserSummary GetUserSummary(UserIdentity userIdentity)
        {
            // A null identity is rejected before any connection is made; only its UserId is used
            // for the lookup.
            ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                string sql = @"SELECT AW_RESOURCE.RESOURCE_ID, RESOURCE_NAME, PASSWORD, IS_LOCKED_OUT, LOCKED_OUT_DATETIME, FAILED_LOGON_ATTEMPTS FROM AW_RESOURCE, 
                             NT_RESOURCE WHERE AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID AND NT_RESOURCE.NT_NAME = @NTNAME";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                // The NT name is upper-cased with the invariant culture, so the bound value does
                // not depend on the current thread culture, and NT_NAME is compared against that
                // upper-case form.
                accessor.AddInParameter(cmd, "@NTNAME", DbType.String, userIdentity.UserId.ToString().ToUpper(CultureInfo.InvariantCulture));

                // Stays null when no row matches, which is what the caller receives for an unknown
                // NT name.
                UserSummary userSummary = null;
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    // Every row replaces userSummary with a new object, so if the join yields more
                    // than one row only the last one is returned.
                    while (reader.Read())
                    {
                        userSummary = new UserSummary();
                        // When RESOURCE_ID is NULL the summary is still returned, but only with
                        // default values and without ResourceIdentity or UserIdentityWithPassword
                        // objects.
                        if (!reader.IsDBNull(0))
                        {
                            userSummary.ResourceIdentity = new ResourceIdentity();
                            userSummary.UserIdentityWithPassword = new UserIdentityWithPassword();
                            // RESOURCE_ID is cast to a byte array and turned into its string form;
                            // the cast throws for a non-binary value.
                            userSummary.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            // Name and password are trimmed, which strips trailing padding from
                            // fixed-width columns; a NULL converts to an empty string.
                            userSummary.ResourceIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            userSummary.UserIdentityWithPassword.Password = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            // A NULL in IS_LOCKED_OUT makes Convert.ToBoolean throw
                            // InvalidCastException, which is not a DbException and so passes the
                            // catch without being wrapped.
                            userSummary.IsLockedOut = Convert.ToBoolean(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            // LOCKED_OUT_DATETIME is optional, so LockedOutDateTime keeps its
                            // default when the column is NULL.
                            if (reader.GetColumnValue(4) != System.DBNull.Value)
                            {
                                userSummary.LockedOutDateTime = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            }
                            // Converted to Int16, so a stored count above 32767 raises
                            // OverflowException.
                            userSummary.FailedLogonAttempts = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                    }
                }
                return userSummary;
            }
            catch (DbException ex)
            {
                // Database failures are rethrown as a system exception that carries the original
                // DbException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }
        }

        /// <summary>
        /// Gets the DBServers passwords.
        /// </summary>
        /// <returns></returns>
        public TenantDBServerCollection GetDBServersPasswords()
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);

                // Only the id and the two password columns are read; name, creator logins, tenant
                // count and server type stay at their TenantDBServer defaults.
                string sql = @"SELECT ID, DB_CREATOR_PASSWORD, LOGIN_CREATOR_PASSWORD FROM TENANT_DB_SERVER";
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);

                // Created before the query, so a table with no rows yields an empty collection
                // rather than null.
                TenantDBServerCollection dbServerCollection = new TenantDBServerCollection();
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        TenantDBServer dbServer = new TenantDBServer();
                        // The Id is set directly on TenantServerIdentity, so this relies on a new
                        // TenantDBServer already holding that identity object.
                        dbServer.TenantServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        dbServer.DBCreatorPassword = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        dbServer.LoginCreatorPassword = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        dbServerCollection.Add(dbServer);
                    }
                }
                return dbServerCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }
        }

        /// <summary>
        /// Gets the tenant database servers.
        /// </summary>
        /// <returns></returns>
        public TenantDBServerCollection GetTenantDatabaseServers()
        {
            // Starts null and is only created on the first row, so callers get null, not an empty
            // collection, when TENANT_DB_SERVER has no rows.
            TenantDBServerCollection dbServers = null;
            try
            {
                // The column order here fixes the ordinals 0 to 8 used below; adding or reordering
                // columns means updating every GetColumnValue index to match.
                string sql = @"SELECT ID, NAME, NO_OF_TENANTS, AZURE_DB_SERVER, DB_CREATOR, DB_CREATOR_PASSWORD, LOGIN_CREATOR, LOGIN_CREATOR_PASSWORD, DB_SERVER_TYPE
                                FROM TENANT_DB_SERVER";
                
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        if (dbServers == null)
                        {
                            dbServers = new TenantDBServerCollection();
                        }
                        TenantDBServer dbServer = new TenantDBServer();
                        dbServer.TenantServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        dbServer.TenantServerIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // NO_OF_TENANTS is the stored column value; GetNoOfTenantsForDBServer
                        // instead counts TENANT rows at query time.
                        dbServer.NoOfTenants = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        dbServer.AzureDBServer = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        dbServer.DBCreator = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        dbServer.DBCreatorPassword = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        dbServer.LoginCreator = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        dbServer.LoginCreatorPassword = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // DB_SERVER_TYPE is read as Int16 and cast to DatabaseServerType, and a C#
                        // enum cast does not check that the number names a defined member.
                        dbServer.DatabaseServerType = (DatabaseServerType)Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        dbServers.Add(dbServer);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }
            return dbServers;
        }

        /// <summary>
        /// Gets the DB server.
        /// </summary>
        /// <param name="tenantServerIdentity">The tenant server identity.</param>
        /// <returns></returns>
        public TenantDBServer GetDBServer(TenantDBServerIdentity tenantServerIdentity)
        {
            // The identity must not be null, and either its Id or its Name must be set for the
            // lookup to find anything.
            ArgumentValidator.ValidateForNotNull("tenantServerIdentity", tenantServerIdentity);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                StringBuilder cmdText = new StringBuilder();
                cmdText.Append(@"SELECT ID, NAME, NO_OF_TENANTS, AZURE_DB_SERVER, DB_CREATOR, DB_CREATOR_PASSWORD, LOGIN_CREATOR, LOGIN_CREATOR_PASSWORD, DB_SERVER_TYPE
                                FROM TENANT_DB_SERVER ");

                // A non-empty Id takes priority and Name is ignored; the query matches on NAME
                // only when Id is null or empty.
                if (!string.IsNullOrEmpty(tenantServerIdentity.Id))
                {
                    cmdText.Append(" WHERE ID = @ServerID ");
                }
                else
                {
                    cmdText.Append(" WHERE NAME = @ServerName ");
                }

                DatabaseCommand cmd = accessor.GetSqlStringCommand(cmdText.ToString());
                // Repeats the same test as the WHERE choice, so the bound parameter matches the
                // placeholder in the text; both tests must be changed together.
                if (!string.IsNullOrEmpty(tenantServerIdentity.Id))
                {
                    // The string Id is converted back to bytes so it can be compared with the
                    // binary ID column.
                    accessor.AddInParameter(cmd, "@ServerID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantServerIdentity.Id));
                }
                else
                {
                    accessor.AddInParameter(cmd, "@ServerName", DbType.String, tenantServerIdentity.Name);
                }

                TenantDBServer tenantServer = null;
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    // Only the first matching row is read; any further rows are ignored.
                    if (reader.Read())
                    {
                        tenantServer = new TenantDBServer();
                        tenantServer.TenantServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        tenantServer.TenantServerIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tenantServer.NoOfTenants = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        tenantServer.AzureDBServer = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        tenantServer.DBCreator = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        tenantServer.DBCreatorPassword = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        tenantServer.LoginCreator = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        tenantServer.LoginCreatorPassword = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        tenantServer.DatabaseServerType = (DatabaseServerType)Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // No match raises a TenantServerNotFound user exception; it is not a
                        // DbException, so it reaches the caller as is, and the method therefore
                        // never returns null.
                        throw ExceptionHandler.CreateUserException(ErrorCode.TenantServerNotFound, null);
                    }
                }
                return tenantServer;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }
        }

        /// <summary>
        /// Gets the no of tenants for DB server.
        /// </summary>
        /// <param name="tenantServerIdentity">The tenant server identity.</param>
        /// <returns></returns>
        public int GetNoOfTenantsForDBServer(TenantDBServerIdentity tenantServerIdentity)
        {
            // Only the Id is used here; unlike GetDBServer there is no fallback to Name.
            ArgumentValidator.ValidateForNotNull("tenantServerIdentity", tenantServerIdentity);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT COUNT(ID) FROM TENANT WHERE DB_SERVER_ID = @ServerID";
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(cmd, "@ServerID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantServerIdentity.Id));
                // COUNT returns a single row even when nothing matches, so a server with no
                // tenants yields 0.
                return Convert.ToInt32(accessor.ExecuteScalar(cmd), CultureInfo.InvariantCulture);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }
        }

        /// <summary>
        /// Retrieves the Number of Tenants hosted for a particular data center.
        /// </summary>
        /// <param name="datacenterIdentity">The datacenterIdentity.</param>
        /// <returns>Number of Tenants hosted for the specified data center</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "OK")]
        public int GetNoOfTenantsForDataCenter(DataCenterIdentity datacenterIdentity)
        {
            ArgumentValidator.ValidateForNotNull("datacenterIdentity", datacenterIdentity);
            int NoOfTenants = 0;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT COUNT(ID) FROM TENANT WHERE DATA_CENTER_ID = @DATA_CENTER_ID";
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(cmd, "@DATA_CENTER_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(datacenterIdentity.Id));
                // Counts TENANT rows whose DATA_CENTER_ID equals the converted Id; with no matches
                // COUNT still returns a row holding 0.
                NoOfTenants = Convert.ToInt32(accessor.ExecuteScalar(cmd), CultureInfo.InvariantCulture);

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }

            return NoOfTenants;
        }

        /// <summary>
        /// Retrieves the Number of Tenants currently using given storage account
        /// </summary>
        /// <param name="storageAccountIdentity">The storageAccountIdentity.</param>
        /// <returns>Number of Tenants hosted for the specified storageAccount</returns>
        public int GetNoOfTenantsForStorageAccount(StorageAccountIdentity storageAccountIdentity)
        {
            ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);
           
            int NoOfTenants = 0;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT COUNT(ID) FROM TENANT WHERE STORAGE_ACCOUNT_ID = @STORAGE_ACCOUNT_ID";
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                // Tenants with a NULL STORAGE_ACCOUNT_ID are never counted, because NULL does not
                // compare equal to the parameter.
                accessor.AddInParameter(cmd, "@STORAGE_ACCOUNT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(storageAccountIdentity.Id));
                
                NoOfTenants = Convert.ToInt32(accessor.ExecuteScalar(cmd), CultureInfo.InvariantCulture);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }

            return NoOfTenants;
        }

        /// <summary>
        /// Checks whether a tenant already exists
        /// </summary>
        /// <param name="tenantIdentity">tenant identity</param>
        /// <returns>true if a tenant already exists</returns>
        public bool DoesTenantExists(TenantIdentity tenantIdentity)
        {
            // Both the identity and its Code must be present, and an empty Code is rejected before
            // the query runs.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Code", tenantIdentity.Code);

            bool exists = false;

            // Matches on CODE only; the tenant Id plays no part in the check.
            string sqlCmd = @"SELECT CODE FROM TENANT WHERE CODE = @TenantCode";
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlCmd);

                accessor.AddInParameter(cmd, "@TenantCode", DbType.String, tenantIdentity.Code);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    // Existence depends only on whether at least one row comes back; the number of
                    // rows does not matter.
                    if (reader.Read())
                    {
                        exists = true;
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }

            return exists;
        }

        /// <summary>
        /// Reports whether the address falls under any domain listed in EMAIL_DOMAIN_BLACKLIST,
        /// using one SQL LIKE test per stored domain.
        /// </summary>
        public bool DoesEmailExistsInBlackList(string emailAddress)
        {
            // Only null is rejected; an empty string still runs the query.
            ArgumentValidator.ValidateForNotNull("emailAddress", emailAddress);
           
            bool exists = false;

            // Each stored DOMAIN_NAME becomes the tail of a LIKE pattern. A name that already
            // starts with '@' or '.' gets only a '%' prefix, while any other name gets '%[.@]', so
            // the address must end with the name preceded by '@' or '.'. For a stored name D, an
            // address ending in '@D', or in '.D' under a subdomain, matches, while one ending in
            // 'xD' does not. Any '%' or '_' inside DOMAIN_NAME also acts as a wildcard.
            string sqlCmd = @"SELECT * FROM EMAIL_DOMAIN_BLACKLIST WHERE @EmailAddress LIKE CASE WHEN LEFT(DOMAIN_NAME, 1) IN ('@', '.') THEN '%' ELSE '%[.@]' END + DOMAIN_NAME";
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlCmd);
                accessor.AddInParameter(cmd, "@EmailAddress", DbType.String, emailAddress);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    // One matching domain is enough to report true.
                    if (reader.Read())
                    {
                        exists = true;
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }

            return exists;
        }

        /// <summary>
        /// Reports whether any tenant's stored data already holds exactly this email address.
        /// </summary>
        public bool DoesEmailRegisteredWithTenant(string emailAddress)
        {
            ArgumentValidator.ValidateForNotNull("emailAddress", emailAddress);
           
            bool exists = false;

            // Reads the first EmailAddress element under the TenantData root of DATA_XML. Tenants
            // without that element give NULL and so never match, and no wildcard matching is done.
            string sqlCmd = @"SELECT ID FROM TENANT WHERE DATA_XML.value('(/TenantData/EmailAddress)[1]', 'NVARCHAR(MAX)') =  @EmailAddress";
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlCmd);
                accessor.AddInParameter(cmd, "@EmailAddress", DbType.String, emailAddress);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        exists = true;
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }

            return exists;
        }

        /// <summary>
        /// Get all Tenant Database Servers
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        public TenantDBServerIdentityCollection GetTenantDBServers()
        {
            TenantDBServerIdentityCollection tenantDBServers = null;

            try
            {
                // Created inside the try before querying, so a table with no rows gives an empty
                // collection, not null.
                tenantDBServers = new TenantDBServerIdentityCollection();
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                // Rows are sorted by NAME in the database and added in that order.
                string sql = @"SELECT ID, NAME FROM TENANT_DB_SERVER ORDER BY NAME";
                
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        TenantDBServerIdentity tenantDbServer = new TenantDBServerIdentity();
                        tenantDbServer.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        tenantDbServer.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tenantDBServers.Add(tenantDbServer);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }

            return tenantDBServers;
        }

        /// <summary>
        /// Get all Tenants
        /// </summary>
        /// <returns></returns>
        public TenantCollection GetTenants()
        {
            TenantCollection tenants = null;

            try
            {
                // Created before the query, so an empty TENANT table gives an empty collection.
                tenants = new TenantCollection();
                DatabaseAccessor accessor = new DatabaseAccessor(this.MasterTenantDBConnectionString, DatabaseType.SqlServer);
                // The two INNER JOINs drop any tenant whose DB_SERVER_ID or DATA_CENTER_ID has no
                // matching row, so such tenants are absent from the result. Column positions 0 to
                // 15 below follow this select list exactly.
                string sql = @"SELECT TENANT.ID, CODE, DATE_STARTED, DESCRIPTION, LAST_MODIFIED_DATE, LAST_MODIFIED_USER,
                               LIVE_STATUS, DB_SERVER_ID, TENANT_DB_SERVER.NAME, EXPIRY_DATE, DATA_XML,
                               DATA_CENTER.ID, DATA_CENTER.NAME, DATA_CENTER.LIVE_HOST_NAME, DATA_CENTER.SYSTEM_SESSION_ID, DATA_CENTER.ADDITIONAL_DEPLOYMENTS_XML
                               FROM TENANT 
                               INNER JOIN TENANT_DB_SERVER ON TENANT_DB_SERVER.ID = TENANT.DB_SERVER_ID
                               INNER JOIN DATA_CENTER ON DATA_CENTER.ID = TENANT.DATA_CENTER_ID
                               LEFT OUTER JOIN STORAGE_ACCOUNT ON STORAGE_ACCOUNT.ID = TENANT.STORAGE_ACCOUNT_ID ORDER BY CODE";
                             
                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        Tenant tenant = new Tenant();
                        // TENANT.ID, DB_SERVER_ID, DATA_CENTER.ID and SYSTEM_SESSION_ID are cast
                        // straight to byte arrays, so each must be non-NULL binary or the cast
                        // throws.
                        tenant.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        tenant.Identity.Code = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // DATE_STARTED and EXPIRY_DATE are optional and keep their defaults when
                        // NULL, whereas LAST_MODIFIED_DATE is converted without a check and must
                        // be present.
                        if (!reader.IsDBNull(2))
                        {
                            tenant.DateStarted = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        tenant.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        tenant.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        tenant.LastModifiedUser = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        //build tenant status
                        TenantStatuses tenantStatuses = new TenantStatuses();
                        // LIVE_STATUS is read as Int16 and cast to TenantStatus without checking
                        // that the value names a defined member.
                        tenantStatuses.LiveStatus = (TenantStatus)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        tenant.TenantDBServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        tenant.TenantDBServerIdentity.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(9))
                        {
                            tenant.ExpiryDate = Convert.ToDateTime(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        }

                        string tenantDataXmlString = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        // TenantData is rebuilt by deserialising DATA_XML, and the lines below
                        // read its AdditionalEnvironments, so the conversion must yield a
                        // TenantData instance.
                        tenant.TenantData = (TenantData)XmlConverter.ConvertFromXml(tenantDataXmlString, typeof(TenantData));

                        // Status entries are built only when the tenant has at least one
                        // additional environment; otherwise AdditionalEnvironmentStatuses keeps
                        // whatever a new TenantStatuses holds.
                        if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                        {
                            AdditionalEnvironmentStatusCollection additionalEnvironmentStatuses = new AdditionalEnvironmentStatusCollection();
                            foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
                            {
                                // One status entry is added per environment, in the same order,
                                // copying its identity, status, upgrade status and associated
                                // deployment name.
                                AdditionalEnvironmentStatus additionalEnvironmentStatus = new AdditionalEnvironmentStatus();
                                additionalEnvironmentStatus.EnvironmentIdentity = environment.EnvironmentIdentity;
                                additionalEnvironmentStatus.Status = environment.Status;
                                additionalEnvironmentStatus.UpgradeStatus = environment.UpgradeStatus;
                                additionalEnvironmentStatus.AssociatedDeploymentName = environment.AssociatedDeploymentName;
                                additionalEnvironmentStatuses.Add(additionalEnvironmentStatus);
                            }
                            tenantStatuses.AdditionalEnvironmentStatuses = additionalEnvironmentStatuses;
                        }
                        
                        // Assigned once the environment statuses are filled in, so every tenant
                        // carries a TenantStatuses with LiveStatus set.
                        tenant.TenantStatuses = tenantStatuses;

                        //build data center
                        DataCenter dataCenter = new DataCenter();
                        // A new DataCenterIdentity is created here, whereas the tenant and server
                        // identities are filled in on objects the model already holds.
                        dataCenter.Identity = new DataCenterIdentity();
                        dataCenter.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(11));
                        dataCenter.Identity.Name = Convert.ToString(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        dataCenter.LiveHostName = Convert.ToString(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        dataCenter.SystemSessionId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(14));

                        string additionalDeploymentsXML = Convert.ToString(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
                        // A NULL ADDITIONAL_DEPLOYMENTS_XML converts to an empty string and is
                        // skipped, which leaves AdditionalDeployments at its default.
                        if (!string.IsNullOrWhiteSpace(additionalDeploymentsXML))
                        {
                            dataCenter.AdditionalDeployments = (AdditionalDeploymentCollection)XmlConverter.ConvertFromXml(additionalDeploymentsXML, typeof(AdditionalDeploymentCollection));
                        }
                        tenant.DataCenter = dataCenter;

                        tenants.Add(tenant);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBGenericError, ex);
            }

            return tenants;
        }
   }
}
