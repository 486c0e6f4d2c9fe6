/*
 * Reads process-map dependency, version, role and web service data from the main database. Each
 * public method validates its arguments, opens a DatabaseAccessor on MainDBConnectionString, runs
 * one or more SQL queries, and maps the reader rows into model objects. Any DbException is
 * rethrown as a system exception with ErrorCode.DatabaseError. Other exceptions pass through
 * unchanged. Several methods treat an unset version as "resolve it first" and write the resolved
 * number back into the caller's ProcessIdentity, so the caller's object is changed by the call.
 * GetMapDependencies calls many lookup helpers and sorts their results into "uses" and "used by"
 * collections.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using ProcessType = DalsaTix.Core.Model.Enumerations.ProcessType;

namespace DalsaTix.Repository.SqlCommon
{

    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Returns true when the BUSINESS_PROCESS row for this id and version has a non-blank
        /// FINISH_TIME_VARID or a non-blank MILESTONE. It returns false when the row is missing or
        /// both values are null or blank.
        /// </summary>
        public bool DoesMapUseDynamicServiceStandards(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            bool result = false;
            try
            {
                // A zero or negative version is replaced with the maximum checked-in version. The
                // lookup uses a fresh identity that carries only the Id. The result overwrites the
                // caller's Version, so the caller sees the resolved number after this returns.
                if (processIdentity.Version <= 0)
                {
                    ProcessIdentity processIdentityLocal = new ProcessIdentity();
                    processIdentityLocal.Id = processIdentity.Id;
                    processIdentity.Version = GetProcessMaxVersion(processIdentityLocal, ProcessStatusType.Checkin, false);

                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                string sqlQuery = @"SELECT FINISH_TIME_VARID, MILESTONE 
                                FROM BUSINESS_PROCESS 
                                WHERE PROCESS_ID = @processID AND VERSION = @version";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(sqlQuery);

                // PROCESS_ID is bound as binary by converting the string id to bytes. The version
                // is bound as a double.
                dbAccessor.AddInParameter(dbCmd, "@processID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCmd, "@version", DbType.Double, processIdentity.Version);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    // Only the first row is examined. If there is no row, result stays false.
                    if (dbReader.Read())
                    {
                        string finishTimeVarId = string.Empty;
                        string milestoneVarId = string.Empty;

                        // Null columns keep the empty default, and whitespace is trimmed away. For
                        // example, FINISH_TIME_VARID "  " with a null MILESTONE trims to two empty
                        // strings, so the method returns false.
                        if (!dbReader.IsDBNull(0))
                            finishTimeVarId = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(1))
                            milestoneVarId = Convert.ToString(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();

                        if (!string.IsNullOrEmpty(finishTimeVarId) || !string.IsNullOrEmpty(milestoneVarId))
                        {
                            result = true;
                        }
                    }
                }

            }
            catch (DbException sqlExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlExp);
            }

            return result;
        }

        /// <summary>
        /// Builds a ProcessDependencies with four parts: maps this map uses, maps that use it,
        /// associated data models, and associated test suites.
        /// </summary>
        public ProcessDependencies GetMapDependencies(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ProcessDependencies processDependencies = new ProcessDependencies();
            ProcessAssociationCollection processAssociationColl = new ProcessAssociationCollection();
            ProcessAssociationCollection otherProcessAssociationColl = new ProcessAssociationCollection();
            DataModelIdentityCollection dataModelColl;
            TestSuiteIdentityCollection testSuiteColl;
            ProcessIdentity processIdentityLocal = new ProcessIdentity();
            processIdentityLocal.Id = processIdentity.Id;
            try
            {
                // Only exactly zero is resolved here, and it resolves against the checked-out
                // status. DoesMapUseDynamicServiceStandards instead resolves any non-positive
                // version against the checked-in status. A negative version is passed on as is.
                if (processIdentity.Version == 0)
                {
                    processIdentity.Version = GetProcessMaxVersion(processIdentityLocal, ProcessStatusType.Checkout, false);

                }
                // The same collection instance is passed to each of the five lookups that take
                // one. Anything one of them adds is visible to the lookups that run after it.
                var allProcessColl = new ProcessIdentityCollection();
                // Uses Map Collection
                processAssociationColl.AddRange(GetAssociatedEmbeddedProcesses(processIdentity, false, allProcessColl));
                // Results are appended in call order, and this method does no deduplication. A map
                // returned by more than one lookup appears once per lookup.
                processAssociationColl.AddRange(GetAssociatedCreateNewJobProcesses(processIdentity, false, allProcessColl));
                processAssociationColl.AddRange(GetAssociatedExceptionProcesses(processIdentity, false, allProcessColl));
                processAssociationColl.AddRange(GetAssociatedCompletionProcesses(processIdentity, false, allProcessColl));
                processAssociationColl.AddRange(GetAssociatedJobVariableNodeProcesses(processIdentity, false, allProcessColl));
                processAssociationColl.AddRange(GetMapsUsedByProcessMapAsState(processIdentity));
                processAssociationColl.AddRange(GetMapsUsedByProcessMapAsTrigger(processIdentity));
                processAssociationColl.AddRange(GetAssociatedBusinessRulesUsedBy(processIdentity));
                processAssociationColl.AddRange(GetAssociatedCustomServicesUsedBy(processIdentity));
                processAssociationColl.AddRange(GetKBFieldProcessUsedInProcess(processIdentity));
                processAssociationColl.AddRange(GetAssociatedCaseDefinitionMaps(processIdentity));

                // Associated DM's
                dataModelColl = GetAssociatedDataModelsUsedBy(processIdentity);

                // Test suite Usages
                testSuiteColl = GetAssociatedTestSuite(processIdentity);

                // Used by Map Collection
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsCase(processIdentity));
                // This second group collects maps that reference this map, the reverse direction
                // of the first group.
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsCreateNewJob(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsEmbedded(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsException(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsJobVariableNode(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsState(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsTrigger(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsWithBusinessRule(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsKBIndexField(processIdentity));
                otherProcessAssociationColl.AddRange(GetMapsUsingProcessMapAsCaseCompletion(processIdentity));
            }
            catch (DbException sqlExp)
            {
                // The catch always throws. Because of that, dataModelColl and testSuiteColl are
                // only read after the try block has completed and assigned them.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlExp);
            }
            // The reverse-direction results become UsedBy, and the forward-direction results
            // become UsesMaps.
            processDependencies.UsedBy = otherProcessAssociationColl;
            processDependencies.UsesMaps = processAssociationColl;
            processDependencies.AssociatedDataModels = dataModelColl;
            processDependencies.AssociatedTestSuites = testSuiteColl;
            return processDependencies;
        }


        /// <summary>
        /// Returns every version of the process for which resourceId holds an ACCESS_TOKEN of the
        /// given access type. The token may belong to the resource directly or to a group it is a
        /// member of. Versions are ordered ascending. DISTINCT collapses rows where both a direct
        /// token and a group token match the same version.
        /// </summary>
        public ProcessSummaryCollection GetProcessVersions(string resourceId, ProcessIdentity processIdentity, AccessType accessType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            var processColl = new ProcessSummaryCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                // All resources that are connected to this group

                // Linked resourceId to the user
                string sqlQuery = @"SELECT DISTINCT 
									BP1.PROCESS_ID,
									BP1.PROCESS_NAME,
									BP1.DESCRIPTION,
									BP1.VERSION,
									BP1.CATEGORY_ID,
                                    BP1.PROCESS_TYPE
									FROM BUSINESS_PROCESS AS BP1, ACCESS_TOKEN 
									WHERE BP1.PROCESS_ID = @ProcessID AND 
									BP1.VERSION = ACCESS_TOKEN.VERSION AND 
									BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND 
									ACCESS_TOKEN.ACCESS_TYPE = @AccessType  AND 
									(ACCESS_TOKEN.RESOURCE_ID = @ResourceID 
									OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
									GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) 
									ORDER BY BP1.VERSION ";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(sqlQuery);

                dbAccessor.AddInParameter(dbCmd, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The access type enum is converted to Int16 to match the ACCESS_TYPE column
                // binding.
                dbAccessor.AddInParameter(dbCmd, "@AccessType", DbType.Int16, Convert.ToInt16(accessType, System.Globalization.CultureInfo.InvariantCulture));
                // The same resource bytes are used both for direct token matches and for the
                // GROUP_MEMBERS subquery, which looks up the groups this resource belongs to.
                dbAccessor.AddInParameter(dbCmd, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessSummary processSummary = new ProcessSummary();
                        // PROCESS_ID, PROCESS_NAME, VERSION, CATEGORY_ID and PROCESS_TYPE are read
                        // without null checks. DESCRIPTION is the only column tested for DBNull.
                        processSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        processSummary.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(2))
                            processSummary.Description = Convert.ToString(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();

                        processSummary.Identity.Version = Convert.ToDouble(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        processSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        // The stored short is cast straight to ProcessType.
                        processSummary.ProcessType = (ProcessType)Convert.ToInt16(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        processColl.Add(processSummary);
                    }
                }
            }
            catch (DbException sqlExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlExp);
            }
            return processColl;
        }

        /// <summary>
        /// Lists the latest version of each process last modified by the given resource, newest
        /// change first. Processes of the Utility and DT types are excluded. A process is included
        /// only when an access-type-0 token exists for the resource or for one of its groups. At
        /// most filter.ProcessCount rows are returned.
        /// </summary>
        public ProcessSummaryCollection GetRecentProcesses(ResourceIdentity modifiedResource, RecentProcessFilter filter)
        {
            ArgumentValidator.ValidateForNotNull("Resource info", modifiedResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceID", modifiedResource.Id);
            ArgumentValidator.ValidateForNotNull("filter", filter);
            var processColl = new ProcessSummaryCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                // All resources that are connected to this group
                string sqlQuery = @"SELECT DISTINCT TOP {0} PROCESS_ID, PROCESS_NAME, BP.VERSION, PROCESS_TYPE, CHANGE_DATE, BP.LOCKED_BY,
                                AW_RESOURCE.RESOURCE_NAME
                               FROM BUSINESS_PROCESS BP INNER JOIN ACCESS_TOKEN ON BP.PROCESS_ID = ACCESS_TOKEN.OWNER_ID
                               AND BP.VERSION = ACCESS_TOKEN.VERSION AND BP.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)    
                               LEFT OUTER JOIN AW_RESOURCE ON BP.LAST_MODIFY_RESOURCE = AW_RESOURCE.RESOURCE_ID  
                               WHERE LAST_MODIFY_RESOURCE = @ResourceId AND PROCESS_TYPE NOT IN(@ProcessType, @DTProcessType)
                               AND ACCESS_TOKEN.ACCESS_TYPE = 0 AND (ACCESS_TOKEN.RESOURCE_ID = @RESOURCEID OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
                               GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) ORDER BY CHANGE_DATE DESC";
                // The row limit is written into the SQL text rather than bound as a parameter. A
                // ProcessCount of 10 produces "SELECT DISTINCT TOP 10 ...". The invariant culture
                // keeps the number free of culture-specific formatting.
                sqlQuery = string.Format(System.Globalization.CultureInfo.InvariantCulture, sqlQuery, filter.ProcessCount);
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(sqlQuery);
                // One @ResourceId parameter serves the LAST_MODIFY_RESOURCE filter, the token
                // match and the group subquery.
                dbAccessor.AddInParameter(dbCmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(modifiedResource.Id));
                // The two excluded process types are bound as Int16 parameters.
                dbAccessor.AddInParameter(dbCmd, "@ProcessType", DbType.Int16, ProcessType.Utility);
                dbAccessor.AddInParameter(dbCmd, "@DTProcessType", DbType.Int16, ProcessType.DT);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessSummary processSummary = new ProcessSummary();
                        processSummary.Identity = new ProcessIdentity();
                        processSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        processSummary.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        processSummary.Identity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);

                        // A null LOCKED_BY leaves LockedBy unset. When the column has a value,
                        // only its Id is filled.
                        if (!dbReader.IsDBNull(5))
                        {
                            processSummary.LockedBy = new ResourceIdentity();
                            processSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                        }

                        processSummary.ProcessType = (ProcessType)Convert.ToInt16(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        // The modifier carries only a name, taken from the left-joined AW_RESOURCE
                        // row. Convert.ToString returns an empty string for both null and DBNull,
                        // so a modifier with no resource row gets an empty name.
                        ResourceIdentity modifiedbyResource = new ResourceIdentity();
                        modifiedbyResource.Name = Convert.ToString(dbReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        processSummary.LastModified = modifiedbyResource;
                        processSummary.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        processColl.Add(processSummary);
                    }
                }
            }
            catch (DbException sqlExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlExp);
            }
            return processColl;
        }

        /// <summary>
        /// Adds to the two caller-supplied collections, through GetWebServicesForMap, the web
        /// services that this map version uses. It first finds services referenced by the map's web
        /// service activity rows, matched by id or by name. It then adds the services whose ids
        /// come from GetAssociatedRestfulWebServiceIDs. Nothing is returned, and the results exist
        /// only in the passed collections.
        /// </summary>
        public void GetWebServicesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection webServiceNames,
                                                    WebServiceCollection webServiceCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("webServiceNames", webServiceNames);
            // Only a null Id is rejected here, not an empty one.
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            try
            {
                // Get map latest version for map version = 0
                if (processIdentity.Version == 0)
                {
                    try
                    {
                        // The checked-in version is tried first. If the map has none
                        // (ProcessNotUnReleased), the checked-out version is used instead. Any
                        // other UserException propagates to the caller.
                        // An exception from the second lookup propagates.
                        var latestVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Checkin, false);
                        // The resolved latest version overwrites the caller's Version, and the
                        // queries below use it.
                        processIdentity.Version = latestVersion.LatestVersion;
                    }
                    catch (UserException appException)
                    {
                        // Perform further processing only if if map is not
                        // checkedin perform again with checkout version
                        if (appException.ErrorCode ==
                            ErrorCode.ProcessNotUnReleased)
                        {
                            var latestVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Checkout, false);
                            processIdentity.Version = latestVersion.LatestVersion;

                        }
                        else
                        {
                            throw;
                        }
                    }

                }


                // The process id and version are written into the SQL text instead of being bound
                // as parameters. FormatGuid renders the id, and string.Format with the invariant
                // culture renders the version, so 1.5 becomes "1.5" rather than "1,5".
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                string sqlQuery = @"SELECT WEBSERVICE_ACTIVITY_DETAIL.WEBSERVICE_ID,WEBSERVICE.CATEGORY_ID,
								WEBSERVICE.NAME,WEBSERVICE.URL,WEBSERVICE.LATEST_PROXY_DLL ,
								WEBSERVICE.SETTINGS_XML 
								FROM WEBSERVICE,WEBSERVICE_ACTIVITY_DETAIL 
								WHERE (WEBSERVICE.WEBSERVICE_ID = WEBSERVICE_ACTIVITY_DETAIL.WEBSERVICE_ID 
								OR  WEBSERVICE.NAME = WEBSERVICE_ACTIVITY_DETAIL.WEBSERVICE_NAME) AND " +
                                   string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                 " WEBSERVICE_ACTIVITY_DETAIL.PROCESS_ID = {0} AND WEBSERVICE_ACTIVITY_DETAIL.VERSION = {1} ", dbAccessor.FormatGuid(processIdentity.Id),
                                                 processIdentity.Version);
                // Both queries feed the same two collections through GetWebServicesForMap, so
                // their results accumulate in the order the queries run.
                GetWebServicesForMap(sqlQuery, webServiceNames, webServiceCollection);

                // The returned string is pasted directly inside IN ( ), so it must already be a
                // valid SQL list of id literals. A null or empty string skips the second query
                // entirely.
                string restfulWebServiceIds = GetAssociatedRestfulWebServiceIDs(processIdentity);
                if (!string.IsNullOrEmpty(restfulWebServiceIds))
                {
                    sqlQuery = @"SELECT WEBSERVICE.WEBSERVICE_ID,WEBSERVICE.CATEGORY_ID,
									WEBSERVICE.NAME,WEBSERVICE.URL,WEBSERVICE.LATEST_PROXY_DLL ,
									WEBSERVICE.SETTINGS_XML 
									FROM WEBSERVICE 
									WHERE (WEBSERVICE.WEBSERVICE_ID IN (" + restfulWebServiceIds + "))";
                    GetWebServicesForMap(sqlQuery, webServiceNames, webServiceCollection);
                }
            }
            catch (DbException sqlExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlExp);
            }
        }

        /// <summary>
        /// Loads the roles defined for a process from BUSINESS_PROCESS_ROLES, optionally filtered
        /// by role type and by exact role name. It then fills each role's AssociatedResources with
        /// the members found in GROUP_MEMBERS, using each role id as the group id.
        /// </summary>
        public RoleCollection GetRolesForMap(string processId, short roleFilterType, bool useRoleName, string roleName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            RoleCollection roleCollection = new RoleCollection();
            try
            {
                // Values above 3 raise a UserException. That is not a DbException, so it reaches
                // the caller unwrapped. Only 0 and 1 add a TYPE filter; 2, 3 and any negative
                // value return all types. For example, 1 appends " AND TYPE = 1 ".
                if (roleFilterType > 3)
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRoleFilterType);
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                // The member lookups below build their command on dbAccessor but bind parameters
                // and execute through this second accessor. Both accessors are created from the
                // same connection string.
                DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                string sqlQuery = @"SELECT TYPE,ROLE_NAME,ROLE_ID FROM BUSINESS_PROCESS_ROLES WHERE PROCESS_ID = @ProcessId ";
                if (roleFilterType == 0 || roleFilterType == 1)
                    sqlQuery += string.Format(System.Globalization.CultureInfo.InvariantCulture, " AND TYPE = {0} ", roleFilterType);
                if (useRoleName)
                    sqlQuery += " AND ROLE_NAME = @RoleName";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                // A null roleName is bound as an empty string, so the filter then matches only
                // rows whose ROLE_NAME equals the empty string.
                if (useRoleName)
                    dbAccessor.AddInParameter(dbCmd, "@RoleName", DbType.String, roleName ?? string.Empty);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        Role role = new Role();
                        role.Identity = new RoleIdentity();
                        role.RoleType = (RoleType)Convert.ToInt16(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        role.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        role.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                        // DisplayName is simply a copy of the stored role name.
                        role.Identity.DisplayName = role.Identity.Name;
                        roleCollection.Add(role);
                    }
                }
                // Members are loaded only after the role reader has been disposed. This runs one
                // extra query per role, so N roles cost N+1 queries in total.
                foreach (Role role in roleCollection)
                {
                    string sqlQueryForResource = @"SELECT MEMBER_RESOURCE_ID,AW_RESOURCE.RESOURCE_NAME 
										FROM GROUP_MEMBERS  
										LEFT OUTER JOIN AW_RESOURCE ON GROUP_MEMBERS.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
										WHERE GROUP_RESOURCE_ID  = @RoleId";
                    DatabaseCommand dbCmdForResource = dbAccessor.GetSqlStringCommand(sqlQueryForResource);
                    // The role id is converted back to bytes and used as GROUP_RESOURCE_ID.
                    dataAccessor.AddInParameter(dbCmdForResource, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));
                    ResourceIdentityCollection resourceIdentityColl = new ResourceIdentityCollection();
                    using (DatabaseReader dbReaderForResource = dataAccessor.ExecuteReader(dbCmdForResource))
                    {
                        while (dbReaderForResource.Read())
                        {
                            ResourceIdentity user = new ResourceIdentity();
                            user.Id = BinaryConverter.ConvertByteToString((byte[])dbReaderForResource.GetColumnValue(0));
                            // Because of the left outer join, a member with no AW_RESOURCE row
                            // still appears in the list, with an empty name.
                            user.Name = Convert.ToString(dbReaderForResource.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                            resourceIdentityColl.Add(user);
                        }
                    }
                    // Every role gets its own new collection, which is empty when the role has no
                    // members.
                    role.AssociatedResources = resourceIdentityColl;
                }
            }
            catch (DbException sqlExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlExp);
            }
            return roleCollection;
        }

    }
}
