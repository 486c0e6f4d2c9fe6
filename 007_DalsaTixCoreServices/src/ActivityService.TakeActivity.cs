#define CODE_ANALYSIS

namespace DalsaTix.Core.Services
{
   using WorkQueue = DalsaTix.Core.Model.Activities.WorkQueue;
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Globalization;
   using System.ServiceModel;
   using System.ServiceModel.Activation;
   using System.ServiceModel.Web;
   using Agility.Common;
   using Agility.Common.Validation;
   using DalsaTix.Common.Configuration;
   using DalsaTix.Common.CustomAttributes;
   using DalsaTix.Common.ErrorHandling;
   using DalsaTix.Common.Utilities;
   using DalsaTix.Core.Activities;
   using DalsaTix.Core.Jobs;
   using DalsaTix.Core.Model;
   using DalsaTix.Core.Model.Enumerations;
   using DalsaTix.Core.Model.Interfaces.Services;
   using DalsaTix.Core.Model.JobEvaluation;
   using DalsaTix.Core.Queries;
   using DalsaTix.Core.Reporting;
   using DalsaTix.Core.Resource;
   using DalsaTix.Core.Server;
   using DalsaTix.Core.WorkQueue;
   using DalsaTix.Core.WorkQueueDefinitions;
   using Model.Activities;
   using Model.BusinessRules;
   using Model.Factories;
   using Model.Jobs;
   using Model.Nodes;
   using Model.Processes;
   using Model.Queries;
   using Model.Resources;
   using Model.Security;
   using Model.Server;
   using Model.Users;
   using Model.WorkAllocation;
   using Model.WorkQueueDefinitions;
   using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;

   /// <summary>
   /// Activity Service class.
   /// </summary>
   public partial class ActivityService : DefaultServiceBehavior, IActivityService
   {
      #region Activity methods

      /// <summary>
      /// Changes activities status from one status to another
      /// </summary>
      /// <param name="activityToReset">Activity identity to change from</param>
      /// <param name="originalStatus">Activity status to change from</param>
      /// <param name="newStatus">Activity status to change to</param>
      /// <returns>True, if any row was modified.</returns>
      private bool ChangeStatusFromTo(JobActivityIdentity activityToReset, LiveActivityStatus originalStatus, LiveActivityStatus newStatus)
      {
         // Stays false when the activity has no sub-nodes, or when every sub-node reports
         // ActivityNotFoundInWorkQueue, so true means at least one sub-node write went through.
         bool operationSucceeded = false;

         ArgumentValidator.ValidateForNotNull("activityToReset", activityToReset);
         ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", activityToReset.JobId);
         ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", activityToReset.EmbeddedProcessCount);
         ArgumentValidator.ValidateNumberForNegative("NodeId", activityToReset.NodeId);

         ActivityReader reader = new ActivityReader();
         LiveActivitySummaryCollection subNodes = reader.GetLiveActivitySubNodes(activityToReset);
         if (subNodes != null && subNodes.Count > 0)
         {
            foreach (LiveActivitySummary subNode in subNodes)
            {
               try
               {
                  // Each sub-node gets its own deadlock retry, so one sub-node that keeps
                  // deadlocking past DatabaseRetryCount throws out of the loop and leaves the
                  // sub-nodes after it unchanged.
                  RetryHandler.ExecuteAction(
                  () =>
                  {
                     ActivityWriter writer = new ActivityWriter();
                     writer.ChangeStatusFromToUsingSubNodeId(activityToReset.JobId, activityToReset.EmbeddedProcessCount, activityToReset.NodeId, subNode.SubNodeId, originalStatus, newStatus);
                  }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                  operationSucceeded = true;
               }
               catch (UserException ex)
               {
                  // A sub-node that is no longer in the work queue is skipped so the rest are
                  // still changed. The same code is tolerated from both exception types; any other
                  // code ends the whole call.
                  if (ex.ErrorCode != ErrorCode.ActivityNotFoundInWorkQueue)
                  {
                     throw;
                  }
               }
               catch (DalsaTix.Common.ErrorHandling.SystemException ex)
               {
                  if (ex.ErrorCode != ErrorCode.ActivityNotFoundInWorkQueue)
                  {
                     throw;
                  }
               }
            }
         }

         return operationSucceeded;
      }

      /// <summary>
      /// Invokes when an automatic activity fails.
      /// </summary>
      /// <param name="sessionId">The session id.</param>
      /// <param name="jobActivityIdentity">The JobActivityIdentity corresponding to the activity.</param>
      /// <param name="errorString">String error.</param>
      private void AutomaticActivityFailed(string sessionId, JobActivityIdentity jobActivityIdentity, string errorString)
      {
         JobIdentity jobIdentity = new JobIdentity();
         jobIdentity.Id = jobActivityIdentity.JobId;
         NodeIdentity nodeIdentity = new NodeIdentity();
         nodeIdentity.Id = jobActivityIdentity.NodeId;
         nodeIdentity.NodeType = jobActivityIdentity.NodeType;
         nodeIdentity.Name = jobActivityIdentity.NodeName;

         // The using block disposes the factory, and with it the channel, after both calls.
         using (CoreServiceChannelFactory<IJobService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
         {
            IJobService service = factory.CreateChannel();
            Model.Processes.ProcessIdentity processIdentity = new Model.Processes.ProcessIdentity { Id = jobActivityIdentity.ProcessId, Name = jobActivityIdentity.ProcessName, Version = jobActivityIdentity.ProcessVersion };
            // The job is suspended before the note is added. If suspending throws, no note is
            // written.
            service.SuspendJobFromAutoActivity(sessionId, jobIdentity, jobActivityIdentity.EmbeddedProcessCount, nodeIdentity, null, processIdentity);

            NoteInfo sharePointIntegrationNote = new NoteInfo();
            // The base text always names the job. Any error detail is appended after a single
            // space, and an empty or null error adds nothing.
            sharePointIntegrationNote.NoteText = Strings.GetString(StringName.ActivityDocOutDeliveryFailed, jobIdentity.Id);

            if (!string.IsNullOrEmpty(errorString))
            {
               sharePointIntegrationNote.NoteText = sharePointIntegrationNote.NoteText + " " + errorString;
            }

            sharePointIntegrationNote.TypeId = "BFA2271830084C368E1DFB83418D464E";

            service.AddJobNote(sessionId, jobIdentity, sharePointIntegrationNote, false);
         }
      }

      /// <summary>
      /// Takes the next activity.
      /// </summary>
      /// <param name="logonUser">Resource who is requesting the activity. Cannot be null.</param>
      /// <param name="filter">Filter to apply to the search.</param>
      /// <returns>Activity that was taken.</returns>
      private NextActivity InternalTakeNextActivity(ResourceIdentity logonUser, TakeNextActivityFilter filter)
      {
         // Builds the work-queue filter from three sources. A caller-supplied UserFilterData is
         // used as is and changed in place. Without it, a filter is built from the take-next
         // filter, and a null filter gets a default one.
         ArgumentValidator.ValidateForNotNull("logonUser", logonUser);

         NextActivity nextActivity = new NextActivity();
         ActivityReader activityReader = new ActivityReader();

         JobActivityFilter activityFilter = null;

         if (filter != null)
         {
            if (filter.UserFilterData != null)
            {
               activityFilter = filter.UserFilterData;
               // A SharePoint assigned-resource filter always reads the combined work queue,
               // whatever the caller set.
               if (activityFilter.AssignedResourceFilter == Model.Enumerations.DynamicResourceFilterType.Sharepoint)
               {
                  activityFilter.UseCombinedWorkQueue = true;
               }
            }
            else
            {
               activityFilter = new JobActivityFilter(filter);
            }

            // A count of zero is replaced with the same cap that the rule-based path uses. Any
            // other caller value is kept.
            if (activityFilter.MaxActivitiesCount == 0)
            {
               activityFilter.MaxActivitiesCount = 11;
            }
         }
         else
         {
            activityFilter = new JobActivityFilter();
            activityFilter.MaxActivitiesCount = 11;
         }

         WorkQueue workQueue = activityReader.GetWorkQueue(logonUser, activityFilter);
         if (workQueue.JobActivitySummaryCollection != null && workQueue.JobActivitySummaryCollection.Count > 0)
         {
            // If the queue is empty, the freshly created NextActivity is returned with
            // FoundActivity left false.
            nextActivity = this.InternalTakePendingActivityReturnNextActivity(logonUser, workQueue.JobActivitySummaryCollection);
         }

         return nextActivity;
      }

      /// <summary>
      /// Takes the next activity independent of the work queue.
      /// </summary>
      /// <param name="logonUser">Resource who is requesting the activity. Cannot be null.</param>
      /// <param name="jobActivities">Job Activities.</param>
      /// <returns>Activity that was taken.</returns>
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
      [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
      [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")]
      private NextActivity InternalTakePendingActivityReturnNextActivity(ResourceIdentity logonUser, JobActivitySummaryCollection jobActivities)
      {
         // Returns the first item in list order that this user manages to take. Any exception on
         // an item moves on to the next one. If none can be taken, FoundActivity stays false.
         NextActivity nextActivity = new NextActivity();

         // Try to find a activity that this user can take.
         foreach (JobActivitySummary activity in jobActivities)
         {
            try
            {
               ActivityWriter currentWriter = new ActivityWriter();
               JobActivityIdentity currentActivityIdentity = new JobActivityIdentity(
                  new JobIdentity { Id = activity.JobId, EmbeddedProcessCount = activity.EmbeddedProcessCount },
                  activity.NodeId,
                  activity.EmbeddedProcessCount,
                  null);

               // DataFormat.None is passed because only the identity fields and AssociatedFile are
               // copied out.
               JobActivity currentActivity = currentWriter.InternalTakePendingActivity(logonUser, currentActivityIdentity, DataFormat.None);
               nextActivity.JobId = currentActivity.JobId;
               nextActivity.NodeId = currentActivity.NodeId;
               nextActivity.FoundActivity = true;

               nextActivity.EmbeddedProcessCount = currentActivity.EmbeddedProcessCount;

               nextActivity.AssociatedFile = currentActivity.AssociatedFile;

               break;
            }
            catch
            {
            }
         }

         return nextActivity;
      }

      /// <summary>
      /// Takes the next activity in a smart way by going through a work allocation rule one by one in order until it finds one.
      /// </summary>
      /// <param name="logonUser">Resource who is requesting the activity. Cannot be null.</param>
      /// <param name="filter">Filter to apply to the search.</param>
      /// <returns>Activity that was taken.</returns>
      private NextActivity InternalTakeNextActivity2(ResourceIdentity logonUser, TakeNextActivityFilter filter)
      {
         // Looks up a rule set keyed by the user's own id first. Only when that yields nothing, or
         // an entry with an empty id, does it fall back to the rule set of the user's working
         // group.
         ArgumentValidator.ValidateForNotNull("logonUser", logonUser);

         NextActivity nextActivity = new NextActivity();

         ResourceReader resourceReader = new ResourceReader();

         WorkAllocationRuleEntity resourceUserWorkAllocationPriorityRuleEntity = resourceReader.GetWorkAllocationRuleForGroup(logonUser.Id);
         if (resourceUserWorkAllocationPriorityRuleEntity == null || string.IsNullOrEmpty(resourceUserWorkAllocationPriorityRuleEntity.Id))
         {
            ResourceIdentity resourceUserWorkingGroup = resourceReader.GetWorkingGroupForResource(logonUser.Id);
            if (!string.IsNullOrWhiteSpace(resourceUserWorkingGroup.Id))
            {
               resourceUserWorkAllocationPriorityRuleEntity = resourceReader.GetWorkAllocationRuleForGroup(resourceUserWorkingGroup.Id);
            }
         }

         // With a rule set present, its result is final even if no rule finds work. The plain
         // queue search further down runs only when no rule set exists at all.
         if (resourceUserWorkAllocationPriorityRuleEntity != null && resourceUserWorkAllocationPriorityRuleEntity.Id != null)
         {
            // ordering all the work allocation rules in proper order
            SortedList workAllocationRulesSortedList = new SortedList();
            foreach (WorkAllocationRuleData workAllocationRuleData in resourceUserWorkAllocationPriorityRuleEntity.RuleData)
            {
               // SortedList orders by key, so rules run from the lowest RulePriority value up. Two
               // rules with the same RulePriority make Add throw ArgumentException, which aborts
               // the whole take.
               workAllocationRulesSortedList.Add(workAllocationRuleData.RulePriority, workAllocationRuleData);
            }

            // Looping through each rule one by one untill we find work
            foreach (WorkAllocationRuleData workAllocationRuleData in workAllocationRulesSortedList.Values)
            {
               // we are going through each sort item at a time, skipping the default priority rule
               if (workAllocationRuleData.Type != WorkAllocationRuleType.DefaultPriority)
               {
                  // start from the filter's combined work queue setting
                  bool useCombinedWorkQueue = filter.UseCombinedWorkQueue;

                  // formulating the query for the rule
                  JobActivityFilter jobFilterActivity = this.InternalFormulateFilterCriteria(workAllocationRuleData, ref useCombinedWorkQueue);

                  // Only the ByQuery branch can give null here, when the stored query has no
                  // work-queue filter. Such a rule is skipped.
                  if (jobFilterActivity != null)
                  {
                     // The ref value overrides whatever the rule's filter carried, including a
                     // filter loaded from a stored query. Only an Old rule turns it off.
                     jobFilterActivity.UseCombinedWorkQueue = useCombinedWorkQueue;
                     nextActivity = this.InternalTakeNextActivityForWorkAllocationRule(logonUser, jobFilterActivity);

                     // got a found activity, so we have finished
                     if (nextActivity != null && nextActivity.FoundActivity)
                     {
                        // Rules after the first successful one are not tried. If no rule succeeds,
                        // nextActivity holds the result of the last rule that produced a filter.
                        break;
                     }
                  }
               }
            }
         }
         else
         {
            // we cannot find a rule for this user
            nextActivity = this.InternalTakeNextActivity(logonUser, filter);
         }

         return nextActivity;
      }

      /// <summary>
      /// Formulate filter criteria for a work allocation rule
      /// </summary>
      /// <param name="workAllocationRuleData">rule entity</param>
      /// <param name="useCombinedWorkQueue">Flag to indicate combined or old style work queue</param>
      /// <returns>Filter item</returns>
      private JobActivityFilter InternalFormulateFilterCriteria(WorkAllocationRuleData workAllocationRuleData, ref bool useCombinedWorkQueue)
      {
         // Each case sets a value and the matching Use flag. The flag is what makes the value
         // count. Rule types without a case, such as DefaultPriority, return this filter with
         // nothing switched on.
         JobActivityFilter jobActivityFilter = new JobActivityFilter();

         switch (workAllocationRuleData.Type)
         {
            case WorkAllocationRuleType.ByActivity:
            jobActivityFilter.ActivityName = workAllocationRuleData.ActivityName;
            jobActivityFilter.UseActivityName = true;
            break;

            case WorkAllocationRuleType.ByActivityRAGStatus:
            // Cast through int, so each ActivityRAG value must have the same numeric value in
            // SlaStatusMode. For example, 2 maps to whatever SlaStatusMode member is 2.
            jobActivityFilter.ActivityRagStatus = (SlaStatusMode)((int)workAllocationRuleData.ActivityRAG);
            jobActivityFilter.UseActivityRagStatus = true;
            break;

            case WorkAllocationRuleType.Old:
            jobActivityFilter.UseCombinedWorkQueue = false;
            // Both the filter and the ref flag are cleared, because the caller overwrites the
            // filter's flag with the ref value afterwards.
            useCombinedWorkQueue = false;
            break;

            case WorkAllocationRuleType.ByJobRAGStatus:
            jobActivityFilter.JobRagStatus = (SlaStatusMode)((int)workAllocationRuleData.JobRAG);
            jobActivityFilter.UseJobRagStatus = true;
            break;

            case WorkAllocationRuleType.ByPriority:
            // The priority value is taken from the activity or the job field to match
            // PriorityType, and PriorityType is also passed on so the query compares against the
            // same side.
            if (workAllocationRuleData.PriorityType == (short)PriorityDueDateType.Activity)
            {
               jobActivityFilter.Priority = workAllocationRuleData.ActivityPriority;
            }
            else
            {
               jobActivityFilter.Priority = workAllocationRuleData.JobPriority;
            }

            jobActivityFilter.PriorityType = (PriorityDueDateType)workAllocationRuleData.PriorityType;
            jobActivityFilter.UsePrioritySetting = UsePrioritySetting.UsingSpecificPriority;
            break;

            case WorkAllocationRuleType.ByProcessId:
            jobActivityFilter.Process = new Model.Processes.ProcessIdentity();
            jobActivityFilter.Process.Id = workAllocationRuleData.ProcessId;
            jobActivityFilter.Process.Name = workAllocationRuleData.ProcessName;
            jobActivityFilter.UseProcessDetails = true;
            break;

            case WorkAllocationRuleType.ByState:
            jobActivityFilter.JobState = workAllocationRuleData.State;
            jobActivityFilter.UseJobState = true;
            break;

            case WorkAllocationRuleType.ByName:
            if (workAllocationRuleData.WorkType != null && !string.IsNullOrEmpty(workAllocationRuleData.WorkType.Id))
            {
               WorkQueueDefinitionReader workQueueDefReader = new WorkQueueDefinitionReader();
               WorkQueueDefinitionIdentity workQueueDefId = new WorkQueueDefinitionIdentity();
               workQueueDefId.Id = workAllocationRuleData.WorkType.Id;
               jobActivityFilter.WorkQueueDefinition = workQueueDefReader.GetWorkQueueDefinition(workQueueDefId);
            }

            jobActivityFilter.FieldFilter = new FieldFilter();
            WorkTypeFilterCollection filterCollection = new WorkTypeFilterCollection();

            // With no filter list, FieldFilter stays set but empty.
            if (workAllocationRuleData.FilterDetails.Filter != null)
            {
               foreach (WorkTypeFilter filter in workAllocationRuleData.FilterDetails.Filter)
               {
                  if (!string.IsNullOrEmpty(filter.Name))
                  {
                     filterCollection.Add(filter);
                  }
               }

               // The cleaned list, with entries that have an empty name dropped, is written back
               // into the caller's rule data, so the rule object is changed by this call.
               workAllocationRuleData.FilterDetails.Filter = filterCollection;
               jobActivityFilter.FieldFilter.Filter = new FieldFilterInfoCollection();

               for (int j = 0; j < workAllocationRuleData.FilterDetails.Filter.Count; j++)
               {
                  WorkTypeFilter filterData = workAllocationRuleData.FilterDetails.Filter[j];
                  FieldFilterInfo newFilter = new FieldFilterInfo();
                  newFilter.Name = filterData.Name;

                  newFilter.Id = filterData.Name;
                  newFilter.IsFieldUsed = true;
                  // The stored operator must convert to a number that matches an OperatorType
                  // member. Invariant culture keeps the conversion the same on every server
                  // locale. A value that doesn't convert throws and ends the whole take.
                  newFilter.OperatorValue = (OperatorType)Convert.ToInt16(filterData.Operator, CultureInfo.InvariantCulture);

                  newFilter.Value = filterData.Value;
                  jobActivityFilter.FieldFilter.Filter.Add(newFilter);
                  jobActivityFilter.FieldFilter.FilterOperator = (LogicalOperatorType)workAllocationRuleData.FilterDetails.FilterOperator;
               }
            }

            break;

            case WorkAllocationRuleType.ByQuery:
            if (!string.IsNullOrEmpty(workAllocationRuleData.WorkQueueQueryIdentity.Id))
            {
               QueryReader queryReader = new QueryReader();
               // The stored query's filter replaces the new one entirely, so nothing set above
               // survives for this rule type.
               jobActivityFilter = queryReader.GetQuery(new QueryIdentity() { Id = workAllocationRuleData.WorkQueueQueryIdentity.Id }, false).Data.WorkQueueFilter;
            }
            else
            {
               // A ByQuery rule with no query id fails the whole take rather than being skipped
               // like the other rules.
               throw ExceptionHandler.CreateUserException(ErrorCode.OperationalBusinessRuleDataError, null);
            }

            break;
         }

         return jobActivityFilter;
      }

      /// <summary>
      /// Takes the next activity smartly based on the work allocation rule passed
      /// </summary>
      /// <param name="logonUser">resource details</param>
      /// <param name="jobActivityFilter">jobfitler data from WAR data</param>
      /// <returns>next activity based on the WAR rule</returns>
      private NextActivity InternalTakeNextActivityForWorkAllocationRule(ResourceIdentity logonUser, JobActivityFilter jobActivityFilter)
      {
         ActivityReader activityReader = new ActivityReader();
         NextActivity activity = new NextActivity();

         // Caller-built filters are overwritten here. Results are always limited to this user and
         // to untouched items, with the same cap as the plain queue path.
         jobActivityFilter.ResourceId = logonUser;
         jobActivityFilter.UseResourceId = true;
         jobActivityFilter.MaxActivitiesCount = 11;
         jobActivityFilter.StatusFilter = ActivityStatusFilters.ShowUntouchedActivitiesOnly;
         jobActivityFilter.MaxActivitiesCount = 11;

         // always do this, if we want to get activities, based on work allocation rules
         if (jobActivityFilter.UseCombinedWorkQueue)
         {
            // Done only for the combined queue. The Old rule type turns that queue off and keeps
            // the default grouping.
            jobActivityFilter.Grouping = ResourceToIncludeType.SeperateDynamicRoles;
         }

         JobActivities jobActivities = activityReader.GetActivities(logonUser, jobActivityFilter);

         if (jobActivities != null && jobActivities.JobActivitySummaryCollection != null && jobActivities.JobActivitySummaryCollection.Count > 0)
         {
            activity = this.InternalTakePendingActivityReturnNextActivity(logonUser, jobActivities.JobActivitySummaryCollection);
         }

         return activity;
      }

      /// <summary>
      /// Internals the take any activity.
      /// </summary>
      /// <param name="sessionData">The session data.</param>
      /// <returns>The job activity.</returns>
      private JobActivity InternalTakeAnyActivity(SessionData sessionData)
      {
         ArgumentValidator.ValidateForNotNull("sessionData", sessionData);
         ArgumentValidator.ValidateForNotNull("resourceIdentity", sessionData.ResourceIdentity);
         JobActivity jobActivity = null;

         // get the server data.
         ServerReader serverReader = new ServerReader();
         // The return value is not used. Only the call itself happens here.
         serverReader.GetServerDataUsedByServicesAndController();

         // get all the relevant activities into a list
         JobActivityFilter jobActivityFilter = new JobActivityFilter();
         jobActivityFilter.UseCombinedWorkQueue = true;
         jobActivityFilter.UsePrioritySetting = UsePrioritySetting.NotUsingPriority;
         jobActivityFilter.SimulationId = string.Empty;
         jobActivityFilter.GetAdditionalData = false;
         // No cap, so the whole runtime queue for the user is read and tried in order.
         jobActivityFilter.MaxActivitiesCount = Int32.MaxValue;
         jobActivityFilter.UseResourceId = true;
         jobActivityFilter.ResourceId = sessionData.ResourceIdentity;
         jobActivityFilter.StartDateTime = null;
         jobActivityFilter.EndDateTime = null;
         List<JobActivitySummary> activityList = new WorkQueueReader().GetRuntimeWorkQueue(sessionData.ResourceIdentity, jobActivityFilter);

         // was any activites returned?
         if (activityList.Count == 0)
         {
            // An empty queue is reported as an error. A non-empty queue where nothing can be taken
            // returns null instead.
            throw ExceptionHandler.CreateUserException(ErrorCode.NoAnyActivityIsAvailable, null);
         }

         // if we get here there are possible activities to release
         JobActivityIdentity activityIdentity = new JobActivityIdentity();

         // loop the list of activities, until we find an activity to return
         foreach (JobActivitySummary jobSummary in activityList)
         {
            // One identity object is reused and overwritten for each item. This works because the
            // retry lambda runs synchronously before the next iteration.
            activityIdentity.JobId = jobSummary.JobId;
            activityIdentity.NodeId = jobSummary.NodeId;
            activityIdentity.ProcessId = jobSummary.ProcessId;
            activityIdentity.EmbeddedProcessCount = jobSummary.EmbeddedProcessCount;

            // try and take the activity.
            try
            {
               RetryHandler.ExecuteAction(() =>
               {
                  ActivityWriter writer = new ActivityWriter();
                  jobActivity = writer.TakeAnyActivity(activityIdentity, sessionData.ResourceIdentity);
               }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);

               // quit the loop if a activity has been found.
               if (jobActivity != null)
               {
                  break;
               }
            }
            catch (UserException ex)
            {
               // These codes mean this user may not take this particular item, so the next item is
               // tried. Any other user error stops the search. Other exception types are not
               // caught at all.
               if (ex.ErrorCode != ErrorCode.SkillMatrixNotPermittedUseForResource &&
                   ex.ErrorCode != ErrorCode.WorkingGroupOutOfDuty &&
                   ex.ErrorCode != ErrorCode.CannotTakeSuspendedJobActivity &&
                   ex.ErrorCode != ErrorCode.CannotTakeEmbeddedProcessActivity &&
                   ex.ErrorCode != ErrorCode.WorkingGroupHoliday)
               {
                  throw;
               }
            }
         }

         return jobActivity;
      }

      /// <summary>
      /// Take the next activity from a specific job.
      /// </summary>
      /// <param name="sessionId">The session id.</param>
      /// <param name="jobIdentity">The JobIdentity corresponding to the job.</param>
      /// <param name="sessionData">The session data.</param>
      /// <returns>The JobActivity that was taken.</returns>
      private JobActivity InternalTakeActivityFromJob(string sessionId, JobIdentity jobIdentity, SessionData sessionData)
      {
         ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
         ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
         ArgumentValidator.ValidateForNotNull("ResourceIdentity", sessionData.ResourceIdentity);
         ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", sessionData.ResourceIdentity.Id);

         JobActivity takenActivity = null;

         try
         {
            JobActivityIdentityCollection activities = new JobActivityIdentityCollection();

            // get all the relevant activities into a list, that are ready for immediate release
            activities = this.GetActivitiesForJob(sessionId, jobIdentity, sessionData.ResourceIdentity, LiveActivityStatus.Untouched);

            // if none found, get the ones that are in error and at the end of a rule.
            if (activities.Count == 0)
            {
               // Error-status items are tried only when the job has no untouched ones.
               activities = this.GetActivitiesForJob(sessionId, jobIdentity, sessionData.ResourceIdentity, LiveActivityStatus.Error);
            }

            bool success = false;

            // was any activites returned, then proceed to get the top item
            if (activities.Count > 0)
            {
               short lastEmbeddedProcessCount = 0;
               short lastNodeId = 0;

               // get the top item
               foreach (JobActivityIdentity activityIdentity in activities)
               {
                  if (!success)
                  {
                     // These track the item being tried, so after a successful take the returned
                     // EmbeddedProcessCount and NodeId come from the taken item.
                     lastEmbeddedProcessCount = activityIdentity.EmbeddedProcessCount;
                     lastNodeId = activityIdentity.NodeId;

                     // Once success is true, later items are skipped.
                     takenActivity = this.TakeActivityFromJob(sessionData.ResourceIdentity, activityIdentity, out success);
                  }
               }

               // return the EmbeddedProcessCount and NodeId of the taken item.
               if (success)
               {
                  takenActivity.EmbeddedProcessCount = lastEmbeddedProcessCount;
                  takenActivity.NodeId = lastNodeId;
               }
            }

            if (activities.Count == 0 || !success)
            {
               throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFoundInWorkQueue, null);
            }
         }
         catch (Exception ex)
         {
            // Every failure is converted to a fault here, including the
            // ActivityNotFoundInWorkQueue raised just above.
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
         }

         return takenActivity;
      }

      /// <summary>
      /// Takes the activity from Job.
      /// </summary>
      /// <param name="logonUser">Resource who is requesting the activity. Cannot be null.</param>
      /// <param name="jobActivityIdentity">The identifier for the JobActivity. Cannot be null.</param>
      /// <param name="activityTaken">Whether the activity was taken or not.</param>
      /// <returns>Activity that was taken.</returns>
      private JobActivity TakeActivityFromJob(ResourceIdentity logonUser, JobActivityIdentity jobActivityIdentity, out bool activityTaken)
      {
         ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
         ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
         ArgumentValidator.ValidateForNotNull("logonUser", logonUser);
         ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", logonUser.Id);

         JobActivity takenActivity = null;

         try
         {
            RetryHandler.ExecuteAction(
                  () =>
                  {
                     ActivityWriter writer = new ActivityWriter();
                     takenActivity = writer.TakeActivityFromJob(logonUser, jobActivityIdentity);
                  }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
         }
         catch (UserException ex)
         {
            // NoUpdateRowsAffected from the write means the row was no longer free to take. The
            // returned activity is then null.
            if (ex.ErrorCode == ErrorCode.NoUpdateRowsAffected)
            {
               // this means it has been taken by another user, so we ignore this
               activityTaken = false;
               return takenActivity;
            }

            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
         }
         catch (Exception ex)
         {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
         }

         // A successful take reports true, so a caller looping on this flag stops after the
         // first item it takes. The writer returns null when another user moved the activity
         // on first, which is no take.
         activityTaken = takenActivity != null;

         return takenActivity;
      }

      /// <summary>
      /// Internal cancel of an activity (only meant to be used by server)
      /// </summary>
      /// <param name="logonUser">Resource who is requesting the activity. Cannot be null.</param>
      /// <param name="jobActivityIdentity">The identifier for the JobActivity. Cannot be null.</param>
      /// <param name="businessRuleLoggingData">business rule logging data.</param>
      private void InternalCancelActivity(ResourceIdentity logonUser, JobActivityIdentity jobActivityIdentity, BusinessRuleLoggingData businessRuleLoggingData = null)
      {
         ArgumentValidator.ValidateForNotNull("logonUser", logonUser);
         ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

         JobEvaluationResults results = new JobEvaluationResults();

         CancelActivityResult cancelActivityResult = null;
         ResourceIdentityCollection resourceCollection = new ResourceIdentityCollection();

         // A resource collection is passed in and not read afterwards in this method.
         RetryHandler.ExecuteAction(
              () =>
              {
                 ActivityWriter writer = new ActivityWriter();
                 cancelActivityResult = writer.CancelActivity(jobActivityIdentity, logonUser, resourceCollection, businessRuleLoggingData);
              }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);

         // Built before branching because both paths progress the job with it.
         Core.Model.Jobs.Job jobData = cancelActivityResult.ConvertToJobData(jobActivityIdentity, logonUser);

         // See if we need to evaluate the job
         if ((cancelActivityResult.ActivityStatus == LiveActivityStatus.Suspended) && (cancelActivityResult.Status == JobStatus.Suspended))
         {
            using (CoreServiceChannelFactory<IJobService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
               IJobService service = factory.CreateChannel();
               JobEvaluationInput inputData = new JobEvaluationInput(jobData, jobData.ProcessIdentity, jobActivityIdentity, logonUser, false, false, 0, null);

               if (!cancelActivityResult.JobStatusChanged)
               {
                  // The resulting status is passed explicitly only when the cancel itself did not
                  // report a job status change.
                  inputData.NewJobStatus = cancelActivityResult.Status;
               }

               inputData.PreviousJobStatus = cancelActivityResult.JobPreviousStatus;
               // Process id and version from the cancel result are written into the caller's
               // identity object before evaluation, so the caller sees them after this call.
               jobActivityIdentity.ProcessId = cancelActivityResult.ProcessId;
               jobActivityIdentity.ProcessVersion = cancelActivityResult.Version;

               // Evaluated under the system session id rather than the user's session.
               results = service.EvaluateJob(DalsaTix.Core.Model.GlobalSettings.SystemSessionId, inputData, true, false);
            }

            Core.Jobs.JobProgresser progresser = new JobProgresser();
            progresser.ProgressJob(jobData, results);
         }
         else
         {
            // progress the job
            Core.Jobs.JobProgresser progresser = new JobProgresser();
            progresser.ProgressJob(jobData, results);
         }
      }
      #endregion Activity methods
   }
}
