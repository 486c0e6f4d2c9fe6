/*
 * Writes job-related rows to SQL Server through DatabaseAccessor: resource assignments for live
 * activities, job notes, job variable history, job rows and job variables. Every method builds its
 * own accessor from the main or archive connection string, prepares a parameterized INSERT, binds
 * values by name and executes it, so nothing is shared between calls but those connection strings.
 * Identifier strings are turned into bytes with BinaryConverter before binding, and optional
 * identifiers, dates and texts become DBNull. The collection methods loop and hand each item to a
 * single-item insert, and nothing here rolls back items already written when a later one fails.
 * The variable history insert turns a key violation into an update; other database errors are
 * wrapped as system exceptions.
 */
namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Globalization;
	using System.Data;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;

	using DalsaTix.Common;
	using DalsaTix.Common.Database;

	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Documents;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.Variables;
    using DalsaTix.Common.Utilities;
    using System.ServiceModel;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Integration.Model;
    using Microsoft.Data.SqlClient;

	public partial class JobCommonRepository : BaseRepository, IJobRepository
	{
		/// <summary>
		/// Add the resource data against the live activity while assigning the resource to the activity
		/// </summary>
		/// <param name="jobId">The job ID</param>
		/// <param name="nodeId">The node id</param>
		/// <param name="serverId">Current server's id</param>
		/// <param name="resourceIdentity">Resource identity which needs to be allocated</param>
		private void InternalAddLiveActivityResourceData(string jobId, short nodeId, short subNodeId, short embeddedProcessCount, string serverId, ResourceIdentity resourceIdentity, string floatingRoleId)
		{
			// A null resourceIdentity makes the whole method a no-op: no row is written and no
			// error is raised.
			if (resourceIdentity != null)
			{
				// The assignment goes to the main database, not the archive one used for finished
				// job notes.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// New assignments always start with STATUS 0, written as a literal, so no status
				// parameter is bound below.
				string sqlStatement = @"INSERT INTO LIVE_ACTIVITY_RESOURCE (JOB_ID,
																							EMBEDDED_PROCESS_COUNT,
																							NODE_ID,
																							RESOURCE_ID,
																							SERVER_ID,
																							SUB_NODE_ID,
																							STATUS, ASSIGNED_RESOURCE_ID) VALUES
																							(@jobId,@embeddedProcessCount, @nodeId,@resourceId,@severId, @SubNodeId, 0, @assignedResourceId)";
				DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
				// The job id arrives as a string and is stored as binary, so it goes through
				// BinaryConverter like the resource, server and assigned ids below.
				databaseAccessor.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				// The short arguments are already Int16, so Convert.ToInt16 hands back the same
				// value.
				databaseAccessor.AddInParameter(sqlCommand, "@embeddedProcessCount", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(sqlCommand, "@nodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(sqlCommand, "@SubNodeId", DbType.Int16, Convert.ToInt16(subNodeId, CultureInfo.InvariantCulture));
				// RESOURCE_ID comes from the identity object, while ASSIGNED_RESOURCE_ID below
				// comes from the separate floatingRoleId argument, so the two columns can differ.
				databaseAccessor.AddInParameter(sqlCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				databaseAccessor.AddInParameter(sqlCommand, "@severId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));
				databaseAccessor.AddInParameter(sqlCommand, "@assignedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(floatingRoleId));
				// One row per call; there is no catch, so a database error reaches the caller
				// unwrapped.
				databaseAccessor.ExecuteNonQuery(sqlCommand);
			}
		}

		/// <summary>
		/// Insert in the history table or live table.
		/// </summary>
		/// <param name="jobNote">Job Note to be inserted</param>
		/// <param name="liveJob">Flag to determine where should it be saved in the live job note table or the history table.</param>
		/// <param name="noteType"> The type of job note, whether it belongs to an exception, business exception or a normal job note</param>
		private void InternalAddNote(JobNote jobNote, bool liveJob, NoteType noteType)
		{
			// liveJob false writes to the archive table FINISHED_JOB_NOTE; liveJob true skips all
			// of this and goes through AddJobNote.
			if (!liveJob)
			{
                // Finished notes use ArchiveDBConnectionString; every other insert in this file
                // uses the main database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                // A null or empty description is replaced by "default" on the noteType object
                // itself, so NOTE_TYPE_DES is never written empty on this path.
                if (String.IsNullOrEmpty(noteType.Description))
                    noteType.Description = "default";

                // Whatever NoteTypeDes the note already carried is overwritten from noteType, and
                // the bound parameter below reads it back from jobNote.
                jobNote.NoteTypeDes = noteType.Description;
                string sqlStatement = @"Insert into FINISHED_JOB_NOTE
						(JOB_ID,
						RESOURCE_ID,
						CREATION_DATE,
						RESOURCE_NAME,
						JOB_NOTE,
						CREATION_DATE_MILLISECS,
						NOTE_TYPE_ID,NOTE_TYPE_DES)
						values (@JobId, @resourceId, @creationDate, @resourceName, @jobNote, @CreationDateInSeconds, @noteTypeId, @noteTpeDescription)";

				DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

				databaseAccessor.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.JobId));
				databaseAccessor.AddInParameter(sqlCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.ResourceId));
				// CreationDate goes through Convert.ToDateTime with the invariant culture, so a
				// string value must parse in invariant format.
				databaseAccessor.AddInParameter(sqlCommand, "@creationDate", DbType.DateTime, Convert.ToDateTime(jobNote.CreationDate, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(sqlCommand, "@resourceName", DbType.String, Convert.ToString(jobNote.ResourceName, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(sqlCommand, "@jobNote", DbType.String, Convert.ToString(jobNote.JobNoteText, CultureInfo.InvariantCulture));
				// The milliseconds part is bound as Int16; Convert.ToInt16 throws
				// OverflowException outside -32768 to 32767, so for example 999 binds as 999.
				databaseAccessor.AddInParameter(sqlCommand, "@CreationDateInSeconds", DbType.Int16, Convert.ToInt16(jobNote.CreationDateInMilliseconds, CultureInfo.InvariantCulture));
                // The note type id is read from jobNote, not from the noteType argument, which
                // only supplies the description.
                databaseAccessor.AddInParameter(sqlCommand, "@noteTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.NoteTypeId));
                databaseAccessor.AddInParameter(sqlCommand, "@noteTpeDescription", DbType.String, Convert.ToString(jobNote.NoteTypeDes, CultureInfo.InvariantCulture));

				databaseAccessor.ExecuteNonQuery(sqlCommand);
			}
			else
			{
				// On the live path noteType is not used at all, and the default-description step
				// above does not run.
				this.AddJobNote(jobNote);
			}
		}

        /// <summary>
        /// Store the Job variable history in the database.
        /// </summary>
        /// <param name="jobVariableHistory">The job variable history.</param>
        private void InternalSaveJobVariableHistory(JobVariableHistory jobVariableHistory)
        {
            // The try spans the whole insert so that a duplicate row can be turned into an update
            // instead of failing.
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                var sqlStatement = @"INSERT INTO JOB_VARIABLE_HISTORY(
                            JOB_ID, 
                            EMBEDDED_PROCESS_COUNT, 
                            NODE_ID, SET_TIME, 
                            SET_TIME_MILLISECS, 
                            VAR_ID, 
                            VAR_TYPE, 
                            VAR_VALUE_BEFORE, 
                            VAR_VALUE_AFTER) 
                             VALUES
                            (@JobId,
                            @Epc,  
                            @NodeId, 
                            @SetTime, 
                            @SetTimeInSecs, 
                            @VarId, 
                            @VarType, 
                            @VarValueBefore, 
                            @VarValueAfter)";
                var sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // JobIdentity, NodeIdentity and VariableIdentity are dereferenced without checks,
                // so each must be set on the history object.
                databaseAccessor.AddInParameter(sqlCommand, "@JobId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(jobVariableHistory.JobIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Epc", DbType.Int16,
                    jobVariableHistory.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16,
                    jobVariableHistory.NodeIdentity.Id);
                databaseAccessor.AddInParameter(sqlCommand, "@SetTime", DbType.DateTime, jobVariableHistory.SetTime);
                databaseAccessor.AddInParameter(sqlCommand, "@SetTimeInSecs", DbType.Int16,
                    jobVariableHistory.SetTimeSeconds);
                databaseAccessor.AddInParameter(sqlCommand, "@VarId", DbType.String,
                    jobVariableHistory.VariableIdentity.Id);
                databaseAccessor.AddInParameter(sqlCommand, "@VarType", DbType.Int32,
                    jobVariableHistory.VariableType);
                databaseAccessor.AddInParameter(sqlCommand, "@VarValueBefore", DbType.String,
                    jobVariableHistory.VariableValueBefore);
                databaseAccessor.AddInParameter(sqlCommand, "@VarValueAfter", DbType.String,
                    jobVariableHistory.VariableValueAfter);
                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbException)
            {
                // A unique or primary key violation means a history row with the same key already
                // exists, so the values are written through the update path instead.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    // Only the job and node ids are copied into the JobNodeIdentity; the full
                    // history object, with variable id and values, is passed alongside it.
                    var jobNodeIdentity = new JobNodeIdentity();
                    jobNodeIdentity.JobId = jobVariableHistory.JobIdentity.Id;
                    jobNodeIdentity.NodeId = jobVariableHistory.NodeIdentity.Id;
                    InternalUpdateJobVariableHistory(jobNodeIdentity, jobVariableHistory);
                }
                else
                {
                    // Any other database error is wrapped with
                    // RuntimeSystemDataCommunicationFailure; exceptions that are not DbException
                    // pass through unchanged.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RuntimeSystemDataCommunicationFailure,
                        dbException);
                }
            }
        }

		/// <summary>
		/// Add a job collection in to the database
		/// </summary>
		/// <param name="jobCollection">Job collection to be inserted</param>
        private void AddJobCollection(JobCollection jobCollection)
        {
            // One accessor serves every job in the collection, but each job gets its own command
            // and its own round trip.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlStatement = string.Empty;
            // An empty collection executes nothing; a failure on one job stops the loop and leaves
            // the jobs already inserted in place.
            foreach (Job job in jobCollection)
            {
                // The template is assigned afresh each iteration because string.Format below fills
                // {0} after TEST_DEBUG_MODE in the column list and {1} after the literal 0 in the
                // values list, and the choice depends on each job. TEST_DEBUG_MODE is always
                // written as 0.
                sqlStatement = @"INSERT INTO JOB (JOB_ID, 
									EMBEDDED_PROCESS_COUNT, 
									CREATION_TIME, 
									START_TIME, 
                                    FINISH_TIME, 
									JOB_STATUS, 
                                    VERSION, 
									CREATOR,
                                    PROCESS_ID, 
									COST_OVERRUN, 
									DURATION_OVERRUN, 
									ORIGIN_SERVER_ID, 
									ARCHIVE_FINISHED_JOB,
									MACHINE_ID, 
									EXPECTED_FINISH_TIME, 
									CUST_DATA, 
									RAISED_BY, 
									EXCEPTION_CODE, 
									OWNER_PROCESS_ID, 
									WORK_QUEUE_DEFINITION_ID, 
									PRIORITY, 
									STATE, 
									JOB_OWNER_ID, 
                                    ASSOCIATED_CASE_ID, 
									BUDGET, 
                                    SPEND_SO_FAR, 
                                    TYPE, 
                                    ROOT_JOB_ID, 
                                    CATEGORY_ID,
                                    LAST_MODIFIED_DATE,
                                    SKIN_ID,
                             ASSESSED_FOR_SAMPLING,
                             ASSESSED_FOR_CHECKING,
                             SELECTED_FOR_SAMPLING,
                             SELECTED_FOR_CHECKING,
                             PROCESS_NAME,
                             SLA_STATUS2_DATE,
                             SLA_STATUS3_DATE,
                             SLA_STATUS4_DATE,
                             SLA_STATUS5_DATE,
                             EXPECTED_COST,
                             EXPECTED_DURATION_IN_SECONDS,
                             SCORE,
                             JOB_SOURCE,
                             CAPTURE_ENABLED,
                             DOCUMENT_SET_RULES,
                             TEST_DEBUG_MODE{0})
									VALUES(@JOB_ID, 
									@EMBEDDED_PROCESS_COUNT, 
									@CREATION_TIME, 
									@START_TIME, 
                                    @FINISH_TIME, 
									@JOB_STATUS, 
                                    @VERSION, 
									@CREATOR,
                                    @PROCESS_ID, 
									@COST_OVERRUN, 
									@DURATION_OVERRUN, 
									@ORIGIN_SERVER_ID, 
									@ARCHIVE_FINISHED_JOB,
									@MACHINE_ID, 
									@EXPECTED_FINISH_TIME, 
									@CUST_DATA, 
									@RAISED_BY, 
									@EXCEPTION_CODE, 
									@OWNER_PROCESS_ID, 
									@WORK_QUEUE_DEFINITION_ID, 
									@PRIORITY, 
									@STATE, 
									@JOB_OWNER_ID, 
                                    @ASSOCIATED_CASE_ID, 
									@BUDGET, 
                                    @SPEND_SO_FAR, 
                                    @TYPE, 
                                    @ROOT_JOB_ID, 
                                    @CATEGORY_ID,
                                    @LAST_MODIFIED_DATE,
                                    @SKIN_ID,
                             @ASSESSED_FOR_SAMPLING,
                             @ASSESSED_FOR_CHECKING,
                             @SELECTED_FOR_SAMPLING,
                             @SELECTED_FOR_CHECKING,
                             @PROCESS_NAME,
                             @SLA_STATUS2_DATE,
                             @SLA_STATUS3_DATE,
                             @SLA_STATUS4_DATE,
                             @SLA_STATUS5_DATE,
                             @EXPECTED_COST,
                             @EXPECTED_DURATION_IN_SECONDS,
                             @SCORE,
                             @JOBSOURCE,
                             @CaptureEnabled,
                             @DocumentSetRules,
                             0{1})";
                // A simulated job's row names its simulation (SIM_ID); any other job's stays NULL.
                var activitySqlGenerator = new SqlGenerators.ActivitySqlGenerator();
                // Both placeholders are filled from the same SimInfo test, which keeps the column
                // list and the values list the same length; the @SimulationId parameter further
                // down is added under the same condition.
                sqlStatement = string.Format(CultureInfo.InvariantCulture, sqlStatement, activitySqlGenerator.GetSimulationIdColumnName(job.SimInfo != null), activitySqlGenerator.GetSimulationIdVariableName(job.SimInfo != null));

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(sqlCommand, "@JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@EMBEDDED_PROCESS_COUNT", DbType.Int16,
                    (short)job.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(sqlCommand, "@CREATION_TIME", DbType.DateTime, job.CreationTime);
                databaseAccessor.AddInParameter(sqlCommand, "@START_TIME", DbType.DateTime, job.StartTime);
                databaseAccessor.AddInParameter(sqlCommand, "@FINISH_TIME", DbType.DateTime, job.FinishTime);
                // Only a manual job keeps its own Status; every other job type is inserted with
                // JOB_STATUS 0.
                if (job.JobType == JobType.ManualJob)
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@JOB_STATUS", DbType.Int16, (short)job.Status);
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@JOB_STATUS", DbType.Int16, (short)0);
                }
                databaseAccessor.AddInParameter(sqlCommand, "@VERSION", DbType.Double, job.ProcessVersion);
                // Creator is dereferenced without a null check, so every job in the collection
                // needs a creator with an id.
                databaseAccessor.AddInParameter(sqlCommand, "@CREATOR", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Creator.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.ProcessId));
                databaseAccessor.AddInParameter(sqlCommand, "@COST_OVERRUN", DbType.Int16, job.CostOver);
                databaseAccessor.AddInParameter(sqlCommand, "@DURATION_OVERRUN", DbType.Int16, job.DurationOverrun);
                // Optional ids follow one pattern: null or empty becomes DBNull instead of being
                // passed to BinaryConverter.
                if (!string.IsNullOrEmpty(job.OriginServerId))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@ORIGIN_SERVER_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.OriginServerId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@ORIGIN_SERVER_ID", DbType.Binary, System.DBNull.Value);
                }
                databaseAccessor.AddInParameter(sqlCommand, "@ARCHIVE_FINISHED_JOB", DbType.Int16, job.ArchiveFinishedJob);
                databaseAccessor.AddInParameter(sqlCommand, "@MACHINE_ID", DbType.Int16, job.MachineId);
                databaseAccessor.AddInParameter(sqlCommand, "@EXPECTED_FINISH_TIME", DbType.DateTime, job.ExpFinishTime);
                databaseAccessor.AddInParameter(sqlCommand, "@CUST_DATA", DbType.String, job.CustomData);
                // RaisedBy is converted to Int16 with the invariant culture, and the conversion
                // throws if the value does not fit in a short.
                databaseAccessor.AddInParameter(sqlCommand, "@RAISED_BY", DbType.Int16, Convert.ToInt16(job.RaisedBy, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlCommand, "@EXCEPTION_CODE", DbType.String, job.ExceptionCode);
                if (!string.IsNullOrEmpty(job.OwnerProcessId))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@OWNER_PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.OwnerProcessId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@OWNER_PROCESS_ID", DbType.Binary, System.DBNull.Value);
                }
                if (!string.IsNullOrEmpty(job.WorkQueueDefinitionId))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@WORK_QUEUE_DEFINITION_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.WorkQueueDefinitionId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@WORK_QUEUE_DEFINITION_ID", DbType.Binary, System.DBNull.Value);
                }
                databaseAccessor.AddInParameter(sqlCommand, "@PRIORITY", DbType.Int16, job.Priority);
                databaseAccessor.AddInParameter(sqlCommand, "@STATE", DbType.String, job.State);
                // An owner is written only when both the JobOwner object and its Id are present;
                // either missing gives NULL.
                if (job.JobOwner != null && !string.IsNullOrEmpty(job.JobOwner.Id))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@JOB_OWNER_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.JobOwner.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@JOB_OWNER_ID", DbType.Binary, System.DBNull.Value);
                }
                // Likewise, the case id needs both the AssociatedCaseJob object and a non-empty
                // CaseId, otherwise ASSOCIATED_CASE_ID is NULL.
                if (job.AssociatedCaseJob != null && !string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@ASSOCIATED_CASE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.AssociatedCaseJob.CaseId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@ASSOCIATED_CASE_ID", DbType.Binary, System.DBNull.Value);
                }
                databaseAccessor.AddInParameter(sqlCommand, "@BUDGET", DbType.Decimal, job.Budget);
                databaseAccessor.AddInParameter(sqlCommand, "@SPEND_SO_FAR", DbType.Decimal, job.Spend);
                // TYPE stores the JobType value cast to short, the same value tested above to
                // choose JOB_STATUS.
                databaseAccessor.AddInParameter(sqlCommand, "@TYPE", DbType.Int16, (short)job.JobType);
                if (!string.IsNullOrEmpty(job.RootJobId))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@ROOT_JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.RootJobId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@ROOT_JOB_ID", DbType.Binary, System.DBNull.Value);
                }
                if (!string.IsNullOrEmpty(job.CategoryId))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@CATEGORY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.CategoryId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@CATEGORY_ID", DbType.Binary, System.DBNull.Value);
                }
                // DateTime.MinValue is taken as "not set" and stored as NULL; SQL Server's
                // datetime type cannot hold year 1 anyway.
                if (job.LastModifiedTime != DateTime.MinValue)
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@LAST_MODIFIED_DATE", DbType.DateTime, job.LastModifiedTime);
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@LAST_MODIFIED_DATE", DbType.DateTime, System.DBNull.Value);
                }
                if (!string.IsNullOrEmpty(job.SkinId))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@SKIN_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(job.SkinId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@SKIN_ID", DbType.Binary, System.DBNull.Value);
                }
                databaseAccessor.AddInParameter(sqlCommand, "@ASSESSED_FOR_SAMPLING", DbType.Boolean, job.AssessedForSampling);
                databaseAccessor.AddInParameter(sqlCommand, "@ASSESSED_FOR_CHECKING", DbType.Boolean, job.AssessedForChecking);
                databaseAccessor.AddInParameter(sqlCommand, "@SELECTED_FOR_SAMPLING", DbType.Boolean, job.SelectedForSampling);
                databaseAccessor.AddInParameter(sqlCommand, "@SELECTED_FOR_CHECKING", DbType.Boolean, job.SelectedForChecking);
                databaseAccessor.AddInParameter(sqlCommand, "@PROCESS_NAME", DbType.String, job.ProcessName);
                databaseAccessor.AddInParameter(sqlCommand, "@SLA_STATUS2_DATE", DbType.DateTime, job.SlaStatus2Date);
                databaseAccessor.AddInParameter(sqlCommand, "@SLA_STATUS3_DATE", DbType.DateTime, job.SlaStatus3Date);
                databaseAccessor.AddInParameter(sqlCommand, "@SLA_STATUS4_DATE", DbType.DateTime, job.SlaStatus4Date);
                databaseAccessor.AddInParameter(sqlCommand, "@SLA_STATUS5_DATE", DbType.DateTime, job.SlaStatus5Date);
                databaseAccessor.AddInParameter(sqlCommand, "@EXPECTED_COST", DbType.Decimal, job.ExpectedCost);
                databaseAccessor.AddInParameter(sqlCommand, "@EXPECTED_DURATION_IN_SECONDS", DbType.Int32, job.ExpectedDurationInSeconds);
                databaseAccessor.AddInParameter(sqlCommand, "@SCORE", DbType.Int32, job.Score);
                databaseAccessor.AddInParameter(sqlCommand, "@JOBSOURCE", DbType.String, job.JobSource);
                databaseAccessor.AddInParameter(sqlCommand, "@CaptureEnabled", DbType.String, job.CaptureEnabled);
                // Null or empty JSON gives a NULL DOCUMENT_SET_RULES, so an empty string is never
                // stored.
                if (!string.IsNullOrEmpty(job.DocumentSetRulesJson))
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@DocumentSetRules", DbType.String,  job.DocumentSetRulesJson);
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@DocumentSetRules", DbType.String, System.DBNull.Value);
                }
                // This parameter exists only when the generator placed a simulation variable in
                // the statement; a job without SimInfo has no @SimulationId bound.
                if (job.SimInfo != null)
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.SimInfo.SimulationId));
                }
                // Errors are not caught here, so a failed job aborts the loop with the raw
                // database exception.
                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
        }

		/// <summary>
		/// Add multiple variables for a job into the database
		/// </summary>
		/// <param name="variableCollection">Variables for the job to be inserted</param>
		private void AddJobVariableCollection(VariableCollection variableCollection)
		{
			// Each variable is inserted by AddJobVariable with its own accessor and command; an
			// empty collection writes nothing.
			foreach (Variable jobVariable in variableCollection)
			{
				this.AddJobVariable(jobVariable);
			}
		}

		/// <summary>
		/// Add variable for a job into the database
		/// </summary>
		/// <param name="variable">Variable for the job to be inserted</param>
		private void AddJobVariable(Variable variable)
		{
			string sqlStatement = string.Empty;
			// The Dynamic flag is stored as a short, 1 when Dynamic is true and 0 otherwise, set
			// further down.
			short isDynamic = 0;
			// Unlike the job insert, this statement has no placeholders and is used exactly as
			// written.
			sqlStatement = @"INSERT INTO VARIABLE(
									OWNER_ID, 
									VAR_ID, 
									VERSION, 
									VAR_TYPE, 
									DYNAMIC, 
									VAR_VALUE, 
									DISPLAY_NAME,
                                    IS_SECURE) 
									VALUES(@OWNER_ID, 
									@VAR_ID, 
									@VERSION, 
									@VAR_TYPE, 
									@DYNAMIC, 
									@VAR_VALUE, 
									@DISPLAY_NAME,
                                    @IS_SECURE)";
			DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
			DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
			// OWNER_ID is stored as binary while VAR_ID stays a plain string, so only the owner
			// goes through BinaryConverter.
			databaseAccessor.AddInParameter(sqlCommand, "@OWNER_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variable.Identity.OwnerId));
			databaseAccessor.AddInParameter(sqlCommand, "@VAR_ID", DbType.String, variable.Identity.Id);
			databaseAccessor.AddInParameter(sqlCommand, "@VERSION", DbType.Decimal, variable.Identity.Version);
			// The variable type is converted to Int16 before being bound under DbType.Int32.
			databaseAccessor.AddInParameter(sqlCommand, "@VAR_TYPE", DbType.Int32, Convert.ToInt16(variable.VariableType, CultureInfo.InvariantCulture));
			// Only null becomes DBNull; an empty string value is stored as an empty string.
			if (variable.Value != null)
			{
				databaseAccessor.AddInParameter(sqlCommand, "@VAR_VALUE", DbType.String, variable.Value);
			}
			else
			{
				databaseAccessor.AddInParameter(sqlCommand, "@VAR_VALUE", DbType.String, DBNull.Value);
			}
			// For example Dynamic true gives DYNAMIC 1, and false leaves the initial 0.
			if (variable.Dynamic)
			{
				isDynamic = 1;
			}
			databaseAccessor.AddInParameter(sqlCommand, "@DYNAMIC", DbType.Int16, isDynamic);
			databaseAccessor.AddInParameter(sqlCommand, "@DISPLAY_NAME", DbType.String, variable.Identity.DisplayName);
			// IS_SECURE is always written as 0, false, for every variable inserted by this method.
			databaseAccessor.AddInParameter(sqlCommand, "@IS_SECURE", DbType.Boolean, 0);
			// Only the execute is wrapped; there is no duplicate-key fallback here as there is for
			// variable history, so any DbException, a key violation included, becomes a system
			// exception.
			try
			{
				databaseAccessor.ExecuteNonQuery(sqlCommand);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RuntimeSystemDataCommunicationFailure, dbException);
			}
		}

		/// <summary>
		/// Add job notes collections for a job.
		/// </summary>
		/// <param name="jobNoteCollection">Collection of job notes</param>
		private void AddJobNoteCollection(JobNoteCollection jobNoteCollection)
		{
			// Each note goes through AddJobNote, the same live-note path InternalAddNote takes
			// when liveJob is true; an empty collection writes nothing.
			foreach (JobNote jobNote in jobNoteCollection)
			{
				this.AddJobNote(jobNote);
			}
		}
	}
}
