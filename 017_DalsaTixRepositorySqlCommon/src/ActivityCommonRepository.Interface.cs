/*
 * Reads and updates job and live-activity rows in SQL Server for ActivityCommonRepository. Every
 * method builds its own DatabaseAccessor on MainDBConnectionString, runs one parameterized command
 * or a sequence of them, and rethrows any DbException as a system exception with
 * ErrorCode.DataAccessException. String identifiers are turned into the binary key columns with
 * BinaryConverter before binding, and turned back when read. LockActivities claims pending rows
 * for a resource in a single UPDATE…OUTPUT statement, while ResetTimedOutActivities puts rows that
 * stayed locked too long back to Pending or TimedOut, one update per activity. Other class members
 * such as GenerateWhereClause, GetActiveActivityCount, GetTimedOutActivities,
 * CheckIfResetLimitReached and GetActivityResources supply the filters, the candidates and the
 * rules.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ActivityCommonRepository
    {
        /// <summary>
        /// Sets the expected finish time on the job and on its live activities.
        /// </summary>
        public void UpdateJobExpectedFinishTime(JobIdentity jobIdentity, DateTime jobExpectedFinishTime)
        {
            // Only the identity is checked; any DateTime is accepted and written as-is to both
            // tables.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Both statements go in one batch, so the job row and the JOB_EXPECTED_FINISH_TIME
                // copied onto its live activities get the same value in one round trip; dropping
                // the second statement would leave the live activities with the old time.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"UPDATE JOB SET EXPECTED_FINISH_TIME = @ExpectedFinishTime WHERE JOB_ID = @JobId;
                      UPDATE LIVE_ACTIVITY SET JOB_EXPECTED_FINISH_TIME = @ExpectedFinishTime WHERE JOB_ID = @JobId");
                databaseAccessor.AddInParameter(dbCommand, "@ExpectedFinishTime", DbType.DateTime, jobExpectedFinishTime);
                // JOB_ID is a binary column, so the string id is converted before binding.
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                // Only DbException is wrapped; other exceptions, including the validation above,
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }
        }

        /// <summary>
        /// Counts the activities performed in the period (job history set times from fromDate up to
        /// toDate) that are capture activities or not, and manual or automatic, as asked.
        /// </summary>
        public int GetNumberOfActivitiesExecutedBetweenDates(DateTime fromDate, DateTime toDate, bool isCapture, bool isManual)
        {
            // Stays 0 when no history row falls in the period or no group matches the flags.
            int count = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Grouping returns one row per (type, automatic) pair with its count, because the
                // capture test is done in C# by Enums.IsCaptureActivity and not in SQL. Both date
                // bounds are inclusive. NOLOCK reads without taking shared locks, so uncommitted
                // rows can be counted.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"SELECT DESIGN_TIME_TYPE, AUTOMATIC, COUNT(*) FROM JOB_HISTORY WITH (NOLOCK)
                      WHERE SET_TIME >= @FromDate AND SET_TIME <= @ToDate
                      GROUP BY DESIGN_TIME_TYPE, AUTOMATIC");
                databaseAccessor.AddInParameter(dbCommand, "@FromDate", DbType.DateTime, fromDate);
                databaseAccessor.AddInParameter(dbCommand, "@ToDate", DbType.DateTime, toDate);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // A NULL type is read as 0 before the capture test.
                        short designTimeType = reader.IsDBNull(0) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // A NULL AUTOMATIC value counts as not automatic, so the row is treated as
                        // manual.
                        bool automatic = !reader.IsDBNull(1) && Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) != 0;
                        // The row matches when automatic differs from isManual: asking isManual =
                        // true keeps rows with automatic = false (false != true), and isManual =
                        // false keeps the automatic ones.
                        if (Enums.IsCaptureActivity(designTimeType) == isCapture && automatic != isManual)
                        {
                            // Several design-time types can be capture types, so matching group
                            // counts are summed; for example, two capture types with 3 and 5
                            // manual rows give 8.
                            count += Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }
            return count;
        }
        /// <summary>
        /// What the activity records about reusing the resource of an earlier activity
        /// (ACTIVITY_PREVIOUS_RESOURCE); null when it reuses none.
        /// </summary>
        public SameAsResource GetPreviousActivityResourceInfo(ProcessIdentity processIdentity, NodeIdentity activityNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("activityNodeIdentity", activityNodeIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"SELECT PREVIOUS_RESOURCE_TYPE, PREVIOUS_TASK_ID, USE_RESOURCE_TYPE FROM ACTIVITY_PREVIOUS_RESOURCE
                      WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId");
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The row is keyed by process id, process version and node id together.
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNodeIdentity.Id);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // No row for the key means the activity reuses no earlier resource, and the
                    // caller gets null, not an empty object.
                    if (!reader.Read())
                    {
                        return null;
                    }

                    var sameAsResource = new SameAsResource
                    {
                        SameAsType = (SameAsResourceType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture),
                        SpecificActivityResourceType = (SpecificActivityResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture)
                    };
                    short previousTaskId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // 0 is stored when no specific activity is named.
                    if (previousTaskId != 0)
                    {
                        // Only Id is set on the node identity; the stored task id is the node id
                        // of the earlier activity.
                        sameAsResource.SpecificActivity = new NodeIdentity { Id = previousTaskId };
                    }
                    return sameAsResource;
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }
        }

        /// <summary>
        /// Locks up to the filter's number of pending activities of its type (and pool) and returns
        /// them in the filter's order. With a tenant limit on active automatic activities, only
        /// as many are locked as the limit leaves room for.
        /// </summary>
        public LockedActivityCollection LockActivities(ResourceIdentity resourceIdentity, LockActivitiesFilter activityFilter)
        {
            // resourceIdentity may be null; PERFORMING_RESOURCE_ID is then set to NULL on the
            // locked rows.
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            LockedActivityCollection lockedActivities = new LockedActivityCollection();
            int maxNumberOfActivities = activityFilter.MaxNumberOfActivities;
            // A limit of 0 or less turns the tenant check off and skips the count query.
            if (activityFilter.MaxTenantActiveAutoActivities > 0)
            {
                long activeCount = this.GetActiveActivityCount(activityFilter);
                // The room left under the tenant limit caps the request; with
                // MaxNumberOfActivities 10, a limit of 25 and 20 active, min(10, 5) = 5 rows are
                // locked. With 30 active, the result is -5 and nothing is locked. The cast is
                // needed because the subtraction is long.
                maxNumberOfActivities = (int)Math.Min(maxNumberOfActivities, activityFilter.MaxTenantActiveAutoActivities - activeCount);
            }

            // Also covers a filter asking for 0 or fewer activities, so no statement is sent.
            if (maxNumberOfActivities <= 0)
            {
                return lockedActivities;
            }

            string orderBy;
            // Column lists come only from these fixed strings, never from caller text. Priority
            // and due date sort ascending, embedded process count breaks ties in descending order,
            // and any other Order value falls back to priority then due date.
            switch (activityFilter.Order)
            {
                case LockActivitiesOrder.ByPriority:
                    orderBy = "PRIORITY";
                    break;
                case LockActivitiesOrder.ByPriorityEmbProcDes:
                    orderBy = "PRIORITY, EMBEDDED_PROCESS_COUNT DESC";
                    break;
                case LockActivitiesOrder.ByDueDate:
                    orderBy = "DUE_DATE";
                    break;
                case LockActivitiesOrder.ByDueDateEmbProcDes:
                    orderBy = "DUE_DATE, EMBEDDED_PROCESS_COUNT DESC";
                    break;
                default:
                    orderBy = "PRIORITY, DUE_DATE";
                    break;
            }

            try
            {
                // Taken once, so TAKEN_TIME in the database and LockedDateTime on every returned
                // item hold the same instant.
                DateTime lockedTime = DateTime.Now;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // GenerateWhereClause sets this through ref, and @PoolId is bound only when it is
                // true, so the parameters match the generated WHERE text.
                bool useThreadpoolFilter = false;
                // TOP with the ORDER BY inside the CTE picks which rows to claim. READPAST skips
                // rows that other sessions hold locked instead of waiting on them, so concurrent
                // callers claim different rows. The rows are selected, updated and returned by
                // OUTPUT in one statement. PREVIOUS_STATUS keeps the status each row had before it
                // was locked.
                string sql = "WITH NEXT_ACTIVITIES AS (SELECT TOP (@MaxActivities) * FROM LIVE_ACTIVITY WITH (ROWLOCK, READPAST)" +
                             this.GenerateWhereClause(activityFilter, string.Empty, true, ref useThreadpoolFilter) +
                             " ORDER BY " + orderBy + @")
                             UPDATE NEXT_ACTIVITIES SET PREVIOUS_STATUS = ACTIVITY_STATUS, ACTIVITY_STATUS = @LockedStatus, TAKEN_TIME = @LockedTime,
                             PERFORMING_RESOURCE_ID = @ResourceId, MACHINE_ID = @MachineId
                             OUTPUT INSERTED.JOB_ID, INSERTED.EMBEDDED_PROCESS_COUNT, INSERTED.NODE_ID, INSERTED.SUB_NODE_ID, INSERTED.NODE_NAME,
                             INSERTED.AUTOMATIC, INSERTED.POOLID, INSERTED.PRIORITY, INSERTED.DUE_DATE, INSERTED.PENDING_TIME, INSERTED.TYPE";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@MaxActivities", DbType.Int32, maxNumberOfActivities);
                databaseAccessor.AddInParameter(dbCommand, "@ActivityType", DbType.Int32, (int)activityFilter.ActivityType);
                databaseAccessor.AddInParameter(dbCommand, "@LockedStatus", DbType.Int16, (short)LiveActivityStatus.Locked);
                databaseAccessor.AddInParameter(dbCommand, "@LockedTime", DbType.DateTime, lockedTime);
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resourceIdentity == null ? null : BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // MACHINE_ID records GlobalSettings.MachineId on each row this call locks.
                databaseAccessor.AddInParameter(dbCommand, "@MachineId", DbType.Int16, GlobalSettings.MachineId);
                if (useThreadpoolFilter)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@PoolId", DbType.Int32, (int)activityFilter.PoolId);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        LockedActivity lockedActivity = new LockedActivity();
                        JobActivityIdentity identity = new JobActivityIdentity();
                        // Reverses the binary conversion used when JOB_ID is bound.
                        identity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        identity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        identity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Surrounding whitespace is trimmed from the stored node name.
                        identity.NodeName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        identity.Automatic = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture) != 0;
                        lockedActivity.JobActivityIdentity = identity;
                        lockedActivity.Automatic = identity.Automatic;
                        // A NULL pool is reported as -1.
                        lockedActivity.PoolId = reader.IsDBNull(6) ? (short)-1 : Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        lockedActivity.Priority = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // NULL due dates and pending times become null rather than a default
                        // DateTime.
                        lockedActivity.DueDate = reader.IsDBNull(8) ? (DateTime?)null : (DateTime)reader.GetColumnValue(8);
                        lockedActivity.PendingDateTime = reader.IsDBNull(9) ? (DateTime?)null : (DateTime)reader.GetColumnValue(9);
                        // The stored LIVE_ACTIVITY type is mapped to the activity type through
                        // Enums.
                        lockedActivity.ActivityType = Enums.GetActivityTypeFromLiveActivityType((LiveActivityType)Convert.ToInt32(reader.GetColumnValue(10), CultureInfo.InvariantCulture));
                        lockedActivity.LockedDateTime = lockedTime;
                        lockedActivity.OrderBy = activityFilter.Order;
                        lockedActivities.Add(lockedActivity);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }

            // The returned list is sorted here, so its order does not rely on the order of the
            // OUTPUT rows.
            lockedActivities.Sort();
            return lockedActivities;
        }

        /// <summary>
        /// Activities of the filter's type that have been locked or taken for longer than their
        /// expected duration (or than the interval, when they have none) go back to Pending with
        /// their reset count raised. Those that are to be suspended, or whose reset limit is
        /// reached, are set TimedOut instead and come back marked TimedOutActivity.
        /// </summary>
        public LiveActivityCollection ResetTimedOutActivities(LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes)
        {
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            LiveActivityCollection activitiesReset = new LiveActivityCollection();
            // Candidates are read first, then each one gets its own update. A DbException partway
            // through leaves the earlier rows already changed, and the exception is thrown instead
            // of returning the partial list.
            JobActivityIdentityCollection timedOutActivities = this.GetTimedOutActivities(activityFilter, activityTimeoutIntervalInMinutes);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                foreach (JobActivityIdentity identity in timedOutActivities)
                {
                    // Suspend short-circuits, so CheckIfResetLimitReached is called only for
                    // activities whose action is not Suspend.
                    bool timedOut = identity.ActivityTimedOutAction == ActivityTimedOutAction.Suspend || this.CheckIfResetLimitReached(identity);
                    // Both outcomes clear the performing resource and taken time and set
                    // PENDING_TIME to now. The full four-part key (job, embedded process count,
                    // node, sub node) picks exactly the one row.
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                        @"UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, ACTIVITY_STATUS = @NewStatus, PERFORMING_RESOURCE_ID = NULL,
                          TAKEN_TIME = NULL, PENDING_TIME = @Now, RESET_COUNT = RESET_COUNT + @ResetIncrement
                          WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeId");
                    // A normal reset goes to Pending with RESET_COUNT raised by 1, for example 2
                    // to 3. A timed-out activity goes to TimedOut with an increment of 0, so its
                    // count stays the same.
                    databaseAccessor.AddInParameter(dbCommand, "@NewStatus", DbType.Int16, (short)(timedOut ? LiveActivityStatus.TimedOut : LiveActivityStatus.Pending));
                    // The time is read anew for each row, so PENDING_TIME can differ slightly
                    // across rows updated in one call.
                    databaseAccessor.AddInParameter(dbCommand, "@Now", DbType.DateTime, DateTime.Now);
                    databaseAccessor.AddInParameter(dbCommand, "@ResetIncrement", DbType.Int16, (short)(timedOut ? 0 : 1));
                    databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.JobId));
                    databaseAccessor.AddInParameter(dbCommand, "@Epc", DbType.Int16, identity.EmbeddedProcessCount);
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, identity.NodeId);
                    databaseAccessor.AddInParameter(dbCommand, "@SubNodeId", DbType.Int16, identity.SubNodeId);
                    databaseAccessor.ExecuteNonQuery(dbCommand);

                    LiveActivity liveActivity = new LiveActivity();
                    liveActivity.Identity = identity;
                    liveActivity.SubNodeId = identity.SubNodeId;
                    liveActivity.NodeName = identity.NodeName;
                    // Automatic is taken from the filter's ActivityType being non-zero, not read
                    // from the row.
                    liveActivity.Automatic = activityFilter.ActivityType != 0;
                    // The returned status matches the status just written to the row.
                    liveActivity.ActivityStatus = timedOut ? LiveActivityStatus.TimedOut : LiveActivityStatus.Pending;
                    liveActivity.TimedOutActivity = timedOut;
                    activitiesReset.Add(liveActivity);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }

            return activitiesReset;
        }

        /// <summary>
        /// The resources that the advanced workflow rules (the allocation algorithm) give for the
        /// live activity of the job; with useSubNodeId the activity's sub node is taken into account.
        /// </summary>
        public ResourceIdentityCollection GetLiveUsableResourcesUsingAdvanceWorkflowRules(string jobId, LiveActivity liveActivity, bool useSubNodeId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

            JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
            jobActivityIdentity.JobId = jobId;
            jobActivityIdentity.NodeId = liveActivity.Identity.NodeId;
            jobActivityIdentity.EmbeddedProcessCount = liveActivity.Identity.EmbeddedProcessCount;
            // When useSubNodeId is false, sub node 0 is used, so the activity's own sub node is
            // ignored.
            jobActivityIdentity.SubNodeId = useSubNodeId ? liveActivity.SubNodeId : (short)0;

            // The bias flag from GetActivityResources is not used here; only the resource list is
            // returned.
            bool biasOnWaitingResources;
            return this.GetActivityResources(jobActivityIdentity, out biasOnWaitingResources);
        }

        /// <summary>
        /// Reads the input (ACTIVITY_NEW_JOB_INIT) or output (ACTIVITY_NEW_JOB_OUTPUT) variable
        /// mappings of a create-new-job or create-sub-job activity, sets them on the activity and
        /// returns them.
        /// </summary>
        public VariableMappingCollection GetCreateNewJobInputOutputVariables(CreateNewJobActivity createNewJobActivity, CreateSubJobActivity createSubJobActivity, bool isInputVariable)
        {
            // createNewJobActivity wins when both are given. createSubJobActivity is used only
            // when the first is null, and if both are null the validation below fails.
            ActivityNode activity = createNewJobActivity != null ? (ActivityNode)createNewJobActivity : createSubJobActivity;
            ArgumentValidator.ValidateForNotNull("activity", activity);
            // activity.Process is dereferenced here, so the activity must already belong to a
            // process.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", activity.Process.Identity);

            VariableMappingCollection mappings = new VariableMappingCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The output query selects NULL as its third column so that both queries give the
                // reader the same layout; output mappings therefore never get an inline value.
                string sql = isInputVariable
                    ? "SELECT INITIALISATION_VAR_ID, VARIABLE_ID, INLINE_VALUE FROM ACTIVITY_NEW_JOB_INIT WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId"
                    : "SELECT OUTPUT_VAR_ID, VARIABLE_ID, NULL FROM ACTIVITY_NEW_JOB_OUTPUT WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(activity.Process.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, activity.Process.Identity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activity.Identity.Id);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        VariableMapping mapping = new VariableMapping();
                        mapping.SourceVariable = new VariableSummary();
                        // Column 0 (the initialisation or output variable id) becomes the source
                        // variable.
                        mapping.SourceVariable.Identity = new VariableIdentity { Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture) };
                        // A NULL VARIABLE_ID leaves TargetVariable unset.
                        if (!reader.IsDBNull(1))
                        {
                            mapping.TargetVariable = new VariableSummary();
                            mapping.TargetVariable.Identity = new VariableIdentity { Id = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture) };
                        }
                        if (!reader.IsDBNull(2))
                        {
                            mapping.InlineValue = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        mappings.Add(mapping);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }

            // The list is stored on whichever activity was read, even when it is empty, and
            // replaces any mappings it held before.
            if (createNewJobActivity != null)
            {
                if (isInputVariable) { createNewJobActivity.InputMappedVariables = mappings; } else { createNewJobActivity.OutputMappedVariables = mappings; }
            }
            else
            {
                if (isInputVariable) { createSubJobActivity.InputMappedVariables = mappings; } else { createSubJobActivity.OutputMappedVariables = mappings; }
            }

            return mappings;
        }
    }
}
