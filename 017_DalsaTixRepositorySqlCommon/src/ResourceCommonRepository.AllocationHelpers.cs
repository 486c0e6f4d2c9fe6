/*
 * Queries SQL Server through DatabaseAccessor to gather resource data for work allocation,
 * activity counts and delegation, and each method opens its own accessor on
 * MainDBConnectionString. Auto-allocation time is read twice, once from dated calendar entries and
 * once from weekday work pattern entries, and the pattern totals are then merged into the dated
 * totals by resource id. GetInClause limits the pattern weekdays when the date range is shorter
 * than a week. Activity counting depends on GenerateResourceList to build the IN list of assigned
 * resource ids. Three of the methods rewrap a DbException as a DatabaseException system error.
 */
using System;
using System.Data.Common;
using System.Globalization;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;

#pragma warning disable CA1506
#pragma warning disable CA1502
namespace DalsaTix.Repository.SqlCommon
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Returns one entry per resource with its skill, security and e-mail details and its total
        /// "Auto Work Allocation" minutes between fromDate and toDate inclusive, sorted by the
        /// collection's own Sort. Dated calendar entries are summed first, then work pattern day
        /// entries are summed and added to those totals.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
                                                         "CA1502: Avoid excessive complexity", Scope = "class", Justification = "No need to avoid excessive complexity")]
        private AutoAllocationDetailsCollection GetAutoAllocationResourcesBetweenDatesInternal(DateTime fromDate, DateTime toDate)
        {
            // This first instance is never used, because each row read below replaces it with a
            // new object.
            AutoAllocationDetails workerInformation = new AutoAllocationDetails();
            AutoAllocationDetailsCollection summaryCollection = new AutoAllocationDetailsCollection();
            string sp_sql = null;
            string fromClauseAppend = null;
            // Both queries filter on this time category name, so only minutes booked under it are
            // counted.
            string workerTimeCategoryName = "Auto Work Allocation";
            // Inner-joins the time category through the comma join in the WHERE clause. The query
            // groups by resource id and its resource columns, so each resource gives one summed
            // row for the dated entries in the range.
            sp_sql =
               @"SELECT CALENDAR_DEBIT_CREDIT_DATE.RESOURCE_ID,
                        AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SKILL_LEVEL_MAX, AW_RESOURCE.SKILL_LEVEL_MIN, AW_RESOURCE.SECURITY_LEVEL,
                        SUM(CALENDAR_DEBIT_CREDIT_DATE.DURATION_IN_MINS) AS TOTAL_DURATION_IN_MINS,AW_RESOURCE.EMAIL_ADDRESS
                        FROM CALENDAR_DEBIT_CREDIT_DATE
                           LEFT OUTER JOIN AW_RESOURCE
                           ON CALENDAR_DEBIT_CREDIT_DATE.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID, CALENDAR_TIME_CATEGORY
                         WHERE CALENDAR_DEBIT_CREDIT_DATE.WORKDAY_DATE >= @FromDate AND CALENDAR_DEBIT_CREDIT_DATE.WORKDAY_DATE <= @ToDate
                            AND CALENDAR_DEBIT_CREDIT_DATE.TIME_CATEGORY_ID = CALENDAR_TIME_CATEGORY.TIME_CATEGORY_ID
                            AND CALENDAR_TIME_CATEGORY.NAME = @TimeCategoryName
                         GROUP BY AW_RESOURCE.RESOURCE_NAME, CALENDAR_DEBIT_CREDIT_DATE.RESOURCE_ID,
                             AW_RESOURCE.SKILL_LEVEL_MAX, AW_RESOURCE.SKILL_LEVEL_MIN, AW_RESOURCE.SECURITY_LEVEL,AW_RESOURCE.EMAIL_ADDRESS";

            // Each accessor is built against the main connection string for SQL Server.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sp_sql);
            // Both bounds use >= and <=, so entries on fromDate and on toDate are included.
            databaseAccessor.AddInParameter(command, "@FromDate", System.Data.DbType.DateTime, fromDate);
            databaseAccessor.AddInParameter(command, "@ToDate", System.Data.DbType.DateTime, toDate);
            databaseAccessor.AddInParameter(command, "@TimeCategoryName", System.Data.DbType.String, workerTimeCategoryName);
            // Disposing the reader at the end of the using block releases it before the second
            // query runs.
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    // A new object is needed for each row, because reusing one instance would make
                    // every collection entry the same object.
                    workerInformation = new AutoAllocationDetails();
                    // Column 0 holds the binary resource id, which is converted to its string form
                    // so that it can be compared with the work pattern ids later.
                    workerInformation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    workerInformation.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    // When the column is null, SkillLevelMax defaults to 1 and SkillLevelMin
                    // defaults to 10. The activity query later uses SKILL BETWEEN max AND min, so
                    // the max value acts as the lower number.
                    workerInformation.SkillLevelMax = reader.IsDBNull(2) ? 1 : Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    workerInformation.SkillLevelMin = reader.IsDBNull(3) ? 10 : Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    workerInformation.SecurityLevel = reader.IsDBNull(4) ? 1 : Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    // The summed duration is read as a long, and a null sum counts as 0 minutes.
                    workerInformation.TotalDurationInMinutes = reader.IsDBNull(5) ? (long)0 : Convert.ToInt64(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    // The name and the e-mail address are both trimmed at the end, which removes
                    // padding from fixed-width columns.
                    workerInformation.EmailAddress = reader.IsDBNull(6) ? string.Empty : (Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture)).TrimEnd();
                    summaryCollection.Add(workerInformation);
                }
            }

            // The weekday filter is needed only when the range is shorter than seven days. With a
            // week or more, every weekday appears, so all pattern days are counted.
            bool addWindowsTimestampedColumn = false;
            // Example: from Monday the 1st to Sunday the 7th gives the 7th minus 6, which is the
            // 1st and is >= fromDate, so no filter is added. From the 1st to the 6th gives the
            // 31st of the previous month, so the filter applies.
            if (toDate.AddDays(-6) >= fromDate)
            {
                addWindowsTimestampedColumn = false;
            }
            else
            {
                addWindowsTimestampedColumn = true;
            }

            if (addWindowsTimestampedColumn)
            {
                // The +1 day makes the count inclusive. Monday to Wednesday is 2 days apart, which
                // becomes 3 periods.
                TimeSpan timeSpn = toDate - fromDate;
                timeSpn = timeSpn.Add(new TimeSpan(1, 0, 0, 0));
                // TimeSpan.Days keeps whole days only, so any time-of-day difference is dropped.
                int numPeriods = timeSpn.Days;
                // DayOfWeek runs from Sunday=0 to Saturday=6, and the +1 moves it to the 1..7
                // numbering that the DAY_OF_WEEK column uses. A Monday start gives 2.
                int startingPeriod = (int)fromDate.DayOfWeek + 1;
                // For example, 3 periods starting on day 2 give "2, 3, 4".
                fromClauseAppend = GetInClause(numPeriods, startingPeriod);
            }

            // Work Pattern - No Date Allocation Required
            sp_sql = @"SELECT CALENDAR_WORK_PATTERN.RESOURCE_ID,
                       AW_RESOURCE.RESOURCE_NAME,
                       SKILL_LEVEL_MAX, SKILL_LEVEL_MIN, SECURITY_LEVEL,
                       SUM(CALENDAR_DEBIT_CREDIT_DAY.DURATION_IN_MINS) AS TOTAL_DURATION_IN_MINS,AW_RESOURCE.EMAIL_ADDRESS
                       FROM CALENDAR_DEBIT_CREDIT_DAY
                       LEFT OUTER JOIN CALENDAR_WORK_PATTERN ON
                       CALENDAR_WORK_PATTERN.WORK_PATTERN_ID=CALENDAR_DEBIT_CREDIT_DAY.WORK_PATTERN_ID
                       LEFT OUTER JOIN AW_RESOURCE
                       ON CALENDAR_WORK_PATTERN.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID,
                       CALENDAR_TIME_CATEGORY
                       WHERE CALENDAR_DEBIT_CREDIT_DAY.TIME_CATEGORY_ID =
                       CALENDAR_TIME_CATEGORY.TIME_CATEGORY_ID
                       AND CALENDAR_TIME_CATEGORY.NAME = @TimeCategoryName ";

            // No date parameters are bound for the pattern query, so each matching pattern day is
            // summed once. Only the weekday IN list ties the pattern query to the requested range.
            if (addWindowsTimestampedColumn)
            {
                // The IN list holds only digits that GetInClause generates, so it is concatenated
                // straight into the SQL text.
                sp_sql = sp_sql + " AND (CALENDAR_DEBIT_CREDIT_DAY.DAY_OF_WEEK IN (" + fromClauseAppend + ")) ";
            }

            // The GROUP BY must come after the optional weekday condition, which is why it is
            // appended last.
            sp_sql += " GROUP BY AW_RESOURCE.RESOURCE_NAME, CALENDAR_WORK_PATTERN.RESOURCE_ID,\r\n                       AW_RESOURCE.SKILL_LEVEL_MAX, AW_RESOURCE.SKILL_LEVEL_MIN,\r\n                       AW_RESOURCE.SECURITY_LEVEL,AW_RESOURCE.EMAIL_ADDRESS";

            DatabaseAccessor databaseAccessorWorkPatternSkills = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = databaseAccessorWorkPatternSkills.GetSqlStringCommand(sp_sql);
            // Only the time category parameter is bound, because this query has no date bounds.
            databaseAccessorWorkPatternSkills.AddInParameter(command, "@TimeCategoryName", System.Data.DbType.String, workerTimeCategoryName);
            AutoAllocationDetails workerInformationSummary = new AutoAllocationDetails();
            AutoAllocationDetailsCollection summaryCollectionWorkPattern = new AutoAllocationDetailsCollection();
            using (DatabaseReader reader = databaseAccessorWorkPatternSkills.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    workerInformationSummary = new AutoAllocationDetails();
                    // The same column layout and null defaults as the first query are used, so
                    // both kinds of entry can be merged field by field.
                    workerInformationSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    workerInformationSummary.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    workerInformationSummary.SkillLevelMax = reader.IsDBNull(2) ? 1 : Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    workerInformationSummary.SkillLevelMin = reader.IsDBNull(3) ? 10 : Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    workerInformationSummary.SecurityLevel = reader.IsDBNull(4) ? 1 : Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    workerInformationSummary.TotalDurationInMinutes = reader.IsDBNull(5) ? (long)0 : Convert.ToInt64(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    workerInformationSummary.EmailAddress = reader.IsDBNull(6) ? string.Empty : (Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture)).TrimEnd();

                    summaryCollectionWorkPattern.Add(workerInformationSummary);
                }
            }

            // add the resource
            long numResources = summaryCollectionWorkPattern.Count;
            // Merges the two collections. A pattern entry whose id already has a dated entry adds
            // its minutes to that entry. Otherwise the pattern entry is appended with its own
            // skill and e-mail values.
            for (int main = 0; main < numResources; main++)
            {
                bool found = false;
                AutoAllocationDetails mySummary = summaryCollectionWorkPattern[main];
                AutoAllocationDetails mySummaryBig = null;
                // The loop stops at the first entry with a matching id. Because of the GROUP BY,
                // the dated collection normally holds each id once.
                for (int inner = 0; inner < summaryCollection.Count && !found; inner++)
                {
                    mySummaryBig = summaryCollection[inner];
                    if (mySummary.Identity.Id == mySummaryBig.Identity.Id)
                    {
                        // Example: 480 dated minutes plus 120 pattern minutes give 600 for that
                        // resource. The dated entry's skill and security values are kept.
                        mySummaryBig.TotalDurationInMinutes = mySummaryBig.TotalDurationInMinutes + mySummary.TotalDurationInMinutes;
                        found = true;
                    }
                }

                if (!found)
                {
                    summaryCollection.Add(mySummary);
                }
            }

            // Sort is called only when there is at least one entry, and an empty collection is
            // returned unsorted.
            if (summaryCollection.Count > 0)
            {
                summaryCollection.Sort();
            }

            return summaryCollection;
        }

        /// <summary>
        /// Builds a comma-separated list of 1..7 weekday numbers, starting at startDay and wrapping
        /// from 7 back to 1, with numberOfDays entries in total.
        /// </summary>
        private string GetInClause(int numberOfDays, int startDay)
        {
            string inClause = string.Empty;
            int countClause = 0;
            int windowsTimestampedStartDay = startDay; // Windows timestamped: weekdays begin with Sunday as 1 and Saturday as 7.
            // When numberOfDays is zero or negative, the result is an empty string.
            if (numberOfDays < 1)
            {
                return inClause;
            }

            countClause = numberOfDays;
            // Example: numberOfDays=3 and startDay=6 give "6, 7, 1". With 8 or more days, numbers
            // repeat, such as "1, 2, 3, 4, 5, 6, 7, 1", but this method's caller passes no more
            // than 6.
            while (countClause > 0)
            {
                string time = windowsTimestampedStartDay.ToString(CultureInfo.InvariantCulture);
                inClause += time;
                // A startDay above 7 would not wrap here and would just keep increasing.
                if (windowsTimestampedStartDay == 7) // set Windows Timestamped weekday to begin again with Sunday.
                {
                    windowsTimestampedStartDay = 1;
                }
                else
                {
                    windowsTimestampedStartDay++;
                }

                // Only the final entry is left without a trailing separator.
                if (countClause > 1)
                {
                    inClause += @", ";
                }

                countClause--;
            }

            return inClause;
        }

        /// <summary>
        /// Returns the distinct worker resources marked as usable for one activity node of a
        /// process version. Group resources are replaced by their runtime members, and workers are
        /// added directly.
        /// </summary>
        private ResourceCollection GetUsableResourcesAssignedToActivityInternal(string processId, double version, short nodeId)
        {
            string sp_sql = null;
            Resource resource = null;
            ResourceCollection resources = new ResourceCollection();

            try
            {
                // The activity's resource rows are restricted to the USABLE_REQUIRED flag value
                // "U", which is bound below.
                sp_sql = @"Select AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_TYPE
                        FROM ACTIVITY_RESOURCE,AW_RESOURCE WHERE
                            ACTIVITY_RESOURCE.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND
                            PROCESS_ID = @ProcessId AND NODE_ID = @NodeId AND
                            VERSION = @Version AND USABLE_REQUIRED = @UsableRequired";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sp_sql);
                // The process id string is converted to binary to match the column type.
                databaseAccessor.AddInParameter(command, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(command, "@Version", System.Data.DbType.Double, version);
                databaseAccessor.AddInParameter(command, "@NodeId", System.Data.DbType.Int16, nodeId);
                databaseAccessor.AddInParameter(command, "@UsableRequired", System.Data.DbType.String, "U");

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // A null id becomes an empty string, and it is still added for a Worker
                        // row.
                        string resourceId = reader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // RESOURCE_TYPE is read as an Int16 and cast to the enum. Rows of any type
                        // other than Group or Worker are ignored.
                        ResourceType resourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        if (resourceType == ResourceType.Group)
                        {
                            ResourceIdentity resourceIdentity = new ResourceIdentity();
                            resourceIdentity.Id = resourceId;
                            resourceIdentity.ResourceType = ResourceType.Group;
                            // Group members are resolved through GetRuntimeMembersOfGroup with
                            // false as its flag. A null or empty result adds nothing for that
                            // group.
                            ResourceCollection runtimeMembersOfGroup = GetRuntimeMembersOfGroup(resourceIdentity, false);
                            if (runtimeMembersOfGroup != null && runtimeMembersOfGroup.Count > 0)
                            {
                                foreach (Resource workerRes in runtimeMembersOfGroup)
                                {
                                    // The linear search by id prevents duplicates when a worker
                                    // belongs to several listed groups or is also listed directly.
                                    if (resources.Find(delegate (Resource item)
                                    { return item.Identity.Id == workerRes.Identity.Id; }) == null)
                                    {
                                        // Only the id and the type are copied into a fresh
                                        // Resource, so the result carries no other member details.
                                        resource = new Resource();
                                        resource.Identity = new ResourceIdentity();
                                        resource.Identity.Id = workerRes.Identity.Id;
                                        resource.Identity.ResourceType = workerRes.Identity.ResourceType;
                                        resources.Add(resource);
                                    }
                                }
                            }
                        }
                        else if (resourceType == ResourceType.Worker)
                        {
                            // A directly assigned worker is skipped when an earlier group
                            // expansion or row already added it.
                            if (resources.Find(delegate (Resource item)
                            { return item.Identity.Id == resourceId; }) == null)
                            {
                                resource = new Resource();
                                resource.Identity = new ResourceIdentity();
                                resource.Identity.Id = resourceId;
                                resource.Identity.ResourceType = resourceType;
                                resources.Add(resource);
                            }
                        }
                    }
                }
            }
            catch (DbException e)
            {
                // Database errors are rewrapped as a DatabaseException system error, with the
                // original exception passed along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
            }

            // If no rows match, an empty collection is returned, not null.
            return resources;
        }

        /// <summary>
        /// Returns an open reader over the resources that the session's resource can see, so the
        /// caller owns the reader and must dispose it.
        /// </summary>
        private DatabaseReader GetResourcesData(string sessionId, string categoryId, short resourceType)
        {
            string sp_sql = string.Empty;
            string resourceId = string.Empty;

            // The session is resolved through the user repository to find the resource id of the
            // calling user.
            IUserRepository userRepository = RepositoryFactory.CreateUserRepository();

            SessionSummary sessionSummary = new SessionSummary(sessionId);
            Session session = userRepository.ValidateSession(sessionSummary);

            // When the session does not validate, resourceId stays empty, and it is still bound as
            // the @ResourceID parameter.
            if (session != null)
            {
                resourceId = session.ResourceId;
            }

            string resourceTypeString = string.Empty;
            // A negative resourceType selects the list for AllResourceTypes. Otherwise the given
            // type's string from GetResourcesTypeString fills the IN clause.
            if (resourceType < 0)
            {
                resourceTypeString = GetResourcesTypeString(Convert.ToInt16(ResourceType.AllResourceTypes, CultureInfo.InvariantCulture));
            }
            else
            {
                resourceTypeString = GetResourcesTypeString(resourceType);
            }

            string sqlInjection = string.Empty;
            // Placeholder {0} takes the resource type list and {1} takes the optional category
            // condition. Visibility requires that the resource's category is accessible to the
            // session resource directly or through a group it belongs to.
            sp_sql = @"	SELECT DISTINCT	AW_RESOURCE.RESOURCE_ID,
								AW_RESOURCE.RESOURCE_NAME,
								AW_RESOURCE.RESOURCE_TYPE,
								AW_RESOURCE.SKILL_LEVEL_MAX,
								AW_RESOURCE.SKILL_LEVEL_MIN,
								AW_RESOURCE.SECURITY_LEVEL,
								AW_RESOURCE.SERVER_ID,
								KNOWN_SERVERS.SERVER_NAME
						FROM	AW_RESOURCE WITH (NOLOCK),
								KNOWN_SERVERS WITH (NOLOCK),
								CATEGORY_ACCESS CA WITH (NOLOCK)
						WHERE	AW_RESOURCE.SKILL_LEVEL_MAX <= @MaxSkillLevel
						AND		AW_RESOURCE.SKILL_LEVEL_MIN >= @MinSkillLevel
					    AND		AW_RESOURCE.SECURITY_LEVEL <= @MaxSecurityLevel
						AND		AW_RESOURCE.RESOURCE_TYPE IN ({0})
						 {1}
						AND		AW_RESOURCE.CATEGORY_ID = CA.CATEGORY_ID
						AND		(CA.RESOURCE_ID = @ResourceId
						OR		CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID = @ResourceId))
					    AND		AW_RESOURCE.RESOURCE_ID  <> @SystemResourceId
                        AND AW_RESOURCE.RESOURCE_ID <> @TaldeRoCustomerResourceId
					    AND		KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
						ORDER BY AW_RESOURCE.RESOURCE_TYPE DESC, AW_RESOURCE.RESOURCE_NAME";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

            // Only a categoryId different from this fixed id adds a category condition. With this
            // id, resources from all accessible categories are returned.
            if (categoryId != "DF6F07856D1D47BBB68F35901162EAD1")
            {
                sqlInjection = "AND AW_RESOURCE.CATEGORY_ID  = @CategoryId";
            }

            // string.Format fills both placeholders. When no category condition is used, {1}
            // becomes an empty string.
            sp_sql = string.Format(CultureInfo.InvariantCulture, sp_sql, resourceTypeString, sqlInjection);

            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sp_sql);
            // These bounds keep resources whose skill levels lie within 1..10 and whose security
            // level is at most 10.
            databaseAccessor.AddInParameter(command, "@MaxSkillLevel", System.Data.DbType.Int16, (short)10);
            databaseAccessor.AddInParameter(command, "@MinSkillLevel", System.Data.DbType.Int16, (short)1);
            databaseAccessor.AddInParameter(command, "@MaxSecurityLevel", System.Data.DbType.Int16, (short)10);

            // This test must match the one above, so that @CategoryId is bound exactly when the
            // SQL text contains it.
            if (categoryId != "DF6F07856D1D47BBB68F35901162EAD1")
            {
                databaseAccessor.AddInParameter(command, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
            }

            databaseAccessor.AddInParameter(command, "@ResourceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            // Two fixed resource ids are always left out of the result.
            databaseAccessor.AddInParameter(command, "@SystemResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
            databaseAccessor.AddInParameter(command, "@TaldeRoCustomerResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("BCE5F4910FB311D493A7005004AE9629"));

            // The reader is returned while still open, and closing it is left to the caller.
            return databaseAccessor.ExecuteReader(command);
        }
        /// <summary>
        /// Counts the live activities assigned to a chosen set of resources that fall within the
        /// given resource's skill range and security level. The activity name and the process id
        /// filters are optional. Each distinct job, embedded process count and node combination
        /// counts once.
        /// </summary>
        private long GetNumberOfActivitiesAssignedToResourceInternal(ResourceIdentity resourceIdentity, bool useActivityName, string activityName,
                                                                     bool useProcessId, ProcessIdentity processIdentity, short resourcesIncluded, ResourceSummaryCollection resourceSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The id must be present, because it serves both the resource lookup and
            // GenerateResourceList.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            long totalActivities = 0;

            try
            {
                bool isWindowsTimestampedColumn = false;
                // The resource's runtime information provides the skill and security values that
                // are bound below. The flag returned through ref is not used afterwards.
                Resource resource = GetRuntimeResourceInfoInternal(resourceIdentity, ref isWindowsTimestampedColumn);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // {OJ ...} is the ODBC outer-join escape, which keeps activities that have no
                // embedded process row. DISTINCT removes duplicates when several assigned
                // resources share an activity.
                string sp_sql = @"select  distinct LIVE_ACTIVITY.JOB_ID , LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT , LIVE_ACTIVITY.NODE_ID
                                FROM {OJ LIVE_ACTIVITY LEFT OUTER JOIN EMBEDDED_PROCESS ON
                                LIVE_ACTIVITY.JOB_ID = EMBEDDED_PROCESS.JOB_ID AND
                                LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = EMBEDDED_PROCESS.EMBEDDED_PROCESS_COUNT},
                                LIVE_ACTIVITY_RESOURCE,
                                JOB,
                                AW_RESOURCE WHERE
                                    LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                    AND LIVE_ACTIVITY_RESOURCE.JOB_ID = LIVE_ACTIVITY.JOB_ID
                                    AND JOB.JOB_ID = LIVE_ACTIVITY.JOB_ID
                                    AND LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT
                                    AND LIVE_ACTIVITY_RESOURCE.NODE_ID = LIVE_ACTIVITY.NODE_ID
                                    AND LIVE_ACTIVITY.SECURITY >= @SecurityLevel
                                    AND LIVE_ACTIVITY.SKILL BETWEEN @SkillLevelMax AND @SkillLevelMin ";

                if (useActivityName)
                {
                    // The condition text and its parameter are added under the same flag, so the
                    // SQL text and the bound parameters always match.
                    sp_sql += " AND NODE_NAME = @NodeName ";
                }

                if (useProcessId)
                {
                    sp_sql += "  AND JOB.PROCESS_ID = @ProcessId ";
                }

                // This will generate the list of resources required to satisfy the resourcesIncluded param.
                string resourcesList = GenerateResourceList(databaseAccessor, resourcesIncluded, resourceSummaryCollection, resourceIdentity.Id);
                // An empty list means no resource qualifies, so the method returns 0 without
                // querying.
                if (string.IsNullOrEmpty(resourcesList))
                {
                    return totalActivities;
                }

                // The list holds values already formatted as literals by FormatGuid, so they are
                // placed directly inside the IN parentheses.
                sp_sql += " AND LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID IN (";
                sp_sql += resourcesList;
                sp_sql += ") ";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sp_sql);
                if (useActivityName)
                {
                    databaseAccessor.AddInParameter(command, "@NodeName", System.Data.DbType.String, activityName);
                }

                if (useProcessId)
                {
                    databaseAccessor.AddInParameter(command, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                }

                // The SQL uses BETWEEN @SkillLevelMax AND @SkillLevelMin, so SkillLevelMax must be
                // the lower number or no rows match.
                databaseAccessor.AddInParameter(command, "@SkillLevelMax", System.Data.DbType.Int16, resource.SkillLevelMax);
                databaseAccessor.AddInParameter(command, "@SkillLevelMin", System.Data.DbType.Int16, resource.SkillLevelMin);
                databaseAccessor.AddInParameter(command, "@SecurityLevel", System.Data.DbType.Int16, resource.SecurityLevel);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // Rows are counted on the client by reading every one instead of using SQL
                    // COUNT.
                    while (reader.Read())
                    {
                        totalActivities++;
                    }
                }

                return totalActivities;
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
            }
        }

        /// <summary>
        /// Turns resourcesIncluded into a comma-separated list of ids formatted by the accessor.
        /// The list can hold only the current resource, only the summary collection's resources, or
        /// both.
        /// </summary>
        private string GenerateResourceList(DatabaseAccessor databaseAccessor, short resourcesIncluded, ResourceSummaryCollection resourceSummaryCollection, string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            long numberOfResources = 0;
            string resourcesList = string.Empty;
            string resourcesList2 = string.Empty;
            string currentResourceId = string.Empty;
            // The short is cast to the enum. A value matching none of the branches gives an empty
            // string, which makes the caller return 0.
            ResourceToIncludeType resourceToIncludeType = (ResourceToIncludeType)resourcesIncluded;

            if (resourceToIncludeType == ResourceToIncludeType.CurrentResource)
            {
                resourcesList = databaseAccessor.FormatGuid(resourceId);
            }
            else if (resourceToIncludeType == ResourceToIncludeType.AssignedResources || resourceToIncludeType == ResourceToIncludeType.AssignedResourcesAndUser)
            {
                // A null or empty collection leaves numberOfResources at 0, so the loop below adds
                // nothing.
                if (resourceSummaryCollection != null && resourceSummaryCollection.Count > 0)
                {
                    numberOfResources = resourceSummaryCollection.Count;
                }

                for (int i = 0; i < numberOfResources; i++)
                {
                    currentResourceId = resourceSummaryCollection[i].Identity.Id;
                    currentResourceId = databaseAccessor.FormatGuid(currentResourceId);

                    // A comma follows every id except the last. Example: ids A and B give "fa,fb",
                    // where fa and fb are the formatted values.
                    if (i != (numberOfResources - 1))
                    {
                        currentResourceId += ",";
                    }

                    // Build up resources list as we loop through the resource values
                    resourcesList2 += currentResourceId;
                } // end for

                // assign completed resource list string to return variable
                resourcesList = resourcesList2;
            }

            // For AssignedResourcesAndUser, the user's own id is appended after the assigned ids,
            // and the leading comma is added only if some ids already exist.
            if (resourcesIncluded == (short)ResourceToIncludeType.AssignedResourcesAndUser)
            {
                if (resourcesList != null && resourcesList.Length > 0)
                {
                    resourcesList += ",";
                }

                // Example: "fa,fb" becomes "fa,fb,fu". With no assigned resources, the result is
                // just "fu".
                resourcesList += databaseAccessor.FormatGuid(resourceId);
            }

            return resourcesList;
        }

        /// <summary>
        /// This method "undelegates" the delegated resource from the server based on the corresponding resource ID. This method then first checks if
        /// the resource is a valid resource and checks the server ID for that particular resource's version of the primary server. Once it is determined that the
        /// resource is a valid resource ID and the checks are completed, the method sends the reource ID for the method to execute the deletion of the
        /// "undelegated" resource.
        /// </summary>
        /// <param name="resourceIdentity">The identity of the resource to be "undelegated"</param>
        private void InternalUNDelegate(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            ServerIdentity serverIdentity = new ServerIdentity();
            // The validity check is made against this fixed server id.
            serverIdentity.Id = "C2C2FCD06C7311d3806A00104B71BD07";

            if (!IsValidResourceForActivity(resourceIdentity, serverIdentity))
            {
                // An invalid resource raises a CustomMessageException user error with no extra
                // detail, and no delegation rows are deleted.
                throw ExceptionHandler.CreateUserException(ErrorCode.CustomMessageException, null);
            }

            UNDelegateResource(resourceIdentity);
        }

        /// <summary>
        /// This method undelegates the resource with the resource ID given from the database.
        /// </summary>
        private void UNDelegateResource(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            // Every delegation row in which this resource is the delegator is deleted at once.
            string sp_sql = "DELETE FROM DELEGATION WHERE DELEGATOR = @ResourceId";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sp_sql);
                databaseAccessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // ExecuteNonQuery returns the number of deleted rows, and this count decides
                // whether a delegation existed.
                int recordsAffected = databaseAccessor.ExecuteNonQuery(command);
                // Deleting nothing means the resource had no delegation, so the caller gets
                // DelegationDoesNotExist.
                if (recordsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DelegationDoesNotExist, null);
                }
            }
            catch (DbException e)
            {
                // Database failures during the delete are rewrapped as a DatabaseException system
                // error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
            }
        }
    }
}
