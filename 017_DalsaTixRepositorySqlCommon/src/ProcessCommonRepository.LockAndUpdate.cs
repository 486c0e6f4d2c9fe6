/*
 * Writes changes for processes and skins to the main SQL Server database: expected cost, budget,
 * reporting thresholds, skin assembly, skin and process locks, quality counters and process notes.
 * Each method except UpdateActivityResourceInfo creates its own DatabaseAccessor from
 * MainDBConnectionString, and string ids are converted to binary before they are bound as
 * parameters. Every method catches DbException and rethrows it as a DatabaseConnectionProblem
 * system exception. Most updates check the affected row count and turn zero rows into a specific
 * error, while the skin-assembly and counter methods take zero rows as the signal to insert a new
 * row. Lock and unlock statements touch only the highest version row of a skin or process.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Resources;
using System.Data.Common;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Integration.Model;
using System;
using DalsaTix.Integration.Common;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Summary description for ProcessCommonRepository.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling",
        Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {

        #region IProcessRepository Members

        /// <summary>
        /// update the expected cost for given process
        /// </summary>
        public void UpdateExpectedCostForProcess(ProcessIdentity processIdentity, double expectedCost)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("expectedCost", expectedCost);
            // Only the id string must be present; a version of 0 is accepted and filled in below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                // A version of 0 means the caller named none. The latest published version is
                // looked up and written back into processIdentity, so the caller's object carries
                // that version after the call, even if the update that follows then fails.
                if (processIdentity.Version == 0)
                { 
                    ProcessVersion version = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                    processIdentity.Version  = version.LatestVersion;
                }

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Only the row with this exact process id and version changes; other versions of
                // the same process keep their expected cost.
                string sql = @"UPDATE BUSINESS_PROCESS SET EXPECTED_COST = @ExpectedCost
                                            WHERE PROCESS_ID = @ProcessId
                                            AND VERSION = @Version";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                // Process ids are stored as binary, so the string id is converted before it is
                // bound.
                accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);
                accessor.AddInParameter(command, "@ExpectedCost", DbType.Decimal, expectedCost);

                // Zero affected rows means no row has this id and version, for example a version
                // number that was never saved. This is raised as RequiredRecordsNotFound instead
                // of passing silently.
                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RequiredRecordsNotFound, null);
                }
            }
            catch (DbException sqlException)
            {
                // Any database error, not only a lost connection, is reported under
                // DatabaseConnectionProblem, with the original exception passed to the handler.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }        

        /// <summary>
        /// update the budget for given process
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <param name="budget">budget object for process</param>
        public void UpdateBudgetForProcess(ProcessIdentity processIdentity, Budget budget)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("budget", budget);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                // Same zero-version rule as UpdateExpectedCostForProcess: the latest published
                // version is looked up and stored back into processIdentity before the update.
                if (processIdentity.Version == 0)
                {
                    ProcessVersion version = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                    processIdentity.Version = version.LatestVersion;
                }

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // BUDGET and DYNAMIC_BUDGET are always written together, so the column not in use
                // for this budget is cleared in the same statement.
                string sql = @"UPDATE BUSINESS_PROCESS SET DYNAMIC_BUDGET = @BudgetDynamicVar
                                            ,BUDGET = @Budget
                                    WHERE PROCESS_ID = @ProcessId
                                    AND VERSION = @Version";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(command, "@Version", DbType.Decimal, processIdentity.Version);

                // A budget is either a fixed amount or a dynamic variable referenced by its
                // display name. For example, a budget whose DynamicVariable is set stores that
                // DisplayName, writes null to BUDGET and ignores budget.Value. Switching a process
                // from one kind to the other therefore removes the old setting.
                if (budget.DynamicVariable == null)
                {
                    accessor.AddInParameter(command, "@Budget", DbType.Decimal, budget.Value);
                    accessor.AddInParameter(command, "@BudgetDynamicVar", DbType.String, null);
                }
                else
                {
                    accessor.AddInParameter(command, "@Budget", DbType.Decimal, null);
                    accessor.AddInParameter(command, "@BudgetDynamicVar", DbType.String, budget.DynamicVariable.DisplayName);
                }

                // As with the expected cost, zero rows for this id and version becomes
                // RequiredRecordsNotFound.
                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RequiredRecordsNotFound, null);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Update the assemblyId for given skin 
        /// </summary>
        /// <param name="skin">skin object</param>
        public void UpdateSkinAssembly(Skin skin)
        {
            ArgumentValidator.ValidateForNotNull("skin", skin);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The assembly row is located by the skin's ProcessId, not by its SkinId.
                string sql = @"UPDATE PROCESS_SKIN_ASSEMBLY SET RULES_ASSEMBLY_ID=@assembly where PROCESS_ID=@ProcessID";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.ProcessId));
                accessor.AddInParameter(command, "@assembly", DbType.String, skin.AssemblyId);

                // This is update-then-insert. When no row exists yet for the process, a new
                // command is built for the INSERT, and both parameters are bound again on it
                // because they belong to the first command.
                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    sql = @"INSERT INTO PROCESS_SKIN_ASSEMBLY(PROCESS_ID, RULES_ASSEMBLY_ID) VALUES(@ProcessID, @assembly)";
                    command = accessor.GetSqlStringCommand(sql);
                    accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.ProcessId));
                    accessor.AddInParameter(command, "@assembly", DbType.String, skin.AssemblyId);
                    // The insert's affected count is not checked; a failure still surfaces through
                    // the DbException handler below.
                    accessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Unlock the skin eventhough it is locked by another user
        /// </summary>
        /// <param name="skin">skin object</param>
        public void UnlockSkinForce(Skin skin)
        {
            ArgumentValidator.ValidateForNotNull("skin", skin);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // This clears the lock on the newest version of the skin, whichever resource holds
                // it, and leaves older versions as they are. Because LOCKED_BY is not tested, a
                // row that is already unlocked still counts as updated. Zero rows therefore comes
                // back only when no row has this skin id, and that case is reported as
                // ObjectNotLocked.
                string sql = @"UPDATE PROCESS_SKIN SET LOCKED_BY = NULL 
							WHERE SKIN_ID = @SkinId AND VERSION = 
							(SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId)";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.SkinId));

                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ObjectNotLocked, null);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Unlock a given skin after make sure that it is locked by given resource
        /// </summary>
        /// <param name="resourceId">resource id</param>
        /// <param name="skin">skin object</param>
        public void UnlockSkin(string resourceId, Skin skin)
        {            
            ArgumentValidator.ValidateForNotNull("skin", skin);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // This matches the forced unlock but adds LOCKED_BY = @ResourceID, so a resource
                // can release only its own lock. Zero rows covers three cases: the skin does not
                // exist, its newest version is not locked, or another resource holds it. All three
                // are reported as ObjectNotLockedByResource.
                string sql = @"UPDATE PROCESS_SKIN SET LOCKED_BY = NULL   
							WHERE SKIN_ID = @SkinId AND VERSION = 
							(SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId)  
							AND LOCKED_BY = @ResourceID";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.SkinId));
                accessor.AddInParameter(command, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ObjectNotLockedByResource, null);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Unlock the process eventhough it is locked by another user
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        public void UnlockProcessForce(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // This works on BUSINESS_PROCESS the way the forced skin unlock works on
                // PROCESS_SKIN. Only the newest version row of the process is cleared, whoever
                // holds it, and processIdentity.Version is not used. Zero rows means no row has
                // this process id, which is reported as ProcessNotLocked.
                string sql = @"UPDATE BUSINESS_PROCESS SET LOCKED_BY = NULL 
							WHERE PROCESS_ID = @ProcessID AND VERSION = 
							(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessID)";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessNotLocked, null);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Lock the given skin
        /// </summary>
        /// <param name="resourceId">resource id</param>
        /// <param name="skin">skin object</param>
        public void LockSkin(string resourceId, Skin skin)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("skin", skin);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The check and the write happen in one UPDATE rather than a separate read and
                // then write. The newest version of the skin gets the resource id only while
                // LOCKED_BY is null. Because of that, a resource that already holds the lock also
                // gets zero rows if it calls again.
                string sql = @"UPDATE PROCESS_SKIN SET LOCKED_BY = @ResourceId WHERE 
							SKIN_ID = @SkinId AND VERSION = 
							(SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId)  
							AND LOCKED_BY IS NULL";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                accessor.AddInParameter(command, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.SkinId));

                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    // Zero rows means the skin is already locked by anyone, or has no row. Unlike
                    // the unlock failures, this is raised as a user exception.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotLockObject, null);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// update activity resource information
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <param name="nodeId">activity node id</param>
        /// <param name="usableResources">activity's usable resources</param>
        /// <param name="dynamicResources">activity's dynamic resources</param>
        /// <param name="overwriteUsableResources">flag indicates for overwriting usable resources</param>
        /// <param name="useSameAsPrevious">flag indicates 'Same As' is checked</param>
        /// <param name="sameAsPreviousType">same as previous activity type</param>
        /// <param name="specificActivityResourceType">specific activity resource type</param>
        /// <param name="specificActivityNodeId">specific activity node id which is selected</param>
        /// <param name="activityType">activity type</param>
        /// <param name="automatic">automatic</param>
        public void UpdateActivityResourceInfo(ProcessIdentity processIdentity, short nodeId, 
            ActivityResourceCollection usableResources, ActivityResourceCollection dynamicResources, bool overwriteUsableResources,
            bool useSameAsPrevious, SameAsResourceType sameAsPreviousType, SpecificActivityResourceType specificActivityResourceType,
            short specificActivityNodeId ,ActivityType activityType, short automatic)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("usableResources", usableResources);
            ArgumentValidator.ValidateForNotNull("dynamicResources", dynamicResources);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                StringCollection previousNodeIds = null;

                // Together with the next check, this sets the rule. With same-as-previous on, both
                // collections must be non-empty; with it off, at least one must be. For example, 2
                // usable and 0 dynamic resources pass when useSameAsPrevious is false but are
                // rejected when it is true.
                if ((useSameAsPrevious && usableResources.Count == 0) ||
                    (useSameAsPrevious && dynamicResources.Count == 0))
                {
                    // usable resources cannot by empty as we want to update the usable resource using same as previous
                    throw ExceptionHandler.CreateUserException(ErrorCode.UsableResourcesCannotBeEmpty, null);
                }

                if (usableResources.Count == 0 && dynamicResources.Count == 0 && !useSameAsPrevious)
                {
                    // usable resources can not be empty as we are trying to update with same as process usable resources
                    throw ExceptionHandler.CreateUserException(ErrorCode.UsableResourcesCannotBeEmpty, null);
                }

                // Previous node ids are gathered only for the SpecificTask kind of same-as; for
                // every other kind previousNodeIds stays null.
                if (useSameAsPrevious && sameAsPreviousType == SameAsResourceType.SpecificTask)
                {
                    // get all previous activity nodeIds
                    GetNodeType(processIdentity, nodeId, ref previousNodeIds, false, null);
                } 

                // Verify if someone already have changed the activity type. If that is the case, don't update resource information 
                ActivityType verifyActivityType = ActivityType.None;
                short verifyAutomatic = 0;
                IActivityRepository repository = RepositoryFactory.CreateActivityRepository();
                // The stored activity type and automatic value for this node are read back and
                // compared with what the caller sent. A mismatch in either one stops the save. For
                // example, the same type with automatic 1 against a stored 0 is refused just as a
                // different type is.
                repository.GetDesignTimeActivityDetails(processIdentity, nodeId, out verifyActivityType, out verifyAutomatic);
                if (verifyActivityType != activityType || automatic != verifyAutomatic)
                {
                    // Activity type is already changed. Can't proceed the execution
                    throw ExceptionHandler.CreateUserException(ErrorCode.UsableResourcesCannotBeEmpty, null);
                }
                else
                {
                    // The activity repository performs the actual write, and every resource
                    // argument is passed through unchanged; the same-as kind and the specific node
                    // id are stored as given.
                    repository.SaveResourceInformation(processIdentity, nodeId,
                        usableResources, dynamicResources, overwriteUsableResources,
                        useSameAsPrevious, sameAsPreviousType, specificActivityResourceType, specificActivityNodeId);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// updates the process reporting status thresold information
        /// </summary>
        public void UpdateRagForProcess(string processId, double version, RagStatus ragStatus)
        {
            // Only ragStatus is validated. processId and version are used as given, and version
            // must match exactly: there is no zero-version lookup as in the cost and budget
            // updates.
            ArgumentValidator.ValidateForNotNull("ragStatus", ragStatus);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // All four threshold columns are overwritten together, each holding the duration
                // converted to seconds by Duration.ConvertIntoSeconds.
                string sql = @"UPDATE BUSINESS_PROCESS SET SLA_STATUS2_THRES_IN_SECS = @SLA_STATUS2_THRES_IN_SECS 
                                                                ,SLA_STATUS3_THRES_IN_SECS = @SLA_STATUS3_THRES_IN_SECS
                                                                ,SLA_STATUS4_THRES_IN_SECS = @SLA_STATUS4_THRES_IN_SECS 
                                                                ,SLA_STATUS5_THRES_IN_SECS = @SLA_STATUS5_THRES_IN_SECS 
                               WHERE PROCESS_ID = @PROCESS_ID AND VERSION = @VERSION ";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);

                accessor.AddInParameter(command, "@SLA_STATUS2_THRES_IN_SECS", DbType.Int32, Duration.ConvertIntoSeconds(ragStatus.SlaStatus2Threshold, true));
                accessor.AddInParameter(command, "@SLA_STATUS3_THRES_IN_SECS", DbType.Int32, Duration.ConvertIntoSeconds(ragStatus.SlaStatus3Threshold, true));
                accessor.AddInParameter(command, "@SLA_STATUS4_THRES_IN_SECS", DbType.Int32, Duration.ConvertIntoSeconds(ragStatus.SlaStatus4Threshold, true));
                accessor.AddInParameter(command, "@SLA_STATUS5_THRES_IN_SECS", DbType.Int32, Duration.ConvertIntoSeconds(ragStatus.SlaStatus5Threshold, true));
                accessor.AddInParameter(command, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

                accessor.AddInParameter(command, "@VERSION", DbType.Decimal, version);

                // Fewer than one affected row means no row has this process id and version. It is
                // reported as the user error CannotUpdateRagStatusForUser.
                if (accessor.ExecuteNonQuery(command) < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotUpdateRagStatusForUser, null);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        #region IProcessRepository for Process Quality

        /// <summary>
        /// Increments the process assessed number
        /// </summary>
        public void IncrementProcessSamplingAssessedCount(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The existing sampling row is incremented first, with true selecting the assessed
                // counter; the selected-count method passes false. A return of 0 means no row
                // exists yet for the process, so one is added instead.
                int recordCount = InternalIncrementProcessSamplingCount(processIdentity, accessor, true);

                if (recordCount == 0)
                {
                    InternalAddProcessSamplingCount(processIdentity, accessor, true);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Increments the process checking count
        /// </summary>
        public void IncrementProcessCheckingAssessedCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Checking counts are kept per process and resource pair, so both identities go to
                // the helpers; true selects the assessed counter. The same accessor is handed to
                // both the increment helper and the add helper.
                int recordCount = this.InternalIncrementProcessCheckingCount(processIdentity, resourceIdentity, accessor, true);

                if (recordCount == 0)
                {
                    InternalAddProcessCheckingCount(processIdentity, resourceIdentity, accessor, true);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Increments the process selected number
        /// </summary>
        public void IncrementProcessSamplingSelectedCount(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Same update-or-add sequence as the assessed count, but with false, which the
                // selected-count methods use for the selected counter.
                int recordCount = this.InternalIncrementProcessSamplingCount(processIdentity, accessor, false);
                if (recordCount == 0)
                {
                    this.InternalAddProcessSamplingCount(processIdentity, accessor, false);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Increments the process selected count
        /// </summary>
        public void IncrementProcessCheckingSelectedCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Same update-or-add sequence for the process and resource pair, with false as in
                // the other selected-count method.
                int recordCount = this.InternalIncrementProcessCheckingCount(processIdentity, resourceIdentity, accessor, false);

                if (recordCount == 0)
                {
                    this.InternalAddProcessCheckingCount(processIdentity, resourceIdentity, accessor, false);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        /// <summary>
        /// Resets the assessed and checking counts to zero
        /// </summary>
        public void ResetQualityCounts()
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // There is no WHERE clause, so all four quality columns are set to 0 on every JOB
                // row.
                string sql = @"UPDATE JOB SET ASSESSED_FOR_SAMPLING=0,ASSESSED_FOR_CHECKING = 0,SELECTED_FOR_SAMPLING = 0,SELECTED_FOR_CHECKING = 0";
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.ExecuteNonQuery(command);
                
                // Checking rows are removed entirely rather than set to 0, while sampling rows
                // below are kept and only zeroed.
                sql = @"DELETE FROM PROCESS_CHECKING";
                command = accessor.GetSqlStringCommand(sql);
                accessor.ExecuteNonQuery(command);
                
                // Every PROCESS_SAMPLING row stays in place, with both its selected and assessed
                // numbers returned to 0.
                sql = @"UPDATE PROCESS_SAMPLING SET NUMBER_SELECTED = 0,NUMBER_ASSESSED = 0";
                command = accessor.GetSqlStringCommand(sql);
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }

        }

        #endregion

        #region IProcessRepository for process note

        /// <summary>
        /// update process notes
        /// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="processNote">Process note</param>
        public void UpdateProcessNote(ProcessIdentity processIdentity, ProcessNote processNote)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("notes", processNote);

            try
            {
                // Note text is always required. The actioned text is required only when the note
                // is marked as actioned.
                if (string.IsNullOrEmpty(processNote.Notes))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotesCouldNotBeEmpty, null);
                }

                // Actioned holds a short value. It counts as actioned only when it equals the
                // numeric value of ActionedType.Yes; any other value is treated as not actioned.
                if (processNote.Actioned == Convert.ToInt16(ActionedType.Yes, CultureInfo.InvariantCulture) && string.IsNullOrEmpty(processNote.ActionedText))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ActionedTextCouldNotBeEmpty, null);
                }

                // The note is matched by both its own unique id and the process id, so a note id
                // paired with a different process updates nothing.
                string sql = @"UPDATE BUSINESS_PROCESS_NOTE SET PROCESS_NOTE = @Notes, ACTIONED = @Actioned, ACTIONED_BY = @ActionedBy, ACTIONED_DATE = @ActionedDate, ACTIONED_TEXT = @ActionedText
                               WHERE PROCESS_ID = @ProcessId AND UNIQUE_ID = @UniqueId";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(processNote.Identity.Id));
                accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(command, "@Notes", DbType.String, processNote.Notes);
                accessor.AddInParameter(command, "@Actioned", DbType.Int16, processNote.Actioned);
                // When the note is actioned, the resource, text and date are written.
                // ActionedByResource has to be set in that case, because its Id is read here.
                if (processNote.Actioned == Convert.ToInt16(ActionedType.Yes, CultureInfo.InvariantCulture))
                {
                    accessor.AddInParameter(command, "@ActionedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(processNote.ActionedByResource.Id));
                    accessor.AddInParameter(command, "@ActionedText", DbType.String, processNote.ActionedText);
                    // An unset ActionedDate is null or default(DateTime), year 0001, which is earlier
                    // than the SQL datetime minimum of 1753-01-01. In that case the server's local
                    // current time is written instead.
                    if (processNote.ActionedDate.GetValueOrDefault() == default(DateTime))
                    {
                        accessor.AddInParameter(command, "@ActionedDate", DbType.DateTime, DateTime.Now);
                    }
                    else
                    {
                        accessor.AddInParameter(command, "@ActionedDate", DbType.DateTime, processNote.ActionedDate);
                    }
                }
                else
                {
                    // When the note is not actioned, all three actioned columns are cleared with
                    // DBNull, so un-actioning a note also removes who actioned it, when and why.
                    accessor.AddInParameter(command, "@ActionedBy", DbType.Binary, DBNull.Value);
                    accessor.AddInParameter(command, "@ActionedDate", DbType.DateTime, DBNull.Value);
                    accessor.AddInParameter(command, "@ActionedText", DbType.String, DBNull.Value);
                }

                // The affected row count is not checked here, so a note that matches no row ends
                // the call without an error, unlike most updates above.
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionProblem, sqlException);
            }
        }

        #endregion IProcessRepository for process note

        #endregion

    }
}
