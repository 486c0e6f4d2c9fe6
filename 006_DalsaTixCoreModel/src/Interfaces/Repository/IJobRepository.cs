using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Common.ErrorHandling.FaultData;
using JobDocumentCollection = DalsaTix.Core.Model.Jobs.JobDocumentCollection;


namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using JobMilestone = DalsaTix.Core.Model.Jobs.JobMilestone;
    /// <summary>
    /// Interface for access (read/write) to jobs (workload items) in the database
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public interface IJobRepository
    {

        /// <summary>
        /// 
        /// Method to update the jobs status to the status specified for the given job ID
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="status">
        /// </param>
        /// <param name="cost">
        /// </param>
        /// <param name="suspendReason">
        /// </param>
        /// <param name="ignoreFinishTime">
        /// </param><returns>
        /// returns int value</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required when suspended with reason")]
        int UpdateJobStatus(JobIdentity jobIdentity, JobStatus status, double cost, string suspendReason = null, bool ignoreFinishTime = false);

        /// <summary>
        /// This method updates Job Status to De-Archiving
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns>Value returned Updated Status Lock</returns>
        int UpdateJobStatusToDeArchiving(JobIdentity jobIdentity);

        /// <summary>
        /// Gets the process details for the jobid
        /// </summary>
        /// <param name="jobIdentity"> JobIdentity</param>
        /// <returns> JobProcess</returns>
        JobProcess GetJobProcess(JobIdentity jobIdentity);

        /// <summary>
        /// Updates the Status of Associated Cases/ AssociateJobs
        /// </summary>
        /// <param name="jobId">id of caselprocess/associated job</param>
        /// <param name="jobStatus">status of caselprocess/associated job</param>
        /// <param name="checkForOldStatus">bool checkForOldStatus</param>
        /// <param name="jobPreviousStatus">previous status of caseprocess</param>
        /// <param name="ignoreFinishTimeForAssociatedCaseJobs">bool ignoreFinishTimeForAssociatedCaseJobs</param>
        void UpdateStatusOfAssociatedJobs(string jobId, JobStatus jobStatus, bool checkForOldStatus, JobStatus jobPreviousStatus, bool ignoreFinishTimeForAssociatedCaseJobs);

        /// <summary>
        /// Method to add a job (i.e. new row) to the jobs table
        /// </summary>
        /// <param name="resource">
        /// </param>
        /// <param name="job">
        /// </param><returns>
        /// returns JobIdentity</returns>
        JobIdentity AddJob(ResourceIdentity resource, Job job);

        /// <summary>
        /// Purge the jobs of state Active, Held, New, Forwarded, Waiting, Planned and Req Publish
        /// </summary>
        /// <param name="useFromDate"></param>
        /// <param name="fromDate"></param>
        /// <param name="useToDate"></param>
        /// <param name="toDate"></param>
        void PurgeLiveJobs(bool useFromDate, DateTime fromDate, bool useToDate, DateTime toDate);

        /// <summary>
        /// Purge Jobs from Live DB with Job states Archived Moved and Completed 
        /// </summary>
        /// <param name="useFromDate">useFromDate</param>
        /// <param name="fromDate">fromDate</param>
        /// <param name="useToDate">useToDate</param>
        /// <param name="toDate">toDate</param>
        /// <param name="jobIds">Job Ids</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        void PurgeFinishedJobs(bool useFromDate, DateTime fromDate, bool useToDate, DateTime toDate, string jobIds = null);

        /// <summary>
        /// Purge jobs from Historical DB
        /// </summary>
        /// <param name="useFromDate">useFromDate</param>
        /// <param name="fromDate">fromDate</param>
        /// <param name="useToDate">useToDate</param>
        /// <param name="toDate">toDate</param>
        /// <param name="jobIds">Job Ides</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        string PurgeArchivedJobs(bool useFromDate, DateTime fromDate, bool useToDate, DateTime toDate, string jobIds = null);

        /// <summary>
        /// Method to get the job language.
        /// </summary>
        /// <param name="jobId">Get the langauge for the supplied job id.</param>
        /// <returns>theLanguage</returns>
        string GetJobLanguage(string jobId);

        /// <summary>
        /// Method to set the job language.
        /// </summary>
        /// <param name="jobId">Set the langauge for the supplied job id.</param>
        /// <param name="languageName">Set the langauge for the supplied job id.</param>
        void SetJobLanguage(string jobId, string languageName);

        /// <summary>
        /// Method to get the job source.
        /// </summary>
        /// <param name="jobId"> Get the source for the supplied job id.</param>
        /// <returns>Source of the Job</returns>
        string GetJobSource(string jobId);

        /// <summary>
        /// Method to update the job source.
        /// </summary>
        /// <param name="jobId">Update the source for the supplied job id.</param>
        /// <param name="jobSource">source for the job</param>
        void UpdateJobSource(string jobId, string jobSource);

        /// <summary>
        /// Method to update the customer data for the supplied job
        /// </summary>
        /// <param name="jobId">Update the  data for the supplied job id.</param>
        /// <param name="customerData"> To hold customer data.</param>
        void UpdateCustomerData(string jobId, string customerData);

        /// <summary>
        /// Method to get the job summary information for the supplied activity.
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="databaseErrorForNoRows"> For updating isDataBaseError Flag </param><returns>
        /// returns job summary information</returns>
        JobSummary GetProcessDetails(JobIdentity jobIdentity, bool databaseErrorForNoRows);

        /// <summary>
        /// Method to add a history item (if history is enabled) to the history table.
        /// </summary>
        /// <param name="jobHistory">
        /// </param>
        void AddJobHistory(JobHistory jobHistory);

        /// <summary>
        /// This Methods get the Job history information using JobId/subJobId Input
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="jobHistoryFilter">JobHistoryFilter</param>
        /// <param name="useSubJobId">Indicates using sub JobId to get the history</param>
        /// <returns>JobHistoryCollection</returns>
        JobHistoryCollection GetJobHistory(JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter, bool useSubJobId);

        /// <summary>
        /// Method to get the history for the specified resource and node.
        /// </summary>
        /// <param name="jobHistoryFilter">
        /// </param>
        /// <param name="filter">
        /// </param>
        /// <param name="resourceIdentity">
        /// </param>
        /// <param name="checkForJobViewAccess">True - to check user permission to view job</param>
        /// <param name="useFilterLiveJob">True - if to include LiveJob in job filter</param>
        /// <returns>
        /// returns job history collection</returns>
        JobHistoryCollection GetProcessHistory(JobHistoryFilter jobHistoryFilter, JobFilter filter, ResourceIdentity resourceIdentity, bool checkForJobViewAccess, bool useFilterLiveJob);

        /// <summary>
        /// Method to get the node count in job history
        /// </summary>
        /// <param name="jobNodeIdentity">
        /// </param>
        /// <returns>
        /// returns int value</returns>
        int GetNodeCountInJobHistory(JobNodeIdentity jobNodeIdentity);

        /// <summary>
        /// Method to delete embedded process
        /// </summary>
        /// <param name="jobId">
        /// </param>
        /// <param name="embeddedProcessCount">
        /// </param>
        void DeleteEmbeddedProcesses(string jobId, short embeddedProcessCount);

        /// <summary>
        /// Get no of times decision path executed
        /// </summary>
        /// <param name="originJobNodeIdentity">
        /// </param>
        /// <param name="destinationJobNodeIdentity">
        /// </param><returns>
        /// returns int value</returns>
        int GetNoOfTimesDecisionPathExecuted(JobNodeIdentity originJobNodeIdentity, JobNodeIdentity destinationJobNodeIdentity);

        /// <summary>
        /// Get number of resources who completed the activity
        /// </summary>
        /// <param name="jobNodeIdentity">
        /// </param><returns>
        /// returns int value</returns>
        int GetNumberOfResourcesWhoCompletedActivity(JobNodeIdentity jobNodeIdentity);

        /// <summary>
        /// Gets the note added to job during its lifetime
        /// </summary>
        /// <param name="jobIdentity"> JobIdentity</param>
        /// <param name="jobNoteFilter">JobNoteFilter</param>
        /// <param name="useJobNoteFilterForLiveJob">True to use JobNoteFilter for LiveDB</param>
        /// <returns>JobNoteCollection</returns>
        JobNoteCollection GetJobNotes(JobIdentity jobIdentity, JobNoteFilter jobNoteFilter, bool useJobNoteFilterForLiveJob);

        /// <summary>
        /// To get Description of Process
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <returns>JobSummary</returns>
        JobSummary GetJobProcessSummary(JobIdentity jobIdentity);

        /// <param name="jobIdentity">
        /// </param>
        /// <param name="cost">
        /// </param>
        /// <param name="raiseException">
        /// </param>
        void UpdateJobCost(JobIdentity jobIdentity, double cost, bool raiseException);

        /// <summary>
        /// Get Job Cost And Duration.
        /// </summary>
        /// <param name="jobFilter">
        /// </param>
        /// <param name="useLiveJobFilter">
        /// </param><returns>
        /// returns JobCostAndDuration</returns>
        JobCostAndDuration GetJobCostAndDuration(JobFilter jobFilter, bool useLiveJobFilter);

        /// <summary>
        /// Get the user rights for the resource on the Job
        /// </summary>
        /// <param name="jobFilter"> </param>
        /// <param name="resourceIdentity"> </param>
        /// <param name="isDebugMode"> if called from debug mode </param>
        /// <returns> returns the permission type</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to avoid too many changes in calling function code")]
        PermissionType GetJobViewAccess(JobFilter jobFilter, ResourceIdentity resourceIdentity, bool isDebugMode = false);

        /// <summary>
        /// Get the Milestones for a specific Job
        /// </summary>
        /// <param name="jobFilter"> </param>
        /// <param name="resourceIdentity"> </param>
        /// <param name="databaseFilter"> </param>
        /// <returns> </returns>
        JobMilestoneCollection GetJobMilestones(JobFilter jobFilter, ResourceIdentity resourceIdentity, DBFilter databaseFilter);

        /// <summary>
        /// Get the roles for the job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="roleType">
        /// </param>
        /// <param name="roleIdentity">
        /// </param>
        /// <returns>
        /// </returns>
        RoleCollection GetJobRoles(JobIdentity jobIdentity, RoleType roleType, RoleIdentity roleIdentity);

        /// <summary>
        /// Verify that a specific floating role name exists for this job.
        /// </summary>
        /// <param name="jobId"> </param> 
        /// <param name="roleName"> </param>
        /// <returns> True if exists.</returns>
        bool DoesFloatingRoleNameExist(string jobId, string roleName);

        /// <summary>
        /// Delete the dynamic role from the job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="dynamicRoleIdentity">
        /// </param>
        void DeleteFloatingJobRole(JobIdentity jobIdentity, RoleIdentity dynamicRoleIdentity);

        /// <summary>
        /// Method to get process id, process version and job status
        /// </summary>
        /// <param name="jobIdentity">
        /// </param><returns>
        /// returns job filter</returns>
        JobFilter GetProcessIdStatusAndVersionForJob(JobIdentity jobIdentity);

        /// <summary>
        /// Get the state change history for a specific job
        /// </summary>
        /// <param name="jobIdentity"> </param>
        /// <returns> State change history collection </returns>
        StateHistoryCollection GetStateChangeHistory(JobIdentity jobIdentity);

        /// <summary>
        /// Method to get the sub job Id for the specified job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// returns sub job id</returns>
        string GetSubJobId(JobIdentity jobIdentity);

        /// <summary>
        /// Method to get the job identity and the job Process identity for the specified job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// returns JobIdentityAndProcess</returns>
        JobIdentityAndProcess GetSubJobIdAndProcessIdentity(JobIdentity jobIdentity);

        /// <summary>
        /// Method to get process name
        /// </summary>
        /// <param name="theProcessId">
        /// </param>
        /// <param name="theVersion">
        /// </param>
        /// <returns>
        /// returns string value</returns>
        string GetProcessName(string theProcessId, double theVersion);

        /// <summary>
        /// Get the status of the given job from the database jobs table
        /// </summary>
        /// <param name="theJobId"> </param>
        /// <returns> The job status </returns>
        short GetJobStatus(string theJobId);

        /// <summary>
        /// Gets the status of updated job and the status of the archive finished job and return to the used
        /// </summary>
        /// <param name="theJobId">The identifier of the job to find the summary for.</param>
        /// <returns>A job summary object with the details of the job in the specific activity.</returns>
        JobSummary GetJobStatusAndArchiveFinishedJobStatus(string theJobId);

        /// <summary>
        /// Delete a note added to job during its lifetime
        /// </summary>
        /// <param name="jobId">JobId</param>
        /// <param name="dt">date of note</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "dt", Justification = "Porting as is")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        void DeleteNote(string jobId, DateTime dt);

        /// <summary>
        /// To Get the Spend Details
        /// </summary>
        /// <param name="jobFilter">jobFilter</param>
        /// <returns>Cost</returns>
        double GetSpendDetailsForJobCostAndDuration(JobFilter jobFilter);

        /// <summary>
        /// Execute query and return Jobs collection using selected criteria
        /// </summary>
        /// <param name="jobCountFilter">
        /// </param><returns>
        /// returns JobCountCollection</returns>
        JobCountCollection GetJobCountsUsingSearchCriteria(JobCountFilter jobCountFilter);

        /// <summary>
        /// Get Job Count for Work Summary 
        /// </summary>
        /// <param name="jobCountFilter">
        /// </param><returns>
        /// returns job count</returns>
        JobCount GetJobCountForWorkSummary(JobCountFilter jobCountFilter);

        /// <summary>
        /// Retrieve job summary for subjob.
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// returns the job summary</returns>
        JobSummary GetSubJobSummary(JobIdentity jobIdentity);

        /// <summary>
        /// Get the job type for this job
        /// </summary>
        /// <param name="jobIdentity"> Job Identity </param>
        /// <returns>
        /// Job type.
        /// </returns>
        short GetJobType(JobIdentity jobIdentity);

        /// <summary>
        /// Change Status to given status
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="jobStatus">
        /// </param>
        void ChangeStatusTo(JobIdentity jobIdentity, short jobStatus);

        /// <summary>
        /// Suspend a job
        /// </summary>
        /// <param name="jobFilter">
        /// </param>
        /// <param name="resourceIdentity">
        /// </param><returns>
        /// returns LiveActivityCollection</returns>
        LiveActivityCollection SuspendJob(JobFilter jobFilter, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Add an event to the event log
        /// </summary>
        /// <param name="jobEvent">
        /// </param>
        void AddEvent(JobEvent jobEvent);

        /// <summary>
        /// Delete role members from a particular role
        /// </summary>
        /// <param name="role">
        /// </param>
        /// <param name="jobId">
        /// </param>
        /// <param name="associatedResourceId">
        /// </param>
        void DeleteRoleMembers(RoleIdentity role, string jobId, string associatedResourceId);

        /// <summary>
        /// Add a role member to the specified role
        /// </summary>
        /// <param name="role">
        /// </param>
        /// <param name="jobId">
        /// </param>
        /// <param name="associatedResourceId">
        /// </param>
        void AddRoleMember(RoleIdentity role, string jobId, string associatedResourceId);

        /// <summary>
        /// Get dynamic role for job
        /// </summary>
        /// <param name="allJobIds">
        /// </param><returns>
        /// returns Role Collection</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704: correct the spelling of 'Jod' in parameter name 'subJodIds' or remove it entirely", MessageId = "Actioned", Justification = "This is a valid term for us")]
        RoleCollection GetDynamicRoleIdsForJob(List<string> allJobIds);

        /// <summary>
        /// Get job list for the machine
        /// </summary>
        /// <param name="jobStatus">
        /// </param>
        /// <param name="machineId">
        /// </param><returns>
        /// returns JobIdentityCollection</returns>
        JobIdentityCollection GetJobIdListWithStatusForMachine(JobStatus jobStatus, short machineId);

        /// <summary>
        /// Method to get the Job Variable History
        /// </summary>
        /// <param name="jobNodeIdentity">Provides JobNodeIdentity which holds the associated activity details
        /// </param>
        /// <param name="resourceIdentity">Provides Resource Identity of the loggedOn resource
        /// </param>
        /// <param name="jobVariableHistoryFilter">Provides JobVariableHistoryFilter to access different fields 
        /// like variableName, fromDate, toDate of type DateTime, fromMilliseconds and toMilliseconds of type 
        /// short with TimeFrameOption of type Enumeration.
        /// Note: TimeFrame option takes care of fromDate, toDate, fromMilliseconds and toMilliseconds</param>
        /// <returns>Returns the Job Variable History</returns>
        JobVariableHistoryCollection GetJobVariableHistory(JobNodeIdentity jobNodeIdentity, ResourceIdentity resourceIdentity, JobVariableHistoryFilter jobVariableHistoryFilter);

        /// <summary>
        /// Provides the custom exception map's guid
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="exceptionCode">Exception code</param>
        /// <returns>Returns CustomExceptionSummary</returns>
        CustomExceptionSummary GetExceptionMapId(JobIdentity jobIdentity, string exceptionCode);

        /// <summary>
        /// To get Process Name
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>Job</returns>
        Job GetProcessMapName(JobIdentity jobIdentity);

        /// <summary>
        /// Read the job state from the jobs table in the database
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// returns the string value</returns>
        string GetJobState(JobIdentity jobIdentity);

        /// <summary>
        /// Method to get the job owner id of a job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// job owner id</returns>
        string GetJobOwnerId(JobIdentity jobIdentity);

        /// <param name="jobIdentity">
        /// </param>
        /// <param name="role">
        /// </param>
        /// <returns>
        /// </returns>
        RoleIdentity GetDynamicRoleId(JobIdentity jobIdentity, RoleIdentity role);

        /// <summary>
        /// Get usable resources that performed this activity
        /// </summary>
        /// <param name="jobNodeIdentity">
        /// </param>
        /// <param name="resourceIdentityCollection">
        /// </param>
        /// <returns>
        /// returns if live found</returns>
        bool GetLiveUsableResources(JobNodeIdentity jobNodeIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// This fuction finds the resources who performed an activity
        /// </summary>
        /// <param name="activity">Activity</param>
        /// <returns>List of Resource Identity</returns>
        ResourceIdentityCollection FindResourceWhoPerformedActivity(JobActivityIdentity activity);

        /// <summary>
        /// Get item count in job history
        /// </summary>
        /// <param name="activity">
        /// </param><returns>
        /// returns int value</returns>
        int GetItemCountInJobHistory(JobActivityIdentity activity);

        /// <summary>
        /// This method resets the counters that indicate whether the job is being evaluated, suspended or 
        /// the activity counts from the counts used to update row lock checks
        /// </summary>
        /// <param name="jobIdentity">JobIdentity </param>
        void ResetDependentCounts(JobIdentity jobIdentity);

        /// <summary>
        /// GetCreatorIdOfJob
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <returns></returns>
        ResourceIdentity GetCreatorIdOfJob(JobIdentity jobIdentity);

        /// <summary>
        /// ResetDependentCountsUsingEPList
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="embeddedProcessCountList">List of Embedded Count</param>
        void ResetDependentCountsUsingEPList(JobIdentity jobIdentity, List<Int16> embeddedProcessCountList);

        /// <summary>
        /// Updates the priority of an activity
        /// </summary>
        /// <param name="jobActivityIdentity">Activity</param>
        /// <param name="activityPriority">new priority of activity</param>
        void UpdateActivityPriority(JobActivityIdentity jobActivityIdentity, short activityPriority);

        /// <summary>
        /// Updates Cost on a Finished Job
        /// </summary>
        /// <param name="activityVariable">variable Identitfication</param>
        void UpdateFinishedJobsExpectedCost(ActivityVariable activityVariable);

        /// <summary>
        /// To check if ItemId is present in JobHistoricalDb
        /// </summary>
        /// <param name="jobNodeIdentity">jobNodeIdentity</param>
        /// <returns>True or False</returns>
        bool IsItemInJobHistory(JobNodeIdentity jobNodeIdentity);

        /// <summary>
        /// Returns list of jobs that were associated with a job matching the specified criteria
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="callerResId">Resource Id</param>
        /// <returns>List of Active Associated Jobs</returns>
        JobSummaryCollection GetJobsAssociatedWithCase(JobIdentity jobIdentity, ResourceIdentity callerResId);

        /// <summary>
        /// Retrieve linked case summary
        /// </summary>
        /// <param name="caseIdentity">CaseIdentity</param>
        /// <returns>List of Linked Cases</returns>
        LinkedCaseCollection GetLinkedCasesForCase(CaseIdentity caseIdentity);

        /// <summary>
        /// To Get Embedded Position Details
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>JobPositionDetails</returns>
        JobPositionDetails GetCurrentJobPosition(JobIdentity jobIdentity);

        /// <summary>
        /// Adds the note to live job 
        /// </summary>
        /// <param name="jobNote">Job Node</param>
        /// <param name="liveJob">True if live job</param>
        void AddNote(JobNote jobNote, bool liveJob);

        /// <summary>
        /// Activate the job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// returns live activity collection</returns>
        LiveActivityCollection ActivateJob(JobIdentity jobIdentity);

        /// <summary>
        /// Retrieves the process Id, version and the status for the specified job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// Job summary</returns>
        JobSummary GetProcessIdVersionAndArchiveStatus(JobIdentity jobIdentity);

        /// <summary>
        /// Sets the IsDataBaseError in Job table to 0
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>True or false triggering NotificationPeriod Execution based on whether change in error state happened</returns>
        bool CanUpdateJob(JobIdentity jobIdentity);

        /// <summary>
        /// Associate the job with the process which has the same external tag reference as the old one
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="processIdentity">
        /// </param>
        void AssociateJobWithNewMapVersion(JobIdentity jobIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Get the compatible version of the case fragment for the job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="caseFragment">
        /// </param><returns>
        /// returns double value</returns>
        double GetCompatibleVersionOfFragmentForCase(JobIdentity jobIdentity, ProcessIdentity caseFragment);

        /// <summary>
        /// Update the priority of the specified job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="jobPriority">
        /// </param>
        /// <param name="sessionId">
        /// </param>
        void UpdateJobPriority(JobIdentity jobIdentity, short jobPriority, string sessionId);

        /// <summary>
        /// Updates the note to live job 
        /// </summary>
        /// <param name="jobNote">Job Note</param>
        void UpdateNote(JobNote jobNote);

        /// <summary>
        /// Start the update note method
        /// </summary>
        /// <param name="jobNote">
        /// </param>
        /// <param name="resourceId">
        /// </param>
        void UpdateNoteCreator(JobNote jobNote, string resourceId);

        /// <summary>
        /// Start the update job finish time method
        /// </summary>
        /// <param name="job">
        /// </param>
        /// <param name="resetException">
        /// </param>
        void UpdateJobFinishTime(Job job, bool resetException);

        /// <summary>
        /// Start the update milestone method
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="milestone">
        /// </param>
        /// <param name="resourceId">
        /// </param>
        void UpdateMilestone(JobIdentity jobIdentity, MilestoneSummary milestone, string resourceId);

        /// <summary>
        /// Hold a job or restarting a held job
        /// </summary>
        /// <param name="jobId">Job Identity</param>
        /// <param name="dateReactivation">Activation Date</param>
        /// <param name="reasonForHold">Hold Reason</param>
        /// <returns>Liv activity for which resources needs to be notified</returns>
        LiveActivityCollection HoldJob(string jobId, DateTime dateReactivation, string reasonForHold);

        /// <summary>
        /// Add resources performing the associated Live Activity
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="nodeId">NodeId Id</param>
        /// <param name="embeddedProcessCount">Embedded Process Count</param>
        /// <param name="resourceIdentityCollection">Resources to be added</param>
        void AddLiveActivityResources(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Replace the  resources performing the associated Live Activity
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="nodeId">NodeId Id</param>
        /// <param name="embeddedProcessCount">Embedded Process Count</param>
        /// <param name="resourceIdentityCollection">Resources to be added</param>
        void ReplaceLiveActivityResources(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Replacing members when a dynamic role is replaced with another
        /// </summary>
        /// <param name="jobIdentity">Job Id</param>
        /// <param name="roleIdentity">role id</param>
        /// <param name="resources">list of members to replace</param>
        void ReplaceRoleMembers(JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources);

        /// <summary>
        /// Method to Update the DB directly as there is no DD to do so
        /// </summary>
        /// <param name="jobId">id of the Job</param>
        /// <param name="variableId">id of the variable</param>
        /// <param name="targetFinishTime">the variable value</param>
        void UpdateJobMilestonesUsingDynamicVar(string jobId, string variableId, DateTime targetFinishTime);

        /// <summary>
        /// Change job state without updating the current status 
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="jobState">Job State</param>
        /// <param name="jobOwnerId"> jobOwnerId</param>
        /// <param name="useJobOwnerId">useJobOwnerId</param>
        /// <param name="ignoreRestart">ignoreRestart</param>
        /// <param name="rejectChangeSubJobState">rejectChangeSubJobState</param>
        /// <param name="currentStatusOfJob">currentStatusOfJob</param>
        /// <param name="epc">epc</param>
        /// <returns>ocurring_state</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ok")]
        string ChangeJobState(string jobId, ProcessIdentity processIdentity, string resourceId, string jobState, string jobOwnerId, bool useJobOwnerId, bool ignoreRestart, bool rejectChangeSubJobState, ref JobStatus currentStatusOfJob, short epc = 0);

        /// <summary>
        /// Add resources performing the associated Live Activity using ServerIds
        /// For resources stored as groups with ServerId field as a non-zero value
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="nodeId">NodeId Id</param>
        /// <param name="embeddedProcessCount">Embedded Process Count</param>
        /// <param name="resourceIdentityCollection">Resources to be added</param>
        void AddLiveActivityResourcesWithServerIds(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Replace the resources performing the associated Live Activity using ServerIds
        /// For resources stored as groups with ServerId field as a non-zero value
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="nodeId">NodeId Id</param>
        /// <param name="embeddedProcessCount">Embedded Process Count</param>
        /// <param name="resourcesWithServerIds">Resources to be added</param>
        void ReplaceLiveActivityResourcesWithServerIds(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourcesWithServerIds);

        /// <summary>
        /// Get subjob info like name id etc using embedded process count from jobhistory
        ///   based on embedded process count
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="embeddedProcessCount">embedded process count</param>
        /// <returns> job with subjob details </returns>
        Job GetSubJobInfoUsingEmbeddedProcessCount(string jobId, short embeddedProcessCount);

        /// <summary>
        /// Retrieves the job summary from the appropriate location (Live, Historical, etc.) based on the 
        /// job filter criteria passed in
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="jobType"> Job Type</param>
        /// <param name="caseClosureOption"> Case Closure Option</param>
        /// <param name="previousJobStatus">Previous Job Status</param>
        /// <param name="performTerminateJob"> To Execute SP_Terminate_Job </param>
        /// <returns>A job summary object with the details of the job in the specific activity.</returns>
        TerminateJobOutput TerminateJob(string jobId, string resourceId, short jobType, short caseClosureOption, JobStatus previousJobStatus, bool performTerminateJob);

        /// <summary>
        ///  Delete resources performing the associated Live Activity (uses strings)
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="nodeId">NodeId Id</param>
        /// <param name="embeddedProcessCount">Embedded Process Count</param>
        /// <param name="resourceIdentityCollection">Resources to be added</param>
        void DeleteLiveActivityResources(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Get the job milestones from live database for a given job 
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="callerResID"></param>
        /// <returns></returns>
        JobMilestoneCollection ExtractMilestones(string jobId, string callerResID);

        /// <summary>
        /// Removes all completed job information from the live database
        /// </summary>
        void RemoveAllCompletedJobs();

        /// <summary>
        /// Changes the status of the job from the FROM status to the TO status 
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="fromStatus">fromStatus</param>
        /// <param name="toStatus">toStatus</param>
        void ChangeStatusFromTo(string jobId, JobStatus fromStatus, JobStatus toStatus);

        /// <summary>
        /// Remove all of the jobs due for deletion as given in the dates passed in
        /// </summary>
        /// <param name="dateFrom">Delete Date From </param>
        /// <param name="dateTo">Delete Date To </param>
        void RemoveCompletedJobs(DateTime dateFrom, DateTime dateTo);

        /// <summary>
        /// Retrieves all of the events for the specified job
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="callerResId"> Resource Id</param>
        /// <returns>List of events</returns>
        JobEventCollection GetEvents(string jobId, string callerResId);

        /// <summary>
        /// Method to get the job list for the passed Status 
        /// </summary>
        /// <param name="jobStatus">
        /// </param><returns>
        /// returns JobIdentityCollection</returns>
        JobIdentityCollection GetJobIDListWithStatus(JobStatus jobStatus);

        /// <summary>
        /// Modify milestone
        /// </summary>
        /// <param name="jobId">
        /// </param>
        /// <param name="milestone">
        /// </param>
        /// <param name="resourceId">
        /// </param>
        /// <param name="actualDate">
        /// </param>
        /// <param name="getScopeFromDatabase">
        /// get the scope from database.</param>
        /// <param name="scope">
        /// scope value.</param>
        void ModifyMilestoneActualDate(string jobId, string milestone, string resourceId, DateTime? actualDate, bool getScopeFromDatabase = true, short scope = 0);

        /// <summary>
        /// Modify milestone
        /// </summary>
        /// <param name="jobId">
        /// </param>
        /// <param name="milestone">
        /// </param>
        /// <param name="targetFinishTime">
        /// </param>
        void ModifyMilestone(string jobId, string milestone, DateTime targetFinishTime);

        /// <summary>
        /// Get list of milestones updated later than a given time
        /// </summary>
        /// <param name="lastUpdatedDateTime">
        /// Last updated DateTime of the milestone.
        /// </param>
        /// <param name="databaseConnectionType">
        /// indicates the database which the query will be executed
        /// </param>
        /// <returns>
        /// JobMilestone collection
        /// </returns>
        JobMilestoneCollection GetUpdatedMilestones(DateTime lastUpdatedDateTime, DatabaseConnectionType databaseConnectionType);

        /// <summary>
        /// Retrieves the list of job identities for a given status 
        /// </summary>
        /// <param name="jobStatus">JobStatus</param>
        /// <param name="machineId">MachineId</param>
        /// <returns>List of Job Identities</returns>
        JobCollection GetLiveJobsUsingStatusForMachine(JobStatus jobStatus, short machineId);

        /// <summary>
        /// Get sub job information
        /// </summary>
        /// <param name="rootJobId">
        /// </param>
        /// <param name="subJobId">
        /// </param><returns>
        /// returns the information of sub job</returns>
        SubJobInfo GetSubJobInfo(string rootJobId, string subJobId);

        /// <summary>
        /// Retrieves the job summary from the specified job id
        /// </summary>
        /// <param name="jobId"> </param>
        /// <returns> A job summary object with the details of the job in the specific activity. </returns>
        JobSummary GetJobInformation(string jobId);

        /// <summary>
        /// Gets the job summary for the specified job id
        /// </summary>
        /// <param name="jobId"> Job Id</param>
        /// <param name="isMapDelete">Bool IsMapDelete</param>
        /// <param name="useLiveAndArchiveDB">true, if need to access LiveAndArchive DB, else access LiveDB</param>
        /// <returns> A job summary object with the details of the job in the specific activity. </returns>
        JobSummary GetJobInfo(string jobId, bool isMapDelete = false, bool useLiveAndArchiveDB = true);

        /// <summary>
        /// Retrieves the job properties from appropriate database (live, historical, etc.) based on
        /// the job filter settings passed in.
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="filter">
        /// </param>
        /// <param name="callerResId">
        /// </param>
        /// <param name="maxWQFieldCount">
        /// </param>
        /// <param name="isDebugMode"> called from debug mode</param>
        /// <param name="notRetrieveVariables"> if true, job variables will not be retrieved</param>
        /// <returns>
        /// A job properties object with the details of the job in the specific activity.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to avoid too many changes in calling function code")]
        JobProperties GetJobDetails(JobIdentity jobIdentity, JobHistoryFilter filter, ResourceIdentity callerResId, short maxWQFieldCount, bool isDebugMode = false, bool notRetrieveVariables = false);

        /// <summary>
        /// Gets all of the variables for a specific job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="callerResId">
        /// </param>
        /// <returns>
        /// </returns>
        VariableCollection GetJobVariables(JobIdentity jobIdentity, ResourceIdentity callerResId);

        /// <summary>
        /// Gets all of the variables for a specific job and workqueue viewid 
        /// </summary>
        /// <param name="jobIdentity"> </param>
        /// <param name="callerResId"> </param>
        /// <returns> </returns>
        VariableCollectionWithWorkqueueId GetJobVariablesWithWorkqueueId(JobIdentity jobIdentity, ResourceIdentity callerResId);

        /// <summary>
        /// Retrieves the job properties from appropriate database (live, historical, etc.) based on
        /// the job filter settings passed in.
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="filter">
        /// </param>
        /// <param name="callerResId">
        /// </param>
        /// <returns>
        /// Sub job properties</returns>
        SubJobProperties GetSubJobProperties(JobIdentity jobIdentity, JobHistoryFilter filter, ResourceIdentity callerResId);

        /// <summary>
        /// Gets the summary of a case process from the database.
        /// </summary>
        /// <param name="jobIdentity"> </param>
        /// <param name="resourceIdentity"> </param>
        /// <returns>An object that contains information about a case process.</returns>
        CaseSummary GetCaseSummary(JobIdentity jobIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to GetSubJobIdUsingHistory using Embedded Process Ctn, copied from AETmpJob" table
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="embeddedProcessCount">embedded process count</param>
        /// <returns>GetSubJobIdUsingHistory</returns>
        string GetSubJobIdUsingHistory(string jobId, short embeddedProcessCount);

        /// <summary>
        /// This function returns the list of completed work of a particular date range for a specific resource and/or process
        /// </summary>
        /// <param name="resourceId">resourceId</param>
        /// <param name="useLiveDatabase">useLiveDatabase</param>
        /// <param name="startDate">startDate</param>
        /// <param name="definitionId">definitionId</param>
        /// <returns>JobHistoryCollection</returns>
        JobHistoryCollection GetActivitiesCompletedByResource(string resourceId, bool useLiveDatabase, DateTime? startDate, string definitionId);

        /// <summary>
        /// Gets the details for all of the jobs control events in a given date range, grouped by events.
        /// </summary>
        /// <param name="jobId"> If not null then matching job events will be returned.
        /// </param>
        /// <param name="caseId"> If not null then only cases will be returned.
        /// </param>
        /// <param name="jobType">
        /// </param><returns>
        /// Returns the job event collection</returns>
        JobEventCollection GetJobEvents(string jobId, string caseId, JobType jobType);

        /// <summary>
        /// Do the upgrade from the launched rule.
        /// </summary>
        /// <param name="ruleId"> </param>
        void UpgradeRule(int ruleId);

        /// <summary>
        /// Get resource-role combinations for the job.
        /// </summary>
        /// <param name="jobId"> </param>
        /// <param name="callerResourceId"> The id of the caller (resource)  </param>
        /// <returns> role collection </returns>
        RoleCollection GetRoles(string jobId, string callerResourceId);

        /// <summary>
        /// Gets all of the embedded processes for the specified job.
        /// </summary>
        /// <param name="jobId"> </param>
        /// <param name="parentEmbeddedProcessCount"> </param>
        /// <returns> </returns>
        EmbeddedProcessCollection GetEmbeddedProcesses(string jobId, int parentEmbeddedProcessCount);

        /// <summary>
        /// Method to read the process id and it's version from the jobs table
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="databaseConnectionType">database type to fetch the data from</param>
        /// <returns>
        /// returns process identity</returns>
        ProcessIdentity ReadProcessIdAndVersion(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType);

        /// <summary>
        /// Updates the Job Status During Commit-EvaluateTime Rule
        /// </summary>
        /// <param name="jobId">Job Id that is to be suspended</param>
        /// <param name="jobType">The JobType of the Job</param>
        /// <param name="jobStatus">The jobstatus of the Job</param>
        /// <param name="terminateAssocJobs">The flag used by ApplyToAllAssociatedJobs</param>
        /// <param name="caseShouldBeCompletedNow">caseShouldBeCompletedNow</param>
        /// <param name="associatedCaseId">The flag used by ApplyToAssociatedCase item</param>
        /// <param name="updateCostOverrun">Flag to update budget overrun</param>
        /// <param name="updateDurationOverrun">Flag to update duration overrun</param>
        /// <returns>Number of rows updated</returns>
        int UpdateJobStatusDuringCommitEvaluate(string jobId, JobType jobType, JobStatus jobStatus, bool terminateAssocJobs, bool caseShouldBeCompletedNow, string associatedCaseId, bool updateCostOverrun, bool updateDurationOverrun);

        /// <summary>
        /// Delete the job from the active jobs and the history of the job
        /// </summary>
        /// <param name="jobSummary">
        /// </param>
        /// <param name="isBusinessRuleJob">
        /// </param>
        /// <param name="checkForArchivingStatus">checkForArchivingStatus</param>
        void DeleteJob(JobSummary jobSummary, bool isBusinessRuleJob, bool checkForArchivingStatus = true);

        /// <summary>
        /// Deletes a case reference, used after transfering the job from the live to historical database
        /// </summary>
        /// <param name="jobId">JobIdentifier</param>
        void DeleteCaseReference(string jobId);

        /// <summary>
        /// Deletes the embedded processes with parent embedded process count less than given one
        /// </summary>
        /// <param name="jobId">jobId.</param>
        /// <param name="useEmbeddedProcessCount">Use embedded process count in deletion</param>
        /// <param name="embeddedProcessCount">Parent position</param>
        void DeleteEmbeddedProcess(string jobId, bool useEmbeddedProcessCount, short embeddedProcessCount);

        /// <summary>
        /// Delete job work queue definition variables
        /// </summary>
        /// <param name="jobId">jobId</param>
        void DeleteJobWorkQueueDefinitionVariables(string jobId);

        /// <summary>
        /// Delete Floating Roles For job
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="subJobs">subJobs</param>
        void DeleteFloatingRolesForJob(string jobId, JobIdentityCollection subJobs);

        /// <summary>
        /// Delete milestones for jobs
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="subJobIds">subJobIds</param>
        void DeleteJobMilestones(string jobId, string subJobIds);

        /// <summary>
        /// Delete state change history
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="subJobIds">subJobIds</param>
        void DeleteStateChangeHistory(string jobId, string subJobIds);

        /// <summary>
        /// Delete Job Note Collection
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="subJobIds">subJobIds</param>
        void DeleteJobNoteCollection(string jobId, string subJobIds);

        /// <summary>
        /// Delete Run time Escalations Data
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="subJobIds">subJobIds</param>
        void DeleteRuntimeJobEscalationsData(string jobId, string subJobIds);

        /// <summary>
        /// Gets the Case Reference from the given connection type
        /// </summary>
        /// <param name="caseId">Case Id</param>
        /// <param name="databaseType">Database connection type</param>
        /// <returns>Case Reference</returns>
        string GetCaseReference(string caseId, DatabaseConnectionType databaseType);

        /// <summary>
        /// Delete events associated with job and subjobs
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="subJobIds">subJobIds</param>
        void DeleteJobEvents(string jobId, string subJobIds);

        /// <summary>
        /// Get the IsSelectForSampling and IsSelectForChecking of the job
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns>Get the Job check and sample flags</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        JobSamplingAndChecking GetJobSamplingAndChecklingInfo(JobIdentity jobIdentity);

        /// <summary>
        /// Sets the sampling flag for the job
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="selectedForSampling">Value for SelectedForSampling</param>
        void SetJobSelectedForSampling(JobIdentity jobIdentity, short selectedForSampling);

        /// <summary>
        /// Sets the checking flag for the job
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="selectedForChecking">Value for SelectedForChecking</param>
        void SetJobSelectedForChecking(JobIdentity jobIdentity, short selectedForChecking);

        /// <summary>
        /// Get Map Control's XML From DB
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="cachedMapControlXml">cachedMapControlXml</param>
        /// <param name="useLiveDB">useLiveDB</param>
        /// <param name="isSubJob">isSubJob</param>
        /// <param name="processId">processId</param>
        /// <returns>Returns Map Control XML</returns>
        string GetMapControlXML(JobIdentity jobIdentity, string cachedMapControlXml, bool useLiveDB, bool isSubJob, string processId);

        /// <summary>
        /// This method checks if enough JobView access has been given to the specified resource for the specified job.
        /// </summary>
        /// <param name="jobId">The id of the job to check it for.</param>
        /// <param name="resourceId">The id of the resource to check it for.</param>
        /// <param name="processId">The process id of the job to check it for.</param>
        /// <param name="isDebugMode">Is called from call flow</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to avoid too many changes in calling function code")]
        void CheckJobViewAccessForResource(string jobId, string resourceId, string processId, bool isDebugMode = false);

        /// <summary>
        /// Logic to Remove an Activity From the Resource and assign it to the Supervisor
        /// </summary>
        /// <param name="originalResource">The resource to be removed</param>
        /// <param name="newResource">The supervisor taking over the deserted activity</param>
        /// <param name="roleMembers">list of the groups the original resource belongs to</param>
        /// <param name="jobActivityIdentity">jobactivityidentity</param>
        /// <returns>object array</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        object[] ReAssignActivityToResource(ResourceIdentity originalResource, ResourceIdentity newResource, ResourceIdentityCollection roleMembers, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Moves the Deffered activities for a Single resource to another specified resource
        /// </summary>
        /// <param name="originalResource">Resource whose activities are to be deserted</param>
        /// <param name="newResource">the supervising resource to takeover the activities</param>
        /// <param name="roleMembers">list of the groups the original resource belongs to</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        void ReAssignLiveActivitiesForResourceToResource(ResourceIdentity originalResource, ResourceIdentity newResource, ResourceIdentityCollection roleMembers);

        /// <summary>
        /// Moves the Deffered activities for a Single resource to another specified resource
        /// </summary>
        /// <param name="originalResource">Resource whose activities are to be deserted</param>
        /// <param name="newResource">the supervising resource to takeover the activities</param>
        /// <param name="serverIdentity">list of the groups the original resource belongs to</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        void ReAssignLiveActivitiesForResourceToResourceWithServerId(ResourceIdentity originalResource, ResourceIdentity newResource, ServerIdentity serverIdentity);

        /// <summary>
        /// Updates the owner of the specified job
        /// </summary>
        /// <param name="systemSessionId">System Session Id</param>
        /// <param name="loggedOnResourceId">logged On Resource Id</param>
        /// <param name="jobId">The Job id they are part of</param>
        /// <param name="jobOwnerId">The Owner id they are part of</param>
        void UpdateJobOwner(bool systemSessionId, string loggedOnResourceId, string jobId, string jobOwnerId);

        /// <summary>
        /// Gets the supervisor's id for the creator
        /// </summary>
        /// <param name="creatorIdentity">the id of the creator</param>
        /// <param name="jobIdentity">The id of the job what is being created</param>
        /// <returns>The supervisor's id</returns>
        ResourceIdentity GetJobCreatorsSupervisor(ResourceIdentity creatorIdentity, JobIdentity jobIdentity);

        /// <summary>
        /// Method to get the floatingroleid of a corresponding staticroleidentity
        /// </summary>
        /// <param name="jobIdentity">the id of the job what is being created</param>
        /// <param name="staticRoleIdentity">The Static role Identity </param>
        /// <returns>The floating role id</returns>
        RoleIdentity GetFloatingRoleIdForStaticRole(JobIdentity jobIdentity, RoleIdentity staticRoleIdentity);

        /// <summary>
        /// GetJobCreatorSupervisorEmailAddress
        /// </summary>
        /// <param name="creatorIdentity"></param>
        /// <param name="jobIdentity"></param>
        /// <returns></returns>
        string GetJobCreatorSupervisorEmailAddress(ResourceIdentity creatorIdentity, JobIdentity jobIdentity);

        /// <summary>
        /// GetJobCreatorEmailAddress
        /// </summary>
        /// <param name="creatorIdentity"></param>
        /// <param name="jobIdentity"></param>
        /// <returns></returns>
        string GetJobCreatorEmailAddress(ResourceIdentity creatorIdentity, JobIdentity jobIdentity);

        /// <summary>
        /// the SetIndicatedJobVariables function for the IC_JOB_VariableHistory 
        /// and IC_Job_HistoricalVariableHistory tables
        /// </summary>
        /// <param name="job">job</param>
        /// <param name="subJobId">subJobId</param>
        /// <param name="resource">resource</param>
        /// <param name="useLatestHistory">useLatestHistory</param>
        /// <param name="setTime">setTime</param>
        /// <param name="setMilliseconds">setMilliseconds</param>
        void ResetJobVariables(JobActivity job, JobIdentity subJobId, ResourceIdentity resource, bool useLatestHistory, DateTime setTime, short setMilliseconds);

        /// <summary>
        /// Update the job status without checking the for previous status
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="jobStatus">Job Status</param>
        void ChangeStatus(string jobId, JobStatus jobStatus);

        /// <summary>
        /// GetJobSubJobIds
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="ignoreBusinessRuleJobs">
        /// </param><returns>JobIdentityCollection</returns>
        JobIdentityCollection GetJobSubJobIds(JobIdentity jobIdentity, bool ignoreBusinessRuleJobs);

        /// <summary>
        /// Method to get the durations of a collection of live activities
        /// </summary>
        /// <param name="jobActivityIdentityCollection">
        /// </param><returns>
        /// returns the time period</returns>
        TimePeriod GetExpectedDurationForActivities(JobActivityIdentityCollection jobActivityIdentityCollection);

        /// <summary>
        /// Execute query and return Jobs collection using selected criteria
        /// </summary>
        /// <param name="jobExceptionFilter">
        /// </param>
        /// <returns>
        /// </returns>
        JobExceptionSummaryCollection GetExceptionMapsUsingSearchCriteria(JobExceptionFilter jobExceptionFilter);

        /// <param name="resource">
        /// </param>
        /// <param name="jobFilter">
        /// </param><returns>
        /// returns a job list</returns>
        JobList GetJobs(ResourceIdentity resource, JobFilter jobFilter);

        /// <summary>
        /// Read Embedded processes
        /// </summary>
        /// <param name="embeddedProcessCollection">
        /// </param>
        void ReadEmbeddedProcesses(EmbeddedProcessCollection embeddedProcessCollection);

        /// <summary>
        /// Method to get the Milestone
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="milestoneIdentity">
        /// </param>
        /// <returns>
        /// returns JobMilestone</returns>
        JobMilestone GetJobMilestone(JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity);

        /// <summary>
        /// Read only the JobId, Customer Reference and the status for the specific job
        /// </summary>
        /// <param name="jobId">The job id of the job</param>
        /// <param name="connectionType">The database connection type</param>
        /// <param name="retrieveIncludeInAnalytics">True to retrieve the include in analytics flag</param>
        /// <returns>The job details</returns>
        JobSummary GetMinJobInfo(string jobId, DatabaseConnectionType connectionType, bool retrieveIncludeInAnalytics);

        /// <summary>
        /// To Get Job online store id from job table
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <returns>job</returns>
        Job GetLiveJobInfo(JobIdentity jobIdentity);

        /// <summary>
        /// Read only the process Id and Version for the specific job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// returns job summary</returns>
        JobSummary GetJobSummary(JobIdentity jobIdentity);

        /// <summary>
        /// Add job variable history
        /// </summary>
        /// <param name="jobVariableHistoryCollection">JobVariableHistorCollection</param>
        void AddJobVariablesHistory(JobVariableHistoryCollection jobVariableHistoryCollection);

        /// <summary>
        /// Adds the job history during job restart
        /// </summary>
        /// <param name="jobHistory">
        /// </param>
        void AddRestartJobHistory(JobHistory jobHistory);

        /// <summary>
        /// AddFinishedJob
        /// </summary>
        /// <param name="resource">ResourceIdentity</param>
        /// <param name="job">Job</param>
        /// <returns></returns>
        bool AddFinishedJob(ResourceIdentity resource, Job job);
        

        /// <summary>
        /// Archive job events
        /// </summary>
        /// <param name="jobEventCollection">List of job events</param>
        void ArchiveJobEvents(JobEventCollection jobEventCollection);

        /// <summary>
        /// Archive job roles
        /// </summary>
        /// <param name="jobRoleCollection">job role collection</param>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="subJobIdentities">subJobIdentities</param>
        void ArchiveJobRoles(JobRoleCollection jobRoleCollection, JobIdentity jobIdentity, JobIdentityCollection subJobIdentities);

        /// <summary>
        /// Archive case reference
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="caseReference">case reference collection</param>
        void ArchiveCaseReference(JobIdentity jobIdentity, string caseReference);

        /// <summary>
        /// Archive job milestones
        /// </summary>
        /// <param name="jobMilestoneCollection">jobMilestoneCollection</param>
        void ArchiveJobMilestones(JobMilestoneCollection jobMilestoneCollection);

        /// <summary>
        /// Add meta data to archive DB
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="workQueueDefinitionSummaryCollection">workQueueDefinitionSummaryCollection</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:Compound words should be cased correctly", Justification = "need method name as is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        void AddMetaDataToArchiveDB(JobIdentity jobIdentity, WorkQueueDefinitionSummaryCollection workQueueDefinitionSummaryCollection);

        /// <summary>
        /// Add job state change history
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="stateHistoryCollection">stateHistoryCollection</param>
        void ArchiveJobStateChangeHistory(JobIdentity jobIdentity, StateHistoryCollection stateHistoryCollection);

        /// <summary>
        /// Add job history datatable to job history
        /// </summary>
        /// <param name="jobHistoryDataTable">
        /// Data table with job histories.
        /// </param>
        /// <param name="fromLiveDatabase">
        /// indicates history is from live database
        /// </param>
        void AddJobHistory(JobHistoryTableType jobHistoryDataTable, bool fromLiveDatabase);

        /// <summary>
        /// Internal method to save the final variable value. This method executes stored procedure based on the activity type.
        /// </summary>
        /// <param name="jobNodeIdentity">
        /// </param>
        /// <param name="jobVariableHistory">
        /// </param>
        void InternalSaveFinishedJobVariableHistory(JobNodeIdentity jobNodeIdentity, JobVariableHistory jobVariableHistory);

        /// <summary>
        /// Internal method to save all job finished job variable history values.
        /// </summary>
        /// <param name="jobVariableHistoryCollection">Job variable history collection to be saved.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        void AddJobVariableHistoryToHistoricalDB(JobVariableHistoryCollection jobVariableHistoryCollection);

        /// <summary>
        /// Add variables to archive DB
        /// </summary>
        /// <param name="variableCollection">variableCollection</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        void AddVariablesToArchiveDB(VariableCollection variableCollection);

        /// <summary>
        /// Internal method used to delete finished job information
        /// </summary>
        /// <param name="jobSummary">job summary</param>
        /// <param name="subJobs">subjobs</param>
        /// <param name="deleteLiveActivities">To trigger updating jobs to archived</param>
        /// <param name="isBusinessRuleJob">true if business rule job</param>
        /// <param name="checkForArchivingStatus">checkForArchivingStatus</param>
        void InternalDeleteJob(JobSummary jobSummary, JobIdentityCollection subJobs, bool deleteLiveActivities, bool isBusinessRuleJob, bool checkForArchivingStatus = true);

        /// <summary>
        /// Delete Escalations based on milestone
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="milestone">milestone</param>
        void DeleteEscalationForMilestone(JobIdentity jobIdentity, string milestone);

        /// <summary>
        /// Update job beds for embedded processes
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        void UpdateEmbeddedProcessCount(JobIdentity jobIdentity);

        /// <summary>
        /// Get job details to move from Live DB to Historical
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="commaSeparatedJobs">commaSeparatedJobs</param>
        /// <param name="subJobIdentityCollection">subJobIdentityCollection</param>
        /// <returns>job details to move to historical</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Ok")]
        JobDetailsToMoveTo GetJobDetailsAndSubJobs(JobIdentity jobIdentity, out string commaSeparatedJobs, out JobIdentityCollection subJobIdentityCollection);

        /// <summary>
        /// To Get Job DetailsToMoveTo
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="jobDetails">Job Details</param>
        /// <returns>jobDetails</returns>
        JobDetailsToMoveTo GetCaseReferenceIfRequired(JobIdentity jobIdentity, JobDetailsToMoveTo jobDetails);

        /// <summary>
        /// To Get Job history
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="isLive">If to read it from live job history</param>
        /// <returns>JobHistory</returns>
        JobHistoryTableType GetJobHistoryBatch(JobIdentity jobIdentity, bool isLive);

        /// <summary>
        /// To Get Job And SubJob Variables
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="jobDetails">jobDetails</param>
        /// <returns>jobDetails</returns>
        JobDetailsToMoveTo GetJobAndSubJobVariables(JobIdentity jobIdentity, JobDetailsToMoveTo jobDetails);

        /// <summary>
        /// To Get Job Variable History Batch
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="isLive">If to read it from live job history</param>
        /// <returns>JobVariableHistory</returns>
        JobVariableHistoryCollection GetJobVariableHistoryBatch(JobIdentity jobIdentity, bool isLive);

        /// <summary>
        /// To Get Job Details To Move To Live
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <returns>jobDetails To Move</returns>
        JobDetailsToMoveTo GetJobDetailsToMoveToLive(JobIdentity jobIdentity);

        /// <summary>
        /// Copy Job or Subjob details to Live DB
        /// </summary>
        /// <param name="jobDetailsToMoveToLive">jobDetailsToMoveToLive</param>
        /// <returns>True or False based upon the success or failure of the operation</returns>
        bool CopyJobToLiveDB(JobDetailsToMoveTo jobDetailsToMoveToLive);

        /// <summary>
        /// Delete Job or Subjob from Finished job tables after copying them to live database
        /// </summary>
        /// <param name="jobDetailsToMoveToLive">jobDetailsToMoveToLive</param>
        void DeleteFinishedJobAfterCopyingToLiveDB(JobDetailsToMoveTo jobDetailsToMoveToLive);

        /// <summary>
        /// Delete Finished Job History
        /// </summary>
        /// <param name="jobIdentities">jobIdentities</param>
        void DeleteFinishedJobHistory(JobIdentityCollection jobIdentities);

        /// <summary>
        /// Delete Finished Job Variable History
        /// </summary>
        /// <param name="jobIdentities">jobIdentities</param>
        void DeleteFinishedJobVariableHistory(JobIdentityCollection jobIdentities);

        /// <summary>
        /// To get job Items in batches
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="jobDetails">jobDetails</param>
        /// <param name="commaSeparatedJobs">commaSeparatedJobs</param>
        /// <param name="subJobIdentityCollection">subJobIdentityCollection</param>
        /// <returns>JobDetailsToMoveTo</returns>
        JobDetailsToMoveTo GetJobItems(JobIdentity jobIdentity, JobDetailsToMoveTo jobDetails, string commaSeparatedJobs, JobIdentityCollection subJobIdentityCollection);

        /// <summary>
        /// Get total costs and work time of subjob
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="subJobId">subJob Identifier</param>
        /// <param name="totalCost">Total cost of the sub job</param>
        /// <param name="totalWorkTime">Total work time of the subjob</param>
        [SuppressMessage("Microsoft.Design", "CA1021", Justification = "Mathed should return two return types")]
        void GetTotalsForSubJobAsync(string jobId, string subJobId, out double totalCost, out long totalWorkTime);

        /// <summary>
        /// Adds job history commited to historical database
        /// </summary>
        /// <param name="jobHistory">jobHistory</param>
        void HistoryAddItemToDB(JobHistory jobHistory);

        /// <summary>
        /// Update the embedded process count for this embedded process to the value specified
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="parentId">parentId</param>
        /// <param name="embeddedProcess">embeddedProcess</param>
        void UpdateEmbeddedProcess(string jobId, short parentId, EmbeddedProcess embeddedProcess);

        /// <summary>
        /// Add job budget escalations
        /// </summary>
        /// <param name="jobBudgetEscalationCollection"> jobBudgetEscalationCollection</param>
        void AddJobBudgetEscalations(JobBudgetEscalationCollection jobBudgetEscalationCollection);

        /// <summary>
        /// Add job milestone escalations
        /// </summary>
        /// <param name="jobMilestoneEscalationCollection">jobMilestoneEscalationCollection</param>
        void AddJobMilestoneEscalations(JobMilestoneEscalationCollection jobMilestoneEscalationCollection);

        /// <summary>
        /// Add job duration escalation
        /// </summary>
        /// <param name="jobDurationEscalation">
        /// </param>
        /// <param name="monitoringDueDate">
        /// </param>
        /// <param name="update">
        /// </param>
        void AddJobDurationEscalation(JobDurationEscalation jobDurationEscalation, DateTime monitoringDueDate, bool update);

        /// <summary>
        /// Add job roles
        /// </summary>
        /// <param name="jobRoles">
        /// </param>
        /// <param name="ignoreDuplicates">
        /// </param>
        /// <param name="lastModifiedResource">Indicates the last modified resource</param>
        /// <param name="isJobRestart">True if this is being run from Job Restart</param>
        /// <param name="isJobUpgrade">True from job upgrade</param>
        void AddJobRoles(JobRoleCollection jobRoles, bool ignoreDuplicates, ResourceIdentity lastModifiedResource, bool isJobRestart = false, bool isJobUpgrade = false);

        /// <summary>
        /// Add multiple job milestones to a job
        /// </summary>
        /// <param name="jobMilestones"> Job milestones</param>
        void AddJobMilestones(JobMilestoneCollection jobMilestones);

        /// <summary>
        /// Add case reference
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="caseReference">Case Reference</param>
        void AddCaseReference(JobIdentity jobIdentity, string caseReference);

        /// <summary>
        /// Get the resource who performed the last manual activity.
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <returns>ResourceIdentity</returns>
        ResourceIdentity GetResourceWhoPerformedLastManualActivity(JobIdentity jobIdentity);

        /// <summary>
        /// Check if the job can be upgraded
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="processIdentity">
        /// </param>
        void VerifyJobCanBeUpgraded(JobIdentity jobIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// upgrade the job
        /// </summary>
        /// <param name="job">
        /// </param>
        /// <param name="processData">
        /// </param>
        /// <param name="insertCaseReference">
        /// </param>
        void UpgradeJob(JobIdentity job, ProcessData processData, bool insertCaseReference);
        
        /// <summary>
        /// Updates the job score
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="score">score</param>
        void UpdateJobScore(string jobId, int score);

        /// <summary>
        /// Retrieves the job properties from appropriate database (live, historical, etc.) based on
        /// the job filter settings passed in.
        /// </summary>
        /// <param name="jobFilter">
        /// </param>
        /// <param name="callerResourceId">
        /// </param>
        /// <returns>
        /// Sub job properties</returns>
        JobProperties GetSubJobDetails(JobFilter jobFilter, string callerResourceId);

        /// <summary>
        /// Retrieves the jobs summary from the appropriate location (Live, Historical, etc.) based on the resource and the 
        /// filter criteria passed in
        /// </summary>
        /// <param name="resource">
        /// </param>
        /// <param name="jobSummaryFilter">
        /// </param>
        /// <returns>
        /// A collection of job summary objects with the details of the selected jobs.</returns>
        JobsSummaryCollection GetJobsSummary(ResourceIdentity resource, JobSummaryFilter jobSummaryFilter);

        /// <summary>
        /// This method updates the live/archive DBs with the UTC performed time of an activity
        /// </summary>
        /// <param name="jobActivityIdentity">Provides the jobActivityIdentity object which holds the job activity
        /// information like nodeId, embeddedProcessCount and jobId</param>
        /// <param name="performedTime">Provides the performed time in UTC</param>
        /// <param name="branchingRulesSatisfiedNodes">existing branching rules satisfied nodes, needs update with latest outcomes</param>
        void UpdateActivityPerformedStatus(JobActivityIdentity jobActivityIdentity, DateTime performedTime, NodeIdentityCollection branchingRulesSatisfiedNodes);

        /// <summary>
        /// Update last executed activity outcomes.
        /// </summary>
        /// <param name="jobActivityIdentity">jobActivityIdentity</param>
        /// <param name="branchingRuleOutcomesXml">branchingRuleOutcomesXml</param>
        void UpdateLastExecutedActivityOutcomes(JobActivityIdentity jobActivityIdentity, string branchingRuleOutcomesXml);

        /// <summary>
        /// Read job.
        /// </summary>
        /// <param name="jobFilter">
        /// </param>
        /// <param name="updateFilter">
        /// </param><returns>
        /// returns job</returns>
        Job ReadJob(JobFilter jobFilter, bool updateFilter);

        /// <summary>
        /// Add note for historical job
        /// </summary>
        /// <param name="jobNote">
        /// </param>
        void AddNoteHistoricalJob(JobNote jobNote);

        /// <summary>
        /// Get job Node Identity
        /// </summary>
        /// <param name="jobNodeIdentity">
        /// </param>
        /// <returns>
        /// returns job mode identity</returns>
        JobNodeIdentity GetJobNodeIdentity(JobNodeIdentity jobNodeIdentity);

        /// <summary>
        /// Retrieves the list of job summaries for use in dashboard from the specified database
        /// </summary>
        /// <param name="resource">Resource Identity</param>
        /// <param name="jobSummaryFilter">Job Summary filter</param>
        /// <returns>A collection of job summary objects with the details of the selected jobs.</returns>
        JobsSummaryCollection GetJobsSummaryForDashboard(ResourceIdentity resource, JobSummaryFilter jobSummaryFilter);

        /// <summary>
        /// Gets the job process type
        /// </summary>
        /// <param name="jobId">JobId</param>
        /// <returns>Enumeration of JobType</returns>
        JobType ReadJobType(string jobId);

        /// <summary>
        /// Gets the job details
        /// </summary>
        /// <param name="jobId">
        /// </param>
        /// <param name="databaseConnectionType"> indicates from which database details to be read.</param>
        /// <returns>Object containing job details.</returns>
        JobData ReadJobDetails(string jobId, DatabaseConnectionType databaseConnectionType);

        /// <summary>
        /// GetNumberOfActiveAssociatedJobs
        /// </summary>
        /// <param name="caseId">case id</param>
        /// <returns></returns>
        int GetNumberOfActiveAssociatedJobs(string caseId);

        /// <summary>
        /// Get the job milestones and Subjob milestones data.
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="subJobIdentityCollection">SubJobIdentityCollection</param>
        /// <returns>JobMilestoneCollection</returns>
        JobMilestoneCollection GetJobMilestonesData(JobIdentity jobIdentity, JobIdentityCollection subJobIdentityCollection);

        /// <summary>
        /// Method to update the DB directly as there is no DD
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="supportSkinning">supportSkinning</param> 
        void VerifyJobSkinCanBeReevaluated(string jobId, bool supportSkinning);

        /// <summary>
        /// Update skin id
        /// </summary>
        /// <param name="job">job</param>
        /// <param name="skinId">skinId</param>
        void UpdateSkinProperties(Job job, string skinId);

        /// <summary>
        /// Deletes all the budget escalations for a specified job
        /// </summary>
        /// <param name="jobId">Job id of the job</param>
        void DeleteBudgetEscalations(string jobId);

        /// <summary>
        /// Deletes all the duration escalations for a specified job
        /// </summary>
        /// <param name="jobId">Job id of the job</param>
        void DeleteDurationEscalations(string jobId);

        /// <summary>
        /// Read job process details about jobId, processId and version
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="databaseConnectionType"> Database to query  </param>
        /// <returns>
        /// returns job process identifier</returns>
        JobProcessIdentity ReadJobProcessIdentity(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType);

        /// <summary>
        /// Get the holding job details
        /// </summary>
        /// <param name="useActivationDate">
        /// True to use the StartFromDate and StartFromTime columns from the Jobs table </param>
        /// <param name="activationTime">
        /// Jobs with an Activation date and time less than this are returned </param>
        /// <param name="jobId">Job Id of the job which has to be activated.</param>
        /// <returns>
        /// The job details of the job which has to be activated.</returns>
        Job GetHoldJobList(bool useActivationDate, DateTime activationTime, string jobId);

        /// <summary>
        /// Method to Read the Job information
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <returns>Return filled JobIdentity structure, otherwise NULL</returns>
        Job GetHoldJobDetails(string jobId);

        /// <summary>
        /// Method to Update the Job Status, 
        /// Activation Time and Finish Time Information
        /// </summary>
        /// <param name="job"> Object of type Job</param>
        /// <param name="activationDate"> Activation Date</param>
        /// <param name="resetException"> True to Reset Exception </param>
        void UpdateJobStatusActivationAndFinishTime(Job job, DateTime activationDate, bool resetException);

        /// <summary>
        /// To Get The Jobs On Hold
        /// </summary>
        /// <param name="jobId">Job ID of the job to retrieve</param>
        /// <param name="useDate">True if DueDate has to be added</param>
        /// <param name="activationDate">Activation date to filter the job list</param>
        /// <returns>Jobs Collection</returns>
        JobCollection GetHoldJobsList(string jobId, bool useDate, DateTime activationDate);

        /// <summary>
        /// Method here will get list of jobs to delete excluding Press Event, Audit Record, Publish and Delete Live Jobs.
        /// </summary>
        /// <param name="currentDateTime">
        /// Date to be used for calculation.
        /// </param>
        /// <param name="retentionPolicyWorkerTaskData">
        /// Selected retention policy items, list of what is being deleted.
        /// </param>
        /// <returns>
        /// Collection of selected jobs.
        /// </returns>
        JobIdentityAndTypeCollection GetJobsToDelete(DateTime currentDateTime, RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerTaskData);

        /// <summary>
        /// To Get Job Properties
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="jobPropertiesFilter">jobPropertiesFilter</param>
        /// <param name="callerResourceId">callerResourceId</param>
        /// <returns>GetJobProperties</returns>
        JobProperties GetJobProperties(JobIdentity jobIdentity, JobPropertiesFilter jobPropertiesFilter, ResourceIdentity callerResourceId);

        /// <summary>
        /// To Add job document
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="jobDocument">JobDocument</param>
        void AddJobDocument(JobIdentity jobIdentity, JobDocument jobDocument);

        /// <summary>
        /// Removes a document from the job
        /// </summary>
        /// <param name="jobIdentity"> JobIdentity</param>
        /// <param name="jobDocumentIdentity">JobIdentityDocument</param>
        void RemoveJobDocument(JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity);


        /// <summary>
        /// UpdateJobDocumentFields
        /// </summary>
        /// <param name="jobDocumentIdentity">JobDocumentIdentity</param>
        /// <param name="fields">DocumentSetDocTypeFieldCollection</param>
        void UpdateJobDocumentFields(JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields);

        /// <summary>
        /// GetJobDocumentSetDocuments
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>JobDocumentSetDocTypeCollection</returns>
        JobDocumentSetDocTypeCollection GetJobDocumentSetDocuments(JobIdentity jobIdentity);

        /// <summary>
        /// GetJobDocumentFields
        /// </summary>
        /// <param name="jobDocumentIdentity">JobDocumentIdentity</param>
        /// <returns>DocumentSetDocTypeFieldCollection</returns>
        DocumentSetDocTypeFieldCollection GetJobDocumentFields(JobDocumentIdentity jobDocumentIdentity);

        /// <summary>
        /// Retrieve the job document set status.
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// Job document set status
        /// </returns>
        JobDocumentSetStatus GetJobDocumentSetStatus(JobIdentity jobIdentity);

        /// <summary>
        /// Method to archive job document/s
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="jobDocuments">JobDocuments</param>
        void ArchiveJobDocuments(JobIdentity jobIdentity, JobDocumentCollection jobDocuments);

        /// <summary>
        /// Delete the job and its associated data from the live database.
        /// This includes child subjobs and embedded processes for the job.
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <param name="subJobIdCollection">
        /// </param>
        /// <param name="isBusinessRuleJob">
        /// </param>
        /// <param name="jobSummary">
        /// </param>
        void Delete(JobIdentity jobIdentity, JobIdentityCollection subJobIdCollection, bool isBusinessRuleJob, JobSummary jobSummary);

        /// <summary>
        /// Update job activities assigned to floating role.
        /// </summary>
        /// <param name="roleIdentity">
        /// </param>
        /// <param name="resources">
        /// </param>
        /// <param name="action">
        /// </param>
        void UpdateJobActivitiesAssignedToFloatingRole(RoleIdentity roleIdentity, ResourceIdentityCollection resources, RoleMemberAction action);
        
        /// <summary>
        /// Method to get associated gropus and job roles
        /// </summary>
        /// <param name="resourceIdentity">resourceIdentity</param>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <returns>returns resourceSummaryCollection</returns>
        ResourceSummaryCollection GetAssociatedGroupsAndJobRoles(ResourceIdentity resourceIdentity, JobIdentity jobIdentity);        

        /// <summary>
        /// Indicates if job exists in live DB
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// True if job exists
        /// </returns>
        bool IsJobIdExistsInLiveDB(JobIdentity jobIdentity);

        /// <summary>
        /// Retrieves information about all jobs in the queue waiting to be archived.
        /// </summary>
        /// <returns>
        /// A job collection with all jobs waiting to be archived.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This has to be property")]
        JobCollection GetJobsToArchive();

        /// <summary>
        /// Get a list of jobs that are suitable for upgrade.
        /// </summary>
        /// <param name="jobFilter"></param>
        /// <returns></returns>
        JobIdentityCollection GetJobsForUpgrade(JobFilter jobFilter);

        /// <summary>
        /// Get the process information and the status for the job
        /// </summary>
        /// <param name="jobIdentity">
        /// </param>
        /// <returns>
        /// returns job process</returns>
        JobProcess GetProcessDetailsAndStatusForJob(JobIdentity jobIdentity);

        /// <summary>
        /// Method to delete the entries made to activate subset process changes
        /// </summary>
        /// <param name="jobActivityIdentity">jobActivityIdentity</param>
        /// <param name="parentEmbeddedProcessCount">parentEmbeddedProcessCount</param>
        void DeleteDummySyncNodeEntries(JobActivityIdentity jobActivityIdentity, short parentEmbeddedProcessCount);

        /// <summary>
        /// To Get Child Embedded Activity Details
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="parentEmbeddedProcessCount">parentEmbeddedProcessCount</param>
        /// <returns>JobActivityIdentity</returns>
        JobActivityIdentity GetChildEmbeddedNodeSummary(string jobId, Int16 nodeId, Int16 parentEmbeddedProcessCount);

        /// <summary>
        /// To Get Job Miletones From Job Table 
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <returns>JobMilestoneCollection</returns>
        JobMilestoneCollection GetDependantMilestones(string jobId);

        /// <summary>
        /// To update milestone values in Job From Live DB
        /// </summary>
        /// <param name="milestones">milestones</param>
        void UpdateDependantMilestones(JobMilestoneCollection milestones);

        /// <summary>
        /// Determines whether the specified job is from live DB.
        /// </summary>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <returns>True if a given job is from live DB</returns>
        bool IsJobInLiveDB(JobIdentity jobIdentity);

        /// <summary>
        /// Provides the list of jobs attached to a Business rule
        /// </summary>
        /// <param name="businessRuleJobDetails">Business rule job filter</param>
        /// <returns>Returns list of jobs</returns>
        JobIdentityCollection GetAssociatedJobs(BusinessRuleJobDetails businessRuleJobDetails);

        /// <summary>
        /// Method to Update the Job History
        /// </summary>
        /// <param name="jobHistory">jobHistory</param>
        /// <param name="useJobHistoryStatus">useJobHistoryStatus</param>
        /// <param name="status">status</param>
        void UpdateJobHistory(JobHistory jobHistory, bool useJobHistoryStatus, JobHistoryStatus status);

        /// <summary>
        /// Suspend the specified jobs associated to a business rule in case of a Business Rule failure inside RemoteFacade.
        /// </summary>
        /// <param name="failedRuleJobs"></param>
        void SuspendBusinessRuleJob(BusinessRuleLoggingFailureCollection failedRuleJobs);

        /// <summary>To Get Historical Workload</summary>
        /// <param name="process">it indicates the input of Map Identity</param>
        /// <param name="workloadStartTime">it means the workload start time</param>
        /// <param name="workloadEndTime">it means the workload endtime</param>
        /// <returns>Returns the value of HistoricalWorkloadCollection</returns>
        HistoricalWorkloadCollection GetHistoricalWorkloadData(ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime);

        /// <summary>Remove Breakpoint</summary>
        /// <param name="jobId">it tells about remove jobid</param>
        void RemoveJobBreakpoints(string jobId);

        /// <summary>
        /// Get breakpoints
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="debugBreakpointStatus"></param>
        /// <returns></returns>
        JobBreakpointCollection GetBreakpoints(JobIdentity jobIdentity, DebugBreakpointStatus debugBreakpointStatus);

        /// <summary>Add breakpoint</summary>
        /// <param name="breakpoint">it indicates the input of breakpoint</param>
        void AddJobBreakpoint(JobBreakpointIdentity breakpoint);

        /// <summary>Remove Breakpoint</summary>
        /// <param name="breakpoint">it indicates the input of removebreakpoint </param>
        void RemoveJobBreakpoint(JobBreakpointIdentity breakpoint);

        /// <summary>To Update Job DebugMode</summary>
        /// <param name="jobId">it indicates the input of jobId</param>
        /// <param name="oldJobDebugMode">it mean the old jobDebugmode value</param>
        /// <param name="newJobDebugMode">it means the newjobdegbug mode value</param>
        void UpdateJobDebugMode(string jobId, TestDebugMode oldJobDebugMode, TestDebugMode newJobDebugMode);

        /// <summary>
        /// Update job document set status.
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="jobDocumentSetStatus"></param>
        void UpdateJobDocumentSetStatus(JobIdentity jobIdentity, JobDocumentSetStatus jobDocumentSetStatus);

        /// <summary>
        /// Method to check whether theProcessIdentity is in use.
        /// </summary>
        /// <param name="processIdentity">
        /// process identifier</param>
        /// <param name="isSolutionRollback">
        /// denotes if solution rollback is in progress</param>
        /// <returns>
        /// A result denoting whether mapId is in use or not
        /// </returns>
        bool IsMapInvolvedInJobs(ProcessIdentity processIdentity, bool isSolutionRollback);

        /// <summary>
        /// Method to check whether theProcessIdentity is in use by Finished jobs.
        /// </summary>
        /// <param name="processIdentity">
        /// process identifier</param>
        /// <param name="isSolutionRollback">
        /// denotes if solution rollback is in progress</param>
        /// <returns>
        /// A result denoting whether mapId is in use or not
        /// </returns>
        bool IsMapInvolvedInFinishedJobs(ProcessIdentity processIdentity, bool isSolutionRollback);

        /// <summary>
        /// Method to add history collection to data table.
        /// </summary>
        /// <param name="jobHistoryCollection">
        /// Job history collection</param>
        /// <returns>
        /// Job history data table.
        /// </returns>
        JobHistoryTableType AddHistoryCollectionToDataTable(JobHistoryCollection jobHistoryCollection);

        /// <summary>
        /// Returns the number of times a given node has an entry in history with the specified process Id
        /// </summary>
        /// <param name="rootJobId">root jobid of jobs</param>
        /// <param name="nodeProcessId">nodeProcessId</param>
        /// <param name="nodeId">nodeId</param>
        /// <returns></returns>
        int GetProcessNodeCountInJobHistory(string rootJobId, string nodeProcessId, short nodeId);

        /// <summary>
        /// Method to check for the existence of a process in the jobs EP and the nodeProcessId counter
        /// </summary>
        /// <param name="jobId">jobId</param>
        /// <param name="parentNodeId">parentNodeId</param>
        /// <param name="processId">processId</param>
        /// <returns></returns>
        short GetEmbeddedProcessCount(string jobId, short parentNodeId, string processId);

        /// <summary>
        /// Gets the number of Jobs created between the dates
        /// </summary>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <returns>Number of Job Created between dates</returns>
        int GetNumberOfJobsCreatedBetweenDates(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the number of Jobs of a specific process created between the dates
        /// </summary>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <param name="appType"> Quick App Type</param>
        /// <returns>Number of Job Created between dates</returns>
        int GetNumberOfJobsForProcessesBetweenDates(DateTime fromDate, DateTime toDate, QuickAppType appType);

        /// <summary>
        /// To acquire rowlock on a job record, or return that the job record is evaluation, or forwarded/waiting etc
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns>Job Status</returns>
        JobStatus LockJobIfNotEvaluating(JobIdentity jobIdentity);
    }
}
