/*
 * Declares the storage contract for workflow activities. Design-time activities are addressed by
 * process and node identities, and live activities by job, embedded process count, node and
 * sometimes sub-node. Those live-activity keys are passed either as identity objects or as raw
 * jobId, embeddedProcessCount and nodeId arguments. Most members read or change a live activity's
 * status, its resource sequence or its usable resources. Design-time Add and Update methods return
 * a NodeIdentity. The Get method for each activity type returns void and takes an object of that
 * type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Handle the activities on ADC
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required for port")]
    public interface IActivityRepository
    {
        #region Not Ported

        void UpdateJobExpectedFinishTime(JobIdentity jobIdentity, DateTime jobExpectedFinishTime);
        ProcessActivityIdentity GetProcessActivityIdentity(ProcessActivityIdentity processActivityIdentity);
        JobActivityIdentity GetJobActivityIdentity(JobActivityIdentity jobActivityIdentity);
        ActivitySettings GetCaptureActivitySettings(ProcessActivityIdentity activityIdentity);

        /// <summary>
        /// Takes a JobStatus and a LiveActivityStatus in one call, so the caller supplies the job's
        /// new state and the activity's new state together rather than through two updates.
        /// </summary>
        void CancelActivity(ResourceIdentity resource, JobActivityIdentity jobActivityIdentity, JobStatus jobStatus,
                            LiveActivityStatus activityStatus);

        void DeleteJobActivity(JobActivityIdentity jobActivityIdentity);
        Activities.WorkQueue GetWorkQueue(ResourceIdentity resource, JobActivityFilter activityFilter);
        JobActivitySummaryCollection RetrieveAllTakenActivitiesForResource(string resourceId);
        LiveActivity GetLiveActivity(JobActivityIdentity jobActivityIdentity);
        JobActivitySummaryCollection GetAutoActivities(JobActivityFilter activityFilter);
        /// <summary>
        /// Returns only a bool, not an identity, so the caller learns the outcome of the add but
        /// any key for the new live activity has to come from the LiveActivity object it passed in.
        /// </summary>
        bool AddLiveActivity(LiveActivity liveActivity);
        LiveActivitySummaryCollection GetLiveActivities(JobIdentity jobIdentity);
        LiveActivitySummary GetLiveActivitySummary(JobActivityIdentity jobActivityIdentity);
        ProcessActivitySummary GetProcessActivitySummary(ProcessActivityIdentity processActivityIdentity);
        /// <summary>
        /// outputVariables defaults to null, so callers that need only the variables picked by
        /// variableInputOutput can leave it out.
        /// </summary>
        InputOutputVariables GetActivityInputOutputVariables(ProcessActivityIdentity processActivityIdentity, VariableInputOutput variableInputOutput, VariableCollection outputVariables = null);
        JobActivityIdentityCollection GetJobActivitiesForUser(JobActivityUserFilter jobActivityUserFilter);

        /// <summary>
        /// Each design-time Add or Update method takes one activity type and returns a
        /// NodeIdentity; the matching Get method further down takes the same type and returns void.
        /// </summary>
        NodeIdentity AddOrdinaryActivity(OrdinaryActivity ordinaryActivity);

        NodeIdentity AddCaptureActivity(ActivityNode captureActivity);
        NodeIdentity AddDotNetActivity(DotNetActivity dotNetActivity);
        NodeIdentity AddWebServiceActivity(WebServiceActivity webServiceActivity);
        /// <summary>
        /// Script, sleep, design and job owner activities are stored through Update methods, yet
        /// these return a NodeIdentity in the same way as the Add methods.
        /// </summary>
        NodeIdentity UpdateScriptActivity(ScriptActivity scriptActivity);
        NodeIdentity AddXmlActivity(XmlActivity xmlActivity);
        NodeIdentity UpdateSleepActivity(SleepActivity sleepActivity);
        NodeIdentity AddCSharpScriptActivity(CSharpScriptActivity scriptActivity);
        NodeIdentity AddVBDotNetScriptActivity(VBDotNetScriptActivity scriptActivity);
        NodeIdentity UpdateDesignActivity(DesignActivity designActivity);
        NodeIdentity AddDataAccessActivity(DataAccessActivity dataAccessActivity);

        NodeIdentity AddResourceInfoActivity(ResourceInfoActivity resourceInfoActivity);

        NodeIdentity UpdateJobOwnerActivity(JobOwnerActivity jobOwnerActivity);
        NodeIdentity AddJobVariableInfoActivity(JobVariableInfoActivity jobVariableInfoActivity);
        NodeIdentity AddCreateNewJobActivity(CreateNewJobActivity createNewJobActivity);
        NodeIdentity AddCreateSubJobActivity(CreateSubJobActivity createSubJobActivity);

        #endregion

        /// <summary>
        /// Both this method and the next take the same process, resource summary and job activity
        /// triple; only this one takes isLoggedOnUser and reports its outcome as a bool.
        /// </summary>
        bool UpdateLiveActivity(ProcessIdentity processIdentity, ResourceSummary resource, JobActivityIdentity jobActivityIdentity, bool isLoggedOnUser);
        PerformingResource GetActivityPerformingResource(ProcessIdentity processIdentity, ResourceSummary resource, JobActivityIdentity jobActivityIdentity);

        string GetActivityName(JobActivityIdentity jobActivityIdentity);
        List<string> GetActivityNames(ProcessIdentity processIdentity, bool manualOnly);
        /// <summary>
        /// The pool id is a short here and in GetSTActivityPoolId, which addresses the activity by
        /// raw jobId, embeddedProcessCount and nodeId instead of an identity object.
        /// </summary>
        short GetLiveActivityPoolId(JobActivityIdentity jobActivityIdentity);
        int GetLiveActivityResourceCount(JobNodeIdentity jobNodeIdentity);
        /// <summary>
        /// Takes no job, process or activity argument, so the caller cannot narrow which live
        /// activities at currentStatus are moved to newStatus.
        /// </summary>
        void UpdateAllStatus(LiveActivityStatus currentStatus, LiveActivityStatus newStatus);
        /// <summary>
        /// These loaders return void, so any data they read can reach the caller only through the
        /// activity object passed in or through other state; callers must pass an existing
        /// instance, not expect a new one back.
        /// </summary>
        void GetCreateNewJobActivity(CreateNewJobActivity createNewJobActivity);
        void GetCreateSubJobActivity(CreateSubJobActivity createSubJobActivity);
        void GetScriptActivity(ScriptActivity scriptActivity);
        void GetCSharpScriptActivity(CSharpScriptActivity scriptActivity);
        void GetVBDotNetScriptActivity(VBDotNetScriptActivity scriptActivity);
        void GetDataAccessActivity(DataAccessActivity dataAccessActivity);
        void GetWebServiceActivity(WebServiceActivity webServiceActivity);
        void GetDotNetActivity(DotNetActivity dotNetActivity);
        /// <summary>
        /// getRuntimeData is the only extra switch among the per-type loaders in this block.
        /// </summary>
        void GetXmlActivity(XmlActivity xmlActivity, bool getRuntimeData);
        void GetOrdinaryActivity(OrdinaryActivity ordinaryActivity);
        void GetCaptureActivity(ActivityNode captureActivity);
        void GetDesignActivity(DesignActivity designActivity);
        void GetSleepActivity(SleepActivity sleepActivity);
        void GetJobOwnerActivity(JobOwnerActivity jobOwnerActivity);
        void GetJobVariableInfoActivity(JobVariableInfoActivity jobVariableInfoActivity);
        void GetResourceInfoActivity(ResourceInfoActivity resourceInfoActivity);
        /// <summary>
        /// Resource sequence order is a short here, in GetLiveActivityResourceSeqUsingOrder and in
        /// DeleteOldLASequenceUsingOrderNo, so each value a caller passes must fit from -32768 to
        /// 32767.
        /// </summary>
        int GetLiveActivityResourceSeqCountExclOrder(JobNodeIdentity jobNodeIdentity, short excludeOrder);
        ResourceIdentityCollection GetLiveActivityResourceSeqUsingOrder(JobActivityIdentity jobActivityIdentity, short order);
        int GetLiveActivityResourceSeqCount(JobNodeIdentity jobNodeIdentity);
        LiveActivitySummaryCollection GetOnHoldActivitiesInfoForJob(JobIdentity jobIdentity);
        JobActivityIdentityCollection GetOverdueActivitiesWithPriority(short priority);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        JobActivityIdentityCollection GetOverdueActivities();
        LiveActivityCollection UpdateActivitiesOfJob(JobIdentity jobIdentity);
        void ReleaseActiveActivitiesForResource(ResourceIdentity resourceIdentity);
        LiveActivitySummaryCollection GetLiveActivitySubNodes(JobActivityIdentity jobActivityIdentity);
        /// <summary>
        /// activitiesRequired is an int count passed together with the status and run-time type
        /// filters.
        /// </summary>
        JobActivityIdentityCollection GetActivitiesOfType(LiveActivityStatus status, RuntimeActivityType activityType, int activitiesRequired);
        MilestoneSummary GetActivityCompleteMilestone(ProcessActivityIdentity processActivityIdentity);
        EventIdentity GetActivityCompleteEvent(ProcessActivityIdentity processActivityIdentity);
        JobActivityIdentity GetInfoForLiveActivityUsingNodeNameAndProcess(JobActivityIdentity jobActivity);
        JobActivityIdentity GetInfoForLiveActivityUsingNodeName(JobActivityIdentity jobActivity);
        /// <summary>
        /// The embedded process count comes back as a short, the same type the raw-key members
        /// below take for embeddedProcessCount.
        /// </summary>
        short GetEPCountForActivityUsingNodeId(JobActivityIdentity jobActivityIdentity);
        TriggerCollection GetActivityEscalations(ProcessActivityIdentity processActivityIdentity);
        /// <summary>
        /// Returns the order as an int while the members that take an order use short, so a value
        /// from here needs an explicit narrowing cast before it is passed on; 40000, for instance,
        /// does not fit in a short.
        /// </summary>
        int GetLatestLiveNodeSequenceOrder(string jobId, short embeddedProcessCount, short nodeId);
        void DeleteAllLASequenceEntries(string jobId, short embeddedProcessCount, short nodeId);
        void DeleteNonActiveActivity(string jobId, short embeddedProcessCount, short nodeId);
        /// <summary>
        /// Addresses the activities by jobId and embeddedProcessCount only, with no nodeId, whereas
        /// DeleteActivitiesFromJobUsingEPList takes a list of embedded process counts for one job.
        /// </summary>
        void DeleteActivitiesFromProcess(string jobId, short embeddedProcessCount);
        void DeleteActivityUsingSubNodeId(JobActivityIdentity jobActivity);
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        void DeleteAllActivitiesFromJob(string jobId, bool updateJobHistory);
        void DeleteAllNonActiveActivitiesFromJob(string jobId);
        void DeleteLiveActivityResourcesUsingStatus(string jobId, short embeddedProcessCount, short nodeId, LiveActivityStatus status);
        LiveActivityExtraData GetLiveActivityExtraData(string jobId, short embeddedProcessCount, short nodeId);
        short GetSTActivityPoolId(string jobId, short embeddedProcessCount, short nodeId);
        void DeleteActivitiesFromJobUsingEPList(string jobId, List<short> embeddedProcessCountList);
        /// <summary>
        /// This method and its sub-node variant take both the original and the new status, unlike
        /// UpdateLiveActivityStatus, which takes only the new one.
        /// </summary>
        void ChangeStatusFromTo(string jobId, short embeddedProcessCount, short nodeId, LiveActivityStatus originalStatus, LiveActivityStatus newStatus);
        void ChangeStatusFromToUsingSubNodeId(string jobId, short embeddedProcessCount, short nodeId, short subNodeId, LiveActivityStatus originalStatus, LiveActivityStatus newStatus);
        /// <summary>
        /// Returns the affected live activities as a collection, while
        /// ChangeStatusOfActivitiesInJobFromTo below returns void.
        /// </summary>
        LiveActivityCollection ChangeStatusOfActivitiesInJob(JobIdentity jobIdentity, LiveActivityStatus newStatus);
        void ChangeStatusOfActivitiesInJobFromTo(JobIdentity jobIdentity, LiveActivityStatus originalStatus, LiveActivityStatus newStatus);
        /// <summary>
        /// The only FromTo status change here that returns a value (an int) and the only one with
        /// the updateDocsAndPageCount flag.
        /// </summary>
        int ChangeStatusOfActivityFromTo(JobActivityIdentity jobActivityIdentity, LiveActivityStatus originalStatus, LiveActivityStatus newStatus, bool updateDocsAndPageCount);
        void DeleteAllActivitiesFromAssociatedJobs(string caseId, JobIdentityCollection associatedJobIds);
        /// <summary>
        /// Takes the status as a raw short rather than LiveActivityStatus, as does
        /// GetLiveActivitiesOfStatus.
        /// </summary>
        int GetNumberOfActivitiesInJobWithStatus(JobIdentity jobIdentity, short status);
        /// <summary>
        /// Each bool is paired with the argument after it: usingJobId with jobIdentity, usingStatus
        /// with status. Every argument must still be passed, so a status-only count needs
        /// usingJobId false plus some jobIdentity value.
        /// </summary>
        int GetNumberOfActivitiesUsingCriteria(bool usingJobId, JobIdentity jobIdentity, bool usingStatus, LiveActivityStatus status);
        LiveActivitySummaryCollection GetActivitiesForProcessMinInfo(JobIdentity jobIdentity);
        void UpdateLiveActivityStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus newStatus);
        LiveActivityExtraData UpdatePendingAndSavedActivityStatus(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity);
        /// <summary>
        /// testDebugMode defaults to false, while getNameAndType and validateUser must always be
        /// given. The method returns void, so a failed validation cannot be reported through a
        /// return value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default parameter is required")]
        void ValidateActivityResources(JobActivityIdentity jobActivityIdentity, ResourceSummary resource, ResourceSummaryCollection associatedResourceGroups, bool getNameAndType, bool validateUser, bool testDebugMode = false);
        bool CheckIfValidResource(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity, string resources);
        /// <summary>
        /// The bool result is the only return value, so the usable resources found can reach the
        /// caller only by filling the usableResources collection it passes in.
        /// </summary>
        bool GetLiveUsableResources(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection usableResources, bool useAllocationAlgorithm, bool retrieveResourceNameAndType);
        JobActivityIdentityCollection GetActivitiesForUserForJobWithStatus(ResourceIdentity resource, JobIdentity jobIdentity, LiveActivityStatus status);
        JobActivityIdentityCollection GetActivitiesForJobWithStatusMinInfo(JobIdentity jobIdentity, LiveActivityStatus status);
        LiveActivityCollection GetActivitiesWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus);
        LiveActivitySummaryCollection GetActivityIdsInJob(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status);
        int GetNumberOfActivitiesInProcessWithStatusExceptNodeId(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status);
        int GetNumberOfActivitiesInProcessWithStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status);
        int GetNumberOfActivitiesInJobWithStatusExceptNodeId(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status);
        JobActivityIdentityCollection GetAllActivitiesWithStatusForUser(ResourceIdentity resourceIdentity, LiveActivityStatus status);
        LiveActivityCollection GetAllActivitiesInJob(JobIdentity jobIdentity);
        JobActivitySummaryCollection GetPendingActivitiesForJob(JobIdentity jobIdentity, ActivityTypeFilters activityTypeFilters);
        LiveActivitySummary GetLiveActivitySummaryForResource(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity);
        LiveActivitySummary GetLiveActivityTypeInfo(JobActivityIdentity jobActivityIdentity);
        LiveNodeResourceSequenceCollection GetLiveNodeResourceSequencesInJob(JobIdentity jobIdentity);
        string GetLiveUsableResourceEmailAddresses(JobActivityIdentity jobActivityIdentity, EmailToType sendTo);
        /// <summary>
        /// Both out parameters must be declared by the caller, and every implementation must assign
        /// branchingDefaultNodeId and runtimeSetting before returning normally.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        void GetNodeExtraData(ProcessActivityIdentity processActivityIdentity, MilestoneSummary milestone, EventIdentity eventIdentity, out short branchingDefaultNodeId, out short runtimeSetting);
        LiveActivity GetActivityDetails(JobActivityIdentity jobActivityIdentity, bool getActivityDescription);
        JobEscalationCollection GetAllActivityEscalationsForJob(JobIdentity jobIdentity);
        void UpdateTargetDueDateForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration);
        void UpdateTargetDurationForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration);
        void UpdatePriorityForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, short priority);
        /// <summary>
        /// The out bool biasOnWaitingResources is returned alongside the resource collection, so
        /// callers receive both values from a single call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        ResourceIdentityCollection GetActivityResources(JobActivityIdentity jobActivity, out bool biasOnWaitingResources);
        JobActivityIdentityCollection GetReadOnlyActivitiesForSupervisor(ResourceIdentity resourceIdentity, JobIdentity jobIdentity, LiveActivityStatus status);
        LiveActivityCollection GetActiveActivitiesOfTypeDetailsForJob(JobIdentity jobIdentity, RuntimeActivityType activityType);
        /// <summary>
        /// The priority increase is a short and the due-date increase a long count of seconds;
        /// raising the due date by one day means passing 86400.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed")]
        void RaisePriorityAndDueDate(JobActivityIdentity jobActivityIdentity, short priorityToRaiseBy, long secondsToRaiseDueDateBy);
        JobActivitySummaryCollection RetrieveActivitiesOfStatusWithResourceIds(LiveActivityStatus status);
        LiveActivityCollection GetActivitiesForJobWithStatus(JobIdentity jobIdentity, LiveActivityStatus status);
        /// <summary>
        /// alreadySaved is supplied by the caller, so the method is told whether a saved entry
        /// already exists instead of determining it from the returned value, as it returns void.
        /// </summary>
        void SaveActivity(JobActivityIdentity jobActivityIdentity, ResourceIdentity resource, SavedActivity savedActivity, bool alreadySaved);
        void TakePendingActivity(LiveActivity liveActivity, ResourceSummaryCollection associatedResourceGroups);
        void UpdateDotNetActivityForReadyForReviewNodes();
        void UpdateDotNetActivityForIntegrationNode(IntegrationActivityDetails integrationActivityDetails, IntegrationSiteIdDetailsCollection siteIdDetails);

        JobActivities GetActivities(ResourceIdentity resource, JobActivityFilter activityFilter);
        JobActivities GetActivitiesForCase(ResourceIdentity resource, CaseIdentity caseIdentity, JobActivityFilter activityFilter);

        /// <summary>
        /// Both values come back through out parameters; automatic is a short rather than a bool.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        void GetDesignTimeActivityDetails(ProcessIdentity processIdentity, short nodeId, out ActivityType activityType, out short automatic);
        /// <summary>
        /// All nine arguments must be passed on each call. useSameAsPrevious pairs with
        /// sameAsPreviousType, and resourceType pairs with specificActivityNodeId.
        /// overwriteUsableResources decides how usableResources is applied.
        /// </summary>
        void SaveResourceInformation(ProcessIdentity processIdentity, short nodeId, ActivityResourceCollection usableResources, ActivityResourceCollection dynamicResources, bool overwriteUsableResources, bool useSameAsPrevious, SameAsResourceType sameAsPreviousType, SpecificActivityResourceType resourceType, short specificActivityNodeId);
        /// <summary>
        /// The caller names the stored procedure to run in storedProcName and passes a
        /// PerformanceDetailsCollection, which is also the return type.
        /// </summary>
        PerformanceDetailsCollection GetActivityPerformanceStats(PerformanceDetailsCollection performanceDetails, string storedProcName);

        /// <summary>
        /// Returns a string while also taking an XmlDocument and a cached map-control XML string,
        /// so the XML inputs and the result travel separately.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetXmlActivitiesForJobWithStatus(string jobId, LiveActivityStatus status, XmlDocument xmlDoc, string cachedMapControlXml, string processId);

        void GetActivityInfo(ProcessSummary processSummary, ActivityNode activityNode);
        /// <summary>
        /// loadActivitySettings defaults to true, so a call with only runtimeData also loads
        /// activity settings.
        /// </summary>
        void GetActivityRuntimeData(NodeRuntimeData runtimeData, bool loadActivitySettings = true);
        void GetStandardActivityVariables(ProcessIdentity processIdentity, ActivityNode activityNode);
        void AddStandardActivityVariables(ActivityNode activityNode);
        /// <summary>
        /// Takes a collection of statuses rather than one, and useEmbeddedProcessCount decides
        /// whether the job identity's embedded process count takes part.
        /// </summary>
        LiveActivityCollection GetActivityCountAndDetailsInJobWithStatus(JobIdentity jobIdentity, ActivityStatusCollection activityStatuses, bool useEmbeddedProcessCount);
        NodeIdentityCollection GetActiveNodesForUpgrade(JobIdentity jobIdentity, ProcessIdentity processIdentity);
        void DeleteOldLASequenceUsingOrderNo(JobActivityIdentity jobActivityIdentity, short resourceOrder);
        void DeleteLiveActivityResources(JobActivityIdentity job, ResourceIdentityCollection resources);
        /// <summary>
        /// useStartDate and useEndDate pair with startDate and endDate; both dates must be passed
        /// even when their flag is false, and status is a raw short.
        /// </summary>
        LiveActivityCollection GetLiveActivitiesOfStatus(DateTime startDate, DateTime endDate, short status, bool useStartDate, bool useEndDate);
        /// <summary>
        /// Takes the resource and a LockActivitiesFilter and returns the locked activities as a
        /// LockedActivityCollection.
        /// </summary>
        LockedActivityCollection LockActivities(ResourceIdentity resourceIdentity, LockActivitiesFilter activityFilter);
        /// <summary>
        /// The timeout is an int in minutes; a value of 30 means activities older than thirty
        /// minutes by the implementation's measure.
        /// </summary>
        LiveActivityCollection ResetTimedOutActivities(LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes);
        string GetActivityPrecondition(LiveActivity activity);
        JobActivitiesSummaryCollection GetActivitiesSummary(ResourceIdentity resource, JobActivitySummaryFilter activitySummaryFilter);
        /// <summary>
        /// Returns an int node id although node ids elsewhere in this interface are shorts, so
        /// callers narrowing it must handle values beyond the short range.
        /// </summary>
        int RetrieveMaxNodeId(ProcessIdentity processIdentity, JobIdentity jobIdentity, LiveActivityType activityType);
        void AddLiveActivitySequentialResource(JobActivityIdentity jobActivity, ActivityResource resource);
        /// <summary>
        /// updateEntry and dueDate are passed with the trigger, so the due date is supplied by the
        /// caller rather than derived from the trigger argument alone.
        /// </summary>
        void AddLiveActivityTrigger(JobActivityIdentity jobActivity, Trigger trigger, bool updateEntry, DateTime dueDate);
        void AddLiveActivityResource(JobActivityIdentity jobActivity, ActivityResource resource, ResourceStatus status);
        void DeleteLiveActivityResourceUsingResourceId(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity);
        ActivityThresholdOutput GetAllActivitiesInfo(ActivityDataCollection activityCollection);
        /// <summary>
        /// Returns a RagStatus for one design-time node given a due date, with the process and a
        /// short node id instead of a NodeIdentity.
        /// </summary>
        RagStatus GetActivitySlaDuration(ProcessIdentity processIdentity, short nodeId, DateTime dueDate);
        void UpdateLiveActivityDueDate(LiveActivity liveActivity, bool resetException);
        Variable GetDocOrFolderVariableForCaptureActivity(JobType jobType, short nodeId, ProcessIdentity processIdentity, bool embeddedProcess);
        LiveActivity GetNextActivity(string jobId, short nodeId, short embeddedProcessCount);
        LiveActivityCollection GetPendingActivities(string jobId);
        SameAsResource GetPreviousActivityResourceInfo(ProcessIdentity processIdentity, NodeIdentity activityNodeIdentity);
        /// <summary>
        /// useSubNodeId chooses whether the live activity's sub-node id takes part in finding the
        /// usable resources.
        /// </summary>
        ResourceIdentityCollection GetLiveUsableResourcesUsingAdvanceWorkflowRules(string jobId, LiveActivity liveActivity, bool useSubNodeId);
        /// <summary>
        /// isCapture and isManual are two independent flags, so a caller sets both when counting
        /// activities between fromDate and toDate.
        /// </summary>
        int GetNumberOfActivitiesExecutedBetweenDates(DateTime fromDate, DateTime toDate, bool isCapture, bool isManual);
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "ok")]
        bool IsExcludedFromActivity(string resourcesString, JobActivityIdentity jobActivity);

        /// <summary>
        /// Same arguments as UpdateLiveActivityStatus; this one targets the previous status rather
        /// than the current one.
        /// </summary>
        void UpdateLiveActivityPreviousStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus newStatus);

        /// <summary>
        /// Takes both a CreateNewJobActivity and a CreateSubJobActivity in one call, and
        /// isInputVariable selects input or output mappings.
        /// </summary>
        VariableMappingCollection GetCreateNewJobInputOutputVariables(CreateNewJobActivity createNewJobActivity, CreateSubJobActivity createSubJobActivity, bool isInputVariable);
    }
}
