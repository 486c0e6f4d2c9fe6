/*
 * Reads job records: dashboard summaries grouped and aggregated through a SQL generator, a job's
 * type, process and status, on-hold jobs with their hold and activation times, counts of active
 * jobs tied to a case, and jobs due for deletion under each released process's retention policy.
 * Apart from the dashboard summary, which delegates to InternalGetJobsSummary, each method opens
 * its own DatabaseAccessor on the main or archive connection string. Job and case ids are bound as
 * binary parameters converted from their string form, and result columns are read by position, so
 * a SELECT column list and its reader indexes must change together. Most methods rethrow a
 * DbException as a CannotConnectToDatabase system exception. ReadJobDetails falls back to
 * ReadFinishedJobDetails when the main database has no row, and GetJobsSummaryForDashboard and
 * GetJobsToDelete write back into the filter and worker task collection they are given.
 */
#region using statements

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
#endregion using statements

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class is used to do CRUD operations for JobCommon table. Use Database Access Block.
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Returns an empty collection, without touching the database, when jobSummaryFilter or its
        /// JobFilter is null. Otherwise it validates the filter, rewrites several of its fields and
        /// runs one summary query, plus a second archive-only query when the filter targets main
        /// and archive together. The JobFilter passed in is changed in place, so a caller that
        /// reuses it sees the adjusted connection type, status and field settings.
        /// </summary>
        public JobsSummaryCollection GetJobsSummaryForDashboard(ResourceIdentity resource, JobSummaryFilter jobSummaryFilter)
        {
            // A null resource throws before anything else, even when the filter would have made
            // the result empty.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            JobsSummaryCollection jobsSummaryCollection = new JobsSummaryCollection();
            JobFilter jobFilter = null;
            if ((jobSummaryFilter != null) && (jobSummaryFilter.JobFilter != null))
            {
                jobFilter = jobSummaryFilter.JobFilter;
            }

            if (jobFilter == null)
            {
                return jobsSummaryCollection;
            }

            // A null or empty resource Id is rejected below with JobFilterInvalidParameters. The
            // process and case flags are only computed here and reject nothing on their own.
            bool isValidResource = !string.IsNullOrEmpty(resource.Id);

            bool isValidProcess = false;
            if (jobFilter.Process != null)
            {
                isValidProcess = !string.IsNullOrEmpty(jobFilter.Process.Id);
            }

            bool isValidCase = false;
            if (jobFilter.Case != null)
            {
                isValidCase = !string.IsNullOrEmpty(jobFilter.Case.CaseReference);
            }

            if (!isValidResource)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.JobFilterInvalidParameters, null);
            }

            if (jobFilter.UseJobPriority)
            {
                // Priority is checked only when UseJobPriority is set, and the accepted range is 1
                // to 100 inclusive, so a priority of 0 or 101 throws JobFilterInvalidParameters.
                if ((jobFilter.JobPriority < 1) || (jobFilter.JobPriority > 100))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobFilterInvalidParameters, null);
                }
            }

            if (jobFilter.UseJobType)
            {
                this.ValidateJobType(jobFilter.JobType);
            }
            
            JobStatus jobStatus;
            bool isValidStatus = true;
            // ConstructJobStatusFilter turns the numeric JobStatusFilter into three results: its
            // return value picks the database the query runs on, and its out values decide whether
            // a single status filter applies and which status it is. These overwrite whatever the
            // caller had set on the filter.
            jobFilter.DatabaseConnectionType = this.ConstructJobStatusFilter((short)jobFilter.JobStatusFilter, out isValidStatus, out jobStatus);
            jobFilter.UseJobStatus = isValidStatus;
            jobFilter.JobStatus = jobStatus;
            // An invalid resource has already thrown by this point, so this test always passes and
            // ValidateParameters checks the creator, process and origin server on every call that
            // gets this far.
            if (isValidResource || isValidProcess || isValidCase)
            {
                this.ValidateParameters(jobFilter.Creator, jobFilter.Process, jobFilter.OriginServer);
            }

            // Summary queries always run with the work queue field limit set to 30 and with score
            // filtering and score output switched off, whatever the caller asked for.
            jobFilter.MaxWQFieldCount = 30;
            jobFilter.UseScoreFilter = false;
            jobFilter.ReturnScore = false;

            // jobSummaryFilter is known to be non-null here because jobFilter was taken from it.
            // The group-by, aggregate and time series settings are cast to the generator's enum
            // types, and the work queue fields come from the filter's WorkQueueDefinition, which
            // must therefore be set.
            try
            {
                // Generate Sql.                 
                JobsSummarySqlGenerator jobSummarySqlGenerator = new JobsSummarySqlGenerator(
                    (JobStandardField)jobSummaryFilter.GroupByStandardField,
                    jobSummaryFilter.UseAdditionalGroupByStandardField,
                    (JobStandardField)jobSummaryFilter.AdditionalGroupByStandardField,
                    jobSummaryFilter.GroupByMetadataField,
                    (JobStandardField)jobSummaryFilter.AggregateStandardField,
                    jobSummaryFilter.AggregateMetadataField,
                    jobFilter.WorkQueueDefinition.Fields,
                    (AggregateType)jobSummaryFilter.AggregateType,
                    DatabaseType.SqlServer,
                    jobSummaryFilter.TimeSeriesType);

                // First pass, run against whichever database ConstructJobStatusFilter chose. The
                // same generator instance is reused for the archive pass below.
                jobsSummaryCollection = this.InternalGetJobsSummary(resource, jobFilter, jobsSummarySqlGenerator: jobSummarySqlGenerator);

                // When the chosen database is MainArchive and archived jobs are wanted, a second
                // pass runs against the archive alone, and its groups are appended with AddRange
                // after those of the first pass.
                if (jobFilter != null 
                    && jobFilter.DatabaseConnectionType == DatabaseConnectionType.MainArchive
                    && !jobFilter.OnlyReturnNonArchivedJobs)
                {
                    // This is needed because the combined main and archive query does not support grouping

                    jobFilter.DatabaseConnectionType = DatabaseConnectionType.Archive;
                    // The connection type is switched before SetArchiveJobStatusForGetJobsSummary
                    // adjusts the status settings, and both changes remain on the caller's filter
                    // after the method returns.
                    this.SetArchiveJobStatusForGetJobsSummary(jobFilter);


                    var archivedJobsSummaryCollection = this.InternalGetJobsSummary(resource, jobFilter, jobSummarySqlGenerator);

                    // An empty archive result leaves the first-pass collection as it was.
                    if (archivedJobsSummaryCollection.Count > 0)
                    {
                        jobsSummaryCollection.AddRange(archivedJobsSummaryCollection);
                    }
                }
            }
            catch (DbException dbExp)
            {
                //// In case of any database exceptions raise a system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }

            return jobsSummaryCollection;
        }

        /// <summary>
        /// Reads the TYPE column of the JOB row whose binary JOB_ID matches jobId in the main
        /// database and casts it to JobType. jobId is not validated here before it is converted to
        /// bytes and bound.
        /// </summary>
        public JobType ReadJobType(string jobId)
        {
            // Prepare the SELECT statement.
            string sqlStatement = "SELECT TYPE FROM JOB WHERE JOB_ID = "
                                     + SqlConstants.ParameterPrefix + "JobId";

            // Live is only the starting value. The scalar result replaces it on every call that
            // does not throw.
            JobType retJobType = JobType.Live;
            try
            {
                // Prepare the command object.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                retJobType = (JobType)Convert.ToInt16(databaseAccessor.ExecuteScalar(databaseCommand),
                    CultureInfo.InvariantCulture);
            }
            catch (DbException dbExp)
            {
                //// In case of any database exceptions raise database exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }

            return retJobType;
        }

        /// <summary>
        /// To fetch a Job by the specified Parameters
        /// </summary>
        /// <param name="jobId">job ID</param>
        /// <param name="databaseConnectionType">Database to read the job from</param>
        public JobData ReadJobDetails(string jobId, DatabaseConnectionType databaseConnectionType)
        {
            // A null or empty jobId is rejected before any connection is opened.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            string sqlStatement = string.Empty;
            JobData jobData = null;

            try
            {
                // Prepare the command object.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Live and MainArchive both read the main JOB table, inner-joined to the
                // BUSINESS_PROCESS row with the same process id and version. A job whose process
                // version row is missing therefore yields no row, exactly like an unknown job.
                if (databaseConnectionType.Equals(DatabaseConnectionType.Live) || databaseConnectionType.Equals(DatabaseConnectionType.MainArchive))
                {
                    sqlStatement = "SELECT JOB.PROCESS_ID, JOB.JOB_STATUS, JOB.VERSION, JOB.PROCESS_NAME, BUSINESS_PROCESS.ARCHIVE_TO_PI "
                                + "FROM JOB INNER JOIN BUSINESS_PROCESS ON BUSINESS_PROCESS.PROCESS_ID = JOB.PROCESS_ID AND BUSINESS_PROCESS.VERSION = JOB.VERSION"
                                + " WHERE JOB_ID = " + SqlConstants.ParameterPrefix + "JobId";

                    var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                    // Reads the row and gets the Process Id
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // When several rows match, each one overwrites jobData, so the last row
                        // read wins. When none match, jobData stays null.
                        while (databaseReader.Read())
                        {
                            jobData = new JobData();
                            jobData.ProcessIdentity = new ProcessIdentity();
                            jobData.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            jobData.JobStatus = (JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            jobData.ProcessIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            jobData.ProcessIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            // ARCHIVE_TO_PI is read as a short. A value of 0 clears
                            // IncludeInAnalytics, and any other value, for example 1, sets it.
                            if (Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture) == 0)
                            {
                                jobData.IncludeInAnalytics = false;
                            }
                            else
                            {
                                jobData.IncludeInAnalytics = true;
                            }
                        }
                    }
                }

                // Fetch from Job Archive
                if (databaseConnectionType.Equals(DatabaseConnectionType.Archive) || (databaseConnectionType.Equals(DatabaseConnectionType.MainArchive) && jobData == null))
                {
                        // Archive always reads FINISHED_JOB from the archive database. MainArchive
                        // reaches this call only when the main query found nothing, so a row in
                        // the main database takes precedence over an archived one. Any other
                        // connection type skips both branches and returns null.
                        jobData = ReadFinishedJobDetails(jobId);
                }
            }
            catch (DbException dbExp)
            {
                //// In case of any database exceptions raise database exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }

            // null means the job was found in none of the databases the connection type allowed.
            return jobData;
        }

        /// <summary>
        /// Performs the same lookup as the main-database branch of ReadJobDetails, but against
        /// FINISHED_JOB in the archive database and without the BUSINESS_PROCESS join, so
        /// IncludeInAnalytics keeps JobData's default. Returns null when no row matches, and the
        /// last row wins if several do.
        /// </summary>
        public JobData ReadFinishedJobDetails(string jobId)
        {
             ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            string sqlStatement = string.Empty;
            JobData jobData = null;

            try
            {
                //// Fetch from Job Archive
                {
                    var databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                    sqlStatement = "SELECT PROCESS_ID, JOB_STATUS, VERSION,PROCESS_NAME FROM FINISHED_JOB"
                                + " WHERE JOB_ID = " + SqlConstants.ParameterPrefix + "JobId";

                    var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                    // Reads the row and gets the Process Id
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        while (databaseReader.Read())
                        {
                            jobData = new JobData();
                            jobData.ProcessIdentity = new ProcessIdentity();
                            jobData.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            jobData.JobStatus = (JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            jobData.ProcessIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            jobData.ProcessIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException dbExp)
            {
                //// In case of any database exceptions raise database exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }

            return jobData;
        }

        /// <summary>
        /// To get count of all active jobs for a case
        /// </summary>
        /// <param name="caseId">Case Id</param>
        /// <returns>number of the active jobs</returns>
        public int GetNumberOfActiveAssociatedJobs(string caseId)
        {
            int activeJobs = 0;
            try
            {
                // The single @JobId parameter holds caseId and is used twice: once to match
                // ASSOCIATED_CASE_ID and once to exclude the row whose own JOB_ID is the case, so
                // the case job does not count itself. Jobs in AwaitingCaseCompletion or
                // AwaitingCaseCompletionTerminated status, and jobs of type Case, are excluded as
                // well.
                string sqlStatement = "SELECT COUNT(*) FROM JOB WHERE " + "ASSOCIATED_CASE_ID = " + SqlConstants.ParameterPrefix + "JobId" + " AND " +
                    "JOB_ID <> " + SqlConstants.ParameterPrefix + "JobId" + " AND " +
                    "JOB_STATUS <> " + SqlConstants.ParameterPrefix + "AwaitingCaseCompletion" + " AND " +
                    "JOB_STATUS <> " + SqlConstants.ParameterPrefix + "AwaitingCaseCompletion_terminated" + " AND " +
                    "TYPE <> " + SqlConstants.ParameterPrefix + "jobType";

                // Prepare the command object.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@jobType", System.Data.DbType.Int16, Convert.ToInt16(JobType.Case, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(caseId));
                databaseAccessor.AddInParameter(databaseCommand, "@AwaitingCaseCompletion", System.Data.DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCaseCompletion, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@AwaitingCaseCompletion_terminated", System.Data.DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCaseCompletionTerminated, CultureInfo.InvariantCulture));
                // COUNT(*) returns exactly one row, so the scalar is always a number, and it is 0
                // when no job matches.
                activeJobs = Convert.ToInt32(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture);
            }
            catch (DbException dbExp)
            {
                ////In case of any database exceptions raise a system exception
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }

            return activeJobs;
        }

        /// <summary>
        /// To verify have any embedded process instance exist
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="supportSkinning">Application has access of Skn module or not</param>
        public void VerifyJobSkinCanBeReevaluated(string jobId, bool supportSkinning)
        {
            // jobId is validated before the licence check, so an empty id fails with an argument
            // error even when skinning is unsupported.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            try
            {
                //// Check has the user has a skin license      
                if (!supportSkinning)
                {
                    // The licence check comes before any database access, so a call without
                    // skinning support never opens a connection.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidOperationSkinEnabledFalse, null);
                }

                //// Check any embedded sub process exists for this job
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlStatement = "SELECT NODE_ID FROM EMBEDDED_PROCESS WHERE JOB_ID = "
                                      + SqlConstants.ParameterPrefix + "JOBID ";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@JOBID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // The first EMBEDDED_PROCESS row for the job is enough to throw
                    // InvalidOperationSubProcessNotAllowed, and the loop never reaches a second
                    // row. Returning normally means the job has no embedded sub process rows.
                    while (databaseReader.Read())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidOperationSubProcessNotAllowed, null);
                    }
                }
            }
            catch (DbException dbExp)
            {
                //// In case of any database exceptions raise a system exception
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }
        }

        /// <summary>
        /// Returns the first on-hold JOB row, optionally narrowed to one job id and to activation
        /// times strictly before activationTime, or null when none match. With no job id and no
        /// ORDER BY, the database decides which on-hold job comes first.
        /// </summary>
        public Job GetHoldJobList(bool useActivationDate, DateTime activationTime, string jobId)
        {
            ArgumentValidator.ValidateForNotNull("activationTime", activationTime);
            // Only a null jobId fails here. An empty string is accepted and means the job id
            // condition is left out of the query.
            ArgumentValidator.ValidateForNotNull("jobid", jobId);
            ArgumentValidator.ValidateForNotNull("useActivationDate", useActivationDate);

            StringBuilder sqlStatement = new StringBuilder();
            Job job = null;
            try
            {
                //// Define the query command string

                sqlStatement.Append("SELECT JOB_ID, HOLD_TIME, ACTIVATION_TIME, \r\n" + "\t\t\t\t\t\t   EXPECTED_FINISH_TIME FROM JOB \r\n" + "\t\t\t\t\t\t   WHERE JOB_STATUS  = " + SqlConstants.ParameterPrefix + "jobstatus");
                // Each optional condition is appended to the SQL here and bound as a parameter
                // later under the same test, so the two checks must stay in step. A placeholder
                // without its parameter, or a parameter without its placeholder, leaves the
                // command unusable.
                if (!string.IsNullOrEmpty(jobId))
                {
                    sqlStatement.Append(" AND JOB_ID =" + SqlConstants.ParameterPrefix + "JobId ");
                }

                if (useActivationDate)
                {
                    // The comparison is strict: with useActivationDate true, a job whose
                    // ACTIVATION_TIME equals activationTime is not returned.
                    sqlStatement.Append("  AND ACTIVATION_TIME < " + SqlConstants.ParameterPrefix + "ActivationTime ");
                }

                //// Prepare the command object.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@jobstatus", System.Data.DbType.Int16, (short)JobStatus.OnHold);
                if (!string.IsNullOrEmpty(jobId))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                }

                if (useActivationDate)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ActivationTime", System.Data.DbType.DateTime, activationTime);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only one row is read, unlike GetHoldJobsList, which collects every match.
                    if (databaseReader.Read())
                    {
                        job = new Job();
                        job.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // As in GetHoldJobDetails, NULL hold and activation times keep the Job
                        // defaults.
                        if (!databaseReader.IsDBNull(1))
                        {
                            job.HoldTime = Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        if (!databaseReader.IsDBNull(2))
                        {
                            job.ActivationTime = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        job.ExpFinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbExp)
            {
                //// In case of any database exceptions raise a system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }

            return job;
        }

        /// <summary>
        /// Reads the hold, activation and expected finish times of one job by id, whatever its
        /// status, and returns null when no row matches.
        /// </summary>
        public Job GetHoldJobDetails(string jobId)
        {
            ArgumentValidator.ValidateForNotNull("jobid", jobId);

            StringBuilder sqlStatement = new StringBuilder();
            Job job = null;
            try
            {
                //// Define the query command string

                sqlStatement.Append("SELECT JOB_ID, HOLD_TIME, ACTIVATION_TIME, \r\n\t\t\t\t\t\t   EXPECTED_FINISH_TIME FROM JOB \r\n\t\t\t\t\t\t   WHERE JOB_ID =" + SqlConstants.ParameterPrefix + "JobId");

                //// Prepare the command object.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
                if (!string.IsNullOrEmpty(jobId))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // JOB_ID is matched exactly, so only the first row is read and turned into a
                    // Job.
                    if (databaseReader.Read())
                    {
                        job = new Job();
                        job.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        if (!databaseReader.IsDBNull(1))
                        {
                            job.HoldTime = Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        if (!databaseReader.IsDBNull(2))
                        {
                            job.ActivationTime = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        job.ExpFinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbExp)
            {
                //// In case of any database exceptions raise a system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CannotConnectToDatabase, dbExp);
            }

            return job;
        }

        /// <summary>
        /// Collects every on-hold job into a new collection, which is empty when nothing matches.
        /// The results can be filtered by job id and by activation time strictly before
        /// activationDate.
        /// </summary>
        public JobCollection GetHoldJobsList(string jobId, bool useDate, DateTime activationDate)
        {
            JobCollection jobCollection = new JobCollection();
            var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // NOLOCK lets this read see uncommitted changes without waiting on writers' locks, so
            // a job whose status is changing at that moment may or may not appear.
            string sqlStatement = "SELECT JOB_ID,\r\n" + "\t\t\t\t\t\t   HOLD_TIME,\r\n" +
                "\t\t\t\t\t\t   ACTIVATION_TIME,\r\n" + "\t\t\t\t\t\t   EXPECTED_FINISH_TIME\r\n" +
                "\t\t\t\t\t\t   FROM JOB WITH (NOLOCK) \r\n" + "\t\t\t\t\t\t   WHERE JOB_STATUS = "
                + SqlConstants.ParameterPrefix + "jobStatus";
            // A null or empty jobId drops the id condition. As in GetHoldJobList, the same tests
            // guard both the SQL text and the parameter binding.
            if (!string.IsNullOrEmpty(jobId))
            {
                sqlStatement = sqlStatement + " AND JOB_ID = " + SqlConstants.ParameterPrefix + "jobId ";
            }

            if (useDate)
            {
                sqlStatement = sqlStatement + " AND ACTIVATION_TIME < " + SqlConstants.ParameterPrefix + "activationTime ";
            }

            var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
            databaseAccessor.AddInParameter(databaseCommand, "@jobStatus", System.Data.DbType.Int16, Convert.ToInt16(JobStatus.OnHold, CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(jobId))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@jobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            }

            if (useDate)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@activationTime", System.Data.DbType.DateTime, Convert.ToDateTime(activationDate, CultureInfo.InvariantCulture));
            }

            // The reader is disposed by the using block; NULL hold and activation times keep the
            // Job defaults, as in GetHoldJobList.
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    Job job = new Job();
                    job.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    if (!databaseReader.IsDBNull(1))
                    {
                        job.HoldTime = Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    if (!databaseReader.IsDBNull(2))
                    {
                        job.ActivationTime = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    job.ExpFinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    jobCollection.Add(job);
                }
            }

            return jobCollection;
        }
        /// <summary>
        /// Get a list of all the jobs to be deleted, based on the worker task schedule timings.
        /// </summary>        
        /// <param name="currentDateTime">current date time.</param> 
        /// <param name="retentionPolicyWorkerTaskData">retention policy worker task result data</param>
        /// <returns>JobCollection</returns>
        public JobIdentityAndTypeCollection GetJobsToDelete(DateTime currentDateTime, RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerTaskData)
        {
            // retentionPolicyWorkerTaskData is both input and output. Previous finish times are
            // read from it for each process, and at the end its contents are replaced by the
            // entries GetRetentionJobs wrote into updatedWokerTaskResult.
            ArgumentValidator.ValidateForNotNull("retentionPolicyWorkerTaskData", retentionPolicyWorkerTaskData);
            JobIdentityAndTypeCollection jobIdentityAndTypeCollection = new JobIdentityAndTypeCollection();
            RetentionPolicyWorkerTaskDataCollection updatedWokerTaskResult = new RetentionPolicyWorkerTaskDataCollection();
            var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // For each process, the subquery finds the highest VERSION whose STATUS is Released,
            // and the outer query returns the row at that version. Each process therefore
            // contributes its latest released settings, while a process with no released version
            // gets a NULL maximum and no row. Rows come back ordered by PROCESS_ID.
            string sqlStatement = @"SELECT  BPR.PROCESS_ID , BPR.SETTINGS_XML
                           FROM    BUSINESS_PROCESS BPR  WITH (NOLOCK) 
                           WHERE   BPR.VERSION = 
                                   (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP  WITH  (NOLOCK)
                                   WHERE BP.PROCESS_ID = BPR.PROCESS_ID AND BP.STATUS = " + SqlConstants.ParameterPrefix + "Released)" + " ORDER BY BPR.PROCESS_ID";

            var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement.ToString());
            databaseAccessor.AddInParameter(databaseCommand, "@Released", System.Data.DbType.Int16, Convert.ToInt16(ProcessStatusType.Released, CultureInfo.InvariantCulture));

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    // Rows without SETTINGS_XML are skipped entirely, so those processes get no
                    // retention pass.
                    if (!databaseReader.IsDBNull(1))
                    {
                        string retentionSettingsXml = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        ProcessData processData = new ProcessData();
                        processData.Settings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(retentionSettingsXml, typeof(DalsaTix.Core.Model.Processes.BusinessProcessSettings));

                        // Settings with no retention section get a new RetentionPolicySettings, so
                        // that class's defaults decide the KeepForever check that follows.
                        if (processData.Settings.RetentionPolicySettings == null)
                        {
                            processData.Settings.RetentionPolicySettings = new RetentionPolicySettings();

                        }
                        // KeepForever processes are skipped. For every other process, the cut-off
                        // date is derived from currentDateTime and the configured duration by
                        // RetentionPolicyHelper.
                        if (!processData.Settings.RetentionPolicySettings.KeepForever)
                        {
                            RetentionPolicyDuration duration = processData.Settings.RetentionPolicySettings.RetentionPolicyDuration;
                            DateTime retentionDate = RetentionPolicyHelper.GetRetentionDate(currentDateTime, duration);
                            string processId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));

                            DateTime? lastLiveJobFinishTime = null;
                            DateTime? lastArchiveJobFinishTime = null;
                            // The previous run's entry for this process, if there is one, supplies
                            // the last live and archive finish times. DateTime.MinValue in either
                            // field is treated as having no previous time and is passed on as
                            // null, and a process with no entry starts with both null.
                            RetentionPolicyWorkerTaskData retentionPolicyWorkerTask = retentionPolicyWorkerTaskData.Find(data => data.ProcessId == processId);
                            if (retentionPolicyWorkerTask != null)
                            {
                                lastLiveJobFinishTime = retentionPolicyWorkerTask.PreviousLiveJobFinishTime == DateTime.MinValue ? null : retentionPolicyWorkerTask.PreviousLiveJobFinishTime;
                                lastArchiveJobFinishTime = retentionPolicyWorkerTask.PreviousArchiveJobFinishTime == DateTime.MinValue ? null : retentionPolicyWorkerTask.PreviousArchiveJobFinishTime;
                            }
                            // GetRetentionJobs runs once for live jobs (false) and once for
                            // archived jobs (true), each with its own finish time passed by ref,
                            // and both calls add to updatedWokerTaskResult. Within each process,
                            // live jobs are added to the result before archived ones.
                            JobIdentityAndTypeCollection liveJobList = this.GetRetentionJobs(processId, retentionDate, false, ref lastLiveJobFinishTime, updatedWokerTaskResult);
                            JobIdentityAndTypeCollection liveArchiveJobList = this.GetRetentionJobs(processId, retentionDate, true, ref lastArchiveJobFinishTime, updatedWokerTaskResult);

                            foreach (JobIdentityAndType job in liveJobList)
                            {
                                jobIdentityAndTypeCollection.Add(job);
                            }
                            foreach (JobIdentityAndType archiveJob in liveArchiveJobList)
                            {
                                jobIdentityAndTypeCollection.Add(archiveJob);
                            }
                        }
                    }
                }
            }
            // Because the collection is cleared first, entries for processes skipped in this run,
            // such as KeepForever ones, are dropped unless GetRetentionJobs added them to the new
            // list. The same collection instance is refilled, so the caller sees the update
            // through the reference it passed in.
            retentionPolicyWorkerTaskData.Clear();
            foreach (var result in updatedWokerTaskResult)
            {
                retentionPolicyWorkerTaskData.Add(result);
            }
            return jobIdentityAndTypeCollection;

        }
    }
}
