/*
 * Writes a workflow process's activity design data and the state of its running activities into
 * SQL Server tables, using parameterized INSERT and UPDATE statements. Each method builds its own
 * DatabaseAccessor from MainDBConnectionString, creates one command per row, binds typed
 * parameters and executes it, so rows written by separate calls are not grouped by any object
 * shown here. Process, job, resource, exception map and server ids arrive as strings, and
 * BinaryConverter turns them into bytes for binary columns, while node ids, orders and flags go in
 * as Int16. Most methods wrap a DbException as a system exception with SqlRepositoryError, but the
 * trigger method lets a primary key violation pass silently. AddStandardActivityVariables passes
 * one order counter through two AddActivityVariables calls, inputs first and outputs second.
 */
#region Using
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
#endregion
namespace DalsaTix.Repository.SqlCommon
{
    #region ActivityCommonRepository
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        #region IActivityRepository Members

        /// <summary>
        /// Stores one ACTIVITY_INFO row for an activity node of a given process version, keyed by
        /// process id, version and node id. Most columns come from
        /// activityNode.Resources.AdvanceWorkflowRules, and when those rules are absent each gets a
        /// fixed fallback: 0 for flags, -1 for the count, an empty string for the variable name and
        /// database null for the exit condition. activityNode.Resources is dereferenced from the
        /// first flag onward, so it must be set. No DbException is caught here, so database errors
        /// reach the caller unwrapped.
        /// </summary>
        public void InsertActivityInfo(ActivityNode activityNode, ProcessData processData)
        {
            #region Parameters Validations
            // Both arguments are validated up front, before any SQL text or command is built.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processData", processData);
            #endregion

            // The eleven parameter names in this text match the eleven AddInParameter calls below,
            // and every branch binds each name exactly once, so a renamed placeholder needs the
            // same rename in its binding.
            string sqlQuery = @"INSERT INTO ACTIVITY_INFO (PROCESS_ID, VERSION, NODE_ID, USE_ADV_WORKFLOW_RULES, 
						SEQ_ACTIVITY_ASSIGN, CONCUR_ACTIVITY_ACCESS, NO_OF_USABLE_RES_REQ, 
						OVERWRITE_STATIC_RESOURCES, EXPAND_GROUPS, NO_OF_USABLE_RES_REQ_VARID, 
						EXIT_CONDITION) 								
		    		VALUES (@ProcessId, @Version, @NodeId, @UseAdvWorkflowRules,
						@SeqActivityAssign, @ConcurActivityAccess, @NoOfUsableResReqd, 
						@OverwriteStaticResources, @ExpandGroups, @NoOfUsableResReqdVarId, 
						@ExitCondition)";

            // A fresh accessor and command are made on each call, and nothing is kept on the
            // repository between calls.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

            // The process id string becomes bytes for the binary PROCESS_ID column; together with
            // version and node id it forms the row's key values.
            databaseAccessor.AddInParameter(databaseCommand,
                                            "@ProcessId",
                                            DbType.Binary,
                                            BinaryConverter.ConvertStringToByte(processData.Identity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processData.Identity.Version);
            databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);

            // UseAdvanceWorkflowRules is passed as it is under Int16; without advanced rules the
            // column gets 0.
            if (activityNode.Resources.AdvanceWorkflowRules != null)
            {
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@UseAdvWorkflowRules",
                                                DbType.Int16,
                                                activityNode.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@UseAdvWorkflowRules", DbType.Int16, 0);
            }

            // Boolean rule flags are stored as 1 or 0, and a missing rule set counts as false. For
            // example, rules with SequentialActivityAssignment true give 1, while no rules at all
            // give 0.
            if (activityNode.Resources.AdvanceWorkflowRules != null)
            {
                if (activityNode.Resources.AdvanceWorkflowRules.SequentialActivityAssignment)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SeqActivityAssign", DbType.Int16, 1);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SeqActivityAssign", DbType.Int16, 0);
                }
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@SeqActivityAssign", DbType.Int16, 0);
            }

            if (activityNode.Resources.AdvanceWorkflowRules != null)
            {
                if (activityNode.Resources.AdvanceWorkflowRules.ConcurrentActivityAccess)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ConcurActivityAccess", DbType.Int16, 1);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ConcurActivityAccess", DbType.Int16, 0);
                }
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@ConcurActivityAccess", DbType.Int16, 0);
            }

            // The required resource count is copied from the rules; with no rules, -1 is stored in
            // place of a count.
            if (activityNode.Resources.AdvanceWorkflowRules != null)
            {
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@NoOfUsableResReqd",
                                                DbType.Int16,
                                                activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequired);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@NoOfUsableResReqd", DbType.Int16, -1);
            }

            // Unlike the neighbouring flags, this one is read from Resources directly rather than
            // from the advanced rules, so its value is stored even when no rules exist.
            if (activityNode.Resources != null)
            {
                if (activityNode.Resources.DynamicResourcesOverwriteStatic)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OverwriteStaticResources", DbType.Int16, 1);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OverwriteStaticResources", DbType.Int16, 0);
                }
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@OverwriteStaticResources", DbType.Int16, 0);
            }

            // ExpandGroupResources follows the same 1 or 0 mapping, with missing rules giving 0.
            if (activityNode.Resources.AdvanceWorkflowRules != null)
            {
                if (activityNode.Resources.AdvanceWorkflowRules.ExpandGroupResources)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ExpandGroups", DbType.Int16, 1);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ExpandGroups", DbType.Int16, 0);
                }
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@ExpandGroups", DbType.Int16, 0);
            }

            // The count variable is stored by its display name. A missing rule set, variable or
            // display name yields an empty string rather than database null, so this column always
            // receives a string.
            if ((activityNode.Resources.AdvanceWorkflowRules != null &&
                 activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable != null) &&
                activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.DisplayName != null)
            {
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@NoOfUsableResReqdVarId",
                                                DbType.String,
                                                activityNode.Resources.AdvanceWorkflowRules
                                                    .NoOfResourcesRequiredVariable.DisplayName);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@NoOfUsableResReqdVarId",
                                                DbType.String,
                                                string.Empty);
            }

            // An exit condition string is stored as given; without one the column gets database
            // null, unlike the empty string used for the variable name just above.
            if (activityNode.Resources.AdvanceWorkflowRules != null &&
                activityNode.Resources.AdvanceWorkflowRules.ExitCondition != null)
            {
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@ExitCondition",
                                                DbType.String,
                                                activityNode.Resources.AdvanceWorkflowRules.ExitCondition);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@ExitCondition", DbType.String, DBNull.Value);
            }
            // The insert runs only after every parameter is bound; the affected-row count is not
            // inspected.
            databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Stores one ACTIVITY_PREVIOUS_RESOURCE row recording which earlier resource an activity
        /// reuses, keyed like ACTIVITY_INFO by process id, version and node id.
        /// activityNode.Resources.SameAsResource is read without a null check, so it must be set
        /// before this call. Database errors are not caught here.
        /// </summary>
        public void InsertSameAsResourceInfo(ProcessData processData, ActivityNode activityNode)
        {
            #region Parameters Validations
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processData", processData);
            #endregion

            string sqlQuery = @"INSERT INTO ACTIVITY_PREVIOUS_RESOURCE 
						(PROCESS_ID, VERSION, NODE_ID, 
							PREVIOUS_RESOURCE_TYPE, PREVIOUS_TASK_ID, USE_RESOURCE_TYPE)
							VALUES(@ProcessID,@Version,@NodeId, 
							@PreviousResourceType, @PreviousTaskID, 
							@UseResourceType)";
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

            databaseAccessor.AddInParameter(databaseCommand,
                                            "@ProcessId",
                                            DbType.Binary,
                                            BinaryConverter.ConvertStringToByte(processData.Identity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processData.Identity.Version);
            databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
            // SameAsType is bound as Int16 for the PREVIOUS_RESOURCE_TYPE column.
            databaseAccessor.AddInParameter(databaseCommand,
                                            "@PreviousResourceType",
                                            DbType.Int16,
                                            activityNode.Resources.SameAsResource.SameAsType);

            // When a specific earlier activity is given, its id is stored; otherwise 0 takes its
            // place. For example, an activity reusing node 5's resource stores 5, and one with no
            // specific activity stores 0.
            if (activityNode.Resources.SameAsResource.SpecificActivity != null)
            {
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@PreviousTaskID",
                                                DbType.Int16,
                                                activityNode.Resources.SameAsResource.SpecificActivity.Id);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@PreviousTaskID", DbType.Int16, 0);
            }

            // SpecificActivityResourceType is bound whether or not a specific activity was given.
            databaseAccessor.AddInParameter(databaseCommand,
                                            "@UseResourceType",
                                            DbType.Int16,
                                            activityNode.Resources.SameAsResource.SpecificActivityResourceType);
            databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Records or moves the monitoring due date of a trigger on a running activity in
        /// LIVE_ACTIVITY_ESCALATIONS. The due date is dueDate shifted by the trigger's target
        /// duration, either by working time from the business calendar or by plain clock time. With
        /// updateEntry true only the matching row's due date changes; otherwise a new row is
        /// inserted carrying an exception map id or serialized alert details. A primary key
        /// violation is swallowed, so inserting a row that already exists leaves the old row
        /// unchanged and returns normally.
        /// </summary>
        public void AddLiveActivityTrigger(JobActivityIdentity jobActivity, Trigger trigger, bool updateEntry, DateTime dueDate)
        {
            try
            {
                #region Parameters Validations
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("trigger", trigger);
                #endregion

                string sqlQuery = string.Empty;
                // trigger.TargetDuration is read without a null check. The result is used as a
                // signed second count: its absolute value feeds the calendar path, and the value
                // itself is added in the plain path.
                int dueInSec = Duration.ConvertIntoSeconds(trigger.TargetDuration, trigger.TargetDuration.Negative);
                // This default is overwritten on both branches below before it is bound.
                DateTime monitoringDueDate = default(DateTime);
                if (ServerSettings.UseBusinessCalendar)
                {
                    // Math.Abs makes the span positive, and the direction comes from Negative
                    // instead. For example, 90,000 seconds become 1 day, 1 hour, 0 minutes and 0
                    // seconds, and those parts are passed to the calendar separately.
                    var timespan = new TimeSpan(0, 0, 0, Math.Abs(dueInSec));
                    var businessCalendar = new BusinessCalendar();
                    // Calendar settings are loaded from shared properties on each call, before any
                    // date is computed.
                    businessCalendar.ReadFromSharedProperties();
                    DateTime dueDateAfterDiff = dueDate;
                    // A non-negative duration moves forward from dueDate by working time, and a
                    // negative one moves backward by working time.
                    if (!trigger.TargetDuration.Negative)
                    {
                        dueDateAfterDiff = businessCalendar.GetFutureDateUsingWorkingTime(dueDate, timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds);
                    }
                    else
                    {
                        dueDateAfterDiff = businessCalendar.GetPastDateUsingWorkingTime(dueDate, timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds);
                    }
                    monitoringDueDate = dueDateAfterDiff;
                }
                else
                {
                    // Without the business calendar the signed seconds are added directly, so a
                    // negative count moves the date earlier. For example, a dueDate of 10:00 with
                    // dueInSec of -1,800 gives 09:30.
                    monitoringDueDate = dueDate.Add(new TimeSpan(0, 0, 0, dueInSec));
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // An update rewrites only MONITORING_DUE_DATE on the row matched by job, node,
                // embedded process count and trigger id. If no row matches, nothing is written and
                // no error is raised here.
                if (updateEntry)
                {
                    sqlQuery = @"UPDATE LIVE_ACTIVITY_ESCALATIONS SET MONITORING_DUE_DATE = @MonitoringDueDate where 
                        JOB_ID = @JobId AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @Epc AND LIVE_NODE_ESCALATION_ID = @TriggerId";

                    var updateCmd = databaseAccessor.GetSqlStringCommand(sqlQuery);
                    databaseAccessor.AddInParameter(updateCmd, "@MonitoringDueDate", DbType.DateTime, monitoringDueDate);
                    databaseAccessor.AddInParameter(updateCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));
                    databaseAccessor.AddInParameter(updateCmd, "@NodeId", DbType.Int16, jobActivity.NodeId);
                    databaseAccessor.AddInParameter(updateCmd, "@Epc", DbType.Int16, jobActivity.EmbeddedProcessCount);
                    databaseAccessor.AddInParameter(updateCmd, "@TriggerId", DbType.Int16, trigger.Identity.Id);
                    databaseAccessor.ExecuteNonQuery(updateCmd);
                }
                else
                {
                    sqlQuery = @"INSERT INTO LIVE_ACTIVITY_ESCALATIONS 
                          (JOB_ID, NODE_ID, EMBEDDED_PROCESS_COUNT, LIVE_NODE_ESCALATION_ID, MONITORING_DUE_DATE, EXCEPTION_MAP_ID, ALERT_TASK_DATA )VALUES (@JobId, @NodeId, @Epc, @TriggerId, @MonitoringDueDate, @ExceptionProcessId, @AlertData )";

                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                    // AutomaticallyPopulate is switched off on the caller's object before its
                    // JobId, NodeId and EmbeddedProcessCount are read, and it stays off after the
                    // method returns.
                    jobActivity.AutomaticallyPopulate = false;
                    databaseAccessor.AddInParameter(databaseCommand,
                                                    "@JobId",
                                                    DbType.Binary,
                                                    BinaryConverter.ConvertStringToByte(jobActivity.JobId));

                    databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, jobActivity.NodeId);
                    databaseAccessor.AddInParameter(databaseCommand,
                                                    "@Epc",
                                                    DbType.Int16,
                                                    jobActivity.EmbeddedProcessCount);
                    databaseAccessor.AddInParameter(databaseCommand,
                                                    "@TriggerId",
                                                    DbType.Int16,
                                                    trigger.Identity.Id);
                    databaseAccessor.AddInParameter(databaseCommand,
                                                    "@MonitoringDueDate",
                                                    DbType.DateTime,
                                                    monitoringDueDate);

                    // A non-empty exception map id goes into EXCEPTION_MAP_ID, and ALERT_TASK_DATA
                    // gets null. Otherwise the map column is null and the alert task details are
                    // serialized to XML, so these branches never fill both columns.
                    if (trigger.ExceptionMap != null && !string.IsNullOrEmpty(trigger.ExceptionMap.Id))
                    {
                        databaseAccessor.AddInParameter(databaseCommand,
                                                        "@ExceptionProcessId",
                                                        DbType.Binary,
                                                        BinaryConverter.ConvertStringToByte(
                                                            trigger.ExceptionMap.Id));
                        databaseAccessor.AddInParameter(databaseCommand,
                                                        "@AlertData",
                                                        DbType.String,
                                                        DBNull.Value);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand,
                                                        "@ExceptionProcessId",
                                                        DbType.Binary,
                                                        DBNull.Value);
                        databaseAccessor.AddInParameter(databaseCommand,
                                                        "@AlertData",
                                                        DbType.Xml,
                                                        XmlConverter.ConvertToXml(trigger.AlertTaskDetails));
                    }
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException sqlEx)
            {
                // Check for Primary Key Constraint Error
                if (!DatabaseAccessor.IsPrimaryKeyConstraintError(sqlEx, DatabaseType.SqlServer))
                {
                    // Any database error other than a primary key violation is wrapped with
                    // SqlRepositoryError and thrown. Validation failures and other non-database
                    // exceptions are not caught by this handler at all.
                    throw ExceptionHandler.CreateSystemException((ErrorCode)(ErrorCode.SqlRepositoryError), sqlEx);
                }
            }
        }

        /// <summary>
        /// Inserts one LIVE_NODE_RESOURCE_SEQ row that places a static resource at an order
        /// position for a live activity, tagged with the id from ServerSettings.
        /// resource.StaticResource is read without a null check, so it must be set. Any
        /// DbException, a duplicate key included, is rethrown as a system exception with
        /// SqlRepositoryError.
        /// </summary>
        public void AddLiveActivitySequentialResource(JobActivityIdentity jobActivity, ActivityResource resource)
        {
            try
            {
                #region Parameters Validations
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                #endregion
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // @SeverId is spelled the same way here and in its binding below, so the two stay
                // matched; renaming one requires renaming the other.
                string sqlCommand = @"INSERT INTO LIVE_NODE_RESOURCE_SEQ (JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, RES_ORDER, RESOURCE_ID, SERVER_ID) 
                               VALUES(@JobId, @Epc, @NodeId, @ResourceOrder, @ResourceId, @SeverId)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@JobId",
                                                DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(jobActivity.JobId));
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@Epc",
                                                DbType.Int16,
                                                jobActivity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@NodeId",
                                                DbType.Int16,
                                                jobActivity.NodeId);
                // RES_ORDER takes SequentialOrder unchanged; no order is computed or checked here.
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@ResourceOrder",
                                                DbType.Int16,
                                                resource.SequentialOrder);
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@ResourceId",
                                                DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(resource.StaticResource.Id));
                // The server id from ServerSettings is converted to bytes, as the job and resource
                // ids are.
                databaseAccessor.AddInParameter(databaseCommand,
                                                "@SeverId",
                                                DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(ServerSettings.ServerId));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)(ErrorCode.SqlRepositoryError), sqlEx);
            }
        }

        /// <summary>
        /// Inserts one LIVE_ACTIVITY_RESOURCE row for a resource of a live activity, with its sub
        /// node id and status. The SQL text is completed at run time, because two format
        /// placeholders take an extra column and value fragment from ActivitySqlGenerator. The
        /// assigned resource id falls back to the static resource id, and when neither exists a
        /// user exception with NoResourceAssignedForTask is thrown before anything executes.
        /// Database errors are rethrown as system exceptions with SqlRepositoryError.
        /// </summary>
        public void AddLiveActivityResource(JobActivityIdentity jobActivity, ActivityResource resource, ResourceStatus status)
        {
            try
            {
                #region Parameters Validations
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                #endregion
                string sqlQuery = @"INSERT INTO LIVE_ACTIVITY_RESOURCE (JOB_ID,EMBEDDED_PROCESS_COUNT,NODE_ID,
                             RESOURCE_ID,SERVER_ID,SUB_NODE_ID,STATUS,ASSIGNED_RESOURCE_ID {0}) VALUES (@JobId,@Epc,@NodeId,@ResourceId,
                             @ServerId,@SubJobNodeId,@Status,@assignedResourceId {1})";
                // A simulated job's row names its simulation (SIM_ID), by which the simulation's
                // clean-up deletes it; any other job's row lists only the fixed columns.
                bool simulated = !string.IsNullOrEmpty(jobActivity.SimulationId);
                // The column fragment and the value fragment come from separate generator calls
                // with the same flag, so they must agree for the column list and the value list to
                // line up.
                var processAttrCol = new SqlGenerators.ActivitySqlGenerator().GetSimulationIdColumnName(simulated);
                var processAttrVal = new SqlGenerators.ActivitySqlGenerator().GetSimulationIdVariableName(simulated);

                // InvariantCulture keeps formatting independent of the thread's culture, and the
                // SQL text has no other braces, so only {0} and {1} are replaced.
                sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, processAttrCol, processAttrVal);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                // As in the trigger insert, this flag is cleared on the caller's object before its
                // fields are read, and it is not restored.
                jobActivity.AutomaticallyPopulate = false;
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));
                databaseAccessor.AddInParameter(databaseCommand, "@Epc", DbType.Int16, jobActivity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, jobActivity.NodeId);
                // A null StaticResource is stored as database null here; the check further down
                // still decides whether an assigned resource exists.
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, resource.StaticResource != null ? (object)BinaryConverter.ConvertStringToByte(resource.StaticResource.Id) : DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ServerSettings.ServerId));
                databaseAccessor.AddInParameter(databaseCommand, "@SubJobNodeId", DbType.Int16, resource.SubNodeId);
                // The status enum is cast to short for the Int16 STATUS column.
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, (short)status);

                // AssignedResource takes precedence over StaticResource. For example, assigned id
                // A with static id S stores A; a null assigned resource with static S stores S;
                // both missing or empty throws.
                if (resource.AssignedResource != null && !string.IsNullOrEmpty(resource.AssignedResource.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@assignedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.AssignedResource.Id));
                }
                else if (resource.StaticResource != null && !string.IsNullOrEmpty(resource.StaticResource.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@assignedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.StaticResource.Id));
                }
                else
                {
                    // This user exception is not a DbException, so it passes the catch below
                    // unwrapped; the command has been built but is never executed.
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoResourceAssignedForTask, null);
                }

                // @SimulationId is bound only for simulated jobs, under the same flag that chose
                // the fragments above.
                if (simulated)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.SimulationId));
                }

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)(ErrorCode.SqlRepositoryError), sqlEx);
            }
        }

        /// <summary>
        /// Stores an activity's input variables and then its output variables in ACTIVITY_VARIABLE,
        /// with one running order number across both lists. Each AddActivityVariables call returns
        /// the next order number, and the following call starts from it. A DbException is wrapped
        /// with SqlRepositoryError.
        /// </summary>
        public void AddStandardActivityVariables(ActivityNode activityNode)
        {
            #region Parameters Validations

            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            // The node's process identity is validated as well, since it supplies the process id
            // and version of every variable row.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ProcessIdentity", activityNode.Process.Identity);

            #endregion Parameters Validations

            try
            {
                // Ordering starts at 1. For example, two inputs and three outputs, all with usable
                // ids, give inputs 1 and 2 and outputs 3, 4 and 5.
                short orderCounter = 1;

                orderCounter = AddActivityVariables(activityNode.Process.Identity, activityNode.Identity.Id, VariableInputOutput.Input,
                                                    activityNode.InputVariables, orderCounter);

                orderCounter = AddActivityVariables(activityNode.Process.Identity, activityNode.Identity.Id, VariableInputOutput.Output,
                                                    activityNode.OutputVariables, orderCounter);
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)(ErrorCode.SqlRepositoryError), sqlEx);
            }
        }

        /// <summary>
        /// Inserts one ACTIVITY_VARIABLE row per variable with a usable id and returns the next
        /// order number. The counter advances for every variable in the collection, stored or
        /// skipped, so skipped entries leave gaps: starting at 1 with variables a, blank and b, it
        /// stores a as 1 and b as 3 and returns 4. A null collection inserts nothing and returns
        /// orderCounter unchanged. A DbException is rethrown with SqlRepositoryError.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "orderCounter+1",
            Justification = "there is not condition where variable can overflow")]
        public short AddActivityVariables(ProcessIdentity processIdentity, short nodeId, VariableInputOutput inputOutput,
                                          VariableCollection variables, short orderCounter)
        {
            #region Parameters Validations

            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            #endregion Parameters Validations

            try
            {
                if (variables != null)
                {
                    foreach (Variable activityVariable in variables)
                    {
                        // Only variables with an identity and a non-blank id are stored. An
                        // identity whose Id is null is skipped like a blank one.
                        if (activityVariable.Identity != null && activityVariable.Identity.Id != null && !string.IsNullOrEmpty(activityVariable.Identity.Id.Trim()))
                        {
                            // The accessor and command are recreated for each stored variable, and
                            // each row runs as its own statement.
                            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                            string sqlQuery = @" INSERT INTO ACTIVITY_VARIABLE 
                                        (PROCESS_ID, VERSION, NODE_ID, VAR_ID, INPUT_OUTPUT,VARIABLE_ORDER, BASE_VARIABLE_TYPE)
		    		                VALUES 
                                        (@ProcessId, @Version, @NodeId, @VariableId, @InputOutput, @VariableOrder, @VariableType)";

                            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                            databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                            databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, nodeId);
                            // The variable id is stored as its original string, untrimmed; Trim
                            // above is used only for the blank test.
                            databaseAccessor.AddInParameter(databaseCommand, "@VariableId", DbType.String, activityVariable.Identity.Id);
                            // The direction and base type enums are cast to short for their Int16
                            // columns.
                            databaseAccessor.AddInParameter(databaseCommand, "@InputOutput", DbType.Int16, (short)inputOutput);
                            databaseAccessor.AddInParameter(databaseCommand, "@VariableOrder", DbType.Int16, orderCounter);
                            databaseAccessor.AddInParameter(databaseCommand, "@VariableType", DbType.Int16, (short)activityVariable.BaseVariableType);
                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        }
                        // The increment sits outside the id check, so order numbers follow each
                        // variable's position in the collection rather than the number of rows
                        // stored.
                        orderCounter++;
                    }
                }
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)(ErrorCode.SqlRepositoryError), sqlEx);
            }

            return orderCounter;
        }

        /// <summary>
        /// Stores one JOB_VARIABLE_NODE_DETAILS row that links an activity of a process version,
        /// with its name, to the id held by JobVariableProcess. JobVariableProcess is read without
        /// a null check. A DbException is rethrown as a system exception with SqlRepositoryError.
        /// </summary>
        private void AddJobVariableInfoDetails(JobVariableInfoActivity jobVariableInfoActivity)
        {
            #region Parameters Validations

            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobVariableInfoActivity", jobVariableInfoActivity);
            // The process identity is validated because it supplies both the binary process id and
            // the version of the row.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobVariableInfoActivity.Process.Identity);

            #endregion Parameters Validations

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlQuery = @" INSERT INTO JOB_VARIABLE_NODE_DETAILS
								    (PROCESS_ID, VERSION, NODE_ID, ACTIVITY_NAME, BPMAP_ID)
								VALUES
								    (@ProcessId, @Version, @NodeId, @ActivityName, @BpMapId)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobVariableInfoActivity.Process.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, jobVariableInfoActivity.Process.Identity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, jobVariableInfoActivity.Identity.Id);
                databaseAccessor.AddInParameter(databaseCommand, "@ActivityName", DbType.String, jobVariableInfoActivity.Identity.Name);
                // The JobVariableProcess id is converted to bytes for the binary BPMAP_ID column,
                // in the same way as the process id.
                databaseAccessor.AddInParameter(databaseCommand, "@BpMapId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobVariableInfoActivity.JobVariableProcess.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)(ErrorCode.SqlRepositoryError), sqlEx);
            }
        }

        /// <summary>
        /// Stores one ACTIVITY_NEW_JOB_INIT row per input mapping of a create-new-job activity,
        /// each naming the source variable's id plus either a target variable id or an inline
        /// value. Mappings with no source identity, or with neither a usable target nor a non-empty
        /// inline value, are skipped without error. InputMappedVariables is iterated without a null
        /// check. A DbException is rethrown with SqlRepositoryError.
        /// </summary>
        private void AddCreateNewJobInputMappedVariables(CreateNewJobActivity createNewJobActivity)
        {
            #region Parameters Validations

            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("createNewJobActivity", createNewJobActivity);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ProcessIdentity", createNewJobActivity.Process.Identity);

            #endregion Parameters Validations

            try
            {
                foreach (VariableMapping variableMapping in createNewJobActivity.InputMappedVariables)
                {
                    // A target counts only if the variable, its identity and a non-empty id are
                    // all present.
                    bool isValidTargetVariable = variableMapping.TargetVariable != null &&
                                                 variableMapping.TargetVariable.Identity != null &&
                                                 !string.IsNullOrEmpty(variableMapping.TargetVariable.Identity.Id);

                    bool isValidInlineValue = !string.IsNullOrEmpty(variableMapping.InlineValue);
                    // For example, a mapping with source X, no target and inline value 5 is stored
                    // with VARIABLE_ID null and INLINE_VALUE 5. A mapping with source X but
                    // neither a target nor an inline value produces no row.
                    if (variableMapping.SourceVariable != null && variableMapping.SourceVariable.Identity != null && (isValidTargetVariable || isValidInlineValue))
                    {
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                        string sqlQuery = @" INSERT INTO	ACTIVITY_NEW_JOB_INIT 
										    (INITIALISATION_VAR_ID, PROCESS_ID, VERSION, NODE_ID, VARIABLE_ID, INLINE_VALUE)
										VALUES
                                            (@InitVarId, @ProcessId, @Version, @NodeId, @VarId, @InlineValue)";

                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                        // The source variable id fills INITIALISATION_VAR_ID and is not checked
                        // for being empty, unlike the target id.
                        databaseAccessor.AddInParameter(databaseCommand, "@InitVarId", DbType.String, variableMapping.SourceVariable.Identity.Id);
                        databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(createNewJobActivity.Process.Identity.Id));
                        databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, createNewJobActivity.Process.Identity.Version);
                        databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, createNewJobActivity.Identity.Id);

                        // When both a target variable and an inline value are present, the target
                        // variable is stored, as the job start uses it first.
                        if (isValidTargetVariable)
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@VarId", DbType.String, variableMapping.TargetVariable.Identity.Id);
                            databaseAccessor.AddInParameter(databaseCommand, "@InlineValue", DbType.String, DBNull.Value);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@VarId", DbType.String, DBNull.Value);
                            databaseAccessor.AddInParameter(databaseCommand, "@InlineValue", DbType.String, variableMapping.InlineValue);
                        }

                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)(ErrorCode.SqlRepositoryError), sqlEx);
            }
        }
        #endregion IActivityRepository Members
    }
    #endregion ActivityCommonRepository
}
