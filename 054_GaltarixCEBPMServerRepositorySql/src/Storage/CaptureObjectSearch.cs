/*
 * Reads capture-object metadata from the main database through DatabaseAccessor and turns the rows
 * into CaptureObjectSummary values. Each public method builds its SQL text first, creates a
 * command from it, sets the configured command timeout, binds parameters and then reads rows. A
 * DbException is rethrown as a system exception with ErrorCode.DatabaseAccessError; other
 * exceptions, such as cast or XML errors raised while reading rows, pass through unchanged.
 * GetSummaryCollection assembles a filtered search from many optional clauses, several methods
 * look up a single group by ID or name, and two methods pick released groups or versions beyond a
 * retention count. Object-type filtering comes from ObjectTypeConstraintClause, and its clause
 * text and its parameters must both be added to the same command.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Capture.Projects;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
    using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;

    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Utilities;

    using Strings = Agility.Common.Strings;
    using StringName = Agility.Common.StringName;

    /// <summary>
    /// Contains methods for querying information about transactioning and 
    /// configuration items stored in the database.
    /// </summary>
    internal class CaptureObjectSearch :
        BaseRepository,
        Interfaces.ICaptureObjectSearch
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// Get the summaries of each group that meet the specified criteria.
        /// </summary>
        /// <param name="groupType">Whether transaction or configuration is being filtered</param>
        /// <param name="filter">Search criteria</param>
        /// <returns>The summaries of each found item</returns>
        public Collection<CaptureObjectSummary> GetSummaryCollection(GroupType groupType, GeneralFilter filter)
        {
            Log.LogInfo(
                "Search {0}s by: Category: {1}, Resource: {2}, Status: {3}, Name: {4}, FromDate: {5}, ToDate: {6}",
                groupType,
                filter.Category == null ? "<none>" : filter.Category.Id,
                filter.Resource == null ? "<none>" : filter.Resource.Id,
                filter.UseStatus ? filter.Status.ToString() : "<none>",
                string.IsNullOrEmpty(filter.Name) ? "<none>" : filter.Name,
                filter.LastModifiedMinimum.HasValue ? filter.LastModifiedMinimum.ToString() : "<none>",
                filter.LastModifiedMaximum.HasValue ? filter.LastModifiedMaximum.ToString() : "<none>");

            // The ids are read again when parameters are bound, and they are only dereferenced
            // inside the IsFilteredByCategory and IsFilteredByResource branches.
            ResourceIdentity resource = filter.Resource;
            CategoryIdentity category = filter.Category;

            // The accessor is created outside the try block, so a failure while constructing it is
            // not translated by the DbException handler below.
            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

            // Column order is fixed because the reader addresses fields by index 0 to 12, and the
            // project XML exists as index 13 only when QuickClassificationEnabledOnly is set.
            // Adding, removing or reordering a column means renumbering every GetColumnValue and
            // IsDBNull call. DISTINCT collapses duplicate rows that the category-access and
            // access-token joins can produce for one object version.
            StringBuilder query = new StringBuilder(@"SELECT DISTINCT 
                                            CO.ID
                                            , CO.VERSION
                                            , CO.NAME
                                            , CO.LOCKED_BY_USER
                                            , CO.LOCKED_BY_MODULE
                                            , CO.STATUS
                                            , CO.OBJECT_TYPE
                                            , CO.LAST_MODIFIED_DATE
                                            , CO.LAST_MODIFIED_USER
                                            , LockedBy.RESOURCE_NAME
                                            , LockedBy.RESOURCE_TYPE
                                            , LastModifiedBy.RESOURCE_NAME
                                            , LastModifiedBy.RESOURCE_TYPE" +
                                            (filter.QuickClassificationEnabledOnly ? ", CAST( P.[PROJECT_DATA_XML]  AS NVARCHAR(MAX) )" : string.Empty));
            query.Append(" FROM CAPTURE_OBJECT CO");

            if (filter.QuickClassificationEnabledOnly)
            {
                // The inner join drops objects that have no CAPTURE_PROJECT row with the same ID
                // and VERSION. The project XML is cast to NVARCHAR(MAX) so it can be read as text
                // and deserialized into ProjectInfo.
                query.Append(@" INNER JOIN CAPTURE_PROJECT P ON P.ID = CO.ID AND P.VERSION = CO.VERSION");
            }

            // Left joins keep objects whose lock holder or last modifier has no AW_RESOURCE row.
            // In that case the name and type columns come back NULL and the reader keeps the
            // Unknown string.
            query.Append(@" LEFT OUTER JOIN AW_RESOURCE LockedBy ON LockedBy.RESOURCE_ID = CO.LOCKED_BY_USER");
            query.Append(@" LEFT OUTER JOIN AW_RESOURCE LastModifiedBy ON LastModifiedBy.RESOURCE_ID = CO.LAST_MODIFIED_USER");

            try
            {
                DatabaseCommand cmd;
                // In this branch only the object-type constraint and the optional search text
                // narrow the result; the category, resource, name, status and date criteria are
                // not applied.
                if (filter.ProtectedOnly)
                {
                    // A protected group in this case is one that has no maintenance access tokens
                    // Any caller with privileges to see deployment must be able to see all of them
                    // for mapping, etc.  They otherwise do not show in the UI unless the user is a 
                    // CEBPM admin

                    query.Append(@" LEFT JOIN ACCESS_TOKEN ON CO.ID = ACCESS_TOKEN.OWNER_ID ");
                    // ACCESS_TYPE and VERSION are kept in the ON clause rather than in WHERE,
                    // which is what makes the IS NULL test below mean "no maintenance token for
                    // this exact version". Tokens of other types or of other versions do not
                    // exclude the object.
                    query.Append(@" AND ACCESS_TYPE = @AccessType ");
                    query.Append(@" AND ACCESS_TOKEN.VERSION = CO.VERSION ");
                    // Only the newest version of each object is considered in the protected
                    // branch.
                    query.Append(@" WHERE CO.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = CO.ID) ");
                    query.Append(@" AND ACCESS_TOKEN.OWNER_ID IS NULL");

                    // The constraint text continues the WHERE clause it is appended to. Its
                    // parameters are bound later, for both branches, by
                    // ObjectTypeConstraintClause.AddInParameters.
                    query.Append(ObjectTypeConstraintClause.GetConstraints(groupType));

                    if (filter.IsFilteredBySearchText())
                    {
                        query.Append(@" AND CO.NAME LIKE @SearchText ");
                    }

                    // Only this branch sorts by name; the other branch adds no ORDER BY, so its
                    // row order is left to the database.
                    query.Append(@" ORDER BY CO.NAME ");

                    cmd = accessor.GetSqlStringCommand(query.ToString());
                }
                else
                {
                    // ACCESS_TOKEN is joined with a comma, so it pairs with every row until the
                    // maintenance-access conditions further down tie it to the object. The WHERE
                    // keyword is written here so that every later clause can begin with AND.
                    query.Append(@" LEFT JOIN CATEGORY_ACCESS ON CO.CATEGORY_ID = CATEGORY_ACCESS.CATEGORY_ID, ACCESS_TOKEN WHERE ");

                    // If we've been asked to list *everything* regardless of last modified date and status, 
                    // then we add a WHERE clause to pick up all versions of each group.  Version 0 effectively means
                    // historical state in DESIGNER.
                    if (filter.IsFilteredByMinimumLastModified() || filter.IsFilteredByMaximumLastModified())
                    {
                        // With a date bound set, every version is eligible, so one object can
                        // appear once for each version whose LAST_MODIFIED_DATE lies in the range.
                        // The status test then filters each version directly.
                        query.Append(@" CO.VERSION >= 0 ");

                        if (filter.UseStatus)
                        {
                            query.Append(@" AND CO.STATUS = @Status ");
                        }
                    }
                    else
                    {
                        // Without a date bound only one version per object qualifies. Because the
                        // status test sits inside the MAX subquery, it picks the latest version
                        // that has that status. For example, with version 1 in status S, version 2
                        // in another status and Status = S, version 1 is returned instead of the
                        // object being dropped.
                        query.Append(@" CO.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT CO2 WHERE CO.ID = CO2.ID ");
                        query.Append(filter.UseStatus ? " AND STATUS = @Status ) " : " ) ");
                    }

                    query.Append(ObjectTypeConstraintClause.GetConstraints(groupType));

                    if (filter.IsFilteredByResource())
                    {
                        // The resource matches when the category grants access either to the
                        // resource itself or to any group that GROUP_MEMBERS lists with the
                        // resource as a member.
                        query.Append(@" AND (
                                        CATEGORY_ACCESS.RESOURCE_ID = @ResourceID
                                        OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)
                                    ) ");
                    }

                    if (filter.IsFilteredByCategory())
                    {
                        query.Append(@" AND CO.CATEGORY_ID = @CategoryId ");
                    }

                    if (filter.IsFilteredByName())
                    {
                        // The name is compared exactly, whereas the search text below uses LIKE;
                        // both can apply at once.
                        query.Append(" AND CO.NAME = @Name ");
                    }

                    if (filter.IsFilteredBySearchText())
                    {
                        query.Append(" AND CO.NAME LIKE @SearchText ");
                    }

                    if (filter.IsFilteredByMinimumLastModified())
                    {
                        query.Append(" AND CO.LAST_MODIFIED_DATE >= @LastModifiedMinimum ");
                    }

                    if (filter.IsFilteredByMaximumLastModified())
                    {
                        query.Append(" AND CO.LAST_MODIFIED_DATE <= @LastModifiedMaximum ");
                    }

                    if (!filter.IgnoreMaintenanceAccess)
                    {
                        // Unless IgnoreMaintenanceAccess is set, the object version must own a
                        // maintenance-access token. With a resource filter, that token must also
                        // belong to the resource or to one of its groups, so the resource needs
                        // both category access and maintenance access.
                        query.Append(@" AND CO.ID = ACCESS_TOKEN.OWNER_ID
                            AND CO.VERSION = ACCESS_TOKEN.VERSION 
                            AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType ");

                        if (filter.IsFilteredByResource())
                        {
                            query.Append(@" AND (ACCESS_TOKEN.RESOURCE_ID = @ResourceID 
                                    OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) ");
                        }
                    }

                    // Parameters are added only after the full text exists, and each one mirrors
                    // the condition that wrote its placeholder above. A placeholder added without
                    // its matching parameter makes the command fail at execution.
                    cmd = accessor.GetSqlStringCommand(query.ToString());

                    if (filter.UseStatus)
                    {
                        // Status is bound as Int16, matching the short unboxing used when STATUS
                        // is read back.
                        accessor.AddInParameter(cmd, "@Status", DbType.Int16, (short)filter.Status);
                    }

                    if (filter.IsFilteredByCategory())
                    {
                        // String ids are converted to bytes because CATEGORY_ID and RESOURCE_ID
                        // are compared as binary values.
                        accessor.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
                    }
                    
                    if (filter.IsFilteredByResource())
                    {
                        accessor.AddInParameter(cmd, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                    }

                    if (filter.IsFilteredByName())
                    {
                        accessor.AddInParameter(cmd, "@Name", DbType.String, filter.Name);
                    }
                    
                    if (filter.IsFilteredByMinimumLastModified())
                    {
                        accessor.AddInParameter(cmd, "@LastModifiedMinimum", DbType.DateTime, filter.LastModifiedMinimum);
                    }
                    
                    if (filter.IsFilteredByMaximumLastModified())
                    {
                        accessor.AddInParameter(cmd, "@LastModifiedMaximum", DbType.DateTime, filter.LastModifiedMaximum);
                    }
                }

                // The constraint parameters and @AccessType are bound for both branches.
                // @AccessType is used by the protected branch's join, and in the other branch only
                // when maintenance access is not ignored.
                ObjectTypeConstraintClause.AddInParameters(accessor, cmd);
                accessor.AddInParameter(cmd, "@AccessType", DbType.Int16, (short)AccessType.MaintenanceAccess);

                if (filter.IsFilteredBySearchText())
                {
                    // The search text is wrapped in % for substring matching; "inv" becomes
                    // "%inv%", which matches any name containing it.
                    accessor.AddInParameter(cmd, "@SearchText", DbType.String, "%" + filter.SearchText + "%");
                }

                // Only the SQL text is logged; bound parameter values do not appear in this
                // message.
                Log.LogVerbose("Used SQL command for filtering: {0}", query.ToString());

                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    // When no row matches, an empty collection is returned rather than null.
                    var returnvalue = new Collection<CaptureObjectSummary>();

                    while (reader.Read())
                    {
                        // Quick-classification filtering happens in code after the fetch. A row is
                        // skipped when its project XML is NULL or when the deserialized
                        // ProjectInfo has an empty QuickClassificationBaseDocTypeId. The &&
                        // short-circuits, so column 13 is read only when the flag added it to the
                        // SELECT.
                        if (filter.QuickClassificationEnabledOnly &&
                            (reader.IsDBNull(13) || string.IsNullOrEmpty(((object)reader.GetColumnValue(13)).ToString().ConvertFromXml<ProjectInfo>().QuickClassificationBaseDocTypeId)))
                        {
                            continue;
                        }

                        ResourceIdentity lockedBy = null; // The resource that holds the lock on this item, if any
                        TransConfModule lockedByModule = TransConfModule.None; // The module that acquired the lock on this item, if any

                        // A non-null LOCKED_BY_USER marks a lock. Only then are the lock holder
                        // and module filled; otherwise they stay null and TransConfModule.None.
                        if (!reader.IsDBNull(3))
                        {
                            // Item is locked, capture lock owner information
                            lockedBy = new ResourceIdentity
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3)),
                                Name = Strings.GetString(StringName.Unknown)
                            };

                            // Back-fill name and type if there
                            if (!reader.IsDBNull(9))
                            {
                                lockedBy.Name = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);

                                // RESOURCE_TYPE is converted to a short, and its invariant text is
                                // then parsed with Enum.Parse. A numeric string parses to that
                                // enum value, so 2 becomes (ResourceType)2.
                                short resourceType = Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                                lockedBy.ResourceType = (ResourceType)Enum.Parse(
                                    typeof(ResourceType),
                                    resourceType.ToString(CultureInfo.InvariantCulture));
                            }

                            // The direct unbox to short requires LOCKED_BY_MODULE to arrive as a
                            // boxed Int16. Any other boxed type throws InvalidCastException, which
                            // the DbException handler does not catch.
                            lockedByModule = (TransConfModule)(short)reader.GetColumnValue(4);
                        }

                        // LAST_MODIFIED_USER is cast straight to byte[], so each row is expected
                        // to carry a modifier id. Unlike the lock holder, this column has no null
                        // check.
                        var lastModifiedBy = new ResourceIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8)),
                            Name = Strings.GetString(StringName.Unknown)
                        };

                        // Back-fill name and type if there
                        if (!reader.IsDBNull(11))
                        {
                            lastModifiedBy.Name = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture);

                            short resourceType = Convert.ToInt16(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                            lastModifiedBy.ResourceType = (ResourceType)Enum.Parse(
                                typeof(ResourceType),
                                resourceType.ToString(CultureInfo.InvariantCulture));
                        }

                        // The direct cast expects LAST_MODIFIED_DATE to arrive as a non-null
                        // DateTime.
                        DateTime lastModifiedDate = (DateTime)reader.GetColumnValue(7);

                        // readOnly is true exactly when OBJECT_TYPE is 0, the same rule
                        // GetLatestSummary applies.
                        bool readOnly = Convert.ToInt16(reader.GetColumnValue(6)) == 0;
                        
                        // The version is converted with the invariant culture, while the status is
                        // unboxed from Int16 in the same way as the module.
                        var summary = new CaptureObjectSummary(
                            BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                            Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture),
                            Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture),
                            (CaptureItemStatus)(short)reader.GetColumnValue(5),
                            readOnly,
                            lockedBy,
                            lockedByModule,
                            lastModifiedDate,
                            lastModifiedBy);

                        returnvalue.Add(summary);
                    }

                    return returnvalue;
                }
            }
            catch (DbException ex)
            {
                // The exception built by ExceptionHandlerWrapper from the error code and the
                // DbException is thrown in place of the DbException.
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }
        }

        /// <summary>
        /// Get a summary of the most recent version of a given capture group from the database.
        /// </summary>
        /// <param name="groupId">ID of the capture group</param>
        /// <param name="latestReleased">Specifies whether to retrieve the latest version available
        /// in the released state</param>
        /// <returns>Meta-data about the given capture group, if anything was found, otherwise null</returns>
        public CaptureObjectSummary GetLatestSummary(string groupId, bool latestReleased = false)
        {
            // A null or empty id returns null without any database call, the same result as when
            // no row matches.
            if (string.IsNullOrEmpty(groupId))
            {
                return null;
            }

            CaptureObjectSummary returnVal = null;

            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                StringBuilder query = new StringBuilder(@"SELECT
                                    VERSION
                                    , STATUS
                                    , LOCKED_BY_USER
                                    , LOCKED_BY_MODULE
                                    , OBJECT_TYPE
                                    , NAME");

                query.Append(@"
                                FROM
                                    CAPTURE_OBJECT G1
                                WHERE
                                    G1.ID = @Id
                                    AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT G2 WHERE G1.ID = G2.ID");
                // When latestReleased is true, the subquery only considers versions with STATUS 1.
                // If no such version exists, no row comes back and null is returned, even when
                // versions in other statuses exist.
                query.Append(latestReleased ? @"
                                    AND STATUS = 1 )" : " )");

                DatabaseCommand cmd = accessor.GetSqlStringCommand(query.ToString());

                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // The string id is converted to bytes because ID is compared as binary.
                accessor.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(groupId));

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    // At most the first row is read, since the ID plus its maximum version is
                    // expected to single out one row.
                    if (reader.Read())
                    {
                        double version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        var currentStatus = (CaptureItemStatus)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        ResourceIdentity lockOwner = null;
                        var module = TransConfModule.None;

                        // Only the lock owner's id is set here. There is no name or type, because
                        // this query does not join AW_RESOURCE.
                        if (!reader.IsDBNull(2))
                        {
                            lockOwner = new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2)) };

                            module = (TransConfModule)(short)reader.GetColumnValue(3);
                        }

                        bool readOnly = Convert.ToInt16(reader.GetColumnValue(4)) == 0;

                        var name = (string)reader.GetColumnValue(5);

                        // This shorter constructor call passes no last-modified date or user.
                        returnVal = new CaptureObjectSummary(groupId, version, name, currentStatus, readOnly, lockOwner, module);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            return returnVal;
        }

        /// <summary>
        /// Retrieves the latest versions of each group, up a specified number. Any versions exceeding the desired
        /// count are available for removal.
        /// </summary>
        /// <param name="maxCountOfVersionsToRetain">Maximum version count to retain</param>
        /// <param name="groupType">Whether this is for transaction or configuration</param>
        /// <returns>The latest versions of each group, up to the max threshold. Any versions older than <see cref="maxCountOfVersionsToRetain"/>
        /// may be removed from the database to conserve space.</returns>
        public Collection<CaptureObjectSummary> GetGroupsToDelete(int maxCountOfVersionsToRetain, GroupType groupType)
        {
            Collection<CaptureObjectSummary> summaryCollection;

            try
            {
                // The query counts the released versions of each ID of the requested object type.
                var query = new StringBuilder(@"SELECT
                                                            ID
                                                            , COUNT(VERSION)
                                                        FROM CAPTURE_OBJECT
                                                        WHERE ");
                query.Append(" STATUS = @Status ");
                query.Append(ObjectTypeConstraintClause.GetConstraints(groupType));
                query.Append(" GROUP BY ID");

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(query.ToString());
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                ObjectTypeConstraintClause.AddInParameters(accessor, cmd);
                accessor.AddInParameter(cmd, "@Status", DbType.Int16, (short)CaptureItemStatus.Released);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    summaryCollection = new Collection<CaptureObjectSummary>();

                    while (reader.Read())
                    {
                        // Only groups with more released versions than the retention count are
                        // listed. With a limit of 3, a group with 5 released versions is included
                        // and a group with exactly 3 is not. A limit of 0 lists every group with
                        // at least one released version.
                        if (Convert.ToInt32(reader.GetColumnValue(1)) > maxCountOfVersionsToRetain)
                        {
                            // Purge list contains the ID and max version, which is all that is needed
                            // for the delete operation to use.
                            var summary = new CaptureObjectSummary(
                                BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                                0,
                                string.Empty);
                            // The query selects no version or name, so these fields are set to 0
                            // and an empty string; only the ID comes from the row.
                            summaryCollection.Add(summary);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            return summaryCollection;
        }

        /// <summary>
        /// Gets a single group for deletion
        /// </summary>
        /// <param name="id">ID ID of the group</param>
        /// <param name="maxCountOfVersionsToRetain">Maximum version count to retain</param>
        /// <param name="groupType">Whether this is for transaction or configuration</param>
        /// <returns>The latest versions of each group, up to the max threshold. Any versions older than <see cref="maxCountOfVersionsToRetain"/>
        /// may be removed from the database to conserve space.</returns>
        public CaptureObjectSummary GetGroupToDelete(string id, int maxCountOfVersionsToRetain, GroupType groupType)
        {
            // Returns the first item of the ordered, skipped sequence, which is the newest
            // released version beyond the retention count, or null when no version exceeds it.
            return GetGroupToDeleteWithVersions(id, maxCountOfVersionsToRetain, groupType).FirstOrDefault();
        }

        /// <summary>
        /// Gets a single group and all of its versions for deletion
        /// </summary>
        /// <param name="id">Internal identifier of the group</param>
        /// <param name="maxCountOfVersionsToRetain">Maximum version count to retain</param>
        /// <param name="groupType">Whether this is for transaction or configuration</param>
        /// <returns>The latest versions of each group, up to the max threshold. Any versions older than <see cref="maxCountOfVersionsToRetain"/>
        /// may be removed from the database to conserve space.</returns>
        public IEnumerable<CaptureObjectSummary> GetGroupToDeleteWithVersions(string id, int maxCountOfVersionsToRetain, GroupType groupType)
        {
            try
            {
                var query = new StringBuilder(@"SELECT
                                                            ID
                                                            , VERSION
                                                            , NAME
                                                        FROM CAPTURE_OBJECT
                                                        WHERE ");
                query.Append(" STATUS = @Status ");
                // Only released versions of this one group, within the requested object type, are
                // read.
                query.Append(" AND ID = @GroupId ");
                query.Append(ObjectTypeConstraintClause.GetConstraints(groupType));

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(query.ToString());
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                ObjectTypeConstraintClause.AddInParameters(accessor, cmd);
                accessor.AddInParameter(cmd, "@Status", DbType.Int16, (short)CaptureItemStatus.Released);
                accessor.AddInParameter(cmd, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    var summaryCollection = new Collection<CaptureObjectSummary>();

                    while (reader.Read())
                    {
                        // Purge list contains the ID and max version, which is all that is needed
                        // for the delete operation to use.
                        var summary = new CaptureObjectSummary(
                            BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                            reader.GetColumnDoubleValue(1, digits: 3),
                            Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture));

                        // All rows are collected before ordering, because the version order is
                        // applied in memory rather than in SQL.
                        summaryCollection.Add(summary);
                    }

                    // Versions are sorted newest first and the first maxCountOfVersionsToRetain
                    // are skipped, so the newest are kept and the older ones are returned. For
                    // example, released versions 1.0, 2.0, 3.0 and 4.0 with a limit of 2 yield 2.0
                    // then 1.0. A limit of zero or less returns all of them. The sequence is lazy
                    // but runs over the already filled collection, so enumerating it later does
                    // not touch the database.
                    return summaryCollection
                        .OrderByDescending(x => x.Version)
                        .Skip(maxCountOfVersionsToRetain);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }
        }

        /// <summary>
        /// Gets the maximum version of the specified capture group
        /// </summary>
        /// <param name="groupId">ID of the capture group</param>
        /// <returns>The maximum version found or zero if nothing was found</returns>
        public double GetMaxVersion(string groupId)
        {
            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                // The maximum is taken over every version of the ID, regardless of status or
                // object type.
                DatabaseCommand cmd = accessor.GetSqlStringCommand(@"SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @GroupId");
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                accessor.AddInParameter(cmd, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupId));

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        // The value is read with GetColumnDoubleValue and digits: 3, the same
                        // helper GetGroupToDeleteWithVersions uses for versions.
                        return reader.GetColumnDoubleValue(0, digits: 3);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }
            
            // This line is reached only when the reader yields no row at all.
            return 0;
        }

        /// <summary>
        /// Gets the ID of a capture group using the name
        /// </summary>
        /// <param name="groupType">Whether to lookup transaction or configuration</param>
        /// <param name="name">Name of the capture group</param>
        /// <returns>The ID found or null if one was not found</returns>
        public string GetGroupIdByName(GroupType groupType, string name)
        {
            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                // The name is matched exactly rather than with LIKE. DISTINCT collapses the many
                // versions of one group into a single ID row.
                var query = new StringBuilder(@"SELECT DISTINCT ID FROM CAPTURE_OBJECT WHERE NAME = @Name");
                query.Append(ObjectTypeConstraintClause.GetConstraints(groupType));

                DatabaseCommand cmd = accessor.GetSqlStringCommand(query.ToString());
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                accessor.AddInParameter(cmd, "@Name", DbType.String, name);
                ObjectTypeConstraintClause.AddInParameters(accessor, cmd);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    // Only the first row is used. The query has no ORDER BY, so if several groups
                    // of this type share the name, it does not define which ID comes back.
                    if (reader.Read())
                    {
                        return BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            // Null is returned when no group of the requested type has the name.
            return null;
        }
    }
}
