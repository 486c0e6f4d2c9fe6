/*
 * Loads the configuration of one activity node for a process version: its milestone due-date
 * settings, due-date escalation triggers, the business events it listens for, and its advanced
 * workflow rules. Every method opens its own DatabaseAccessor on the main system connection
 * string, binds ids converted from strings to binary, reads rows through a DatabaseReader inside a
 * using block, and rethrows any DbException as a system exception with ErrorCode.SqlError.
 * GetActivityConfiguredEvents is the deepest path: for each event row it calls
 * IsEventDefinitionUsedByTarget, GetEventDefinitionData and GetEventProcessNodeMappings, and the
 * last of these calls GetEventProcessDataMappings for each mapping row. These nested queries run
 * while the outer reader is still open. The only state the methods share is the inherited
 * connection string and, for workflow rules, the variable repository.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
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
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Repository.SqlCommon
{
	public partial class NodeCommonRepository : BaseRepository, INodeRepository
	{
		#region Methods ...
        /// <summary>
        /// Reads the milestone columns of one BP_NODE row, matched by process id, process version
        /// and node id, and returns null when no row matches. Only the first row is read.
        /// </summary>
        private MilestoneSummary GetActivityNodeMilestone(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

			// Stays null unless a row is found, so callers get null rather than an empty summary
			// for a node with no BP_NODE row.
			MilestoneSummary milestoneSummary = null;

            try
            {
                // A new accessor is built on each call; none is cached on the repository.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                // The process id is stored as binary, the version as a decimal and the node id as
                // a small integer, which is why the parameters below use those DbTypes.
                const string activityNodeMilestoneQuery =
                    @"SELECT MILESTONE_DUE_DATE, MILESTONE_DUE_DATE_SCOPE 
							FROM BP_NODE WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";

                DatabaseCommand activityNodeMilestoneCmd = dbAccessor.GetSqlStringCommand(activityNodeMilestoneQuery);
                // The string form of the process id is turned into bytes to match the binary
                // PROCESS_ID column.
                dbAccessor.AddInParameter(activityNodeMilestoneCmd, "@PROCESSID", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(activityNodeMilestoneCmd, "@VERSION", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(activityNodeMilestoneCmd, "@NODEID", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(activityNodeMilestoneCmd))
                {
                    if (dataReader.Read())
                    {
                        milestoneSummary = new MilestoneSummary();

                        // The milestone due-date value is kept as the summary's identity name and
                        // trimmed. This column has no null check, unlike the scope column below.
                        milestoneSummary.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0),
                                                                          CultureInfo.InvariantCulture).Trim();
                        // When the scope column is null, Scope keeps whatever value
                        // MilestoneSummary gives it by default.
                        if (!dataReader.IsDBNull(1))
                        {
                            milestoneSummary.Scope = Convert.ToInt16(dataReader.GetColumnValue(1),
                                                                     CultureInfo.InvariantCulture);
                        }

                        // The display name is the milestone name plus a localized suffix for the
                        // scope. For example, name "Due" with the CurrentActivity scope becomes
                        // "Due" followed by the CurrentActivity string. Any other scope value
                        // leaves DisplayName unset.
                        if (milestoneSummary.Scope == (int)MilestoneDueDateScope.CurrentActivity)
                        {
                            milestoneSummary.DisplayName = milestoneSummary.Identity.Name +
                                                           Strings.GetString(StringName.CurrentActivity);
                        }
                        else if (milestoneSummary.Scope == (int)MilestoneDueDateScope.CurrentProcess)
                        {
                            milestoneSummary.DisplayName = milestoneSummary.Identity.Name +
                                                           Strings.GetString(StringName.CurrentProcess);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                // Only DbException is wrapped. Other failures, such as a conversion error on a
                // column value, pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            return milestoneSummary;
        }

        /// <summary>
        /// Builds the due-date escalation triggers of one activity node, one Trigger per
        /// ACTIVITY_DUEDATE_ESCALATIONS row, in the order the query returns them, which is
        /// ascending escalation time. An exception map, when present, is named from the joined
        /// BUSINESS_PROCESS row. Alert task details are deserialized from the stored XML. When no
        /// row matches, an empty collection is returned, not null.
        /// </summary>
        [
SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will resolve later")
        ]
        private TriggerCollection GetActivityDueDateTriggers(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            // Created before the query runs, so a node with no escalations yields an empty
            // collection.
            TriggerCollection triggers = new TriggerCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                // The escalations are ordered by time, so the earliest trigger comes first.
                // Rows with an exception map are returned only when the map process matches at
                // its highest version. Rows with no exception map are always returned.
                const string queryGetActivityDueDateTriggers = @" SELECT ACTIVITY_DUEDATE_ESCALATIONS.NODE_ESCALATION_ID,
							        ACTIVITY_DUEDATE_ESCALATIONS.ESCALATION_TIME_IN_SECONDS,
							        ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID, 
                                    ACTIVITY_DUEDATE_ESCALATIONS.ALERT_TASK_DATA,
                                    BUSINESS_PROCESS.PROCESS_NAME
							    FROM ACTIVITY_DUEDATE_ESCALATIONS LEFT OUTER JOIN BUSINESS_PROCESS
							        ON ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID = BUSINESS_PROCESS.PROCESS_ID 
							    WHERE ACTIVITY_DUEDATE_ESCALATIONS.PROCESS_ID = @ProcessID AND 
							        ACTIVITY_DUEDATE_ESCALATIONS.VERSION = @Version AND NODE_ID = @NodeId AND
							        (ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID IS NULL OR
							        BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP WHERE 
							        BP.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID))
							    ORDER BY ACTIVITY_DUEDATE_ESCALATIONS.ESCALATION_TIME_IN_SECONDS";

                DatabaseCommand cmdGetActivityDueDateTriggers = dbAccessor.GetSqlStringCommand(queryGetActivityDueDateTriggers);
                dbAccessor.AddInParameter(cmdGetActivityDueDateTriggers, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmdGetActivityDueDateTriggers, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(cmdGetActivityDueDateTriggers, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmdGetActivityDueDateTriggers))
                {
                    // Each row becomes a separate trigger, and the collection keeps the query's
                    // time order.
                    while (dataReader.Read())
                    {
                        Trigger trigger = new Trigger();

                        trigger.TriggerType = TriggerType.ActivityDueDateTrigger;
                        // The escalation id column is narrowed to Int16, so the stored values must
                        // fit that range or Convert.ToInt16 throws an OverflowException.
                        trigger.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // The stored delay is in whole seconds. For example, a value of 3600 is
                        // passed as 3600 to Duration.ConvertFromSeconds to build the target
                        // duration.
                        trigger.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        // Column 2 is the exception map id. When it is null, ExceptionMap stays
                        // unset and the joined process name in column 4 is not read.
                        if (!dataReader.IsDBNull(2))
                        {
                            trigger.ExceptionMap = new ProcessIdentity();
                            trigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                            // The name comes from the outer-joined BUSINESS_PROCESS row. The WHERE
                            // clause keeps only the highest version of that process, so one name
                            // per mapped process reaches here.
                            trigger.ExceptionMap.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }

                        // A non-null alert column always yields an AlertTaskDetails object. If the
                        // XML text is empty, the object stays at its default state.
                        if (!dataReader.IsDBNull(3))
                        {
                            trigger.AlertTaskDetails = new AlertTaskDetails();
                            string alertTaskDetailsXml = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                            // Deserialization only runs on non-empty text, so an empty string does
                            // not reach XmlConverter.
                            if (!string.IsNullOrEmpty(alertTaskDetailsXml))
                            {
                                trigger.AlertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(alertTaskDetailsXml, typeof(AlertTaskDetails));
                            }
                        }

                        triggers.Add(trigger);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            return triggers;
        }
        
        /// <summary>
        /// Reports whether any TARGET_DEFINITION row refers to the given event definition id. Only
        /// the existence of a first row is checked, so one reference or many gives the same true
        /// result.
        /// </summary>
        private bool IsEventDefinitionUsedByTarget(string eventDefinitionId)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionId", eventDefinitionId);

            bool isEventUsed = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                // Every column is selected, but only the presence of a row is used.
                const string queryDefineTarget = @" SELECT * FROM TARGET_DEFINITION WHERE EVENT_ID = @EventDefId";

                DatabaseCommand cmdDefineTarget = dbAccessor.GetSqlStringCommand(queryDefineTarget);
                dbAccessor.AddInParameter(cmdDefineTarget, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmdDefineTarget))
                {
                    // Read returns false on an empty result set, so the flag stays false when no
                    // target uses the event.
                    if (dataReader.Read())
                    {
                        isEventUsed = true;
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            return isEventUsed;
        }

        /// <summary>
        /// Lists the data fields declared for one event definition, each with its id, trimmed name
        /// and data type. They come out in the order of the ORDER_BY column, so callers see the
        /// fields in their configured sequence.
        /// </summary>
        private EventDefinitionDataCollection GetEventDefinitionData(string eventDefinitionId)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionId", eventDefinitionId);

            EventDefinitionDataCollection eventDefinitionData = new EventDefinitionDataCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                // ORDER_BY is a column in EVENT_DEFINITION_DATA, and sorting on it keeps the field
                // order stable between calls.
                const string queryEventData = @" SELECT ID, NAME, TYPE 
                                FROM EVENT_DEFINITION_DATA 
                                WHERE EVENT_ID = @EventDefId 
                                ORDER BY ORDER_BY";

                DatabaseCommand cmdEventData = dbAccessor.GetSqlStringCommand(queryEventData);
                dbAccessor.AddInParameter(cmdEventData, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmdEventData))
                {
                    while (dataReader.Read())
                    {
                        EventDefinitionData eventData = new EventDefinitionData();

                        // Column 0 is read as a byte array and turned back into its string id
                        // form. A null value here would fail the cast.
                        eventData.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        eventData.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // The stored small integer is cast straight to ProcessDataType, so a
                        // stored number with no matching enum member still passes through as an
                        // undefined enum value.
                        eventData.ProcessDataType = (ProcessDataType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        eventDefinitionData.Add(eventData);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            return eventDefinitionData;
        }

        /// <summary>
        /// Loads the event data field mappings that belong to one event process node mapping. Each
        /// mapping records which event data item feeds which form field or variable. The given
        /// processId is copied onto every mapping without being read from the database.
        /// </summary>
        private EventProcessDataMappingCollection GetEventProcessDataMappings(string eventProcessNodeId, string processId)
        {
            // Only the node mapping id is validated. processId is stored on each mapping as given,
            // including null.
            ArgumentValidator.ValidateForNotNull("eventProcessNodeId", eventProcessNodeId);

            EventProcessDataMappingCollection dataMappings = new EventProcessDataMappingCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                const string queryDataMappings = @" SELECT ID, DATA_ID, FORM_FIELD_ID, VARIABLE_ID 
                                FROM EVENT_PROCESS_DATA 
                                WHERE MAPPED_EVENT_PROCESS_ID = @EventProcessNodeId";

                DatabaseCommand cmdDataMappings = dbAccessor.GetSqlStringCommand(queryDataMappings);
                dbAccessor.AddInParameter(cmdDataMappings, "@EventProcessNodeId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessNodeId));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmdDataMappings))
                {
                    while (dataReader.Read())
                    {
                        EventProcessDataMapping mapping = new EventProcessDataMapping();

                        mapping.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // The event data id column is read without a null check, unlike the form
                        // field and variable columns below.
                        mapping.EventDataId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));

                        // A mapping may target a form field, a variable, both or neither. Each
                        // null column leaves the matching property unset.
                        if (!dataReader.IsDBNull(2))
                        {
                            mapping.FormFieldId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        }

                        if (!dataReader.IsDBNull(3))
                        {
                            // Variable ids are kept as trimmed text, while form field ids are
                            // converted from binary.
                            mapping.VariableId = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        // Each mapping takes the process id of the node mapping that owns it, as
                        // supplied by GetEventProcessNodeMappings.
                        mapping.ProcessId = processId;
                        dataMappings.Add(mapping);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            return dataMappings;
        }

        /// <summary>
        /// Finds the process nodes mapped to one event definition within the given process. Each
        /// result carries the process and activity names, the optional state identifier variable,
        /// and its own data mappings. For every mapping row found, GetEventProcessDataMappings runs
        /// one more query while this reader is still open.
        /// </summary>
        private EventProcessNodeMappingCollection GetEventProcessNodeMappings(string eventDefinitionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionId", eventDefinitionId);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            EventProcessNodeMappingCollection nodeMappings = new EventProcessNodeMappingCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                // Both joins are limited to the highest stored version of the process and of the
                // activity, through the MAX(VERSION) subqueries, so older versions do not add
                // duplicate rows.
                const string queryNodeMappings = @" SELECT E.ID, E.PROCESS_ID, E.NODE_ID, E.VERSION, P.PROCESS_NAME, 
                                    A.ACTIVITY_NAME, E.STATE_IDENTIFIER_VAR_ID
                                FROM EVENT_PROCESS_NODE AS E JOIN BUSINESS_PROCESS AS P 
                                        ON P.PROCESS_ID = E.PROCESS_ID
                                        AND P.PROCESS_ID = @ProcessId 
                                    JOIN ACTIVITY AS A 
                                        ON (A.PROCESS_ID = E.PROCESS_ID AND  A.NODE_ID = E.NODE_ID)
                                WHERE E.EVENT_ID = @EventDefId AND 
                                    P.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) 
                                        FROM BUSINESS_PROCESS 
                                        WHERE BUSINESS_PROCESS.PROCESS_ID = E.PROCESS_ID) AND 
                                    A.VERSION = (SELECT MAX(ACTIVITY.VERSION) 
                                        FROM ACTIVITY 
                                        WHERE ACTIVITY.PROCESS_ID = E.PROCESS_ID AND 
                                            E.VERSION = @Version AND E.NODE_ID=@NodeId)";

                DatabaseCommand cmdNodeMappings = dbAccessor.GetSqlStringCommand(queryNodeMappings);
                dbAccessor.AddInParameter(cmdNodeMappings, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));
                dbAccessor.AddInParameter(cmdNodeMappings, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(cmdNodeMappings, "@NodeId", DbType.Int16, nodeIdentity.Id);
                // Parameters are added by name, so the order in which they are added does not have
                // to follow their order in the SQL.
                dbAccessor.AddInParameter(cmdNodeMappings, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmdNodeMappings))
                {
                    while (dataReader.Read())
                    {
                        EventProcessNodeMapping nodeMap = new EventProcessNodeMapping();

                        nodeMap.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        nodeMap.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        nodeMap.NodeId = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The version column is read as a double here, while the query parameters
                        // bind the version as a decimal.
                        nodeMap.Version = Convert.ToDouble(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        nodeMap.ProcessName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        nodeMap.ActivityName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        // When the state identifier variable column is not null, its trimmed text
                        // is copied to both StateEventIdVar and StateEventId, so the two
                        // properties hold the same value.
                        if (!dataReader.IsDBNull(6))
                        {
                            nodeMap.StateEventIdVar = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            nodeMap.StateEventId = nodeMap.StateEventIdVar;
                        }

                        // Pairs each node mapping with its data mappings and passes the mapping's
                        // own process id down, so every child mapping points to the same process
                        // as its parent.
                        nodeMap.DataMappings = GetEventProcessDataMappings(nodeMap.Id, nodeMap.ProcessId);
                        nodeMappings.Add(nodeMap);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            return nodeMappings;
        }

        /// <summary>
        /// Lists the business events an activity node is configured with. Each event is built from
        /// its EVENT_DEFINITION row, the name of the resource that last modified it, and three
        /// extra lookups per row: whether a target uses it, its data fields, and its node mappings.
        /// Every event is returned in Listen mode. A node with no configured events yields an empty
        /// collection.
        /// </summary>
        private BusinessEventCollection GetActivityConfiguredEvents(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            BusinessEventCollection events = new BusinessEventCollection();

            try
            {
                // Uses this.MainDBConnectionString where the other methods use base; both refer to
                // the same inherited member.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.System);

                const string queryGetEvents = @" SELECT EVENT_DEFINITION.ID, EVENT_DEFINITION.NAME, EVENT_DEFINITION.DESCRIPTION,
                                    EVENT_DEFINITION.CATEGORY_ID, EVENT_DEFINITION.LAST_MODIFIED_DATE, 
                                    EVENT_DEFINITION.LAST_MODIFIED_RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME 
                                FROM EVENT_DEFINITION JOIN EVENT_PROCESS_NODE 
                                    ON EVENT_PROCESS_NODE.EVENT_ID = EVENT_DEFINITION.ID 
                                    LEFT OUTER JOIN AW_RESOURCE 
                                    ON EVENT_DEFINITION.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                WHERE EVENT_PROCESS_NODE.PROCESS_ID = @ProcessId AND 
                                    EVENT_PROCESS_NODE.NODE_ID = @NodeID AND 
                                    EVENT_PROCESS_NODE.VERSION = @Version";

                DatabaseCommand cmdGetEvents = dbAccessor.GetSqlStringCommand(queryGetEvents);
                dbAccessor.AddInParameter(cmdGetEvents, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmdGetEvents, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(cmdGetEvents, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmdGetEvents))
                {
                    while (dataReader.Read())
                    {
                        EventDefinition definition = new EventDefinition();

                        // The definition id converted here is the key passed to all three
                        // per-event lookups below.
                        definition.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        definition.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        if (!dataReader.IsDBNull(2))
                        {
                            definition.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        // Category id, last modified date and last modified resource id are read
                        // without null checks.
                        definition.CategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        definition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        definition.LastModifiedBy = new ResourceIdentity();
                        definition.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));

                        // The resource join is an outer join, so a modifier id with no AW_RESOURCE
                        // row gives a null name. That case is shown as the localized Unknown
                        // string instead.
                        if (!dataReader.IsDBNull(6))
                        {
                            definition.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            definition.LastModifiedBy.Name = Strings.GetString(StringName.Unknown);
                        }
                        
                        // These three calls each open another query per event row while the outer
                        // reader is still open. For N events the method issues 3N more queries,
                        // plus one more per node mapping found.
                        definition.IsUsedByTarget = this.IsEventDefinitionUsedByTarget(definition.Id);
                        definition.Data = this.GetEventDefinitionData(definition.Id);
                        // The node mappings are narrowed to the same process, version and node
                        // that this query is filtered on.
                        definition.NodeMappings = this.GetEventProcessNodeMappings(definition.Id, processIdentity, nodeIdentity);

                        BusinessEvent activityEvent = new BusinessEvent();
                        activityEvent.EventDefinition = definition;
                        // Every event returned here is marked Listen. Nothing read from the
                        // database sets the mode.
                        activityEvent.Mode = EventMode.Listen;
                        events.Add(activityEvent);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            return events;
        }
        /// <summary>
        /// Reads the ACTIVITY_INFO row of one activity node and turns it into
        /// AdvancedWorkflowRules. When no row exists, or USE_ADV_WORKFLOW_RULES is 0, only the use
        /// flag is set, to false or its default, and every other rule keeps its default value. The
        /// required-resources variable is resolved to a display name by trying the process as
        /// owner, then the server, and, for case processes, the case.
        /// </summary>
        private AdvancedWorkflowRules GetActivityAdvanceWorkFlowRules(ProcessSummary processSummary, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            // Returned as a new object even when no row matches, so callers never get null.
            AdvancedWorkflowRules advanceWorkflowRules = new AdvancedWorkflowRules();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                const string queryGetAdvanceWorkFlowRules = @" SELECT SEQ_ACTIVITY_ASSIGN, CONCUR_ACTIVITY_ACCESS, NO_OF_USABLE_RES_REQ, 
									    OVERWRITE_STATIC_RESOURCES, EXPAND_GROUPS, 
									    NO_OF_USABLE_RES_REQ_VARID, EXIT_CONDITION, USE_ADV_WORKFLOW_RULES
								    FROM ACTIVITY_INFO
    								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand cmdGetAdvanceWorkFlowRules = dbAccessor.GetSqlStringCommand(queryGetAdvanceWorkFlowRules);
                dbAccessor.AddInParameter(cmdGetAdvanceWorkFlowRules, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                dbAccessor.AddInParameter(cmdGetAdvanceWorkFlowRules, "@Version", DbType.Decimal, processSummary.Identity.Version);
                dbAccessor.AddInParameter(cmdGetAdvanceWorkFlowRules, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmdGetAdvanceWorkFlowRules))
                {
                    if (dataReader.Read())
                    {
                        // Column 7 is the master switch. Any non-zero value turns on the advanced
                        // rules, and only then are the other columns read.
                        if (Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture) != 0)
                        {
                            advanceWorkflowRules.UseAdvanceWorkflowRules = true;
                            // Each flag column is stored as a small integer, and any non-zero
                            // value means true. For example, 2 and 1 both give true, and 0 gives
                            // false.
                            if (Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture) != 0)
                            {
                                advanceWorkflowRules.SequentialActivityAssignment = true;
                            }
                            else
                            {
                                advanceWorkflowRules.SequentialActivityAssignment = false;
                            }
                            if (Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture) != 0)
                            {
                                advanceWorkflowRules.ConcurrentActivityAccess = true;
                            }
                            else
                            {
                                advanceWorkflowRules.ConcurrentActivityAccess = false;
                            }

                            // Column 2 is read without a null check and converted to Int16, so it
                            // must be present and within that range.
                            advanceWorkflowRules.NoOfResourcesRequired = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                            // Column 3, OVERWRITE_STATIC_RESOURCES, is selected but not read
                            // anywhere in this method.
                            if (Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture) != 0)
                            {
                                advanceWorkflowRules.ExpandGroupResources = true;
                            }
                            else
                            {
                                advanceWorkflowRules.ExpandGroupResources = false;
                            }

                            // Column 5 names the variable that supplies the required resource
                            // count. The variable is set only when the trimmed id is not empty.
                            if (!dataReader.IsDBNull(5))
                            {
                                string variableId = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                                if (!string.IsNullOrEmpty(variableId))
                                {
                                    advanceWorkflowRules.NoOfResourcesRequiredVariable = new VariableIdentity();
                                    advanceWorkflowRules.NoOfResourcesRequiredVariable.Id = variableId;
                                    // The lookup is first tried with the process as owner.
                                    advanceWorkflowRules.NoOfResourcesRequiredVariable.OwnerId = processSummary.Identity.Id;
                                    advanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName =
                                        this.variableRepository.GetVariableDisplayName(advanceWorkflowRules.NoOfResourcesRequiredVariable);
                                    // An empty display name means the process owner did not
                                    // resolve the variable, so the lookup is repeated with the
                                    // server as owner.
                                    if (string.IsNullOrEmpty(advanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName))
                                    {
                                        advanceWorkflowRules.NoOfResourcesRequiredVariable.OwnerId = GlobalSettings.ServerId;
                                        advanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName =
                                            this.variableRepository.GetVariableDisplayName(advanceWorkflowRules.NoOfResourcesRequiredVariable);
                                    }
                                    // For a case process, this branch runs after the checks above
                                    // whatever they found. The owner becomes the case id with
                                    // version 0.0, and the display name is replaced by the result
                                    // of this third lookup.
                                    if (processSummary.ProcessType == ProcessType.Case)
                                    {
                                        advanceWorkflowRules.NoOfResourcesRequiredVariable.OwnerId = processSummary.AssociatedCase.CaseId;
                                        advanceWorkflowRules.NoOfResourcesRequiredVariable.Version = 0.0;
                                        advanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName = this.variableRepository.GetVariableDisplayName(advanceWorkflowRules.NoOfResourcesRequiredVariable);
                                    }

                                }
                            }

                            // A null exit condition column leaves ExitCondition unset, and
                            // UseExitCondition below then becomes false.
                            if (!dataReader.IsDBNull(6))
                            {
                                advanceWorkflowRules.ExitCondition = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }

                            // Derived from the text rather than stored. A blank or missing
                            // condition gives false, and any non-empty text gives true.
                            advanceWorkflowRules.UseExitCondition = !string.IsNullOrEmpty(advanceWorkflowRules.ExitCondition);
                        }
                        else
                        {
                            // When the switch is 0, none of the other columns are read, so every
                            // rule except this flag keeps its default.
                            advanceWorkflowRules.UseAdvanceWorkflowRules = false;
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbe);
            }

            // Holds either the rules read from the row or, when no row was found, a new object
            // with its default values.
            return advanceWorkflowRules;
        }
		#endregion
	}
}
