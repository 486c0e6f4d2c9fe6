/*
 * Provides session-checked service operations that read and change a job's data, including
 * case-to-job lookups, language and source, customer data, events, variable history, roles,
 * milestones, role and activity resources, and notes. Most methods follow the same sequence: check
 * arguments, validate the session (the sessionId is passed by ref and may be rewritten), hand off
 * to a freshly created JobReader, JobWriter, CaseReader or ServerReader, and rethrow any exception
 * through ExceptionHandler.ProcessExceptionAsFault. Writes run inside RetryHandler.ExecuteAction
 * with the database retry type and the configured retry count, while reads are called directly.
 * Several reads localize their results only when the session's logon protocol is neither Form nor
 * Anonymous.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.CaseProcesses;

namespace DalsaTix.Core.Services
{
    using JobMilestone = DalsaTix.Core.Model.Jobs.JobMilestone;
    using Exception = System.Exception;
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        /// <summary>
        /// Returns summaries of the jobs linked to a case. The case can be identified by CaseId or
        /// by CaseReference, but at least one must be set.
        /// </summary>
        public JobSummaryCollection GetJobsAssociatedWithCaseIdentity(string sessionId, CaseIdentity caseIdentity)
        {
            JobSummaryCollection jobSummaryCollection = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // When both identifiers are empty, the validator is called on CaseReference, which
                // is known to be empty. This rejects the request with a message that names both
                // fields.
                if (string.IsNullOrEmpty(caseIdentity.CaseId) && string.IsNullOrEmpty(caseIdentity.CaseReference))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference or CaseId both should not be Empty", caseIdentity.CaseReference);
                }
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                // Checks the case identity against the live database. The job id is read from
                // caseIdentity.CaseId only after this call, so the id used is whatever the
                // identity holds at that point.
                ValidateCaseIdentity(caseIdentity, false, DatabaseConnectionType.Live);
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = caseIdentity.CaseId;
                jobSummaryCollection = new JobReader().GetJobsAssociatedWithCase(jobIdentity, sessionData.ResourceIdentity);
                // Summaries are localized only for sessions that did not log on through Form or
                // Anonymous. Other sessions receive them as the reader returned them.
                if (sessionData != null && ((sessionData.LogOnProtocol != LogOnProtocol.Form) && (sessionData.LogOnProtocol != LogOnProtocol.Anonymous)))
                {
                    LocalizationHelper.LocalizeJobSummaryCollection(jobSummaryCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return jobSummaryCollection;
        }

        /// <summary>
        /// Reads the job's language. The jobId is checked before the session, so an empty id fails
        /// before any session work is done.
        /// </summary>
        public string GetJobLanguage(string sessionId, string jobId)
        {
            string jobLanguage = string.Empty;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                SessionValidator.Validate(ref sessionId, false);

                jobLanguage = new JobReader().GetJobLanguage(jobId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return jobLanguage;
        }

        /// <summary>
        /// Reads the job's source string. Validation order and fault handling match GetJobLanguage.
        /// </summary>
        public string GetJobSource(string sessionId, string jobId)
        {
            string jobSource = string.Empty;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                SessionValidator.Validate(ref sessionId, false);

                jobSource = new JobReader().GetJobSource(jobId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return jobSource;
        }

        /// <summary>
        /// Resolves the case identity that belongs to a job. On success the reader's result
        /// replaces the empty CaseIdentity created first.
        /// </summary>
        public CaseIdentity GetCaseIdForJob(string sessionId, JobIdentity jobIdentity)
        {
            var caseIdentity = new CaseIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                SessionValidator.Validate(ref sessionId, false);

                caseIdentity = new JobReader().GetCaseIdForJob(jobIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return caseIdentity;
        }

        /// <summary>
        /// Sets a job's language and then writes an audit entry. A null or empty languageName skips
        /// the culture check and is passed unchanged to the writer.
        /// </summary>
        public void SetJobLanguage(string sessionId, string jobId, string languageName)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // validate language name
                if (!string.IsNullOrEmpty(languageName))
                    if (new ServerService().GetCultures(sessionId).FirstOrDefault(x => x.Name == languageName) == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LanguageDoesNotExist);
                    }

                // The resource returned for the session owner is recorded as the actor in the
                // audit entry below.
                ResourceIdentity sessionOwnerResource = SessionValidator.Validate(ref sessionId, false);

                // Update the language of a specified job.
                RetryHandler.ExecuteAction(() => new JobWriter().SetJobLanguage(jobId, languageName),
                                               RetryType.Database,
                                               ApplicationSettings.DatabaseRetryCount);

                // The audit entry runs as a separate retried action after the update. If it still
                // fails after its retries, the language change already written is not undone here.
                RetryHandler.ExecuteAction(() => AuditExecutor.AddJobPropertyUpdatedAuditLog(jobId, sessionOwnerResource),
                                               RetryType.Database,
                                               ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Stores a new source for the job and audits the change. The jobSource value is not
        /// checked, so null or empty values reach the writer.
        /// </summary>
        public void UpdateJobSource(string sessionId, string jobId, string jobSource)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                ResourceIdentity sessionOwnerResource = SessionValidator.Validate(ref sessionId, false);

                // Update the Job Source of a specified job.
                RetryHandler.ExecuteAction(() => new JobWriter().UpdateJobSource(jobId, jobSource),
                                               RetryType.Database,
                                               ApplicationSettings.DatabaseRetryCount);

                // This audit action is retried on its own, separate from the update. A failure
                // here leaves the updated source in place.
                RetryHandler.ExecuteAction(() => AuditExecutor.AddJobSourceUpdatedAuditLog(jobId, sessionOwnerResource),
                                                RetryType.Database,
                                                ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Converts the rule text into customer data by substituting variable values for their ids,
        /// then stores the result on the job. The text must be non-empty and variables must be
        /// non-null, though an empty collection is accepted.
        /// </summary>
        public void UpdateCustomerData(string sessionId, string jobId, string text, VariableCollection variables)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("text", text);
                ArgumentValidator.ValidateForNotNull("variables", variables);
                var variableIdentityCollection = new VariableIdentityCollection();
                var ruleInputCollection = new RuleInputCollection();
                SessionValidator.Validate(ref sessionId, false);
                // Each variable becomes a RuleInput keyed by its identity id. For example, a
                // variable with id "v1" and value "42" yields a RuleInput with Id "v1" and Value
                // "42".
                foreach (var variable in variables)
                {
                    variableIdentityCollection.Add(variable.Identity);
                    ruleInputCollection.Add(new RuleInput { Id = variable.Identity.Id, Value = variable.Value });
                }
                // The new Rule is only used to call ConvertRule. Its converted result, interpreted
                // with the BRMS editor type, replaces it.
                var rule = new Rule();
                rule = rule.ConvertRule(text, RuleEditorType.Brms, ruleInputCollection);
                // Builds a rule from the converted script plus the inputs, then has ids replaced
                // by values. With the earlier input, a reference to "v1" in the script would be
                // replaced by "42" before storage.
                var customerData = DotNetRuleFormatter.ReplaceIdWithValueInDotNetRuleText(new Rule { RuleInputs = ruleInputCollection, Script = rule.Script }, true);
                RetryHandler.ExecuteAction(() => new JobWriter().UpdateCustomerData(jobId, customerData), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the events of a job as visible to the session owner. For jobs in test mode, the
        /// events of the associated case are appended as well.
        /// </summary>
        public JobEventCollection GetJobEvents(string sessionId, JobIdentity jobIdentity)
        {
            JobEventCollection jobEvents = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ResourceIdentity sessionOwnerResource = SessionValidator.Validate(ref sessionId, false);
                var jobReader = new JobReader();
                // GetJobInfo is read first because its TestDebugMode and AssociatedCaseId decide
                // whether a second event read is needed.
                var jobSummary = jobReader.GetJobInfo(jobIdentity.Id);
                jobEvents = jobReader.GetEvents(jobIdentity.Id, sessionOwnerResource.Id);
                // The extra read happens only in test mode, when the associated case id is set and
                // differs from the job id. A test job J1 linked to case C7 returns J1's events
                // followed by C7's, while a job linked to itself is not read twice.
                if (Enums.IsTestMode(jobSummary.TestDebugMode) && !string.IsNullOrEmpty(jobSummary.AssociatedCaseId) && (jobIdentity.Id != jobSummary.AssociatedCaseId))
                    jobEvents.AddRange(jobReader.GetEvents(jobSummary.AssociatedCaseId, sessionOwnerResource.Id));
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return jobEvents;
        }

        /// <summary>
        /// Returns events for a case, but only when the resolved job is a case instance. Any other
        /// job type raises EventForOnlyActiveCaseIsAvailable.
        /// </summary>
        public JobEventCollection GetEventsUsingRef(string sessionId, CaseIdentity caseIdentity)
        {
            JobEventCollection jobEvents = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity",            caseIdentity);
                // Get the job id for specified case(case reference). 
                ValidateCaseIdentity(caseIdentity, false, DatabaseConnectionType.Live);

                var jobIdentity = new JobIdentity();
                jobIdentity.Id = caseIdentity.CaseId;
                // The session is validated after the case identity check, so an invalid case fails
                // before the session is examined.
                ResourceIdentity sessionOwnerResource = SessionValidator.Validate(ref sessionId, false);

                var jobReader = new JobReader();
                if (jobReader.GetJobType(jobIdentity) == (int)JobType.CaseInstance)
                    jobEvents = jobReader.GetEvents(jobIdentity.Id, sessionOwnerResource.Id);
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.EventForOnlyActiveCaseIsAvailable);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return jobEvents;
        }

        /// <summary>
        /// Returns the variable history for one node of a job. NodeId and EmbeddedProcessCount are
        /// checked with the negative-number validator. The filter is passed on without a null
        /// check.
        /// </summary>
        public JobVariableHistoryCollection GetJobVariableHistory(string sessionId, JobNodeIdentity jobNodeIdentity, JobVariableHistoryFilter jobVariableHistoryFilter)
        {
            JobVariableHistoryCollection jobVariableHistories = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
                ArgumentValidator.ValidateNumberForNegative("NodeId", jobNodeIdentity.NodeId);
                ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobNodeIdentity.EmbeddedProcessCount);

                ResourceIdentity sessionOwnerResource = SessionValidator.Validate(ref sessionId, false);
                var jobReader = new JobReader();
                jobVariableHistories = jobReader.GetJobVariableHistory(jobNodeIdentity, sessionOwnerResource, jobVariableHistoryFilter);

                //getting the node name.
                var job = new JobIdentity();
                job.Id = jobNodeIdentity.JobId;
                // Loads the job's process information, which is needed to look up the node's
                // display name.
                JobFilter jobInfo = jobReader.GetProcessIdStatusAndVersionForJob(job);
         
                // Every history entry gets the name of the requested NodeId from the job's
                // process, not a name derived from the entry itself. GetNodeName is called once
                // per entry with the same arguments.
                foreach (JobVariableHistory jobVariableHistory in jobVariableHistories)
                {
                    jobVariableHistory.NodeIdentity.Name = GetNodeName(jobInfo.Process, jobNodeIdentity.NodeId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return jobVariableHistories;
        }


        /// <summary>
        /// Returns the job's history. jobIdentity is not checked here and is passed straight to the
        /// reader.
        /// </summary>
        public JobHistoryCollection GetJobHistory(string sessionId, JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter)
        {
            var jobHistoryCollection = new JobHistoryCollection();
            try
            {

                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                var jobReader = new JobReader();

                // A missing filter is replaced by a default one that asks for the skin to be
                // returned.
                if (jobHistoryFilter == null)
                {
                    jobHistoryFilter = new JobHistoryFilter();
                    jobHistoryFilter.ReturnSkin = true;                
                }
            
                //retrive the jobhistory based on live setting
                jobHistoryFilter.UseLiveDB = jobReader.IsJobIdExistsInLiveDB(jobIdentity);
                jobHistoryCollection = jobReader.GetJobHistory(jobIdentity, jobHistoryFilter);
                // Localization is applied only for logon protocols other than Form and Anonymous.
                if (sessionData != null && ((sessionData.LogOnProtocol != LogOnProtocol.Form) && (sessionData.LogOnProtocol != LogOnProtocol.Anonymous)))
                {
                    LocalizationHelper.LocalizeJobHistoryCollection(jobHistoryCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return jobHistoryCollection;
        }

        /// <summary>
        /// Returns the job's roles as seen by a given resource. When no caller resource is
        /// supplied, the session owner is used.
        /// </summary>
        public RoleCollection GetRoles(string sessionId, JobIdentity jobIdentity, ResourceIdentity callerResourceIdentity)
        {
            RoleCollection roleCollection = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                // Use the session owner's identity when no caller resource is given.
                if (callerResourceIdentity == null)
                    callerResourceIdentity = sessionData.ResourceIdentity;
                var jobReader = new JobReader();
                // Retrieve the job roles for the specified job given.
                roleCollection = jobReader.GetRoles(jobIdentity.Id, callerResourceIdentity.Id);
                // Process id and version are read so that role names can be localized against the
                // job's process. This read happens even when localization is then skipped.
                var job = jobReader.GetProcessIdVersionAndArchiveStatus(jobIdentity);
                if (sessionData != null && ((sessionData.LogOnProtocol != LogOnProtocol.Form) && (sessionData.LogOnProtocol != LogOnProtocol.Anonymous)))
                {
                    LocalizationHelper.LocalizeRoleCollection(roleCollection, new ProcessIdentity { Id = job.ProcessId, Version = job.ProcessVersion });
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return roleCollection;
        }
        /// <summary>
        /// Resolves a case to its job id through the live database, then returns that job's
        /// milestones. caseReference is passed to the reader without an argument check.
        /// </summary>
        public JobMilestoneCollection GetMilestonesUsingRef(string sessionId, CaseIdentity caseReference)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false);
                var caseReader = new CaseReader();
                var filter = new DBFilter();
                filter.DatabaseConnectionType = DatabaseConnectionType.Live;

                var jobId = caseReader.GetCaseJobId(caseReference, filter);
                var milestones = new JobReader().GetMilestones(jobId);
                return milestones;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }


        /// <summary>
        /// Changes a milestone's actual date. The resourceIdentity argument is always replaced by
        /// the session owner's resource, so the supplied value has no effect.
        /// </summary>
        public void ModifyMilestoneActualDate(string sessionId, JobMilestone jobMilestone, ResourceIdentity resourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("milestone", jobMilestone);
                resourceIdentity = SessionValidator.Validate(ref sessionId, false);
                // The writer receives the milestone, the session owner and a literal true, inside
                // a database retry.
                RetryHandler.ExecuteAction(() => new JobWriter().ModifyMilestoneActualDate(jobMilestone, resourceIdentity, true),
                                                RetryType.Database,
                                                ApplicationSettings.DatabaseRetryCount);
                return;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

        }

        /// <summary>
        /// Replaces the members of one role on a job with the given resources. The job id must be
        /// non-empty and the role non-null, while the resources collection is passed unchecked.
        /// </summary>
        public void ReplaceJobRoleMembers(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                SessionValidator.Validate(ref sessionId, false);
                RetryHandler.ExecuteAction(() => new JobWriter().ReplaceRoleMembers(jobIdentity, roleIdentity, resources),
                                                RetryType.Database,
                                                ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }



        /// <summary>
        /// Replaces the resources of a live activity. Both the activity identity and the resource
        /// collection must be non-null.
        /// </summary>
        public void ReplaceLiveActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);
                SessionValidator.Validate(ref sessionId, false);
                RetryHandler.ExecuteAction(() => new JobWriter().ReplaceLiveActivityResources(jobActivityIdentity, resourceIdentityCollection),
                                                RetryType.Database, ApplicationSettings.DatabaseRetryCount);


            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

        }


        /// <summary>
        /// Adds a note to a job. The note type must be either predefined or one of the server's
        /// note types, the note text must be non-empty, and the author is the session owner.
        /// </summary>
        public void AddJobNote(string sessionId, JobIdentity jobIdentity, NoteInfo noteInfo, bool fromSdk = false)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("NoteInfo", noteInfo);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("TypeId", noteInfo.TypeId);


                // valid typeId to be from the predefined standard or custom notes defined for the server.

                bool validNoteTypeId = true;
                // When ValidateNoteTypeId rejects the type, it may still be valid as a custom
                // type. All note types are loaded from the server and matched on Id.
                if (!noteInfo.ValidateNoteTypeId())
                {
                    validNoteTypeId = false;
                    // may be a custom typeId? if so allow it.
                    var serverReader = new ServerReader();
                    var noteTypes = serverReader.GetAllNoteTypes();

                    NoteType noteType = noteTypes.Find(notetype => (notetype.Id == noteInfo.TypeId));
                    if (noteType != null)
                    {
                        validNoteTypeId = true;
                    }
                }

                // A type that matches neither a predefined type nor a server note type is rejected
                // with InvalidNoteTypeId.
                if (validNoteTypeId == false)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNoteTypeId);
                }


                if (string.IsNullOrEmpty(jobIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobId);
                }

                // Empty or null note text raises NoteTextIsNull. This check happens after the type
                // check, so a note with a bad type and no text reports the type error.
                if (string.IsNullOrEmpty(noteInfo.NoteText))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoteTextIsNull);
                }


                // Only SDK callers have job existence confirmed, through GetJobInfo. Its return
                // value is not used.
                if (fromSdk) // do not need to check it for ACE case. It will be always called with valid and active case.
                {
                    // valid jobId?
                    var jobReader = new JobReader();
                    var jobSummary = jobReader.GetJobInfo(jobIdentity.Id);

                    // job exists ... if not an exception would have been thrown by GetJobInfo
                }

                // resource for the user that added it.
                var resourceIdentity = new ResourceIdentity();
                // The ResourceIdentity created just above is replaced by the session owner's
                // identity.
                resourceIdentity = SessionValidator.Validate(ref sessionId, false);

                var resourceReader = new DalsaTix.Core.Resource.ResourceReader();
                // The author's name is looked up by id so the stored note carries both the
                // resource id and its name.
                resourceIdentity.Name = resourceReader.GetResourceNameUsingId(resourceIdentity.Id);



                // wrap the jobid, jobnote, typeid, resourceid and resource name together into a jobnote object.
                var jobNote = new JobNote();
                jobNote.JobId = jobIdentity.Id;
                jobNote.JobNoteText = noteInfo.NoteText;
                jobNote.NoteTypeId = noteInfo.TypeId;
                jobNote.ResourceId = resourceIdentity.Id;
                jobNote.ResourceName = resourceIdentity.Name;
                // Add the note to the specified job.
                RetryHandler.ExecuteAction(() => new JobWriter().AddNote(jobNote),RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

        }
    }
}
