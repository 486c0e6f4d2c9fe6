/*
 * Reads job data from the live and archive databases for JobCommonRepository: a resource's job
 * history, a job's roles with their member resources, view-access checks, and event counts per
 * job. InternalGetRoles ties these together. It finds the job's process id in the live JOB table
 * or, failing that, in the archive FINISHED_JOB table. It can then call
 * InternalCheckJobViewAccessForResource, and it hands off to InternalGetLiveJobRoles or
 * InternalGetFinishedJobRoles depending on where the job was found. Most methods create a
 * DatabaseAccessor per query from MainDBConnectionString or ArchiveDBConnectionString and wrap a
 * DbException in a system exception with DataServicesGenericExceptionID. User exceptions for
 * missing jobs or denied access are thrown directly.
 */
#region Imports

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using Agility.Common;
using ErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;
using ExceptionHandler = DalsaTix.Common.ErrorHandling.ExceptionHandler;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository 
    {
        /// <summary>
        /// Returns the job history rows recorded for one resource, newest first, from either the
        /// live JOB_HISTORY table or the archive FINISHED_JOB_HISTORY table. The rows can be
        /// narrowed to entries at or after startDate and to jobs of one work queue definition. The
        /// two branches build different SQL but must keep the same 13-column order, because the
        /// reader loop below reads columns by position 0 to 12.
        /// </summary>
        private JobHistoryCollection GetHistoryDetailsForResource(string resourceId, bool useLiveDatabase, DateTime? startDate, string definitionId)
        {
            // This local shadows the property, so the archive connection string can be swapped in
            // without changing the member.
            string MainDBConnectionString = this.MainDBConnectionString;
            string sql = string.Empty;
            string resourceName = string.Empty;
            JobHistoryCollection jhColl = new JobHistoryCollection();
            // A null or empty definitionId turns off both the work queue join and its filter.
            bool isDefnitionIdPresent = !string.IsNullOrEmpty(definitionId);
            try
            {
                if (!useLiveDatabase)
                {
                    // use archive database
                    MainDBConnectionString = this.ArchiveDBConnectionString;
                }

                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.BASE);


                // The live history query does not read a resource name column, so the name is
                // looked up once and placed into the select list as the @resourceName parameter.
                // That parameter fills column 1 for every row, while the archive query reads
                // RESOURCE_NAME from its own table.
                if (useLiveDatabase)
                {
                    // select from live history and resource tables.
                    resourceName = resourceCommonRepository.GetResourceName(new ResourceIdentity { Id = resourceId });
                    sql = @"SELECT DISTINCT JOB_HISTORY.NODE_NAME ,
							@resourceName ,
							MACHINE_NAMES.MACHINE_NAME,
							JOB_HISTORY.SET_TIME ,
							JOB_HISTORY.PROCESS_NAME ,
							JOB_HISTORY.VERSION ,
                            JOB_HISTORY.PERF_RES_INCLUDE,							                            
							JOB_HISTORY.COST,
							JOB_HISTORY.TIME_SPENT_IN_SECONDS,
							JOB_HISTORY.NODE_ID ,
							JOB_HISTORY.NODE_ID_AFTER_DECISION ,
							JOB_HISTORY.PROCESS_ID,
                            JOB_HISTORY.SET_TIME_MILLISECS 
							FROM
						    JOB_HISTORY WITH (NOLOCK) LEFT OUTER JOIN MACHINE_NAMES WITH (NOLOCK) ON
                            JOB_HISTORY.MACHINE_ID = MACHINE_NAMES.MACHINE_ID";
                    // Holds the extra AND clause that replaces the {0} placeholder in the WHERE.
                    // It stays empty without a definition id, so the placeholder simply
                    // disappears.
                    string wHereCondition = string.Empty;
                    if (isDefnitionIdPresent)
                    {
                        // Because the WHERE filters on a column of the left-joined table, history
                        // rows whose job has no matching definition row are dropped from the
                        // result.
                        sql += " LEFT JOIN LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ON JOB_HISTORY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID ";
                        wHereCondition = " AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID = @WorkqueueDefintionId";
                    }
                    sql += " WHERE JOB_HISTORY.RESOURCE_ID = @resourceId {0}";
                    // Example: with a definition id the text ends in "WHERE
                    // JOB_HISTORY.RESOURCE_ID = @resourceId  AND
                    // LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID = @WorkqueueDefintionId". Without
                    // one it ends after @resourceId. string.Format needs the SQL text to contain
                    // no other braces.
                    sql = string.Format(CultureInfo.InvariantCulture, sql, wHereCondition);
                }
                else
                {
                    // select from finished tables.
                    sql = @"SELECT DISTINCT FINISHED_JOB_HISTORY.NODE_NAME ,
							FINISHED_JOB_HISTORY.RESOURCE_NAME ,
							FINISHED_JOB_HISTORY.MACHINE_NAME,
							FINISHED_JOB_HISTORY.SET_TIME ,
							FINISHED_JOB_HISTORY.PROCESS_NAME ,
							FINISHED_JOB_HISTORY.VERSION ,
							FINISHED_JOB_HISTORY.PERF_RES_INCLUDE ,
							FINISHED_JOB_HISTORY.COST,
							FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS,
							FINISHED_JOB_HISTORY.NODE_ID ,
							FINISHED_JOB_HISTORY.NODE_ID_AFTER_DECISION ,
							FINISHED_JOB_HISTORY.PROCESS_ID,
                            FINISHED_JOB_HISTORY.SET_TIME_MILLISECS 
							FROM
							FINISHED_JOB_HISTORY";
                    string wHereCondition = string.Empty;
                    if (isDefnitionIdPresent)
                    {
                        // In the archive the work queue definition id is stored on FINISHED_JOB
                        // itself, which is joined by JOB_ID.
                        sql += " LEFT JOIN FINISHED_JOB WITH (NOLOCK) ON FINISHED_JOB_HISTORY.JOB_ID = FINISHED_JOB.JOB_ID ";
                        wHereCondition = " AND FINISHED_JOB.WORK_QUEUE_DEFINITION_ID = @WorkqueueDefintionId ";
                    }
                    sql += " WHERE FINISHED_JOB_HISTORY.RESOURCE_ID = @resourceId {0} ";
                    sql = string.Format(CultureInfo.InvariantCulture, sql, wHereCondition);
                }

                // The start date is written into the SQL as text by GetDateAsString, not passed as
                // a parameter, and the bound is inclusive (>=).
                if (startDate != null)
                {
                    sql = sql + " AND SET_TIME >= " + this.GetDateAsString((DateTime)startDate);
                }

                // Rows whose NODE_ID is -1 are excluded in both databases. These AND clauses
                // depend on the WHERE already added by the branch above.
                sql += " AND NODE_ID <> -1 ";

                // Milliseconds act as a second sort key, so entries that share the same SET_TIME
                // value still come out newest first.
                sql += " ORDER BY SET_TIME DESC,SET_TIME_MILLISECS DESC";

                DatabaseCommand sqlCommand = db.GetSqlStringCommand(sql);
                // Resource ids arrive as strings but are stored as binary, so they are converted
                // to bytes before being bound, as with the id parameters throughout this file.
                db.AddInParameter(sqlCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                if (useLiveDatabase)
                {
                    // Only the live query uses @resourceName. A null name from the lookup becomes
                    // an empty string, so the column is never NULL.
                    db.AddInParameter(sqlCommand, "@resourceName", DbType.String, resourceName ?? string.Empty);
                }
                
                if(isDefnitionIdPresent)
                {
                    // This parameter is added only when the join and its filter were appended,
                    // which keeps the parameter list matched to the placeholders in the text.
                    db.AddInParameter(sqlCommand, "@WorkqueueDefintionId", DbType.Binary, BinaryConverter.ConvertStringToByte(definitionId));
                }

                using (DatabaseReader reader = db.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        JobHistory jh = new JobHistory();
                        jh.NodeName = System.Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        jh.Resource.Name = System.Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Machine name can be NULL because MACHINE_NAMES is left-joined in the
                        // live query. In that case the property keeps its default value.
                        if (!reader.IsDBNull(2))
                        {
                            jh.MachineName = System.Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        jh.SetTime = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jh.ProcessName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jh.Version = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        jh.PerformedResourceInclude = Convert.ToBoolean(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        jh.Cost = Convert.ToDouble(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        jh.TimeSpentInSeconds = Convert.ToInt32(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        jh.NodeId = Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        jh.NodeIdAfterDecision = Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        // PROCESS_ID is read as a byte array and converted back to its string
                        // form, matching how ids are bound as parameters.
                        jh.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(11));
                        jh.SetTimeInMilliseconds = Convert.ToInt16(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        jhColl.Add(jh);
                    }
                }

                return jhColl;
            }
            catch (DbException dbe)
            {
                // Database failures are rethrown as a system exception with the generic data
                // services code, with the original exception passed along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataServicesGenericExceptionID, dbe);
            }

        }

        /// <summary>
        /// Returns a job's roles from live data or from the archive, after optionally checking that
        /// the caller may view the job. With useProcessId set, the caller supplies processId and
        /// liveJob and no lookup runs. Otherwise the job's process id is looked up in JOB on the
        /// main database and, if it is not there, in FINISHED_JOB on the archive database.
        /// </summary>
        private RoleCollection InternalGetRoles(string jobId, string callerResourceId,
                                                bool checkForViewAccess, bool useProcessId, string processId, bool liveJob)
        {
            // usefinishedJob selects the archive role path at the end. jobFound starts as true and
            // is cleared only when the live lookup returns a row, so a true value after the live
            // query means the archive still has to be searched.
            bool usefinishedJob = false;
            bool jobFound = true;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResourceId", callerResourceId);
            RoleCollection coll = new RoleCollection();
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.BASE);
                // Once a lookup succeeds, sql holds the process id string rather than SQL text.
                // That value is what goes to the access check and to InternalGetLiveJobRoles.
                string sql = string.Empty; ;
                if (useProcessId)
                {
                    // The supplied process id is used without any lookup, and liveJob alone
                    // decides between the live and archive role paths.
                    sql = processId;
                    usefinishedJob = !liveJob;
                }
                else
                {
                    sql = "SELECT PROCESS_ID FROM JOB where JOB_ID = @JobId ";
                    DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);

                    db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                    {
                        // Only the first returned row is read.
                        if (reader.Read())
                        {
                            jobFound = false;
                            usefinishedJob = false;
                            sql = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }
                    }
                    // Job Not Find in Live try to find it in finished.
                    if (jobFound == true)
                    {

                        // The accessor is switched to the archive database for the FINISHED_JOB
                        // lookup.
                        db = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.BASE);
                        sql = "SELECT PROCESS_ID FROM FINISHED_JOB where JOB_ID = @JobId ";
                        dbCommand = db.GetSqlStringCommand(sql);

                        db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                        {
                            if (reader.Read())
                            {
                                usefinishedJob = true;
                                sql = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            }
                            else
                            {
                                // A job found in neither database raises a user exception with
                                // JobRolesOrEventsJobNotFound.
                                throw ExceptionHandler.CreateUserException(ErrorCode.JobRolesOrEventsJobNotFound, null);
                            }
                        }
                    }
                }

                if (checkForViewAccess)
                {
                    // The check throws when the caller lacks view permission, so role retrieval
                    // stops before any role query runs.
                    InternalCheckJobViewAccessForResource(jobId, callerResourceId, sql);
                }

                if (!usefinishedJob)
                {
                    // Live roles are built from the resolved process id, with no role name filter.
                    RoleCollection liveRoles = InternalGetLiveJobRoles(jobId, false, string.Empty, sql);
                    coll.AddRange(liveRoles);
                    return coll;
                }
                else
                {
                    // The archive path needs only the job id. The process id resolved above is
                    // used here only for the access check.
                    RoleCollection finishedJobRoles = InternalGetFinishedJobRoles(jobId);
                    coll.AddRange(finishedJobRoles);
                    return coll;
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataServicesGenericExceptionID, dbe);
            }
        }
  
        /// <summary>
        /// Builds plain Role objects from the archived role records of one job. The id is wrapped
        /// in a one-element JobCollection and joined with commas, so the resulting string is just
        /// that one id formatted by StringHelper.FormatGuid.
        /// </summary>
        private RoleCollection InternalGetFinishedJobRoles(string jobId)
        {
            JobCollection jobIds = new JobCollection();
            RoleCollection roleCollection = new RoleCollection();
            
            jobIds.Add(new Job(jobId));
            string commaSeperatedJobIds = string.Join(",", jobIds.Select(x => StringHelper.FormatGuid(x.Id)));

            foreach (JobRole jobRole in GetFinishedJobRolesCollection(commaSeperatedJobIds))
            {
                Role role = new Role();
                role.Identity = new RoleIdentity();
                role.RoleType = jobRole.RoleData.RoleType;
                role.Identity.Id = jobRole.RoleData.Identity.Id;
                // DynamicRoleId is copied only for dynamic roles; other role types keep the Role
                // default.
                if (role.RoleType == RoleType.DynamicRole)
                {
                    role.DynamicRoleId = jobRole.RoleData.DynamicRoleId;
                }
                role.Identity.Name = jobRole.RoleData.Identity.Name;
                role.Identity.DisplayName = jobRole.RoleData.Identity.DisplayName;
                // AssociatedResources is taken from the archived record as it is, rather than
                // queried again.
                role.AssociatedResources = jobRole.RoleData.AssociatedResources;
                roleCollection.Add(role);
            }

            return roleCollection;

            
        }

        /// <summary>
        /// Throws a user exception when resourceId may not view the job, and returns quietly when
        /// access is allowed. Access comes from ACCESS_TOKEN rows of type ViewProcess for the
        /// latest process version, matched on the resource itself or on any group it is a member
        /// of. Only the first matching row's permission is used.
        /// </summary>
        private void InternalCheckJobViewAccessForResource(string jobId, string resourceId, string processId, bool isDebugMode = false)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            try
            {
                // The whole check is skipped for one fixed resource id, when
                // ServerSettings.JobAccess is off, or in debug mode.
                if (resourceId != "7DF43CCDF24611D2804B00104B71BD10" && ServerSettings.JobAccess && !isDebugMode)
                {
                    // This starts as Revoke so that any path that never reads a token row counts
                    // as denied.
                    PermissionType permissionType = PermissionType.Revoke;
                    DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.BASE);
                    string sql = string.Empty;

                    string withNoLock = " WITH (NOLOCK) ";
                    // Without a process id, the job's PROCESS_ID is taken from JOB through a join.
                    // With one, ACCESS_TOKEN is queried by OWNER_ID directly. Both forms embed the
                    // ids as literals through db.FormatGuid.
                    if (string.IsNullOrEmpty(processId))
                  {
                        sql = string.Format(CultureInfo.InvariantCulture, @"SELECT  PERMISSION_TYPE FROM JOB {0} JOIN ACCESS_TOKEN {0}  ON JOB.PROCESS_ID=ACCESS_TOKEN.OWNER_ID  WHERE JOB.JOB_ID = {1} AND ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=JOB.PROCESS_ID) AND ACCESS_TOKEN.ACCESS_TYPE = {2} AND (ACCESS_TOKEN.RESOURCE_ID= {3} OR ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {3}))", withNoLock, db.FormatGuid(jobId), (short)(AccessType.ViewProcess), db.FormatGuid(resourceId));
                    }
                    else
                    {
                        sql = string.Format(CultureInfo.InvariantCulture, @"SELECT PERMISSION_TYPE FROM ACCESS_TOKEN {0} WHERE ACCESS_TYPE = {1} AND OWNER_ID = {2} AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID={2}) AND (RESOURCE_ID = {3} OR RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {3}))", withNoLock, (short)AccessType.ViewProcess, db.FormatGuid(processId), db.FormatGuid(resourceId));
                    }
                    DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);

                    bool accFound = false;
                    using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                    {
                        if (reader.Read())
                        {
                            accFound = true;
                            permissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }

                    // When no token is found, the code checks whether the job exists in the live
                    // JOB table. If it does, accFound becomes true while permissionType is still
                    // Revoke, so a live job without a matching token is denied below.
                    if (!accFound)
                    {
                        // See if the job is live.
                        db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.BASE); // Get Job data from live database.

                        sql = @"SELECT JOB_ID FROM JOB WHERE JOB_ID = @jobId ";
                        dbCommand = db.GetSqlStringCommand(sql);

                        db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                        {
                            if (reader.Read())
                            {
                                accFound = true;
                            }
                        }
                    }

                    // Example: a token row whose PERMISSION_TYPE maps to Revoke, and a live job
                    // with no token row, both end here with GeneralErrorWhileAccessingJob.
                    if (accFound && permissionType == PermissionType.Revoke)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.GeneralErrorWhileAccessingJob, null);
                    }
                    
                    // With neither a token nor a live job, the job is looked for in the archive.
                    // Its FINISHED_JOB row supplies the process id used to look up the token
                    // again.
                    if (!accFound)
                    {
                        string processIdForArchieve = string.Empty;

                        // get job from archieve database
                        db = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.BASE); // Get Job data from archive database.
                        
                        sql = string.Format(CultureInfo.InvariantCulture,"SELECT  PROCESS_ID FROM FINISHED_JOB {0} WHERE JOB_ID = {1} ", withNoLock, db.FormatGuid(jobId));
                        dbCommand = db.GetSqlStringCommand(sql);
                        // we need process id so ignoring db query param
                        using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                        {
                            if (reader.Read())
                            {
                                processIdForArchieve = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            }
                            else
                            {
                                // A job found in neither database is reported as
                                // JobParameterSearchJobNotFound.
                                throw ExceptionHandler.CreateUserException(ErrorCode.JobParameterSearchJobNotFound, null);
                            }
                        }

                        // A blank archived process id skips the token check, and the method
                        // returns without throwing.
                        if( !string.IsNullOrWhiteSpace(processIdForArchieve))
                        {
                            sql = @"SELECT PERMISSION_TYPE FROM ACCESS_TOKEN  WITH (NOLOCK) 						  
                                        WHERE ACCESS_TYPE = @accessType
                                        AND OWNER_ID = @processId
                                        AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @processId)
                                        AND (RESOURCE_ID = @resourceId OR RESOURCE_ID 
                                        IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @resourceId))";
                            
                            // The token tables are queried on the main database even for archived
                            // jobs; only FINISHED_JOB is read from the archive.
                            db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.BASE);
                            dbCommand = db.GetSqlStringCommand(sql);
                            db.AddInParameter(dbCommand, "@accessType", DbType.Int16, (short)AccessType.ViewProcess);
                            db.AddInParameter(dbCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdForArchieve));
                            db.AddInParameter(dbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                            
                            using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                            {
                                if (reader.Read())
                                {
                                    permissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.CurrentCulture);
                                }
                            }

                            // If no token row matched, permissionType is still Revoke and access
                            // is denied, so an archived job needs an explicit token to be viewed.
                            if (permissionType == PermissionType.Revoke)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.GeneralErrorWhileAccessingJob, null);
                            }
                        }
                    }                    

                   
                }
            }
            catch (DbException dbe)
            {
                // Database failures are rethrown as a system exception with the generic data
                // services code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataServicesGenericExceptionID, dbe);
            }
        }

     
        /// <summary>
        /// Method to get the roles associated with a Job
        /// </summary>
        /// <param name="jobId">Id of the job</param>
        /// <param name="useRoleName">Flag to indicate if the roleName must be considered for filtering</param>
        /// <param name="roleName">Role for which the details are required (apt only when flag is true)</param>
        /// <returns>RoleCollection containing the roles associated with the job or for a given role</returns>
        private RoleCollection InternalGetLiveJobRoles(string jobId, bool useRoleName, string roleName, string processId)
        {
            // Returns the roles from processCommonRepository.GetRolesForMap for the process,
            // followed by the job's own dynamic roles from JOB_ROLES, each carrying its member
            // resources.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            RoleCollection roleColl = new RoleCollection();
            try
            {
                string sql = string.Empty;

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.BASE);
                DatabaseCommand dbCommand = null;

                // These roles come first in the returned collection. The role name flag and name
                // are passed through, so this source gets the same name filter as the JOB_ROLES
                // query.
                RoleCollection roles = processCommonRepository.GetRolesForMap(processId, 0, useRoleName, roleName);
                roleColl.AddRange(roles);

                // Both queries read only rows whose ROLE_TYPE equals DynamicRole. The unfiltered
                // form adds DISTINCT to collapse repeated role rows for the job.
                if (useRoleName)
                {
                    sql = string.Format(CultureInfo.InvariantCulture, "SELECT STATIC_ROLE_ID,DYNAMIC_ROLE_ID,JOB_ROLES.ROLE_NAME FROM JOB_ROLES WHERE JOB_ID = @JobId AND ROLE_NAME =  @RoleName AND ROLE_TYPE =  @RoleType");
                }
                else
                {
                    sql = string.Format(CultureInfo.InvariantCulture, "SELECT DISTINCT STATIC_ROLE_ID,DYNAMIC_ROLE_ID,ROLE_NAME FROM JOB_ROLES WHERE JOB_ID = @JobId AND ROLE_TYPE = @RoleType");
                }
              
                db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.BASE);
                dbCommand = db.GetSqlStringCommand(sql);

                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                db.AddInParameter(dbCommand, "@RoleType", DbType.Int16, (short)RoleType.DynamicRole);

                if (useRoleName)
                {
                    db.AddInParameter(dbCommand, "@RoleName", DbType.String, roleName);
                }

                RoleCollection collRole = new RoleCollection();
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        Role role = new Role();
                        role.Identity = new RoleIdentity();
                        role.RoleType = RoleType.DynamicRole;
                        // STATIC_ROLE_ID becomes the role's identity id, while DYNAMIC_ROLE_ID is
                        // kept separately as the group whose members are loaded below.
                        role.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        role.DynamicRoleId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        // Names are trimmed, so a padded "Approver   " becomes "Approver", and the
                        // display name reuses the same text.
                        role.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        role.Identity.DisplayName = role.Identity.Name;

                        collRole.Add(role);
                    }
                }

                // Runs one GROUP_MEMBERS query per dynamic role. Members are left-joined to
                // AW_RESOURCE, so a member without a resource row still appears.
                foreach (Role dynamicRole in collRole)
                {
                    sql = "SELECT MEMBER_RESOURCE_ID,AW_RESOURCE.RESOURCE_NAME,AW_RESOURCE.RESOURCE_TYPE FROM GROUP_MEMBERS  LEFT OUTER JOIN AW_RESOURCE ON GROUP_MEMBERS.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID WHERE GROUP_RESOURCE_ID  = @DynamicRoleId";

                    db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.BASE);
                    dbCommand = db.GetSqlStringCommand(sql);
                    db.AddInParameter(dbCommand, "@DynamicRoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(dynamicRole.DynamicRoleId));

                    ResourceIdentityCollection roleCollection = new ResourceIdentityCollection();
                    using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                    {
                        while (reader.Read())
                        {
                            ResourceIdentity resourceData = new ResourceIdentity();
                            resourceData.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            resourceData.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                            // A NULL or blank name is replaced by the localized EmptyRoleResource
                            // text. A NULL can come from an unmatched left join, which
                            // Convert.ToString turns into an empty string.
                            if (string.IsNullOrEmpty(resourceData.Name)) // Empty role resource.
                            {
                                resourceData.Name = Strings.GetString(StringName.EmptyRoleResource);
                            }

                            // ResourceType is set only when the joined resource row supplied one.
                            if (!reader.IsDBNull(2))
                            {
                                resourceData.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            }

                            roleCollection.Add(resourceData);
                        }
                    }

                    dynamicRole.AssociatedResources = roleCollection;
                }

                // The job's dynamic roles are appended after the map roles, and duplicates between
                // the two sources are not removed.
                roleColl.AddRange(collRole);
                return roleColl;
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataServicesGenericExceptionID, dbe);
            }
        }

        /// <summary>
        /// Method to get all the events associated for a given job.
        /// </summary>
        /// <param name="jobId">Id of the Job</param>
        /// <returns>Returns the Collection consisting of events</returns>
        private JobEventCollection GetEventsForJob(string jobId, short scope)
        {
            // Counts the JOB_EVENT rows for each distinct EVENT value of the job in the live
            // database, and tags every entry with the caller's scope.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            JobEventCollection jobEventColl = new JobEventCollection();
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.BASE);
                string sql = @"SELECT EVENT,COUNT(*) FROM JOB_EVENT WHERE JOB_ID = @JobId GROUP BY EVENT";

                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // A group whose EVENT is NULL is skipped.
                        if (!reader.IsDBNull(0))
                        {
                            JobEvent jobEvent = new JobEvent();
                            // Event names are trimmed and upper-cased, so " started " becomes
                            // "STARTED". Grouping already happened in SQL, so values that differ
                            // only in case or padding can give separate entries with the same
                            // name, depending on the database collation.
                            jobEvent.Event = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim().ToUpperInvariant();
                            // COUNT(*) is read as a 64-bit count.
                            jobEvent.EventCount = Convert.ToInt64(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            jobEvent.Scope = scope;
                            jobEventColl.Add(jobEvent);
                        }

                    }
                }

                return jobEventColl;
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataServicesGenericExceptionID, dbe);
            }
        }
    }
}
