namespace DalsaTix.Core.Model.Interfaces.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using DalsaTix.Integration.Common.ErrorHandling;
    using Processes;
    using Server;
    using Enumerations;
    using Jobs;
    using Roles;
    using Skins;
    using Variables;
    using CaseProcesses;
    using Resources;
    using System.Diagnostics.CodeAnalysis;
    using Activities;
    using Nodes;
    using Users;
    using Queries;
    using JobEvaluation;
    using Synchronous;
    using States;
    using DalsaTix.Core.Model.Users;
    
    /// <summary>
    ///  Actions that can be performed on a Job
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
    [ServiceContract]
    public interface IJobService
    {
        /// <summary>
        ///  Suspends jobs for timed out activities.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJobsForTimedOutActivities(string sessionId, JobActivityIdentityCollection timedOutActivities);
        
        /// <summary>
        /// Creates a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        JobIdentity CreateJob(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat, JobEvaluationType jobEvaluationType = JobEvaluationType.EvaluateAsynchronously);
        
        /// <summary>
        /// Creates a job. Will evaluate job synchronously, return jobState = 2 and jobId = 0 in case of any exception- Added for DSK only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateJob2(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a job and synchronously attempts to capture the documents.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Capture.CreateJobWithDocumentsOutputs CreateJobWithDocuments(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization);

        /// <summary>
        /// Creates a job in a case and synchronously attempts to capture the documents.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        DalsaTix.Core.Model.Capture.CreateJobWithDocumentsOutputs CreateJobInCaseWithDocuments(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization);

        /// <summary>
        /// Places a job on hold.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PlaceJobOnHold(string sessionId, JobIdentity jobIdentity, OnHoldOptions onHoldOptions);
        
        /// <summary>
        /// Places a job on hold.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void HoldJob2(string sessionId, JobIdentity jobIdentity, OnHoldOptions2 onHoldOptions);

        /// <summary>
        /// Releases or terminates a job that is on hold. The outcome of the job depends on the value of the input parameter, jobState.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        void ChangeJobState(string sessionId, JobIdentity jobIdentity, string jobState, bool isTestMode = false, short epc = 0);

        /// <summary>
        /// Gets the language for a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetJobLanguage(string sessionId, string jobId);

        /// <summary>
        /// Gets the source for a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetJobSource(string sessionId, string jobId);

        /// <summary>
        /// Sets the language for a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetJobLanguage(string sessionId, string jobId, string languageName);

        /// <summary>
        /// Updates the source for a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobSource(string sessionId, string jobId, string jobSource);

        /// <summary>
        /// Purges a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PurgeJobs(
            string sessionId,
            bool useFromDate,
            DateTime fromDate,
            bool useToDate,
            DateTime toDate,
            bool purgeLiveData,
            bool purgeFinishedData);

        /// <summary>
        /// Updates customer data.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCustomerData(string sessionId, string jobId, string text, VariableCollection variables);

        /// <summary>
        /// Returns state changes recorded against this job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StateHistoryCollection GetStateChangeHistory(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Returns name of the current state of this job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetJobState(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Upgrade Finished Jobs Expected Cost.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeFinishedJobsExpectedCost(string sessionId);

        /// <summary>
        /// Updates a job's Expected Finish Time.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobExpectedFinishTime(string sessionId, JobIdentity jobIdentity, DateTime expectedFinishTime, bool resetException);

        /// <summary>
        /// Gets the job properties for the specified job id.  OBSOLETE: This has been replaced by GetMinJobDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetJobProperties(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter, DataFormat dataFormat);
        
        /// <summary>
        /// Adds a note to a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddJobNote(string sessionId, JobIdentity jobIdentity, NoteInfo noteInfo, bool fromSdk = false);

        /// <summary>
        /// Replaces all the members in a role with the specified resources.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReplaceJobRoleMembers(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources);

        /// <summary>
        /// Replaces activity resources using activity identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReplaceLiveActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Modifies milestone actual date using case id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ModifyMilestoneActualDateUsingRef(string sessionId, CaseIdentity caseReference, JobMilestone jobMilestone, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Updates the priority of a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobPriority(string sessionId, JobIdentity jobIdentity, short jobPriority);

        /// <summary>
        /// Adds a new resource to the job’s list of resources for the specified role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Updates a note associated with a job.
        /// </summary>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNote(string sessionId, JobNote jobNote);

        /// <summary>
        /// Returns whether the calling resource has permission for the specified action on this job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool AccessPermitted(string sessionId, JobIdentity jobIdentity, AccessType accessType);

        /// <summary>
        /// Adds a note type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddNoteType(string sessionId, NoteType noteType);

        /// <summary>
        /// Returns the process identity of a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetJobProcessIdentity(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Modifies a milestone’s actual date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ModifyMilestoneActualDate(string sessionId, JobMilestone jobMilestone, ResourceIdentity resourceIdentity);
        
        /// <summary>
        /// Gets the list of milestones associated with a live or archived job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobMilestoneCollection GetMilestones(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the list of milestones associated with a case or finished case (using the case reference).
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobMilestoneCollection GetMilestonesUsingRef(string sessionId, CaseIdentity caseReference);

        /// <summary>
        /// Updates the job's spend value
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSpend(string sessionId, JobIdentity jobIdentity, double value);

        /// <summary>
        /// Updates the job's spend value with using case reference. CaseNotFound exception is thrown if this method is used for updating finished cases
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSpendUsingRef(string sessionId, CaseIdentity caseIdentity, double newSpendValue);
        
        /// <summary>
        /// Updates a DSAH jobs owner id with exact jobid details
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobOwner(string sessionId, JobIdentity jobIdentity, string jobOwnerId);

        /// <summary>
        /// Updates live job owners to the resource specified. Only updates jobs that are in the specified identity collection
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobOwners(string sessionId, JobIdentityCollection jobIdentityCollection, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets subjob Xml and map control data for a job (for use in the Process Viewer).
        /// This method will work for a job that is supplied as either a job id or a full subjob id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData GetSubJobXmlMapControlData(string sessionId, JobIdentity jobIdentity, ProcessIdentity processIdentity, DataFormat dataFormat, bool getSubJobProperties);
        
        /// <summary>
        /// Gets the collection of job counts based on the specified filter criteria.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobCountCollection GetJobCountsUsingFilterCriteria(string sessionId, JobCountFilter jobCountFilter);

        /// <summary>
        /// Gets all roles for this job and the list of members of each role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RoleCollection GetRoles(string sessionId, JobIdentity jobIdentity, ResourceIdentity callerResourceIdentity);

        /// <summary>
        /// Gets the list of jobs associated with a case or finished case (using either the case reference or id).
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobSummaryCollection GetJobsAssociatedWithCase(string sessionId, JobIdentity jobIdentity, ResourceIdentity callerResId);

        /// <summary>
        ///  Gets the value history for a job variable.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobVariableHistoryCollection GetJobVariableHistory(string sessionId, JobNodeIdentity jobNodeIdentity, JobVariableHistoryFilter jobVariableHistoryFilter);

        /// <summary>
        /// Modifies a milestone's date fields, title and/or description.
        /// (NOTE: If trying to modify a case, then the parameter jobMilestone.JobId = 0 (guid.empty))
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ModifyMilestoneUsingRef(string sessionId, CaseIdentity caseReference, JobMilestone jobMilestone);

        /// <summary>
        /// Gets updated milestones.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobMilestoneCollection GetUpdatedMilestones(string sessionId, DateTime lastUpdatedDateTime, DatabaseConnectionType databaseConnectionType);

        /// <summary>
        /// Gets the subjob identifier for the specified job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity GetSubJobId(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Deletes a resource from the job’s list of resources for the specified role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);
                
        /// <summary>
        /// Deletes a note associated with a job.
        /// </summary>         
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNote(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered);
        
        /// <summary>
        /// Gets the list of notes associated with a case or finished case (using either the case reference or id).
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobNoteCollection GetJobNotesUsingRef(string sessionId, CaseIdentity caseReference, CaseNoteFilter caseNoteFilter);

        /// <summary>
        /// Gets the list of notes associated with a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobNoteCollection GetJobNotes(string sessionId, JobIdentity jobIdentity, JobNoteFilter jobNoteFilter);
        
        /// <summary>
        /// Gets the list of jobs associated with this job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobSummaryCollection GetAssociatedJobs(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        ///  Returns the CaseReference for the case, which contains the job identified by jobIdentity.  It is only meaningful if the supplied job is actually a job in a case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaseIdentity GetCaseIdForJob(string sessionId, JobIdentity jobIdentity);
        
        /// <summary>
        /// Returns the list of events recorded against this job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobEventCollection GetJobEvents(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Returns the list of events recorded against this case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobEventCollection GetEventsUsingRef(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Gets the list of jobs associated with a case or finished case (using the case id).
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobSummaryCollection GetJobsAssociatedWithCaseIdentity(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Deletes a resource from the job’s list of resources for the specified role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRoleMemberUsingRefRoleName(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Deletes a resource from the case’s list of resources for the specified role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRoleMemberUsingRef(string sessionId, CaseIdentity caseReference, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Replaces all the members in a role with the specified resources.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReplaceRoleMembersUsingRef(string sessionId, CaseIdentity caseReference, RoleIdentity roleIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Returns the value(s) associated with a given job variable using the variable's identifier.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetJobVariablesValuesUsingRef(string sessionId, CaseIdentity caseReference, VariableIdentityCollection variableIdentityCollection);

	    /// <summary>
        /// Returns the value(s) associated with a job variable given a variables name and data object name
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableSearchResult GetJobVariableValue(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity);

        /// <summary>
        /// Returns the value(s) associated with a given job variable using the variable's identifier.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        VariableCollection GetJobVariablesValues(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection variableIdentityCollection, ProcessIdentity processIdentity, bool throwExceptionIfNotFound = true, DataFormat dataFormat = DataFormat.Xml);

        /// <summary>
        /// Replaces all the members in a role with the specified resources using role name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReplaceRoleMembersUsingRefRoleName(string sessionId, CaseIdentity caseReference, RoleIdentity roleName, ResourceIdentityCollection resourceIdentityCollection);
        
        /// <summary>
        /// Re-evaluate the skin that was previously attempted to be evaluated
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReEvaluateSkin(string sessionId, JobIdentity jobIdentity, SkinEvaluationOptions skinOptions);

        /// <summary>
        /// Updates a simple variable
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSimpleVarValue(string sessionId, Variable variable);

        /// <summary>
        /// Modifies a milestone's date fields, title and/or description.
        /// (NOTE: If trying to modify a case, then the parameter jobMilestone.JobId = 0 (guid.empty))
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ModifyMilestone(string sessionId, JobMilestone jobMilestone);

        /// <summary>
        /// Gets the job properties for the specified job id or for the specified caseReference when the jobId is empty guid. OBSOLETE: This has been replaced by GetMinJobDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetJobPropsUsingRef(string sessionId, CaseIdentity caseReference, JobHistoryFilter filter);

        /// <summary>
        /// Updates variables on the job. This overload can be used with data list properties only if the database is JTS version and
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableValueCollection UpdateVariables(string sessionId, VariableFilter variableFilter, VariableCollection variables); 

        /// <summary>
        /// Retrieves a collection of jobs from the Job database tables.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobList GetJobs(string sessionId, JobFilter jobFilter);

        /// <summary>
        /// Add the to a numeric variable value of a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddToNumericVarValue(string sessionId, VariableIdentity variableIdentity, object variableValueToAdd, string ownerId);
        
        /// <summary>
        /// Gets User information for all roles to which the user belongs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RoleCollection GetJobRolesInformation(string sessionId, JobIdentity jobIdentity);
        
        /// <summary>
        /// Updates a DSAH jobs owner id
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobOwnerUsingSearchCriteria(string sessionId, JobFilter jobFilter, string jobOwner);

        /// <summary>
        /// Reset Job Variables in the case of Multi-instance job using Condition List.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetJobVariables(string sessionId, JobActivity job, JobIdentity subJobId, bool useLatestHistory, DateTime setTime, short setMilliseconds);

        /// <summary>
        /// Will read the Minimum amount of Job details 
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetMinJobDetails(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter, short maxWQFieldCount, DataFormat dataFormat);

        /// <summary>
        /// Event Actions - Raise an event
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "we need to port Old code as it is, Hence no changes required.")]
        void RaiseEvent(string sessionId, JobEvent jobEvent);

        /// <summary>
        /// Restarts the job as specified by the reset value of the calling node.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RestartJob(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessActivityIdentityCollection embeddedProcessList, short restartType);
        
        /// <summary>
        /// Performs an action on a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Jobs.PerformActionResults PerformAction(string sessionId, JobIdentity jobIdentity, AccessType actionType);

        /// <summary>
        /// Restarts the job as specified by the reset value of the calling node.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RestartJobUsingNodeName(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessActivityIdentityCollection embeddedProcessList, short restartType);

        /// <summary>
        /// Suspends a job from an auto activity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJobFromAutoActivity(string sessionId, JobIdentity jobIdentity, short callingEmbeddedProcessCount, NodeIdentity callingNode, JobNote jobNote, ProcessIdentity processIdentity);
        
        /// <summary>
        /// Recover a job from an exception.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RecoverJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Recovers a collection of jobs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RecoverJobs(string sessionId, JobIdentityCollection jobIdentityCollection);

        /// <summary>
        /// Re-evaluate job preconditions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RevaluatePrecondition(string sessionId, JobIdentity jobIdentity);
        
        /// <summary>
        /// Raises an event.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed")]
        void RaiseEventUpdateVariables(string sessionId, JobEvent jobEvent, VariableCollection variables);

        /// <summary>
        /// Upgrade a job to the latest process version for the specified job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeJob(string sessionId, JobIdentity jobIdentity, ResourceIdentity resourceId);

        /// <summary>
        /// Creates a new case within SAT and starts a DSA with allowed initial values (open-entry case variables or/and default/calculated by map document property values)
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewCase(string sessionId, ProcessIdentity caseProcessIdentity, string caseReference, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a new case within SAT and starts a DSA with allowed initial values (open-entry case variables or/and default/calculated by map document property values)
        /// Will evaluate job synchronously, return jobState = 2 and jobId = 0 in case of any exception- Added for DSK only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewCase2(string sessionId, ProcessIdentity caseProcessIdentity, string caseReference, ProcessInitialization processInitialization);
        
        /// <summary>
        /// Gets the job properties for the specified job id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetSubJobDetails(string sessionId, JobIdentity jobIdentity, DatabaseConnectionType databaseType);

        /// <summary>
        /// Gets a summary of jobs based on the specified filter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobsSummaryCollection GetJobsSummary(string sessionId, JobSummaryFilter jobSummaryFilter);

        /// <summary>
        /// Gets a summary of jobs for the specified query, grouped by the specified field.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobsSummaryResults GetJobsSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, JobField groupByField);

        /// <summary>
        /// Creates a job in a case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        JobIdentity CreateJobInCase(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a job in a case using the case reference.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        JobIdentity CreateJobInCaseUsingRef(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a job in a case using the map name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        JobIdentity CreateJobInCaseUsingMapName(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a job in a case using the case reference and the map name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        JobIdentity CreateJobInCaseUsingRefMapName(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a new case within SAT and starts a DSA with allowed initial values (open-entry case variables or/and default/calculated by map document property values)
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewCaseUsingMapName(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);
        /// <summary>
        /// Creates a new job by locating the process through its map name, as the name says. The
        /// caller chooses whether the new job is evaluated synchronously or asynchronously. Unlike
        /// CreateJob, jobEvaluationType has no default here, so every caller must pass it. A WCF
        /// operation name must be unique within the contract, so this variant is a separate name
        /// rather than an overload of CreateJob.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewJobUsingMapName(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat, JobEvaluationType jobEvaluationType);

        /// <summary>
        /// Creates a new job using the map name and version.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewJobUsingMapNameAndVersion(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat, JobEvaluationType jobEvaluationType);

        /// <summary>
        /// Creates a new job using the process version.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewJobUsingVersion(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat, JobEvaluationType jobEvaluationType);

        /// <summary>
        /// Creates a new job using a start date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewJobUsingStartDate(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a new job using a start date and the process version.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewJobUsingStartDateUsingVersion(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Performs an action on a collection of jobs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PerformActions(string sessionId, JobIdentityCollection jobIdentityCollection, AccessType actionType);
        
        /// <summary>
        /// Creates a job and progresses it in single service API
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProgressOutput CreateJobAndProgress(string sessionId, CreateJobAndProgressInput createJobAndProgressInput,DataFormat dataFormat);
        
        /// <summary>
        /// Creates a new job on Exception
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateNewJobForException(string sessionId, ProcessIdentity processIdentity,ProcessIdentity ownerProcess, bool isServerException,string exceptionID, VariableCollection initializationVariables, string simulationId, JobRaisedBy raisedBy);

        /// <summary>
        /// Creates a new case within SAT and starts a DSA at the designated node with allowed initial values (open-entry case variables or/and default/calculated by map document property values)
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewJobAndStartAt(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a new job using the process version and starts it at the designated node.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateNewJobAndStartAtUsingVersion(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Creates a new job from the specified source job at the designated node, and with allowed initial values (open-entry case  variables or/and default/calculated map document property values)
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity CreateJobUsingProcessType(string sessionId, ProcessType processType, string caseReference, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat);

        /// <summary>
        /// Returns an integer score for the given job. The result is a plain int with no wrapper,
        /// so a client cannot tell a genuine score of zero from any other outcome except through a
        /// fault. Any failure reaches the client as a fault, using CustomExceptionDetail where the
        /// service declares it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int EvaluateScore(string sessionId, JobIdentity job); 

        /// <summary>
        /// Creates a job and returns a SyncJob rather than just a JobIdentity. All creation inputs
        /// arrive in a single CreateJobSyncInput object, so adding an input field does not change
        /// the operation signature. dataFormat controls the format used for data exchanged in this
        /// call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SyncJob CreateJobSync(string sessionId, CreateJobSyncInput createJobSyncInput, DataFormat dataFormat = DataFormat.Xml);

        /// <summary>
        ///  Archives a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ArchiveCase(string sessionId, JobIdentity jobId, short preArchivingJobStatus, JobSummaryCollection jobSummaryCollection);

        /// <summary>
        ///  Archives a job if its all sub jobs are archived.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ArchiveJob(string sessionId, JobIdentity jobId, short preArchivingJobStatus);

        /// <summary>
        ///  Deletes a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Deletes a case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCase(string sessionId, JobIdentity jobIdentity);
        
        /// <summary>
        /// Gets the collection of subjobids for the specified job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentityCollection GetJobSubJobIds(string sessionId, JobIdentity jobIdentity, bool ignoreBusinessRuleJobs);
                
        /// <summary>
        /// Gets the role for specified job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobRole GetJobRole(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity);

        /// <summary>
        /// Create a custom process for the specified job.
        /// should only be called when this job id from unreleased project
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateCustomProcessForJob(string sessionId, string jobId, string categoryName, string newProcessName);

        /// <summary>
        /// Upgrades a group of jobs based on the specified filter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int UpgradeJobs2(string sessionId, UpgradeJobFilter upgradeJobFilter);

        /// <summary>
        /// Get the jobNodeIdentity independent of DatabaseConnection used to retrieve this information for both the job and subjob
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobNodeIdentity GetJobNodeIdentity(string sessionId, JobNodeIdentity jobNodeIdentity);
        
        
        /// <summary>
        /// Creates a new case within SAT and starts a DSA with allowed initial values (open-entry case variables or/and default/calculated by map document property values).      
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Capture.CreateJobWithDocumentsOutputs CreateCaseWithDocuments(string sessionId, ProcessIdentity caseProcessIdentity, string caseReference, ProcessWithDocumentsInitialization processWithDocumentsInitialization);

        /// <summary>
        /// Get job history - Get the job history info.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobHistoryCollection GetJobHistory(string sessionId, JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter);

		/// <summary>
        /// Returns the process identity of a job.
        /// </summary>
		[OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetJobProcessIdentity2(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// get the Exception Maps using contioins procees name and node name functionality, by passing in specific criteria of model data JobExceptionFilter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobExceptionSummaryCollection GetExceptionMaps(string sessionId, JobExceptionFilter jobExceptionFilter);

        /// <summary>
        /// Creates a new case within SAT and starts a DSA with allowed initial values (open-entry case variables or/and default/calculated by map document property values)
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProgressOutput CreateCaseAndProgress(string sessionId, CreateJobAndProgressInput createJobAndProgressInput, DataFormat dataFormat);

		/// <summary>
        /// Gets all variables for a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetJobVariables(string sessionId, JobIdentity jobIdentity, DataFormat dataFormat, bool convertDataObjectVariableValuesToJson);
        
        /// <summary>
        /// Creates a case from captured documents and then progresses it, all in one call.
        /// returnDocumentFields, variablesToReturn and returnVariables decide what the
        /// JobWithDocumentsProgressOutput carries back to the client. variablesToReturn is passed
        /// separately from the returnVariables flag, so a client can send a collection and still
        /// switch variable output off with the flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobWithDocumentsProgressOutput CreateCaseWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, string caseReference, ProcessWithDocumentsInitialization processWithDocumentsInitialization, bool returnDocumentFields, VariableIdentityCollection variablesToReturn, bool returnVariables, DataFormat dataFormat);

        /// <summary>
        /// This is the in-case counterpart of CreateCaseWithDocumentsAndProgress. It targets an
        /// existing case through caseIdentity instead of a caseReference string, and its output
        /// options are the same. The suppression keeps the published operation name unchanged,
        /// because renaming an operation would break existing clients.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "We are not changing api names")]
        JobWithDocumentsProgressOutput CreateJobInCaseWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, CaseIdentity caseIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization, bool returnDocumentFields, VariableIdentityCollection variablesToReturn, bool returnVariables, DataFormat dataFormat);

        /// <summary>
        /// Creates a job and progresses it in single service API
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobWithDocumentsProgressOutput CreateJobWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization, bool returnDocumentFields, VariableIdentityCollection variablesToReturn, bool returnVariables, DataFormat dataFormat);

        /// <summary>
        /// Evalautes a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [DalsaTix.Common.CustomAttributes.PreserveReferences] // an evaluated activity node's runtime data refers back to the node
        DalsaTix.Core.Jobs.JobEvaluationResults EvaluateJob(string sessionId, JobEvaluationInput evaluationInput, bool convertException, bool recoverJob);

        /// <summary>
        /// Evaluates and then processes a Job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void EvaluateAndProcessJob(string sessionId, JobEvaluationInput evaluationInput);

        /// <summary>
        /// doesQueryReturnCount is a ref parameter. WCF sends its value to the service and sends
        /// the updated value back in the reply, so the client must read it after the call returns.
        /// In WCF, default parameter values are not part of the service description. Clients built
        /// from the metadata therefore have to supply getJobsCount, aggregateType and
        /// aggregateMetadataField explicitly; the defaults only help callers that use this
        /// interface directly. aggregateMetadataField defaults to an empty string, and
        /// aggregateType defaults to Count.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        JobList GetJobsWithQuery(string sessionId, SessionData sessionData, 
                                                    bool useDefaultQuery, 
                                                    QueryIdentity queryIdentity, 
                                                    JobFilter jobFilter, 
                                                    ref bool doesQueryReturnCount, 
                                                    bool forceGetTotalCount,
                                                    bool getJobsCount = false, 
                                                    AggregateFunction aggregateType = AggregateFunction.Count,
                                                    string aggregateMetadataField = "");

        /// <summary>
        /// This is a reduced form of GetJobsWithQuery. It has no ref count flag and no aggregate
        /// options, so the reply carries only a JobList. Its parameters come in a different order
        /// from GetJobsWithQuery, with sessionData last, so callers moving between the two must not
        /// rely on position.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        JobList GetJobsWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobFilter jobFilter, SessionData sessionData);

        /// <summary>
        /// Runs the query identified by queryIdentity, narrowed by a single JobFieldValue. The
        /// query's own filter is not replaced by a whole JobFilter here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobList GetJobsWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity, JobFieldValue jobFieldValue);

        /// <summary>
        /// Runs the query identified by queryIdentity with a JobFilterOverride merged into the
        /// query's stored filter. The matching Count, Aggregate and Summary operations take the
        /// same override, so the same query and override should select the same jobs across all of
        /// them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobList GetJobsWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobFilterOverride jobFilterOverride);

        /// <summary>
        /// Returns only the number of jobs selected by the query once the override is merged. It
        /// uses the same selection as GetJobsWithQueryAndMergedFilter, but no job rows are
        /// returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobFilterOverride jobFilterOverride);

        /// <summary>
        /// Applies aggregateType to either a standard field or a metadata field of the jobs
        /// selected by the merged query. The result is returned as an int, so any fractional part
        /// of an aggregate such as an average cannot come back through this contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, AggregateFunction aggregateType, JobStandardField aggregateStandardField, string aggregateMetadataField, JobFilterOverride jobFilterOverride);

        /// <summary>
        /// Counts the jobs matched by the query together with a full JobFilter. This differs from
        /// the merged-override form in GetJobsCountWithQueryAndMergedFilter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobFilter jobFilter);

        /// <summary>
        /// This is the JobFilter counterpart of GetJobsAggregateWithQueryAndMergedFilter. The
        /// aggregate is again returned as an int.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetJobsAggregateWithQuery(string sessionId, QueryIdentity queryIdentity, JobFilter jobFilter, AggregateFunction aggregateType, JobStandardField aggregateStandardField, string aggregateMetadataField);

        /// <summary>
        /// Creates a job from a collection of documents and returns a SyncJobWithDocuments. The
        /// returned data includes the variables named in variablesToReturn.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SyncJobWithDocuments CreateJobSyncWithDocuments(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentsInitialization jobWithDocsInitialization, VariableIdentityCollection variablesToReturn, DataFormat dataFormat);

        /// <summary>
        /// This is the single-document form of CreateJobSyncWithDocuments. Its initialization type
        /// is ProcessWithDocumentInitialization (singular) and it returns SyncJobWithDocument. Each
        /// type differs by only one letter from the type in CreateJobSyncWithDocuments, so the two
        /// are easy to confuse.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SyncJobWithDocument CreateJobSyncWithDocument(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentInitialization jobWithDocInitialization, VariableIdentityCollection variablesToReturn, DataFormat dataFormat);

        /// <summary>
        /// Takes no job identity or filter. Which jobs are archived is decided entirely by the
        /// service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ArchiveJobs(string sessionId);

        /// <summary>
        /// Takes the same UpgradeJobFilter as UpgradeJobs2, but returns nothing. UpgradeJobs2
        /// returns an int, so a caller that needs that result must use UpgradeJobs2.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeJobsAsync(string sessionId, UpgradeJobFilter upgradeJobFilter);

        /// <summary>
        ///  Activates a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateJobsWithSuspendReason(string sessionId, string suspendReason);

        /// <summary>
        /// Suspends one job. The details of the suspension are carried in a SuspendJobInfo.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJob(string sessionId, SuspendJobInfo suspendJobInfo);

        /// <summary>
        /// This is the batch form of SuspendJob. The details are carried in a SuspendJobsInfo.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SuspendJobs(string sessionId, SuspendJobsInfo suspendJobsInfo);

        /// <summary>
        /// Purges the jobs whose ids are listed in jobIds. The ids are plain strings, unlike the
        /// JobIdentity values used elsewhere in this contract. PurgeJobs, by contrast, selects jobs
        /// by a date range and by live or finished state.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PurgeJobsByID(string sessionId, StringCollection jobIds);

        /// <summary>
        /// Unlike every other operation in this contract, this one takes no sessionId; everything
        /// it receives comes through CreateJobInput and the flags. The three booleans choose the
        /// creation path: create and progress, create inside a case, and use the released process
        /// version.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Job ValidateAndCreateJob(CreateJobInput input, bool createNewJobAndProgress, bool createJobIncase, bool useReleasedVersion, DataFormat dataFormat);

        /// <summary>
        /// Applies an UpdateComplexVariableAction to a job's complex variable. The table travels
        /// both ways as the array form that 006's VariableConverter reads and writes (object[]
        /// for one column, object[][] otherwise), which the serializer knows as known types.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [ServiceKnownType(typeof(object[]))]
        [ServiceKnownType(typeof(object[][]))]
        object UpdateJobComplexVariable(string sessionId, UpdateComplexVariableAction updateComplexVariableAction, DataFormat dataFormat);

        /// <summary>
        /// Reads complex variable rows using the same UpdateComplexVariableAction type that the
        /// update operation takes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ComplexVariableActionOutput GetJobComplexVariableRows(string sessionId, UpdateComplexVariableAction updateComplexVariableAction);

        /// <summary>
        /// Returns the complex variable as table rows. The result can be passed back to
        /// UpdateJobComplexVariableFromTable.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ComplexVariableValueRowCollection GetJobComplexVariableForTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity);

        /// <summary>
        /// This is the table-row counterpart of UpdateJobComplexVariable. It takes the whole set of
        /// complexVariableRows for the variable identified by jobIdentity and variableIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobComplexVariableFromTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity, ComplexVariableValueRowCollection complexVariableRows, DataFormat dataFormat);

        /// <summary>
        /// jobType and caseClosureOption are plain shorts, so their meanings are not visible from
        /// this contract. previousJobStatus passes in the status the job had before termination.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TerminateJob(string sessionId, WorkerTask workerTask, JobIdentity jobIdentity, ResourceIdentity resourceIdentity, ServerIdentity serverIdentity, short jobType, short caseClosureOption, JobStatus previousJobStatus);

        /// <summary>
        /// Deletes a business rule job. GetJobSubJobIds can leave such jobs out when
        /// ignoreBusinessRuleJobs is set.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBusinessRuleJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Applies an UpdateDataListVariableAction to a data object list variable. As with
        /// UpdateJobComplexVariable, it returns object, and the same WCF known-type requirement
        /// applies to the reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object UpdateDataObjectListVariable(string sessionId, UpdateDataListVariableAction updateDataListVariableAction);

        /// <summary>
        /// Reads data object list rows using the same UpdateDataListVariableAction type that
        /// UpdateDataObjectListVariable takes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DataListVariableActionOutput GetDataObjectListVariableRows(string sessionId, UpdateDataListVariableAction updateDataListVariableAction);

        /// <summary>
        /// This is the merged-override form of GetJobsSummaryWithQuery. Results are grouped by
        /// groupByField over the jobs selected once jobFilterOverride is merged with the stored
        /// query.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobsSummaryResults GetJobsSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobField groupByField, JobFilterOverride jobFilterOverride);

        /// <summary>
        /// DeArchives a job.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeArchiveJob(DeArchiveJobInfo deArchiveJobInfo);

        /// <summary>
        /// Adds a document to a virtual folder of a case, identified by the folder id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDocumentToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument virtualFolderDocument);

        /// <summary>
        /// Adds a folder to an existing folder of a case's virtual folders; the root folder id adds it at base level.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddFolderToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string existingFolderId, string newFolderName, bool raiseErrorIfExist);

        /// <summary>
        /// Deletes a document, by its reference, from a virtual folder of a case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string documentReference, bool raiseErrorIfDoesNotExist);

        /// <summary>
        /// Deletes a child folder of a case's virtual folders.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFolderFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool raiseErrorIfDoesNotExist);

        /// <summary>
        /// Gets the content of a virtual folder of a case: 1 documents only, 2 folders only, 3 both.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.VirtualFolders.VirtualFolderContentCollection RetrieveVirtualFolderContents(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool recursive, short contentToReturn);

        /// <summary>
        /// Updates a document, located by its reference, in a virtual folder of a case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument virtualFolderDocument);

        /// <summary>
        /// Renames a folder of a case's virtual folders.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RenameFolderInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string newFolderName, bool raiseErrorIfDoesNotExist);

        /// <summary>
        /// Finds the documents of a case's virtual folders that match the filter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.VirtualFolders.VirtualFolderContentCollection FindDocumentReferenceInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocumentFilter virtualFolderDocumentFilter);
    }
}
