/*
 * Reads and writes versioned SPA packages, their per-version access tokens, locks, one-time import
 * options and remote deployment server records in a SQL Server database, using parameterized
 * commands through DatabaseAccessor. Each save inserts a new package row for a new version, and
 * most reads pick the newest version of a package through a MAX(VERSION) subquery. Access tokens
 * are stored per package version. They are used to fill package listings and to work out a
 * resource's permission, either directly or through the groups it belongs to. Deployment server
 * passwords inside the settings XML are encrypted with the server id and a security key, and they
 * can be re-encrypted when the key changes. Database failures are generally wrapped as
 * DatabaseError system exceptions, while not-found, duplicate and lock conflicts become user
 * exceptions with their own error codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using Microsoft.Data.SqlClient;
using StringCollection = System.Collections.Specialized.StringCollection;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Holds no state of its own. Every method builds a fresh DatabaseAccessor from the inherited
    /// MainDBConnectionString, so the public methods carry nothing between calls. Several of them
    /// call private helpers in this class, such as token loading, the max-version lookup and the
    /// name lookup, and each helper runs its own separate queries.
    /// </summary>
    public class SpaPackageCommonRepository : BaseRepository, ISpaPackageRepository
    {
        #region Public Methods

        /// <summary>
        /// Updates the deloyment server.
        /// </summary>
        /// <param name="deploymentServer">The deployment server.</param>
        public void UpdateDeploymentServer(DeploymentServer deploymentServer)
        {
            // The server id must be present because it is both the WHERE key of the update and an
            // input to password encryption. A server with no id can only be created through
            // AddDeploymentServer, which generates one.
            ArgumentValidator.ValidateForNotNull("deploymentServer", deploymentServer);
            ArgumentValidator.ValidateForNotNull("deploymentServerIdentity", deploymentServer.ServerIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentServerId", deploymentServer.ServerIdentity.Id);
            // The key is read from the server repository on every call, whereas
            // AddDeploymentServer encrypts with GlobalSettings.SecurityKey.
            string securityKey = RepositoryFactory.CreateServerRepository().GetSecurityKey();
            // The settings entry at index 1 is treated as the password slot, and it is encrypted
            // only while its name is still "Password". Renaming it to "EncryptedPassword"
            // afterwards marks it as done. An object read back from the database already carries
            // that name, so saving it again does not encrypt the ciphertext a second time. The
            // passed object is changed in place.
            if (!string.IsNullOrEmpty(deploymentServer.DeployServerSettings[1].Value) && deploymentServer.DeployServerSettings[1].Name == "Password")
            {
               // Both the server id and the security key feed the encryption, so the same pair is
               // needed to decrypt the value. EncryptDeploymentServerPassword decrypts with the
               // same server id.
               deploymentServer.DeployServerSettings[1].Value = PasswordEncryption.Encrypt(deploymentServer.DeployServerSettings[1].Value, deploymentServer.ServerIdentity.Id, securityKey);
               deploymentServer.DeployServerSettings[1].Name = "EncryptedPassword";
            }
            try
            {
                // SERVER_NAME, SERVER_LOCATION and SETTINGS_XML are all replaced, while
                // SERVER_TYPE and IS_LOCAL keep their stored values.
                string updateDeployServersusql = "UPDATE KNOWN_SERVERS SET SERVER_NAME = @ServerName, SERVER_LOCATION = @ServerLocation, SETTINGS_XML= @SettingsXml where SERVER_ID = @ServerId";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommandUpdateServers = databaseAccessor.GetSqlStringCommand(updateDeployServersusql);
                // Ids are strings in the model and binary in the tables. Every id parameter in
                // this class therefore goes through BinaryConverter.ConvertStringToByte, and every
                // id column read back goes through ConvertByteToString.
                databaseAccessor.AddInParameter(databaseCommandUpdateServers, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentServer.ServerIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommandUpdateServers, "@ServerName", DbType.String, deploymentServer.ServerIdentity.Name);
                databaseAccessor.AddInParameter(databaseCommandUpdateServers, "@ServerLocation", DbType.String, deploymentServer.URL);
                // The whole settings collection, including the password entry encrypted just
                // above, is serialized to XML and replaces the stored SETTINGS_XML.
                databaseAccessor.AddInParameter(databaseCommandUpdateServers, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(deploymentServer.DeployServerSettings));
                int rowsUpdated = databaseAccessor.ExecuteNonQuery(databaseCommandUpdateServers);
            
                // Zero updated rows means no row has this SERVER_ID. The follow-up lookup falls
                // back to the server name when the id finds nothing, so a hit means the name
                // belongs to another server. When nothing matches, GetDeploymentServer itself
                // throws DeploymentServerNotFound before the next line runs.
                if (rowsUpdated <= 0)
                {
                    DeploymentServer existingServer = this.GetDeploymentServer(deploymentServer.ServerIdentity);
                    if (existingServer != null)
                    {
                        // The name must already be used :)
                        throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerNameNotUnique, null);
                    }
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                // A duplicate name or key reported by SQL Server during the update becomes the
                // same name-not-unique user error as above. Any other database failure becomes a
                // system DatabaseError.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer) || DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerNameNotUnique, dbException);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Encrypt Deploy server password with new security key.
        /// </summary>
        public void EncryptDeploymentServerPassword(string oldSecurityKey, string newSecurityKey)
        {
            // Re-encrypts stored deployment server secrets when the security key changes. Each
            // secret is decrypted with oldSecurityKey and encrypted again with newSecurityKey, and
            // the server id is the second input in both directions. Only newSecurityKey is checked
            // for emptiness.
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

                // GetDeploymentServerDetails loads only the id and settings XML of servers with
                // IS_LOCAL false and type LocalNetwork. That is enough here because only
                // SETTINGS_XML is written back below. Servers outside that filter are not touched.
                DeploymentServerCollection collection = this.GetDeploymentServerDetails();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                foreach (var deployment in collection)
                {
                    // Two setting names carry encrypted values, "EncryptedPassword" and
                    // "PasswordSecret". Both are handled the same way, and either one marks the
                    // server for a write. Missing or blank entries are skipped, so a server with
                    // neither entry is not updated.
                    bool updateRequired = false;
                    var passwordSetting = deployment.DeployServerSettings.Find(x => x.Name == "EncryptedPassword");
                    if (passwordSetting != null && !string.IsNullOrWhiteSpace(passwordSetting.Value))
                    { 
                        // The old key undoes the existing encryption. The plain value exists only
                        // in this local variable before it is encrypted again with the new key.
                        string password = PasswordEncryption.Decrypt(passwordSetting.Value, deployment.ServerIdentity.Id, oldSecurityKey);
                        passwordSetting.Value = PasswordEncryption.Encrypt(password, deployment.ServerIdentity.Id, newSecurityKey);
                         updateRequired = true;
                    }
                    passwordSetting = deployment.DeployServerSettings.Find(x => x.Name == "PasswordSecret");
                    if (passwordSetting != null && !string.IsNullOrWhiteSpace(passwordSetting.Value))
                    {
                        string password = PasswordEncryption.Decrypt(passwordSetting.Value, deployment.ServerIdentity.Id, oldSecurityKey);
                        passwordSetting.Value = PasswordEncryption.Encrypt(password, deployment.ServerIdentity.Id, newSecurityKey);
                        updateRequired = true;
                    }
                    // Only the settings column is rewritten, matched by SERVER_ID. Name and
                    // location are not part of this command, which is why the partly loaded
                    // objects from GetDeploymentServerDetails are sufficient.
                    if (updateRequired == true)
                    {
                        string sql = "UPDATE KNOWN_SERVERS SET SETTINGS_XML = @Settings WHERE SERVER_ID = @serverId";
                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                        databaseAccessor.AddInParameter(databaseCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(deployment.ServerIdentity.Id));
                        databaseAccessor.AddInParameter(databaseCommand, "@Settings", DbType.String, XmlConverter.ConvertToXml(deployment.DeployServerSettings));
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Validation and encryption errors are not DbException, so they pass through
                // unchanged; only database failures are wrapped here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }


        /// <summary>
        /// Get Package.
        /// </summary>
        /// <param name="packageIdentity">package ID</param> 
        /// <returns>SpaPackage</returns>
        public SpaPackage GetPackage(SpaPackageIdentity packageIdentity)
        {
            // Looks up one package version by id or, when the id is empty, by name. A Version of
            // zero or less selects the newest version, and a positive Version selects that exact
            // version. The supplied identity object becomes the result's identity and is
            // overwritten with the row's version, name and id.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            SpaPackage spaPackage = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // CATEGORY is inner-joined, so a package whose CATEGORY_ID has no CATEGORY row is
                // not returned. The order of this select list fixes the column indexes 0 to 11
                // read below.
                string sql = @"SELECT SPA_PACKAGE.[VERSION],SPA_PACKAGE.NAME,SPA_PACKAGE.[DESCRIPTION],SPA_PACKAGE.COMMENTS,SPA_PACKAGE.CATEGORY_ID,CATEGORY.NAME,SPA_PACKAGE.PACKAGE_DATA,
                               SPA_PACKAGE.LAST_MODIFIED_RESOURCE,SPA_PACKAGE.LAST_MODIFIED_DATE,SPA_PACKAGE.PACKAGE_ID, SPA_PACKAGE.LOCKED_BY, SPA_PACKAGE.PACKAGE_TYPE  FROM SPA_PACKAGE
                               INNER JOIN CATEGORY ON SPA_PACKAGE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                               WHERE ";
                // The WHERE clause is built in two parts: first the key column (id or name), then
                // the version filter. Example: Id empty, Name "Invoices" and Version 0 give NAME =
                // @PackageName AND VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE NAME =
                // @PackageName).
                if (string.IsNullOrEmpty(packageIdentity.Id))
                {
                    sql = sql + "SPA_PACKAGE.NAME = @PackageName";
                }
                else
                {
                    sql = sql + "SPA_PACKAGE.PACKAGE_ID = @PackageId";
                }
                string filterCriteria = string.Empty;
                if (packageIdentity.Version <= 0)
                {
                    if (string.IsNullOrEmpty(packageIdentity.Id))
                    {
                        // For a name lookup the MAX is taken over all rows with that name, so the
                        // newest version among any packages sharing the name is chosen.
                        filterCriteria = " AND SPA_PACKAGE.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE NAME = @PackageName)";
                    }
                    else
                    {
                        filterCriteria = " AND SPA_PACKAGE.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)";
                    }
                }
                else
                {
                    filterCriteria = " AND SPA_PACKAGE.VERSION = @Version";
                }

                sql += filterCriteria;

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                // The parameters mirror the branches above: exactly one of @PackageName or
                // @PackageId, plus @Version only when Version is positive. Every placeholder in
                // the SQL therefore has a value.
                if (string.IsNullOrEmpty(packageIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@PackageName", DbType.String, packageIdentity.Name);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                }
                if (packageIdentity.Version > 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, packageIdentity.Version);
                }

                // The using block disposes the reader even when the not-found exception below is
                // thrown from inside it.
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read. The query has no ORDER BY, so if a name lookup
                    // matches several rows, which one comes first is not fixed by the SQL.
                    if (reader.Read())
                    {
                        spaPackage = new SpaPackage();
                        // Because the caller's identity object is reused, the caller sees the
                        // resolved version, name and id after the call. Example: a call with
                        // Version 0 on a package whose newest row is version 4 leaves
                        // packageIdentity.Version at 4.
                        spaPackage.SpaPackageIdentity = packageIdentity;
                        spaPackage.SpaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        spaPackage.SpaPackageIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        spaPackage.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        spaPackage.Comments = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        spaPackage.CategoryIdentity = new CategoryIdentity();
                        spaPackage.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        spaPackage.CategoryIdentity.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // PACKAGE_DATA holds the XML-serialized SpaPackageData written by
                        // SavePackage. After deserializing, ExportTemplateSkins is forced to true
                        // whatever value was stored.
                        spaPackage.Data = (SpaPackageData)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(SpaPackageData));
                        spaPackage.Data.ProcessExportOption.ExportTemplateSkins = true;
                        spaPackage.LastModifiedResource = new ResourceIdentity();
                        spaPackage.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        spaPackage.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        spaPackage.SpaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(9));

                        // LOCKED_BY is nullable, and LockedBy stays unset for an unlocked package.
                        // This matches the DBNull that SavePackage writes when LockedBy is null.
                        if (!reader.IsDBNull(10))
                        {
                            spaPackage.LockedBy = new ResourceIdentity();
                            spaPackage.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(10));
                        }

                        // PACKAGE_TYPE is stored as a small integer and cast back to the
                        // SpaPackageType enum.
                        spaPackage.SpaPackageType = (SpaPackageType)Convert.ToInt16(reader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        // This must run after the version has been copied from the row. The token
                        // query matches VERSION exactly, so a caller's Version of 0 would
                        // otherwise find no version-bound tokens. It runs while this reader is
                        // still open and issues its own command.
                        spaPackage.ResourceAccessTokens = GetPackageResourceAccessTokens(packageIdentity);
                    }
                    else
                    {
                        // The error carries the requested name as its argument, and that name may
                        // be empty when the lookup was by id. Because it is not a DbException, the
                        // catch below does not rewrap it.
                        throw ExceptionHandler.CreateUserException(ErrorCode.PackageNotFoundByName, null, packageIdentity.Name);
                    }
                }
            } 
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackage;
        }

        /// <summary>
        /// Get Package Summary.
        /// </summary>
        /// <param name="packageIdentity">package ID</param> 
        /// <returns>SpaPackage</returns>
        public SpaPackageSummary GetPackageSummary(SpaPackageIdentity packageIdentity)
        {
            // Does the same lookup as GetPackage, but only by id and without reading PACKAGE_DATA
            // or PACKAGE_TYPE. The caller's identity object again receives the row's version and
            // name, and the lock holder and access tokens are still filled.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateForNotNull("packageIdentity.Id", packageIdentity.Id);

            SpaPackageSummary spaPackage = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // The column indexes 0 to 8 read below follow this select list.
                string sql = @"SELECT SPA_PACKAGE.[VERSION],SPA_PACKAGE.NAME,SPA_PACKAGE.[DESCRIPTION],SPA_PACKAGE.COMMENTS,SPA_PACKAGE.CATEGORY_ID,CATEGORY.NAME,
                               SPA_PACKAGE.LAST_MODIFIED_RESOURCE,SPA_PACKAGE.LAST_MODIFIED_DATE, SPA_PACKAGE.LOCKED_BY FROM SPA_PACKAGE
                               INNER JOIN CATEGORY ON SPA_PACKAGE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                               WHERE SPA_PACKAGE.PACKAGE_ID = @PackageId";
                string filterCriteria = string.Empty;
                // Version zero or less means the newest version, found with a MAX over this
                // package id. Otherwise the exact version is matched through @Version, which is
                // bound below only in that case.
                if (packageIdentity.Version <= 0)
                {
                    filterCriteria = " AND SPA_PACKAGE.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)";
                }
                else
                {
                    filterCriteria = " AND SPA_PACKAGE.VERSION = @Version";
                }

                sql += filterCriteria;

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));

                if (packageIdentity.Version > 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, packageIdentity.Version);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        spaPackage = new SpaPackageSummary();
                        spaPackage.SpaPackageIdentity = packageIdentity;
                        spaPackage.SpaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        spaPackage.SpaPackageIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        spaPackage.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        spaPackage.Comments = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        spaPackage.CategoryIdentity = new CategoryIdentity();
                        spaPackage.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        spaPackage.CategoryIdentity.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        spaPackage.LastModifiedResource = new ResourceIdentity();
                        spaPackage.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        spaPackage.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // Tokens are loaded for the identity whose Version was just set from the
                        // row, so a request for the newest version gets that version's tokens.
                        spaPackage.ResourceAccessTokens = GetPackageResourceAccessTokens(packageIdentity);

                        if (!reader.IsDBNull(8))
                        {
                            spaPackage.LockedBy = new ResourceIdentity();
                            spaPackage.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        }
                    }
                    else
                    {
                        // Unlike GetPackage, a missing package here is raised as a system
                        // exception rather than a user exception, and it carries no name argument.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.PackageNotFoundByName, null);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackage;
        }

        /// <summary>
        /// Check whether package locked or not.
        /// </summary>
        /// <param name="packageIdentity">package identity</param> 
        /// <returns>ResourceIitentity of the Resource</returns>
        public ResourceIdentity IsPackageLocked(SpaPackageIdentity packageIdentity)
        {
            // Reports who holds the lock on the newest version, and always returns an object. Its
            // Id is set when LOCKED_BY is non-null, and stays unset when the package is unlocked
            // or has no rows, so callers must test Id rather than the reference.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateForNotNull("packageIdentity ID", packageIdentity.Id);

            ResourceIdentity resourceIdentity = new ResourceIdentity();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // The MAX subquery ties the check to the newest version, so locks left on older
                // version rows are not reported.
                string sql = @"SELECT LOCKED_BY FROM SPA_PACKAGE WHERE 
							PACKAGE_ID = @PackageId
                            AND VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)
							AND LOCKED_BY IS NOT NULL ";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // The WHERE clause already limits the result to the newest version with a
                    // non-null lock, and the loop keeps the last row read.
                    while (reader.Read())
                    {
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Gets the list of packages.
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public SpaPackageSummaryCollection GetPackages(ResourceIdentity resourceIdentity, PackageFilter filter)
        {
            // Lists the newest version of each package the resource can see through category
            // access, sorted by name. The list can be narrowed by category, name text and package
            // type. Each entry also gets its access tokens and the resource's General permission.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", filter.CategoryIdentity.Id);

            SpaPackageSummaryCollection spaPackages = new SpaPackageSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // The derived table X pairs each PACKAGE_ID with its highest VERSION, and the join
                // keeps only rows at that version. Both AW_RESOURCE joins are outer, so a missing
                // modifier or lock holder still returns the package with a null name. DISTINCT
                // collapses the identical rows produced when CATEGORY_ACCESS matches both the
                // resource and one or more of its groups.
                string sql = @"SELECT DISTINCT SPA.PACKAGE_ID,SPA.[VERSION],SPA.NAME,SPA.[DESCRIPTION],SPA.COMMENTS,SPA.LAST_MODIFIED_RESOURCE,SPA.LAST_MODIFIED_DATE, R.RESOURCE_NAME, SPA.LOCKED_BY, LOCKEDRESOURCE.RESOURCE_NAME, CAST(SPA.[PACKAGE_DATA].query('(/SpaPackageData/CaptureSolutionIdentity/Id/text())') AS NVARCHAR(32)) AS SPA_PACKAGE_DATA,
                  SC_ITEM.STATUS, SPA.PACKAGE_TYPE
                                    FROM SPA_PACKAGE AS SPA
                                    LEFT OUTER JOIN AW_RESOURCE R ON R.RESOURCE_ID = SPA.LAST_MODIFIED_RESOURCE 
              LEFT OUTER JOIN AW_RESOURCE AS LOCKEDRESOURCE ON SPA.LOCKED_BY = LOCKEDRESOURCE.RESOURCE_ID 
                                    JOIN (SELECT PACKAGE_ID, Max(VERSION) AS MAXVERSION FROM SPA_PACKAGE GROUP BY PACKAGE_ID) X 
                                    ON X.PACKAGE_ID = SPA.PACKAGE_ID AND X.MAXVERSION = SPA.VERSION";

                // root records whether the category condition was left out, so the matching
                // @CategoryId parameter is skipped below. isSearch plays the same role for
                // @SearchText.
                bool root = true;
                bool isSearch = string.IsNullOrEmpty(filter.SearchText) ? false : true;

                // If folder id is "DF6F07856D1D47BBB68F35901162EAD1" then include the child folder items in the selection
                if (string.Compare(filter.CategoryIdentity.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    // The category condition is appended to the ON clause of the inner join with
                    // X, so it narrows the result just as a WHERE condition would. Any category id
                    // other than the fixed one, compared case-insensitively, restricts the list to
                    // that category; the fixed id adds no category condition.
                    sql = sql + " AND SPA.CATEGORY_ID = @CategoryId";
                    root = false;
                }

                if (isSearch)
                {
                    // The search value is wrapped in % on both sides below, giving a contains
                    // match. Any % or _ typed into SearchText also acts as a LIKE wildcard.
                    sql = sql + " AND SPA.NAME LIKE @SearchText";
                }

                // NotSet turns the type filter off; any other value restricts the list to that
                // PACKAGE_TYPE.
                if (filter.SpaPackageType != SpaPackageType.NotSet)
                {
                    sql += " AND SPA.PACKAGE_TYPE = @SpaPackageType";
                }

                // This join decides visibility. A package is returned only when its category has
                // an access row for the resource itself or for a group that lists the resource as
                // a member.
                sql += " JOIN CATEGORY_ACCESS CA ON SPA.CATEGORY_ID = CA.CATEGORY_ID AND (CA.RESOURCE_ID = @ResourceID OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))";

                sql += @"LEFT OUTER JOIN SOURCE_CONTROL_ITEM SC_ITEM ON SC_ITEM.ITEM_ID = SPA.PACKAGE_ID";

                sql += " ORDER BY SPA.NAME";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                if (!root)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(filter.CategoryIdentity.Id));
                }

                if (isSearch)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SearchText", DbType.String, "%" + filter.SearchText + "%");
                }

                if (filter.SpaPackageType != SpaPackageType.NotSet)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SpaPackageType", DbType.Int16, Convert.ToInt16(filter.SpaPackageType, CultureInfo.InvariantCulture));
                }

                // @ResourceID is always bound because the CATEGORY_ACCESS join always refers to
                // it, twice.
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        // Each summary carries the filter's CategoryIdentity rather than a
                        // category read from the row, so when no category condition was applied it
                        // holds the fixed id.
                        SpaPackageSummary package = new SpaPackageSummary();
                        package = new SpaPackageSummary();
                        package.SpaPackageIdentity = new SpaPackageIdentity();
                        package.SpaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        package.SpaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        package.SpaPackageIdentity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        package.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        package.Comments = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        package.CategoryIdentity = filter.CategoryIdentity;
                        package.LastModifiedResource = new ResourceIdentity();
                        package.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        package.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        // Null names from the outer join are replaced by the localized Unknown
                        // string rather than left empty.
                        if (reader.IsDBNull(7)) 
                        {
                            package.LastModifiedResource.Name = Strings.GetString(StringName.Unknown);
                        }
                        else
                        {
                            package.LastModifiedResource.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }

                        // LockedBy is created only for a locked package. Its name falls back to
                        // Unknown when the locking resource has no AW_RESOURCE row.
                        if (!reader.IsDBNull(8))
                        {
                            package.LockedBy = new ResourceIdentity();
                            package.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                            if (reader.IsDBNull(9))
                            {
                                package.LockedBy.Name = Strings.GetString(StringName.Unknown);
                            }
                            else
                            {
                                package.LockedBy.Name = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            }
                        }

                        // SOURCE_CONTROL_ITEM is outer-joined, so a package not under source
                        // control has a null status and SourceControlStatus keeps its default.
                        if (!reader.IsDBNull(11))
                        {
                            package.SourceControlStatus = (SourceControlItemStatus) Convert.ToInt16(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        }

                        package.ResourceAccessTokens = GetPackageResourceAccessTokens(package.SpaPackageIdentity);
                        package.PermissionType = GetAccessPermission(package.SpaPackageIdentity, resourceIdentity.Id, AccessType.General);
                        // The two lookups just above run for every row while this reader is open,
                        // so the number of queries grows with the number of packages returned. The
                        // permission is computed for the row's own version.
                        spaPackages.Add(package);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackages;
        }

        /// <summary>
        /// Gets the versions of a package visible to the resource.
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="packageId"></param>
        /// <returns></returns>
        public SpaPackageVersionCollection GetSpaPackageVersions(string resourceId, string packageId)
        {
            // Returns every version of one package for which the resource holds at least one
            // access token of any access type, directly or through a group it belongs to. Versions
            // without such a token are left out.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", packageId);

            SpaPackageVersionCollection result = new SpaPackageVersionCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // ACCESS_TOKEN is joined by a comma, with its conditions in the WHERE clause
                // matching token owner and version to the package row. DISTINCT keeps one row per
                // version when the resource reaches it through several tokens, for example one
                // direct and one group token. There is no ORDER BY, so the version order is
                // whatever the server returns.
                string sql = @"SELECT DISTINCT PKG.VERSION, PKG.NAME, AWR.RESOURCE_NAME AS LAST_MODIFY_RESOURCE_NAME, PKG.LAST_MODIFIED_DATE, PKG.COMMENTS
                                FROM SPA_PACKAGE PKG
                                LEFT OUTER JOIN AW_RESOURCE AWR ON PKG.LAST_MODIFIED_RESOURCE = AWR.RESOURCE_ID, ACCESS_TOKEN ACT 
                                WHERE PKG.PACKAGE_ID = @PackageId AND ACT.VERSION = PKG.VERSION  AND ACT.OWNER_ID = PKG.PACKAGE_ID 
                                    AND (ACT.RESOURCE_ID = @ResourceId OR ACT.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageId));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        SpaPackageVersion spaPackageVersion = new SpaPackageVersion();
                        spaPackageVersion.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Convert.ToString turns a DBNull resource name from the outer join into
                        // an empty string, so Trim is never called on null.
                        spaPackageVersion.LastModifiedByName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        spaPackageVersion.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        spaPackageVersion.Comments = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        result.Add(spaPackageVersion);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return result;
        }

        /// <summary>
        /// Gets the list of packages.
        /// </summary>
        /// <param name="packageIdentities"></param>
        /// <returns></returns>
        public SpaPackageSummaryCollection GetPackagesByIdentities(StringCollection packageIdentities)
        {
            // Fetches summaries for the newest version of each listed package id. Ids with no rows
            // are simply missing from the result, and description, comments and lock are not
            // filled.
            ArgumentValidator.ValidateForNotNull("packageIdentities", packageIdentities);

            SpaPackageSummaryCollection spaPackages = new SpaPackageSummaryCollection();
            // An empty list returns at once, which also keeps the SQL from ending in an empty IN
            // ().
            if (packageIdentities.Count == 0)
            {
                return spaPackages;
            }

            try
            {
                List<string> packageIdParameters = new List<string>();
                // One named parameter per id keeps the values out of the SQL text. Example: three
                // ids give @PackageId0,@PackageId1,@PackageId2, and the loop further down binds
                // packageIdentities[i] to @PackageId{i} in the same order.
                for (int index = 0; index < packageIdentities.Count; index++)
                {
                    packageIdParameters.Add("@PackageId" + index.ToString(CultureInfo.InvariantCulture));
                }
                string packageIds = string.Join(",", packageIdParameters);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // The correlated subquery keeps only each package's newest row. The LEFT JOIN
                // keeps packages whose category row is missing, and their category name then reads
                // as an empty string.
                string sql = @"SELECT DISTINCT SPA.PACKAGE_ID, SPA.[VERSION], SPA.NAME, SPA.LAST_MODIFIED_RESOURCE, SPA.LAST_MODIFIED_DATE, SPA.CATEGORY_ID, CATEGORY.NAME FROM SPA_PACKAGE AS SPA
                               LEFT JOIN CATEGORY ON CATEGORY.CATEGORY_ID = SPA.CATEGORY_ID
                               WHERE SPA.[VERSION] = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = SPA.PACKAGE_ID) AND SPA.PACKAGE_ID IN (" + packageIds + ")";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                for (int index = 0; index < packageIdentities.Count; index++)
                {
                    databaseAccessor.AddInParameter(databaseCommand, packageIdParameters[index], DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentities[index]));
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        SpaPackageSummary package = new SpaPackageSummary();
                        package = new SpaPackageSummary();
                        package.SpaPackageIdentity = new SpaPackageIdentity();
                        package.SpaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        package.SpaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        package.SpaPackageIdentity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        package.LastModifiedResource = new ResourceIdentity();
                        package.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        package.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        package.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        package.CategoryIdentity.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        spaPackages.Add(package);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackages;
        }

        // Get Import Package Options
        public SpaPackageImportOptions GetPackageImportOptions(string id)
        {
            // Reads a stored set of import options and then deletes that row, so a second call
            // with the same id finds nothing. In that case it returns the newly constructed
            // SpaPackageImportOptions.
            ArgumentValidator.ValidateForNotNull("id", id);
            SpaPackageImportOptions spaPackageImportOptions = new SpaPackageImportOptions();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = @"SELECT OPTIONS FROM PACKAGE_IMPORT_OPTIONS WHERE ID = @Id";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // If several rows shared the id, the last one read would win.
                    // SavePackageImportOptions generates each id as a new GUID.
                    while (reader.Read())
                    {
                        spaPackageImportOptions = (SpaPackageImportOptions)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(SpaPackageImportOptions));
                    }
                }

                // The variable starts as a new object, so this check is false only if
                // deserialization returned null. When no row was found the DELETE still runs and
                // removes nothing.
                if (spaPackageImportOptions != null)
                {
                    sql = @"DELETE FROM PACKAGE_IMPORT_OPTIONS WHERE ID=@Id";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                    databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackageImportOptions;
        }

        /// <summary>
        /// check if package exists
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        /// <returns></returns>
        public bool DoesPackageExist(SpaPackageIdentity spaPackageIdentity)
        {
            // Answers whether some other package already uses the name, by looking for any row in
            // any version with this NAME and a different PACKAGE_ID. Example: if package B's
            // version 2 was named "Claims", checking package A with Name "Claims" returns true,
            // while checking B itself returns false.
            ArgumentValidator.ValidateForNotNull("spaPackageIdentity", spaPackageIdentity);
             
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = @" Select PACKAGE_ID, NAME 
							    FROM SPA_PACKAGE
							    WHERE NAME = @Name AND PACKAGE_ID <> @Id";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, spaPackageIdentity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(spaPackageIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // One row is enough. The using block disposes the reader when the method
                    // returns from inside it.
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return false;
        }

        /// <summary>
        /// To get permission of the resource on spa package
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        /// <param name="resourceId"></param>
        /// <param name="accessType"></param>
        /// <returns></returns>
        public PermissionType GetAccessPermission(SpaPackageIdentity spaPackageIdentity, string resourceId, AccessType accessType)
        {
            // Works out one resource's permission on a package version for one access type. A
            // token held by the resource itself decides the result. Only when there is none does
            // the lowest PERMISSION_TYPE among the resource's groups apply, and with neither the
            // starting value is returned.
            ArgumentValidator.ValidateForNotNull("spaPackageIdentity", spaPackageIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("spaPackageIdentityId", spaPackageIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceId);

            // Deny is the default result. For the one fixed resource id below the default becomes
            // Allow, but a token found by either query still replaces it.
            PermissionType accessPermission = PermissionType.Deny;

            if (resourceId == "7DF43CCDF24611D2804B00104B71BD10")
            {
                accessPermission = PermissionType.Allow;
            }

            bool tokenFoundForResource = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = string.Empty;
                // Version 0 means the package's newest version. @Version is bound in both
                // branches, but this branch's SQL does not use it.
                if (spaPackageIdentity.Version == 0)
                {
                    // ACCESS_TOKEN rows are matched by OWNER_ID (the package id), version,
                    // resource and access type. This first query looks only at the resource's own
                    // tokens.
                    sql = @"SELECT PERMISSION_TYPE FROM ACCESS_TOKEN WHERE OWNER_ID = @PackageId
							   AND VERSION = (SELECT MAX(VERSION) 
										FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId) AND RESOURCE_ID = @ResourceId AND ACCESS_TYPE = @AccessType ";
                }
                else
                {
                    sql = @"SELECT PERMISSION_TYPE FROM ACCESS_TOKEN WHERE OWNER_ID = @PackageId
							   AND VERSION = @Version AND RESOURCE_ID = @ResourceId AND ACCESS_TYPE = @AccessType ";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(spaPackageIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, spaPackageIdentity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                // The AccessType enum is passed as the value of an Int16 parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.Int16, accessType);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first direct token row is used.
                    if (reader.Read())
                    {
                        tokenFoundForResource = true;
                        accessPermission = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // Group fallback: MIN picks the lowest numeric PermissionType among all groups
                // that list the resource as a member. Example: tokens holding 1 and 2 give the
                // enum value 1. With no group token, MIN returns a single NULL row, which the
                // IsDBNull check skips, leaving the default.
                if (!tokenFoundForResource)
                {
                    // Get minimum permission from the group.
                    if (spaPackageIdentity.Version == 0)
                    {
                        sql = @"SELECT  MIN(PERMISSION_TYPE) FROM ACCESS_TOKEN WHERE ACCESS_TYPE = @AccessType
				                AND OWNER_ID = @PackageId AND VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)
                                AND RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID 
                                FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)";
                    }
                    else
                    {
                        sql = @"SELECT  MIN(PERMISSION_TYPE) FROM ACCESS_TOKEN WHERE ACCESS_TYPE = @AccessType
				                AND OWNER_ID = @PackageId AND VERSION = @Version AND RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID 
                                FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)";
                    }
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                    databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(spaPackageIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, spaPackageIdentity.Version);
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.Int16, accessType);
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            accessPermission = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return accessPermission;
        }

        /// <summary>
        /// Gets the Package Identities for Packages in the specified category.
        /// </summary>
       /// <param name="packageArtifactFilter">PackageArtifactFilter</param>
        /// <param name="resource">Resource Identity</param>
        /// <returns></returns>
        public SpaPackageIdentityCollection GetPackageIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource)
        {
            // Returns the latest-version identity of each package matching the filter. When a
            // resource is given, results are limited to packages it holds a General-type token
            // on, directly or through a group.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            string categoryIdentities = null;
            string sql = null;
            List<string> categoryIdParameters = new List<string>();
            // Category placeholders are generated whenever categories are present, as
            // @CategoryId0, @CategoryId1 and so on, and bound in the same index order further
            // down.
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                for (int index = 0; index < packageArtifactFilter.Categories.Count; index++)
                {
                    categoryIdParameters.Add("@CategoryId" + index.ToString(CultureInfo.InvariantCulture));
                }
                categoryIdentities = string.Join(",", categoryIdParameters);
            }

            SpaPackageIdentityCollection spaPackages = new SpaPackageIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Each query text has a {0} slot after SPA_PACKAGE P, which is filled or emptied
                // below. UseCategoryFilter takes precedence, so when it is set the date condition
                // is not written into the SQL. One of the two flags must be true, since otherwise
                // sql is still null when it reaches string.Format.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    sql = @"SELECT P.PACKAGE_ID, P.NAME, P.VERSION FROM SPA_PACKAGE P{0} WHERE
                            P.CATEGORY_ID in ( " + categoryIdentities + ") AND P.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = P.PACKAGE_ID)";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdentities != null)
                {

                    sql = @"SELECT P.PACKAGE_ID, P.NAME, P.VERSION FROM SPA_PACKAGE P{0} WHERE
                            P.CATEGORY_ID in ( " + categoryIdentities + ") AND P.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = P.PACKAGE_ID) AND P.LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    // The end date is optional; without it there is no upper bound on
                    // LAST_MODIFIED_DATE.
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sql += " AND P.LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdentities == null)
                {

                    // With the date filter and no categories, packages in every category are
                    // considered.
                    sql = @"SELECT P.PACKAGE_ID, P.NAME, P.VERSION FROM SPA_PACKAGE P{0} WHERE
                            P.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = P.PACKAGE_ID) AND P.LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sql += " AND P.LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }

                // With a resource, ACCESS_TOKEN is put into the FROM list through the {0} slot and
                // joined on owner and version, limited to General tokens of the resource or its
                // groups. Without a resource, string.Format just removes the slot. Example: a
                // direct token and a group token on the same package give two rows for it.
                if (resource != null && !string.IsNullOrEmpty(resource.Id))
                {
                    sql = string.Format(CultureInfo.InvariantCulture, sql, ", ACCESS_TOKEN");
                    sql += @" AND P.VERSION = ACCESS_TOKEN.VERSION AND P.PACKAGE_ID = ACCESS_TOKEN.OWNER_ID 
                                AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND 
								(ACCESS_TOKEN.RESOURCE_ID = @ResourceID 
								OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
								GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))";
                }
                else
                {
                    sql = string.Format(CultureInfo.InvariantCulture, sql, string.Empty);
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                for (int index = 0; index < categoryIdParameters.Count; index++)
                {
                    databaseAccessor.AddInParameter(databaseCommand, categoryIdParameters[index], DbType.Binary, BinaryConverter.ConvertStringToByte(packageArtifactFilter.Categories[index]));
                }

                if (resource != null && !string.IsNullOrEmpty(resource.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.AccessType.General);
                }

                // The date parameters are bound whenever the date flag is set, even when
                // UseCategoryFilter kept the date condition out of the SQL text.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        SpaPackageIdentity spaPackageIdentity = new SpaPackageIdentity();
                        spaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        spaPackageIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        spaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);                
                        // AddUnique collapses the duplicate rows the token join can produce, so
                        // each package identity appears once.
                        spaPackages.AddUnique(spaPackageIdentity);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackages;
        }

        /// <summary>
        /// Gets the Unique Package Name from existing package names.
        /// </summary>
        /// <param name="spaPackageIdentity">Package Identity</param>
        /// <returns></returns>
        public string GetUniquePackageName(SpaPackageIdentity spaPackageIdentity)
        {
            // Returns the given name if no row in SPA_PACKAGE uses it. Otherwise it returns the
            // first candidate from StringHelper.GetDuplicateName, tried with counters 1, 2, 3 and
            // so on, that no row uses. The names of every version are loaded, so a name used only
            // by an older version still counts as taken.
            ArgumentValidator.ValidateForNotNull("spaPackageIdentity", spaPackageIdentity);

            string uniquePackageName = spaPackageIdentity.Name;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // There is no WHERE clause, so every row of every package is read.
                StringBuilder sql = new StringBuilder(@" SELECT NAME FROM SPA_PACKAGE");
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql.ToString());

                IList<string> packageNames = new List<string>();

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        packageNames.Add(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }
                
                short count = 1;                
                // List.Contains compares ordinally and case-sensitively, so a name that differs
                // only in letter case is not treated as taken here. Each candidate is built from
                // the original name, not from the previous candidate, with 40 passed through as
                // the third argument.
                while (packageNames.Contains(uniquePackageName))
                {
                    uniquePackageName = StringHelper.GetDuplicateName(spaPackageIdentity.Name, count++, 40);
                }

            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return uniquePackageName; 
        }

        /// <summary>
        /// Gets the details of the specified destination server.
        /// </summary>
        public DeploymentServer GetDeploymentServer(DeploymentServerIdentity deploymentServerIdentity)
        {
            // Finds a deployment server by id first and, when that finds nothing or no id was
            // given, by exact name. A hit fills a new DeploymentServer with the id, the trimmed
            // name and URL, and the settings when SETTINGS_XML is not null. No hit throws
            // DeploymentServerNotFound, so the method never returns null.
            ArgumentValidator.ValidateForNotNull("deploymentServerIdentity", deploymentServerIdentity);

            if (string.IsNullOrEmpty(deploymentServerIdentity.Id) && string.IsNullOrEmpty(deploymentServerIdentity.Name))
            {
                ArgumentValidator.ValidateForNotNull("deploymentServerIdentity.Id", deploymentServerIdentity.Id);
            }

            DeploymentServer deploymentServer = new DeploymentServer();
            string sql = string.Empty;
            bool serverFound = false;
            try
            {
                if (!string.IsNullOrEmpty(deploymentServerIdentity.Id))
                {
                    // Fields are read by index 0 to 3, the same way in both queries.
                    sql = @"SELECT SERVER_ID, SERVER_NAME, SERVER_LOCATION, SETTINGS_XML, SERVER_TYPE FROM KNOWN_SERVERS WHERE SERVER_ID = @ServerId";
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                    databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentServerIdentity.Id));
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        if (reader.Read())
                        {
                            serverFound = true;
                            deploymentServer.ServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            deploymentServer.ServerIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            deploymentServer.URL = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            // A null settings column leaves DeployServerSettings as the
                            // DeploymentServer constructor set it.
                            if (!reader.IsDBNull(3))
                            {
                                deploymentServer.DeployServerSettings = (DeployServerSettingCollection)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(DeployServerSettingCollection));
                            }
                        }
                    }
                }

                // The name query runs only when the id query found nothing. UpdateDeploymentServer
                // relies on this fallback to tell a name clash from a missing server.
                if (!serverFound && !string.IsNullOrEmpty(deploymentServerIdentity.Name))
                {
                    sql = @"SELECT SERVER_ID, SERVER_NAME, SERVER_LOCATION, SETTINGS_XML FROM KNOWN_SERVERS WHERE SERVER_NAME = @ServerName";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                    databaseAccessor.AddInParameter(databaseCommand, "@ServerName", DbType.String, deploymentServerIdentity.Name);
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        if (reader.Read())
                        {
                            serverFound = true;
                            deploymentServer.ServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            deploymentServer.ServerIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            deploymentServer.URL = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            if (!reader.IsDBNull(3))
                            {
                                deploymentServer.DeployServerSettings = (DeployServerSettingCollection)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(DeployServerSettingCollection));
                            }
                        }
                    }
                }

                // This user exception is not a DbException, so the catch below passes it through
                // unchanged.
                if (!serverFound)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return deploymentServer;
        }

        /// <summary>
        /// Gets the deployment servers.
        /// </summary>
        /// <returns></returns>
        public DeploymentServerIdentityCollection GetDeploymentServers()
        {
            // Returns identities only, with id and trimmed name, sorted by name, for servers with
            // IS_LOCAL false and SERVER_TYPE LocalNetwork. AddDeploymentServer writes those same
            // values, so every server added through this repository appears here.
            DeploymentServerIdentityCollection deploymentServers = new DeploymentServerIdentityCollection();

            try
            {
                string sql = @"SELECT SERVER_ID, SERVER_NAME FROM KNOWN_SERVERS WHERE IS_LOCAL = @IsLocal AND SERVER_TYPE = @ServerType
                               ORDER BY SERVER_NAME";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, ServerType.LocalNetwork);
                databaseAccessor.AddInParameter(databaseCommand, "@IsLocal", DbType.Int16, false);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        deploymentServers.Add(new DeploymentServerIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)), Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim() });
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return deploymentServers;
        }

        /// <summary>
        /// Loads the same set of servers as GetDeploymentServers but fills only the id and the
        /// deserialized settings; name and URL stay unset. EncryptDeploymentServerPassword uses
        /// this result and writes back only the settings column. A null SETTINGS_XML leaves the
        /// default settings object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public DeploymentServerCollection GetDeploymentServerDetails()
        {
            DeploymentServerCollection deploymentServers = new DeploymentServerCollection();

            try
            {
                string sql = @"SELECT SERVER_ID, SETTINGS_XML FROM KNOWN_SERVERS WHERE IS_LOCAL = @IsLocal AND SERVER_TYPE = @ServerType
                               ORDER BY SERVER_NAME";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, ServerType.LocalNetwork);
                databaseAccessor.AddInParameter(databaseCommand, "@IsLocal", DbType.Int16, false);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        DeploymentServer deploymentServer = new DeploymentServer();
                        deploymentServer.ServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                        if (!reader.IsDBNull(1))
                        {
                            var settingXml = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            deploymentServer.DeployServerSettings = (DeployServerSettingCollection)XmlConverter.ConvertFromXml(settingXml, typeof(DeployServerSettingCollection));
                        }

                        deploymentServers.Add(deploymentServer);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return deploymentServers;
        }

        /// <summary>
        /// Get SPA Package Identity by ID or name and version
        /// </summary>
        public SpaPackageIdentity GetPackageIdentity(SpaPackageIdentity packageIdentity)
        {
            // Resolves an identity by id or name with the same SQL rules as GetPackage, but reads
            // only id, name and version and leaves the argument untouched. No match raises
            // PackageNotFoundByName, more than one raises PackageAmbiguous, and exactly one is
            // returned as a new object.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            SpaPackageIdentityCollection spaPackageIdentityCollection = new SpaPackageIdentityCollection();
            SpaPackageIdentity spaPackageIdentity = null;

            try
            {
                string sql = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Example of an ambiguous result: two packages both named "Claims" whose newest
                // versions are both 3 give two rows for a name lookup with Version 0, because the
                // MAX is taken over the name.
                sql = "SELECT PACKAGE_ID, NAME, VERSION FROM SPA_PACKAGE WHERE ";

                if (string.IsNullOrEmpty(packageIdentity.Id))
                {
                    sql = sql + "SPA_PACKAGE.NAME = @PackageName";
                }
                else
                {
                    sql = sql + "SPA_PACKAGE.PACKAGE_ID = @PackageId";
                }

                string filterCriteria = string.Empty;
                if (packageIdentity.Version <= 0)
                {
                    if (string.IsNullOrEmpty(packageIdentity.Id))
                    {
                        filterCriteria = " AND SPA_PACKAGE.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE NAME = @PackageName)";
                    }
                    else
                    {
                        filterCriteria = " AND SPA_PACKAGE.VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)";
                    }
                }
                else
                {
                    filterCriteria = " AND SPA_PACKAGE.VERSION = @Version";
                }

                sql += filterCriteria;
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                if (string.IsNullOrEmpty(packageIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@PackageName", DbType.String, packageIdentity.Name);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                }

                if (packageIdentity.Version > 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, packageIdentity.Version);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Every matching row is read, so a name shared by several packages is detected.
                    while (reader.Read())
                    {
                        spaPackageIdentity = new SpaPackageIdentity();
                        spaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        spaPackageIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        spaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        spaPackageIdentityCollection.Add(spaPackageIdentity);
                    }
                    if (spaPackageIdentityCollection.Count == 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.PackageNotFoundByName, null);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            // This check runs outside the try, after the reader is closed. The not-found exception
            // above is thrown inside the try but is not a DbException, so neither error is
            // rewrapped.
            if (spaPackageIdentityCollection.Count > 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PackageAmbiguous, null);
            }
            return spaPackageIdentity;
        }

        /// <summary>
        /// Gets package working folder.
        /// </summary>
        public string GetPackageWorkingFolder(SpaPackageIdentity packageIdentity)
        {
            // Returns GitFolderName from the newest version's PACKAGE_DATA, or an empty string
            // when the package has no rows, and uses only the Id. SavePackage calls it on import
            // to carry over the folder name of the stored package.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            string workingFoldername = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = @"SELECT PACKAGE_DATA FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId AND VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId) ";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        var spaPackageData = (SpaPackageData)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(SpaPackageData));
                        workingFoldername = spaPackageData.GitFolderName;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return workingFoldername;
        }

        /// <summary>
        /// Gets the package identities to be deleted.
        /// </summary>
        /// <param name="numberToRetain">the number of package versions to retain</param>
        /// <returns></returns>
        public SpaPackageIdentityCollection GetPackagesToDelete(short numberToRetain)
        {
            // Picks packages of type Default that have more stored versions than numberToRetain,
            // filling only their ids. Example: with numberToRetain 3, a package with five versions
            // is returned and one with three is not. The query reads WITH (NOLOCK), so it can see
            // rows from writes not yet committed.
            SpaPackageIdentityCollection spaPackageIdentities = new SpaPackageIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = @"SELECT PACKAGE_ID FROM SPA_PACKAGE WITH (NOLOCK) WHERE PACKAGE_TYPE = @PackageType
                                GROUP BY PACKAGE_ID HAVING COUNT(PACKAGE_ID) > @NumberToRetain";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageType", DbType.Int16, Core.Model.Enumerations.SpaPackageType.Default);
                databaseAccessor.AddInParameter(databaseCommand, "@NumberToRetain", DbType.Int16, numberToRetain);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        SpaPackageIdentity spaPackageIdentity = new SpaPackageIdentity();
                        spaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        spaPackageIdentities.Add(spaPackageIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackageIdentities;
       }

        /// <summary>
        /// Gets the package to be deleted.
        /// </summary>
        /// <param name="packageId">Package identifier</param>
        /// <returns></returns>
        public SpaPackageIdentity GetPackageToDelete(string packageId)
        {
            // Computes the cut-off version for trimming old versions, taking the retention count N
            // from the global server settings rather than from a parameter. It takes the N + 1
            // newest versions, and their MIN is the oldest of them. Example: N = 3 and versions 1
            // to 5 give 5, 4, 3 and 2, so Version is 2. Passed to DeletePackage with
            // isSolutionRollback false, that identity removes versions 1 and 2 and keeps 3 to 5.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageId);
            SpaPackageIdentity spaPackageIdentity = new SpaPackageIdentity();
            spaPackageIdentity.Id = packageId;
            
            // This method has no try/catch, so database exceptions reach the caller without the
            // DatabaseError wrapping used elsewhere.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            string sql = @"SELECT MIN(VERSION) FROM SPA_PACKAGE WITH (NOLOCK) WHERE VERSION IN  
                             (SELECT TOP (@MaxToRetain + 1) VERSION FROM SPA_PACKAGE WITH (NOLOCK) WHERE PACKAGE_ID = @PackageId
                                ORDER BY VERSION DESC)";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageId));
            databaseAccessor.AddInParameter(databaseCommand, "@MaxToRetain", DbType.Int32, GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfPackageVersions);
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // MIN over no rows is NULL, so for an unknown package Version keeps its default
                // value.
                if (reader.Read() && !reader.IsDBNull(0))
                {
                    spaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }
            // The name comes from a second query against the newest version.
            spaPackageIdentity.Name = GetPackageName(packageId);

            return spaPackageIdentity;
        }

        /// <summary>
        /// Get package name for given packageID
        /// </summary>
        private string GetPackageName(string packageId)
        {
            // Returns the name on the package's newest version, or an empty string when no row
            // matches or the name is null.
            ArgumentValidator.ValidateForNotNull("packageId", packageId);
            string sql = string.Empty;
            string packageName = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                sql = @"SELECT NAME	FROM SPA_PACKAGE 
				WHERE PACKAGE_ID = @PackageID AND VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID=@PackageID)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageID", DbType.Binary, BinaryConverter.ConvertStringToByte(packageId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        packageName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return packageName;
        }

        /// <summary>
        /// Get Resource Access Token
        /// </summary>
        /// <returns></returns>
        private ResourceAccessCollection GetPackageResourceAccessTokens(SpaPackageIdentity spaPackageIdentity)
        {
            // Loads all access tokens stored for exactly this package id and version, with
            // resource names and types from AW_RESOURCE. The version must already be resolved. A
            // Version of 0 matches only tokens stored with version 0, such as the Email tokens
            // that AddPackageAccessTokens writes.
            ArgumentValidator.ValidateForNotNull("spaPackageIdentity", spaPackageIdentity);

            ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();
            string sql = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                sql = @"SELECT ACCESS_TYPE, ACCESS_TOKEN.RESOURCE_ID, PERMISSION_TYPE,RESOURCE_NAME, RESOURCE_TYPE
						FROM ACCESS_TOKEN LEFT OUTER JOIN AW_RESOURCE ON 
                        AW_RESOURCE.RESOURCE_ID = ACCESS_TOKEN.RESOURCE_ID
						WHERE OWNER_ID = @PackageId AND VERSION = @Version";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(spaPackageIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, spaPackageIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        ResourceAccess resourceAccess = new ResourceAccess();
                        resourceAccess.AccessType = (AccessType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resourceAccess.ResourceIdentity = new ResourceIdentity();
                        resourceAccess.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        resourceAccess.PermissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The outer join gives a null name and type for tokens whose resource row
                        // is gone. Those become the Unknown string and ResourceType.Unknown.
                        if (!reader.IsDBNull(3))
                        {
                            resourceAccess.ResourceIdentity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            resourceAccess.ResourceIdentity.Name = Strings.GetString(StringName.Unknown);
                        }

                        if (!reader.IsDBNull(4))
                        {
                            resourceAccess.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            resourceAccess.ResourceIdentity.ResourceType = ResourceType.Unknown;
                        }

                        resourceAccessCollection.Add(resourceAccess);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return resourceAccessCollection;
        }

        /// <summary>
        /// Delete package item
        /// </summary>
        /// <param name="packageIdentity">package Id and version</param>
        /// <param name="isSolutionRollback">whether only the given version is deleted</param>
        public void DeletePackage(SpaPackageIdentity packageIdentity, bool isSolutionRollback)
        {
            // Deletes package rows and their tokens by a version rule. Version 0 removes every
            // version, isSolutionRollback removes only the given version, and otherwise the given
            // version and all older ones go. Example: Version 4 without rollback deletes versions
            // 1 to 4 and keeps 5 and later. Only a full delete with Version 0 also removes the
            // source control item.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateForNotNull("packageIdentity.Id", packageIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = "DELETE FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId";

                // @Version is bound below only when a version clause is appended here, so the
                // placeholder and its parameter always appear together.
                if (packageIdentity.Version != 0)
                {
                    if (isSolutionRollback)
                    {
                        sql += " AND VERSION = @version";
                    }
                    else
                    {
                        sql += " AND VERSION  <= @Version";
                    }
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                
                if (packageIdentity.Version != 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, packageIdentity.Version);
                }

                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Tokens are removed after the package rows, with the same id, version and
                // rollback rule, through a separate command.
                DeletePackageAccessTokens(packageIdentity, isSolutionRollback);

                // Remove item from source control if it exists.
                if (packageIdentity.Version == 0)
                {
                    // The source control item is identified by the package id itself.
                    ISourceControlRepository sourceControlRepository = RepositoryFactory.CreateSourceControlRepository();
                    SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                    sourceControlItemIdentity.Id = packageIdentity.Id;
                    sourceControlRepository.DeleteItemFromSourceControl(sourceControlItemIdentity);
                }
            }
            catch (UserException resourceException)
            {
                // A UserException from the token or source control steps is reported as
                // PackageNotFoundByName, with the original as the inner exception. Only
                // SqlException, not every DbException, is mapped to DatabaseError here.
                throw ExceptionHandler.CreateUserException(ErrorCode.PackageNotFoundByName, resourceException);
            }
            catch (SqlException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlException);
            }
        }

        /// <summary>
        /// Delete package access tokens
        /// </summary>
        /// <param name="packageIdentity">package identity</param>
        /// <param name="isSolutionRollback">whether only the given version is deleted</param>
        private void DeletePackageAccessTokens(SpaPackageIdentity packageIdentity, bool isSolutionRollback)
        {
            // Applies DeletePackage's version rule to the ACCESS_TOKEN rows owned by the package.
            // Tokens stored with version 0 are removed by a full delete and match the <= rule, but
            // they do not match the rollback rule.
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = "DELETE FROM ACCESS_TOKEN WHERE OWNER_ID = @PackageId";
                if (packageIdentity.Version != 0)
                {
                    if (isSolutionRollback)
                    {
                        sql += " AND VERSION = @version";
                    }
                    else
                    {
                        sql += " AND VERSION  <= @Version";
                    }
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                if (packageIdentity.Version != 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, packageIdentity.Version);
                }

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (UserException resourceException)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PackageNotFoundByName, resourceException);
            }
            catch (SqlException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlException);
            }
        }

        /// <summary>
        /// Deletes the deloyment server.
        /// </summary>
        /// <param name="deploymentServerIdentity">The deloyment server identity.</param>
        public void DeleteDeploymentServer(DeploymentServerIdentity deploymentServerIdentity)
        {
            // Deletes one server row by id. Zero affected rows raises the user error
            // DeploymentServerNotFound, which is not a DbException and so is not rewrapped by the
            // catch.
            ArgumentValidator.ValidateForNotNull("deploymentServerIdentity", deploymentServerIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentServerId", deploymentServerIdentity.Id);

            try
            {
                string sql = "DELETE FROM KNOWN_SERVERS WHERE SERVER_ID = @ServerId";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentServerIdentity.Id));
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Saves the Package to the Repository.
        /// </summary>
        /// <param name="packageInfo">package information</param>
        /// <returns>package identity</returns>
        public SpaPackageIdentity SavePackage(SpaPackage packageInfo, ResourceIdentity resourceIdentity, bool isImport)
        {
            // Inserts a new SPA_PACKAGE row, then its access tokens, and returns the identity with
            // the id and version actually stored. The passed SpaPackage is changed in place: its
            // id may be filled, its version raised, its folder name set and its protected items
            // stamped with this server's id.
            ArgumentValidator.ValidateForNotNull("packageInfo", packageInfo);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            SpaPackageIdentity spaPackageIdentity = null;

            try
            {
                string sql = string.Empty;

                // A package without an id takes the package id linked to its capture solution or,
                // failing that, to its QuickApp. Only when neither of those ids is set is a new
                // GUID generated.
                if (string.IsNullOrEmpty(packageInfo.SpaPackageIdentity.Id))
                {
                    if (!string.IsNullOrEmpty(packageInfo.Data.CaptureSolutionIdentity.Id))
                    {
                        ICaptureSolutionRepository captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();
                        packageInfo.SpaPackageIdentity.Id = captureSolutionRepository.GetPackageId(packageInfo.Data.CaptureSolutionIdentity.Id);
                    }
                    else if (!string.IsNullOrEmpty(packageInfo.Data.QuickApp.Id))
                    {
                        IQuickAppRepository quickAppRepository = RepositoryFactory.CreateQuickAppRepository();
                        packageInfo.SpaPackageIdentity.Id = quickAppRepository.GetPackageId(packageInfo.Data.QuickApp.Id);
                    }
                    else
                    {
                        packageInfo.SpaPackageIdentity.Id = BinaryConverter.GenerateGuid();
                    }
                }

                // On import with no folder name, the name stored on the package's newest existing
                // version is reused. This must come after the id is resolved because the lookup is
                // by id, and it gives an empty string for a package not yet stored.
                if (isImport && string.IsNullOrEmpty(packageInfo.Data.GitFolderName))
                {
                    packageInfo.Data.GitFolderName = this.GetPackageWorkingFolder(packageInfo.SpaPackageIdentity);
                }

                // Every placeholder in this VALUES list is bound exactly once below, with DBNull
                // for description, comments and lock when they are absent.
                sql = @"INSERT INTO SPA_PACKAGE(PACKAGE_ID,[VERSION],NAME,DESCRIPTION,COMMENTS,CATEGORY_ID,PACKAGE_DATA,LAST_MODIFIED_RESOURCE,LAST_MODIFIED_DATE, LOCKED_BY, PACKAGE_TYPE)
                               VALUES(@PackageId, @Version, @Name, @Description, @Comments, @CategoryId, @PackageData, @LastModifiedResource, @LastModifiedDate, @LockedBy, @PackageType)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                // Imports keep the incoming version number. Otherwise Version 0 becomes the stored
                // maximum plus one, which is 1 for a new package because GetPackageMaxVersion
                // returns 0 then, and any other value is increased by one. Example: saving an edit
                // of version 3 inserts version 4.
                if (!isImport)
                {
                    if (packageInfo.SpaPackageIdentity.Version == 0)
                    {
                        packageInfo.SpaPackageIdentity.Version = this.GetPackageMaxVersion(packageInfo.SpaPackageIdentity) + 1;
                    }
                    else
                    {
                        packageInfo.SpaPackageIdentity.Version = packageInfo.SpaPackageIdentity.Version + 1;
                    }
                }

                // Update Server ID
                if (packageInfo.Data.ProtectedItemsData != null && packageInfo.Data.ProtectedItemsData.ProtectedItems != null)
                {
                    // Stamping happens before PackageData is serialized below, so the stored XML
                    // carries this server's id on each protected item.
                    foreach (ProtectedItem p in packageInfo.Data.ProtectedItemsData.ProtectedItems)
                    {
                        p.ServerId = GlobalSettings.ServerId;
                    }
                }

                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageInfo.SpaPackageIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, packageInfo.SpaPackageIdentity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, packageInfo.SpaPackageIdentity.Name);
                // An empty description or empty comments are stored as NULL rather than as empty
                // strings.
                if (!string.IsNullOrEmpty(packageInfo.Description))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String, packageInfo.Description);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String, DBNull.Value);
                }

                if (!string.IsNullOrEmpty(packageInfo.Comments))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Comments", DbType.String, packageInfo.Comments);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Comments", DbType.String, DBNull.Value);
                }

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageInfo.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@PackageData", DbType.String, XmlConverter.ConvertToXml(packageInfo.Data));
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedResource", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));


                // An import keeps the incoming modification time, while a normal save records the
                // current local time.
                if (isImport)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, packageInfo.LastModifiedDateTime);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                if (packageInfo.LockedBy != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(packageInfo.LockedBy.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LockedBy", DbType.Binary, DBNull.Value);
                }

                // The enum is passed as the value of an Int16 parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@PackageType", DbType.Int16, packageInfo.SpaPackageType);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
                spaPackageIdentity = packageInfo.SpaPackageIdentity;
                // Tokens are inserted after the package row, under the final id and version held
                // in spaPackageIdentity.
                AddPackageAccessTokens(spaPackageIdentity, packageInfo.ResourceAccessTokens);
            }
            catch (DbException dbException)
            {
                // A primary key or unique constraint violation on insert is reported to the user
                // as PackageNameNotUnique; other database errors become DatabaseError.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PackageNameNotUnique, dbException);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return spaPackageIdentity;
        }

        /// <summary>
        /// Saves the package import options to the Repository.
        /// </summary>
        /// <param name="spaPackageImportOptions">package import options</param>
        /// <returns>id of the saved options</returns>
        public string SavePackageImportOptions(SpaPackageImportOptions spaPackageImportOptions)
        {
            // Stores import options as XML under a newly generated GUID and returns that id, which
            // is the options row id and not a package id. GetPackageImportOptions reads that row
            // once and then deletes it.
            ArgumentValidator.ValidateForNotNull("spaPackageImportOptions", spaPackageImportOptions);
            string packageId = null;
            try
            {
                string sql = string.Empty;
                sql = @"insert into Package_import_options(ID, OPTIONS, LAST_MODIFIED_DATE)
                        values(@Id, @Options, @LastModifiedDate)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                packageId = BinaryConverter.GenerateGuid();
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(packageId));
                databaseAccessor.AddInParameter(databaseCommand, "@Options", DbType.String, XmlConverter.ConvertToXml(spaPackageImportOptions));
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return packageId;
        }

        /// <summary>
        /// Adds the deployment server.
        /// </summary>
        /// <param name="deploymentServer">The deployment server.</param>
        /// <returns></returns>
        public DeploymentServerIdentity AddDeploymentServer(DeploymentServer deploymentServer)
        {
            // Inserts a new remote server row and generates an id when none is given. The id must
            // exist before encryption because it is an input to Encrypt. Unlike
            // UpdateDeploymentServer, the entry at index 1 is encrypted whenever its value is
            // non-empty, whatever its name, and the key is GlobalSettings.SecurityKey.
            ArgumentValidator.ValidateForNotNull("deploymentServer", deploymentServer);
            ArgumentValidator.ValidateForNotNull("deploymentServerIdentity", deploymentServer.ServerIdentity);

            if (String.IsNullOrEmpty(deploymentServer.ServerIdentity.Id))
            {
                deploymentServer.ServerIdentity.Id = BinaryConverter.GenerateGuid();
            }
            if (!string.IsNullOrEmpty(deploymentServer.DeployServerSettings[1].Value))
            {
                deploymentServer.DeployServerSettings[1].Value = PasswordEncryption.Encrypt(deploymentServer.DeployServerSettings[1].Value, deploymentServer.ServerIdentity.Id, GlobalSettings.SecurityKey);
                deploymentServer.DeployServerSettings[1].Name = "EncryptedPassword";
            }
            try
            {
                string sql = @" INSERT INTO KNOWN_SERVERS 
                                    (SERVER_ID, SERVER_NAME, IS_LOCAL, SERVER_LOCATION, SETTINGS_XML, SEND_REPORTING_DATA, SERVER_TYPE)
			    		        VALUES 
                                    (@ServerId, @ServerName, @IsLocal, @ServerLocation, @SettingsXml, @SendReportingData, @ServerType)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentServer.ServerIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ServerName", DbType.String, deploymentServer.ServerIdentity.Name);
                // IS_LOCAL false and SERVER_TYPE LocalNetwork are the values GetDeploymentServers
                // and GetDeploymentServerDetails filter on, so the new server shows up in both.
                databaseAccessor.AddInParameter(databaseCommand, "@IsLocal", DbType.Int16, false);
                databaseAccessor.AddInParameter(databaseCommand, "@ServerLocation", DbType.String, deploymentServer.URL);
                databaseAccessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, (short)ServerType.LocalNetwork);
                // Null settings are stored as SQL NULL.
                if (deploymentServer.DeployServerSettings != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(deploymentServer.DeployServerSettings));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, DBNull.Value);
                }

                databaseAccessor.AddInParameter(databaseCommand, "@SendReportingData", DbType.Int16, 0);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                // A duplicate key or name is reported to the user as
                // DeploymentServerNameNotUnique.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer) || DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerNameNotUnique, dbException);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return deploymentServer.ServerIdentity;
        }

        /// <summary>
        /// Get Package Max Version
        /// </summary>
        private double GetPackageMaxVersion(SpaPackageIdentity packageIdentity)
        {
            // Returns the highest stored version for the id, or 0 when the package has no rows,
            // since MAX then gives NULL. SavePackage adds 1 to it to number a new version.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            double version = 0;
            try
            {
                string sql = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                sql = @"SELECT MAX(VERSION) FROM SPA_PACKAGE 
								WHERE PACKAGE_ID = @PackageId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return version;
        }

        /// <summary>
        /// Add Package Access Tokens
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        /// <param name="resourceAccessTokens"></param>
        private void AddPackageAccessTokens(SpaPackageIdentity spaPackageIdentity, ResourceAccessCollection resourceAccessTokens)
        {
            // Inserts one ACCESS_TOKEN row per entry, stamped with the package id and this
            // server's id; an empty collection inserts nothing. Tokens other than Email are tied
            // to the package version, so each saved version gets its own token rows.
            ArgumentValidator.ValidateForNotNull("spaPackageIdentity", spaPackageIdentity);
            ArgumentValidator.ValidateForNotNull("resourceAccessTokens", resourceAccessTokens);

            try
            {
                // The server id is fetched once before the loop and used for every row.
                string serverId = RepositoryFactory.CreateServerRepository().GetServerId();
                string sql = @"INSERT INTO ACCESS_TOKEN 
                                    (OWNER_ID, ACCESS_TYPE, VERSION, RESOURCE_ID, SERVER_ID, PERMISSION_TYPE)
			    		           VALUES 
                                    (@PackageId, @AccessType, @Version, @ResourceId, @ServerId, @PermissionType)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                foreach (ResourceAccess resourceAccess in resourceAccessTokens)
                {
                    // A new command per token keeps each insert's parameters separate.
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                    databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(spaPackageIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.Int16, (short)resourceAccess.AccessType);

                    if (resourceAccess.AccessType == AccessType.Email)
                    {
                        // Email is identified only by access type, since we are allowing only one email resource and one permission type is associated with it.
                        databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, 0);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, spaPackageIdentity.Version);
                    }

                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceAccess.ResourceIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));
                    databaseAccessor.AddInParameter(databaseCommand, "@PermissionType", DbType.Int16, (short)resourceAccess.PermissionType);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Lock Package
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <param name="resourceIdentity"></param>
        public void LockPackage(SpaPackageIdentity packageIdentity, ResourceIdentity resourceIdentity)
        {
            // Locks the newest version for the resource with one conditional UPDATE, so the lock
            // test and the write happen in a single statement. It succeeds when the row is
            // unlocked or already locked by the same resource, so locking twice does not fail.
            // Zero updated rows means another resource holds the lock or the package has no rows,
            // and raises PackageByAnotherLocked.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("PackageId", packageIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = @"UPDATE SPA_PACKAGE SET LOCKED_BY = @ResourceId WHERE PACKAGE_ID = @PackageId 
							AND VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)
							AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PackageByAnotherLocked, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Unlock Package
        /// </summary>
        /// <param name="packageIdentity"></param>
        public void UnlockPackage(SpaPackageIdentity packageIdentity, ResourceIdentity resourceIdentity)
        {
            // Clears the lock on the newest version when it is unlocked or held by this resource.
            // An already unlocked package still counts as one updated row, so no error is raised.
            // Zero updated rows means another resource holds the lock or the package has no rows,
            // and raises PackageNotLocked.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("PackageId", packageIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = @"UPDATE SPA_PACKAGE SET LOCKED_BY = NULL WHERE PACKAGE_ID = @PackageId
							AND VERSION = (SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)
							AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PackageNotLocked, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Unlock Package by force
        /// </summary>
        /// <param name="packageIdentity"></param>
        public void UnlockPackageByForce(SpaPackageIdentity packageIdentity)
        {
            // Clears the lock on the newest version whoever holds it. Zero updated rows happens
            // only when the package has no rows at all, and is reported as a system exception with
            // PackageNotLockedByForce.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sql = @"UPDATE SPA_PACKAGE SET LOCKED_BY = NULL 
							WHERE PACKAGE_ID = @PackageId AND VERSION = 
							(SELECT MAX(VERSION) FROM SPA_PACKAGE WHERE PACKAGE_ID = @PackageId)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(packageIdentity.Id));

                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.PackageNotLockedByForce, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }
        #endregion
    }
}
