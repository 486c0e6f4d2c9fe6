/*
 * Private helpers of the job repository that read job data from the main database and, for some
 * lookups, the archive database. Each query opens its own DatabaseAccessor on
 * MainDBConnectionString or ArchiveDBConnectionString. Job and process ids are bound as binary
 * parameters converted from their string form by BinaryConverter, and results are read back by
 * column position, so the column order in each SQL string must match the index reads that follow
 * it. Single-job lookups for the summary and the type try the live JOB table and then FINISHED_JOB
 * in the archive. Missing rows raise user exceptions through ExceptionHandler, and in three
 * methods a DbException is rethrown as a JobSQLError system exception.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Sections;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Private Methods
        /// <summary>
        /// Returns a JobSummary for the job, or for one of its embedded processes when
        /// jobIdentity.EmbeddedProcessCount is non-zero, and reads the live database first. Only a
        /// lookup with no embedded process falls back to the archive FINISHED_JOB table. An
        /// embedded lookup that finds nothing goes straight to the JobIdNotFound user exception.
        /// </summary>
        private JobSummary ReadProcessIDVersionAndArchiveFlag(JobIdentity jobIdentity)
        {
            JobSummary job = null;
            string sqlStatment = string.Empty;
            // Records a hit in the live read, so that the archive query runs only after a miss.
            bool JobFound = false;

            try
            {
                //validate and check for null arguments and throw exception 
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);


                // PROCESS_ID and VERSION are selected twice so that indexes 0 to 3 line up with
                // the embedded query below. For a top-level job, the process and the parent
                // process therefore get the same id and version.
                sqlStatment = "SELECT PROCESS_ID , VERSION," +
                "PROCESS_ID , VERSION," +
                "ARCHIVE_FINISHED_JOB, ASSOCIATED_CASE_ID," +
                "JOB_STATUS, PROCESS_NAME FROM JOB" +
                "  WHERE JOB_ID = @jobId";

                // Now check if the embedded job was provided
                //
                if (jobIdentity.EmbeddedProcessCount != 0)
                {
                    // In this query, columns 0 and 1 come from the embedded process row and
                    // columns 2 and 3 from its owning job. So ProcessId and ProcessVersion
                    // describe the embedded process, while ParentProcessId and
                    // ParentProcessVersion describe the job's own process. SUB_JOB_ID and TYPE
                    // appear only here, at indexes 8 and 9.
                    sqlStatment = @"SELECT EMBEDDED_PROCESS.PROCESS_ID ,
            EMBEDDED_PROCESS.VERSION, JOB.PROCESS_ID ,
            JOB.VERSION, JOB.ARCHIVE_FINISHED_JOB, JOB.ASSOCIATED_CASE_ID,
            JOB.JOB_STATUS, EMBEDDED_PROCESS.PROCESS_NAME, EMBEDDED_PROCESS.SUB_JOB_ID, JOB.TYPE FROM
            EMBEDDED_PROCESS INNER JOIN JOB ON EMBEDDED_PROCESS.JOB_ID = JOB.JOB_ID WHERE EMBEDDED_PROCESS.JOB_ID = @jobId
            AND EMBEDDED_PROCESS.EMBEDDED_PROCESS_COUNT = @embeddedProcessCount";
                }

                //create instance of database accessor object 
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                //Create sqlCommand object
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlStatment);

                //Add IN parameters 
                db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                // The second parameter is bound only when the embedded query, which references
                // @embeddedProcessCount, is in use.
                if (jobIdentity.EmbeddedProcessCount != 0)
                {
                    // Convert.ToInt16 throws OverflowException for a count outside the short
                    // range, for example 40000. That exception is not a DbException, so the catch
                    // below does not translate it.
                    db.AddInParameter(dbCommand, "@embeddedProcessCount", DbType.Int16, Convert.ToInt16(jobIdentity.EmbeddedProcessCount));
                }

                // Execute the dataReader object
                using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
                {
                    //move the cursor to the next row
                    if (dataReader.Read())
                    {
                        // Only the first row is read, and any later rows are ignored.
                        job = new JobSummary();
                        //assigning process Id
                        job.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        job.ProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        job.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        job.ParentProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // ArchiveFinishedJob is filled only on this live path; the archive query
                        // below has no such column, so an archived job keeps the default.
                        job.ArchiveFinishedJob = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        job.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        job.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        job.ProcessName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // Indexes 8 and 9 exist only in the embedded query, so the count test must
                        // come before the reads. A NULL SUB_JOB_ID also skips the job type, which
                        // leaves both SubJobId and JobType at their defaults.
                        if (jobIdentity.EmbeddedProcessCount != 0 && !dataReader.IsDBNull(8))
                        {
                            job.SubJobId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                            job.JobType = (JobType)Convert.ToInt16(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        }
                        JobFound = true;
                    }
                }

                //Check if Job is not found in live database and no embedded process was given then we need to check in archive database
                if (!JobFound && jobIdentity.EmbeddedProcessCount == 0)
                {
                    // Create a new database object with archive connection string
                    db = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);

                    // This query has no ARCHIVE_FINISHED_JOB or PROCESS_NAME column, so the
                    // indexes shift. ASSOCIATED_CASE_ID is index 4 and JOB_STATUS is index 5 here,
                    // instead of 5 and 6 in the live query.
                    sqlStatment = "SELECT PROCESS_ID , VERSION," +
                    "PROCESS_ID , VERSION," +
                    " ASSOCIATED_CASE_ID," +
                    "JOB_STATUS FROM  FINISHED_JOB" +
                    "  WHERE JOB_ID = @jobId";

                    dbCommand = db.GetSqlStringCommand(sqlStatment);

                    //Add IN parameters 
                    db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));


                    // Execute the dataReader object
                    using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
                    {
                        if (dataReader.Read())
                        {
                            job = new JobSummary();
                            // Columns 0/1 and 2/3 hold the same values, so reading parent first
                            // and process second gives the same result as the live branch.
                            job.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            job.ParentProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            job.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                            job.ProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            job.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                            job.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                    }
                }

                //Check if the job is found, if not then throw the exception
                if (job == null)
                {
                    // Reached when neither database returned a row, or when an embedded lookup
                    // missed in the live database and so skipped the archive.
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobIdNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated here; other exception types leave the method
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.JobSQLError, dbException);
            }
            return job;
        }
        /// <summary>
        /// Returns the job's TYPE as a short, searching the databases chosen by
        /// databaseConnectionType. Live searches JOB only and throws JobNotFoundInLiveDatabase on a
        /// miss. Archive searches FINISHED_JOB only. LiveAndArchive tries JOB and then
        /// FINISHED_JOB, and throws JobNotFoundInArchiveDatabase only if both miss.
        /// </summary>
        private short GetJobType(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType)
        {
            // The result stays -1 only when databaseConnectionType matches none of the three
            // handled values, because every handled path either assigns a type or throws.
            short type = -1;

            try
            {
                //validate and check for null arguments and throw exception 
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                bool jobFound = false;

                //create instance of database accessor object 
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // With LiveAndArchive, a live miss does not throw; it falls through with jobFound
                // still false.
                if (databaseConnectionType == DatabaseConnectionType.Live || databaseConnectionType == DatabaseConnectionType.LiveAndArchive)
                {
                    //create sql command to fetch the status.
                    string sqlStatment = "SELECT TYPE FROM JOB WHERE JOB_ID = @jobId";

                    //Create sqlCommand object
                    DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlStatment);

                    //Add IN parameters 
                    db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                    // Execute the dataReader object
                    using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
                    {
                        //move the cursor to the next row
                        if (dataReader.Read())
                        {
                            type = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            jobFound = true;
                        }
                        else if (databaseConnectionType == DatabaseConnectionType.Live)
                        {
                            //job Id not found in live database, Throw job Id Not Found Exception
                            throw ExceptionHandler.CreateUserException(ErrorCode.JobNotFoundInLiveDatabase, null);
                        }
                    }
                }

                if (databaseConnectionType == DatabaseConnectionType.Archive || databaseConnectionType == DatabaseConnectionType.LiveAndArchive)
                {
                    // Stops a second query when the LiveAndArchive live search already succeeded.
                    // For Archive, jobFound is always false here.
                    if (!jobFound)
                    {
                        //Job is not found in Live database and hence search in Archive database
                        //create instance of archive database accessor object 
                        db = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);

                        //create sql command to fetch the status.
                        string sqlStatment = "SELECT TYPE FROM FINISHED_JOB WHERE JOB_ID = @jobId";

                        //Create sqlCommand object
                        DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlStatment);

                        //Add IN parameters 
                        db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                        // Execute the dataReader object
                        using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
                        {
                            //move the cursor to the next row
                            if (dataReader.Read())
                            {
                                type = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Job is not found in Archive Database
                                throw ExceptionHandler.CreateUserException(ErrorCode.JobNotFoundInArchiveDatabase, null);
                            }
                        }
                    }
                }

            }
            catch (DbException dbException)
            {
                // Any DbException from either query becomes a JobSQLError system exception; the
                // not-found user exceptions pass through as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.JobSQLError, dbException);
            }
            return type;
        }

        /// <summary>
        /// When the job runs an older process version than the latest released one, returns the
        /// case fragment version recorded for the job's case definition version and also writes it
        /// into caseFragment.Version. Returns -1 and leaves caseFragment untouched when the job's
        /// process can't be read, or when the job is already on the latest released version or
        /// newer. For example, a job on 2.0 with 3.0 released looks up definition version 2.0,
        /// while a job on 3.0 returns -1.
        /// </summary>
        private double GetVersionForCaseFragment(JobIdentity jobIdentity, ProcessIdentity caseFragment)
        {
            double caseVersionId = -1;
            try
            {
                ProcessIdentity process = ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Live);
                if (process != null && !string.IsNullOrEmpty(process.Id))
                {
                    DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    // The latest Released map version of the job's own process is the baseline,
                    // and only a strictly lower job version triggers the lookup.
                    double latestVersion = processCommonRepository.GetLatestMapVersion(process, ProcessStatusType.Released, false).LatestVersion;
                    if (process.Version < latestVersion)
                    {
                        string sqlStatment = @"SELECT CASE_FRAG_VERSION FROM CASE_DEF_COMP_RUNTIME WHERE CASE_DEF_PROCESS_ID = @caseDefinitionId
				 AND CASE_DEF_VERSION = @caseDefinitionVersion AND CASE_FRAG_PROCESS_ID = @caseFragmentId";

                        DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlStatment);
                        //Add IN parameters 
                        db.AddInParameter(dbCommand, "@caseDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                        // The double version is passed as a Decimal parameter, for example 2.0
                        // becomes 2.0m, for the comparison with CASE_DEF_VERSION.
                        db.AddInParameter(dbCommand, "@caseDefinitionVersion", System.Data.DbType.Decimal, Convert.ToDecimal(process.Version, CultureInfo.InvariantCulture));
                        db.AddInParameter(dbCommand, "@caseFragmentId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseFragment.Id));

                        // Execute the dataReader object
                        using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
                        {
                            if (dataReader.Read())
                            {
                                // The caller's caseFragment object is updated as well as the
                                // return value.
                                caseFragment.Version = Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                                caseVersionId = caseFragment.Version;
                            }
                            else
                            {
                                // An older job version with no matching runtime row is an error,
                                // not a -1 result.
                                throw ExceptionHandler.CreateUserException(ErrorCode.NoVersionForCaseFragment, null);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.JobSQLError, dbEx);
            }
            return caseVersionId;

        }

        /// <summary>
        /// Returns a job's milestones ordered by MILESTONE. They come from JOB_MILESTONES in the
        /// main database, or from FINISHED_JOB_MILESTONES in the archive when useLiveDB is false.
        /// When checkForViewAccess is set, GetJobViewAccess runs first with the job id and the
        /// caller's resource id, before any milestone query. Unlike the methods above, this method
        /// does not wrap DbException, so it reaches the caller unchanged. No rows gives an empty
        /// collection.
        /// </summary>
        private JobMilestoneCollection InternalExtractMilestones(string jobId, bool useLiveDB, string callerResId, bool checkForViewAccess)
        {
            DatabaseAccessor db;
            string tableName = string.Empty;
            JobMilestoneCollection milestones = new JobMilestoneCollection();

            // Check the user permission
            tableName = "JOB_MILESTONES";
            if (checkForViewAccess)
            {
                JobFilter jobFilter = new JobFilter();
                jobFilter.Id = jobId;
                ResourceIdentity resource = new ResourceIdentity();
                resource.Id = callerResId;

                GetJobViewAccess(jobFilter, resource, false);
            }

            // The main accessor is the default; it is replaced together with the table name, so
            // the table and the database always change as a pair.
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

            if (!useLiveDB)
            {
                tableName = "FINISHED_JOB_MILESTONES";
                db = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
            }

            // Only the two fixed table names set above can reach the {0} placeholder, and the job
            // id is still a bound parameter.
            var builder = @"SELECT MILESTONE, TARGET_FINISH_TIME, ACTUAL_DATE_TIME FROM {0} WHERE
			JOB_ID = @JobId ORDER BY MILESTONE";
            builder = string.Format(CultureInfo.InvariantCulture, builder, tableName);

            DatabaseCommand dbCommand = db.GetSqlStringCommand(builder.ToString());

            //Add IN parameters 
            db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    JobMilestone jobMilestone = new JobMilestone();
                    // The name is trimmed, and DisplayName gets the same trimmed text.
                    jobMilestone.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    jobMilestone.DisplayName = jobMilestone.Name.Trim();
                    // TARGET_FINISH_TIME is converted without a NULL check. ACTUAL_DATE_TIME keeps
                    // its default when the column is NULL.
                    jobMilestone.TargetFinishTime = Convert.ToDateTime(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    if (!dataReader.IsDBNull(2))
                    {
                        jobMilestone.ActualDate = Convert.ToDateTime(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    milestones.Add(jobMilestone);
                }
            }
            return milestones;
        }

        /// <summary>
        /// Returns true only when role.Id parses as a Guid, such as a hyphenated 36-character GUID
        /// string. Any other string, including a null id, gives false, since Guid.TryParse reports
        /// failure instead of throwing.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private bool IsRoleIdBinary(RoleIdentity role)
        {
            try
            {
                if (Guid.TryParse(role.Id, out _))
                {
                    return true;
                }
            }
            // catching general exceptions as it is highly possible that guid might fail
            catch
            {
                // A null role makes role.Id throw NullReferenceException, and this catch turns
                // that into false instead of letting it propagate.
                return false;
            }

            return false;
        }

        /// <summary>
        /// Reads the live JOB row for jobId, with the creator's RESOURCE_NAME taken through a left
        /// join on AW_RESOURCE. Returns null when no row matches. There is no archive fallback and
        /// no DbException translation here.
        /// </summary>
        private Job ReadJobAndArchiveFlag(string jobId)
        {
            Job job = null;
            string sqlStatment = string.Empty;
            sqlStatment = @"SELECT JOB.START_TIME, JOB.FINISH_TIME,JOB.JOB_STATUS,JOB.VERSION,JOB.CREATOR,JOB.PROCESS_ID,
									JOB.PROCESS_NAME,JOB.JOB_ID,AW_RESOURCE.RESOURCE_NAME,JOB.ORIGIN_SERVER_ID,JOB.COST_OVERRUN,
									JOB.DURATION_OVERRUN,JOB.EMBEDDED_PROCESS_COUNT,JOB.ARCHIVE_FINISHED_JOB,JOB.RAISED_BY,
								    JOB.EXCEPTION_CODE,JOB.OWNER_PROCESS_ID, JOB.ASSOCIATED_CASE_ID,JOB.PROCESS_NAME 
									FROM 	JOB LEFT OUTER JOIN BUSINESS_PROCESS ON
									(JOB.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID) AND (JOB.VERSION = BUSINESS_PROCESS.VERSION) 
									LEFT OUTER JOIN AW_RESOURCE ON JOB.CREATOR = AW_RESOURCE.RESOURCE_ID WHERE       
									JOB.JOB_ID = @JobId";

            //create instance of database accessor object 
            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            //Create sqlCommand object
            DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlStatment.ToString());

            //Add IN parameters 
            db.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            // Execute the dataReader object

            using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
            {
                //move the cursor to the next row
                while (dataReader.Read())
                {
                    // Each row replaces job, so if several rows come back, the last one is
                    // returned.
                    job = new Job();
                    //assigning start time here
                    if (!dataReader.IsDBNull(0))
                    {
                        job.StartTime = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }

                    // assigning finish time here
                    if (!dataReader.IsDBNull(1))
                    {
                        job.FinishTime = Convert.ToDateTime(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }

                    job.Status = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    job.ProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    job.Creator = new ResourceIdentity();
                    // CREATOR is converted with Convert.ToString, not with BinaryConverter like
                    // the other id columns.
                    job.Creator.Id = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    job.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                    job.ProcessName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    job.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
                    job.ResourceName = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    job.OriginServerId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                    job.CostOver = Convert.ToInt16(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    job.DurationOverrun = Convert.ToInt16(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                    job.EmbeddedProcessCount = Convert.ToInt16(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                    job.ArchiveFinishedJob = Convert.ToInt16(dataReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                    job.RaisedBy = (JobRaisedBy)Convert.ToInt16(dataReader.GetColumnValue(14), CultureInfo.InvariantCulture);
                    job.ExceptionCode = Convert.ToString(dataReader.GetColumnValue(15), CultureInfo.InvariantCulture);
                    if (!dataReader.IsDBNull(16))
                    {
                        job.OwnerProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(16));
                    }
                    // ASSOCIATED_CASE_ID is copied into job.AssociatedCaseJob only when it is
                    // present; a NULL leaves it unset.
                    if (!dataReader.IsDBNull(17))
                    {
                        job.AssociatedCaseJob.CaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(17));
                    }

                    // PROCESS_NAME is selected at both index 6 and index 18, and this read
                    // overwrites the earlier one from the same column.
                    job.ProcessName = Convert.ToString(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                }
            }
            return job;
        }

        /// <summary>
        /// Returns every embedded process below parentEmbeddedProcessCount in the job, at all
        /// depths, as one flat collection read from the main database. The recursive CTE starts
        /// with rows whose PARENT_IDENTIFIER equals the given count. It then keeps adding rows
        /// whose PARENT_IDENTIFIER equals an EMBEDDED_PROCESS_COUNT it has already found. For
        /// example, parent 0 with children 1 and 2, and child 3 under 1, returns 1, 2 and 3. There
        /// is no ORDER BY, so the row order is not fixed.
        /// </summary>
        private EmbeddedProcessCollection InternalGetEmbeddedProcesses(
            string jobId, int parentEmbeddedProcessCount)
        {
            // A null or empty job id is rejected before any database work.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", jobId);
            //create instance of database accessor object 
            var db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            // this query will traverse all levels of embedded processes  
            var sqlStatment = @"WITH EPC(EMBEDDED_PROCESS_COUNT,	NODE_ID,	PROCESS_ID,	VERSION, STATUS, SUB_JOB_ID,SUB_JOB_RESOURCE_ID, PROCESS_NAME, SKIN_ID ) AS 
                   (SELECT EMBEDDED_PROCESS_COUNT,	NODE_ID,	PROCESS_ID,	VERSION, STATUS, SUB_JOB_ID,SUB_JOB_RESOURCE_ID, PROCESS_NAME, SKIN_ID 
							FROM EMBEDDED_PROCESS WITH (NOLOCK) WHERE JOB_ID =@JobId AND PARENT_IDENTIFIER = @ParentIdentifier
                   UNION ALL SELECT E1.EMBEDDED_PROCESS_COUNT,	E1.NODE_ID,	E1.PROCESS_ID,	E1.VERSION, E1.STATUS, E1.SUB_JOB_ID,E1.SUB_JOB_RESOURCE_ID, E1.PROCESS_NAME, E1.SKIN_ID 
						FROM EMBEDDED_PROCESS E1 WITH(NOLOCK) INNER JOIN EPC E2 ON E1.PARENT_IDENTIFIER = E2.EMBEDDED_PROCESS_COUNT AND E1.JOB_ID = @JobId ) SELECT * FROM EPC;";
            // WITH (NOLOCK) reads without shared locks, so rows from uncommitted changes can
            // appear. SQL Server limits recursion to 100 levels by default, so a deeper chain of
            // embedded processes ends the query with an error.
            DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlStatment.ToString());
            db.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            db.AddInParameter(dbCommand, "@ParentIdentifier", System.Data.DbType.Int16, (int)parentEmbeddedProcessCount);

            var embeddedProcessCollection = new EmbeddedProcessCollection();
            using (DatabaseReader dataReader = db.ExecuteReader(dbCommand))
            {
                //move the cursor to the next row
                while (dataReader.Read())
                {
                    var embeddedProcess = new EmbeddedProcess();
                    embeddedProcess.EmbeddedProcessCount = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // The CTE does not select JOB_ID; it is copied from the argument, because the
                    // recursive part keeps E1.JOB_ID equal to @JobId.
                    embeddedProcess.JobId = jobId;
                    embeddedProcess.NodeId = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    embeddedProcess.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                    embeddedProcess.ProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    embeddedProcess.Status = (EmbeddedProcessStatus)Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    // SUB_JOB_ID, SUB_JOB_RESOURCE_ID and SKIN_ID may be NULL and are left unset
                    // then. The other columns are read without NULL checks.
                    if (!dataReader.IsDBNull(5))
                    {
                        embeddedProcess.SubJobId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                    }

                    if (!dataReader.IsDBNull(6))
                    {
                        embeddedProcess.SubJobResourceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                    }

                    embeddedProcess.ProcessName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    if (!dataReader.IsDBNull(8))
                    {
                        embeddedProcess.SkinId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                    }

                    embeddedProcessCollection.Add(embeddedProcess);
                }
            }
            return embeddedProcessCollection;
        }
        #endregion
    }
}
