/*
 * Private helpers of the resource repository that read the AW_RESOURCE, NT_RESOURCE and calendar
 * debit/credit tables, each opening a new DatabaseAccessor on the main connection string. The
 * lookup helpers turn a filter type, a login name, a role or group name, or an email address into
 * resource summaries or string ids, and the login lookup falls back to the role/group lookup. The
 * cost helper reads a resource's fixed and unit rates and adds a time-based part. The loan helpers
 * first gather date-specific loan rows and merge duplicates, then expand weekly work-pattern loans
 * onto each calendar day of the range, merge them by resource and date, and sort the result.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Security;

namespace DalsaTix.Repository.SqlCommon {
    /// <summary>
    /// Repository class for the Resource collection/instance classes
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository {

        #region Private Methods

        /// <summary>
        /// Returns a summary (id, trimmed name, type, server id) for every AW_RESOURCE row that
        /// passes the filter's type condition, leaving out the single row whose id equals
        /// SYSTEM_RESOURCE_ID. Binary ids come back as strings through BinaryConverter, and a null
        /// name becomes an empty string. When nothing matches, the result is an empty collection,
        /// not null.
        /// </summary>
        private ResourceSummaryCollection GetResourcesUsingFilterInternal(ResFilterType filterType) {

            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            ResourceSummary resource = null;


            string sql = null;
            try {

                // The constant goes through BinaryConverter and is bound as a binary parameter,
                // because RESOURCE_ID is compared as binary.
                const string SYSTEM_RESOURCE_ID = "7DF43CCDF24611D2804B00104B71BD10";

                string whereClause = this.DetermineWhereClauseUsingFilter(filterType);
                // An empty clause, which every filter other than Human, Machines and Roles
                // produces, means no type restriction. The WHERE then keeps only the system-row
                // exclusion, so the two branches differ only by the leading condition and its AND.
                if (whereClause.Length > 0) {
                    sql = "SELECT RESOURCE_ID , RESOURCE_NAME, RESOURCE_TYPE, SERVER_ID\r\n" +
                          "\t\t\t\t\t\t        FROM AW_RESOURCE\r\n" +
                          "\t\t\t\t\t\t        WHERE " + whereClause +
                          " AND RESOURCE_ID <> @SystemResourceID";
                } else {
                    sql = "SELECT RESOURCE_ID , RESOURCE_NAME, RESOURCE_TYPE, SERVER_ID\r\n" +
                          "\t\t\t\t\t\t        FROM AW_RESOURCE\r\n" +
                          "\t\t\t\t\t\t        WHERE RESOURCE_ID <> @SystemResourceID";
                }

                var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                var cmdSearchResource = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(cmdSearchResource, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(SYSTEM_RESOURCE_ID));

                using (var drResource = databaseAccessor.ExecuteReader(cmdSearchResource)) {
                    while (drResource.Read()) {
                        resource = new ResourceSummary();
                        // Columns are read by position and must follow the SELECT order: 0 id, 1
                        // name, 2 type, 3 server id.
                        resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drResource.GetColumnValue(0));
                        resource.Identity.Name = drResource.IsDBNull(1) ? string.Empty : Convert.ToString(drResource.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        // RESOURCE_TYPE is read as Int16 and cast to ResourceType. The cast
                        // succeeds even for a number that has no enum member.
                        resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(drResource.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resource.Server = new ServerIdentity();
                        resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])drResource.GetColumnValue(3));
                        resources.Add(resource);
                    }
                }

            } catch (Exception) {
                // Rethrows the caught exception unchanged, so callers see the original error and
                // stack trace.
                throw;
            }

            return resources;
        }

        /// <summary>
        /// Builds a parenthesized OR list of RESOURCE_TYPE values from the ResourceType enum
        /// integers, formatted with the invariant culture. Human covers the human type and its
        /// remote-user variant. Machines covers the machine and external types with their
        /// remote-user variants. Roles covers the role type alone. Because filterType equals at
        /// most one of these, at most one assignment runs. The leading and trailing spaces let the
        /// caller splice the text directly after WHERE and before AND.
        /// </summary>
        private string DetermineWhereClauseUsingFilter(ResFilterType filterType) {

            string strWhereClause = string.Empty;
            if (filterType == ResFilterType.Human) {
                strWhereClause = " (RESOURCE_TYPE = " + ((int)ResourceType.HumanResource).ToString(CultureInfo.InvariantCulture) +
                                                  " OR RESOURCE_TYPE = " + ((int)ResourceType.HumanResourceRemoteUser).ToString(CultureInfo.InvariantCulture) +
                                                  ") ";
            }
            if (filterType == ResFilterType.Machines) {
                strWhereClause = " (RESOURCE_TYPE = " + ((int)ResourceType.MachineResource).ToString(CultureInfo.InvariantCulture) +
                                                  " OR RESOURCE_TYPE = " + ((int)ResourceType.MachineResourceRemoteUser).ToString(CultureInfo.InvariantCulture) +
                                                  " OR RESOURCE_TYPE = " + ((int)ResourceType.ExternalResource).ToString(CultureInfo.InvariantCulture) +
                                                  " OR RESOURCE_TYPE = " + ((int)ResourceType.ExternalResourceRemoteUser).ToString(CultureInfo.InvariantCulture) +
                                                  ") ";
            }
            if (filterType == ResFilterType.Roles) {
                strWhereClause = " (RESOURCE_TYPE = " + ((int)ResourceType.Role).ToString(CultureInfo.InvariantCulture) +
                                          ") ";

            }
            return strWhereClause;
        }

        /// <summary>
        /// Finds AW_RESOURCE rows by exact RESOURCE_NAME and returns the id of the first row read,
        /// but only when its type is Role or SecurityGroup. A missing row and a row of any other
        /// type both raise the CannotGetHumanWithResourceName user exception, so callers cannot
        /// tell the two cases apart. Any further rows with the same name are never examined.
        /// </summary>
        private string GetRoleOrGroupIdUsingName(string resourceName) {

            // A null or empty name throws through ArgumentValidator, which reports it under the
            // parameter name "name".
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", resourceName);

            string sql = "SELECT RESOURCE_ID, RESOURCE_TYPE FROM AW_RESOURCE WHERE RESOURCE_NAME = @ResourceName";
            string resourceID = null;

            try {

                var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                var cmdResource = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(cmdResource, "@ResourceName", DbType.String, resourceName);

                using (var drResource = databaseAccessor.ExecuteReader(cmdResource)) {
                    if (drResource.Read()) {
                        // The column is read as short, so the enum cases are cast through int to
                        // short for the switch to compare them.
                        var readResourceType = Convert.ToInt16(drResource.GetColumnValue(1), CultureInfo.InvariantCulture);
                        switch (readResourceType) {
                            case (short)((int)ResourceType.Role):
                            case (short)((int)ResourceType.SecurityGroup):
                            resourceID = BinaryConverter.ConvertByteToString((byte[])drResource.GetColumnValue(0));
                            break;
                            default:
                                throw ExceptionHandler.CreateUserException(ErrorCode.CannotGetHumanWithResourceName, null);
                        }
                    } else {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CannotGetHumanWithResourceName, null);
                    }
                }
            } catch (Exception) {
                throw;
            }
            return resourceID;
        }

        /// <summary>
        /// Resolves a login or role/group name to the string form of its RESOURCE_ID. It first
        /// matches NT_RESOURCE.NT_NAME against the name upper-cased with the invariant culture, so
        /// "abc" is searched as "ABC". If no row matches, it falls back to
        /// GetRoleOrGroupIdUsingName, which either returns a role or group id or throws. The
        /// fallback path therefore never returns null.
        /// </summary>
        private string GetBinaryResourceIdFromStringResId(string resourceName) {

            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", resourceName);

            string sql = "SELECT RESOURCE_ID FROM NT_RESOURCE WHERE NT_NAME = @NTName";
            string resourceID = null;

            try {
                string searchResource = resourceName.ToUpper(CultureInfo.InvariantCulture);

                var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                var cmdResource = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(cmdResource, "@NTName", DbType.String, searchResource);

                using (var drResource = databaseAccessor.ExecuteReader(cmdResource)) {
                    if (drResource.Read()) {
                        resourceID = BinaryConverter.ConvertByteToString((byte[])drResource.GetColumnValue(0));
                    } else {
                        // The fallback passes the original casing, because RESOURCE_NAME is
                        // compared exactly as given rather than upper-cased.
                        resourceID = this.GetRoleOrGroupIdUsingName(resourceName);
                    }
                }
            } catch (Exception) {
                throw;
            }
            return resourceID;
        }

        /// <summary>
        /// Gets the ID given an email address
        /// </summary>
        /// <param name="emailAddress">The email address to be used to retrieve the ID</param>
        /// <returns>The resource ID that uses that email address</returns>
        private string GetIdFromEmailAddress(string emailAddress) {

            ArgumentValidator.ValidateStringForNotNullOrEmpty("emailAddress", emailAddress);

            string sql = "SELECT RESOURCE_ID FROM AW_RESOURCE WHERE EMAIL_ADDRESS = @EmailAddress";
            string resourceID = null;

            try {

                var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                var cmdResource = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(cmdResource, "@EmailAddress", DbType.String, emailAddress);

                using (var drResource = databaseAccessor.ExecuteReader(cmdResource)) {
                    // Only the first matching row is used. When no row matches, the method returns
                    // null instead of throwing, unlike the name lookups above.
                    if (drResource.Read()) {
                        resourceID = BinaryConverter.ConvertByteToString((byte[])drResource.GetColumnValue(0));
                    }
                }
            } catch (Exception) {
                throw;
            }
            return resourceID;
        }

        /// <summary>
        /// Joins AW_RESOURCE to NT_RESOURCE on RESOURCE_ID and finds the row whose NT_NAME equals
        /// the upper-cased name. It returns that row's id and trimmed resource name, and passes the
        /// stored password back through the ref parameter. The password is assigned only when a row
        /// is found, and a null column yields an empty string. When no row is found, it throws
        /// CannotGetHumanWithResourceName and leaves password as the caller passed it. resourceName
        /// must be non-null, since ToUpper runs before any check.
        /// </summary>
        private ResourceIdentity GetResourceInfoAndPassword(string resourceName, ref string password) {

            ResourceIdentity resourceIdentity = null;

            string searchResource = resourceName.ToUpper(CultureInfo.InvariantCulture);

            string sql = "SELECT aw_resource.resource_id, resource_name, password\r\n" +
                         "\t\t\t\t\t\tFROM aw_resource,nt_resource\r\n" +
                         "\t\t\t\t\t\twhere aw_resource.resource_id = nt_resource.resource_id\r\n" +
                         "\t\t\t\t\t\tand  nt_resource.nt_name = @ResourceName";

            var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

            var cmdResource = databaseAccessor.GetSqlStringCommand(sql);

            databaseAccessor.AddInParameter(cmdResource, "@ResourceName", DbType.String, searchResource);

            using (var drResource = databaseAccessor.ExecuteReader(cmdResource)) {
                if (drResource.Read()) {
                    resourceIdentity = new ResourceIdentity();
                    resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])drResource.GetColumnValue(0));
                    resourceIdentity.Name = Convert.ToString(drResource.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    password = drResource.IsDBNull(2) ? string.Empty : Convert.ToString(drResource.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                } else {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotGetHumanWithResourceName, null);
                }
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Returns the fixed charge plus a variable charge worked out from the time spent. Example:
        /// fixed 10, unit rate 30 with UNIT_TYPE Hours, 5400 seconds, completed: CalcVarCost gives
        /// 5400 × 30/3600 = 45, so the result is 55. If no row has this id, both parts stay 0 and 0
        /// is returned. resourceIdentity must be non-null, because its Id is converted before the
        /// query runs.
        /// </summary>
        private double GetCostInternal(ResourceIdentity resourceIdentity, long timeSpentInSeconds, bool activityCompleted) {
            double resCostVariable = 0;
            double resCostFixed = 0;
            try {
                string sql = "SELECT CHARGE_FIXED_RATE , UNIT_CHARGE_RATE, UNIT_TYPE\r\n" +
                             "\t\t\t\t\t\t\tFROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

                var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                var cmdResource = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(cmdResource, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                double unitChargeRate = 0;
                PeriodType unitType = PeriodType.Days;
                using (var drResource = databaseAccessor.ExecuteReader(cmdResource)) {
                    if (drResource.Read()) {
                        double resChargeFixed = Convert.ToDouble(drResource.GetColumnValue(0), CultureInfo.InvariantCulture);
                        unitChargeRate = Convert.ToDouble(drResource.GetColumnValue(1), CultureInfo.InvariantCulture);
                        unitType = (PeriodType)Convert.ToInt16(drResource.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The variable part is added only for a completed activity. Otherwise the
                        // result is the fixed rate alone, whatever the time spent.
                        if (activityCompleted) {
                            resCostVariable = this.CalcVarCost(timeSpentInSeconds, unitType, unitChargeRate);
                        }
                        resCostFixed = resChargeFixed + resCostVariable;
                    }
                }
            } catch (Exception) {
                throw;
            }
            return resCostFixed;
        }

        /// <summary>
        /// Turns the per-unit rate into a per-second rate and multiplies it by the seconds spent.
        /// Example: Days, rate 864, 43200 seconds gives 864/86400 = 0.01 per second, and 0.01 ×
        /// 43200 = 432. Zero or negative time returns 0. A PeriodType other than Minutes, Hours or
        /// Days leaves the rate unchanged, so it is treated as a per-second rate.
        /// </summary>
        private double CalcVarCost(long timeSpentInSeconds, PeriodType unitType, double unitChargeRate) {
            double resCostVariable = 0;
            double changeRate = unitChargeRate;

            if (timeSpentInSeconds <= 0)
                return resCostVariable;

            if (unitType == PeriodType.Minutes) {
                changeRate = unitChargeRate / 60;
            } else if (unitType == PeriodType.Hours) {
                changeRate = unitChargeRate / 3600;
            } else if (unitType == PeriodType.Days) {
                changeRate = unitChargeRate / 86400;
            }
            resCostVariable = timeSpentInSeconds * changeRate;
            return resCostVariable;
        }

        /// <summary>
        /// Combines two sources of loans to a group: date-specific debit/credit rows, read first,
        /// and weekly work-pattern debit/credit rows keyed by day of week. Pattern rows are
        /// expanded onto each calendar day from fromDate to toDate and added into the date-based
        /// list. Durations for the same resource and date are summed. An empty or null group id
        /// means loans to any group. returnEmailId adds the resource's email to each entry.
        /// </summary>
        private ResourceOnLoanCollection GetResourcesOnLoanBetweenDatesInternal(DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupID, bool returnEmailId) {

            string sql = null;
            string inClause = null;
            // Date-specific entries come first, so the expansion below can add pattern minutes
            // onto them instead of creating a duplicate entry for the same day.
            ResourceOnLoanCollection resourcesOnLoan = InternalGetResourcesBetweenDates(fromDate, toDate, onLoanGroupID, returnEmailId);

            bool dayOfWeekWiseSearch = false;
            // When toDate is at least six days after fromDate, every weekday occurs in the range,
            // so no weekday filter is needed. Example: Monday to the following Monday is 7 days,
            // so no filter is applied. Monday to Wednesday is 2 days, so the filter is on.
            if (toDate.AddDays(-6).CompareTo(fromDate) >= 0) {
                dayOfWeekWiseSearch = false;
            } else {
                dayOfWeekWiseSearch = true;
            }

            int rowCount = 0;
            if (dayOfWeekWiseSearch) {
                //for all dates between fromDate and toDate we need to check the debit credit day tables
                //for work pattern gaps within that date range. We need workday-of-week
                //values (from DayOfWeek enumeration) for each day in this sequence. Then we need to
                //restrict the query to this generated list of integers
                TimeSpan timeSpan = toDate - fromDate;
                // One day is added so the count is inclusive of both ends. TimeSpan.Days drops
                // partial days, so Monday to Wednesday gives 3.
                timeSpan = timeSpan.Add(new TimeSpan(1, 0, 0, 0));
                int days = timeSpan.Days;
                // DayOfWeek runs from Sunday = 0, so adding 1 gives the 1-based numbering (Sunday
                // = 1 … Saturday = 7) that DAY_OF_WEEK is compared against. Monday therefore
                // becomes 2.
                int day = (int)fromDate.DayOfWeek + 1;
                // The returned text is concatenated straight into the SQL below as the IN list for
                // DAY_OF_WEEK.
                inClause = this.GetInClause(days, day);

            } // End if checking if DayOfWeek fix needs to be done

            // The reader below depends on this column order: 0 resource id, 1 resource name, 2
            // group id, 3 group name, 4 day of week, 5 minutes, and 6 email only when it is
            // selected.
            sql = "SELECT CALENDAR_WORK_PATTERN.RESOURCE_ID,\r\n" +
                                "\t\t\t\t\t\t\t\tAW_RESOURCE_RESOURCE_NAME.RESOURCE_NAME,\r\n" +
                                "\t\t\t\t\t\t\t\tCALENDAR_DEBIT_CREDIT_DAY.ON_LOAN_TO_GRP_RES_ID,\r\n" +
                                "\t\t\t\t\t\t\t\tAW_RESOURCE_GRP_RES_NAME.RESOURCE_NAME,\r\n" +
                                "\t\t\t\t\t\t\t\tCALENDAR_DEBIT_CREDIT_DAY.DAY_OF_WEEK,\r\n" +
                                "\t\t\t\t\t\t\t\tCALENDAR_DEBIT_CREDIT_DAY.DURATION_IN_MINS ";
            if (returnEmailId) {
                sql += ",AW_RESOURCE_RESOURCE_NAME.EMAIL_ADDRESS ";
            }
            sql += " FROM CALENDAR_DEBIT_CREDIT_DAY LEFT OUTER JOIN CALENDAR_WORK_PATTERN ON\r\n" +
                                   "\t\t\t\t\t\t\t\t   CALENDAR_WORK_PATTERN.WORK_PATTERN_ID=CALENDAR_DEBIT_CREDIT_DAY.WORK_PATTERN_ID\r\n" +
                                   "\t\t\t\t\t\t\t\t   LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_RESOURCE_NAME\r\n" +
                                   "\t\t\t\t\t\t\t\t   ON CALENDAR_WORK_PATTERN.RESOURCE_ID = AW_RESOURCE_RESOURCE_NAME.RESOURCE_ID\r\n" +
                                   "\t\t\t\t\t\t\t\t   LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_GRP_RES_NAME\r\n" +
                                   "\t\t\t\t\t\t\t\t   ON CALENDAR_DEBIT_CREDIT_DAY.ON_LOAN_TO_GRP_RES_ID = AW_RESOURCE_GRP_RES_NAME.RESOURCE_ID\r\n" +
                                   "\t\t\t\t\t\t\t\t   WHERE ON_LOAN_TO_GRP_RES_ID IS NOT NULL";
            // The group condition here and the parameter binding below use the same test and must
            // stay in step. Otherwise the command would reference @GroupId without a bound value,
            // or bind an unused parameter.
            if (onLoanGroupID != null && onLoanGroupID.Id != null && onLoanGroupID.Id.Length > 0) {
                sql += " AND CALENDAR_DEBIT_CREDIT_DAY.ON_LOAN_TO_GRP_RES_ID IN (@GroupId)";
            }
            if (dayOfWeekWiseSearch) {
                sql += " AND (CALENDAR_DEBIT_CREDIT_DAY.DAY_OF_WEEK IN (" + inClause + ")) ";
            }
            var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);
            var cmdLoanedResource = databaseAccessor.GetSqlStringCommand(sql);

            if (onLoanGroupID != null && onLoanGroupID.Id != null && onLoanGroupID.Id.Length > 0) {
                databaseAccessor.AddInParameter(cmdLoanedResource, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(onLoanGroupID.Id));
            }

            ResourceOnLoan resourceOnLoan = new ResourceOnLoan();
            ResourceOnLoanCollection resourcesForDays = new ResourceOnLoanCollection();

            using (var drloanedResource = databaseAccessor.ExecuteReader(cmdLoanedResource)) {
                while (drloanedResource.Read()) {
                    resourceOnLoan = new ResourceOnLoan();
                    resourceOnLoan.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drloanedResource.GetColumnValue(0));
                    resourceOnLoan.Identity.Name = Convert.ToString(drloanedResource.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    resourceOnLoan.OnLoanToGroup.Id = drloanedResource.IsDBNull(2) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])drloanedResource.GetColumnValue(2));
                    resourceOnLoan.OnLoanToGroup.Name = drloanedResource.IsDBNull(3) ? string.Empty : Convert.ToString(drloanedResource.GetColumnValue(3), CultureInfo.InvariantCulture).TrimEnd();
                    // Pattern rows carry no date, only the 1-based weekday that CombineResources
                    // uses to place them on calendar days.
                    resourceOnLoan.DayOfWeek = Convert.ToInt16(drloanedResource.GetColumnValue(4), CultureInfo.InvariantCulture);
                    resourceOnLoan.TotalDurationInMinutes = Convert.ToInt64(drloanedResource.GetColumnValue(5), CultureInfo.InvariantCulture);
                    if (returnEmailId) {
                        // Column 6 exists only when the email column was added to the SELECT, so
                        // this read must stay under the same returnEmailId test.
                        resourceOnLoan.EmailAddress = drloanedResource.IsDBNull(6) ? string.Empty : Convert.ToString(drloanedResource.GetColumnValue(6), CultureInfo.InvariantCulture).TrimEnd();
                    }
                    resourcesForDays.Add(resourceOnLoan);
                }
            }

            rowCount = resourcesForDays.Count;

            // With no pattern rows, the date-based list is returned as it is, apart from sorting.
            if (rowCount > 0) {
                this.CombineResources(rowCount, fromDate, toDate, ref resourcesOnLoan, resourcesForDays);
            }
            // The order comes from ResourceOnLoanCollection's own Sort.
            resourcesOnLoan.Sort();
            return resourcesOnLoan;
        }

        /// <summary>
        /// Reads the date-specific loans whose WORKDAY_DATE falls within the range and whose group
        /// id is not null, optionally limited to one group. It then merges rows with the same
        /// resource and date into one entry with summed minutes.
        /// </summary>
        private ResourceOnLoanCollection InternalGetResourcesBetweenDates(DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupID, bool returnEmailId) {

            ResourceOnLoan resourceOnLoan = new ResourceOnLoan();
            ResourceOnLoanCollection resourcesOnLoan = new ResourceOnLoanCollection();
            string sql = null;

            sql = "SELECT CALENDAR_DEBIT_CREDIT_DATE.RESOURCE_ID,\r\n" +
                        "\t\t\t\t\t\tAW_RESOURCE_RESOURCE_NAME.RESOURCE_NAME,\r\n" +
                        "\t\t\t\t\t\tCALENDAR_DEBIT_CREDIT_DATE.ON_LOAN_TO_GRP_RES_ID,\r\n" +
                        "\t\t\t\t\t\tAW_RESOURCE_GRP_RES_NAME.RESOURCE_NAME,\r\n" +
                        "\t\t\t\t\t\tCALENDAR_DEBIT_CREDIT_DATE.WORKDAY_DATE,\r\n" +
                        "\t\t\t\t\t\tCALENDAR_DEBIT_CREDIT_DATE.DURATION_IN_MINS ";
            if (returnEmailId) {
                sql += ",AW_RESOURCE_RESOURCE_NAME.EMAIL_ADDRESS ";
            }
            sql += " FROM CALENDAR_DEBIT_CREDIT_DATE\r\n" +
                       "\t\t\t\t\tLEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_RESOURCE_NAME\r\n" +
                       "\t\t\t\t\tON CALENDAR_DEBIT_CREDIT_DATE.RESOURCE_ID = AW_RESOURCE_RESOURCE_NAME.RESOURCE_ID\r\n" +
                       "\t\t\t\t\tLEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_GRP_RES_NAME\r\n" +
                       "\t\t\t\t\tON CALENDAR_DEBIT_CREDIT_DATE.ON_LOAN_TO_GRP_RES_ID = AW_RESOURCE_GRP_RES_NAME.RESOURCE_ID\r\n" +
                       "\t\t\t\t\tWHERE CALENDAR_DEBIT_CREDIT_DATE.WORKDAY_DATE >= @FromDate AND CALENDAR_DEBIT_CREDIT_DATE.WORKDAY_DATE <= @ToDate\r\n" +
                       "\t\t\t\t\tAND CALENDAR_DEBIT_CREDIT_DATE.ON_LOAN_TO_GRP_RES_ID IS NOT NULL";

            if (onLoanGroupID != null && onLoanGroupID.Id != null && onLoanGroupID.Id.Length > 0) {
                sql += " AND CALENDAR_DEBIT_CREDIT_DATE.ON_LOAN_TO_GRP_RES_ID IN (@GroupId)";
            }

            var databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);
            var cmdLoanedResource = databaseAccessor.GetSqlStringCommand(sql);
            // Both bounds are inclusive and bound as full DateTime values, so any time-of-day part
            // of fromDate or toDate takes part in the comparison.
            databaseAccessor.AddInParameter(cmdLoanedResource, "@FromDate", DbType.DateTime, fromDate);
            databaseAccessor.AddInParameter(cmdLoanedResource, "@ToDate", DbType.DateTime, toDate);

            if (onLoanGroupID != null && onLoanGroupID.Id != null && onLoanGroupID.Id.Length > 0) {
                databaseAccessor.AddInParameter(cmdLoanedResource, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(onLoanGroupID.Id));
            }

            using (var drloanedResource = databaseAccessor.ExecuteReader(cmdLoanedResource)) {
                while (drloanedResource.Read()) {
                    resourceOnLoan = new ResourceOnLoan();
                    resourceOnLoan.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drloanedResource.GetColumnValue(0));
                    resourceOnLoan.Identity.Name = Convert.ToString(drloanedResource.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    resourceOnLoan.OnLoanToGroup.Id = drloanedResource.IsDBNull(2) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])drloanedResource.GetColumnValue(2));
                    resourceOnLoan.OnLoanToGroup.Name = drloanedResource.IsDBNull(3) ? string.Empty : Convert.ToString(drloanedResource.GetColumnValue(3), CultureInfo.InvariantCulture).TrimEnd();
                    // A null date is replaced by the current time rather than left unset.
                    resourceOnLoan.OnLoanDate = drloanedResource.IsDBNull(4) ? DateTime.Now : Convert.ToDateTime(drloanedResource.GetColumnValue(4), CultureInfo.InvariantCulture);
                    resourceOnLoan.TotalDurationInMinutes = Convert.ToInt64(drloanedResource.GetColumnValue(5), CultureInfo.InvariantCulture);
                    if (returnEmailId) {
                        resourceOnLoan.EmailAddress = drloanedResource.IsDBNull(6) ? string.Empty : Convert.ToString(drloanedResource.GetColumnValue(6), CultureInfo.InvariantCulture).TrimEnd();
                    }
                    resourcesOnLoan.Add(resourceOnLoan);
                }
            }
            // Several rows for the same resource and day are collapsed here, so the later
            // expansion only has to find one entry per resource and date.
            resourcesOnLoan = this.CombineResourcesBasedoOnTimeCategory(resourcesOnLoan);
            return resourcesOnLoan;
        }

        /// <summary>
        /// Walks each calendar day from fromDate's midnight for the inclusive day count. For each
        /// pattern row whose weekday matches that day, it adds the row's minutes to the entry with
        /// the same resource id and OnLoanDate, or appends a new entry dated that day. Example:
        /// range Monday to Wednesday, a Tuesday pattern row of 120 minutes, and a date row of 60
        /// minutes for the same resource on Tuesday give a single Tuesday entry of 180 minutes.
        /// Entries appended here are searched again on later iterations, so two pattern rows for
        /// one resource and weekday end up summed.
        /// </summary>
        private void CombineResources(long rowCount, DateTime fromDate, DateTime toDate, ref ResourceOnLoanCollection resources, ResourceOnLoanCollection resourcesForDays) {
            TimeSpan timeDiff = toDate - fromDate;
            TimeSpan noOfDays = new TimeSpan(1, 0, 0, 0);
            timeDiff = timeDiff + noOfDays;
            int totalDays = timeDiff.Days;
            // Dates are normalized to midnight so they compare equal to OnLoanDate values read for
            // whole days. A date row carrying a time part would not match and would get a separate
            // entry.
            DateTime actualDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 0, 0, 0);

            for (int i = 0; i < totalDays; i++) {
                for (int j = 0; j < rowCount; j++) {
                    ResourceOnLoan rResource = resourcesForDays[j];
                    // Applies the same +1 conversion to DayOfWeek as the in-clause, so Sunday
                    // matches DAY_OF_WEEK 1.
                    if ((short)((int)actualDate.DayOfWeek + 1) == rResource.DayOfWeek) {
                        bool isMatchFound = false;
                        for (int l = 0; l < resources.Count && !isMatchFound; l++) {
                            ResourceOnLoan resourceOnLoan = resources[l];
                            string resourceId = resourceOnLoan.Identity.Id;
                            // Matching uses only the resource id and date, not the group. Loans of
                            // one resource to different groups on the same day are summed into the
                            // first entry found.
                            if (rResource.Identity.Id == resourceId && resourceOnLoan.OnLoanDate == actualDate) {
                                resourceOnLoan.TotalDurationInMinutes += rResource.TotalDurationInMinutes;
                                isMatchFound = true;
                            }
                        }
                        if (!isMatchFound) {
                            ResourceOnLoan dayResource = new ResourceOnLoan();
                            dayResource.Identity.Id = rResource.Identity.Id;
                            dayResource.Identity.Name = rResource.Identity.Name;
                            dayResource.OnLoanToGroup.Id = rResource.OnLoanToGroup.Id;
                            dayResource.OnLoanToGroup.Name = rResource.OnLoanToGroup.Name;
                            dayResource.DayOfWeek = rResource.DayOfWeek;
                            dayResource.TotalDurationInMinutes = rResource.TotalDurationInMinutes;
                            dayResource.EmailAddress = rResource.EmailAddress;
                            dayResource.OnLoanDate = actualDate;
                            resources.Add(dayResource);
                        }
                    }
                }
                // Steps forward one whole day. The loop counter, not the date, ends the walk.
                actualDate += noOfDays;
            }
        }

        /// <summary>
        /// Merges entries that share a resource id and OnLoanDate, keeping the first one seen and
        /// adding the later entries' minutes to it. Its group, name and email stay as they were.
        /// Order follows first appearance. Example: two Tuesday rows of 30 and 45 minutes for one
        /// resource become one entry of 75.
        /// </summary>
        private ResourceOnLoanCollection CombineResourcesBasedoOnTimeCategory(ResourceOnLoanCollection resources) {
            ResourceOnLoanCollection resourcesOnLoan = new ResourceOnLoanCollection();

            for (int i = 0; i < resources.Count; i++) {
                ResourceOnLoan rOnLoan = resources[i];
                bool isMatchFound = false;

                for (int j = 0; j < resourcesOnLoan.Count; j++) {
                    ResourceOnLoan rOnTimeCatLoan = resourcesOnLoan[j];
                    if (rOnLoan.Identity.Id == rOnTimeCatLoan.Identity.Id && rOnLoan.OnLoanDate == rOnTimeCatLoan.OnLoanDate) {
                        resourcesOnLoan[j].TotalDurationInMinutes += rOnLoan.TotalDurationInMinutes;
                        isMatchFound = true;
                        break;
                    }
                }
                if (!isMatchFound) {
                    resourcesOnLoan.Add(rOnLoan);
                }
            }
            return resourcesOnLoan;
        }

        #endregion
    }
}
