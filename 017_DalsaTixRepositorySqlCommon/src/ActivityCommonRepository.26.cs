using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Work allocation: the details of a live activity and the resources it can be assigned to.
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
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
            activityTargetInSeconds = 0;
            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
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
                if (!reader.Read())
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobActivityIdentityNotFoundWhileAccessingLiveActivity, null);
                }

                jobActivitySummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                jobActivitySummary.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                jobActivitySummary.SubNodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                jobActivitySummary.Priority = reader.IsDBNull(3) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                jobActivitySummary.SkillLevel = reader.IsDBNull(4) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                jobActivitySummary.SecurityLevel = reader.IsDBNull(5) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                jobActivitySummary.AllocationAlgorithm = reader.IsDBNull(6) ? AllocationAlgorithm.FirstFound : (AllocationAlgorithm)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                if (!reader.IsDBNull(7))
                {
                    activityTargetInSeconds = Convert.ToInt64(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                }
            }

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
            const string UsableResources = @"SELECT LIVE_ACTIVITY_RESOURCE.RESOURCE_ID FROM LIVE_ACTIVITY_RESOURCE
                                   WHERE LIVE_ACTIVITY_RESOURCE.JOB_ID = @JobId AND LIVE_ACTIVITY_RESOURCE.NODE_ID = @NodeId
                                   AND LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT = @EPC AND LIVE_ACTIVITY_RESOURCE.STATUS != @ResInActive";
            string commandText = @"SELECT DISTINCT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE, AW_RESOURCE.SKILL_LEVEL_MAX,
                                   AW_RESOURCE.CHARGE_FIXED_RATE, AW_RESOURCE.UNIT_CHARGE_RATE, AW_RESOURCE.UNIT_DURATION_IN_SECONDS
                                   FROM AW_RESOURCE
                                   WHERE (AW_RESOURCE.RESOURCE_ID IN (" + UsableResources + @")
                                   OR AW_RESOURCE.RESOURCE_ID IN (SELECT GROUP_MEMBERS.MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WHERE GROUP_MEMBERS.GROUP_RESOURCE_ID IN (" + UsableResources + @")))
                                   AND AW_RESOURCE.RESOURCE_TYPE NOT IN (@GroupOfWorkers, @GroupOfSoftware, @GroupOfHardware)
                                   AND AW_RESOURCE.SKILL_LEVEL_MAX <= @Skill AND AW_RESOURCE.SKILL_LEVEL_MIN >= @Skill AND AW_RESOURCE.SECURITY_LEVEL <= @Security";

            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(commandText);
            accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivitySummary.JobId));
            accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivitySummary.NodeId);
            accessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, jobActivitySummary.EmbeddedProcessCount);
            accessor.AddInParameter(dbCommand, "@ResInActive", DbType.Int16, ResourceStatus.Inactive);
            accessor.AddInParameter(dbCommand, "@GroupOfWorkers", DbType.Int16, (short)ResourceType.GroupOfWorkers);
            accessor.AddInParameter(dbCommand, "@GroupOfSoftware", DbType.Int16, (short)ResourceType.GroupOfSoftware);
            accessor.AddInParameter(dbCommand, "@GroupOfHardware", DbType.Int16, (short)ResourceType.GroupOfHardware);
            accessor.AddInParameter(dbCommand, "@Skill", DbType.Int16, jobActivitySummary.SkillLevel);
            accessor.AddInParameter(dbCommand, "@Security", DbType.Int16, jobActivitySummary.SecurityLevel);

            var candidates = new List<Tuple<ResourceIdentity, short, double>>();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    ResourceIdentity resource = new ResourceIdentity();
                    resource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    resource.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    resource.ResourceType = (ResourceType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    short skillLevel = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                    // The charge of the activity: the fixed rate plus the unit rate for each unit
                    // of the target duration.
                    double cost = reader.IsDBNull(4) ? 0 : Convert.ToDouble(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    double unitDuration = reader.IsDBNull(6) ? 0 : Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(5) && unitDuration > 0)
                    {
                        cost += Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture) * Math.Ceiling(activityTargetInSeconds / unitDuration);
                    }

                    candidates.Add(Tuple.Create(resource, skillLevel, cost));
                }
            }

            IEnumerable<Tuple<ResourceIdentity, short, double>> ordered = candidates;
            switch (jobActivitySummary.AllocationAlgorithm)
            {
                case AllocationAlgorithm.Cost:
                    ordered = candidates.OrderBy(candidate => candidate.Item3);
                    break;
                case AllocationAlgorithm.Skill:
                case AllocationAlgorithm.Speed:
                    ordered = candidates.OrderBy(candidate => candidate.Item2);
                    break;
            }

            ResourceIdentityCollection resources = new ResourceIdentityCollection();
            foreach (Tuple<ResourceIdentity, short, double> candidate in ordered)
            {
                resources.Add(candidate.Item1);
            }

            return resources;
        }
    }
}
