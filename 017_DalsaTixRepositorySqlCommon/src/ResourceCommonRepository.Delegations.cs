/*
 * Reads resource, skill-level and delegation data from a SQL Server database for the resource
 * repository. Methods that take arguments validate them first. The query methods build
 * parameterised SQL, create a fresh DatabaseAccessor on MainDBConnectionString, and read rows
 * through a DatabaseReader. Columns are mapped by ordinal position into model objects, and binary
 * id columns are converted to and from strings with BinaryConverter. Every method turns a
 * DbException into a DatabaseRunTimeError system exception. The name-based activity count resolves
 * the resource id first and then calls the id-based count, which may load runtime associated
 * groups before handing off to an internal counting method.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System.Data;
using Agility.Common.Validation;
using Model = DalsaTix.Core.Model;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implements all functionality relating to the resource common repository interface
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region Public functions
        /// <summary>
        /// This function returns a Resource for the given resource Id. If no matching Resource exists, it returns null.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>Resource</returns>
        public Model.Resources.WorkerGroupResource GetGroupResource(Model.Resources.ResourceIdentity resourceIdentity)
        {
            // The result object is created before validation and is returned even when no row
            // matches, holding only what its constructor set. Identity and Category are used below
            // without null checks, so the constructor must create them.
            Model.Resources.WorkerGroupResource resource = new Model.Resources.WorkerGroupResource();
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity); 

            // The supervisor uses a LEFT OUTER JOIN, so a resource without a supervisor still
            // returns a row with NULL supervisor columns. The inner JOIN to KNOWN_SERVERS means a
            // resource whose SERVER_ID has no server row returns no row at all.
            string resGroupQuery =
                    @"	SELECT		RES1.CATEGORY_ID,
									RES1.EMAIL_ADDRESS,
                                    RES1.RESOURCE_NAME,
                                    RES1.RESOURCE_TYPE,
									RES1.SKILL_LEVEL_MAX,
									RES1.SKILL_LEVEL_MIN,
									RES1.SECURITY_LEVEL,
                                    KNOWN_SERVERS.SERVER_NAME,
                                    RES1.SUPERVISOR_ID,
                                    SUPERVISOR.RESOURCE_NAME AS SUPERVISOR_NAME,
                                    RES1.LAST_MODIFIED_DATE,
                                    RES1.LAST_MODIFIED_RESOURCE_ID,
                                    RES1.SERVER_ID
						FROM		AW_RESOURCE RES1
                        LEFT OUTER JOIN AW_RESOURCE SUPERVISOR
                                    ON SUPERVISOR.RESOURCE_ID = RES1.SUPERVISOR_ID
						JOIN KNOWN_SERVERS ON KNOWN_SERVERS.SERVER_ID = RES1.SERVER_ID
						WHERE   RES1.RESOURCE_ID = @ResourceId";

            try
            {
                

                // A new accessor is built per call from MainDBConnectionString, so no connection
                // state is shared between calls.
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(resGroupQuery);
                // The string id is turned into bytes because RESOURCE_ID is compared as a binary
                // value. The caller's string is later copied back as the identity id rather than
                // re-read from the row.
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; RESOURCE_ID is the sole filter, so at most one
                    // match is expected.
                    if (dr.Read())
                    {
                        resource.Identity.Id = resourceIdentity.Id;
                        // Ordinals must match the SELECT list order above. CATEGORY_ID is cast
                        // straight to byte[] with no null check, so a value is expected there.
                        resource.Category.Id = BinaryConverter.ConvertByteToString((byte[]) dr.GetColumnValue(0));
                        // Nullable text columns become String.Empty instead of null, and trailing
                        // whitespace is removed.
                        resource.EmailAddress = dr.IsDBNull(1) ? String.Empty : Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        resource.Identity.Name = dr.IsDBNull(2) ? String.Empty : Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        // RESOURCE_TYPE is converted to Int16 and cast to the ResourceType
                        // enumeration. This value decides below whether group members are loaded.
                        resource.Identity.ResourceType = (Model.Enumerations.ResourceType) Convert.ToInt16(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Skill and security levels (ordinals 4 to 6) are read without null checks
                        // and converted to Int16.
                        resource.SkillLevelMax = Convert.ToInt16(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        resource.SkillLevelMin = Convert.ToInt16(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                        resource.SecurityLevel = Convert.ToInt16(dr.GetColumnValue(6), CultureInfo.InvariantCulture);
                        // Nested identities are created only if the constructor left them null, so
                        // existing instances are reused. The server Name is set here and its Id at
                        // the end from ordinal 12.
                        if (null == resource.ServerIdentity)
                        {
                            resource.ServerIdentity = new Model.Server.ServerIdentity();
                        }
                        resource.ServerIdentity.Name = dr.IsDBNull(7) ? String.Empty : Convert.ToString(dr.GetColumnValue(7), CultureInfo.InvariantCulture).TrimEnd();
                        if (null == resource.Supervisor)
                        {
                            resource.Supervisor = new ResourceIdentity();
                        }
                        // A NULL SUPERVISOR_ID maps to an empty id. The supervisor name at ordinal
                        // 9 can also be NULL when the outer join finds no supervisor row.
                        resource.Supervisor.Id = dr.IsDBNull(8)
                                                     ? String.Empty
                                                     : BinaryConverter.ConvertByteToString((byte[]) dr.GetColumnValue(8));
                        resource.Supervisor.Name = dr.IsDBNull(9) ? String.Empty : Convert.ToString(dr.GetColumnValue(9), CultureInfo.InvariantCulture).TrimEnd();
                        // The last modified date and the last modified resource id are read
                        // without null checks, so both are expected to hold values.
                        resource.LastModifiedDate = Convert.ToDateTime(dr.GetColumnValue(10), CultureInfo.InvariantCulture);
                        if (null == resource.LastModified)
                        {
                            resource.LastModified = new ResourceIdentity();
                        }
                        resource.LastModified.Id = BinaryConverter.ConvertByteToString((byte[]) dr.GetColumnValue(11));
                        resource.ServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[]) dr.GetColumnValue(12));
                    }
                }

                // Members are fetched only for worker groups; for any other type
                // AssociatedResources stays as constructed. This runs after the using block, so
                // the reader is already disposed before the second lookup.
                if (null != resource.Identity && resource.Identity.ResourceType == Model.Enumerations.ResourceType.WorkerGroup)
                {
                    // GetMembersOf3 is called with the resource's id and false, and its result
                    // becomes AssociatedResources.
                    resource.AssociatedResources = GetMembersOf3(resource.Identity.Id, false);
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is converted here; other exceptions, such as a failed cast
                // while mapping columns, pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbException);
            }
            return resource;
        }

        /// <summary>
        /// This function returns the resource id for a dynamic resource value
        /// </summary>
        /// <param name="dynResourceVar">Dynamic resource </param>
        /// <returns>Resource Id</returns>
        public string GetResourceIdForDynamicResource(string dynResourceVar)
        {
            // Null or empty input is rejected before any lookup runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dynResourceVar", dynResourceVar);
            string resourceid = null;
            string query = null;
            try
            {
                // Three steps are tried in order, and the first match wins. First, accept the
                // value if its trimmed form passes ValidateResourceId. Next, look it up as an NT
                // name. Last, look it up as a worker group name.
                ResourceIdentity resId = new ResourceIdentity { Id = dynResourceVar.TrimEnd() };
                if (ValidateResourceId(resId))
                {
                    // The untrimmed input is returned here, even though validation used the
                    // trimmed copy.
                    resourceid = dynResourceVar;
                }
                else
                {
                    // NT names are compared upper-cased with the invariant culture; for example,
                    // "Ops\Lead" is searched as "OPS\LEAD". The group lookup below uses the
                    // original casing.
                    string ntName = dynResourceVar.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                    query = @"SELECT RESOURCE_ID FROM NT_RESOURCE WHERE NT_NAME = @NtName";
                    DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                    dba.AddInParameter(dbCommand, "@NtName", DbType.String, ntName);

                    using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                    {
                        if (dr.Read())
                        {
                            resourceid = BinaryConverter.ConvertByteToString((byte[]) dr.GetColumnValue(0));
                        }
                        else
                        {
                            // This fallback runs when no NT name matches. It searches AW_RESOURCE
                            // by name limited to the WorkerGroup type, so a non-group resource
                            // with that name is not returned.
                            query =
                                @"SELECT RESOURCE_ID FROM AW_RESOURCE WHERE RESOURCE_NAME = @NtName AND RESOURCE_TYPE = @ResType";
                            // A second accessor and reader are opened while the outer reader is
                            // still inside its using block.
                            DatabaseAccessor dba1 = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                            DatabaseCommand dbCmd = dba1.GetSqlStringCommand(query);
                            dba1.AddInParameter(dbCmd, "@NtName", DbType.String, dynResourceVar);
                            dba1.AddInParameter(dbCmd, "@ResType", DbType.Int16, Convert.ToInt16(Model.Enumerations.ResourceType.WorkerGroup));

                            using (DatabaseReader dr1 = dba1.ExecuteReader(dbCmd))
                            {
                                if (dr1.Read())
                                {
                                    resourceid = BinaryConverter.ConvertByteToString((byte[]) dr1.GetColumnValue(0));
                                }
                                else
                                {
                                    // When neither lookup matches, ErrorLabelOrNameNotFound is
                                    // raised instead of returning null.
                                    throw ExceptionHandler.CreateUserException(
                                        ErrorCode.ErrorLabelOrNameNotFound, null);
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbErr)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbErr);
            }
            return resourceid;
        }

        /// <summary>
        /// This function returns  
        /// whether the resource must be skill level primed for the process
        /// and its skill level for the process if known
        /// </summary>
        /// <param name="resourceIdentity">resourceIdentity</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>SkillLevelInfo</returns>
        public Model.Resources.SkillLevelInfoForResourceAndProcess GetSkillLevelUpdateInfoForResourceAndProcess(Model.Resources.ResourceIdentity resourceIdentity, Model.Processes.ProcessIdentity processIdentity)
        {
            // Both identities must be non-null with non-empty Id strings before the query runs.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            // Only the audit columns of the skill level row for this process and resource pair are
            // selected.
            string query = @"SELECT LAST_MODIFIED_RESOURCE_ID,LAST_MODIFIED_DATE FROM
                            RES_PROCESS_SKILL_LEVEL WHERE PROCESS_ID = @ProcessId AND RESOURCE_ID = @ResourceId";

            // This stays null when no row exists for the pair, so callers receive null rather than
            // an empty object.
            Model.Resources.SkillLevelInfoForResourceAndProcess skillInfo = null; 
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                dba.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    if (dr.Read())
                    {
                        skillInfo =
                            new Model.Resources.SkillLevelInfoForResourceAndProcess();
                        // Ordinal 0, the last modifying resource id, is stored in ResourceId.
                        // Neither column is null-checked.
                        skillInfo.ResourceId.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        skillInfo.LastModifiedDateTime = Convert.ToDateTime(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }                
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbException);
            }
            // The result is either null or an object holding exactly the two audit values.
            return skillInfo;
        }
        /// <summary>
        /// This funciton Retrieves the delegation information for a resource
        /// </summary>
        /// <param name="delegatorResource">This is the delegator resource id</param>
        /// <returns></returns>
        public Model.Resources.DelegateInfo RetrieveDelegationInfo(Model.Resources.ResourceIdentity delegatorResource)
        {
            // The delegator must be non-null with a non-empty id.
            ArgumentValidator.ValidateForNotNull("delegatorResource", delegatorResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Delegator Id", delegatorResource.Id);
            Model.Resources.DelegateInfo delegateInfo = null;
            string query = @"SELECT DELEGATEE, CREATOR, CREATION_DATE, LAST_MODIFY_RESOURCE,
                                CHANGE_DATE, USE_END_DATE, END_DATE
                            FROM DELEGATION D
                            WHERE DELEGATOR = @ResourceId";
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegatorResource.Id));
                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    // Only the first DELEGATION row for the delegator is read. A missing
                    // delegation raises DelegationNotFound at the else branch instead of returning
                    // null.
                    if (dr.Read())
                    {
                        delegateInfo = new Model.Resources.DelegateInfo();
                        // The delegator id is copied from the argument, not read from the row.
                        delegateInfo.Delegator.Id = delegatorResource.Id;
                        // Null binary ids become empty strings; non-null ones are converted and
                        // trimmed.
                        delegateInfo.Delegatee.Id = dr.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0)).TrimEnd();
                        delegateInfo.CreatedBy.Id = dr.IsDBNull(1) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(1)).TrimEnd();
                        // Date columns are assigned only when non-null, so a NULL leaves the
                        // property at whatever DelegateInfo's constructor set.
                        if (!dr.IsDBNull(2))
                        {
                            delegateInfo.CreationDate = Convert.ToDateTime(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        delegateInfo.LastModifiedBy.Id = dr.IsDBNull(3) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3)).TrimEnd();
                        if (!dr.IsDBNull(4))
                        {
                            delegateInfo.LastModifiedDate = Convert.ToDateTime(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        // END_DATE is ordinal 6 in this query. RetrieveAllDelegations reads it at
                        // ordinal 7 because DELEGATOR leads that list.
                        if (!dr.IsDBNull(6))
                        {
                            delegateInfo.EndDate = Convert.ToDateTime(dr.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DelegationNotFound, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbException);
            }
            return delegateInfo;
        }

        /// <summary>
        /// This funciton Retrieves the delegation information for all known resources
        /// </summary>
        public Model.Resources.DelegateInfoCollection RetrieveAllDelegations()
        {
            // The creator, last modifier, delegator and delegatee names come from correlated
            // subqueries on AW_RESOURCE, giving NULL where no resource matches. There is no WHERE
            // clause, so every delegation row is returned, including rows whose end date has
            // passed.
            string query = @"SELECT DELEGATOR, DELEGATEE, CREATOR, CREATION_DATE,
                                LAST_MODIFY_RESOURCE, CHANGE_DATE, USE_END_DATE, END_DATE,
                                (SELECT RESOURCE_NAME FROM AW_RESOURCE R WHERE R.RESOURCE_ID= D.CREATOR) AS CREATOR_NAME,
                                (SELECT RESOURCE_NAME FROM AW_RESOURCE R WHERE R.RESOURCE_ID= D.LAST_MODIFY_RESOURCE) AS LAST_MOD_NAME,
                                (SELECT RESOURCE_NAME FROM AW_RESOURCE R WHERE R.RESOURCE_ID= D.DELEGATOR) AS DELEGATOR_NAME,
                                (SELECT RESOURCE_NAME FROM AW_RESOURCE R WHERE R.RESOURCE_ID= D.DELEGATEE) AS DELEGATEE_NAME
                                FROM DELEGATION D";
            Model.Resources.DelegateInfo delegateInfo = null;
            // An empty DELEGATION table yields an empty collection, not null.
            Model.Resources.DelegateInfoCollection delegateInfoCol = new Model.Resources.DelegateInfoCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        // A new DelegateInfo is created for each row, so entries in the collection
                        // share no instances.
                        delegateInfo = new Model.Resources.DelegateInfo();
                        // The id ordinals sit one higher than in RetrieveDelegationInfo because
                        // DELEGATOR is the first column here.
                        delegateInfo.Delegator.Id = dr.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0)).TrimEnd();
                        delegateInfo.Delegatee.Id = dr.IsDBNull(1) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(1)).TrimEnd();
                        delegateInfo.CreatedBy.Id = dr.IsDBNull(2) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(2)).TrimEnd();
                        if (!dr.IsDBNull(3))
                        {
                            delegateInfo.CreationDate = Convert.ToDateTime(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }
                        delegateInfo.LastModifiedBy.Id = dr.IsDBNull(4) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4)).TrimEnd();
                        if (!dr.IsDBNull(5))
                        {
                            delegateInfo.LastModifiedDate = Convert.ToDateTime(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            delegateInfo.EndDate = Convert.ToDateTime(dr.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        // Names at ordinals 8 to 11 are set only when a subquery found a resource;
                        // otherwise the Name properties keep their defaults.
                        if (!dr.IsDBNull(8))
                        {
                            delegateInfo.CreatedBy.Name = Convert.ToString(dr.GetColumnValue(8), CultureInfo.InvariantCulture).TrimEnd();
                        }
                        if (!dr.IsDBNull(9))
                        {
                            delegateInfo.LastModifiedBy.Name = Convert.ToString(dr.GetColumnValue(9), CultureInfo.InvariantCulture).TrimEnd();
                        }
                        if (!dr.IsDBNull(10))
                        {
                            delegateInfo.Delegator.Name = Convert.ToString(dr.GetColumnValue(10), CultureInfo.InvariantCulture).TrimEnd();
                        }
                        if (!dr.IsDBNull(11))
                        {
                            delegateInfo.Delegatee.Name = Convert.ToString(dr.GetColumnValue(11), CultureInfo.InvariantCulture).TrimEnd();
                        }
                        // Rows are added in the order the reader returns them; the query has no
                        // ORDER BY, so that order is not fixed.
                        delegateInfoCol.Add(delegateInfo);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbException);
            }
            return delegateInfoCol;
        }

        /// <summary>
        /// This function retrieves all the delegators respective to Resource(s) passed
        /// </summary>
        /// <param name="resources">Collection of Resources</param>
        /// <returns>DelegateInfoCollection</returns>
        public Model.Resources.DelegateInfoCollection RetrieveDelegationForResources(Model.Resources.ResourceIdentityCollection resources)
        {
            Model.Resources.DelegateInfoCollection delegateInfoCol = new Model.Resources.DelegateInfoCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // A null or empty collection is rejected here, after the accessor is created but
                // before any query runs.
                ArgumentValidator.ValidateListForNotNullOrEmpty("Delegator Id", resources);
                // This is today's date at midnight local time. It is sent as DbType.Date, so only
                // the date part is compared.
                DateTime useEndDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                // Each resource id is converted to bytes. GenerateSqlForInOperator returns the IN
                // operator fragment and fills parameters with the matching values. The fragment is
                // appended straight after DELEGATOR, and those parameters are added to the command
                // before @endDate.
                string inClause = new CommonSqlGenerator().GenerateSqlForInOperator(resources.Select(x => BinaryConverter.ConvertStringToByte(x.Id)), DbType.Binary, parameters, 0);  
                // A delegation counts when USE_END_DATE is 0, or when it is 1 and END_DATE is
                // today or later. For example, an END_DATE of today passes because of >=, while
                // yesterday's is excluded; rows with any other USE_END_DATE never match.
                string query = @"SELECT DELEGATOR, DELEGATEE FROM DELEGATION WHERE DELEGATOR" + inClause + " AND ((USE_END_DATE = 0) OR (USE_END_DATE = 1 AND END_DATE >= @endDate))";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                dba.AddInParameters(dbCommand, parameters);
                dba.AddInParameter(dbCommand, "@endDate", DbType.Date, useEndDate);
                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        // Only the delegator and delegatee ids are filled; dates and names stay at
                        // their defaults. Resources without an active delegation contribute no
                        // entry, so the result can be empty.
                        Model.Resources.DelegateInfo delegateInfo = new Model.Resources.DelegateInfo();
                        delegateInfo.Delegator.Id = dr.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0)).TrimEnd();
                        delegateInfo.Delegatee.Id = dr.IsDBNull(1) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(1)).TrimEnd();
                        delegateInfoCol.Add(delegateInfo);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbException);
            }
            return delegateInfoCol;
        }

        /// <summary>
        /// This function retrieves the number of activities assigned to a resource
        /// using Resource Id
        /// </summary>
        /// <param name="resourceIdentity">  Resource identity of the resource </param>
        /// <param name="useActivityName"> A flag which indicates that activity name is used 
        /// in the filter.</param>
        /// <param name="activityName"> activity name is used in the filter.</param>
        /// <param name="useProcessId"> A flag which indicates that process id is used in the filter.</param>
        /// <param name="processIdentity">process Id is used in the filter/</param>
        /// <param name="resourcesIncluded">how are assoicated resources treated in the query
        /// 1 - Ignore Associated Resources, 2 ActivityAssignedToResourceOnlyUsingBothResIdsAndNtNames
        /// 3 - Activity assigned to resources of graoup belonging to category included
        /// 4 -Activities assigned to the resource and to the category groups
        /// 5- Activities assigned to the groups that the resource is a member within the category
        /// 6- Activities assigned to all associated groups to which the resource belongs
        /// 7- Activities assigned to all groups to which the resource belongs.</param>
        /// Anything with value greater than 7 --> 1
        /// <returns>long representing the number of activities</returns>
        public long GetNumberOfActivitiesAssignedToResource(Model.Resources.ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, Model.Processes.ProcessIdentity processIdentity, short resourcesIncluded)
        {
            // Only null is rejected for the id here; an empty string passes on to the lookups.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity); 
            ArgumentValidator.ValidateForNotNull("Resource Id", resourceIdentity.Id);            
            try
            {
                ResourceSummaryCollection resourceSummary = null;
                // Any non-zero resourcesIncluded, including 1 and values above 7, loads the
                // runtime associated groups. With 0 the lookup is skipped and a null summary is
                // passed on.
                if (resourcesIncluded != 0)
                {
                    // true is passed as the second argument of
                    // GetRuntimeAssociatedGroupsForResource, and the returned collection is handed
                    // to the internal count.
                    resourceSummary = GetRuntimeAssociatedGroupsForResource(resourceIdentity, true);
                }                
                // The count itself comes from GetNumberOfActivitiesAssignedToResourceInternal. It
                // receives every argument unchanged plus the summary, which may be null.
                return GetNumberOfActivitiesAssignedToResourceInternal(resourceIdentity, useActivityName, activityName, useProcessId, processIdentity, resourcesIncluded, resourceSummary);
            }
            catch (DbException dbException)
            {
                // A DbException from either the group lookup or the internal count is wrapped the
                // same way.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbException);
            }
        }

        /// <summary>
        /// This function retrieves the number of activities assigned to a resource
        /// using their name
        /// </summary>
        /// <param name="resourceIdentity">Resource identity of the resource </param>
        /// <param name="useActivityName">A flag which indicates that activity name is used 
        /// in the filter</param>
        /// <param name="activityName">Activity name is used in the filter</param>
        /// <param name="useProcessId">process Id is used in the filter/</param>
        /// <param name="processIdentity">process to be filtered</param>
        /// <param name="resourcesIncluded">how are assoicated Ids treated in the query
        /// 1 - Ignore Associated Resources 2 ActivityAssignedToResourceOnlyUsingBothResIdsAndNtNames
        /// 3 - Activity assigned to resources of group belonging to category included
        /// 4 -Activities assigned to the resource and to the category groups
        /// 5- Activities assigned to the groups that the resource is a member within the category
        /// 6- Activities assigned to all associated groups to which the resource belongs
        /// 7- Activities assigned to all groups to which the resource belongs.</param>
        /// Anything with value greater than 7 --> 1
        /// <returns>long representing the number of activities</returns>
        public long GetNumberOfActivitiesAssignedToResourceUsingResName(Model.Resources.ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, Model.Processes.ProcessIdentity processIdentity, short resourcesIncluded)
        {
            // The activity name and the process identity with its Id must be non-null even when
            // useActivityName or useProcessId is false. The id-based overload does not check
            // these.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity); 
            ArgumentValidator.ValidateForNotNull("Resource Name", resourceIdentity.Name);
            ArgumentValidator.ValidateForNotNull("Activity Name", activityName);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity); 
            ArgumentValidator.ValidateForNotNull("Process Id", processIdentity.Id);
            try
            {
                // The id is resolved from the name first, and the returned identity replaces the
                // argument for the count.
                ResourceIdentity resid = GetIdFromResourceName(resourceIdentity);
                // The id-based overload validates again and wraps its own DbException, so this
                // catch mainly covers the name lookup.
                return GetNumberOfActivitiesAssignedToResource(resid, useActivityName, activityName, useProcessId, processIdentity, resourcesIncluded);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseRunTimeError, dbException);
            }
        }
        #endregion
    }
}
