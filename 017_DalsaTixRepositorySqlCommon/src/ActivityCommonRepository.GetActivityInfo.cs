/*
 * Reads live and design-time activity data from the main SQL database for work allocation and for
 * process views. GetActivityResources calls InternalGetActivityDetails to fill a
 * JobActivitySummary, and GetAllAssignableResources then reads that summary to filter and order
 * candidate resources. The supervisor and allocation queries apply the same numeric rules: an
 * activity's skill must lie between a resource's SKILL_LEVEL_MAX value (the lower number) and its
 * SKILL_LEVEL_MIN value (the higher number), and the activity's security must reach the resource's
 * level. Every method opens its own DatabaseAccessor and binds parameters by name, and four of the
 * six public methods wrap DbException as a DatabaseAccessError system exception.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// ActivityCommonRepository class to handle common activity operations on SQL tables
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        /// <summary>
        /// Get activities which are assignable to a resource
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object</param>
        /// <param name="jobIdentity">JobIdentity object</param>
        /// <param name="status">Status of activity to be retrieved</param>
        /// <returns>Collection of JobActivityIdentities</returns>
        /// <remarks>
        /// Different allocation algorithms may have different policies to decide about activity assignment.
        /// </remarks>
#pragma warning disable 618
        public JobActivityIdentityCollection GetReadOnlyActivitiesForSupervisor(ResourceIdentity resourceIdentity, JobIdentity jobIdentity, [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Argument Type Is External.")] LiveActivityStatus status)
        {
            // Null identities and null or empty ids are rejected before any database work starts.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            // Only rows from the narrowed second query below are added here. The collection stays
            // empty when the job has no active activity, and also when the validation call returns
            // without throwing.
            JobActivityIdentityCollection jobActivityCollection = new JobActivityIdentityCollection();

            try
            {
                // This collection three object and created for 1. Validating that whether the resource has required skill to execute the activity (of jobs)
                // 2. And fill it with satisfied activities.
                JobActivityIdentityCollection tempJobActivityCollection = new JobActivityIdentityCollection();
                // This accessor and its connection string serve both queries in this method,
                // including the one run inside the catch block.
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ServerDatabase);

                // First pass: every active activity of the job, whether or not it has linked
                // resources, because the LEFT OUTER JOIN keeps activities that have no
                // LIVE_ACTIVITY_RESOURCE row. The {oj ...} wrapper is the ODBC outer-join escape
                // syntax. DISTINCT removes the duplicates the join produces when an activity has
                // several resource rows.
                string commandText = @"SELECT DISTINCT LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES 
                               FROM {oj LIVE_ACTIVITY LEFT OUTER JOIN LIVE_ACTIVITY_RESOURCE ON LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID} 
                               WHERE LIVE_ACTIVITY.JOB_ID = @JobId AND ACTIVITY_STATUS = @ActivityStatus";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(commandText);
                // The job id string is converted to bytes because JOB_ID is stored as binary.
                accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // The status is bound as the 16-bit number of LiveActivityStatus.Active, to match
                // the ACTIVITY_STATUS column.
                accessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));

                // The temporary collection receives the rows of this first pass. Afterwards only
                // its count and its first element are used.
                this.ReadUniqueIDsOfActivities(accessor, dbCommand, false, string.Empty, tempJobActivityCollection);

                // With no active activity there is nothing to validate, so the method returns the
                // empty result without a second query.
                if (tempJobActivityCollection.Count > 0)
                {
                    // Making the summary object to hold skill, security level and resource identity.
                    ResourceSummary resourceSummary = new ResourceSummary();
                    // Only the identity is set. The skill and security fields that the second
                    // query binds are read from this object after the validation call.
                    resourceSummary.Identity = resourceIdentity;

                    try
                    {
                        // Only the first active activity is checked against this resource. The
                        // result comes back as an exception: the second query runs only when this
                        // call throws a UserException with NoAssignableActivityForResource.
                        ValidateActivityResources(tempJobActivityCollection[0], resourceSummary, null, true, false, false);
                    }
                    catch (UserException e)
                    {// Handle error only for no assignable activity
                        // Any UserException with another error code becomes a DatabaseAccessError
                        // system exception, with the original kept as the inner exception.
                        if (e.ErrorCode == ErrorCode.NoAssignableActivityForResource)
                        {
                            // Second pass: the same join, narrowed to rows whose activity SKILL
                            // lies between the resource's SkillLevelMax and SkillLevelMin values
                            // and whose SECURITY reaches the resource's level. Example: a resource
                            // with SkillLevelMax 2, SkillLevelMin 5 and security 1 matches an
                            // activity with SKILL 3 and SECURITY 2, but not one with SKILL 6 or
                            // SECURITY 0.
                            commandText = @"SELECT DISTINCT LIVE_ACTIVITY.JOB_ID, 
																LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, 
																LIVE_ACTIVITY.NODE_ID, 
																LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES 
																FROM {oj LIVE_ACTIVITY 
																LEFT OUTER JOIN LIVE_ACTIVITY_RESOURCE ON 
																LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = 
																LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND 
																LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND 
																LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND 
																LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID} 
                                 WHERE LIVE_ACTIVITY.JOB_ID = @JobId AND ACTIVITY_STATUS = @ActivityStatus AND ((SKILL >= @MaxSkillLevel AND SKILL <= @MinSkillLevel AND SECURITY >= @SecurityLevel))";

                            // A new command is built because the text has changed, so all five
                            // parameters are bound again on it, including the job and status
                            // already bound on the first command.
                            dbCommand = accessor.GetSqlStringCommand(commandText);
                            accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                            accessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
                            // SKILL >= @MaxSkillLevel together with SKILL <= @MinSkillLevel can
                            // match only when the max value is numerically no greater than the min
                            // value. On this scale a smaller number stands for the upper end of
                            // the range.
                            accessor.AddInParameter(dbCommand, "@MaxSkillLevel", DbType.Int32, Convert.ToInt32(resourceSummary.SkillLevelMax, CultureInfo.InvariantCulture));
                            accessor.AddInParameter(dbCommand, "@MinSkillLevel", DbType.Int32, Convert.ToInt32(resourceSummary.SkillLevelMin, CultureInfo.InvariantCulture));
                            // Security is bound as Int16 while both skill bounds are Int32, each
                            // converted with the invariant culture.
                            accessor.AddInParameter(dbCommand, "@SecurityLevel", DbType.Int16, Convert.ToInt16(resourceSummary.SecurityLevel, CultureInfo.InvariantCulture));

                            // fill only those activities to jobActivityCollection which are assignable to this resource
                            this.ReadUniqueIDsOfActivities(accessor, dbCommand, false, string.Empty, jobActivityCollection);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // A DbException from either query lands here, including one from the query inside
                // the catch block above, because both run inside this outer try.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return jobActivityCollection;
        }
#pragma warning restore 618

        /// <summary>
        /// Get resources which are assignable to an activity
        /// </summary>
        /// <param name="jobActivity">JobActivityIdentity Object</param>
        /// <param name="biasOnWaitingResources">Whether such algortihm is on whihc allows to offer waiting activities.</param>
        /// <returns>Collection of ResourceIdentities</returns>
        /// <remarks>
        /// Different allocation algorithms may have different policies to decide about activity assignment.
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public ResourceIdentityCollection GetActivityResources(JobActivityIdentity jobActivity, out bool biasOnWaitingResources)
        {
            // Null or empty ids fail here. Negative counts and node ids are rejected, but zero is
            // accepted for each of them.
            ArgumentValidator.ValidateForNotNull("JobActivity", jobActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivity.NodeId);
            ArgumentValidator.ValidateNumberForNegative("SubNodeId", jobActivity.SubNodeId);

            ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();

            try
            {
                // The summary starts with only its key fields. InternalGetActivityDetails fills
                // the rest, which GetAllAssignableResources then needs: skill, security and
                // allocation algorithm.
                JobActivitySummary jobActivitySummary = new JobActivitySummary();
                jobActivitySummary.JobId = jobActivity.JobId;
                jobActivitySummary.NodeId = jobActivity.NodeId;
                jobActivitySummary.EmbeddedProcessCount = jobActivity.EmbeddedProcessCount;

                short ruleOnSkillLevelValue;
                long activityTargetInSeconds;

                // Get Activity Details
                this.InternalGetActivityDetails(jobActivitySummary, out ruleOnSkillLevelValue, out activityTargetInSeconds);
                // True only for WaitingOnly. Every other algorithm gives false, including the
                // FirstFound default used when the process's algorithm column is null.
                biasOnWaitingResources = jobActivitySummary.AllocationAlgorithm == AllocationAlgorithm.WaitingOnly;
                // The target seconds from the details call feed the per-resource cost calculation
                // used for Cost ordering.
                resourceIdentityCollection = this.GetAllAssignableResources(jobActivitySummary, activityTargetInSeconds);
            }
            catch (DbException dbException)
            {
                // A missing live activity raises a UserException in InternalGetActivityDetails,
                // which passes through unchanged because only DbException is caught here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return resourceIdentityCollection;
        }

        /// <summary>
        /// Reads the allocation details of a live activity into the summary: process and version,
        /// sub node, priority, the skill and security levels the activity needs and the allocation
        /// algorithm of its process.
        /// </summary>
        /// <param name="jobActivitySummary">Summary holding the job id, node id and embedded process count.</param>
        /// <param name="ruleOnSkillLevelValue">The server's rule on resource skill levels (SERVER_DATA.RES_SKILL_LEVEL_USAGE).</param>
        /// <param name="activityTargetInSeconds">The target duration of the activity, 0 when it has none.</param>
        private void InternalGetActivityDetails(JobActivitySummary jobActivitySummary, out short ruleOnSkillLevelValue, out long activityTargetInSeconds)
        {
            // Set up front so that it stays 0 whenever column 7 is null. This happens, for
            // example, when the outer join finds no design-time ACTIVITY row for the process,
            // version and node.
            activityTargetInSeconds = 0;
            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
            // BUSINESS_PROCESS is inner-joined, so a live activity with no matching process and
            // version row returns no row and raises the not-found exception below. ACTIVITY is
            // outer-joined and only supplies the target time.
            string commandText = @"SELECT LIVE_ACTIVITY.PROCESS_ID, LIVE_ACTIVITY.VERSION, LIVE_ACTIVITY.SUB_NODE_ID, LIVE_ACTIVITY.PRIORITY,
                                   LIVE_ACTIVITY.SKILL, LIVE_ACTIVITY.SECURITY, BUSINESS_PROCESS.ALLOCATION_ALGORITHM, ACTIVITY.TARGET_TIME_IN_SECONDS
                                   FROM LIVE_ACTIVITY
                                   INNER JOIN BUSINESS_PROCESS ON BUSINESS_PROCESS.PROCESS_ID = LIVE_ACTIVITY.PROCESS_ID AND BUSINESS_PROCESS.VERSION = LIVE_ACTIVITY.VERSION
                                   LEFT OUTER JOIN ACTIVITY ON ACTIVITY.PROCESS_ID = LIVE_ACTIVITY.PROCESS_ID AND ACTIVITY.VERSION = LIVE_ACTIVITY.VERSION AND ACTIVITY.NODE_ID = LIVE_ACTIVITY.NODE_ID
                                   WHERE LIVE_ACTIVITY.JOB_ID = @JobId AND LIVE_ACTIVITY.NODE_ID = @NodeId AND LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(commandText);
            accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivitySummary.JobId));
            accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivitySummary.NodeId);
            accessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, jobActivitySummary.EmbeddedProcessCount);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                // Only the first row is read and any further rows are ignored. An empty result
                // raises JobActivityIdentityNotFoundWhileAccessingLiveActivity as a UserException,
                // not as a DbException.
                if (!reader.Read())
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobActivityIdentityNotFoundWhileAccessingLiveActivity, null);
                }

                // Columns 0 to 2 are converted without null checks. The nullable columns 3 to 5
                // fall back to 0, and column 6 falls back to FirstFound.
                jobActivitySummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                jobActivitySummary.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                jobActivitySummary.SubNodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                jobActivitySummary.Priority = reader.IsDBNull(3) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                jobActivitySummary.SkillLevel = reader.IsDBNull(4) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                jobActivitySummary.SecurityLevel = reader.IsDBNull(5) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                // The stored number is cast straight to the enum without a range check. An unknown
                // number therefore gives an unnamed enum value, which the switch in
                // GetAllAssignableResources leaves in read order.
                jobActivitySummary.AllocationAlgorithm = reader.IsDBNull(6) ? AllocationAlgorithm.FirstFound : (AllocationAlgorithm)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                if (!reader.IsDBNull(7))
                {
                    activityTargetInSeconds = Convert.ToInt64(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                }
            }

            // This is a separate server-wide lookup made after the reader has been disposed. It is
            // not part of the activity row.
            ruleOnSkillLevelValue = RepositoryFactory.CreateServerRepository().GetResourceSkillLevelSetting();
        }

        /// <summary>
        /// Gets the resources an activity can be assigned to: its usable resources that are not
        /// groups and the members of its usable groups, whose skill range holds the activity's
        /// skill level and whose security level the activity's security level reaches. They are
        /// ordered by the process's allocation algorithm: Cost by the charge for the activity's
        /// target duration, Skill and Speed by skill level (the most skilled first), the others as
        /// found.
        /// </summary>
        /// <param name="jobActivitySummary">Summary filled by InternalGetActivityDetails.</param>
        /// <param name="activityTargetInSeconds">The target duration of the activity.</param>
        /// <returns>The assignable resources, best first.</returns>
        private ResourceIdentityCollection GetAllAssignableResources(JobActivitySummary jobActivitySummary, long activityTargetInSeconds)
        {
            // This subquery selects the resources linked to this live activity whose status is not
            // Inactive. It is pasted twice into the main query: once for resources linked
            // directly, and once for groups whose members are taken from GROUP_MEMBERS.
            const string UsableResources = @"SELECT LIVE_ACTIVITY_RESOURCE.RESOURCE_ID FROM LIVE_ACTIVITY_RESOURCE
                                   WHERE LIVE_ACTIVITY_RESOURCE.JOB_ID = @JobId AND LIVE_ACTIVITY_RESOURCE.NODE_ID = @NodeId
                                   AND LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT = @EPC AND LIVE_ACTIVITY_RESOURCE.STATUS != @ResInActive";
            // Group types are excluded after expansion, so a linked group contributes its members
            // but never itself, and a member that is itself a group is dropped rather than
            // expanded further. DISTINCT collapses a resource linked both directly and through a
            // group into one row. Example: activity skill 3 and security 2 match a resource with
            // SKILL_LEVEL_MAX 2, SKILL_LEVEL_MIN 4 and SECURITY_LEVEL 1, but not one with
            // SKILL_LEVEL_MAX 4.
            string commandText = @"SELECT DISTINCT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE, AW_RESOURCE.SKILL_LEVEL_MAX,
                                   AW_RESOURCE.CHARGE_FIXED_RATE, AW_RESOURCE.UNIT_CHARGE_RATE, AW_RESOURCE.UNIT_DURATION_IN_SECONDS
                                   FROM AW_RESOURCE
                                   WHERE (AW_RESOURCE.RESOURCE_ID IN (" + UsableResources + @")
                                   OR AW_RESOURCE.RESOURCE_ID IN (SELECT GROUP_MEMBERS.MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WHERE GROUP_MEMBERS.GROUP_RESOURCE_ID IN (" + UsableResources + @")))
                                   AND AW_RESOURCE.RESOURCE_TYPE NOT IN (@GroupOfWorkers, @GroupOfSoftware, @GroupOfHardware)
                                   AND AW_RESOURCE.SKILL_LEVEL_MAX <= @Skill AND AW_RESOURCE.SKILL_LEVEL_MIN >= @Skill AND AW_RESOURCE.SECURITY_LEVEL <= @Security";

            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(commandText);
            // @JobId, @NodeId, @EPC and @ResInActive are bound once here by name, although both
            // copies of the subquery refer to them.
            accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivitySummary.JobId));
            accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivitySummary.NodeId);
            accessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, jobActivitySummary.EmbeddedProcessCount);
            accessor.AddInParameter(dbCommand, "@ResInActive", DbType.Int16, ResourceStatus.Inactive);
            accessor.AddInParameter(dbCommand, "@GroupOfWorkers", DbType.Int16, (short)ResourceType.GroupOfWorkers);
            accessor.AddInParameter(dbCommand, "@GroupOfSoftware", DbType.Int16, (short)ResourceType.GroupOfSoftware);
            accessor.AddInParameter(dbCommand, "@GroupOfHardware", DbType.Int16, (short)ResourceType.GroupOfHardware);
            // The skill and security thresholds come from the summary, where nulls in
            // LIVE_ACTIVITY were turned into 0.
            accessor.AddInParameter(dbCommand, "@Skill", DbType.Int16, jobActivitySummary.SkillLevel);
            accessor.AddInParameter(dbCommand, "@Security", DbType.Int16, jobActivitySummary.SecurityLevel);

            // Each candidate keeps the resource, its SKILL_LEVEL_MAX value and its computed
            // charge, so the ordering can run after the reader is closed.
            var candidates = new List<Tuple<ResourceIdentity, short, double>>();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    ResourceIdentity resource = new ResourceIdentity();
                    resource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    // Names are trimmed, because the stored value may carry trailing padding.
                    resource.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    resource.ResourceType = (ResourceType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // SKILL_LEVEL_MAX is read without a null check. Skill and Speed ordering sorts
                    // on this value.
                    short skillLevel = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                    // The charge of the activity: the fixed rate plus the unit rate for each unit
                    // of the target duration.
                    double cost = reader.IsDBNull(4) ? 0 : Convert.ToDouble(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    // A null or zero unit duration leaves only the fixed rate, and the guard below
                    // also keeps the division from running with a zero divisor.
                    double unitDuration = reader.IsDBNull(6) ? 0 : Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(5) && unitDuration > 0)
                    {
                        // A part of a unit counts as a whole unit. Example: fixed 10, unit rate 2,
                        // unit duration 60 and a target of 150 seconds gives 10 + 2 * Ceiling(2.5)
                        // = 16. A target of 0 adds nothing, and a null unit rate leaves only the
                        // fixed part.
                        cost += Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture) * Math.Ceiling(activityTargetInSeconds / unitDuration);
                    }

                    candidates.Add(Tuple.Create(resource, skillLevel, cost));
                }
            }

            // The default is the reader's row order, which the SQL does not fix because it has no
            // ORDER BY. FirstFound, WaitingOnly and any other value keep this order.
            IEnumerable<Tuple<ResourceIdentity, short, double>> ordered = candidates;
            switch (jobActivitySummary.AllocationAlgorithm)
            {
                case AllocationAlgorithm.Cost:
                    // Cheapest first. OrderBy is a stable sort, so resources with equal charges
                    // keep their read order.
                    ordered = candidates.OrderBy(candidate => candidate.Item3);
                    break;
                case AllocationAlgorithm.Skill:
                case AllocationAlgorithm.Speed:
                    // Ascending by the SKILL_LEVEL_MAX value, smallest number first. Ties keep
                    // their read order.
                    ordered = candidates.OrderBy(candidate => candidate.Item2);
                    break;
            }

            // The ordering is lazy, so it is only evaluated here while the resources are copied
            // into the result collection.
            ResourceIdentityCollection resources = new ResourceIdentityCollection();
            foreach (Tuple<ResourceIdentity, short, double> candidate in ordered)
            {
                resources.Add(candidate.Item1);
            }

            return resources;
        }

        /// <summary>
        /// Get activities for a job with certain status
        /// </summary>
        /// <param name="jobIdentity">JobIdentity object</param>
        /// <param name="status">Status of activity to be retrieved</param>
        /// <returns>Collection of LiveActivities</returns>
        /// <remarks>Retrieve all activities regardless of the auto/manual flag</remarks>
        public LiveActivityCollection GetActivitiesForJobWithStatus(JobIdentity jobIdentity, [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Argument Type Is External.")] LiveActivityStatus status)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // Only the job id is validated. The status value is used as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            LiveActivityCollection activities = new LiveActivityCollection();

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServerDatabase);

                // Both strings start empty. The status clause, if any, is appended to whichever
                // query is chosen below.
                string commandText = string.Empty;
                string activitiesWithStatus = string.Empty;

                //Filter on status unless it is InProgress or Completed
                if ((status != LiveActivityStatus.InProgress) && (status != LiveActivityStatus.Completed))
                {
                    activitiesWithStatus = " AND ACTIVITY_STATUS = @ActivityStatus";
                }

                // In the history query, NULL stands in for each column that JOB_HISTORY lacks, so
                // both queries return 22 columns in the same positions. For example, position 5 is
                // PRIORITY in the live query and NULL here, which lets the same ReadActivities
                // call handle either. NOLOCK is a SQL Server hint for reading without shared
                // locks, so uncommitted rows may be seen.
                if (status == LiveActivityStatus.Completed)
                {
                    // For retrieving all the completed activities from JOB_HISTORY, 
                    // we need to pass status as LiveActivityStatus.Completed which is not a valid ACTIVITY_STATUS for LIVE_ACTIVITY in db.
                    // Therefore, a new separate query
                    // Here, SKILL_LEVEL and SECURITY_LEVEL are retreived from ACTIVITY which is a design time information and this can cause garbage results.
                    commandText = @"SELECT DISTINCT JOB_HISTORY.JOB_ID, 
																JOB_HISTORY.PROCESS_ID, 
																JOB_HISTORY.NODE_ID, 
																JOB_HISTORY.DUE_DATE, 
																NULL, 
																JOB_HISTORY.EMBEDDED_PROCESS_COUNT, 
																JOB_HISTORY.VERSION, 
																JOB_HISTORY.NODE_NAME, 
																ACTIVITY.HELP_TEXT, 
																NULL, 
																NULL, 
																NULL, 
																JOB_HISTORY.RESOURCE_ID, 
																ACTIVITY.SKILL_LEVEL, 
																ACTIVITY.SECURITY_LEVEL, 
																NULL, 
																NULL, 
																ACTIVITY.ACTIVITY_TYPE, 
																NULL, 
																NULL, 
																ACTIVITY.ASSOCIATED_FILE, 
																JOB_HISTORY.PROCESS_NAME 
																FROM JOB_HISTORY WITH (NOLOCK) 
																INNER JOIN ACTIVITY WITH (NOLOCK) ON 
																JOB_HISTORY.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
																JOB_HISTORY.VERSION = ACTIVITY.VERSION AND 
																JOB_HISTORY.NODE_ID = ACTIVITY.NODE_ID 
																WHERE  JOB_ID = @JobId";

                    // activitiesWithStatus is always empty on this branch, because Completed never
                    // sets it.
                    commandText += activitiesWithStatus;
                }
                else
                {
                    // The live query reads LIVE_ACTIVITY with NOLOCK as well. The status clause is
                    // appended after JOB_ID = @JobId.
                    commandText = @"SELECT DISTINCT JOB_ID, 
																PROCESS_ID, 
																NODE_ID , 
																DUE_DATE, 
																PRIORITY, 
																EMBEDDED_PROCESS_COUNT,
																VERSION, 
																NODE_NAME, 
																HELP_TEXT, 
																ACTIVITY_STATUS, 
																TAKEN_TIME, 
																OFFERED_TIME, 
																PERFORMING_RESOURCE_ID, 
																SKILL, 
																SECURITY, 
																OFFERED_RESOURCE_ID, 
																EXPECTED_DURATION_IN_SECONDS, 
																TYPE , 
																MONITORING_DUE_DATE , 
																LIBRARY,  
																ASSOCIATED_FILE, 
																PROCESS_NAME 
																FROM LIVE_ACTIVITY WITH (NOLOCK) 
																WHERE 
																JOB_ID = @JobId";

                    commandText += activitiesWithStatus;
                }

                // The query text is handed over unbound. ReadActivities receives the job identity
                // and status needed for @JobId and, when present, @ActivityStatus.
                activities = this.ReadActivities(commandText, jobIdentity, status);

                string readResourceCommnad = string.Empty;
                // One extra query runs for each returned activity to fill its ActivityResources.
                // The cast requires the returned collection to be a List<LiveActivity>.
                foreach (LiveActivity liveActivity in (List<LiveActivity>)activities)
                {
                    // Resource rows are matched to their activity by node, sub node and embedded
                    // process count in the WHERE clause, with job and node taken from the current
                    // activity. The name comes from the ASSIGNED_RESOURCE_ID join, and that outer
                    // join can leave the name column null.
                    readResourceCommnad = @"SELECT LIVE_ACTIVITY_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME FROM LIVE_ACTIVITY_RESOURCE
                                             LEFT OUTER JOIN LIVE_ACTIVITY ON LIVE_ACTIVITY_RESOURCE.JOB_ID = LIVE_ACTIVITY.JOB_ID 
                                             LEFT OUTER JOIN AW_RESOURCE ON LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
											WHERE LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND 
                                            LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND 
                                            LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND 
                                            LIVE_ACTIVITY.JOB_ID = @JobId AND LIVE_ACTIVITY.ACTIVITY_STATUS = @ActivityStatus AND LIVE_ACTIVITY.NODE_ID = @NodeId AND LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC";

                    DatabaseCommand readResourceCommand = accessor.GetSqlStringCommand(readResourceCommnad);
                    accessor.AddInParameter(readResourceCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    // Embedded process count and node id come from the activity just read,
                    // narrowed to Int16 to match the columns.
                    accessor.AddInParameter(readResourceCommand, "@EPC", DbType.Int16, Convert.ToInt16(liveActivity.Identity.EmbeddedProcessCount,
                            CultureInfo.InvariantCulture));
                    accessor.AddInParameter(readResourceCommand, "@NodeId", DbType.Int16, Convert.ToInt16(liveActivity.Identity.NodeId,
                            CultureInfo.InvariantCulture));
                    // Unlike the main query, this filter applies the given status on every call,
                    // including InProgress and Completed.
                    accessor.AddInParameter(readResourceCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));

                    // A new collection is assigned before reading, so every returned activity has
                    // an ActivityResources collection, which is empty when no rows come back.
                    liveActivity.ActivityResources = new ActivityResourceCollection();
                    using (DatabaseReader reader = accessor.ExecuteReader(readResourceCommand))
                    {
                        while (reader.Read())
                        {
                            ActivityResource activityResource = new ActivityResource();
                            // StaticResource is set to a fresh ResourceIdentity. The id and name
                            // read below go on the ActivityResource itself, not on StaticResource.
                            activityResource.StaticResource = new ResourceIdentity();
                            // Column 0 is LIVE_ACTIVITY_RESOURCE.RESOURCE_ID, not the
                            // ASSIGNED_RESOURCE_ID that the name join uses.
                            activityResource.Id = BinaryConverter.ConvertByteToString((byte[])reader
                                    .GetColumnValue(0));
                            activityResource.Name = Convert.ToString(reader
                                    .GetColumnValue(1), CultureInfo.InvariantCulture);

                            liveActivity.ActivityResources.Add(activityResource);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // DbExceptions from the main read and from every per-activity resource query are
                // wrapped here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return activities;
        }

        /// <summary>
        /// Get Activity Duedate time triggers for given Process and Node
        /// </summary>
        /// <param name="processSummary">Process Summary object</param>
        /// <param name="activityNode">Activity Node</param>
        public void GetActivityDueDateTriggers(ProcessSummary processSummary, ActivityNode activityNode)
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", activityNode);

            // Used in the second loop to replace each exception map name with the latest process
            // name found for that process id.
            ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
            TriggerCollection dueDateTriggers = new TriggerCollection();

            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServerDatabase);

            // The ORDER BY on escalation time yields the triggers earliest first, and the copy
            // loop below keeps that order.
            string commandText = @"SELECT ACTIVITY_DUEDATE_ESCALATIONS.NODE_ESCALATION_ID,
															ACTIVITY_DUEDATE_ESCALATIONS.ESCALATION_TIME_IN_SECONDS,
															ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID,
															ACTIVITY_DUEDATE_ESCALATIONS.ALERT_TASK_DATA
															FROM  ACTIVITY_DUEDATE_ESCALATIONS 
															WHERE ACTIVITY_DUEDATE_ESCALATIONS.PROCESS_ID = @ProcessID AND 
															ACTIVITY_DUEDATE_ESCALATIONS.VERSION = @Version AND NODE_ID = @NodeId 
															ORDER BY ACTIVITY_DUEDATE_ESCALATIONS.ESCALATION_TIME_IN_SECONDS";
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(commandText);
            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
            // Version is bound as Decimal, as it is in the other design-time queries of this file.
            accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processSummary.Identity.Version);
            accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);

#pragma warning disable SA1501 // Statement must not be on a single line
            // This method has no try/catch, so a DbException reaches the caller unwrapped.
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    Trigger activityTrigger = new Trigger();
                    // The node escalation id becomes the trigger identity, and the escalation time
                    // in seconds becomes its target Duration.
                    activityTrigger.Identity.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    activityTrigger.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));
                    // A null EXCEPTION_MAP_ID means the trigger has no exception map, and this
                    // block is skipped.
                    if (!reader.IsDBNull(2))
                    {
                        activityTrigger.ExceptionMap = new ProcessIdentity();
                        activityTrigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        activityTrigger.ExceptionMap.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                    }
                    // Null, empty or whitespace-only alert data is skipped. Any other value is
                    // deserialized from XML into AlertTaskDetails.
                    if (!reader.IsDBNull(3) && !String.IsNullOrWhiteSpace(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture)))
                    {
                        activityTrigger.AlertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(AlertTaskDetails));
                    }
                    dueDateTriggers.Add(activityTrigger);
                }
            }
#pragma warning restore SA1501 // Statement must not be on a single line

            TriggerCollection activityDueDateTriggers = new TriggerCollection();
            // The loop runs after the reader is disposed and does one name lookup for each trigger
            // that has an exception map. The cast requires the collection to be a List<Trigger>.
            foreach (Trigger activityTrigger in (List<Trigger>)dueDateTriggers)
            {
                Trigger tempTrigger = new Trigger();
                tempTrigger = activityTrigger;
                if (activityTrigger.ExceptionMap != null)
                {
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = activityTrigger.ExceptionMap.Id;
                    // The lookup uses the id alone, so the stored name becomes the latest process
                    // name for that id rather than one tied to a process version.
                    tempTrigger.ExceptionMap.Name = processCommonRepository.GetLatestProcessNameForID(processIdentity);
                }
                activityDueDateTriggers.Add(tempTrigger);
            }

            // The node's previous DueDateTriggers are replaced as a whole, even by an empty
            // collection when the table has no rows for the node.
            activityNode.DueDateTriggers = activityDueDateTriggers;
        }

        /// <summary>
        /// Method to get desing time details per process node
        /// </summary>
        /// <param name="processIdentity">the ProcessIdentity object</param>
        /// <param name="nodeId">the node id</param>
        /// <param name="activityType">Out, ActivityType</param>
        /// <param name="automatic">Out, automatic</param>
        public void GetDesignTimeActivityDetails(ProcessIdentity processIdentity, short nodeId, out ActivityType activityType, out short automatic)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // A null identity or a null or empty process id is rejected. The node id is not
            // checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Out parameters need a value on every path. When no row is found the method throws
            // instead of returning these defaults.
            activityType = ActivityType.Undefined;
            automatic = 0;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServerDatabase);

                string commandText =
									@"SELECT ACTIVITY.ACTIVITY_TYPE, 
													ACTIVITY.AUTOMATIC
													FROM ACTIVITY  
													WHERE ACTIVITY.PROCESS_ID = @ProcessId 
													AND ACTIVITY.NODE_ID = @NodeId 
													AND ACTIVITY.VERSION = @Version";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(commandText);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is used. The stored type number is cast straight
                    // to ActivityType.
                    if (reader.Read())
                    {
                        activityType = (ActivityType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        automatic = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // This UserException is not a DbException, so it passes the catch below
                        // unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNodeDoesNotExist, null);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }
        }

        /// <summary>
        /// Get Activity Information
        /// </summary>
        /// <param name="processSummary">Process summary object</param>
        /// <param name="activityNode">Activity node object</param>
        public void GetActivityInfo(ProcessSummary processSummary, ActivityNode activityNode)
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // Both repositories are used only to look up the display name of the
            // required-resources variable.
            VariableCommonRepository variableCommonRepository = new VariableCommonRepository();
            ServerCommonRepository serverCommonRepository = new ServerCommonRepository();

            // This method has no try/catch, so a DbException reaches the caller unwrapped.
            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServerDatabase);

            string commandText = @"SELECT SEQ_ACTIVITY_ASSIGN, CONCUR_ACTIVITY_ACCESS, NO_OF_USABLE_RES_REQ, 
																OVERWRITE_STATIC_RESOURCES, EXPAND_GROUPS, 
																NO_OF_USABLE_RES_REQ_VARID, EXIT_CONDITION, USE_ADV_WORKFLOW_RULES
																FROM ACTIVITY_INFO
																WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(commandText);
            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
            accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processSummary.Identity.Version);
            accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                // When no ACTIVITY_INFO row exists, the node is left untouched.
                if (reader.Read())
                {
                    // Advanced rules are built only when USE_ADV_WORKFLOW_RULES is non-zero.
                    // Otherwise AdvanceWorkflowRules is not assigned here, and only the overwrite
                    // flag below is read.
                    if (Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture) != 0)
                    {
                        AdvancedWorkflowRules advanceWorkflowRules = new
                            AdvancedWorkflowRules();
                        activityNode.Resources.AdvanceWorkflowRules = advanceWorkflowRules;
                        // Column 7 is applied twice: as a Boolean, and as the raw number through
                        // SetUseAdvWorkflowRules. The direct (short) cast unboxes the value, so
                        // the provider must return this column as a 16-bit integer or an
                        // InvalidCastException follows.
                        activityNode.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules = Convert.ToBoolean((object)reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        activityNode.Resources.AdvanceWorkflowRules
                                .SetUseAdvWorkflowRules((short)reader.GetColumnValue(7));

                        // Columns 0, 1, 3 and 4 are flags in which any non-zero value means true
                        // and zero means false.
                        if (Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture) != 0)
                        {
                            activityNode.Resources.AdvanceWorkflowRules.SequentialActivityAssignment = true;
                        }
                        else
                        {
                            activityNode.Resources.AdvanceWorkflowRules.SequentialActivityAssignment = false;
                        }

                        if (Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) != 0)
                        {
                            activityNode.Resources.AdvanceWorkflowRules.ConcurrentActivityAccess = true;
                        }
                        else
                        {
                            activityNode.Resources.AdvanceWorkflowRules.ConcurrentActivityAccess = false;
                        }

                        activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequired = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture) == 0)
                        {
                            activityNode.Resources.AdvanceWorkflowRules.ExpandGroupResources = false;
                        }
                        else
                        {
                            activityNode.Resources.AdvanceWorkflowRules.ExpandGroupResources = true;
                        }

                        // A null column leaves NoOfResourcesRequiredVariable unset. An id that is
                        // blank after trimming still gets a VariableIdentity, but no owner or
                        // display name.
                        if (!reader.IsDBNull(5))
                        {
                            activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable = new VariableIdentity();
                            activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.Id = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                            if (!string.IsNullOrEmpty(activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.Id))
                            {
                                // The display name is first looked up with the process as owner.
                                // When that gives an empty name, the lookup is repeated with the
                                // server id as owner.
                                activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.OwnerId = processSummary.Identity.Id;
                                activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName = variableCommonRepository.GetVariableDisplayName(activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable);
                                if (string.IsNullOrEmpty(activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName))
                                {
                                    activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.OwnerId = serverCommonRepository.GetServerId();
                                    activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName = variableCommonRepository.GetVariableDisplayName(activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable);
                                }

                                // For case processes the owner becomes the case id with version 0,
                                // and the name is looked up again. This replaces whatever the
                                // earlier lookups found.
                                if (processSummary.ProcessType == ProcessType.Case)
                                {
                                    activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.OwnerId = processSummary.AssociatedCase.CaseId;
                                    activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.Version = 0;
                                    activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName = variableCommonRepository.GetVariableDisplayName(activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable);
                                }
                            }
                        }

                        // Any non-null exit condition, even one that is empty after trimming,
                        // turns UseExitCondition on.
                        if (!reader.IsDBNull(6))
                        {
                            activityNode.Resources.AdvanceWorkflowRules.ExitCondition = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            activityNode.Resources.AdvanceWorkflowRules.UseExitCondition = true;
                        }
                    }

                    // Read for every ACTIVITY_INFO row, whether or not advanced rules are enabled.
                    if (Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture) == 0)
                    {
                        activityNode.Resources.DynamicResourcesOverwriteStatic = false;
                    }
                    else
                    {
                        activityNode.Resources.DynamicResourcesOverwriteStatic = true;
                    }
                }
            }
        }
    }
}
