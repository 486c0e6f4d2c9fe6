/*
 * Reads job data back from SQL Server for jobs in the repository's finished-job archive, and reads
 * variable change history for jobs in either the archive or the main database. Each method opens
 * its own DatabaseAccessor from a connection string on the repository, runs one text query, and
 * maps each result row by column ordinal into a new model object that is added to a collection.
 * The history lookup picks its database and table from the job's status. The variable and note
 * loaders take a ready-made list of job ids, so they depend on a caller first fetching the jobs
 * (for example with the sub-job loader) and joining their ids. Database errors are wrapped as
 * SystemRepositoryError system exceptions in three of the four methods; the history lookup lets
 * them propagate unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
  #region Using Directives

  using System;
  using System.Data;
  using System.Data.Common;

  using DalsaTix.Common;
  using DalsaTix.Common.Database;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Core.Model.Activities;
  using DalsaTix.Core.Model.CaseProcesses;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Events;
  using DalsaTix.Core.Model.Forms;
  using DalsaTix.Core.Model.Interfaces.Repository;
  using DalsaTix.Core.Model.Jobs;
  using DalsaTix.Core.Model.Reports;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Variables;
  using DalsaTix.Integration.Common;
  using DalsaTix.Integration.Model;

  #endregion

  /// <summary>
  /// This repository is responsible for interacting with database and get infortmation
  /// regarding various domainobject like JobStep, Job, Categories etc.
  /// </summary>
  public partial class JobCommonRepository : BaseRepository, IJobRepository
  {
        #region Private Methods

    #region InternalGetJobVariableHistoryValues

    /// <summary>
    /// Gets variable value of job on certain submission
    /// </summary>
    /// <param name="job">job activity</param>
    /// <param name="jobStatus">job status</param>
    /// <param name="useLatestHistory">use query which will check if specified history is latest</param>
    /// <param name="setTime">datetime at which record is saved</param>
    /// <param name="setTimeInMilliSeconds">milliseconds to differentiate</param>
    /// <returns>Returns variable value at certain point in time</returns>
    private JobVariableHistoryCollection InternalGetJobVariableHistoryValues(JobActivity job, JobStatus jobStatus, bool useLatestHistory, DateTime setTime, short setTimeInMilliSeconds)
    {
        // Returned as an empty collection, not null, when no history rows match.
        JobVariableHistoryCollection variableCollection = new JobVariableHistoryCollection();

        DatabaseAccessor databaseAccessor = null;
        DatabaseCommand databaseCommand = null;

        // Only FinishedCompleted and FinishedIncomplete read the archive table; every other
        // status, including any not yet finished, reads the live JOB_VARIABLE_HISTORY table in the
        // main database.
        string tableName = string.Empty;
        if (jobStatus.Equals(JobStatus.FinishedCompleted) || jobStatus.Equals(JobStatus.FinishedIncomplete))
        {
            // The table name is substituted into the SQL text because a parameter cannot name a
            // table; only these two literals ever reach the format call.
            tableName = "FINISHED_JOB_VARIABLE_HISTORY";
            databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
        }
        else
        {
            // Same columns as the archive table, so one set of queries and one row mapping serves
            // both branches.
            tableName = "JOB_VARIABLE_HISTORY";
            databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
        }

        string query = string.Empty;

        // if true, then use special query where get the latest snapshot of variable for 
        // particular job
        if (useLatestHistory)
        {
            // Finds the most recent submission for this job, node and embedded process count: it
            // keeps rows whose SET_TIME is the latest, then among those the largest
            // SET_TIME_MILLISECS. Example: rows at (10:00:05, 200), (10:00:05, 750) and (10:00:04,
            // 900) yield only the 10:00:05/750 rows, because 10:00:05 is the latest second and 750
            // the highest millisecond within it. Several variables can share that instant, so more
            // than one row may come back.
            string queryFormat = @"SELECT J1.VAR_ID, J1.VAR_TYPE, J1.SET_TIME, J1.VAR_VALUE_BEFORE, J1.VAR_VALUE_AFTER 
								        FROM {0} AS J1 WHERE 
								        JOB_ID = @JobId
								        AND J1.NODE_ID = @NodeId
								        AND J1.EMBEDDED_PROCESS_COUNT = @Epc 
								        AND J1.SET_TIME_MILLISECS =(SELECT MAX(J2.SET_TIME_MILLISECS) 
								        FROM {0} J2 WHERE 
								        J2.JOB_ID = J1.JOB_ID AND J2.NODE_ID = J1.NODE_ID 
								        AND J2.EMBEDDED_PROCESS_COUNT = J1.EMBEDDED_PROCESS_COUNT 
								        AND J2.SET_TIME = (SELECT MAX(SET_TIME) 
								        FROM {0} J3 
								        WHERE J3.JOB_ID = J1.JOB_ID AND J3.NODE_ID = J1.NODE_ID 
								        AND J3.EMBEDDED_PROCESS_COUNT = J1.EMBEDDED_PROCESS_COUNT)) 
								        AND J1.SET_TIME = (SELECT MAX(SET_TIME) 
								        FROM {0} J4 
								        WHERE J4.JOB_ID = J1.JOB_ID  AND J4.NODE_ID = J1.NODE_ID 
								        AND J4.EMBEDDED_PROCESS_COUNT = J1.EMBEDDED_PROCESS_COUNT)";
            // InvariantCulture only affects formatting of the arguments; here the argument is a
            // table name, so the query text is unchanged by culture.
            query = String.Format(System.Globalization.CultureInfo.InvariantCulture, queryFormat, tableName);

            // In this branch setTime and setTimeInMilliSeconds are not used; the subqueries decide
            // the instant.
            databaseCommand = databaseAccessor.GetSqlStringCommand(query);

            // Job ids travel as strings in the model but are stored as binary, so they are
            // converted to bytes before binding.
            databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.JobId));
            databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, job.NodeId);
            databaseAccessor.AddInParameter(databaseCommand, "@Epc", DbType.Int16, job.EmbeddedProcessCount);
        }
        else
        {
            // Exact-match lookup: both SET_TIME and SET_TIME_MILLISECS must equal the supplied
            // values, so the caller must pass the pair exactly as stored for one submission.
            query = String.Format(System.Globalization.CultureInfo.InvariantCulture, 
                "SELECT VAR_ID, VAR_TYPE, SET_TIME, VAR_VALUE_BEFORE, VAR_VALUE_AFTER FROM {0} WHERE JOB_ID = @JobId AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @Epc AND SET_TIME = @SetTime AND SET_TIME_MILLISECS = @SetTimeMilliseconds", tableName);

            databaseCommand = databaseAccessor.GetSqlStringCommand(query);

            // Parameters are bound the same way as in the latest-history branch, plus the two
            // timestamp parts.
            databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.JobId));
            databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, job.NodeId);
            databaseAccessor.AddInParameter(databaseCommand, "@Epc", DbType.Int16, job.EmbeddedProcessCount);
            // The milliseconds are bound separately because the time is matched as two columns, a
            // DateTime plus an Int16 millisecond part.
            databaseAccessor.AddInParameter(databaseCommand, "@SetTime", DbType.DateTime, setTime);
            databaseAccessor.AddInParameter(databaseCommand, "@SetTimeMilliseconds", DbType.Int16, setTimeInMilliSeconds);
        }

        // The reader is disposed when the loop ends or an exception leaves it; DbException is not
        // caught here, so callers see it unwrapped.
        using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
        {
            while (reader.Read())
            {
                // One history entry per row, that is one per variable changed at the matched
                // instant.
                JobVariableHistory history = new JobVariableHistory();
                //setting variableidentity
                history.VariableIdentity = new VariableIdentity();
                // Columns are read by position, so these ordinals must follow the SELECT list
                // order: VAR_ID, VAR_TYPE, SET_TIME, VAR_VALUE_BEFORE, VAR_VALUE_AFTER.
                history.VariableIdentity.Id = Convert.ToString(reader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                history.VariableType = Convert.ToInt16(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                history.SetTime = Convert.ToDateTime(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                history.VariableValueBefore = Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                history.VariableValueAfter = Convert.ToString(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                variableCollection.Add(history);
            }
        }

        // Rows keep the order the database returned; no ORDER BY is applied.
        return variableCollection;
    }

    #endregion

    #region GetFinishedJobCollectionWithSubJobs

    /// <summary>
    /// Gets Job Collection corresponding to JobIdentity
    /// Not using the stored procedure as this method is called
    /// in a loop from JobServices.GetFinishedJobs method
    /// </summary>
    /// <param name="jobIdentity">JobIdentity</param>
    /// <returns>JobCollection</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Justification = "No need to avoid excessive class coupling", Scope = "class")]
    private JobCollection GetFinishedJobCollectionWithSubJobs(JobIdentity jobIdentity)
    {
        string query = string.Empty;
        // Selects every archived job whose ROOT_JOB_ID equals the given id, so one call returns a
        // root job's whole tree of sub-jobs from FINISHED_JOB. The column order here fixes the
        // ordinals read below (0 to 48); adding or moving a column means renumbering every later
        // GetColumnValue and IsDBNull call.
        query = @"SELECT 
						 FJ.JOB_ID, 
						 FJ.CREATION_TIME, 
						 FJ.START_TIME, 
						 FJ.FINISH_TIME, 
						 FJ.VERSION, 
						 FJ.CREATOR, 
						 FJ.PROCESS_ID, 
						 FJ.COST_OVERRUN, 
						 FJ.DURATION_OVERRUN, 
						 FJ.ORIGIN_SERVER_ID, 
						 FJ.MACHINE_ID, 
						 FJ.EXPECTED_FINISH_TIME, 
						 FJ.CUST_DATA, 
						 FJ.RAISED_BY, 
						 FJ.EXCEPTION_CODE, 
						 FJ.OWNER_PROCESS_ID, 
						 FJ.WORK_QUEUE_DEFINITION_ID, 
						 FJ.PRIORITY,
						 FJ.HOLD_TIME,
						 FJ.ACTIVATION_TIME,
						 FJ.REASON_FOR_HOLD,
						 FJ.STATE, 
						 FJ.ASSOCIATED_CASE_ID, 
						 FJ.JOB_OWNER_ID,
                         FJ.SPEND,
                         FJ.BUDGET, 
						 FJ.TYPE, 
                         FJ.ROOT_JOB_ID, 
                         FJ.JOB_STATUS, 
                         FJ.CATEGORY_ID, 
                         FJ.LAST_MODIFIED_DATE, 
						 FJ.SKIN_ID,
                         FJ.ASSESSED_FOR_SAMPLING,
                         FJ.ASSESSED_FOR_CHECKING,
                         FJ.SELECTED_FOR_SAMPLING,
                         FJ.SELECTED_FOR_CHECKING,
                         FJ.PROCESS_NAME,
                         FJ.SLA_STATUS2_DATE,
                         FJ.SLA_STATUS3_DATE,
                         FJ.SLA_STATUS4_DATE,
                         FJ.SLA_STATUS5_DATE,
                         FJ.EXPECTED_COST,
                         FJ.EXPECTED_DURATION_IN_SECONDS,
                         FJ.SCORE,
                         FJ.JOB_PERCENT,
                         FJ.JOB_SOURCE,
                         FJ.CAPTURE_ENABLED,
                         FJ.SKIN_ID,
                         FJ.DOCUMENT_SET_RULES
                       FROM FINISHED_JOB FJ  
                       WHERE FJ.ROOT_JOB_ID = @jobId";

        // Empty collection when no archived job has this root id.
        JobCollection jobColl = new JobCollection();
        try
        {
            // Always the archive database, since FINISHED_JOB holds only finished jobs.
            DatabaseAccessor jobDbAccessAgent = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand jobDbCmd = jobDbAccessAgent.GetSqlStringCommand(query);
            // The string id is converted to bytes to match the binary ROOT_JOB_ID column.
            jobDbAccessAgent.AddInParameter(jobDbCmd, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            // Only DbException raised while executing or reading is turned into a system exception
            // below; conversion errors such as InvalidCastException or OverflowException leave
            // this method as they are.
            using (DatabaseReader reader = jobDbAccessAgent.ExecuteReader(jobDbCmd))
            {
                while (reader.Read())
                {
                    // A fresh Job per row; any column that is NULL leaves the property at whatever
                    // the Job constructor set.
                    Job job = new Job();
                    if (!reader.IsDBNull(0))
                    {
                        // Binary id columns are turned back into their string form with
                        // BinaryConverter, the reverse of the conversion used for parameters.
                        job.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                    }

                    if (!reader.IsDBNull(1))
                    {
                        job.CreationTime = Convert.ToDateTime(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(2))
                    {
                        job.StartTime = Convert.ToDateTime(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(3))
                    {
                        job.FinishTime = Convert.ToDateTime(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(4))
                    {
                        // The VERSION column becomes the job's process version as a double.
                        job.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(5))
                    {
                        job.Creator = new ResourceIdentity();
                        job.Creator.Id = BinaryConverter.ConvertByteToString(((Byte[])reader.GetColumnValue(5)));
                    }

                    if (!reader.IsDBNull(6))
                    {
                        job.ProcessId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
                    }

                    if (!reader.IsDBNull(7))
                    {
                        // Convert.ToInt16 accepts only values from -32768 to 32767; anything
                        // outside throws OverflowException.
                        job.CostOver = Convert.ToInt16(reader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(8))
                    {
                        job.DurationOverrun = Convert.ToInt16(reader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(9))
                    {
                        job.OriginServerId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(9));
                    }

                    // Set on every job this method reads, independent of any column, marking it as
                    // loaded from the archive.
                    job.ArchiveFinishedJob = 1;

                    if (!reader.IsDBNull(10))
                    {
                        job.MachineId = Convert.ToInt16(reader.GetColumnValue(10), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(11))
                    {
                        job.ExpFinishTime = Convert.ToDateTime(reader.GetColumnValue(11), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(12))
                    {
                        job.CustomData = Convert.ToString(reader.GetColumnValue(12), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(13))
                    {
                        // The Int16 is cast straight to the enum; C# allows a number with no
                        // matching enum member, so such a value is kept as is rather than
                        // rejected.
                        job.RaisedBy = (JobRaisedBy)Convert.ToInt16(reader.GetColumnValue(13), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(14))
                    {
                        job.ExceptionCode = Convert.ToString(reader.GetColumnValue(14), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(15))
                    {
                        job.OwnerProcessId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(15));
                    }

                    if (!reader.IsDBNull(16))
                    {
                        job.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(16));
                    }

                    if (!reader.IsDBNull(17))
                    {
                        job.Priority = Convert.ToInt16(reader.GetColumnValue(17), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(18))
                    {
                        job.HoldTime = Convert.ToDateTime(reader.GetColumnValue(18), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(19))
                    {
                        job.ActivationTime = Convert.ToDateTime(reader.GetColumnValue(19), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(20))
                    {
                        job.ReasonForHold = Convert.ToString(reader.GetColumnValue(20), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(21))
                    {
                        // Trim removes surrounding whitespace, so a stored value such as "Active
                        // " becomes "Active".
                        job.State = Convert.ToString(reader.GetColumnValue(21), System.Globalization.CultureInfo.InvariantCulture).Trim();
                    }

                    if (!reader.IsDBNull(22))
                    {
                        job.AssociatedCaseJob = new CaseIdentity();
                        job.AssociatedCaseJob.CaseId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(22));
                    }

                    if (!reader.IsDBNull(23))
                    {
                        job.JobOwner = new ResourceIdentity();
                        job.JobOwner.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(23));
                    }

                    if (!reader.IsDBNull(24))
                    {
                        // Spend and Budget share the Int16 range limit of the other short columns.
                        job.Spend = Convert.ToInt16(reader.GetColumnValue(24), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(25))
                    {
                        job.Budget = Convert.ToInt16(reader.GetColumnValue(25), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(26))
                    {
                        job.JobType = (JobType)Convert.ToInt16(reader.GetColumnValue(26), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(27))
                    {
                        job.RootJobId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(27));
                    }

                    if (!reader.IsDBNull(28))
                    {
                        // The stored status is cast to JobStatus, the same enum
                        // InternalGetJobVariableHistoryValues uses to choose between archive and
                        // main tables.
                        job.Status = (JobStatus)Convert.ToInt16(reader.GetColumnValue(28), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(29))
                    {
                        job.CategoryId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(29));
                    }

                    if (!reader.IsDBNull(30))
                    {
                        job.LastModifiedTime = Convert.ToDateTime(reader.GetColumnValue(30), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(31))
                    {
                        job.SkinId = Convert.ToString(reader.GetColumnValue(31), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Columns 32 to 40 are converted without IsDBNull checks, unlike the columns
                    // around them.
                    job.AssessedForSampling = Convert.ToBoolean(reader.GetColumnValue(32), System.Globalization.CultureInfo.InvariantCulture);
                    job.AssessedForChecking = Convert.ToBoolean(reader.GetColumnValue(33), System.Globalization.CultureInfo.InvariantCulture);
                    job.SelectedForSampling = Convert.ToBoolean(reader.GetColumnValue(34), System.Globalization.CultureInfo.InvariantCulture);
                    job.SelectedForChecking = Convert.ToBoolean(reader.GetColumnValue(35), System.Globalization.CultureInfo.InvariantCulture);
                    job.ProcessName = Convert.ToString(reader.GetColumnValue(36), System.Globalization.CultureInfo.InvariantCulture);
                    job.SlaStatus2Date = Convert.ToDateTime(reader.GetColumnValue(37), System.Globalization.CultureInfo.InvariantCulture);
                    job.SlaStatus3Date = Convert.ToDateTime(reader.GetColumnValue(38), System.Globalization.CultureInfo.InvariantCulture);
                    job.SlaStatus4Date = Convert.ToDateTime(reader.GetColumnValue(39), System.Globalization.CultureInfo.InvariantCulture);
                    job.SlaStatus5Date = Convert.ToDateTime(reader.GetColumnValue(40), System.Globalization.CultureInfo.InvariantCulture);
                    
                    // Expected cost is read as decimal, keeping the stored value without the
                    // rounding a double conversion could introduce.
                    if (!reader.IsDBNull(41))
                    {
                        job.ExpectedCost = Convert.ToDecimal(reader.GetColumnValue(41), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(42))
                    {
                        job.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(42), System.Globalization.CultureInfo.InvariantCulture);
                    }    

                    if (!reader.IsDBNull(43))
                    {
                        job.Score = Convert.ToInt32(reader.GetColumnValue(43), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(44))
                    {
                        job.JobPercent = Convert.ToInt16(reader.GetColumnValue(44), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(45))
                    {
                        job.JobSource = Convert.ToString(reader.GetColumnValue(45), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(46))
                    {
                        job.CaptureEnabled = Convert.ToBoolean(reader.GetColumnValue(46), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(47))
                    {
                        job.SkinId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(47));
                    }

                    if (!reader.IsDBNull(48))
                    {
                        job.DocumentSetRulesJson = Convert.ToString(reader.GetColumnValue(48), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Jobs are added in reader order; no ORDER BY is applied, so parent and
                    // sub-jobs are not guaranteed to come in tree order.
                    jobColl.Add(job);
                }
            }
        }
        catch (DbException dbException)
        {
            // Wraps database failures in a system exception carrying SystemRepositoryError, with
            // the original DbException attached.
            throw ExceptionHandler.CreateSystemException(ErrorCode.SystemRepositoryError, dbException);
        }

        // Callers receive an empty collection rather than null when the root id matches nothing.
        return jobColl;
    }

    #endregion

    #region GetFinishedJobVariableCollection

    /// <summary>
    /// Returns VariableCollection
    /// </summary>
    /// <param name="commaSeparatedJobs">Comma Separated Job Id</param>
    /// <returns>VariableCollection</returns>
    private VariableCollection GetFinishedJobVariableCollection(string commaSeparatedJobs)
    {
        // Empty collection when no variable rows match the supplied owners.
        VariableCollection variableColl = new VariableCollection();
        DatabaseAccessor varDBAccessAgent = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
        // Fetches the stored variables of many jobs in one round trip; OWNER_ID ties each variable
        // to its job.
        string query = @"SELECT 
							OWNER_ID, 
							VAR_ID, 
							VERSION, 
							VAR_TYPE,
							DYNAMIC, 
							DISPLAY_NAME, 
							VAR_VALUE 
							FROM FINISHED_JOB_VARIABLE 
							WHERE OWNER_ID IN ({0})";
        // The argument is placed into the IN list verbatim, so it must already be a
        // comma-separated list of SQL literals matching the binary OWNER_ID column, and must not
        // be empty, since IN () is not valid SQL.
        query = String.Format(System.Globalization.CultureInfo.InvariantCulture, query, commaSeparatedJobs);

        try
        {
            // No parameters are bound; all the filter values are already in the query text.
            DatabaseCommand varDBCmd = varDBAccessAgent.GetSqlStringCommand(query);

            using (DatabaseReader reader = varDBAccessAgent.ExecuteReader(varDBCmd))
            {
                while (reader.Read())
                {
                    // One Variable per row, with owner, id, version and display name written onto
                    // its Identity.
                    Variable var = new Variable();
                    if (!reader.IsDBNull(0))
                    {
                        // The owner id is converted back from binary so it can be compared with
                        // Job.Id strings when variables are matched to jobs.
                        var.Identity.OwnerId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                    }

                    if (!reader.IsDBNull(1))
                    {
                        var.Identity.Id = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(2))
                    {
                        var.Identity.Version = Convert.ToDouble(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(3))
                    {
                        // The stored Int16 is cast to VariableType without checking it names a
                        // defined member.
                        var.VariableType = (VariableType)Convert.ToInt16(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(4))
                    {
                        // Convert.ToBoolean turns a bit column, or any nonzero number, into true.
                        var.Dynamic = Convert.ToBoolean(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(5))
                    {
                        var.Identity.DisplayName = Convert.ToString(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(6))
                    {
                        var.Value = Convert.ToString(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Variables of all requested jobs are returned in one flat collection;
                    // grouping by job has to use Identity.OwnerId.
                    variableColl.Add(var);
                }
            }
        }
        catch (DbException dbException)
        {
            // Database failures are wrapped the same way as in the job loader.
            throw ExceptionHandler.CreateSystemException(ErrorCode.SystemRepositoryError, dbException);
        }

        return variableColl;
    }

    #endregion

    #region GetFinishedJobNoteCollection

    /// <summary>
    /// Get Finished job note collection
    /// </summary>
    /// <param name="commaSeparatedJobs">Comma Separated Job Id</param>
    /// <returns>JobNoteCollection</returns>
    private JobNoteCollection GetFinishedJobNoteCollection(string commaSeparatedJobs)
    {
        // Empty collection when none of the listed jobs has notes.
        JobNoteCollection noteColl = new JobNoteCollection();
        // Loads notes for many archived jobs at once; each note keeps its JOB_ID so the caller can
        // assign it to its job.
        string query = @"SELECT 
							   JOB_ID, 
							   CREATION_DATE, 
							   CREATION_DATE_MILLISECS, 
							   RESOURCE_ID, 
							   RESOURCE_NAME, 
							   NOTE_TYPE_ID,
							   JOB_NOTE  
							FROM FINISHED_JOB_NOTE 
                            WHERE JOB_ID IN ({0})";
        // As with variables, the id list is inserted into the query text as given and must be a
        // non-empty list of SQL literals for the binary JOB_ID column.
        query = String.Format(System.Globalization.CultureInfo.InvariantCulture, query, commaSeparatedJobs);

        try
        {
            // Notes are read from the archive database, like the other finished-job data in this
            // method group.
            DatabaseAccessor noteDBAccessAgent = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand noteDBCmd = noteDBAccessAgent.GetSqlStringCommand(query);

            using (DatabaseReader reader = noteDBAccessAgent.ExecuteReader(noteDBCmd))
            {
                while (reader.Read())
                {
                    JobNote note = new JobNote();
                    if (!reader.IsDBNull(0))
                    {
                        note.JobId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                    }

                    if (!reader.IsDBNull(1))
                    {
                        // CREATION_DATE and CREATION_DATE_MILLISECS together give the note's
                        // creation instant, the millisecond part held separately as an Int16.
                        note.CreationDate = Convert.ToDateTime(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(2))
                    {
                        // The millisecond column is read as Int16, so its value must fit that
                        // type.
                        note.CreationDateInMilliseconds = Convert.ToInt16(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(3))
                    {
                        // RESOURCE_ID is kept as a string id next to RESOURCE_NAME, so the name is
                        // available without resolving the resource.
                        note.ResourceId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
                    }

                    if (!reader.IsDBNull(4))
                    {
                        note.ResourceName = Convert.ToString(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(5))
                    {
                        note.NoteTypeId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
                    }

                    if (!reader.IsDBNull(6))
                    {
                        note.JobNoteText = Convert.ToString(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Notes are collected in reader order for all jobs together; no ORDER BY is
                    // applied, so callers needing chronological order must sort on the date and
                    // millisecond fields.
                    noteColl.Add(note);
                }
            }
        }
        catch (DbException dbException)
        {
            // Database errors become a SystemRepositoryError system exception, matching the other
            // finished-job loaders.
            throw ExceptionHandler.CreateSystemException(ErrorCode.SystemRepositoryError, dbException);
        }

        // The caller gets every note found for the listed jobs, or an empty collection.
        return noteColl;
    }

    #endregion

    #endregion
  }
}
