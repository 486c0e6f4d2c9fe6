/*
 * Builds read views of a job for callers: a full property set, its variables (optionally with the
 * work queue definition id), a reduced sub-job view for a job viewer, and a case summary of
 * counts, durations and SLA level. Each reader makes a JobFilter keyed on the job id with the
 * default connection type. Most pass it through GetJobViewAccess before any read, then hand the
 * same filter to ReadJob and the helper readers so they all share one set of settings. SLA status
 * is judged against the finish time for completed or aborted jobs and against the current time
 * otherwise. Two raw SQL counters, for role members and pending case activities, rethrow database
 * errors as an internal-database system exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository functionality for jobs and related objects such as notes, events etc
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Assembles a JobProperties for one job from the job row plus notes, events, history,
        /// roles, cost and duration, owner, variables, milestones and SLA status. If ReadJob finds
        /// no job, the result carries only an empty associated case and no identity. The filter
        /// argument may be null, in which case a fresh one is used; either way its connection type
        /// is forced to the default before use.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is already existing method")]
        private JobProperties InternalGetJobDetails(JobIdentity jobIdentity, ResourceIdentity callerResId, JobHistoryFilter filter, bool istestDebugMode = false, bool notRetrieveVariables = false)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobProperties jobProperties = new JobProperties();
            jobProperties.AssociatedCase = new CaseIdentity();

            if (filter == null)
            {
                filter = new JobHistoryFilter();
            }

            filter.DatabaseConnectionType = DatabaseConnectionType.Default;

            JobFilter jobFilter = new JobFilter();
            jobFilter.Id = jobIdentity.Id;
            jobFilter.DatabaseConnectionType = DatabaseConnectionType.Default;
            // Access settings are applied to the filter before ReadJob and before every later call
            // that receives jobFilter, so whatever GetJobViewAccess sets there governs all of
            // them, including the UseLiveDB choices below.
            GetJobViewAccess(jobFilter, callerResId, istestDebugMode);
            jobFilter.ReturnAdvancedJobDetails = filter.ReturnAdvancedJobDetails;
            Job job = ReadJob(jobFilter, true);


            if (job != null)
            {
                jobProperties.JobIdentity = jobIdentity;
                // Cost, time spent and working time come from a separate read on the same filter
                // and are copied into the result further down.
                JobCostAndDuration jobCostAndDuration = GetJobCostAndDuration(jobFilter, true);

                jobProperties.Notes = InternalGetNotes(jobFilter, jobIdentity, callerResId, false, true);
                jobProperties.Events = InternalGetEvents(jobFilter, jobIdentity, callerResId, false, true);
                jobProperties.JobType = job.JobType;

                jobProperties.HistoryCollection = GetProcessHistory(filter, jobFilter, callerResId, false, true);
                jobProperties.Roles = InternalGetRoles(jobIdentity.Id, callerResId.Id, false, true, job.ProcessId, jobFilter.UseLiveDB);
                jobProperties.ProcessIdentity = new ProcessIdentity();
                jobProperties.ProcessIdentity.Id = job.ProcessId;
                jobProperties.ProcessIdentity.Name = job.ProcessName;
                jobProperties.ProcessIdentity.Version = job.ProcessVersion;
                jobProperties.ProcessType = job.ProcessType;
                jobProperties.JobState = job.State;
                jobProperties.JobPercent = job.JobPercent;
                jobProperties.Priority = job.Priority;

                // DateTime.MinValue marks an unset time here; in that case HoldTime and
                // ActivationTime keep the defaults of a new JobProperties.
                if (!Object.Equals(job.HoldTime, DateTime.MinValue))
                {
                    jobProperties.HoldTime = job.HoldTime;
                }
                if (!Object.Equals(job.ActivationTime, DateTime.MinValue))
                {
                    jobProperties.ActivationTime = job.ActivationTime;
                }
                jobProperties.ReasonForHold = job.ReasonForHold;
                jobProperties.Score = job.Score;

                jobProperties.Creator = job.Creator;
                jobProperties.CreateDate = job.CreationTime;
                // Replaces the caller-supplied identity set above with the identity read from the
                // job; the embedded process count is then written onto that object.
                jobProperties.JobIdentity = job.JobIdentity;
                jobProperties.AssociatedCase.CaseId = job.AssociatedCaseJob.CaseId;
                jobProperties.JobIdentity.EmbeddedProcessCount = job.EmbeddedProcessCount;
                jobProperties.ExpectedFinishDate = job.ExpFinishTime;
                jobProperties.JobStatus = job.Status;
                jobProperties.JobSpend = Convert.ToDouble(job.Spend, CultureInfo.InvariantCulture);
                jobProperties.Budget = Convert.ToDouble(job.Budget, CultureInfo.InvariantCulture);
                jobProperties.FinishDate = job.FinishTime;
                jobProperties.SeverId = job.OriginServerId;
                jobProperties.SkinId = job.SkinId;
                jobProperties.Cost = jobCostAndDuration.Cost;
                jobProperties.TimeSpentInSecs = jobCostAndDuration.TimeSpentInSeconds;
                jobProperties.WorkingTimeSpentInSeconds = jobCostAndDuration.WorkingTimeSpentInSeconds;
                jobProperties.StartTime = job.StartTime;
                jobProperties.TestDebugMode = job.TestDebugMode;

                // For stage and parallel jobs the case reference is looked up through the case
                // repository. The filter's connection type is saved and restored around the call,
                // so this step leaves the filter as it found it.
                if (jobProperties.JobType == JobType.Stage || jobProperties.JobType == JobType.Parallel)
                {
                    if (string.IsNullOrEmpty(jobProperties.AssociatedCase.CaseReference))
                    {
                        DatabaseConnectionType lastConType = filter.DatabaseConnectionType;
                        filter.DatabaseConnectionType = DatabaseConnectionType.Default;
                        jobProperties.AssociatedCase = caseCommonRepository.GetCaseReference(jobProperties.AssociatedCase, filter, false);
                        filter.DatabaseConnectionType = lastConType;

                        // In test/debug mode a parallel job's events are extended with the events
                        // recorded against the associated case id, which is passed as a job id.
                        if (istestDebugMode && jobProperties.JobType == JobType.Parallel)
                        {
                            JobIdentity associatedJobIdentity = new JobIdentity() { Id = job.AssociatedCaseJob.CaseId };
                            jobProperties.Events.AddRange(InternalGetEvents(jobFilter, associatedJobIdentity, callerResId, false, true));
                        }
                    }
                }

                jobProperties.ExpectedCost = Convert.ToDouble(job.ExpectedCost, CultureInfo.InvariantCulture);

                // An owner is attached only when the job has one with a non-empty id; its display
                // name is looked up through the resource repository.
                if (job.JobOwner != null && !string.IsNullOrEmpty(job.JobOwner.Id))
                {
                    jobProperties.Owner = new ResourceIdentity();
                    jobProperties.Owner.Id = job.JobOwner.Id;
                    jobProperties.Owner.Name = resourceCommonRepository.GetResourceName(jobProperties.Owner);
                }

                string expectedDurationXml = string.Empty;
                string expectedDataFormXml = string.Empty;
                // The expected duration comes from the process definition through the process
                // repository, keyed on the process identity built above.
                jobProperties.ExpectedDuration = processCommonRepository.GetExpectedDurationAndFormDataOfProcess(jobProperties.ProcessIdentity, out expectedDurationXml, out expectedDataFormXml);
                // Expected duration in seconds is the span from creation to expected finish. For
                // example, a job created at 10:00 and expected to finish at 12:30 gives 9000
                // seconds. Convert.ToInt32 rounds any fractional second to the nearest whole
                // value.
                jobProperties.ExpectedDurationInSeconds = Convert.ToInt32((job.ExpFinishTime - job.CreationTime).TotalSeconds);
                workqueueDefinitionRepository.GetJobWorkQueueDefinitionFields(jobIdentity, 30, false);

                // if we have TestDebugMode, we need the variables
                if (!notRetrieveVariables || jobProperties.TestDebugMode != TestDebugMode.None)
                {
                    // Variables are loaded unless the caller opted out and the job is not in
                    // test/debug mode. Live reads ask for variables owned by the job id at version
                    // 0; otherwise the historical variables matching jobFilter are returned.
                    VariableIdentityCollection variableIdentities = new VariableIdentityCollection();
                    VariableIdentity variableIdentity = new VariableIdentity();
                    variableIdentity.OwnerId = job.Id;
                    variableIdentity.Version = 0;
                    variableIdentities.Add(variableIdentity);
                    if (jobFilter.UseLiveDB)
                    {
                        jobProperties.Variables = variableRepository.GetVariables(variableIdentities, jobProperties.ProcessIdentity, (CategoryIdentity)null, false);
                    }
                    else
                    {
                        jobProperties.Variables = variableRepository.GetHistoricalVariables(jobFilter);
                    }
                }

                // Milestones use the same live-or-historical choice as the variables.
                jobProperties.Milestones = InternalExtractMilestones(jobIdentity.Id, jobFilter.UseLiveDB, callerResId.Id, false);

                SLASqlGenerator sqlGenerator = new SLASqlGenerator();
                SLAStatus slaStatus = new SLAStatus();

                // Completed or aborted jobs are measured against their finish time. Any other
                // status is measured against the current time.
                if (job.Status.Equals(JobStatus.Completed) || job.Status.Equals(JobStatus.Aborted))
                {
                    slaStatus = sqlGenerator.GetSLAStatusBasedOnFinishTime(job.SlaStatus2Date, job.SlaStatus3Date, job.SlaStatus4Date, job.SlaStatus5Date, job.FinishTime);
                }
                else
                {
                    slaStatus = sqlGenerator.GetSLAStatusBasedOnCurrentTime(job.SlaStatus2Date, job.SlaStatus3Date, job.SlaStatus4Date, job.SlaStatus5Date);
                }
                jobProperties.SLAStatus = slaStatus;
                jobProperties.JobLanguage = job.Language;

                // Supporting info and the work queue definition are returned only when advanced
                // details were requested; the definition is attached only when the job carries a
                // non-empty id.
                if (jobFilter.ReturnAdvancedJobDetails)
                {
                    jobProperties.SupportingInfo = job.CustomData;
                    if (!string.IsNullOrEmpty(job.WorkQueueDefinitionId))
                    {
                        jobProperties.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                        jobProperties.WorkQueueDefinition.Id = job.WorkQueueDefinitionId;
                        jobProperties.WorkQueueDefinition.Name = job.WorkQueueDefinitionName;
                    }
                }

                // The recursive call passes false for test/debug mode, so this condition cannot
                // hold again and the recursion goes at most one level deep. Its result replaces
                // everything gathered so far, and it loads variables regardless of
                // notRetrieveVariables.
                if (istestDebugMode && jobFilter.UseLiveDB && !IsJobIdExistsInLiveDB(jobIdentity))
                {
                    // Runs only in test/debug mode when the live database is in use but the job id
                    // is not found in it.
                    jobProperties = InternalGetJobDetails(jobIdentity, callerResId, filter, false, false);
                }
            }
            return jobProperties;
        }

        /// <summary>
        /// Reads a job's variables. The view-access settings are applied to a fresh filter, the
        /// job's process identity is read through that filter, and both are passed to
        /// InternalGetVariables.
        /// </summary>
        private VariableCollection InternalGetJobVariables(JobIdentity jobIdentity, ResourceIdentity callerResId)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            VariableCollection variableCollection = new VariableCollection();

            JobProcessIdentity processIdentity = new JobProcessIdentity();

            JobFilter jobFilter = new JobFilter();
            jobFilter.Id = jobIdentity.Id;
            jobFilter.DatabaseConnectionType = DatabaseConnectionType.Default;
            GetJobViewAccess(jobFilter, callerResId, false);

            processIdentity = InternalReadJobProcessIdentity(jobIdentity, jobFilter.DatabaseConnectionType, jobFilter);
            return InternalGetVariables(jobIdentity, processIdentity, jobFilter);
        }

        /// <summary>
        /// Follows the same flow as InternalGetJobVariables, but reads a JobSummary so the work
        /// queue definition id can be returned alongside the variables. The process id, name and
        /// version are copied from the summary into the identity used to load them.
        /// </summary>
        private VariableCollectionWithWorkqueueId InternalGetJobVariablesWithWorkqueueId(JobIdentity jobIdentity, ResourceIdentity callerResId)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            VariableCollection variables = new VariableCollection();
            VariableCollectionWithWorkqueueId variableCollection = new VariableCollectionWithWorkqueueId();

            JobProcessIdentity processIdentity = new JobProcessIdentity();
            JobSummary jobSummary = new JobSummary();

            JobFilter jobFilter = new JobFilter();
            jobFilter.Id = jobIdentity.Id;
            jobFilter.DatabaseConnectionType = DatabaseConnectionType.Default;
            GetJobViewAccess(jobFilter, callerResId, false);

            jobSummary = InternalReadJobProcessIdentityWithWorkqueueId(jobIdentity, jobFilter.DatabaseConnectionType, jobFilter);
            variableCollection.WorkQueueDefinitionId = jobSummary.WorkQueueDefinitionId;
            processIdentity.Id = jobSummary.ProcessId;
            processIdentity.Name = jobSummary.ProcessName;
            processIdentity.Version = jobSummary.ProcessVersion;
            variableCollection.Variables = InternalGetVariables(jobIdentity, processIdentity, jobFilter);
            return variableCollection;
        }

        /// <summary>
        /// Builds the reduced property set a job viewer needs for a sub-job: roles, process
        /// identity and type, job identity and expected finish time. Unlike InternalGetJobDetails,
        /// filter is dereferenced without a null substitute, so callers must pass one; only its
        /// advanced-details flag is read, and its connection type is reset.
        /// </summary>
        private SubJobProperties InternalGetSubJobDetailsForJobViewer(JobIdentity jobIdentity, ResourceIdentity callerResId, JobHistoryFilter filter)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            SubJobProperties subJobProperties = new SubJobProperties();

            filter.DatabaseConnectionType = DatabaseConnectionType.Default;
            JobFilter jobFilter = new JobFilter();
            jobFilter.Id = jobIdentity.Id;
            jobFilter.DatabaseConnectionType = DatabaseConnectionType.Default;

            // Set from the argument before the read, then replaced at the end by the identity read
            // from the job.
            subJobProperties.JobIdentity = jobIdentity;
            GetJobViewAccess(jobFilter, callerResId, false);
            jobFilter.ReturnAdvancedJobDetails = filter.ReturnAdvancedJobDetails;
            Job job = ReadJob(jobFilter, true);

            // Roles are read for the caller's resource id against the job's process, from the live
            // or historical store selected by the filter.
            subJobProperties.Roles = InternalGetRoles(jobIdentity.Id, callerResId.Id, false, true, job.ProcessId, jobFilter.UseLiveDB);
            subJobProperties.Process = new ProcessIdentity();
            subJobProperties.Process.Id = job.ProcessId;
            subJobProperties.Process.Name = job.ProcessName;
            subJobProperties.Process.Version = job.ProcessVersion;
            subJobProperties.ProcessType = job.ProcessType;
            subJobProperties.JobIdentity = job.JobIdentity;
            subJobProperties.ExpectedFinishDateTime = job.ExpFinishTime;
            return subJobProperties;
        }

        /// <summary>
        /// Summarises a case, given as a job identity, as counts of notes, milestones, linked cases
        /// and pending activities, plus time spent, time open, SLA level, state and process. Any
        /// count whose collection comes back null stays at its default, and the document count is
        /// set to zero.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok for now, need to check after completion of implementation")]
        private CaseSummary InternalGetCaseSummary(JobIdentity jobIdentity, ResourceIdentity callerResId)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            CaseSummary caseSummary = new CaseSummary();
            JobProperties jobProperties = new JobProperties();
            jobProperties.AssociatedCase = new CaseIdentity();


            // This filter goes straight to the readers with the default connection type, without
            // the view-access step the other readers use.
            JobFilter jobFilter = new JobFilter();
            jobFilter.Id = jobIdentity.Id;
            jobFilter.DatabaseConnectionType = DatabaseConnectionType.Default;
            jobProperties.JobIdentity = jobIdentity;

            // Only the number of notes is kept; a null collection leaves NumberOfCaseNotes at its
            // default.
            JobNoteCollection jobNotes = InternalGetNotes(jobFilter, jobIdentity, callerResId, true, false);
            if (jobNotes != null) { caseSummary.NumberOfCaseNotes = jobNotes.Count; }

            Job job = ReadJob(jobFilter, false);
            caseSummary.Status = job.Status;

            JobCostAndDuration jobCostAndDuration = GetJobCostAndDuration(jobFilter, false);
            // TimeSpent wraps the seconds reported by the cost-and-duration read.
            TimePeriod timeSpent = new TimePeriod(jobCostAndDuration.TimeSpentInSeconds);
            caseSummary.TimeSpent = timeSpent;

            // Milestones are read from the live store first, and the historical store is tried
            // only if that returns null. The count stays at its default only when both reads
            // return null.
            JobMilestoneCollection jobMilestoneCollection = InternalExtractMilestones(jobIdentity.Id, true, callerResId.Id, false);
            if (jobMilestoneCollection == null)
            {
                jobMilestoneCollection = InternalExtractMilestones(jobIdentity.Id, false, callerResId.Id, false);
            }
            if (jobMilestoneCollection != null) { caseSummary.NumberOfMilestones = jobMilestoneCollection.Count; }

            LinkedCaseCollection linkedCases = GetLinkedCasesForCase(job.AssociatedCaseJob);
            if (linkedCases != null) { caseSummary.NumberOfLinkedCases = linkedCases.Count; }

            TimeSpan currentTime;
            // OpenFor runs from creation to finish for completed or aborted jobs and from creation
            // to the local clock otherwise. For example, a running case created at 09:00 and read
            // at 11:30 is open for 9000 seconds.
            if (job.Status == JobStatus.Completed || job.Status == JobStatus.Aborted)
            {
                currentTime = job.FinishTime - job.CreationTime;
            }
            else
            {
                currentTime = DateTime.Now - job.CreationTime;
            }
            caseSummary.OpenFor = new TimePeriod(Convert.ToInt32(currentTime.TotalSeconds, CultureInfo.InvariantCulture));

            // jobId serves as the case id, and callerResId is the resource whose groups decide
            // which assigned activities are counted.
            caseSummary.NumberOfActivities = GetPendingCaseActivitiesCount(jobIdentity.Id, callerResId.Id);
            caseSummary.NumberOfDocuments = 0;
            SLASqlGenerator sqlGenerator = new SLASqlGenerator();
            SLAStatus slaStatus = new SLAStatus();

            if (job.Status.Equals(JobStatus.Completed) || job.Status.Equals(JobStatus.Aborted))
            {
                slaStatus = sqlGenerator.GetSLAStatusBasedOnFinishTime(job.SlaStatus2Date, job.SlaStatus3Date, job.SlaStatus4Date, job.SlaStatus5Date, job.FinishTime);
            }
            else
            {
                slaStatus = sqlGenerator.GetSLAStatusBasedOnCurrentTime(job.SlaStatus2Date, job.SlaStatus3Date, job.SlaStatus4Date, job.SlaStatus5Date);
            }
            // Only the level of the SLA status is kept, reported as the RAG status.
            caseSummary.RagStatus = slaStatus.Level;
            caseSummary.State = job.State;
            caseSummary.ProcessIdentity = job.ProcessIdentity;
            return caseSummary;
        }

        /// <summary>
        /// Adds live activity data for a role only when the role has no members in GROUP_MEMBERS.
        /// In that case the role's own id is wrapped as a single resource identity, so the role
        /// stands as its own assignee. A role with any members is left untouched by this method.
        /// </summary>
        private void GetResourcesAndAddLiveActivityDataForRoleMembers(RoleIdentity roleIdentity, LiveActivitySummaryCollection liveActivitySummaryCollection)
        {
            if (GetAssignedActivityResourceCountForRole(roleIdentity.Id) == 0)
            {
                ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity.Id = roleIdentity.Id;
                resourceIdentityCollection.Add(resourceIdentity);

                InternalAddLiveActivityDataForRoleMembers(roleIdentity, liveActivitySummaryCollection, resourceIdentityCollection);
            }
        }

        /// <summary>
        /// Counts the member rows recorded for a role. The left outer join drops no GROUP_MEMBERS
        /// rows, so the result is the number of rows for the role with a non-null member id. The
        /// role id string is converted to bytes and bound as a binary parameter. COUNT returns a
        /// single row, so the value read is zero only when no members match.
        /// </summary>
        private int GetAssignedActivityResourceCountForRole(string roleId)
        {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
            int count = 0;
            try
            {
                string unresolvedAssignedActivityCountsSql = "SELECT COUNT(GROUP_MEMBERS.MEMBER_RESOURCE_ID) FROM GROUP_MEMBERS  LEFT OUTER JOIN AW_RESOURCE \r\n                                    ON GROUP_MEMBERS.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID WHERE GROUP_RESOURCE_ID  = @RoleId";
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(unresolvedAssignedActivityCountsSql);
                databaseAccessor.AddInParameter(dbCmd, "@RoleId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(roleId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    if (dbReader.Read())
                    {
                        count = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only DbException is converted here; any other exception passes through
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseError, dbException);
            }

            return count;
        }

        /// <summary>
        /// Counts pending activities (status 0) on the jobs of one case that are assigned to the
        /// given resource or to a group it belongs to, excluding jobs of type 0. Live activities
        /// are matched to their resource rows on job, node, sub node and embedded process count.
        /// The reads use NOLOCK hints, so uncommitted rows can be counted.
        /// </summary>
        private int GetPendingCaseActivitiesCount(string jobId, string resourceId)
        {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
            int count = 0;
            try
            {
                ResourceSqlGenerator resSqlGenerator = new ResourceSqlGenerator(databaseAccessor);
                string groupList = resSqlGenerator.RetrieveGroups(resourceId);
                // Builds the IN list. For example, groups "G1,G2" become "G1,G2," followed by the
                // formatted resource id; with no groups the list is just the resource id.
                if (!string.IsNullOrEmpty(groupList)) { groupList = groupList + ","; }
                groupList = groupList + databaseAccessor.FormatGuid(resourceId);
                string unresolvedAssignedActivityCountsSql = "SELECT COUNT(LIVE_ACTIVITY.JOB_ID) \r\n"
                    + "                               FROM LIVE_ACTIVITY, JOB WITH (NOLOCK) \r\n"
                    + "                                    LEFT OUTER JOIN CASE_INSTANCE WITH (NOLOCK) ON JOB.ASSOCIATED_CASE_ID = CASE_INSTANCE.JOB_ID, LIVE_ACTIVITY_RESOURCE WITH (NOLOCK)\r\n"
                    + "                               WHERE LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT\r\n"
                    + "                                     AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID\r\n"
                    + "                                     AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID \r\n"
                    + "                                     AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID\r\n"
                    + "                                     AND LIVE_ACTIVITY.ACTIVITY_STATUS = 0\r\n"
                    + "                                     AND ((LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = LIVE_ACTIVITY_RESOURCE.RESOURCE_ID\r\n"
                    + "                                     AND LIVE_ACTIVITY_RESOURCE.RESOURCE_ID IN (" + groupList + ")))\r\n"
                    + "                                     AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID\r\n"
                    + "                                     AND JOB.TYPE <> 0 \r\n"
                    + "                                     AND JOB.ASSOCIATED_CASE_ID = @CaseId";
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(unresolvedAssignedActivityCountsSql);
                // The case id is bound as binary, converted from the job id string in the same way
                // as the role id in the member count.
                databaseAccessor.AddInParameter(dbCmd, "@CaseId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    if (dbReader.Read())
                    {
                        count = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // As in the member count, only DbException is wrapped; any other exception reaches
                // the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseError, dbException);
            }

            return count;
        }
    }
}
