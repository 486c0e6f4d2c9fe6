/*
 * Gathers the data needed to move or upgrade a job, and also summarises jobs and locates job
 * nodes, by reading rows from a main and an archive SQL Server database through DatabaseAccessor.
 * GetJobDetailsAndSubJobs reads the job and its sub-jobs and hands back the sub-job identities
 * through an out parameter. That collection then feeds GetJobStateHistory, GetJobMilestonesData,
 * GetJobRolesData and GetNotesToMove, which cover the parent and all its sub-jobs in one pass. The
 * other methods query on their own. Every query method turns a DbException into a system exception
 * with ErrorCode.XpdlGenericDBException, and any other exception passes through unchanged.
 */
using System;
using System.Xml.XPath;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using System.Resources;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using DalsaTix.Integration.Common;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model.Tenants;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository: DalsaTix.Core.Model.Interfaces.Repository.BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.IJobRepository
    {

        #region Methods
        /// <summary>
        /// Returns the job plus its sub-jobs, and hands the sub-job ids to the caller in two forms:
        /// a comma-separated string and an identity collection. Callers pass that collection on to
        /// the history, milestone, role and note readers below.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobDetailsToMoveTo GetJobDetailsAndSubJobs(DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity, out string commaSeparatedJobs, out DalsaTix.Core.Model.Jobs.JobIdentityCollection subJobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);

            DalsaTix.Core.Model.Jobs.JobDetailsToMoveTo jobToMoveTo = new DalsaTix.Core.Model.Jobs.JobDetailsToMoveTo();

            DalsaTix.Core.Model.Jobs.JobFilter jobFilter = new DalsaTix.Core.Model.Jobs.JobFilter();
            jobFilter.Id = jobIdentity.Id;
            // UseLiveDB makes ReadJob look in the live store for the job that is about to be
            // moved.
            jobFilter.UseLiveDB = true;

            jobToMoveTo.Job = this.ReadJob(jobFilter, false);
            // Both out parameters get defaults before the branch, so they are assigned on every
            // path, including the job-not-found path.
            subJobIdentityCollection = null;
            commaSeparatedJobs = string.Empty;
            if (jobToMoveTo.Job != null)
            {
                // Sub-jobs are read only when the parent job exists, and ReadSubJobs overwrites
                // both out defaults.
                jobToMoveTo.SubJobs = this.ReadSubJobs(jobIdentity, out commaSeparatedJobs, out subJobIdentityCollection);
                
            }
            else
            {
                // The missing job id is put into the XpdlJobDoesNotExist message text.
                // ProcessException is called with true, and no return path here relies on the
                // result of the missing job.
                DalsaTix.Common.ErrorHandling.UserException userEx = ExceptionHandler.
                                                        CreateUserException(
                                                            ErrorStrings.
                                                            GetErrorString(ErrorCode.XpdlJobDoesNotExist, jobIdentity.Id));
                ExceptionHandler.ProcessException(true, userEx);
            }

            return jobToMoveTo;
        }
        /// <summary>
        /// Reads the state-change history of a job and all its sub-jobs from the archive database,
        /// one JobStateHistory per row. The sub-job collection may be empty but must not be null.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobStateHistoryCollection GetJobStateHistory(DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity, DalsaTix.Core.Model.Jobs.JobIdentityCollection subJobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentity id", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("JobIdentityCollection", subJobIdentityCollection);
            DalsaTix.Core.Model.Jobs.JobStateHistoryCollection jobStateHistoryCollection = new DalsaTix.Core.Model.Jobs.JobStateHistoryCollection();
           
            // The IN list always starts with the main job id. If GetJobIdCollectionStringforSql
            // returns a non-empty string, it is appended after a comma. With two sub-jobs the list
            // is the formatted main id, a comma, then the helper's string for the two. With no
            // sub-jobs it holds only the main id.
            string commaSeparatedJobId = string.Empty;
            commaSeparatedJobId = DalsaTix.Common.Utilities.StringHelper.FormatGuid(jobIdentity.Id);
            if (!string.IsNullOrEmpty(GetJobIdCollectionStringforSql(subJobIdentityCollection)))
            {
                commaSeparatedJobId = commaSeparatedJobId + "," +
                              GetJobIdCollectionStringforSql(subJobIdentityCollection);
            }
            // The LEFT OUTER JOIN keeps history rows whose resource has no AW_RESOURCE row. For
            // those rows RESOURCE_NAME comes back as DBNull.
            string sqlCommand = @"SELECT
                                     JOB_ID, 
		                             PERFORMED_TIME, 
                                     JOB_STATE_HISTORY.RESOURCE_ID,
                                     RESOURCE_NAME,
                                     STATE
                                FROM JOB_STATE_HISTORY 
		                                  LEFT OUTER JOIN AW_RESOURCE 
                                               ON JOB_STATE_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
		                        WHERE JOB_ID IN ({0})";

            // The id list is placed into the query text at {0}, so the string must already be in
            // SQL literal form for the JOB_ID column.
            sqlCommand = String.Format(CultureInfo.InvariantCulture, sqlCommand, commaSeparatedJobId);

            try
            {
                // The state history comes from ArchiveDBConnectionString. The milestone and role
                // readers below use MainDBConnectionString.
                DatabaseAccessor dba = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dba.GetSqlStringCommand(sqlCommand);

                using (DatabaseReader dr = dba.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        DalsaTix.Core.Model.Jobs.JobStateHistory jobStateHistory = new DalsaTix.Core.Model.Jobs.JobStateHistory();
                        // Columns are read by position and follow the SELECT order: 0 job id, 1
                        // performed time, 2 resource id, 3 resource name, 4 state. Binary ids are
                        // turned back into strings with BinaryConverter.
                        jobStateHistory.JobIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        jobStateHistory.PerformedTime = Convert.ToDateTime(dr.GetColumnValue(1), CultureInfo.CurrentCulture);
                        jobStateHistory.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(2));
                        // Convert.ToString turns a DBNull from the outer join into an empty
                        // string, so a history row with no matching resource gets an empty,
                        // trimmed name.
                        jobStateHistory.ResourceIdentity.Name = Convert.ToString(dr.GetColumnValue(3), CultureInfo.CurrentCulture).Trim();
                        jobStateHistory.StateIdentity.Name = Convert.ToString(dr.GetColumnValue(4), CultureInfo.CurrentCulture).Trim();
                        jobStateHistoryCollection.Add(jobStateHistory);
                    }
                }

            }
            catch (DbException dbEx)
            {
                // Only database errors are wrapped here, and the original DbException is kept as
                // the inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.XpdlGenericDBException, dbEx);
            }
          
            return jobStateHistoryCollection;
        }
        /// <summary>
        /// Reads the milestones of a job and its sub-jobs from the main database. Each row becomes
        /// a JobMilestone that carries its own JOB_ID and the process id and version it belongs to.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobMilestoneCollection GetJobMilestonesData(DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity, DalsaTix.Core.Model.Jobs.JobIdentityCollection subJobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentity id", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("JobIdentityCollection", subJobIdentityCollection);

            DalsaTix.Core.Model.Jobs.JobMilestoneCollection jobMilestoneCollection = new DalsaTix.Core.Model.Jobs.JobMilestoneCollection();
            string commaSeparatedJobId = string.Empty;
            commaSeparatedJobId = DalsaTix.Common.Utilities.StringHelper.FormatGuid(jobIdentity.Id);

            // The IN list is built the same way as in GetJobStateHistory: the main id first, then
            // the sub-job ids if there are any.
            if (!string.IsNullOrEmpty(GetJobIdCollectionStringforSql(subJobIdentityCollection)))
            {
                commaSeparatedJobId = commaSeparatedJobId + "," +
                              GetJobIdCollectionStringforSql(subJobIdentityCollection);
            }

            string sqlCommand = @"SELECT
                                    MILESTONE
                                    ,TARGET_FINISH_TIME
                                    , ACTUAL_DATE_TIME
                                    , JOB_ID
                                    , LAST_UPDATED_DATE_TIME 
                                    , PROCESS_ID
                                    , VERSION
                               FROM JOB_MILESTONES 
		                       WHERE JOB_ID IN ({0})";
            sqlCommand = String.Format(CultureInfo.InvariantCulture, sqlCommand, commaSeparatedJobId);
                    
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dba.GetSqlStringCommand(sqlCommand);

                using (DatabaseReader dr = dba.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        DalsaTix.Core.Model.Jobs.JobMilestone jobMilestone = new DalsaTix.Core.Model.Jobs.JobMilestone();
                        // A new ProcessIdentity is created first because the loop writes Id and
                        // Version into it further down.
                        jobMilestone.ProcessIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();

                        jobMilestone.Name = Convert.ToString(dr.GetColumnValue(0), CultureInfo.CurrentCulture).Trim();
                        jobMilestone.TargetFinishTime = Convert.ToDateTime(dr.GetColumnValue(1), CultureInfo.CurrentCulture);

                        // ACTUAL_DATE_TIME is optional. When the column is DBNull, ActualDate is
                        // left at whatever a new JobMilestone holds. The other date columns are
                        // converted directly.
                        if (!dr.IsDBNull(2))
                        {
                            jobMilestone.ActualDate = Convert.ToDateTime(dr.GetColumnValue(2), CultureInfo.CurrentCulture);
                        }

                        // JOB_ID tells which of the listed jobs each milestone row belongs to,
                        // whether that is the parent or a sub-job.
                        jobMilestone.JobId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                        jobMilestone.LastUpdatedDateTime = Convert.ToDateTime(dr.GetColumnValue(4), CultureInfo.CurrentCulture);
                        jobMilestone.ProcessIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(5));
                        // VERSION is converted to a double with the invariant culture and stored
                        // as the process version.
                        jobMilestone.ProcessIdentity.Version = Convert.ToDouble(dr.GetColumnValue(6), CultureInfo.InvariantCulture);

                        jobMilestoneCollection.Add(jobMilestone);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.XpdlGenericDBException, dbEx);
            }
            
            return jobMilestoneCollection;
        }

        /// <summary>
        /// Reads the roles bound to a job and its sub-jobs from JOB_ROLES. For each role it also
        /// fetches the member resources of its dynamic role through the resource repository.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobRoleCollection GetJobRolesData(DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity, DalsaTix.Core.Model.Jobs.JobIdentityCollection subJobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentity id", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("JobIdentityCollection", subJobIdentityCollection);
            DalsaTix.Core.Model.Jobs.JobRoleCollection jobRoleCollection = new DalsaTix.Core.Model.Jobs.JobRoleCollection();

            string commaSeparatedJobId = string.Empty;
            commaSeparatedJobId = DalsaTix.Common.Utilities.StringHelper.FormatGuid(jobIdentity.Id);

            if (!string.IsNullOrEmpty(GetJobIdCollectionStringforSql(subJobIdentityCollection)))
            {
                commaSeparatedJobId = commaSeparatedJobId + "," +
                              GetJobIdCollectionStringforSql(subJobIdentityCollection);
            }
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = "SELECT STATIC_ROLE_ID,DYNAMIC_ROLE_ID, ROLE_NAME, ROLE_TYPE, JOB_ID FROM JOB_ROLES WHERE JOB_ID IN ({0})";
                sqlCommand = string.Format(CultureInfo.InvariantCulture, sqlCommand, commaSeparatedJobId);

                DatabaseCommand cmd = dba.GetSqlStringCommand(sqlCommand);

                // One resource repository is created before the loop and reused for the member
                // lookup on every row.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();

                using (DatabaseReader dr = dba.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        DalsaTix.Core.Model.Jobs.JobRole jobRole = new DalsaTix.Core.Model.Jobs.JobRole();
                        jobRole.RoleData = new Role();
                        jobRole.RoleData.Identity.Name = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // The SELECT order maps as follows: column 0 STATIC_ROLE_ID becomes the
                        // role identity id, column 1 becomes DynamicRoleId, column 2 the name,
                        // column 3 the role type as an Int16 cast to RoleType, and column 4 JOB_ID
                        // the owner.
                        jobRole.RoleData.Identity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        jobRole.RoleData.DynamicRoleId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(1));
                        jobRole.RoleData.RoleType = (RoleType)Convert.ToInt16(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // OwnerId records which job or sub-job the role row came from, because all
                        // the listed jobs are read in one query.
                        jobRole.OwnerId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4));

                        // The members are looked up by the dynamic role id, not the static one.
                        // The lookup runs while the reader is still open, so each role row costs
                        // one more repository call.
                        RoleIdentity roleIdentity = new RoleIdentity();
                        roleIdentity.Id = jobRole.RoleData.DynamicRoleId;
                        jobRole.RoleData.AssociatedResources = resourceRepository.GetRoleMembers(roleIdentity);

                        jobRoleCollection.Add(jobRole);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.XpdlGenericDBException, dbEx);
            }


            return jobRoleCollection;
        }

        /// <summary>
        /// Collects the notes of a job and its sub-jobs by handing a fixed note filter to
        /// ReadLiveNotes. No arguments are checked here.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobNoteCollection GetNotesToMove(DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity, DalsaTix.Core.Model.Jobs.JobIdentityCollection subJobIdentityCollection)
        {

            DalsaTix.Core.Model.Jobs.JobNoteFilter jobNoteFilter = new DalsaTix.Core.Model.Jobs.JobNoteFilter();
            // The filter takes notes from any resource. UseNoteType is false while NoteTypeId
            // still holds a fixed id, so how NoteTypeId is used depends on ReadLiveNotes.
            jobNoteFilter.ResourceFilter = ResourceFilterType.Anyone;
            jobNoteFilter.UseNoteType = false;
            jobNoteFilter.NoteTypeId = "9E298F8BC47F49B3BAD91B852862B4D6";
            DalsaTix.Core.Model.Jobs.JobIdentityCollection uniqueJobs = new DalsaTix.Core.Model.Jobs.JobIdentityCollection();

            // A fresh, empty JobIdentityCollection is passed as the uniqueJobs argument on every
            // call.
            return this.ReadLiveNotes(jobIdentity, subJobIdentityCollection, jobNoteFilter, uniqueJobs);
        }

        /// <summary>
        /// Returns the resource that most recently performed a manual step on the job, or one whose
        /// activity is ready for evaluation. It returns null when the job has no such history rows.
        /// </summary>
        public ResourceIdentity GetResourceWhoPerformedLastManualActivity(DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity)
        {
            ResourceIdentity processCreatorResource = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // ORDER BY SET_TIME DESC puts the newest history row first, so the loop can stop
                // at the first row it accepts.
                string sqlCommand = @"SELECT RESOURCE_ID FROM JOB_HISTORY WHERE JOB_ID = @JobId AND 
                               (PERFORMED = @PerformedStatus OR PERFORMED = @ReadyForEval) ORDER BY SET_TIME DESC";
                DatabaseCommand cmd = dba.GetSqlStringCommand(sqlCommand.ToString());
                // The job id is sent as a binary parameter, converted from its string form with
                // BinaryConverter.ConvertStringToByte, to match the binary JOB_ID column.
                dba.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // Both accepted statuses are passed as Int16 values of JobHistoryStatus, and a row
                // qualifies if PERFORMED equals either one.
                dba.AddInParameter(cmd, "@PerformedStatus", DbType.Int16, (short)JobHistoryStatus.Performed);
                dba.AddInParameter(cmd, "@ReadyForEval", DbType.Int16, (short)JobHistoryStatus.ActivityReadyForEvaluation);

                using (DatabaseReader dr = dba.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        // A new identity is made for every row read, so the value returned is the
                        // one from the row where the loop stopped.
                        processCreatorResource = new ResourceIdentity();
                        processCreatorResource.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));

                        // Rows whose resource id equals this fixed id are passed over, and the
                        // first row with any other id ends the loop through break.
                        if (processCreatorResource.Id == "7DF43CCDF24611D2804B00104B71BD10")
                            continue;

                        break;
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.XpdlGenericDBException, dbEx);
            }
            return processCreatorResource;
        }

        /// <summary>
        /// Throws ErrorCode.XpdlCouldNotUpgradeJob unless the target process has associated nodes
        /// and every active node and every embedded-process node of the job is among them, matched
        /// by node id. The method returns nothing when the check passes.
        /// </summary>
        public void VerifyJobCanBeUpgraded(DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
                // The target node set is the list of nodes associated with the process the job
                // would be upgraded to.
                NodeIdentityCollection targetNodes = nodeRepository.GetAssociatedNodes(processIdentity);

                // A null or empty target node set makes the job impossible to upgrade and leads to
                // the throw in the else branch.
                if (targetNodes != null && targetNodes.Count > 0)
                {
                    IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                    NodeIdentityCollection currentsNodes = activityRepository.GetActiveNodesForUpgrade(jobIdentity, processIdentity);
                    if (currentsNodes != null && currentsNodes.Count > 0)
                    {
                        // Each node still active for the job must exist in the target process. For
                        // example, with active nodes 3 and 7 and target nodes 1, 3 and 5, node 7
                        // is not found and the upgrade is refused.
                        foreach (NodeIdentity currentNode in currentsNodes)
                        {
                            //Is the current node even present in the target node ?
                            if (targetNodes.GetNodeUsingId(currentNode.Id) == null)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.XpdlCouldNotUpgradeJob, null);
                            }
                        }
                    }
                    // The embedded-process nodes of the job must also exist in the target. This
                    // check runs even when there are no active nodes.
                    NodeIdentityCollection embeddedNodes = this.GetEmbeddedProcessNodes(jobIdentity);
                    if (embeddedNodes != null && embeddedNodes.Count > 0)
                    {
                        foreach (NodeIdentity embeddedNode in embeddedNodes)
                        {
                            if (targetNodes.GetNodeUsingId(embeddedNode.Id) == null)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.XpdlCouldNotUpgradeJob, null);
                            }
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.XpdlCouldNotUpgradeJob, null);
                }
            }
            catch (DbException dbEx)
            {
                // The user exceptions above are not DbExceptions, so they pass through this catch
                // unchanged. Only database failures are rewrapped.
                throw ExceptionHandler.CreateSystemException(ErrorCode.XpdlGenericDBException, dbEx);
            }
            
        }

        /// <summary>
        /// Builds grouped and aggregated job counts for a resource. It checks the filter, sets up a
        /// JobsSummarySqlGenerator from the summary settings, then reads the live data and the
        /// archive data. With a null summary filter or null JobFilter it returns an empty
        /// collection.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobsSummaryCollection GetJobsSummary(ResourceIdentity resource, DalsaTix.Core.Model.Jobs.JobSummaryFilter jobSummaryFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            DalsaTix.Core.Model.Jobs.JobsSummaryCollection jobSummaryCollection = new DalsaTix.Core.Model.Jobs.JobsSummaryCollection();

            // The JobFilter here is the caller's own object, and the steps below write several
            // settings back into it.
            if (jobSummaryFilter != null && jobSummaryFilter.JobFilter != null)
            {

                DalsaTix.Core.Model.Jobs.JobFilter jobFilter = jobSummaryFilter.JobFilter;

                // check for null filters
                bool useResource = !String.IsNullOrEmpty(resource.Id);
                bool useProcess = false;
                if (jobFilter.Process != null)
                {
                    useProcess = !String.IsNullOrEmpty(jobFilter.Process.Id);
                }
                bool useCaseAttributes = false;
                if (jobFilter.Case != null)
                {
                    useCaseAttributes = !String.IsNullOrEmpty(jobFilter.Case.CaseReference);
                }
                // resource is mandatory
                if (!useResource)
                {
                    throw (ExceptionHandler.CreateUserException(ErrorCode.XpdlMissingMandatoryParameter, null));
                }

                // process is mandatory if you have passed process version
                bool useProcessVersion = jobFilter.Process != null && jobFilter.Process.Version > 0;
                // Giving a process version without a process id is rejected. For example, a
                // Process with an empty Id and Version 2 throws XpdlMissingMandatoryParameter.
                if (!useProcess && useProcessVersion)
                {
                    throw (ExceptionHandler.CreateUserException(ErrorCode.XpdlMissingMandatoryParameter, null));
                }

                // validate job priority filters
                if (jobFilter.UseJobPriority)
                {
                    // Priority must lie within 1 to 100 inclusive when it is used. A value of 0 or
                    // 101 throws, while 1 and 100 pass.
                    if (jobFilter.JobPriority < 1 || jobFilter.JobPriority > 100)
                    {
                        throw (ExceptionHandler.CreateUserException(ErrorCode.XpdlMissingMandatoryParameter, null));
                    }
                }

                // validate job types
                if (jobFilter.UseJobType)
                {
                    // The job type is checked only when the filter asks to filter on it.
                    this.ValidateJobType(jobFilter.JobType);
                }

                // validate the job status filter
                JobStatus jobStatus = JobStatus.Open;
                bool useJobStatus = true;
                // ConstructJobStatusFilter turns the short status-filter code into a database
                // connection type and fills useJobStatus and jobStatus through out parameters.
                // That replaces the starting values Open and true.
                jobFilter.DatabaseConnectionType = this.ConstructJobStatusFilter((short)jobFilter.JobStatusFilter, out useJobStatus, out jobStatus);
                jobFilter.UseJobStatus = useJobStatus;
                jobFilter.JobStatus = jobStatus;

                // useResource is always true at this point, because an empty resource id already
                // threw above. So ValidateParameters runs every time this line is reached.
                if (useResource || useProcess || useCaseAttributes)
                {
                    this.ValidateParameters(jobFilter.Creator, jobFilter.Process, jobFilter.OriginServer);
                }

                // The summary query is limited to 30 work-queue fields and asks for no score.
                jobFilter.MaxWQFieldCount = 30;
                jobFilter.ReturnScore = false;
                // Owner details are requested on the filter only when the main grouping is by
                // owner resource.
                if (jobSummaryFilter.GroupByStandardField == (short)JobStandardField.OwnerResource)
                {
                    jobFilter.ReturnOwnerDetails = true;
                }

                try
                {
                    // Each short code in the summary filter is cast to its enum (JobStandardField,
                    // AggregateType) for the generator, together with the work-queue fields of the
                    // filter and the requested time series type.
                    JobsSummarySqlGenerator jobsSummarySqlGenerator = new JobsSummarySqlGenerator((JobStandardField)jobSummaryFilter.GroupByStandardField,
                                                  jobSummaryFilter.UseAdditionalGroupByStandardField,
                                                  (JobStandardField)jobSummaryFilter.AdditionalGroupByStandardField,
                                                  jobSummaryFilter.GroupByMetadataField,
                                                  (JobStandardField)jobSummaryFilter.AggregateStandardField,
                                                  jobSummaryFilter.AggregateMetadataField,
                                                  jobFilter.WorkQueueDefinition.Fields,
                                                  (AggregateType)jobSummaryFilter.AggregateType,
                                                  DatabaseType.SqlServer,
                                                  jobSummaryFilter.TimeSeriesType);


                    // The case reference is joined in when it appears as the grouping field, the
                    // additional grouping field or the aggregate field. Owner details use the same
                    // three-way check on OwnerResource.
                    jobsSummarySqlGenerator.UseCaseReference = jobSummaryFilter.GroupByStandardField == (short)JobStandardField.CaseRefField ||
                                                               jobSummaryFilter.AdditionalGroupByStandardField == (short)JobStandardField.CaseRefField ||
                                                               jobSummaryFilter.AggregateStandardField == (short)JobStandardField.CaseRefField;
                    jobsSummarySqlGenerator.UseOwnerDetails = jobSummaryFilter.GroupByStandardField == (short)JobStandardField.OwnerResource ||
                                                              jobSummaryFilter.AdditionalGroupByStandardField == (short)JobStandardField.OwnerResource ||
                                                              jobSummaryFilter.AggregateStandardField == (short)JobStandardField.OwnerResource;

                    // The live database is queried first, and its collection becomes the result.
                    jobSummaryCollection = this.InternalGetJobsSummary(resource, jobFilter, jobsSummarySqlGenerator);

                    // The archive pass gets the same filters, generator and collection that the
                    // live pass produced.
                    this.GetArchiveDataForGetJobsSummary(jobSummaryFilter, jobFilter, resource, jobsSummarySqlGenerator, jobSummaryCollection);
                }
                catch (DbException dbEx)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.XpdlGenericDBException, dbEx);
                }
            }
            return jobSummaryCollection;
        }

        /// <summary>
        /// Fills in NodeId on the given identity by matching its embedded-process count, and also
        /// the job id and node name when these are non-empty. It searches JOB_HISTORY in the main
        /// database first and FINISHED_JOB_HISTORY in the archive second, and returns the same
        /// object it was given.
        /// </summary>
        public JobNodeIdentity GetJobNodeIdentity(JobNodeIdentity jobNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("JobNodeIdentity", jobNodeIdentity);

            bool foundData = false;
            try
            {
                // Try the default DB first.
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // EMBEDDED_PROCESS_COUNT is always filtered, while the job and node-name clauses
                // are added only for non-empty values. For example, with a job id but no node name
                // the query ends with "AND JOB_ID = @JobId".
                string sqlCommand = "SELECT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, NODE_NAME FROM JOB_HISTORY WHERE EMBEDDED_PROCESS_COUNT = @EPC ";
                if (!String.IsNullOrEmpty(jobNodeIdentity.JobId))
                {
                    sqlCommand += " AND JOB_ID = @JobId";
                }
                if (!string.IsNullOrEmpty(jobNodeIdentity.NodeName))
                {
                    sqlCommand += " AND NODE_NAME = @NodeName";
                }

                // Parameters are added under the same conditions as the clauses above, so each
                // placeholder in the text has exactly one value, and no value is added without its
                // placeholder.
                DatabaseCommand cmd = dba.GetSqlStringCommand(sqlCommand);
                dba.AddInParameter(cmd, "@EPC", DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
                if (!String.IsNullOrEmpty(jobNodeIdentity.JobId))
                {
                    dba.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                }
                if (!string.IsNullOrEmpty(jobNodeIdentity.NodeName))
                {
                    dba.AddInParameter(cmd, "@NodeName", DbType.String, jobNodeIdentity.NodeName);
                }

                using (DatabaseReader dr = dba.ExecuteReader(cmd))
                {
                    // Only column 2, NODE_ID, is used. With several matching rows each one
                    // overwrites NodeId, so the last row read wins.
                    while (dr.Read())
                    {
                        jobNodeIdentity.NodeId = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        foundData = true;
                    }
                }

                // The archive is searched only when the main database returned no row at all. A
                // match in the main database skips the archive entirely.
                if (!foundData)
                {
                    // Try the archive DB
                    dba = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);

                    // This query repeats the main-database logic against FINISHED_JOB_HISTORY,
                    // with the same optional clauses and matching parameters.
                    sqlCommand = "SELECT JOB_ID, EMBEDDED_PROCESS_COUNT ,NODE_ID ,NODE_NAME FROM FINISHED_JOB_HISTORY WHERE EMBEDDED_PROCESS_COUNT = @EPC ";
                    if (!String.IsNullOrEmpty(jobNodeIdentity.JobId))
                    {
                        sqlCommand += " AND JOB_ID = @JobId";
                    }
                    if (!string.IsNullOrEmpty(jobNodeIdentity.NodeName))
                    {
                        sqlCommand += " AND NODE_NAME = @NodeName";
                    }

                    cmd = dba.GetSqlStringCommand(sqlCommand);
                    dba.AddInParameter(cmd, "@EPC", DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
                    if (!String.IsNullOrEmpty(jobNodeIdentity.JobId))
                    {
                        dba.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                    }
                    if (!string.IsNullOrEmpty(jobNodeIdentity.NodeName))
                    {
                        dba.AddInParameter(cmd, "@NodeName", DbType.String, jobNodeIdentity.NodeName);
                    }

                    using (DatabaseReader dr = dba.ExecuteReader(cmd))
                    {
                        while (dr.Read())
                        {
                            jobNodeIdentity.NodeId = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                            foundData = true;
                        }
                    }
                }

                // Finding no row in either database throws XpdlJobNotFound. That user exception is
                // not a DbException, so the catch below leaves it alone.
                if (!foundData)
                {
                    // We tried both, let's throw an exception!
                    throw ExceptionHandler.CreateUserException(ErrorCode.XpdlJobNotFound, null);
                }

                // The input object itself is returned, with NodeId updated in place.
                return jobNodeIdentity;
            }
            catch (DbException dbEx)
            {
                // Database errors from either database are reported the same way, with the
                // DbException kept as the inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.XpdlGenericDBException, dbEx);
            }
        }
        #endregion Methods
    }
}
