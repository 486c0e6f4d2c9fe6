#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.WorkAllocation;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Represents the common db access class for Job entity.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Public Methods

        /// <summary>
        /// Returns the number of processes with a particular process id that are running within a job.
        /// </summary>
        /// <param name="rootJobId">Id of the job to check in.</param>
        /// <param name="nodeProcessId">Id of the process that the job is running.</param>
        /// <param name="nodeId">Id of the node within the job that the process links to.</param>
        /// <returns>Returns the number of instances of the process which are running within the specified job </returns>
        /// <exception cref="RepositoryException">This exception is thrown when anyother process exceptions occurs.</exception>
        public int GetProcessNodeCountInJobHistory(string rootJobId, string nodeProcessId, Int16 nodeId)
        {
            int numOfNodes = 0;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                StringBuilder sqlString = new StringBuilder();
                sqlString.Append("SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE JOB_ID = @JobId AND NODE_ID =@NodeId AND PROCESS_ID =@ProcessId");
                // Only history rows written without advanced workflow rules are counted; rows with
                // USE_ADV_WORKFLOW_RULES set to any other value are left out of the total.
                sqlString.Append(" AND USE_ADV_WORKFLOW_RULES =0");
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString.ToString());

                // The root job id and process id are stored as binary, so both are converted from
                // their string form before binding.
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(rootJobId));
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(nodeProcessId));
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, nodeId);

                // COUNT always returns one row, so the scalar is never null here; a job with no
                // matching history yields 0.
                numOfNodes = Convert.ToInt32(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Sql, dbException);
            }

            return numOfNodes;
        }

        /// <summary>
        /// Return the number of embedded processes started for the given job id.
        /// </summary>
        /// <param name="jobId"> Id of the job for which check is done.</param>
        /// <param name="parentNodeId">The id of the parent node to which the embedded process might be attached to.</param>
        /// <param name="processId">The id of the process whose count needs to be verified.</param>
        /// <returns>Count of embedded process.</returns>
        /// <exception cref="RepositoryException">This exception is thrown when anyother process exceptions occurs.</exception>
        public Int16 GetEmbeddedProcessCount(string jobId, Int16 parentNodeId, string processId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            // A parent node id of zero passes this check; only negative values are rejected.
            ArgumentValidator.ValidateNumberForNegative("parentNodeId", parentNodeId);

            Int16 embeddedProcessCount = 0;

            try
            {
                // This reads the stored counter from the live database, not a count of rows. If
                // no row matches, the method returns 0.
                string databaseQuery = "SELECT EMBEDDED_PROCESS_COUNT FROM EMBEDDED_PROCESS WHERE JOB_ID = @JobId AND NODE_ID = @NodeId AND PROCESS_ID =  @ProcessId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, parentNodeId);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read; if several rows matched the job, node and
                    // process, the rest are ignored.
                    if (dataReader.Read())
                    {
                        embeddedProcessCount = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Sql, dbException);
            }

            return embeddedProcessCount;
        }

        /// <summary>
        /// Gets the number of jobs created within the specified period from live and archive.
        /// </summary>
        /// <param name="fromDate">Represents the date from which jobs created.</param>
        /// <param name="toDate">Represents the date to which jobs created.</param>
        /// <returns>Returns number of jobs created within the specified period.</returns>
        /// <exception cref="RepositoryException">This exception is thrown when anyother process exceptions occurs.</exception>
        public int GetNumberOfJobsCreatedBetweenDates(DateTime fromDate, DateTime toDate)
        {
            int numberOfJobs;
            try
            {
                // The live and archive counts are added together. This assumes a job is in only
                // one of the two databases at a time; a job present in both would be counted
                // twice.
                numberOfJobs = GetNumberOfJobsCreatedBetweenDatesInternal(fromDate, toDate, MainDBConnectionString, false);
                // The final argument selects the FINISHED_JOB table in the archive database.
                numberOfJobs += GetNumberOfJobsCreatedBetweenDatesInternal(fromDate, toDate, ArchiveDBConnectionString, true);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Sql, dbException);
            }

            return numberOfJobs;
        }

        /// <summary>
        /// Gets the number of jobs for qapp and capture solution process created within the specified period from live and archive.
        /// </summary>
        /// <param name="fromDate">Represents the date from which jobs created.</param>
        /// <param name="toDate">Represents the date to which jobs created.</param>
        /// <param name="appType">Represents the type of quick app.</param>
        /// <returns>Returns number of jobs created within the specified period.</returns>
        /// <exception cref="RepositoryException">This exception is thrown when anyother process exceptions occurs.</exception>
        public int GetNumberOfJobsForProcessesBetweenDates(DateTime fromDate, DateTime toDate, QuickAppType appType)
        {
            int numberOfJobs;
            try
            {
                // The process ids always come from the live database, even though the count below
                // also covers the archive.
                StringCollection processIds = GetProcessIds(appType);

                // An empty id list returns 0 without querying either database. This also stops the
                // count query from being built with an empty IN () list.
                if (processIds.Count <= 0)
                {
                    return 0;
                }

                // The same process id list is used for both the live and the archive count, so the
                // two totals are filtered alike.
                numberOfJobs = GetNumberOfJobsForProcessesBetweenDatesInternal(fromDate, toDate, MainDBConnectionString, false, processIds);
                numberOfJobs += GetNumberOfJobsForProcessesBetweenDatesInternal(fromDate, toDate, ArchiveDBConnectionString, true, processIds);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Sql, dbException);
            }

            return numberOfJobs;
        }

        /// <summary>
        /// Gets the jobs from archive db to be moved to live
        /// </summary>
        /// <param name="jobIdentity">The id of the root job.</param>
        /// <returns>the jobs from archive db to be moved to live</returns>
        public JobDetailsToMoveTo GetJobDetailsToMoveToLive(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobDetailsToMoveTo jobDetailsToMoveTo = new JobDetailsToMoveTo();

            JobCollection filteredJobCollection = GetFinishedJobCollectionWithSubJobs(jobIdentity);
            // The ids of the root job and all its sub-jobs are joined into one comma-separated
            // list. The later collection queries use this list to load records for the whole job
            // tree at once.
            string processJobidsSeparatedByComma = string.Join(",", filteredJobCollection.Select((x) => StringHelper.FormatGuid(x.Id)));
            // The root job is the one whose RootJobId equals its own Id. If no such job is in the
            // collection, Job is null and the JobType check below throws.
            jobDetailsToMoveTo.Job = filteredJobCollection.Find((x) => x.RootJobId == x.Id);

            // History and variable history are read in batches; false selects the archive side.
            jobDetailsToMoveTo.JobHistoryType = GetJobHistoryBatch(jobIdentity, false);
            jobDetailsToMoveTo.VariableHistoryCollection = GetJobVariableHistoryBatch(jobIdentity, false);

            if (jobDetailsToMoveTo.Job.JobType == JobType.CaseJob)
            {
                CaseIdentity caseIdentity = new CaseIdentity();
                caseIdentity.CaseId = jobIdentity.Id;
                jobDetailsToMoveTo.CaseReference = caseCommonRepository.GetCaseReference(caseIdentity, new DBFilter { DatabaseConnectionType = DatabaseConnectionType.Archive }, false).CaseReference;
            }

            // While either history batch is not final, only the job, its history batches and any
            // case reference are returned. The remaining collections are filled only on the call
            // where both batches are final, so they are loaded once.
            if (!jobDetailsToMoveTo.JobHistoryType.FinalBatch || !jobDetailsToMoveTo.VariableHistoryCollection.FinalBatch)
            {
                return jobDetailsToMoveTo;
            }

            // Sub-jobs are every job in the tree except the root.
            jobDetailsToMoveTo.SubJobs = new JobCollection(filteredJobCollection.Where((x) => x.RootJobId != x.Id));
            jobDetailsToMoveTo.VariableCollection = GetFinishedJobVariableCollection(processJobidsSeparatedByComma);
            jobDetailsToMoveTo.JobNoteCollection = GetFinishedJobNoteCollection(processJobidsSeparatedByComma);
            jobDetailsToMoveTo.WorkQueueDefinitionSummaryCollection = workqueueDefinitionRepository.GetFinishedJobMetadata(jobIdentity, 30);
            jobDetailsToMoveTo.JobRolesCollection = GetFinishedJobRolesCollection(processJobidsSeparatedByComma);
            // The flag is set only when at least one archived role was found. The cast relies on
            // the roles collection being a List<JobRole> at run time.
            jobDetailsToMoveTo.Job.AreArchivedRoleMovedToLiveDB = ((List<JobRole>)jobDetailsToMoveTo.JobRolesCollection).Count > 0;
            jobDetailsToMoveTo.JobMilestoneCollection = GetFinishedJobMilestoneCollection(processJobidsSeparatedByComma);
            jobDetailsToMoveTo.JobEventCollection = GetFinishedJobEventCollection(processJobidsSeparatedByComma);
            jobDetailsToMoveTo.JobStateHistoryCollection = GetJobStateHistoryCollection(processJobidsSeparatedByComma);
            jobDetailsToMoveTo.JobDocumentCollection = GetJobDocumentCollection(jobIdentity, DatabaseConnectionType.Archive);
            return jobDetailsToMoveTo;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets max set time of job history table in the given db.
        /// </summary>
        /// <param name="jobIdentity">Job identity for which max set time needs to get.</param>
        /// <param name="isLive">Indicates whether the job is in live.</param>
        /// <param name="maxSetTimeMilliseconds">Max milliseconds of the job history record with max set time.</param>
        /// <returns>max set time of job history.</returns>
        private DateTime GetMaxSetTimeOfJobHistory(JobIdentity jobIdentity, bool isLive, out int maxSetTimeMilliseconds)
        {
            // SqlDateTime.MinValue is returned, with milliseconds 0, when the job has no history
            // rows.
            DateTime maxSetTime = SqlDateTime.MinValue.Value;
            maxSetTimeMilliseconds = 0;

            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                string databaseConnectionString = isLive ? MainDBConnectionString : ArchiveDBConnectionString;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(databaseConnectionString);
                // Grouping by SET_TIME and taking the top row in descending order gives the latest
                // SET_TIME and the highest millisecond value recorded at that time. For example,
                // rows (10:00, 5), (10:05, 2) and (10:05, 7) give 10:05 and 7.
                string databaseQuery = @"SELECT TOP 1 SET_TIME, MAX(SET_TIME_MILLISECS) 
                                FROM @JOB_HISTORY_TABLE@ WITH (NOLOCK)                               
                                WHERE JOB_ID = @jobId 
                                GROUP BY SET_TIME 
                                ORDER BY SET_TIME DESC";

                // The table name cannot be passed as a parameter, so it is replaced in the text.
                // Live jobs read JOB_HISTORY and archived jobs read FINISHED_JOB_HISTORY.
                databaseQuery = databaseQuery.Replace("@JOB_HISTORY_TABLE@", isLive ? "JOB_HISTORY" : "FINISHED_JOB_HISTORY");

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dataReader.Read())
                    {
                        // Both columns are converted with the current culture, unlike the
                        // invariant culture used elsewhere in this class.
                        maxSetTime = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.CurrentCulture);
                        maxSetTimeMilliseconds = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.CurrentCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Sql, dbException);
            }

            return maxSetTime;
        }

        /// <summary>
        /// Gets max set time of job variable history table in the given db.
        /// </summary>
        /// <param name="jobIdentity">Job identity for which max set time needs to get.</param>
        /// <param name="isLive">Indicates whether the job is in live.</param>
        /// <param name="maxSetTimeMilliseconds">Max milliseconds of the job variable history record with max set time.</param>
        /// <returns>max set time of job variable history.</returns>
        private DateTime GetMaxSetTimeOfJobVariableHistory(JobIdentity jobIdentity, bool isLive, out int maxSetTimeMilliseconds)
        {
            DateTime maxSetTime = SqlDateTime.MinValue.Value;
            maxSetTimeMilliseconds = 0;

            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                string databaseConnectionString = isLive ? MainDBConnectionString : ArchiveDBConnectionString;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(databaseConnectionString);
                // This is the same latest-time query as for job history, run against the variable
                // history table.
                string databaseQuery = @"SELECT TOP 1 SET_TIME, MAX(SET_TIME_MILLISECS) 
                                FROM @JOB_VARIABLE_HISTORY_TABLE@ WITH (NOLOCK)                               
                                WHERE JOB_ID = @jobId 
                                GROUP BY SET_TIME 
                                ORDER BY SET_TIME DESC";

                // Live jobs read JOB_VARIABLE_HISTORY and archived jobs read
                // FINISHED_JOB_VARIABLE_HISTORY.
                databaseQuery = databaseQuery.Replace("@JOB_VARIABLE_HISTORY_TABLE@", isLive ? "JOB_VARIABLE_HISTORY" : "FINISHED_JOB_VARIABLE_HISTORY");

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dataReader.Read())
                    {
                        maxSetTime = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.CurrentCulture);
                        maxSetTimeMilliseconds = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.CurrentCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Sql, dbException);
            }

            return maxSetTime;
        }

        /// <summary>
        /// Gets the number of jobs created within the specified period.
        /// </summary>
        /// <param name="fromDate">Represents the date from which jobs created.</param>
        /// <param name="toDate">Represents the date to which jobs created.</param>
        /// <param name="connectionString">Represents Db connection string</param>
        /// <param name="getFromArchive">Represents whether number of jobs want to be fetched from live or archive.</param>
        /// <returns>Returns number of jobs created within the specified period.</returns>
        private int GetNumberOfJobsCreatedBetweenDatesInternal(DateTime fromDate, DateTime toDate, string connectionString, bool getFromArchive)
        {
            // Both ends of the date range are inclusive. The table name is chosen in code because
            // it cannot be a parameter.
            string databaseQuery =
                "SELECT COUNT(JOB_ID) FROM " + (getFromArchive ? "FINISHED_JOB" : "JOB")
                + " WITH (NOLOCK) WHERE CREATION_TIME >= @FromDate AND CREATION_TIME <= @ToDate";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(connectionString);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

            databaseAccessor.AddInParameter(databaseCommand, "@FromDate", DbType.DateTime, fromDate);
            databaseAccessor.AddInParameter(databaseCommand, "@ToDate", DbType.DateTime, toDate);

            // The direct cast needs COUNT to return an int, which SQL COUNT does; a count past the
            // int range would fail in the database.
            return (int)databaseAccessor.ExecuteScalar(databaseCommand);
        }

        /// <summary>
        /// Gets the number of jobs for processIds created within the specified period.
        /// </summary>
        /// <param name="fromDate">Represents the date from which jobs created.</param>
        /// <param name="toDate">Represents the date to which jobs created.</param>
        /// <param name="connectionString">Represents Db connection string</param>
        /// <param name="getFromArchive">Represents whether number of jobs want to be fetched from live or archive.</param>
        /// <param name="processIds">Represents id of the process to get to count the job for it.</param>
        /// <returns>Returns number of jobs created within the specified period.</returns>
        private int GetNumberOfJobsForProcessesBetweenDatesInternal(DateTime fromDate, DateTime toDate, string connectionString, bool getFromArchive, StringCollection processIds)
        {
            // One numbered parameter is made per process id, so the ids stay bound values rather
            // than text in the SQL. For example, three ids give
            // "@ProcessId0,@ProcessId1,@ProcessId2".
            List<string> processIdParameterNames = new List<string>();
            for (int index = 0; index < processIds.Count; index++)
            {
                processIdParameterNames.Add("@ProcessId" + index.ToString(CultureInfo.InvariantCulture));
            }

            string databaseQuery =
                "SELECT COUNT(JOB_ID) FROM " + (getFromArchive ? "FINISHED_JOB" : "JOB")
                + " WITH (NOLOCK) WHERE CREATION_TIME >= @FromDate AND CREATION_TIME <= @ToDate"
                + " AND PROCESS_ID IN (" + string.Join(",", processIdParameterNames) + ")";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(connectionString);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

            databaseAccessor.AddInParameter(databaseCommand, "@FromDate", DbType.DateTime, fromDate);
            databaseAccessor.AddInParameter(databaseCommand, "@ToDate", DbType.DateTime, toDate);

            // Each value is bound by the same index that generated its name, so names and values
            // must stay in the same order.
            for (int index = 0; index < processIds.Count; index++)
            {
                databaseAccessor.AddInParameter(databaseCommand, processIdParameterNames[index], DbType.Binary, BinaryConverter.ConvertStringToByte(processIds[index]));
            }

            return (int)databaseAccessor.ExecuteScalar(databaseCommand);
        }

        /// <summary>
        /// Gets the unique process ids.
        /// </summary>
        /// <param name="appType">Represents the type of quick app.</param>
        /// <returns>returns the process ids.</returns>
        private StringCollection GetProcessIds(QuickAppType appType)
        {
            StringCollection processIds = new StringCollection();

            string databaseQuery = string.Empty;

            // Handle for AppTypes != QUICK_APP_ONLY or QUICK_PROCESS_ONLY as we want to consider CaptureSolution as well.
            if (appType == QuickAppType.QuickApp || appType == QuickAppType.QuickProcess)
            {
                databaseQuery = "SELECT DISTINCT QA.PROCESS_ID FROM QUICK_APP QA WHERE QA.APP_TYPE = @AppType";
            }
            else
            {
                // Capture solutions without a process are skipped, so the byte[] cast below never
                // receives a null.
                databaseQuery = "SELECT DISTINCT CS.PROCESS_ID FROM CAPTURE_SOLUTION CS WHERE CS.PROCESS_ID IS NOT NULL";
            }

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

            if (appType == QuickAppType.QuickApp || appType == QuickAppType.QuickProcess)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@AppType", DbType.Int16, appType);
            }

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    // DISTINCT already removes duplicates in SQL; AddUniqueString also guards
                    // against duplicate strings after conversion.
                    processIds.AddUniqueString(BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)));
                }
            }

            return processIds;
        }

        /// <summary>
        /// Loads job details from the database.
        /// </summary>
        /// <param name="job">The job instance.</param>
        /// <param name="databaseReader">Reader having job data from db.</param>
        /// <param name="jobFilter">job filter used to get advanced details of job.</param>
        private static void InternalReadJobArchiveDb(Job job, DatabaseReader databaseReader, JobFilter jobFilter)
        {
            // Columns are read by position, so the select list that feeds this reader must keep
            // exactly this column order.
            job.CreationTime = Convert.ToDateTime(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
            job.StartTime = Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
            job.FinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
            job.ExpFinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
            job.Status = (JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
            job.ProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);

            job.Creator = new ResourceIdentity();
            job.Creator.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
            job.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));
            job.ProcessName = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);

            job.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(9));
            job.ResourceName = Convert.ToString(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);

            job.Creator.Name = job.ResourceName;
            job.OriginServerId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(11));
            // Columns without an IsDBNull check are expected to be non-null; a NULL in one of them
            // would fail on conversion.
            job.CostOver = Convert.ToInt16(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
            job.DurationOverrun = Convert.ToInt16(databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);
            job.RaisedBy = (JobRaisedBy)Convert.ToInt16(databaseReader.GetColumnValue(14), CultureInfo.InvariantCulture);
            if (!(databaseReader.IsDBNull(15)))
            {
                job.ExceptionCode = Convert.ToString(databaseReader.GetColumnValue(15), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(16)))
            {
                job.OwnerProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(16));
            }

            if (!(databaseReader.IsDBNull(17)))
            {
                job.JobOwner = new ResourceIdentity();
                job.JobOwner.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(17));
            }

            if (!(databaseReader.IsDBNull(18)))
            {
                job.State = Convert.ToString(databaseReader.GetColumnValue(18), CultureInfo.InvariantCulture).Trim();
            }

            // AssociatedCaseJob is used without being created here, so the job must already have
            // it set.
            job.AssociatedCaseJob.CaseId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(19));
            if (!(databaseReader.IsDBNull(20)))
            {
                job.Budget = Convert.ToDecimal(databaseReader.GetColumnValue(20), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(21)))
            {
                job.HoldTime = Convert.ToDateTime(databaseReader.GetColumnValue(21), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(22)))
            {
                job.ActivationTime = Convert.ToDateTime(databaseReader.GetColumnValue(22), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(23)))
            {
                job.ReasonForHold = Convert.ToString(databaseReader.GetColumnValue(23), CultureInfo.InvariantCulture);
            }

            job.Spend = Convert.ToDecimal(databaseReader.GetColumnValue(24), CultureInfo.InvariantCulture);
            job.JobType = (JobType)Convert.ToInt16(databaseReader.GetColumnValue(25), CultureInfo.InvariantCulture);
            job.RootJobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(26));
            job.JobPercent = Convert.ToInt16(databaseReader.GetColumnValue(27), CultureInfo.InvariantCulture);
            job.CategoryId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(28));
            job.ExpectedCost = Convert.ToDecimal(databaseReader.GetColumnValue(29), CultureInfo.InvariantCulture);
            job.ActualDurationInSeconds = Convert.ToInt32(databaseReader.GetColumnValue(30), CultureInfo.InvariantCulture);

            if (!(databaseReader.IsDBNull(31)))
            {
                job.SkinId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(31));
            }

            if (!(databaseReader.IsDBNull(32)))
            {
                job.LastModifiedTime = Convert.ToDateTime(databaseReader.GetColumnValue(32), CultureInfo.InvariantCulture);
            }

            job.Score = Convert.ToInt32(databaseReader.GetColumnValue(33), CultureInfo.InvariantCulture);

            if (!(databaseReader.IsDBNull(34)))
            {
                job.CustomData = Convert.ToString(databaseReader.GetColumnValue(34), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(35)))
            {
                job.Language = Convert.ToString(databaseReader.GetColumnValue(35), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(36)))
            {
                job.CaptureEnabled = Convert.ToBoolean(databaseReader.GetColumnValue(36), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(37)))
            {
                job.SlaStatus2Date = Convert.ToDateTime(databaseReader.GetColumnValue(37), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(38)))
            {
                job.SlaStatus3Date = Convert.ToDateTime(databaseReader.GetColumnValue(38), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(39)))
            {
                job.SlaStatus4Date = Convert.ToDateTime(databaseReader.GetColumnValue(39), CultureInfo.InvariantCulture);
            }

            if (!(databaseReader.IsDBNull(40)))
            {
                job.SlaStatus5Date = Convert.ToDateTime(databaseReader.GetColumnValue(40), CultureInfo.InvariantCulture);
            }

            // Column 41 is not read here; Priority comes from column 42.
            job.Priority = Convert.ToInt16(databaseReader.GetColumnValue(42), CultureInfo.InvariantCulture);

            // Columns 43 and 44 are read only when advanced details are requested, so a query
            // without those columns must not set this filter flag.
            if (jobFilter.ReturnAdvancedJobDetails)
            {
                if (!(databaseReader.IsDBNull(43)))
                {
                    job.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(43));
                }

                if (!(databaseReader.IsDBNull(44)))
                {
                    job.WorkQueueDefinitionName = Convert.ToString(databaseReader.GetColumnValue(44), CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Updates the target finish time.
        /// </summary>
        /// <param name="dependentMilestone">The dependent milestone.</param>
        /// <param name="datetime">The datetime.</param>
        private static void UpdateTargetFinishTime(JobMilestone dependentMilestone, DateTime? datetime)
        {
            // RelativeTime is in seconds. It is split into days, hours, minutes and seconds for
            // the business calendar.
            Duration timeDuration = new Duration(dependentMilestone.RelativeTime);

            var useBusinessCalendar = GlobalSettings.UseBusinessCalendar;
            BusinessCalendar businessCalendar = new BusinessCalendar();
            if (useBusinessCalendar)
            {
                // Shared calendar properties are loaded only when the business calendar is in use.
                businessCalendar.ReadFromSharedProperties();
            }

            // A positive offset moves the target forward and zero or a negative offset moves it
            // back. Without a business calendar, the offset is added as plain seconds either way,
            // so the sign alone gives the direction.
            if (dependentMilestone.RelativeTime > 0)
            {
                if (useBusinessCalendar)
                {
                    // The datetime parameter must have a value; a null one throws on .Value.
                    datetime = businessCalendar.GetFutureDateUsingWorkingTime(datetime.Value, timeDuration.Days, timeDuration.Hours, timeDuration.Minutes, timeDuration.Seconds);
                }
                else
                {
                    datetime = datetime.Value.AddSeconds(dependentMilestone.RelativeTime);
                }
            }
            else
            {
                if (useBusinessCalendar)
                {
                    // Zero or negative offsets use the past-date working-time calculation, which
                    // is passed the split parts of the offset.
                    datetime = businessCalendar.GetPastDateUsingWorkingTime(datetime.Value, timeDuration.Days, timeDuration.Hours, timeDuration.Minutes, timeDuration.Seconds);
                }
                else
                {
                    datetime = datetime.Value.AddSeconds(dependentMilestone.RelativeTime);
                }
            }

            dependentMilestone.TargetFinishTime = datetime;
        }
        #endregion
    }
}
