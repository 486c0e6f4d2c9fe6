/*
 * Reads job records for the job repository: a resource's permission to view a job, a job's
 * state-change history, the sub-job started from a history entry, the resource's completed
 * activities, a job's role assignments with their members, whether a floating role name is taken,
 * and a job's milestones. Each method opens its own DatabaseAccessor on the main or the archive
 * connection string and runs parameterized SQL, with identifiers converted from strings to binary
 * by BinaryConverter. The rows are mapped into model objects, and a DbException is rethrown as a
 * system exception carrying an error code. The permission check and the state history fall back to
 * the archive database when the main database holds nothing for the job. Defining CODE_ANALYSIS
 * keeps the SuppressMessage attributes in the build, because that attribute is conditional on this
 * symbol.
 */
#define CODE_ANALYSIS

using Agility.Common.Validation;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Interfaces.Repository;
using System.Data.SqlClient;
using System.Globalization;
using DalsaTix.Core.Model.States;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Checks for access of the resource on a job.
        /// </summary>
        /// <param name="jobFilter">Job filter</param>
        /// <param name="resourceIdentity">Resource that needs to access the job</param>
        /// <param name="isDebugMode">indicates that this is during Debug. By Default, the value is false.</param>
        /// <returns>Permission Type of the resource on the job</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to avoid too many changes in calling function code")]
        public PermissionType GetJobViewAccess(JobFilter jobFilter, ResourceIdentity resourceIdentity, bool isDebugMode = false)
        {
            // The result starts as NoAccess and changes only when an access-token row is read, so
            // every path that skips the queries or finds no token ends with NoAccess unless it
            // throws first.
            PermissionType permissionType = PermissionType.NoAccess;
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            try
            {
                string sqlQuery = string.Empty;
                DatabaseAccessor databaseAccessor;
                bool isResourceNotExist = false;
                databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The checks below run only when the resource is neither the manager nor the
                // everyone resource, the global job-view-access setting is on and isDebugMode is
                // false; in every other case no query is issued and the method returns the initial
                // NoAccess without throwing.
                bool isManagementResource = false;
                if (resourceIdentity.Id == ResourceIdentity.ManagerResourceId || resourceIdentity.Id == ResourceIdentity.EveryoneResourceId)
                    isManagementResource = true;

                 //If Manager or Everyone , process the job directly.
                if (!isManagementResource && GlobalSettings.GetJobViewAccess() && isDebugMode == false)
                {
                    // Without a process id in the filter, the process is reached through the job
                    // row itself; with one, the JOB table is skipped and tokens are looked up by
                    // that process id as given, without matching it against the job's own process.
                    if (string.IsNullOrEmpty(jobFilter.Process.Id))
                    {
                        // Matches tokens of access type Process owned by the job's process at the
                        // highest VERSION recorded for it in BUSINESS_PROCESS, held either by the
                        // resource itself or by any group it is a member of; tokens of lower
                        // versions are ignored.
                        sqlQuery = " SELECT PERMISSION_TYPE FROM JOB JOIN ACCESS_TOKEN  " +
                            Environment.NewLine +
                            @" ON JOB.PROCESS_ID = ACCESS_TOKEN.OWNER_ID  
                                    WHERE JOB.JOB_ID = @jobId AND ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=JOB.PROCESS_ID)
                                    AND ACCESS_TOKEN.ACCESS_TYPE = @accessType
                                    AND (ACCESS_TOKEN.RESOURCE_ID= @resourceId
                                    OR ACCESS_TOKEN.RESOURCE_ID 
                                    IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID =@resourceId))";
                        // The job id and resource id are converted from their string form to
                        // binary to match the binary key columns.
                        DatabaseCommand jobViewAccessDbCommand1 = databaseAccessor.GetSqlStringCommand(sqlQuery);
                        databaseAccessor.AddInParameter(jobViewAccessDbCommand1, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));
                        databaseAccessor.AddInParameter(jobViewAccessDbCommand1, "@accessType", DbType.Int16, AccessType.Process);
                        databaseAccessor.AddInParameter(jobViewAccessDbCommand1, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                        // Only the first row is read, so if the resource holds several matching
                        // tokens, such as one directly and one through a group, the permission
                        // comes from whichever row the database returns first, since the query has
                        // no ORDER BY.
                        using (DatabaseReader jobViewAccessReader1 = databaseAccessor.ExecuteReader(jobViewAccessDbCommand1))
                        {
                            if (jobViewAccessReader1.Read())
                            {
                                // PERMISSION_TYPE is converted to Int16 and then cast to the enum,
                                // so the stored number is taken as a PermissionType value without
                                // any range check.
                                permissionType = (PermissionType)Convert.ToInt16(jobViewAccessReader1.GetColumnValue(0), CultureInfo.CurrentCulture);
                            }
                            else
                            {
                                // No token row can mean either that the resource holds no token or
                                // that the job is no longer in the main database; the existence
                                // check below tells these two apart.
                                isResourceNotExist = true;
                            }
                        }
                    }
                    else
                    {
                        // Same token match as the job-joined query but keyed on the filter's
                        // process id; @processId appears twice, once for OWNER_ID and once in the
                        // latest-version subquery.
                        sqlQuery = @" SELECT PERMISSION_TYPE FROM ACCESS_TOKEN 						  
                              WHERE ACCESS_TYPE = @accessType
                              AND OWNER_ID = @processId
                              AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@processId)
                              AND (RESOURCE_ID = @resourceId OR RESOURCE_ID 
                              IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @resourceId))";
                        DatabaseCommand jobViewAccessDbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                        databaseAccessor.AddInParameter(jobViewAccessDbCommand, "@accessType", DbType.Int16, AccessType.Process);
                        databaseAccessor.AddInParameter(jobViewAccessDbCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Process.Id));
                        databaseAccessor.AddInParameter(jobViewAccessDbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                        using (DatabaseReader jobViewAccessReader = databaseAccessor.ExecuteReader(jobViewAccessDbCommand))
                        {
                            if (jobViewAccessReader.Read())
                            {
                                permissionType = (PermissionType)Convert.ToInt16(jobViewAccessReader.GetColumnValue(0), CultureInfo.CurrentCulture);
                            }
                            else
                            {
                                isResourceNotExist = true;
                            }
                        }
                    }
                    // Runs only when no token row was found; a fresh accessor on the main database
                    // checks whether the job row exists. Example: the job is in main but the
                    // resource has no token, so isResourceNotExist becomes false while
                    // permissionType is still NoAccess, and the check after this block throws a
                    // security violation.
                    if (isResourceNotExist)
                    {
                        databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                        sqlQuery = "SELECT JOB_ID FROM JOB WHERE JOB_ID = @jobId ";
                        DatabaseCommand jobExistsCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                        databaseAccessor.AddInParameter(jobExistsCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));

                        using (DatabaseReader jobStatusReaderMain = databaseAccessor.ExecuteReader(jobExistsCommand))
                        {
                            if (jobStatusReaderMain.Read())
                            {
                                isResourceNotExist = false;
                            }
                            else
                            {
                                isResourceNotExist = true;
                            }
                        }

                    }

                    // Reached only when the job is present in the main database; a missing token
                    // and a token whose value is NoAccess both raise the same security-violation
                    // user exception.
                    if (!isResourceNotExist && permissionType == PermissionType.NoAccess)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SecurityViolationInvalidPermissionType, null);
                    }

                    // The job is absent from the main database, so it is looked up as a finished
                    // job: its process id comes from the archive FINISHED_JOB table, and a job
                    // missing from both databases raises JobNotFoundInMainOrArchiveDatabase.
                    if (isResourceNotExist)
                    {

                        string processId = string.Empty;
                        databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                        //Retrieve the ProcessID for the jobID
                        sqlQuery = "SELECT PROCESS_ID FROM FINISHED_JOB WHERE JOB_ID = @jobId ";
                        DatabaseCommand processFinishedDbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                        databaseAccessor.AddInParameter(processFinishedDbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));
                        using (DatabaseReader jobViewAccessReader = databaseAccessor.ExecuteReader(processFinishedDbCommand))
                        {
                            if (jobViewAccessReader.Read())
                            {
                                // PROCESS_ID is cast straight to byte[], so the archive row must
                                // carry a non-null process id.
                                processId = BinaryConverter.ConvertByteToString((byte[])jobViewAccessReader.GetColumnValue(0));
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.JobNotFoundInMainOrArchiveDatabase, null);
                            }
                        }

                        // When the converted process id is empty the token query is skipped, and
                        // the method returns NoAccess without an exception.
                        if (!string.IsNullOrEmpty(processId))
                        {

                            sqlQuery = @" SELECT PERMISSION_TYPE FROM ACCESS_TOKEN 						  
                                        WHERE ACCESS_TYPE = @accessType
                                        AND OWNER_ID = @processId
                                        AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@processId)
                                        AND (RESOURCE_ID = @resourceId OR RESOURCE_ID 
                                        IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @resourceId))";
                            // Tokens are read from the main database even for an archived job,
                            // using the process id taken from the archive; the same rule applies,
                            // so the job is judged against the highest version currently recorded
                            // for that process.
                            databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                            processFinishedDbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                            databaseAccessor.AddInParameter(processFinishedDbCommand, "@accessType", DbType.Int16, AccessType.Process);
                            databaseAccessor.AddInParameter(processFinishedDbCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                            databaseAccessor.AddInParameter(processFinishedDbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                            using (DatabaseReader jobViewAccessReader = databaseAccessor.ExecuteReader(processFinishedDbCommand))
                            {
                                if (jobViewAccessReader.Read())
                                {
                                    permissionType = (PermissionType)Convert.ToInt16(jobViewAccessReader.GetColumnValue(0), CultureInfo.CurrentCulture);
                                }
                            }
                            // On this path a missing token row and a NoAccess value both throw, so
                            // an archived job with a process id yields either a granted permission
                            // or an exception.
                            if (permissionType == PermissionType.NoAccess)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.SecurityViolationInvalidPermissionType, null);
                            }
                        }
                    }

                }
            }
            catch (DbException dbException)
            {
                // Only DbException is caught here and rethrown as a system exception with the
                // error code for this method, with the original exception passed along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.JobRepositoryGetJobViewAccess, dbException);
            }
            // A value other than NoAccess is returned only when a token row was read; the
            // skipped-check case returns the initial NoAccess.
            return permissionType;
        }

        /// <summary>
        /// Get the State Change History for a Job
        /// </summary>
        /// <param name="jobIdentity">Job for which the State change History is to be retrieved.</param>
        /// <returns>the state change history of the job</returns>
        public StateHistoryCollection GetStateChangeHistory(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // The collection is returned empty, not null, when neither database has history for
            // the job.
            StateHistoryCollection states = new StateHistoryCollection();
            // Set by the first row read from the main database; it alone decides whether the
            // archive is queried, so a job with any live history never has archived rows added.
            bool liveStatuesAvailable = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The LEFT OUTER JOIN keeps history rows whose resource has no AW_RESOURCE row,
                // with a DBNull name for them; rows come newest first by PERFORMED_TIME.
                string sqlQuery = @"SELECT STATE, JOB_STATE_HISTORY.RESOURCE_ID, RESOURCE_NAME ,PERFORMED_TIME  FROM JOB_STATE_HISTORY 
							   LEFT OUTER JOIN AW_RESOURCE ON 
							   JOB_STATE_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
							   WHERE JOB_ID = @JobId ORDER BY PERFORMED_TIME DESC";
                DatabaseCommand stateChangeHistoryReader = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(stateChangeHistoryReader, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader historyDetailsReader = databaseAccessor.ExecuteReader(stateChangeHistoryReader))
                {
                    while (historyDetailsReader.Read())
                    {
                        if (!liveStatuesAvailable)
                        {
                            liveStatuesAvailable = true;
                        }
                        StateHistory stateChangeHistory = new StateHistory();
                        stateChangeHistory.StateIdentity = new StateIdentity();
                        stateChangeHistory.ResourceIdentity = new ResourceIdentity();
                        //Set State IDentity
                        stateChangeHistory.StateIdentity.Name = Convert.ToString(historyDetailsReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        //Set Resource Identity
                        stateChangeHistory.ResourceIdentity.Name = Convert.ToString(historyDetailsReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // RESOURCE_ID is cast straight to byte[], so every live history row must
                        // carry a non-null resource id.
                        stateChangeHistory.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])historyDetailsReader.GetColumnValue(1));
                        // InvariantCulture matters only if PERFORMED_TIME arrives as text; a
                        // database datetime value converts directly.
                        stateChangeHistory.PerformedTime = Convert.ToDateTime(historyDetailsReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        stateChangeHistory.JobId = jobIdentity.Id;
                        states.Add(stateChangeHistory);
                    }
                }
                // Archive fallback: FINISHED_JOB_STATE_HISTORY stores RESOURCE_NAME itself, so no
                // join is needed, and with no ORDER BY its rows are added in the order the
                // database returns them, unlike the newest-first live rows.
                if (!liveStatuesAvailable)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                    sqlQuery = @"SELECT STATE, RESOURCE_ID, RESOURCE_NAME ,PERFORMED_TIME  FROM FINISHED_JOB_STATE_HISTORY 
							WHERE JOB_ID = @JobId";
                    stateChangeHistoryReader = dbAccessor.GetSqlStringCommand(sqlQuery);
                    dbAccessor.AddInParameter(stateChangeHistoryReader, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                    using (DatabaseReader historyDetailsReader = dbAccessor.ExecuteReader(stateChangeHistoryReader))
                    {
                        while (historyDetailsReader.Read())
                        {
                            StateHistory stateChangeHistory = new StateHistory();
                            stateChangeHistory.StateIdentity = new StateIdentity();
                            stateChangeHistory.ResourceIdentity = new ResourceIdentity();
                            //Set State IDentity
                            stateChangeHistory.StateIdentity.Name = Convert.ToString(historyDetailsReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            // As in the live branch, a null RESOURCE_ID would fail this byte[]
                            // cast.
                            stateChangeHistory.ResourceIdentity.Id = BinaryConverter.ConvertByteToString(((byte[])historyDetailsReader.GetColumnValue(1)));
                            //Set Resource Identity
                            stateChangeHistory.ResourceIdentity.Name = Convert.ToString(historyDetailsReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            stateChangeHistory.PerformedTime = Convert.ToDateTime(historyDetailsReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            // JobId is copied from the argument, not read from the row, matching
                            // the live branch.
                            stateChangeHistory.JobId = jobIdentity.Id;
                            states.Add(stateChangeHistory);
                        }
                    }
                }

            }
            catch (DbException dbException)
            {
                // A DbException from either database is rethrown with the general DatabaseError
                // code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return states;
        }
        /// <summary>
        /// Gets the SubJob Id using the job history.
        /// </summary>
        /// <param name="jobId">Id of the job</param>
        /// <param name="embeddedProcessCount">Embedded process count for the job of the subprocess</param>
        /// <returns>SubJobId if found otherwise "".</returns>
        public string GetSubJobIdUsingHistory(string jobId, Int16 embeddedProcessCount)
        {
            // Stays empty when no matching history row exists or when the matching row's
            // STARTED_SUB_JOB_ID is null, which is how the not-found case reaches the caller.
            string subJobId = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobId", jobId);
                // embeddedProcessCount is checked for being negative before any database work
                // starts.
                ArgumentValidator.ValidateNumberForNegative("embeddedProcessCount", embeddedProcessCount);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Selects the sub-job started by the job's history entry at the given
                // embedded-process count, counting only entries whose PERFORMED value equals the
                // DoJobProcedure status, which is converted to Int16 for the parameter.
                string sqlQuery = @"SELECT STARTED_SUB_JOB_ID FROM JOB_HISTORY
							where JOB_ID = @jobId and EMBEDDED_PROCESS_COUNT = @embeddedProcessCount
							AND PERFORMED = @performed";
                DatabaseCommand jobHistoryDbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(jobHistoryDbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                databaseAccessor.AddInParameter(jobHistoryDbCommand, "@embeddedProcessCount", DbType.Int16, embeddedProcessCount);
                databaseAccessor.AddInParameter(jobHistoryDbCommand, "@performed", DbType.Int16, Convert.ToInt16(JobHistoryStatus.DoJobProcedure, CultureInfo.InvariantCulture));

                using (DatabaseReader jobHistoryReader = databaseAccessor.ExecuteReader(jobHistoryDbCommand))
                {
                    // Only the first matching row is used; IsDBNull is tested before the byte[]
                    // cast, so a null sub-job id gives the empty result instead of a cast failure.
                    if (jobHistoryReader.Read() && !jobHistoryReader.IsDBNull(0))
                    {
                        subJobId = BinaryConverter.ConvertByteToString((byte[])jobHistoryReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return subJobId;
        }

        /// <summary>
        /// Gets Activities completed by the resource between the date range
        /// </summary>
        public JobHistoryCollection GetActivitiesCompletedByResource(string resourceId, bool useLiveDatabase, DateTime? startDate, string definitionId)
        {
            try
            {
                // Only resourceId is validated here; the query and the use of useLiveDatabase,
                // startDate and definitionId belong to GetHistoryDetailsForResource, and any
                // DbException it raises is rethrown with DatabaseError.
                ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
                return GetHistoryDetailsForResource(resourceId, useLiveDatabase, startDate, definitionId);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Retrieve the role assignments for the job
        /// </summary>
        /// <param name="jobIdentity">job id</param>
        /// <param name="roleType">floating or static</param>
        /// <param name="roleIdentity">static roleIdentity</param>
        [SuppressMessage("Microsoft.Design", "CA1062:validate staticRoleIdentity before using it, change it to plural form", Justification = "staticRoleIdentity can be null")]
        public RoleCollection GetJobRoles(JobIdentity jobIdentity, RoleType roleType, RoleIdentity roleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // An empty collection is returned when the job has no roles of the requested type.
            RoleCollection roles = new RoleCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string sqlQuery = "SELECT STATIC_ROLE_ID,DYNAMIC_ROLE_ID, ROLE_NAME FROM JOB_ROLES " +
                    "WHERE JOB_ID = @JobId " +
                    " AND ROLE_TYPE = @RoleType ";

                // roleIdentity is optional: a non-empty Id filters on STATIC_ROLE_ID, otherwise a
                // non-empty Name filters on ROLE_NAME, and when roleIdentity is null or both are
                // empty every role of the type is returned. Example: an empty Id with Name
                // "Reviewer" appends only the ROLE_NAME filter.
                if (roleIdentity != null)
                {
                    if (!string.IsNullOrEmpty(roleIdentity.Id))
                    {
                        sqlQuery = sqlQuery + " AND STATIC_ROLE_ID = @RoleId ";
                    }
                    else if (!string.IsNullOrEmpty(roleIdentity.Name))
                    {
                        sqlQuery = sqlQuery + " AND ROLE_NAME = @RoleName ";
                    }
                }
                DatabaseCommand performersDbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(performersDbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // Repeats the Id-before-Name test so each parameter is added only when its
                // placeholder was appended; both tests must change together or the command will
                // not match the SQL.
                if (roleIdentity != null)
                {
                    if (!string.IsNullOrEmpty(roleIdentity.Id))
                    {
                        databaseAccessor.AddInParameter(performersDbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));
                    }
                    else if (!string.IsNullOrEmpty(roleIdentity.Name))
                    {
                        databaseAccessor.AddInParameter(performersDbCommand, "@RoleName", DbType.String, roleIdentity.Name);
                    }
                }
                // The role type is sent as its Int16 value and is also copied onto each returned
                // Role.
                databaseAccessor.AddInParameter(performersDbCommand, "@RoleType", DbType.Int16, Convert.ToInt16(roleType, CultureInfo.InvariantCulture));
                using (DatabaseReader jobRolesReader = databaseAccessor.ExecuteReader(performersDbCommand))
                {
                    // One resource repository serves all rows, but GetRoleMembers is called once
                    // per role while this reader is still open.
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    while (jobRolesReader.Read())
                    {
                        Role role = new Role();
                        role.RoleType = roleType;
                        // Name and Id are assigned to role.Identity without creating it, so this
                        // relies on Role supplying an Identity; the name is trimmed, and both role
                        // id columns are cast straight to byte[].
                        role.Identity.Name = Convert.ToString(jobRolesReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        role.Identity.Id = BinaryConverter.ConvertByteToString((byte[])jobRolesReader.GetColumnValue(0));
                        role.DynamicRoleId = BinaryConverter.ConvertByteToString((byte[])jobRolesReader.GetColumnValue(1));
                        RoleIdentity dynamicRoleIdentity = new RoleIdentity
                        {
                            Id = role.DynamicRoleId
                        };
                        // Floating roles take their members from the dynamic role id; every other
                        // role type uses the static role identity built from STATIC_ROLE_ID and
                        // ROLE_NAME.
                        if (roleType.Equals(RoleType.Floating))
                            role.AssociatedResources = resourceRepository.GetRoleMembers(dynamicRoleIdentity);
                        else
                            role.AssociatedResources = resourceRepository.GetRoleMembers(role.Identity);

                        roles.Add(role);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return roles;
        }

        /// <summary>
        /// Determines if the floating role name exists
        /// </summary>
        /// <param name="jobId">Job to check</param>
        /// <param name="roleName">role to check</param>
        /// <returns>true if the role name exists; otherwise false</returns>
        public bool DoesFloatingRoleNameExist(string jobId, string roleName)
        {
            // Only roleName is validated; it is trimmed before comparison, so a name with
            // surrounding spaces is matched in its trimmed form.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("roleName", roleName);
            bool roleNameExist = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Only floating roles of this job are matched; a static role with the same name
                // does not make the method return true.
                string sqlQuery = "SELECT ROLE_NAME FROM JOB_ROLES WHERE JOB_ID =  @JobId AND ROLE_NAME = @RoleName AND ROLE_TYPE = @RoleType";
                DatabaseCommand getRoleNamesDbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(getRoleNamesDbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                databaseAccessor.AddInParameter(getRoleNamesDbCommand, "@RoleName", DbType.String, roleName.Trim());
                databaseAccessor.AddInParameter(getRoleNamesDbCommand, "@RoleType", DbType.Int16, RoleType.Floating);

                using (DatabaseReader jobRolesReader = databaseAccessor.ExecuteReader(getRoleNamesDbCommand))
                {
                    // A single row is enough to report the name as existing.
                    if (jobRolesReader.Read())
                    {
                        roleNameExist = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                // A DbException is rethrown with the general DatabaseError code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return roleNameExist;
        }
        /// <summary>
        /// Gets the milestones of the job
        /// </summary>
        /// <param name="jobFilter">
        /// contains the job identity and definition identity if provided else the process identity
        /// </param>
        /// <param name="resourceIdentity">the Current resource</param>
        /// <param name="databaseFilter">contains a flag to determine from which database connection to fetch job details</param>
        /// <returns>JobMilestoneCollection</returns>
        public JobMilestoneCollection GetJobMilestones(JobFilter jobFilter, ResourceIdentity resourceIdentity,
            DBFilter databaseFilter)
        {
            // Stays empty when the job has no milestones or when the connection type is neither
            // Live nor Archive.
            JobMilestoneCollection jobMilestoneCollection = new JobMilestoneCollection();
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("databaseFilter", databaseFilter);
            try
            {
                string sqlQuery = string.Empty;
                // Live reads JOB_MILESTONES from the main database and Archive reads
                // FINISHED_JOB_MILESTONES from the archive database; both branches map rows the
                // same way, so a change to one mapping must be repeated in the other.
                if (databaseFilter.DatabaseConnectionType == DalsaTix.Core.Model.Enumerations.DatabaseConnectionType.Live)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                    // Ordered by MILESTONE, which becomes the milestone name, so the order is by
                    // name rather than by target time.
                    sqlQuery = @"SELECT MILESTONE, TARGET_FINISH_TIME, ACTUAL_DATE_TIME 
                            FROM JOB_MILESTONES 
                            WHERE JOB_ID = @jobId 
                            ORDER BY MILESTONE";
                    DatabaseCommand jobMilestonesDbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                    dbAccessor.AddInParameter(jobMilestonesDbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));
                    using (DatabaseReader jobMilestonesReader = dbAccessor.ExecuteReader(jobMilestonesDbCommand))
                    {
                        while (jobMilestonesReader.Read())
                        {
                            JobMilestone jobMilestone = new JobMilestone();
                            jobMilestone.JobId = jobFilter.Id;
                            jobMilestone.Name = Convert.ToString(jobMilestonesReader.GetColumnValue(0), CultureInfo.CurrentCulture).Trim();
                            // TARGET_FINISH_TIME must be non-null, because Convert.ToDateTime
                            // rejects DBNull; CurrentCulture here matters only when a value
                            // arrives as text.
                            jobMilestone.TargetFinishTime = Convert.ToDateTime(jobMilestonesReader.GetColumnValue(1), CultureInfo.CurrentCulture);
                            // When ACTUAL_DATE_TIME is null, ActualDate is not set and keeps the
                            // default that JobMilestone gives it.
                            if (!jobMilestonesReader.IsDBNull(2))
                            {
                                jobMilestone.ActualDate = Convert.ToDateTime(jobMilestonesReader.GetColumnValue(2), CultureInfo.CurrentCulture);
                            }
                            jobMilestoneCollection.Add(jobMilestone);
                        }
                    }
                }
                else if (databaseFilter.DatabaseConnectionType == DalsaTix.Core.Model.Enumerations.DatabaseConnectionType.Archive)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                    sqlQuery = @"SELECT MILESTONE, TARGET_FINISH_TIME, ACTUAL_DATE_TIME 
                            FROM FINISHED_JOB_MILESTONES 
                            WHERE JOB_ID = @jobId 
                            ORDER BY MILESTONE";
                    DatabaseCommand jobMilestonesDbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                    dbAccessor.AddInParameter(jobMilestonesDbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));
                    using (DatabaseReader jobMilestonesReader = dbAccessor.ExecuteReader(jobMilestonesDbCommand))
                    {
                        while (jobMilestonesReader.Read())
                        {
                            JobMilestone jobMilestone = new JobMilestone();
                            jobMilestone.JobId = jobFilter.Id;
                            jobMilestone.Name = Convert.ToString(jobMilestonesReader.GetColumnValue(0), CultureInfo.CurrentCulture).Trim();
                            jobMilestone.TargetFinishTime = Convert.ToDateTime(jobMilestonesReader.GetColumnValue(1), CultureInfo.CurrentCulture);
                            // Same null handling for the archived actual date as in the live
                            // branch.
                            if (!jobMilestonesReader.IsDBNull(2))
                            {
                                jobMilestone.ActualDate = Convert.ToDateTime(jobMilestonesReader.GetColumnValue(2), CultureInfo.CurrentCulture);
                            }
                            jobMilestoneCollection.Add(jobMilestone);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // A DbException from either branch is rethrown with the general DatabaseError
                // code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return jobMilestoneCollection;
        }
    }
}
