/*
 * Reads live workflow activity data from the main database with parameterised SQL and maps the
 * rows onto model objects: the live summary of one node for one performing resource, with
 * wall-clock and working times measured up to the moment of the call; the type details of a node;
 * the node-to-resource sequence rows of a job; the e-mail addresses of a node's usable resources;
 * and the milestone, event, branching and runtime-setting values of a process node. Each method
 * builds its own DatabaseAccessor from MainDBConnectionString, so no connection or reader is
 * shared between calls. GetLiveUsableResourceEmailAddresses fills its resource list through
 * GetLiveUsableResources, which hands the work to GetResources or GetActivityResources. Every
 * method rethrows a DbException as a system exception with ErrorCode.DatabaseError.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessCalendars;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// This repositorycontains common methods for Activity Repository
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "it is a proper name for us.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        /// <summary>
        /// Gets live activity summary for a resource
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <returns>Live activity summary</returns>
        public LiveActivitySummary GetLiveActivitySummaryForResource(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            // The job and resource ids are checked before use because both are turned into binary
            // query parameters by BinaryConverter.ConvertStringToByte.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("jobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity.Id);

            // Stays null until a row is read; when no row matches, the method throws instead, so a
            // caller never receives null from it.
            LiveActivitySummary summary = null;

            try
            {
                // Get the database instance for current database
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.None);

                // Sql text to execute
                string sqlCommand = string.Empty;

                // The live activity row is joined to MACHINE_NAMES to get the machine name, and
                // must match the job, embedded process count and node, have the given performing
                // resource and be Active, Saved or ActiveActivityPendingCompletion. NOLOCK lets
                // the read see uncommitted rows. The mapping code below reads columns by position,
                // so the select list order must not change without updating the matching
                // GetColumnValue indexes.
                sqlCommand =
                    "SELECT DISTINCT TAKEN_TIME , \r\n" +
                                    "LIBRARY , \r\n" +
                                    "NODE_NAME, TYPE, \r\n" +
                                    "ACTIVITY_STATUS,\r\n" +
                                    "DUE_DATE, \r\n" +
                                    "USE_ADV_WORKFLOW_RULES,\r\n" +
                                    "SUB_NODE_ID, PENDING_TIME, \r\n" +
                                    "MONITORING_DUE_DATE, EXPECTED_COST, \r\n" +
                                    "EXPECTED_DURATION_IN_SECONDS, FIXED_COST, \r\n" +
                                    "CONVERT(nvarchar(max), SAVED_ACTIVITY), DESIGN_TIME_TYPE, \r\n" +
                                    "LIVE_ACTIVITY.MACHINE_ID, AUTOMATIC, MACHINE_NAMES.MACHINE_NAME\r\n" +
                                    "FROM LIVE_ACTIVITY WITH (NOLOCK), MACHINE_NAMES WHERE LIVE_ACTIVITY.MACHINE_ID = MACHINE_NAMES.MACHINE_ID AND JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND (ACTIVITY_STATUS = @ActiveActivity OR ACTIVITY_STATUS = @SavedActivity OR ACTIVITY_STATUS = @ActiveActivityPendingCompletion) AND PERFORMING_RESOURCE_ID = @ResourceId";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                // Ids are stored as binary in the database; the string form is converted to bytes
                // here and back with ConvertByteToString when rows are read.
                databaseAccessor.AddInParameter(sqlStringCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(sqlStringCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlStringCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                // Convert.ToInt16 on an enum value gives its underlying number, so the three
                // status parameters hold the numeric codes that ACTIVITY_STATUS is compared with.
                databaseAccessor.AddInParameter(sqlStringCommand, "@ActiveActivity", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlStringCommand, "@SavedActivity", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlStringCommand, "@ActiveActivityPendingCompletion", DbType.Int16, Convert.ToInt16(LiveActivityStatus.ActiveActivityPendingCompletion, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlStringCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // Only the first row is read; DISTINCT collapses identical rows, but any further
                // distinct rows for the same node and resource are ignored.
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Check if any record is returned
                    if (databaseReader.Read())
                    {
                        // Create a new summary for this activity
                        summary = new LiveActivitySummary();

                        // Indexes 0 to 17 follow the select list: TYPE at 3 becomes ActivityType,
                        // the converted SAVED_ACTIVITY text at 13 becomes SavedActivity,
                        // DESIGN_TIME_TYPE at 14 becomes NodeType and AUTOMATIC at 16 becomes
                        // AutomaticType.
                        summary.TakenTime = Convert.ToDateTime(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        summary.Library = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        summary.NodeName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        summary.ActivityType = (LiveActivityType)Convert.ToInt32(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        summary.ActivityStatus = (LiveActivityStatus)Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        summary.ActivityDueDate = Convert.ToDateTime(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        summary.UseAdvancedWorkflowRules = Convert.ToInt16(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        summary.SubNodeId = Convert.ToInt16(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        summary.PendingTime = Convert.ToDateTime(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        summary.MonitoringDueDate = Convert.ToDateTime(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        summary.ExpectedCost = Convert.ToDouble(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        summary.ExpectedDurationInSeconds = Convert.ToDouble(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        summary.FixedCost = Convert.ToDouble(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        summary.SavedActivity = Convert.ToString(databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        summary.NodeType = Convert.ToInt16(databaseReader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        summary.MachineId = Convert.ToInt16(databaseReader.GetColumnValue(15), CultureInfo.InvariantCulture);
                        summary.AutomaticType = (AutomaticType)Convert.ToInt16(databaseReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                        summary.MachineName = Convert.ToString(databaseReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Thrown inside the try, but the catch below handles only DbException, so
                        // this reaches the caller as the not-found user error.
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoRecordFound, null);
                    }
                }

                // calculate the time spent and pending times
                TimeSpan workingTimeSpent = TimeSpan.Zero;
                TimeSpan workingPendingTime = TimeSpan.Zero;
                // One local-time reading serves as the end point of all four measurements, so the
                // wall-clock and working values describe the same instant.
                DateTime showPublishDate = System.DateTime.Now;
                // Wall-clock pending time is computed by CalculatePendingDuration from this
                // instant and the loaded summary; it is stored below as PendingTimeInSecs
                // whichever branch runs.
                TimeSpan pendingTime = CalculatePendingDuration(showPublishDate, summary);

                // Wall-clock time spent runs from TakenTime up to now; for example TakenTime
                // 10:00:00 and now 10:05:30 give 330 seconds, and it stays zero when TakenTime is
                // null.
                TimeSpan timeSpentInSecs = new System.TimeSpan(0, 0, 0);
                if (summary.TakenTime != null)
                {
                    timeSpentInSecs = showPublishDate - (DateTime)summary.TakenTime;
                }

                // Working times are taken from the resource's business calendar only when the
                // setting is on and the activity is not automatic; otherwise they equal the
                // wall-clock values.
                if (GlobalSettings.UseBusinessCalendar && !Enums.IsActivityAutomatic(summary.ActivityType))
                {
                    BusinessCalendar businessCalendar = new BusinessCalendar();
                    // The calendar is loaded for the performing resource, so working time follows
                    // that resource's working hours.
                    businessCalendar.LoadData(resourceIdentity.Id);
                    long seconds = 0;
                    if (summary.TakenTime != null)
                    {
                        // When TakenTime has a value, working time spent is computed here, and
                        // working pending time in the block below.
                        businessCalendar.GetWorkingSecondsBetweenDates((DateTime)summary.TakenTime, showPublishDate, ref seconds);
                        // GetWorkingSecondsBetweenDates returns its result through the ref
                        // argument, which is cast to int to build the TimeSpan.
                        workingTimeSpent = new TimeSpan(0, 0, (int)seconds);
                    }

                    // With no PendingTime the working pending time stays zero.
                    if (summary.PendingTime != null)
                    {
                        // Reset because the same variable may still hold the working time spent
                        // from the block above.
                        seconds = 0;
                        if (summary.PendingTime != null && summary.TakenTime != null)
                        {
                            // When the activity has been taken, working pending time runs from
                            // PendingTime to TakenTime, the time the activity waited before being
                            // picked up.
                            businessCalendar.GetWorkingSecondsBetweenDates((DateTime)summary.PendingTime, (DateTime)summary.TakenTime, ref seconds);
                            workingPendingTime = new TimeSpan(0, 0, (int)seconds);
                        }
                        else if (summary.PendingTime != null && summary.TakenTime == null)
                        {
                            // When the activity has not been taken, it is still waiting, so
                            // working pending time runs from PendingTime up to now.
                            businessCalendar.GetWorkingSecondsBetweenDates((DateTime)summary.PendingTime, showPublishDate, ref seconds);
                            workingPendingTime = new TimeSpan(0, 0, (int)seconds);
                        }
                    }
                }
                else
                {
                    workingTimeSpent = timeSpentInSecs;
                    workingPendingTime = pendingTime;
                }

                // The (int) casts drop fractional seconds, so 330.7 seconds is stored as 330.
                summary.TimeSpentInSeconds = (int)timeSpentInSecs.TotalSeconds;
                summary.WorkingTimeSpentInSeconds = (int)workingTimeSpent.TotalSeconds;
                summary.PendingTimeInSecs = (int)pendingTime.TotalSeconds;
                summary.WorkingPendingTimeInSecs = (int)workingPendingTime.TotalSeconds;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return summary;
        }

        /// <summary>
        /// Gets live activity info for a node.
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <returns>Activity summary</returns>
        public LiveActivitySummary GetLiveActivityTypeInfo(JobActivityIdentity jobActivityIdentity)
        {
            // Only the identity and its job id are validated; EmbeddedProcessCount and NodeId go
            // through Convert.ToInt16.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("jobId", jobActivityIdentity.JobId);

            LiveActivitySummary summary = null;

            try
            {
                // Get the database instance for current database
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.None);

                // Sql text to execute
                string sqlCommand = "SELECT LIBRARY , NODE_NAME, TYPE, USE_ADV_WORKFLOW_RULES FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
                // Unlike the resource summary query, this one has no status or resource filter and
                // no NOLOCK hint, so it matches the node row in any status.
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(sqlStringCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(sqlStringCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlStringCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Check if any record is returned
                    if (databaseReader.Read())
                    {
                        // Create a new summary for this activity
                        summary = new LiveActivitySummary();
                        // Only these four fields are filled; every other field of the returned
                        // summary keeps its default value, and the node name is trimmed of
                        // padding.
                        summary.Library = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        summary.NodeName = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        summary.ActivityType = (LiveActivityType)Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        summary.UseAdvancedWorkflowRules = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // A node with no live activity row is reported as a not-found user error
                        // rather than as a null result.
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoRecordFound, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return summary;
        }

        /// <summary>
        /// Gets live execution sequence for nodes in a job.
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns>Node execution sequences</returns>
        public LiveNodeResourceSequenceCollection GetLiveNodeResourceSequencesInJob(JobIdentity jobIdentity)
        {
            // Both the identity and its id are required because the id is converted to a binary
            // parameter.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("JobId", jobIdentity.Id);

            // Created before the query, so a job with no sequence rows yields an empty collection
            // rather than null or an exception.
            LiveNodeResourceSequenceCollection nodeEssCollection = new LiveNodeResourceSequenceCollection();

            try
            {
                // Get the database instance for current database
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.None);

                // Sql text to execute
                string sqlCommand = "SELECT JOB_ID , EMBEDDED_PROCESS_COUNT , NODE_ID, RES_ORDER, RESOURCE_ID, SERVER_ID FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(sqlStringCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Each row becomes one LiveNodeResourceSequence in the order the reader
                    // returns the rows; the query has no ORDER BY.
                    while (databaseReader.Read())
                    {
                        // The job activity identity is rebuilt from job id, embedded process count
                        // and node id, and the resource id is taken from RESOURCE_ID at position
                        // 4.
                        LiveNodeResourceSequence nodeEss = new LiveNodeResourceSequence();

                        // Fill data into the summary
                        nodeEss.JobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        nodeEss.JobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        nodeEss.JobActivityIdentity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        nodeEss.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));

                        // Add the summary in the collection
                        nodeEssCollection.Add(nodeEss);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return nodeEssCollection;
        }

        /// <summary>
        /// Gets usable resources's mail id to whom the activity is assigned
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity identity</param>
        /// <param name="sendTo">Recipient type</param>
        /// <returns>Email-Id's of the usable resources</returns>
        public string GetLiveUsableResourceEmailAddresses(JobActivityIdentity jobActivityIdentity, EmailToType sendTo)
        {
            // The job id must be a non-empty string, since GetLiveUsableResources and the
            // repositories it reaches work from it.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);

            // The result is a semicolon-separated list built up by appending; with two addresses A
            // and B it becomes "A;B", and it stays empty when no address is found.
            string emailAddresses = string.Empty;
            try
            {
                ResourceIdentityCollection usableResources = new ResourceIdentityCollection();
                // Passing false for useAllocationAlgorithm makes GetLiveUsableResources fill the
                // list through GetResources, without names and types.
                GetLiveUsableResources(jobActivityIdentity, usableResources, false, false);
                if (usableResources.Count > 0)
                {
                    // One resource repository from the factory serves every type, member and
                    // address lookup in the loop.
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    foreach (ResourceIdentity resourceIdentity in usableResources)
                    {
                        //// If Send To LSA of RSA type is selected we need to send emails to admins only
                        if (sendTo == EmailToType.LSA)
                        {
                            // The instance created here is replaced by the lookup result on the
                            // next line.
                            ResourceTypeSearch resourceTypeSearch = new ResourceTypeSearch();
                            resourceTypeSearch = resourceRepository.GetResourceType(resourceIdentity.Id);
                            if (resourceTypeSearch.Found)
                            {
                                // Administrator groups and the world group are expanded into their
                                // members on this server, so the addresses of the members are
                                // collected instead of an address for the group.
                                if (resourceTypeSearch.ResourceType == ResourceType.LocalServerAdministratorGroup ||
                                    resourceTypeSearch.ResourceType == ResourceType.ResourceServerAdministratorGroup ||
                                    resourceTypeSearch.ResourceType == ResourceType.SiteAdministratorGroup ||
                                    resourceTypeSearch.ResourceType == ResourceType.WorldGroup)
                                {
                                    // GlobalSettings.ServerId limits the group expansion to
                                    // members on the current server.
                                    ServerIdentity serverIdentity = new ServerIdentity();
                                    serverIdentity.Id = GlobalSettings.ServerId;
                                    ResourceIdentity groupIdentity = new ResourceIdentity();
                                    groupIdentity.Id = resourceIdentity.Id;
                                    ServerResourceCollection serverResourceCollection = resourceRepository.GetMembersInGroupForServer(groupIdentity, serverIdentity);
                                    foreach (ServerResource serverResource in serverResourceCollection)
                                    {
                                        ResourceIdentity serverResourceIdentity = new ResourceIdentity();
                                        serverResourceIdentity.Id = serverResource.Identity.Id;
                                        string emailAdress = resourceRepository.GetResourceEmailAddress(serverResourceIdentity);
                                        // Empty addresses are skipped and duplicates are kept, so
                                        // a resource reached both directly and through a group can
                                        // appear twice.
                                        if (!string.IsNullOrEmpty(emailAdress))
                                        {
                                            if (!string.IsNullOrEmpty(emailAddresses))
                                            {
                                                emailAddresses += ";";
                                            }

                                            emailAddresses += emailAdress;
                                        }
                                    }

                                    // Skips the direct address lookup below, so an expanded group
                                    // adds only its members' addresses.
                                    continue;
                                }
                            }

                            // Resources of any other found type contribute their own address; a
                            // resource whose type is not found contributes nothing in this branch.
                            if (resourceTypeSearch.Found)
                            {
                                string emailAdress = resourceRepository.GetResourceEmailAddress(resourceIdentity);
                                if (!string.IsNullOrEmpty(emailAdress))
                                {
                                    if (!string.IsNullOrEmpty(emailAddresses))
                                    {
                                        emailAddresses += ";";
                                    }

                                    emailAddresses += emailAdress;
                                }
                            }
                        }
                        else
                        {
                            // For any recipient type other than LSA, every usable resource
                            // contributes its own address with no type check or group expansion.
                            string emailAdress = resourceRepository.GetResourceEmailAddress(resourceIdentity);
                            if (!string.IsNullOrEmpty(emailAdress))
                            {
                                if (!string.IsNullOrEmpty(emailAddresses))
                                {
                                    emailAddresses += ";";
                                }

                                emailAddresses += emailAdress;
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            // Only DbException is translated above; any other exception from the repository calls
            // passes through unchanged.
            return emailAddresses;
        }

        /// <summary>
        /// Gets usable resources for a node
        /// </summary>
        /// <param name="jobActivityIdentity">JobActivityIdentity</param>
        /// <param name="usableResources">usable resources for the node</param>
        /// <param name="useAllocationAlgorithm">specify if allocation algorithm should be used to evaluate usable resources or LIVE_NODE_USABLE_RES table should be checked for resources</param>
        /// <param name="retrieveResourceNameAndType">should also retrieve resource name and type</param>
        /// <returns>True if allocation algorithm used.</returns>
        public bool GetLiveUsableResources(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection usableResources, bool useAllocationAlgorithm, bool retrieveResourceNameAndType)
        {
            // The caller owns usableResources; the method only adds to it and never clears it, so
            // entries already in the collection are kept.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("usableResources", usableResources);

            bool algorithmUsed = false;

            try
            {
                // Chooses between computing the resources with GetActivityResources and retrieving
                // them with GetResources, as the useAllocationAlgorithm parameter selects.
                if (useAllocationAlgorithm)
                {
                    bool repetitionRequired = false;
                    // The repetitionRequired output is not read; the computed resources are
                    // appended to the caller's collection.
                    usableResources.AddRange(this.GetActivityResources(jobActivityIdentity, out repetitionRequired));
                }
                else
                {
                    // Only this branch sets the return value, taking it from GetResources;
                    // retrieveResourceNameAndType is passed on only here.
                    algorithmUsed = this.GetResources(jobActivityIdentity, usableResources, retrieveResourceNameAndType);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            // In the useAllocationAlgorithm branch this stays false.
            return algorithmUsed;
        }

        /// <summary>
        /// Get the node name,event names and CS of milestone and event
        /// </summary>
        /// <param name="processActivityIdentity">Identity</param>
        /// <param name="milestone">milestone identity</param>
        /// <param name="eventIdentity">event identity</param>
        /// <param name="branchingDefaultNodeId">Default Branching Node Id</param>
        /// <param name="runtimeSetting">runtime setting</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public void GetNodeExtraData(ProcessActivityIdentity processActivityIdentity, MilestoneSummary milestone, EventIdentity eventIdentity, out short branchingDefaultNodeId, out short runtimeSetting)
        {
            // Process id must be non-empty because it becomes a binary parameter; milestone and
            // eventIdentity must exist because the method writes into them.
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processActivityIdentity.ProcessId);
            ArgumentValidator.ValidateForNotNull("milestone", milestone);
            ArgumentValidator.ValidateForNotNull("eventIdentity", eventIdentity);

            // The outputs start at zero so they have defined values when no node row is found, in
            // which case the method returns normally and leaves milestone and eventIdentity
            // unchanged.
            branchingDefaultNodeId = 0;
            runtimeSetting = 0;

            try
            {
                // Get the database instance for current database
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.None);

                // Sql text to execute
                string sqlCommand = "SELECT MILESTONE_COMPLETED, MILESTONE_COMPLETED_SCOPE, EVENT_COMPLETED, EVENT_COMPLETED_SCOPE, BRANCHING_DEF_NODE_ID,RUNTIME_SETTINGS FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(sqlStringCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityIdentity.ProcessId));
                // The version is sent as a decimal parameter, as given by
                // processActivityIdentity.Version.
                databaseAccessor.AddInParameter(sqlStringCommand, "@Version", DbType.Decimal, processActivityIdentity.Version);
                databaseAccessor.AddInParameter(sqlStringCommand, "@NodeId", DbType.Int16, Convert.ToInt16(processActivityIdentity.NodeId, CultureInfo.InvariantCulture));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Check if any record is returned
                    if (databaseReader.Read())
                    {
                        // Get the field values
                        milestone.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        // Scope columns may be NULL; the milestone and event scopes are set only
                        // when a value is present, otherwise they keep what the caller put there.
                        if (!databaseReader.IsDBNull(1))
                        {
                            milestone.Scope = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }

                        // The event name comes from EVENT_COMPLETED and is trimmed, like the
                        // milestone name from MILESTONE_COMPLETED.
                        eventIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        if (!databaseReader.IsDBNull(3))
                        {
                            eventIdentity.Scope = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        // Get the  default branching node id
                        if (!databaseReader.IsDBNull(4))
                        {
                            // A NULL BRANCHING_DEF_NODE_ID is reported as 0, the same value the
                            // output has when no row is found.
                            branchingDefaultNodeId = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            branchingDefaultNodeId = 0;
                        }

                        // RUNTIME_SETTINGS is read without a NULL check, unlike the scope and
                        // branching columns.
                        runtimeSetting = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                // As in the other methods, the database error is wrapped with
                // ErrorCode.DatabaseError, keeping the original DbException as the inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }
    }
}
