using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The private readers of ActivityCommonRepository that its partials share.
    /// </summary>
    public partial class ActivityCommonRepository
    {
        /// <summary>
        /// The comma-separated list of stored statuses for a status, to go inside IN (...).
        /// </summary>
        private string ConstructActivityStatuses(short status)
        {
            return new SqlGenerators.ActivitySqlGenerator().ConstructActivityStatuses((LiveActivityStatus)status);
        }

        /// <summary>
        /// The LIVE_ACTIVITY predicate that selects the activities of a runtime activity type by
        /// their AUTOMATIC column (0 manual, 1 automatic, 2 system invoked or scheduled, 3 export
        /// end process; see GetAutomaticValue) and straight-through TYPE flag.
        /// </summary>
        private static string GetAutomaticQuerySelect(RuntimeActivityType activityType)
        {
            string straightThrough = string.Format(CultureInfo.InvariantCulture, "(LIVE_ACTIVITY.TYPE & {0}) <> 0", (int)LiveActivityType.StraightThrough);
            switch (activityType)
            {
                case RuntimeActivityType.NotAutomatic:
                    return "LIVE_ACTIVITY.AUTOMATIC = 0";
                case RuntimeActivityType.OnlySTNode:
                    return straightThrough;
                case RuntimeActivityType.AutomaticAndSTNode:
                    return "(LIVE_ACTIVITY.AUTOMATIC > 0 OR " + straightThrough + ")";
                default:
                    return "LIVE_ACTIVITY.AUTOMATIC > 0";
            }
        }

        /// <summary>
        /// The query of a create-new-job or create-sub-job node (ACTIVITY_NEW_JOB, written by
        /// AddCreateNewJobActivity): target process, selected variable, create type, reference
        /// type, selected variable name, then the process-id variable and the process-name
        /// variable with their names. Parameters @ProcessId, @Version and @NodeId.
        /// </summary>
        private static string GetCreateJobSQLString()
        {
            return @"SELECT ANJ.PROCESS_TO_BASE_JOB_ON, ANJ.VAR_ID, ANJ.JOB_TYPE, ANJ.REF_TYPE, SV.DISPLAY_NAME,
                            ANJ.PROCESS_ID_VAR_ID, IV.DISPLAY_NAME, ANJ.PROCESS_NAME_VAR_ID, NV.DISPLAY_NAME
                       FROM ACTIVITY_NEW_JOB ANJ WITH (NOLOCK)
                       LEFT OUTER JOIN VARIABLE SV WITH (NOLOCK) ON SV.VAR_ID = ANJ.VAR_ID AND SV.OWNER_ID = ANJ.PROCESS_ID AND SV.VERSION = ANJ.VERSION
                       LEFT OUTER JOIN VARIABLE IV WITH (NOLOCK) ON IV.VAR_ID = ANJ.PROCESS_ID_VAR_ID AND IV.OWNER_ID = ANJ.PROCESS_ID AND IV.VERSION = ANJ.VERSION
                       LEFT OUTER JOIN VARIABLE NV WITH (NOLOCK) ON NV.VAR_ID = ANJ.PROCESS_NAME_VAR_ID AND NV.OWNER_ID = ANJ.PROCESS_ID AND NV.VERSION = ANJ.VERSION
                      WHERE ANJ.PROCESS_ID = @ProcessId AND ANJ.VERSION = @Version AND ANJ.NODE_ID = @NodeId";
        }

        /// <summary>
        /// The display name of a variable used by a node: looked up among the case's variables
        /// when a case id is given, else among the process version's, then the server's.
        /// </summary>
        private string GetDisplayName(string variableId, ProcessIdentity processIdentity, string caseId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            VariableIdentity variableIdentity = new VariableIdentity();
            variableIdentity.Id = variableId;
            if (string.IsNullOrEmpty(caseId))
            {
                variableIdentity.OwnerId = processIdentity.Id;
                variableIdentity.Version = processIdentity.Version;
            }
            else
            {
                variableIdentity.OwnerId = caseId;
                variableIdentity.Version = 0d;
            }

            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
            string displayName = variableRepository.GetVariableDisplayName(variableIdentity);
            if (string.IsNullOrEmpty(displayName))
            {
                variableIdentity.OwnerId = GlobalSettings.ServerId;
                variableIdentity.Version = 0d;
                displayName = variableRepository.GetVariableDisplayName(variableIdentity);
            }

            return displayName;
        }

        /// <summary>
        /// Reads back the variables AddNonStandardActivityVariables stored for a node: a script
        /// node keeps its inputs and outputs apart; any other node stores its input list with the
        /// Output direction.
        /// </summary>
        private void GetNonStandardActivityVariables(ProcessIdentity processIdentity, ActivityNode activityNode)
        {
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            InputOutputVariables variables = this.GetActivityVariables(processIdentity, activityNode.Identity.Id);
            if (activityNode.NodeType == NodeType.ScriptActivity)
            {
                activityNode.InputVariables = variables.InputVariables;
                activityNode.OutputVariables = variables.OutputVariables;
            }
            else
            {
                activityNode.InputVariables = variables.OutputVariables;
            }

            foreach (Variable variable in activityNode.InputVariables)
            {
                variable.Identity.DisplayName = this.GetDisplayName(variable.Identity.Id, processIdentity, null);
            }

            if (activityNode.OutputVariables != null)
            {
                foreach (Variable variable in activityNode.OutputVariables)
                {
                    variable.Identity.DisplayName = this.GetDisplayName(variable.Identity.Id, processIdentity, null);
                }
            }
        }

        /// <summary>
        /// Loads the XML expression behind an XML activity's expression variable (XML_EXPRESSION
        /// row of that expression id, owned by the process or the server) into its explicit
        /// expression.
        /// </summary>
        private void GetXmlExpressionVariableDetails(XmlActivity xmlActivity)
        {
            ArgumentValidator.ValidateForNotNull("xmlActivity", xmlActivity);

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = @"SELECT VAR_ID, SCHEMA_VAR_ID, SCHEMA_TEXT, XML_EXPRESSION, NAMESPACE
                                    FROM XML_EXPRESSION WITH (NOLOCK)
                                   WHERE EXPRESSION_ID = @ExpressionId AND (OWNER_ID = @ProcessId OR OWNER_ID = @ServerId)";
            DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(cmd, "@ExpressionId", DbType.String, xmlActivity.ExpressionVariable.Id);
            dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(xmlActivity.Process.Identity.Id));
            dbAccessor.AddInParameter(cmd, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

            using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
            {
                if (dataReader.Read())
                {
                    if (!dataReader.IsDBNull(0))
                    {
                        xmlActivity.ExplicitExpression.SourceVariable.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(1))
                    {
                        xmlActivity.ExplicitExpression.SchemaVariable.Id = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(2))
                    {
                        xmlActivity.ExplicitExpression.SchemaText = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(3))
                    {
                        xmlActivity.ExplicitExpression.ExpressionText = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(4))
                    {
                        xmlActivity.ExplicitExpression.NamespaceBindings = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the activity identities (JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, the first three
        /// columns) the command returns. Unless the command already yields unique ids
        /// (isUniqueIdCalculated), an identity already in the collection is not added again.
        /// </summary>
        private void ReadUniqueIDsOfActivities(DatabaseAccessor dbAccessor, DatabaseCommand dbCommand, bool isUniqueIdCalculated,
            string resources, JobActivityIdentityCollection activityIdentities)
        {
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    JobActivityIdentity activityIdentity = new JobActivityIdentity();
                    activityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    activityIdentity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    activityIdentity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                    bool found = false;
                    if (!isUniqueIdCalculated)
                    {
                        foreach (JobActivityIdentity existing in activityIdentities)
                        {
                            if (existing.JobId == activityIdentity.JobId && existing.EmbeddedProcessCount == activityIdentity.EmbeddedProcessCount
                                && existing.NodeId == activityIdentity.NodeId)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        activityIdentities.Add(activityIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// The identities of at most maxActivities live activities with the given status that
        /// are assigned to the resource (LIVE_ACTIVITY_RESOURCE).
        /// </summary>
        private JobActivityIdentityCollection ReadActivitiesWithStatus(ResourceIdentity resourceIdentity, LiveActivityStatus status, int maxActivities)
        {
            JobActivityIdentityCollection activityIdentities = new JobActivityIdentityCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlStatement = @"SELECT DISTINCT TOP (@MaxActivities) LA.JOB_ID, LA.EMBEDDED_PROCESS_COUNT, LA.NODE_ID
                                      FROM LIVE_ACTIVITY LA WITH (NOLOCK)
                                     INNER JOIN LIVE_ACTIVITY_RESOURCE LAR WITH (NOLOCK) ON LA.JOB_ID = LAR.JOB_ID
                                           AND LA.EMBEDDED_PROCESS_COUNT = LAR.EMBEDDED_PROCESS_COUNT AND LA.NODE_ID = LAR.NODE_ID
                                     WHERE LAR.RESOURCE_ID = @ResourceId AND LA.ACTIVITY_STATUS = @ActivityStatus";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            dbAccessor.AddInParameter(dbCommand, "@MaxActivities", DbType.Int32, maxActivities);
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
            this.ReadUniqueIDsOfActivities(dbAccessor, dbCommand, true, string.Empty, activityIdentities);
            return activityIdentities;
        }

        /// <summary>
        /// The live activity of an identity, in the column layout ReadActivitiesWithStatus reads.
        /// </summary>
        /// <exception cref="UserException">ErrorCode.ExceptionNoActivityFound when there is no such activity.</exception>
        private LiveActivity ReadActivity(JobActivityIdentity jobActivityIdentity)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlStatement = @"SELECT JOB_ID, PROCESS_ID, NODE_ID, DUE_DATE, PRIORITY, EMBEDDED_PROCESS_COUNT, VERSION, NODE_NAME, HELP_TEXT,
                                           ACTIVITY_STATUS, TAKEN_TIME, OFFERED_TIME, PERFORMING_RESOURCE_ID, SKILL, SECURITY, OFFERED_RESOURCE_ID,
                                           EXPECTED_DURATION_IN_SECONDS, TYPE, MONITORING_DUE_DATE, LIBRARY, SPP_ID, JOB_TYPE, AUTOMATIC,
                                           DESIGN_TIME_TYPE, PROCESS_NAME, SUB_NODE_ID, USE_ADV_WORKFLOW_RULES
                                      FROM LIVE_ACTIVITY WITH (NOLOCK)
                                     WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND NODE_ID = @NodeId";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivityIdentity.NodeId);

            LiveActivityCollection liveActivities = this.ReadActivitiesWithStatus(dbAccessor, dbCommand, false);
            if (liveActivities.Count == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ExceptionNoActivityFound, null);
            }

            return liveActivities[0];
        }

        /// <summary>
        /// Removes the delegated assignment rows (STATUS Delegated) of a resource on an activity,
        /// once its own assignment row has gone.
        /// </summary>
        private void DeleteDelegateActivityResource(JobActivityIdentity jobActivityIdentity, string resourceId)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string commandText = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount
                                   AND NODE_ID = @NodeId AND RESOURCE_ID = @ResourceId AND STATUS = @ResourceStatus";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivityIdentity.NodeId);
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            dbAccessor.AddInParameter(dbCommand, "@ResourceStatus", DbType.Int16, Convert.ToInt16(ResourceStatus.Delegated, CultureInfo.InvariantCulture));
            dbAccessor.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Fills the resource of a pending activity from its LIVE_ACTIVITY_RESOURCE rows: the
        /// first resource's id and name, and whether there are more than one.
        /// </summary>
        private void GetResourceDetailsForPendingActivity(JobIdentity jobIdentity, JobActivitySummary jobActivity)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlStatement = @"SELECT LAR.RESOURCE_ID, R.RESOURCE_NAME
                                      FROM LIVE_ACTIVITY_RESOURCE LAR WITH (NOLOCK)
                                      LEFT OUTER JOIN AW_RESOURCE R WITH (NOLOCK) ON R.RESOURCE_ID = LAR.RESOURCE_ID
                                     WHERE LAR.JOB_ID = @JobId AND LAR.EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND LAR.NODE_ID = @NodeId";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobActivity.EmbeddedProcessCount);
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivity.NodeId);

            int count = 0;
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    if (count == 0)
                    {
                        jobActivity.ResourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        jobActivity.ResourceName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    }

                    count++;
                }
            }

            jobActivity.MultipleResources = count > 1;
        }

        /// <summary>
        /// Reads the live activities of a statement whose columns are, in order: JOB_ID,
        /// PROCESS_ID, NODE_ID, DUE_DATE, PRIORITY, EMBEDDED_PROCESS_COUNT, VERSION, NODE_NAME,
        /// HELP_TEXT, ACTIVITY_STATUS, TAKEN_TIME, OFFERED_TIME, PERFORMING_RESOURCE_ID, SKILL,
        /// SECURITY, OFFERED_RESOURCE_ID, EXPECTED_DURATION_IN_SECONDS, TYPE, MONITORING_DUE_DATE,
        /// LIBRARY, PROCESS_NAME, USE_ADV_WORKFLOW_RULES, SUB_NODE_ID (further columns unread).
        /// </summary>
        private LiveActivityCollection ReadActivitiesInJob(string sqlStatement)
        {
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    LiveActivity liveActivity = new LiveActivity();
                    liveActivity.Identity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    liveActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                    liveActivity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    liveActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    liveActivity.Priority = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    liveActivity.Identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    liveActivity.HelpText = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(10))
                    {
                        liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(11))
                    {
                        liveActivity.OfferedTime = Convert.ToDateTime(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(12))
                    {
                        liveActivity.PerformingResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                    }

                    liveActivity.Skill = Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                    liveActivity.Security = Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(15))
                    {
                        liveActivity.OfferedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(15));
                    }

                    liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                    liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                    liveActivity.MonitoringDueDate = Convert.ToDateTime(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                    liveActivity.IsLibrary = Convert.ToBoolean(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
                    liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
                    liveActivity.UseAdvancedWorkflowRules = Convert.ToInt16(reader.GetColumnValue(21), CultureInfo.InvariantCulture);
                    liveActivity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
                    liveActivityCollection.Add(liveActivity);
                }
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// Reads the activities of a job from a statement of GetActivitiesForJobWithStatus: the
        /// live layout (LIVE_ACTIVITY) or, for Completed, the history layout (JOB_HISTORY joined
        /// to ACTIVITY), both 22 columns with NULL where the history has no value. @JobId is
        /// bound, and @ActivityStatus unless the status is InProgress or Completed.
        /// </summary>
        private LiveActivityCollection ReadActivities(string commandText, JobIdentity jobIdentity, LiveActivityStatus status)
        {
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            if (status != LiveActivityStatus.InProgress && status != LiveActivityStatus.Completed)
            {
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
            }

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    LiveActivity liveActivity = new LiveActivity();
                    liveActivity.Identity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    liveActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                    liveActivity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(3))
                    {
                        liveActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(4))
                    {
                        liveActivity.Priority = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    }

                    liveActivity.Identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    liveActivity.HelpText = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    liveActivity.ActivityStatus = reader.IsDBNull(9) ? status : (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(10))
                    {
                        liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(11))
                    {
                        liveActivity.OfferedTime = Convert.ToDateTime(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(12))
                    {
                        liveActivity.PerformingResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                    }

                    liveActivity.Skill = Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                    liveActivity.Security = Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(15))
                    {
                        liveActivity.OfferedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(15));
                    }

                    if (!reader.IsDBNull(16))
                    {
                        liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                    }

                    liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(18))
                    {
                        liveActivity.MonitoringDueDate = Convert.ToDateTime(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(19))
                    {
                        liveActivity.IsLibrary = Convert.ToBoolean(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
                    }

                    liveActivity.AssociatedFile = Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
                    liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(21), CultureInfo.InvariantCulture);
                    liveActivityCollection.Add(liveActivity);
                }
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// The activity filter with the same selection as a summary filter: every criterion the
        /// two share is copied; the grouping and aggregation stay with the summary generator.
        /// </summary>
        private static JobActivityFilter ConvertJobActivitySummaryFilterToJobActivityFilter(JobActivitySummaryFilter activitySummaryFilter)
        {
            ArgumentValidator.ValidateForNotNull("activitySummaryFilter", activitySummaryFilter);

            JobActivityFilter jobActivityFilter = new JobActivityFilter();
            jobActivityFilter.StatusFilter = activitySummaryFilter.StatusFilter;
            jobActivityFilter.UseResourceId = activitySummaryFilter.UseResourceId;
            jobActivityFilter.UseProcessDetails = activitySummaryFilter.UseProcessDetails;
            jobActivityFilter.Process = activitySummaryFilter.Process;
            jobActivityFilter.MachineName = activitySummaryFilter.MachineName;
            jobActivityFilter.UseNodeName = activitySummaryFilter.UseNodeName;
            jobActivityFilter.NodeName = activitySummaryFilter.NodeName;
            jobActivityFilter.UseStartDate = activitySummaryFilter.UseStartDate;
            jobActivityFilter.StartDateTime = activitySummaryFilter.StartDateTime;
            jobActivityFilter.UseEndDate = activitySummaryFilter.UseEndDate;
            jobActivityFilter.EndDateTime = activitySummaryFilter.EndDateTime;
            jobActivityFilter.UseCategory = activitySummaryFilter.UseCategory;
            jobActivityFilter.Category = activitySummaryFilter.Category;
            jobActivityFilter.WorkQueueDefinition = activitySummaryFilter.WorkQueueDefinition;
            jobActivityFilter.FieldFilter = activitySummaryFilter.FieldFilter;
            jobActivityFilter.UsePrioritySetting = activitySummaryFilter.UsePrioritySetting;
            jobActivityFilter.Priority = activitySummaryFilter.Priority;
            jobActivityFilter.JobIdsFilter = activitySummaryFilter.JobIdsFilter;
            jobActivityFilter.UseJobRagStatus = activitySummaryFilter.UseJobRagStatus;
            jobActivityFilter.JobRagStatus = activitySummaryFilter.JobRagStatus;
            jobActivityFilter.UseActivityRagStatus = activitySummaryFilter.UseActivityRagStatus;
            jobActivityFilter.ActivityRagStatus = activitySummaryFilter.ActivityRagStatus;
            jobActivityFilter.UseJobState = activitySummaryFilter.UseJobState;
            jobActivityFilter.JobState = activitySummaryFilter.JobState;
            jobActivityFilter.UseLoanResource = activitySummaryFilter.UseLoanResource;
            jobActivityFilter.LoanResource = activitySummaryFilter.LoanResource;
            jobActivityFilter.AggregateMetadataField = activitySummaryFilter.AggregateMetadataField;
            jobActivityFilter.ActivityStatus = activitySummaryFilter.ActivityStatus;
            jobActivityFilter.AssignedResourceFilter = activitySummaryFilter.AssignedResourceFilter;
            jobActivityFilter.StartPendingTime = activitySummaryFilter.StartPendingTime;
            jobActivityFilter.ActivityTypeFilters = activitySummaryFilter.ActivityTypeFilters;
            jobActivityFilter.ScoreFilter = activitySummaryFilter.ScoreFilter;
            jobActivityFilter.UseScoreFilter = activitySummaryFilter.UseScoreFilter;
            jobActivityFilter.NodeId = activitySummaryFilter.NodeId;
            jobActivityFilter.PendingTimeFilter = activitySummaryFilter.PendingTimeFilter;
            jobActivityFilter.UseActivityDesignType = activitySummaryFilter.UseActivityDesignType;
            jobActivityFilter.ActivityDesignType = activitySummaryFilter.ActivityDesignType;
            jobActivityFilter.PriorityType = activitySummaryFilter.PriorityType;
            jobActivityFilter.DueDateType = activitySummaryFilter.DueDateType;
            jobActivityFilter.CaseTasksOnly = activitySummaryFilter.CaseTasksOnly;
            jobActivityFilter.Case = activitySummaryFilter.Case;
            jobActivityFilter.ReturnJobRag = activitySummaryFilter.ReturnJobRag;
            jobActivityFilter.CompletedWork = activitySummaryFilter.CompletedWork;
            jobActivityFilter.CompletedResourceFilter = activitySummaryFilter.CompletedResourceFilter;
            jobActivityFilter.IsSystemQuery = activitySummaryFilter.IsSystemQuery;
            jobActivityFilter.AggregateStandardField = (ActivityStandardField)activitySummaryFilter.AggregateStandardField;
            return jobActivityFilter;
        }
    }
}
