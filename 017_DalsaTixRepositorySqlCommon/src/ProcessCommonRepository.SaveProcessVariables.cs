/*
 * Writes the parts of a process definition to the database: case compatibility rows, notes,
 * triggers, events, role members and input and output variables. Most writers open one
 * DatabaseAccessor on the main connection string and run one parameterized INSERT per collection
 * item, turning string ids into bytes for binary columns. Any DbException they raise is rethrown
 * as a DATABASE_EXECUTION_ERROR system exception. Business rules and custom services are instead
 * assembled from ProcessData and handed to repositories obtained from RepositoryFactory. Both of
 * those reuse one helper that turns variable identities into ParameterDetails, looking up each
 * variable's type and display name in a VariableCollection.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;

using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.BusinessRules;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;


using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;


namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// The ProcessCommonRepository abstract class provides the public interface implementations that are common all DB-specific repositories that inherits it.
	/// <remarks>
	/// Though this class should provide DB-specific queries or ADO.NET calls, some (especially Transact SQL) are common to all.  So these functions are implemented here.
	///</remarks>
	/// </summary>
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		#region IProcessService Public Interface Implementation
     
        #region IProcessRepository Members
        
        /// <summary>
        /// Chooses between insert and update using the isExists flag. A failed insert can still end
        /// as an update: a primary key violation is routed to
        /// UpdateCaseCompatibilityFragmentVersionOnImport, and every other database error is
        /// wrapped.
        /// </summary>
        public void AddCaseCompatibilityData(CaseCompatibilityData caseCompatibilityData)
        {
            // This runs before the try, so whatever the validator raises reaches the caller as it
            // is and is never wrapped as a database error.
            ArgumentValidator.ValidateForNotNull("caseCompatibilityData", caseCompatibilityData);

            try
            {
                if (!caseCompatibilityData.isExists)
                {
                    // Insert case compatible data entry for the fragment added from the case.
                    string insertString =
                        @"INSERT INTO CASE_DEF_COMP_RUNTIME(CASE_DEF_PROCESS_ID,CASE_DEF_VERSION,CASE_FRAG_PROCESS_ID,CASE_FRAG_VERSION)
							VALUES(@CaseDefID, @CaseDefVersion, @CaseFragID, @CaseFragVersion)";

                    DatabaseAccessor da_user = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                    DatabaseCommand cmd_user = da_user.GetSqlStringCommand(insertString);

                    // Both the case id and the fragment id are strings converted to bytes for
                    // binary columns, and both versions are sent as decimals, so the row links one
                    // exact case version to one exact fragment version.
                    da_user.AddInParameter(cmd_user, "@CaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(caseCompatibilityData.Case.Id));
                    da_user.AddInParameter(cmd_user, "@CaseDefVersion", DbType.Decimal, caseCompatibilityData.Case.Version);
                    da_user.AddInParameter(cmd_user, "@CaseFragID", DbType.Binary, BinaryConverter.ConvertStringToByte(caseCompatibilityData.CaseFragment.Id));
                    da_user.AddInParameter(cmd_user, "@CaseFragVersion", DbType.Decimal, caseCompatibilityData.CaseFragment.Version);

                    da_user.ExecuteNonQuery(cmd_user);
                }
                else
                {
                    UpdateCaseCompatibilityFragmentVersionOnImport(caseCompatibilityData);
                }
            }
            catch (DbException exc)
            {
                // A duplicate key means the row already exists even though isExists said it did
                // not, so the code takes the same update path as the isExists branch instead of
                // failing.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exc, DatabaseType))
                {
                    UpdateCaseCompatibilityFragmentVersionOnImport(caseCompatibilityData);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_EXECUTION_ERROR, exc);
                }
            }
        }

        /// <summary>
        /// Inserts each note with its own command, in the collection's order. Every row gets the
        /// same PROCESS_ID, while the creator, date and actioned columns come from the note. The
        /// loop does not continue after a failure: the first DbException stops it, rows already
        /// written stay written, and the error is wrapped.
        /// </summary>
        public void AddProcessNotes(ProcessIdentity processIdentity, ProcessNoteCollection notes)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("notes", notes);

            try
            {
                //Insert process notes
                string noteInsertString = @"INSERT INTO BUSINESS_PROCESS_NOTE 
                                    (UNIQUE_ID, PROCESS_ID, CREATOR_ID, CREATION_DATE, CREATION_DATE_MILLISECS, PROCESS_NOTE, 
                                    ACTIONED, ACTIONED_BY, ACTIONED_DATE, ACTIONED_TEXT)
                               VALUES 
                                    (@UniqueId, @ProcessId, @ResourceId, @CreationDate, @CreationDateMilliSecs, @Notes, 
                                    @Actioned, @ActionedBy, @ActionedDate, @ActionedText)";

                DatabaseAccessor da_notes = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                // count starts at 1 and is added to the millisecond column of each note, so notes
                // written in one call get different values. For example, three undated notes
                // written at 10:15:30.250 store 251, 252 and 253 in CREATION_DATE_MILLISECS.
                int count = 1;
                foreach (ProcessNote note in notes)
                {
                    // A note with a null or empty id gets a new GUID, and the GUID is set on the
                    // note object itself, so after the call the caller's note holds the id that
                    // was stored.
                    if(string.IsNullOrEmpty(note.Identity.Id))
                    {
                        note.Identity.Id = BinaryConverter.GenerateGuid();
                    }
                    
                    DatabaseCommand cmd_notes = da_notes.GetSqlStringCommand(noteInsertString);
                    da_notes.AddInParameter(cmd_notes, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(note.Identity.Id));
                    da_notes.AddInParameter(cmd_notes, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    da_notes.AddInParameter(cmd_notes, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(note.Creator.Id));

                    DateTime now = DateTime.Now;
                    // d is the current time cut to whole seconds. The milliseconds are stored in
                    // their own column, which keeps CREATION_DATE at second precision.
                    DateTime d = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                    // default(DateTime) means no creation date was set, so the current time is
                    // used instead.
                    if (note.CreatedDate == default(DateTime))
                    {
                        da_notes.AddInParameter(cmd_notes, "@CreationDate", DbType.DateTime, d);
                        da_notes.AddInParameter(cmd_notes, "@CreationDateMilliSecs", DbType.Int32, now.Millisecond + count);
                    }
                    else
                    {
                        // A note that has a date keeps it as given in CREATION_DATE, and its own
                        // millisecond part plus count goes into the separate millisecond column.
                        da_notes.AddInParameter(cmd_notes, "@CreationDate", DbType.DateTime, note.CreatedDate);
                        da_notes.AddInParameter(cmd_notes, "@CreationDateMilliSecs", DbType.Int32, note.CreatedDate.Millisecond + count);
                    }

                    da_notes.AddInParameter(cmd_notes, "@Notes", DbType.String, note.Notes);
                    da_notes.AddInParameter(cmd_notes, "@Actioned", DbType.Int16, note.Actioned);

                    // Only the value 1 counts as actioned and fills in the actioned-by, text and
                    // date columns. Any other value stores nulls in all three.
                    if (note.Actioned == 1)
                    {
                        // ActionedByResource is read here with no null check, so an actioned note
                        // must carry the resource that actioned it.
                        da_notes.AddInParameter(cmd_notes, "@ActionedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(note.ActionedByResource.Id));
                        da_notes.AddInParameter(cmd_notes, "@ActionedText", DbType.String, note.ActionedText);
                        // An actioned note with no date (null or default) takes the current time,
                        // full precision included.
                        if (note.ActionedDate.GetValueOrDefault() == default(DateTime))
                        {
                            da_notes.AddInParameter(cmd_notes, "@ActionedDate", DbType.DateTime, DateTime.Now);
                        }
                        else
                        {
                            da_notes.AddInParameter(cmd_notes, "@ActionedDate", DbType.DateTime, note.ActionedDate);
                        }
                    }
                    else
                    {
                        da_notes.AddInParameter(cmd_notes, "@ActionedBy", DbType.Binary, System.DBNull.Value);
                        da_notes.AddInParameter(cmd_notes, "@ActionedDate", DbType.DateTime, System.DBNull.Value);
                        da_notes.AddInParameter(cmd_notes, "@ActionedText", DbType.String, System.DBNull.Value);
                    }

                    da_notes.ExecuteNonQuery(cmd_notes);

                    count++;
                }
            }
            catch(DbException exc)
            {
					// Wrapping the error hides the provider-specific exception type from callers,
					// who see only the system exception with the original as its inner error.
					throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_EXECUTION_ERROR, exc);
            }
        }

        /// <summary>
        /// Builds a BusinessRule from the process data and adds it through the server repository.
        /// If the rule already exists, the existing rule is updated instead. The rule type depends
        /// on whether decision table data is present and on the process type. The rule data goes
        /// into the release slot or the WIP slot according to the process status. The method
        /// returns the rule's identity with the process version attached.
        /// </summary>
        private BusinessRuleIdentity AddUpdateBusinessRuleTable(ProcessData processData, VariableCollection variables, DecisionTableData decisionTableData)
        {
            BusinessRule businessRule = new BusinessRule();
            businessRule.CategoryIdentity = new CategoryIdentity();
            businessRule.CategoryIdentity = processData.Category;
            businessRule.Description = processData.Description;
            businessRule.LastModifiedDate = processData.LastModifiedOn;
            businessRule.LastModifiedUser = processData.LastModifiedBy.Id;
            businessRule.LastModifiedUserName = processData.LastModifiedBy.Name;
            businessRule.Identity = new BusinessRuleIdentity();
            businessRule.Identity.Name = processData.Identity.Name;
            businessRule.ProcessIdentity = new ProcessIdentity();
            businessRule.ProcessIdentity.Id = processData.Identity.Id;
            // On import the rule id comes from the process data: the process's own id when
            // BusinessRule is null, and otherwise the id of the business rule it carries. Outside
            // import the id is left unset.
            if (processData.IsImport)
            {
                if (processData.BusinessRule == null)
                {
                    businessRule.Identity.Id = processData.Identity.Id;
                }
                else
                {
                    businessRule.Identity.Id = processData.BusinessRule.Id;
                }
            }
            // The rule type is chosen as follows. With decision table data, a DecisionMatrix
            // process gives DecisionTable and any other process gives RulesSet. Without it, a
            // DecisionFlow process gives DecisionTree and anything else gives BusinessRule.
            if (decisionTableData != null)
            {
                if (processData.ProcessSummary.ProcessType == ProcessType.DecisionMatrix)
                {
                    businessRule.RuleType = RuleType.DecisionTable;
                }
                else
                {
                    businessRule.RuleType = RuleType.RulesSet;
                }
            }
            else if (processData.ProcessSummary.ProcessType == ProcessType.DecisionFlow)
            {
                businessRule.RuleType = RuleType.DecisionTree;
            }
            else
            {
                businessRule.RuleType = RuleType.BusinessRule;
            }
            businessRule.Version = processData.Identity.Version;
            // Inputs and outputs are both resolved against the same full variable collection. An
            // empty collection therefore gives empty parameter lists (see the helper below).
            ParameterDetailsCollection inputs = GetInputOutputVariablesForProcessTypeSynchronous(processData.InputVariables, variables);
            ParameterDetailsCollection outputs = GetInputOutputVariablesForProcessTypeSynchronous(processData.OutputVariables, variables);
            BusinessRuleData businessRuleData = new BusinessRuleData();
            businessRuleData.Inputs = inputs;
            businessRuleData.Outputs = outputs;
            businessRuleData.DecisionTableData = decisionTableData;
            businessRuleData.BusinessData = processData.BusinessData;
            // The status checks run in this order. Released fills only the release slot and sets
            // the release flag. WorkInProgress fills only the WIP slot. A DecisionTable process,
            // or a DecisionMatrix in Production, gets a release slot holding only the decision
            // table data. Any other status leaves both slots unset.
            if (processData.Status == ProcessStatusType.Released)
            {
                businessRule.FlaggedForRelease = true;
                businessRule.ReleaseRuleData = businessRuleData;
                businessRule.WIPRuleData = null;
            }
            else if (processData.Status == ProcessStatusType.WorkInProgress)
            {
                businessRule.FlaggedForRelease = false;
                businessRule.WIPRuleData = businessRuleData;
                businessRule.ReleaseRuleData = null;
            }
            else if ((processData.Status == ProcessStatusType.Production && processData.ProcessSummary.ProcessType == ProcessType.DecisionMatrix) || processData.ProcessSummary.ProcessType == ProcessType.DecisionTable)
            {
                // For legacy logic
                businessRule.ReleaseRuleData = new BusinessRuleData { DecisionTableData = decisionTableData };
                businessRule.WIPRuleData = null;
            }
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
            try
            {
                serverRepository.AddBusinessRule(businessRule, processData.IsImport, false);
            }
            catch (UserException ex)
            {
                // The duplicate case is recognized by comparing the exception message with the
                // error string for BUSINESSRULE_EXISTS_ALREADY. Any other UserException is
                // rethrown unchanged.
                if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.BUSINESSRULE_EXISTS_ALREADY))
                {
                    string businessRuleId = string.Empty;
                    BusinessRuleData wipData = null;
                    BusinessRuleData releaseData = null;
                    // The lookup is done by process id and returns the existing rule's id and its
                    // stored release and WIP data. The stored data fills only the slots this call
                    // left null, so data built in this call always takes precedence.
                    if (serverRepository.DoesBusinessRuleProcessExist(businessRule.ProcessIdentity.Id, out releaseData, out wipData, out businessRuleId))
                    {
                        // A new identity replaces the old one here, so on this path the returned
                        // identity has an Id and a Version but no Name.
                        businessRule.Identity = new BusinessRuleIdentity();
                        businessRule.Identity.Id = businessRuleId;
                        businessRule.ReleaseRuleData = (businessRule.ReleaseRuleData == null) ? releaseData : businessRule.ReleaseRuleData;
                        businessRule.WIPRuleData = (businessRule.WIPRuleData == null) ? wipData : businessRule.WIPRuleData;

                        serverRepository.UpdateBusinessRule(true, businessRule);
                    }
                    else
                    {
                        // If the rule is reported as existing but no rule is found for the process
                        // id, the original exception is rethrown with its stack intact.
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            // The version is set after the add or update, so it appears on the returned identity
            // whichever path was taken.
            businessRule.Identity.Version = processData.Identity.Version;
            return businessRule.Identity;

        }

        /// <summary>
        /// Builds one ParameterDetails for each identity. The variable id becomes the Name, and the
        /// type and description are looked up in variables. An identity that is not found is still
        /// added, with type ErrorCodes and the identity's own display name, or null if it has none.
        /// When variables is empty nothing is added, so two identities checked against an empty
        /// collection give an empty result.
        /// </summary>
        private ParameterDetailsCollection GetInputOutputVariablesForProcessTypeSynchronous(VariableIdentityCollection variableIdentities, VariableCollection variables)
        {
            
            ParameterDetailsCollection resultCol = new ParameterDetailsCollection();
            foreach (VariableIdentity variableIdentity in variableIdentities)
            {
                ParameterDetails details = new ParameterDetails();
                details.Name = variableIdentity.Id;
                details.ParameterDetailsType = GetVariableType(variables, details.Name);
                // A display name set on the identity wins. Otherwise the variable's own display
                // name is used, or null if no variable matches.
                details.Description = !string.IsNullOrEmpty(variableIdentity.DisplayName) ? variableIdentity.DisplayName : GetVariableDisplayName(variables, details.Name) ;
                if (variables.Count != 0)
                {
                    Variable variable = variables.Find(var => var.Identity.Id == variableIdentity.Id);
                    if (variable != null)
                    {
                        // The error code mapping is copied only for ErrorCodes variables. Access
                        // scope is copied for any variable that matches.
                        if (variable.VariableType.Equals(VariableType.ErrorCodes))
                            details.ErrorCodeMappingType = variable.ErrorCodeMappingType;
                        details.VariableAccessScope = variable.VariableAccessScope;
                    }
                    resultCol.Add(details);
                }
            }
            return resultCol;
        }

        /// <summary>
        /// Builds a CustomService from the process data. Its identity takes the process id, name
        /// and version plus the custom service group. The inputs and outputs are built by the same
        /// helper the business rule path uses. The service is passed to the custom activity type
        /// repository together with the last modifier and the import flag.
        /// </summary>
        private void AddCustomService(ProcessData data, VariableCollection variables, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("data", data);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            // Initialize the Custom Service object
            CustomService customService = new CustomService();
            customService.Category = data.Category;
            customService.Identity = new CustomServiceIdentity { Id = data.Identity.Id, Name = data.Identity.Name, Version = data.Identity.Version, Group = data.CustomServiceGroup };
            customService.LastModifiedBy = data.LastModifiedBy;
            customService.LastModifiedDate = data.LastModifiedOn;
            CustomServiceData customServiceData = new CustomServiceData();
            customServiceData.Owner = data.Owner;
            customServiceData.Inputs = GetInputOutputVariablesForProcessTypeSynchronous(data.InputVariables, variables);
            customServiceData.Outputs = GetInputOutputVariablesForProcessTypeSynchronous(data.OutputVariables, variables);
            customService.Data = customServiceData;

            // We manage add/update by process as same as old flow.
            ICustomActivityTypeRepository customActivityTypeRespository = RepositoryFactory.CreateCustomActivityTypeRepository();
            customActivityTypeRespository.AddCustomService(customService, customService.LastModifiedBy, isImport);
        }

        /// <summary>
        /// Scans the collection and returns the type of the first variable with a matching id, as a
        /// short. ErrorCodes is returned both when nothing matches and when the collection is
        /// empty, which is why unknown variables show up as ErrorCodes parameters.
        /// </summary>
        private short GetVariableType(VariableCollection variables ,string variableId)
        {
           if (variables.Count != 0)
                {
                    foreach (Variable l_variable in variables)
                    {
                        if (l_variable.Identity.Id == variableId)
                        {
                            return (short)l_variable.VariableType;
                        }
                    }
                }
            return (short)VariableType.ErrorCodes;
        }

        /// <summary>
        /// Returns the display name of the first variable whose id matches, and null when there is
        /// no match or the collection is empty.
        /// </summary>
        private string GetVariableDisplayName(VariableCollection variables, string variableId)
        {
            if (variables.Count != 0)
            {
                foreach (Variable l_variable in variables)
                {
                    if (l_variable.Identity.Id == variableId)
                    {
                        return l_variable.Identity.DisplayName;
                    }
                }
            }
            return null;
        }

		#endregion


		#region Private Methods

		/// <summary>
		/// Inserts one BP_ESCALATIONS row per trigger, keyed by process id and version. Each
		/// trigger's id and type are stored as Int16 values.
		/// </summary>
		private void AddProcessTriggers(ProcessIdentity processIdentity, TriggerCollection triggers)
		{
			//Validate the IDs
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("triggers", triggers);

			try
			{
				//Insert process Triggers
				string triggerInsertString = @"INSERT INTO BP_ESCALATIONS
								    (PROCESS_ID, VERSION, ESCALATION_ID, TYPE, TOLERANCE, EXCEPTION_MAP_ID, ALERT_TASK_DATA)
							   VALUES
								    (@ProcessId, @Version, @EscalationID, @Type, @Tolerance, @ExceptionID, @alertTaskData)";

				DatabaseAccessor da_triggers = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

				foreach (Trigger newOne in triggers)
				{
					DatabaseCommand cmd_triggers = da_triggers.GetSqlStringCommand(triggerInsertString);

					da_triggers.AddInParameter(cmd_triggers, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					da_triggers.AddInParameter(cmd_triggers, "@Version", DbType.Decimal, processIdentity.Version);

					da_triggers.AddInParameter(cmd_triggers, "@EscalationID", DbType.Int16, newOne.Identity.Id);
					da_triggers.AddInParameter(cmd_triggers, "@Type", DbType.Int16, (short)newOne.TriggerType);

					// For TargetTime triggers the tolerance column holds the target duration
					// converted to seconds, with its Negative flag passed along. Every other
					// trigger type stores its Tolerance value as it is.
					if (newOne.TriggerType == TriggerType.TargetTime)
						da_triggers.AddInParameter(cmd_triggers, "@Tolerance", DbType.Int32, Duration.ConvertIntoSeconds(newOne.TargetDuration, newOne.TargetDuration.Negative));
					else
						da_triggers.AddInParameter(cmd_triggers, "@Tolerance", DbType.Int32, newOne.Tolerance);

					// A missing exception map and a map with an empty id are both stored as null.
					if (newOne.ExceptionMap != null && !string.IsNullOrEmpty(newOne.ExceptionMap.Id))
						da_triggers.AddInParameter(cmd_triggers, "@ExceptionID", DbType.Binary, BinaryConverter.ConvertStringToByte(newOne.ExceptionMap.Id));
					else
						da_triggers.AddInParameter(cmd_triggers, "@ExceptionID", DbType.Binary, System.DBNull.Value);

					// Alert task details are stored as an XML string made by XmlConverter. When
					// there are none, the column is null.
					if ( newOne.AlertTaskDetails != null )
						da_triggers.AddInParameter( cmd_triggers, "@alertTaskData", DbType.String, XmlConverter.ConvertToXml(newOne.AlertTaskDetails));
					else
						da_triggers.AddInParameter( cmd_triggers, "@alertTaskData", DbType.String, System.DBNull.Value );

					da_triggers.ExecuteNonQuery(cmd_triggers);

				}
			}
			catch(DbException exc)
			{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_EXECUTION_ERROR, exc);
			}
			}

		/// <summary>
		/// Inserts one BUSINESS_PROCESS_EVENT row per event, keyed by process id and version. The
		/// event name is stored as it is, and a null description becomes a database null.
		/// </summary>
		private void AddProcessEvents(ProcessIdentity processIdentity, ProcessEventCollection events)
		{
			//Validate the IDs
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("events", events);

			try
			{
				//Insert process events
				string eventInsertString =
					@"INSERT INTO BUSINESS_PROCESS_EVENT
								    (PROCESS_ID,VERSION,EVENT,DESCRIPTION)
							   VALUES
								    (@ProcessId, @Version, @Event, @EventDesc)";

				DatabaseAccessor da_events = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

				foreach (ProcessEvent newOne in events)
				{
					DatabaseCommand cmd_events = da_events.GetSqlStringCommand(eventInsertString);

					da_events.AddInParameter(cmd_events, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					da_events.AddInParameter(cmd_events, "@Version", DbType.Decimal, processIdentity.Version);
					da_events.AddInParameter(cmd_events, "@Event", DbType.String, newOne.Name);
					if (newOne.Description != null)
						da_events.AddInParameter(cmd_events, "@EventDesc", DbType.String, newOne.Description);
					else
						da_events.AddInParameter(cmd_events, "@EventDesc", DbType.String, System.DBNull.Value);

					da_events.ExecuteNonQuery(cmd_events);
				}
			}
			catch(DbException exc)
            {
					throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_EXECUTION_ERROR, exc);
            }
        }

		/// <summary>
		/// Inserts one GROUP_MEMBERS row for each resource associated with the role, linking it to
		/// the role's id. INTERNAL is always written as 1.
		/// </summary>
		private void SaveProcessRoleMembers(Role role)
		{
			//Validate the IDs
			ArgumentValidator.ValidateForNotNull("role", role);

			try
			{
				//Insert role members
				string memberInsertString =
					@"INSERT INTO GROUP_MEMBERS
                                        (GROUP_RESOURCE_ID, MEMBER_RESOURCE_ID, INTERNAL)
						           VALUES
                                        (@RoleId, @MemberId, @Internal)";

				DatabaseAccessor da_member = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

				foreach (ResourceIdentity member in role.AssociatedResources)
				{
					DatabaseCommand cmd_member = da_member.GetSqlStringCommand(memberInsertString);

					da_member.AddInParameter(cmd_member, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));
					da_member.AddInParameter(cmd_member, "@MemberId", DbType.Binary, BinaryConverter.ConvertStringToByte(member.Id));
                    da_member.AddInParameter(cmd_member, "@Internal", DbType.Int16, 1);

					da_member.ExecuteNonQuery(cmd_member);
				}
			}
			catch(DbException exc)
			{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_EXECUTION_ERROR, exc);
			}
		}

		/// <summary>
		/// Inserts the output variables in collection order, with VAR_ORDER counting up from 1.
		/// Outputs [a, b, c] are stored with orders 1, 2 and 3, so the order of the collection is
		/// what the stored ordering depends on.
		/// </summary>
		private void AddProcessOutputVariables(ProcessIdentity processIdentity, VariableIdentityCollection outputVariables)
        {
            //Validate the IDs
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("outputVariables", outputVariables);
            try
            {
                //Insert process output variables
                string variableInsertString = @"INSERT INTO BUSINESS_PROCESS_OUTPUT 
                                    (PROCESS_ID, VERSION, VAR_ID, VAR_ORDER )
								           VALUES 
                                    (@ProcessId, @Version, @VariableId, @VarOrder)";

                DatabaseAccessor da_variable = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                int count = 1;
                foreach (VariableIdentity varIdentity in outputVariables)
                {
                    DatabaseCommand cmd_variable = da_variable.GetSqlStringCommand(variableInsertString);
                    da_variable.AddInParameter(cmd_variable, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    da_variable.AddInParameter(cmd_variable, "@Version", DbType.Decimal, processIdentity.Version);
                    da_variable.AddInParameter(cmd_variable, "@VariableId", DbType.String, varIdentity.Id);
                    da_variable.AddInParameter(cmd_variable, "@VarOrder", DbType.Int16, count);

                    da_variable.ExecuteNonQuery(cmd_variable);
                    count++;
                }
            }
            catch (DbException exc)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_EXECUTION_ERROR, exc);
            }
        }

        /// <summary>
        /// Input variables are not inserted here. They are passed to
        /// ActivityCommonRepository.AddActivityVariables with activity 0, an Undefined direction
        /// argument and the Input direction code. Only DbExceptions from that call are wrapped; any
        /// other exception reaches the caller unchanged.
        /// </summary>
        private void AddProcessInputVariables(ProcessIdentity processIdentity, VariableCollection inputVariables)
		{
			//Validate the IDs
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);


			try
			{
                short variableDirection = (short)VariableInputOutput.Input;
                //Insert process input variables                
                ActivityCommonRepository ACRepo = new ActivityCommonRepository();
                ACRepo.AddActivityVariables(processIdentity, 0, VariableInputOutput.Undefined, inputVariables, variableDirection);
            }
            catch (DbException exc)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_EXECUTION_ERROR, exc);
            }
        }
        #endregion
    }
		#endregion
}
