/*
 * Reads resource data from the main database: a resource's work patterns, work-pattern and
 * calendar audit logs, a resource's category, group membership and per-process skill levels. It
 * also holds thin entry points that validate their arguments and hand off to internal helpers.
 * Each querying method builds its own DatabaseAccessor from MainDBConnectionString and
 * DatabaseType.Type, binds string identifiers as binary parameters through BinaryConverter, and
 * copies reader rows into model objects. Most methods rewrap DbException as a system exception
 * with ErrorCode.RealInternalError, while GetCategoryForResource wraps any exception and passes
 * user errors on as faults. The work-pattern and audit-log queries return null when no rows match,
 * but the skill-level query returns an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository to get the resource details
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Gets Work Patterns for this resource.
        /// </summary>
        /// <param name="resourceId">Resource identifier of the work patterns.This can be null.</param>
        /// <returns>Work Patterns Collection for this resource.</returns>
        public WorkPatternCollection GetWorkPatternsForResource(string resourceId)
        {
            // The collection is filled row by row below and handed back only if it ends up
            // non-empty; an empty result turns into null instead.
            WorkPatternCollection workPatterns = new WorkPatternCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Type);
                // Only the pattern identifier and its name are read, and patterns are matched by
                // the owning resource's binary identifier.
                string commandText = "SELECT WORK_PATTERN_ID, NAME FROM CALENDAR_WORK_PATTERN WHERE RESOURCE_ID = @ResourceID";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);
                // The resource identifier arrives as a string and is converted to bytes because
                // RESOURCE_ID is compared as a binary value; every identifier parameter in this
                // class goes through the same conversion.
                databaseAccessor.AddInParameter(command, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        WorkPattern workpattern = new WorkPattern();
                        // Column 0 is read as a raw byte array and turned back into the string
                        // form used for identifiers, the reverse of the parameter conversion
                        // above.
                        workpattern.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // A null name becomes an empty string rather than null, and trailing
                        // spaces in the stored value are dropped.
                        workpattern.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        workPatterns.Add(workpattern);
                    }
                }

                // Callers must check for null: a resource with no work patterns yields null, not
                // an empty WorkPatternCollection.
                if (workPatterns.Count > 0)
                {
                    return workPatterns;
                }

                return null;
            }
            catch (DbException dbException)
            {
                // Only DbException is translated here; other exception types leave the method
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Get Recursive SubordinateGroups for the given parent resource.
        /// </summary>
        /// <param name="groupResource">ResourceIdenitfier for the Parent Resource Whose SubordinateSubordinateGroups needs to be found.</param>
        /// <param name="recursiveGroups">whether the subordinates are recursive.</param>
        /// <returns>he subordinate Subordinate groups in a SubordinateCollection.</returns>
        public SubordinateCollection GetSubordinateGroups(ResourceIdentity groupResource, bool recursiveGroups)
        {
            // Validate Arguments
            ArgumentValidator.ValidateForNotNull("resourceIdentity", groupResource);
            // Both the identity object and its Id are checked before any database work, so an
            // identity carrying only a Name is rejected here rather than resolved.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResourceId", groupResource.Id);

            try
            {
                // Retrieval is done by InternalGetSubordinateGroups, with recursiveGroups passed
                // through unchanged; this method only adds validation and the exception
                // translation.
                return this.InternalGetSubordinateGroups(groupResource.Id, recursiveGroups);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Gets the subordinates of the given resource.
        /// </summary>
        /// <param name="resource">Resource whose subordinates needs to be found.</param>
        /// <param name="subordinateFilter">The filters for the subordinates to retrieve.</param>
        /// <returns>Subordinates values in a collection,if found otherwise that collection will be empty.</returns>
        public SubordinateCollection GetSubordinates(ResourceIdentity resource, SubordinateFilter subordinateFilter)
        {
            // Validate Arguments
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resource);
            // As with the other wrappers, a null identity or an empty Id fails validation before
            // any query; subordinateFilter itself is not validated here and is passed on as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resource.Id);

            try
            {
                // The whole identity object is forwarded together with the filter, not just its
                // Id.
                return this.InternalGetSubordinates(resource, subordinateFilter);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Gets Work pattern Audit log information.
        /// </summary>
        /// <param name="workPatternId">Unique identifier of the Work Pattern. this can be null.</param>
        /// <param name="resourceId">Unique identifier the resource. this can be null.</param>
        /// <param name="fromDate">Starting Date.</param>
        /// <param name="toDate">Ending Date.</param>
        /// <returns>List of Work pattern log details else null.</returns>
        public WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(string workPatternId, string resourceId, DateTime? fromDate, DateTime? toDate)
        {
            // Same null-on-empty contract as GetWorkPatternsForResource: the collection is
            // returned only when at least one audit row was read.
            WorkPatternAuditLogEntryCollection workPatternAuditLogEntryCollection = new WorkPatternAuditLogEntryCollection();
            try
            {
                string selectText = string.Empty;
                string dateQuery = string.Empty;
                // Records which identifier feeds the single @resourceIDPatternID parameter, so the
                // SQL text chosen below and the value bound later stay in step.
                bool resourceFilter = false;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Type);

                // An empty workPatternId switches to resource mode, which filters the log to every
                // work pattern owned by resourceId through a subquery on CALENDAR_WORK_PATTERN.
                // When workPatternId is supplied, resourceId is ignored.
                if (string.IsNullOrEmpty(workPatternId))
                {
                    resourceFilter = true;
                    selectText = @"SELECT AUDIT_TIME,CALENDAR_WP_AUDIT_LOG.RESOURCE_ID,RESOURCE_NAME,DAY_OF_WEEK,WORK_PATTERN_NAME,
                            AUDIT_ENTRY_DESCRIPTION FROM CALENDAR_WP_AUDIT_LOG INNER JOIN AW_RESOURCE ON
                            CALENDAR_WP_AUDIT_LOG.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND WORK_PATTERN_ID IN
                            (SELECT WORK_PATTERN_ID FROM CALENDAR_WORK_PATTERN WHERE RESOURCE_ID = @resourceIDPatternID) {0}";
                }
                else
                {
                    // Pattern mode matches one work pattern directly. In both texts, the {0}
                    // placeholder is where the optional date condition is inserted.
                    selectText = @"SELECT AUDIT_TIME,CALENDAR_WP_AUDIT_LOG.RESOURCE_ID,RESOURCE_NAME,DAY_OF_WEEK,WORK_PATTERN_NAME,
                            AUDIT_ENTRY_DESCRIPTION FROM CALENDAR_WP_AUDIT_LOG INNER JOIN AW_RESOURCE ON
                            CALENDAR_WP_AUDIT_LOG.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND WORK_PATTERN_ID =@resourceIDPatternID {0}";
                }

                // Builds the date condition from the bounds that are present. Example: fromDate
                // set and toDate null gives "AND AUDIT_TIME >= @fromTime". With both null,
                // dateQuery stays empty, so no date filter applies and only the identifier limits
                // the rows.
                if (fromDate != null && toDate != null)
                {
                    dateQuery = "AND AUDIT_TIME >= @fromTime AND AUDIT_TIME <= @toTime";
                }
                else if ((fromDate == null && toDate != null) || (fromDate != null && toDate == null))
                    dateQuery = fromDate != null ? "AND AUDIT_TIME >= @fromTime" : "AND AUDIT_TIME <= @toTime";

                // The inserted condition is fixed SQL text with named placeholders, and the dates
                // themselves are bound as parameters below.
                selectText = string.Format(CultureInfo.InvariantCulture, selectText, dateQuery);

                DatabaseCommand sqlstringCommand = databaseAccessor.GetSqlStringCommand(selectText);

                // Both modes bind the same parameter name: its value is the resource id in
                // resource mode and the work pattern id otherwise, matching the text picked
                // earlier.
                if (resourceFilter)
                {
                    databaseAccessor.AddInParameter(sqlstringCommand, "@resourceIDPatternID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlstringCommand, "@resourceIDPatternID", DbType.Binary, BinaryConverter.ConvertStringToByte(workPatternId));
                }

                //If the user wants to retrieve the audit log of a particular day then set the end parameter to (Given Date)till end of the day.
                if (toDate != null)
                    toDate = toDate.Value.Add(new TimeSpan(23, 59, 59));

                // The parameters bound here must match exactly the placeholders in dateQuery.
                // Extending toDate changes only its value, not whether it is null, so these checks
                // pick the same case as the text built earlier. Example: a toDate at midnight with
                // fromDate null becomes 23:59:59 of that day and is bound alone as @toTime.
                if (fromDate != null && toDate == null)
                    databaseAccessor.AddInParameter(sqlstringCommand, "@fromTime", DbType.DateTime, fromDate);
                else if (fromDate == null && toDate != null)
                    databaseAccessor.AddInParameter(sqlstringCommand, "@toTime", DbType.DateTime, toDate);

                // When both bounds exist, both parameters are bound. fromDate keeps its own time
                // of day, while toDate has been pushed to 23:59:59, so a toDate given at midnight
                // takes in the whole final day.
                if (fromDate != null && toDate != null)
                {
                    databaseAccessor.AddInParameter(sqlstringCommand, "@fromTime", DbType.DateTime, fromDate);
                    databaseAccessor.AddInParameter(sqlstringCommand, "@toTime", DbType.DateTime, toDate);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(sqlstringCommand))
                {
                    while (databaseReader.Read())
                    {
                        WorkPatternAuditLogEntry auditLogEntry = new WorkPatternAuditLogEntry();
                        // Fields are read by position, so the select list order must not change;
                        // column 1, the audit row's resource id, is selected but not copied into
                        // the entry.
                        auditLogEntry.Date = Convert.ToDateTime(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        auditLogEntry.ResourceName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        auditLogEntry.DayOfWeek = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The stored day number is cast to the model's own DayOfWeek enumeration,
                        // not System.DayOfWeek, to obtain its name.
                        auditLogEntry.DayOfWeekName = ((DalsaTix.Core.Model.Enumerations.DayOfWeek)Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture)).ToString();
                        // Enum.ToString returns the number itself when no member has that value,
                        // so a stored -1 with no matching member comes back as "-1" and is shown
                        // as "None". Any other unmatched value stays a bare number.
                        if (auditLogEntry.DayOfWeekName == "-1")
                        {
                            auditLogEntry.DayOfWeekName = "None";
                        }

                        // Work pattern name and description may be null in the log and become
                        // empty strings; resource name and audit time are read without a null
                        // check.
                        auditLogEntry.WorkPatternName = databaseReader.IsDBNull(4) ? string.Empty : Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                        auditLogEntry.Description = databaseReader.IsDBNull(5) ? string.Empty : Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture).TrimEnd();
                        workPatternAuditLogEntryCollection.Add(auditLogEntry);
                    }

                    // The check runs inside the using block, so the reader is disposed both when
                    // the collection is returned and when null is returned.
                    if (workPatternAuditLogEntryCollection.Count > 0)
                    {
                        return workPatternAuditLogEntryCollection;
                    }

                    return null;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Gets calendar Audit log information.
        /// </summary>
        /// <param name="calendarResourceId">Unique identifier of the Calendar.This is not null.</param>
        /// <param name="fromDate">Date from where the log needs to be retrieved.</param>
        /// <param name="toDate">Date upto where the log needs to be retrieved.</param>
        /// <returns>List of Calendar AuditLog Entries else null.</returns>
        public CalendarAuditLogEntryCollection GetCalendarAuditLog(string calendarResourceId, DateTime? fromDate, DateTime? toDate)
        {
            // Mirrors GetWorkPatternAuditLog with a single mode: rows are filtered by calendar
            // resource id and joined to AW_RESOURCE for the resource name, and null is returned
            // when nothing matches.
            CalendarAuditLogEntryCollection calendarAuditLogEntryCollection = new CalendarAuditLogEntryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Type);
                // The {0} placeholder receives the optional date condition built below.
                string selectText = @"SELECT AUDIT_TIME,CALENDAR_AUDIT_LOG.RESOURCE_ID,RESOURCE_NAME,DATE_MODIFIED,
                                AUDIT_ENTRY_DESCRIPTION FROM CALENDAR_AUDIT_LOG INNER JOIN AW_RESOURCE ON
                                CALENDAR_AUDIT_LOG.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND
                                CALENDAR_RES_ID = @CalendarResourceID {0}";

                string dateQuery = string.Empty;

                // Same three cases as the work-pattern log (both bounds, one bound, or none), and
                // the chosen text decides which parameters must be bound afterwards.
                if (fromDate != null && toDate != null)
                {
                    dateQuery = "AND AUDIT_TIME >= @fromTime AND AUDIT_TIME <= @toTime";
                }
                else if ((fromDate == null && toDate != null) || (fromDate != null && toDate == null))
                    dateQuery = fromDate != null ? "AND AUDIT_TIME >= @fromTime" : "AND AUDIT_TIME <= @toTime";

                // Only fixed text and parameter names are inserted into the query.
                selectText = string.Format(CultureInfo.InvariantCulture, selectText, dateQuery);

                DatabaseCommand sqlstringCommand = databaseAccessor.GetSqlStringCommand(selectText);
                // calendarResourceId is not validated in this method; it is converted and bound as
                // given.
                databaseAccessor.AddInParameter(sqlstringCommand, "@CalendarResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(calendarResourceId));

                //If the user wants to retrieve the audit log of a particular day then set the end parameter to (Given Date)till end of the day.
                if (toDate != null)
                    toDate = toDate.Value.Add(new TimeSpan(23, 59, 59));

                // The one-sided cases bind only the parameter that appears in the SQL text;
                // toDate, if present, has already been moved to 23:59:59 of its day.
                if (fromDate != null && toDate == null)
                    databaseAccessor.AddInParameter(sqlstringCommand, "@fromTime", DbType.DateTime, fromDate);
                else if (fromDate == null && toDate != null)
                    databaseAccessor.AddInParameter(sqlstringCommand, "@toTime", DbType.DateTime, toDate);

                if (fromDate != null && toDate != null)
                {
                    databaseAccessor.AddInParameter(sqlstringCommand, "@fromTime", DbType.DateTime, fromDate);
                    databaseAccessor.AddInParameter(sqlstringCommand, "@toTime", DbType.DateTime, toDate);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(sqlstringCommand))
                {
                    while (databaseReader.Read())
                    {
                        CalendarAuditLogEntry calendarAuditLogEntry = new CalendarAuditLogEntry();
                        // Columns are read by position: 0 is AUDIT_TIME, which the date filter
                        // tests, and 3 is DATE_MODIFIED, stored as ModifiedDate.
                        calendarAuditLogEntry.Date = Convert.ToDateTime(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        calendarAuditLogEntry.ResourceName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        // ModifiedDate and ResourceName are read without a null check, unlike
                        // Description.
                        calendarAuditLogEntry.ModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        calendarAuditLogEntry.Description = databaseReader.IsDBNull(4) ? string.Empty : Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                        calendarAuditLogEntryCollection.Add(calendarAuditLogEntry);
                    }

                    // The collection is returned only when it has entries, and an empty result
                    // gives null; the reader is disposed either way.
                    if (calendarAuditLogEntryCollection.Count > 0)
                    {
                        return calendarAuditLogEntryCollection;
                    }

                    return null;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Gets the Resources Associated With Map
        /// </summary>        
        /// <param name="processIdentity">Process ID.This is not null.</param>
        /// <param name="getCategories">Whether the associated Categories Required?.</param>
        /// <param name="getGroupResourceMembers">Whether the associated Group Resource Members required?.</param>
        /// <param name="getRoleMembers">Whether to get the roles that the resource is in.</param>
        /// <returns>list of Resources</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Required")]
        public MapResources GetResourcesAssociatedWithMap(ProcessIdentity processIdentity, bool getCategories, bool getGroupResourceMembers, bool getRoleMembers = true)
        {
            // Validate Arguments
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The identity and its Id must be present; getRoleMembers defaults to true when a
            // caller omits it.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity", processIdentity.Id);
            try
            {
                // All four arguments go unchanged to GetResourcesAssociatedWithMapInternal, which
                // does the actual retrieval.
                return this.GetResourcesAssociatedWithMapInternal(processIdentity, getCategories, getGroupResourceMembers, getRoleMembers);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Retrieves the CategoryIdenitity to which the ResourceDetail belongs to
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object whose CategoryIdentity needs to be retrieved</param>
        /// <returns>CategoryIdentity object associated with the ResourceIdentity</returns>
        public CategoryIdentity GetCategoryForResource(ResourceIdentity resourceIdentity)
        {
            // Validate Arguments
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // A null identity or an empty Id is rejected before any query; unlike
            // IsResourceInGroup, this method does not resolve a Name alone.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            // Created before the query so the populated instance can be returned after the try
            // block; it is returned only once a row has been read.
            CategoryIdentity categoryIdentity = new CategoryIdentity();
            // Joins the resource to its category. A resource whose CATEGORY_ID has no matching
            // CATEGORY row produces no row and therefore the InvalidCategoryID error below.
            string queryText = @"SELECT CATEGORY.CATEGORY_ID, CATEGORY.NAME FROM AW_RESOURCE
                             INNER JOIN CATEGORY
                                 ON AW_RESOURCE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                             WHERE RESOURCE_ID = @ResourceId";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Type);
                DatabaseCommand databaseSqlCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseAccessor.AddInParameter(databaseSqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseSqlCommand))
                {
                    // Only the first row is used; any further rows are ignored.
                    if (databaseReader.Read())
                    {
                        categoryIdentity.Id = databaseReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        categoryIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // A missing row is treated as a user error, not an empty result. It is
                        // raised inside the try block, so the UserException handler below passes
                        // it on.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCategoryID, null);
                    }
                }
            }
            catch (UserException userException)
            {
                // This handler must come before the general Exception handler so the user error is
                // not reported as RealInternalError; C# also rejects a derived-type catch placed
                // after its base type.
                throw ExceptionHandler.ProcessExceptionAsFault(userException, true);
            }
            catch (Exception exception)
            {
                // Unlike the other methods here, every remaining exception, not only DbException,
                // is wrapped as a system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, exception);
            }

            // Reached only when a row was read; the category name is taken as stored, without
            // TrimEnd.
            return categoryIdentity;
        }

        /// <summary>
        /// Is this resource in that group
        /// </summary>
        /// <param name="resourceIdentity">Resource identifier.</param>
        /// <param name="groupIdentity">Group resource Id.</param>
        /// <returns>True or False.If the resource is in the group it will be 1.else 0.</returns>
        public bool IsResourceInGroup(ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            // Only null objects are rejected here; an identity with an empty Id but a Name is
            // accepted and resolved below.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);

            try
            {
                // With neither Id nor Name there is nothing to look the resource up by, so the
                // empty Id is handed to the string validator.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("resource id", resourceIdentity.Id);
                }
                else if (string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    // Looks the resource up by its Name. The query reads resourceIdentity.Id
                    // afterwards, so it relies on this call setting the Id on the passed object.
                    GetResourceIdentity(resourceIdentity, true, false);
                }

                // The group goes through the same three cases: a present Id is used directly, a
                // Name alone is resolved, and neither goes to the validator.
                if (string.IsNullOrEmpty(groupIdentity.Id) && string.IsNullOrEmpty(groupIdentity.Name))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("group id", groupIdentity.Id);
                }
                else if (string.IsNullOrEmpty(groupIdentity.Id))
                {
                    // The caller's group object is modified: its ResourceType is set to Group
                    // before the lookup by name.
                    groupIdentity.ResourceType = ResourceType.Group;
                    GetResourceIdentity(groupIdentity, true, false);
                }

                // Looks for a single row pairing this member with this group. NOLOCK reads without
                // waiting on shared locks, so rows from uncommitted transactions can be seen.
                string queryText = @"SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN  WITH (NOLOCK)
							 WHERE MEMBER_RESOURCE_ID = @paramResourceId AND GROUP_RESOURCE_ID = @paramGroupId";

                DatabaseAccessor databaseAccessor =
                    new DatabaseAccessor(MainDBConnectionString, DatabaseType.Type);

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                // Both ids are bound as binary; the group id is either the one passed in or the
                // one resolved above.
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@paramGroupId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(groupIdentity.Id));

                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@paramResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Any matching row means membership; the row's content is not read.
                    if (databaseReader.Read())
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Gets whether is the current connection from agility tool or agility web
        /// </summary>
        /// <param name="sessionId">Session Id.The session Identifier is not null.</param>
        /// <returns>0 for tool else 1 for web.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:Compound words should be cased correctly", Justification = "need method name as is")]
        public short GetLogonProtocol(string sessionId)
        {
            // Validate Arguments
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            try
            {
                // Validation rejects a null or empty session id. GetLogonProtocolInternal does the
                // lookup itself, and any DbException it throws is rewrapped.
                return this.GetLogonProtocolInternal(sessionId);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Retrieves a collection of resources, who are members of the group.
        /// </summary>        
        /// <param name="groupResourceId">ResourceIdentifier for the Group Id</param>
        /// <param name="serverId">This process server to query against</param>
        /// <returns>resource results containing members of the group.</returns>
        public ServerResourceCollection GetMembersInGroupForServer(
            ResourceIdentity groupResourceId,
            ServerIdentity serverId)
        {
            // Validate Arguments
            ArgumentValidator.ValidateForNotNull("Resource Identity", groupResourceId);
            // Both the group identity and the server identity need non-empty Ids; a name alone is
            // not accepted for either.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", groupResourceId.Id);
            ArgumentValidator.ValidateForNotNull("Server Identity", serverId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Server Id", serverId.Id);

            try
            {
                // Retrieval for the given server is delegated unchanged to
                // GetMembersInGroupForServerInternal.
                return this.GetMembersInGroupForServerInternal(groupResourceId, serverId);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }
        }

        /// <summary>
        /// Gets the skill level that the resources have for the given process.
        /// </summary>        
        /// <param name="processIdentity">The process Identity that contains the name or version of the process</param>
        /// <returns>A collection of resource skill levels that account for each resource in the group</returns>
        public ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(ProcessIdentity processIdentity)
        {
            // Set once the process query returns any row; it decides whether the skin query runs.
            bool isUsed = false;

            // Validate Arguments
            ArgumentValidator.ValidateForNotNull("process Identity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("process Id", processIdentity.Id);

            // This collection is returned even when no rows match, so callers get an empty
            // collection rather than null.
            ResourceProcessSkillLevelCollection resourceSkillLevelCollection = new ResourceProcessSkillLevelCollection();

            // Create a resource skill level to work with and add to collection
            ResourceProcessSkillLevel resourceProcessSkillLevel = null;

            try
            {
                // The process repository supplies the latest version with status Released. That
                // one version number is then matched first against the process table and, if
                // needed, against the skin table.
                IProcessRepository processRepository = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateProcessRepository();

                bool isSkin = false;
                string version = string.Empty;
                // Get the latest version of the process or skin
                double latestVersion = processRepository.GetLatestVersionForProcessOrSkin(processIdentity, ProcessStatusType.Released, false, out isSkin, out version);

                // Create the query - we don't know if we will find the processId in process or skin tables so one of the queries will return no rows
                // First is for process lookup, second is skin lookup
                string queryText = @"SELECT DISTINCT RES_PROCESS_SKILL_LEVEL.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, RES_PROCESS_SKILL_LEVEL.PROCESS_ID,
									BUSINESS_PROCESS.PROCESS_NAME, RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL, SKILL_LEVEL.NAME, RES_PROCESS_SKILL_LEVEL.LAST_MODIFIED_DATE FROM RES_PROCESS_SKILL_LEVEL, AW_RESOURCE,
									BUSINESS_PROCESS, SKILL_LEVEL WHERE RES_PROCESS_SKILL_LEVEL.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version AND AW_RESOURCE.RESOURCE_ID = RES_PROCESS_SKILL_LEVEL.RESOURCE_ID
									AND RES_PROCESS_SKILL_LEVEL.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL = SKILL_LEVEL.LEVEL
									ORDER BY AW_RESOURCE.RESOURCE_NAME ASC";

                // Get a database accessor
                DatabaseAccessor databaseAccessor = (new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Type));

                // Create a new SQL command
                DatabaseCommand databaseSqlCommand = databaseAccessor.GetSqlStringCommand(queryText);

                // Add parameters
                databaseAccessor.AddInParameter(
                    databaseSqlCommand,
                    "@ProcessId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(processIdentity.Id));

                // latestVersion is bound as a double and compared with the VERSION column of
                // BUSINESS_PROCESS.
                databaseAccessor.AddInParameter(
                    databaseSqlCommand,
                    "@Version",
                    DbType.Double,
                    latestVersion);

                // Execute the command
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseSqlCommand))
                {
                    // Iterate through results adding them to collection
                    while (databaseReader.Read())
                    {
                        // Any row here means the id belongs to a process, so the skin lookup is
                        // skipped.
                        isUsed = true;

                        resourceProcessSkillLevel = new ResourceProcessSkillLevel();
                        // Columns are read by position: resource id and name, process id and name,
                        // skill level, level name and last modified time. Only the level name is
                        // null-checked, becoming an empty string.
                        resourceProcessSkillLevel.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        resourceProcessSkillLevel.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                        resourceProcessSkillLevel.Process.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                        resourceProcessSkillLevel.Process.Name = Convert.ToString(databaseReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                        resourceProcessSkillLevel.SkillLevel = Convert.ToInt16(databaseReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        resourceProcessSkillLevel.SkillLevelName = databaseReader.IsDBNull(5) ? string.Empty : Convert.ToString(databaseReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                        resourceProcessSkillLevel.LastModifiedDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        resourceSkillLevelCollection.Add(resourceProcessSkillLevel);
                     }
                }

                // If no results found for the process lookup, it may be a skin
                if (!isUsed)
                {
                    // The second query uses the same id and version but joins PROCESS_SKIN,
                    // matching PROCESS_ID to SKIN_ID and reporting the skin's name as the process
                    // name.
                    queryText = @"SELECT DISTINCT RES_PROCESS_SKILL_LEVEL.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, RES_PROCESS_SKILL_LEVEL.PROCESS_ID,
											PROCESS_SKIN.NAME, RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL, SKILL_LEVEL.NAME, RES_PROCESS_SKILL_LEVEL.LAST_MODIFIED_DATE FROM RES_PROCESS_SKILL_LEVEL, AW_RESOURCE,
											PROCESS_SKIN, SKILL_LEVEL WHERE RES_PROCESS_SKILL_LEVEL.PROCESS_ID = @ProcessId AND PROCESS_SKIN.VERSION= @Version AND AW_RESOURCE.RESOURCE_ID = RES_PROCESS_SKILL_LEVEL.RESOURCE_ID
											AND RES_PROCESS_SKILL_LEVEL.PROCESS_ID = PROCESS_SKIN.SKIN_ID AND RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL =  SKILL_LEVEL.[LEVEL]
											ORDER BY AW_RESOURCE.RESOURCE_NAME ASC";

                    // Create a new SQL command
                    databaseSqlCommand = databaseAccessor.GetSqlStringCommand(queryText);

                    // Add parameters
                    databaseAccessor.AddInParameter(
                            databaseSqlCommand,
                        "@ProcessId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    // A fresh command is built for this query, so both parameters are bound again.
                    databaseAccessor.AddInParameter(
                        databaseSqlCommand,
                        "@Version",
                        DbType.Double,
                        latestVersion);

                    // Execute the command
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseSqlCommand))
                    {
                        // Iterate through results adding them to collection
                        while (databaseReader.Read())
                        {
                            // The column positions match the process query, so the mapping is
                            // identical; only column 3 now comes from PROCESS_SKIN.NAME.
                            resourceProcessSkillLevel = new ResourceProcessSkillLevel();
                            resourceProcessSkillLevel.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            resourceProcessSkillLevel.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                            resourceProcessSkillLevel.Process.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                            resourceProcessSkillLevel.Process.Name = Convert.ToString(databaseReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                            resourceProcessSkillLevel.SkillLevel = Convert.ToInt16(databaseReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                            resourceProcessSkillLevel.SkillLevelName = databaseReader.IsDBNull(5) ? string.Empty : Convert.ToString(databaseReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                            resourceProcessSkillLevel.LastModifiedDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                            resourceSkillLevelCollection.Add(resourceProcessSkillLevel);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated; other exceptions, including any non-DbException
                // raised by the version lookup, pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RealInternalError, dbException);
            }

            // Return collection of resource skill levels
            return resourceSkillLevelCollection;
        }
    }
}
