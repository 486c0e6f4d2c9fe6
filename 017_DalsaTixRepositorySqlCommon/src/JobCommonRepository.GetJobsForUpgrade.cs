/*
 * Answers lookups and existence checks about jobs, and about the process maps behind them, by
 * running parameterized SQL against the job, milestone, role, resource, breakpoint and
 * embedded-process tables. Each method builds its own DatabaseAccessor on either the main or the
 * archive connection string. Ids go in as binary parameters through
 * BinaryConverter.ConvertStringToByte and come back out as strings through ConvertByteToString, so
 * the two conversions must stay paired. Most methods catch DbException and rethrow it as a system
 * exception with ErrorCode.Database, while other exceptions pass through unchanged. The
 * historical-workload and map-usage checks combine archive rows with main-database rows, and
 * IsMapInvolvedInJobs chains the other map checks in a fixed order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Roles;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// JobCommonRepository class has methods related to Job
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Get Jobs for Upgrade.
        /// </summary>
        /// <param name="jobFilter">The Job Filter</param>
        /// <returns>JobIdentityCollection</returns>
        public JobIdentityCollection GetJobsForUpgrade(JobFilter jobFilter)
        {
            // Both the filter and its Process are required because Process.Id is always bound and
            // Process.Version is bound whenever ExcludedVersion is 0.
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            ArgumentValidator.ValidateForNotNull("process", jobFilter.Process);

            JobIdentityCollection jobs = new JobIdentityCollection();

            try
            {
                // The base query leaves out parent jobs (TYPE equal to JobType.Parent) and a fixed
                // list of job statuses. NOLOCK reads without shared locks, so rows from
                // uncommitted transactions can be returned.
                string sqlStmt = "SELECT JOB_ID FROM JOB WITH (NOLOCK) WHERE  JOB.TYPE <> @jobType " +
                                    "AND JOB_STATUS NOT IN (1, 2, 14, 13, 15, 9, 8, 10, 11) " +
                                    "AND PROCESS_ID = @processId ";

                // ExcludedVersion picks the mode. With ExcludedVersion 0 and Process.Version 3,
                // only jobs at VERSION 3 match. With ExcludedVersion 2, every job whose VERSION is
                // not 2 matches, whatever the process version is.
                if (jobFilter.ExcludedVersion == 0)
                {
                    sqlStmt += " AND JOB.VERSION = @version";
                }
                else
                {
                    sqlStmt += " AND JOB.VERSION <> @version";
                }

                // Either bound may be given alone. Both are inclusive and are written into the SQL
                // text as GetDateAsString renders them, not bound as parameters.
                if (jobFilter.StartTimeFrom != null)
                {
                    sqlStmt += " AND START_TIME >= " + GetDateAsString(jobFilter.StartTimeFrom.Value);
                }
                if (jobFilter.StartTimeTo != null)
                {
                    sqlStmt += " AND START_TIME <= " + GetDateAsString(jobFilter.StartTimeTo.Value);
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(dbCommand, "@jobType", DbType.Int16, (short)JobType.Parent);
                databaseAccessor.AddInParameter(dbCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Process.Id));
                // The value bound here must follow the same test as the branch above, so that
                // @version means the process version in the "=" case and the excluded version in
                // the "<>" case.
                databaseAccessor.AddInParameter(dbCommand, "@version", DbType.Double, jobFilter.ExcludedVersion == 0 ? jobFilter.Process.Version : jobFilter.ExcludedVersion);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        JobIdentity job = new JobIdentity();
                        // JOB_ID is read back as bytes and turned into the string id form that the
                        // rest of the repository uses.
                        job.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        jobs.Add(job);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; a failure in argument validation or in the
                // byte conversion escapes as its own exception type.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
            return jobs;
        }
        /// <summary>
        /// Get Child Embedded Node Summary.
        /// </summary>
        /// <param name="jobId">The Job Id</param>
        /// <param name="nodeId">The Node Id</param>
        /// <param name="parentEmbeddedProcessCount">Parent Embedded Process Count</param>
        /// <returns>JobActivityIdentity</returns>
        public JobActivityIdentity GetChildEmbeddedNodeSummary(string jobId, short nodeId, short parentEmbeddedProcessCount)
        {
            // When no row matches, this object is still returned with all of its properties left
            // at their defaults, so callers get an empty identity rather than null.
            JobActivityIdentity childNode = new JobActivityIdentity();

            try
            {
                //find the embedded subflow data
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // A row is picked by job, node and the parent's embedded process count together,
                // which tells apart several embedded runs of the same node.
                string sqlSmt = @"SELECT EMBEDDED_PROCESS_COUNT, SUB_JOB_ID FROM EMBEDDED_PROCESS WITH (NOLOCK) 
                               WHERE JOB_ID = @JOBID AND NODE_ID=@NODEID AND PARENT_IDENTIFIER = @PARENT";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlSmt);
                databaseAccessor.AddInParameter(dbCommand, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                databaseAccessor.AddInParameter(dbCommand, "@NODEID", DbType.Int16, nodeId);
                databaseAccessor.AddInParameter(dbCommand, "@PARENT", DbType.Int16, parentEmbeddedProcessCount);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; any further rows that match the three keys are
                    // ignored.
                    if (dbReader.Read())
                    {
                        childNode.JobId = jobId;
                        childNode.NodeId = nodeId;
                        childNode.EmbeddedProcessCount = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // SUB_JOB_ID may be NULL, in which case SubJobId keeps its default value.
                        if (!dbReader.IsDBNull(1))
                        {
                            childNode.SubJobId = BinaryConverter.ConvertByteToString((byte[])(dbReader.GetColumnValue(1)));
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
            return childNode;
        }
        /// <summary>
        /// Get Dependant Milestones.
        /// </summary>
        /// <param name="jobId">The Job Id</param>
        /// <returns>JobMilestoneCollection</returns>
        public JobMilestoneCollection GetDependantMilestones(string jobId)
        {
            // milestones collects only the dependent milestones that get updated.
            // milestonesCollection, created inside the try, holds every row so that source
            // milestones can be looked up by name.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            JobMilestoneCollection milestones = new JobMilestoneCollection();

            try
            {
                JobMilestoneCollection milestonesCollection = new JobMilestoneCollection();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                // The OR conditions take in milestones of the job itself and of any job whose
                // ASSOCIATED_CASE_ID is this job. Because the OR join can match the same milestone
                // row more than once, DISTINCT is needed to remove the repeats.
                string sqlSmt = @"SELECT DISTINCT BPM.MILESTONE, BPM.RELATIVE_TO_MILESTONE, BPM.RELATIVE_TIME, JM.JOB_ID, 
                                BPM.PROCESS_ID, BPM.VERSION, JM.ACTUAL_DATE_TIME, JM.TARGET_FINISH_TIME, BPM.RELATIVE_TO_COMPLETION_DATE 
                                FROM JOB_MILESTONES JM
                                INNER JOIN BUSINESS_PROCESS_MILESTONES BPM ON JM.PROCESS_ID=BPM.PROCESS_ID AND  BPM.VERSION = JM.VERSION  AND JM.MILESTONE=BPM.MILESTONE
                                INNER JOIN JOB JOB ON JOB.JOB_ID = JM.JOB_ID OR JOB.ASSOCIATED_CASE_ID = JM.JOB_ID 
                                WHERE JOB.JOB_ID = @JobId OR JOB.ASSOCIATED_CASE_ID = @JobId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlSmt);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        var milestone = new JobMilestone();
                        milestone.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        milestone.RelativeToMilestone = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        milestone.RelativeTime = Convert.ToInt32(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        milestone.JobId = BinaryConverter.ConvertByteToString((byte[])(dbReader.GetColumnValue(3)));
                        milestone.ProcessIdentity = new ProcessIdentity { Id = BinaryConverter.ConvertByteToString((byte[])(dbReader.GetColumnValue(4))), Version = Convert.ToDouble(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture) };

                        // Both dates are nullable columns, and they stay null on the milestone
                        // when the column holds DBNull.
                        if (dbReader.GetColumnValue(6) != DBNull.Value)
                        {
                            milestone.ActualDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        if (dbReader.GetColumnValue(7) != DBNull.Value)
                        {
                            milestone.TargetFinishTime = Convert.ToDateTime(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }

                        // Column 8 marks milestones whose target should follow their source
                        // milestone. Only milestones with this flag set are considered in the
                        // second pass.
                        milestone.UpdateTargetDateOnRelativeCompletion = Convert.ToBoolean(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        milestonesCollection.Add(milestone);
                    }
                }
                // The second pass runs after every row has been read, so a source milestone can be
                // found whatever order the rows came in.
                foreach (var dependentMilestone in milestonesCollection)
                {
                    if (dependentMilestone.UpdateTargetDateOnRelativeCompletion)
                    {
                        // The source is the first milestone in the full result whose Name equals
                        // RelativeToMilestone. When names repeat across the included jobs, the
                        // first row read wins. When no milestone has that name, the dependent
                        // milestone is left out.
                        var srcMilestone = milestonesCollection.FirstOrDefault(i => i.Name == dependentMilestone.RelativeToMilestone);
                        if (srcMilestone != null)
                        {
                            //get the date of the source milestone
                            DateTime? sourceMilestoneDate;

                            if (srcMilestone.ActualDate != null)
                            {
                                sourceMilestoneDate = srcMilestone.ActualDate.Value;
                            }
                            else if (srcMilestone.TargetFinishTime != null)
                            {
                                // The actual date wins over the target finish time.
                                sourceMilestoneDate = srcMilestone.TargetFinishTime.Value;
                            }
                            else
                            {
                                // If the source milestone has neither, the dependent milestone is skipped.
                                continue;
                            }
                            //set the dependent milestone date based on the source milestone date
                            UpdateTargetFinishTime(dependentMilestone, sourceMilestoneDate);
                            // Only milestones that had a dated source and were passed to
                            // UpdateTargetFinishTime are returned. For example, with three flagged
                            // milestones where one has no matching source and another's source has
                            // no dates, the result holds one milestone.
                            milestones.Add(dependentMilestone);
                        }
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
            // The result is an empty collection, never null, when nothing qualifies.
            return milestones;
        }

        /// <summary>
        /// Determines whether the job exists in Live database
        /// </summary>
        /// <param name="jobIdentity">The JobIdentity corresponding to the JobId</param>
        /// <returns>Returns true if the job is found in the DB, otherwise returns false</returns>
        public bool IsJobInLiveDB(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // This is an existence check only; the status value read is never inspected.
            string sqlStmt = @"SELECT JOB_STATUS FROM JOB WHERE JOB_ID = @jobId";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);
            databaseAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            object jobStatus = databaseAccessor.ExecuteScalar(dbCommand);

            bool jobInLiveDB = false;

            // ExecuteScalar gives null when no row is returned. A row whose JOB_STATUS is NULL
            // gives DBNull.Value, which is not null, so such a job still counts as present.
            if (jobStatus == null)
            {
                jobInLiveDB = false;
            }
            else
            {
                jobInLiveDB = true;
            }

            return jobInLiveDB;
        }
        /// <summary>
        /// Gets the ids of the jobs created as part of the child jobs
        /// </summary>
        /// <param name="businessRuleJobDetails">The business rule details</param>
        /// <returns>JobIdentityCollection</returns>
        public JobIdentityCollection GetAssociatedJobs(BusinessRuleJobDetails businessRuleJobDetails)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleJobDetails", businessRuleJobDetails);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

            // This selects jobs rooted at the given job, excluding the job itself, whose TYPE
            // equals JobType.Child. The same @JobId value serves both conditions.
            string sqlStmt = @"SELECT JOB_ID FROM " + "JOB" + @" WHERE JOB_ID <> @JobId AND ROOT_JOB_ID = @JobId AND TYPE= @JobType";
            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);
            databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleJobDetails.JobId));
            // The enum value is bound as Int16 and compared with the numeric TYPE column.
            databaseAccessor.AddInParameter(dbCommand, "@JobType", DbType.Int16, JobType.Child);

            JobIdentityCollection jobIdentityColl = new JobIdentityCollection();

            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                while (dbReader.Read())
                {
                    // The collection is empty when the job has no associated child jobs.
                    jobIdentityColl.Add(new JobIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0)) });
                }
            }
            return jobIdentityColl;
        }

        /// <summary>
        /// Determines whether the Role is for the job
        /// </summary>
        /// <param name="jobId">The Job Id</param>
        /// <param name="role">The Role</param>
        /// <returns>Returns true if role is for job, else false</returns>
        public bool IsValidRole(string jobId, RoleIdentity role)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", jobId);
            ArgumentValidator.ValidateForNotNull("role", role);

            bool isRoleFound = false;

            string sqlStmt = string.Empty;

            DatabaseCommand dbCommand = null;
            try
            {
                // First attempt: match by id among fixed and floating roles. This is done only
                // when the id is non-empty and IsRoleIdBinary accepts it, so that name-like ids
                // are not converted to bytes.
                if (!string.IsNullOrEmpty(role.Id) && IsRoleIdBinary(role))
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                    sqlStmt = @"SELECT DYNAMIC_ROLE_ID FROM JOB_ROLES
                        WHERE JOB_ID=@JobId AND DYNAMIC_ROLE_ID=@RoleId AND ROLE_TYPE IN (@RoleTypeFixed, @RoleTypeFloating)";

                    dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);
                    databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@RoleTypeFixed", DbType.Int16, RoleType.Fixed);
                    databaseAccessor.AddInParameter(dbCommand, "@RoleTypeFloating", DbType.Int16, RoleType.Floating);

                    using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        if (dbReader.Read())
                        {
                            // The caller's role object is updated in place with the id as stored
                            // in JOB_ROLES.
                            role.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                            isRoleFound = true;
                        }
                    }
                }

                // If the id lookup was skipped or found nothing and no name was given, the id is
                // tried as a name. For example, Id "Reviewer" with Name null becomes Name
                // "Reviewer". This changes the caller's object.
                if ((string.IsNullOrEmpty(role.Name)) && (!isRoleFound))
                {
                    role.Name = role.Id;
                }

                // Second attempt: match by name among floating roles only, so fixed roles are
                // found by their id alone.
                if (!string.IsNullOrEmpty(role.Name) && !isRoleFound)
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                    sqlStmt = @"SELECT DYNAMIC_ROLE_ID FROM JOB_ROLES
                        WHERE JOB_ID=@JobId AND ROLE_NAME = @RoleName AND ROLE_TYPE = @RoleType";

                    dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);
                    databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(dbCommand, "@RoleName", DbType.String, role.Name);
                    databaseAccessor.AddInParameter(dbCommand, "@RoleType", DbType.Int16, RoleType.Floating);

                    using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        if (dbReader.Read())
                        {
                            role.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                            isRoleFound = true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            // True means role.Id now holds the stored role id; false means neither lookup matched,
            // though role.Name may still have been changed above.
            return isRoleFound;
        }

        /// <summary>
        /// Determines whether any matching worker resource found for the specified resource id
        /// </summary>
        /// <param name="resourceId">The resource id to be checked</param>
        /// <returns>bool value</returns>
        public bool IsValidWorkerResource(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            bool isResourceFound = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Both worker and external resources count as valid; a resource of any other type
                // is reported as not found.
                string sqlStmt = @"SELECT RESOURCE_ID FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId AND 
					 (RESOURCE_TYPE =@WorkerResourceType OR RESOURCE_TYPE =@ExternalResourceType)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(dbCommand, "@WorkerResourceType", DbType.Int16, ResourceType.Worker);
                databaseAccessor.AddInParameter(dbCommand, "@ExternalResourceType", DbType.Int16, ResourceType.ExternalResource);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // Matching any single row is enough; the RESOURCE_ID value is not read.
                        isResourceFound = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
            return isResourceFound;
        }

        /// <summary>
        /// Get workload information by process identity and given start time and end time.
        /// </summary>
        /// <param name="process">process identity.</param>
        /// <param name="workloadStartTime">The start time of the workload.</param>
        /// <param name="workloadEndTime">The end time of the workload.</param>
        /// <returns>Historical workload collection.</returns>
        public HistoricalWorkloadCollection GetHistoricalWorkloadData(ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime)
        {
            ArgumentValidator.ValidateForNotNull("process", process);

            HistoricalWorkloadCollection workloadCollection = new HistoricalWorkloadCollection();
            try
            {
                // Finished jobs are read from the archive database first, and running jobs are
                // read from the main database afterwards.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.Current);

                //When version<0, version is unknown or ignored
                bool filterVersion = (process.Version > -1);

                // When filterVersion is false, neither the version condition nor the @Version
                // parameter is added. The two must stay in step, or the command would have a
                // parameter missing or left over.
                StringBuilder builder = new StringBuilder();
                builder.Append(@"SELECT START_TIME FROM FINISHED_JOB WHERE 
                                        START_TIME >= @StartTime AND START_TIME <= @EndTime
                                        AND PROCESS_ID = @ProcessId");

                if (filterVersion)
                {
                    builder.Append(" AND PROCESS_VERSION = @Version ");
                }

                // Sorting applies within each query only. Archive times are added first, then the
                // main-database times are appended.
                builder.Append(" ORDER BY START_TIME ASC");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(builder.ToString());

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@StartTime", DbType.DateTime, workloadStartTime);
                databaseAccessor.AddInParameter(dbCommand, "@EndTime", DbType.DateTime, workloadEndTime);

                if (filterVersion)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, process.Version);
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        HistoricalWorkload workload = new HistoricalWorkload();
                        workload.Workload = Convert.ToDateTime(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        workloadCollection.Add(workload);
                    }
                }

                //Main database should also be taken into account.
                databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Because the main-database rows are appended after the archive rows, the combined
                // list is two ascending runs, not one. For example, archive times 9:00 and 11:00
                // followed by main times 10:00 give the order 9:00, 11:00, 10:00.
                builder = new StringBuilder();
                builder.Append(@"SELECT START_TIME FROM JOB WHERE 
                                        START_TIME >= @StartTime AND START_TIME <= @EndTime
                                        AND PROCESS_ID = @ProcessId AND Job_Status = @JobStatus");

                if (filterVersion)
                {
                    builder.Append(" AND PROCESS_VERSION = @Version ");
                }

                builder.Append(" ORDER BY START_TIME ASC");

                dbCommand = databaseAccessor.GetSqlStringCommand(builder.ToString());

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@StartTime", DbType.DateTime, workloadStartTime);
                databaseAccessor.AddInParameter(dbCommand, "@EndTime", DbType.DateTime, workloadEndTime);
                // Main-database jobs are limited to one fixed Job_Status value, bound here as
                // Int16 1.
                databaseAccessor.AddInParameter(dbCommand, "@JobStatus", DbType.Int16, (short)1);

                if (filterVersion)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, process.Version);
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        HistoricalWorkload workload = new HistoricalWorkload();
                        workload.Workload = Convert.ToDateTime(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        workloadCollection.Add(workload);
                    }
                }
                // Both queries use the same inclusive start and end bounds, so a job at exactly
                // workloadEndTime is counted.
                return workloadCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
        }

        /// <summary>
        /// Gets the breakpoints for the job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="debugBreakpointStatus">The Debug Breakpoint Status</param>
        /// <returns>JobBreakpointCollection</returns>
        public JobBreakpointCollection GetBreakpoints(JobIdentity jobIdentity, DebugBreakpointStatus debugBreakpointStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                JobBreakpointCollection jobBreakpoints = new JobBreakpointCollection();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // NODE_ID and PROCESS_ID together identify each breakpoint within the job, and
                // JobId is taken from the argument rather than read from the row.
                string sqlStmt = @"SELECT PROCESS_ID, NODE_ID, ENABLED FROM JOB_BREAKPOINT  WHERE JOB_ID = @JobId ";
                // All means no ENABLED filter. Any other status is compared with ENABLED by its
                // numeric enum value.
                if (debugBreakpointStatus != DebugBreakpointStatus.All)
                {
                    sqlStmt += " AND ENABLED = @ENABLED";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);

                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                if (debugBreakpointStatus != DebugBreakpointStatus.All)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ENABLED", DbType.Int16, Convert.ToInt16(debugBreakpointStatus, CultureInfo.InvariantCulture));
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        JobBreakpoint jobBreakpoint = new JobBreakpoint();
                        jobBreakpoint.JobBreakpointIdentity = new JobBreakpointIdentity
                        {
                            JobId = jobIdentity.Id,
                            NodeId = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture),
                            ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0))
                        };

                        // Enabled is set only when the column holds 1; any other value leaves
                        // Enabled at its default.
                        if (Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture) == 1)
                        {
                            jobBreakpoint.Enabled = true;
                        }

                        jobBreakpoints.Add(jobBreakpoint);
                    }
                }

                // The result is an empty collection when the job has no breakpoints that match the
                // status.
                return jobBreakpoints;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
        }
        /// <summary>
        /// Verify if a map is involved in a running or completed governing job
        /// </summary>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="isSolutionRollback">Flag to indicate whether this API is being invoked as part of a solution rollback operation.</param>
        /// <returns>bool</returns>
        public bool IsMapInvolvedInJobs(ProcessIdentity processIdentity, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // The main-database checks run first and short-circuit, so
            // IsMapInvolvedInJobsWithEmbeddedItems is skipped once live jobs are found.
            bool isMapInvolvedInCompletedJobs = false;

            // meant to check both active and finished jobs in main database
            if (IsMapInvolvedInLiveJobs(processIdentity, isSolutionRollback)
                || IsMapInvolvedInJobsWithEmbeddedItems(processIdentity, isSolutionRollback))
            {
                isMapInvolvedInCompletedJobs = true;
            }

            // meant to check finished jobs in archive database
            if (!isMapInvolvedInCompletedJobs)
            {
                // The archive check runs only when neither main-database check found a job, which
                // avoids a query against the second database.
                JobReader jobReader = new JobReader();
                if (jobReader.IsMapInvolvedInFinishedJobs(processIdentity, isSolutionRollback))
                {
                    isMapInvolvedInCompletedJobs = true;
                }
            }

            if (isMapInvolvedInCompletedJobs)
            {
                // Any use of the map ends in this user exception, so the method only ever returns
                // false to its caller.
                throw ExceptionHandler.CreateUserException(ErrorCode.CaseExistsPreventingMapDeletion, null);
            }

            return isMapInvolvedInCompletedJobs;
        }
        /// <summary>
        /// Verify if a map is involved in a archived governing job
        /// </summary>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="isSolutionRollback">Flag to indicate whether this API is being invoked as part of a solution rollback operation.</param>
        /// <returns>bool</returns>
        public bool IsMapInvolvedInFinishedJobs(ProcessIdentity processIdentity, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            bool isMapInvolvedInCompletedJobs = false;

            try
            {
                // TOP 1 is used because only existence matters; reading one row is enough to
                // answer.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.Current);
                string sqlStmt = "SELECT TOP 1 " + "JOB_ID" + " FROM " + "FINISHED_JOB" + " WHERE PROCESS_ID = @ProcessId ";
                // Outside rollback, finished jobs at the given version or any earlier one count.
                // For version 3, jobs at 1, 2 or 3 match. During a solution rollback, only jobs at
                // exactly version 3 count.
                if (!isSolutionRollback)
                {
                    sqlStmt += " AND VERSION <= @Version";
                }
                else
                {
                    sqlStmt += " AND VERSION = @Version";
                }
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStmt);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // Unlike the other version parameters in this file, the version is bound as
                // Decimal here, and the double value is converted when the parameter is sent.
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        isMapInvolvedInCompletedJobs = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return isMapInvolvedInCompletedJobs;
        }
    }
}
