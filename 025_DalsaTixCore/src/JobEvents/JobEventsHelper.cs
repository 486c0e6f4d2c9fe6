/*
 * Raises job events and re-evaluates activities that are waiting on events. RaiseEvent checks the
 * event and the job's status, stores the event (giving it a new unique id if it has none) and can
 * then ask JobReader to re-evaluate waiting activities. GetAndReevaluateAwaitingEventActivities
 * loads a job's AwaitingEvent activities and passes them to ReevaluateActivitiesPrecondition,
 * which sets each one's status in memory from its precondition; the loop afterwards writes the
 * status changes through JobWriter. Precondition inputs are split into variables, events and
 * document rules, and each event is turned into a system integer variable holding its count, so
 * ProcessAssemblyExecutor can evaluate the rule. The evaluate/evaluation flag picks writer-side or
 * reader-side lookups for events and activities. Defining CODE_ANALYSIS keeps the SuppressMessage
 * attributes in the build, because that attribute is conditional on the symbol.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Core.JobEvents
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Rules;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.DocumentContainer;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.ThreadPools;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.ProcessAssembly;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Variables;
    using System.Linq;

    /// <summary>
    /// Has no fields. Every method creates its own readers, writers and executor objects, so no
    /// state carries over from one call to the next.
    /// </summary>
    public class JobEventsHelper
    {

        #region Public Methods and Operators

        /// <summary>
        /// Returns the identities of activities that re-evaluation reports. When
        /// reevaluateActivityConditions is false, the result is always an empty collection.
        /// Validation and the job status check run before anything is written, so a rejected event
        /// is never stored.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "Don't want to disturb and existing calls")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1030", 
            Justification = "This is an api, not an event")]
        public JobActivityIdentityCollection RaiseEvent(
            JobEvent jobEvent, 
            bool reevaluateActivityConditions = true)
        {
            // A null event throws here, before any of its properties are read.
            ArgumentValidator.ValidateForNotNull("jobEvent", jobEvent);

            // A null Source skips this check. Only the single-quote character is rejected.
            if (jobEvent.Source != null)
            {
                if (jobEvent.Source.Contains("\'"))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CallParameterInvalidCharacter,null);
                }
            }

            if (jobEvent.Event != null)
            {
                // Event names longer than 40 characters are rejected, so a 41-character name
                // throws and a 40-character one passes. A null Event skips the check.
                if (jobEvent.Event.Length > 40)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EventTooLong,null);
                }
            }

            // The returned summary is discarded. The call is made because GetJobSummary throws
            // JobInWrongStatus for a missing job or one in a closing or finished status.
            this.GetJobSummary(jobEvent.JobIdentity);
            
            // A UniqueId supplied by the caller is kept. Only a null or empty value is replaced,
            // and the new id is written onto the caller's own event object.
            if (string.IsNullOrEmpty(jobEvent.UniqueId))
            {
                jobEvent.UniqueId = BinaryConverter.GenerateGuid();
            }
            
            JobWriter jobWriter = new JobWriter();
            // The event is stored before the optional re-evaluation below, so that step always
            // runs after the write.
            jobWriter.AddJobEvent(jobEvent);

            var jobActivities = new JobActivityIdentityCollection();

            if (reevaluateActivityConditions)
            {
                JobReader jobReader = new JobReader();
                jobActivities = jobReader.GetAndReevaluateAwaitingEventActIfRequired(jobEvent.JobIdentity, true);
            }

            return jobActivities;
        }

        /// <summary>
        /// Returns null when the job is Completed or Failed. Otherwise it returns the job's
        /// AwaitingEvent activities with their newly evaluated statuses. Activities that became
        /// Available are appended to the caller's jobActivities collection, which is how
        /// RaiseEvent-style callers collect them.
        /// </summary>
        public LiveActivityCollection GetAndReevaluateAwaitingEventActivities(JobSummary jobSummary, JobActivityIdentityCollection jobActivities,bool evaluation)
        {
            ArgumentValidator.ValidateForNotNull("job", jobSummary);
            ArgumentValidator.ValidateForNotNull("jobActivities", jobActivities);
            
            LiveActivityCollection awaiitngEventsActivities = null;

            // Only Completed and Failed are excluded here. The wider status check in GetJobSummary
            // is not applied on this path.
            if (jobSummary.JobStatus != JobStatus.Completed &&
                jobSummary.JobStatus != JobStatus.Failed)
            {
                awaiitngEventsActivities = this.GetAwaitingEventActivities(jobSummary, evaluation);
                // This call only changes ActivityStatus in memory. The loop below is what persists
                // each result.
                this.ReevaluateActivitiesPrecondition(jobSummary.AssociatedCaseId, awaiitngEventsActivities,evaluation);
                foreach (LiveActivity liveActivity in awaiitngEventsActivities)
                {
                    JobWriter jobWriter = new JobWriter();
                    // A JobActivityIdentity is copied field by field from the live activity and
                    // serves as the key for the stored status change.
                    JobActivityIdentity jobActivity = new JobActivityIdentity();
                    jobActivity.JobId = liveActivity.Identity.JobId;
                    jobActivity.NodeId = liveActivity.Identity.NodeId;
                    jobActivity.EmbeddedProcessCount = liveActivity.Identity.EmbeddedProcessCount;
                    jobActivity.SubNodeId = liveActivity.Identity.SubNodeId;
                    jobActivity.SubJobId = liveActivity.Identity.SubJobId;

                    // Available means the precondition passed. The stored row moves from
                    // AwaitingEvent to Available and the activity is reported back to the caller.
                    if (liveActivity.ActivityStatus == LiveActivityStatus.Available)
                    {
                        // Activity can change to docs awiating to available. In that case we have to populate joba ctivity with necessary data
                        bool updateOutboudnLink = this.UpdateDocsAndPageCountForCaptureActivities(jobSummary, liveActivity, jobActivity);

                        jobWriter.ChangeStatusFromTo(jobActivity, LiveActivityStatus.AwaitingEvent, LiveActivityStatus.Available, updateOutboudnLink);
                        jobActivities.Add(jobActivity);
                    }
                    else if (liveActivity.ActivityStatus == LiveActivityStatus.AwaitingEvent)
                    {
                        // For an activity whose precondition still fails, a change from Available
                        // to AwaitingEvent is requested, with no outbound link or document count
                        // update.
                        jobWriter.ChangeStatusFromTo(jobActivity, LiveActivityStatus.Available, LiveActivityStatus.AwaitingEvent, false);
                    }
                }
            }

            return awaiitngEventsActivities;
            
        }

        /// <summary>
        /// Returns at once for a null or empty collection. An activity whose precondition text is
        /// empty keeps its current status. Otherwise ActivityStatus becomes Available when the
        /// precondition passes and AwaitingEvent when it fails. A non-automatic activity that
        /// passes also gets a ProcessActivityTask worker task queued. Nothing here writes the
        /// status itself; the caller does that.
        /// </summary>
        public void ReevaluateActivitiesPrecondition(string caseId, LiveActivityCollection awaitingEventsActivities,bool evaluate)
        {
            if (awaitingEventsActivities == null || awaitingEventsActivities.Count == 0)
            {
                return;
            }

            ActivityReader activityReader = new ActivityReader();
            
            
            // Process the activities
            foreach (LiveActivity activity in awaitingEventsActivities)
            {
                string awaitingEventCondition = activityReader.GetActivityPrecondition(activity);
                // An empty precondition skips the activity completely, so its status is left
                // unchanged.
                if (awaitingEventCondition.Length > 0)
                {
                    // Parse the precondition and store the variable identities that are used within it.
                    Rule r = new Rule();
                    // The precondition text is parsed as an advanced-editor rule. Its RuleInputs
                    // are what PopulatePreconditionInputs walks next.
                    Rule awaitingRule = r.ConvertRule(awaitingEventCondition, RuleEditorType.Advanced, null);
                    var ownerProcessIdentity = new ProcessActivityIdentity();
                    ownerProcessIdentity.ProcessId = activity.ProcessId;
                    ownerProcessIdentity.Version = activity.Version;
                    ownerProcessIdentity.NodeId = activity.Identity.NodeId;
                    VariableIdentityCollection variables = new VariableIdentityCollection();
                    EventIdentityCollection events = new EventIdentityCollection();
                    DocumentRuleIdentityCollection documentRules = new DocumentRuleIdentityCollection();
                    this.PopulatePreconditionInputs(awaitingRule, variables, events, documentRules);
                    VariableCollection variableCollection = new VariableCollection();
                    JobVariableCollection jobVariableCollection = new JobVariableCollection();
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = activity.ProcessId;
                    processIdentity.Version = activity.Version;
                    // This fills variableCollection with stored variable values and
                    // jobVariableCollection with one count variable per event.
                    this.GetEventsVariableCollection(caseId, evaluate, activity, variables, events, variableCollection, jobVariableCollection, processIdentity);
                    // Event counts are merged into the same collection as the ordinary variables,
                    // because ExecutePrecondition receives only this one collection.
                    variableCollection.AddRange(jobVariableCollection.ConvertToVariables());
                    ProcessAssemblyExecutor pae = new ProcessAssemblyExecutor();
                    // The node identity of the activity tells the executor which job node the
                    // precondition belongs to.
                    AssemblyJobIdentity assemblyJobIdentity = new AssemblyJobIdentity(new JobNodeIdentity
                        {
                            JobId = activity.Identity.JobId,
                            EmbeddedProcessCount = activity.Identity.EmbeddedProcessCount,
                            NodeId = activity.Identity.NodeId,
                            NodeName = activity.Identity.NodeName
                        });
                    pae.JobType = activity.Identity.JobType;
                    // The result decides the in-memory status. No exception path sets a status
                    // here, so a throw leaves the activity as it was.
                    if (pae.ExecutePrecondition(variableCollection, assemblyJobIdentity, processIdentity))
                    {
                        activity.ActivityStatus = LiveActivityStatus.Available;
                        if (!activity.Automatic)
                        {
                            // Resources are reset to an empty collection before the task that
                            // carries this activity is queued.
                            activity.ActivityResources = new ActivityResourceCollection();
                            var task = new ProcessActivityTaskData();
                            task.LiveActivity = activity;
                            task.Creator = new ResourceIdentity();
                            task.Creator.Id = "7DF43CCDF24611D2804B00104B71BD10";
                            ServerWriter serverWriter = new ServerWriter();
                            var workerTask = new WorkerTask(WorkerTaskType.ProcessActivityTask, task);
                            serverWriter.AddWorkerTask(workerTask, false, false);
                        }
                    }
                    else
                    {
                        activity.ActivityStatus = LiveActivityStatus.AwaitingEvent;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only capture activities are handled. When RetrieveDocsAndPageCount returns a tuple, its
        /// first and second items become DocumentCount and PageCount and the method returns true.
        /// Otherwise jobActivity is untouched and the method returns false. The caller passes this
        /// flag to ChangeStatusFromTo as its outbound-link argument.
        /// </summary>
        private bool UpdateDocsAndPageCountForCaptureActivities(JobSummary jobSummary, LiveActivity liveActivity, JobActivityIdentity jobActivity)
        {
            bool updateOutboundLink = false;
            if (liveActivity.DesignTimeType.IsCaptureActivity())
            {
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = liveActivity.ProcessId;
                processIdentity.Version = liveActivity.Version;

                ActivityProcessor activityProcessor = new ActivityProcessor();
                var pagecountTuple = activityProcessor.RetrieveDocsAndPageCount(jobSummary, liveActivity.Identity.NodeId, processIdentity);
                if (pagecountTuple != null)
                {
                    updateOutboundLink = true;
                    jobActivity.DocumentCount = pagecountTuple.Item1;
                    jobActivity.PageCount = pagecountTuple.Item2;
                }
            }

            return updateOutboundLink;
        }

        /// <summary>
        /// Reads minimal job info through the commit connection. It throws JobInWrongStatus when no
        /// job is found or its status is one of those listed. Failed, and any status not listed,
        /// passes.
        /// </summary>
        private JobSummary GetJobSummary(JobIdentity jobId)
        {
            JobReader jobReader = new JobReader();
            JobSummary jobSummary = jobReader.GetMinJobInfo(jobId.Id, DatabaseConnectionType.Commit,true);
            if (jobSummary == null || jobSummary.JobStatus == JobStatus.Completing ||
                jobSummary.JobStatus == JobStatus.Failing || jobSummary.JobStatus == JobStatus.ParseRule ||
                jobSummary.JobStatus == JobStatus.Archived || jobSummary.JobStatus == JobStatus.MovedToPast ||
                jobSummary.JobStatus == JobStatus.Completed || jobSummary.JobStatus == JobStatus.MovedToFuture ||
                jobSummary.JobStatus == JobStatus.Terminating || jobSummary.JobStatus == JobStatus.Terminated)
            {
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.JobInWrongStatus, 
                    null);
            }

            // Id is set from the argument, so the returned summary always carries the id it was
            // asked for, whatever the reader filled in.
            jobSummary.Id = jobId.Id;
            return jobSummary;
        }

        /// <summary>
        /// Builds the inputs for a precondition. Variable values are loaded into
        /// variableCollection, and event counts are loaded into jobVariableCollection as system
        /// integer variables. A referenced event that has never fired gets a count of 0, so the
        /// rule always has a value for it.
        /// </summary>
        private void GetEventsVariableCollection(
            string caseId, 
            bool evaluate, 
            LiveActivity activity, 
            VariableIdentityCollection eventVariables, 
            EventIdentityCollection notFiredEvents, 
            VariableCollection variableCollection, 
            JobVariableCollection jobVariableCollection, 
            ProcessIdentity processIdentity)
        {
            JobEventCollection allEvents = null;
            JobReader jobReader = new JobReader();
            // The job is looked up by activity.TaldeRoId, not by caseId. Its JobType selects the
            // event query and decides whether extra parent-scope counts are added below.
            var jobInfo = jobReader.GetMinJobInfo(activity.TaldeRoId, DatabaseConnectionType.Commit,false);
            // When evaluate is true, events are read through JobWriter; otherwise they are read
            // through JobReader. Both queries use the same arguments.
            if (evaluate == true)
            {
                JobWriter jobWriter = new JobWriter();
                allEvents = jobWriter.GetJobEvents(activity.TaldeRoId, caseId, true, jobInfo.JobType);
            }
            else
            {
                allEvents = jobReader.GetJobEvents(activity.TaldeRoId, caseId, true, jobInfo.JobType);
            }

            // Each placeholder holds only the variable Id. GetValuesForVariables fills in the
            // values afterwards.
            foreach (VariableIdentity id in eventVariables)
            {
                Variable variable = new Variable();
                variable.Identity.Id = id.Id;
                variableCollection.Add(variable);
            }

            // With no referenced variables, the value lookup is skipped entirely.
            if (variableCollection.Count > 0)
            {
                VariableReader variableReader = new VariableReader();
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                variableFilter.VariableIdentity.OwnerId = activity.TaldeRoId;
                variableFilter.VariableIdentity.Version = 0;
                variableFilter.ServerId = GlobalSettings.ServerId;
                variableFilter.AssociatedCase = new CaseIdentity();
                variableFilter.AssociatedCase.CaseId = caseId;
                variableFilter.ProcessIdentity = processIdentity;
                variableReader.GetValuesForVariables(variableFilter, variableCollection, false, false, false, true, true, null, null , true);
            }

            foreach (JobEvent jobEvent in allEvents)
            {
                // For example, in an embedded-process job, a SameJob event with EventCount 3
                // produces two variables: one for SameJob scope and one for ParentAndSameJob
                // scope, both with value 3. In any other job type, only the first is added.
                this.AddEventVariable(jobEvent.Scope, jobEvent.EventCount, jobEvent.Event, ref jobVariableCollection);
                if (jobInfo.JobType == JobType.EmbeddedProcess
                    && jobEvent.Scope == (short)EventScope.SameJob)
                {
                    this.AddEventVariable((short)EventScope.ParentAndSameJob, jobEvent.EventCount, jobEvent.Event, ref jobVariableCollection);
                }
            }

            // An event counts as found only when both its name and its scope match a stored event.
            // The same name under another scope still gets its own 0 count.
            foreach (EventIdentity eventIdentity in notFiredEvents)
            {
                bool eventFound = false;
                foreach (JobEvent jobEvent in allEvents)
                {
                    if (eventIdentity.Name == jobEvent.Event && eventIdentity.Scope == jobEvent.Scope)
                    {
                        eventFound = true;
                        break;
                    }
                }

                if (!eventFound)
                {
                    // Names that are null or empty are skipped, so no count variable is formatted
                    // from an empty name.
                    if (!string.IsNullOrEmpty(eventIdentity.Name))
                    {
                        
                        this.AddEventVariable(eventIdentity.Scope, 0, eventIdentity.Name, ref jobVariableCollection);
                        if (jobInfo.JobType == JobType.EmbeddedProcess
                            && eventIdentity.Scope == (short)EventScope.SameJob)
                        {
                            this.AddEventVariable((short)EventScope.ParentAndSameJob, 0, eventIdentity.Name, ref jobVariableCollection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Activities are looked up under the associated case id when the job has one, and
        /// otherwise under the job's own id. jobEvaluation picks ActivityWriter over
        /// ActivityReader; both are asked only for AwaitingEvent activities.
        /// </summary>
        private LiveActivityCollection GetAwaitingEventActivities(JobSummary jobSummary, bool jobEvaluation)
        {
            LiveActivityCollection awaitingEventActivities = null;
            JobIdentity identity = new JobIdentity();
            identity.Id = jobSummary.Id;
            if (!string.IsNullOrEmpty(jobSummary.AssociatedCaseId))
            {
                identity.Id = jobSummary.AssociatedCaseId;
            }

            if (!jobEvaluation)
            {
                ActivityReader activityReader = new ActivityReader();
                awaitingEventActivities = activityReader.GetActivitiesWithStatus(
                                identity, LiveActivityStatus.AwaitingEvent);
            }
            else
            {
                ActivityWriter activityWriter = new ActivityWriter();
                awaitingEventActivities = activityWriter.GetActivitiesWithStatus(
                                identity, LiveActivityStatus.AwaitingEvent);
            }

            return awaitingEventActivities;
        }

        /// <summary>
        /// The variable name comes from both the event name and its scope, so one event name under
        /// two scopes gives two separate variables. The count is stored as a ContinousInteger in
        /// the System category.
        /// </summary>
        private void AddEventVariable(short scope, long eventCount, string eventName, ref JobVariableCollection jobVariableCollection)
        {
            JobVariable var = new JobVariable(RuleFormatter.FormatEventName(eventName, scope));
            var.VariableType = VariableType.ContinousInteger;
            var.Value = eventCount;
            var.VariableCategory = VariableCategory.System;
            jobVariableCollection.Add(var);
        }

        /// <summary>
        /// Splits each rule input into one of three kinds. An event input goes only into events,
        /// with duplicates removed by name and scope. A document-rule input goes into
        /// documentRules, with duplicates removed by id and scope, and is also added to variables.
        /// Any other input goes only into variables, with duplicates removed by Id. The three
        /// collections must be non-null.
        /// </summary>
        private void PopulatePreconditionInputs(Rule rule, VariableIdentityCollection variables, EventIdentityCollection events, DocumentRuleIdentityCollection documentRules)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);
            ArgumentValidator.ValidateForNotNull("events", events);
            ArgumentValidator.ValidateForNotNull("documentRules", documentRules);
            string docRuleId = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E";

            foreach (RuleInput input in rule.RuleInputs)
            {
                string varId = input.Id;
                short eventScope = RuleFormatter.GetEventScope(varId);
                bool eventProcessed = true;
                // GetEventScope decides whether the input is an event. Any scope other than
                // NotEvent sends it down the event path and keeps it out of variables.
                if (eventScope != (short)EventScope.NotEvent)
                {
                    EventIdentity eventIdentity = new EventIdentity();
                    eventIdentity.Name = RuleFormatter.GetEventName(varId);
                    eventIdentity.Scope = eventScope;
                    if (events.Find(tempEvent => tempEvent.Name == eventIdentity.Name && tempEvent.Scope == eventIdentity.Scope) == null)
                    {
                        events.Add(eventIdentity);
                    }
                    eventProcessed = false;
                }
                else if (varId.Contains(docRuleId))
                {
                    // The scope is ParentAndSameJob when "_P" occurs anywhere after the first
                    // character, and SameJob otherwise. For example, an input made of the marker
                    // followed by "_P_ABC_1" has the marker and "_P_" removed, leaving "ABC_1".
                    // The first underscore is at index 3, so the document rule id becomes "ABC"
                    // with ParentAndSameJob scope.
                    eventScope = (short)((varId.IndexOf("_P", StringComparison.Ordinal) > 0) ? EventScope.ParentAndSameJob : EventScope.SameJob);
                    varId = varId.Replace(docRuleId, string.Empty).Replace("_P_", string.Empty).Replace("_C_", string.Empty).Trim();
                    int index = varId.IndexOf("_", StringComparison.Ordinal);
                    // When no underscore is left after stripping, or it is the first character, no
                    // document rule is recorded. The input is still added as a variable below.
                    if (index > 0)
                    {
                        DocumentRuleIdentity dri = new DocumentRuleIdentity();
                        dri.Id = varId.Substring(0, index);
                        dri.Scope = eventScope;
                        if (documentRules.Find(dcocRule => dcocRule.Id == dri.Id && dcocRule.Scope == dri.Scope) == null)
                        {
                            documentRules.Add(dri);
                        }
                    }
                }

                if (eventProcessed)
                {
                    // The variable is registered under the original input id, because the
                    // document-rule branch above may have stripped varId.
                    varId = input.Id;
                    if ((!string.IsNullOrEmpty(varId)) && (variables.Find(tempVariable => tempVariable.Id == varId) == null))
                    {
                        variables.Add(new VariableIdentity { Id = varId });
                    }
                }
            }
        }

        #endregion
    }
}
