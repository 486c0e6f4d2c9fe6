using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.States;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    ///  JobCommonRepository Class - Handles DB interaction for SQL Server
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Gets the jobs.
        /// </summary>
        /// <param name="resource">Resource Identity instance</param>
        /// <param name="jobFilter">Job Filter instance</param>
        /// <returns>JobList: List of jobs</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public JobList GetJobs(ResourceIdentity resource, JobFilter jobFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);

            JobList jobList = new JobList();

            // As this is the public API, we'll always validate the resource/process/server ids...
            bool useResource = !string.IsNullOrEmpty(resource.Id);

            // An empty resource id is rejected as an invalid public-API argument before any query
            // runs.
            if (!useResource)
            {
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.InvalidArgumentToPublicAPI, null);
            }

            // A null filter skips all filter validation. Every later use of jobFilter is guarded
            // for null.
            if (jobFilter != null)
            {
                // We may build onto this to include an entire list of processes as well...
                bool useProcess = false;

                if (jobFilter.Process != null)
                {
                    useProcess = !string.IsNullOrEmpty(jobFilter.Process.Id);
                }

                bool useCaseReference = false;
                if (jobFilter.Case != null)
                {
                    useCaseReference = !string.IsNullOrEmpty(jobFilter.Case.CaseReference);
                }

                // Don't allow version to be set without process id...
                bool useVersion = (jobFilter.Process.Version > 0);

                // A version is accepted only together with a process id. For example, Version 3
                // with an empty Process.Id is rejected as InvalidArgumentToPublicAPI.
                if (!useProcess && useVersion)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.InvalidArgumentToPublicAPI, null);
                }

                if (jobFilter.UseJobPriority)
                {
                    ArgumentValidator.ValidateJobPriority("JobPriority", (short)jobFilter.JobPriority);
                }

                if (jobFilter.UseJobType)
                {
                    this.ValidateJobType(jobFilter.JobType);
                }

                #region JobStatus

                // job status query logic

                JobStatus tempJobStatus = new JobStatus();
                // This initial value is always overwritten by the out argument below.
                bool tempUseJobStatus = true;

                // ConstructJobStatusFilter chooses which databases to query and sets the status
                // outputs. Its out values overwrite UseJobStatus and JobStatus on the filter.
                jobFilter.DatabaseConnectionType = this.ConstructJobStatusFilter(
                    (short)jobFilter.JobStatusFilter, out tempUseJobStatus, out tempJobStatus);

                jobFilter.UseJobStatus = tempUseJobStatus;
                jobFilter.JobStatus = tempJobStatus;

                #endregion JobStatus

                // useResource is always true at this point, because an empty resource id has
                // already thrown. So ValidateParameters runs for every non-null filter and needs
                // Creator, Process and OriginServer to be non-null.
                if (useResource || useProcess || useCaseReference)
                {
                    this.ValidateParameters(jobFilter.Creator, jobFilter.Process, jobFilter.OriginServer);
                }
            }
            // Sorting across databases is not supported now.
            // In case of sorting, we should query only main database. Reason, sorting keys like Priority, Due date, Runnability
            // can be present only in the main database.
            // We shouldt query the archived database when the archived database has can-unlock-other-jobs condition defined as true
            // and the logic that sorts based on unlocked status of the jobs.


            try
            {
                bool useSortingAcrossDatabases = false;

                // This is called before the first query so that any change it makes to the filter
                // applies to both the main and the archive query.
                if (jobFilter != null && jobFilter.DatabaseConnectionType == DatabaseConnectionType.LiveAndArchive && !jobFilter.OnlyReturnNonArchivedJobs)
                {
                    useSortingAcrossDatabases = this.IsSortingEnabledAndUpdateReturnFieldsBasedOnSortOptions(jobFilter);
                }

                jobList = this.InternalGetJobsUsingCriteria(resource, jobFilter);

                // Make sure that there is no paging invloved in the below logic.
                if (jobFilter != null && jobFilter.DatabaseConnectionType == DatabaseConnectionType.LiveAndArchive && !jobFilter.OnlyReturnNonArchivedJobs)
                {
                    // The archive pass reuses and changes the caller's jobFilter. After this call,
                    // DatabaseConnectionType, JobStatus and UseJobStatus no longer hold the values
                    // the main query used.
                    jobFilter.DatabaseConnectionType = DatabaseConnectionType.Archive;

                    // For querying archived database, we shouldnt use status as LOCKED or NOT STARTED
                    // Reason, we move completed history only. Also, for archived database does not have LOCKED
                    if (jobFilter.JobStatusFilter == JobCriteriaStatus.Locked
                        || jobFilter.JobStatusFilter == JobCriteriaStatus.LockedOrNotStarted)
                    {
                        // In both cases (Locked or LockedOrNotStarted), we should query for finsished jobs
                        jobFilter.JobStatus = JobStatus.Finished;
                        // The archive holds only completed history. Locked and LockedOrNotStarted
                        // therefore turn status filtering off (UseJobStatus false), Running
                        // filters on Finished, and Faulted filters on Faulted. Any other status
                        // filter keeps the values ConstructJobStatusFilter set.
                        jobFilter.UseJobStatus = false;
                    }
                    else if (jobFilter.JobStatusFilter == JobCriteriaStatus.Running)
                    {
                        // In both cases (Running), we should query for finsished jobs
                        jobFilter.JobStatus = JobStatus.Finished;
                        jobFilter.UseJobStatus = true;
                    }
                    else if (jobFilter.JobStatusFilter == JobCriteriaStatus.Faulted)
                    {
                        // In both cases (Faulted), we should query for Faulted jobs
                        jobFilter.JobStatus = JobStatus.Faulted;
                        jobFilter.UseJobStatus = true;
                    }

                    JobList tempArchivedJobList = this.InternalGetJobsUsingCriteria(resource, jobFilter);
                    // TotalJobCount adds both databases' totals and is not reduced by the trim
                    // below. JobCount, set after the try block, reflects the trimmed list.
                    jobList.TotalJobCount += tempArchivedJobList.TotalJobCount;

                    if (tempArchivedJobList.JobDetails.Count > 0)
                    {
                        jobList.JobDetails.AddRange(tempArchivedJobList.JobDetails);

                        // Sort jobs after merging results of both queries
                        if (useSortingAcrossDatabases)
                        {
                            // Added the below condition just to be safe. We dont want to be sorting null values...
                            Array.ForEach(jobList.JobDetails.ToArray(), item => item.SortOptions = jobFilter.SortOptions);

                            // Each item is given the filter's SortOptions just before the sort, so
                            // the comparison runs with the requested options. List.Sort is not
                            // stable, so equal items may change order.
                            jobList.JobDetails.Sort();
                        }
                        else
                        {
                            // We do not want to do any sorting, just order by finish time...
                            var sortedList = jobList.JobDetails.OrderBy(det => det.FinishTime).ToList();

                            // Clear and AddRange refill the same JobDetails list instance instead
                            // of replacing it. OrderBy is stable, so jobs with equal FinishTime
                            // keep their main-then-archive order.
                            jobList.JobDetails.Clear();
                            jobList.JobDetails.AddRange(sortedList);
                        }

                        // Trimming happens only when the archive returned rows. For example, with
                        // MaxNumberToRetrieve 50, a main list of 40 plus 30 archived rows is
                        // ordered and then cut to its first 50.
                        if (jobList.JobDetails.Count > jobFilter.MaxNumberToRetrieve)
                        {
                            jobList.JobDetails.RemoveRange(jobFilter.MaxNumberToRetrieve,
                               (jobList.JobDetails.Count - jobFilter.MaxNumberToRetrieve));
                        }
                    }
                }
            }
            catch (DbException e)
            {
                // Only DbException is wrapped as DatabaseErrors. Other exceptions pass through
                // unchanged.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }

            // JobCount is the count after the merge and trim, not the database total.
            jobList.JobCount = jobList.JobDetails.Count;

            // Meta field details are added only when the filter's work queue definition has
            // fields, and this happens after trimming.
            if (jobFilter != null && (jobFilter.WorkQueueDefinition.Fields.Count > 0))
            {
                jobList.MetaFieldDetails.AddRange(SetMetaFieldDetails(jobFilter.WorkQueueDefinition.Fields));
            }

            return jobList;
        }

        /// <summary>
        /// Validates the parameters for null and non-null case
        /// </summary>
        /// <param name="resourceIdentity">resource identity instance</param>
        /// <param name="processIdentity">Process identity instance</param>
        /// <param name="serverIdentity">server identity instance</param>
        public void ValidateParameters(ResourceIdentity resourceIdentity,
            ProcessIdentity processIdentity, ServerIdentity serverIdentity)
        {
            // As this is the public API, we'll always validate the resource/process/server ids...
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            ProcessIdentity tmpProcessIdentity = processIdentity.DeepCopy;

            bool useResource = !string.IsNullOrEmpty(resourceIdentity.Id);
            bool useProcess = !string.IsNullOrEmpty(processIdentity.Id);
            bool useServer = !string.IsNullOrEmpty(serverIdentity.Id);

            // If the resource id is specified then check that 
            // we can't find the resource id in the table mustn't return zero recordsets.
            // if it returns any recordset then assign the identity

            if (useResource)
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                ResourceDetails resourceDetails = resourceRepository.GetResourceDetails(resourceIdentity);

                // A resource id that matches no resource is reported as
                // InvalidResourceIdToJobQuery.
                if (resourceDetails.Found)
                {
                    resourceIdentity = resourceDetails.Identity;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.InvalidResourceIdToJobQuery, null);
                }
            }

            // If the process id is specified then check that we can find a process id in the table
            // if it returns any recordset then assign the identity
            if (useProcess)
            {
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                //If process id and version is provided, use the same, otherwise, query for latest version
                //Since Jobs hosted prior to 8.4.2 versions, version is not considered part of process identity.
                tmpProcessIdentity.Name = processRepository.GetLatestProcessNameForID(tmpProcessIdentity);
            }

            // if the server id is specified then check that in the kservers it must find it
            // if it returns any recordset then assign the identity

            if (useServer)
            {
                // This one fixed server id skips the server lookup. Any other id gets its Name
                // from the known-server details.
                if (serverIdentity.Id != "C2C2FCD16C7311d3806A00104B71BD07")
                {
                    IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                    KnownServers knownServers = serverRepository.GetServerDetails(serverIdentity.Id);

                    serverIdentity.Name = knownServers.ServerName;
                }
            }
        }

        /// <summary>
        /// Only Subprocess, Case, Normal and XPath are accepted. Any other value, including an
        /// integer cast to JobType, raises InvalidArgumentToPublicAPI.
        /// </summary>
        public void ValidateJobType(JobType jobType)
        {
            if (jobType != JobType.Subprocess && jobType != JobType.Case
                && jobType != JobType.Normal && jobType != JobType.XPath)
            {
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.InvalidArgumentToPublicAPI, null);
            }
        }

        /// <summary>
        /// Gets the job milestone.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="milestoneIdentity">The milestone identity.</param>
        /// <returns>Job milestone.</returns>
        public JobMilestone GetJobMilestone(JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity)
        {
            // The method returns null when no milestone row matches the job and name.
            JobMilestone jobMileStone = null;

            ArgumentValidator.ValidateForNotNull("jobFilter", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneIdentity);

            try
            {
                string query = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                query = @"SELECT MILESTONE, TARGET_FINISH_TIME, ACTUAL_DATE_TIME 
                        FROM JOB_MILESTONES 
                        WHERE JOB_ID = @jobId AND MILESTONE = @milestoneName ORDER BY MILESTONE";

                DatabaseCommand command = dbAccessor.GetSqlStringCommand(query);
                // The string job id is converted to bytes to match the binary JOB_ID column.
                dbAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                dbAccessor.AddInParameter(command, "@milestoneName", DbType.String, milestoneIdentity.Name);


                using (DatabaseReader resultReader = dbAccessor.ExecuteReader(command))
                {
                    // Only the first matching row is read.
                    if (resultReader.Read())
                    {
                        jobMileStone = new JobMilestone();
                        jobMileStone.JobId = jobIdentity.Id;
                        jobMileStone.Name = Convert.ToString(resultReader.GetColumnValue(0), CultureInfo.CurrentCulture).Trim();
                        jobMileStone.TargetFinishTime = Convert.ToDateTime(resultReader.GetColumnValue(1), CultureInfo.CurrentCulture);

                        // ActualDate keeps its default when ACTUAL_DATE_TIME is null.
                        if (!resultReader.IsDBNull(2))
                        {
                            jobMileStone.ActualDate = Convert.ToDateTime(resultReader.GetColumnValue(2), CultureInfo.CurrentCulture);
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }

            return jobMileStone;
        }

        /// <summary>
        /// Gets the job items for move.
        /// </summary>
        /// <param name="jobIdentity">
        /// Job identity.
        /// </param>
        /// <param name="jobDetails">
        /// Job Details
        /// </param>
        /// <param name="commaSeparatedJobs"></param>
        /// <param name="subJobIdentityCollection"></param>
        /// <returns>
        /// Job items.
        /// </returns>
        public JobDetailsToMoveTo GetJobItems(
            JobIdentity jobIdentity,
            JobDetailsToMoveTo jobDetails,
            string commaSeparatedJobs,
            JobIdentityCollection subJobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);

            // A null jobDetails or Job is reported as JobInstanceNotFound through
            // ProcessException. If that call returns, jobDetails is returned unchanged.
            if ((jobDetails != null) && (jobDetails.Job != null))
            {
                /* Checking whether main job has extended job attributes assigned on
                 * work queue id level. If yes, then retrieving all the related data. */
                if (!string.IsNullOrEmpty(jobDetails.Job.WorkQueueDefinitionId))
                {
                    jobDetails.WorkQueueDefinitionSummaryCollection = workqueueDefinitionRepository.GetJobWorkQueueDefinitionFields(
                        jobIdentity,
                        30,
                        true);
                }

                // Getting the name of the resource based on resource Identity
                if (!string.IsNullOrEmpty(jobDetails.Job.JobOwner.Id))
                {
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    jobDetails.Job.JobOwner.Name = resourceRepository.GetResourceName(jobDetails.Job.JobOwner);
                }

                // Notes, roles, milestones and events are gathered for the parent job together
                // with the given sub jobs.
                JobNoteCollection jobNoteCollection = this.GetNotesToMove(
                    jobIdentity, subJobIdentityCollection);
                jobDetails.JobNoteCollection = jobNoteCollection;

                jobDetails.JobRolesCollection = this.GetJobRolesData(jobIdentity, subJobIdentityCollection);

                jobDetails.JobMilestoneCollection = this.GetJobMilestonesData(jobIdentity, subJobIdentityCollection);

                jobDetails.JobEventCollection = this.GetJobEvents(jobIdentity, subJobIdentityCollection);

                //Getting StateHistory for parent job
                jobDetails.JobStateHistoryCollection = GetStateChangeHistory(jobIdentity);

                //Getting state change history for child jobs also if present.
                if (subJobIdentityCollection != null)
                {
                    foreach (JobIdentity jobIdentityIterator in subJobIdentityCollection)
                    {
                        // State history comes from a separate call per job: the parent first, then
                        // each sub job in collection order. A null collection means the parent
                        // only.
                        jobDetails.JobStateHistoryCollection.AddRange(GetStateChangeHistory(jobIdentityIterator));
                    }
                }

                // Documents are read only for the parent job and only from the main database.
                jobDetails.JobDocumentCollection = this.GetJobDocumentCollection(jobIdentity, DatabaseConnectionType.Live);
            }
            else
            {
                UserException newException = ExceptionHandler.CreateUserException(
                    ErrorStrings.GetErrorString(
                        ErrorCode.JobInstanceNotFound,
                        new object[] { jobIdentity.Id }));

                ExceptionHandler.ProcessException(true, newException);
            }

            return jobDetails;
        }

        /// <summary>
        /// Gets job variables.
        /// </summary>
        /// <param name="jobIdentity">
        /// Job identity.
        /// </param>
        /// <param name="jobDetails">
        /// Job details.
        /// </param>
        /// <returns>
        /// job variables.
        /// </returns>
        public JobDetailsToMoveTo GetJobAndSubJobVariables(
            JobIdentity jobIdentity,
            JobDetailsToMoveTo jobDetails)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);

            if ((jobDetails != null) && (jobDetails.Job != null))
            {
                VariableIdentity variableIdentity = new VariableIdentity();
                variableIdentity.OwnerId = jobIdentity.Id;

                VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();
                variableIdentityCollection.Add(variableIdentity);

                // Parent variables come first. Each child's variables are then appended in SubJobs
                // order, and a null child result is skipped.
                jobDetails.VariableCollection = variableRepository.GetVariables(
                    variableIdentityCollection,
                    jobDetails.Job.ProcessIdentity,
                    null,
                    true);

                foreach (Job child in jobDetails.SubJobs)
                {
                    variableIdentity = new VariableIdentity { OwnerId = child.Id };

                    variableIdentityCollection = new VariableIdentityCollection();
                    variableIdentityCollection.Add(variableIdentity);
                    VariableCollection childVariableCollection = variableRepository.GetVariables(
                        variableIdentityCollection,
                        child.ProcessIdentity,
                        null,
                        true);

                    if (childVariableCollection != null)
                    {
                        jobDetails.VariableCollection.AddRange(childVariableCollection);
                    }
                }
            }
            else
            {
                UserException newException = ExceptionHandler.CreateUserException(
                    ErrorStrings.GetErrorString(
                        ErrorCode.JobInstanceNotFound,
                        new object[] { jobIdentity.Id }));

                ExceptionHandler.ProcessException(true, newException);
            }

            return jobDetails;
        }

        /// <summary>
        /// Gets the data from Job history to copy to archive DB.
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="isLive">Whether it should fetch from Main DB or archived DB</param>
        /// <returns>data table containing some amount of data retrived from JObHistory</returns>
        public JobHistoryTableType GetJobHistoryBatch(JobIdentity jobIdentity, bool isLive)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);

            DateTime maxSetTime;
            int maxMillisecondAtRoundedSecond;

            // The resume point is read from the opposite database (!isLive), so each batch
            // continues after the last row already copied there. The WHERE clause orders strictly
            // on the pair (SET_TIME, SET_TIME_MILLISECS). For example, if the last copied row is
            // at 10:00:05 ms 300, the next rows are 10:00:05 ms 301 or later, or anything after
            // 10:00:05.
            maxSetTime = GetMaxSetTimeOfJobHistory(jobIdentity, !isLive, out maxMillisecondAtRoundedSecond);

            string query = string.Empty;

            if (isLive)
            {
                // TOP is applied in the inner select before the joins, so the batch limit counts
                // history rows rather than joined rows. DISTINCT on MACHINE_NAMES stops a machine
                // id listed more than once from duplicating history rows.
                query = @"SELECT @SelectColumns@                 
                             FROM (SELECT TOP @Count@ @JobHistoryColumns@
                                   FROM JOB_HISTORY WITH (NOLOCK)
                                   WHERE JOB_ID = @jobId AND 
                                       ((SET_TIME = @lastInsertedSettime AND SET_TIME_MILLISECS > @lastInsertedSettimeMillisecond) OR SET_TIME > @lastInsertedSettime)
                                   ORDER BY SET_TIME, SET_TIME_MILLISECS) JOB_HISTORY 
                             LEFT OUTER JOIN AW_RESOURCE ON JOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                             LEFT OUTER JOIN (SELECT DISTINCT MACHINE_ID, MACHINE_NAME FROM MACHINE_NAMES) MACHINE_NAMES ON JOB_HISTORY.MACHINE_ID=MACHINE_NAMES.MACHINE_ID
                             WHERE JOB_ID = @jobId";
            }
            else
            {
                query = @"SELECT TOP @Count@ @JobHistoryColumns@
                             FROM FINISHED_JOB_HISTORY WITH (NOLOCK)
                             WHERE JOB_ID = @jobId AND 
                                 ((SET_TIME = @lastInsertedSettime AND SET_TIME_MILLISECS > @lastInsertedSettimeMillisecond) OR SET_TIME > @lastInsertedSettime)
                             ORDER BY SET_TIME, SET_TIME_MILLISECS";
            }

            // Get 1 more row than the batch size to determine whether we've pulled
            //  all the records (if we get back <= ArchiveJobBatchSize rows when we 
            //  execute this query, then we know we've done all the records)
            string batchSize = Convert.ToString(ApplicationSettings.ArchiveJobBatchSize + 1, CultureInfo.CurrentCulture).Trim();
            string jobHistoryColumns = JobSqlGenerator.GetJobHistoryTableColumns(isLive);
            string jobHistoryColumnsForMove = JobSqlGenerator.GetJobHistoryTableColumnsForMove(isLive);
            // The @...@ tokens are replaced as text before the command is built. They are separate
            // from the real SQL parameters such as @jobId. batchSize is always a plain integer
            // string.
            query = query.Replace("@SelectColumns@", jobHistoryColumnsForMove).Replace("@JobHistoryColumns@", jobHistoryColumns).Replace("@Count@", batchSize);

            JobHistoryTableType jobHistoryTable = new JobHistoryTableType();
            try
            {
                // The source database follows isLive, while the resume point at the top of the
                // method comes from the other database.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(isLive ? MainDBConnectionString : ArchiveDBConnectionString);
                DatabaseCommand command = dbAccessor.GetSqlStringCommand(query);

                dbAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                dbAccessor.AddInParameter(command, "@lastInsertedSettime", DbType.DateTime, maxSetTime);
                dbAccessor.AddInParameter(command, "@lastInsertedSettimeMillisecond", DbType.Int16, maxMillisecondAtRoundedSecond);

                DataSet dataSet = dbAccessor.ExecuteDataSet(command);

                jobHistoryTable.JobHistoryDataTable = dataSet.Tables[0];
                // The query asks for ArchiveJobBatchSize + 1 rows. Getting that many back means
                // more rows remain. Getting that many or fewer marks the final batch. For example,
                // with a batch size of 500 the query uses TOP 501: 501 rows means more remain, and
                // 500 or fewer ends the loop.
                if (jobHistoryTable.JobHistoryDataTable.Rows.Count <= ApplicationSettings.ArchiveJobBatchSize)
                {
                    jobHistoryTable.FinalBatch = true;
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }

            return jobHistoryTable;
        }

        /// <summary>
        /// Gets some of the remaining data from JobVariable History to copy to the archive DB.
        /// </summary>
        /// <param name="jobIdentity">Job identity.</param>
        /// <param name="isLive">Whether it should fetch from Main DB or archived DB</param>
        /// <returns>collection holding some amount of job variable history pulled from the specified DB</returns>
        public JobVariableHistoryCollection GetJobVariableHistoryBatch(JobIdentity jobIdentity, bool isLive)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            JobVariableHistoryCollection archiveCollection = new JobVariableHistoryCollection();

            DateTime maxVariableSetTime;
            int maxMillisecondAtRoundedSecond;

            maxVariableSetTime = GetMaxSetTimeOfJobVariableHistory(jobIdentity, !isLive, out maxMillisecondAtRoundedSecond);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(isLive ? MainDBConnectionString : ArchiveDBConnectionString);

                string query = @"SELECT TOP @Count@ NODE_ID, EMBEDDED_PROCESS_COUNT, SET_TIME, SET_TIME_MILLISECS, VAR_ID, VAR_TYPE, VAR_VALUE_BEFORE, VAR_VALUE_AFTER
                               FROM @JOB_VARIABLE_HISTORY_TABLE@ WITH (NOLOCK)
                               WHERE JOB_ID = @jobId AND 
                                 ((SET_TIME = @lastInsertedSettime AND SET_TIME_MILLISECS > @lastInsertedSettimeMillisecond) OR SET_TIME > @lastInsertedSettime)
                               ORDER BY SET_TIME, SET_TIME_MILLISECS";

                // Get 1 more row than the batch size to determine whether we've pulled
                //  all the records (if we get back <= ArchiveJobBatchSize rows when we 
                //  execute this query, then we know we've done all the records)
                string batchSize = Convert.ToString(ApplicationSettings.ArchiveJobBatchSize + 1, CultureInfo.CurrentCulture).Trim();
                query = query.Replace("@Count@", batchSize);
                // A table name cannot be passed as a SQL parameter, so the live or finished table
                // is substituted as text.
                query = query.Replace("@JOB_VARIABLE_HISTORY_TABLE@", isLive ? "JOB_VARIABLE_HISTORY" : "FINISHED_JOB_VARIABLE_HISTORY");

                int rowsRead = 0;

                DatabaseCommand command = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id.ToString()));
                dbAccessor.AddInParameter(command, "@lastInsertedSettime", DbType.DateTime, maxVariableSetTime);
                dbAccessor.AddInParameter(command, "@lastInsertedSettimeMillisecond", DbType.Int16, maxMillisecondAtRoundedSecond);

                using (DatabaseReader resultReader = dbAccessor.ExecuteReader(command))
                {
                    while (resultReader.Read())
                    {
                        // rowsRead counts every row read and drives the FinalBatch test after the
                        // loop.
                        rowsRead++;
                        JobVariableHistory item = new JobVariableHistory();

                        item.JobIdentity = jobIdentity;
                        if (!resultReader.IsDBNull(0))
                        {
                            item.NodeIdentity = new NodeIdentity();
                            item.NodeIdentity.Id = Convert.ToInt16(resultReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }

                        if (!resultReader.IsDBNull(1))
                        {
                            item.EmbeddedProcessCount = Convert.ToInt16(resultReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }

                        if (!resultReader.IsDBNull(2))
                        {
                            item.SetTime = Convert.ToDateTime(resultReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        if (!resultReader.IsDBNull(3))
                        {
                            // This field is filled from SET_TIME_MILLISECS, the fourth selected
                            // column.
                            item.SetTimeSeconds = Convert.ToInt16(resultReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        if (!resultReader.IsDBNull(4))
                        {
                            item.VariableIdentity = new VariableIdentity();
                            item.VariableIdentity.Id = Convert.ToString(resultReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        if (!resultReader.IsDBNull(5))
                        {
                            item.VariableType = Convert.ToInt16(resultReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }

                        if (!resultReader.IsDBNull(6))
                        {
                            item.VariableValueBefore = Convert.ToString(resultReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        if (!resultReader.IsDBNull(7))
                        {
                            item.VariableValueAfter = Convert.ToString(resultReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }

                        archiveCollection.Add(item);
                    }
                    // The same one-extra-row rule applies here. rowsRead counts every row
                    // returned, so a batch size of 500 with 501 rows read leaves FinalBatch false.
                    if (rowsRead <= ApplicationSettings.ArchiveJobBatchSize)
                    {
                        archiveCollection.FinalBatch = true;
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
            return archiveCollection;
        }

        /// <summary>
        /// fetches the case reference if the job is a case type
        /// </summary>
        /// <param name="jobIdentity">
        /// Job identity.
        /// </param>
        /// <param name="jobDetails">
        /// Job details.
        /// </param>
        /// <returns>
        /// case reference if the job is a case type.
        /// </returns>
        public JobDetailsToMoveTo GetCaseReferenceIfRequired(
            JobIdentity jobIdentity,
            JobDetailsToMoveTo jobDetails)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobDetails", jobDetails);

            if (jobDetails.Job != null)
            {
                if (jobDetails.Job.JobType == JobType.Case)
                {
                    // The case reference is read from the main database by CaseId only for Case
                    // jobs. Other job types keep their existing CaseReference.
                    jobDetails.Job.AssociatedCaseJob.CaseReference = GetCaseReference(jobDetails.Job.AssociatedCaseJob.CaseId, DatabaseConnectionType.Live);
                    jobDetails.CaseReference = jobDetails.Job.AssociatedCaseJob.CaseReference;
                }

                // Note: For jobs that were converted to Normal from Case, we would not be able to find in AW_CASE_JOB table,
                // it is fine
            }
            else
            {
                UserException newException = ExceptionHandler.CreateUserException(
                    ErrorStrings.GetErrorString(
                        ErrorCode.JobInstanceNotFound,
                        new object[] { jobIdentity.Id }));

                ExceptionHandler.ProcessException(true, newException);
            }

            return jobDetails;
        }
    }
}
