using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Audit;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Security;
using DalsaTix.Core.Model.Variables; 
using DalsaTix.Core.Model;



namespace DalsaTix.Core.Jobs
{
    #region Imports


    #endregion

    /// <summary>
    /// Summary description for JobWriter.
    /// </summary>
	public partial class JobWriter
	{     
        #region Not Static Methods

        #region Void

        /// <summary>
        /// Updates the value of the Job Cost for a unique Job in the database
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="value"></param>
        /// <param name="raiseException"></param>
        public void UpdateJobCost(JobIdentity jobIdentity, Double value, Boolean raiseException)
        {
            // Runs the repository update inside an ambient transaction that joins any transaction
            // the caller already holds (Required). If Complete is not reached, for example because
            // the repository throws, disposing the scope rolls the work back.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                RepositoryFactory.CreateJobRepository().UpdateJobCost(jobIdentity, value, raiseException);
                transaction.Complete();
            }
        }


        /// <summary>
        /// Updates the value of the Job Document set status for a unique Job in the database.
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="jobDocumentSetStatus"></param>
        public void UpdateJobDocumentSetStatus(JobIdentity jobIdentity, JobDocumentSetStatus jobDocumentSetStatus)
        {
            // Opens a Required scope, so the status update commits together with any enclosing
            // transaction or is rolled back with it.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                RepositoryFactory.CreateJobRepository().UpdateJobDocumentSetStatus(jobIdentity, jobDocumentSetStatus);
                
                transaction.Complete();
            }
        }
        
        /// <summary>
		/// Method to administratively delete the note. This method is written to delete the Notes from the database admin tool. 
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="jobIdentity"></param>
		/// <param name="dateNoteEntered"></param>
		/// <exception cref="ArgumentNullException"></exception>		
		public void DeleteNote(String sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered)
		{
            // Both the identity and its Id must be present before the session check runs. A null
            // identity or an empty Id fails here and never reaches the repository.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // Only a session that passes ValidateNoteAdminSessionID for this job and entry
                // date may delete the note. Any other session gets a SessionInvalid user exception
                // and the scope is left without Complete.
                if (ValidateNoteAdminSessionID(sessionId, jobIdentity, dateNoteEntered))
                { 
                    InternalDeleteNote(jobIdentity, dateNoteEntered);
                }
                else
                {
                    // Throwing inside the scope skips Complete, so nothing done in this
                    // transaction is committed.
                    throw ExceptionHandler.CreateUserException(ErrorCode.SessionInvalid, null);                    
                }
                transaction.Complete();
            }
		}
       
        /// <summary>
        /// Method to administratively delete the Linked Case. This method is written to delete the Linked Case from the database admin tool. 
        /// </summary>
        /// <param name="linkedCase"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void DeleteLinkedCase(LinkedCase linkedCase)
        {
            // A link is stored in both directions, so a delete removes the given row and then its
            // mirror image. Both deletes run in one transaction so that a half-deleted pair is
            // never committed.
            ArgumentValidator.ValidateForNotNull("linkedCase", linkedCase);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                ICaseRepository repository = RepositoryFactory.CreateCaseRepository();
                repository.DeleteLinkedCase(linkedCase);
                // Builds the reverse link (target as source, source as target) to delete the
                // matching row stored for the other case. Only the two ids are set, so the delete
                // must not depend on the references or LinkedBy.
                LinkedCase linkedCaseToUpdate = new LinkedCase();
                linkedCaseToUpdate.SourceCaseId = linkedCase.TargetCaseId;
                linkedCaseToUpdate.TargetCaseId = linkedCase.SourceCaseId;
                repository.DeleteLinkedCase(linkedCaseToUpdate);
                transaction.Complete();
            }
        }

		/// <summary>
		/// Save the new state in the database. This method is called once the command string has been validated, and any user input information. 
		/// </summary>
		/// <param name="jobIdentity"></param>
		/// <param name="processIdentity"></param>
		/// <param name="resourceIdentity"></param>
		/// <param name="jobState"></param>
		/// <param name="jobOwnerId"></param>
		/// <param name="ignoreRestart"></param>
        /// <param name="rejectChangeSubJobState"></param>
		/// <param name="jobStatus"></param>
		/// <param name="epc"></param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentStringIsNullOrEmptyException"></exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public string ChangeJobState(JobIdentity jobIdentity, ProcessIdentity processIdentity, ResourceIdentity resourceIdentity, string jobState, string jobOwnerId, bool ignoreRestart, bool rejectChangeSubJobState, ref JobStatus jobStatus, Int16 epc = 0)
		{	
			// jobOwnerId is not validated and is passed on as given, possibly null.
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("jobState", jobState);     

			String jobId = jobIdentity.Id;
			String resourceId = resourceIdentity.Id;
            // If the repository throws, no value is returned; otherwise the repository's result is
            // returned as is.
            String routeStemsResult = string.Empty;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // The sixth argument is always passed as false from here. jobStatus is passed by
                // ref, so the caller sees whatever status the repository writes back.
                routeStemsResult = RepositoryFactory.CreateJobRepository().ChangeJobState(jobId, processIdentity, resourceId, jobState, jobOwnerId, false, ignoreRestart, rejectChangeSubJobState, ref jobStatus, epc);
                transaction.Complete();
            }

            return routeStemsResult;
		}
		
		
		/// <summary>
		/// Publish 'Status Change' event when a live activity status has been changed
		/// </summary>
		public void ChangeStatusFromTo(JobActivityIdentity jobActivityIdentity, LiveActivityStatus originalStatus, LiveActivityStatus newStatus, bool updateDocsAndPageCount)
		{
			// The JobId of the activity must be non-empty. No other part of the identity is
			// checked here.
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);

			using ( TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null) )
			{
				// Passes the expected original status along with the new one to the repository.
				RepositoryFactory.CreateActivityRepository().ChangeStatusOfActivityFromTo(jobActivityIdentity, originalStatus, newStatus, updateDocsAndPageCount);
								
				transaction.Complete();
			}			
		}

		/// <summary>
		/// Gets the JobProcessObject from the JobIdentity
		/// </summary>
		/// <param name="jobIdentity"></param>
		/// <returns></returns>		
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
		public JobProcess GetJobProcess(JobIdentity jobIdentity)
		{
			// If the repository throws, the exception propagates and nothing is returned. If the
			// repository returns null, null is returned.
			JobProcess jobProcess = null;
            // Reads run in a Required scope as well, so they see uncommitted writes made earlier
            // in the caller's transaction.
            using ( TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null) ) 
			{
                jobProcess = RepositoryFactory.CreateJobRepository().GetJobProcess(jobIdentity);
				transaction.Complete(); 
			}
			return jobProcess;

		}

        /// <summary>
        /// This method updates the expected cost of the finished jobs for the
        /// specified activity variable
        /// </summary>
        public void UpdateFinishedJobsExpectedCost(ActivityVariable activityVariable)
        {
            ArgumentValidator.ValidateForNotNull("activityVariable", activityVariable);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                RepositoryFactory.CreateJobRepository().UpdateFinishedJobsExpectedCost(activityVariable);
                transaction.Complete();
            }
        }

		/// <summary>
		/// Update Job Priority. This method is responsible for updating the priority of 
		/// a particular job. 
		/// </summary>
		/// <param name="jobIdentity"></param>
		/// <param name="jobPriority"></param>
        /// <param name="sessionId"></param>
		public void UpdateJobPriority(JobIdentity jobIdentity, Int16 jobPriority, String sessionId)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // The priority is range-checked by ValidateJobPriority before anything is written.
            // sessionId is passed through without a check.
            ArgumentValidator.ValidateJobPriority("jobPriority", jobPriority);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                RepositoryFactory.CreateJobRepository().UpdateJobPriority(jobIdentity, jobPriority, sessionId);
                transaction.Complete();
            }
        }
		
		/// <summary>
		/// Read the information about a job Process Identity for the given job.
		/// </summary>
		/// <param name="jobIdentity"></param>
        /// <param name="connectionType">date base connection type </param>
		/// <returns></returns>
		public JobProcessIdentity ReadJobProcessIdentity(JobIdentity jobIdentity, DatabaseConnectionType connectionType)
		{
			// Returns null if the repository returns null. The caller chooses the connection type,
			// unlike UpdateJobFinishTime, which always reads from ReadWrite.
			JobProcessIdentity jobProcessIdentity = null;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                jobProcessIdentity = RepositoryFactory.CreateJobRepository().ReadJobProcessIdentity(jobIdentity, connectionType);
                transaction.Complete();
            }

			return jobProcessIdentity;
		}

        /// <summary>
        /// Update Job Finish Time, Update JDE trigger based on Job Finish Time 
        /// Update Job Priority of live activities excluding notifications
        /// to match Job Priority
        /// </summary>
        /// <param name="job"></param>
        /// <param name="resetException"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void UpdateJobFinishTime(Job job, Boolean resetException)
        {
            // The job, its identity and its Id are all required before the transaction opens.
            ArgumentValidator.ValidateForNotNull("jobIdentity", job);
            ArgumentValidator.ValidateForNotNull("jobIdentity", job.JobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", job.JobIdentity.Id);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                IJobRepository repository =
                    RepositoryFactory.CreateJobRepository();

                // Reads the process identity on the ReadWrite connection so it sees the same
                // database as the writes that follow in this transaction.
                JobProcessIdentity jobProcessIdentity =
                    repository.ReadJobProcessIdentity(job.JobIdentity, DatabaseConnectionType.ReadWrite);

                JobProcessor jobProcessor = new JobProcessor();
                // The SLA dates are computed on the job object before it is saved. Saving first
                // would write the old finish time.
                jobProcessor.ComputeSlaDatesForJob(job, jobProcessIdentity);

                // Persists the finish time on the job record. resetException is passed through
                // unchanged.
                repository.UpdateJobFinishTime(job, resetException);

                // Copies the job's newly computed expected finish time onto its activity records
                // so the two stay in step.
                RepositoryFactory.CreateActivityRepository().UpdateJobExpectedFinishTime(job.JobIdentity, job.ExpFinishTime);

                // If no process identity was found, job.ProcessIdentity keeps whatever value it
                // already had, and the escalation lookup below uses that value.
                if (jobProcessIdentity != null)
                    job.ProcessIdentity = jobProcessIdentity.RetrieveProcessIdentity();

                // This empty collection is replaced by the reader's result on the next call.
                TriggerCollection newDurationEscalationTriggers = new TriggerCollection();

                ProcessReader processReader = new ProcessReader();

                newDurationEscalationTriggers = processReader.GetMapDurationEscalations(job.ProcessIdentity);

                // Replaces any escalations already held on the job, so they are rebuilt from the
                // process map's duration triggers instead of being appended to.
                job.JobDurationEscalations = new JobDurationEscalationCollection();
                job.JobDurationEscalations.AddJobDurationEscalations(job, newDurationEscalationTriggers);
                // Saves the rebuilt escalations within the same transaction, so they commit or
                // roll back together with the new finish time.
                AddJobDurationEscalations(job.JobDurationEscalations, true);

                transaction.Complete();
            }
        }

		/// <summary>
		/// This method modifies a linked case's detail.
		/// </summary>
		/// <param name="linkedCase"></param>
		/// <param name="oldLinkedCase"> params added for  KSA-2179 </param>
		public void ModifyLinkedCase(LinkedCase linkedCase, LinkedCase oldLinkedCase)
		{
			// Both the new link and the link being replaced are required, because the old pair is
			// deleted before the new pair is written.
			ArgumentValidator.ValidateForNotNull("linkedCase", linkedCase);
            ArgumentValidator.ValidateForNotNull("oldLinkedCase", oldLinkedCase);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required,null))
            {
                ICaseRepository caseRepository = RepositoryFactory.CreateCaseRepository();

                // KSA-2179 
                caseRepository.DeleteLinkedCase(oldLinkedCase);
                // The mirror of the old link needs only the swapped ids to be found and deleted.
                LinkedCase linkedCaseToUpdate = new LinkedCase();
                linkedCaseToUpdate.SourceCaseId = oldLinkedCase.TargetCaseId;
                linkedCaseToUpdate.TargetCaseId = oldLinkedCase.SourceCaseId;
                caseRepository.DeleteLinkedCase(linkedCaseToUpdate);

                // Adds the new forward link, then writes its mirror so the link shows from both
                // cases.
                caseRepository.AddLinkedCase(linkedCase);
                // KSA-2179 
                LinkedCase linkedCaseBackWard = new LinkedCase();
                linkedCaseBackWard.SourceCaseId = linkedCase.TargetCaseId;
                linkedCaseBackWard.SourceCaseReference = linkedCase.TargetCaseReference;
                linkedCaseBackWard.TargetCaseId = linkedCase.SourceCaseId;
                linkedCaseBackWard.TargetCaseReference = linkedCase.SourceCaseReference;
                linkedCaseBackWard.LinkedBy = linkedCase.LinkedBy;
                caseRepository.AddLinkedCase(linkedCaseBackWard);
                // All four writes (two deletes and two adds) commit together, or none of them do.
                transaction.Complete();
            }
		}

		/// <summary>
		/// Updates the replaceLiveActivityResources function in the JobWriter-class
		/// </summary>		
		/// <param name="jobActivityIdentity"></param>
		/// <param name="resourceIdentityCollection"></param>		
		public void ReplaceLiveActivityResources(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
			// A null collection is rejected here. An empty collection passes the check and reaches
			// the repository, but produces no audit entries.
			ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);	

			String jobId = jobActivityIdentity.JobId;
			Int16 nodeId = jobActivityIdentity.NodeId;
			Int16 embeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;
			
			//not allow to call method if activity uses advanced workflow rules
			if(DoesLiveActivityUseAdvancedRules(jobActivityIdentity))
				throw ExceptionHandler.CreateUserException(ErrorCode.ReplaceLiveActivityResourcesFailedAdvanceWfRules,null );
			

            
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // Replaces all resources of the live activity in one repository call. After that,
                // one audit entry is written for each resource in the collection.
                RepositoryFactory.CreateJobRepository().ReplaceLiveActivityResources(jobId, nodeId,
                    embeddedProcessCount, resourceIdentityCollection);

                Object[] argValues = null;
                String ohBehalfOfNameToPrint = String.Empty;
                String resourceNameAccess = String.Empty;

                // The cast assumes the collection is a List of ResourceIdentity. Any other type
                // gives null, and the foreach then throws a NullReferenceException.
                foreach (ResourceIdentity resId in (resourceIdentityCollection as List<ResourceIdentity>))
                {
                    // KSA 8.4 Digital Assistant
                    DigitalAssistantActivitySettings settings = jobActivityIdentity.DigitalAssistantActivitySettings;
                    // Resource names are looked up only when a digital assistant did the
                    // reassignment. Otherwise resId.Name is used exactly as the caller supplied
                    // it.
                    if (settings != null && settings.IsReassignedByDigitalAssistant)
                    {
                        IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                       
                        resId.Name = resourceRepository.GetResourceName(resId);

                        // When there is no on-behalf-of resource, or its Id is empty, the fixed
                        // product name is printed in its place.
                        if ((settings.OnBehalfOfResource != null) && !String.IsNullOrEmpty(settings.OnBehalfOfResource.Id))
                        {
                            ohBehalfOfNameToPrint = resourceRepository.GetResourceName(settings.OnBehalfOfResource);
                        }
                        else
                            ohBehalfOfNameToPrint = "TaldeRo";
                    }

                    // The argument order must match the format of both audit description types.
                    // resourceNameAccess is always empty here.
                    argValues = new Object[] { jobId, nodeId, embeddedProcessCount, resourceNameAccess, resId.Name, ohBehalfOfNameToPrint};

                    // Every entry is attributed to this fixed resource id rather than to the
                    // resources being assigned.
                    ResourceIdentity agiResource = new ResourceIdentity();
                    agiResource.Id = "7DF43CCDF24611D2804B00104B71BD10";

                    AuditEntry auditEntry = new AuditEntry(AuditEntryType.Live_Activity_Resource_Replaced, agiResource);

                    // KSA 8.4 Digital Assistant
                    if (settings != null && settings.IsReassignedByDigitalAssistant)
                    {
                        // Only digital assistant reassignments override the description. Other
                        // entries keep the default text that AddAuditEntry builds from argValues.
                        auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.Live_Activity_Resource_Replaced_DA, argValues);
                    }
                    AuditWriter auditWriter = new AuditWriter();
                    auditWriter.AddAuditEntry(auditEntry, argValues);
                }

                // The audit entries commit together with the replacement, so a failed audit write
                // undoes the resource change.
                transaction.Complete();
            }
		}

		/// <summary>
		/// Updates the replaceLiveActivityResources function in the JobWriter-class
		/// This Overloaded method takes in original ResourceIds of await resources
		/// For An Await Activity
		/// Temporary fix, should not take in resource Ids, but names, to avoid access across Core.
		/// </summary>		
		/// <param name="jobActivityIdentity"></param>
		/// <param name="resourceIdentityCollectionWithServerIds"></param>		
		public void ReplaceLiveActivityResourcesWithServerIds(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollectionWithServerIds)
		{
			// The collection itself is not null-checked here. It is handed straight to the
			// repository, and no audit entries are written.
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);

			String jobId = jobActivityIdentity.JobId;
			Int16 nodeId = jobActivityIdentity.NodeId;
			Int16 embeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;
			
			//not allow to call method if activity uses advanced workflow rules
			if(DoesLiveActivityUseAdvancedRules(jobActivityIdentity))
				throw ExceptionHandler.CreateUserException(ErrorCode.ReplaceLiveActivityResourcesFailedAdvanceWfRules, null);
			            
            
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                RepositoryFactory.CreateJobRepository().ReplaceLiveActivityResourcesWithServerIds(jobId, nodeId,
                    embeddedProcessCount, resourceIdentityCollectionWithServerIds);
                transaction.Complete();
            }
		}

        /// <summary>
        /// Updates the replaceLiveActivityResources function in the JobWriter-class
        /// KSA-2540 ; overloaded method which takes resourceIdentity instead of resourceIdentityCollection
        /// This calls the other overloaded method ReplaceLiveActivityResources(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        /// </summary>		
        /// <param name="jobActivityIdentity"></param>
        /// <param name="resourceIdentity"></param>		
        public void ReplaceLiveActivityResourceUsingName(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // The resource is resolved by name to an id before the replace. The lookup result
                // replaces the argument.
                resourceIdentity = RepositoryFactory.CreateResourceRepository().GetIdFromResourceName(resourceIdentity);
                ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();
                resourceIdentityCollection.Add(resourceIdentity);
                // The nested call opens its own Required scope, which joins this one. Its
                // advanced-rules check and audit entries therefore belong to this transaction.
                ReplaceLiveActivityResources(jobActivityIdentity, resourceIdentityCollection);
                transaction.Complete();
            }
        }

		/// <summary>
		/// Updates the notes for the job.
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="jobNote"></param>
		/// <exception cref="ArgumentNullException"></exception>		
		public void UpdateNote(String sessionId, JobNote jobNote)
		{
			ArgumentValidator.ValidateForNotNull("jobNote", jobNote);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobNote.JobId);
			// JobNoteText must also be non-empty, even though the error names it JobId.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobNote.JobNoteText);
			
			JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = jobNote.JobId;
            // CreationDate is parsed with the invariant culture, so it must be in an invariant
            // format. That parsed date, together with the job id, identifies the note for the
            // session check.
            DateTime dateNoteEntered =             
												Convert.ToDateTime(jobNote.CreationDate,
												CultureInfo.InvariantCulture);

            // KSA-464: validate the sessionid with the session of the owner of the note
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // The note can be updated only when the session passes ValidateNoteAdminSessionID
                // for this job and date. Otherwise a user exception is thrown and nothing is
                // committed.
                if (ValidateNoteAdminSessionID(sessionId, jobIdentity, dateNoteEntered))
                {
                    InternalUpdateNote(jobNote);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UpdateJobNoteWithoutOwnerSessionId, null);
                }
                transaction.Complete();
            }
		}

		/// <summary>
		/// Method to replace the Job RoleMembers.
		/// </summary>
		/// <param name="jobIdentity"></param>
		/// <param name="roleIdentity"></param>
		/// <param name="resources"></param>
		public void ReplaceRoleMembers(JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
		{
			// resources is not null-checked and goes to both repository calls as given.
			ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
			ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();
                // Replaces the members first, then applies DELETE_ADD to live activities that use
                // the floating role, so the activity assignments match the new set.
                repository.ReplaceRoleMembers(jobIdentity, roleIdentity, resources);

                // Update any live activities which are assigned to this floating role
                repository.UpdateJobActivitiesAssignedToFloatingRole(roleIdentity, resources, RoleMemberAction.ReplaceRoleMembers);
                transaction.Complete();
            }
		}

		/// <summary>
		/// Method to delete the role members from the database.
		/// </summary>
		/// <param name="roleIdentity"></param>
		/// <param name="jobIdentity"></param>
		/// <param name="resourceIdentity"></param>
		public void DeleteRoleMember(RoleIdentity roleIdentity, JobIdentity jobIdentity, ResourceIdentity resourceIdentity)
		{				
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);				
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();

                String jobId = jobIdentity.Id;
                String resourceId = resourceIdentity.Id;
                // validation has occurred in Case, if this is incorrect rethink!

                repository.DeleteRoleMembers(roleIdentity, jobId, resourceId);

                // Update any live activities which are assigned to this floating role
                ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();                
                // The activity update takes a collection, so the single resource is wrapped in
                // one.
                resourceIdentityCollection.Add(resourceIdentity);

                repository.UpdateJobActivitiesAssignedToFloatingRole(roleIdentity, resourceIdentityCollection, RoleMemberAction.DeleteRoleMember);
                transaction.Complete();
            }
		}

        /// <summary>
        /// Method to delete the role members from the database using Ref Role name
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="caseIdentity"></param>
        /// <param name="roleIdentity"></param>
        /// <param name="resourceIdentity"></param>
        public void DeleteRoleMemberUsingRefRoleName(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity )
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleName", roleIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseIdentity.CaseReference);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                CaseReader caseReader = new CaseReader();

                // use the write main database when calling the db and get the corresponding Sub Job id
                DBFilter dbFilter = new DBFilter();
                dbFilter.DatabaseConnectionType = DatabaseConnectionType.ReadWrite;
                // The job id is read on the ReadWrite connection so it reflects writes already
                // made in this transaction.
                JobIdentity jobIdentity = caseReader.GetCaseJobId(caseIdentity, dbFilter, false);


                // The role is found by name within this job. A null result means the role is not
                // present, and a user exception is raised.
                RoleIdentity actualRoleId = RepositoryFactory.CreateJobRepository().GetDynamicRoleId(jobIdentity, roleIdentity);

                if (actualRoleId == null) throw ExceptionHandler.CreateUserException(ErrorCode.DataSchemaDynRoleNotFoundInKVPs, null);

                // DeleteRoleMember's scope joins this one, so the lookup and the delete commit
                // together.
                DeleteRoleMember(actualRoleId, jobIdentity, resourceIdentity);
                transaction.Complete();
            }
        }

		/// <summary>
		/// Method to add the role members to the database.
		/// </summary>
		/// <param name="roleIdentity"></param>
		/// <param name="jobIdentity"></param>
		/// <param name="resourceIdentity"></param>
		public void AddRoleMember(RoleIdentity roleIdentity, JobIdentity jobIdentity, ResourceIdentity resourceIdentity)
		{	
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);			
			ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);			
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();
                String jobId = jobIdentity.Id;
                String resourceId = null;

                // The Id is used when present. Otherwise the Name is resolved to an id. With
                // neither one, a NoSufficientDataForResourceLookup user exception is thrown.
                if (!string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    resourceId = resourceIdentity.Id;
                }
                else if (!string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    // The resolved identity replaces the argument, so the activity update below
                    // receives the looked-up resource.
                    resourceIdentity = RepositoryFactory.CreateResourceRepository().GetResourceId(resourceIdentity);
                    resourceId = resourceIdentity.Id;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoSufficientDataForResourceLookup, null);
                }

                // The member row is added before the live activities are updated with ADD, both in
                // this transaction.
                repository.AddRoleMember(roleIdentity, jobId, resourceId);

                // Update any live activities which are assigned to this floating role
                ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();

                resourceIdentityCollection.Add(resourceIdentity);

                repository.UpdateJobActivitiesAssignedToFloatingRole(roleIdentity, resourceIdentityCollection, RoleMemberAction.AddRoleMember);
                transaction.Complete();
            }
		}

        /// <summary>
		/// This method Gets live ActivityTypeInfo for the given live Activity Type
		/// </summary>
        /// <param name="jobActivityIdentity"></param>
		/// <returns>true/false</returns>
		public Boolean DoesLiveActivityUseAdvancedRules(JobActivityIdentity jobActivityIdentity)
		{
            IActivityRepository repository =
                RepositoryFactory.CreateActivityRepository();
            LiveActivitySummary liveActivitySummary = new LiveActivitySummary();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // If the repository returns null, reading UseAdvancedWorkflowRules below throws a
                // NullReferenceException.
                liveActivitySummary = repository.GetLiveActivityTypeInfo(jobActivityIdentity);
                transaction.Complete();
            }
			// Convert.ToBoolean turns a null value into false.
			return Convert.ToBoolean(liveActivitySummary.UseAdvancedWorkflowRules);             		
		}

		/// <summary>
		/// Method to delete Job and SubJob from database
		/// </summary>
		/// <param name="jobIdentity"></param>
		/// <param name="subJobIdCollection"></param>
		public void Delete(JobIdentity jobIdentity, JobIdentityCollection subJobIdCollection)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("subJobIdCollection", subJobIdCollection);

            // The summary is read before and outside the delete transaction, then passed to the
            // repository delete.
            JobSummary jobSummary = (new JobReader()).GetJobSummary(jobIdentity);

            // This timeout value is passed to the factory for the delete, which can span the job
            // and all its sub-jobs.
            const Int32 TRANSACTION_TIMEOUT = 0;
			using (TransactionScope transaction = 
				TransactionFactory.CreateTransaction(TransactionScopeOption.Required, TRANSACTION_TIMEOUT))
			{
                RepositoryFactory.CreateJobRepository().Delete(jobIdentity, subJobIdCollection, false, jobSummary);
				transaction.Complete();
			}
		}
        
        #endregion Void

        #endregion Not Static Methods        

    }
}
