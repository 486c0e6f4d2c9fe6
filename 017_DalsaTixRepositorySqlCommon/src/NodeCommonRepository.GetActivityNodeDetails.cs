/*
 * Loads activity-node definitions and related settings from the main database into model objects
 * for the node repository. Each query method creates its own DatabaseAccessor from
 * MainDBConnectionString and runs one parameterised SQL text command. It reads rows through a
 * DatabaseReader inside a using block and rethrows any DbException as a system exception with
 * ErrorCode.DatabaseUnknown; other exceptions pass through unchanged. GetActivityNodeDetails fills
 * a caller-supplied ActivityNode in place, decoding bit flags, durations and settings XML, and may
 * ask the variable repository for a display name. GetDigitalAssistantRuleMappings calls
 * GetBusinessRuleName to resolve a rule name, and GetNodeStates puts a default state in front of
 * the node's origin states.
 */
#pragma warning disable 1591
using System;

using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
namespace DalsaTix.Repository.SqlCommon
{
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
        #region Methods

        #region IActivityRepository Members

        /// <summary>
        /// Method to fetch the origin states
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <param name="defaultState"></param>
        /// <returns></returns>
        private StateSummaryCollection GetNodeStates(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, StateSummary defaultState)
        {
            //argument checking
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Both identities must be non-null before the origin-state lookup runs. The default
            // state is optional and is not validated.
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            //get the origin states
            StateSummaryCollection originStates = GetNodeOriginStates(processIdentity, nodeIdentity);

            //populate the state collection
            StateSummaryCollection states = new StateSummaryCollection();
            // The default state, when given, always comes first in the result. Callers that read
            // the first entry as the default depend on this order.
            if (defaultState != null)
            {
                states.Add(defaultState);
            }

            // The origin states follow in the order GetNodeOriginStates returned them. Nothing is
            // removed, so a default state that is also an origin state appears twice.
            foreach (StateSummary state in originStates)
            {
                states.Add(state);
            }

            // When the default is null and there are no origin states, the result is an empty
            // collection, never null.
            return states;
        }
        #endregion

        /// <summary>
        /// Fetches the latest runtime settings value for a node
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <param name="nodeIdentity">node identity</param>
        /// <returns>runtime number - it is max version number currently</returns>
        private short GetLatestRuntimeSettingsForNode(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            //argument checking
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // processIdentity.Id must also be non-empty, because it is converted to bytes for the
            // binary PROCESS_ID parameter.
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity", processIdentity.Id);

            // The value stays 0 when no BP_NODE row matches, so callers cannot tell "no row" apart
            // from a stored value of 0.
            short nodeExecutionStatus = 0;

            try
            {
                //create an instance of the database and get the connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                //sql string to execute
                string sqlCommand = @" SELECT RUNTIME_SETTINGS
							    FROM BP_NODE WITH (NOLOCK)  
							    WHERE PROCESS_ID = @ProcessID AND NODE_ID = @NodeId 
                                ORDER BY VERSION DESC";

                //create the sql string command
                DatabaseCommand selectRuntimeSettingsSqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                //populate the command with the parameter values
                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The node id is sent as Int16, so it has to fit in a short.
                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                        "@NodeId", DbType.Int16, nodeIdentity.Id);

                // The query sorts by VERSION descending and only the first row is read, so the
                // result comes from the highest version of the node. For example, rows with
                // version 3 holding 5 and version 2 holding 1 return 5.
                using (DatabaseReader selectRuntimeSettingsDatabaseReader = databaseAccessor.ExecuteReader(selectRuntimeSettingsSqlStringCommand))
                {
                    if (selectRuntimeSettingsDatabaseReader.Read())
                    {
                        // The column value is converted to a short with the invariant culture, and
                        // the loop-free read means later rows are ignored.
                        nodeExecutionStatus = Convert.ToInt16(selectRuntimeSettingsDatabaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; argument-validation failures and conversion
                // errors reach the caller as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnknown, ex);
            }

            return nodeExecutionStatus;
        }

        /// <summary>
        /// To populate the activity node
        /// </summary>
        /// <param name="activityNode">ref param containing activity node summary,</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        private void GetActivityNodeDetails(ActivityNode activityNode)
        {
            //argument checking
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            // The node's Process and Identity must be set first: ordinary nodes take the process
            // id, process version and node id from them, and every node takes its name filter from
            // Identity.
            ArgumentValidator.ValidateForNotNull("ProcessSummary", activityNode.Process);
            ArgumentValidator.ValidateForNotNull("activityNodeIdentity", activityNode.Identity);

            // Column positions in the SELECT list below are read by index further down (0
            // ACTIVITY_NAME up to 34 PENDING_DELAY_TIME_IN_SECS). Adding or reordering a column
            // means changing every later GetColumnValue and IsDBNull index to match.
            try
            {
                //create an instance of the database and get the connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                //sql string to execute
                string sqlCommand = "SELECT ACTIVITY_NAME, ACTIVITY_TYPE," +
                                            @"USE_PREVIOUS_USER, SKILL_LEVEL, 
										SECURITY_LEVEL, TARGET_TIME_IN_SECONDS, HELP_TEXT, 
										PRIORITY, AUTOMATIC, 
										DELAY_TIME_IN_SECONDS, FIXED_COST, EXPECTED_COST, 		
										ASSOCIATED_FILE, ACTIVITY.POOLID,THREADPOOL.POOLNAME, 
										STORE_VARIABLE_HISTORY,
										DESCRIPTION, NEGATIVELAG, USE_DUE_DATE_VARID, PRECONDITION_TEXT, HAS_DUEDATE_ESCALATIONS, RUNTIME_SETTINGS,TARGET_TIME_VARID,
										SLA_STATUS2_THRES_IN_SECS, SLA_STATUS3_THRES_IN_SECS,SLA_STATUS4_THRES_IN_SECS, SLA_STATUS5_THRES_IN_SECS, FORM, SETTINGS_XML, DESIGN_TIME_TYPE, RESET_LIMIT, TIME_OUT_ACTION_TYPE, SUSPEND_REASON_TEXT, SUSPEND_REASON_VARID, PENDING_DELAY_TIME_IN_SECS  
								FROM ACTIVITY  LEFT OUTER JOIN
								THREADPOOL ON ACTIVITY.POOLID = THREADPOOL.POOLID
								WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";


                // For a library item, the activity name is appended as an extra filter, because
                // the lookup then uses fixed process, version and node values instead of the
                // node's own.
                if (activityNode.IsLibraryItem)
                {
                    sqlCommand += " AND ACTIVITY_NAME = @ActivityName ";
                }

                //create the sql string command
                DatabaseCommand selectActivityNodeSqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                //populate the command with the parameter values
                if (!activityNode.IsLibraryItem)
                {
                    // For an ordinary node, the row is keyed by the owning process id converted to
                    // bytes, the process version and the node id.
                    databaseAccessor.AddInParameter(selectActivityNodeSqlStringCommand,
                                    "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                    databaseAccessor.AddInParameter(selectActivityNodeSqlStringCommand,
                            "@VERSION", DbType.Double, activityNode.Process.Identity.Version);
                    databaseAccessor.AddInParameter(selectActivityNodeSqlStringCommand,
                            "@NODEID", DbType.Int16, activityNode.Identity.Id);
                }
                else
                {
                    // For a library item, the process id, version 1 and node id 0 are fixed
                    // constants, and the row is picked by the activity name parameter added below.
                    databaseAccessor.AddInParameter(selectActivityNodeSqlStringCommand,
                                    "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte("C538E8620E9211D3817300104B71BA14"));
                    databaseAccessor.AddInParameter(selectActivityNodeSqlStringCommand,
                                    "@VERSION", DbType.Double, 1);
                    databaseAccessor.AddInParameter(selectActivityNodeSqlStringCommand,
                                    "@NODEID", DbType.Int16, 0);
                    // The name parameter is only added for library items, which are the only case
                    // where the SQL text contains the name filter.
                    databaseAccessor.AddInParameter(selectActivityNodeSqlStringCommand,
                    "@ACTIVITYNAME", DbType.String, activityNode.Identity.Name);
                }

                // Only the first matching row is read. If none matches, the node keeps whatever
                // values it already held and no error is raised.
                using (DatabaseReader selectActivityNodeDatabaseReader = databaseAccessor.ExecuteReader(selectActivityNodeSqlStringCommand))
                {

                    if (selectActivityNodeDatabaseReader.Read())
                    {
                        //Fetch the node details
                        activityNode.Identity.Name = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // For a library item, the trimmed activity name is also stored as
                        // LibraryItemName, so it equals Identity.Name after this read.
                        if (activityNode.IsLibraryItem)
                        {
                            activityNode.IsLibraryItem = true;
                            activityNode.LibraryItemName = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        }
                        // USE_PREVIOUS_USER equal to 1 turns the flag on and also gives the node's
                        // Resources a new SameAsResource. Any other value only clears the flag and
                        // leaves Resources untouched.
                        if (Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(2), CultureInfo.InvariantCulture) == 1)
                        {
                            activityNode.UsePreviousUser = true;
                            activityNode.Resources.SameAsResource = new SameAsResource();
                        }
                        else
                        {
                            activityNode.UsePreviousUser = false;
                        }

                        // Skill and security levels are converted straight to short; unlike the
                        // optional text columns, they are not checked for NULL first.
                        activityNode.SkillLevel = Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        activityNode.SecurityLevel = Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // TargetDuration is reset to an empty Duration first, so a node with
                        // neither fixed seconds nor a target-time variable ends up with an empty
                        // duration rather than an old one.
                        activityNode.TargetDuration = new Duration();
                        // A positive TARGET_TIME_IN_SECONDS wins. For example, 3600 gives
                        // Duration(3600) and column 22 is not looked at. Only a value of 0 or less
                        // falls through to the variable-based target.
                        if (Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(5), CultureInfo.InvariantCulture) > 0)
                        {
                            activityNode.TargetDuration = new Duration(Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(5), CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            // With no fixed seconds, a non-NULL TARGET_TIME_VARID makes the target
                            // dynamic. The trimmed id is stored on the node and also wrapped in a
                            // VariableIdentity attached to TargetDuration.
                            if (!selectActivityNodeDatabaseReader.IsDBNull(22))
                            {
                                activityNode.TargetTimeVaried = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(22), CultureInfo.InvariantCulture).Trim();
                                var variableIdentity = new VariableIdentity();
                                variableIdentity.Id = activityNode.TargetTimeVaried;
                                // The variable identity is built with version 0 before the
                                // display-name lookup.
                                variableIdentity.Version = 0;
                                // The variable's owner depends on the process type. For a
                                // SampleCase process it is the associated case's id, otherwise the
                                // process id, so Process.AssociatedCase must be set for sample
                                // cases.
                                if (activityNode.Process.ProcessType == ProcessType.SampleCase)
                                {
                                    variableIdentity.OwnerId = activityNode.Process.AssociatedCase.CaseId;
                                }
                                else
                                {
                                    variableIdentity.OwnerId = activityNode.Process.Identity.Id;
                                }
                                // A variable repository is created through RepositoryFactory for
                                // this one lookup, so reading a node with a target-time variable
                                // also makes a second repository call.
                                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                                variableIdentity.DisplayName = variableRepository.GetVariableDisplayName(variableIdentity);
                                // The display name is filled in before the identity is attached,
                                // so TargetDuration.DynamicVariable carries id, version, owner and
                                // display name together.
                                activityNode.TargetDuration.DynamicVariable = variableIdentity;
                            }
                        }
                        // Optional text columns keep the node's previous value when NULL, and are
                        // trimmed when present.
                        if (!selectActivityNodeDatabaseReader.IsDBNull(6))
                        {
                            activityNode.HelpText = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }
                        activityNode.Priority = Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // AUTOMATIC goes through Convert.ToBoolean, so a nonzero numeric value
                        // reads as true.
                        activityNode.Automatic = Convert.ToBoolean(selectActivityNodeDatabaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        // DELAY_TIME_IN_SECONDS becomes the lag duration, and UseNegative is
                        // always switched on. Whether the lag is actually negative comes from
                        // NEGATIVELAG further down.
                        activityNode.LagDuration = new Duration(Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(9), CultureInfo.InvariantCulture));
                        activityNode.LagDuration.UseNegative = true;
                        activityNode.FixedCost = Convert.ToDouble(selectActivityNodeDatabaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        activityNode.ExpectedCost = Convert.ToDouble(selectActivityNodeDatabaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        if (!selectActivityNodeDatabaseReader.IsDBNull(12))
                        {
                            activityNode.AssociatedFile = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(12), CultureInfo.InvariantCulture).Trim();
                        }
                        // The thread pool id is read without a NULL check, but its name comes from
                        // the LEFT OUTER JOIN, so it can be NULL when no THREADPOOL row matches.
                        // The name is then left unchanged.
                        activityNode.ThreadPool.Id = Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        if (!selectActivityNodeDatabaseReader.IsDBNull(14))
                        {
                            activityNode.ThreadPool.Name = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(14), CultureInfo.InvariantCulture).Trim();
                        }
                        // STORE_VARIABLE_HISTORY equal to 1 turns on variable-change tracking; any
                        // other value turns it off.
                        if (Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(15), CultureInfo.InvariantCulture) == 1)
                        {
                            activityNode.TrackVariableChanges = true;
                        }
                        else
                        {
                            activityNode.TrackVariableChanges = false;
                        }

                        if (!selectActivityNodeDatabaseReader.IsDBNull(16))
                        {
                            activityNode.Description = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(16), CultureInfo.InvariantCulture).Trim();
                        }
                        // NEGATIVELAG sets both the lag duration's Negative flag and
                        // NegativeDuration to the same value. When NEGATIVELAG is NULL, both keep
                        // their earlier values.
                        if (!selectActivityNodeDatabaseReader.IsDBNull(17))
                        {
                            activityNode.LagDuration.Negative = Convert.ToBoolean(selectActivityNodeDatabaseReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                            activityNode.NegativeDuration = activityNode.LagDuration.Negative;
                        }

                        // When USE_DUE_DATE_VARID is true, the lag gets an empty VariableIdentity
                        // as its dynamic variable. No id is read for it here.
                        activityNode.UseDueDateVaried = Convert.ToBoolean(selectActivityNodeDatabaseReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                        if (activityNode.UseDueDateVaried)
                        {
                            activityNode.LagDuration.DynamicVariable = new VariableIdentity();
                        }

                        if (!selectActivityNodeDatabaseReader.IsDBNull(19))
                        {
                            activityNode.PreconditionText = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(19), CultureInfo.InvariantCulture).Trim();
                        }

                        activityNode.HasDueDateTriggers = Convert.ToBoolean(selectActivityNodeDatabaseReader.GetColumnValue(20), CultureInfo.InvariantCulture);

                        // RUNTIME_SETTINGS is stored as a short and cast to the
                        // ActivityRuntimeSetting flags enum. The next lines decode single bits
                        // from the same value.
                        activityNode.RuntimeSetting = (ActivityRuntimeSetting)Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(21), CultureInfo.InvariantCulture);

                        //cache old allocate, mobile and partialcompletion also
                        activityNode.Allocate = ((int)activityNode.RuntimeSetting & 1) == 1 ? true : false;
                        // Bit 1 sets Allocate, bit 2 MobileFriendly and bit 4 PartialCompletion.
                        // For example, a stored 5 (binary 101) gives Allocate true, MobileFriendly
                        // false and PartialCompletion true.
                        activityNode.MobileFriendly = ((int)activityNode.RuntimeSetting & 2) == 2 ? true : false;
                        activityNode.PartialCompletion = ((int)activityNode.RuntimeSetting & 4) == 4 ? true : false;

                        // check if MFPReady is set in colleciton and set it accordingly
                        var isMFPReady = activityNode.RuntimeSetting.HasFlag(ActivityRuntimeSetting.IsMFPReady);

                        var isMFPReadyAssignment = activityNode.RuntimeSetting.HasFlag(ActivityRuntimeSetting.IsMFPReadyAssignment);

                        var isMFPReadyUI = activityNode.RuntimeSetting.HasFlag(ActivityRuntimeSetting.IsMFPReadyUI);

                        // The three MFP flags are checked in a fixed order and the first one set
                        // wins. IsMFPReady maps to Completions, then IsMFPReadyAssignment to
                        // Entire, then IsMFPReadyUI to UI, and None when none is set. A value with
                        // both IsMFPReady and IsMFPReadyUI set therefore yields Completions.
                        if (isMFPReady)
                        {
                            activityNode.MFPReady = MFPReady.Completions;
                        }
                        else if (isMFPReadyAssignment)
                        {
                            activityNode.MFPReady = MFPReady.Entire;
                        }
                        else if (isMFPReadyUI)
                        {
                            activityNode.MFPReady = MFPReady.UI;
                        }
                        else
                        {
                            activityNode.MFPReady = MFPReady.None;
                        }

                        // Columns 23 to 26 are the SLA status 2 to 5 thresholds in seconds. Each
                        // becomes a Duration on the node's Rag and is read without a NULL check.
                        activityNode.Rag.SlaStatus2Threshold = new Duration(Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(23), CultureInfo.InvariantCulture));

                        activityNode.Rag.SlaStatus3Threshold = new Duration(Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(24), CultureInfo.InvariantCulture));

                        activityNode.Rag.SlaStatus4Threshold = new Duration(Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(25), CultureInfo.InvariantCulture));

                        activityNode.Rag.SlaStatus5Threshold = new Duration(Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(26), CultureInfo.InvariantCulture));
                        if (!selectActivityNodeDatabaseReader.IsDBNull(27))
                        {
                            activityNode.Form = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(27), CultureInfo.InvariantCulture).Trim();
                        }

                        // Settings XML is only deserialised when the column is non-NULL and not
                        // empty after trimming; otherwise the existing ActivitySettings object is
                        // kept.
                        string settingsXml;
                        settingsXml = null;
                        if (!selectActivityNodeDatabaseReader.IsDBNull(28))
                        {
                            settingsXml = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(28), CultureInfo.InvariantCulture).Trim();
                            if (!string.IsNullOrEmpty(settingsXml))
                            {
                                // The target type for deserialisation comes from the current
                                // ActivitySettings instance, so the node must already hold a
                                // non-null ActivitySettings before this line runs.
                                activityNode.ActivitySettings = (ActivitySettings)XmlConverter.ConvertFromXml(settingsXml, activityNode.ActivitySettings.GetType());
                            }
                        }

                        // DESIGN_TIME_TYPE is optional and keeps the node's earlier value when
                        // NULL.
                        if (!selectActivityNodeDatabaseReader.IsDBNull(29))
                        {
                            activityNode.DesignTimeType = Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(29), CultureInfo.InvariantCulture);
                        }

                        activityNode.ResetLimit = Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(30), CultureInfo.InvariantCulture);

                        // TIME_OUT_ACTION_TYPE is read as a short and cast directly to
                        // ActivityTimedOutAction. The cast does not check that the number is a
                        // defined member.
                        activityNode.ActivityTimedOutAction = (ActivityTimedOutAction)Convert.ToInt16(selectActivityNodeDatabaseReader.GetColumnValue(31), CultureInfo.InvariantCulture);

                        // Unlike the other text columns, the suspend reason text and variable id
                        // are stored without trimming.
                        if (!selectActivityNodeDatabaseReader.IsDBNull(32))
                            activityNode.SuspendReasonText = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(32), CultureInfo.InvariantCulture);

                        if (!selectActivityNodeDatabaseReader.IsDBNull(33))
                            activityNode.SuspendReasonVarId = Convert.ToString(selectActivityNodeDatabaseReader.GetColumnValue(33), CultureInfo.InvariantCulture);
                        // PENDING_DELAY_TIME_IN_SECS becomes the pending delay duration and is
                        // read without a NULL check.
                        activityNode.PendingDelayDuration = new Duration(Convert.ToInt32(selectActivityNodeDatabaseReader.GetColumnValue(34), CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (DbException ex)
            {
                // Only database errors are wrapped; failures from the variable repository or the
                // XML converter surface as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnknown, ex);
            }
        }

        /// <summary>
        /// This method returns the DigitalAssistantRule object for a specific node
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeIdentity">Node Identity</param>
        /// <returns></returns>
        public DigitalAssistantRuleData GetDigitalAssistantRuleMappings(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            //argument checking
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            // The result stays null when no DA_RULE row matches, so callers must handle a null
            // return.
            DigitalAssistantRuleData digitalAssistantRuleData = null;

            try
            {
                //create an instance of the database and get the connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                //sql string to execute
                string sqlCommand = @"SELECT PROCESS_ID, NODE_ID, BUSINESS_RULE_ID, VARIABLES_MAPPING
							 FROM DA_RULE
							 WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";

                //create the sql string command
                DatabaseCommand selectRuntimeSettingsSqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                //populate the command with the parameter values
                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                // The process version is sent as Decimal here, while GetActivityNodeDetails sends
                // its version as Double.
                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@VERSION", DbType.Decimal, processIdentity.Version);

                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@NODEID", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader selectRuntimeSettingsDatabaseReader
                                    = databaseAccessor.ExecuteReader(selectRuntimeSettingsSqlStringCommand))
                {
                    // Only the first matching row is used, even if several rules exist for the
                    // same process, version and node.
                    if (selectRuntimeSettingsDatabaseReader.Read())
                    {
                        digitalAssistantRuleData = new DigitalAssistantRuleData();
                        // PROCESS_ID and BUSINESS_RULE_ID are binary columns converted back to
                        // strings by BinaryConverter, the reverse of the conversion used for the
                        // parameters.
                        digitalAssistantRuleData.ProcessId = BinaryConverter.ConvertByteToString((Byte[])selectRuntimeSettingsDatabaseReader.GetColumnValue(0));
                        digitalAssistantRuleData.NodeId = Convert.ToInt16(selectRuntimeSettingsDatabaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        digitalAssistantRuleData.DigitalAssistantRuleId = BinaryConverter.ConvertByteToString((Byte[])selectRuntimeSettingsDatabaseReader.GetColumnValue(2));
                        // The rule name is read with a separate query against BUSINESS_RULE while
                        // this reader is still open, and uses that rule's highest version.
                        digitalAssistantRuleData.DigitalAssistantRuleName = GetBusinessRuleName(digitalAssistantRuleData.DigitalAssistantRuleId);
                        if (!selectRuntimeSettingsDatabaseReader.IsDBNull(3))
                        {
                            string variablesMappingXML = Convert.ToString(selectRuntimeSettingsDatabaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                            // VARIABLES_MAPPING is only deserialised when non-NULL and not blank
                            // after trimming. Otherwise VariableMapping keeps what the
                            // DigitalAssistantRuleData constructor gave it.
                            if (!String.IsNullOrEmpty(variablesMappingXML))
                            {
                                // The target type is taken from the existing VariableMapping
                                // instance, so that property must be non-null on a new
                                // DigitalAssistantRuleData.
                                digitalAssistantRuleData.VariableMapping = (DigitalAssistantRuleMappings)XmlConverter.ConvertFromXml(variablesMappingXML, digitalAssistantRuleData.VariableMapping.GetType());
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnknown, ex);
            }

            return digitalAssistantRuleData;
        }

        /// <summary>
        /// To get collection of .Net activities that implement a given assembly/class/method
        /// </summary>
        /// <param name="assemblyName">assembly name (without extension)</param>
        /// <param name="className">full class name (including namespace)</param>
        /// <param name="methodName">method name</param>
        /// <returns>DotNetActivityCollection containing matches</returns>
        public DotNetActivityCollection GetDotNetActivities(string assemblyName, string className, string methodName)
        {
            //argument checking
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assemblyName", assemblyName);
            // All three names must be non-empty because they are compared by exact equality in the
            // WHERE clause.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("className", className);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("methodName", methodName);

            // The collection is created before the query, so no matches return an empty
            // collection, not null.
            DotNetActivityCollection dotNetActivityCollection = new DotNetActivityCollection();

            // The correlated subquery keeps only rows whose VERSION equals the highest
            // BUSINESS_PROCESS version for the same process. Older process versions are left out.
            // For example, a method used in versions 1 and 2 of one process returns only the
            // version 2 row.
            try
            {
                //create an instance of the database and get the connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                //sql string to execute
                string sqlCommand = @"SELECT PROCESS_ID,
                                                        VERSION,    
                                                        NODE_ID, 
                                                        ACTIVITY_NAME,
                                                        PARAMS_MAPPING_XML 
                                FROM DOTNET_ACTIVITY_DETAIL
                               WHERE ASSEMBLY_NAME = @ASSEMBLY_NAME 
                                    AND CLASS_NAME = @CLASS_NAME
                                    AND METHOD_NAME = @METHOD_NAME
                                    AND VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS  
                                                                    WHERE BUSiNESS_PROCESS.PROCESS_ID = DOTNET_ACTIVITY_DETAIL.PROCESS_ID)";

                //create the sql string command
                DatabaseCommand selectRuntimeSettingsSqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                //populate the command with the parameter values
                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@ASSEMBLY_NAME", DbType.String, assemblyName);

                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@CLASS_NAME", DbType.String, className);

                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@METHOD_NAME", DbType.String, methodName);

                // Every matching row becomes one DotNetActivity, one per process and node using
                // the method.
                using (DatabaseReader selectRuntimeSettingsDatabaseReader
                                    = databaseAccessor.ExecuteReader(selectRuntimeSettingsSqlStringCommand))
                {
                    while (selectRuntimeSettingsDatabaseReader.Read())
                    {
                        // load a DotNetActivity object and add to the collection
                        DotNetActivity act = new DotNetActivity();

                        // A new ProcessSummary is assigned before its Identity is written, so each
                        // activity gets its own process object.
                        act.Process = new ProcessSummary();
                        act.Process.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])selectRuntimeSettingsDatabaseReader.GetColumnValue(0));

                        // VERSION is read as a double here, the same type GetActivityNodeDetails
                        // uses for the process version parameter.
                        act.Process.Identity.Version = Convert.ToDouble(selectRuntimeSettingsDatabaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        act.Identity.Id = Convert.ToInt16(selectRuntimeSettingsDatabaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Activity name and mapping XML are stored untrimmed; a NULL
                        // PARAMS_MAPPING_XML becomes an empty string through Convert.ToString.
                        act.Identity.Name = Convert.ToString(selectRuntimeSettingsDatabaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        act.ParamsMappingXML = Convert.ToString(selectRuntimeSettingsDatabaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        dotNetActivityCollection.Add(act);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnknown, ex);
            }

            return dotNetActivityCollection;
        }

        /// <summary>
        /// To get business rule name for a business rule id
        /// </summary>
        /// <param name="ruleId">Business rule unique identifier</param>
        /// <returns></returns>
        private string GetBusinessRuleName(string ruleId)
        {
            //argument checking
            ArgumentValidator.ValidateForNotNull("ruleId", ruleId);

            // ruleName starts empty, so an id with no BUSINESS_RULE row, or a NULL NAME, gives an
            // empty string rather than null.
            string sqlCommand = string.Empty;
            string ruleName = string.Empty;

            try
            {
                //create an instance of the database and get the connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // The same @ruleId parameter is used twice: once to match the rule and once inside
                // the subquery that finds its highest VERSION. Only the newest version's name is
                // returned.
                sqlCommand = @"SELECT NAME	FROM BUSINESS_RULE 
				WHERE UNIQUE_ID = @ruleId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_RULE WHERE UNIQUE_ID=@ruleId)";

                //create the sql string command
                DatabaseCommand selectRuntimeSettingsSqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                //populate the command with the parameter values
                databaseAccessor.AddInParameter(selectRuntimeSettingsSqlStringCommand,
                                "@ruleId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleId));

                // The loop reads every returned row and keeps the last non-NULL name. With the
                // MAX(VERSION) filter this is the name of the newest version.
                using (DatabaseReader selectRuntimeSettingsDatabaseReader
                                    = databaseAccessor.ExecuteReader(selectRuntimeSettingsSqlStringCommand))
                {
                    while (selectRuntimeSettingsDatabaseReader.Read())
                    {
                        if (!selectRuntimeSettingsDatabaseReader.IsDBNull(0))
                        {
                            ruleName = Convert.ToString(selectRuntimeSettingsDatabaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // A database failure while resolving the name is wrapped the same way as in the
                // calling query method.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnknown, ex);
            }

            return ruleName;
        }

        #endregion

    }
}
