/*
 * Reads job data from SQL Server into job, process, note and cost model objects, mostly from the
 * live database and sometimes from the archive database. Each method opens its own
 * DatabaseAccessor and binds job and resource ids as binary parameters converted from their string
 * form. Each method maps result columns by position, so the order of a SELECT list and the
 * matching GetColumnValue indexes must change together. Methods that may read archived data pick
 * the live or archive connection from a filter flag or from an IsJobInLiveDB lookup. Only
 * DbException is caught, and it is rethrown as a system exception with the generic error code.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;

    #endregion Using Directives

    /// <summary>
    /// Holds all types of methods related to Job.
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.IJobRepository
    {
        /// <summary>
        /// Returns the job's status together with the process definition the job runs, or null when
        /// no row matches the job id. The join also requires BP.VERSION to equal J.VERSION, so the
        /// process name, type and document-container flag come from the definition version the job
        /// was started on, not from another version of that process.
        /// </summary>
        public JobProcess GetProcessDetailsAndStatusForJob(JobIdentity jobIdentity)
        {
            JobProcess jobProcess = null;
            try
            {
                // Both the identity and its Id are checked before any connection is opened, so an
                // empty id never reaches BinaryConverter or the database.
                ArgumentValidator.ValidateForNotNull("job Identity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);

                // WITH (NOLOCK) reads without taking shared locks on JOB and BUSINESS_PROCESS, so
                // a job that is being updated at the same moment may be returned with uncommitted
                // values.
                string sqlQuery = "SELECT J.PROCESS_ID, J.JOB_STATUS, J.VERSION, BP.PROCESS_NAME, " +
                                  " BP.PROCESS_TYPE, BP.HAS_DOCUMENT_CONTAINER " +
                                  "FROM JOB J WITH (NOLOCK) " +
                                  "INNER JOIN BUSINESS_PROCESS BP WITH (NOLOCK) ON J.PROCESS_ID = BP.PROCESS_ID " +
                                  "WHERE J.JOB_ID= @jobId " +
                                  "AND BP.VERSION = J.VERSION";

                DatabaseAccessor ExecuteDatabase = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = ExecuteDatabase.GetSqlStringCommand(sqlQuery);
                // The string job id is converted to bytes so that it can be compared with the
                // binary JOB_ID column.
                ExecuteDatabase.AddInParameter(dbCommand, "@jobId", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobIdentity.Id), typeof(byte[])));

                using (DatabaseReader dataReader = ExecuteDatabase.ExecuteReader(dbCommand))
                {
                    // Only the first row is read. Because the job id and its matching version pick
                    // one definition, at most one row is expected.
                    if (dataReader.Read())
                    {
                        jobProcess = new JobProcess();
                        jobProcess.ProcessIdentity = new ProcessIdentity();
                        // Columns are read by position, matching the SELECT list: 0 process id, 1
                        // status, 2 version, 3 name, 4 type, 5 container flag.
                        jobProcess.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        jobProcess.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobProcess.ProcessIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The name is trimmed, so trailing padding from a fixed-width column is
                        // not carried into ProcessIdentity.Name.
                        jobProcess.ProcessIdentity.Name = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        jobProcess.ProcessType = (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobProcess.HasDocumentContainer = Convert.ToBoolean(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                // Other exceptions, including those raised by the argument checks, pass through
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERIC_ERROR_CODE, ex);
            }

            // Stays null when the reader has no row, so callers must treat null as an unknown job.
            return jobProcess;
        }

        /// <summary>
        /// Returns the start time, process id and version, and root job id of one job from the live
        /// JOB table, or null when the id is not there. Only the identity object is checked, not
        /// its Id.
        /// </summary>
        public JobSummary GetJobSummary(JobIdentity jobIdentity)
        {
            JobSummary jobSummary = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                DatabaseAccessor ExecuteDatabase = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlQuery = "SELECT START_TIME, PROCESS_ID, VERSION, ROOT_JOB_ID FROM JOB WHERE JOB_ID = @jobId";

                DatabaseCommand dbCommand = ExecuteDatabase.GetSqlStringCommand(sqlQuery);
                ExecuteDatabase.AddInParameter(dbCommand, "@jobId", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobIdentity.Id), typeof(byte[])));
                using (DatabaseReader dataReader = ExecuteDatabase.ExecuteReader(dbCommand))
                {
                    // Only the first row is mapped. No null checks are made on these columns, so
                    // every column is expected to hold a value.
                    if (dataReader.Read())
                    {
                        jobSummary = new JobSummary();
                        jobSummary.StartTime = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        jobSummary.ProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobSummary.RootJobId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERIC_ERROR_CODE, ex);
            }

            // Null here means that the job was not found in the live database. This method never
            // looks in the archive.
            return jobSummary;
        }

        /// <summary>
        /// This api fetches the jobs associated with the specified case.
        /// </summary>
        /// <param name="jobIdentity">JobId of the case/Parentjob.</param>
        /// <param name="callerResId">Identity of the calling resource.</param>
        /// <returns>summary</returns>
        public JobSummaryCollection GetJobsAssociatedWithCase(JobIdentity jobIdentity, ResourceIdentity callerResId)
        {
            // Set only when the live query returns at least one associated job. It decides whether
            // the archive database is queried at all.
            bool isCaseInLiveDB = false;
            // Created before the try block, so a case with no associated jobs in either database
            // yields an empty collection, never null.
            JobSummaryCollection jobSummaryCollection = new JobSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("callerResId", callerResId);

                JobFilter jobFilter = new JobFilter();
                jobFilter.Id = jobIdentity.Id;

                // Runs with a filter that carries only the job id, before either database is
                // touched, so any failure it raises stops the method before the queries run.
                this.GetJobViewAccess(jobFilter, callerResId, false);

                var dbfilter = new DBFilter { DatabaseConnectionType = DatabaseConnectionType.ConnectAll };

                // The main-database query joins AW_RESOURCE to get the creator's name. It excludes
                // the case row itself (ASSOCIATED_CASE_ID != JOB_ID) and rows whose TYPE equals
                // the case-job type.
                DatabaseAccessor ExecuteDatabase = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Modified query to fix performance issues of accessing main db. Query ordering is extremely important to ensure proper usage of indexes. DaD data is stored as a text LOB and should not be part of this query
                StringBuilder sqlQuery = new StringBuilder(
                                                             @"SELECT DISTINCT JOB_ID, AW_RESOURCE.RESOURCE_NAME,JOB.CREATOR,START_TIME,JOB.PROCESS_ID,JOB.PROCESS_NAME,JOB.CREATION_TIME, JOB.JOB_STATUS, JOB.VERSION
                               FROM JOB WITH (NOLOCK) , AW_RESOURCE WITH (NOLOCK) WHERE
							JOB.CREATOR = AW_RESOURCE.RESOURCE_ID AND
							JOB.ASSOCIATED_CASE_ID != JOB.JOB_ID AND
						    ASSOCIATED_CASE_ID =@JobId AND TYPE <> @type");

                DatabaseCommand dbCommand = ExecuteDatabase.GetSqlStringCommand(sqlQuery.ToString());
                ExecuteDatabase.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobIdentity.Id), typeof(byte[])));
                // The JobType enum value is bound as Int16 to match the TYPE column that the query
                // compares with <>.
                ExecuteDatabase.AddInParameter(dbCommand, "@type", System.Data.DbType.Int16, JobType.CaseJob);
                using (DatabaseReader dataReader = ExecuteDatabase.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Any child row found in the live database counts as found, even if other
                        // children have already been archived. In that case the archive is not
                        // queried and archived children are left out.
                        isCaseInLiveDB = true;
                        JobSummary summary = new JobSummary();
                        summary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        summary.Creator = new ResourceIdentity();
                        summary.Creator.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        summary.Creator.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        summary.StartTime = Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        summary.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        summary.ProcessName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        summary.CreationTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        summary.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        summary.ParentProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        jobSummaryCollection.Add(summary);
                    }
                }

                // Checks if the case is in the finished job table, only then retrieves the details from the database. To reduce the number of hits to the archive database.

                if (!isCaseInLiveDB)
                {
                    // Reached only when no live child job matched, for example when all jobs of a
                    // finished case were moved to the archive, or when a live case has no
                    // children.
                    DatabaseAccessor archiveExecuteDatabase = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);

                    // Modified query to fix performance issues of accessing archive db. Query ordering is extremely important to ensure proper usage of indexes. DaD data is stored as a text LOB and should not be part of this query
                    sqlQuery = new StringBuilder(
                                                 @"SELECT DISTINCT FINISHED_JOB.JOB_ID,FINISHED_JOB.RESOURCE_NAME,FINISHED_JOB.CREATOR,START_TIME,FINISHED_JOB.PROCESS_ID,FINISHED_JOB.PROCESS_NAME, FINISHED_JOB.JOB_STATUS, FINISHED_JOB.VERSION,FINISHED_JOB.CREATION_TIME FROM
						FINISHED_JOB WITH (NOLOCK) WHERE
						FINISHED_JOB.ASSOCIATED_CASE_ID != FINISHED_JOB.JOB_ID AND
				FINISHED_JOB.ASSOCIATED_CASE_ID = @JobId");

                    // The archive query reads RESOURCE_NAME directly from FINISHED_JOB, without a
                    // join, and has no TYPE filter. Its column order also differs: CREATION_TIME
                    // comes last here but is column 6 in the live query.
                    dbCommand = archiveExecuteDatabase.GetSqlStringCommand(sqlQuery.ToString());
                    archiveExecuteDatabase.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobIdentity.Id), typeof(byte[])));
                    using (DatabaseReader dataReader = archiveExecuteDatabase.ExecuteReader(dbCommand))
                    {
                        while (dataReader.Read())
                        {
                            JobSummary finishedJobssummary = new JobSummary();
                            finishedJobssummary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            finishedJobssummary.Creator = new ResourceIdentity();
                            finishedJobssummary.Creator.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            finishedJobssummary.Creator.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                            finishedJobssummary.StartTime = Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            finishedJobssummary.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                            finishedJobssummary.ProcessName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            // These indexes follow the archive SELECT order (6 status, 7 version,
                            // 8 creation time), not the live mapping above, so edits to either
                            // query must update only its own reader loop.
                            finishedJobssummary.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            finishedJobssummary.ParentProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            finishedJobssummary.CreationTime = Convert.ToDateTime(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            jobSummaryCollection.Add(finishedJobssummary);

                        }
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERIC_ERROR_CODE, ex);
            }

            // Holds either live rows only or archive rows only, never a mix of both.
            return jobSummaryCollection;
        }

        /// <summary>
        /// Method to get the job notes for a particular job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobNoteFilter">The job note filter.</param>
        /// <param name="useJobNoteFilterForLiveJob">if set to <c>true</c> the filter decides whether the live database is used.</param>
        /// <returns>The job notes.</returns>
        public JobNoteCollection GetJobNotes(JobIdentity jobIdentity, JobNoteFilter jobNoteFilter, bool useJobNoteFilterForLiveJob)
        {
            // This check is outside the try block, so its failure is never wrapped as a database
            // exception.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            string SQLQuery = string.Empty;
            try
            {
                JobNote jobNote = null;
                JobNoteCollection jobNotes = new JobNoteCollection();

                // With no filter, no query runs and an empty collection is returned.
                if (jobNoteFilter != null)
                {
                    if (!useJobNoteFilterForLiveJob)
                    {
                        // When the caller has not set the live/archive choice itself, the filter's
                        // UseLiveDB flag is overwritten with the result of a lookup. This changes
                        // the caller's filter object.
                        jobNoteFilter.UseLiveDB = this.IsJobInLiveDB(jobIdentity);
                    }

                    // The flag just settled picks the connection string, so notes come from the
                    // live database for jobs still there and from the archive otherwise.
                    DatabaseAccessor ExecuteDatabase = new DatabaseAccessor(this.GetConnectionString(jobNoteFilter.UseLiveDB), DatabaseType.SqlServer);
                    DatabaseCommand dbCommand = null;

                    DalsaTix.Repository.SqlCommon.SqlGenerators.JobNoteSqlGenerator sqlGenerator = new DalsaTix.Repository.SqlCommon.SqlGenerators.JobNoteSqlGenerator();
                    // The SQL text comes from the filter, so the parameters added below must match
                    // the placeholders that the generator emits for the same filter.
                    SQLQuery = sqlGenerator.GetJobNoteSelectQuery(jobNoteFilter);
                    dbCommand = ExecuteDatabase.GetSqlStringCommand(SQLQuery);
                    ExecuteDatabase.AddInParameter(dbCommand, "@JobID", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobIdentity.Id), typeof(byte[])));

                    // @ResourceID is bound only when a resource filter is active. If this
                    // condition and the generated SQL disagree, the command fails with an unbound
                    // or unused parameter.
                    if (jobNoteFilter.ResourceFilter != ResourceFilterType.NoFilter)
                    {
                        ExecuteDatabase.AddInParameter(dbCommand, "@ResourceID", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobNoteFilter.ResourceId), typeof(byte[])));
                    }

                    // @NoteTypeID is bound only for a non-empty note type id, which follows the
                    // same pairing with the generated SQL as the resource parameter.
                    if (!string.IsNullOrEmpty(jobNoteFilter.NoteTypeId))
                    {
                        ExecuteDatabase.AddInParameter(dbCommand, "@NoteTypeID", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobNoteFilter.NoteTypeId), typeof(byte[])));
                    }

                    using (DatabaseReader dataReader = ExecuteDatabase.ExecuteReader(dbCommand))
                    {
                        while (dataReader.Read())
                        {
                            jobNote = new JobNote();
                            jobNote.ResourceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            jobNote.ResourceName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            jobNote.CreationDate = Convert.ToDateTime(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            jobNote.NoteTypeId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                            jobNote.NoteTypeDes = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            jobNote.JobNoteText = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            // This column is converted with the current culture, unlike the
                            // invariant culture used for every other column here.
                            jobNote.CreationDateInMilliseconds = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.CurrentCulture);
                            // The job id is copied from the argument, not read from the result
                            // set, because the generated SELECT list provides no job id column at
                            // a mapped index.
                            jobNote.JobId = jobIdentity.Id;
                            jobNotes.Add(jobNote);
                        }
                    }
                }

                // Empty when the filter is null or when no notes match. It is never null.
                return jobNotes;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERIC_ERROR_CODE, ex);
            }
        }

        /// <summary>
        /// Returns the process data for a job or for one of its embedded process runs, chosen by
        /// EmbeddedProcessCount. The result is null when no row matches, and it reads only the live
        /// database.
        /// </summary>
        public JobSummary GetJobProcessSummary(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                JobSummary jobSummary = null;

                DatabaseAccessor ExecuteDatabase = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string SQLQuery = string.Empty;

                // The PROCESS_ID column from the JOB table should be accessed while specifying only a job-id.
                if (jobIdentity.EmbeddedProcessCount == 0)
                {
                    // For a plain job (count 0), columns 0 and 3, and likewise 1 and 4, both read
                    // JOB.PROCESS_ID and VERSION. ProcessId therefore equals ParentProcessId, and
                    // column 11 is JOB_ID, so SubJobId ends up equal to the job's own id.
                    SQLQuery = "SELECT PROCESS_ID, VERSION, JOB_STATUS, PROCESS_ID, VERSION, ARCHIVE_FINISHED_JOB, " +
                               "WORK_QUEUE_DEFINITION_ID, ASSOCIATED_CASE_ID, CUST_DATA, SKIN_ID, PROCESS_NAME, JOB_ID " +
                               "FROM JOB WITH (NOLOCK) WHERE JOB_ID = @JobId ";
                }
                else
                {
                    // For an embedded run, for example count 2, the process id, version, skin,
                    // name and sub-job id come from the EMBEDDED_PROCESS row with that count.
                    // Status, parent process, archive flag, queue, case and custom data come from
                    // the owning JOB row.
                    SQLQuery = "SELECT EP.PROCESS_ID, EP.VERSION, J1.JOB_STATUS, J1.PROCESS_ID, J1.VERSION, " +
                               "J1.ARCHIVE_FINISHED_JOB, J1.WORK_QUEUE_DEFINITION_ID, J1.ASSOCIATED_CASE_ID, " +
                               "J1.CUST_DATA, EP.SKIN_ID, EP.PROCESS_NAME, EP.SUB_JOB_ID" +
                               "  FROM EMBEDDED_PROCESS EP WITH (NOLOCK) INNER JOIN JOB J1 WITH (NOLOCK) ON (EP.JOB_ID = J1.JOB_ID) " +
                               "WHERE EP.JOB_ID = @JobId AND EP.EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount";
                }

                DatabaseCommand dbCommand = ExecuteDatabase.GetSqlStringCommand(SQLQuery);

                ExecuteDatabase.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobIdentity.Id), typeof(byte[])));

                // The count parameter is bound only for the embedded query, because the plain JOB
                // query has no @EmbeddedProcessCount placeholder.
                if (jobIdentity.EmbeddedProcessCount != 0)
                {
                    ExecuteDatabase.AddInParameter(dbCommand, "@EmbeddedProcessCount", System.Data.DbType.Int32, jobIdentity.EmbeddedProcessCount);
                }

                using (DatabaseReader dataReader = ExecuteDatabase.ExecuteReader(dbCommand))
                {
                    // Every row is mapped into a new object, so if more than one row matched, only
                    // the last row's values are returned.
                    while (dataReader.Read())
                    {
                        jobSummary = new JobSummary();
                        jobSummary.Id = jobIdentity.Id;
                        jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        jobSummary.ProcessVersion = System.Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobSummary.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobSummary.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        jobSummary.ParentProcessVersion = System.Convert.ToDouble(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobSummary.ArchiveFinishedJob = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        // Work queue definition, custom data, skin and sub-job id may be NULL and
                        // are left unset in that case. AssociatedCaseId and the other columns are
                        // read without a check.
                        if (!dataReader.IsDBNull(6))
                        {
                            jobSummary.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                        }

                        jobSummary.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));

                        if (!dataReader.IsDBNull(8))
                        {
                            jobSummary.CustomData = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        }

                        if (!dataReader.IsDBNull(9))
                        {
                            jobSummary.SkinId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                        }

                        jobSummary.ProcessName = Convert.ToString(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(11))
                        {
                            jobSummary.SubJobId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(11));
                        }
                    }
                }

                return jobSummary;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERIC_ERROR_CODE, ex);
            }
        }

        /// <summary>
        /// Gets the job cost and duration.
        /// </summary>
        /// <param name="jobFilter">The job filter.</param>
        /// <param name="useLiveJobFilter">if set to <c>true</c> [use live job filter].</param>
        /// <returns>
        /// Returns job cost if found;otherwise returns null.
        /// </returns>
        public JobCostAndDuration GetJobCostAndDuration(JobFilter jobFilter, bool useLiveJobFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

            JobCostAndDuration jobCostAndDuration = null;

            try
            {
                // The live/archive choice is looked up only when the caller has not fixed it and
                // the filter asks to connect to all databases. Otherwise the filter's existing
                // UseLiveDB value is used as it is.
                if (!useLiveJobFilter)
                {
                    if (jobFilter.DatabaseConnectionType.Equals(DatabaseConnectionType.ConnectAll))
                    {
                        JobIdentity jobIdentity = new JobIdentity();
                        jobIdentity.Id = jobFilter.Id;
                        jobFilter.UseLiveDB = this.IsJobInLiveDB(jobIdentity);
                    }
                }

                DatabaseAccessor executeDatabase = null;

                StringBuilder sqlstring = new StringBuilder();

                sqlstring.Append("SELECT SUM(COST), SUM(TIME_SPENT_IN_SECONDS), SUM(WORKING_TIME_SPENT_IN_SECONDS)");
                sqlstring.Append(" FROM ");

                // The flag picks both the connection and the table: JOB_HISTORY on the main
                // database, FINISHED_JOB_HISTORY on the archive database.
                if (jobFilter.UseLiveDB)
                {
                    executeDatabase = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    sqlstring.Append("JOB_HISTORY");
                }
                else
                {
                    executeDatabase = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                    sqlstring.Append("FINISHED_JOB_HISTORY");
                }

                sqlstring.Append(" WHERE JOB_ID = @JobId");

                // An empty or null SubJobId totals the history of the whole job, while a set value
                // limits the sums to that sub-job.
                bool isSubJobId = !string.IsNullOrEmpty(jobFilter.SubJobId);

                if (isSubJobId)
                {
                    sqlstring.Append(" AND SUB_JOB_ID = @SubJobId");
                }

                // Exclude the cost and time of the existing work item
                sqlstring.Append(" AND PERFORMED <> @JobStatus");

                DatabaseCommand dbCommand = executeDatabase.GetSqlStringCommand(sqlstring.ToString());
                executeDatabase.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobFilter.Id), typeof(byte[])));
                // History rows whose PERFORMED value equals ExistingWorkItem are left out of the
                // sums, so the work item that is still open adds no cost or time.
                executeDatabase.AddInParameter(dbCommand, "@JobStatus", System.Data.DbType.Int16, JobHistoryStatus.ExistingWorkItem);

                if (isSubJobId)
                {
                    executeDatabase.AddInParameter(dbCommand, "@SubJobId", System.Data.DbType.Binary, System.Convert.ChangeType(BinaryConverter.ConvertStringToByte(jobFilter.SubJobId), typeof(byte[])));
                }

                using (DatabaseReader dataReader = executeDatabase.ExecuteReader(dbCommand))
                {
                    // An aggregate without GROUP BY returns exactly one row even when no history
                    // matches. Its sums are NULL in that case, and the IsDBNull checks leave those
                    // fields at their defaults.
                    while (dataReader.Read())
                    {
                        jobCostAndDuration = new JobCostAndDuration();

                        if (!dataReader.IsDBNull(0))
                        {
                            jobCostAndDuration.Cost = Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }

                        if (!dataReader.IsDBNull(1))
                        {
                            jobCostAndDuration.TimeSpentInSeconds = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }

                        if (!dataReader.IsDBNull(2))
                        {
                            jobCostAndDuration.WorkingTimeSpentInSeconds = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                    }
                }

                // Get spend details for this job.
                if (jobCostAndDuration != null)
                {
                    // Spend is looked up with the same filter, which by now carries the settled
                    // UseLiveDB value.
                    jobCostAndDuration.Spend = this.GetSpendDetailsForJobCostAndDuration(jobFilter);
                }

                // When the query succeeds, the single aggregate row means a JobCostAndDuration
                // object is always built here.
                return jobCostAndDuration;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERIC_ERROR_CODE, ex);
            }
        }

        /// <summary>
        /// Lists the jobs in the live JOB table that have the given status and machine id. Only the
        /// id, status and archive flag are filled in on each Job.
        /// </summary>
        public JobCollection GetLiveJobsUsingStatusForMachine(JobStatus jobStatus, short machineId)
        {
            JobCollection jobsCollection = new JobCollection();

            try
            {
                // An enum value cast from an undefined number, for example (JobStatus)999, is
                // rejected with a user exception before any query runs. That exception is not a
                // DbException, so it passes the catch unchanged.
                if (!Enum.IsDefined(typeof(JobStatus), jobStatus))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VALIDATION_ENUM_NOT_DEFINED, null);
                }

                DatabaseAccessor DExecuteDatabase =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlQuery = @"SELECT JOB_ID, JOB_STATUS, ARCHIVE_FINISHED_JOB
							  FROM JOB WHERE MACHINE_ID = @machineId AND
							  JOB_STATUS = @jobStatus";

                DatabaseCommand dbCommand = DExecuteDatabase.GetSqlStringCommand(sqlQuery.ToString());
                DExecuteDatabase.AddInParameter(dbCommand,
                    "@machineId",
                    System.Data.DbType.Int16,
                    machineId);
                // The status enum is sent as its Int16 value, the same conversion used when status
                // columns are read back into JobStatus.
                DExecuteDatabase.AddInParameter(
                    dbCommand,
                    "@jobStatus",
                    System.Data.DbType.Int16,
                    Convert.ToInt16(jobStatus, CultureInfo.InvariantCulture));

                using (DatabaseReader dataReader = DExecuteDatabase.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Only three columns are selected, so every other property of each Job
                        // keeps its default value.
                        Job job = new Job();
                        job.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        job.Status = (JobStatus)Convert.ToInt16(
                            dataReader.GetColumnValue(1),
                            CultureInfo.InvariantCulture);
                        job.ArchiveFinishedJob = Convert.ToInt16(
                            dataReader.GetColumnValue(2),
                            CultureInfo.InvariantCulture);

                        jobsCollection.Add(job);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERIC_ERROR_CODE, ex);
            }

            // Empty, not null, when no job on that machine has the status.
            return jobsCollection;
        }
    }
}
