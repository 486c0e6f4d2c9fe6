/*
 * Reads map data from SQL Server and writes one cache row. It finds the maps that one map version
 * depends on for self-documentation, the maps a user may reach by category or by type, one
 * activity's settings and variables, the checklist template and item ids held in checklist query
 * variables, and job performance figures from a stored procedure. Each method builds its own
 * DatabaseAccessor, usually on the main connection string. It binds the map id as bytes converted
 * from its string form and the version as a decimal. A DbException is rethrown as a system
 * exception that carries the same error code in every method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Checklists;

namespace DalsaTix.Repository.SqlCommon
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository:BaseRepository, IProcessRepository
	{
        #region Implementation of IProcessRepository

        /// <summary>
        /// Builds the list of maps that one map version refers to. It runs a fixed series of
        /// single-column queries and hands each one to InternalExtractProcessMaps, which appends to
        /// the shared collection. associatedData is a short that is compared with
        /// SelfDocSearchDepth values by cast, so any number that is neither OnlyMap nor Detailed
        /// takes the widest path. Example: Detailed runs four queries; the widest path runs eight,
        /// or seven when the map is not a normal type.
        /// </summary>
        public ProcessIdentityCollection GetMapDependenciesForSelfDoc(ProcessIdentity processIdentity, short associatedData)
        {
            // Validation runs before the try block, so a failure here is not turned into a system
            // exception.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            var initialMaps = new ProcessIdentityCollection();
            // Each query reassigns this text; nothing reads it after the try block.
            string sqlQuery = string.Empty;

            // The summary read sits inside the try, so a DbException from it is wrapped the same
            // way as one from the queries.
            try
            {
                // Get the map's type and ensure the map version is supplied
                ProcessSummary summaryData = this.GetMapProcessTypeAndAssociatedCaseId(processIdentity);

                // OnlyMap returns an empty collection: none of the dependency queries run, though
                // the map summary is still read above, so a missing map still fails here.
                if (associatedData != (short)SelfDocSearchDepth.OnlyMap)
                {
                    // One accessor serves every query of this call, and each query gets a new
                    // command from it.
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    // Converted once and reused as the id parameter for every query below.
                    byte[] processIdBytes = BinaryConverter.ConvertStringToByte(processIdentity.Id);

                    // Call nodes are picked by formatting the numeric value of NodeType.Call into
                    // the text with the invariant culture; only the id and version are bound as
                    // parameters.
                    sqlQuery = string.Format(CultureInfo.InvariantCulture, "SELECT EMBEDDED_ITEM FROM BP_NODE WHERE BP_NODE.PROCESS_ID = @ProcessId AND BP_NODE.VERSION = @Version AND BP_NODE.NODE_TYPE = {0}", (short)NodeType.Call);

                    // This command and each later one carry their own copies of the same two
                    // parameters.
                    var objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                    dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                    dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);

                    // The true flag is passed only for the call-node query, whose column holds the
                    // embedded item rather than a plain map id; the later queries pass false.
                    this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, true);

                    // Each state row of this map version may name an action map in
                    // ACTION_PROCESS_ID.
                    sqlQuery = "SELECT ACTION_PROCESS_ID FROM BUSINESS_PROCESS_STATE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                    objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                    dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                    dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);

                    this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);


                    // Detailed mode reads only new-job and exception-handler maps; the other depth
                    // also adds associated, milestone, process escalation and due-date escalation
                    // maps.
                    if (associatedData == (short)SelfDocSearchDepth.Detailed)
                    {
                        // New-job activities name the map a spawned job is based on in
                        // PROCESS_TO_BASE_JOB_ON.
                        sqlQuery = "SELECT PROCESS_TO_BASE_JOB_ON FROM ACTIVITY_NEW_JOB WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                        objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                        dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                        dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                        this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);

                        // Exception-handler maps are read for this same version.
                        sqlQuery = "SELECT EXCEPTION_PROCESS_ID FROM BUSINESS_PROCESS_EXCEPTION WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                        objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                        dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                        dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                        this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);
                    }
                    else
                    {
                        // This is the same new-job query as in the Detailed branch, run in the
                        // same position, so the first four queries fill the collection in the same
                        // order at either depth.
                        sqlQuery = "SELECT PROCESS_TO_BASE_JOB_ON FROM ACTIVITY_NEW_JOB WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                        objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                        dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                        dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                        this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);

                        sqlQuery = "SELECT EXCEPTION_PROCESS_ID FROM BUSINESS_PROCESS_EXCEPTION WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                        objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                        dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                        dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                        this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);

                        // Only a normal map can have associated maps pointing back at it, so this
                        // lookup is skipped for other types; it matches on id alone, across every
                        // version.
                        if (summaryData.ProcessType == ProcessType.Normal)
                        {
                            sqlQuery = "SELECT PROCESS_ID FROM BUSINESS_PROCESS WHERE ASSOCIATED_CASE_PROCESS_ID = @ProcessId";

                            // Only @ProcessId is added, which matches the single placeholder in
                            // this query.
                            objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                            dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                            this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);
                        }

                        // Milestone escalations name an exception map in EXCEPTION_MAP_ID; the
                        // process and due-date escalation tables below read the same column name.
                        sqlQuery = "SELECT EXCEPTION_MAP_ID FROM MILESTONES_ESCALATIONS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                        objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                        dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                        dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                        this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);

                        sqlQuery = "SELECT EXCEPTION_MAP_ID FROM BP_ESCALATIONS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                        objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                        dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                        dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                        this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);

                        sqlQuery = "SELECT EXCEPTION_MAP_ID FROM ACTIVITY_DUEDATE_ESCALATIONS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                        objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                        dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, processIdBytes);
                        dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                        this.InternalExtractProcessMaps(dbAccessor, objCommand, initialMaps, false);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Any database failure in any of the queries discards what was already collected
                // and is rethrown as a system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }

            // Holds the maps from every query run, in query order; whether repeats are removed is
            // left to the extraction helper.
            return initialMaps;
        }

        /// <summary>
        /// Returns the maps the resource may reach with the given access type, narrowed to one
        /// category. allVersions is passed on unchanged, and this method makes no argument checks
        /// of its own.
        /// </summary>
        public ProcessDataCollection GetMapsForUserUsingCategory(string resourceId, AccessType accessType, bool allVersions, string categoryId)
        {
            // Every path that reaches the return has assigned the helper's result, so this empty
            // collection is never the one returned.
            var processData = new ProcessDataCollection();

            try
            {
                 // The true flag selects filtering by the given category; the type-based lookup
                 // below passes false with an empty category.
                 processData = this.InternalGetMapsForUser(resourceId, accessType, allVersions,true, categoryId);
            }
            catch (DbException dbException)
            {
                // The database error is handed to the new system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }

            return processData;
        }

        /// <summary>
        /// Follows the same pattern as the category lookup, but filters by process type through
        /// InternalGetMapsForUserBasedOnType.
        /// </summary>
        public ProcessDataCollection GetMapsForUserBasedOnType(string resourceId, AccessType accessType, ProcessType processType, bool allVersions)
        {
            // As in the category lookup, this initial value is always replaced before the return.
            var processData = new ProcessDataCollection();

            try
            {
                // False with an empty category means no category filter is applied.
                processData = this.InternalGetMapsForUserBasedOnType(resourceId, accessType, processType, allVersions, false, string.Empty);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }

            return processData;
        }

        /// <summary>
        /// Returns only the id, name and version of each map the resource can reach. The results
        /// are filtered by access type, status, process type and category, and the helper builds
        /// the whole query.
        /// </summary>
        public ProcessIdentityCollection GetMinMapsForUserUsingCategory(string resourceId, AccessType accessType, ProcessType processType, ProcessStatusType status, string categoryId)
        {
        
            // A category is required here, unlike the type-based lookup, which may run without
            // one.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);

            var processIdentities = new ProcessIdentityCollection();

            try
            {
                // Only these types are accepted; any other value fails as a user error before the
                // database is touched.
                switch (processType)
                {
                    // ProcessType.All is accepted along with the concrete types and is passed on
                    // as its short value like them.
                    case ProcessType.Normal:
                    case ProcessType.Associated:
                    case ProcessType.Async:
                    case ProcessType.All:
                    case ProcessType.UserInterfaceView:
                        break;
                    default:
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessType, null);
                        }
                }

                // The accessor is created only after the type check passes.
                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The helper builds the full SQL and may bind its own parameters on this accessor,
                // so the command is created from its result.
                var sql = this.SetupStringForGetMinMapsForUser(resourceId, accessType, status, (short)processType, categoryId, dbAccessor);

                // The command is built from the returned text alone; this method adds no
                // parameters to it.
                var objCommand = dbAccessor.GetSqlStringCommand(sql);

                // The using block disposes the reader even if a conversion below throws.
                using (var objDataReader = dbAccessor.ExecuteReader(objCommand))
                {
                    // Iterate through the record set.
                    while (objDataReader.Read())
                    {
                        // Columns are read by position, so the helper's SELECT must list the id,
                        // name and version in that order.
                        var processIdentity = new ProcessIdentity();

                        // Data at first location is Map Id (byte array)
                        processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])objDataReader.GetColumnValue(0));
                        // A null name ends up as an empty string, since Convert.ToString gives an
                        // empty string for both null and DBNull.
                        processIdentity.Name = Convert.ToString(objDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The decimal version column is returned as a double to match the
                        // identity's version type.
                        processIdentity.Version = Convert.ToDouble(objDataReader.GetColumnValue(2),CultureInfo.InvariantCulture);
                        // Rows are added in reader order with no duplicate check.
                        processIdentities.Add(processIdentity);
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }

            return processIdentities;
        }

        /// <summary>
        /// Returns null when no activity matches the map id, version and node; only the first row
        /// is read.
        /// </summary>
        public ActivityNode GetActivityInfo(ProcessIdentity processIdentity, short nodeId)
        {
            // Validation runs outside the try, so these failures reach the caller unwrapped.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ActivityNode activity = null;

            try
            {

                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                var sqlQuery = @"SELECT ACTIVITY.ACTIVITY_TYPE, ACTIVITY.USE_PREVIOUS_USER, ACTIVITY.AUTOMATIC, 
                                ACTIVITY.POOLID, SUSPEND_REASON_TEXT, SUSPEND_REASON_VARID, ACTIVITY_NAME FROM ACTIVITY 
                                WHERE ACTIVITY.PROCESS_ID = @ProcessId AND ACTIVITY.NODE_ID = @NodeId AND ACTIVITY.VERSION = @Version";

                var objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // All three values together select the activity: map id, version and node number.
                dbAccessor.AddInParameter(objCommand, "@NodeId", DbType.Int16, nodeId);

                using (var objDataReader = dbAccessor.ExecuteReader(objCommand))
                {
                    // Iterate through the record set.
                    if (objDataReader.Read())
                    {
                        activity = new ActivityNode();
                        activity.Identity = new NodeIdentity();
                        // Column indexes follow the SELECT list, where ACTIVITY_NAME is the
                        // seventh column, index 6.
                        activity.Identity.Name = Convert.ToString(objDataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        //Activities MUST always have NodeType as NodeType.Activity.
                        activity.NodeType = NodeType.Activity;
                        // The stored number is cast to the enum without a range check, so an
                        // unknown value becomes an undefined ActivityType.
                        activity.ActivityType = (ActivityType)Convert.ToInt16(objDataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // When the column is numeric, Convert.ToBoolean turns any nonzero value
                        // into true.
                        activity.UsePreviousUser = Convert.ToBoolean(objDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        activity.Automatic = Convert.ToBoolean(objDataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Only the Id is set, so this relies on the new ActivityNode already
                        // holding a ThreadPool object.
                        activity.ThreadPool.Id = Convert.ToInt16(objDataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // The two suspend-reason fields stay at their defaults when the columns
                        // are null.
                        if (!(objDataReader.IsDBNull(4)))
                        {
                            activity.SuspendReasonText = Convert.ToString(objDataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        if (!(objDataReader.IsDBNull(5)))
                        {
                            activity.SuspendReasonVarId = Convert.ToString(objDataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }
            return activity;
        }

        /// <summary>
        /// Delegates to GetActivityVariables once for each requested direction. For InputOutput
        /// that means two separate lookups with the same map, node and activity type.
        /// </summary>
        public InputOutputVariables GetInputOutputVariables(ProcessIdentity processIdentity, short nodeId, ActivityType activityType, VariableInputOutput variableInputOutput)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            var inputOutputVariables = new InputOutputVariables();

            try
            {
                // InputOutput fills both lists through two separate lookups; either list is left
                // unset when not requested.
                if ((variableInputOutput == VariableInputOutput.Input) || (variableInputOutput == VariableInputOutput.InputOutput))
                {
                    inputOutputVariables.InputVariables = this.GetActivityVariables(processIdentity, nodeId, activityType, VariableInputOutput.Input);
                }
                if ((variableInputOutput == VariableInputOutput.Output) || (variableInputOutput == VariableInputOutput.InputOutput))
                {
                    inputOutputVariables.OutputVariables = this.GetActivityVariables(processIdentity, nodeId, activityType, VariableInputOutput.Output);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }
            return inputOutputVariables;
        }

        /// <summary>
        /// Adds to the two caller-owned collections without clearing them, skipping ids they
        /// already hold, so repeated calls merge results.
        /// </summary>
        public void GetChecklistVariablesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection templateIds, StringCollection checklistItemIds)
        {
            // The id is only checked for null here, not for an empty string as in the other
            // methods.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("templateIds", templateIds);
            ArgumentValidator.ValidateForNotNull("checkListItemIds", checklistItemIds);

            try
            {
                double mapVersion = 0;

                // If the exported-version lookup in the handler below also throws, that exception
                // leaves the method; the outer handler wraps only a DbException.
                try
                {
                    // Uses the latest production-active version, not the version in the identity.
                    mapVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.ProdActive, false).LatestVersion;
                }
                catch (UserException userException)
                {
                    // Only a missing map falls back to the exported version; other user errors
                    // leave the version at 0, and the query then runs with version 0.
                    if (userException.ErrorCode == ErrorCode.ProcessDoesNotExist)
                    {
                        // Try getting the exported version.
                        mapVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Exported, false).LatestVersion;
                    }
                }

                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Only checklist query variables with a non-null value are read, and values that
                // are blank after trimming are dropped below.
                var sqlQuery = @"SELECT VARIABLE.VAR_VALUE FROM VARIABLE WHERE OWNER_ID = @ProcessId AND VERSION = @Version AND VAR_VALUE IS NOT NULL AND VAR_TYPE = @VarType";

                var objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, mapVersion);
                // The variable type is bound as the short value of
                // VariableType.ChecklistQueryVariable.
                dbAccessor.AddInParameter(objCommand, "@VarType", DbType.Int16, (short)VariableType.ChecklistQueryVariable);

                // Values are gathered first and parsed only after the reader is disposed, so no
                // XML parsing happens while rows are being read.
                var checklistVariableElementData = new StringCollection();

                using (var objDataReader = dbAccessor.ExecuteReader(objCommand))
                {
                    while (objDataReader.Read())
                    {
                        // Data at 0th location is VAR_VALUE
                        var varValue = Convert.ToString(objDataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        if (!string.IsNullOrEmpty(varValue))
                        {
                            checklistVariableElementData.Add(varValue);
                        }
                    }
                }

                if (checklistVariableElementData.Count > 0)
                {
                    // One parser object is reused for every gathered value.
                    var checklistsData = new ChecklistsData();

                    foreach (var str in checklistVariableElementData)
                    {
                        var tmpChkItemIds = new StringCollection();

                        // Get the Template Ids and Check List Item Ids Mapped to the Variable.
                        checklistsData.GetChecklistItemIdsFromXml(str, tmpChkItemIds);

                        // An empty result skips the merge. FindStringBasedOnName returning null is
                        // what marks an id as not yet present.
                        if (tmpChkItemIds.Count > 0)
                        {
                            foreach (var nextId in tmpChkItemIds)
                            {
                                // Keeps each id once, both against earlier values and against ids
                                // the caller passed in.
                                if (checklistItemIds.FindStringBasedOnName(nextId) == null)
                                {
                                    // Example: the caller passes item ids {A}, and two values
                                    // yield {A,B} and {B,C}; the collection ends as {A,B,C}.
                                    checklistItemIds.Add(nextId);
                                }
                            }
                        }

                        // Template ids are gathered and merged the same way, independently of the
                        // item ids.
                        var tmpTemplatedIds = new StringCollection();
                        checklistsData.GetTemplateIdsFromXml(str, tmpTemplatedIds);
                        if (tmpTemplatedIds.Count > 0)
                        {
                            foreach (var nextId in tmpTemplatedIds)
                            {
                                if (templateIds.FindStringBasedOnName(nextId) == null)
                                {
                                    templateIds.Add(nextId);
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }
        }

        /// <summary>
        /// Inserts one CACHED_MAP_DATA row for the given map id and version. No check for an
        /// existing row is made before the insert.
        /// </summary>
        public void StoreCachedMapControlXml(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Only the id and version are bound here; the map-control data column takes a
                // positional placeholder.
                var sqlQuery = @"INSERT INTO CACHED_MAP_DATA (PROCESS_ID, VERSION, CACHED_MAPCONTROL_XML) VALUES (@ProcessId, @Version,?)";

                var objCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(objCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The affected-row count from ExecuteNonQuery is not used.
                dbAccessor.ExecuteNonQuery(objCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }
        }

        /// <summary>
        /// Runs the named stored procedure for one map and copies its seven output values into the
        /// given details object. The procedure name is used exactly as passed in.
        /// </summary>
        public PerformanceDetails GetProcessPerformanceStats(PerformanceDetails performanceDetails, string storedProcName)
        {
            ArgumentValidator.ValidateForNotNull("performanceDetails", performanceDetails);

            try
            {
                // The choice between databases is read from the global server settings on each
                // call.
                DatabaseAccessor dbAccessor = null;

                // Figures come from the archive database when finished jobs are archived,
                // otherwise from the main database.
                if (!GlobalSettings.ServerSettings.ArchiveFinishedJobs)
                {
                    dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                }
                else
                {
                    dbAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                }

                var objCommand = dbAccessor.GetStoredProcCommand(storedProcName);

                // ProcessId is not validated here; it is converted from its string form like the
                // map ids elsewhere.
                dbAccessor.AddInParameter(objCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(performanceDetails.ProcessId));

                // A current-version request sends one version; otherwise a min and max version
                // range is sent instead.
                if (performanceDetails.IsCurrentVersion)
                {
                    // The procedure takes the flag as the upper-case text TRUE or FALSE.
                    dbAccessor.AddInParameter(objCommand, "@IsCurrentVersion", DbType.String, bool.TrueString.ToUpper(CultureInfo.InvariantCulture));

                    // In this case MinVersion and MaxVersion are not added to the command.
                    dbAccessor.AddInParameter(objCommand, "@ProcessVersion", DbType.Decimal, performanceDetails.Version);
                }
                else
                {
                    dbAccessor.AddInParameter(objCommand, "@IsCurrentVersion", DbType.String, bool.FalseString.ToUpper(CultureInfo.InvariantCulture));
                    dbAccessor.AddInParameter(objCommand, "@MinVersion", DbType.Decimal, performanceDetails.MinVersion);
                    dbAccessor.AddInParameter(objCommand, "@MaxVersion", DbType.Decimal, performanceDetails.MaxVersion);
                }

                //Adding the out parameters
                dbAccessor.AddOutParameter(objCommand, "@NumJobsWithinDuration", DbType.Int32, 4);
                // Each output is declared as an Int32 with size 4, the byte width of that type.
                dbAccessor.AddOutParameter(objCommand, "@PercentageWithinDuration", DbType.Int32, 4);
                dbAccessor.AddOutParameter(objCommand, "@JobsInRange", DbType.Int32, 4);

                dbAccessor.AddOutParameter(objCommand, "@NumJobsWithinCost", DbType.Int32, 4);
                dbAccessor.AddOutParameter(objCommand, "@PercentageWithinCost", DbType.Int32, 4);

                // Both averages come back as Int32 values, so any fractional part is not returned.
                dbAccessor.AddOutParameter(objCommand, "@AverageJobDurationSecs", DbType.Int32, 4);
                dbAccessor.AddOutParameter(objCommand, "@AverageCost", DbType.Int32, 4);

                // Timeframe and last-number-of-jobs filters are independent; either, both or
                // neither may be sent.
                if (performanceDetails.IsUseTimeframe)
                {
                    // When IsUseTimeframe is false, neither date parameter is added to the
                    // command.
                    dbAccessor.AddInParameter(objCommand, "@FromDate", DbType.DateTime, performanceDetails.FromDate);
                    dbAccessor.AddInParameter(objCommand, "@ToDate", DbType.DateTime, performanceDetails.ToDate);
                }

                if (performanceDetails.IsUseLastNumberOfJobs)
                {
                    // This is added only when IsUseLastNumberOfJobs is set, independently of the
                    // timeframe check.
                    dbAccessor.AddInParameter(objCommand, "@LastNumJobs", DbType.Int32, performanceDetails.LastNumberJobs);
                }

                // ExecuteReader runs the procedure; its result rows are never read, only the
                // output parameters.
                using (var objDataReader = dbAccessor.ExecuteReader(objCommand))
                {
                    // Output values are read after the reader is closed; a null or empty value
                    // leaves that field unchanged.
                    objDataReader.Close();
                    // The value is tested through ToString, so DBNull, whose string form is empty,
                    // is skipped along with null.
                    var obj = dbAccessor.GetOutputParameterValue(objCommand, "@NumJobsWithinDuration");
                    if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                    {
                        // The value goes through its string form, so an output of 42 becomes "42"
                        // and then 42; a non-numeric string would throw a FormatException, which
                        // this handler does not catch.
                        performanceDetails.NumberOfJobsInDuration = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
                    }

                    obj = dbAccessor.GetOutputParameterValue(objCommand, "@PercentageWithinDuration");
                    if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                    {
                        performanceDetails.PercentageInDuration = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
                    }

                    obj = dbAccessor.GetOutputParameterValue(objCommand, "@JobsInRange");
                    if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                    {
                        performanceDetails.JobsInRange = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
                    }

                    obj = dbAccessor.GetOutputParameterValue(objCommand, "@NumJobsWithinCost");
                    if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                    {
                        performanceDetails.NumberOfJobsInCost = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
                    }

                    obj = dbAccessor.GetOutputParameterValue(objCommand, "@PercentageWithinCost");
                    if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                    {
                        // The percentage is stored as returned, with no check that it lies between
                        // 0 and 100.
                        performanceDetails.PercentageInCost = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
                    }

                    obj = dbAccessor.GetOutputParameterValue(objCommand, "@AverageJobDurationSecs");
                    if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                    {
                        performanceDetails.AverageDuration = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
                    }

                    obj = dbAccessor.GetOutputParameterValue(objCommand, "@AverageCost");
                    if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                    {
                        performanceDetails.AverageCost = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                // This wraps database errors from the execution and from reading the output values
                // alike.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }
            // The same object passed in is filled and returned.
            return performanceDetails;
        }

        #endregion
    }
}
