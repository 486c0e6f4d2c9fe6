/*
 * Reads job rows, job events, job notes, job status and sub-job history from the main and archive
 * databases for the job repository. Each method that queries builds its own DatabaseAccessor and
 * runs parameterized SQL, with string ids turned into binary by BinaryConverter, and maps reader
 * columns by position into model objects. InternalGetEvents chooses between the live JOB_EVENT
 * table in the main database and FINISHED_JOB_EVENT in the archive database, either from the
 * filter or from whether the job still has a row in JOB, and then delegates to LiveJobEvents or
 * FinishedJobEvents. Most database read failures are rethrown as system exceptions carrying
 * AWE_DATABASE_READ_FAILED.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Integration.Model;
using DalsaTix.Integration.Common;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This is data access layer for handling the process specific request for database
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Private Methods
        /// <summary>
        /// This method reads job and sever detail from the database
        /// </summary>
        /// <param name="jobProperties">JobProperties instance containing the retrive agument</param>
        /// <param name="readSubJobs">flag indicating to read the sub jobs of the root job</param>
        /// <returns>Filter job collection containing job and server</returns>
        private JobCollection ReadJobAndServerName(JobProperties jobProperties, bool readSubJobs)
        {
            // The check sits before the try block, so a null argument fails with the validator's
            // own exception rather than being wrapped as a database read failure.
            ArgumentValidator.ValidateForNotNull("jobProperties", jobProperties);

            JobCollection jobCollection = new JobCollection();
            try
            {
                // Each call opens a fresh accessor on the main database connection string; no
                // accessor is shared between methods.
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

				StringBuilder sqlSelect = new StringBuilder();
				// The order of the select list fixes the reader indexes used below. For example,
				// JOB_ID is the eleventh column, so it is read at index 10, and inserting a column
				// shifts every later index. The {oj ...} escape wraps left outer joins that keep a
				// job row even when it has no matching process, creator resource, server or state
				// row, which is why some of those joined columns are null-checked before use.
				sqlSelect.Append(@"SELECT JOB.EMBEDDED_PROCESS_COUNT, 
										JOB.START_TIME, JOB.CREATION_TIME, JOB.FINISH_TIME, JOB.EXPECTED_FINISH_TIME, 
										JOB.JOB_STATUS, JOB.VERSION, JOB.CREATOR, JOB.PROCESS_ID, JOB.PROCESS_NAME,          
										JOB.JOB_ID, AW_RESOURCE.RESOURCE_NAME, ORIGIN_SERVER_ID, SERVER_NAME,
										COST_OVERRUN , DURATION_OVERRUN, JOB.RAISED_BY, JOB.EXCEPTION_CODE,
										JOB.OWNER_PROCESS_ID, JOB.PRIORITY, JOB.JOB_OWNER_ID,JOB.STATE,
										BUSINESS_PROCESS_STATE.STATE_PERCENT, BUSINESS_PROCESS.PROCESS_TYPE,
										JOB.ASSOCIATED_CASE_ID, JOB.BUDGET, JOB.HOLD_TIME,JOB.ACTIVATION_TIME,
										JOB.REASON_FOR_HOLD,JOB.WORK_QUEUE_DEFINITION_ID, JOB.SPEND_SO_FAR, JOB.TYPE,JOB.CUST_DATA, BUSINESS_PROCESS.CATEGORY_ID, 
										JOB.LAST_MODIFIED_DATE, 
										JOB.EXPECTED_COST, JOB.EXPECTED_DURATION_IN_SECONDS, 
										JOB.SKIN_ID, JOB.ASSESSED_FOR_SAMPLING, JOB.ASSESSED_FOR_CHECKING, 
										JOB.SELECTED_FOR_SAMPLING, 
										JOB.SELECTED_FOR_CHECKING, 
										JOB.SCORE,JOB.SLA_STATUS2_DATE,JOB.SLA_STATUS3_DATE,JOB.SLA_STATUS4_DATE,JOB.SLA_STATUS5_DATE,
                                        JOB.LANGUAGE, JOB.MACHINE_ID
										FROM 
										{oj JOB 
										LEFT OUTER JOIN 
										BUSINESS_PROCESS 
										ON (JOB.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID)
										AND (JOB.VERSION = BUSINESS_PROCESS.VERSION)
										LEFT OUTER 
										JOIN 
										AW_RESOURCE 
										ON 
										JOB.CREATOR = AW_RESOURCE.RESOURCE_ID
										LEFT OUTER
										JOIN 
										KNOWN_SERVERS
										ON 
										ORIGIN_SERVER_ID = KNOWN_SERVERS.SERVER_ID 
										LEFT OUTER JOIN 
										BUSINESS_PROCESS_STATE 
										ON 
										(JOB.PROCESS_ID = BUSINESS_PROCESS_STATE.PROCESS_ID)
                                        AND (JOB.VERSION = BUSINESS_PROCESS_STATE.VERSION) AND (JOB.STATE = BUSINESS_PROCESS_STATE.STATE) }");

                // With readSubJobs the filter switches from the single requested job to every job
                // whose ROOT_JOB_ID is the given id and whose TYPE equals JobType.Job. Both forms
                // bind the same @JobId value.
                if (readSubJobs)
                {
					sqlSelect.Append("WHERE JOB.ROOT_JOB_ID = @JobId AND JOB.TYPE = @JobType");
                }
                else
                {
					sqlSelect.Append(" WHERE JOB.JOB_ID = @JobId");
                }

                DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlSelect.ToString());
                // The id string is converted to binary because the JOB id columns are compared as
                // binary values.
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobProperties.JobIdentity.Id));
                db.AddInParameter(dbCommand, "@JobType", DbType.Int16, JobType.Job);
                using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
                {
                    // Each row becomes one Job. A query with no rows leaves the collection empty
                    // rather than raising an error.
                    while (dbReader.Read())
                    {
                        Job job = new Job();

                        // Columns converted here without an IsDBNull guard are expected to be
                        // present on every row. The guarded columns below may be null, and when
                        // they are, those properties keep whatever the new Job already holds.
                        job.EmbeddedProcessCount = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        job.StartTime = Convert.ToDateTime(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        job.CreationTime = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        job.FinishTime = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        job.ExpFinishTime = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The stored Int16 is cast straight to the enum. A C# enum cast does not
                        // check that the number is a defined member, so unknown codes pass through
                        // unchanged.
                        job.Status = (JobStatus)Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // VERSION is read as a double, the same column the query joins to
                        // BUSINESS_PROCESS and BUSINESS_PROCESS_STATE.
                        job.ProcessVersion = Convert.ToDouble(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        job.Creator = new ResourceIdentity();
                        job.Creator.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        job.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(8));
                        job.ProcessName = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        job.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(10));
                        job.ResourceName = Convert.ToString(dbReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        job.OriginServerId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(12));
                        job.CostOver = Convert.ToInt16(dbReader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        job.DurationOverrun = Convert.ToInt16(dbReader.GetColumnValue(15), CultureInfo.InvariantCulture);
                        job.RaisedBy = (JobRaisedBy)Convert.ToInt16(dbReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                        job.ExceptionCode = Convert.ToString(dbReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(18))
                        {
                            job.OwnerProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(18));
                        }
                        job.Priority = Convert.ToInt16(dbReader.GetColumnValue(19), CultureInfo.InvariantCulture);
                        // Trim strips surrounding whitespace from the stored state text before it
                        // is kept on the job.
                        job.State = Convert.ToString(dbReader.GetColumnValue(21), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(22))
                        {
                            job.StatePercent = Convert.ToInt16(dbReader.GetColumnValue(22), CultureInfo.InvariantCulture);
                        }
                        job.ProcessType = (ProcessType)Convert.ToInt16(dbReader.GetColumnValue(23), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(24))
                        {
                            job.AssociatedCaseJob.CaseId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(24));
                        }
                        job.Budget = Convert.ToDecimal(dbReader.GetColumnValue(25), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(26))
                        {
                            job.HoldTime = Convert.ToDateTime(dbReader.GetColumnValue(26), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(27))
                        {
                            job.ActivationTime = Convert.ToDateTime(dbReader.GetColumnValue(27), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(28))
                        {
                            job.ReasonForHold = Convert.ToString(dbReader.GetColumnValue(28), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(29))
                        {
                            job.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(29));
                        }
                        job.Spend = Convert.ToDecimal(dbReader.GetColumnValue(30), CultureInfo.InvariantCulture);
                        job.JobType = (JobType)Convert.ToInt16(dbReader.GetColumnValue(31), CultureInfo.InvariantCulture);
                        job.CustomData = Convert.ToString(dbReader.GetColumnValue(32), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(33))
                        {
                            job.CategoryId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(33));
                        }
                        if (!dbReader.IsDBNull(34))
                        {
                            job.LastModifiedTime = Convert.ToDateTime(dbReader.GetColumnValue(34), CultureInfo.InvariantCulture);
                        }
                        job.ActualCost = Convert.ToDecimal(dbReader.GetColumnValue(35), CultureInfo.InvariantCulture);
                        job.ActualDurationInSeconds = Convert.ToInt32(dbReader.GetColumnValue(36), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(37))
                        {
                            job.SkinId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(37));
                        }
                        job.AssessedForSampling = Convert.ToBoolean(dbReader.GetColumnValue(38), CultureInfo.InvariantCulture);
                        job.AssessedForChecking = Convert.ToBoolean(dbReader.GetColumnValue(39), CultureInfo.InvariantCulture);
                        job.SelectedForSampling = Convert.ToBoolean(dbReader.GetColumnValue(40), CultureInfo.InvariantCulture);
                        job.SelectedForChecking = Convert.ToBoolean(dbReader.GetColumnValue(41), CultureInfo.InvariantCulture);
                        // RootJobId comes from the requested id, not from the row. For sub-jobs
                        // this is the root they were selected by, and in single-job mode the job
                        // is recorded as its own root.
                        job.RootJobId = jobProperties.JobIdentity.Id;
                        if (!dbReader.IsDBNull(42))
                        {
                            job.Score = Convert.ToInt32(dbReader.GetColumnValue(42), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(43))
                        {
                            job.SlaStatus2Date = Convert.ToDateTime(dbReader.GetColumnValue(43), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(44))
                        {
                            job.SlaStatus3Date = Convert.ToDateTime(dbReader.GetColumnValue(44), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(45))
                        {
                            job.SlaStatus4Date = Convert.ToDateTime(dbReader.GetColumnValue(45), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(46))
                        {
                            job.SlaStatus5Date = Convert.ToDateTime(dbReader.GetColumnValue(46), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(47))
                        {
                            job.Language = Convert.ToString(dbReader.GetColumnValue(47), CultureInfo.InvariantCulture);
                        }
                        job.MachineId = Convert.ToInt16(dbReader.GetColumnValue(48), CultureInfo.InvariantCulture);

                        jobCollection.Add(job);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here. Conversion errors from the column reads above,
                // such as invalid casts, reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.AWE_DATABASE_READ_FAILED, ex);
            }

            // In single-job mode the collection holds at most the rows matching that JOB_ID,
            // normally one.
            return jobCollection;
        }

        /// <summary>
        /// This method reads job's events from the database
        /// </summary>
        /// <param name="jobFilter">JobFilter instance containing the events filter</param>
        /// <param name="jobIdentity">JobIdentity instance which contains the unique job Id</param>
        /// <param name="resourceIdentity">ResourceIdentity instance</param>
        /// <param name="checkForJobViewAccess">flag indicating job view access</param>
        /// <param name="useFilterLiveJob">flag indicating to use the database as set in JobFilter</param>
        /// <returns>JobEventCollection representing the job events from database</returns>
        private JobEventCollection InternalGetEvents(JobFilter jobFilter, JobIdentity jobIdentity, ResourceIdentity resourceIdentity, bool checkForJobViewAccess, bool useFilterLiveJob)
        {

            JobEventCollection jobEventCollection = new JobEventCollection();

            if (checkForJobViewAccess)
            {
                // The view-access check runs before any event is read, and the false argument is
                // passed through unchanged.
                GetJobViewAccess(jobFilter, resourceIdentity, false);
            }

            // The default is the archive. Only a filter setting or a found JOB row switches the
            // read to the live table.
            bool useLiveDBEvent = false;
            if (useFilterLiveJob)
            {
                // When the caller asks for it, the filter's UseLiveDB alone decides, and no
                // database lookup is made. jobFilter is dereferenced here only in this case or
                // when the access check is requested.
                useLiveDBEvent = jobFilter.UseLiveDB;
            }
            else
            {
                // Only the existence of a JOB row matters, and the selected JOB_STATUS value is
                // never read. A job still present in the main JOB table is treated as live. A job
                // with no row there, for example one already moved out on completion, is read from
                // the archive.
                const string sqlCommand = @"SELECT JOB_STATUS FROM JOB WHERE JOB_ID = @jobId";

                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlCommand);
                db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                // This lookup is not inside a try block, so a DbException from it reaches the
                // caller unwrapped, unlike the reads in LiveJobEvents and FinishedJobEvents.
                using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        useLiveDBEvent = true;
                    }
                }
            }

            if (useLiveDBEvent) //get live events
            {
                // LiveJobEvents fills only event, source and raised time for each event.
                jobEventCollection = LiveJobEvents(jobIdentity);
            }
            else //get archived events
            {
                // FinishedJobEvents also fills the job identity and unique id from the archive
                // rows.
                jobEventCollection = FinishedJobEvents(jobIdentity);
            }

            return jobEventCollection;
        }

        /// <summary>
        /// This method reads job's notes from the database
        /// </summary>
        /// <param name="jobFilter">JobFilter instance containing the notes filter</param>
        /// <param name="jobIdentity">JobIdentity instance which contains the unique job Id</param>
        /// <param name="resourceIdentity">ResourceIdentity instance</param>
        /// <param name="checkForJobViewAccess">flag indicating job view access</param>
        /// <param name="useFilterLiveJob">flag indicating to use the database as set in JobFilter</param>
        /// <returns>JobNoteCollection representing the jobnotes from database</returns>
        private JobNoteCollection InternalGetNotes(JobFilter jobFilter, JobIdentity jobIdentity, ResourceIdentity resourceIdentity, bool checkForJobViewAccess, bool useFilterLiveJob)
        {
            // record security - does this resource have view acces to job?
            if (checkForJobViewAccess)
            {
                // The access check runs before the notes are read, so the notes query comes after
                // any outcome of that check.
                GetJobViewAccess(jobFilter, resourceIdentity, false);
            }

            JobNoteFilter jobNoteFilter = new JobNoteFilter();
            // resourceIdentity is dereferenced here whatever checkForJobViewAccess says, so it
            // must be non-null on every path.
            jobNoteFilter.ResourceId = resourceIdentity.Id;

            if (useFilterLiveJob)
            {
                // UseLiveDB is copied from the job filter only when requested. Otherwise it keeps
                // the JobNoteFilter default, and the same flag is handed to GetJobNotes.
                jobNoteFilter.UseLiveDB = jobFilter.UseLiveDB;
            }

            return GetJobNotes(jobIdentity, jobNoteFilter, useFilterLiveJob);
        }

        /// <summary>
        /// This method reads job status from the database
        /// </summary>
        /// <param name="jobId">Id of Job</param>
        /// <param name="status">Job Status</param>
        /// <returns>flag indicating the job was found</returns>
        private bool ReadStatusForJobOwner(string jobId, out JobStatus status)
        {

            // A null or empty id is rejected before any database work, outside the try block.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            bool isFound = false;

            try
            {
                // The out parameter is assigned before the query so it holds a value on every
                // normal return. Ready is only a placeholder that a found row overwrites.
                status = JobStatus.Ready;
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                const string sqlSelect = @"SELECT JOB_STATUS FROM JOB WHERE JOB_ID = @JobId";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlSelect);
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // The stored Int16 status is cast directly to JobStatus.
                        status = (JobStatus)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        isFound = true;
                    }
                    else
                    {
                        // A missing job is raised as a user exception naming the id instead of
                        // returning false. As a result, the method returns true whenever it
                        // returns at all.
                        throw ExceptionHandler.CreateUserException(ErrorCode.AWE_NO_RECORD_FOUND_IN_DATABASE, null, jobId);
                    }
                }
            }
            catch (DbException ex)
            {
                // Database errors from opening, executing or reading are rethrown as a
                // read-failure system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.AWE_DATABASE_READ_FAILED, ex);
            }

            return isFound;
        }

        #endregion Private Methods

		/// <summary>
		/// Reads the sub job's embedded process count and process from the given history table
		/// </summary>
		/// <param name="tableName">name of the history table</param>
		/// <param name="dsn">connection string of the database</param>
		/// <param name="rootJobId">Id of the root job</param>
		/// <param name="subJobId">Id of the sub job</param>
		/// <returns>SubJobInfo instance for the sub job</returns>
		private SubJobInfo InternalGetSubJobInfoFromHistory(string tableName, string dsn, string rootJobId, string subJobId)
		{
			// The table name is spliced into the SQL text with string.Format, because it cannot be
			// bound as a parameter. It is therefore limited to one identifier or schema.identifier
			// of letters, digits and underscores that does not start with a digit. "JOB_HISTORY"
			// and "dbo.JOB_HISTORY" pass, while null, "JOB HISTORY", "1JOB" or "a.b.c" throw
			// ArgumentException.
			if (tableName == null || !Regex.IsMatch(tableName, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
			{
				throw new ArgumentException("Invalid table name.", "tableName");
			}

			string sqlCmd = string.Empty;
			SubJobInfo subJobInfo = new SubJobInfo();

			// The connection string comes from the caller, so the same code reads whichever
			// database the dsn points to. DatabaseType.Main is passed in either case.
			DatabaseAccessor db = new DatabaseAccessor(dsn, DatabaseType.Main);

			// MIN skips history rows whose PERFORMED value is one of the two exception-handled
			// statuses. For example, rows with counts 4 (automatic exception handled), 2 and 3
			// give a minimum of 2.
			sqlCmd = @"SELECT MIN(EMBEDDED_PROCESS_COUNT)
						FROM {0} WHERE JOB_ID =@rootJobId AND SUB_JOB_ID = @subJobId
						AND PERFORMED <> @performed1 AND PERFORMED <> @performed2";
			sqlCmd = string.Format(CultureInfo.InvariantCulture, sqlCmd, tableName);
			DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlCmd);
			db.AddInParameter(dbCommand, "@subJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(subJobId));
			db.AddInParameter(dbCommand, "@rootJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(rootJobId));
			db.AddInParameter(dbCommand, "@performed1", DbType.Int16, Convert.ToInt16(JobHistoryStatus.AutomaticExceptionHandled, CultureInfo.InvariantCulture));
			db.AddInParameter(dbCommand, "@performed2", DbType.Int16, Convert.ToInt16(JobHistoryStatus.ManualExceptionHandled, CultureInfo.InvariantCulture));

			using (DatabaseReader reader = db.ExecuteReader(dbCommand))
			{
				// MIN over no matching rows still returns one row holding NULL. The IsDBNull
				// check, not Read, is what detects an absent sub-job, and in that case
				// EmbeddedProcessCount keeps the value the new SubJobInfo gave it.
				if (reader.Read())
				{
					if (!reader.IsDBNull(0))
					{
						subJobInfo.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}

			// Only a nonzero minimum marks the sub-job as found. A real minimum of 0 is handled
			// the same way as no rows, and the second query is skipped.
			if (subJobInfo.EmbeddedProcessCount != 0)
			{
				subJobInfo.IsFound = true;

				// The second query looks up the process id and version of the history row at that
				// minimum count. Unlike the first query, it does not exclude the exception-handled
				// statuses. If several rows match, only the first one read is used.
				sqlCmd = @"SELECT PROCESS_ID, 
						   VERSION
						   FROM {0} WHERE JOB_ID=@rootJobId AND SUB_JOB_ID = @subJobId AND
						   EMBEDDED_PROCESS_COUNT = @subJobEmbeddedProcessCount";
				sqlCmd = string.Format(CultureInfo.InvariantCulture, sqlCmd, tableName);
				// The same accessor is reused for this second command. Its parameters are bound
				// afresh, because the earlier command object is replaced.
				dbCommand = db.GetSqlStringCommand(sqlCmd);
				db.AddInParameter(dbCommand, "@rootJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(rootJobId));
				db.AddInParameter(dbCommand, "@subJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(subJobId));
				db.AddInParameter(dbCommand, "@subJobEmbeddedProcessCount", DbType.Int16, Convert.ToInt16(subJobInfo.EmbeddedProcessCount));

				using (DatabaseReader reader = db.ExecuteReader(dbCommand))
				{
					if (reader.Read())
					{
						subJobInfo.ProcessIdentity = new ProcessIdentity() { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)), Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture) };
					}
				}
			}

			// There is no try block in this method, so database exceptions from either query reach
			// the caller unwrapped.
			return subJobInfo;
		}

		#region JobEvents

		/// <summary>
		/// Get the jobevents in JOB_EVENT table
		/// </summary>
		/// <param name="jobIdentity">JobIdentity instance of the job</param>
		/// <returns>JobEventCollection for the job</returns>
		private JobEventCollection LiveJobEvents(JobIdentity jobIdentity)
		{
			// A null identity is rejected before the try block, so it is not converted into a
			// read-failure exception.
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			JobEventCollection jobEventCollection = new JobEventCollection();

			try
			{
				// Rows come back in ascending RAISED_DATETIME order, so the collection is
				// chronological for the job.
				const string sqlEvent = @"SELECT EVENT, SOURCE, RAISED_DATETIME FROM JOB_EVENT WHERE JOB_ID = @jobId ORDER BY RAISED_DATETIME";

				DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
				DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlEvent);
				db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

				using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						JobEvent jobEvent = new JobEvent();
						// Event and source text are trimmed of surrounding whitespace, while the
						// raised time is converted as stored.
						jobEvent.Event = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						jobEvent.Source = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						jobEvent.RaisedDateTime = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						jobEventCollection.Add(jobEvent);
					}
				}
			}
			catch (Exception e)
			{
				// Every exception inside the try block is wrapped as a read failure, not only
				// DbException. This includes a failed conversion or a null EVENT or SOURCE value
				// reaching Trim.
				throw ExceptionHandler.CreateSystemException(ErrorCode.AWE_DATABASE_READ_FAILED, e);
			}
			return jobEventCollection;
		}

		/// <summary>
		/// Get the jobevents in FINISHED_JOB_EVENT table of the archive database
		/// </summary>
		/// <param name="jobIdentity">JobIdentity instance of the job</param>
		/// <returns>JobEventCollection for the job</returns>
		private JobEventCollection FinishedJobEvents(JobIdentity jobIdentity)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			JobEventCollection jobEventCollection = new JobEventCollection();

			try
			{
				// Besides the fields the live query reads, this query also selects JOB_ID and
				// UNIQUE_ID so that each archived event carries its own identity.
				const string sqlEvent = @"SELECT EVENT, SOURCE, RAISED_DATETIME, JOB_ID, UNIQUE_ID FROM FINISHED_JOB_EVENT WHERE JOB_ID = @jobId ORDER BY RAISED_DATETIME";

				// The archive connection string is used here, while DatabaseType.Main is passed as
				// the database type, as in the other readers.
				DatabaseAccessor db = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.Main);
				DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlEvent);
				db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));


				using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						JobEvent jobEvent = new JobEvent();
						jobEvent.Event = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						jobEvent.Source = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						jobEvent.RaisedDateTime = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// A new JobIdentity is built for each event from the row's own JOB_ID,
						// which equals the requested id because of the WHERE clause.
						jobEvent.JobIdentity = new JobIdentity();
						jobEvent.JobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
						// UNIQUE_ID is cast to a byte array before conversion, so a null value in
						// it fails here and is wrapped by the catch below.
						jobEvent.UniqueId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
						jobEventCollection.Add(jobEvent);
					}
				}
			}
			catch (Exception e)
			{
				// As in LiveJobEvents, any exception during the archive read is rethrown as
				// AWE_DATABASE_READ_FAILED, with the original exception attached.
				throw ExceptionHandler.CreateSystemException(ErrorCode.AWE_DATABASE_READ_FAILED, e);
			}
			return jobEventCollection;
		}
		#endregion JobEvents

	}//end of class
}//end of namespace
