/*
 * Exposes case operations as thin wrappers over readers, writers and JobService. Most public
 * methods validate the session through SessionValidator, hand the work to a CaseReader,
 * CaseWriter, JobReader, JobWriter or ProcessReader, and rethrow any exception as a fault from
 * ExceptionHandler; others pass straight on to JobService. Calls that name a case by reference
 * first resolve it to its case job with GetCaseJob, which keeps a given case id and otherwise
 * looks up the live case job, so the job operations can act on a plain job identity. Linked-case
 * calls resolve both ends of a link the same way before writing. Case-wide actions build a list of
 * job ids, the case job first and then, on request, its associated jobs, and apply the action to
 * each in turn. No state is held between calls; each call creates new reader and writer objects.
 */
#region Using Directives

using System;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Users;

#endregion Using Directives

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// Case Service class: the operations on cases (case jobs), their roles, milestones, notes and
    /// linked cases. A case named by its reference is resolved to its case job; the job operations
    /// of the job service act on that job.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CaseService : DefaultServiceBehavior, ICaseService
    {
        #region Read Case Operations

        /// <summary>
        /// The finishedCase flag is passed unchanged to CaseReader; the session is only checked
        /// here, and the resource it yields is not used.
        /// </summary>
        public JobSummaryCollection GetAssociatedJobsOfCase(string sessionId, CaseIdentity caseJobIdentity, bool finishedCase)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new CaseReader().GetAssociatedJobsOfCase(caseJobIdentity, finishedCase);
            }
            catch (Exception ex)
            {
                // Any exception, including a failed session check, is rethrown as the fault built
                // by ExceptionHandler; every try block in this class ends the same way.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public RoleCollection GetCaseRolesUsingRef(string sessionId, CaseIdentity caseIdentity)
        {
            try
            {
                // Validate3 returns the whole SessionData rather than only the resource identity,
                // because CaseReader takes both the resource identity and the session data.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                return new CaseReader().GetCaseRolesUsingRef(caseIdentity, sessionData.ResourceIdentity, sessionData);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public Role GetCaseRole(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity)
        {
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                return new CaseReader().GetCaseRole(caseIdentity, roleIdentity, sessionData.ResourceIdentity, sessionData);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delegates straight to GetCaseRole with the same arguments, so the session check and the
        /// fault handling happen there and no reference lookup is done here.
        /// </summary>
        public Role GetCaseRoleUsingRef(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity)
        {
            return this.GetCaseRole(sessionId, caseIdentity, roleIdentity);
        }

        public RoleCollection GetCaseRoles(string sessionId, CaseIdentity caseIdentity)
        {
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                // Unlike GetCaseRolesUsingRef, only the session data is passed on, without a
                // separate resource identity.
                return new CaseReader().GetCaseRoles(caseIdentity, sessionData);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public JobMilestoneCollection GetMilestonesUsingRef(string sessionId, CaseIdentity caseIdentity)
        {
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                // The argument order differs from the other CaseReader calls here: session data
                // first, then the case identity.
                return new CaseReader().GetMilestonesUsingRef(sessionData, caseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Only the process identity is needed; the session is checked, but its resource is not
        /// passed on.
        /// </summary>
        public VariableAssociationCollection GetCaseVariableAssociations(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new CaseReader().GetCaseVariableAssociations(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public StateCollection GetCaseStates(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                // States are read for a process, not a case, together with the session data.
                return new CaseReader().GetCaseStates(processIdentity, sessionData);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public JobProperties GetCaseJobProperties(string sessionId, CaseIdentity caseIdentity, JobHistoryFilter filter)
        {
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                // The history filter and the caller's resource identity both go to CaseReader
                // along with the session data.
                return new CaseReader().GetCaseJobProperties(caseIdentity, filter, sessionData.ResourceIdentity, sessionData);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public JobProperties GetCaseJobPropertiesUsingRef(string sessionId, CaseIdentity caseReference, JobHistoryFilter filter)
        {
            // Everything is left to JobService.GetJobPropsUsingRef, which receives the raw session
            // id; this method adds no try block or session check of its own.
            return new JobService().GetJobPropsUsingRef(sessionId, caseReference, filter);
        }

        public CaseSummary GetCaseSummary(string sessionId, CaseIdentity caseIdentity)
        {
            try
            {
                // Plain Validate returns the logged-on resource identity, which is what CaseReader
                // needs for the summary.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new CaseReader().GetCaseSummary(caseIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public bool CheckCaseExistsUsingRef(string sessionId, string caseReference)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Takes a bare reference string rather than a CaseIdentity, so no case id can be
                // used in place of the reference.
                return new CaseReader().CheckCaseExistsUsingRef(caseReference);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public JobIdentity GetCaseIdUsingRef(string sessionId, CaseIdentity caseReference)
        {
            // Returns the case job identity: the given CaseId when it is set, otherwise the live
            // case job found by reference; an unknown reference comes back as an
            // InvalidCaseReference fault.
            return this.GetCaseJobChecked(ref sessionId, caseReference);
        }

        public CaseIdentity GetCaseIdentity(string sessionId, CaseIdentity caseIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The identity is passed to CaseReader as given; nothing here fills in a missing
                // id or reference.
                return new CaseReader().GetCaseIdentity(caseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ProcessDataCollection GetCasesForUser(string sessionId, AccessType accessType, bool allVersions, ResourceIdentity resourceIdentity)
        {
            try
            {
                ResourceIdentity loggedOnResource = SessionValidator.Validate(ref sessionId);
                // The resource parameter is optional: when it is null the logged-on resource's id
                // is used, so a null argument lists the caller's own cases, and any other resource
                // lists that resource's cases.
                return new ProcessReader().GetCasesForUser((resourceIdentity ?? loggedOnResource).Id, accessType, allVersions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public LinkedCaseCollection GetLinkedCasesForCase(string sessionId, CaseIdentity sourceCaseIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The source identity goes to JobReader unresolved, so it must already carry
                // whatever JobReader needs.
                return new JobReader().GetLinkedCasesForCase(sourceCaseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public LinkedCaseCollection GetLinkedCasesForCaseUsingRef(string sessionId, CaseIdentity sourceCaseReference)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The new identity carries the resolved job id together with the original
                // reference; if the caller's identity already held a CaseId, that id is kept and
                // no lookup runs. A bad reference raises inside the try and comes back as a fault.
                return new JobReader().GetLinkedCasesForCase(new CaseIdentity { CaseId = GetCaseJob(sourceCaseReference).Id, CaseReference = sourceCaseReference.CaseReference });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ProcessIdentityCollection GetProcessesForCase(string sessionId, CategoryIdentity category, CaseIdentity caseIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // The logged-on resource, the category and the case identity all go to CaseReader.
                return new CaseReader().GetProcessesForCase(resourceIdentity, category, caseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Modify Case Operations

        public void PlaceCaseOnHold(string sessionId, CaseIdentity caseIdentity, OnHoldOptions onHoldOptions)
        {
            // The case job is resolved and the session is checked before PlaceJobOnHold runs, so a
            // bad reference fails here and never reaches JobService.
            new JobService().PlaceJobOnHold(sessionId, this.GetCaseJobChecked(ref sessionId, caseIdentity), onHoldOptions);
        }

        public void AddCaseRoleMember(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Unlike AddRoleMemberUsingRef, this writes through CaseWriter with the case
                // identity exactly as given, and no reference is resolved.
                new CaseWriter().AddCaseRole(caseIdentity, roleIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void AddRoleMemberUsingRef(string sessionId, CaseIdentity caseReference, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            // The reference becomes a job identity first, so JobService's role call works on the
            // case job.
            new JobService().AddRoleMember(sessionId, this.GetCaseJobChecked(ref sessionId, caseReference), roleIdentity, resourceIdentity);
        }

        public void DeleteRoleMemberUsingRefRoleName(string sessionId, string caseRef, string roleName, string resourceId)
        {
            // Builds identities from plain strings with only the reference, role name and resource
            // id filled, and passes them on without resolving anything or checking the session
            // here.
            new JobService().DeleteRoleMemberUsingRefRoleName(sessionId, new CaseIdentity { CaseReference = caseRef }, new RoleIdentity { Name = roleName }, new ResourceIdentity { Id = resourceId });
        }

        public void ChangeCaseStateUsingRef(string sessionId, CaseIdentity caseReference, string jobState)
        {
            // The reference is resolved to the case job before the state change; ChangeCaseState
            // below takes a job identity directly and skips this lookup.
            new JobService().ChangeJobState(sessionId, this.GetCaseJobChecked(ref sessionId, caseReference), jobState);
        }

        public void ChangeCaseState(string sessionId, JobIdentity jobIdentity, string jobState)
        {
            new JobService().ChangeJobState(sessionId, jobIdentity, jobState);
        }

        public void ModifyMilestoneUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newTargetDate)
        {
            // The milestone object carries only its name and the new target finish time;
            // JobService receives a reference-only case identity.
            new JobService().ModifyMilestoneUsingRef(sessionId, new CaseIdentity { CaseReference = caseRef }, new DalsaTix.Core.Model.Jobs.JobMilestone { Name = milestoneName, TargetFinishTime = newTargetDate });
        }

        public void ModifyMilestoneActualDateUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newActualDate)
        {
            ResourceIdentity resourceIdentity;
            try
            {
                // The session is validated here because
                // JobService.ModifyMilestoneActualDateUsingRef takes the resource identity as an
                // argument; a failed check becomes a fault before JobService is called.
                resourceIdentity = SessionValidator.Validate(ref sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // This call sits outside the try block, so any exception from JobService reaches the
            // caller as JobService raised it.
            new JobService().ModifyMilestoneActualDateUsingRef(sessionId, new CaseIdentity { CaseReference = caseRef }, new DalsaTix.Core.Model.Jobs.JobMilestone { Name = milestoneName, ActualDate = newActualDate }, resourceIdentity);
        }

        public void AddCaseNote(string sessionId, JobNote jobNote)
        {
            try
            {
                // A null note is rejected before the session is checked.
                ArgumentValidator.ValidateForNotNull("jobNote", jobNote);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // A note with no author is attributed to the logged-on resource, both id and name;
                // a note that already has a ResourceId keeps its author and the ResourceName as
                // sent.
                if (string.IsNullOrEmpty(jobNote.ResourceId))
                {
                    jobNote.ResourceId = resourceIdentity.Id;
                    jobNote.ResourceName = resourceIdentity.Name;
                }

                new JobWriter().AddNote(jobNote);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void AddCaseNoteUsingRef(string sessionId, CaseIdentity caseReference, NoteInfo noteInfo)
        {
            // The case job is resolved first so that the note is added against the case job.
            new JobService().AddJobNote(sessionId, this.GetCaseJobChecked(ref sessionId, caseReference), noteInfo);
        }

        public void AddLinkedCase(string sessionId, LinkedCase linkedCase)
        {
            try
            {
                // A null link is rejected before the session is checked.
                ArgumentValidator.ValidateForNotNull("linkedCase", linkedCase);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // The SDK's link comes with an empty LinkedBy (LinkedCase's constructor makes one): the caller links.
                if (linkedCase.LinkedBy == null || string.IsNullOrEmpty(linkedCase.LinkedBy.Id))
                {
                    // A LinkedBy that already has a non-empty id is kept as sent.
                    linkedCase.LinkedBy = resourceIdentity;
                }

                new JobWriter().AddLinkedCase(linkedCase);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void AddLinkedCaseUsingRef(string sessionId, LinkedCase linkedCase)
        {
            // ResolveLinkedCase fills both case ids from their references, and then AddLinkedCase
            // checks the session again and writes the link.
            this.AddLinkedCase(sessionId, this.ResolveLinkedCase(ref sessionId, linkedCase));
        }

        public void DeleteLinkedCase(string sessionId, LinkedCase linkedCase)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // There is no null check or id resolution here; the link goes to JobWriter as
                // given.
                new JobWriter().DeleteLinkedCase(linkedCase);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void DeleteLinkedCaseUsingRef(string sessionId, LinkedCase linkedCase)
        {
            // The link's ids are resolved from references before the delete, so JobWriter receives
            // ids for both ends.
            this.DeleteLinkedCase(sessionId, this.ResolveLinkedCase(ref sessionId, linkedCase));
        }

        public void ModifyLinkedCase(string sessionId, LinkedCase oldLinkedCase, LinkedCase newLinkedCase)
        {
            try
            {
                // Both links must be non-null before anything else runs.
                ArgumentValidator.ValidateForNotNull("oldLinkedCase", oldLinkedCase);
                ArgumentValidator.ValidateForNotNull("newLinkedCase", newLinkedCase);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                // The SDK sends the new link with only its target and description: it links the old link's source case, and the
                // caller links it.
                newLinkedCase.SourceCaseId = newLinkedCase.SourceCaseId ?? oldLinkedCase.SourceCaseId;
                // Only null fields are copied from the old link: the ?? operator tests for null,
                // so an empty-string source id or reference on the new link is kept.
                newLinkedCase.SourceCaseReference = newLinkedCase.SourceCaseReference ?? oldLinkedCase.SourceCaseReference;
                if (newLinkedCase.LinkedBy == null || string.IsNullOrEmpty(newLinkedCase.LinkedBy.Id))
                {
                    newLinkedCase.LinkedBy = resourceIdentity;
                }

                // JobWriter takes the new link first and the old link second, the reverse of this
                // method's parameter order.
                new JobWriter().ModifyLinkedCase(newLinkedCase, oldLinkedCase);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void ModifyLinkedCaseUsingRef(string sessionId, LinkedCase oldLinkedCase, LinkedCase newLinkedCase)
        {
            // Each link is resolved separately, with its own session check, and ModifyLinkedCase
            // then checks the session once more before copying any missing source fields.
            this.ModifyLinkedCase(sessionId, this.ResolveLinkedCase(ref sessionId, oldLinkedCase), this.ResolveLinkedCase(ref sessionId, newLinkedCase));
        }

        public void ReactivateOnHoldCase(string sessionId, CaseIdentity caseIdentity, bool takeoffHoldAllAssociatedJobs)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                var jobWriter = new JobWriter();
                // Jobs are taken off hold in list order, the case job first; an exception stops
                // the loop, so any jobs later in the list are not processed.
                foreach (string jobId in GetCaseJobIds(caseIdentity, takeoffHoldAllAssociatedJobs))
                {
                    jobWriter.ActivateOnHoldJob(jobId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void ReactivateCase(string sessionId, CaseIdentity caseIdentity, bool reactivateAllAssociatedJobs)
        {
            // Reactivation is the Resume access action applied through PerformCaseAction.
            this.PerformCaseAction(sessionId, caseIdentity, AccessType.Resume, reactivateAllAssociatedJobs);
        }

        public void SuspendCase(string sessionId, CaseIdentity caseIdentity, bool suspendAllAssociatedJobs)
        {
            // Suspension uses the SuspendAccess action, optionally spreading it to the associated
            // jobs.
            this.PerformCaseAction(sessionId, caseIdentity, AccessType.SuspendAccess, suspendAllAssociatedJobs);
        }

        public void CloseCase(string sessionId, CaseIdentity caseIdentity)
        {
            // Closing uses the Abort action and always passes false, so it acts on the case job
            // alone and never on the associated jobs.
            this.PerformCaseAction(sessionId, caseIdentity, AccessType.Abort, false);
        }

        public void RaiseEvent(string sessionId, CaseIdentity caseIdentity, string eventName, string eventSource, VariableCollection updatedVariables)
        {
            // The event is tied to the case job: both the JobIdentity and the CaseId get the
            // resolved job id.
            JobIdentity caseJob = this.GetCaseJobChecked(ref sessionId, caseIdentity);
            // RaisedDateTime uses DateTime.Now, the server's local time, not UTC.
            var jobEvent = new JobEvent { JobIdentity = caseJob, CaseId = caseJob.Id, Event = eventName, Source = eventSource, RaisedDateTime = DateTime.Now };
            // A null variable collection is replaced by an empty one, so JobService always
            // receives a collection.
            new JobService().RaiseEventUpdateVariables(sessionId, jobEvent, updatedVariables ?? new VariableCollection());
        }

        public void UpdateCaseReference(string sessionId, CaseIdentity caseIdentity, string newCaseReference)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The case identity is passed to CaseWriter as given, with no reference resolution
                // before the update.
                new CaseWriter().UpdateCaseReference(caseIdentity, newCaseReference);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// The case job of a case: its id, or the live case job of its reference.
        /// </summary>
        private static JobIdentity GetCaseJob(CaseIdentity caseIdentity)
        {
            // Example: a CaseId of "J1" returns a JobIdentity with Id "J1" at once, with no lookup
            // and no check that such a job exists; a null or empty CaseId with reference "R-9"
            // triggers a lookup.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            if (!string.IsNullOrEmpty(caseIdentity.CaseId))
            {
                return new JobIdentity { Id = caseIdentity.CaseId };
            }

            // Only the Live database connection is searched for the reference.
            JobIdentity caseJob = new CaseReader().GetCaseJobId(caseIdentity, new DBFilter { DatabaseConnectionType = DatabaseConnectionType.Live });
            // A null result or an empty id both count as an unknown reference and raise an
            // InvalidCaseReference user exception.
            if (caseJob == null || string.IsNullOrEmpty(caseJob.Id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCaseReference, null);
            }

            return caseJob;
        }

        /// <summary>
        /// Validates the session and resolves the case job, with failures as faults.
        /// </summary>
        private JobIdentity GetCaseJobChecked(ref string sessionId, CaseIdentity caseIdentity)
        {
            try
            {
                // sessionId is passed by ref through to Validate, so any change Validate makes to
                // it shows up in the caller's variable.
                SessionValidator.Validate(ref sessionId);
                return GetCaseJob(caseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sets the source and target case ids of a link from the case references.
        /// </summary>
        private LinkedCase ResolveLinkedCase(ref string sessionId, LinkedCase linkedCase)
        {
            try
            {
                // The link object is changed in place and returned, so the caller's instance ends
                // up with the resolved ids as well.
                ArgumentValidator.ValidateForNotNull("linkedCase", linkedCase);
                SessionValidator.Validate(ref sessionId);
                // For each end of the link an existing id is kept; only when it is null or empty
                // is the reference looked up, and a failed lookup becomes a fault.
                linkedCase.SourceCaseId = GetCaseJob(new CaseIdentity { CaseId = linkedCase.SourceCaseId, CaseReference = linkedCase.SourceCaseReference }).Id;
                linkedCase.TargetCaseId = GetCaseJob(new CaseIdentity { CaseId = linkedCase.TargetCaseId, CaseReference = linkedCase.TargetCaseReference }).Id;
                return linkedCase;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The case job, followed by the live jobs of the case when asked for.
        /// </summary>
        private static System.Collections.Generic.List<string> GetCaseJobIds(CaseIdentity caseIdentity, bool includeAssociatedJobs)
        {
            // The case job always comes first in the list.
            JobIdentity caseJob = GetCaseJob(caseIdentity);
            var jobIds = new System.Collections.Generic.List<string> { caseJob.Id };
            if (includeAssociatedJobs)
            {
                // The associated jobs are read with the finished flag false; a null result counts
                // as an empty collection.
                foreach (JobSummary job in new CaseReader().GetAssociatedJobsOfCase(new CaseIdentity { CaseId = caseJob.Id, CaseReference = caseIdentity.CaseReference }, false) ?? new JobSummaryCollection())
                {
                    // Duplicates are skipped: if the associated list holds the case job J1 and job
                    // J2 twice, the result is J1 then J2.
                    if (!jobIds.Contains(job.Id))
                    {
                        jobIds.Add(job.Id);
                    }
                }
            }

            return jobIds;
        }

        /// <summary>
        /// Carries out the logged-on resource's action (resume, suspend, abort) on the case job and,
        /// when asked, on the jobs of the case.
        /// </summary>
        private void PerformCaseAction(string sessionId, CaseIdentity caseIdentity, AccessType accessType, bool includeAssociatedJobs)
        {
            try
            {
                // One ResourceAccess, built from the logged-on resource and the requested action,
                // is reused for every job.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                var resourceAccess = new ResourceAccess { ResourceIdentity = resourceIdentity, AccessType = accessType };
                // The server identity comes from GlobalSettings.ServerId, so every action is
                // recorded against this server.
                var serverIdentity = new ServerIdentity { Id = GlobalSettings.ServerId };
                var jobWriter = new JobWriter();
                foreach (string jobId in GetCaseJobIds(caseIdentity, includeAssociatedJobs))
                {
                    // DateTime.Now is read on each pass through the loop, so the jobs of one case
                    // can get slightly different action times.
                    jobWriter.PerformAction(new JobIdentity { Id = jobId }, resourceAccess, serverIdentity, DateTime.Now, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion
    }
}
