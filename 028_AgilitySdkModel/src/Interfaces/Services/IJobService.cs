namespace Agility.Sdk.Model.Interfaces.Services {

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using DalsaTix.Integration.Common.ErrorHandling;
    using Sdk.Model.Activities;
    using Sdk.Model.CaseProcesses;
    using Sdk.Model.Jobs;
    using Sdk.Model.Milestones;
    using Sdk.Model.Nodes;
    using Sdk.Model.Processes;
    using Sdk.Model.Queries;
    using Sdk.Model.Resources;
    using Sdk.Model.Roles;
    using Sdk.Model.Server;
    using Sdk.Model.Skins;
    using Sdk.Model.States;
    using Sdk.Model.Variables;

    /// <summary>
    /// The Job Service Interface
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
    [ServiceContract(Name = "IJobService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IJobService {

        /// <summary>
        /// Get Min Job Details
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="filter">Job History Filter</param>
        /// <param name="maxWQFieldCount">Max count</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobProperties"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetMinJobDetails(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter, short maxWQFieldCount);

        /// <summary>
        /// Create Job without Workflow Id
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="jobInitialization">Job Initialization</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateJob(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization);

        /// <summary>
        /// Create Job with Documents
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="jobWithDocsInitialization">Job with docs initialization</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateJobWithDocuments(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization);

        /// <summary>
        /// Create Job In Case with Documents
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="caseProcessIdentity">Case Process Identity</param>
        /// <param name="caseJobIdentity">Case Identity</param>
        /// <param name="jobWithDocsInitialization">Job with docs initialization</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobIdentity"/></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateJobInCaseWithDocuments(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, JobWithDocumentsInitialization jobWithDocsInitialization);

        /// <summary>
        /// Gets the complete list of State Changes a Job experiences.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="jobIdentity">Job identity of the job whose state change history is to be fetched.</param>
        /// <returns><see cref="StateHistoryCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        StateHistoryCollection GetStateChangeHistory(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the current state of the job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>The current job state.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string GetJobState(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the properties of a Job
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="filter">Job History Filter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobProperties"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetJobProperties(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter);

        /// <summary>
        /// Gets the Process Identity of a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns><see cref="Agility.Sdk.Model.Processes.ProcessIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetJobProcessIdentity(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Updates the Expected Finish time for a job
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="expectedFinishTime">Expected Finish Time</param>
        /// <param name="resetException">Reset exception, true/false</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobExpectedFinishTime(string sessionId, JobIdentity jobIdentity, DateTime expectedFinishTime, bool resetException);

        /// <summary>
        /// Adds a note to a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="noteInfo">Note</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddJobNote(string sessionId, JobIdentity jobIdentity, NoteInfo noteInfo);

        /// <summary>
        /// Replaces the members of a role for a given job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="roleIdentity">Role Identity</param>
        /// <param name="resources">Resources</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ReplaceJobRoleMembers(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources);

        /// <summary>
        /// Re-evaluates the Skin for a given job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="skinOptions">Skin Options</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ReEvaluateSkin(string sessionId, JobIdentity jobIdentity, SkinEvaluationOptions skinOptions);

        /// <summary>
        /// Suspends a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="jobNote">Job Note</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJob(string sessionId, JobIdentity jobIdentity, JobNote jobNote);

        /// <summary>
        /// Terminates a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void TerminateJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Activates a job (called resume in the UI) .
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ActivateJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Holds the job with the specified minute (called pause in the UI).
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="onHoldOptions">On Hold Options</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void HoldJob(string sessionId, JobIdentity jobIdentity, OnHoldOptions onHoldOptions);

        /// <summary>
        /// Holds the job with the specified minute (called pause in the UI).
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="onHoldOptions">On Hold Options</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void HoldJob2(string sessionId, JobIdentity jobIdentity, OnHoldOptions2 onHoldOptions);

        /// <summary>
        /// Gets summarized info for a job needed by the viewer
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="associatedJobs">True to get multi-job data, false for single job data</param>
        /// <returns><see cref="Agility.Sdk.Model.Processes.ProcessViewerData"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData GetJobViewerData(string sessionId, JobIdentity jobIdentity, bool associatedJobs);

        /// <summary>
        /// Gets summarized info for a job needed by the viewer
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="associatedJobs">associated Jobs</param>
        /// <returns><see cref="Agility.Sdk.Model.Processes.ProcessViewerData2"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData2 GetJobViewerData2(string sessionId, JobIdentity jobIdentity, bool associatedJobs);

        /// <summary>
        /// Upgrade job
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Update job spend
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="value">Update job spend</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobSpend(string sessionId, JobIdentity jobIdentity, double value);

        /// <summary>
        /// Update job note
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="dateNoteEntered">Date note entered</param>
        /// <param name="noteInfo">Note Information</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobNote(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered, NoteInfo noteInfo);

        /// <summary>
        /// Update job priority
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="jobPriority">Job priority</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobPriority(string sessionId, JobIdentity jobIdentity, short jobPriority);

        /// <summary>
        /// Update job owners
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentityCollection">Job Identity Collection</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobOwners(string sessionId, JobIdentityCollection jobIdentityCollection, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Update job owner
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="jobOwner">Job owner</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobOwner(string sessionId, JobIdentity jobIdentity, ResourceIdentity jobOwner);

        /// <summary>
        /// Restart job
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="embeddedProcessList">Embedded Process List</param>
        /// <param name="restartType">Restart Type</param>
        /// <param name="subJobIdentity">sub job identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RestartJob(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessActivityIdentityCollection embeddedProcessList, short restartType, JobIdentity subJobIdentity);

        /// <summary>
        /// Raise event
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="eventName">Event Name</param>
        /// <param name="eventSource">Event Source</param>
        /// <param name="updatedVariables">Updated Variables</param>
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed"), SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RaiseEvent(string sessionId, JobIdentity jobIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables);

        /// <summary>
        /// Raise Anonymous Event
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="eventName">Event Name</param>
        /// <param name="eventSource">Event Source</param>
        /// <param name="updatedVariables">Updated Variables</param>
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed"), SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RaiseAnonymousEvent(JobIdentity jobIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables);

        /// <summary>
        /// Gets the number of jobs in each state (or total jobs found from a all-state filter).
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobCountFilter">JobCountFilter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobCountCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobCountCollection GetJobCount(string sessionId, JobCountFilter jobCountFilter);

        /// <summary>
        /// Gets the number of jobs in each state (or total jobs found from a all-state filter).
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobCountFilter">JobCountFilter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobCount2Collection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobCount2Collection GetJobCount2(string sessionId, JobCountFilter jobCountFilter);

        /// <summary>
        /// Gets all job events for a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobEventCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobEventCollection GetJobEvents(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the job case MNemonics and roles(Agility Main and Agility Digital) for a given job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobRoleCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobRoleCollection GetJobCaseRoles(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the value of a job variable.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="variableIdentity">Variable Identity.</param>
        /// <returns><see cref="Agility.Sdk.Model.Variables.VariableValue"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        VariableValue GetJobVariableValue(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity);

        /// <summary>
        /// Determines whether the specified access type is permitted.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="accessType">Type of access.</param>
        /// <returns><see cref="Boolean"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool IsAccessPermitted(string sessionId, JobIdentity jobIdentity, short accessType);


        /// <summary>
        /// Gets the properties for a job.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="filter">Job History Filter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobInfo"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobInfo GetJobInfo(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter);

        /// <summary>
        /// Gets the sub job identity
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="embeddedProcessCount">Embedded Process Count</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.SubJobIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SubJobIdentity GetSubJobId(string sessionId, JobIdentity jobIdentity, short embeddedProcessCount);

        /// <summary>
        /// Gets the job history. If associatedJobs is set to true and the job is a parent job (i.e. job type of 1),
        /// all child job and found job history is returned in the job history collection.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="associatedJobs">true to include child job histories, false otherwise.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobHistoryCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobHistoryCollection GetJobHistory(string sessionId, JobIdentity jobIdentity, bool associatedJobs);

        /// <summary>
        /// Gets the jobs that match the job filter.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobFilter">Job Filter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobList "/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobList GetJobs(string sessionId, JobFilter jobFilter);

        /// <summary>
        /// Gets the jobs that match the job filter.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobFilter">Job Filter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobList "/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobList GetJobs2(string sessionId, JobFilter2 jobFilter);

        /// <summary>
        /// Gets the jobs that match the job filter.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobFilter">Job Filter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobList "/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobList GetJobs3(string sessionId, JobFilter3 jobFilter);

        /// <summary>
        /// Gets the jobs that match the job filter.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobFilter">Job Filter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobList "/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobList GetJobs4(string sessionId, JobFilter4 jobFilter);

        /// <summary>
        /// Gets a job variable history.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobNodeIdentity">JobNode Identity</param>
        /// <param name="jobVariableHistoryFilter">JobVariableHistoryFilter</param>
        /// <returns><see cref="Agility.Sdk.Model.Variables.JobVariableHistoryCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobVariableHistoryCollection GetJobVariableHistory(string sessionId, JobNodeIdentity jobNodeIdentity, JobVariableHistoryFilter jobVariableHistoryFilter);

        /// <summary>
        /// Gets job milestones.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobMilestoneCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobMilestoneCollection GetJobMilestones(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the job notes that match the filter.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="jobNoteFilter">Job Note Filter</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobNoteCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobNoteCollection GetJobNotes(string sessionId, JobIdentity jobIdentity, JobNoteFilter jobNoteFilter);

        /// <summary>
        /// Gets job implicit roles and their assignees.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns><see cref="Agility.Sdk.Model.Roles.RoleCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        RoleCollection GetJobRoles(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Adds a member to a job role.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="roleIdentity">Role Identity</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Add Value to Numeric Variable Value
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="variableIdentity">Variable Identity</param>
        /// <param name="variableValueToAdd">Variable Value To Add</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddToNumericVarValue(string sessionId, VariableIdentity2 variableIdentity, object variableValueToAdd);

        /// <summary>
        /// Deletes a note from a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="dateNoteEntered">Date Note Entered</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteJobNote(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered);

        /// <summary>
        /// Deletes a resource from a role for a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="roleIdentity">Role Identity</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Updates a job milestone target date.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="milestoneIdentity">Milestone Identity</param>
        /// <param name="newTargetDate">New Target Date</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobMilestoneTargetDate(string sessionId, JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity, DateTime newTargetDate);

        /// <summary>
        /// Updates a job milestone actual date.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="milestoneIdentity">Milestone Identity</param>
        /// <param name="newActualDate">New Actual Date</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobMilestoneActualDate(string sessionId, JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity, DateTime newActualDate);

        /// <summary>
        /// Updates the job state.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="jobState">Job State</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobState(string sessionId, JobIdentity jobIdentity, string jobState);

        /// <summary>
        /// Purges the jobs that match the options.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="options">Options</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void PurgeJobs(string sessionId, PurgeJobsOptions options);

        /// <summary>
        /// Gets the Job Language used for OCR and Validation
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns>Job Language</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string GetJobLanguage(string sessionId, JobIdentity jobIdentity);


        /// <summary>
        /// Gets the Job Source
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobId">Job Id</param>
        /// <returns>Job Source</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string GetJobSource(string sessionId, string jobId);

        /// <summary>
        /// Sets the language for OCR and Validation for the specified job
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="languageName">Name of the language.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobLanguage(string sessionId, JobIdentity jobIdentity, string languageName);


        /// <summary>
        /// Update Job Source
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobId">Job Id</param>
        /// <param name="jobSource">Job Source</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobSource(string sessionId, string jobId, string jobSource);

        /// <summary>
        /// Updates the job customer data and variables created from the design time customer data mapping.
        /// If variables is nulll the server will fetch all input variables from the job and use only these as
        /// potential source for per customer customer data mapping mergefield replacement. If the variables should be
        /// omitted in this purpose, pass a array of zero length instead.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="customerData">Customer Data</param>
        /// <param name="variables">Variables</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobCustomerData(string sessionId, JobIdentity jobIdentity, string customerData, OutputVariableCollection variables);

        /// <summary>
        /// Performs the sampling for a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns>Boolean</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool PerformSampling(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Performs checking on the sampled job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Boolean</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool PerformChecking(string sessionId, JobIdentity jobIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Recovers a job.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Job Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RecoverJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Recovers Jobs.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentityCollection">Job Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RecoverJobs(string sessionId, JobIdentityCollection jobIdentityCollection);

        /// <summary>
        /// Create Job In Case
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="caseProcessIdentity">Case Process Identity.</param>
        /// <param name="caseJobIdentity">Case Job Identity.</param>
        /// <param name="jobInitialization">The job initialization.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        JobIdentity CreateJobInCase(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, JobInitialization jobInitialization);

        /// <summary>
        /// Gets the sub job properties.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="subJobIdentity">Sub Job Identity.</param>
        /// <param name="jobDatabase">Job Database.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.SubJobProperties"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SubJobProperties GetSubJobProperties(string sessionId, SubJobIdentity subJobIdentity, short jobDatabase);

        /// <summary>
        /// Gets the updated milestones.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="lastUpdatedDateTime">Last updated date time.</param>
        /// <param name="databaseConnectionType">Database connection type.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobMilestoneCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobMilestoneCollection GetUpdatedMilestones(string sessionId, DateTime lastUpdatedDateTime, short databaseConnectionType);

        /// <summary>
        /// Reset Job Variables
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobActivity">Job Activity.</param>
        /// <param name="subJob">Sub Job.</param>
        /// <param name="useLatestHistory">Use latest history </param>
        /// <param name="setTime">Set time</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ResetJobVariables(string sessionId, JobActivityIdentity jobActivity, JobIdentity subJob, bool useLatestHistory, DateTime setTime);

        /// <summary>
        /// Used to update Job owner using the JobFilter
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobFilter">Job Filter.</param>
        /// <param name="jobOwner">Job Owner</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobOwnerUsingSearchCriteria(string sessionId, JobFilter jobFilter, ResourceIdentity jobOwner);

        /// <summary>
        /// Gets a job variables values
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="variableIdentityCollection">Variable Identity.</param>
        /// <returns>Collection of Variable Values</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        VariableValueCollection GetJobVariablesValues(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection variableIdentityCollection);

        /// <summary>
        /// UnHold Job
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "No changes required as per design.")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UnHoldJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Resume Jobs
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentityCollection">Job Identity Collection.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ActivateJobs(string sessionId, JobIdentityCollection jobIdentityCollection);

        /// <summary>
        /// Suspends the jobs.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentityCollection">Job Identity Collection.</param>
        /// <param name="jobNote">Job Note.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJobs(string sessionId, JobIdentityCollection jobIdentityCollection, JobNote jobNote);

        /// <summary>
        /// Terminates the jobs.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentityCollection">Job Identity Collection.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void TerminateJobs(string sessionId, JobIdentityCollection jobIdentityCollection);

        /// <summary>
        /// Holds the jobs.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentityCollection">Job Identity Collection.</param>
        /// <param name="onHoldOptions">On Hold Options.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void HoldJobs(string sessionId, JobIdentityCollection jobIdentityCollection, OnHoldOptions onHoldOptions);

        /// <summary>
        /// UnHold Jobs
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentityCollection">Job Identity Collection.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "No changes required as per design.")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UnHoldJobs(string sessionId, JobIdentityCollection jobIdentityCollection);

        /// <summary>
        /// Create Job and Progress
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="jobInitialization">Job Initialization</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobProgressOutput"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobProgressOutput CreateJobAndProgress(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization);

        /// <summary>
        /// Update Job Variables
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="updatedVariables">Updated Variables</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobVariables(string sessionId, JobIdentity jobIdentity, UpdatedVariableCollection updatedVariables);

        /// <summary>
        /// Reevaluate Precondition on Job
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">Job Identity</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ReevaluatePrecondition(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Create Job And Start At Activity
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="jobInitialization">Job Initialization</param>
        /// <param name="processActivityIdentity">Process Activity Identity</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateJobAndStartAt(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization, ProcessActivityIdentity processActivityIdentity);

        /// <summary>
        /// Creates a job of a process, runtime, or case process.
        /// For backward compatibility, this method processes in exactly the same way as 'CreateJob' if processType is specified as 1.
        /// If processName is not specified (i.e. has a length of 0) in that case, existing case creation is used.
        /// Else the function requires that the case process be of content version 7 or higher else error is returned.
        /// When type is 1 (runtime job), caseReference will be used to update the job's case id.
        /// If processName is not specified in that case, existing case creation is used.
        /// Else the function requires that the case process be of content version 7 or higher else error is returned.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processType">Process type of the new job.</param>
        /// <param name="caseReference">Case reference of the new job. Used only for runtime jobs.</param>
        /// <param name="processIdentity">The identity for the runtime, or case process.</param>
        /// <param name="jobInitialization">Job Initialization</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateJobUsingProcessType(string sessionId, short processType, string caseReference, ProcessIdentity processIdentity, JobInitialization2 jobInitialization);

        /// <summary>
        /// Get SubJob Viewer Data
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="subJobIdentity">SubJob Identity</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>String Result in XML Form.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string GetSubJobViewerData(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets a subjob viewer data
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="subJobIdentity">Sub Job Identity.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="getSubJobProperties">Get Sub Job Properties.</param>
        /// <returns><see cref="Agility.Sdk.Model.Processes.ProcessViewerData"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData GetSubJobViewerData2(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity, bool getSubJobProperties);

        /// <summary>
        /// Gets a subjob viewer data
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="subJobIdentity">Sub Job Identity.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="getSubJobProperties">Get Sub Job Properties.</param>
        /// <returns><see cref="Agility.Sdk.Model.Processes.ProcessViewerData2"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData2 GetSubJobViewerData3(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity, bool getSubJobProperties);

        /// <summary>
        /// Evaluate score
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="job">Job Identity.</param>
        /// <returns>Score</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int EvaluateScore(string sessionId, JobIdentity job);

        /// <summary>
        /// Create Job Sync
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="jobInitialization">Job Initialization.</param>
        /// <param name="variablesToReturn">Variables To Return.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.SyncJob"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SyncJob CreateJobSync(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization, VariableIdentityCollection variablesToReturn);

        /// <summary>
        /// Gets a job implicit role information.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobRole"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobRole GetJobRole(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity);

        /// <summary>
        /// Gets a job implicit role information.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobRole2"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobRole2 GetJobRole2(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity);

        /// <summary>
        /// Gets a job implicit role information.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobRole3"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobRole3 GetJobRole3(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity);

        /// <summary>
        /// Clones the current process for a job process into a custom process
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobId">Job Id.</param>
        /// <param name="categoryName">Category Name.</param>
        /// <param name="newProcessName">New Process Name.</param>
        /// <returns>Version</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string CreateCustomProcessForJob(string sessionId, string jobId, string categoryName, string newProcessName);

        /// <summary>
        /// Upgrades a collection of jobs. The jobs are specified by their identity.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobsToUpgrade">Jobs To Upgrade.</param>
        /// <returns>Retry Time</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string UpgradeJobs(string sessionId, JobIdentityCollection jobsToUpgrade);

        /// <summary>
        /// Upgrades a set of jobs that are found using the specified job filter.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="upgradeJobFilter">Job Filter.</param>
        /// <returns>Retry Time</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string UpgradeJobs2(string sessionId, UpgradeJobFilter upgradeJobFilter);

        /// <summary>
        /// Create Job In Case and Progress
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="caseIdentity">Case Identity.</param>
        /// <param name="jobInitialization">Job Initialization.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobProgressOutput"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail)), SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "Approved signature")]
        JobProgressOutput CreateJobInCaseAndProgress(string sessionId, ProcessIdentity processIdentity, CaseIdentity caseIdentity, JobInitialization jobInitialization);

        /// <summary>
        /// Gets the properties of a job.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="filter">History filter.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobProperties2"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobProperties2 GetJobProperties2(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter);

        /// <summary>
        /// Gets history for the job.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="jobHistoryFilter">Job History Filter.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobHistoryCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobHistoryCollection GetJobHistory2(string sessionId, JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter);

        /// <summary>
        /// Gets a summary of job counts per group field value.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobSummaryFilter">Job Summary Filter.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobsSummaryCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobsSummaryCollection GetJobsSummary(string sessionId, JobSummaryFilter jobSummaryFilter);

        /// <summary>
        /// Gets a summary of job counts per group field value using the fields of the specified query.
        /// Whenever the query is global, the query owner must specify a valid process for the query
        /// context, otherwise an error will be raised.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="queryIdentity">Query Identity.</param>
        /// <param name="groupByField">Group By Field.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobsSummaryResults"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobsSummaryResults GetJobsSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, JobField groupByField);

        /// <summary>
        /// Gets the job process identity using the process type of the specified sub job of the parent job.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="embeddedProcessCount">Embedded Process Count.</param>
        /// <returns><see cref="Agility.Sdk.Model.Processes.ProcessIdentity"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetJobProcessIdentity2(string sessionId, JobIdentity jobIdentity, short embeddedProcessCount);

        /// <summary>
        /// Gets the exceptionmap summary of the jobs identified by the jobExceptionFilter.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobExceptionFilter">JobException Filter.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobExceptionSummaryCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobExceptionSummaryCollection GetExceptionMaps(string sessionId, JobExceptionFilter jobExceptionFilter);

        /// <summary>
        /// Retrieves a collection of all variables used in a process or one of its sub-processes.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <returns><see cref="Agility.Sdk.Model.Variables.JobVariableCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobVariableCollection GetJobVariables(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Create Job In Case with Documents And Get Progress.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="caseIdentity">Case Identity.</param>
        /// <param name="jobWithDocsInitialization">Job With Docs Initialization.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobWithDocumentsProgressOutput"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "We are not changing api names")]
        JobWithDocumentsProgressOutput CreateJobInCaseWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, CaseIdentity caseIdentity, JobWithDocumentsInitialization jobWithDocsInitialization);

        /// <summary>
        /// Create Job In Case with Documents And Get Progress.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="caseIdentity">Case Identity.</param>
        /// <param name="jobWithDocsInitialization">Job With Docs Initialization.</param>
        /// <param name="variablesToReturn">Variables To Return</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobWithDocumentsProgressOutput2 "/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "We are not changing api names")]
        JobWithDocumentsProgressOutput2 CreateJobInCaseWithDocumentsAndProgress2(string sessionId, ProcessIdentity processIdentity, CaseIdentity caseIdentity, JobWithDocumentsInitialization jobWithDocsInitialization, VariableIdentityCollection variablesToReturn);

        /// <summary>
        /// Create A Single Job And Attache Single Document, Then Sets The Job State To Running And Get Job Progress.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="jobWithDocsInitialization">Job With Docs Initialization.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobWithDocumentsProgressOutput"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobWithDocumentsProgressOutput CreateJobWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization);

        /// <summary>
        /// Create A Single Job And Attache Single Document, Then Sets The Job State To Running And Get Job Progress.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="jobWithDocsInitialization">Job With Docs Initialization</param>
        /// <param name="variablesToReturn">Variables To Return</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.JobWithDocumentsProgressOutput2"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobWithDocumentsProgressOutput2 CreateJobWithDocumentsAndProgress2(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization, VariableIdentityCollection variablesToReturn);

        /// <summary>
        /// Gets jobs that match NonGlobal query filter.
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="useDefaultQuery">True to use the default NonGlobal query, false otherwise.</param>
        /// <param name="queryIdentity">Query Identity.</param>
        /// <param name="jobQueryFilter">Job Query Filter.</param>
        /// <returns><see cref="Agility.Sdk.Model.Queries.JobQueryResult"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobQueryResult GetJobsWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter);

        /// <summary>
        /// Gets all the jobs with query by applying user provided filters on top of query filter.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobFieldValue">The job field value.</param>
        /// <returns>A job query result object containing the filtered data.</returns>
        /// <exception cref="CustomErrorHandlingApiDataException"><c>CustomErrorHandlingApiDataException</c>.</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobQueryResult2 GetJobsWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity, JobFieldValue jobFieldValue);

        /// <summary>
        /// Gets all the jobs with query by applying user provided filters on top of query filter.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobFilterOverride">The job filter override.</param>
        /// <returns>A job query result object containing the filtered data.</returns>
        /// <exception cref="CustomErrorHandlingApiDataException"><c>CustomErrorHandlingApiDataException</c>.</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobQueryResult2 GetJobsWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobFilterOverride jobFilterOverride);

        /// <summary>
        /// Gets the count of jobs with query by applying user provided filters on top of query filter.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobFilterOverride">The job filter override.</param>
        /// <returns>The jobs count.</returns>
        /// <exception cref="CustomErrorHandlingApiDataException"><c>CustomErrorHandlingApiDataException</c>.</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobFilterOverride jobFilterOverride);

        /// <summary>
        /// Gets the aggregate value of jobs or job data with query by applying user provided filters on top of query filter.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="aggregateType">Type of the aggregate function (see <see cref="Agility.Sdk.Model.Helpers.GeneralEnums"/> above).</param>
        /// <param name="aggregateStandardField">The aggregate standard field.</param>
        /// <param name="aggregateMetadataField">The aggregate metadata field.</param>
        /// <param name="jobFilterOverride">The job filter override.</param>
        /// <returns>Aggregate value of jobs or job data.</returns>
        /// <exception cref="CustomErrorHandlingApiDataException"><c>CustomErrorHandlingApiDataException</c>.</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, short aggregateType, short aggregateStandardField, string aggregateMetadataField, JobFilterOverride jobFilterOverride);

        /// <summary>
        /// Gets jobs that match NonGlobal query filter.
        /// </summary>
        /// <param name="sessionId">SessionId.</param>
        /// <param name="useDefaultQuery">True to use the default NonGlobal query, false otherwise.</param>
        /// <param name="queryIdentity">Query Identity.</param>
        /// <param name="jobQueryFilter">Job Query Filter.</param>
        /// <returns><see cref="Agility.Sdk.Model.Queries.JobQueryResult2"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobQueryResult2 GetJobsWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter);

        /// <summary>
        /// Gets the count of jobs that match the specified NonGloball query filter.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="queryIdentity">Query Identity.</param>
        /// <param name="jobQueryFilter">Job Query Filter.</param>
        /// <returns>The count of jobs.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter);

        /// <summary>
        /// Gets the aggregate value of jobs or job data of jobs that match the specified Non-Global query filter.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="queryIdentity">Query Identity.</param>
        /// <param name="jobQueryFilter">Job Query Filter.</param>
        /// <param name="aggregateType">Type of the aggregate function (see <see cref="Agility.Sdk.Model.Helpers.GeneralEnums"/> above).</param>
        /// <param name="aggregateStandardField">The aggregate standard field (if the aggregate type is std)</param>
        /// <param name="aggregateMetadataField">The aggregate metadata field (if the aggregate type is metadata)</param>
        /// <returns>An aggregate value of jobs or job data.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsAggregateWithQuery(string sessionId, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter, short aggregateType, short aggregateStandardField, string aggregateMetadataField);

        /// <summary>
        /// Create Sync Job With Documents.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="jobWithDocsInitialization">Job With Docs Initialization.</param>
        /// <param name="variablesToReturn">Variables To Return.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.SyncJobWithDocuments"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SyncJobWithDocuments CreateJobSyncWithDocuments(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization2 jobWithDocsInitialization, VariableIdentityCollection variablesToReturn);

        /// <summary>
        /// Create Sync Job With Document.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="jobWithDocInitialization">Job With Doc Initialization.</param>
        /// <param name="variablesToReturn">Variables To Return.</param>
        /// <returns><see cref="Agility.Sdk.Model.Jobs.SyncJobWithDocument"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SyncJobWithDocument CreateJobSyncWithDocument(string sessionId, ProcessIdentity processIdentity, JobWithDocumentInitialization jobWithDocInitialization, VariableIdentityCollection variablesToReturn);

        /// <summary>
        /// Archives jobs in completed or terminated states from the jobs database to the jobs archive database.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ArchiveJobs(string sessionId);

        /// <summary>
        /// binding does not support the asynchronous operation contracts.
        /// Upgrades a set of jobs that are found using the specified job filter.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="upgradeJobFilter">Job Filter.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeJobsAsync(string sessionId, UpgradeJobFilter upgradeJobFilter);

        /// <summary>
        /// Activates a job (called resume in the UI) .
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="suspendReason">Suspend Reason.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ActivateJobsWithSuspendReason(string sessionId, string suspendReason);

        /// <summary>
        /// Suspends a job.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="suspendJobInfo">Suspend Job Options.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJob2(string sessionId, SuspendJobInfo suspendJobInfo);

        /// <summary>
        /// Suspends the job 2.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="suspendJobsInfo">Suspend Jobs Options.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJobs2(string sessionId, SuspendJobsInfo suspendJobsInfo);

        /// <summary>
        /// Purges the Jobs by JobId
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIds">Job Ids.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID", Justification = "Method named as per the story requirement")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void PurgeJobsByID(string sessionId, StringCollection jobIds);

        /// <summary>
        /// Update Job Complex Variable 
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="updateComplexVariableAction">Update Complex Variable Action.</param>
        /// <returns><see cref="object"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        object UpdateJobComplexVariable(string sessionId, UpdateComplexVariableAction updateComplexVariableAction);


        /// <summary>
        /// Gets all the Complex variable rows for a version/instance of update action.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="updateComplexVariableAction">Update Complex Variable Action.</param>
        /// <returns><see cref="ComplexVariableActionOutput"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ComplexVariableActionOutput GetJobComplexVariableRows(string sessionId, UpdateComplexVariableAction updateComplexVariableAction);

        /// <summary>
        /// Get job complex variable for Defined Row.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="variableIdentity">Complex Variable Identity.</param>
        /// <returns><see cref="ComplexVariableValueRowCollection"/></returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ComplexVariableValueRowCollection GetJobComplexVariableForTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity);

        /// <summary>
        /// Save job complex variable row.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="variableIdentity">Complex Variable Identity.</param>
        /// <param name="complexVariableRows">Set of Complex Variable Rows.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobComplexVariableFromTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity, ComplexVariableValueRowCollection complexVariableRows);

        /// <summary>
        /// Update Job Datalist Variable Metadata Objects
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="updateDataListVariableAction">Update Data List Variable Action</param>
        /// <returns>the count of variables mapped to output</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        object UpdateDataObjectListVariable(string sessionId, UpdateDataListVariableAction updateDataListVariableAction);

        /// <summary>
        /// Gets rows of a Data Object List Variable Value
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="updateDataListVariableAction">Update Data List Variable Action</param>
        /// <returns>Data List Variable Action Collection</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DataListVariableActionOutput GetDataObjectListVariableRows(string sessionId, UpdateDataListVariableAction updateDataListVariableAction);

        /// <summary>
        /// Gets a summary of job counts per group field value using the fields of the specified query.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="queryIdentity">Query Identity.</param>
        /// <param name="groupByField">Group By Field.</param>
        /// <param name="jobFilterOverride">Job Filter.</param>
        /// <returns>Jobs Summary Results</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobsSummaryResults GetJobsSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobField groupByField, JobFilterOverride jobFilterOverride);
    }
}
