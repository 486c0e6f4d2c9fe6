/*
 * Writes job-history data through SQL Server commands. HistoryAddItemToDB builds one parameterised
 * insert into JOB_HISTORY, adding a simulation column and parameter only for simulated entries.
 * CopyJobToLiveDB moves a finished job in batches: it writes the variable-history and job-history
 * batches on every call, and writes the job, its sub-jobs and the job's related collections only
 * once both batches report final. The remaining methods record restart history after resolving
 * node names, store variable history, and insert variables into FINISHED_JOB_VARIABLE in the
 * archive database, one command per variable.
 */
#region using
using System;
using System.Data;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using System.Linq;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Common.ErrorHandling;

using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.CaseProcesses;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
	public partial class JobCommonRepository : BaseRepository, IJobRepository 
	{
		#region Public Methods
#region void HistoryAddItemToDB(JobHistory jobHistory) Method added On 6-Aug-2004
/// <summary>
/// Adds a JobHistory Entry in DB
/// </summary>
/// <param name="jobHistory">JobHistory type containing history information</param>
public void HistoryAddItemToDB(JobHistory jobHistory) 
{
	// A null entry fails here, before any machine id is changed or any command is built.
	ArgumentValidator.ValidateForNotNull("jobHistory", jobHistory);

	//fix for defect #2002
	if(jobHistory.MachineId <= 0)
	{
		// Only a missing or non-positive machine id is replaced, so an id the caller already set
		// stays on the object; the MACHINE_ID parameter below is taken from GlobalSettings in both
		// branches.
		jobHistory.MachineId = GlobalSettings.MachineId;
	}

	StringBuilder sqlStatement = new StringBuilder();
	DatabaseCommand dbCommand = null;
	
	try
	{
		// Each call opens its own accessor on the main database, so the insert is not part of any
		// transaction shown here.
		DatabaseAccessor db = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
		// A simulated job's row names its simulation (SIM_ID), by which the simulation's clean-up deletes it.
		bool simulated = !string.IsNullOrEmpty(jobHistory.SimulationId);
		// The generator supplies the column and parameter names for placeholders {0} and {1},
		// chosen by whether the entry is simulated.
		var activitySqlGenerator = new SqlGenerators.ActivitySqlGenerator();

		// The first statement writes DUE_DATE and MONITORING_DUE_DATE and is used only when both
		// dates are present; otherwise the second statement leaves those two columns out.
		if(jobHistory.DueDate != null && 
			jobHistory.MonitoringDueDate != null)
		{
			
			// The column list and the Values list must stay in the same order and keep the same
			// count; adding a column means adding its parameter here and an AddInParameter call
			// below.
			sqlStatement.AppendFormat(@"Insert into JOB_HISTORY 
				         (NODE_ID,EMBEDDED_PROCESS_COUNT, NODE_NAME,RESOURCE_ID,SET_TIME,JOB_ID,PROCESS_ID,VERSION,PERFORMED,OVERRUN,
				         COST,TIME_SPENT_IN_SECONDS,WORKING_TIME_SPENT_IN_SECONDS,NODE_ID_AFTER_DECISION, OVERRUN_EXCEPTION, 
				         SET_TIME_MILLISECS, MACHINE_ID,DUE_DATE,MONITORING_DUE_DATE, DEPENDENCY_INCLUDE, PERF_RES_INCLUDE, 
				         USE_ADV_WORKFLOW_RULES, SUB_JOB_ID, STARTED_SUB_JOB_ID, TIME_PENDING_IN_SECS, TARGET_TIME_IN_SECONDS, 
                         WORKING_TIME_PENDING_IN_SECS, PROCESS_NAME, EXPECTED_COST, ACTIVITY_TYPE,DESIGN_TIME_TYPE, AUTOMATIC, DOCUMENT_COUNT, PAGE_COUNT, COMPLETED_BY_DA, TARGET_PROCESS_ID{0})
                         Values (@NODE_ID,@EMBEDDED_PROCESS_COUNT, @NODE_NAME,@RESOURCE_ID,@SET_TIME,@JOB_ID,@PROCESS_ID,@VERSION,@PERFORMED,@OVERRUN,
				         @COST,@TIME_SPENT_IN_SECONDS,@WORKING_TIME_SPENT_IN_SECONDS,@NODE_ID_AFTER_DECISION, @OVERRUN_EXCEPTION, 
				         @SET_TIME_MILLISECS, @MACHINE_ID,@DUE_DATE,@MONITORING_DUE_DATE, @DEPENDENCY_INCLUDE, @PERF_RES_INCLUDE, 
				         @USE_ADV_WORKFLOW_RULES, @SUB_JOB_ID, @STARTED_SUB_JOB_ID, @TIME_PENDING_IN_SECS, @TARGET_TIME_IN_SECONDS, 
				         @WORKING_TIME_PENDING_IN_SECS, @PROCESS_NAME, @EXPECTED_COST, @ACTIVITY_TYPE, @DESIGN_TIME_TYPE, @Automatic, @DocumentCount, @PageCount,@CompletedByDA,@targetProcessId{1})", activitySqlGenerator.GetSimulationIdColumnName(simulated), activitySqlGenerator.GetSimulationIdVariableName(simulated));
			

			// From this point the parameters are bound by name, so their order does not have to
			// match the SQL text.
			dbCommand = db.GetSqlStringCommand(sqlStatement.ToString());
			db.AddInParameter(dbCommand, "@NODE_ID", DbType.Int16, jobHistory.NodeId);
			db.AddInParameter(dbCommand, "@EMBEDDED_PROCESS_COUNT", DbType.Int16, jobHistory.EmbeddedProcessCount);
			db.AddInParameter(dbCommand, "@NODE_NAME", DbType.String, jobHistory.NodeName);
			// Resource is dereferenced without a check, so an entry with no resource throws before
			// any SQL runs.
			db.AddInParameter(dbCommand, "@RESOURCE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.Resource.Id));
			db.AddInParameter(dbCommand, "@SET_TIME", DbType.DateTime, jobHistory.SetTime);
			db.AddInParameter(dbCommand, "@JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.JobId));
			db.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.ProcessId));
			db.AddInParameter(dbCommand, "@VERSION", DbType.Double, jobHistory.Version);
			// Status and OverrunException are enums stored as Int16 codes, so their numeric values
			// are what ends up in the table.
			db.AddInParameter(dbCommand, "@PERFORMED", DbType.Int16, (short)jobHistory.Status);
			db.AddInParameter(dbCommand, "@OVERRUN", DbType.Int16, jobHistory.Overrun);
			db.AddInParameter(dbCommand, "@COST", DbType.Double, jobHistory.Cost);
			db.AddInParameter(dbCommand, "@TIME_SPENT_IN_SECONDS", DbType.Int32, jobHistory.TimeSpentInSeconds);
			db.AddInParameter(dbCommand, "@WORKING_TIME_SPENT_IN_SECONDS", DbType.Int32, jobHistory.WorkingTimeSpentInSeconds);
			db.AddInParameter(dbCommand, "@NODE_ID_AFTER_DECISION", DbType.Int16, jobHistory.NodeIdAfterDecision);
			db.AddInParameter(dbCommand, "@OVERRUN_EXCEPTION", DbType.Int16, (short)jobHistory.OverrunException);
			db.AddInParameter(dbCommand, "@SET_TIME_MILLISECS", DbType.Int32, jobHistory.SetTimeInMilliseconds);
			// Uses the global machine id, not jobHistory.MachineId.
			db.AddInParameter(dbCommand, "@MACHINE_ID", DbType.Int16, GlobalSettings.MachineId);
			db.AddInParameter(dbCommand, "@DUE_DATE", DbType.DateTime, jobHistory.DueDate);
			db.AddInParameter(dbCommand, "@MONITORING_DUE_DATE", DbType.DateTime, jobHistory.MonitoringDueDate);
			db.AddInParameter(dbCommand, "@DEPENDENCY_INCLUDE", DbType.Int16, jobHistory.DependencyInclude);
			db.AddInParameter(dbCommand, "@PERF_RES_INCLUDE", DbType.Int16, jobHistory.PerformedResourceInclude);
			db.AddInParameter(dbCommand, "@USE_ADV_WORKFLOW_RULES", DbType.Int16, jobHistory.UseAdvWorkflowRules);
			// An empty or null sub-job id is stored as SQL NULL rather than converted; the started
			// sub-job and target process ids below are handled the same way.
			if (string.IsNullOrEmpty(jobHistory.SubJobId))
				db.AddInParameter(dbCommand, "@SUB_JOB_ID", DbType.Binary, System.DBNull.Value);
			else
				db.AddInParameter(dbCommand, "@SUB_JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.SubJobId));
			if (string.IsNullOrEmpty(jobHistory.StartedSubJobId))
				db.AddInParameter(dbCommand, "@STARTED_SUB_JOB_ID", DbType.Binary, System.DBNull.Value);
			else
				db.AddInParameter(dbCommand, "@STARTED_SUB_JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.StartedSubJobId));
			
			db.AddInParameter(dbCommand, "@TIME_PENDING_IN_SECS", DbType.Int32, jobHistory.TimePendingInSeconds);
			db.AddInParameter(dbCommand, "@TARGET_TIME_IN_SECONDS", DbType.Int32, jobHistory.TargetTimeInSeconds);
			db.AddInParameter(dbCommand, "@WORKING_TIME_PENDING_IN_SECS", DbType.Int32, jobHistory.WorkingTimePendingInSeconds);
			db.AddInParameter(dbCommand, "@PROCESS_NAME", DbType.String, jobHistory.ProcessName);
			db.AddInParameter(dbCommand, "@EXPECTED_COST", DbType.Double, jobHistory.ExpectedCost);
			db.AddInParameter(dbCommand, "@ACTIVITY_TYPE", DbType.Int32, jobHistory.ActivityType);
			db.AddInParameter(dbCommand, "@DESIGN_TIME_TYPE", DbType.Int32, jobHistory.NodeType);
			db.AddInParameter(dbCommand, "@Automatic", DbType.Int16, jobHistory.AutomaticType);
			db.AddInParameter(dbCommand, "@DocumentCount", DbType.Int32, jobHistory.DocumentCount);
			db.AddInParameter(dbCommand, "@PageCount", DbType.Int32, jobHistory.PageCount);
			db.AddInParameter(dbCommand, "@CompletedByDA", DbType.Int16, jobHistory.CompletedByDigitalAssistant);
			
			if (string.IsNullOrEmpty(jobHistory.TargetProcessId))
				db.AddInParameter(dbCommand, "@targetProcessId", DbType.Binary, System.DBNull.Value);
			else
				db.AddInParameter(dbCommand, "@targetProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.TargetProcessId));
		}
		else
		{
			// Same statement without DUE_DATE and MONITORING_DUE_DATE; the simulation placeholders
			// are filled the same way.
			sqlStatement.AppendFormat(@"Insert into JOB_HISTORY 
				      (NODE_ID,EMBEDDED_PROCESS_COUNT,	NODE_NAME,RESOURCE_ID,SET_TIME,JOB_ID,PROCESS_ID,VERSION,PERFORMED,	OVERRUN,
				      COST,	TIME_SPENT_IN_SECONDS, WORKING_TIME_SPENT_IN_SECONDS, NODE_ID_AFTER_DECISION, OVERRUN_EXCEPTION, 
				      SET_TIME_MILLISECS, MACHINE_ID, DEPENDENCY_INCLUDE, PERF_RES_INCLUDE, USE_ADV_WORKFLOW_RULES, SUB_JOB_ID, 
				      STARTED_SUB_JOB_ID, TIME_PENDING_IN_SECS, TARGET_TIME_IN_SECONDS, WORKING_TIME_PENDING_IN_SECS, PROCESS_NAME, EXPECTED_COST,
                      ACTIVITY_TYPE,DESIGN_TIME_TYPE, AUTOMATIC, DOCUMENT_COUNT, PAGE_COUNT, COMPLETED_BY_DA, TARGET_PROCESS_ID{0}) 
                      Values(@NODE_ID,@EMBEDDED_PROCESS_COUNT,@NODE_NAME,@RESOURCE_ID,@SET_TIME,@JOB_ID,@PROCESS_ID,@VERSION,@PERFORMED,@OVERRUN,
				      @COST,@TIME_SPENT_IN_SECONDS, @WORKING_TIME_SPENT_IN_SECONDS, @NODE_ID_AFTER_DECISION, @OVERRUN_EXCEPTION, 
				      @SET_TIME_MILLISECS, @MACHINE_ID, @DEPENDENCY_INCLUDE, @PERF_RES_INCLUDE, @USE_ADV_WORKFLOW_RULES, @SUB_JOB_ID, 
				      @STARTED_SUB_JOB_ID, @TIME_PENDING_IN_SECS, @TARGET_TIME_IN_SECONDS, @WORKING_TIME_PENDING_IN_SECS, @PROCESS_NAME, @EXPECTED_COST, @ACTIVITY_TYPE,@DESIGN_TIME_TYPE, 
                      @Automatic, @DocumentCount, @PageCount, @CompletedByDA, @targetProcessId{1})", activitySqlGenerator.GetSimulationIdColumnName(simulated), activitySqlGenerator.GetSimulationIdVariableName(simulated));

			// The parameters bound after this line repeat the first branch except for the two
			// due-date parameters, so a new column has to be added to both branches.
			dbCommand = db.GetSqlStringCommand(sqlStatement.ToString());

			//Because of the way commonlogic / proxy logic creates an object via the Factory class during process node edit calls, the
			//object needs tells itself (the NodeType > NodeTypeCollection(with collection of nodes)) not to Automatically Populate
			//of its embedded resources (like participant > user > userpicture), otherwise a very deep object tree (in memory) gets created resulting in
			//deadlock condition with the embedded nodes across jobs, which should not be the behavior in this case. The simple logic is -- if
			//the NodeType Object is explicity populated with a Nodes (Job Node Object), we should respect it during both read / write operations, 
			//and not Automatically Populate it, when we reterive it back from the factory anywhere else other than the creator of the object.
			jobHistory.Node.AutomaticallyPopulate = false;

			// Node was dereferenced on the line above, so a history entry without a Node throws in
			// this branch, though the first branch never touches Node.
			db.AddInParameter(dbCommand, "@NODE_ID", DbType.Int16, jobHistory.NodeId);
			db.AddInParameter(dbCommand, "@EMBEDDED_PROCESS_COUNT", DbType.Int16, jobHistory.EmbeddedProcessCount);
			db.AddInParameter(dbCommand, "@NODE_NAME", DbType.String, jobHistory.NodeName);
			db.AddInParameter(dbCommand, "@RESOURCE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.Resource.Id));
			db.AddInParameter(dbCommand, "@SET_TIME", DbType.DateTime, jobHistory.SetTime);
			db.AddInParameter(dbCommand, "@JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.JobId));
			db.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.ProcessId));
			db.AddInParameter(dbCommand, "@VERSION", DbType.Double, jobHistory.Version);
			db.AddInParameter(dbCommand, "@PERFORMED",DbType.Int16, (short)jobHistory.Status);
			db.AddInParameter(dbCommand, "@OVERRUN", DbType.Int16, jobHistory.Overrun);
			db.AddInParameter(dbCommand, "@COST", DbType.Double, jobHistory.Cost);
			db.AddInParameter(dbCommand, "@TIME_SPENT_IN_SECONDS", DbType.Int32, jobHistory.TimeSpentInSeconds);
			db.AddInParameter(dbCommand, "@WORKING_TIME_SPENT_IN_SECONDS", DbType.Int32, jobHistory.WorkingTimeSpentInSeconds);
			db.AddInParameter(dbCommand, "@NODE_ID_AFTER_DECISION", DbType.Int16, jobHistory.NodeIdAfterDecision);
			db.AddInParameter(dbCommand, "@OVERRUN_EXCEPTION", DbType.Int16, (short)jobHistory.OverrunException);
			db.AddInParameter(dbCommand, "@SET_TIME_MILLISECS", DbType.Int32, jobHistory.SetTimeInMilliseconds);
			db.AddInParameter(dbCommand, "@MACHINE_ID", DbType.Int16, GlobalSettings.MachineId);
			db.AddInParameter(dbCommand, "@DEPENDENCY_INCLUDE", DbType.Int16, jobHistory.DependencyInclude);
			db.AddInParameter(dbCommand, "@PERF_RES_INCLUDE", DbType.Int16, jobHistory.PerformedResourceInclude);
			db.AddInParameter(dbCommand, "@USE_ADV_WORKFLOW_RULES", DbType.Int16, jobHistory.UseAdvWorkflowRules);
			if (string.IsNullOrEmpty(jobHistory.SubJobId))
				db.AddInParameter(dbCommand, "@SUB_JOB_ID", DbType.Binary, System.DBNull.Value);
			else
				db.AddInParameter(dbCommand, "@SUB_JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.SubJobId));
			if (string.IsNullOrEmpty(jobHistory.StartedSubJobId))
				db.AddInParameter(dbCommand, "@STARTED_SUB_JOB_ID", DbType.Binary, System.DBNull.Value);
			else
				db.AddInParameter(dbCommand, "@STARTED_SUB_JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.StartedSubJobId));
			
			db.AddInParameter(dbCommand, "@TIME_PENDING_IN_SECS", DbType.Int32, jobHistory.TimePendingInSeconds);
			db.AddInParameter(dbCommand, "@TARGET_TIME_IN_SECONDS", DbType.Int32, jobHistory.TargetTimeInSeconds);
			db.AddInParameter(dbCommand, "@WORKING_TIME_PENDING_IN_SECS", DbType.Int32, jobHistory.WorkingTimePendingInSeconds);
			db.AddInParameter(dbCommand, "@PROCESS_NAME", DbType.String, jobHistory.ProcessName);
			db.AddInParameter(dbCommand, "@EXPECTED_COST", DbType.Double, jobHistory.ExpectedCost);
			db.AddInParameter(dbCommand, "@ACTIVITY_TYPE", DbType.Int32, jobHistory.ActivityType);
			db.AddInParameter(dbCommand, "@DESIGN_TIME_TYPE", DbType.Int32, jobHistory.NodeType);
			db.AddInParameter(dbCommand, "@Automatic", DbType.Int16, jobHistory.AutomaticType);
			db.AddInParameter(dbCommand, "@DocumentCount", DbType.Int32, jobHistory.DocumentCount);
			db.AddInParameter(dbCommand, "@PageCount", DbType.Int32, jobHistory.PageCount);
			db.AddInParameter(dbCommand, "@CompletedByDA", DbType.Int16, jobHistory.CompletedByDigitalAssistant);
			
			if (string.IsNullOrEmpty(jobHistory.TargetProcessId))
				db.AddInParameter(dbCommand, "@targetProcessId", DbType.Binary, System.DBNull.Value);
			else
				db.AddInParameter(dbCommand, "@targetProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.TargetProcessId));
		}

		// The SimulationId parameter is added only for simulated entries, matching the extra
		// column that the generator put into the statement.
		if(dbCommand != null)
		{
			if (simulated)
			{
				// Binds the simulation id that the inserted row carries when the entry is
				// simulated.
				db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.SimulationId));
			}

			db.ExecuteNonQuery(dbCommand);
		}
	}
	catch (DbException dbExcp)
	{
		// Only database exceptions are wrapped as DBError system exceptions; other failures, such
		// as an id string that cannot be converted to bytes, propagate unchanged.
		throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, dbExcp);
	}
}
#endregion

#region bool CopyJobToLiveDB(JobDetailsToMoveTo jobDetailsToMoveToLive) Method added On 6-Aug-2004
/// <summary>
/// Copies job to live DB
/// </summary>
/// <param name="jobDetailsToMoveToLive">Job details containing job details </param>
/// <returns>boolean, if final Batch history been sent - true else false</returns>
public bool CopyJobToLiveDB(JobDetailsToMoveTo jobDetailsToMoveToLive) 
{
	// Other members of the details object are dereferenced without their own checks, so they must
	// be set by the caller.
	ArgumentValidator.ValidateForNotNull("jobDetailsToMoveToLive", jobDetailsToMoveToLive);

	// The variable history and job history of the current batch are written on every call, whether
	// or not it is the final batch.
	AddJobVariableHistoryCollection(jobDetailsToMoveToLive.VariableHistoryCollection);
	// The false argument is passed to AddJobHistory; its meaning lies in that overload.
	AddJobHistory(jobDetailsToMoveToLive.JobHistoryType, false);

	// The job itself is copied only when both the job-history batch and the variable-history batch
	// are final, so earlier batches add history rows only.
	if (jobDetailsToMoveToLive.JobHistoryType.FinalBatch 
		&& jobDetailsToMoveToLive.VariableHistoryCollection.FinalBatch)
	{
		// Sub-jobs and the main job go into one collection, so a single AddJobCollection call
		// inserts all of them.
		JobCollection jobCollection = new JobCollection(jobDetailsToMoveToLive.SubJobs);
		jobCollection.Add(jobDetailsToMoveToLive.Job);
		
		try
		{
			AddJobCollection(jobCollection);
		}
		catch (DbException dbEx)
		{
			// A primary-key violation means the job rows already exist in the live database; the
			// call returns true and skips every later step, including variables, notes and roles.
			if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
			{
				return true;
			}
			// Any other database error is rethrown with its stack trace kept.
			throw;
		}
		// These collections are written only after the job rows exist, and each one is written by
		// its own call.
		AddJobVariableCollection(jobDetailsToMoveToLive.VariableCollection);
		AddJobNoteCollection(jobDetailsToMoveToLive.JobNoteCollection);
        workqueueDefinitionRepository.AddFinishedMetadataCollectionToLiveJob(jobDetailsToMoveToLive.Job.JobIdentity, jobDetailsToMoveToLive.WorkQueueDefinitionSummaryCollection);

		// Only case jobs get a case instance, which pairs the case reference with the job id.
		if (jobDetailsToMoveToLive.Job.JobType == JobType.CaseJob)
		{
			caseCommonRepository.AddCaseInstance(new CaseIdentity{CaseReference = jobDetailsToMoveToLive.CaseReference, CaseId = jobDetailsToMoveToLive.Job.Id});
		}
		// The job's creator is passed along with the roles collection.
		AddJobRoles(jobDetailsToMoveToLive.JobRolesCollection, false, jobDetailsToMoveToLive.Job.Creator);
		AddJobMilestoneCollection(jobDetailsToMoveToLive.JobMilestoneCollection);
		AddJobEventCollection(jobDetailsToMoveToLive.JobEventCollection);
		AddJobStateHistoryCollection(jobDetailsToMoveToLive.JobStateHistoryCollection);
		AddJobDocumentSetDocuments(jobDetailsToMoveToLive.Job.JobIdentity, jobDetailsToMoveToLive.JobDocumentCollection);
	}

	// Example: job history final and variable history not final returns false; both final returns
	// true once the copy has finished; job history not final returns false whatever the variable
	// flag says.
	if (jobDetailsToMoveToLive.JobHistoryType.FinalBatch)
	{
		return jobDetailsToMoveToLive.VariableHistoryCollection.FinalBatch;
	}
	else
	{
		return false;
	}
}
#endregion

#region AddJobVariablesHistory(JobVariableHistoryCollection jobVariableHistoryCollection) Method added On 6-Aug-2004
/// <summary>
/// Adds the variables to the History DB that are passed in the Variable collection
/// </summary>
/// <param name="jobVariableHistoryCollection">JobVariablesHistoryCollection containing job variables</param>
public void AddJobVariablesHistory(JobVariableHistoryCollection jobVariableHistoryCollection)
{
	// Each history entry is saved by its own call, so a failure partway leaves the earlier entries
	// stored.
	ArgumentValidator.ValidateForNotNull("jobVariableHistoryCollection", jobVariableHistoryCollection);
	
	foreach (JobVariableHistory jobVariableHistory in jobVariableHistoryCollection)
	{
		InternalSaveJobVariableHistory(jobVariableHistory);
	}
}
#endregion

#region AddRestartJobHistory(JobHistory jobHistory) Method added On 6-Aug-2004
/// <summary>
/// Adds the Restart Job History
/// </summary>
/// <param name="jobHistory">Job history contains job history collection</param>
public void AddRestartJobHistory(JobHistory jobHistory)
{
	// Checks the entry, its Process and a non-empty JobId, because the lookups and AddJobHistory
	// below rely on them.
	ArgumentValidator.ValidateForNotNull("JobHistory", jobHistory);

	ArgumentValidator.ValidateForNotNull("Process", jobHistory.Process);

	ArgumentValidator.ValidateStringForNotNullOrEmpty("Job id", jobHistory.JobId);

	IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

	StringCollection participants = null;

	// A node id of zero or less is treated as the start of the job, and no lookup is made.
	if (jobHistory.NodeId > 0)
	{
		// Name and type are both read from the process definition and overwrite whatever the entry
		// already held.
		jobHistory.NodeName = processRepository.GetNodeName(jobHistory.Process, NodeType.ActivityType, jobHistory.NodeId);
		jobHistory.NodeType = (short)processRepository.GetNodeType(jobHistory.Process, jobHistory.NodeId, ref participants, false);

		// For a process node, the name just looked up is used as a process id, and the entry is
		// renamed to the latest name stored for that process.
		if (jobHistory.NodeType == (short)NodeType.Process)
		{
			ProcessIdentity processIdentity = new ProcessIdentity();
			processIdentity.Id = jobHistory.NodeName;
			jobHistory.NodeName = processRepository.GetLatestProcessNameForID(processIdentity);
		}
	}
	else
	{
		// The start of a job is recorded under a fixed name, so any NodeName set by the caller is
		// replaced.
		jobHistory.NodeName = "Start Node";
	}

	// Saved through the single-argument AddJobHistory overload after the names are resolved.
	AddJobHistory(jobHistory);
}
#endregion

#region AddVariablesToArchiveDB(VariableCollection variableCollection) Method added On 6-Aug-2004
/// <summary>
/// Adds the variables directly to Archive DB which come from a master process 
/// </summary>
/// <param name="variableCollection">Variable collection containing job variables</param>
public void AddVariablesToArchiveDB(VariableCollection variableCollection)
{
	ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
	try
	{
		// Variables go to the archive connection, not the main one, and each insert runs as its
		// own command with no enclosing transaction.
		DatabaseAccessor db = new DatabaseAccessor(base.ArchiveDBConnectionString, DatabaseType.SqlServer);

		// Validation happens per variable inside the loop, so a bad variable partway through
		// throws after earlier rows were already inserted.
		foreach (Variable variable in variableCollection)
		{
			// Both the variable id and its owner id must be non-empty; the owner id is converted
			// to binary for OWNER_ID.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("VariableIdentity", variable.Identity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("OwnerId", variable.Identity.OwnerId);

			string	sqlStatement = @"INSERT INTO FINISHED_JOB_VARIABLE(
                            OWNER_ID, 
                            VAR_ID, 
                            VERSION, 
                            VAR_TYPE, 
                            VAR_VALUE, 
                            DISPLAY_NAME, 
                            DYNAMIC) 
                             VALUES
                            (@OwnerId,
                            @VarId,  
                            @Version, 
                            @VarType, 
                            @VarValue, 
                            @DisplayName, 
                            @Dynamic)";

			DatabaseCommand dbCommand = db.GetSqlStringCommand(sqlStatement);
			db.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variable.Identity.OwnerId));
			db.AddInParameter(dbCommand, "@Version", DbType.Decimal, variable.Identity.Version);
			db.AddInParameter(dbCommand, "@VarId", DbType.String, variable.Identity.Id);
			// An empty display name is stored as NULL rather than as an empty string.
			if (!string.IsNullOrEmpty(variable.Identity.DisplayName))
			{
				db.AddInParameter(dbCommand, "@DisplayName", DbType.String, variable.Identity.DisplayName);
			}
			else
			{
				db.AddInParameter(dbCommand, "@DisplayName", DbType.String, System.DBNull.Value);
			}
			db.AddInParameter(dbCommand, "@Dynamic", DbType.Int16, variable.Dynamic);
			db.AddInParameter(dbCommand, "@VarType", DbType.Int32, variable.VariableType);

			// A complex variable's value is replaced with XML built from its members before it is
			// stored, which changes the caller's variable object.
			if (variable.VariableType == VariableType.Complex && variable.Value != variable)
			{
				ComplexVariable complexVariable = new ComplexVariable();
				variable.Value = complexVariable.GenerateXMLFromComplexVariableMembers(variable.Value);
			}

			// A null value is written as SQL NULL and skips conversion.
			if (variable.Value == null)
			{
				db.AddInParameter(dbCommand, "@VarValue", DbType.String, System.DBNull.Value);
			}
			else
			{
				// The value is converted as a process variable and written back to variable.Value,
				// so the caller's object changes here as well.
				variable.Value = VariableConverter.ConvertVariableValue(variable.Value, VariableType.ProcessVariable, string.Empty, string.Empty, true);
				db.AddInParameter(dbCommand, "@VarValue", DbType.String, variable.Value);
			}
			// One insert per variable; if a later insert fails, the rows already written stay in
			// place.
			db.ExecuteNonQuery(dbCommand);
		}
	}
	catch (DbException dbExcp)
	{
		// Only database exceptions are wrapped; validation failures from inside the loop propagate
		// unchanged.
		throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, dbExcp);
	}
}
#endregion

#region AddJobVariableHistoryToHistoricalDB(JobVariableHistoryCollection jobVariableHistoryCollection) Method added On 6-Aug-2004
/// <summary>
/// Adds a job variable history to the Historical db if Historical db is setup, else it goes to archive db
/// </summary>
/// <param name="jobVariableHistoryCollection">JobVariablesHistoryCollection containing job variables</param>
[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification="For Now no change in method name")]
public void AddJobVariableHistoryToHistoricalDB(JobVariableHistoryCollection jobVariableHistoryCollection)
{
	try
	{
		// A null or empty collection writes nothing and does not throw, unlike the methods above
		// that validate their argument.
		if (jobVariableHistoryCollection != null && 
			jobVariableHistoryCollection.Count > 0)
		{
			foreach (JobVariableHistory jobVariableHistory in jobVariableHistoryCollection)
			{
				// The job id, node id and embedded process count identify the node the history
				// belongs to, and they are passed next to the history entry.
				JobNodeIdentity jobNodeIdentity = new JobNodeIdentity();
				jobNodeIdentity.JobId = jobVariableHistory.JobIdentity.Id;
				jobNodeIdentity.NodeId = jobVariableHistory.NodeIdentity.Id;
				jobNodeIdentity.EmbeddedProcessCount = jobVariableHistory.EmbeddedProcessCount;
				
				// Each entry is saved separately, so a failure leaves the entries processed before
				// it saved.
				InternalSaveFinishedJobVariableHistory(jobNodeIdentity, jobVariableHistory);
			}
		}
	}
	catch (DbException dbExcp)
	{
		// Database errors from any entry stop the loop and are wrapped as DBError system
		// exceptions.
		throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, dbExcp);
	}
}
#endregion
		#endregion

	}

}
