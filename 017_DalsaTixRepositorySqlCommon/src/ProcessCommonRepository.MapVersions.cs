/*
 * Reads process version data, activity details, entity definition ids and milestone settings from
 * the main SQL Server database, and turns the rows into model objects. Each method checks its
 * arguments, then opens its own DatabaseAccessor on MainDBConnectionString, so no state is shared
 * between calls. String ids are converted to bytes and bound as binary parameters, and the rows
 * are read by column position. Two methods retry against PROCESS_SKIN when an id matches no
 * BUSINESS_PROCESS row, and treat the id as a skin id. Database failures surface as a DATA_ERROR
 * system exception wrapping the DbException.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Data.Common;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Scripting;

namespace DalsaTix.Repository.SqlCommon
{
    [
        System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
       "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")
    ]
    public partial class ProcessCommonRepository
        : BaseRepository, IProcessRepository
    {
        #region Methods

        #region Public Methods

        #region IProcessRepository Members
        /// <summary>
        /// getMapVersions method retrieves all versions of the supplied process id of the supplied map status type
        /// </summary>
        /// <param name="resourceId">resource id - resource for which to retrieve</param>
        /// <param name="processId">process id</param>
        /// <param name="mapStatus">status of map versions to retrieve</param>
        /// <param name="accessType">level of permissions</param>
        /// <param name="excludeLatestVersion">set to true if you want to exclude the latest version</param>
        /// <returns>A collection of process details</returns>
        public ProcessDetailCollection GetMapVersions(String resourceId, String processId, ProcessStatusType mapStatus, AccessType accessType, Boolean excludeLatestVersion)
        {
            // Both ids are checked before any database work, because each is converted to bytes
            // and bound as a query parameter further down.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            // The collection is created before the try block, so a caller gets an empty
            // collection, never null, when neither query finds rows.
            ProcessDetailCollection mapVersions = new ProcessDetailCollection();
            try
            {
                // A new accessor is built on each call, so this method keeps no connection state
                // between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Only versions for which an ACCESS_TOKEN of the requested access type exists are
                // returned. The token must be held by the resource itself or by any group listing
                // it in GROUP_MEMBERS. DISTINCT collapses the duplicate rows that appear when both
                // the resource and one of its groups hold a token for the same version.
                string sql = @"SELECT DISTINCT BP.VERSION, BP.PROCESS_NAME, AWR.RESOURCE_NAME AS LAST_MODIFY_RESOURCE_NAME, BP.CHANGE_DATE, BP.PROCESS_TYPE, BP.COMMENTS 
                               FROM BUSINESS_PROCESS BP 
                               LEFT OUTER JOIN AW_RESOURCE AWR ON BP.LAST_MODIFY_RESOURCE = AWR.RESOURCE_ID, ACCESS_TOKEN ACT 
                               WHERE BP.PROCESS_ID = @ProcessId AND ACT.VERSION = BP.VERSION  AND ACT.OWNER_ID = BP.PROCESS_ID AND ACT.ACCESS_TYPE = @AccessType 
                               AND (ACT.RESOURCE_ID = @ResourceId OR ACT.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))";

                // Checkout is the only status that narrows the result. Any other mapStatus adds no
                // status condition, so versions of every status come back.
                if (mapStatus == ProcessStatusType.Checkout)
                {
                    sql += " AND BP.STATUS = 2";
                }
                // The subquery takes the highest version over all BUSINESS_PROCESS rows of the
                // process, ignoring status and access tokens. Example: accessible versions 1, 2
                // and 3 with 3 the highest stored give 1 and 2.
                if (excludeLatestVersion)
                {
                    sql += " AND BP.VERSION != (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                }

                // Rows come back in ascending version order, so the caller sees the oldest version
                // first.
                sql += " ORDER BY BP.VERSION";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                // @ProcessId appears twice in the SQL when excludeLatestVersion is set, but one
                // binding serves both uses.
                databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, accessType);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(command))
                {
                    while (databaseReader.Read())
                    {
                        ProcessDetail processDetail = new ProcessDetail();

                        // The ordinals 0 to 5 follow the SELECT list above. Reordering or adding
                        // columns in that list means updating these indexes to match.
                        processDetail.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        processDetail.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        processDetail.LastModifiedBy = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        processDetail.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        processDetail.ProcessType = (ProcessType)Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processDetail.Comments = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        mapVersions.Add(processDetail);
                    }
                }
                // When the access-filtered query finds nothing, processId is tried as a skin id
                // instead. An id with no PROCESS_SKIN rows leaves the collection empty.
                if (mapVersions.Count == 0)
                {

                    // The subquery picks the latest skin version. The join to the template process
                    // then yields one row for each stored version of that template, each carrying
                    // the skin's name and last-modified data.
                    sql = @"SELECT BP.VERSION, PS.NAME, AWR.RESOURCE_NAME AS LAST_MODIFY_RESOURCE_NAME, PS.LAST_MODIFIED_DATE 
                            FROM PROCESS_SKIN PS 
                            INNER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = PS.TEMPLATE_PROCESS_ID 
                            LEFT OUTER JOIN AW_RESOURCE AWR ON PS.LAST_MODIFIED_BY_USER = AWR.RESOURCE_ID 
                            WHERE PS.SKIN_ID = @ProcessId AND PS.VERSION = (SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @ProcessId)
                            ORDER BY BP.VERSION";

                    // Only @ProcessId is bound here, so resourceId, accessType, mapStatus and
                    // excludeLatestVersion have no effect on the skin results.
                    command = databaseAccessor.GetSqlStringCommand(sql);
                    databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary,
                                                    BinaryConverter.ConvertStringToByte(processId));

                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(command))
                    {
                        while (databaseReader.Read())
                        {
                            ProcessDetail processDetail = new ProcessDetail();

                            // The fallback query has only four columns, so ProcessType and
                            // Comments stay at their defaults on skin rows.
                            processDetail.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            processDetail.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            processDetail.LastModifiedBy = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            processDetail.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                            mapVersions.Add(processDetail);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped as a DATA_ERROR system exception; any other
                // exception leaves the method unchanged.
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DATA_ERROR, dbException);
            }

            return mapVersions;
        }

        /// <summary>
        /// This method will return a latest version of process or skin will set the flag isSkin accordingly.
        /// </summary>
        /// <param name="identity">Identity of either process or skin.</param>
        /// <param name="status">status of the map.</param>
        /// <param name="returnProcessName">if  true returns the map name in the pm.</param>
        /// <param name="isSkin">outparam, this flag will be set if the id passed is that of a skin.</param>
        /// <param name="processName">outparam, name of the process returned only if bool = true is passed</param>
        /// <returns>Map version.</returns>
        [
            System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming",
           "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "ProcessOr"),
            System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
           "CA1021:AvoidOutParameters",
           Justification = "we need it here")
        ]
        public double GetLatestVersionForProcessOrSkin(ProcessIdentity identity, ProcessStatusType status, bool returnProcessName, out bool isSkin, out string processName)
        {
            // The identity and its Id are both checked, because the Id is bound as @ProcessId in
            // both queries below.
            ArgumentValidator.ValidateForNotNull("processIdentity", identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", identity.Id);

            double latestVersion = 0;
            try
            {
                String query = String.Empty;
                // Both out parameters are assigned before any database call, so they hold defined
                // values on every normal return.
                isSkin = false;
                processName = String.Empty;

                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder sb = new StringBuilder();

                // When returnProcessName is set, PROCESS_NAME is added to the select list here and
                // to the GROUP BY further down. The two additions must stay paired, because a
                // grouped query rejects non-aggregated columns that are missing from GROUP BY.
                if (returnProcessName)
                {
                    sb.Append("SELECT MAX(VERSION) AS VER, VALID_FROM, VALID_TO, PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId  ");
                }
                else
                {
                    sb.Append("SELECT MAX(VERSION) AS VER, VALID_FROM, VALID_TO FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId  ");
                }
                // Created and All apply no status filter. Any other value adds a STATUS condition
                // on @Status.
                if (status == ProcessStatusType.Created || status == ProcessStatusType.All)
                {
                    // Grouping by validity window gives one row per distinct VALID_FROM/VALID_TO
                    // pair, holding the highest version in that window. ORDER BY VER DESC then
                    // puts the newest window first.
                    sb.Append(" GROUP BY PROCESS_ID, VALID_FROM, VALID_TO ");
                }
                else
                {
                    sb.Append(" AND STATUS = @Status GROUP BY PROCESS_ID, VALID_FROM, VALID_TO ");
                }

                if (returnProcessName)
                {
                    sb.Append(" , PROCESS_NAME");
                }

                sb.Append(" ORDER BY VER DESC");

                DatabaseCommand command = database.GetSqlStringCommand(sb.ToString());
                database.AddInParameter(command, "@ProcessId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(identity.Id));
                // @Status is bound only when the SQL above references it. This test must mirror
                // the earlier status test so that the parameters match the statement.
                if (status != ProcessStatusType.Created && status != ProcessStatusType.All)
                {
                    database.AddInParameter(command, "@Status", DbType.Int16, (int)status);
                }
                // recordFound separates two cases: no process rows at all, which leads to the skin
                // lookup, and rows that exist but none of which qualify, which raises an error.
                bool recordFound = false;
                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        recordFound = true;
                        //Maximum version
                        latestVersion = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // These defaults only stand in for null columns. The validity test below
                        // checks IsDBNull directly, so a null date counts as an open end rather
                        // than as the placeholder value.
                        DateTime validFrom = new DateTime();
                        DateTime validTo = new DateTime();
                        if (!reader.IsDBNull(1))
                        {
                            validFrom = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            validTo = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        if (returnProcessName)
                        {
                            processName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        //check if the map to return is published.

                        if (status == ProcessStatusType.Released)
                        {
                            //Map version returned should be valid now (or have no validity dates)
                            if ((validFrom < DateTime.Now || reader.IsDBNull(1)) && (validTo > DateTime.Now || reader.IsDBNull(2)))
                            {
                                // For Released, the first row whose window contains the current
                                // time wins, and it is the highest such version because of the
                                // descending order. Example: rows 3.0 (valid from next month) and
                                // 2.0 (valid from last year, no end): 3.0 fails and is reset to 0,
                                // then 2.0 passes and the loop stops with 2.0.
                                break;
                            }
                            // The reset keeps a version outside its validity window from being
                            // returned. If no row passes, latestVersion ends at 0.
                            latestVersion = 0;
                        }
                    }
                }
                // Rows were found but none yielded a version, as in a process whose released
                // versions all lie outside their validity dates. This is reported as a missing map
                // rather than as a version of 0.
                if (recordFound && latestVersion == 0)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ERR_MAP_NOT_EXIST, null);
                }

                //if no map found to which the skin id passed refers to
                //check if it is a skin and if yes, return the latest version of the skin.
                //if actually the id passed is a map id then no record will be found for it in the PROCESS_SKIN table.
                if (!recordFound)
                {
                    // GROUP BY SKIN_ID makes the aggregate return no row at all when the skin id
                    // has no rows. Without it, MAX would return a single NULL row and Read would
                    // succeed. A failed Read therefore means the id is neither a process nor a
                    // skin.
                    query = @"SELECT MAX(VERSION) AS VER FROM PROCESS_SKIN
								  WHERE SKIN_ID = @ProcessId GROUP BY SKIN_ID";

                    command = database.GetSqlStringCommand(query);
                    database.AddInParameter(command, "@ProcessId", DbType.Binary,
                                            BinaryConverter.ConvertStringToByte(identity.Id));
                    using (DatabaseReader reader = database.ExecuteReader(command))
                    {
                        //if map or skin not found throw error
                        if (reader.Read())
                        {
                            latestVersion = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            // isSkin becomes true only on this path, where the version came from
                            // PROCESS_SKIN rather than BUSINESS_PROCESS.
                            isSkin = true;
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ERR_MAP_NOT_EXIST, null);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // The two ERR_MAP_NOT_EXIST user exceptions thrown above leave the method through
                // this try block; only DbException is rewrapped here.
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DATA_ERROR, dbException);
            }

            return latestVersion;
        }

        /// <summary>
        /// Gets Activity Details, which is given the process identity.
        /// </summary>
        /// <param name="processIdentity">Process for which activity details are needed</param>
        /// <param name="nodeId">NodeId</param>
        /// <param name="formSections">Output form sections</param>
        /// <returns>Object of type ProcessActivity</returns>
        [
            System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
           "CA1021:Does Not Require OutParameter",
           Justification = "Mathed should return two return types")
        ]
        public ProcessActivity GetActivityDetails(ProcessIdentity processIdentity, short nodeId, out string formSections)
        {
            // Both checks run before the out parameter is set, so a validation failure leaves
            // formSections unassigned for the caller.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ProcessActivity processActivity = null;
            // formSections starts empty, and stays empty when the activity has no form or the
            // process row has no sections.
            formSections = string.Empty;

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Columns are read back by ordinal 0 to 12 in this order. Any change to the select
                // list must be mirrored in the reads below.
                string sql = "SELECT ACTIVITY_NAME, ACTIVITY.SCRIPT, ACTIVITY.ACTIVITY_TYPE, ACTIVITY.SCRIPT_ENGINE_NAME ,\t" +
                             "ACTIVITY.USE_PRELOAD_SCRIPT, ACTIVITY.ASSOCIATED_FILE, ACTIVITY.FORM, ACTIVITY.SETTINGS_XML, " +
                             "ACTIVITY.POOLID,RUNTIME_SETTINGS, ACTIVITY.DESCRIPTION, ACTIVITY.HELP_TEXT, " +
                             "ACTIVITY.AUTOMATIC FROM ACTIVITY  " +
                             "WHERE ACTIVITY.PROCESS_ID = @ProcessId AND ACTIVITY.NODE_ID = @NodeId AND ACTIVITY.VERSION = @Version";

                DatabaseCommand command = database.GetSqlStringCommand(sql);
                database.AddInParameter(command, "@ProcessId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The version is bound as Decimal, even though ProcessIdentity.Version is read as
                // a double elsewhere in this class.
                database.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                database.AddInParameter(command, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    // Only the first matching row is read. No row for this process, node and
                    // version raises ERR_ACTIVITY_NOT_EXIST instead of returning null.
                    if (reader.Read())
                    {
                        //create an instance of the activity
                        processActivity = new ProcessActivity();

                        processActivity.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        processActivity.Script = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // The stored activity type is cast to ActivityType and then mapped to a
                        // node type, so the model holds a node type, not the raw column value.
                        processActivity.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        processActivity.ScriptingLanguage = new ScriptingLanguageIdentity();
                        processActivity.ScriptingLanguage.ProgId = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        processActivity.PreloadRunDataExchangeFunction = Convert.ToBoolean(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processActivity.AssociatedFile = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        processActivity.Form = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        // SETTINGS_XML is the only column here checked for null, and it becomes an
                        // empty string when null.
                        processActivity.SettingsXml = (reader.IsDBNull(7)) ? string.Empty : Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        processActivity.ThreadPool = new ThreadPoolIdentity();
                        processActivity.ThreadPool.Id = Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        processActivity.RuntimeSetting = (ActivityRuntimeSetting)Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        processActivity.Description = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        processActivity.HelpText = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                        processActivity.Automatic = Convert.ToBoolean(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ERR_ACTIVITY_NOT_EXIST, null);
                    }
                }
                //if the case form has been modified then return the form sections for the map 
                if (!string.IsNullOrEmpty(processActivity.Form))
                {
                    // Form sections are read for the same process and version. A missing row
                    // leaves formSections as the empty string.
                    sql = @"SELECT FORM_SECTIONS FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";

                    command = database.GetSqlStringCommand(sql);
                    database.AddInParameter(command, "@ProcessId", DbType.Binary,
                                            BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    database.AddInParameter(command, "@Version", DbType.Decimal,
                                            processIdentity.Version);
                    using (DatabaseReader reader = database.ExecuteReader(command))
                    {
                        if (reader.Read())
                        {
                            formSections = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DATA_ERROR, dbException);
            }

            return processActivity;
        }

        /// <summary>
        /// Gets the summary of a map. Currently it has the process type and the associated Case Id.
        /// </summary>
        /// <param name="processIdentity">Process for which process summary is to be retrieved</param>
        /// <returns>Returns a ProcessSummary object with ProcessType and AssociatedCaseId set and null otherwise.</returns>
        public ProcessSummary GetMapProcessTypeAndAssociatedCaseId(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Stays null when no BUSINESS_PROCESS row matches, which tells the caller that the map
            // or version does not exist.
            ProcessSummary processSummary = null;
            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // if version is -1 get highest version of map based on map id,
                // else use the given version
                String query = String.Empty;
                // A version of -1 means the latest stored version, of any status, chosen by a MAX
                // subquery. Any other value selects that exact version.
                if (processIdentity.Version == -1)
                {
                    query = @"(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                }
                else
                {
                    query = @"@Version";
                }
                // The appended fragment is one of the two fixed strings above, so the id and
                // version still reach the database only as bound parameters.
                String sql =
                    @"SELECT PROCESS_TYPE, ASSOCIATED_CASE_PROCESS_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = " + query;

                DatabaseCommand command = database.GetSqlStringCommand(sql);
                database.AddInParameter(command, "@ProcessId", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // @Version is bound only when the fragment refers to it, keeping the parameter
                // list in step with the statement.
                if (processIdentity.Version != -1)
                {
                    database.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                }

                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        processSummary = new ProcessSummary();

                        processSummary.ProcessType = (ProcessType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // AssociatedCase.CaseId is set only when ASSOCIATED_CASE_PROCESS_ID is
                        // non-null. The binary column is turned back into the string id form used
                        // elsewhere.
                        if (!reader.IsDBNull(1))
                        {
                            processSummary.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DATA_ERROR, dbException);
            }

            return processSummary;
        }

        /// <summary>
        /// This method is used to retrieve the ids of all the entity definitions associated with a map.
        /// The ids are retrieved either from the variable's default values or if no default value is available 
        /// value in the EntityDefinition collection The ids are passed in via the reference parameter
        /// </summary>
        /// <param name="processIdentity">Process identity for which the entity definition ids need to be found</param>
        /// <param name="getResourceExtensionEntityDefinition">if true returns all the resource extension entity definitions; otherwise the entityDefinitions only</param>
        /// <param name="definitionIds">A reference of the collection of ids to be returned</param>
        /// <param name="allEntityDefinitionsCollection">all entity defintions in the repository</param>
        public void GetEntityDefinitionAssociatedWithMap(ProcessIdentity processIdentity, bool getResourceExtensionEntityDefinition,
            StringCollection definitionIds, SPPEntityDefinitionCollection allEntityDefinitionsCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ArgumentValidator.ValidateForNotNull("allEntityDefIds", definitionIds);
            ArgumentValidator.ValidateForNotNull("allEntityDefinitonsCollection", allEntityDefinitionsCollection);

            try
            {
                double version = processIdentity.Version;
                //first check if a published map exists, if yes
                //we need to consider only the defnIds of the published map
                //else getEntityDefs on the latest version.
                try
                {
                    // A version of zero or below is resolved to a concrete one, trying the latest
                    // Released version first. A positive version is used as given.
                    if (processIdentity.Version <= 0)
                        version = GetLatestMapVersion(processIdentity, DalsaTix.Core.Model.Enumerations.ProcessStatusType.Released, false).LatestVersion;
                }
                catch (UserException userException)
                {
                    // Only ERR_PUBLISHED_MAP_NOT_EXIST triggers the fallback to the latest Created
                    // version. A UserException with any other code is caught too, and version
                    // keeps the value it was given.
                    if ((ErrorCode)userException.ErrorCode == ErrorCode.ERR_PUBLISHED_MAP_NOT_EXIST)
                    {
                        version = GetLatestMapVersion(processIdentity, DalsaTix.Core.Model.Enumerations.ProcessStatusType.Created, false).LatestVersion;
                    }
                }

                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Selects the stored values of the map's entity-typed variables for the resolved
                // version; each value is XML describing an entity variable.
                String sql = "SELECT VAR_VALUE FROM VARIABLE WHERE OWNER_ID = @ProcessId AND VERSION = @Version AND VAR_TYPE = @VarType ";

                DatabaseCommand command = database.GetSqlStringCommand(sql);
                database.AddInParameter(command, "@ProcessId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(command, "@Version", DbType.Decimal, version);
                // VariableType.Entity is bound as Int16 to match the VAR_TYPE filter.
                database.AddInParameter(command, "@VarType", DbType.Int16, VariableType.Entity);

                // Collects the formatted ids of the definitions this call adds, separated by
                // commas, and hands them to RetrieveEntityDefnitionDetails.
                String defIdValueUsedForQuery = String.Empty;
                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EntityVariableValue entityVariableDefaultValue = (EntityVariableValue)XmlConverter.ConvertFromXml(
                            Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(), typeof(EntityVariableValue));

                        // A definition id is added only when it is neither already in the query
                        // string nor already in definitionIds. Example: variables naming A, B and
                        // A, with B already present, add A once, skip B, and leave the string
                        // holding only A.
                        if (defIdValueUsedForQuery.IndexOf(entityVariableDefaultValue.DefinitionID, StringComparison.OrdinalIgnoreCase) < 0 &&
                            definitionIds.FindStringBasedOnName(entityVariableDefaultValue.DefinitionID) == null)
                        {
                            // A comma goes before every entry except the first, so the string
                            // reads as a plain comma-separated list.
                            if (defIdValueUsedForQuery.Length > 0)
                                defIdValueUsedForQuery += ",";
                            definitionIds.Add(entityVariableDefaultValue.DefinitionID);
                            defIdValueUsedForQuery += database.FormatGuid(entityVariableDefaultValue.DefinitionID);
                        }
                    }
                }

                // Both the caller's collection and the new-id string are passed on, so definitions
                // found earlier and definitions found now are handled together.
                RetrieveEntityDefnitionDetails(definitionIds, getResourceExtensionEntityDefinition, defIdValueUsedForQuery, allEntityDefinitionsCollection);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DATA_ERROR, dbException);
            }
        }

        /// <summary>
        /// This method is used to retrieve the milestone setting for a map.
        /// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <returns>Collection of milestone escalations</returns>
        public MilestoneEscalationCollection GetMilestoneEscalations(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Returned empty, not null, when the process version has no escalation rows.
            MilestoneEscalationCollection milestoneEsclatoinCollection = new MilestoneEscalationCollection();

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sql =
                       "SELECT MILESTONE_ESCALATION_ID, MILESTONE, ESCALATION_TIME_IN_SECONDS FROM MILESTONES_ESCALATIONS " +
                       "WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand command = database.GetSqlStringCommand(sql);
                database.AddInParameter(command, "@ProcessId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        MilestoneEscalation milestoneEscalation = new MilestoneEscalation();

                        // Each row fills the escalation id, the milestone name and the trigger
                        // time in seconds, using ordinals that follow the select list above.
                        milestoneEscalation.EscalationId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        milestoneEscalation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        milestoneEscalation.Trigger.TimeInSeconds = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        milestoneEsclatoinCollection.Add(milestoneEscalation);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DATA_ERROR, dbException);
            }

            return milestoneEsclatoinCollection;
        }

        /// <summary>
        /// Reads the milestone name and milestone scope stored on one BUSINESS_PROCESS row for the
        /// given id and version. It always returns a MilestoneSummary: when no row matches, or both
        /// columns are null, the summary keeps its default values.
        /// </summary>
        public MilestoneSummary GetMapMilestoneForExpectedFinishTime(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            MilestoneSummary milestoneSummary = new MilestoneSummary();

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sql =
                    @"SELECT MILESTONE, MILESTONE_SCOPE FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand command = database.GetSqlStringCommand(sql);
                database.AddInParameter(command, "@ProcessId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        // Each column is null-checked on its own, so a row may set the scope, the
                        // name, both, or neither.
                        if (!reader.IsDBNull(1))
                        {
                            //Scope
                            milestoneSummary.Scope = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        if (!reader.IsDBNull(0))
                        {
                            //Name
                            milestoneSummary.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DATA_ERROR, dbException);
            }

            return milestoneSummary;
        }
        #endregion

        #endregion

        #endregion
    }
}
