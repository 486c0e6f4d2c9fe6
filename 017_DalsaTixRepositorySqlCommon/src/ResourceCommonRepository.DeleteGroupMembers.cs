/*
 * Deletes resources and their group memberships from the SQL Server store, and runs the read-only
 * checks that can block a resource's deletion. Each method opens its own DatabaseAccessor on
 * MainDBConnectionString and builds a text command. String ids are turned into byte arrays with
 * BinaryConverter and bound as Binary parameters, and ids read back go through
 * ConvertByteToString. Group links live in two tables, GROUP_MEMBERS_DESIGN for design time and
 * GROUP_MEMBERS for runtime, and the membership deletes clear both. The Check methods throw a user
 * exception on the first condition that blocks deletion, and otherwise return without doing
 * anything.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region "Interface implemenation"
        public void DeleteResourcesInCategory(string categoryId)
        {
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // AW_RESOURCE is deleted last because each earlier statement finds its targets
                // with a subquery on AW_RESOURCE.CATEGORY_ID. If those rows went first, the later
                // subqueries would match nothing and the dependent rows would stay. Group rows are
                // cleared on both sides: where a category resource is the member, and where it is
                // the group or the source. Supervisor links from resources in other categories are
                // set to NULL rather than deleted.
                string deleteResourcesInCategoryStr = @"DELETE FROM AW_LOGGEDON_USER WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM NT_RESOURCE WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM ACCESS_CONTROL_ENTRY WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM GROUP_MEMBERS_DESIGN WHERE MEMBER_RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId) OR 
                        GROUP_RESOURCE_ID IN (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM GROUP_MEMBERS_DESIGN where SOURCE_RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId) OR  
                        GROUP_RESOURCE_ID IN (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        UPDATE AW_RESOURCE SET SUPERVISOR_ID = NULL WHERE SUPERVISOR_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM RESOURCE_PERFORMANCE_DETAILS WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM RES_PROCESS_SKILL_LEVEL WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM MANUAL_ALLOC_EXCL_RES WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM ACCESS_TOKEN WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM ACTIVITY_RESOURCE WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)
                        DELETE FROM AW_RESOURCE WHERE RESOURCE_ID IN 
                        (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE CATEGORY_ID = @categoryId)";
                DatabaseCommand command = db.GetSqlStringCommand(deleteResourcesInCategoryStr);
                // The single parameter serves every occurrence of @categoryId in the batch.
                db.AddInParameter(command, "@categoryId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(categoryId));
                db.ExecuteNonQuery(command);
            }
            catch (DbException dbEx)
            {
                // Of the methods here, only this one catches DbException; it rethrows it wrapped
                // as a RepositoryFailure system exception. Other database errors, and every error
                // in the other methods, pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryFailure, dbEx);
            }
        }

        /// <summary>
        /// Removes one resource from every group it belongs to, first from the design table and
        /// then from the runtime table. Nothing is validated first, and an id that matches no rows
        /// simply deletes nothing.
        /// </summary>
        public void DeleteGroupMembers(string memberResourceId)
        {
            String deleteQuery = "DELETE FROM GROUP_MEMBERS_DESIGN WHERE MEMBER_RESOURCE_ID = @ResourceId";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(deleteQuery);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(memberResourceId));
            db.ExecuteNonQuery(command);
            //Delete the runtime associations as well
            deleteQuery = "DELETE FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId";
            // A new command is built for the second statement, and its parameter is bound again
            // because the first command's parameter belongs to that command only.
            command = db.GetSqlStringCommand(deleteQuery);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(memberResourceId));
            db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Clears the membership of a group. allMembers picks which design rows inside the group
        /// are removed, and deleteAllReferences picks how design rows sourced from this group are
        /// removed elsewhere. The runtime rows of the group are deleted at the end in every case.
        /// </summary>
        public void DeleteGroupMembers(ref String parentGroupId, bool internalResource, bool allMembers, bool deleteAllReferences)
        {
            // An empty or null group id is rejected before anything is deleted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("parentGroupId", parentGroupId);

            string internalCondition = String.Empty;
            // When internal resources are excluded, the clause " AND INTERNAL = 0 " is appended to
            // the group-scoped deletes, so rows with a nonzero INTERNAL value survive. When they
            // are included, the clause stays empty and those rows are deleted too.
            if (!internalResource)
            {
                internalCondition = " AND INTERNAL = 0 ";
            }

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = null;
            String deleteQuery = String.Empty;
            
            // With allMembers set, every design row whose GROUP_RESOURCE_ID is the group is
            // removed, subject only to the INTERNAL filter.
            if (allMembers)
            {
                deleteQuery = "DELETE FROM GROUP_MEMBERS_DESIGN WHERE GROUP_RESOURCE_ID=@GroupId " + internalCondition ;
                command = db.GetSqlStringCommand(deleteQuery);
                db.AddInParameter(command, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
                db.ExecuteNonQuery(command);
            }
            else
            {
                // Without allMembers, rows whose SOURCE_RESOURCE_ID is the group itself are kept.
                // For example, a row for group G that came from source S (S different from G) is
                // deleted, while a row for G with source G stays. The leading space in the
                // INTERNAL clause keeps the concatenated SQL valid.
                deleteQuery = "DELETE FROM GROUP_MEMBERS_DESIGN WHERE GROUP_RESOURCE_ID=@GroupId AND SOURCE_RESOURCE_ID<>@GroupId" + internalCondition;
                command = db.GetSqlStringCommand(deleteQuery);
                db.AddInParameter(command, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
                db.ExecuteNonQuery(command);
            }

            //Delete all the indirect associations with the indicated group
            if (!deleteAllReferences)
            {
                // For each group id that GetIndirectGroupMembers yields for this group and
                // INTERNAL filter, the design rows in that group which name parentGroupId as their
                // source are deleted. This is one statement per group id, so rows sourced from
                // other groups are left alone.
                foreach (string groupId in GetIndirectGroupMembers(parentGroupId, internalCondition))
                {
                    deleteQuery = "DELETE FROM GROUP_MEMBERS_DESIGN WHERE GROUP_RESOURCE_ID=@GroupId AND SOURCE_RESOURCE_ID=@SourceId";
                    command = db.GetSqlStringCommand(deleteQuery);
                    db.AddInParameter(command, "@SourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
                    db.AddInParameter(command, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupId));
                    db.ExecuteNonQuery(command);
                }
            }
            //Delete all the direct and indirect associations with the indicated group
            else
            {
                // This branch deletes, in a single statement, every design row anywhere whose
                // source is this group, and applies no INTERNAL filter. For example, with
                // internalResource false, allMembers false and deleteAllReferences true, four
                // statements run: the design delete inside G excluding source G with INTERNAL = 0,
                // then this unfiltered source delete, then the runtime delete with INTERNAL = 0.
                deleteQuery = "DELETE FROM GROUP_MEMBERS_DESIGN WHERE SOURCE_RESOURCE_ID=@SourceId";
                command = db.GetSqlStringCommand(deleteQuery);
                db.AddInParameter(command, "@SourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
                db.ExecuteNonQuery(command);
            }

            //Delete all the runtime associations as well
            deleteQuery = "DELETE FROM GROUP_MEMBERS WHERE GROUP_RESOURCE_ID=@GroupId" + internalCondition;
            // The runtime table keys membership by GROUP_RESOURCE_ID, and the same INTERNAL filter
            // as the design deletes applies here.
            command = db.GetSqlStringCommand(deleteQuery);
            db.AddInParameter(command, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
            db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Removes the link between one member and one group, in the design table when runtime is
        /// false and in the runtime table when it is true. Both ids are bound in either case.
        /// </summary>
        public void DeleteMemberAssociations(String parentGroupId, String memberResourceId, bool runtime)
        {
            string query = string.Empty;
            if (!runtime)
            {
                // In the design table, @GroupId is compared with SOURCE_RESOURCE_ID, not
                // GROUP_RESOURCE_ID. So this deletes every design row for the member that came
                // from that group, whichever group the row sits in.
                query = "DELETE FROM GROUP_MEMBERS_DESIGN WHERE MEMBER_RESOURCE_ID = @ResourceId AND SOURCE_RESOURCE_ID=@GroupId";
            }
            else
            {
                // In the runtime table, @GroupId is compared with GROUP_RESOURCE_ID, so only the
                // member's direct row in that group goes.
                query = "DELETE FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId AND GROUP_RESOURCE_ID=@GroupId";
            }

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(memberResourceId));
            db.AddInParameter(command, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
            db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Takes a resource out of every group, in the design table and then the runtime table,
        /// matching on MEMBER_RESOURCE_ID only.
        /// </summary>
        public void DeleteWorkerResourceFromAllAssociatedGroups(ResourceIdentity resourceIdentity)
        {
            // Only the identity object is checked for null; its Id is passed to the converter
            // without an emptiness check.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            String query = String.Empty;
            query = "DELETE FROM GROUP_MEMBERS_DESIGN WHERE MEMBER_RESOURCE_ID = @ResourceId";
           
            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            db.ExecuteNonQuery(command);
            query = "DELETE FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId";
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Deletes the skill level that one resource holds for one process. It returns true when at
        /// least one row was deleted and false when none matched. For example, a count of 2 gives
        /// true and a count of 0 gives false.
        /// </summary>
        private bool InternalRemoveSkillLevelForResourceAndProcess(
            ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            // Both identities and both of their Ids must be present, otherwise ArgumentValidator
            // rejects the call before any database work.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            bool resultVal = true;

            string query = @"DELETE FROM RES_PROCESS_SKILL_LEVEL WHERE RESOURCE_ID = @ResourceId AND 
            				PROCESS_ID = @ProcessId";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            db.AddInParameter(command, "@ProcessId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(processIdentity.Id));

            // The count returned by ExecuteNonQuery is the only signal used; the method has no
            // other way to report a missing row.
            int i = db.ExecuteNonQuery(command);
            if (i == 0)
            {
                resultVal = false;
            }

            return resultVal;
        }

        /// <summary>
        /// Deletes one resource row and then its dependent rows in NT_RESOURCE,
        /// ACCESS_CONTROL_ENTRY, RESOURCE_PERFORMANCE_DETAILS, RES_PROCESS_SKILL_LEVEL,
        /// MANUAL_ALLOC_EXCL_RES, NOTE and CATEGORY_ACCESS. It also clears supervisor references
        /// that point at the resource. The group membership tables are not touched here.
        /// </summary>
        private void DeleteInternal(string resourceId)
        {
            string query = "DELETE FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));

            // The AW_RESOURCE delete runs first, so a count of 0 raises ResourceDoesNotExist
            // before any dependent table is changed.
            int i = db.ExecuteNonQuery(command);
            if (i == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ResourceDoesNotExist, null);
            }

            //Delete the NT_RESOURCE table
            query = "DELETE FROM NT_RESOURCE WHERE RESOURCE_ID = @ResourceId";
            // Each following statement gets a fresh DatabaseAccessor and command, so each executes
            // as a separate call with nothing shared between them.
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, 
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);
            //Delete the ACE table
            query = "DELETE FROM ACCESS_CONTROL_ENTRY WHERE RESOURCE_ID = @ResourceId";
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);
            //Delete the performance table table
            query = "DELETE FROM RESOURCE_PERFORMANCE_DETAILS WHERE RESOURCE_ID = @ResourceId";
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);
            //Clear supervisor references
            query = "UPDATE AW_RESOURCE SET SUPERVISOR_ID = NULL WHERE SUPERVISOR_ID = @ResourceId";
            // Other resources that named this one as supervisor keep their rows, and only their
            // SUPERVISOR_ID is set to NULL.
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);

            query = "DELETE FROM RES_PROCESS_SKILL_LEVEL WHERE RESOURCE_ID = @ResourceId";
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);

            //Delete the exclusion table
            query = "DELETE FROM MANUAL_ALLOC_EXCL_RES WHERE RESOURCE_ID = @ResourceId";
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);

            //Remove any notes for the resource
            query = "DELETE FROM NOTE WHERE OWNER_ID = @ResourceId";
            // Notes are matched through OWNER_ID, unlike the other tables here, which use
            // RESOURCE_ID.
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);

            //Remove any category access entries
            query = "DELETE FROM CATEGORY_ACCESS  WHERE RESOURCE_ID = @ResourceId";
            db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            db.ExecuteNonQuery(command);

        }

        /// <summary>
        /// Returns true only when the first row read from AW_RESOURCE with this WORKING_GROUP_ID
        /// has RESOURCE_TYPE 0. With no matching rows it returns false.
        /// </summary>
        bool IsWorkingGroup(string groupId) 
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("group Id", groupId);

            bool isWorkingGroup = false;

            string query = "SELECT RESOURCE_TYPE FROM AW_RESOURCE WHERE WORKING_GROUP_ID = @ResourceId";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary,
                BinaryConverter.ConvertStringToByte(groupId));
            using (DatabaseReader dataReader = db.ExecuteReader(command))
            {
                // Only the first row is examined. The query has no ORDER BY, so when several
                // resources share the WORKING_GROUP_ID, the database decides which row is read.
                if (dataReader.Read())
                {
                    if (Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture) == 0)
                    {
                        isWorkingGroup = true;
                    }
                }
            }

            return isWorkingGroup;
        }

        /// <summary>
        /// Sets loggedOn to true when AW_LOGGEDON_USER holds any row for the resource. It never
        /// sets it to false, so the caller's starting value stands when no row exists.
        /// </summary>
        private void IsLoggedOn(string resourceId, ref bool loggedOn)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            string query = @"SELECT SESSION_ID FROM AW_LOGGEDON_USER WHERE RESOURCE_ID = @ResourceId";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            using (DatabaseReader dataReader = db.ExecuteReader(command))
            {
                if (dataReader.Read())
                {
                    loggedOn = true;
                }
            }
        }

        /// <summary>
        /// Refuses deletion of two fixed resource ids, each with its own user error code. The check
        /// is an exact string comparison on the id as passed in.
        /// </summary>
        private void CheckNoDeleteResources(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);
            if (resourceId == "F63EDAF725A0D14C8BCC4D0931E694F6")
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantDeleteSchedulerResource, null);
            }

            if (resourceId == "7DF43CCDF24611D2804B00104B71BD15")
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantDeleteSecurityAdministrators, null);
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order and throws on the first one that fails, so the order
        /// decides which error the caller sees. The order is: activity use in maps, process
        /// ownership, assignment in live activities, owned unfinished jobs, then delegations.
        /// </summary>
        private void CheckNotInUseInMaps(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            ProcessIdentityCollection processes = GetAssociatedMaps(resourceId);
            if (processes.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantDeleteInUseActivity, null);
            }

            processes = GetProcessOwnerMaps(resourceId);
            if (processes.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantDeleteProcessOwner, null);
            }

            bool usedInLiveJobs = false;
            // The live-activity check and the owned-job check below both report
            // CantActivityInUseInJobs, so the caller cannot tell from the error code which one
            // matched.
            IsResourceUsedInLiveJobs(resourceId, ref usedInLiveJobs);
            if (usedInLiveJobs)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantActivityInUseInJobs, null);
            }

            if (IsResourceUsedInJobs(resourceId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantActivityInUseInJobs, null);
            }

            bool usedInDelegations = false;
            IsResourceUsedInDelegations(resourceId, ref usedInDelegations);
            if (usedInDelegations)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantDeleteUserDelegator, null);
            }

        }

        /// <summary>
        /// Throws CantDeleteProcessOwner when IsProcessOwnerInUse reports the resource, and does
        /// nothing otherwise.
        /// </summary>
        private void CheckNotInUseInSkins(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);
            //check if it is a process owner
            if (IsProcessOwnerInUse(resourceId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CantDeleteProcessOwner, null);
            }
        }

        /// <summary>
        /// Sets usedInDelegations to true when the resource appears on either side of any
        /// DELEGATION row, as delegator or as delegatee. Like IsLoggedOn, it never resets the flag
        /// to false.
        /// </summary>
        private void IsResourceUsedInDelegations(string resourceId, ref bool usedInDelegations)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            string query = @"SELECT DELEGATOR FROM DELEGATION 
                               WHERE DELEGATOR = @ResourceId OR DELEGATEE = @ResourceId";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            using (DatabaseReader dataReader = db.ExecuteReader(command))
            {
                if (dataReader.Read())
                {
                    usedInDelegations = true;
                }
            }
        }

        /// <summary>
        /// Returns true when the resource owns at least one job whose TYPE is not 3 and whose
        /// status is none of completed, terminated or terminating. Any other status counts as in
        /// use.
        /// </summary>
        private bool IsResourceUsedInJobs(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            bool usedInJobs = false;

            string query = @"SELECT JOB_STATUS FROM JOB where JOB_OWNER_ID = @ResourceId  
                                and (TYPE <> 3 AND JOB_STATUS <> @JobCompleted and JOB_STATUS <> @JobTerminated and JOB_STATUS <> @JobTerminating) ";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            // The LiveJobStatus values are cast to short and bound as Int16, and they are compared
            // with JOB_STATUS.
            db.AddInParameter(command, "@JobCompleted", DbType.Int16, (short)LiveJobStatus.JobCompleted);
            db.AddInParameter(command, "@JobTerminated", DbType.Int16, (short)LiveJobStatus.JobTerminated);
            db.AddInParameter(command, "@JobTerminating", DbType.Int16, (short)LiveJobStatus.JobTerminating);
            using (DatabaseReader dataReader = db.ExecuteReader(command))
            {
                if (dataReader.Read())
                {
                    usedInJobs = true;
                }
            }
            return usedInJobs;
        }

        /// <summary>
        /// Sets usedInLiveJobs to true when LIVE_ACTIVITY_RESOURCE holds any row assigned to the
        /// resource, and leaves it unchanged otherwise.
        /// </summary>
        private void IsResourceUsedInLiveJobs(string resourceId, ref bool usedInLiveJobs)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            string query = @"SELECT ASSIGNED_RESOURCE_ID  FROM LIVE_ACTIVITY_RESOURCE WHERE ASSIGNED_RESOURCE_ID = @ResourceId ";

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            using (DatabaseReader dataReader = db.ExecuteReader(command))
            {
                if (dataReader.Read())
                {
                    usedInLiveJobs = true;
                }
            }
        }

        /// <summary>
        /// Collects the distinct process ids whose ACTIVITY_RESOURCE rows reference the resource.
        /// When there are none it returns an empty collection, which CheckNotInUseInMaps treats as
        /// not in use.
        /// </summary>
        private ProcessIdentityCollection GetAssociatedMaps(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            string query = 
			   @" SELECT DISTINCT PROCESS_ID FROM ACTIVITY_RESOURCE WHERE RESOURCE_ID = @ResourceId";

            ProcessIdentityCollection processes = new ProcessIdentityCollection();
            
            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            using (DatabaseReader dataReader = db.ExecuteReader(command))
            {
                while (dataReader.Read())
                {
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    // PROCESS_ID is read as a byte array and converted back to the string form
                    // that the rest of the code passes around.
                    processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    processes.Add(processIdentity);
                }
            }

            return processes;
        }

        /// <summary>
        /// Collects the distinct process ids of BUSINESS_PROCESS rows owned by the resource, using
        /// the same read and convert steps as GetAssociatedMaps. An empty result means the resource
        /// owns no process.
        /// </summary>
        private ProcessIdentityCollection GetProcessOwnerMaps(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            string query =
               @" SELECT DISTINCT PROCESS_ID FROM BUSINESS_PROCESS WHERE PROCESS_OWNER_ID = @ResourceId";

            ProcessIdentityCollection processes = new ProcessIdentityCollection();

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand command = db.GetSqlStringCommand(query);
            db.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            using (DatabaseReader dataReader = db.ExecuteReader(command))
            {
                while (dataReader.Read())
                {
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    processes.Add(processIdentity);
                }
            }

            return processes;
        }
        #endregion
    }
    
}
