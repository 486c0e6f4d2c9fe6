/*
 * Writes the parts of a process definition into SQL Server tables, one row per item, with every
 * row keyed by the process id (turned from its string form into bytes by BinaryConverter) and the
 * process version. Milestones go to BUSINESS_PROCESS_MILESTONES, and each milestone that has
 * triggers then hands off to SaveMilestoneTriggers. States go to BUSINESS_PROCESS_STATE, and each
 * state then hands off to the create-job and event mapping writers, so child rows are written
 * after their parent row. Exceptions, the fixed on-release exception, default usable resources and
 * access tokens each have their own insert method. Every method builds one parameterized INSERT,
 * opens a new DatabaseAccessor on MainDBConnectionString (the only shared state), runs one command
 * per item, and rethrows a DbException as a system exception with ErrorCode.DatabaseAccessError.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Triggers;
    using DalsaTix.Core.Model.Variables;


    /// <summary>
    /// Common Repository layer to provide the common functionality for all the Process/Job related activities
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Private Methods

        /// <summary>
        /// Adds the process milestones to BUSINESS_PROCESS_MILESTONES table in DB.
        /// </summary>
        /// <param name="processIdentity">Process identity.</param>
        /// <param name="milestones">Collection of Milestones.</param>
        private void AddProcessMilestones(ProcessIdentity processIdentity, MilestoneCollection milestones)
        {
            // These checks run before the try block, so whatever the validator raises reaches the
            // caller as is and is not wrapped as a database error.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("milestones", milestones);

            // The try covers every milestone insert; rows already executed before a failing
            // command are not removed by anything in this method.
            try
            {
                // Twelve columns, each filled from the parameter at the same position; every
                // parameter below must be added for each row or the command has no value for it.
                string insertProcessMilestones = @"INSERT INTO BUSINESS_PROCESS_MILESTONES 
								    (PROCESS_ID, VERSION, MILESTONE, TARGET_TIME, MILESTONE_VAR_ID, RELATIVE,
								    RELATIVE_TO_MILESTONE, RELATIVE_MILESTONE_SCOPE, RELATIVE_TIME, STATE, STATE_SCOPE, RELATIVE_TO_COMPLETION_DATE)
							   VALUES
								    (@ProcessId, @Version, @Milestone, @TargetTime, @MilestoneVarID, @Relative,
								    @RelativeToMilestone, @RelativeMilestoneScope, @RelativeTime, @State, @StateScope, @RelativeToCompletionDate)";

                // One accessor serves all milestones of this call, while each milestone still gets
                // its own command object.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                //Traverse through the collection to insert all the Milestones
                foreach (Milestone milStone in milestones)
                {
                    // Milestones without an identity or with an empty name are skipped entirely,
                    // so neither their row nor their triggers are written. Example: a collection
                    // of three where the second has Name "" yields two milestone rows.
                    if (milStone.Identity != null && !String.IsNullOrEmpty(milStone.Identity.Name))
                    {
                        // Stays false unless a relative duration is present; it is decided in the
                        // RelativeDuration branch below.
                        bool relativeToCompletionDate = false;

                        //Starting the Database operation
                        DatabaseCommand command = databaseAccessor.GetSqlStringCommand(insertProcessMilestones);

                        //Adding the data.
                        databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        // The version is written as a decimal here and in every other table this
                        // file touches.
                        databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                        databaseAccessor.AddInParameter(command, "@Milestone", DbType.String, milStone.Identity.Name);
                        // The target duration is stored as seconds through the one-argument
                        // ConvertIntoSeconds overload, unlike the relative and trigger durations,
                        // which also pass their Negative flag.
                        databaseAccessor.AddInParameter(command, "@TargetTime", DbType.Int32, Duration.ConvertIntoSeconds(milStone.TargetDuration));

                        // A target duration driven by a variable stores that variable's id;
                        // without one the column is NULL.
                        if (milStone.TargetDurationVariable != null)
                        {
                            databaseAccessor.AddInParameter(command, "@MilestoneVarID", DbType.String, milStone.TargetDurationVariable.Id);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(command, "@MilestoneVarID", DbType.String, DBNull.Value);
                        }

                        // The Relative flag is written as given, independent of whether a relative
                        // milestone or duration is set.
                        databaseAccessor.AddInParameter(command, "@Relative", DbType.Boolean, milStone.Relative);

                        // When the milestone is relative to another milestone, both its name and
                        // scope are stored; otherwise the name is NULL and the scope is written as
                        // 0, not NULL. RelativeToMilestone.Identity is dereferenced without a
                        // check.
                        if (milStone.RelativeToMilestone != null)
                        {
                            databaseAccessor.AddInParameter(command, "@RelativeToMilestone", DbType.String, milStone.RelativeToMilestone.Identity.Name);
                            databaseAccessor.AddInParameter(command, "@RelativeMilestoneScope", DbType.Int16, milStone.RelativeToMilestone.Scope);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(command, "@RelativeToMilestone", DbType.String, DBNull.Value);
                            databaseAccessor.AddInParameter(command, "@RelativeMilestoneScope", DbType.Int16, 0);
                        }

                        // The relative time is converted with the duration's Negative flag passed
                        // along. RELATIVE_TO_COMPLETION_DATE can only be true here: with
                        // RelativeDuration null, RelativeTime is 0 and the flag stays false even
                        // if UpdateTargetDateOnRelativeCompletion is set.
                        if (milStone.RelativeDuration != null)
                        {
                            databaseAccessor.AddInParameter(command, "@RelativeTime", DbType.Int32, Duration.ConvertIntoSeconds(milStone.RelativeDuration, milStone.RelativeDuration.Negative));
                            relativeToCompletionDate = milStone.UpdateTargetDateOnRelativeCompletion;
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(command, "@RelativeTime", DbType.Int32, 0);
                        }

                        // Added only after the branch above because its value is settled there.
                        databaseAccessor.AddInParameter(command, "@RelativeToCompletionDate", DbType.Boolean, relativeToCompletionDate);

                        // Same pattern as the relative milestone: a state gives its name and
                        // scope, no state gives NULL and scope 0.
                        if (milStone.State != null)
                        {
                            databaseAccessor.AddInParameter(command, "@State", DbType.String, milStone.State.Identity.Name);
                            databaseAccessor.AddInParameter(command, "@StateScope", DbType.Int16, milStone.State.Scope);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(command, "@State", DbType.String, DBNull.Value);
                            databaseAccessor.AddInParameter(command, "@StateScope", DbType.Int16, 0);
                        }

                        //Execute the Command
                        databaseAccessor.ExecuteNonQuery(command);

                        // Triggers are saved only after this milestone's own row has been
                        // executed, and only for milestones that passed the name check, since the
                        // trigger rows carry the same process id, version and milestone name.
                        if (milStone.Triggers != null)
                        {
                            this.SaveMilestoneTriggers(processIdentity, milStone);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated; it is handed to CreateSystemException and the
                // result is thrown, while other exception types pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Save the Milestone triggers
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="milestone">Milestone</param>
        private void SaveMilestoneTriggers(ProcessIdentity processIdentity, Milestone milestone)
        {
            // milestone.Triggers itself is not checked here; the caller in this file invokes this
            // method only when Triggers is non-null.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("milestone", milestone);

             try
            {
                 // Each trigger becomes one MILESTONES_ESCALATIONS row identified by process id,
                 // version, milestone name and the trigger's own id.
                 string insertMilestoneTriggers = @"INSERT INTO MILESTONES_ESCALATIONS 
                                    (PROCESS_ID, VERSION, MILESTONE, MILESTONE_ESCALATION_ID, 
                                    ESCALATION_TIME_IN_SECONDS, EXCEPTION_MAP_ID,ALERT_TASK_DATA)
							   VALUES
								    (@ProcessId, @Version, @Milestone, @EscalationId, 
                                    @EscalationTimeInSeconds, @ExceptionId,@ALERT_TASK_DATA)";

                //create the interface
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Triggers are not filtered, so every entry is inserted and an empty collection
                // writes nothing.
                foreach (Trigger milestoneTrigger in milestone.Triggers)
                {
                    //Starting the Database operation
                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(insertMilestoneTriggers);

                    databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(command, "@Milestone", DbType.String, milestone.Identity.Name);
                    // The trigger id is bound as a 16-bit integer.
                    databaseAccessor.AddInParameter(command, "@EscalationId", DbType.Int16, milestoneTrigger.Identity.Id);
                    // TargetDuration is dereferenced for its Negative flag, so every trigger needs
                    // a non-null TargetDuration; the stored value is in seconds with that flag
                    // passed along.
                    databaseAccessor.AddInParameter(command, "@EscalationTimeInSeconds", DbType.Int32, Duration.ConvertIntoSeconds(milestoneTrigger.TargetDuration, milestoneTrigger.TargetDuration.Negative));

                    // The exception map id is stored as bytes only when a map is set and its id is
                    // non-empty; otherwise the column is NULL.
                    if (milestoneTrigger.ExceptionMap != null && !String.IsNullOrEmpty(milestoneTrigger.ExceptionMap.Id))
                    {
                        databaseAccessor.AddInParameter(command, "@ExceptionId", DbType.Binary, BinaryConverter.ConvertStringToByte(milestoneTrigger.ExceptionMap.Id));
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(command, "@ExceptionId", DbType.Binary, DBNull.Value);
                    }
                    
                    // Alert task details are serialized with XmlConverter and stored as a string;
                    // absent details give NULL.
                    if (milestoneTrigger.AlertTaskDetails != null)
                    {
                        databaseAccessor.AddInParameter(command, "@ALERT_TASK_DATA", DbType.String, XmlConverter.ConvertToXml(milestoneTrigger.AlertTaskDetails));
                    }
                     else
                    {
                        databaseAccessor.AddInParameter(command, "@ALERT_TASK_DATA", DbType.String, DBNull.Value);
                    }

                    //Execute the Command
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException dbException)
            {
                // A database failure on any trigger ends the loop; triggers already inserted for
                // this milestone are left as written.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Adds the states to the BUSINESS_PROCESS_STATE table in DB.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="states">Process States</param>
        /// <param name="isImport">Is the Process being Imported.</param>
        private void AddProcessStates(ProcessIdentity processIdentity, StateCollection states, bool isImport)
        {
            // isImport is not validated; it only changes how the restart node column is filled.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("states", states);

            try
            {
                // Twelve columns per state; after each state's row its create-job and event
                // mapping rows follow.
                string insertProcessStates = @"INSERT INTO BUSINESS_PROCESS_STATE
								    (PROCESS_ID, VERSION, STATE, JOB_TYPE, STATE_PERCENT, ACTION, ACTION_EVENT_ID,
								     ACTION_PROCESS_ID, ACTION_RESTART_NODE_ID, ACTION_STATE_EVENT_IDENTIFIER, 
                                     REF_TYPE, VAR_ID)
							   VALUES
								    (@ProcessId, @Version, @State, @JobType, @StatePercent, @Action, @ActionEventId,
								     @ActionProcessId, @ActionRestartNodeId, @ActionStateEventIdentifier, 
                                     @RefType, @VarId)";

                //create the interface
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Each state's Action is dereferenced without a null check, so every state in the
                // collection must carry one.
                foreach (State state in states)
                {
                    //Starting the Database operation
                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(insertProcessStates);

                    databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(command, "@State", DbType.String, state.Identity.Name);
                    // The CreateJobType and ActionType values are cast to short to match their
                    // Int16 parameters.
                    databaseAccessor.AddInParameter(command, "@JobType", DbType.Int16, (short)state.Action.CreateJobType);
                    databaseAccessor.AddInParameter(command, "@StatePercent", DbType.Int16, state.Percentage);
                    databaseAccessor.AddInParameter(command, "@Action", DbType.Int16, (short)state.Action.ActionType);

                    // An event id is written only when the action has a business event whose event
                    // definition identity id is non-empty; the definition and its identity are
                    // dereferenced whenever BusinessEvent is set.
                    if (state.Action.BusinessEvent != null && !String.IsNullOrEmpty(state.Action.BusinessEvent.EventDefinition.Identity.Id))
                    {
                        databaseAccessor.AddInParameter(command, "@ActionEventId", DbType.Binary, BinaryConverter.ConvertStringToByte(state.Action.BusinessEvent.EventDefinition.Identity.Id));
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(command, "@ActionEventId", DbType.Binary, DBNull.Value);
                    }

                    // The process to create a job from is written as bytes only when it is set and
                    // has a non-empty id, else NULL.
                    if (state.Action.CreateJobProcess != null && !String.IsNullOrEmpty(state.Action.CreateJobProcess.Id))
                    {
                        databaseAccessor.AddInParameter(command, "@ActionProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(state.Action.CreateJobProcess.Id));
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(command, "@ActionProcessId", DbType.Binary, DBNull.Value);
                    }
                    // On import the restart node arrives as text and is stored unchanged, or as
                    // NULL when empty; the node object is not consulted at all.
                    if (isImport)
                    {
                        if (!String.IsNullOrEmpty(state.Action.RestartAtNodeAsString))
                        {
                            databaseAccessor.AddInParameter(command, "@ActionRestartNodeId", DbType.String, state.Action.RestartAtNodeAsString);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(command, "@ActionRestartNodeId", DbType.String, DBNull.Value);
                        }
                    }
                    else if ((state.Action.RestartAtNode != null) && (state.Action.RestartAtNode.ParentNode != null))
                    {
                        // Outside import, a restart node that has a parent node is serialized
                        // whole into XML, and that XML text is stored instead of just an id.
                        XmlData xmlData = new XmlData();
                        state.Action.RestartAtNode.ConvertToXml(xmlData);
                        databaseAccessor.AddInParameter(command, "@ActionRestartNodeId", DbType.String, xmlData.Xml);
                    }
                    else
                    {
                        // Otherwise only the restart node's id is stored, written as text, or NULL when there is no restart node.
                        databaseAccessor.AddInParameter(command, "@ActionRestartNodeId", DbType.String, 
                            state.Action.RestartAtNode != null ? (object)state.Action.RestartAtNode.Id.ToString(CultureInfo.CurrentCulture) : DBNull.Value);
                    }

                    // The state event identifier comes from the same business event but from
                    // EventIdentifier rather than EventDefinition, and it is stored as a string,
                    // not bytes.
                    if (state.Action.BusinessEvent != null && !String.IsNullOrEmpty(state.Action.BusinessEvent.EventIdentifier.Id))
                    {
                        databaseAccessor.AddInParameter(command, "@ActionStateEventIdentifier", DbType.String, state.Action.BusinessEvent.EventIdentifier.Id);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(command, "@ActionStateEventIdentifier", DbType.String, DBNull.Value);
                    }

                    // ReferenceType is bound directly with no null handling.
                    databaseAccessor.AddInParameter(command, "@RefType", DbType.Int16, state.Action.ReferenceType);

                    // The selected variable's id is stored when present and non-empty, else NULL.
                    if (state.Action.SelectedVariable != null && !String.IsNullOrEmpty(state.Action.SelectedVariable.Id))
                    {
                        databaseAccessor.AddInParameter(command, "@VarId", DbType.String, state.Action.SelectedVariable.Id);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(command, "@VarId", DbType.String, DBNull.Value);
                    }


                    //Execute the Command
                    databaseAccessor.ExecuteNonQuery(command);


                    // Create-job mappings are written whenever the list exists, even if it is
                    // empty, in which case the loop inserts nothing; event mappings also need at
                    // least one entry. Both run after this state's row has been executed.
                    if (state.Action.CreateJobInitParameters != null)
                    {
                        this.SaveProcessStateCreateJobMappings(processIdentity, state);
                    }

                    if (state.Action.EventProcessInitParameters != null && state.Action.EventProcessInitParameters.Count > 0)
                    {
                        this.SaveProcessStateEventMappings(processIdentity, state);
                    }
                }
            }
            catch (DbException dbException)
            {
                // A failure inside one of the mapping writers is already translated there, so this
                // catch only sees errors from the state insert itself.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Saves the process state event mappings.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="state">The state.</param>
        private void SaveProcessStateEventMappings(ProcessIdentity processIdentity, State state)
        {
            // EventProcessInitParameters is enumerated without a null check; the caller in this
            // file invokes this only when it is non-null and non-empty.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("state", state);

            try
            {
                // One STATE_EVENT_DATA row links a target data field to a source variable for this
                // state.
                string insertProcessStates = @"INSERT INTO STATE_EVENT_DATA
								    (PROCESS_ID, VERSION, STATE, DATA_FIELD_ID, VARIABLE_ID)
							   VALUES
								    (@ProcessId, @Version, @State, @DataFieldId, @VariableId)";

                //create the interface
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Every mapping is inserted without filtering; TargetDataField and
                // SourceVariable.Identity must be non-null.
                foreach (EventDefinitionDataMapping mapping in state.Action.EventProcessInitParameters)
                {
                    //Starting the Database operation
                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(insertProcessStates);

                    databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(command, "@State", DbType.String, state.Identity.Name);
                    // The data field id is stored as bytes while the variable id is stored as a
                    // plain string.
                    databaseAccessor.AddInParameter(command, "@DataFieldId", DbType.Binary, BinaryConverter.ConvertStringToByte(mapping.TargetDataField.Id));
                    databaseAccessor.AddInParameter(command, "@VariableId", DbType.String, mapping.SourceVariable.Identity.Id);

                    //Execute the Command
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Saves the process state create job mappings.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="state">The state.</param>
        private void SaveProcessStateCreateJobMappings(ProcessIdentity processIdentity, State state)
        {
            // state.Action.CreateJobInitParameters is enumerated without a null check; the caller
            // here ensures it is non-null.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("state", state);

            try
            {
                // Each STATE_CREATEJOB_INIT row pairs a target variable (INITIALISATION_VAR_ID)
                // with the source variable that supplies its value.
                string insertProcessStates = @"INSERT INTO STATE_CREATEJOB_INIT
								    (PROCESS_ID, VERSION, STATE, INITIALISATION_VAR_ID, VARIABLE_ID)
							   VALUES
								    (@ProcessId, @Version, @State, @InitialisationVarId, @VariableId)";

                //create the interface
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                foreach (VariableMapping mapping in state.Action.CreateJobInitParameters)
                {
                    // Mappings whose source variable has an empty id are skipped. Example: three
                    // mappings with source ids "a", "" and "b" produce two rows.
                    if (!String.IsNullOrEmpty(mapping.SourceVariable.Identity.Id))
                    {
                        //Starting the Database operation
                        DatabaseCommand command = databaseAccessor.GetSqlStringCommand(insertProcessStates);

                        databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                        databaseAccessor.AddInParameter(command, "@State", DbType.String, state.Identity.Name);
                        // TargetVariable.Identity is dereferenced without a check.
                        databaseAccessor.AddInParameter(command, "@InitialisationVarId", DbType.String, mapping.TargetVariable.Identity.Id);

                        databaseAccessor.AddInParameter(command, "@VariableId", DbType.String, mapping.SourceVariable.Identity.Id);

                        //Execute the Command
                        databaseAccessor.ExecuteNonQuery(command);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Adds the exceptions to the BUSINESS_PROCESS_EXCEPTION table in DB.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="exceptions">Process Exceptions</param>
        /// <param name="isImport">Is the Process being Imported.</param>
        private void AddProcessExceptions(ProcessIdentity processIdentity, ProcessExceptionCollection exceptions, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("exceptions", exceptions);

            // The first exception whose Code is "EXP0027" is removed from the passed collection
            // itself, before the try, so the caller sees the shortened collection even if an
            // insert later fails. FindIndex stops at the first match, so only one such entry is
            // removed.
            int unprocessedTaskFoundIndex = exceptions.FindIndex((ProcessException exp) =>
            {
                return (exp.Code == "EXP0027");
            });

            if (unprocessedTaskFoundIndex > -1)
            {
                exceptions.RemoveAt(unprocessedTaskFoundIndex);
            }

            try
            {
                // After that removal the collection may be empty, for example when its only entry
                // had that code; then no accessor is created and nothing is written.
                if (exceptions.Count > 0)
                {
                    string insertProcessExceptions = @"INSERT INTO BUSINESS_PROCESS_EXCEPTION
								    (PROCESS_ID, VERSION, EXCEPTION_CODE, EXCEPTION_PROCESS_ID)
							   VALUES
								    (@ProcessId, @Version, @ExceptionCode, @ExceptionProcessId)";


                    //create the interface
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                    foreach (ProcessException processException in exceptions)
                    {
                        // When importing, an exception is written only if it names a process with
                        // Version above 0; one with no process or with version 0 is skipped. When
                        // not importing, every exception passes this check, including those
                        // without a process.
                        if ((isImport && processException.Process != null && processException.Process.Version > 0) || !isImport)
                        {
                            // Codes that ProcessConstants.IsExcludedException reports as excluded
                            // are never written, whatever isImport is.
                            if (!ProcessConstants.IsExcludedException(processException.Code))
                            {
                                //Starting the Database operation
                                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(insertProcessExceptions);

                                databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                                databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                                databaseAccessor.AddInParameter(command, "@ExceptionCode", DbType.String, processException.Code);

                                // The linked process id is stored as bytes when present, else
                                // NULL; in the non-import path Process may be null and reaches
                                // this branch.
                                if (processException.Process != null && !String.IsNullOrEmpty(processException.Process.Id))
                                {
                                    databaseAccessor.AddInParameter(command, "@ExceptionProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processException.Process.Id));
                                }
                                else
                                {
                                    databaseAccessor.AddInParameter(command, "@ExceptionProcessId", DbType.Binary, DBNull.Value);
                                }

                                //Execute the Command
                                databaseAccessor.ExecuteNonQuery(command);
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Adds the OnRelease End_ProcessHandling and Fail_ProcessHandling to the BUSINESS_PROCESS_EXCEPTION table in DB.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="onReleaseProcessIdentity">Process Identity of OnRelease thinlet.</param>
        private void AddOnReleaseProcessException(ProcessIdentity processIdentity, ProcessIdentity onReleaseProcessIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("onReleaseProcessIdentity", onReleaseProcessIdentity);

            try
            {
                // Same table and columns as AddProcessExceptions, but exactly one row is inserted,
                // with a fixed code.
                string insertProcessExceptions = @"INSERT INTO BUSINESS_PROCESS_EXCEPTION
								    (PROCESS_ID, VERSION, EXCEPTION_CODE, EXCEPTION_PROCESS_ID)
							   VALUES
								    (@ProcessId, @Version, @ExceptionCode, @ExceptionProcessId)";


                //create the interface
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                //Starting the Database operation
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(insertProcessExceptions);

                databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The version comes from processIdentity, the owning process; only the id is taken
                // from onReleaseProcessIdentity.
                databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                // The code is a fixed literal and, unlike the codes written by
                // AddProcessExceptions, is not passed through IsExcludedException.
                databaseAccessor.AddInParameter(command, "@ExceptionCode", DbType.String, "EXP0024");
                databaseAccessor.AddInParameter(command, "@ExceptionProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(onReleaseProcessIdentity.Id));

                //Execute the Command
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Adds the process default usable resources to  ACTIVITY_RESOURCE table in DB.
        /// </summary>
        /// <param name="processData">Process Data</param>
        /// <param name="defaultUsableResources">usable resources </param>
        private void AddProcessDefaultUsableResources(ProcessData processData, ResourceIdentityCollection defaultUsableResources)
        {
            // processData is checked, but its Identity and ServerId are dereferenced below without
            // further checks.
            ArgumentValidator.ValidateForNotNull("processIdentity", processData);
            ArgumentValidator.ValidateForNotNull("defaultUsableResources", defaultUsableResources);
           
            try
            {
                // Each resource identity becomes one ACTIVITY_RESOURCE row tied to the process
                // rather than to a node.
                string insertDefaultUsableResources = @"INSERT INTO ACTIVITY_RESOURCE 
                                    (PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID, USABLE_REQUIRED, SERVER_ID, 
								    SEQ_ASSIGN_ORDER, EXCLUDED)
			    			       VALUES 
                                    (@ProcessId, @Version, @NodeId, @ResourceId, @UsableRequired, @ServerId, 
								    @SeqAssignOrder, @Excluded)";

                //create the interface
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The loop does no deduplication, so a resource listed twice yields two inserts.
                foreach (ResourceIdentity resourceIdentity in defaultUsableResources)
                {
                    //Starting the Database operation
                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(
                        insertDefaultUsableResources);

                    databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                    databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processData.Identity.Version);
                    databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, -1); //default usable resources are on process level
                    databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@UsableRequired", DbType.String, "U"); //  'U' for "Usable" 
                    // The server id is converted to bytes like the other ids and is the same for
                    // every row of this call.
                    databaseAccessor.AddInParameter(command, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.ServerId));
                    // Sequence order and the excluded flag are both fixed at 0 for these default
                    // rows.
                    databaseAccessor.AddInParameter(command, "@SeqAssignOrder", DbType.Int16, 0);
                    databaseAccessor.AddInParameter(command, "@Excluded", DbType.Int16, 0);
                  

                    //Execute the Command
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Adds the process access Tokens to ACCESS_TOKENS table in DB.
        /// </summary>
        /// <param name="processData">Process Data</param>
        /// <param name="resourceAccessTokens">access tokens</param>
        private void AddProcessAccessTokens(ProcessData processData, ResourceAccessCollection resourceAccessTokens)
        {
            // processData is checked, but its Identity and ServerId are dereferenced below without
            // further checks.
            ArgumentValidator.ValidateForNotNull("processIdentity", processData);
            ArgumentValidator.ValidateForNotNull("resourceAccessTokens", resourceAccessTokens);
            
            try
            {
                // The @ProcessId parameter fills the OWNER_ID column; parameters are matched by
                // name, not by position in the column list.
                string insertProcessAccessTokens = @"INSERT INTO ACCESS_TOKEN 
                                    (OWNER_ID, ACCESS_TYPE, VERSION, RESOURCE_ID, SERVER_ID, PERMISSION_TYPE)
			    			       VALUES 
                                    (@ProcessId, @AccessType, @Version, @ResourceId, @ServerId, @PermissionType)";

                //create the interface
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // One ACCESS_TOKEN row per entry; each entry's ResourceIdentity is dereferenced
                // without a check.
                foreach (ResourceAccess resourceAccess in resourceAccessTokens)
                {
                    //Starting the Database operation
                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(
                        insertProcessAccessTokens);

                    databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                    // The access and permission type values are cast to short to match their Int16
                    // parameters.
                    databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, (short)resourceAccess.AccessType);
                    databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, processData.Identity.Version);
                    databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceAccess.ResourceIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.ServerId));
                    databaseAccessor.AddInParameter(command, "@PermissionType", DbType.Int16, (short)resourceAccess.PermissionType);
                  
                    //Execute the Command
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        #endregion Private Methods
    }
}
