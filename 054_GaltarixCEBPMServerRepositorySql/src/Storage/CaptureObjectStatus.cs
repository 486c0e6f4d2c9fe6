/*
 * Answers status questions about capture objects in the main database: whether an id or version
 * exists, whether a name is taken in a category, who holds the lock, whether an object is shared,
 * and which versions a user may see. Public methods such as GetVersions, GetLatestVersion and
 * GetVersionSummaryCollection check access first and then call the matching FromDatabase method,
 * turning an empty result into an ItemNotFound user exception. IsAccessAllowed joins category
 * access, group membership and access tokens, and reads user GUIDs from binary columns through
 * GetUserGuid. Every query opens its own DatabaseAccessor, and each DbException is rethrown as a
 * DatabaseQueryFailed system exception.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// Holds no state of its own; each call reads straight from the database through the connection
    /// string inherited from BaseRepository.
    /// </summary>
    internal class CaptureObjectStatus : BaseRepository, ICaptureObjectStatus, IDatabaseService
    {
        /// <summary>
        /// A version of 0 means "no version" and returns false without querying, while a negative
        /// version such as -1.0 leaves out the version filter and asks whether any version of the
        /// id exists.
        /// </summary>
        public bool Exists(string id, double version)
        {
            if (string.IsNullOrEmpty(id) || Compare.VersionsAreEqual(0.0, version))
            {
                return false;
            }

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                string getExistsCmdString = @"SELECT
                                    VERSION
                                FROM
                                    CAPTURE_OBJECT
                                WHERE
                                    ID = @Id";
                // Only a positive version narrows the match to one row; with -1.0 the query
                // matches every version of the id.
                if (version > 0.0)
                {
                    getExistsCmdString += " AND VERSION = @Version";
                }

                DatabaseCommand checkCmd = accessor.GetSqlStringCommand(getExistsCmdString);
                checkCmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                accessor.AddInParameter(checkCmd, "@Id", System.Data.DbType.Binary, id.ConvertStringToByte());
                // Bound in every case; the SQL only refers to it when the version clause was
                // appended above.
                accessor.AddInParameter(checkCmd, "@Version", System.Data.DbType.Decimal, version);
                using (var reader = accessor.ExecuteReader(checkCmd))
                {
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }

            return false;
        }

        /// <summary>
        /// Counts rows of the given type in the same category that have this name but a different
        /// id, so renaming an object to its own current name is not reported as a clash.
        /// </summary>
        public bool NameExists(ProjectIdentity groupIdentity, string categoryId, GroupType groupType)
        {
            // An empty name is reported as already existing, without any query, so it can never
            // pass as a free name.
            if (string.IsNullOrEmpty(groupIdentity.Name))
            {
                return true;
            }

            ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);
            bool exists = false;
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                string getIsUsedCmdString = @"SELECT COUNT(NAME)
                                FROM CAPTURE_OBJECT
                                WHERE
                                    [ID] != @GroupId
                                    AND [CATEGORY_ID] = @Category
                                    AND [NAME] = @Name ";
                var builder = new StringBuilder(getIsUsedCmdString);

                // The type constraint limits the clash check to objects of the same GroupType, so
                // a name used by another type does not count.
                builder.Append(ObjectTypeConstraintClause.GetConstraints(groupType));
                DatabaseCommand checkNameCmd = accessor.GetSqlStringCommand(builder.ToString());
                checkNameCmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                ObjectTypeConstraintClause.AddInParameters(accessor, checkNameCmd);
                accessor.AddInParameter(checkNameCmd, "@GroupId", System.Data.DbType.Binary, groupIdentity.Id.ConvertStringToByte());
                accessor.AddInParameter(checkNameCmd, "@Category", System.Data.DbType.Binary, categoryId.ConvertStringToByte());
                accessor.AddInParameter(checkNameCmd, "@Name", System.Data.DbType.String, groupIdentity.Name);
                using (var reader = accessor.ExecuteReader(checkNameCmd))
                {
                    // COUNT always returns one row; the name exists when that count is above zero.
                    if (reader.Read() && Convert.ToInt16(reader.GetColumnValue(0)) > 0)
                    {
                        exists = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }

            return exists;
        }

        /// <summary>
        /// A null identity skips the access check and also removes the category filter in
        /// GetVersionsFromDatabase, so every version is returned.
        /// </summary>
        public VersionCollection GetVersions(ResourceIdentity resourceIdentity, string id)
        {
            if (resourceIdentity != null && !IsAccessAllowed(resourceIdentity, id))
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.AccessDenied);
            }

            // An identity that passed the access check still has its versions filtered by category
            // access in the query.
            VersionCollection versions = GetVersionsFromDatabase(resourceIdentity, id);

            if (versions.Any())
            {
                return versions;
            }

            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ItemNotFound);
        }

        /// <summary>
        /// GetLatestVersionFromDatabase signals a missing object with NaN, which becomes an
        /// ItemNotFound user exception here.
        /// </summary>
        public double GetLatestVersion(string id)
        {
            double latestVersion = GetLatestVersionFromDatabase(id);

            if (!double.IsNaN(latestVersion))
            {
                return latestVersion;
            }

            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ItemNotFound);
        }

        /// <summary>
        /// Returns a null identity and module 0 when the object is unknown or its newest version is
        /// not locked.
        /// </summary>
        public (ResourceIdentity resourceIdentity, TransConfModule transConfModule) GetLockedBy(string id)
        {
            ResourceIdentity resourceIdentity = null;
            TransConfModule lockedMyModule = 0;

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                var builder = new StringBuilder(@" SELECT

                                        LOCKED_BY_USER
                                        , LOCKED_BY_MODULE
                                    
                                   FROM CAPTURE_OBJECT

                                   WHERE
                                        ID = @GroupId 
                                        AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @GroupId)");

                DatabaseCommand checkAccessLevelCmd = accessor.GetSqlStringCommand(builder.ToString());
                checkAccessLevelCmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                accessor.AddInParameter(checkAccessLevelCmd, "@GroupId", System.Data.DbType.Binary, id.ConvertStringToByte());

                using (var reader = accessor.ExecuteReader(checkAccessLevelCmd))
                {
                    // Only the user column is checked for NULL; the module is read only when a
                    // user is present, since both are set together by the locker.
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        resourceIdentity = new ResourceIdentity
                        {
                            Id = ((byte[])reader.GetColumnValue(0)).ConvertByteToString(),
                        };
                        // The stored value is read as a short and cast to TransConfModule,
                        // matching the Int16 parameter used when the lock is written.
                        lockedMyModule = (TransConfModule)(short)reader.GetColumnValue(1);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }

            return (resourceIdentity, lockedMyModule);
        }

        /// <summary>
        /// Works like GetVersions but returns date, modifier and comments for each version, with
        /// the same access and ItemNotFound rules.
        /// </summary>
        public VersionSummaryCollection GetVersionSummaryCollection(ResourceIdentity resourceIdentity, string id)
        {
            if (resourceIdentity != null && !IsAccessAllowed(resourceIdentity, id))
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.AccessDenied);
            }

            VersionSummaryCollection versions = GetVersionSummaryCollectionFromDatabase(resourceIdentity, id);

            if (versions.Any())
            {
                return versions;
            }

            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ItemNotFound);
        }

        /// <summary>
        /// Same check as the public overload, with the existence flag dropped.
        /// </summary>
        private bool IsAccessAllowed(ResourceIdentity resourceIdentity, string id)
        {
            return IsAccessAllowed(resourceIdentity, id, out _);
        }

        /// <summary>
        /// Grants access when an access token of type 0 for the newest version belongs to the user,
        /// or to a group the user is in, and a row's category access or group member column matches
        /// the user's GUID with PERMISSION_TYPE passing Conditions.HasAccess. objectExists becomes
        /// true only when the query returns a row, and a row needs a matching token, so false here
        /// does not by itself prove the object is missing.
        /// </summary>
        public bool IsAccessAllowed(ResourceIdentity resourceIdentity, string id, out bool objectExists)
        {
            objectExists = false;

            // A missing identity (the system's own call) grants access outright and only checks
            // existence; an id that is empty or not a GUID is refused.
            if (resourceIdentity == null || !Guid.TryParse(resourceIdentity.Id, out Guid userGuid))
            {
                objectExists = Exists(id, -1.0);
                return resourceIdentity == null;
            }

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                // The WHERE conditions on AT turn the LEFT JOIN to ACCESS_TOKEN into a match that
                // only keeps rows that have a token, and the category and group joins can produce
                // one row for each matching pair of category resource and group member.
                var builder = new StringBuilder(@"SELECT CA.[RESOURCE_ID], GM.[MEMBER_RESOURCE_ID], CO.[ID], CO.[VERSION], CO.[NAME], CO.[CATEGORY_ID], AT.[PERMISSION_TYPE]
                                                FROM CAPTURE_OBJECT CO
                                                LEFT JOIN CATEGORY_ACCESS CA
                                                    ON CO.[CATEGORY_ID] = CA.[CATEGORY_ID]
                                                LEFT JOIN GROUP_MEMBERS GM
                                                    ON CA.[RESOURCE_ID] = GM.[GROUP_RESOURCE_ID]
                                                LEFT JOIN ACCESS_TOKEN AT
                                                    ON CO.[ID] = AT.[OWNER_ID]
                                                WHERE
                                                        ID = @GroupId
                                                    AND CO.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @GroupId)
                                                    AND CO.ID = AT.OWNER_ID
                                                    AND CO.VERSION = AT.VERSION 
                                                    AND AT.ACCESS_TYPE = @AccessType
                                                    AND (AT.RESOURCE_ID = @ResourceID OR AT.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))");

                DatabaseCommand checkAccessLevelCmd = accessor.GetSqlStringCommand(builder.ToString());
                checkAccessLevelCmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                accessor.AddInParameter(checkAccessLevelCmd, "@GroupId", System.Data.DbType.Binary, id.ConvertStringToByte());
                accessor.AddInParameter(checkAccessLevelCmd, "@ResourceID", System.Data.DbType.Binary, resourceIdentity.Id.ConvertStringToByte());
                // The access type is fixed at 0, so only tokens of that type can grant access
                // here.
                accessor.AddInParameter(checkAccessLevelCmd, "@AccessType", System.Data.DbType.Int16, (short)0);

                using (var reader = accessor.ExecuteReader(checkAccessLevelCmd))
                {
                    // Rows are checked one by one and the first one that grants access ends the
                    // loop with true; the rest are not read.
                    while (reader.Read())
                    {
                        objectExists = true;
                        // Column 0 matches when the category grants access to the user directly,
                        // and column 1 when it grants access to a group the user belongs to;
                        // GetUserGuid returns Guid.Empty for NULL columns.
                        if (userGuid.Equals(GetUserGuid(reader, 0)) || userGuid.Equals(GetUserGuid(reader, 1)))
                        {
                            // Column 6 is AT.PERMISSION_TYPE from the select list.
                            if (Conditions.HasAccess(reader, 6))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }

            // Reached when no row matched both the user GUID test and the permission test, or when
            // there were no rows.
            return false;
        }

        /// <summary>
        /// Reports true only when the newest version's OBJECT_TYPE reads as 0; an empty id or an
        /// unknown object gives false.
        /// </summary>
        public bool IsGroupShared(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                string getGroupCategoryCmdString = @"     SELECT
                                        OBJECT_TYPE
                                    FROM
                                        CAPTURE_OBJECT
                                    WHERE
                                        ID = @GroupId 
                                        AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @GroupId)
                                        ";

                DatabaseCommand getGroupCategoryCmd = accessor.GetSqlStringCommand(getGroupCategoryCmdString);
                getGroupCategoryCmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                accessor.AddInParameter(getGroupCategoryCmd, "@GroupId", System.Data.DbType.Binary, id.ConvertStringToByte());
                using (var reader = accessor.ExecuteReader(getGroupCategoryCmd))
                {
                    if (reader.Read())
                    {
                        // The column value is converted through Convert.ToInt16, so any numeric
                        // column type compares the same way against 0.
                        return Convert.ToInt16(reader.GetColumnValue(0)) == 0;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }

            // No row for the id means the object is reported as not shared rather than raising an
            // error.
            return false;
        }

        /// <summary>
        /// Returns the distinct version numbers of the id, which may be an empty collection.
        /// Callers such as GetVersions decide whether empty is an error.
        /// </summary>
        public VersionCollection GetVersionsFromDatabase(ResourceIdentity resourceIdentity, string id)
        {
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                var builder = new StringBuilder(@"SELECT DISTINCT(CO.[VERSION]) FROM CAPTURE_OBJECT CO");
                builder.Append(@" LEFT JOIN
                                    CATEGORY_ACCESS
                                ON 
                                      CO.[CATEGORY_ID] = CATEGORY_ACCESS.[CATEGORY_ID] ");
                builder.Append(@" WHERE
                                    CO.[ID] = @GroupId ");

                // The category-access filter applies only for an identity with a non-empty id;
                // otherwise every version of the object is listed.
                if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    builder.Append(@" AND (
                                               CATEGORY_ACCESS.[RESOURCE_ID] = @ResourceID
                                            OR CATEGORY_ACCESS.[RESOURCE_ID] IN (SELECT [GROUP_RESOURCE_ID] FROM GROUP_MEMBERS WHERE [MEMBER_RESOURCE_ID] = @ResourceID)
                                           )");
                }

                DatabaseCommand cmd = accessor.GetSqlStringCommand(builder.ToString());
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                accessor.AddInParameter(cmd, "@GroupId", System.Data.DbType.Binary, id.ConvertStringToByte());
                // This repeats the condition above so that @ResourceID is bound only when the SQL
                // refers to it.
                if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    accessor.AddInParameter(cmd, "@ResourceID", System.Data.DbType.Binary, resourceIdentity.Id.ConvertStringToByte());
                }

                using (var reader = accessor.ExecuteReader(cmd))
                {
                    var fileVersionCollection = new VersionCollection();
                    while (reader.Read())
                    {
                        // Versions are read with the invariant culture, so the decimal column
                        // converts the same way whatever the server's locale.
                        fileVersionCollection.Add(Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }

                    return fileVersionCollection;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }
        }

        /// <summary>
        /// Returns NaN, not an exception, when the id has no rows; GetLatestVersion turns that into
        /// ItemNotFound.
        /// </summary>
        public double GetLatestVersionFromDatabase(string id)
        {
            try
            {
                // NaN marks "not found" because any real version read from the table is a number.
                double latestVersion = double.NaN;

                var accessor = new DatabaseAccessor(MainDBConnectionString);
                var builder = new StringBuilder(@"SELECT [VERSION] FROM CAPTURE_OBJECT");

                builder.Append(@" WHERE
                                    [ID] = @GroupId 
                                        AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @GroupId)
                                    ");

                DatabaseCommand cmd = accessor.GetSqlStringCommand(builder.ToString());
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                accessor.AddInParameter(cmd, "@GroupId", System.Data.DbType.Binary, id.ConvertStringToByte());

                using (var reader = accessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        latestVersion = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }

                    return latestVersion;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }
        }

        /// <summary>
        /// Builds one VersionSummary per result row, using the same optional category-access filter
        /// as GetVersionsFromDatabase.
        /// </summary>
        public VersionSummaryCollection GetVersionSummaryCollectionFromDatabase(ResourceIdentity resourceIdentity, string id)
        {
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                var builder = new StringBuilder(@"SELECT 
                                                    DISTINCT(CO.[VERSION])
                                                    , CO.[LAST_MODIFIED_DATE] 
                                                    , CO.[LAST_MODIFIED_USER]
                                                    , LastModified.[RESOURCE_NAME] As LastModifiedName
                                                    , CO.[COMMENTS]
                                                FROM CAPTURE_OBJECT CO");
                // The AW_RESOURCE join is a LEFT JOIN, so a version whose last modifier has no
                // resource row is still listed, with an empty name.
                builder.Append(@" LEFT JOIN
                                    CATEGORY_ACCESS
                                ON 
                                      CO.[CATEGORY_ID] = CATEGORY_ACCESS.[CATEGORY_ID] 
                                LEFT JOIN  AW_RESOURCE LastModified ON LastModified.RESOURCE_ID = CO.LAST_MODIFIED_USER");
                builder.Append(@" WHERE
                                    CO.[ID] = @GroupId ");

                if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    builder.Append(@" AND (
                                               CATEGORY_ACCESS.[RESOURCE_ID] = @ResourceID
                                            OR CATEGORY_ACCESS.[RESOURCE_ID] IN (SELECT [GROUP_RESOURCE_ID] FROM GROUP_MEMBERS WHERE [MEMBER_RESOURCE_ID] = @ResourceID)
                                           )");
                }

                DatabaseCommand cmd = accessor.GetSqlStringCommand(builder.ToString());
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                accessor.AddInParameter(cmd, "@GroupId", System.Data.DbType.Binary, id.ConvertStringToByte());
                if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    accessor.AddInParameter(cmd, "@ResourceID", System.Data.DbType.Binary, resourceIdentity.Id.ConvertStringToByte());
                }

                using (var reader = accessor.ExecuteReader(cmd))
                {
                    var fileVersionSummaryCollection = new VersionSummaryCollection();
                    while (reader.Read())
                    {
                        // LAST_MODIFIED_USER is cast to byte[] without a NULL check, while the
                        // modifier name and comments become empty strings when NULL.
                        fileVersionSummaryCollection.Add(new VersionSummary
                        {
                            Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture),
                            LastModifiedDate = (DateTime)reader.GetColumnValue(1),
                            LastModifiedBy = new ResourceIdentity
                            {
                                Id = ((byte[])reader.GetColumnValue(2)).ConvertByteToString(),
                                Name = reader.IsDBNull(3) ? string.Empty : (string)reader.GetColumnValue(3),
                            },
                            Comments = reader.IsDBNull(4) ? string.Empty : (string)reader.GetColumnValue(4),
                        });
                    }

                    return fileVersionSummaryCollection;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseQueryFailed, ex);
            }
        }

        /// <summary>
        /// Returns Guid.Empty when the binary column is NULL or its converted string does not parse
        /// as a GUID, so such rows cannot match a user GUID that parsed successfully.
        /// </summary>
        public Guid GetUserGuid(DatabaseReader reader, int column)
        {
            if (!reader.IsDBNull(column) && Guid.TryParse(((byte[])reader.GetColumnValue(column)).ConvertByteToString(), out Guid userGuid))
            {
                return userGuid;
            }

            return Guid.Empty;
        }
    }
}
