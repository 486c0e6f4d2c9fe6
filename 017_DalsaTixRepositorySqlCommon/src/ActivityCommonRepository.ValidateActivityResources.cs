/*
 * Claims a live activity for a resource and edits activity definition rows in a SQL Server
 * database. UpdatePendingAndSavedActivityStatus may first call ValidateActivityResources. That
 * method builds the resource's id list from the resource and its groups, can check the user's
 * dates and type, and then calls CheckIfValidResource. CheckIfValidResource queries live activity
 * resources and writes a SubNodeId back into the shared JobActivityIdentity, which the later
 * UPDATE then uses as a filter, so the order of these calls matters. The three Update*ForActivity
 * methods change ACTIVITY rows for a process version, and a version of 0 is first resolved to the
 * latest checked-in version. Every method here rewraps a DbException as a system exception with
 * ErrorCode.FailedToGetUserInfo.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using System.Configuration;
using DalsaTix.Core.Model.Security;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{
        /// <summary>
        /// Update pending to active
        /// </summary>
        /// <param name="jobActivityIdentity">Identity of the activity</param>
        /// <param name="resourceIdentity">Identity of the resource</param>
        public LiveActivityExtraData UpdatePendingAndSavedActivityStatus(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            // Validate for null arguments
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // Validate for null / empty strings
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobActivityIdentity.JobId);
            // Both ids become binary parameters of the UPDATE (@JobId and @ResourceId), so they
            // are checked here before any database work starts.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            // When the method returns normally this is never null: the code either fills it from
            // the OUTPUT row or throws NoPendingActivity.
            LiveActivityExtraData liveActivityExtraData = null;

            // DO update the LiveActivity table with resource name only.
            // DO NOT update UserTable..the job would not appear.
            // DO NOT update ActivityResourcesTable..else in case of air2.5 there would be
            // no activities to work on.
            // DO NOT update ActivityResourcesTable..else in case of advanced workflow cases where
            // activity has resources working on other activities..in case of advanced workflow 
            // activity should not be taken so that a Swap Resource is available.
            try
            {
                // local variables
                short machineId = GlobalSettings.MachineId;
                // The UPDATE below uses OUTPUT INSERTED, which is SQL Server syntax, so the
                // accessor is fixed to DatabaseType.SqlServer on the main connection string.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Local time taken once, so the TAKEN_TIME parameter holds one value for the whole
                // claim.
                DateTime takenTime = DateTime.Now;

                #region validation for Exclusive activity
                //Exclusive activity: Executing resources should not be busy on any other activity.If they are busy, activity cannot be taken.
                // validation done only for user
                // Validation of executingResources for exclusive activity is done only if executingresources are
                // assigned at runtime.
                if (RepositoryFactory.CreateUserRepository().IsLoggedOn(resourceIdentity))
                {                    
                    // The lookup key carries job id, embedded process count, node id and node
                    // name, but not the sub node, so the count covers every sub node of the
                    // activity.
                    JobNodeIdentity jobActivityIdenfier = new JobNodeIdentity(jobActivityIdentity.JobId, jobActivityIdentity.EmbeddedProcessCount, jobActivityIdentity.NodeId, jobActivityIdentity.NodeName);
                    //validate only for exclusive type 
                    if (this.GetLiveActivityResourceCount(jobActivityIdenfier) > 0)
                    {
                        // The summary carries only the identity. ValidateActivityResources is
                        // called with getNameAndType true, so it reloads the full summary itself,
                        // and because associatedResourceGroups is null it fetches the runtime
                        // groups. With validateUser false, the start date, end date and type
                        // checks are skipped.
                        ResourceSummary resource = new ResourceSummary();
                        resource.Identity = resourceIdentity;
                        // throws an exception if the activity is busy on any other activity.
                        this.ValidateActivityResources(jobActivityIdentity, resource, null, true, false);
                    }
                }
                #endregion

                // Create the database command with the SQL as the command text
                string sqlCommand = @"UPDATE " + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.LIVE_ACTIVITY) + @" SET PREVIOUS_STATUS = ACTIVITY_STATUS, 
                               ACTIVITY_STATUS = @StatusAsActive, TAKEN_TIME = @TakenTime ,	
                               PERFORMING_RESOURCE_ID = @ResourceId, MACHINE_ID = @MachineId 
                               OUTPUT INSERTED.PREVIOUS_STATUS, INSERTED.SAVED_ACTIVITY
                               WHERE LIVE_ACTIVITY.JOB_ID = @JobId AND LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC 
                               AND LIVE_ACTIVITY.NODE_ID = @NodeId 
                               AND (LIVE_ACTIVITY.ACTIVITY_STATUS = @StatusAsPending OR  LIVE_ACTIVITY.ACTIVITY_STATUS = @StatusAsSaved) 
                               AND SUB_NODE_ID = @SubNodeId ";

                // ACTIVITY_STATUS is copied into PREVIOUS_STATUS before it is overwritten, and
                // OUTPUT INSERTED returns the post-update row, so the PREVIOUS_STATUS it yields is
                // the status the row had before this claim. A row that is already Active fails the
                // status filter and yields no output row.
                DatabaseCommand sqlCmd = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // Add the input parameters to the command
                databaseAccessor.AddInParameter(sqlCmd, "@StatusAsActive", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
                // Pending and Saved are both passed so that either state can be claimed by the
                // same statement.
                databaseAccessor.AddInParameter(sqlCmd, "@StatusAsPending", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlCmd, "@StatusAsSaved", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, CultureInfo.InvariantCulture));
                // If a source value lies outside the Int16 range, Convert.ToInt16 throws
                // OverflowException. That is not a DbException, so it leaves the method unwrapped.
                databaseAccessor.AddInParameter(sqlCmd, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlCmd, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlCmd, "@MachineId", DbType.Int16, machineId);
                // Job and resource ids are held as strings but matched against binary columns, so
                // BinaryConverter turns them into byte arrays.
                databaseAccessor.AddInParameter(sqlCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(sqlCmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // When the exclusive-activity validation ran, CheckIfValidResource may already
                // have replaced this SubNodeId (with the found sub node, or -1). Otherwise it is
                // the caller's value.
                databaseAccessor.AddInParameter(sqlCmd, "@SubNodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.SubNodeId, CultureInfo.InvariantCulture));
                // Convert.ToDateTime on a DateTime returns the same value, so this passes
                // takenTime through as DbType.DateTime.
                databaseAccessor.AddInParameter(sqlCmd, "@TakenTime", DbType.DateTime, Convert.ToDateTime(takenTime, CultureInfo.InvariantCulture));

                // The OUTPUT clause makes the UPDATE return a result set, so the matched rows come
                // back as the first table of a DataSet.
                DataSet dataSet = databaseAccessor.ExecuteDataSet(sqlCmd);

                // Only the first OUTPUT row is read. No row means nothing in Pending or Saved
                // status matched the job, EPC, node and sub node.
                if ((dataSet != null) && (dataSet.Tables[0] != null) && (dataSet.Tables[0].Rows != null) && (dataSet.Tables[0].Rows.Count > 0))
                {
                    liveActivityExtraData = new LiveActivityExtraData();
                    // PREVIOUS_STATUS lets the caller tell a Pending claim from a Saved one.
                    // Convert.ToString turns a DBNull SAVED_ACTIVITY into an empty string, not
                    // null.
                    liveActivityExtraData.ActivityStatus = (LiveActivityStatus)Convert.ToInt16(dataSet.Tables[0].Rows[0]["PREVIOUS_STATUS"], CultureInfo.InvariantCulture);
                    liveActivityExtraData.SavedActivityXml = Convert.ToString(dataSet.Tables[0].Rows[0]["SAVED_ACTIVITY"], CultureInfo.InvariantCulture);
                }
                else
                {
                    // throw an user interface exception saying no pending activity
                    throw ExceptionHandler.CreateSystemException(ErrorCode.NoPendingActivity, null);
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is rewrapped here. Exceptions raised by validation or by the
                // NoPendingActivity branch propagate as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetUserInfo, dbException);
            }

            return liveActivityExtraData;
        }

        /// <summary>
        /// Validates whether the resources are busy on the same activity or not. 
        /// Validates whether the resource can work on a given activity.
        /// </summary>
        /// <param name="jobActivityIdentity">jobIdentity along with Nodeidentity</param>
        /// <param name="resource">resource information</param>
        /// <param name="associatedResourceGroups">all associated groups of the resources.</param>
        /// <param name="getNameAndType">if true then get resource name and resource type as well</param>
        /// <param name="validateUser">if true then validate user based on StartDate, EndDate, ResourceType</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default parameter is required")]
        public void ValidateActivityResources(JobActivityIdentity jobActivityIdentity, ResourceSummary resource, ResourceSummaryCollection associatedResourceGroups, bool getNameAndType, bool validateUser, bool testDebugMode = false)
        {
            // Validate arguments for null values and empty strings where applicable
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobActivityIdentity.JobId);
            // This check rejects a null resource id but not an empty one, unlike the Job Id check
            // above.
            ArgumentValidator.ValidateForNotNull("Resource Id", resource.Identity.Id);

            try
            {
                // return if the resource is Examiner
                if (resource.Identity.Id != "7DF43CCDF24611D2804B00104B71BD10")
                {
                    // Every check below runs only when the resource id differs from the hard-coded
                    // id tested above. For that id the method returns without validating anything.
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    // Caller-supplied groups are used only when they are non-empty. Null or an
                    // empty collection both trigger GetRuntimeAssociatedGroups, so an empty
                    // collection cannot mean "no groups".
                    ResourceSummaryCollection associatedGroups = associatedResourceGroups;
                    if ((associatedGroups == null) || (associatedGroups.Count == 0))
                    {
                        associatedGroups = resourceRepository.GetRuntimeAssociatedGroups(resource.Identity);
                    }

                    // Get the groups in query string format
                    string resources = string.Empty;
                    string resourcesWithoutBrackets = string.Empty;
                    resources = this.CalculateResources(resource.Identity, associatedGroups);
                    // Two forms of the same list are kept. The bracketed form is pasted after IN
                    // in CheckIfValidResource's SQL, and the unbracketed form goes to
                    // IsExcludedFromActivity.
                    resourcesWithoutBrackets = resources;
                    resources = this.EncloseInBrackets(resources);

                    if (getNameAndType || validateUser)
                    {
                        // This reassigns only the local parameter, so the caller's ResourceSummary
                        // object is untouched. Later error messages use the loaded identity's
                        // name.
                        resource = resourceRepository.GetResourceSummary(resource.Identity);
                    }

                    if (validateUser)
                    {
                        // A missing StartDate or EndDate counts as unbounded. Both limits are
                        // compared inclusively against local time. For example, an EndDate of
                        // 17:00 checked at 17:01 fails.
                        bool dateStartValid = (resource.StartDate.HasValue) ? (DateTime.Now >= resource.StartDate.Value) : true;
                        bool yearEndValid = resource.EndDate.HasValue ? (DateTime.Now <= resource.EndDate.Value) : true;

                        // testDebugMode is used only by this resource type check.
                        if (!dateStartValid || !yearEndValid || !this.IsResourceTypeValid((ResourceType)resource.ResourceType, testDebugMode))
                        {
                            // A user exception, unlike the system exceptions used for the
                            // association checks below.
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidUser, null, resource.Identity.Name);
                        }
                    }

                    // Besides the result, this call may rewrite jobActivityIdentity.SubNodeId,
                    // which the caller's later UPDATE relies on.
                    bool isActivityResource = this.CheckIfValidResource(jobActivityIdentity, resource.Identity, resources);

                    ResourceIdentityCollection usableResourcesIdentities = new ResourceIdentityCollection();
                    SubordinateCollection supervisorSubCollection;
                    // A resource that is not directly associated always ends in an exception. It
                    // gets the supervisor-specific error if it directly supervises any live usable
                    // resource of the activity, and otherwise the generic not-associated error
                    // thrown in the next block.
                    if (!isActivityResource)
                    {
                        supervisorSubCollection = new SubordinateCollection();
                        usableResourcesIdentities = new ResourceIdentityCollection();
                        supervisorSubCollection = resourceRepository.GetDirectSubordinates(resource.Identity, null, false, true);
                        // The collection is passed in empty and then read by
                        // IsSupervisorforUsableResource, so this call is what fills it with the
                        // activity's live usable resources.
                        this.GetLiveUsableResources(jobActivityIdentity, usableResourcesIdentities, false, false);
                        if (this.IsSupervisorforUsableResource(supervisorSubCollection, usableResourcesIdentities))
                        {
                            // The name is used only in the error message. The repository is
                            // queried only when the identity carries no name.
                            string resourceName = resource.Identity.Name;
                            if (string.IsNullOrEmpty(resourceName))
                            {
                                resourceName = resourceRepository.GetResourceName(resource.Identity);
                            }

                            throw ExceptionHandler.CreateSystemException(ErrorCode.CannotTakeSupervisorActivityAsSupervisorCanTakeActivity, null, resourceName);
                        }
                    }

                    // Reached only when the supervisor test above did not throw.
                    if (!isActivityResource)
                    {
                        string resourceName = resource.Identity.Name;
                        if (string.IsNullOrEmpty(resourceName))
                        {
                            resourceName = resourceRepository.GetResourceName(resource.Identity);
                        }

                        throw ExceptionHandler.CreateSystemException(ErrorCode.CannotTakeActivityAsNotAssociated, null, resourceName);
                    }

                    // An associated resource can still be excluded. It gets the same error code as
                    // a non-associated one, so callers cannot tell the two cases apart by code.
                    if (IsExcludedFromActivity(resourcesWithoutBrackets, jobActivityIdentity))
                    {
                        string resourceName = resource.Identity.Name;
                        if (string.IsNullOrEmpty(resourceName))
                        {
                            resourceName = resourceRepository.GetResourceName(resource.Identity);
                        }
                        throw ExceptionHandler.CreateSystemException(ErrorCode.CannotTakeActivityAsNotAssociated, null, resourceName);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Rewraps database errors from the repository calls and from CheckIfValidResource
                // with the same code used elsewhere in this class.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetUserInfo, dbException);
            }
        }

        /// <summary>
        /// Check if the user is a valid user for the job
        /// </summary>
        /// <param name="jobActivityIdentity">Identity of the job</param>
        /// <param name="resourceIdentity">Identity of the resource</param>
        /// <param name="resources">Resource list</param>
        /// <returns>true if a valid user, else false</returns>      
        public bool CheckIfValidResource(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity, string resources)
        {
            // Validate arguments for not null values
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The resources text is pasted straight after IN in the SQL, so an empty list is
            // rejected here instead of producing an invalid statement.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resources", resources);

            bool validResource = false;
            try
            {
                // local variables
                short subNodeId = 0;
                string resourceId;
                short conditionalActivation = 0;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Joins LIVE_ACTIVITY_RESOURCE to LIVE_ACTIVITY on job, EPC, node and sub node,
                // and keeps rows for this job, EPC and node whose resource is in the list and is
                // not Inactive. There is no sub node filter, so several rows can come back, one
                // per matching sub node and resource. The resources string must already be valid
                // SQL list syntax, since it is not a parameter.
                string sqlCommand = @"SELECT " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.SUB_NODE_ID) +
                   ", LIVE_ACTIVITY.ACTIVITY_STATUS, LIVE_ACTIVITY.PERFORMING_RESOURCE_ID, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES" +
                   " FROM " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) +
                   ", " + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.LIVE_ACTIVITY) +
                   " WHERE " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.JOB_ID) + @" = " + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.LIVE_ACTIVITY) + "." + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.JOB_ID) +
                   @" AND " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.EMBEDDED_PROCESS_COUNT) + @" = " + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.LIVE_ACTIVITY) + "." + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.EMBEDDED_PROCESS_COUNT) +
                   @" AND " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.NODE_ID) + @" = " + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.LIVE_ACTIVITY) + "." + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.NODE_ID) +
                   @" AND " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.SUB_NODE_ID) + @" = " + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.LIVE_ACTIVITY) + "." + Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.SUB_NODE_ID) +
                   @" AND " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.JOB_ID) + @" = @JobId AND " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.EMBEDDED_PROCESS_COUNT) + @" = @EPC AND " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.NODE_ID) + @" = @NodeId AND (" + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.RESOURCE_ID) + @" IN " + resources + @") AND " + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.LIVE_ACTIVITY_RESOURCE) + "." + Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.STATUS) + " != @ResInActive";

                DatabaseCommand sqlCmd = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // Add the input parameters to the command
                databaseAccessor.AddInParameter(sqlCmd, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlCmd, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(sqlCmd, "@ResInActive", DbType.Int16, ResourceStatus.Inactive);

                // Execute the command
                using (DatabaseReader dr = databaseAccessor.ExecuteReader(sqlCmd))
                {
                    // This flag turns false once a row shows an Active activity performed by the
                    // given resource. Later rows are still read but ignored, so that row's sub
                    // node and workflow flag are the ones kept.
                    bool anyResourcesFree = true;
                    while (dr.Read())
                    {
                        // Get the fields
                        if (anyResourcesFree)
                        {
                            subNodeId = Convert.ToInt16(dr.GetColumnValue(Enum.GetName(typeof(LiveActivityResourceTable), LiveActivityResourceTable.SUB_NODE_ID)), CultureInfo.InvariantCulture);
                            short liveActivityStatus = Convert.ToInt16(dr.GetColumnValue(Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.ACTIVITY_STATUS)), CultureInfo.InvariantCulture);
                            // A null PERFORMING_RESOURCE_ID becomes an empty string, which never
                            // matches the resource in the Active branch.
                            resourceId = (dr.GetColumnValue(Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.PERFORMING_RESOURCE_ID)) == DBNull.Value) ? string.Empty :
                                                BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.PERFORMING_RESOURCE_ID)));
                            // This is overwritten by each processed row, so the advanced workflow
                            // flag comes from the last row handled before the loop stopped taking
                            // rows.
                            conditionalActivation = Convert.ToInt16(dr.GetColumnValue(Enum.GetName(typeof(LiveActivityTable), LiveActivityTable.USE_ADV_WORKFLOW_RULES)), CultureInfo.InvariantCulture);
                            // Set on the first row read and never reset, so the method returns
                            // true exactly when the query returns at least one row, whatever the
                            // activity status.
                            validResource = true;
                            // An Active row counts only if this resource is performing it. In that
                            // case its sub node is forced into the identity and no later row is
                            // taken. Example: rows (sub 1, Pending), (sub 2, Active by this
                            // resource) give SubNodeId 2, assuming the caller passed 0.
                            if (liveActivityStatus == (int)LiveActivityStatus.Active)
                            {
                                // neglect the resource which is in the same subNodeId and the resource performing it
                                // submitted -  eg. vm3 vm4 transcription and then performer also..resourcename will be vm3 vm4
                                // but resourceid will be 34..this logic is only for ordinary activity..for advanced wf cases activity
                                // will be there when pending status itself.
                                if (!string.IsNullOrEmpty(resourceId) && (resourceIdentity.Id == resourceId))
                                {
                                    anyResourcesFree = false;
                                    jobActivityIdentity.SubNodeId = subNodeId;
                                }
                            }
                            else
                            {
                                // For non-Active rows, the sub node is adopted only while the
                                // identity still holds 0. If the caller passed 0, the first such
                                // row wins. Example: (sub 1, Active by another), (sub 3, Pending)
                                // gives 3. A caller-supplied nonzero SubNodeId is kept unless an
                                // Active row performed by this resource replaces it.
                                if (jobActivityIdentity.SubNodeId == 0)
                                {
                                    jobActivityIdentity.SubNodeId = subNodeId;
                                }
                            }
                        }
                    }
                }

                AdvancedWorkflowRules advWfRules = new AdvancedWorkflowRules();
                // The stored flag value is decoded into rules. A SubNodeId still at 0 here means
                // no row supplied a nonzero sub node, whether no row was read or the rows that
                // were taken all had sub node 0.
                advWfRules.SetUseAdvWorkflowRules(conditionalActivation);

                if (advWfRules.ResourceSettings.ConcurActivityAccess && advWfRules.UseResourceSettings && jobActivityIdentity.SubNodeId == 0)
                {
                    // Resources working simultaneously using a View List. Set the SubNodeId as -1. In case
                    // of Concurrent Access with Resource Setting this would result in duplicate row insertion
                    // in LiveActivityResource Table.
                    jobActivityIdentity.SubNodeId = -1;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetUserInfo, dbException);
            }

            // True when at least one live activity resource row matched the resource list. The
            // SubNodeId side effect happens whether the result is true or false.
            return validResource;
        }
       
        /// <summary>
        /// Writes a fixed delay for one ACTIVITY row, found by process id, version, node id and
        /// activity name. It also resets USE_DUE_DATE_VARID and NEGATIVELAG to 0. When the duration
        /// refers to a dynamic variable or a milestone, nothing is written and no error is raised.
        /// </summary>
        public void UpdateTargetDueDateForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration)
        {
            // Validate arguments for not null values
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("duration", duration);
            ArgumentValidator.ValidateForNotNull("NodeId", nodeIdentity.Id);

            // Validate for null / empty strings
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                // Version 0 is resolved to the latest checked-in map version and written back into
                // the caller's processIdentity, which keeps the resolved value after the call.
                if (processIdentity.Version == 0)
                {
                    //Get the latest version
                    ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
                    ProcessVersion processVersion = processCommonRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.CheckedIn, false);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                // Only a plain duration is stored. A dynamic variable or a milestone makes the
                // whole method a no-op.
                if (duration.DynamicVariable == null && duration.Milestone == null)
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    string sqlCommand = @"UPDATE " + Enum.GetName(typeof(ActivityTable), ActivityTable.ACTIVITY) + @" SET " + Enum.GetName(typeof(ActivityTable), ActivityTable.DELAY_TIME_IN_SECONDS) + @" = @DelayTimeInSec
                                                        ," + Enum.GetName(typeof(ActivityTable), ActivityTable.USE_DUE_DATE_VARID) + @" = @UseDueDateVarID
                                                        ," + Enum.GetName(typeof(ActivityTable), ActivityTable.NEGATIVELAG) + @" = @NegativeLAG          
					                                    WHERE " + Enum.GetName(typeof(ActivityTable), ActivityTable.PROCESS_ID) + @" = @ProcessId
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.VERSION) + @" = @Version
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.NODE_ID) + @" = @NodeId
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.ACTIVITY_NAME) + @" = @ActivityName";

                    DatabaseCommand sqlCmd = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    // The duration is stored as a whole number of seconds in an Int32 parameter.
                    databaseAccessor.AddInParameter(sqlCmd, "@DelayTimeInSec", DbType.Int32, Duration.ConvertIntoSeconds(duration));
                    databaseAccessor.AddInParameter(sqlCmd, "@UseDueDateVarID", DbType.Int16, 0);
                    databaseAccessor.AddInParameter(sqlCmd, "@NegativeLAG", DbType.Int16, 0);
                    databaseAccessor.AddInParameter(sqlCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(sqlCmd, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(sqlCmd, "@NodeId", DbType.Int16, nodeIdentity.Id);
                    databaseAccessor.AddInParameter(sqlCmd, "@ActivityName", DbType.String, nodeIdentity.Name);

                    // No updated row, for example when the activity name does not match the node,
                    // is reported as InvalidQuery rather than passing silently.
                    if (databaseAccessor.ExecuteNonQuery(sqlCmd) == 0)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidQuery, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Wraps database failures, including those from the version lookup, with the
                // class's common code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetUserInfo, dbException);
            }
        }

        /// <summary>
        /// Sets an activity's target time in one of two forms. A plain duration stores its seconds
        /// with a null variable id, and a duration tied to a dynamic variable stores 0 seconds with
        /// that variable's id.
        /// </summary>
        public void UpdateTargetDurationForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration)
        {
            // Validate arguments for not null values
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("duration", duration);
            ArgumentValidator.ValidateForNotNull("NodeId", nodeIdentity.Id);

            // Validate for null / empty strings
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                // Resolves version 0 to the latest checked-in version and updates the caller's
                // processIdentity, as the due date method does.
                if (processIdentity.Version == 0)
                {
                    //Get the latest version
                    ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
                    ProcessVersion processVersion = processCommonRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.CheckedIn, false);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = @"UPDATE " + Enum.GetName(typeof(ActivityTable), ActivityTable.ACTIVITY) + @" SET " + Enum.GetName(typeof(ActivityTable), ActivityTable.TARGET_TIME_IN_SECONDS) + @" = @TargetTimeInSec
                                                        ," + Enum.GetName(typeof(ActivityTable), ActivityTable.TARGET_TIME_VARID) + @" = @TargetTimeVarID          
					                                    WHERE " + Enum.GetName(typeof(ActivityTable), ActivityTable.PROCESS_ID) + @" = @ProcessId
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.VERSION) + @" = @Version
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.NODE_ID) + @" = @NodeId
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.ACTIVITY_NAME) + @" = @ActivityName";

                DatabaseCommand sqlCmd = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(sqlCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCmd, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(sqlCmd, "@NodeId", DbType.Int16, nodeIdentity.Id);
                databaseAccessor.AddInParameter(sqlCmd, "@ActivityName", DbType.String, nodeIdentity.Name);

                // The two branches cover both cases, so exactly one pair of @TargetTimeInSec and
                // @TargetTimeVarID parameters is always added before the command runs.
                if (duration.DynamicVariable == null)
                {
                    // Fixed target: seconds from the duration, and the variable id is cleared to
                    // null.
                    databaseAccessor.AddInParameter(sqlCmd, "@TargetTimeInSec", DbType.Int32, Duration.ConvertIntoSeconds(duration));
                    databaseAccessor.AddInParameter(sqlCmd, "@TargetTimeVarID", DbType.String, null);
                }
                else if (duration.DynamicVariable != null)
                {
                    // Variable target: seconds set to 0, and the variable's id is stored so the
                    // target is read from the variable.
                    databaseAccessor.AddInParameter(sqlCmd, "@TargetTimeInSec", DbType.Int16, 0);
                    databaseAccessor.AddInParameter(sqlCmd, "@TargetTimeVarID", DbType.String, duration.DynamicVariable.Id); ;
                }
                
                // Zero affected rows means no ACTIVITY row matched the process, version, node id
                // and name, which is raised as InvalidQuery.
                if (databaseAccessor.ExecuteNonQuery(sqlCmd) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidQuery, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetUserInfo, dbException);
            }
        }

        /// <summary>
        /// Writes the PRIORITY of one ACTIVITY row, found by process id, version, node id and
        /// activity name, after resolving version 0 to the latest checked-in version.
        /// </summary>
        public void UpdatePriorityForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, short priority)
        {
            // Validate arguments for not null values
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("priority", priority);
            ArgumentValidator.ValidateForNotNull("NodeId", nodeIdentity.Id);

            // Validate for null / empty strings
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                // As in the methods above, version 0 stands for the latest checked-in version, and
                // the caller's processIdentity keeps the resolved number.
                if (processIdentity.Version == 0)
                {
                    //Get the latest version
                    ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
                    ProcessVersion processVersion = processCommonRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.CheckedIn, false);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = @"UPDATE " + Enum.GetName(typeof(ActivityTable), ActivityTable.ACTIVITY) + @" SET " + Enum.GetName(typeof(ActivityTable), ActivityTable.PRIORITY) + @" = @Priority
					                                    WHERE " + Enum.GetName(typeof(ActivityTable), ActivityTable.PROCESS_ID) + @" = @ProcessId
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.VERSION) + @" = @Version
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.NODE_ID) + @" = @NodeId
                                                        AND " + Enum.GetName(typeof(ActivityTable), ActivityTable.ACTIVITY_NAME) + @" = @ActivityName";

                DatabaseCommand sqlCmd = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(sqlCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCmd, "@Priority", DbType.Int16, (short)priority);
                databaseAccessor.AddInParameter(sqlCmd, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(sqlCmd, "@NodeId", DbType.Int16, nodeIdentity.Id);
                databaseAccessor.AddInParameter(sqlCmd, "@ActivityName", DbType.String, nodeIdentity.Name);
                databaseAccessor.ExecuteNonQuery(sqlCmd);

                if (databaseAccessor.ExecuteNonQuery(sqlCmd) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidQuery, null);
                }
            }
            catch (DbException dbException)
            {
                // Database failures are rewrapped with the same FailedToGetUserInfo code, and
                // InvalidQuery raised above propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetUserInfo, dbException);
            }
        }
    }
}
