/*
 * Reads and deletes job data spread over two databases: a main database holding live JOB rows and
 * an archive database holding FINISHED_ tables and embedded-process rows. The archive delete
 * helpers take a pre-built comma-separated id list and insert it into an IN clause;
 * GetFormattedSubJobIds produces such a list from a sub-job collection. Readers query the main
 * database first and go to the archive only when no row is found, and the single-job lookups raise
 * a job-not-found user error when neither database has the row. Every method builds its own
 * DatabaseAccessor, and each DbException is rethrown as a system exception with
 * ErrorCode.DatabaseError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This is the Repository class for Performing Tasks with respect to Job
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Removes archived milestone rows for every job in the list. The string goes unchanged
        /// into "IN ({0})", so a list of two ids a and b becomes "JOB_ID IN (a,b)". Each id must
        /// already be in a form the database accepts as a literal, such as the output of
        /// GetFormattedSubJobIds.
        /// </summary>
        private void DeleteFinishedJobMilestone(string commaSeparatedJobs)
        {
            // An empty list would produce "IN ()", which is not valid SQL, so it is rejected here
            // before any connection is opened.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id's", commaSeparatedJobs);
            try
            {
                const string Query = "DELETE FROM FINISHED_JOB_MILESTONES WHERE JOB_ID IN ({0})";
                var formattedQuery = string.Format(CultureInfo.InvariantCulture, Query, commaSeparatedJobs);

                // Milestones of finished jobs are stored in the archive database, not the main
                // one.
                var accessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                var cmd = accessor.GetSqlStringCommand(formattedQuery);
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException ex)
            {
                // Only database failures are wrapped. Validation errors thrown above the try pass
                // through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Deletes the records having the provided jobId and dynamicRoleId from JOB_ROLES and AW_RESOURCE tables
        /// </summary>
        /// <param name="jobIdentity">JobIdentity object</param>
        /// <param name="dynamicRoleIdentity">RoleIdentity object</param>
        public void DeleteFloatingJobRole(JobIdentity jobIdentity, RoleIdentity dynamicRoleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("dynamicRoleIdentity", dynamicRoleIdentity);

            try
            {
                // Both deletes below run as separate commands in this method with no enclosing
                // transaction. If the AW_RESOURCE delete fails, the JOB_ROLES rows are already
                // gone.
                string queryRemoveJobRoleBelowDepth = "DELETE FROM JOB_ROLES WHERE JOB_ID = @JobId AND DYNAMIC_ROLE_ID = @DynamicRoleId ";

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                var cmd = accessor.GetSqlStringCommand(queryRemoveJobRoleBelowDepth);
                // Identities hold ids as strings, and BinaryConverter turns them into the byte
                // form the binary JOB_ID and DYNAMIC_ROLE_ID columns store.
                accessor.AddInParameter(cmd, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                accessor.AddInParameter(cmd, "@DYNAMICROLEID", DbType.Binary, BinaryConverter.ConvertStringToByte(dynamicRoleIdentity.Id));

                accessor.ExecuteNonQuery(cmd);

                // The dynamic role id is also used as the RESOURCE_ID key, so the same bytes
                // remove the role's assignable-resource row.
                string queryRemoveAssignableResource = "DELETE FROM AW_RESOURCE WHERE RESOURCE_ID = @DYNAMICROLEID";
                // A new command is created, so its parameter must be added again; the parameters
                // of the first command do not carry over.
                cmd = accessor.GetSqlStringCommand(queryRemoveAssignableResource);
                accessor.AddInParameter(cmd, "@DYNAMICROLEID", DbType.Binary, BinaryConverter.ConvertStringToByte(dynamicRoleIdentity.Id));
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Removes archived role rows for every listed job. It follows the same IN-list
        /// substitution and empty-list rule as DeleteFinishedJobMilestone.
        /// </summary>
        private void DeleteFinishedJobRoles(string commaSeparatedJobs)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id's", commaSeparatedJobs);

            try
            {
                const string Query = "DELETE FROM FINISHED_JOB_ROLES WHERE JOB_ID IN ({0})";
                string formattedQuery = string.Format(CultureInfo.InvariantCulture, Query, commaSeparatedJobs);

                var accessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                var cmd = accessor.GetSqlStringCommand(formattedQuery);
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Removes archived event rows for every listed job, using the same verbatim IN-list
        /// substitution as the other finished-job deletes.
        /// </summary>
        private void DeleteFinishedJobEvent(string commaSeparatedJobs)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id's", commaSeparatedJobs);

            try
            {
                const string Query = "DELETE FROM FINISHED_JOB_EVENT WHERE JOB_ID IN ({0})";
                string formattedQuery = string.Format(CultureInfo.InvariantCulture, Query, commaSeparatedJobs);

                var accessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                var cmd = accessor.GetSqlStringCommand(formattedQuery);
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Removes archived state-history rows for every listed job. The list is formatted into the
        /// IN clause and must not be null or empty.
        /// </summary>
        private void DeleteFinishedJobStateHistory(string commaSeparatedJobs)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id's", commaSeparatedJobs);

            try
            {
                const string Query = "DELETE FROM FINISHED_JOB_STATE_HISTORY WHERE JOB_ID IN ({0})";
                string formattedQuery = string.Format(CultureInfo.InvariantCulture, Query, commaSeparatedJobs);

                var accessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                var cmd = accessor.GetSqlStringCommand(formattedQuery);
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Unlike the list-based deletes, this one takes a single job and binds its id as a binary
        /// parameter instead of formatting it into the SQL text.
        /// </summary>
        private void DeleteFinishedJobDocumentSetDocuments(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                var accessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);

                const string QueryDelete = "DELETE FROM FINISHED_JOB_DOCUMENT_SET WHERE JOB_ID = @JobId";
                var cmd = accessor.GetSqlStringCommand(QueryDelete);
                accessor.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Builds the comma-separated id list used by the IN-clause deletes. For each sub-job it
        /// takes SubJobId when set, otherwise Id, and skips entries that have neither. Each chosen
        /// id passes through StringHelper.FormatGuid. For sub-jobs {SubJobId=A}, {Id=B} and
        /// {neither}, the result is FormatGuid(A) + "," + FormatGuid(B). The collection must not be
        /// null, because the foreach dereferences it directly.
        /// </summary>
        private string GetFormattedSubJobIds(JobIdentityCollection subJobs)
        {
            string subJobIds = string.Empty;

            foreach (JobIdentity subJob in subJobs)
            {
                string subJobId = string.Empty;
                if (!string.IsNullOrEmpty(subJob.SubJobId))
                {
                    subJobId = subJob.SubJobId;
                }
                else if (!string.IsNullOrEmpty(subJob.Id))
                {
                    subJobId = subJob.Id;
                }

                // If no sub-job has an id, the result stays string.Empty, which the delete helpers
                // reject in validation.
                if (!string.IsNullOrEmpty(subJobId))
                {
                    // The first id is written without a leading comma. Later ids are appended
                    // after one, so the list never starts or ends with a separator.
                    if (string.IsNullOrEmpty(subJobIds))
                    {
                        subJobIds = StringHelper.FormatGuid(subJobId);
                    }
                    else
                    {
                        subJobIds = subJobIds + ',' + StringHelper.FormatGuid(subJobId);
                    }
                }
            }

            return subJobIds;
        }

        /// <summary>
        /// Uses the same SubJobId-then-Id choice as GetFormattedSubJobIds, but returns the raw ids
        /// as a list without GUID formatting. A null collection gives an empty list instead of an
        /// exception.
        /// </summary>
        private List<string> GetSubJobIds(JobIdentityCollection subJobs)
        {
            List<string> subJobIdList = new List<string>();

            if (subJobs != null)
            {
                foreach (JobIdentity subJob in subJobs)
                {
                    string subJobId = string.Empty;
                    if (!string.IsNullOrEmpty(subJob.SubJobId))
                    {
                        subJobId = subJob.SubJobId;
                    }
                    else if (!string.IsNullOrEmpty(subJob.Id))
                    {
                        subJobId = subJob.Id;
                    }

                    // Sub-jobs with neither id set are left out, so the list can be shorter than
                    // the collection.
                    if (!string.IsNullOrEmpty(subJobId))
                    {
                        subJobIdList.Add(subJobId);
                    }
                }
            }

            return subJobIdList;
        }

        /// <summary>
        /// Deletes a job's history rows in batches of at most 10000 and repeats until a pass
        /// deletes nothing. For 25000 rows, the passes remove 10000, 10000 and 5000, then a fourth
        /// pass removes 0 and ends the loop. The jobId is appended directly to the SQL text, so it
        /// must already be a literal the database accepts for the JOB_ID column.
        /// </summary>
        private void DeleteJobHistory(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            // rowCount starts at 0, but do-while runs the body once before the first check, so at
            // least one delete is always attempted.
            int rowCount = 0;

            do
            {

                try
                {
                    var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                    string deleteJobHistoryByComponentIdQuery = "DELETE TOP (@RecordsToDelete) from JOB_HISTORY WHERE JOB_ID = " + jobId;

                    var cmd = accessor.GetSqlStringCommand(deleteJobHistoryByComponentIdQuery);
                    // Each batch uses the configured timeout instead of the command's default. A
                    // DbException in any pass stops the loop, and rows removed by earlier passes
                    // stay deleted.
                    cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                    accessor.AddInParameter(cmd, "@RecordsToDelete", DbType.Int32, 10000);
                    // ExecuteNonQuery returns the number of rows affected. That count drives the
                    // loop exit: once it reaches 0, no matching rows remain.
                    rowCount = accessor.ExecuteNonQuery(cmd);
                }
                catch (DbException ex)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
                }
            }
            while (rowCount > 0);
        }

        /// <summary>
        /// Same batched loop as DeleteJobHistory, applied to JOB_VARIABLE_HISTORY. It deletes up to
        /// 10000 rows per pass until a pass affects none, and the jobId is concatenated into the
        /// statement text.
        /// </summary>
        private void DeleteJobVariableHistory(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            int rowCount = 0;

            do
            {
                try
                {
                    var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                    string deleteJobVariableHistoryByComponentIdQuery = "DELETE TOP (@RecordsToDelete) from JOB_VARIABLE_HISTORY WHERE JOB_ID = " + jobId;
                    var cmd = accessor.GetSqlStringCommand(deleteJobVariableHistoryByComponentIdQuery);
                    cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                    accessor.AddInParameter(cmd, "@RecordsToDelete", DbType.Int32, 10000);
                    rowCount = accessor.ExecuteNonQuery(cmd);
                }
                catch (DbException ex)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
                }
            }
            while (rowCount > 0);
        }

        /// <summary>
        /// Splits the ids into consecutive chunks of at most maximumLimit, keeping input order.
        /// With 7 ids and a limit of 3, indexes 0–2 fall in group 0, 3–5 in group 1 and 6 in group
        /// 2, giving chunk sizes 3, 3 and 1. An empty input gives an empty list. A limit of 0
        /// causes a division by zero, which ToList triggers inside this method.
        /// </summary>
        private List<IEnumerable<string>> ChunkJobIdBulkDataCollection(IEnumerable<string> jobIdBulkDataCollection, int maximumLimit)
        {
            // Group the job ids by the index value divided by the maximum limit
            var groups = jobIdBulkDataCollection
                        .Select((jobId, i) => new { Index = i, Value = jobId })
                        .GroupBy(jobId => jobId.Index / maximumLimit);

            // Project the job id value from each collection matched based on group-index
            return groups
                    .Select(jobId => jobId.Select(v => v.Value)).ToList();
        }

        /// <summary>
        /// true selects the main (live) database and false selects the archive. This matches the
        /// UseLiveDB flag used by ReadJob.
        /// </summary>
        public string GetConnectionString(bool useLiveDB)
        {
            if (useLiveDB)
            {
                return this.MainDBConnectionString;
            }
            else
            {
                return this.ArchiveDBConnectionString;
            }
        }

        /// <summary>
        /// Looks a job up according to the filter. If UseLiveDB is false, only the archive is read.
        /// If it is true, the live database is read first, and the archive is tried only if nothing
        /// was found and DatabaseConnectionType is Default. So with UseLiveDB true and a
        /// non-Default connection type, a job missing from the live database returns null. When
        /// updateFilter is set, the filter's UseLiveDB is changed to show which database supplied
        /// the job. If neither database finds it, the filter is left as it was.
        /// </summary>
        [SuppressMessage(" Microsoft.Maintainability", "CA1502:'JobCommonRepository.ReadJob(JobFilter)' has a cyclomatic complexity of 26. Rewrite or refactor the method to reduce complexity to 25.", Justification = "This is needed for us")]
        public Job ReadJob(JobFilter jobFilter, bool updateFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

            try
            {
                Job job = null;

                if (jobFilter.UseLiveDB.Equals(true))
                {
                    job = this.InternalReadLiveJob(jobFilter);
                    if (updateFilter && job != null)
                    {
                        jobFilter.UseLiveDB = true;
                    }
                }

                if (job == null)
                {
                    // The archive fallback applies to a live miss only with the Default connection
                    // type. A request that asked for the archive directly always reaches it here.
                    if (jobFilter.UseLiveDB.Equals(false) || jobFilter.DatabaseConnectionType.Equals(DatabaseConnectionType.Default))
                    {
                        job = this.InternalReadArchiveJob(jobFilter);
                        if (updateFilter && job != null)
                        {
                            // The caller's filter now records that the job came from the archive.
                            jobFilter.UseLiveDB = false;
                        }
                    }
                }

                return job;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to get the process and status of a Job
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <returns>JobProcess</returns>
        public JobProcess GetJobProcess(JobIdentity jobIdentity)
        {
            JobProcess jobProcess = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                // Rows in Archiving or DeArchiving status are excluded, so a job being moved
                // between databases counts as not found in this table. NOLOCK reads without taking
                // shared locks and can return uncommitted data.
                const string Query = "SELECT PROCESS_ID, JOB_STATUS, VERSION FROM JOB WITH (NOLOCK) WHERE JOB_ID = @JodId AND JOB_STATUS <> @Archiving AND JOB_STATUS <> @DeArchiving";
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(Query);
                accessor.AddInParameter(databaseCommand, "@JodId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                accessor.AddInParameter(databaseCommand, "@Archiving", DbType.Int16, (short)JobStatus.Archiving);
                accessor.AddInParameter(databaseCommand, "@DeArchiving", DbType.Int16, (short)JobStatus.DeArchiving);

                using (var databaseReader = accessor.ExecuteReader(databaseCommand))
                {
                    // Only the first returned row is used.
                    if (databaseReader.Read())
                    {
                        jobProcess = new JobProcess();
                        jobProcess.ProcessIdentity = new ProcessIdentity();
                        // Column 0 is the binary process id, turned back into its string form.
                        // Column 1 is the status code cast to JobStatus, and column 2 is the
                        // version read as a double.
                        jobProcess.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        jobProcess.JobStatus = (JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobProcess.ProcessIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }

                // No usable live row, so the same query runs against FINISHED_JOB in the archive
                // database. A miss there raises ValidationJobNotFound instead of returning null.
                if (jobProcess == null)
                {
                    var accessorFinished = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                    const string QueryFinished = "SELECT PROCESS_ID, JOB_STATUS, VERSION FROM FINISHED_JOB WITH (NOLOCK) WHERE JOB_ID = @JodId AND JOB_STATUS <> @Archiving AND JOB_STATUS <> @DeArchiving";
                    databaseCommand = accessorFinished.GetSqlStringCommand(QueryFinished);
                    accessorFinished.AddInParameter(databaseCommand, "@JodId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    accessorFinished.AddInParameter(databaseCommand, "@Archiving", DbType.Int16, (short)JobStatus.Archiving);
                    accessorFinished.AddInParameter(databaseCommand, "@DeArchiving", DbType.Int16, (short)JobStatus.DeArchiving);

                    using (var databaseReader = accessorFinished.ExecuteReader(databaseCommand))
                    {
                        if (databaseReader.Read())
                        {
                            jobProcess = new JobProcess();
                            jobProcess.ProcessIdentity = new ProcessIdentity();
                            jobProcess.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            jobProcess.JobStatus = (JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            jobProcess.ProcessIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Thrown inside the try, but it is not a DbException, so it reaches
                            // the caller as a user error and is not turned into a database error.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ValidationJobNotFound, null);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return jobProcess;
        }

        /// <summary>
        /// Reads the sub-job id, process id and process version of one embedded process of a job
        /// from the archive database, matched on job id and embedded-process count. If no row
        /// matches, the new Job is returned with its fields unset rather than throwing.
        /// </summary>
        public Job GetSubJobInfoUsingEmbeddedProcessCount(string jobId, short embeddedProcessCount)
        {
            Job subJob = new Job();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // Validation happens inside the try, but its exceptions are not DbException, so
                // they pass through unchanged.
                ArgumentValidator.ValidateNumberForNegative("embeddedProcessCount", embeddedProcessCount);
                var accessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                const string Query = @"SELECT SUB_JOB_ID,
							PROCESS_ID,
							VERSION
							FROM EMBEDDED_PROCESS where JOB_ID = @jobId
							and EMBEDDED_PROCESS_COUNT = @embeddedProcessCount";
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(Query);
                accessor.AddInParameter(databaseCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                accessor.AddInParameter(databaseCommand, "@embeddedProcessCount", DbType.Int16, embeddedProcessCount);

                using (var databaseReader = accessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // The sub-job id from column 0 is stored as the associated case job's
                        // CaseId. Callers read the sub-job identity from there.
                        subJob.AssociatedCaseJob.CaseId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        subJob.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                        subJob.ProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return subJob;
        }

        /// <summary>
        /// Returns a job's LANGUAGE value, trying JOB in the main database first and then
        /// FINISHED_JOB in the archive. Finding a row and reading a value are tracked separately. A
        /// row with a NULL language counts as found and returns an empty string, with no archive
        /// lookup and no error.
        /// </summary>
        public string GetJobLanguage(string jobId)
        {
            string language = string.Empty;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                const string Query = "SELECT LANGUAGE FROM JOB WHERE JOB_ID = @JobId";
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(Query);
                accessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                bool recordFound = false;

                using (var databaseReader = accessor.ExecuteReader(databaseCommand))
                {
                    // If several rows match, each non-null value overwrites the last one, so the
                    // final non-null row wins.
                    while (databaseReader.Read())
                    {
                        recordFound = true;

                        if (!databaseReader.IsDBNull(0))
                        {
                            language = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }

                // The archive is searched only when the main database returned no row at all, not
                // when the row's language was NULL.
                if (!recordFound)
                {
                    var accessorFinished = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                    const string QueryFinished = "SELECT LANGUAGE FROM FINISHED_JOB WHERE JOB_ID = @JobId";
                    databaseCommand = accessorFinished.GetSqlStringCommand(QueryFinished);
                    accessorFinished.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                    using (var databaseReaderFinished = accessorFinished.ExecuteReader(databaseCommand))
                    {
                        while (databaseReaderFinished.Read())
                        {
                            recordFound = true;

                            if (!databaseReaderFinished.IsDBNull(0))
                            {
                                language = Convert.ToString(databaseReaderFinished.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    // Neither database has the job, so the caller gets a not-found user error
                    // instead of an empty language.
                    if (!recordFound)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ValidationJobNotFound, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return language;
        }

        /// <summary>
        /// Returns a job's JOB_SOURCE, with the same main-then-archive lookup and not-found rule as
        /// GetJobLanguage. A NULL source is reported as the localized StringName.Local string
        /// instead of an empty value.
        /// </summary>
        public string GetJobSource(string jobId)
        {
            string jobSource = string.Empty;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                const string Query = "SELECT JOB_SOURCE FROM JOB WHERE JOB_ID = @JobId";

                Guid jobSourceGuid;
                // The id must parse as a Guid before any query runs. A malformed id fails with a
                // dedicated user error rather than a conversion or database error.
                if (!Guid.TryParse(jobId, out jobSourceGuid))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GuidParsingErrorForJobSource, null);
                }

                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(Query);
                accessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                bool recordFound = false;

                using (var databaseReader = accessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        recordFound = true;

                        if (!databaseReader.IsDBNull(0))
                        {
                            jobSource = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // A row whose JOB_SOURCE is NULL is treated as a locally originated
                            // job.
                            jobSource = Strings.GetString(StringName.Local);
                        }
                    }
                }

                // The archive lookup happens only when the main JOB table had no row for this id.
                if (!recordFound)
                {
                    var accessorFinished = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Default);
                    const string QueryFinished = "SELECT JOB_SOURCE FROM FINISHED_JOB WHERE JOB_ID = @JobId";
                    databaseCommand = accessorFinished.GetSqlStringCommand(QueryFinished);
                    accessorFinished.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                    using (var databaseReaderFinished = accessorFinished.ExecuteReader(databaseCommand))
                    {
                        while (databaseReaderFinished.Read())
                        {
                            recordFound = true;

                            if (!databaseReaderFinished.IsDBNull(0))
                            {
                                jobSource = Convert.ToString(databaseReaderFinished.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Same NULL-to-local mapping as for live rows, so callers see one
                                // value for jobs with no recorded source in either database.
                                jobSource = Strings.GetString(StringName.Local);
                            }
                        }
                    }

                    if (!recordFound)
                    {
                        // No row in either database, so the job is reported as not found.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ValidationJobNotFound, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return jobSource;
        }
    }
}
