/*
 * Reads and writes job and deployment schedules on SQL Server: public methods validate their
 * arguments, turn off AutomaticallyPopulate on identities they receive, and pass a SQL string to
 * one of three private workers. ReadSchedules runs a SELECT built from ScheduleColumns, maps each
 * row by column position into a JobSchedule and, when asked, loads its initial variables with one
 * more query per schedule. SaveSchedule binds every schedule field for an INSERT or UPDATE and
 * then writes the variable rows. UpdateDueDate writes only the occurrence count and next due date.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.DeploymentSchedules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Repository for the job (and deployment) schedules: the rows of JOB_CREATION_SCHEDULE, keyed
    /// by their binary UNIQUE_ID (the identity's ScheduleId) and numbered by SCHEDULE_ID (its Id),
    /// their initial variables in JOB_CREATION_SCHEDULE_PARAM, their settings as SETTINGS_XML and a
    /// deployment schedule's runs in DEPLOYMENT_SCHEDULE_HISTORY. Each method opens its own accessor
    /// on the main database.
    /// </summary>
    public class JobSchedulerCommonRepository : BaseRepository, IJobSchedulerRepository
    {
        /// <summary>
        /// The select list and FROM clause shared by every schedule query, used as "SELECT" +
        /// ScheduleColumns + a WHERE or ORDER BY tail; the leading and trailing spaces keep the
        /// joined words apart. ReadSchedules reads these columns by position (0 UNIQUE_ID to 28
        /// SETTINGS_XML), so adding, removing or moving a column means changing every ordinal
        /// there. The subquery takes the process name of the highest VERSION of the process. The
        /// outer joins keep schedules that have no category or no lock, which then give nulls at
        /// ordinals 5 and 26.
        /// </summary>
        private const string ScheduleColumns = @" S.UNIQUE_ID, S.SCHEDULE_ID, S.SCHEDULE_NAME, S.SCHEDULE_TYPE, S.CATEGORY_ID, C.NAME, S.PROCESS_ID,
                                    (SELECT TOP 1 P.PROCESS_NAME FROM BUSINESS_PROCESS P WHERE P.PROCESS_ID = S.PROCESS_ID ORDER BY P.VERSION DESC),
                                    S.TIMESPAN_IN_MINS, S.NO_OF_OCCURS, S.NO_OF_OCCURS_SO_FAR, S.NO_OF_JOBS_TO_CREATE, S.NEXT_DUE_DATE,
                                    S.USE_START_BY_DATE, S.START_BY_DATE, S.USE_END_BY_DATE, S.END_BY_DATE, S.SET_TIME, S.MONTHLY, S.USE_WEEKDAYS,
                                    S.DAYS_OF_WEEK, S.ONE_ACTIVE_AT_TIME, S.SCHEDULE_ACTIVE, S.USE_BUSINESS_CALENDAR, S.LAST_MODIFIED_DATE,
                                    S.LOCKED_BY, R.RESOURCE_NAME, S.LAST_MODIFIED_USER, S.SETTINGS_XML
                                    FROM JOB_CREATION_SCHEDULE S WITH (NOLOCK)
                                    LEFT OUTER JOIN CATEGORY C ON C.CATEGORY_ID = S.CATEGORY_ID
                                    LEFT OUTER JOIN AW_RESOURCE R ON R.RESOURCE_ID = S.LOCKED_BY ";

        /// <summary>
        /// The highest schedule number (0 without schedules).
        /// </summary>
        public int GetMaxScheduleId()
        {
            // A database failure is rethrown as a system exception with SqlOperationFailed,
            // wrapping the DbException.
            try
            {
                // Every method builds its own accessor on MainDBConnectionString, so no connection
                // or state is shared between calls.
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // ISNULL turns the NULL that MAX gives on an empty table into 0, so AddJobSchedule
                // numbers the first schedule 1.
                return Convert.ToInt32(accessor.ExecuteScalar(accessor.GetSqlStringCommand("SELECT ISNULL(MAX(SCHEDULE_ID), 0) FROM JOB_CREATION_SCHEDULE")), CultureInfo.InvariantCulture);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Every schedule with its initial variables and settings.
        /// </summary>
        public JobScheduleCollection GetAllScheduleEntries()
        {
            // names and values are null, so no parameters are bound; details true costs one extra
            // query per schedule to load its initial variables.
            return this.ReadSchedules("SELECT" + ScheduleColumns + "ORDER BY S.SCHEDULE_ID", null, null, true);
        }

        /// <summary>
        /// Stores the schedule's count of occurrences so far and its next due date.
        /// </summary>
        public void UpdateNumberOfOccursSoFarAndNextDueDate(JobSchedule jobScheduler)
        {
            // Only the argument is checked here; UpdateDueDate checks its Identity.
            ArgumentValidator.ValidateForNotNull("jobScheduler", jobScheduler);
            // Both the count and the due date are taken from the object, so this overwrites
            // whatever count is stored.
            this.UpdateDueDate("UPDATE JOB_CREATION_SCHEDULE SET NO_OF_OCCURS_SO_FAR = @NoOfOccursSoFar, NEXT_DUE_DATE = @NextDueDate WHERE UNIQUE_ID = @ScheduleId", jobScheduler);
        }

        /// <summary>
        /// Stores the schedule's next due date.
        /// </summary>
        public void UpdateNextDueDate(JobSchedule jobScheduler)
        {
            // UpdateDueDate binds @NoOfOccursSoFar for every statement, but this statement writes
            // only NEXT_DUE_DATE and leaves the stored count as it is.
            ArgumentValidator.ValidateForNotNull("jobScheduler", jobScheduler);
            // Rows are matched by UNIQUE_ID, so an identity without a ScheduleId matches no stored
            // schedule.
            this.UpdateDueDate("UPDATE JOB_CREATION_SCHEDULE SET NEXT_DUE_DATE = @NextDueDate WHERE UNIQUE_ID = @ScheduleId", jobScheduler);
        }

        /// <summary>
        /// Deletes a schedule and its initial variables (its deployment history is deleted by the
        /// server repository).
        /// </summary>
        public void DeleteJobScheduler(JobScheduleIdentity jobSchedulerIdentity)
        {
            // The identity is used only for its ScheduleId, which keys both deletes.
            ArgumentValidator.ValidateForNotNull("jobSchedulerIdentity", jobSchedulerIdentity);
            // Turned off before the identity's properties are read, as every public method here
            // does with identities it is given.
            jobSchedulerIdentity.AutomaticallyPopulate = false;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The variable rows are deleted first and the schedule row second. Each statement
                // runs as a separate command on the same accessor.
                foreach (string sql in new[] { "DELETE FROM JOB_CREATION_SCHEDULE_PARAM WHERE UNIQUE_ID = @ScheduleId", "DELETE FROM JOB_CREATION_SCHEDULE WHERE UNIQUE_ID = @ScheduleId" })
                {
                    DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                    // A fresh command is built for each statement, so the @ScheduleId parameter is
                    // bound anew each time.
                    accessor.AddInParameter(command, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobSchedulerIdentity.ScheduleId));
                    accessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException dbException)
            {
                // Deletes report DatabaseUpdateFailed. Deleting a ScheduleId that is not stored
                // affects no rows and raises no error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
            }
        }

        /// <summary>
        /// Counts one more occurrence of the schedule and stores its next due date.
        /// </summary>
        public void IncrementNumberOfOccursSoFarAndNextDueDate(JobSchedule jobScheduler)
        {
            // The database raises its own count, so concurrent increments are not lost. ISNULL
            // makes a NULL count become 1. NoOfOccursProcessed on the object is bound but not used
            // by this statement, and is not changed by the call.
            ArgumentValidator.ValidateForNotNull("jobScheduler", jobScheduler);
            this.UpdateDueDate("UPDATE JOB_CREATION_SCHEDULE SET NO_OF_OCCURS_SO_FAR = ISNULL(NO_OF_OCCURS_SO_FAR, 0) + 1, NEXT_DUE_DATE = @NextDueDate WHERE UNIQUE_ID = @ScheduleId", jobScheduler);
        }

        /// <summary>
        /// Stores the schedule over the stored schedule of its ScheduleId, its initial variables
        /// replaced; returns the schedule as stored before when getRollbackLogData is set, else the
        /// schedule given. A name another schedule has is refused (DuplicateJobScheduleFound).
        /// </summary>
        public JobSchedule UpdateJobSchedule(JobSchedule jobScheduler, bool getRollbackLogData)
        {
            // Identity must be set because SaveSchedule reads its ScheduleId, Id, Name and
            // ScheduleType.
            ArgumentValidator.ValidateForNotNull("jobScheduler", jobScheduler);
            ArgumentValidator.ValidateForNotNull("jobScheduler.Identity", jobScheduler.Identity);
            // Turned off before Identity is used to look up or save the stored schedule.
            jobScheduler.Identity.AutomaticallyPopulate = false;

            // The stored state has to be read before SaveSchedule overwrites it. The value can be
            // null when no schedule has this ScheduleId. Without getRollbackLogData no read is
            // made and the argument itself is returned.
            JobSchedule storedSchedule = getRollbackLogData ? this.GetScheduleDetails(jobScheduler.Identity) : jobScheduler;
            // The statement sets neither UNIQUE_ID nor SCHEDULE_ID, so the schedule keeps its key
            // and number; the @ScheduleNumber that SaveSchedule binds is not referenced here.
            // replaceParameters true deletes the stored variable rows before InitParameters are
            // inserted.
            this.SaveSchedule(@"UPDATE JOB_CREATION_SCHEDULE SET SCHEDULE_NAME = @ScheduleName, SCHEDULE_TYPE = @ScheduleType, CATEGORY_ID = @CategoryId,
                                    PROCESS_ID = @ProcessId, TIMESPAN_IN_MINS = @TimeSpanInMins, NO_OF_OCCURS = @NoOfOccurs, NO_OF_OCCURS_SO_FAR = @NoOfOccursSoFar,
                                    NO_OF_JOBS_TO_CREATE = @NoOfJobsToCreate, NEXT_DUE_DATE = @NextDueDate, USE_START_BY_DATE = @UseStartByDate,
                                    START_BY_DATE = @StartByDate, USE_END_BY_DATE = @UseEndByDate, END_BY_DATE = @EndByDate, SET_TIME = @SetTime,
                                    MONTHLY = @Monthly, USE_WEEKDAYS = @UseWeekdays, DAYS_OF_WEEK = @DaysOfWeek, ONE_ACTIVE_AT_TIME = @OneActiveAtTime,
                                    SCHEDULE_ACTIVE = @ScheduleActive, USE_BUSINESS_CALENDAR = @UseBusinessCalendar, LAST_MODIFIED_DATE = @LastModifiedDate,
                                    LAST_MODIFIED_USER = @LastModifiedUser, SETTINGS_XML = @SettingsXml
                                    WHERE UNIQUE_ID = @ScheduleId", jobScheduler, true);
            // This is either the state before the update or the argument, depending on
            // getRollbackLogData.
            return storedSchedule;
        }

        /// <summary>
        /// Inserts a schedule under a new ScheduleId (unless it has one) and the next schedule
        /// number (unless it has one); returns its identity. A name another schedule has is
        /// refused (DuplicateJobScheduleFound).
        /// </summary>
        public JobScheduleIdentity AddJobSchedule(JobSchedule jobScheduler)
        {
            // The identity is filled in place, and the same object is returned, so the caller's
            // schedule also carries the new ScheduleId and number.
            ArgumentValidator.ValidateForNotNull("jobScheduler", jobScheduler);
            ArgumentValidator.ValidateForNotNull("jobScheduler.Identity", jobScheduler.Identity);
            jobScheduler.Identity.AutomaticallyPopulate = false;
            // A caller may supply its own ScheduleId, for example to keep the key of an imported
            // schedule; only an empty or null one is replaced by a generated GUID.
            if (string.IsNullOrEmpty(jobScheduler.Identity.ScheduleId))
            {
                jobScheduler.Identity.ScheduleId = BinaryConverter.GenerateGuid();
            }

            // An Id of 0 means "no number yet". With stored numbers up to 7 the new schedule gets
            // 8, and with none it gets 1.
            if (jobScheduler.Identity.Id == 0)
            {
                jobScheduler.Identity.Id = this.GetMaxScheduleId() + 1;
            }

            // replaceParameters is false because a new ScheduleId has no stored variable rows to
            // remove; the schedule's InitParameters are still inserted after the row.
            this.SaveSchedule(@"INSERT INTO JOB_CREATION_SCHEDULE (UNIQUE_ID, SCHEDULE_ID, SCHEDULE_NAME, SCHEDULE_TYPE, CATEGORY_ID, PROCESS_ID, TIMESPAN_IN_MINS,
                                    NO_OF_OCCURS, NO_OF_OCCURS_SO_FAR, NO_OF_JOBS_TO_CREATE, NEXT_DUE_DATE, USE_START_BY_DATE, START_BY_DATE, USE_END_BY_DATE,
                                    END_BY_DATE, SET_TIME, MONTHLY, USE_WEEKDAYS, DAYS_OF_WEEK, ONE_ACTIVE_AT_TIME, SCHEDULE_ACTIVE, USE_BUSINESS_CALENDAR,
                                    LAST_MODIFIED_DATE, LAST_MODIFIED_USER, SETTINGS_XML)
                                    VALUES (@ScheduleId, @ScheduleNumber, @ScheduleName, @ScheduleType, @CategoryId, @ProcessId, @TimeSpanInMins,
                                    @NoOfOccurs, @NoOfOccursSoFar, @NoOfJobsToCreate, @NextDueDate, @UseStartByDate, @StartByDate, @UseEndByDate,
                                    @EndByDate, @SetTime, @Monthly, @UseWeekdays, @DaysOfWeek, @OneActiveAtTime, @ScheduleActive, @UseBusinessCalendar,
                                    @LastModifiedDate, @LastModifiedUser, @SettingsXml)", jobScheduler, false);
            // The same Identity object the caller passed in, now with ScheduleId and Id set.
            return jobScheduler.Identity;
        }

        /// <summary>
        /// At most pageSize schedules, in schedule number order, after the schedule number of the
        /// identity given; LastJobSchedule names the last one of the page.
        /// </summary>
        public JobSchedules RetrievePage(JobScheduleIdentity jobSchedulerIdentity, int pageSize)
        {
            // The identity is only a cursor: its Id is the schedule number after which the page
            // starts.
            ArgumentValidator.ValidateForNotNull("jobSchedulerIdentity", jobSchedulerIdentity);
            jobSchedulerIdentity.AutomaticallyPopulate = false;

            // LastJobSchedule is set only when the page has rows, so an empty page leaves it as a
            // new JobSchedules has it.
            JobSchedules page = new JobSchedules();
            // Keyset paging on SCHEDULE_ID. An Id of 0 starts at the first schedule, because
            // stored numbers begin at 1. Example: stored numbers 3, 5 and 9 with pageSize 2 give 3
            // and 5 from Id 0; passing Id 5 then gives 9.
            page.JobScheduleCollection = this.ReadSchedules("SELECT TOP (@PageSize)" + ScheduleColumns + "WHERE S.SCHEDULE_ID > @LastScheduleNumber ORDER BY S.SCHEDULE_ID",
                new[] { "@PageSize", "@LastScheduleNumber" }, new object[] { pageSize, jobSchedulerIdentity.Id }, true);
            // The last row has the highest number in the page, because the query orders by
            // SCHEDULE_ID; its identity is the cursor for the next call.
            if (page.JobScheduleCollection.Count > 0)
            {
                page.LastJobSchedule = page.JobScheduleCollection[page.JobScheduleCollection.Count - 1].Identity;
            }

            return page;
        }

        /// <summary>
        /// The schedule of the identity's ScheduleId with its initial variables and settings, null
        /// when there is none.
        /// </summary>
        public JobSchedule GetScheduleDetails(JobScheduleIdentity jobScheduleIdentity)
        {
            // Also used by UpdateJobSchedule for rollback data and by IsJobScheduleLocked.
            ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);
            jobScheduleIdentity.AutomaticallyPopulate = false;
            // details true loads the initial variables along with the row.
            JobScheduleCollection schedules = this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.UNIQUE_ID = @ScheduleId",
                new[] { "@ScheduleId" }, new object[] { BinaryConverter.ConvertStringToByte(jobScheduleIdentity.ScheduleId) }, true);
            // UNIQUE_ID identifies one schedule, so the first row read is the result.
            return schedules.Count == 0 ? null : schedules[0];
        }

        /// <summary>
        /// The name of the schedule of the ScheduleId given (empty when there is none).
        /// </summary>
        public string GetScheduleNameByScheduleId(string scheduleId)
        {
            // A null or empty scheduleId is refused before any query runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("scheduleId", scheduleId);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand("SELECT SCHEDULE_NAME FROM JOB_CREATION_SCHEDULE WHERE UNIQUE_ID = @ScheduleId");
                accessor.AddInParameter(command, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(scheduleId));
                // ExecuteScalar gives null when no row matches and DBNull when the name column is
                // NULL; both cases are returned as an empty string.
                object name = accessor.ExecuteScalar(command);
                // Trim strips padding from the stored name, as ReadSchedules does for names.
                return name == null || name == DBNull.Value ? string.Empty : Convert.ToString(name, CultureInfo.InvariantCulture).Trim();
            }
            catch (DbException dbException)
            {
                // Lookups report SqlOperationFailed, while ReadSchedules reports SqlDataError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Summaries of the schedules of the filter's type, of its category when it names one, by
        /// name.
        /// </summary>
        public JobScheduleSummaryCollection GetJobSchedules(JobScheduleFilter jobScheduleFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobScheduleFilter", jobScheduleFilter);
            // A filter without a category passes a null category id, which selects schedules of
            // every category.
            string categoryId = jobScheduleFilter.Category == null ? null : jobScheduleFilter.Category.Id;
            JobScheduleSummaryCollection summaries = new JobScheduleSummaryCollection();
            // The schedule type is cast to short, so ParameterType binds it as Int16. When the
            // @CategoryId value is null, ParameterType still binds it as Binary because the name
            // ends in Id, and the IS NULL test lets every row through. details is false because
            // summaries carry no variables.
            foreach (JobSchedule schedule in this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.SCHEDULE_TYPE = @ScheduleType AND (@CategoryId IS NULL OR S.CATEGORY_ID = @CategoryId) ORDER BY S.SCHEDULE_NAME",
                new[] { "@ScheduleType", "@CategoryId" }, new object[] { (short)jobScheduleFilter.ScheduleType, BinaryConverter.ConvertStringToByte(categoryId) }, false))
            {
                // Each summary copies only the fields a listing shows; the identity, category and
                // LockedBy objects are shared with the schedule that was read, not copied.
                JobScheduleSummary summary = new JobScheduleSummary();
                summary.Identity = schedule.Identity;
                // The process name is the one from ScheduleColumns' subquery, the name of the
                // highest version.
                summary.Process = new ProcessIdentity { Id = schedule.BusinessProcessId, Name = schedule.BusinessProcessName };
                summary.NextDueDate = schedule.NextDueDate;
                summary.IsActive = schedule.ScheduleActive;
                summary.LastModifiedDate = schedule.LastModifiedDate;
                summary.Category = schedule.Category;
                summary.LockedBy = schedule.LockedBy;
                summaries.Add(summary);
            }

            return summaries;
        }

        /// <summary>
        /// Fills the identity from the stored schedule of its ScheduleId, else of its schedule
        /// number, else of its name; an identity with no stored schedule is returned as given.
        /// </summary>
        public JobScheduleIdentity GetJobScheduleIdentity(JobScheduleIdentity jobScheduleIdentity)
        {
            // The identity is filled in place and returned, so the caller's object is changed.
            ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);
            jobScheduleIdentity.AutomaticallyPopulate = false;

            // Precedence is ScheduleId, then schedule number, then name. For example, an identity
            // with no ScheduleId and Id 12 is looked up by SCHEDULE_ID = 12, and its Name is
            // ignored.
            JobScheduleCollection schedules;
            if (!string.IsNullOrEmpty(jobScheduleIdentity.ScheduleId))
            {
                // details is false because only the identity fields are needed.
                schedules = this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.UNIQUE_ID = @ScheduleId", new[] { "@ScheduleId" }, new object[] { BinaryConverter.ConvertStringToByte(jobScheduleIdentity.ScheduleId) }, false);
            }
            else if (jobScheduleIdentity.Id != 0)
            {
                schedules = this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.SCHEDULE_ID = @ScheduleNumber", new[] { "@ScheduleNumber" }, new object[] { jobScheduleIdentity.Id }, false);
            }
            else
            {
                // With neither key set the name is used. Several schedules can share a name, for
                // example in different categories, and the first row read wins.
                schedules = this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.SCHEDULE_NAME = @ScheduleName", new[] { "@ScheduleName" }, new object[] { jobScheduleIdentity.Name }, false);
            }

            // With no match the identity keeps exactly the values it came with.
            if (schedules.Count > 0)
            {
                // All four identity fields are overwritten, so a name given with a ScheduleId is
                // replaced by the stored name.
                jobScheduleIdentity.Id = schedules[0].Identity.Id;
                jobScheduleIdentity.ScheduleId = schedules[0].Identity.ScheduleId;
                jobScheduleIdentity.Name = schedules[0].Identity.Name;
                jobScheduleIdentity.ScheduleType = schedules[0].Identity.ScheduleType;
            }

            return jobScheduleIdentity;
        }

        /// <summary>
        /// The resource that holds the schedule's lock, null when it is not locked.
        /// </summary>
        public ResourceIdentity IsJobScheduleLocked(JobScheduleIdentity scheduleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("scheduleIdentity", scheduleIdentity);
            // This reads the whole schedule, variables included, only to get its lock holder.
            JobSchedule schedule = this.GetScheduleDetails(scheduleIdentity);
            // LockedBy is filled by ReadSchedules only when LOCKED_BY is not NULL; a ScheduleId
            // with no stored schedule also gives null.
            return schedule == null ? null : schedule.LockedBy;
        }

        /// <summary>
        /// The schedules of the ScheduleIds given, or with areScheduleIdsPassed false of the names
        /// given, with their initial variables and settings.
        /// </summary>
        public JobScheduleCollection GetScheduleDetailsByIdentities(StringCollection identityCollection, bool areScheduleIdsPassed)
        {
            // One query runs per entry, in input order. Entries with no match add nothing,
            // repeated entries add the schedule again, and a name can add several schedules.
            ArgumentValidator.ValidateForNotNull("identityCollection", identityCollection);
            JobScheduleCollection schedules = new JobScheduleCollection();
            foreach (string identity in identityCollection)
            {
                // areScheduleIdsPassed picks the column the entries are matched against: UNIQUE_ID
                // for ScheduleIds, SCHEDULE_NAME for names.
                schedules.AddRange(areScheduleIdsPassed
                    ? this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.UNIQUE_ID = @ScheduleId", new[] { "@ScheduleId" }, new object[] { BinaryConverter.ConvertStringToByte(identity) }, true)
                    : this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.SCHEDULE_NAME = @ScheduleName", new[] { "@ScheduleName" }, new object[] { identity }, true));
            }

            return schedules;
        }

        /// <summary>
        /// The identity of the schedule of the identity's name in the category, null when there is
        /// none.
        /// </summary>
        public JobScheduleIdentity GetJobScheduleIdentityUsingNameAndCategory(JobScheduleIdentity jobScheduleIdentity, CategoryIdentity categoryIdentity)
        {
            // Both identities are required, but only the schedule name and the category id are
            // used.
            ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            // Unlike GetJobSchedules, a null category id gives no match here, because the query
            // has no IS NULL test.
            JobScheduleCollection schedules = this.ReadSchedules("SELECT" + ScheduleColumns + "WHERE S.SCHEDULE_NAME = @ScheduleName AND S.CATEGORY_ID = @CategoryId",
                new[] { "@ScheduleName", "@CategoryId" }, new object[] { jobScheduleIdentity.Name, BinaryConverter.ConvertStringToByte(categoryIdentity.Id) }, false);
            // Only the identity is returned. If several rows match, the first row read is used.
            return schedules.Count == 0 ? null : schedules[0].Identity;
        }

        /// <summary>
        /// The schedules of the filter's categories (with UseCategoryFilter or UseModifiedDateFilter,
        /// when it names categories) and of its modification dates (with UseModifiedDateFilter).
        /// </summary>
        public JobScheduleIdentityCollection GetJobSchedulesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // Neither flag set, or no categories with only UseCategoryFilter, leaves the query
            // unfiltered and returns every schedule.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            // A null category list is treated as empty, which switches the category filter off.
            StringCollection categories = packageArtifactFilter.Categories ?? new StringCollection();
            bool byCategory = (packageArtifactFilter.UseCategoryFilter || packageArtifactFilter.UseModifiedDateFilter) && categories.Count > 0;
            // "WHERE 1 = 1" lets every optional condition below start with AND, whichever ones are
            // added.
            StringBuilder sql = new StringBuilder("SELECT" + ScheduleColumns + "WHERE 1 = 1");
            // names and values are parallel lists, so each condition adds its name and value at
            // the same index for ReadSchedules to bind.
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
            // byCategory in the loop condition skips the loop entirely when the category filter
            // does not apply.
            for (int index = 0; byCategory && index < categories.Count; index++)
            {
                // Builds an IN list with one numbered parameter per category. With three
                // categories it appends " AND S.CATEGORY_ID IN (@Category0, @Category1,
                // @Category2)", and with one it appends " AND S.CATEGORY_ID IN (@Category0)". The
                // closing bracket is added with the last element.
                sql.Append(index == 0 ? " AND S.CATEGORY_ID IN (" : ", ").Append("@Category" + index.ToString(CultureInfo.InvariantCulture)).Append(index == categories.Count - 1 ? ")" : string.Empty);
                names.Add("@Category" + index.ToString(CultureInfo.InvariantCulture));
                // Category ids are converted to bytes, so ParameterType binds them as Binary.
                values.Add(BinaryConverter.ConvertStringToByte(categories[index]));
            }

            // The start date applies whenever the date filter is on. The end date is an upper
            // bound only when it has a value, so a filter without one covers everything modified
            // since the start.
            if (packageArtifactFilter.UseModifiedDateFilter)
            {
                sql.Append(" AND S.LAST_MODIFIED_DATE >= @StartLastModifiedDate");
                names.Add("@StartLastModifiedDate");
                values.Add(packageArtifactFilter.StartLastModifiedDate);
                if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                {
                    sql.Append(" AND S.LAST_MODIFIED_DATE <= @EndLastModifiedDate");
                    names.Add("@EndLastModifiedDate");
                    // A boxed nullable with a value is a boxed DateTime, so ParameterType binds it
                    // as DateTime.
                    values.Add(packageArtifactFilter.EndLastModifiedDate);
                }
            }

            JobScheduleIdentityCollection identities = new JobScheduleIdentityCollection();
            // details is false because only identities are returned.
            foreach (JobSchedule schedule in this.ReadSchedules(sql.ToString(), names.ToArray(), values.ToArray(), false))
            {
                identities.Add(schedule.Identity);
            }

            return identities;
        }

        /// <summary>
        /// Whether the schedule of the identity's ScheduleId is stored in the category (an import
        /// does not overwrite it then).
        /// </summary>
        public bool DoesJobScheduleExist(JobScheduleIdentity jobScheduleIdentity, string categoryId)
        {
            // The match needs both the ScheduleId and the category; a schedule stored under the
            // same ScheduleId in another category gives false.
            ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);
            jobScheduleIdentity.AutomaticallyPopulate = false;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // COUNT always returns exactly one row, so ExecuteScalar never comes back empty
                // here.
                DatabaseCommand command = accessor.GetSqlStringCommand("SELECT COUNT(1) FROM JOB_CREATION_SCHEDULE WHERE UNIQUE_ID = @ScheduleId AND CATEGORY_ID = @CategoryId");
                accessor.AddInParameter(command, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobScheduleIdentity.ScheduleId));
                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                return Convert.ToInt32(accessor.ExecuteScalar(command), CultureInfo.InvariantCulture) > 0;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbException);
            }
        }

        /// <summary>
        /// The recorded runs of a deployment schedule, the latest first, with the error of a failed
        /// one.
        /// </summary>
        public DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(JobScheduleIdentity jobScheduleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);
            jobScheduleIdentity.AutomaticallyPopulate = false;
            // An unknown ScheduleId or a schedule with no recorded runs gives an empty collection,
            // not null.
            DeploymentScheduleHistoryCollection histories = new DeploymentScheduleHistoryCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // SET_TIME DESC puts the most recent run first.
                DatabaseCommand command = accessor.GetSqlStringCommand("SELECT STATUS, ERROR FROM DEPLOYMENT_SCHEDULE_HISTORY WHERE UNIQUE_ID = @ScheduleId ORDER BY SET_TIME DESC");
                accessor.AddInParameter(command, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobScheduleIdentity.ScheduleId));
                // The using block disposes the reader even when a conversion throws partway
                // through.
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        DeploymentScheduleHistory history = new DeploymentScheduleHistory();
                        // Every history entry refers to the same identity object that was passed
                        // in.
                        history.ScheduleIdentity = jobScheduleIdentity;
                        // STATUS is read as a 16-bit number and cast to the enum; a NULL status
                        // would fail this conversion.
                        history.Status = (DeploymentScheduleStatusType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The ERROR column holds XML of a DeploymentScheduleErrorResult; when it
                        // is NULL, ErrorResult stays unset.
                        if (!reader.IsDBNull(1))
                        {
                            history.ErrorResult = (DeploymentScheduleErrorResult)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(DeploymentScheduleErrorResult));
                        }

                        histories.Add(history);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped here, as SqlDataError; errors from the casts or from
                // XML conversion pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbException);
            }

            return histories;
        }

        #region Private

        /// <summary>
        /// Shared by the three due-date updates. Each caller has already checked jobScheduler for
        /// null, so only its Identity is checked here.
        /// </summary>
        private void UpdateDueDate(string sql, JobSchedule jobScheduler)
        {
            ArgumentValidator.ValidateForNotNull("jobScheduler.Identity", jobScheduler.Identity);
            jobScheduler.Identity.AutomaticallyPopulate = false;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                // Bound for every statement; a statement that does not mention @NoOfOccursSoFar
                // leaves it unused.
                accessor.AddInParameter(command, "@NoOfOccursSoFar", DbType.Int16, jobScheduler.NoOfOccursProcessed);
                accessor.AddInParameter(command, "@NextDueDate", DbType.DateTime, jobScheduler.NextDueDate);
                // The ScheduleId string is converted to the binary form UNIQUE_ID is stored in, as
                // everywhere in this class.
                accessor.AddInParameter(command, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobScheduler.Identity.ScheduleId));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
            }
        }

        /// <summary>
        /// Runs the insert or update of a schedule, then stores its initial variables in place of
        /// the stored ones.
        /// </summary>
        private void SaveSchedule(string sql, JobSchedule jobScheduler, bool replaceParameters)
        {
            // Throws DuplicateJobScheduleFound or DatabaseUpdateFailed. When an exception is
            // thrown, statements that already ran, such as the row write or the variable delete,
            // are not undone by this method.
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                // Converted once and reused for the row and for every variable statement.
                byte[] scheduleId = BinaryConverter.ConvertStringToByte(jobScheduler.Identity.ScheduleId);
                accessor.AddInParameter(command, "@ScheduleId", DbType.Binary, scheduleId);
                // Bound for both statements; only the INSERT uses @ScheduleNumber, so an update
                // keeps the stored number.
                accessor.AddInParameter(command, "@ScheduleNumber", DbType.Int32, jobScheduler.Identity.Id);
                accessor.AddInParameter(command, "@ScheduleName", DbType.String, jobScheduler.Identity.Name);
                accessor.AddInParameter(command, "@ScheduleType", DbType.Int16, (short)jobScheduler.Identity.ScheduleType);
                // A schedule without a category passes a null id to the conversion.
                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobScheduler.Category == null ? null : jobScheduler.Category.Id));
                accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobScheduler.BusinessProcessId));
                accessor.AddInParameter(command, "@TimeSpanInMins", DbType.Int64, jobScheduler.TimeSpanInMins);
                accessor.AddInParameter(command, "@NoOfOccurs", DbType.Int16, jobScheduler.NoOfOccurs);
                accessor.AddInParameter(command, "@NoOfOccursSoFar", DbType.Int16, jobScheduler.NoOfOccursProcessed);
                accessor.AddInParameter(command, "@NoOfJobsToCreate", DbType.Int16, jobScheduler.NoOfJobsToCreate);
                // DateOrNull stores DateTime.MinValue, the "no date" value that Date reads back
                // for NULL, as NULL. This keeps an unset date unchanged through a save and a
                // reload.
                accessor.AddInParameter(command, "@NextDueDate", DbType.DateTime, DateOrNull(jobScheduler.NextDueDate));
                accessor.AddInParameter(command, "@UseStartByDate", DbType.Boolean, jobScheduler.UseStartByDate);
                accessor.AddInParameter(command, "@StartByDate", DbType.DateTime, DateOrNull(jobScheduler.StartByDate));
                accessor.AddInParameter(command, "@UseEndByDate", DbType.Boolean, jobScheduler.UseEndByDate);
                accessor.AddInParameter(command, "@EndByDate", DbType.DateTime, DateOrNull(jobScheduler.EndByDate));
                accessor.AddInParameter(command, "@SetTime", DbType.DateTime, DateOrNull(jobScheduler.SetTime));
                accessor.AddInParameter(command, "@Monthly", DbType.Int16, jobScheduler.Monthly);
                accessor.AddInParameter(command, "@UseWeekdays", DbType.Boolean, jobScheduler.UseWeekdays);
                accessor.AddInParameter(command, "@DaysOfWeek", DbType.Int16, jobScheduler.DaysOfWeek);
                accessor.AddInParameter(command, "@OneActiveAtTime", DbType.Boolean, jobScheduler.OneActiveAtTime);
                accessor.AddInParameter(command, "@ScheduleActive", DbType.Boolean, jobScheduler.ScheduleActive);
                accessor.AddInParameter(command, "@UseBusinessCalendar", DbType.Boolean, jobScheduler.UseBusinessCalendar);
                // The modification time is taken from the local clock at save time, not from the
                // object's LastModifiedDate.
                accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                accessor.AddInParameter(command, "@LastModifiedUser", DbType.String, jobScheduler.LastModifiedUser);
                // Settings are stored as XML and read back by ReadSchedules with the same
                // XmlConverter. Without settings the column is written as null.
                accessor.AddInParameter(command, "@SettingsXml", DbType.Xml, jobScheduler.ScheduleSettings == null ? null : XmlConverter.ConvertToXml(jobScheduler.ScheduleSettings));
                accessor.ExecuteNonQuery(command);

                // For an update the stored variable rows must go first, otherwise the rows below
                // would be added to the old ones.
                if (replaceParameters)
                {
                    DatabaseCommand delete = accessor.GetSqlStringCommand("DELETE FROM JOB_CREATION_SCHEDULE_PARAM WHERE UNIQUE_ID = @ScheduleId");
                    accessor.AddInParameter(delete, "@ScheduleId", DbType.Binary, scheduleId);
                    accessor.ExecuteNonQuery(delete);
                }

                // Null InitParameters insert nothing. Together with replaceParameters this leaves
                // the schedule with no variables at all.
                foreach (Variable variable in jobScheduler.InitParameters ?? new VariableCollection())
                {
                    DatabaseCommand insert = accessor.GetSqlStringCommand(@"INSERT INTO JOB_CREATION_SCHEDULE_PARAM (UNIQUE_ID, VAR_ID, VAR_TYPE, VAR_VALUE, VAR_ID_TO_USE)
                                    VALUES (@ScheduleId, @VarId, @VarType, @VarValue, @VarIdToUse)");
                    accessor.AddInParameter(insert, "@ScheduleId", DbType.Binary, scheduleId);
                    accessor.AddInParameter(insert, "@VarId", DbType.String, variable.Identity.Id);
                    accessor.AddInParameter(insert, "@VarType", DbType.Int32, variable.VariableType);
                    // Values are stored as invariant-culture strings; ReadSchedules returns them
                    // as strings, not in their original type.
                    accessor.AddInParameter(insert, "@VarValue", DbType.String, Convert.ToString(variable.Value, CultureInfo.InvariantCulture));
                    // VAR_ID_TO_USE is null when the variable takes its value from no other
                    // variable.
                    accessor.AddInParameter(insert, "@VarIdToUse", DbType.String, variable.VariableToUse == null ? null : variable.VariableToUse.Id);
                    accessor.ExecuteNonQuery(insert);
                }
            }
            catch (DbException dbException)
            {
                // Any unique-constraint violation from these statements, including a duplicate
                // schedule name, is reported to the user as DuplicateJobScheduleFound. Other
                // database errors are system errors.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateJobScheduleFound, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
            }
        }

        /// <summary>
        /// Runs a query of ScheduleColumns with the parameters given;
        /// with details the initial variables of each schedule are read too.
        /// </summary>
        private JobScheduleCollection ReadSchedules(string sql, string[] names, object[] values, bool details)
        {
            // Queries that match nothing return an empty collection, never null.
            JobScheduleCollection schedules = new JobScheduleCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                // names and values must have the same length and order; a null names array binds
                // no parameters.
                for (int index = 0; names != null && index < names.Length; index++)
                {
                    // The DbType is worked out from each name and value by ParameterType, so
                    // callers pass only names and values.
                    accessor.AddInParameter(command, names[index], ParameterType(names[index], values[index]), values[index]);
                }

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        JobSchedule schedule = new JobSchedule();
                        // Identities are created with AutomaticallyPopulate off, like the
                        // identities the public methods receive.
                        schedule.Identity = new JobScheduleIdentity { AutomaticallyPopulate = false };
                        schedule.Identity.ScheduleId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        schedule.Identity.Id = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Names are trimmed of padding. A NULL name would fail the Trim here.
                        schedule.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // A NULL SCHEDULE_TYPE is read as an ordinary job schedule.
                        schedule.Identity.ScheduleType = reader.IsDBNull(3) ? ScheduleType.JobSchedule : (ScheduleType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The Category object is always present. When CATEGORY_ID is NULL it stays
                        // empty, and the category name is read only when an id exists.
                        schedule.Category = new CategoryIdentity();
                        if (!reader.IsDBNull(4))
                        {
                            schedule.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                            schedule.Category.Name = reader.IsDBNull(5) ? null : Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        schedule.BusinessProcessId = reader.IsDBNull(6) ? null : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        schedule.BusinessProcessName = reader.IsDBNull(7) ? null : Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        // TIMESPAN_IN_MINS is read as a 64-bit value, the same width SaveSchedule
                        // binds with Int64.
                        schedule.TimeSpanInMins = reader.IsDBNull(8) ? 0 : Convert.ToInt64(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        schedule.NoOfOccurs = Short(reader, 9);
                        schedule.NoOfOccursProcessed = Short(reader, 10);
                        schedule.NoOfJobsToCreate = Short(reader, 11);
                        // Short, Date and Flag map NULL to 0, DateTime.MinValue and false, so a
                        // missing value and its default look the same to callers.
                        schedule.NextDueDate = Date(reader, 12);
                        schedule.UseStartByDate = Flag(reader, 13);
                        schedule.StartByDate = Date(reader, 14);
                        schedule.UseEndByDate = Flag(reader, 15);
                        schedule.EndByDate = Date(reader, 16);
                        schedule.SetTime = Date(reader, 17);
                        schedule.Monthly = Short(reader, 18);
                        schedule.UseWeekdays = Flag(reader, 19);
                        schedule.DaysOfWeek = Short(reader, 20);
                        schedule.OneActiveAtTime = Flag(reader, 21);
                        schedule.ScheduleActive = Flag(reader, 22);
                        schedule.UseBusinessCalendar = Flag(reader, 23);
                        schedule.LastModifiedDate = Date(reader, 24);
                        // LockedBy is created only for a locked schedule, so callers such as
                        // IsJobScheduleLocked can test it for null.
                        if (!reader.IsDBNull(25))
                        {
                            schedule.LockedBy = new ResourceIdentity();
                            schedule.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(25));
                            schedule.LockedBy.Name = reader.IsDBNull(26) ? null : Convert.ToString(reader.GetColumnValue(26), CultureInfo.InvariantCulture).Trim();
                        }

                        schedule.LastModifiedUser = reader.IsDBNull(27) ? null : Convert.ToString(reader.GetColumnValue(27), CultureInfo.InvariantCulture);
                        // SETTINGS_XML is deserialized with the same XmlConverter that
                        // SaveSchedule uses to write it.
                        if (!reader.IsDBNull(28))
                        {
                            schedule.ScheduleSettings = (ScheduleSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(28), CultureInfo.InvariantCulture), typeof(ScheduleSettings));
                        }

                        schedules.Add(schedule);
                    }
                }

                // Variables are loaded only after the schedule reader is disposed, so two readers
                // are never open on the accessor at once. Without details the loop runs over an
                // empty collection and makes no queries.
                foreach (JobSchedule schedule in details ? schedules : new JobScheduleCollection())
                {
                    // A new command is built for each schedule, which costs one query per
                    // schedule.
                    DatabaseCommand parameters = accessor.GetSqlStringCommand("SELECT VAR_ID, VAR_TYPE, VAR_VALUE, VAR_ID_TO_USE FROM JOB_CREATION_SCHEDULE_PARAM WHERE UNIQUE_ID = @ScheduleId");
                    accessor.AddInParameter(parameters, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(schedule.Identity.ScheduleId));
                    using (DatabaseReader reader = accessor.ExecuteReader(parameters))
                    {
                        while (reader.Read())
                        {
                            Variable variable = new Variable();
                            variable.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            // VAR_TYPE is stored as an int and cast back to VariableType.
                            variable.VariableType = (VariableType)Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // Values come back as strings whatever their VariableType, matching
                            // how SaveSchedule wrote them.
                            variable.Value = reader.IsDBNull(2) ? null : Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            if (!reader.IsDBNull(3))
                            {
                                // Only a variable that names another variable gets a
                                // VariableToUse, and it carries only that variable's Id.
                                variable.VariableToUse = new VariableIdentity { Id = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim() };
                            }

                            schedule.InitParameters.Add(variable);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped, as SqlDataError; errors from casts or XML
                // conversion pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbException);
            }

            return schedules;
        }

        /// <summary>
        /// Binary for byte[] values and for null values of names ending in Id, else the type of the value.
        /// </summary>
        private static DbType ParameterType(string name, object value)
        {
            // The type of a null value cannot be seen, so the parameter name decides.
            // "@CategoryId" with null is bound as Binary so it matches the binary column, while
            // "@ScheduleName" with null falls through to String.
            if (value is byte[] || (value == null && name.EndsWith("Id", StringComparison.Ordinal)))
            {
                return DbType.Binary;
            }

            // For example, the page size and the schedule number are ints and bound as Int32.
            if (value is int)
            {
                return DbType.Int32;
            }

            // Schedule types are cast to short by callers and bound as Int16.
            if (value is short)
            {
                return DbType.Int16;
            }

            // A boxed nullable DateTime with a value is a boxed DateTime, so both tests match the
            // same values. Any other value gets String.
            return value is DateTime || value is DateTime? ? DbType.DateTime : DbType.String;
        }

        private static object DateOrNull(DateTime value)
        {
            // DateTime.MinValue stands for "no date" and is stored as NULL; Date reads NULL back
            // as MinValue.
            return value == DateTime.MinValue ? null : (object)value;
        }

        private static DateTime Date(DatabaseReader reader, int column)
        {
            // A NULL date is read as DateTime.MinValue, the value DateOrNull writes back as NULL.
            return reader.IsDBNull(column) ? DateTime.MinValue : Convert.ToDateTime(reader.GetColumnValue(column), CultureInfo.InvariantCulture);
        }

        private static short Short(DatabaseReader reader, int column)
        {
            // A NULL number is read as 0.
            return reader.IsDBNull(column) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(column), CultureInfo.InvariantCulture);
        }

        private static bool Flag(DatabaseReader reader, int column)
        {
            // A NULL flag is read as false; the && skips the conversion when the value is NULL.
            return !reader.IsDBNull(column) && Convert.ToBoolean(reader.GetColumnValue(column), CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
