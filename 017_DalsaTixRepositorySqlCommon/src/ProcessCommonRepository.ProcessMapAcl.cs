/*
 * Reads process-map data from the main database: the thread pools that a map and its activities
 * are bound to, the combined milestone associations of a process, the resources on an access list
 * for one access type, the full header row of one process version, and the released processes tied
 * to a case definition. Each public method validates its arguments, builds a DatabaseAccessor on
 * the main connection string, runs a query and maps the rows onto model objects or onto
 * collections the caller supplies. A DbException is rewrapped as a system exception with the
 * unhandled-database error code, while user exceptions pass through unchanged. Some methods write
 * back into the identity or data object they receive, so the caller sees a resolved version or
 * reloaded fields afterwards.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using Common.Database;
    using Common.ErrorHandling;
    using Common.Utilities;
    using Common.Xml;
    using Core.Model;
    using Core.Model.CaseProcesses;
    using Core.Model.Enumerations;
    using Core.Model.Forms;
    using Core.Model.Interfaces.Repository;
    using Core.Model.Milestones;
    using Core.Model.Processes;
    using Core.Model.RetentionPolicy;
    using Core.Model.Resources;
    using Core.Model.Targets;
    using Core.Model.Variables;
    using Core.Model.VirtualFolders;

    /// <summary>
    /// ProcessRepository contains methods to insert, update, delete and get processes.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Gets the thread pools associated with map.
        /// </summary>
        /// <param name="processIdentity">The ID.</param>
        /// <param name="threadPoolCollection">The thread pool collection.</param>
        /// <param name="threadPoolNames">The thread pool names.</param>
        public void GetThreadPoolsAssociatedWithMap(ProcessIdentity processIdentity, ThreadPoolCollection threadPoolCollection, StringCollection threadPoolNames)
        {
            // Both the identity and its Id must be non-null; here the Id is only checked for null,
            // not for being empty.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);

            try
            {
                // A version of exactly zero means no version was given. The identity's Version is
                // then overwritten in place, first with the latest released version and otherwise
                // with the latest unreleased one, so the caller's object holds the resolved
                // version after the call.
                if (processIdentity.Version == 0d)
                {
                    try
                    {
                        ProcessVersion processVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Released, false);
                        processIdentity.Version = processVersion.LatestVersion;
                    }
                    catch (UserException ex)
                    {
                        // Only the "no released version" error triggers the fallback to unreleased
                        // versions; any other user exception is rethrown by the bare throw with
                        // its stack trace intact. If the unreleased lookup fails too, its
                        // exception propagates to the caller.
                        if (ex.ErrorCode == ErrorCode.ERRID_NO_RELEASED_MAP_VERSION)
                        {
                            ProcessVersion processVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Unreleased, false);
                            processIdentity.Version = processVersion.LatestVersion;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                //Initialize variables.
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                // First pass: pools referenced by the map's activities. The id and version are
                // formatted straight into the SQL text. FormatGuid renders the id as the database
                // expects, and the invariant culture makes a version such as 1.5 appear as "1.5"
                // and never as "1,5".
                string query = string.Format(
                    CultureInfo.InvariantCulture,
                    "SELECT THREADPOOL.POOLID, THREADPOOL.POOLNAME, THREADPOOL.POOLSIZE, THREADPOOL.MAXTHRESHOLD, THREADPOOL.MINTHRESHOLD, THREADPOOL.URGENCY, THREADPOOL.POOL_TYPE FROM THREADPOOL, ACTIVITY WHERE THREADPOOL.POOLID = ACTIVITY.POOLID AND ACTIVITY.PROCESS_ID = {0} AND  ACTIVITY.VERSION = {1}",
                    mainDBAccessor.FormatGuid(processIdentity.Id),
                    processIdentity.Version);

                // The helper fills the caller's collections, so both passes add to the same
                // threadPoolCollection and threadPoolNames.
                this.GetThreadpoolsForMap(query, threadPoolCollection, threadPoolNames);

                // Second pass: the pool set on the process itself in BUSINESS_PROCESS, for the
                // same id and version, added to the same collections after the activity pools.
                query = string.Format(
                    CultureInfo.InvariantCulture,
                    "SELECT THREADPOOL.POOLID, THREADPOOL.POOLNAME, THREADPOOL.POOLSIZE, THREADPOOL.MAXTHRESHOLD, THREADPOOL.MINTHRESHOLD, THREADPOOL.URGENCY, THREADPOOL.POOL_TYPE FROM THREADPOOL, BUSINESS_PROCESS WHERE THREADPOOL.POOLID = BUSINESS_PROCESS.POOLID AND BUSINESS_PROCESS.PROCESS_ID = {0} AND BUSINESS_PROCESS.VERSION = {1}",
                    mainDBAccessor.FormatGuid(processIdentity.Id),
                    processIdentity.Version);

                this.GetThreadpoolsForMap(query, threadPoolCollection, threadPoolNames);
            }
            catch (DbException dbException)
            {
                // This catch also covers a DbException raised during the version lookup above,
                // because the inner catch only handles UserException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERRUNHANDLED_DB, dbException);
            }
        }

        /// <summary>
        /// Gets the case milestone associations.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The case milestone associations.</returns>
        public MilestoneAssociationCollection GetCaseMilestoneAssociations(ProcessIdentity processIdentity)
        {
            // Only the identity is checked here; the same identity object is handed unchanged to
            // each of the six milestone helpers below.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Starts empty and is returned empty when no helper yields any rows.
            MilestoneAssociationCollection milestoneAssociationCollection = new MilestoneAssociationCollection();
            
            try
            {
                ////Milestone Expected Finish Time.
                MilestoneAssociationCollection durationEstimateList = this.GetMilestoneExpectedFinishTime(processIdentity);
                // For each source the helper is called once to test for a non-null, non-empty
                // result, and when that holds it is called again and the second result is
                // appended. The order of these blocks fixes the order of the combined collection:
                // expected finish times, relative milestones, target due dates, available
                // milestones for nodes, available milestones for decision nodes, then completed
                // milestones.
                if (durationEstimateList != null && durationEstimateList.Count > 0)
                {
                    milestoneAssociationCollection.AddRange(this.GetMilestoneExpectedFinishTime(processIdentity));
                }
               
                // Relative milestones are appended after the expected finish times.
                durationEstimateList = this.GetRelativeMilestone(processIdentity);
                if (durationEstimateList != null && durationEstimateList.Count > 0)
                {
                    milestoneAssociationCollection.AddRange(this.GetRelativeMilestone(processIdentity));
                }
                
                durationEstimateList = this.GetTargetDueDateForNodes(processIdentity);
                if (durationEstimateList != null && durationEstimateList.Count > 0)
                {
                    milestoneAssociationCollection.AddRange(this.GetTargetDueDateForNodes(processIdentity));
                }

                // Ordinary nodes and decision nodes are read by separate helpers, and both results
                // go into the one collection.
                durationEstimateList = this.GetAvailableMiletoneForNodes(processIdentity);
                if (durationEstimateList != null && durationEstimateList.Count > 0)
                {
                    milestoneAssociationCollection.AddRange(this.GetAvailableMiletoneForNodes(processIdentity));
                }
                
                durationEstimateList = this.GetAvailableMiletoneForDecisionNodes(processIdentity);
                if (durationEstimateList != null && durationEstimateList.Count > 0)
                {
                    milestoneAssociationCollection.AddRange(this.GetAvailableMiletoneForDecisionNodes(processIdentity));
                }

                durationEstimateList = this.GetCompletedMiletoneForNodes(processIdentity);
                if (durationEstimateList != null && durationEstimateList.Count > 0)
                {
                    milestoneAssociationCollection.AddRange(this.GetCompletedMiletoneForNodes(processIdentity));
                }
            }
            catch (DbException dbException)
            {
                // A DbException from any helper aborts the whole call, so entries already gathered
                // are discarded rather than returned partially.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERRUNHANDLED_DB, dbException);
            }

            return milestoneAssociationCollection;
        }

        /// <summary>
        /// Gets the acl for given process map.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <returns>The resources in the access list.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public ResourceIdentityCollection GetAclForProcessMapUsingAccessType(ProcessIdentity processIdentity, AccessType accessType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The Id must be non-empty because it is converted to bytes for the binary OWNER_ID
            // parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            ResourceIdentityCollection aclResource = new ResourceIdentityCollection();
            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                // The query is parameterised: OWNER_ID holds the process id in binary form, and
                // VERSION and ACCESS_TYPE narrow the rows to one version and one kind of access.
                string query = @"SELECT RESOURCE_ID, SERVER_ID FROM ACCESS_TOKEN WHERE OWNER_ID = @ProcessId AND VERSION = @Version AND ACCESS_TYPE = @AccessType";

                DatabaseCommand dbCommand = mainDBAccessor.GetSqlStringCommand(query);
                // ConvertStringToByte turns the string id into the stored bytes, and
                // ConvertByteToString turns them back when rows are read, so ids go out and come
                // back in the same string form.
                mainDBAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                mainDBAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The enum is sent as a 16-bit integer, so its numeric value has to match the
                // ACCESS_TYPE codes stored in the table.
                mainDBAccessor.AddInParameter(dbCommand, "@AccessType", DbType.Int16, accessType);
                using (DatabaseReader dataReader = mainDBAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Each row yields a new ResourceIdentity with only its Id set from column
                        // 0; when no row matches, the result is an empty collection and no error
                        // is raised.
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        aclResource.Add(resourceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERRUNHANDLED_DB, dbException);
            }

            return aclResource;
        }

        /// <summary>
        /// Gets the process details.
        /// </summary>
        /// <param name="processData">The process data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is OK")]
        public void GetProcessDetails(ProcessData processData)
        {
            ArgumentValidator.ValidateForNotNull("processData", processData);
            ArgumentValidator.ValidateForNotNull("processIdentity", processData.Identity);
            // The Id must be non-empty because it is converted to bytes for the binary PROCESS_ID
            // parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processData.Identity.Id);

            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                // The position of each column in this SELECT fixes the ordinal used below, from 0
                // for PROCESS_ID to 45 for COMMENTS, so adding or removing a column shifts every
                // later GetColumnValue index. The LEFT JOIN keeps processes whose owner has no
                // AW_RESOURCE row; RESOURCE_NAME, column 40, is then null.
                string query = @" SELECT PROCESS_ID, PROCESS_NAME, CREATION_DATE, TARGET_DURATION_IN_SECONDS, 
                                    DESCRIPTION, HELP_TEXT, VERSION, CHANGE_DATE, STATUS, 
                                    EXPECTED_COST, PRIORITY, TRANSACTIONAL, 
                                    ALLOCATION_ALGORITHM, ARCHIVE_FINISHED_JOBS, STRAIGHT_THROUGH, 
                                    STORE_VARIABLE_HISTORY, DESIGN_TIME_SETTINGS, DYNAMIC_BUDGET, BUDGET, PROCESS_TYPE, 
                                    HAS_MILESTONE_ESCALATIONS, HAS_BUDGET_ESCALATIONS, HAS_DURATION_ESCALATIONS, 
                                    FOLDER_STRUCTURE, PREFIX_VARIABLE_NAME, LOCKED_BY, VALID_FROM, VALID_TO, 
                                    SUPPORTS_SKINNING, MILESTONE, MILESTONE_SCOPE, FINISH_TIME_VARID,
                                    ASSOCIATED_CASE_PROCESS_ID, ARCHIVE_TO_PI, PROCESS_OWNER_ID , LATEST_VERSION,
                                    COMPLETION_EVENT_MAP_ID, ACTION_WHEN_CASE_COMPLETES, BP.SETTINGS_XML, CAPTURE_ENABLED, AWR.RESOURCE_NAME, CNJ_FORM_ID, CNJ_FORM_NAME, 
                                    IS_CAPTURE_PROCESS, REPORTING_TAG_ID, COMMENTS
                                    FROM BUSINESS_PROCESS BP LEFT JOIN AW_RESOURCE AWR on AWR.Resource_ID = BP.PROCESS_OWNER_ID                                    
                                    WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand dbCommand = mainDBAccessor.GetSqlStringCommand(query);
                mainDBAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                // The double version is bound as a decimal so that it matches the stored VERSION
                // value.
                mainDBAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processData.Identity.Version);
                using (DatabaseReader dataReader = mainDBAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, since id and version together are expected to
                    // pick out one process version; when no row matches, the else branch raises a
                    // user exception.
                    if (dataReader.Read())
                    {
                        // Set the process identity.
                        processData.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        processData.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processData.CreationDate = Convert.ToDateTime(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // ExpectedDuration is replaced here by a new Duration built from the
                        // stored seconds. This has to happen before columns 29 to 31 are read,
                        // because they add a milestone and a dynamic variable to this same object.
                        processData.ExpectedDuration = Duration.ConvertFromSeconds(Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        // Nullable text columns are assigned and trimmed only when they are not
                        // null, so a null leaves the value already on processData in place.
                        if (!dataReader.IsDBNull(4))
                        {
                            processData.Description = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(5))
                        {
                            processData.HelpText = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        // The version passed in is overwritten with the stored decimal converted
                        // to double.
                        processData.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        processData.LastModifiedOn = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // Keeps a second copy of the loaded change date apart from LastModifiedOn,
                        // so the value as read from the database is still available if
                        // LastModifiedOn is changed later.
                        processData.OriginalLastModifiedOn = processData.LastModifiedOn;
                        processData.Status = (ProcessStatusType)Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        processData.ExpectedCost = Convert.ToDouble(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        processData.Priority = Convert.ToInt16(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);

                        // Flag columns are stored as integers: 0 maps to false and any other
                        // value, such as 1 or -1, maps to true. The same pattern is used for
                        // columns 13, 14, 15, 20, 21, 22, 24, 28, 33, 35, 39 and 43.
                        if (Convert.ToInt16(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.Transactional = false;
                        }
                        else
                        {
                            processData.Transactional = true;
                        }

                        processData.AllocationAlgorithm = Convert.ToInt16(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);

                        // Column names and properties differ from here on: ARCHIVE_FINISHED_JOBS
                        // fills RecordHistory, STRAIGHT_THROUGH fills Synchronous and
                        // STORE_VARIABLE_HISTORY fills TrackVariableChanges.
                        if (Convert.ToInt16(dataReader.GetColumnValue(13), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.RecordHistory = false;
                        }
                        else
                        {
                            processData.RecordHistory = true;
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(14), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.Synchronous = false;
                        }
                        else
                        {
                            processData.Synchronous = true;
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(15), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.TrackVariableChanges = false;
                        }
                        else
                        {
                            processData.TrackVariableChanges = true;
                        }

                        if (!dataReader.IsDBNull(16))
                        {
                            // The raw XML is kept on processData and then parsed, so the stored
                            // string and the settings built from it come from the same value.
                            processData.DesignTimeSettingsXml = Convert.ToString(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture).Trim();
                            processData.SetDesignTimeSettingsFromXml(processData.DesignTimeSettingsXml);
                        }

                        // DYNAMIC_BUDGET holds a variable id; when present, a fresh
                        // VariableIdentity replaces any existing one on the budget.
                        if (!dataReader.IsDBNull(17))
                        {
                            processData.Budget.DynamicVariable = new VariableIdentity();
                            processData.Budget.DynamicVariable.Id = Convert.ToString(dataReader.GetColumnValue(17), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(18))
                        {
                            processData.Budget.Value = Convert.ToDouble(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                        }

                        // ProcessType is set here because the handling of column 36 further down
                        // branches on it.
                        processData.ProcessSummary.ProcessType = (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(19), CultureInfo.InvariantCulture);

                        // The HAS_*_ESCALATIONS columns fill the matching Has*Triggers flags.
                        if (Convert.ToInt16(dataReader.GetColumnValue(20), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.HasMilestoneTriggers = false;
                        }
                        else
                        {
                            processData.HasMilestoneTriggers = true;
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(21), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.HasBudgetTriggers = false;
                        }
                        else
                        {
                            processData.HasBudgetTriggers = true;
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(22), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.HasDurationTriggers = false;
                        }
                        else
                        {
                            processData.HasDurationTriggers = true;
                        }

                        // A non-null FOLDER_STRUCTURE is written onto the VirtualFolder object
                        // that already exists on processData. A null column sets the whole
                        // VirtualFolder to null, so later readers must check it for null.
                        if (!dataReader.IsDBNull(23))
                        {
                            processData.VirtualFolder.VirtualFolders = Convert.ToString(dataReader.GetColumnValue(23), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            processData.VirtualFolder = null;
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(24), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.UseVariablePrefix = false;
                        }
                        else
                        {
                            processData.UseVariablePrefix = true;
                        }

                        // LOCKED_BY holds a binary resource id; when it is null, LockedBy keeps
                        // whatever value it had.
                        if (!dataReader.IsDBNull(25))
                        {
                            processData.LockedBy = new ResourceIdentity();
                            processData.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(25));
                        }

                        // Unlike the text columns, a null validity date is written explicitly as
                        // null, so an earlier value on processData is cleared.
                        if (!dataReader.IsDBNull(26))
                        {
                            processData.ValidFrom = Convert.ToDateTime(dataReader.GetColumnValue(26), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            processData.ValidFrom = null;
                        }

                        if (!dataReader.IsDBNull(27))
                        {
                            processData.ValidTo = Convert.ToDateTime(dataReader.GetColumnValue(27), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            processData.ValidTo = null;
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(28), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.SupportsSkinning = false;
                        }
                        else
                        {
                            processData.SupportsSkinning = true;
                        }

                        // A milestone name creates a MilestoneSummary if none exists yet. The
                        // scope in column 30 is read only inside this branch, so a scope stored
                        // without a milestone name is ignored.
                        if (!dataReader.IsDBNull(29))
                        {
                            if (processData.ExpectedDuration.Milestone == null)
                            {
                                processData.ExpectedDuration.Milestone = new MilestoneSummary();
                            }

                            processData.ExpectedDuration.Milestone.Identity.Name = Convert.ToString(dataReader.GetColumnValue(29), CultureInfo.InvariantCulture).Trim();
                            if (!dataReader.IsDBNull(30))
                            {
                                processData.ExpectedDuration.Milestone.Scope = Convert.ToInt16(dataReader.GetColumnValue(30), CultureInfo.InvariantCulture);
                            }
                        }

                        // FINISH_TIME_VARID becomes the dynamic variable of the expected duration
                        // and replaces any previous one.
                        if (!dataReader.IsDBNull(31))
                        {
                            processData.ExpectedDuration.DynamicVariable = new VariableIdentity();
                            processData.ExpectedDuration.DynamicVariable.Id = Convert.ToString(dataReader.GetColumnValue(31), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(32))
                        {
                            processData.AssociatedCase = new CaseIdentity();
                            processData.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(32));
                        }

                        // ARCHIVE_TO_PI fills UpdateProcessIntelligence.
                        if (Convert.ToInt16(dataReader.GetColumnValue(33), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.UpdateProcessIntelligence = false;
                        }
                        else
                        {
                            processData.UpdateProcessIntelligence = true;
                        }

                        // The owner id is set only when the column's string form is non-empty. The
                        // owner-name fallback at column 40 depends on the result.
                        if (!string.IsNullOrEmpty(Convert.ToString(dataReader.GetColumnValue(34), CultureInfo.InvariantCulture)))
                        {
                            processData.ProcessSummary.OwnerId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(34));
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(35), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.ProcessSummary.LatestVersion = false;
                        }
                        else
                        {
                            processData.ProcessSummary.LatestVersion = true;
                        }

                        // COMPLETION_EVENT_MAP_ID is interpreted according to ProcessType. Case
                        // processes store it as the case completion event map, initial and
                        // reinitiated processes store it as the job completion process, and any
                        // other type ignores it. An existing identity is reused and only its Id is
                        // overwritten.
                        if (!dataReader.IsDBNull(36))
                        {
                            if (processData.ProcessSummary.ProcessType == ProcessType.CaseProcess)
                            {
                                if (processData.CaseCompletion.CompletionEventMap == null)
                                {
                                    processData.CaseCompletion.CompletionEventMap = new ProcessIdentity();
                                }

                                processData.CaseCompletion.CompletionEventMap.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(36));
                            }
                            else if (processData.ProcessSummary.ProcessType == ProcessType.InitialProcess || processData.ProcessSummary.ProcessType == ProcessType.ReintiatedProcess)
                            {
                                if (processData.JobCompletionProcess == null)
                                {
                                    processData.JobCompletionProcess = new ProcessIdentity();
                                }

                                processData.JobCompletionProcess.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(36));
                            }
                        }

                        // Case Completion
                        if (!dataReader.IsDBNull(37))
                        {
                            processData.CaseCompletion.CompleteAction = (CaseCompleteActionType)Convert.ToInt16(dataReader.GetColumnValue(37), CultureInfo.InvariantCulture);
                        }

                        // BusinessProcessSettings Settings.
                        if (!dataReader.IsDBNull(38))
                        {
                            // The settings XML is deserialised into a new BusinessProcessSettings,
                            // which replaces processData.Settings entirely.
                            string businessProcessSettingsXml = Convert.ToString(dataReader.GetColumnValue(38), CultureInfo.InvariantCulture);
                            processData.Settings = XmlConverter.ConvertFromXml(businessProcessSettingsXml, typeof(BusinessProcessSettings)) as BusinessProcessSettings;
                            // A separation profile that has an Id but no Name has its Id cleared.
                            // For example, Id "p1" with an empty Name ends with a null Id, so a
                            // reference without a name is treated as unset.
                            if (processData.Settings.CaptureProcessSettings != null && processData.Settings.CaptureProcessSettings.SeparationProfile != null && !string.IsNullOrEmpty(processData.Settings.CaptureProcessSettings.SeparationProfile.Id) && string.IsNullOrEmpty(processData.Settings.CaptureProcessSettings.SeparationProfile.Name))
                            {
                                processData.Settings.CaptureProcessSettings.SeparationProfile.Id = null;
                            }

                            // Makes sure RetentionPolicySettings is non-null whenever settings
                            // were loaded from the row; when column 38 is null, Settings is left
                            // as it was.
                            if (processData.Settings.RetentionPolicySettings == null)
                            {
                                processData.Settings.RetentionPolicySettings = new RetentionPolicySettings();
                            }
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(39), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.CaptureEnabled = false;
                        }
                        else
                        {
                            processData.CaptureEnabled = true;
                        }

                        // The owner name comes from the joined AW_RESOURCE row. When the join
                        // found no resource but an owner id was read, the name becomes "Unknown";
                        // when both are absent, OwnerName is not touched.
                        if (!dataReader.IsDBNull(40))
                        {
                            processData.ProcessSummary.OwnerName = Convert.ToString(dataReader.GetColumnValue(40), CultureInfo.InvariantCulture);
                        }
                        else if (!string.IsNullOrEmpty(processData.ProcessSummary.OwnerId))
                        {
                            processData.ProcessSummary.OwnerName = "Unknown";
                        }

                        // The form id is read before the form name. The name branch reuses the
                        // FormIdentity created here, so reversing the two would let a new
                        // FormIdentity wipe out the name.
                        if (!dataReader.IsDBNull(41))
                        {
                            processData.CnjFormIdentity = new FormIdentity();
                            processData.CnjFormIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(41));
                        }

                        if (!dataReader.IsDBNull(42))
                        {
                            if (processData.CnjFormIdentity == null)
                            {
                                processData.CnjFormIdentity = new FormIdentity();
                            }

                            // A stored form name turns off automatic population and sets the
                            // trimmed name; without a form id, a FormIdentity with only a name is
                            // created.
                            processData.CnjFormIdentity.AutomaticallyPopulate = false;
                            processData.CnjFormIdentity.Name = Convert.ToString(dataReader.GetColumnValue(42), CultureInfo.InvariantCulture).Trim();
                        }

                        if (Convert.ToInt16(dataReader.GetColumnValue(43), CultureInfo.InvariantCulture) == 0)
                        {
                            processData.IsCaptureProcess = false;
                        }
                        else
                        {
                            processData.IsCaptureProcess = true;
                        }

                        if (!dataReader.IsDBNull(44))
                        {
                            // REPORTING_TAG_ID is stored in binary form and converted to its
                            // string form like the other ids.
                            processData.ReportingTag = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(44));
                        }
                        
                        if (!dataReader.IsDBNull(45))
                        {
                            processData.Comments = Convert.ToString(dataReader.GetColumnValue(45), CultureInfo.InvariantCulture);
                        }

                        // ServerId is not read from the row; it is taken from the current
                        // GlobalSettings.
                        processData.ServerId = Core.Model.GlobalSettings.ServerId;
                    }
                    else
                    {
                        // A missing process version raises a user exception with no inner
                        // exception. Because it is not a DbException, it passes through the catch
                        // below unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ERRID_PROCESS_NOT_DEFINED, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERRUNHANDLED_DB, dbException);
            }
        }

        /// <summary>
        /// Gets the processes associated with case definition.
        /// </summary>
        /// <param name="caseIdentity">The case identity.</param>
        /// <returns>The process identity collection.</returns>
        public ProcessIdentityCollection GetProcessesAssociatedWithCaseDefinition(CaseIdentity caseIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            // The case id must be non-empty because it is converted to bytes for the binary
            // parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseId", caseIdentity.CaseId);
            ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                // DISTINCT over id and name merges the released versions of one process into a
                // single entry. For example, versions 1 and 2 both released under the name
                // "Claims" give one item, while a renamed version adds a second item with the same
                // id.
                string query = @"SELECT DISTINCT PROCESS_ID,PROCESS_NAME FROM BUSINESS_PROCESS where STATUS = @ReleasedStatus  AND ASSOCIATED_CASE_PROCESS_ID = @CaseId";
                DatabaseCommand dbCommand = mainDBAccessor.GetSqlStringCommand(query);
                mainDBAccessor.AddInParameter(dbCommand, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));
                // Only rows whose STATUS equals the numeric value of Released are returned.
                mainDBAccessor.AddInParameter(dbCommand, "@ReleasedStatus", DbType.Int16, ProcessStatusType.Released);
                using (DatabaseReader dataReader = mainDBAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        // Only Id and Name are filled; Version stays at its default because the
                        // query does not select it.
                        processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        processIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processIdentityCollection.Add(processIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERRUNHANDLED_DB, dbException);
            }

            return processIdentityCollection;
        }
    }
}
