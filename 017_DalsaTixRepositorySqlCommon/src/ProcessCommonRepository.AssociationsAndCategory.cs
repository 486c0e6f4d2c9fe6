#region Using Directives

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Methods to access process DB information
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// GetAllCloseEvetnsAssociatedForMap
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="mapList"></param>
        void GetAllCloseEvetnsAssociatedForMap(ProcessIdentity processIdentity,
            ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                //When called from CopyProcess.Version in the manager, the passed in Version is 0 (which means, retrieve the
                //LATEST version of the process to export) but unless you call
                //GetLatestMapVersion the processIdentity parameter will still have a version of 0 and we already have a process
                //identity i.e. the one that was passed in as a parameter will be found twice in the mapList....
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestMapVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                    // The latest version is written back into the caller's identity object, so the
                    // caller sees the resolved version after this returns, and the later queries
                    // and duplicate checks use it.
                    processIdentity.Version = latestMapVersion.LatestVersion;
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                string getAllCloseEventCommand = "SELECT COMPLETION_EVENT_MAP_ID FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(getAllCloseEventCommand);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                ProcessIdentityCollection processIdList = new ProcessIdentityCollection();
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        ProcessIdentity identity = new ProcessIdentity();
                        // A null completion event column means the map has no completion event,
                        // and the row contributes nothing.
                        if (!reader.IsDBNull(0))		//processId
                        {
                            identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            processIdList.Add(identity);
                        }
                    }
                }

                foreach (ProcessIdentity id in processIdList)
                {
                    // Ids that are empty or already collected are skipped, so each dependency is
                    // added and walked once.
                    if (mapList.FindProcessIdentity(id) == null && !string.IsNullOrEmpty(id.Id)) //Check to see if the map is already in the list
                    {
                        mapList.Add(id);

                        // The map is added to mapList before GetAllAssociatedMaps recurses into
                        // it, so a map that depends back on one already being visited is found by
                        // the check above and the walk ends instead of looping.
                        GetAllAssociatedMaps(id, true, mapList, businessRuleIdentityCollection);
                    }
                }
            }

            catch (DbException exSQL)
            {
                // Only DbException is wrapped as RepositoryFailed; validation failures and other
                // exceptions reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }
        }


        /// <summary>
        /// To get all providers of business rules used in rules section
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="mapList"></param>
        /// <param name="businessRuleIdentityCollection"></param>
        void GetAllBusinessRulesRulesAssociatedWithMap(ProcessIdentity processIdentity,
            ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                //When called from CopyProcess.Version in the manager, the passed in Version is 0 (which means, retrieve the
                //LATEST version of the process to export) but unless you call
                //GetLatestMapVersion the processIdentity parameter will still have a version of 0 and we already have a process
                //identity i.e. the one that was passed in as a parameter will be found twice in the mapList....
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestMapVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                    // The caller's identity is changed in place here as well; later lookups see
                    // the resolved version and not 0.
                    processIdentity.Version = latestMapVersion.LatestVersion;
                }

                //get business rules
                BusinessRuleCollection businessRulesIdList = GetBusinessRulesAssociatedWithMap(processIdentity);

                if (businessRulesIdList.Count > 0)
                {
                    foreach (BusinessRule businessRule in businessRulesIdList)
                    {
                        // Only entries whose type counts as a business rule and that have an id
                        // are collected; anything else in the list is ignored.
                        if (Enums.IsBusinessRule(businessRule.RuleType) && !string.IsNullOrEmpty(businessRule.Identity.Id))
                        {
                            // A null collection is replaced here so AddUnique and the recursive
                            // calls below have one to fill.
                            businessRuleIdentityCollection = (businessRuleIdentityCollection == null) ? new BusinessRuleIdentityCollection() : businessRuleIdentityCollection;


                            // The owning map's id is copied onto the rule identity, so each
                            // collected rule records which map provides it.
                            businessRule.Identity.ProcessId = businessRule.ProcessIdentity.Id;
                            businessRuleIdentityCollection.AddUnique(businessRule.Identity);
                            if (mapList.FindProcessIdentity(businessRule.ProcessIdentity) == null)
                            {  //Check to see if the map is already in the list
                                mapList.Add(businessRule.ProcessIdentity);

                                // As above, the map is in mapList before the recursion starts,
                                // which keeps mutually dependent maps from being visited again.
                                GetAllAssociatedMaps(businessRule.ProcessIdentity, true, mapList, businessRuleIdentityCollection);
                            }
                        }
                    }
                }
            }

            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }
        }


        /// <summary>
        /// GetAllCustomServicesAssociatedWithMap
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="mapList"></param>
        void GetAllCustomServicesAssociatedWithMap(ProcessIdentity processIdentity,
            ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                //When called from CopyProcess.Version in the manager, the passed in Version is 0 (which means, retrieve the
                //LATEST version of the process to export) but unless you call
                //GetLatestMapVersion the processIdentity parameter will still have a version of 0 and we already have a process
                //identity i.e. the one that was passed in as a parameter will be found twice in the mapList....
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestMapVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                    // The caller's identity is changed in place; the custom-service lookup below
                    // runs against the resolved version.
                    processIdentity.Version = latestMapVersion.LatestVersion;
                }

                //get custom services Id list
                CustomServiceCollection customServiceIdList = customActivityTypeRepository.GetCustomServicesUsedInProcess(processIdentity);

                if (customServiceIdList.Count > 0)
                {
                    foreach (CustomService customService in customServiceIdList)
                    {
                        // Custom services without an id are skipped. Those with an id are treated
                        // as process maps, using their id, name and version.
                        if (!string.IsNullOrEmpty(customService.Identity.Id))
                        {
                            ProcessIdentity processId = new ProcessIdentity()
                            {
                                Id = customService.Identity.Id,
                                Name = customService.Identity.Name,
                                Version = customService.Identity.Version
                            };

                            if (mapList.FindProcessIdentity(processId) == null)
                            {  //Check to see if the map is already in the list
                                mapList.Add(processId);

                                // The custom service's identity is added before recursing, so a
                                // cycle through custom services stops at the FindProcessIdentity
                                // check.
                                GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                            }
                        }
                    }
                }
            }

            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }
        }


        /// <summary>
        /// GetAllMapsAssociatedWithEntityDefs
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="mapList"></param>
        /// <param name="businessRuleIdentityCollection"></param>
        void GetAllMapsAssociatedWithEntityDefs(ProcessIdentity processIdentity,
            ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            //Summary: Fetches the list of all the maps that are associated with the entity dependencies (in the processIdentity).
            //there by adding all 'event' based entity maps that have some dependency (direct or far indirect) with the main map that has been exported with its dependencies
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                //When called from CopyProcess.Version in the manager, the passed in Version is 0 (which means, retrieve the
                //LATEST version of the process to export) but unless you call
                //GetLatestMapVersion the processIdentity parameter will still have a version of 0 and we already have a process
                //identity i.e. the one that was passed in as a parameter will be found twice in the mapList....
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestMapVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                    // The caller's identity is changed in place before the entity definitions are
                    // read for that version.
                    processIdentity.Version = latestMapVersion.LatestVersion;
                }

                // GetEntityDefinitionAssociatedWithMap fills this folder list too, but only
                // entityDefsList is used afterwards.
                StringCollection usedFolders = new StringCollection();  //this is a dummy list just to get entitydefs list
                SPPEntityDefinitionCollection entityDefsList = new SPPEntityDefinitionCollection();
                GetEntityDefinitionAssociatedWithMap(processIdentity, false, usedFolders, entityDefsList);

                if (entityDefsList.Count > 0)
                {
                    foreach (SPPEntityDefinition currentEntityDef in entityDefsList)
                    {
                        // This match uses Id alone, unlike the FindProcessIdentity checks in the
                        // sibling methods, so a second version of an event map that is already
                        // listed is not added.
                        if (currentEntityDef.EventProcess != null && !String.IsNullOrWhiteSpace(currentEntityDef.EventProcess.Id) &&
                            mapList.Find(delegate(ProcessIdentity x) { return x.Id == currentEntityDef.EventProcess.Id; }) == null)
                        {
                            //Check to see if the map is already in the list
                            mapList.Add(currentEntityDef.EventProcess);
                            // The event map is added before recursing, so an entity event map that
                            // leads back to a map already being visited is not walked twice.
                            GetAllAssociatedMaps(currentEntityDef.EventProcess, true, mapList, businessRuleIdentityCollection);
                        }
                    }
                }
            }

            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }
        }


        /// <summary>
        /// Create Query to GetprocessIds for the collection depedning on resource type
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="accessType"></param>
        /// <param name="processStatus"></param>
        /// <param name="processType"></param>
        /// <param name="categoryId"></param>
        /// <param name="databaseAccessor"></param>
        /// <returns></returns>
        private string SetupStringForGetMinMapsForUser(string resourceId, AccessType accessType, ProcessStatusType processStatus,
            Int16 processType, string categoryId, DatabaseAccessor databaseAccessor)
        {
            string commandText = string.Empty;
            string querySecurityClause = string.Empty;
            string categoryTableScript = string.Empty;
            string categoryClause = string.Empty;
            string categoryFilter = string.Empty;

            try
            {
                // For this one fixed category id, the filter is not a single category. The query
                // joins CATEGORY_ACCESS and keeps processes whose category grants access to the
                // resource, either directly or through a group it is a member of.
                if (categoryId == "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    // Values are formatted into the SQL text here rather than passed as
                    // parameters, so every id goes through FormatGuid first.
                    querySecurityClause = string.Format(CultureInfo.InvariantCulture, " AND BP1.CATEGORY_ID = CA.Category_ID AND (CA.RESOURCE_ID = {0} OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {1}))", databaseAccessor.FormatGuid(resourceId), databaseAccessor.FormatGuid(resourceId));
                    categoryTableScript = ", CATEGORY_ACCESS CA ";
                }
                else if (!string.IsNullOrEmpty(categoryId))
                {
                    // Any other non-empty category id restricts the result to that category. A
                    // null or empty id adds no category condition.
                    querySecurityClause += string.Format(CultureInfo.InvariantCulture, " AND BP1.CATEGORY_ID  = {0}", databaseAccessor.FormatGuid(categoryId));
                }

                // -1 means no process-type filter. Type 3 is matched through the STRAIGHT_THROUGH
                // flag and not through PROCESS_TYPE.
                if (processType != -1)
                {
                    if (processType == 3)
                    {
                        categoryFilter = " AND BP1.STRAIGHT_THROUGH = 1 ";
                        categoryClause = " AND BUSINESS_PROCESS.STRAIGHT_THROUGH = 1 ";
                    }
                    else
                    {
                        // Two forms of each filter are built because the latest-version queries
                        // alias the table as BP1, while the other queries use the bare
                        // BUSINESS_PROCESS name.
                        categoryFilter = string.Format(CultureInfo.InvariantCulture, " AND BP1.PROCESS_TYPE = {0} ", processType);
                        categoryClause = string.Format(CultureInfo.InvariantCulture, " AND BUSINESS_PROCESS.PROCESS_TYPE = {0} ", processType);
                    }
                }

                // With no resource id there is no ACCESS_TOKEN join. Start lists only the highest
                // status-2 version of each process; any other access type lists every version with
                // status 2 or 0.
                if (string.IsNullOrEmpty(resourceId))
                {
                    if (accessType == AccessType.Start)
                    {
                        commandText = @"SELECT DISTINCT BP1.PROCESS_ID,BP1.PROCESS_NAME, BP1.VERSION FROM BUSINESS_PROCESS BP1 
                                {0} WHERE BP1.STATUS = 2 AND BP1.VERSION = (SELECT MAX(VERSION) from BUSINESS_PROCESS 
			                    WHERE PROCESS_ID = BP1.PROCESS_ID and STATUS = 2) {1} {2}";
                        commandText = string.Format(CultureInfo.InvariantCulture, commandText, categoryTableScript, categoryFilter, querySecurityClause);
                    }
                    else
                    {
                        commandText = @"SELECT DISTINCT BUSINESS_PROCESS.PROCESS_ID, BUSINESS_PROCESS.PROCESS_NAME,
				                BUSINESS_PROCESS.VERSION FROM BUSINESS_PROCESS {0} WHERE (BUSINESS_PROCESS.STATUS = 2 
                                OR BUSINESS_PROCESS.STATUS = 0) {1} {2}";
                        commandText = string.Format(CultureInfo.InvariantCulture, commandText, categoryTableScript, categoryClause, querySecurityClause.Replace("BP1.", "BUSINESS_PROCESS."));
                    }
                }
                else
                {
                    if (accessType == AccessType.Deploy)
                    {
                        if (processStatus == ProcessStatusType.Published)
                        {
                            // {3} takes the numeric access type, and {4} and {5} both take the
                            // formatted resource id, for the direct token match and the
                            // group-membership match. {2} comes last so the security clause is
                            // appended after the token conditions.
                            commandText = @"SELECT DISTINCT BP1.PROCESS_ID,	BP1.PROCESS_NAME, BP1.VERSION FROM BUSINESS_PROCESS BP1, 
                        ACCESS_TOKEN {0} WHERE BP1.STATUS = 2 AND BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS
					    WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = 2) AND BP1.VERSION = ACCESS_TOKEN.VERSION AND 
					    BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID {1} AND ACCESS_TOKEN.ACCESS_TYPE = {3}  AND
					    (ACCESS_TOKEN.RESOURCE_ID= {4} OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
                        GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {5})) {2} ";

                            commandText = string.Format(CultureInfo.InvariantCulture, commandText, categoryTableScript, categoryFilter,
                                querySecurityClause, Convert.ToInt16(accessType, CultureInfo.InvariantCulture),
                                databaseAccessor.FormatGuid(resourceId), databaseAccessor.FormatGuid(resourceId));
                        }
                        else
                        {
                            // This form has no status condition, so it takes the highest version
                            // of each process whatever its status, joined to its access token for
                            // that version.
                            commandText = @"SELECT DISTINCT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.VERSION FROM BUSINESS_PROCESS BP1, 
                           ACCESS_TOKEN {0} WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE 
                           PROCESS_ID = BP1.PROCESS_ID) AND BP1.VERSION = ACCESS_TOKEN.VERSION AND BP1.PROCESS_ID 
                           = ACCESS_TOKEN.OWNER_ID {1} AND ACCESS_TOKEN.ACCESS_TYPE = {3}  AND (ACCESS_TOKEN.RESOURCE_ID= {4}
					       OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID
                           = {5})) {2} ";

                            commandText = string.Format(CultureInfo.InvariantCulture, commandText, categoryTableScript, categoryFilter,
                                querySecurityClause, Convert.ToInt16(accessType, CultureInfo.InvariantCulture),
                                databaseAccessor.FormatGuid(resourceId), databaseAccessor.FormatGuid(resourceId));
                        }
                    }
                    else
                    {
                        // This query has no slot for the category table or the security clause;
                        // only the process-type filter and the token match apply here.
                        commandText = @"SELECT DISTINCT BUSINESS_PROCESS.PROCESS_ID, BUSINESS_PROCESS.PROCESS_NAME, BUSINESS_PROCESS.VERSION
				        FROM BUSINESS_PROCESS , ACCESS_TOKEN WHERE (BUSINESS_PROCESS.STATUS = 2 OR BUSINESS_PROCESS.STATUS 
                        = 0) AND BUSINESS_PROCESS.VERSION = ACCESS_TOKEN.VERSION AND BUSINESS_PROCESS.PROCESS_ID = 
                        ACCESS_TOKEN.OWNER_ID {0}  AND ACCESS_TOKEN.ACCESS_TYPE = {1} AND (ACCESS_TOKEN.RESOURCE_ID= {2}
				        OR ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE 
                        MEMBER_RESOURCE_ID = {3}))";

                        // The placeholders are numbered differently from the Deploy queries: {0}
                        // is the type filter and {1} is the access type.
                        commandText = string.Format(CultureInfo.InvariantCulture, commandText,
                            categoryClause, Convert.ToInt16(accessType, CultureInfo.InvariantCulture),
                            databaseAccessor.FormatGuid(resourceId), databaseAccessor.FormatGuid(resourceId));
                    }
                }
                // The ordering is appended after every branch. The unqualified PROCESS_NAME
                // resolves the same way under the BP1 alias and under the bare table name.
                commandText = commandText + " ORDER BY PROCESS_NAME";
            }
            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }

            return commandText;
        }

        /// <summary>
        /// Determines whether a map with the given Id and Name exists in the process table
        /// with a different Id
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="categoryId">Name of the category of the process</param>
        /// <returns>bool - True if another process exists with the same Name contained in the input identity</returns>
        private bool IsDuplicateProcessName(ProcessIdentity processIdentity, string categoryId, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // categoryId must be non-null even when isImport is false and it is never used.
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);

            bool duplicateExists = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                string sqlCommand;

                if (isImport)
                {
                    // Only the highest version of each other process is compared, so a name used
                    // only by an older version of another process does not count. On import, the
                    // match is also limited to the given category.
                    sqlCommand = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS BP
                                WHERE PROCESS_ID != @ProcessId AND PROCESS_NAME = @ProcessName AND CATEGORY_ID = @CategoryId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)";
                }
                else
                {
                    // Outside import, a name clash in any category counts as a duplicate.
                    sqlCommand = @"SELECT BP.PROCESS_ID FROM BUSINESS_PROCESS BP
                                WHERE PROCESS_ID != @ProcessId AND PROCESS_NAME = @ProcessName AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The name is trimmed, so leading or trailing spaces cannot avoid a match. A null
                // Name throws here.
                databaseAccessor.AddInParameter(dbCommand, "@ProcessName", DbType.String, processIdentity.Name.Trim());
                if (isImport)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // One matching row is enough to decide, so the remaining rows are not read.
                    if (reader.Read())
                    {
                        duplicateExists = true;
                    }
                }
            }
            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }

            return duplicateExists;
        }


        /// <summary>
        /// Gets the Author and last modified by for a particular process.
        /// It expects that the process has an Id and a valid version.
        /// </summary>
        /// <param name="process">Process data that has an Id and Version. Requires that Id be valid.</param>
        private void GetProcessResource(ProcessData process)
        {
            // process itself is dereferenced before this check runs, so it must not be null.
            // Author and LastModifiedBy must already be set, because only their fields are
            // assigned below.
            ArgumentValidator.ValidateForNotNull("processIdentity", process.Identity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Both resource joins are outer joins, so a creator or modifier with no
                // AW_RESOURCE row still yields a row whose name columns are null.
                string sqlCommand = @" SELECT CREATOR, LAST_MODIFY_RESOURCE, 
                                    AW_RESOURCE_CREATOR.RESOURCE_NAME, 
                                    AW_RESOURCE_LAST_MODIFY.RESOURCE_NAME
                                FROM BUSINESS_PROCESS LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_CREATOR ON
                                        BUSINESS_PROCESS.CREATOR = AW_RESOURCE_CREATOR.RESOURCE_ID
                                    LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LAST_MODIFY ON
                                        BUSINESS_PROCESS.LAST_MODIFY_RESOURCE = AW_RESOURCE_LAST_MODIFY.RESOURCE_ID
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, process.Identity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // If no row matches the id and version, the process is left unchanged.
                    if (reader.Read())
                    {
                        // CREATOR and LAST_MODIFY_RESOURCE are cast to byte[] without a null
                        // check, so both columns are expected to hold values.
                        process.Author.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        process.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));

                        if (!reader.IsDBNull(2))
                        {
                            process.Author.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            // A creator with no matching resource gets a placeholder name instead
                            // of null.
                            process.Author.Name = "Unknown"; //so this is an unknown user. Previously, an unknown user was returned as a 'null'
                        }

                        if (!reader.IsDBNull(3))
                        {
                            process.LastModifiedBy.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            process.LastModifiedBy.Name = Strings.GetString(StringName.Unknown);
                        }
                    }
                }
            }
            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }
        }

        /// <summary>
        /// Gets the category and category name for a given process.
        /// This method assumes that the process data has the id and version for the process.
        /// </summary>
        /// <param name="process">Process that must have id and versions.</param>
        private void GetProcessCategory(ProcessData process)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", process.Identity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // This is an inner join, so a process whose category row is missing returns no
                // row, and Category keeps whatever it held before.
                string sqlCommand = @" SELECT BUSINESS_PROCESS.CATEGORY_ID, CATEGORY.NAME 
                                FROM BUSINESS_PROCESS JOIN CATEGORY ON
                                        BUSINESS_PROCESS.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, process.Identity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    //one row ... category id and name
                    if (reader.Read())
                    {
                        process.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                        if (!reader.IsDBNull(1))
                        {
                            process.Category.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }
        }

        /// <summary>
        /// Gets the work queue information given a process.
        /// This assumes that a process has a valid id and version.
        /// </summary>
        /// <param name="process"></param>
        private void GetProcessWorkQueueDefinition(ProcessData process)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", process.Identity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // This is an inner join: with no DEFINITION_ID or no matching definition there is
                // no row, and WorkQueueDefinition is left unchanged.
                string sqlCommand = @" SELECT BUSINESS_PROCESS.DEFINITION_ID, WORK_QUEUE_DEFINITION.DEFINITION_NAME, 
                                    WORK_QUEUE_DEFINITION.CHANGE_DATE 
                                FROM BUSINESS_PROCESS JOIN WORK_QUEUE_DEFINITION ON
                                    BUSINESS_PROCESS.DEFINITION_ID = WORK_QUEUE_DEFINITION.DEFINITION_ID
                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, process.Identity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))		//workqueue definition id
                        {
                            process.WorkQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }

                        if (!reader.IsDBNull(1))		//workqueue name
                        {
                            process.WorkQueueDefinition.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }

        }

        /// <summary>
        /// Gets the thread pool for a given process.
        /// This assumes that the process data has a valid Id and version.
        /// </summary>
        /// <param name="process">Process that has a valid Id and Version.</param>
        private void GetProcessThreadPool(ProcessData process)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", process.Identity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // With the inner join, a process with no matching thread pool returns no row.
                // ThreadPool is then not replaced and keeps its previous value.
                string sqlCommand = @" SELECT BUSINESS_PROCESS.POOLID, THREADPOOL.POOLNAME
                                FROM BUSINESS_PROCESS JOIN THREADPOOL 
                                    ON BUSINESS_PROCESS.POOLID = THREADPOOL.POOLID
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, process.Identity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        process.ThreadPool = new ThreadPoolIdentity();
                        // Convert.ToInt16 throws OverflowException for a pool id outside
                        // -32768..32767. That is not a DbException, so it is not wrapped below.
                        process.ThreadPool.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(1))
                        {
                            process.ThreadPool.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException exSQL)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailed, exSQL);
            }
        }
    }
}
