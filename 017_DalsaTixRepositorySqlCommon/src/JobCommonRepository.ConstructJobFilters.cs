/*
 * Translates numeric job criteria into query settings, reads one job's process summary, fetches a
 * job's event list, and counts jobs per status, all through DatabaseAccessor with SQL text built
 * in code. ConstructJobStatusFilter turns a status criterion into a database connection type, a
 * flag saying whether one status applies, and that status. ConstructJobTypeFilter turns a type
 * criterion into the comma-separated number list that InternalGetJobCount places inside its TYPE
 * IN (...) clause. ReadProcessDetails picks one of two SELECT layouts by embedded process count
 * and must read columns by the index of that same layout. Failures from the database are rethrown
 * as system exceptions built by ExceptionHandler.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This repository contains common code used by Sql Server and Oracle database
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Constructs the job status filter
        /// </summary>
        /// <param name="jobStatusFilter"> </param>
        /// <param name="useStatus"></param>
        /// <param name="actualJobStatus"></param>
        /// <returns> Status Filter </returns>
        private DatabaseConnectionType ConstructJobStatusFilter(short jobStatusFilter, out bool useStatus, out JobStatus actualJobStatus)
        {
            // Local is the starting value; only AllLiveAndFinished, AllFinished, Completed and
            // Cancelled widen it to LiveAndArchive, so for example Running returns Local while
            // Cancelled returns LiveAndArchive.
            DatabaseConnectionType databaseConnectionType = DatabaseConnectionType.Local;
            // The cast does not check the range, so any short becomes a JobCriteriaStatus and
            // values with no matching case reach the default branch.
            JobCriteriaStatus jobCriteriaStatus = (JobCriteriaStatus)jobStatusFilter;
            // True unless one of the three "all" criteria below clears it, telling the caller that
            // no single status applies.
            useStatus = true;
            switch (jobCriteriaStatus)
            {
                // Both "all live" criteria share this block; Queued is written only because the
                // out parameter must be assigned, and with useStatus false it does not act as a
                // filter.
                case JobCriteriaStatus.JobCriteriaAllLiveAndFinished:
                case JobCriteriaStatus.JobCriteriaAllLive:
                    {
                        actualJobStatus = JobStatus.Queued;
                        useStatus = false;
                        // Inside the shared block, only AllLiveAndFinished widens the search to
                        // LiveAndArchive; AllLive keeps the Local default.
                        if (jobCriteriaStatus == JobCriteriaStatus.JobCriteriaAllLiveAndFinished)
                        {
                            databaseConnectionType = DatabaseConnectionType.LiveAndArchive;
                        }

                        break;
                    }
                // Every finished job is wanted, so no single status is used, Completed only fills
                // the out parameter, and both live and archive data are searched.
                case JobCriteriaStatus.JobCriteriaAllFinished:
                    {
                        actualJobStatus = JobStatus.Completed;
                        useStatus = false;
                        databaseConnectionType = DatabaseConnectionType.LiveAndArchive;
                        break;
                    }
                case JobCriteriaStatus.Queued:
                    {
                        actualJobStatus = JobStatus.Queued;
                        break;
                    }
                // Completed and Cancelled are the only single-status criteria that return
                // LiveAndArchive; Aborted and Expired, though also finished states, keep Local.
                case JobCriteriaStatus.JobCriteriaCompleted:
                    {
                        actualJobStatus = JobStatus.Completed;
                        databaseConnectionType = DatabaseConnectionType.LiveAndArchive;
                        break;
                    }
                case JobCriteriaStatus.Cancelled:
                    {
                        actualJobStatus = JobStatus.Cancelled;
                        databaseConnectionType = DatabaseConnectionType.LiveAndArchive;
                        break;
                    }
                // From here on each criterion maps one to one onto a JobStatus, keeping useStatus
                // true and the Local connection type.
                case JobCriteriaStatus.Running:
                    {
                        actualJobStatus = JobStatus.Running;
                        break;
                    }
                case JobCriteriaStatus.Blocked:
                    {
                        actualJobStatus = JobStatus.Blocked;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaSuspended:
                    {
                        actualJobStatus = JobStatus.Suspended;
                        break;
                    }
                case JobCriteriaStatus.RunLater:
                    {
                        actualJobStatus = JobStatus.RunLater;
                        break;
                    }
                case JobCriteriaStatus.Suspending:
                    {
                        actualJobStatus = JobStatus.Suspending;
                        break;
                    }
                case JobCriteriaStatus.Retrieved:
                    {
                        actualJobStatus = JobStatus.Retrieved;
                        break;
                    }
                case JobCriteriaStatus.PendingInterrupt:
                    {
                        actualJobStatus = JobStatus.PendingInterrupt;
                        break;
                    }
                case JobCriteriaStatus.Interruptable:
                    {
                        actualJobStatus = JobStatus.Interruptable;
                        break;
                    }
                case JobCriteriaStatus.WaitForInterrupt:
                    {
                        actualJobStatus = JobStatus.WaitForInterrupt;
                        break;
                    }
                case JobCriteriaStatus.Aborted:
                    {
                        actualJobStatus = JobStatus.Aborted;
                        break;
                    }
                case JobCriteriaStatus.Expired:
                    {
                        actualJobStatus = JobStatus.Expired;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaReadyForEvaluation:
                    {
                        actualJobStatus = JobStatus.ReadyForEvaluation;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaPendingCompletion:
                    {
                        actualJobStatus = JobStatus.PendingCompletion;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaOnHold:
                    {
                        actualJobStatus = JobStatus.OnHold;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaAwaitingCompletion:
                    {
                        actualJobStatus = JobStatus.AwaitingCompletion;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaEvaluationFailed:
                    {
                        actualJobStatus = JobStatus.EvaluationFailed;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaAwaitingCaseCompletion:
                    {
                        actualJobStatus = JobStatus.AwaitingCaseCompletion;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaTerminatedAwaitingCompletion:
                    {
                        actualJobStatus = JobStatus.AwaitingCompletionTerminated;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaTerminatedAwaitingCaseCompletion:
                    {
                        actualJobStatus = JobStatus.AwaitingCaseCompletionTerminated;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaArchiving:
                    {
                        actualJobStatus = JobStatus.Archiving;
                        break;
                    }
                case JobCriteriaStatus.JobCriteriaTerminating:
                    {
                        actualJobStatus = JobStatus.Terminating;
                        break;
                    }
                // An unrecognised criterion filters on Queued with useStatus still true and Local,
                // so it behaves exactly like the Queued criterion.
                default:
                    {
                        actualJobStatus = JobStatus.Queued;
                        break;
                    }
            }

            return databaseConnectionType;
        }

        /// <summary>
        /// Constructs the job type filter
        /// </summary>
        /// <param name="jobTypeFilter"> </param>
        /// <param name="typeFilter"></param>
        /// <returns> True if a type filter was constructed </returns>
        private bool ConstructJobTypeFilter(short jobTypeFilter, out string typeFilter)
        {
            // Despite the variable name this holds the enum value, not text; the cast accepts any
            // short.
            var jobTypeFilterString = (JobCriteriaType)jobTypeFilter;
            // An empty string is the "no type filter" signal checked after the switch.
            typeFilter = string.Empty;
            switch (jobTypeFilterString)
            {
                // The three single-type criteria write the criterion number itself, so a
                // jobTypeFilter of 2 gives "2"; Convert.ToInt16 on a short returns the same value
                // unchanged.
                case JobCriteriaType.Standard:
                case JobCriteriaType.Model:
                case JobCriteriaType.Fragment:
                    {
                        typeFilter = string.Format(CultureInfo.InvariantCulture, "{0}", Convert.ToInt16(jobTypeFilter, CultureInfo.InvariantCulture));
                        break;
                    }
                case JobCriteriaType.All:
                    {
                        // All lists the numeric values of the Standard, Model and Fragment job
                        // types as "a, b, c", ready to sit inside an IN list; Helper is not among
                        // them.
                        typeFilter = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", Convert.ToInt16(JobType.Standard, CultureInfo.InvariantCulture), Convert.ToInt16(JobType.Model, CultureInfo.InvariantCulture), Convert.ToInt16(JobType.Fragment, CultureInfo.InvariantCulture));
                        break;
                    }
            }

            // Any criterion without a case, such as an out-of-range number, leaves typeFilter
            // empty and yields false.
            if (string.IsNullOrEmpty(typeFilter))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the process details
        /// </summary>
        /// <returns> Job Summary </returns>
        /// <param name="jobIdentity"> </param>
        /// <param name="databaseErrorForNoRows"></param>
        private JobSummary ReadProcessDetails(JobIdentity jobIdentity, bool databaseErrorForNoRows)
        {
            // Validation runs before the try block, so a null identity, empty id or negative
            // embedded process count surfaces as the validator's own exception rather than a
            // wrapped database error.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateNumberForNegative("EPC", jobIdentity.EmbeddedProcessCount);

            // The method never returns null: the no-row path throws, and a read row always assigns
            // a new summary.
            JobSummary jobSummary = null;

            try
            {
                // Always the main database; this method does not look in the archive.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Text);
                string sqlStatement = string.Empty;
                // A count of zero reads the job's own row from JOB; any positive count reads that
                // embedded process row joined to its job.
                if (jobIdentity.EmbeddedProcessCount == 0)
                {
                    // {0} receives the business process columns and {1} the join; the columns must
                    // stay in this order because they are read by index, 0 to 14 from JOB and 15
                    // to 17 from BUSINESS_PROCESS. PROCESS_ID and VERSION appear twice so
                    // positions 3 and 4 mirror 0 and 1.
                    sqlStatement = @"SELECT JOB.PROCESS_ID, JOB.VERSION, JOB.JOB_STATUS, JOB.PROCESS_ID, JOB.VERSION, JOB.ARCHIVE_FINISHED_JOB, 
                                   JOB.WORK_QUEUE_DEFINITION_ID, JOB.ASSOCIATED_CASE_ID, JOB.CUST_DATA, JOB.SKIN_ID, JOB.PROCESS_NAME, JOB.EMBEDDED_PROCESS_COUNT, JOB.PRIORITY, JOB.TYPE, JOB.TEST_DEBUG_MODE {0}
                            FROM JOB WITH (NOLOCK) {1} WHERE JOB_ID = @JobId ";
                    // Fills both placeholders, joining BUSINESS_PROCESS on process id and version
                    // so the process type, category and archive flag belong to the job's process.
                    sqlStatement = string.Format(CultureInfo.InvariantCulture, sqlStatement, ", BUSINESS_PROCESS.ARCHIVE_TO_PI, BUSINESS_PROCESS.PROCESS_TYPE, BUSINESS_PROCESS.CATEGORY_ID ", @"INNER JOIN BUSINESS_PROCESS ON BUSINESS_PROCESS.PROCESS_ID = JOB.PROCESS_ID AND BUSINESS_PROCESS.VERSION = JOB.VERSION");
                }
                else
                {
                    // EP supplies the embedded process id, version, skin and name, while J1
                    // supplies the job's own fields plus its top-level process id, version and
                    // name at 3, 4 and 16. SUB_JOB_ID at position 13 shifts TYPE and later columns
                    // one place compared with the top-level layout, 20 columns in all.
                    sqlStatement = @"SELECT EP.PROCESS_ID, EP.VERSION, J1.JOB_STATUS, J1.PROCESS_ID, J1.VERSION,
                                   J1.ARCHIVE_FINISHED_JOB, J1.WORK_QUEUE_DEFINITION_ID, J1.ASSOCIATED_CASE_ID, 
	                               J1.CUST_DATA, EP.SKIN_ID, EP.PROCESS_NAME, J1.EMBEDDED_PROCESS_COUNT, J1.PRIORITY, EP.SUB_JOB_ID, J1.TYPE,
                                   J1.TEST_DEBUG_MODE, J1.PROCESS_NAME {0}
	                        FROM EMBEDDED_PROCESS EP WITH (NOLOCK) INNER JOIN JOB J1 WITH (NOLOCK) ON (EP.JOB_ID = J1.JOB_ID) {1}
	                        WHERE EP.JOB_ID = @JobId AND EP.EMBEDDED_PROCESS_COUNT = ";
                    // The count is appended as invariant digits before Format runs; a count of 3
                    // ends the WHERE with "= 3". Digits contain no braces, so Format still sees
                    // only {0} and {1}.
                    sqlStatement += jobIdentity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture);
                    // The join follows EP's process id and version, so the business process
                    // columns describe the embedded process, not the job's top-level one.
                    sqlStatement = string.Format(CultureInfo.InvariantCulture, sqlStatement, ", BP.ARCHIVE_TO_PI, BP.PROCESS_TYPE, BP.CATEGORY_ID ", @"INNER JOIN BUSINESS_PROCESS BP ON(BP.PROCESS_ID = EP.PROCESS_ID AND BP.VERSION = EP.VERSION)");
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // JOB_ID is compared as binary, so the string id is converted to bytes here, and
                // binary ids read back are turned into strings with ConvertByteToString.
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is used; the using block disposes the reader even when a
                    // conversion or the no-row path throws.
                    if (databaseReader.Read())
                    {
                        jobSummary = new JobSummary();
                        jobSummary.Id = jobIdentity.Id;
                        // The direct (byte[]) casts here and at the version and status columns
                        // assume a non-null value; nullable columns are guarded by IsDBNull first.
                        jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        jobSummary.ProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobSummary.JobStatus = (JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // In the top-level layout columns 3 and 4 repeat 0 and 1, so the parent
                        // process equals the job's own process; in the embedded layout they are
                        // the job's top-level process.
                        jobSummary.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                        jobSummary.ParentProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobSummary.ArchiveFinishedJob = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        if (!databaseReader.IsDBNull(6))
                        {
                            jobSummary.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
                        }

                        // NULL for a job of no case, as 017's CreateJob writes it.
                        jobSummary.AssociatedCaseId = BinaryConverter.ConvertByteToString(databaseReader.GetColumnValue(7) as byte[]);
                        if (!databaseReader.IsDBNull(8))
                        {
                            jobSummary.CustomData = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        }

                        if (!databaseReader.IsDBNull(9))
                        {
                            jobSummary.SkinId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(9));
                        }

                        jobSummary.ProcessName = Convert.ToString(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        jobSummary.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        jobSummary.Priority = Convert.ToInt16(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        // This branch chooses the index layout and must agree with the SELECT
                        // built above, which is why both test the same EmbeddedProcessCount.
                        if (jobIdentity.EmbeddedProcessCount != 0)
                        {
                            if (!databaseReader.IsDBNull(13))
                            {
                                jobSummary.SubJobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(13));
                            }

                            jobSummary.JobType = (JobType)Convert.ToInt16(databaseReader.GetColumnValue(14), CultureInfo.InvariantCulture);
                            if (!databaseReader.IsDBNull(15))
                            {
                                jobSummary.TestDebugMode = (TestDebugMode)Convert.ToInt16(databaseReader.GetColumnValue(15), CultureInfo.InvariantCulture);
                            }

                            if (!databaseReader.IsDBNull(16))
                            {
                                jobSummary.ParentProcessName = Convert.ToString(databaseReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                            }

                            // ARCHIVE_TO_PI sits at 17 in this layout; 0 means excluded from
                            // analytics and any other value, such as 1, means included.
                            if (Convert.ToInt16(databaseReader.GetColumnValue(17), CultureInfo.InvariantCulture) == 0)
                            {
                                jobSummary.IncludeInAnalytics = false;
                            }
                            else
                            {
                                jobSummary.IncludeInAnalytics = true;
                            }

                            jobSummary.ProcessType = (ProcessType)Convert.ToInt16(databaseReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                            if (!databaseReader.IsDBNull(19))
                            {
                                jobSummary.CategoryId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(19));
                            }
                        }
                        else
                        {
                            // In the top-level layout TYPE is at 13 and the business process
                            // columns at 15 to 17, one place earlier than the embedded layout.
                            jobSummary.JobType = (JobType)Convert.ToInt16(databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                            if (!databaseReader.IsDBNull(14))
                            {
                                jobSummary.TestDebugMode = (TestDebugMode)Convert.ToInt16(databaseReader.GetColumnValue(14), CultureInfo.InvariantCulture);
                            }

                            // Same rule as the embedded branch, read from column 15: zero gives
                            // false, any non-zero value gives true.
                            if (Convert.ToInt16(databaseReader.GetColumnValue(15), CultureInfo.InvariantCulture) == 0)
                            {
                                jobSummary.IncludeInAnalytics = false;
                            }
                            else
                            {
                                jobSummary.IncludeInAnalytics = true;
                            }

                            jobSummary.ProcessType = (ProcessType)Convert.ToInt16(databaseReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                            if (!databaseReader.IsDBNull(17))
                            {
                                jobSummary.CategoryId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(17));
                            }

                        }
                    }
                    else
                    {
                        // When no row matches, the caller's flag chooses between a system
                        // GeneralSpDefinitionError and a user-level DeleteFinishJobNoRecordFound
                        // error.
                        if (databaseErrorForNoRows)
                        {
                            throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralSpDefinitionError, null);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.DeleteFinishJobNoRecordFound, null);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped here, with the original kept as the inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralSpDefinitionError, dbException);
            }

            return jobSummary;
        }

        /// <summary>
        /// Gets the events list attached to a single job.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="useLiveDatabase">If true, job would be fetched from <see cref="DatabaseConnectionType.Local"/>, if false from
        /// <see cref="DatabaseConnectionType.Archive"/>.</param>
        /// <returns>The job events collection.</returns>
        private JobEventCollection InternalGetEventsList(string jobId, bool useLiveDatabase)
        {
            // Checked outside the try block, so a null or empty id raises the validator's
            // exception rather than the wrapped system error below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobId);

            JobEventCollection jobEvents = new JobEventCollection();

            try
            {
                // Only Id is set on the identity passed to the loaders.
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobId;

                // True reads events through LiveJobEvents, false through FinishedJobEvents.
                if (useLiveDatabase)
                {
                    jobEvents = LiveJobEvents(jobIdentity);
                }
                else
                {
                    jobEvents = FinishedJobEvents(jobIdentity);
                }
            }

            catch (Exception exception)
            {
                // Every exception from either loader, of any type, becomes a
                // GeneralSpDefinitionError system exception with the original as its cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralSpDefinitionError, exception);
            }

            return jobEvents;
        }

        /// <summary>
        /// Gets the count of jobs by calculating number of values for each key in the JOB table. The key would be the job status and the job status would be taken
        /// from <see cref="JobStatus"/>.
        /// </summary>
        /// <param name="jobCountFilter">The job count filter criteria.</param>
        /// <param name="useJobStatusFilter">If true, job status criteria would be used while executing query.</param>
        /// <param name="jobStatus">The job status criteria.</param>
        /// <param name="jobTypeFilter">The job type filter criteria.</param>
        /// <param name="jobCountCollection">A job count collection instance, to which added the count for each job status.</param>
        /// <param name="databaseConnectionType">The database connection type. This value indicates which type of database connection should be used.
        /// It can be one of the following:
        /// <para>Both <para>Live <para>Archive <para>None
        /// </param>
        /// <returns>Status if jobs are available.</returns>
        private bool InternalGetJobCount(DatabaseConnectionType databaseConnectionType, bool useJobStatusFilter, short jobStatus, string jobTypeFilter, JobCountCollection jobCountCollection, JobCountFilter jobCountFilter)
        {
            // Becomes true once any row is read, even a row whose status is null and is therefore
            // skipped.
            bool jobsAvailable = false;
            // True only on a Local connection when DueDate has a value and GetJobsOverdue is set;
            // it adds the expected-finish-time bound below.
            bool filterUserId = (databaseConnectionType == DatabaseConnectionType.Local) && (jobCountFilter.DueDate != null && jobCountFilter.GetJobsOverdue);
            // jobCountFilter and its Resource must not be null, since both are dereferenced here;
            // the resource filter applies only on a Local connection.
            bool filterResourceId = (databaseConnectionType == DatabaseConnectionType.Local) && (!string.IsNullOrEmpty(jobCountFilter.Resource.Id));
            // The work queue and business process filters, unlike the two above, apply to every
            // connection type, archive included.
            bool isFilterByWorkQueueDefinitionIdentity = jobCountFilter.WorkQueueDefinitionIdentity != null && !string.IsNullOrEmpty(jobCountFilter.WorkQueueDefinitionIdentity.Id);
            bool isFilterByBusinessProcessId = !string.IsNullOrEmpty(jobCountFilter.BusinessProcessId);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Text);
                // Only Archive switches to the archive database; Local and LiveAndArchive both
                // query the main database's JOB table.
                if (databaseConnectionType == DatabaseConnectionType.Archive)
                {
                    databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.Text);
                }

                string sqlStatement = string.Empty;

                var jobTable = "JOB";
                var jobStatusCondition = string.Empty;
                string resourceId = null;

                if (databaseConnectionType == DatabaseConnectionType.Archive)
                {
                    // Aliased as JOB so every JOB.-qualified column in the rest of the statement
                    // resolves against FINISHED_JOB.
                    jobTable = "FINISHED_JOB JOB";
                }

                if (useJobStatusFilter)
                {
                    // LiveJobs overrides the jobStatus argument: it counts every status except
                    // Completed, Cancelled, Expired, Aborted and Purged, whereas otherwise only
                    // the exact jobStatus is matched.
                    if (jobCountFilter.LiveJobs)
                    {
                        jobStatusCondition = string.Format(CultureInfo.InvariantCulture, " AND JOB_STATUS NOT IN ({0}, {1}, {2}, {3}, {4})", (short)JobStatus.Completed, (short)JobStatus.Cancelled, (short)JobStatus.Expired, (short)JobStatus.Aborted, (short)JobStatus.Purged);
                    }
                    else
                    {
                        // The status is formatted as a number straight into the SQL text, for
                        // example " AND JOB.JOB_STATUS = 3 ".
                        jobStatusCondition = string.Format(CultureInfo.InvariantCulture, " AND JOB.JOB_STATUS = {0} ", jobStatus);
                    }
                }

                // Grouping by status yields one row per status that has jobs; statuses with no
                // jobs produce no row and so no entry in the collection.
                sqlStatement = "SELECT JOB.JOB_STATUS AS STATUS," +
                    "COUNT(JOB.JOB_ID) AS JobCount " +
                    "FROM " + jobTable + " WITH (NOLOCK) " +
                       "WHERE ";

                // Helper jobs are always excluded; jobTypeFilter is inserted as is and must be a
                // non-empty number list such as ConstructJobTypeFilter builds, since an empty one
                // leaves "IN ()" in the SQL.
                sqlStatement += string.Format(CultureInfo.InvariantCulture, " JOB.TYPE <> {0} AND JOB.TYPE IN (", (short)JobType.Helper);
                sqlStatement += jobTypeFilter + ") " + jobStatusCondition;
                if (filterUserId && databaseConnectionType == DatabaseConnectionType.Local)
                {
                    // Keeps only jobs expected to finish at or after DueDate, written as a
                    // timestamp literal by GetDateAsString.
                    sqlStatement += @" AND JOB.EXPECTED_FINISH_TIME >= " + GetDateAsString((DateTime)jobCountFilter.DueDate);
                }
                if (filterResourceId && databaseConnectionType == DatabaseConnectionType.Local)
                {
                    // Pending or overdue counts match the job owner; otherwise created counts
                    // match the creator, optionally bounded by creation time. With none of the
                    // three flags set, no resource clause is added and resourceId stays null.
                    if (jobCountFilter.GetJobsPending || jobCountFilter.GetJobsOverdue)
                    {
                        sqlStatement += @" AND JOB.JOB_OWNER_ID IN (@ResourceId)";
                        resourceId = jobCountFilter.Resource.Id;
                    }
                    else if (jobCountFilter.GetJobsCreated)
                    {
                        sqlStatement += @" AND JOB.CREATOR IN (@ResourceId)";
                        resourceId = jobCountFilter.Resource.Id;
                        if (jobCountFilter.DueDate != null)
                        {
                            sqlStatement += @" AND JOB.CREATION_TIME >= " + GetDateAsString((DateTime)jobCountFilter.DueDate);
                        }
                    }
                }

                if (isFilterByWorkQueueDefinitionIdentity)
                {
                    sqlStatement += @" AND JOB.WORK_QUEUE_DEFINITION_ID = @WorkQueueDefinitionId";
                }

                if (isFilterByBusinessProcessId)
                {
                    sqlStatement += @" AND JOB.PROCESS_ID = @BusinessProcessId";
                }

                sqlStatement += " GROUP BY JOB.JOB_STATUS";

                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // resourceId is non-null exactly when an @ResourceId clause was appended, so text
                // and parameters stay in step.
                if (resourceId != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                }

                // These parameters are added under the same conditions that appended their clauses
                // to the text.
                if (isFilterByWorkQueueDefinitionIdentity)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobCountFilter.WorkQueueDefinitionIdentity.Id));
                }

                if (isFilterByBusinessProcessId)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@BusinessProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobCountFilter.BusinessProcessId));
                }

                using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // Rows with a null status are skipped but still set jobsAvailable.
                        if (!databaseReader.IsDBNull(0))
                        {
                            JobCount jobCount = new JobCount();

                            jobCount.Status = (JobStatus)(short)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            jobCount.Count = Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            // Unless IsGetJobCount2 is set, a count above short.MaxValue (32767)
                            // raises GetJobCountOutsideRange: 40000 jobs in one status throws,
                            // 32767 passes. Entries already added stay in the collection.
                            if (!jobCountFilter.IsGetJobCount2 && jobCount.Count > short.MaxValue)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.GetJobCountOutsideRange, null);
                            }

                            // The caller's collection is appended to and never cleared, so entries
                            // from earlier calls remain.
                            jobCountCollection.Add(jobCount);
                        }

                        jobsAvailable = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database errors are rethrown as GeneralSpDefinitionError system exceptions with
                // the original as inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralSpDefinitionError, dbException);
            }

            return jobsAvailable;
        }

        /// <summary>
        /// Gets the date as string value.
        /// </summary>
        /// <param name="date">The date value.</param>
        /// <returns> Date as string </returns>
        private string GetDateAsString(DateTime date)
        {
            // The date is converted to universal time and wrapped in the ODBC {ts'...'} timestamp
            // escape, so the result can be pasted directly into the SQL text.
            return "{ts'" + VariableConverter.ConvertToUniversalTime(date, VariableDateFormat.Date).ToString() + "'}";
        }
    }
}
