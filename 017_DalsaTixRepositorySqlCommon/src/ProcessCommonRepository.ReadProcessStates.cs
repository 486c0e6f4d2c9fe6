/*
 * Reads the stored parts of one process definition from the main database, keyed by process id and
 * version. The id is turned from its string form into binary and the version is passed as a
 * decimal. Milestones are read with their escalation triggers. Exceptions are built by merging the
 * default exception catalogue with the process's own mappings. States are read with their
 * restart-node, create-job and business-event actions, and variable display names are filled in
 * through the variable repository. Each method opens its own DatabaseAccessor, turns rows into
 * model objects, and rethrows any DbException as a system exception with the DatabaseError code.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Model;
using DalsaTix.Repository.SqlCommon;
using Agility.Common;
using Agility.Common.Validation;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository: BaseRepository, IProcessRepository
    {
        #region Get Process Milestones
        /// <summary>
        /// Gets the process milestones.
        /// </summary>
        /// <param name="processSummary">The process summary.</param>
        /// <returns>A collection of milestones</returns>
        private MilestoneCollection GetProcessMilestones(ProcessSummary processSummary)
        {
            // The summary, its identity, and the identity's id and version must all be non-null,
            // because the query parameters and the trigger lookup below read every one of them.
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("Identity", processSummary.Identity);
            ArgumentValidator.ValidateForNotNull("Id", processSummary.Identity.Id);
            ArgumentValidator.ValidateForNotNull("Version", processSummary.Identity.Version);

            MilestoneCollection milestoneCollection = new MilestoneCollection();

            try
            {
                DatabaseAccessor ddaDatabase = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                // Get a list of the Milestones from the process model and iterate to retrieve and set all of the required properties
                string sqlStatement = " SELECT MILESTONE, TARGET_TIME, MILESTONE_VAR_ID, RELATIVE, " +
                                    "                                    RELATIVE_TO_MILESTONE, RELATIVE_MILESTONE_SCOPE, RELATIVE_TIME, " +
                                    "                                    STATE, STATE_SCOPE, RELATIVE_TO_COMPLETION_DATE " +
                                    "                                FROM BUSINESS_PROCESS_MILESTONES " +
                                    "                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";
                DatabaseCommand dbCommand = ddaDatabase.GetSqlStringCommand(sqlStatement);

                // The id is held as a string in the model but stored as binary, so it is converted
                // before binding; the version is bound as a decimal.
                ddaDatabase.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                ddaDatabase.AddInParameter(dbCommand, "@Version", DbType.Decimal, processSummary.Identity.Version);

                using (DatabaseReader reader = ddaDatabase.ExecuteReader(dbCommand))
                {
                    // Each row becomes one milestone; a process with no rows yields an empty
                    // collection, not null.
                    while (reader.Read())
                    {
                        Milestone milestone = new Milestone();

                        milestone.Identity = new MilestoneIdentity();

                        milestone.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // TARGET_TIME is stored in whole seconds, so a value of 3600 becomes a
                        // Duration built from 3600 seconds.
                        milestone.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        // A null MILESTONE_VAR_ID means the target time is fixed, and
                        // TargetDurationVariable stays unset.
                        if (!reader.IsDBNull(2))
                        {
                            milestone.TargetDurationVariable = new VariableIdentity();
                            milestone.TargetDurationVariable.Id = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                            // Only case processes resolve a display name, by looking the variable
                            // up with the case as owner at version 0; for other process types only
                            // the id is set.
                            if (processSummary.ProcessType == ProcessType.Case)
                            {
                                milestone.TargetDurationVariable.OwnerId = processSummary.AssociatedCase.CaseId;
                                milestone.TargetDurationVariable.Version = 0;

                                milestone.TargetDurationVariable.DisplayName = this.variableRepository.GetVariableDisplayName(milestone.TargetDurationVariable);
                            }
                        }

                        // RELATIVE is a numeric flag: it is read as a short and then turned into a
                        // boolean, so 0 gives false and any other value, such as 1, gives true.
                        milestone.Relative = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        // Columns 5, 6 and 9 are read only when a relative-to milestone is named,
                        // so they are ignored for rows where column 4 is null.
                        if (!reader.IsDBNull(4))
                        {
                            milestone.RelativeToMilestone = new MilestoneSummary();

                            milestone.RelativeToMilestone.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            milestone.RelativeToMilestone.Scope = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                            milestone.RelativeDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(6), CultureInfo.InvariantCulture));
                            // UseNegative is set on every relative duration read here, whatever
                            // the stored number of seconds.
                            milestone.RelativeDuration.UseNegative = true;
                            milestone.UpdateTargetDateOnRelativeCompletion = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        }

                        // A null STATE leaves milestone.State unset; otherwise its name is trimmed
                        // and its scope is read from column 8.
                        if (!reader.IsDBNull(7))
                        {
                            milestone.State = new StateSummary();

                            milestone.State.Identity.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                            milestone.State.Scope = Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        }

                        // Add the milestone trigger collection to the milestones
                        milestone.Triggers = this.GetMilestoneTriggers(
                            processSummary.Identity,
                            milestone.Identity.Name);

                        milestoneCollection.Add(milestone);
                    }
                }
            }
            catch (DbException dex)
            {
                // Only DbException is wrapped; other failures, such as conversion errors on a
                // column, propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dex);
            }

            return milestoneCollection;
        }

        #endregion

        #region Get Milestone Triggers
        /// <summary>
        /// Gets the milestone triggers.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="milestoneName">Name of the milestone.</param>
        /// <returns>A trigger collection</returns>
        private TriggerCollection GetMilestoneTriggers(
            ProcessIdentity processIdentity,
            string milestoneName)
        {
            // Both the identity and the milestone name must be non-null, since all three query
            // parameters come from them.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneName", milestoneName);
            TriggerCollection triggers = new TriggerCollection();
            
            try
            {
                DatabaseAccessor ddaDatabase = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                // The LEFT JOIN keeps triggers that have no exception map. The subquery matches
                // the mapped process only at its highest stored version, so the name shown is
                // always taken from the latest version. ORDER BY returns the triggers from the
                // shortest to the longest escalation time.
                string sqlStatement = " SELECT MILESTONES_ESCALATIONS.MILESTONE_ESCALATION_ID, " +
                                            "                                    MILESTONES_ESCALATIONS.ESCALATION_TIME_IN_SECONDS, " +
							                "                                    MILESTONES_ESCALATIONS.EXCEPTION_MAP_ID," +
                 			                "                                    BUSINESS_PROCESS.PROCESS_NAME," +
                                            "                                    MILESTONES_ESCALATIONS.ALERT_TASK_DATA" +
							                "                                FROM MILESTONES_ESCALATIONS " +
							                "                                    LEFT JOIN BUSINESS_PROCESS " +
							                "                                        ON MILESTONES_ESCALATIONS.EXCEPTION_MAP_ID = BUSINESS_PROCESS.PROCESS_ID" +
                                            "                                        AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS " +
                                            "                                        WHERE PROCESS_ID = MILESTONES_ESCALATIONS.EXCEPTION_MAP_ID)" +
							                "                                WHERE MILESTONES_ESCALATIONS.PROCESS_ID = @ProcessID " +
							                "                                    AND MILESTONES_ESCALATIONS.VERSION = @Version" +
							                "                                    AND MILESTONES_ESCALATIONS.MILESTONE = @Milestone                                     " +
                                            "                                ORDER BY ESCALATION_TIME_IN_SECONDS";

                DatabaseCommand dbCommand = ddaDatabase.GetSqlStringCommand(sqlStatement);

                ddaDatabase.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                ddaDatabase.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The milestone name is passed exactly as given; GetProcessMilestones passes the
                // trimmed name it read.
                ddaDatabase.AddInParameter(dbCommand, "@Milestone", DbType.String, milestoneName);

                using (DatabaseReader reader = ddaDatabase.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        Trigger trigger = new Trigger();
                        // Column 0 is converted to a 16-bit id, so stored values must fit the
                        // short range.
                        trigger.Identity.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        trigger.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        // A non-null EXCEPTION_MAP_ID creates the exception-map identity; its name
                        // is filled in only when the joined process row was found.
                        if (!reader.IsDBNull(2))
                        {
							trigger.ExceptionMap = new ProcessIdentity();
							trigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                        }
                        
                        if (!reader.IsDBNull(3))
						{
							trigger.ExceptionMap.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						}

                        if(!reader.IsDBNull(4))
                        {
                            trigger.AlertTaskDetails = new AlertTaskDetails();
                            // ALERT_TASK_DATA holds the alert task as XML text, which is
                            // deserialized into an AlertTaskDetails object and replaces the
                            // instance created on the line above.
                            trigger.AlertTaskDetails = (AlertTaskDetails)(XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture),
                                typeof(AlertTaskDetails)));
                        }

                        // Triggers are added in query order, so the collection stays sorted by
                        // escalation time.
                        triggers.Add(trigger);
                    }
                }
            }
            catch (DbException dex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dex);
            }

            return triggers;
        }

        #endregion

        #region Get Process Exceptions
        /// <summary>
        /// Gets the process exceptions.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <returns>A list of process exceptions</returns>
        private ProcessExceptionCollection GetProcessExceptions(ProcessData process)
        {
            // Only the identity is checked; its id and version are bound directly below.
            ArgumentValidator.ValidateForNotNull("processIdentity", process.Identity);

            ProcessExceptionCollection processExceptions = new ProcessExceptionCollection();

            try
            {
                DatabaseAccessor ddaDatabase = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                // The inner JOIN keeps only exceptions whose handling process exists, and takes
                // that process at its highest version. The LEFT OUTER JOIN to EXCEPTION keeps a
                // mapping even when its code has no catalogue entry.
                string sqlStatement = " SELECT EXCEPTION.NAME, EXCEPTION.HELP_TEXT, BUSINESS_PROCESS_EXCEPTION.EXCEPTION_CODE, BUSINESS_PROCESS_EXCEPTION.EXCEPTION_PROCESS_ID, BUSINESS_PROCESS.PROCESS_NAME ,BUSINESS_PROCESS.VERSION\r\n" +
										"                                FROM BUSINESS_PROCESS_EXCEPTION JOIN BUSINESS_PROCESS ON BUSINESS_PROCESS_EXCEPTION.EXCEPTION_PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID \r\n" +
										"                                AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_EXCEPTION.EXCEPTION_PROCESS_ID)\r\n" +
										"                                LEFT OUTER JOIN EXCEPTION ON BUSINESS_PROCESS_EXCEPTION.EXCEPTION_CODE = EXCEPTION.CODE \r\n" +
										"                                WHERE BUSINESS_PROCESS_EXCEPTION.PROCESS_ID = @ProcessID AND BUSINESS_PROCESS_EXCEPTION.VERSION = @Version";
                DatabaseCommand dbCommand = ddaDatabase.GetSqlStringCommand(sqlStatement);

                ddaDatabase.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Identity.Id));
                ddaDatabase.AddInParameter(dbCommand, "@Version", DbType.Decimal, process.Identity.Version);

                using (DatabaseReader reader = ddaDatabase.ExecuteReader(dbCommand))
                {
                    // A row whose process column is null is not added, because exceptions are
                    // added only inside the non-null branch below.
                    while (reader.Read())
                    {
                        ProcessException exception = new ProcessException();

                        exception.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        exception.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        exception.Code = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        if (!reader.IsDBNull(3))
                        {
                            // If this exception code corresponds to "Release Other BP" (Code =EXP0024) system exception, then populate the OnRelease BP ID for it.
                            if (Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim() == "EXP0024")
                            {
                                // This branch does not add to the returned collection. It records
                                // the mapped process on the ProcessData passed in, so calling this
                                // method changes process.OnReleaseProcess as a side effect.
                                process.OnReleaseProcess = new ProcessIdentity();
                                process.OnReleaseProcess.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));

                                if (!reader.IsDBNull(4))
                                {
                                    process.OnReleaseProcess.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                                    // The version comes from the joined row, that is, the latest
                                    // stored version of the mapped process, and is read as a
                                    // double.
                                    process.OnReleaseProcess.Version = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                                }
                            }
                            else
                            {
                                exception.Process = new ProcessIdentity();
                                // Every other code keeps its mapped process on the exception
                                // itself, and only these exceptions are returned.
                                exception.Process.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));

                                if (!reader.IsDBNull(4))
                                {
                                    exception.Process.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                                    exception.Process.Version = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                                }

                                processExceptions.Add(exception);
                            }
                        }
                    }
                }
            }
            catch (DbException dex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dex);
            }

            return processExceptions;
        }

        /// <summary>
        /// Reads the exception catalogue that is not marked server-only, ordered by code. When
        /// isExport is true, the version of each linked process is cleared to 0.
        /// </summary>
        private ProcessExceptionCollection GetDefaultProcessExceptions(bool isExport)
        {
            ProcessExceptionCollection processExceptions = new ProcessExceptionCollection();
            try
            {
                DatabaseAccessor ddaDatabase = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                // DISTINCT removes rows that are identical in all five columns; two rows with the
                // same code but different text would both remain.
                string sqlStatement = " SELECT DISTINCT NAME,\r\n" +
                                      "                            EXCEPTION.HELP_TEXT,\r\n" +
                                      "                            EXCEPTION.CODE,\r\n" +
									  "							 EXCEPTION.PROCESS_ID,\r\n" +
									  "							 AVAILABLE_TO_USE  \r\n" +
									  "							FROM EXCEPTION \r\n" +
									  "							WHERE EXCEPTION.SERVER_ONLY = 0 ORDER BY EXCEPTION.CODE";
                DatabaseCommand dbCommand = ddaDatabase.GetSqlStringCommand(sqlStatement);

                using (DatabaseReader reader = ddaDatabase.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        ProcessException exception = new ProcessException();

                        exception.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        exception.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        exception.Code = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

						// A catalogue entry with no PROCESS_ID keeps Process null.
						if (!reader.IsDBNull(3))
						{
                            exception.Process = new ProcessIdentity();
                            exception.Process.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));

                            // The identity object itself is passed, so the call works on this
                            // instance; any value it returns is not used.
                            GetLatestProcessNameForID(exception.Process);

                            // The version is zeroed after the lookup so that nothing the lookup
                            // sets is left in place for exports.
                            if (isExport)
							{
								exception.Process.Version = 0;
							}
                        }

						// AVAILABLE_TO_USE is kept as the raw short value and is not turned into a
						// boolean.
						exception.AvailableToUse = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        processExceptions.Add(exception);
                    }
                }
            }
            catch (DbException dex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dex);
            }

            return processExceptions;
        }

        /// <summary>
        /// Combines the default catalogue with this process's own exception mappings. Catalogue
        /// entries keep their order and text, and only their Process is replaced. For example, with
        /// defaults A, B and C and a process mapping of B to process P, the result is A, B (handled
        /// by P), C.
        /// </summary>
        private ProcessExceptionCollection GetAllProcessExceptions(ProcessData process)
		{
			// IsExport is passed through, so for exports every default linked process has version
			// 0 before any override is applied.
			ProcessExceptionCollection allExceptions = GetDefaultProcessExceptions(process.IsExport);

            // GetProcessExceptions also sets process.OnReleaseProcess while it runs, so this merge
            // updates the ProcessData too.
            foreach (ProcessException exception in GetProcessExceptions(process))
			{
				// Find returns the first default with the same code. If there is none, the result
				// is null and IndexOf returns a negative index, so a mapping whose code is not in
				// the catalogue is dropped.
				ProcessException defaultException = allExceptions.Find(e => e.Code == exception.Code);

                int index = allExceptions.IndexOf(defaultException);
                if (index >= 0)
                {
                    // The process-specific mapping wins over any process the catalogue linked to
                    // that code.
                    allExceptions[index].Process = exception.Process;
                }
            }
			return allExceptions;
		}


        #endregion

        #region Get Process States
        /// <summary>
        /// Gets the process states.
        /// </summary>
        /// <param name="processSummary">The process summary.</param>
        /// <param name="loadProcessWarnings">The load process warnings.</param>
        /// <returns>A list of process states</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to allow build")]
        private StateCollection GetProcessStates(ProcessSummary processSummary, ref StringCollection loadProcessWarnings)
        {
            // The ref warnings collection is handed to the node lookups below, which can add load
            // warnings to it.
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

            StateCollection processStates = new StateCollection();

            try
            {
                ProcessIdentity processIdentity = processSummary.Identity;

                DatabaseAccessor ddaDatabase = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                // Get a list of the Process States and iterate to retrieve and set all of the required properties
                string sqlStatement = " SELECT STATE, STATE_PERCENT, ACTION, ACTION_RESTART_NODE_ID, ACTION_PROCESS_ID,\r\n" +
                                    "                                    ACTION_EVENT_ID, ACTION_STATE_EVENT_IDENTIFIER,\r\n" +
                                    "                                    BUSINESS_PROCESS.PROCESS_NAME, VAR_ID, JOB_TYPE, REF_TYPE \r\n" +
                                    "                                FROM BUSINESS_PROCESS_STATE LEFT OUTER JOIN BUSINESS_PROCESS \r\n" +
                                    "                                    ON BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = ACTION_PROCESS_ID) \r\n" +
                                    "                                WHERE BUSINESS_PROCESS_STATE.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS_STATE.VERSION = @Version";
                DatabaseCommand dbCommand = ddaDatabase.GetSqlStringCommand(sqlStatement);

                ddaDatabase.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                ddaDatabase.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = ddaDatabase.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // Each row becomes one state. Every state always gets a non-null Action,
                        // even when the action columns are all null.
                        State state = new State();
                        state.Identity = new StateIdentity();

                        state.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        state.Percentage = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        state.Action = new StateAction();

                        // A null ACTION leaves ActionType at its default value; otherwise the
                        // stored short is cast straight to StateActionType.
                        if (!reader.IsDBNull(2))
                        {
                            state.Action.ActionType =
                                (StateActionType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        // ACTION_RESTART_NODE_ID holds either a plain node id or XML. The trimmed
                        // raw text is always kept in RestartAtNodeAsString, and an empty string
                        // leaves RestartAtNode unset.
                        if (!reader.IsDBNull(3))
                        {
                            string restartXml = string.Empty;
                            restartXml = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                            state.Action.RestartAtNodeAsString = restartXml;

                            if (restartXml.Length > 0)
                            {
                                state.Action.RestartAtNode = new RestartAtNode();

                                short nodeId;
                                // Text that parses as a short is a node id: "12" sets Id 12 and
                                // then resolves the node type, node name and process name. "0" or
                                // a negative number sets only the id and the process id, with no
                                // lookups.
                                if (Int16.TryParse(restartXml, out nodeId))
                                {
                                    state.Action.RestartAtNode.Id = nodeId;
                                    state.Action.RestartAtNode.ProcessIdentity.Id = processIdentity.Id;

                                    if (nodeId > 0)
                                    {
                                        NodeIdentity tempNodeIdentity = new NodeIdentity();
                                        tempNodeIdentity.Id = nodeId;
                                        // The node type is resolved first because the name lookup
                                        // takes the temporary identity that carries it. The state
                                        // name is passed so that any warning can name the state.
                                        tempNodeIdentity.NodeType = GetNodeType(processIdentity, nodeId, ref loadProcessWarnings, true, state.Identity.Name);

                                        state.Action.RestartAtNode.Name = GetNodeNameForRestartAtNode(processIdentity, tempNodeIdentity, ref loadProcessWarnings, true, state.Identity.Name);
                                        state.Action.RestartAtNode.ProcessIdentity.Name = GetProcessName(processIdentity.Id);
                                    }
                                }
                                else
                                {
                                    // Text that is not a number is parsed as XML by the instance
                                    // just created, and the result replaces that instance.
                                    state.Action.RestartAtNode = state.Action.RestartAtNode.GetRestartAtNodeFromXml(restartXml, ref loadProcessWarnings, true, state.Identity.Name);
                                }
                            }
                        }

                        if (!reader.IsDBNull(4))
                        {
                            // The create-job branch reads columns 7, 9, 8 and 10 only when
                            // ACTION_PROCESS_ID is set; for other rows those columns are ignored.
                            state.Action.CreateJobProcess = new ProcessIdentity();
                            state.Action.CreateJobProcess.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(4));
                            state.Action.CreateJobProcess.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                            // JOB_TYPE is cast from a short straight to CreateJobType.
                            state.Action.CreateJobType = (CreateJobType)Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);

                            if (!reader.IsDBNull(8))
                            {
                                state.Action.SelectedVariable = new VariableIdentity();
                                state.Action.SelectedVariable.Id = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();

                                // For case processes the variable is first looked up with the case
                                // as owner at version 0.
                                if (processSummary.ProcessType == ProcessType.Case)
                                {
                                    VariableIdentity caseVariableIdentity = new VariableIdentity();
                                    caseVariableIdentity.Id = state.Action.SelectedVariable.Id;
                                    caseVariableIdentity.OwnerId = processSummary.AssociatedCase.CaseId;
                                    caseVariableIdentity.Version = 0;

                                    state.Action.SelectedVariable.DisplayName = this.variableRepository.GetVariableDisplayName(caseVariableIdentity);
                                }

                                // If no case name was found, or the process is not a case, the
                                // lookup is tried again with the server as owner. For example, a
                                // case-level miss on variable "X" falls back to the server-level
                                // variable "X".
                                if (String.IsNullOrEmpty(state.Action.SelectedVariable.DisplayName))
                                {
                                    VariableIdentity serverVariablesIdentity = new VariableIdentity();
                                    serverVariablesIdentity.Id = state.Action.SelectedVariable.Id;
                                    serverVariablesIdentity.OwnerId = GlobalSettings.ServerId;
                                    serverVariablesIdentity.Version = 0;

                                    state.Action.SelectedVariable.DisplayName = this.variableRepository.GetVariableDisplayName(serverVariablesIdentity);
                                }
                            }

                            if (!reader.IsDBNull(10))
                            {
                                state.Action.ReferenceType = Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                            }
                        }

                        // If the action event id is null then we have no event
                        if (!reader.IsDBNull(5))
                        {
                            state.Action.BusinessEvent = new BusinessEvent();
                            state.Action.BusinessEvent.EventDefinition.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
                            state.Action.BusinessEvent.EventIdentifier.Id = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                            // When the identifier has no name, its display name is looked up as a
                            // server-owned variable at version 0.
                            if (String.IsNullOrEmpty(state.Action.BusinessEvent.EventIdentifier.Name))
                            {
                                VariableIdentity serverVariablesIdentity = new VariableIdentity();
                                serverVariablesIdentity.Id = state.Action.BusinessEvent.EventIdentifier.Id;
                                serverVariablesIdentity.OwnerId = GlobalSettings.ServerId;
                                serverVariablesIdentity.Version = 0;

                                state.Action.BusinessEvent.EventIdentifier.DisplayName = this.variableRepository.GetVariableDisplayName(serverVariablesIdentity);
                            }
                        }

                        if (state.Action.BusinessEvent != null)
                        {
                            // LastModifiedDate is set to the local time at which the state is
                            // loaded, not to a stored value.
                            state.Action.BusinessEvent.EventDefinition.LastModifiedDate = DateTime.Now;
                        }

                        // Get the Create job mappings
                        VariableMappingCollection stateCreateJobMappings = this.GetProcessStateCreateJobMappings(
                            processSummary,
                            state.Identity.Name);


                        // Create-job mappings are adjusted against the create-job process only
                        // when at least one exists; the result is assigned below even when it is
                        // null or empty.
                        if (stateCreateJobMappings != null && stateCreateJobMappings.Count > 0)
                        {

                            UpdateProcessStateCreateJobTargetVaribleMappings(stateCreateJobMappings, state.Action.CreateJobProcess);

                        }


                        // The mapping collection is stored as returned, so callers may find it
                        // null or empty.
                        state.Action.CreateJobInitParameters = stateCreateJobMappings;

                        EventDefinitionDataMappingCollection stateEventMappings = this.GetProcessStateEventMappings(
                            processSummary,
                            state.Identity.Name);

                        // Event mappings are adjusted against the event definition only when the
                        // collection is non-empty.
                        if (stateEventMappings != null && stateEventMappings.Count > 0)
                        {
                            UpdateProcessStateEventTargetFieldMappings(stateEventMappings, state.Action.BusinessEvent.EventDefinition.Identity);
                        }

                        state.Action.EventProcessInitParameters = stateEventMappings;

                        // Only GlobalProcess maps to process scope; every other process type,
                        // cases included, gives case scope.
                        if (processSummary.ProcessType == ProcessType.GlobalProcess)
                        {
                            state.Scope = (short)AutomationState.StateScope.Process;
                        }
                        else
                        {
                            state.Scope = (short)AutomationState.StateScope.Case;
                        }

                        processStates.Add(state);
                    }
                }
            }
            catch (DbException dex)
            {
                // Failures from the per-state mapping lookups also pass through here, because they
                // run inside this try block.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dex);
            }

            return processStates;
        }
        #endregion
    }
}
