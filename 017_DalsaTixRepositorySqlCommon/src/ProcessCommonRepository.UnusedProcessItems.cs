/*
 * Reads and updates process data in the main SQL Server database for this repository class. Each
 * query method builds its own DatabaseAccessor from MainDBConnectionString and prepares a
 * parameterized SQL string command, with string process ids converted to binary. Where a try block
 * is present, a DbException is rethrown as a system exception with ErrorCode.OperationFailure. The
 * unused-item helpers walk a caller-supplied list and keep only the items that an in-use check of
 * the class reports as not used. Lock and unlock act on the highest stored version of a process
 * and raise a user exception when no row changes. The priority and duration updates resolve a zero
 * version to the latest enabled version first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.Common;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;

using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Process Repository used to retrieve the process data from the data source.
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Private methods

        /// <summary>
        /// Runs no query of its own: a data model repository is created through RepositoryFactory
        /// for this call, and its GetDataModelsUsedInProcess result is returned as is.
        /// </summary>
        private DataModelIdentityCollection GetAssociatedDataModelsUsedBy(ProcessIdentity processIdentity)
        {
            var repositoryFactory = RepositoryFactory.CreateDataModelRepository();
            DataModelIdentityCollection dataModelIdentities = repositoryFactory.GetDataModelsUsedInProcess(processIdentity);
            return dataModelIdentities;
        }

        /// <summary>
        /// Gets test suite references in two steps. GetReferenceUsedInProcess returns the accessor
        /// and hands back the prepared command through the ref argument, so the command exists
        /// before ExecuteReader runs. Because useVersion is false, references from any version of
        /// the process match. When no rows are found, the result is an empty collection.
        /// </summary>
        private TestSuiteIdentityCollection GetAssociatedTestSuite(ProcessIdentity processIdentity)
        {
            DatabaseCommand databaseCommand = null;
            DatabaseAccessor databaseAccessor =
                GetReferenceUsedInProcess(processIdentity, ProcessReferenceType.Test, false, ref databaseCommand);

            TestSuiteIdentityCollection testSuiteIdentities = new TestSuiteIdentityCollection();

            // The using block disposes the reader, which is opened by the caller rather than
            // inside GetReferenceUsedInProcess.
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    TestSuiteIdentity testSuiteIdentity = new TestSuiteIdentity();
                    // Column 0 is REFERENCE_ID, read as binary and turned back into the string id
                    // form that the rest of the model uses.
                    testSuiteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    testSuiteIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                    testSuiteIdentities.Add(testSuiteIdentity);
                }
            }

            return testSuiteIdentities;
        }

        /// <summary>
        /// Prepares the PROCESS_REFERENCE query but does not run it. The caller receives the
        /// accessor as the return value and the command through the ref parameter, and must execute
        /// and dispose the reader itself. The catch only covers building the command, so errors
        /// raised during execution appear at the caller's ExecuteReader.
        /// </summary>
        private DatabaseAccessor GetReferenceUsedInProcess(ProcessIdentity processIdentity,
                                                           ProcessReferenceType referenceType,
                                                           bool useVersion,
                                                           ref DatabaseCommand databaseCommand)
        {
            try
            {
                //Instantiate database accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                //Setup command
                string sql = @"SELECT REFERENCE_ID, REFERENCE_NAME FROM PROCESS_REFERENCE 
                             WHERE PROCESS_ID = @processId AND REFERENCE_TYPE = @RefType";

                // The version filter is appended only when useVersion is true; otherwise rows for
                // every version of the process id are returned.
                if (useVersion)
                    sql += " AND VERSION = @version";

                databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                //Add parameters
                databaseAccessor.AddInParameter(databaseCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@version", DbType.Double, processIdentity.Version);
                // The ProcessReferenceType value is sent as a 16-bit integer that is compared with
                // REFERENCE_TYPE.
                databaseAccessor.AddInParameter(databaseCommand, "@RefType", DbType.Int16, referenceType);

                return databaseAccessor;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.OperationFailure, dbException);
            }
        }

        /// <summary>
        /// Finds a node's display name. GetNodeType first classifies the node, and the type then
        /// chooses the source: activity-like nodes read ACTIVITY_NAME, decisions read
        /// DECISION_NAME, subprocess and map start nodes read BP_NODE.EMBEDDED_ITEM, and work start
        /// nodes read the name from the DESIGN_TIME_SETTINGS XML. The result is an empty string
        /// when the type is not listed or no row matches, and it is always trimmed.
        /// </summary>
        private string InternalGetNodeName(ProcessIdentity processIdentity, int nodeId, bool getEmbededProcessName = false, ProcessIdentityCollection childProcesses = null)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            string nodeName = string.Empty;
            StringCollection ids = null;
            try
            {
                //Instantiate the database accessor
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The ids collection is filled by reference inside GetNodeType; this method does
                // not read it afterwards.
                NodeType nodeType = GetNodeType(processIdentity, nodeId, ref ids);

                string selectQuery = string.Empty;
                bool queryExist = true;
                switch (nodeType)
                {
                    case NodeType.EndActivity:
                    case NodeType.IntermediateActivityBeginOrEnd:
                    case NodeType.StartActivity:
                    case NodeType.IntermediateActivityBegin:
                    case NodeType.IntermediateActivityEnd:
                    case NodeType.LinkWaitState:
                    case NodeType.LinkSendState:
                    case NodeType.LinkWaitStateEnd:
                    case NodeType.LinkSendStateEnd:
                    case NodeType.Web:
                    case NodeType.Voice:
                    case NodeType.Email:
                    case NodeType.Chat:
                    case NodeType.Open:
                    case NodeType.Fax:
                    case NodeType.Work:
                    case NodeType.Sms:
                    case NodeType.Custom:
                    case NodeType.Social:
                    case NodeType.Mobile:
                    case NodeType.FormActivityBegin:
                    case NodeType.FormActivityEnd:
                    case NodeType.FormActivityBeginOrEnd:
                    case NodeType.Message:
                    case NodeType.IntermediateMessage:
                    case NodeType.TopLevelLink:
                    case NodeType.StopActivity:
                    case NodeType.StopActivityView:
                    case NodeType.FormWrapUpReview:
                    case NodeType.FormWrapUpReviewView:
                    case NodeType.CaseActivityBegin:
                    case NodeType.CaseActivityEnd:
                    case NodeType.CaseActivityBeginOrEnd:
                    case NodeType.ApprovalActivity:
                    case NodeType.ApprovalActivityView:
                    case NodeType.ReviewActivity:
                    case NodeType.ReviewActivityView:
                    case NodeType.NotificationActivity:
                    case NodeType.NotificationActivityView:
                    case NodeType.TimerActivity:
                    case NodeType.EscalationActivity:
                    case NodeType.EscalationActivityView:
                    case NodeType.ScriptActivity:
                    case NodeType.ServiceActivity:
                    case NodeType.ServiceActivityView:
                    case NodeType.ChatBotActivity:
                    case NodeType.SurveyActivity:
                    case NodeType.SurveyActivityView:
                        // Every activity, link, channel, form, case and other activity-style node
                        // type shares this lookup, keyed by process id, version and node id.
                        selectQuery = @"SELECT ACTIVITY_NAME FROM ACTIVITY WHERE PROCESS_ID = @ProcessId
								 AND VERSION = @Version AND NODE_ID = @NodeId";
                        break;
                    case NodeType.Decision:
                        selectQuery = @"SELECT DECISION_NAME FROM DECISION WHERE PROCESS_ID = @ProcessId
								  AND VERSION = @Version AND NODE_ID = @NodeId";
                        break;
                    case NodeType.SubProcess:
                    case NodeType.MapStart:
                        // For these node types the name comes from EMBEDDED_ITEM. For a
                        // subprocess, that value is used below as an embedded process id when
                        // getEmbededProcessName is set.
                        selectQuery = @"SELECT EMBEDDED_ITEM FROM BP_NODE WHERE PROCESS_ID = @ProcessId
									AND VERSION = @Version AND NODE_ID = @NodeId";
                        break;
                    case NodeType.WorkStart:
                        // The XQuery value() call takes the first /designtimesettings/name element
                        // of the XML column and returns it as nvarchar(40).
                        selectQuery = @"SELECT DESIGN_TIME_SETTINGS.value('(/designtimesettings/name)[1]', 'nvarchar(40)') FROM BP_NODE WHERE PROCESS_ID = @ProcessId
								AND VERSION = @Version AND NODE_ID = @NodeId";
                        break;
                    default:
                        // Types not listed fall here, and the method returns an empty string
                        // without opening a database command.
                        queryExist = false;
                        break;
                }
                if (queryExist)
                {
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(selectQuery);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, nodeId);
                    //Execute the command
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        // Only the first matching row is read; any further rows for the same node
                        // are ignored.
                        if (reader.Read())
                        {
                            nodeName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            // For a subprocess, EMBEDDED_ITEM holds the embedded process id. The
                            // id is first matched against childProcesses, trimmed and
                            // case-insensitive, so " ab12 " matches "AB12"; a match supplies its
                            // Name without a query. When there is no list or no match, isFound
                            // stays true and GetProcessName looks the name up by id.
                            if (nodeType == NodeType.SubProcess && getEmbededProcessName)
                            {
                                bool isFound = true;

                                if (childProcesses != null && childProcesses.Count > 0)
                                {
                                    ProcessIdentity childProcess = childProcesses.Find(delegate(ProcessIdentity item)
                                    {
                                        return item.Id.Trim().ToUpperInvariant() == nodeName.Trim().ToUpperInvariant();
                                    });

                                    if (childProcess != null)
                                    {
                                        // Here isFound means "still needs a lookup", so false
                                        // skips the GetProcessName call below.
                                        isFound = false;
                                        nodeName = childProcess.Name;
                                    }
                                }
                                if (isFound)
                                {
                                    nodeName = GetProcessName(nodeName);
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.OperationFailure, dbException);
            }
            catch (UserException)
            {
                // User exceptions, such as those from the validators or GetNodeType, are rethrown
                // unchanged rather than wrapped as system exceptions.
                throw;
            }

            // Trimming applies to every source, including a name found in childProcesses or
            // through GetProcessName.
            return nodeName.Trim();
        }

        /// <summary>
        /// Get unused variables in process.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="variables">Variables</param>
        /// <returns>Variables which are unused</returns>
        private ProcessItemCollection GetProcessUnusedVariables(ProcessIdentity processIdentity, List<ProcessItem> variables)
        {
            // A single VariableIdentity instance is reused, and only its Id is reset on each pass.
            // The in-use check always uses ProcessType.Process. An empty input list gives an empty
            // result.
            ProcessItemCollection processUnUsedVariables = new ProcessItemCollection();
            Core.Model.Variables.VariableIdentity variableIdentity = new Core.Model.Variables.VariableIdentity();
            foreach (ProcessItem variable in variables)
            {
                variableIdentity.Id = variable.Id;
                if (!IsVariableInUseAssocProcesses(processIdentity, ProcessType.Process, variableIdentity))
                {
                    processUnUsedVariables.Add(variable);
                }
            }

            return processUnUsedVariables;
        }

        /// <summary>
        /// Get unused states in process.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="states">States</param>
        /// <returns>States which are unused</returns>
        private ProcessItemCollection GetProcessUnusedStates(ProcessIdentity processIdentity, List<ProcessItem> states)
        {
            // States are checked by Name, not by Id, using one reused StateIdentity and
            // ProcessType.Process.
            ProcessItemCollection processUnusedStates = new ProcessItemCollection();
            StateIdentity stateIdentity = new StateIdentity();
            foreach (ProcessItem state in states)
            {
                stateIdentity.Name = state.Name;
                if (!IsStateInUseAssocProcesses(processIdentity, ProcessType.Process, stateIdentity))
                {
                    processUnusedStates.Add(state);
                }
            }

            return processUnusedStates;
        }

        /// <summary>
        /// Get unused milestones in process.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="milestones">Milestones</param>
        /// <returns>Milestones which are unused</returns>
        private ProcessItemCollection GetProcessUnusedMilestones(ProcessIdentity processIdentity, List<ProcessItem> milestones)
        {
            // Milestones are likewise matched by Name through one reused MilestoneIdentity, always
            // checked as ProcessType.Process.
            ProcessItemCollection processUnUsedMilestones = new ProcessItemCollection();
            MilestoneIdentity milestoneIdentity = new MilestoneIdentity();
            foreach (ProcessItem milestone in milestones)
            {
                milestoneIdentity.Name = milestone.Name;
                if (!IsMilestoneInUseAssocProcesses(processIdentity, ProcessType.Process, milestoneIdentity))
                {
                    processUnUsedMilestones.Add(milestone);
                }
            }

            return processUnUsedMilestones;
        }

        /// <summary>
        /// Get unused roles in process.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="roles">Roles</param>
        /// <returns>Roles which are unused</returns>
        private ProcessItemCollection GetProcessUnusedRoles(ProcessIdentity processIdentity, List<ProcessItem> roles)
        {
            ProcessItemCollection processUnUsedRoles = new ProcessItemCollection();
            // Unlike the variable, state and milestone helpers, roles are checked against the
            // process type read from the map through GetMapProcessType and cast to ProcessType.
            // Each role also gets a fresh ResourceIdentity carrying both Id and Name.
            short processType = GetMapProcessType(processIdentity.Id);
            foreach (ProcessItem role in roles)
            {
                Core.Model.Resources.ResourceIdentity resourceIdentity = new Core.Model.Resources.ResourceIdentity();
                resourceIdentity.Id = role.Id;
                resourceIdentity.Name = role.Name;
                if (!IsRoleInUseAssocProcesses(processIdentity, (ProcessType)processType, resourceIdentity))
                {
                    processUnUsedRoles.Add(role);
                }
            }

            return processUnUsedRoles;
        }

        /// <summary>
        /// Get Unused Variables associated with Template process
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="variables">Variables</param>
        /// <returns>UnUsed Variables in Process</returns>
        private ProcessItemCollection GetTemplateUnusedVariables(ProcessIdentity processIdentity, List<ProcessItem> variables)
        {
            ProcessItemCollection processUnUsedVariables = new ProcessItemCollection();
            foreach (ProcessItem variable in variables)
            {
                // Template variables are judged by variableRepository.CheckSkinVariableInUse,
                // using the variable Id and the process identity, instead of the
                // associated-process checks used for ordinary processes.
                if (!variableRepository.CheckSkinVariableInUse(variable.Id, processIdentity))
                {
                    processUnUsedVariables.Add(variable);
                }
            }

            return processUnUsedVariables;
        }

        /// <summary>
        /// Reports whether an event name is referenced by any activity of the process's highest
        /// version. For each joined BP_NODE and ACTIVITY row, the name is compared exactly with
        /// trimmed EVENT_PENDING, then EVENT_COMPLETED. Then PRECONDITION_TEXT is parsed as an
        /// advanced-editor rule, and the event name derived from each rule input id is compared.
        /// The first match ends the scan. Unlike the other query methods, a DbException is not
        /// wrapped here.
        /// </summary>
        private bool IsCaseEventAssociated(string processId, string eventName)
        {
            bool isEventAssociated = false;

            string sql = @"SELECT EVENT_PENDING, EVENT_COMPLETED, PRECONDITION_TEXT FROM BP_NODE 
					INNER JOIN ACTIVITY ON ACTIVITY.NODE_ID=BP_NODE.NODE_ID WHERE BP_NODE.PROCESS_ID=@ProcessId 
					AND BP_NODE.VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)
					AND BP_NODE.PROCESS_ID=ACTIVITY.PROCESS_ID AND BP_NODE.VERSION=ACTIVITY.VERSION";

            // The subquery picks MAX(VERSION) from BUSINESS_PROCESS. For a process with versions
            // 1.0 and 2.0, only nodes of version 2.0 are scanned.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    // A null column is skipped, and the comparison is case-sensitive, so "Done"
                    // does not match "done".
                    if (!databaseReader.IsDBNull(0) && eventName == Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim())
                    {
                        isEventAssociated = true; break;
                    }
                    if (!databaseReader.IsDBNull(1) && eventName == Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim())
                    {
                        isEventAssociated = true; break;
                    }
                    if (!databaseReader.IsDBNull(2))
                    {
                        string ruleData = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // Each non-null precondition is converted into a Rule so that its inputs
                        // can be listed. Rule inputs that do not name an event simply fail to
                        // match.
                        foreach (RuleInput ri in new Rule().ConvertRule(ruleData, RuleEditorType.AdvanceEditor, null).RuleInputs)
                        {
                            if (eventName == RuleFormatter.GetEventName(ri.Id))
                            {
                                isEventAssociated = true;
                                break;
                            }
                        }
                        // A match inside the foreach only leaves the inner loop, so this second
                        // break is needed to stop reading further rows.
                        if (isEventAssociated)
                        {
                            break;
                        }
                    }
                }
            }

            return isEventAssociated;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Locks the process.
        /// </summary>
        /// <param name="processIdentity">The Process Identity whose definition need to be locked.</param>
        /// <param name="resourceIdentity">The Resource Identity that is performing the locking.</param>
        public void LockProcess(ProcessIdentity processIdentity, Core.Model.Resources.ResourceIdentity resourceIdentity)
        {
            // Validation runs before any database work, so a null identity or an empty id fails
            // before a connection is opened.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    // The lock is set only on the highest version, and only when that version is
                    // unlocked or already held by the same resource. If resource A holds it and A
                    // locks again, one row is updated and the call succeeds. If resource B tries,
                    // zero rows are updated.
                    string selectQuery = @"UPDATE BUSINESS_PROCESS SET LOCKED_BY = @ResourceId WHERE PROCESS_ID = @ProcessId 
							AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)
							AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(selectQuery);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                    // Zero affected rows covers both a lock held by another resource and a process
                    // id with no rows. Both cases raise ProcessLocked, which is a user exception
                    // and so is not caught by the DbException handler.
                    if (databaseAccessor.ExecuteNonQuery(dbCommand) == 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProcessLocked, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.OperationFailure, dbException);
            }
        }

        /// <summary>
        /// Unlocks the process definition.
        /// </summary>
        /// <param name="processIdentity">The Process Identity whose definition need to be unlocked.</param>
        /// <param name="lockResourceInfo">The Resource Identity that locked the definition.</param>
        public void UnlockProcess(ProcessIdentity processIdentity, Core.Model.Resources.ResourceIdentity lockResourceInfo)
        {
            // The same four checks as LockProcess, applied to the resource recorded as the lock
            // holder.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("lockResourceInfo", lockResourceInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", lockResourceInfo.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    // The same condition as the lock: the highest version is cleared when
                    // LOCKED_BY is null or equals the given resource. Unlocking an already
                    // unlocked process therefore still matches one row and succeeds.
                    string selectQuery = @"UPDATE BUSINESS_PROCESS SET LOCKED_BY = NULL WHERE PROCESS_ID = @ProcessId
							AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)
							AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(selectQuery);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(lockResourceInfo.Id));
                    // Zero rows means another resource holds the lock or the process id is
                    // unknown, and ProcessUnlocked is raised as a user exception.
                    if (databaseAccessor.ExecuteNonQuery(dbCommand) == 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProcessUnlocked, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.OperationFailure, dbException);
            }
        }

        /// <summary>
        /// Writes a priority value onto a single version of the process; the number of affected
        /// rows is not checked, so an unmatched id or version changes nothing and raises no error.
        /// </summary>
        public void UpdatePriorityForProcess(ProcessIdentity processIdentity, short priority)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("priority", priority);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {

                // Version 0 means "latest". The latest enabled version is written back into the
                // caller's ProcessIdentity object, so the caller sees the resolved version after
                // the call.
                if (processIdentity.Version == 0)
                {
                    ProcessVersion processVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Enabled);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Only the row whose id and version both match is updated; other versions keep
                // their priority.
                string sql = @"UPDATE BUSINESS_PROCESS SET PRIORITY = @Priority
					                                    WHERE PROCESS_ID = @ProcessId
                                                        AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Priority", DbType.Int16, priority);
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.OperationFailure, dbException);
            }
        }

        /// <summary>
        /// Update Expected Duration for Process
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="duration">Expected duration</param>
        public void UpdateExpectedDurationForProcess(ProcessIdentity processIdentity, Duration duration)
        {
            // Stores the expected duration in one of three forms: fixed seconds when there is
            // neither a dynamic variable nor a milestone, a dynamic variable by its display name,
            // or a milestone by its identity name. The unused columns are set to null or zero. A
            // zero version is first resolved to the latest enabled version and written back to
            // processIdentity.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("duration", duration);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                if (processIdentity.Version == 0)
                {
                    ProcessVersion processVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Enabled);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"UPDATE BUSINESS_PROCESS SET FINISH_TIME_VARID = @DurationDynamicVar
                                            ,TARGET_DURATION_IN_SECONDS = @DurationInSec
                                            ,MILESTONE = @Milestone
                                            ,MILESTONE_SCOPE = @MilestoneScope
                                    WHERE PROCESS_ID = @ProcessId
                                    AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // All four parameters are added in every branch, because the UPDATE statement
                // refers to each of them.
                if (duration.DynamicVariable == null && duration.Milestone == null)
                {
                    // In the fixed form the duration is stored as a total number of seconds
                    // through Duration.ConvertIntoSeconds, and the variable, milestone and scope
                    // columns are set to null.
                    databaseAccessor.AddInParameter(databaseCommand, "@DurationInSec", DbType.Int32, Duration.ConvertIntoSeconds(duration));
                    databaseAccessor.AddInParameter(databaseCommand, "@DurationDynamicVar", DbType.String, null);
                    databaseAccessor.AddInParameter(databaseCommand, "@Milestone", DbType.String, null);
                    databaseAccessor.AddInParameter(databaseCommand, "@MilestoneScope", DbType.Int16, null);
                }
                else
                {
                    // In the dynamic form the duration is read at run time from the variable named
                    // by DisplayName, so the stored seconds and the milestone scope are set to 0.
                    if (duration.DynamicVariable != null)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@DurationInSec", DbType.Int16, 0);
                        databaseAccessor.AddInParameter(databaseCommand, "@DurationDynamicVar", DbType.String, duration.DynamicVariable.DisplayName);
                        databaseAccessor.AddInParameter(databaseCommand, "@Milestone", DbType.String, null);
                        databaseAccessor.AddInParameter(databaseCommand, "@MilestoneScope", DbType.Int16, 0);
                    }
                    // In the milestone form only the milestone name is kept, and the seconds and
                    // scope are set to 0.
                    if (duration.Milestone != null)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@DurationInSec", DbType.Int16, 0);
                        databaseAccessor.AddInParameter(databaseCommand, "@DurationDynamicVar", DbType.String, null);
                        databaseAccessor.AddInParameter(databaseCommand, "@Milestone", DbType.String, duration.Milestone.Identity.Name);
                        databaseAccessor.AddInParameter(databaseCommand, "@MilestoneScope", DbType.Int16, 0);
                    }
                }

                // Zero rows means no BUSINESS_PROCESS row has this id and version. This raises
                // ProcessUpdateFailed as a system exception, which the DbException handler does
                // not catch.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessUpdateFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.OperationFailure, dbException);
            }
        }

        #endregion
    }
}
