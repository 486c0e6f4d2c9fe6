/*
 * Reads process-activity data from a SQL Server database through DatabaseAccessor. Each method
 * opens its own accessor on MainDBConnectionString and turns a DbException into a system exception
 * with ErrorCode.DBError. GetActivityVariables and GetCreateNewJobProcessId load per-node rows
 * keyed by process id, version and node id. InternalGetActivityDetailsForMap lists activities for
 * a map, optionally filtered by process, version and activity type; the type-filter SQL comes from
 * GetWhereClauseForActivityType, which calls GetSpecificWherePortionForActivityType once per
 * selected type. When the activity query finds nothing, it retries against process skins and names
 * each node through GetNodeNameFromSkin, falling back to GetNodeName2.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// ProcessCommonRepository
    /// </summary>  
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Loads the ordered variable ids of one activity node, with each base type when stored.
        /// Whether and how INPUT_OUTPUT is filtered depends on activityType and varType. For a
        /// Decision, EventActivity, DataChange or Delay node asked for anything other than
        /// InputVariables, no query runs and an empty collection is returned.
        /// </summary>
        private VariableCollection GetActivityVariables(ProcessIdentity processIdentity, short nodeId, ActivityType activityType, VariableInputOutput varType)
        {
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
            // Both checks run before any database work, so a null identity or an empty id fails
            // without opening a connection.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            VariableCollection variables = new VariableCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = string.Empty;

                DatabaseCommand dbCommand = null;
                // addInputOutput says whether the query text names @InputOutputType and so needs
                // the parameter; addInputOutputType says whether that parameter carries varType
                // itself rather than InputVariables.
                bool addInputOutput = true;
                bool addInputOutputType = false;

                // Entered for every type outside the four listed, and for those four only when
                // input variables are asked for.
                if (!(activityType == ActivityType.Decision || activityType == ActivityType.EventActivity ||
                    activityType == ActivityType.DataChange || activityType == ActivityType.Delay) ||
                    varType == VariableInputOutput.InputVariables)
                {
                    // The {0} slot receives the optional INPUT_OUTPUT condition chosen below;
                    // ORDER BY VARIABLE_ORDER keeps the collection in stored variable order.
                    query = "SELECT VAR_ID,BASE_VARIABLE_TYPE FROM ACTIVITY_VARIABLE WHERE PROCESS_ID = @ProcessId AND " +
                            "VERSION = @Version AND NODE_ID = @NodeId {0} ORDER BY VARIABLE_ORDER";

                    if (activityType == ActivityType.Decision || activityType == ActivityType.EventActivity ||
                        activityType == ActivityType.DataChange || activityType == ActivityType.Delay)
                    {
                        // For these four types the placeholder is emptied, so no input/output
                        // condition applies and no @InputOutputType parameter may be bound.
                        query = string.Format(CultureInfo.InvariantCulture, query, string.Empty);
                        addInputOutput = false;
                    }
                    else
                    {
                        if (activityType == ActivityType.Calculation)
                        {
                            // Calculation splits inputs from all other rows: asking for
                            // InputVariables keeps rows marked as input, and any other varType
                            // keeps every row not marked as input. The parameter is bound to
                            // InputVariables in both cases.
                            if (varType == VariableInputOutput.InputVariables)
                            {
                                query = string.Format(CultureInfo.InvariantCulture, query, " AND INPUT_OUTPUT = @InputOutputType ");
                            }
                            else
                            {
                                query = string.Format(CultureInfo.InvariantCulture, query, " AND INPUT_OUTPUT <> @InputOutputType ");
                            }
                        }
                        else if (activityType == ActivityType.CreateNewJobActivity)
                        {
                            // CreateNewJobActivity keeps rows not marked as input whatever varType
                            // is, and binds the parameter to InputVariables.
                            query = string.Format(CultureInfo.InvariantCulture, query, " AND INPUT_OUTPUT <> @InputOutputType ");
                        }
                        else
                        {
                            // Every other type matches INPUT_OUTPUT exactly against the requested
                            // varType; for example varType OutputVariables selects only rows
                            // stored with that value.
                            query = string.Format(CultureInfo.InvariantCulture, query, " AND INPUT_OUTPUT = @InputOutputType ");
                            addInputOutputType = true;
                        }
                    }

                    dbCommand = databaseAccessor.GetSqlStringCommand(query);
                    // The string id is converted to bytes because PROCESS_ID is compared as a
                    // binary column.
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                    // The parameter is added only when the query text names it, keeping
                    // placeholders and parameters in step for each branch above.
                    if (addInputOutput)
                    {
                        if (addInputOutputType)
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@InputOutputType", DbType.Int16, varType);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@InputOutputType", DbType.Int16, VariableInputOutput.InputVariables);
                        }
                    }

                    // The using block disposes the reader even if a conversion inside the loop
                    // throws.
                    using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            Variable variable = new Variable();

                            // Column 0 is VAR_ID, read as a trimmed string; column 1 is the
                            // optional base type.
                            variable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                            // A null BASE_VARIABLE_TYPE leaves the variable's default base type in
                            // place.
                            if (!dbReader.IsDBNull(1))
                            {
                                variable.BaseVariableType = (VariableType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            }

                            variables.Add(variable);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only database exceptions are wrapped; validation and conversion errors propagate
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return variables;
        }

        /// <summary>
        /// Builds activity summaries for a process map from a join of nodes, processes, activities
        /// and categories, with the activity-type filter appended as extra SQL. If no activity row
        /// matches, a second query over process skins fills the collection instead.
        /// </summary>
        private ProcessActivitySummaryCollection InternalGetActivityDetailsForMap(ProcessIdentity processIdentity, ActivityTypeFilters activityTypeFilters)
        {
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);

            ProcessActivitySummaryCollection processActivitySummaryCollection = new ProcessActivitySummaryCollection();
            // Id and version are optional filters: an empty id or a version of 0 or less leaves
            // that condition out of both queries, so they then span all processes or all versions.
            bool isProcessIdValid = !string.IsNullOrEmpty(processIdentity.Id);
            bool isValidVersion = processIdentity.Version > 0;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder strBuilder = new StringBuilder();
                // The filter is built against BPN.COMBINED_ACTIVITY_TYPE; both queries below alias
                // BP_NODE as BPN, so the same clause text fits either one.
                string whereClauseActivityType = GetWhereClauseForActivityType(activityTypeFilters, "BPN.COMBINED_ACTIVITY_TYPE");

                // Keeps only processes having an ACCESS_TOKEN row of ACCESS_TYPE 0 whose VERSION
                // equals the highest BUSINESS_PROCESS version of that process. Column order fixes
                // the ordinal reads below: 0 process id, 1 version, 2 process name, 3 node id, 5
                // associated file, 6 activity name, 7 design-time type, 8 activity type, 9 and 10
                // category id and name, 11 runtime settings, 12 AUTOMATIC, 13 settings XML.
                strBuilder.Append("SELECT  BPN.PROCESS_ID,  BPN.VERSION, BP.PROCESS_NAME,\r\n                               BPN.NODE_ID, BPN.EMBEDDED_ITEM, ACTIVITY.ASSOCIATED_FILE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.DESIGN_TIME_TYPE, ACTIVITY.ACTIVITY_TYPE, BP.CATEGORY_ID, CAT.NAME, ACTIVITY.RUNTIME_SETTINGS, ACTIVITY.AUTOMATIC, BP.SETTINGS_XML\r\n                               FROM  BP_NODE BPN, BUSINESS_PROCESS BP, ACTIVITY, CATEGORY CAT, ACCESS_TOKEN \r\n                               WHERE  BPN.PROCESS_ID = BP.PROCESS_ID  AND BPN.VERSION = BP.VERSION\r\n                                      AND ACTIVITY.PROCESS_ID = BPN.PROCESS_ID AND ACTIVITY.VERSION = BPN.VERSION \r\n                                      AND  ACTIVITY.NODE_ID = BPN.NODE_ID AND BP.CATEGORY_ID = CAT.CATEGORY_ID \r\n                                      AND ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID=BP.PROCESS_ID) \r\n                                      AND BP.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND BP.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = 0");

                // Each optional condition is paired with a parameter added under the same flag
                // after the command is created, so the two blocks must change together.
                if (isProcessIdValid)
                {
                    strBuilder.Append(" AND  BPN.PROCESS_ID = @ProcessId");
                }

                if (isValidVersion)
                {
                    strBuilder.Append(" AND BPN.VERSION = @Version ");
                }

                strBuilder.Append(whereClauseActivityType);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strBuilder.ToString());

                if (isProcessIdValid)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                }

                if (isValidVersion)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }
                // Records whether the first query returned any row; only when it stays false does
                // the skin query run.
                bool activityFound = false;

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        activityFound = true;
                        ProcessActivitySummary processActivitySummary = new ProcessActivitySummary();

                        // PROCESS_ID and CATEGORY_ID come back as byte arrays and are converted to
                        // the string form the identities hold.
                        processActivitySummary.ProcessActivityIdentity.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        processActivitySummary.ProcessActivityIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processActivitySummary.ProcessActivityIdentity.ProcessName = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        processActivitySummary.ProcessActivityIdentity.NodeId = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        if (!dbReader.IsDBNull(5))
                        {
                            processActivitySummary.AssociatedFile = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        ProcessIdentity processIdentityLocal = new ProcessIdentity();
                        processIdentityLocal.Id = processActivitySummary.ProcessActivityIdentity.ProcessId;
                        processIdentityLocal.Name = processActivitySummary.ProcessActivityIdentity.ProcessName;
                        processIdentityLocal.Version = processActivitySummary.ProcessActivityIdentity.Version;

                        if (!dbReader.IsDBNull(6))
                        {
                            processActivitySummary.ProcessActivityIdentity.ActivityName = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }

                        processActivitySummary.ActivityDesignTimeType = Convert.ToInt16(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // ACTIVITY_TYPE is read as an Int32 and cast to ActivityType, while
                        // DESIGN_TIME_TYPE is kept as a raw short.
                        processActivitySummary.ActivityType = (ActivityType)Convert.ToInt32(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        processActivitySummary.CategoryIdentity = new CategoryIdentity();
                        processActivitySummary.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(9));
                        processActivitySummary.CategoryIdentity.Name = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();

                        // RUNTIME_SETTINGS is a flag set, and one MFPReady value is picked by
                        // priority: Start, then Resume, then Suspend, else SupportsNone. For
                        // example, a row with CanResume and CanSuspend both set becomes
                        // MFPReady.Resume.
                        ActivityRuntimeSetting runtimeSetting = (ActivityRuntimeSetting)Convert.ToInt16(dbReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        bool canStart = runtimeSetting.HasFlag(ActivityRuntimeSetting.CanStart);
                        bool canResume = runtimeSetting.HasFlag(ActivityRuntimeSetting.CanResume);
                        bool canSuspend = runtimeSetting.HasFlag(ActivityRuntimeSetting.CanSuspend);

                        if (canStart)
                        {
                            processActivitySummary.MFPReady = MFPReady.Start;
                        }
                        else if (canResume)
                        {
                            processActivitySummary.MFPReady = MFPReady.Resume;
                        }
                        else if (canSuspend)
                        {
                            processActivitySummary.MFPReady = MFPReady.Suspend;
                        }
                        else
                        {
                            processActivitySummary.MFPReady = MFPReady.SupportsNone;
                        }

                        // The settings XML is copied only when the AUTOMATIC column is false and
                        // SETTINGS_XML is not null; otherwise BusinessProcessSettingsXmlString
                        // keeps its default.
                        bool isSubProcess = Convert.ToBoolean(dbReader.GetColumnValue(12), CultureInfo.InvariantCulture);

                        if (isSubProcess == false && !dbReader.IsDBNull(13))
                        {
                            processActivitySummary.BusinessProcessSettingsXmlString = Convert.ToString(dbReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        }

                        processActivitySummaryCollection.Add(processActivitySummary);
                    }
                }

                // Fallback path. It treats the given id as a SKIN_ID and lists the nodes of the
                // template process behind that skin.
                if (activityFound == false)
                {
                    strBuilder.Clear();
                    // Columns here are 0 process id, 1 version, 2 skin name (used as the process
                    // name), 3 node id and 5 skin id; EMBEDDED_ITEM at 4 is not read.
                    strBuilder.Append("SELECT  BPN.PROCESS_ID,  BPN.VERSION, \tPS.NAME,  BPN.NODE_ID,  BPN.EMBEDDED_ITEM, PS.SKIN_ID  \r\n                            FROM  BP_NODE BPN, BUSINESS_PROCESS BP,  PROCESS_SKIN PS  \r\n                            WHERE  BPN.PROCESS_ID = BP.PROCESS_ID  AND BPN.VERSION = BP.VERSION AND  BPN.PROCESS_ID = PS.TEMPLATE_PROCESS_ID ");

                    if (isValidVersion)
                    {
                        strBuilder.Append("  AND BPN.VERSION = @Version");
                    }

                    if (isProcessIdValid)
                    {
                        strBuilder.Append(" AND  PS.SKIN_ID = @ProcessId");
                    }

                    // Restricts to the highest PROCESS_SKIN version. With a process id the maximum
                    // is taken for that skin only; without one it is the highest version in the
                    // whole table.
                    strBuilder.Append(" AND PS.VERSION =  (SELECT MAX(VERSION) FROM PROCESS_SKIN");
                    if (isProcessIdValid)
                    {
                        strBuilder.Append(" WHERE  SKIN_ID = @ProcessId");
                    }

                    strBuilder.Append(")   ");

                    // The same activity-type filter is appended, which works because this query
                    // also aliases BP_NODE as BPN.
                    strBuilder.Append(whereClauseActivityType);

                    dbCommand = databaseAccessor.GetSqlStringCommand(strBuilder.ToString());

                    // @ProcessId may appear twice in the text but is bound once, under the same
                    // flag that added it.
                    if (isProcessIdValid)
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    }

                    if (isValidVersion)
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    }

                    using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            activityFound = true;
                            // Fallback rows carry only process id, version, name, node id and
                            // activity name; category, activity type, readiness and settings stay
                            // at their defaults.
                            ProcessActivitySummary processActivitySummaryNotFound = new ProcessActivitySummary();

                            processActivitySummaryNotFound.ProcessActivityIdentity.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                            processActivitySummaryNotFound.ProcessActivityIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            processActivitySummaryNotFound.ProcessActivityIdentity.ProcessName = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            processActivitySummaryNotFound.ProcessActivityIdentity.NodeId = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                            ProcessIdentity processIdentityLocal = new ProcessIdentity();
                            processIdentityLocal.Id = processActivitySummaryNotFound.ProcessActivityIdentity.ProcessId;
                            processIdentityLocal.Name = processActivitySummaryNotFound.ProcessActivityIdentity.ProcessName;
                            processIdentityLocal.Version = processActivitySummaryNotFound.ProcessActivityIdentity.Version;

                            string nodeName = string.Empty;

                            // A name edited in the skin wins. Only when GetNodeNameFromSkin
                            // returns false is GetNodeName2 called, with the process identity
                            // built above.
                            if (!GetNodeNameFromSkin(BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5)),
                                                                processActivitySummaryNotFound.ProcessActivityIdentity.NodeId, out nodeName))
                            {
                                nodeName = GetNodeName2(processIdentityLocal, processActivitySummaryNotFound.ProcessActivityIdentity.NodeId);
                            }

                            processActivitySummaryNotFound.ProcessActivityIdentity.ActivityName = nodeName;

                            processActivitySummaryCollection.Add(processActivitySummaryNotFound);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            // The collection is empty when neither query matches.
            return processActivitySummaryCollection;
        }

        /// <summary>
        /// Looks up one node's property XML in the latest version of a skin and yields its Name
        /// only when the XML marks the name as modified. Returns true exactly when a non-empty name
        /// was found.
        /// </summary>
        private bool GetNodeNameFromSkin(string skinId, short nodeId, out string nodeName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(skinId), skinId);

            // Assigned up front so the out value is empty on every path that finds no modified
            // name.
            nodeName = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = "SELECT NS.NODE_PROPERTY_DATA " +
                               "  FROM  NODE_SKIN NS, PROCESS_SKIN PS " +
                               "  WHERE  NS.SKIN_ID = PS.SKIN_ID \tAND NS.VERSION = PS.VERSION AND  NS.NODE_ID = @NodeId AND  " +
                               " PS.SKIN_ID = @SkinId AND  " +
                               " PS.VERSION = (SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE  SKIN_ID = @SkinId)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is read.
                    if (dbReader.Read())
                    {
                        SkinNodeEntity skinNodeEntity = (SkinNodeEntity)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(), typeof(SkinNodeEntity));

                        // NameModified is compared to "true" ignoring case, so "TRUE" also counts.
                        // Any other value leaves nodeName empty and the method returns false, as
                        // does a modified but empty Name.
                        if (!string.IsNullOrEmpty(skinNodeEntity.NameModified) && string.Compare(skinNodeEntity.NameModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            nodeName = skinNodeEntity.Name;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return !string.IsNullOrEmpty(nodeName);
        }

        /// <summary>
        /// Turns activity-type flags into SQL text that starts with " AND (" and ORs one group per
        /// selected type. It returns empty for None, when all ten base flags from Automatic to
        /// Script are set, or when none of the checked flags is set. For example, Decision|Script
        /// yields " AND ( col = d OR … OR col = s + 24576)", with d and s the LiveActivityType
        /// values.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability","CA1502:AvoidExcessiveComplexity", Justification ="Required")]
        private string GetWhereClauseForActivityType(ActivityTypeFilters activityTypeFilters, string fullColumnName)
        {
            StringBuilder whereClause = new StringBuilder();

            if (activityTypeFilters == ActivityTypeFilters.None)
            {
                return string.Empty;
            }

            // When all ten base flags are set the whole block is skipped, so no filter applies and
            // the five route-group flags below are ignored as well.
            if (!activityTypeFilters.HasFlag(ActivityTypeFilters.Automatic)||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.Calculation) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.Data) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.DataChange) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.Decision) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.Delay) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.Event) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.ExternalEvent) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.Route) ||
                !activityTypeFilters.HasFlag(ActivityTypeFilters.Script))
            {
                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Automatic))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Automatic, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Calculation))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Calculation, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Data))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Data, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.DataChange))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.DataChange, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Decision))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Decision, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Delay))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Delay, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Event))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Event, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.ExternalEvent))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.ExternalEvent, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Route))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Route, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.Script))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.Script, whereClause, fullColumnName);
                }

                // These five flags are not part of the all-set test above, so they add conditions
                // only when some base flag is missing.
                if (activityTypeFilters.HasFlag(ActivityTypeFilters.WorkbasketRouteToUser))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.WorkbasketRouteToUser, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.RouteToUserGroup))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.RouteToUserGroup, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.RouteToBusinessAppDataGroup))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.RouteToBusinessAppDataGroup, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.RouteToContentSourceGroup))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.RouteToContentSourceGroup, whereClause, fullColumnName);
                }

                if (activityTypeFilters.HasFlag(ActivityTypeFilters.RouteToPatternGroup))
                {
                    GetSpecificWherePortionForActivityType(LiveActivityType.RouteToPatternGroup, whereClause, fullColumnName);
                }

                // The closing parenthesis is added only when a group has opened " AND (", so the
                // result stays balanced.
                if(!string.IsNullOrEmpty(whereClause.ToString()))
                {
                    whereClause.Append(")");
                }
            }

            return whereClause.ToString();
        }

        /// <summary>
        /// Appends one OR group for a type, matching the column against the type value and the same
        /// value plus 16384, 20480 and 24576. The first call on an empty builder opens with " AND
        /// (", later calls join with " OR", and the caller closes the parenthesis. For a value of
        /// 3, the group tests 3, 16387, 20483 and 24579.
        /// </summary>
        private void GetSpecificWherePortionForActivityType(LiveActivityType combinedActivityFilter, StringBuilder whereClause, string fullColName)
        {
            long value = (int)combinedActivityFilter;
            string appendingClause = string.Empty;
            if (whereClause.Length == 0)
            {
                appendingClause = " AND (";
            }
            else
            {
                appendingClause = " OR";
            }
            // The numbers are formatted with the invariant culture and written into the SQL text
            // itself rather than bound as parameters.
            whereClause.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} = {2} OR {1} = {3} OR {1} = {4} OR {1} = {5}", appendingClause,
                fullColName, value, value + 16384, value + 16384 + 4096, value + 16384 + 8192);
        }

        /// <summary>
        /// This method is to get the process ID selected in Create New Job activity.
        /// </summary>
        /// <param name="processIdentity">Holds Process Identity object</param>
        /// <param name="nodeId">Node identifier</param>
        /// <returns>Instance of CreateNewJobActivity holding the Id of subprocess, or null if no Create New Job settings are found.</returns>
        private CreateNewJobActivity GetCreateNewJobProcessId(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Stays null unless a row is found, so callers must handle a null result.
            CreateNewJobActivity activity = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = "SELECT PROCESS_TO_BASE_JOB_ON,VAR_ID,JOB_TYPE,REF_TYPE,PROCESS_ID_VAR_ID, PROCESS_NAME_VAR_ID " +
                    "FROM ACTIVITY_NEW_JOB WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first ACTIVITY_NEW_JOB row for the node is read.
                    if (dbReader.Read())
                    {
                        activity = new CreateNewJobActivity();
                        // PROCESS_TO_BASE_JOB_ON is cast to byte[] without a null check, unlike
                        // most columns after it.
                        activity.CreateJobProcess.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));

                        // Each optional variable reference gets a new VariableIdentity only when
                        // its column is not null, so an absent reference stays null on the
                        // activity.
                        if (!dbReader.IsDBNull(1))
                        {
                            activity.SelectedVariable = new VariableIdentity();
                            activity.SelectedVariable.Id = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }

                        // JOB_TYPE is read without a null check and cast to CreateJobType;
                        // REF_TYPE is set only when present.
                        activity.CreateJobType = (CreateJobType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!dbReader.IsDBNull(3))
                        {
                            activity.ReferenceType = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        if (!dbReader.IsDBNull(4))
                        {
                            activity.CreateJobProcessIdVariable = new VariableIdentity();
                            activity.CreateJobProcessIdVariable.Id = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dbReader.IsDBNull(5))
                        {
                            activity.CreateJobProcessNameVariable = new VariableIdentity();
                            activity.CreateJobProcessNameVariable.Id = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Database errors are wrapped the same way as in the other methods; other
                // exceptions pass through.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return activity;
        }
    }
}
