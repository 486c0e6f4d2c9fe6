#define CODE_ANALYSIS

namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.CaseProcesses;
    using Agility.Sdk.Model.CustomException;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Queries;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Users;
    using Agility.Sdk.Model.WorkAllocation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using CoreCaseProcesses = DalsaTix.Core.Model.CaseProcesses;
    using CoreResources = DalsaTix.Core.Model.Resources;
    using DataFormat = DalsaTix.Core.Model.Enumerations.DataFormat;

    /// <summary>
    /// Defines the activity interface operations for the Software Development Kit (SDK).
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ActivityService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IActivityService
    {
        /// <summary>
        /// Retrieves the specific activity information using the specified job activity identifier.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">The specified activity identifier to use to retrieve the activity information.</param>
        /// <param name="simulationId">Simulation activity Id</param>
        /// <returns>The information for the specified activity.</returns>
        public JobActivityInfo GetJobActivityInfo(string sessionId, JobActivityIdentity jobActivityIdentity, string simulationId)
                {
                        // The result starts as an empty object, so the method can only return it
                        // filled in or end with a fault.
                        JobActivityInfo jobActivityInfo = new JobActivityInfo();

                        DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                        try
                        {
                                // A null identity is rejected before any channel is opened, so no
                                // core connection is made for bad input.
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                                        // The third argument is always true here. Every
                                        // GetJobActivityInfo variant in this class passes the same
                                        // value.
                                        DalsaTix.Core.Model.Activities.LiveActivity activityInfo = channel.GetActivityDetails(sessionId, coreJobActivityIdentity, true);

                                        // Copy the results to the SDK model objects.
                                        jobActivityInfo.Priority = activityInfo.Priority;
                                        // The fields below are copied one at a time rather than
                                        // converted in bulk. A field added to the core
                                        // LiveActivity will not reach the client until it is
                                        // mapped here.
                                        jobActivityInfo.NodeName = activityInfo.NodeName;
                                        jobActivityInfo.DueDate = activityInfo.DueDate;
                                        jobActivityInfo.AssociatedFile = activityInfo.AssociatedFile;
                                        // JobId is taken from the caller's identity, not from the
                                        // core result, so the reply echoes whatever job id the
                                        // client sent.
                                        jobActivityInfo.JobId = jobActivityIdentity.JobId;
                                        jobActivityInfo.NodeId = activityInfo.Identity.NodeId;
                                        jobActivityInfo.Process.Id = activityInfo.ProcessId;
                                        jobActivityInfo.Process.Name = activityInfo.ProcessName;
                                        jobActivityInfo.Process.Version = activityInfo.Version;
                                        // PerformingResource is dereferenced without a check, so
                                        // this mapping expects the core result to always carry a
                                        // performing resource.
                                        jobActivityInfo.Resource.Id = activityInfo.PerformingResource.Id;
                                        jobActivityInfo.Resource.Name = activityInfo.PerformingResource.Name;
                                        // The resource type enum is narrowed to short for the SDK
                                        // contract. Its numeric values must match between the core
                                        // and SDK definitions.
                                        jobActivityInfo.Resource.ResourceType =
                                                (short)activityInfo.PerformingResource.ResourceType;
                                        // EmbeddedProcessCount is also echoed from the request
                                        // here. The later variants read it from the core result's
                                        // identity instead.
                                        jobActivityInfo.EmbeddedProcessCount =
                                                jobActivityIdentity.EmbeddedProcessCount;
                                        jobActivityInfo.Description = activityInfo.Description;

                                        // MultipleResources stays at its default unless the
                                        // activity has more than one resource. A null list or a
                                        // single resource both leave it unset.
                                        if (activityInfo.ActivityResources != null && activityInfo.ActivityResources.Count > 1)
                                        {
                                                jobActivityInfo.MultipleResources = true;
                                        }
                                }
                        }
                        catch (Exception exception)
                        {
                                // Every exception, including validation failures, goes through
                                // ProcessExceptionAsFault with true, and the returned fault is
                                // thrown to the WCF client.
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return jobActivityInfo;
                }

        /// <summary>
        /// Locks the first available set of activities from the queue when following the specified list of activities.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="activityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of locked activities to use.</returns>
        public LockedActivityCollection LockActivities(string sessionId, LockActivitiesFilter activityFilter)
                {
                        // Starts empty, so an empty lock result from the core still returns a
                        // non-null collection.
                        LockedActivityCollection lockedActivities = new LockedActivityCollection();

                        DalsaTix.Core.Model.Activities.LockActivitiesFilter coreActivityFilter = null;
                        try
                        {
                                // The filter is required here, unlike the listing methods further
                                // down, which accept a null filter.
                                ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreActivityFilter = activityFilter.ConvertToCoreModel();

                                        // The locked set is decided by the core service. This
                                        // method only converts the filter in and the collection
                                        // out.
                                        DalsaTix.Core.Model.Activities.LockedActivityCollection activityWorkLocked =
                                                channel.LockActivities(sessionId, coreActivityFilter);

                                        // Copy the results to the SDK model objects.
                                        lockedActivities.ConvertFromCoreModel(activityWorkLocked);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return lockedActivities;
                }

        /// <summary>
        /// Retrieves the activity settings information using the specified process activity identifier.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="activityIdentity">The specified activity identifier to use to retrieve the activity settings information.</param>
        /// <returns>The system settings for the specified activity.</returns>
        public ActivitySettings GetCaptureActivitySettings(string sessionId, ProcessActivityIdentity activityIdentity)
        {
            // Returned as a fresh object when the conversion fills it, so the client never gets
            // null on success.
            ActivitySettings activitySettings = new ActivitySettings();
            try
            {
                ArgumentValidator.ValidateForNotNull("activityIdentity", activityIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    var coreActivityIdentity = activityIdentity.ConvertToCoreModel();

                    // The identity passed here is a process activity identity, not a job activity
                    // identity. These settings belong to the process definition, not to a live
                    // job.
                    var coreActivitySettings = channel.GetCaptureActivitySettings(sessionId, coreActivityIdentity);
                    activitySettings.ConvertFromCoreModel(coreActivitySettings);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activitySettings;
        }

        /// <summary>
        /// Unlocks the specified list of activities.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="activitiesToUnlock">The list of activities to use.</param>
        public void UnlockActivities(string sessionId, JobActivityIdentityCollection activitiesToUnlock)
                {
                        // The core collection is created before validation and filled in place by
                        // ConvertCollectionToCoreModel, not returned from it.
                        DalsaTix.Core.Model.Activities.JobActivityIdentityCollection coreCollection = new DalsaTix.Core.Model.Activities.JobActivityIdentityCollection();

                        try
                        {
                                ArgumentValidator.ValidateForNotNull("activitiesToUnlock", activitiesToUnlock);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        activitiesToUnlock.ConvertCollectionToCoreModel(coreCollection);

                                        // An empty SDK collection passes validation and is
                                        // forwarded as an empty core collection.
                                        channel.UnlockActivities(sessionId, coreCollection);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Retrieves a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of activities to use.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public WorkQueue GetWorkQueue(string sessionId, JobActivityFilter jobActivityFilter)
                {
                        // Always returned non-null, even when the core queue is empty.
                        WorkQueue workQueue = new WorkQueue();

                        DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityFilterCoreModel = null;
                        try
                        {
                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // A null filter is replaced by a default filter, so the
                                        // core always receives a converted filter object, never
                                        // null. GetActivities, by contrast, forwards null.
                                        if (jobActivityFilter == null)
                                        {
                                                jobActivityFilter = new JobActivityFilter();
                                        }

                                        // Convert the filter from the SDK model to the Core model
                                        jobActivityFilterCoreModel = jobActivityFilter.ConvertToCoreModel();

                                        // WorkQueue2 in GetWorkQueue2 calls the same core
                                        // GetWorkQueue. Only the SDK filter and result types
                                        // differ.
                                        DalsaTix.Core.Model.Activities.WorkQueue coreWorkQueue =
                                                channel.GetWorkQueue(sessionId, jobActivityFilterCoreModel);

                                        // Copy the results to the SDK model objects.
                                        workQueue.ConvertFromCoreModel(coreWorkQueue);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return workQueue;
                }

        /// <summary>
        /// Takes an activity for the current user.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to take the activity.</param>
        /// <returns>The job activity to take.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        public JobActivity TakeActivity(string sessionId, JobActivityIdentity jobActivityIdentity)
                {
                        // If the core returns no activity, this empty JobActivity is what the
                        // client receives. Callers must treat an empty result as "nothing taken",
                        // not as an error.
                        JobActivity jobActivity = new JobActivity();

                        // Declared outside the try only to keep the pattern used throughout this
                        // class. It is not read after the try block.
                        DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                        try
                        {
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                                        // Determine if we are using SOAP or REST
                                        var format = DataFormat.Soap;
                                        // IsJsonEndpoint is read from the current WCF operation
                                        // context, so this must run on the request thread, inside
                                        // the operation.
                                        if (WcfUtilities.IsJsonEndpoint())
                                        {
                                                format = DataFormat.Json;
                                        }

                                        // The core operation called here is TakePendingActivity,
                                        // not a generic take. The identity must name a pending
                                        // activity.
                                        DalsaTix.Core.Model.Activities.JobActivity coreJobActivity = channel.TakePendingActivity(sessionId, coreJobActivityIdentity, format);

                                        // Copy the results to the SDK model objects.
                                        if (coreJobActivity != null)
                                        {
                                                jobActivity.ConvertFromCoreModel(coreJobActivity);
                                        }
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return jobActivity;
                }

        /// <summary>
        /// Completes an activity for the current user with specified document information and returns the next activity in the work queue to perform.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to complete the activity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The information for the completed activity with documents to apply to the activity.</param>
        public void CompleteActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput)
                {
                        // Both core objects start as null. If a conversion throws, the fault is
                        // raised before the core is called.
                        DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                        DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput coreJobActivityWithDocumentsOutput = null;
                        try
                        {
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                                // Unlike CompleteActivity, the output object is mandatory here as
                                // well as the identity.
                                ArgumentValidator.ValidateForNotNull("jobActivityWithDocumentsOutput", jobActivityWithDocumentsOutput);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                                        // The output is converted here. The guarded block below
                                        // converts it again with the same input, and the second
                                        // result is the one sent.
                                        coreJobActivityWithDocumentsOutput = jobActivityWithDocumentsOutput.ConvertToCoreModel();

                                        if (jobActivityWithDocumentsOutput != null)
                                        {
                                                // Convert the activity from the SDK model to the Core model
                                                coreJobActivityWithDocumentsOutput = jobActivityWithDocumentsOutput.ConvertToCoreModel();
                                        }

                                        // Determine if we are using SOAP or REST
                                        var format = DataFormat.Soap;
                                        if (WcfUtilities.IsJsonEndpoint())
                                        {
                                                format = DataFormat.Json;
                                        }

                                        // The core call receives the format so that documents and
                                        // output data are read according to the caller's endpoint
                                        // type.
                                        channel.CompleteActivityWithDocuments(sessionId, coreJobActivityIdentity, coreJobActivityWithDocumentsOutput, format);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Completes an activity for the current user with specified data and returns the next activity in the work queue to perform.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to complete the activity.</param>
        /// <param name="jobActivityOutput">The information for the completed activity to apply to the activity.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        public void CompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
                {
                        // The core output stays null unless the caller supplied one, so a
                        // completion with no output data reaches the core as null.
                        DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                        DalsaTix.Core.Model.Activities.JobActivityOutput coreActivityOutput = null;
                        try
                        {
                                // Validate the input parameters.
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                                // NodeId must be zero or positive. EmbeddedProcessCount and JobId
                                // are not checked in this method, unlike
                                // CompleteActivityAndProgress.
                                ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                                        // A null jobActivityOutput is allowed and is forwarded as
                                        // null, not as an empty core object. Compare SaveActivity,
                                        // which sends an empty object.
                                        if (jobActivityOutput != null)
                                        {
                                                // Convert the activity from the SDK model to the Core model
                                                coreActivityOutput = jobActivityOutput.ConvertToCoreModel();
                                        }

                                        // Determine if we are using SOAP or REST
                                        var format = DataFormat.Soap;
                                        if (WcfUtilities.IsJsonEndpoint())
                                        {
                                                format = DataFormat.Json;
                                        }

                                        // The SDK signature returns nothing. Whatever the summary
                                        // says about a next activity, no value is passed back from
                                        // this call.
                                        channel.CompleteActivity(sessionId, coreJobActivityIdentity, coreActivityOutput, format);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Cancels an activity for the current user.
        /// <para>To cancel a manual activity, execute the 'VoidActivity' method.</para>
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">The job activity identifier of the activity to be canceled.</param>
        public void CancelActivity(string sessionId, JobActivityIdentity jobActivityIdentity)
                {
                        DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                        try
                        {
                                // Validate the input parameters.
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                                        // The core call is made with the converted identity only.
                                        // Any state check on the activity happens in the core
                                        // service.
                                        channel.CancelActivity(sessionId, coreJobActivityIdentity);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Handles the failure of an automatic activity.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="automaticActivityErrorInfo">Identifies the job activity and contains the error messages</param>
        /// <param name="activityType">The specific activity type.</param>
        public void HandleAutomaticActivityFailure(string sessionId, AutomaticActivityErrorInfo automaticActivityErrorInfo, short activityType)
        {
            // Validation is inside the try, so a null argument also reaches the client as a
            // processed fault.
            try
            {
                ArgumentValidator.ValidateForNotNull("automaticActivityErrorInfo", automaticActivityErrorInfo);

                // Declared inside the try, unlike the older methods. It has no use outside the
                // channel block.
                DalsaTix.Core.Model.CustomException.AutomaticActivityErrorInfo coreAutomaticActivityErrorInfo = null;
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    coreAutomaticActivityErrorInfo = automaticActivityErrorInfo.ConvertToCoreModel();

                    // The short is cast straight to the core ActivityType enum without a range
                    // check. An undefined value is passed through as that number.
                    channel.HandleAutomaticActivityFailure(sessionId, coreAutomaticActivityErrorInfo, (DalsaTix.Core.Model.Enumerations.ActivityType) activityType);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Resets the specified activities that have timed out based the specified activity filter and timeout interval.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="activityFilter">The defined filter to use to retrieve the list of activities.</param>
        /// <param name="activityTimeoutIntervalInMinutes">The timeout value (in minutes).</param>
        public void ResetTimedOutActivities(string sessionId, LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes)
        {
            // activityTimeoutIntervalInMinutes is passed unvalidated. Zero or negative values go
            // to the core as given.
            try
            {
                ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
                // The same LockActivitiesFilter type used by LockActivities selects which
                // activities are considered for reset.
                DalsaTix.Core.Model.Activities.LockActivitiesFilter coreActivityFilter = null;
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the outcome from the SDK model to the Core model
                    coreActivityFilter = activityFilter.ConvertToCoreModel();

                    channel.ResetTimedOutActivities(sessionId, coreActivityFilter, activityTimeoutIntervalInMinutes);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Updates the due date for the specified live activity.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specifies the activity for which you wish to change the due date.</param>
        /// <param name="dueDate">Specifies the updated due date for the activity.</param>
        /// <param name="resetException">indicates if to reset due date expired exception.</param>
        public void UpdateActivityDueDate(string sessionId, JobActivityIdentity jobActivityIdentity, DateTime dueDate, bool resetException)
        {
            // JobId must be non-empty. NodeId and EmbeddedProcessCount are not checked here,
            // unlike UpdateActivityPriority.
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;

                    // Convert the identity from the SDK model to the Core model
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    // The core method name says LiveActivity: only a live activity's due date is
                    // changed. resetException is forwarded as given.
                    channel.UpdateLiveActivityDueDate(sessionId, coreJobActivityIdentity, dueDate, resetException);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Updates the priority for the specified live activity.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specifies the activity for which you wish to change the priority.</param>
        /// <param name="activityPriority">Specifies the updated priority for the activity. Valid value range from 1 (highest) to 10 (lowest).</param>
        public void UpdateActivityPriority(string sessionId, JobActivityIdentity jobActivityIdentity, short activityPriority)
        {
            // This method checks more than any other identity check in the class: JobId non-empty,
            // NodeId and EmbeddedProcessCount not negative, then the priority value.
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
                ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);
                ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
                // The range applied to priority comes from ValidatePriority, not from this method.
                // The parameter documentation states 1 to 10.
                ArgumentValidator.ValidatePriority("Priority", activityPriority);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;

                    // Convert the identity from the SDK model to the Core model
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    channel.UpdateActivityPriority(sessionId, coreJobActivityIdentity, activityPriority);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Re-assigns an activity from one resource to another.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="originalResource">The resource from which current activity is re-assigned. Set to null for pending activities.</param>
        /// <param name="newResource">The resource to which activity is assigned.</param>
        /// <param name="jobActivityIdentity">The activity to be re-assigned.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ReassignActivity(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentity jobActivityIdentity)
                {
                        // The three core objects are converted in the order original, new,
                        // identity. A conversion failure in any one of them stops the call before
                        // the core is reached.
                        DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                        DalsaTix.Core.Model.Resources.ResourceIdentity coreNewResource = null;
                        DalsaTix.Core.Model.Resources.ResourceIdentity coreOriginalResource = null;
                        try
                        {
                                // Despite the parameter note about pending activities,
                                // originalResource must be non-null here, or validation throws.
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                                ArgumentValidator.ValidateForNotNull("newResource", newResource);
                                ArgumentValidator.ValidateForNotNull("originalResource", originalResource);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreOriginalResource = originalResource.ConvertToCoreModel();
                                        coreNewResource = newResource.ConvertToCoreModel();
                                        coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                                        // Invoke the method call on the CORE product.
                                        channel.ReAssignActivity(sessionId, coreOriginalResource, coreNewResource, coreJobActivityIdentity);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Assigns an activity to a resource.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="resource">The resource to which activity is assigned.</param>
        /// <param name="jobActivityIdentity">The activity to be assigned.</param>
        public void AllocateActivity(string sessionId, ResourceIdentity resource, JobActivityIdentity jobActivityIdentity)
                {
                        // Core objects are declared before the try only to follow the class
                        // pattern. They are not used afterwards.
                        DalsaTix.Core.Model.Activities.JobActivityIdentity jobActivityIdentityCoreModel = null;
                        DalsaTix.Core.Model.Resources.ResourceIdentity resourceCoreModel = null;
                        try
                        {
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                                // Both JobId and resource Id must be non-empty strings, not just
                                // non-null objects.
                                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
                                ArgumentValidator.ValidateForNotNull("resource", resource);
                                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);
                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        resourceCoreModel = resource.ConvertToCoreModel();
                                        jobActivityIdentityCoreModel = jobActivityIdentity.ConvertToCoreModel();

                                        // Argument order differs from the SDK signature: the core
                                        // call takes the resource before the identity.
                                        channel.AllocateActivity(sessionId, resourceCoreModel, jobActivityIdentityCoreModel);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Assigns multiple activities to a resource.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="resource">The resource to which activities are assigned.</param>
        /// <param name="activities">The collection of activities to be assigned.</param>
        public void AllocateActivities(string sessionId, ResourceIdentity resource, JobActivityIdentityCollection activities)
                {
                        // Items inside the collection are not validated one by one. A null element
                        // would fail in ConvertToCoreModel and be reported as a fault.
                        DalsaTix.Core.Model.Resources.ResourceIdentity resourceCoreModel = null;
                        try
                        {
                                ArgumentValidator.ValidateForNotNull("activities", activities);
                                ArgumentValidator.ValidateForNotNull("resource", resource);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identities from the SDK model to the Core model
                                        resourceCoreModel = resource.ConvertToCoreModel();
                                        var jobActivityIdentityCoreCollection = new DalsaTix.Core.Model.Activities.JobActivityIdentityCollection();
                                        // Conversion keeps the caller's order, so the core
                                        // receives the activities in the same sequence they were
                                        // sent.
                                        foreach (JobActivityIdentity jobActivityIdentity in activities)
                                        {
                                                DalsaTix.Core.Model.Activities.JobActivityIdentity jobActivityIdentityCoreModel =
                                                        jobActivityIdentity.ConvertToCoreModel();

                                                jobActivityIdentityCoreCollection.Add(jobActivityIdentityCoreModel);
                                        }

                                        // A single core call allocates the whole collection. This
                                        // method does not split it or retry per item.
                                        channel.AllocateActivities(sessionId, resourceCoreModel, jobActivityIdentityCoreCollection);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Retrieves a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of activities to use.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ActivityList GetActivities(string sessionId, JobActivityFilter2 jobActivityFilter)
                {
                        // Always non-null on success, even when the core returns no activities.
                        ActivityList activityList = new ActivityList();

                        // Remains null when the client sends no filter, and the core receives
                        // null. GetWorkQueue instead substitutes a default filter.
                        DalsaTix.Core.Model.Activities.JobActivityFilter coreJobActivityFilter = null;
                        try
                        {
                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the filter from the SDK model to the Core model
                                        if (jobActivityFilter != null)
                                        {
                                                coreJobActivityFilter = jobActivityFilter.ConvertToCoreModel();
                                        }

                                        // The core returns JobActivities, and
                                        // ActivityList.ConvertFromCoreModel maps them to the SDK
                                        // shape.
                                        DalsaTix.Core.Model.Activities.JobActivities coreActivityList =
                                                channel.GetActivities(sessionId, coreJobActivityFilter);

                                        // Copy the results to the SDK model objects.
                                        activityList.ConvertFromCoreModel(coreActivityList);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return activityList;
                }

        /// <summary>
        /// Retrieves a list of emails associated with users who have a usable resource for the activity specified.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">The job activity specified to use to retrieve emails.</param>
        /// <param name="sendTo">Value indicating whether to send the email to the primary recipient and/or copy users.</param>
        /// <returns>The semicolon separated list of email addresses.</returns>
        public string GetLiveUsableResourceEmailAddresses(string sessionId, JobActivityIdentity jobActivityIdentity, short sendTo)
                {
                        // Starts as an empty string. If the core returns null, null is what the
                        // client receives, because the assignment below overwrites it.
                        string result = string.Empty;

                        DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                        try
                        {
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                                        // sendTo is forwarded as a raw short with no range check.
                                        // Its meaning is defined by the core service.
                                        result = channel.GetLiveUsableResourceEmailAddresses(sessionId, coreJobActivityIdentity, sendTo);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return result;
                }

        /// <summary>
        /// Re-assigns activities from one resource to another.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="originalResource">The resource from which activities are re-assigned. Set to null for pending activities.</param>
        /// <param name="newResource">The resource to which activity is assigned.</param>
        /// <param name="jobActivityIdentities">The collection of activities to be re-assigned.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ReassignActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentityCollection jobActivityIdentities)
                {
                        // As in ReassignActivity, originalResource must be non-null even though
                        // its documentation mentions null for pending activities.
                        DalsaTix.Core.Model.Resources.ResourceIdentity coreNewResource = null;
                        DalsaTix.Core.Model.Resources.ResourceIdentity coreOriginalResource = null;
                        try
                        {
                                ArgumentValidator.ValidateForNotNull("jobActivityIdentities", jobActivityIdentities);
                                ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
                                ArgumentValidator.ValidateForNotNull("newResource", newResource);
                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the identity from the SDK model to the Core model
                                        coreOriginalResource = originalResource.ConvertToCoreModel();
                                        coreNewResource = newResource.ConvertToCoreModel();
                                        // A new core collection is built item by item rather than
                                        // with ConvertCollectionToCoreModel. The effect is the
                                        // same ordered copy.
                                        var coreCollection = new DalsaTix.Core.Model.Activities.JobActivityIdentityCollection();
                                        foreach (JobActivityIdentity jobActivityIdentity in jobActivityIdentities)
                                        {
                                                DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity =
                                                        jobActivityIdentity.ConvertToCoreModel();

                                                coreCollection.Add(coreJobActivityIdentity);
                                        }

                                        // One core call reassigns the whole set.
                                        channel.ReAssignActivities(sessionId, coreOriginalResource, coreNewResource, coreCollection);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }
                }

        /// <summary>
        /// Updates the usable resources for the specified live activity.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">The activity for which usable resources to be changed.</param>
        /// <param name="resourceIdentityCollection">Collection of resource identities.</param>
        public void UpdateActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            // This operation goes to the core job service, not the activity service, because
            // ReplaceLiveActivityResources lives there.
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);

                using (CoreServiceChannelFactory<IJobService> jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService channel = jobService.CreateChannel();

                    DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;

                    // Convert the identity from the SDK model to the Core model
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    // An empty input collection is forwarded as an empty core collection. Judging
                    // by the core method name, this replaces the usable resources with none.
                    DalsaTix.Core.Model.Resources.ResourceIdentityCollection coreCollection = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();

                    foreach (ResourceIdentity resourceIdentity in resourceIdentityCollection)
                    {
                        DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                        coreCollection.Add(coreResourceIdentity);
                    }

                    // Replace, not add: the given collection becomes the activity's resource list.
                    // AddActivityResources and DeleteActivityResources change it incrementally.
                    channel.ReplaceLiveActivityResources(sessionId, coreJobActivityIdentity, coreCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Retrieves a list of activities that are taken for the current user.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <returns>The job activity information for the specified activities.</returns>
        public JobActivityInfoCollection GetAllTakenActivities(string sessionId)
        {
            // The user is taken from the session. No resource argument exists, so this lists the
            // caller's own taken activities.
            var takenActivities = new JobActivityInfoCollection();

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory ())
                {
                    IActivityService channel = activityService.CreateChannel ();

                    // Retrieve the results.
                    DalsaTix.Core.Model.Activities.JobActivitySummaryCollection coreTakenActivitiesForResource =
                        channel.RetrieveAllTakenActivities (sessionId);

                    // Copy the results to the SDK model objects.
                    takenActivities.ConvertFromCoreModel(coreTakenActivitiesForResource);
                }

                // The return sits inside the try, so a failure in the conversion is also turned
                // into a fault.
                return takenActivities;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Determines the number of activities for the specified criteria.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityCountFilter">The defined filter to use to retrieve the list of activities.</param>
        /// <returns>The number of activities matching the specified criteria.</returns>
        public int GetNumberOfActivities(string sessionId, JobActivityCountFilter jobActivityCountFilter)
        {
            // Zero is returned only if the core says zero. Any failure ends in a fault instead.
            int numberOfActivities = 0;

            // A null filter is allowed and is forwarded as null to the core count call.
            DalsaTix.Core.Model.Activities.JobActivityCountFilter jobActivityCountFilterCoreModel = null;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    if (jobActivityCountFilter != null)
                    {
                        jobActivityCountFilterCoreModel = jobActivityCountFilter.ConvertToCoreModel();
                    }

                    // The core method counts using criteria, and the number it returns is passed
                    // through unchanged.
                    numberOfActivities = channel.GetNumberOfActivitiesUsingCriteria(sessionId, jobActivityCountFilterCoreModel);
                }

                // Return the results.
                return numberOfActivities;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the expected duration for the specified activities.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentityCollection">The activity(s) to use to calculate expected duration.</param>
        /// <returns>The expected duration (days and hours) to complete the specified activities.</returns>
        public Agility.Sdk.Model.TimePeriod GetExpectedDurationForActivities(string sessionId, JobActivityIdentityCollection jobActivityIdentityCollection)
        {
            // Keeps the core result only for the conversion below.
            DalsaTix.Core.Model.TimePeriod coreTimePeriod = null;
            Agility.Sdk.Model.TimePeriod sdkTimePeriod = new Agility.Sdk.Model.TimePeriod();

            try
            {
                // An empty collection passes validation, and the expected duration for it is
                // whatever the core returns.
                ArgumentValidator.ValidateForNotNull("jobActivityIdentityCollection", jobActivityIdentityCollection);

                DalsaTix.Core.Model.Activities.JobActivityIdentityCollection coreModelCollection =
                    new DalsaTix.Core.Model.Activities.JobActivityIdentityCollection();

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    jobActivityIdentityCollection.ConvertCollectionToCoreModel(coreModelCollection);

                    // Retrieve the results.
                    coreTimePeriod = channel.GetExpectedDurationForActivities(sessionId, coreModelCollection);

                    // Copy the results to the SDK model objects.
                    sdkTimePeriod.ConvertFromCoreModel(coreTimePeriod);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return sdkTimePeriod;
        }

        /// <summary>
        /// Retrieves a summary of a general list of activities to view based on the specified activity overview filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="resource">Resource identifier for which to find work queue overview.</param>
        /// <param name="activityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The summary of a general list of activities use.</returns>
        public WorkQueueOverview GetWorkQueueOverview(string sessionId, ResourceIdentity resource, WorkQueueOverviewFilter activityFilter)
        {
            // The summary is fetched from the core server service, not the activity service.
            WorkQueueOverview workQueueOverview = new WorkQueueOverview();
            try
            {
                // Both the resource and the filter are required for the overview.
                ArgumentValidator.ValidateForNotNull("resource", resource);
                ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
                using (CoreServiceChannelFactory<IServerService> serverService = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = serverService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    CoreResources.ResourceIdentity coreResource = resource.ConvertToCoreModel();
                    var coreFilter = activityFilter.ConvertToCoreModel();
                    // The overview is scoped to one resource and one filter per call.
                    DalsaTix.Core.Model.Activities.WorkQueueOverview coreResults = channel.GetWorkQueueOverview(sessionId, coreResource, coreFilter);

                    // Copy the results to the SDK model objects.
                    workQueueOverview.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueOverview;
        }

        /// <summary>
        /// Gets the list of live activities that are in the specified live activity status.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobIdentity">The job that specifies which activities to consider.</param>
        /// <param name="liveActivityStatus">The specified live activity status.</param>
        /// <returns>The list of live activities that are in the specified live activity status.</returns>
        /// <exception cref="ClientException">Thrown for all client related faults.</exception>
        /// <exception cref="ServerException">Thrown for all server related faults.</exception>
        public JobActivityInfoCollection GetActivitiesInJobWithStatus(string sessionId, JobIdentity jobIdentity, short liveActivityStatus)
        {
            // Returned empty when the core returns null. The null check below covers that case.
            var jobActivityInfoCollection = new JobActivityInfoCollection();

            try
            {
                // Only the job identity is required. liveActivityStatus is passed as a raw short.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the internal Core model
                    DalsaTix.Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Activities.LiveActivityCollection coreLiveActivityCollection =
                        channel.GetActivitiesInJobWithStatus(sessionId, coreJobIdentity, liveActivityStatus);

                    // The core may return null, which is handled as no matching activities.
                    if (coreLiveActivityCollection != null)
                    {
                        foreach (DalsaTix.Core.Model.Activities.LiveActivity activityInfo in coreLiveActivityCollection)
                        {
                            var jobActivityInfo = new JobActivityInfo();

                            // Copy the results to the SDK model objects.
                            jobActivityInfo.Priority = activityInfo.Priority;
                            jobActivityInfo.DueDate = activityInfo.DueDate;
                            jobActivityInfo.AssociatedFile = activityInfo.AssociatedFile;
                            // JobId is echoed from the request, since every activity returned
                            // belongs to that job.
                            jobActivityInfo.JobId = jobIdentity.Id;
                            jobActivityInfo.NodeId = activityInfo.Identity.NodeId;
                            jobActivityInfo.NodeName = activityInfo.NodeName;
                            jobActivityInfo.Process.Id = activityInfo.ProcessId;
                            jobActivityInfo.Process.Name = activityInfo.ProcessName;
                            jobActivityInfo.Process.Version = activityInfo.Version;
                            jobActivityInfo.Resource.Id = activityInfo.PerformingResource.Id;
                            jobActivityInfo.Resource.Name = activityInfo.PerformingResource.Name;
                            jobActivityInfo.Resource.ResourceType =
                                (short)activityInfo.PerformingResource.ResourceType;
                            // Here EmbeddedProcessCount comes from each activity's own identity,
                            // because a job can hold activities at different embedding depths.
                            jobActivityInfo.EmbeddedProcessCount =
                                activityInfo.Identity.EmbeddedProcessCount;
                            // Description is taken from HelpText here, while the single-activity
                            // lookups use the Description field.
                            jobActivityInfo.Description = activityInfo.HelpText;

                            // As in GetJobActivityInfo, a null resource list leaves the flag unset.
                            if (activityInfo.ActivityResources != null && activityInfo.ActivityResources.Count > 1)
                            {
                                jobActivityInfo.MultipleResources = true;
                            }

                            jobActivityInfoCollection.Add(jobActivityInfo);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobActivityInfoCollection;
        }

        /// <summary>
        /// Persists any changes to the specified taken activity being performed.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier with the job, task, and resource identifiers for the specific activity.</param>
        /// <param name="jobActivityOutput">The information for the external activity.</param>
        public void SaveActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            // The output starts as an empty core object, so a save with no output sends an empty
            // object rather than null. CompleteActivity sends null in that case.
            DalsaTix.Core.Model.Activities.JobActivityOutput coreActivityOutput = new DalsaTix.Core.Model.Activities.JobActivityOutput();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                    if (jobActivityOutput != null)
                    {
                        // Convert the activity from the SDK model to the Core model
                        coreActivityOutput = jobActivityOutput.ConvertToCoreModel();
                    }

                    // Determine if we are using SOAP or REST
                    var format = DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    // Saves the taken activity's data without completing it. The format tells the
                    // core how the payload was encoded.
                    channel.SaveActivity(sessionId, coreJobActivityIdentity, coreActivityOutput, format);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the completed activities that the resource has acted on.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="resourceIdentity">The resource identity that specifies the resource to retrieve the activities.</param>
        /// <param name="activitiesFilter">The filter to use to retrieve the activities.</param>
        /// <returns>The list of completed activities that the resource has acted on.</returns>
        public JobHistoryCollection GetCompletedActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity, CompletedActivitiesFilter activitiesFilter)
        {
            // Always non-null on success.
            JobHistoryCollection jobHistoryCollection = new JobHistoryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // Resource Id must be non-empty, and the filter is mandatory.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("activitiesFilter", activitiesFilter);
                // The history query is served by the core user service, not the activity service.
                using (CoreServiceChannelFactory<IUserService> userService = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    IUserService channel = userService.CreateChannel();

                    // Convert the identity and filter from the SDK model to the Core model
                    CoreResources.ResourceIdentity coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    var coreCompletedActivitiesFilter = activitiesFilter.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.JobHistoryCollection coreHistoryCollection = channel.GetActivitiesCompletedByResource(sessionId, coreResourceIdentity, coreCompletedActivitiesFilter);

                    // Copy the results to the SDK model objects.
                    jobHistoryCollection.ConvertFromCoreModel(coreHistoryCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobHistoryCollection;
        }

        /// <summary>
        /// Reassign all activities from the original resource to the new resource.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="originalResource">The Resource Identity that specifies the resource from which live activity to reassign.</param>
        /// <param name="newResource">The Resource Identity that specifies the resource to which live activity to reassign.</param>
        public void ReassignAllActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
                ArgumentValidator.ValidateForNotNull("newResource", newResource);

                // The bulk move is done by the core resource service. No activity list is sent:
                // every live activity of the original resource is moved.
                using (CoreServiceChannelFactory<IResourceService> resourceService = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    IResourceService channel = resourceService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    CoreResources.ResourceIdentity coreOriginalResource = originalResource.ConvertToCoreModel();
                    CoreResources.ResourceIdentity coreNewResource = newResource.ConvertToCoreModel();

                    channel.ReassignLiveActivitiesForResourceToResource(sessionId, coreOriginalResource, coreNewResource);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the assigned activity count for the resource.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="resourceIdentity">The resource identity that specifies the resource to retrieve the assigned activity count.</param>
        /// <param name="activityCountFilter">The filter to use to retrieve the count.</param>
        /// <returns>The assigned activity count for the resource.</returns>
        public int GetAssignedActivityCountForResource(string sessionId, ResourceIdentity resourceIdentity, ActivityCountFilter activityCountFilter)
        {
            // Stays zero unless the core answers.
            int activityCount = 0;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateForNotNull("activityCountFilter", activityCountFilter);
                using (CoreServiceChannelFactory<IResourceService> resourceService = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    IResourceService channel = resourceService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    CoreResources.ResourceIdentity coreResourceIdentity =
                        resourceIdentity.ConvertToCoreModel();

                    // The activity name filter is applied only when the name is non-empty. An
                    // empty or null name means no filter by name, and an empty string is sent.
                    bool filterByActivityName = false;
                    var activityName = string.Empty;
                    if (!string.IsNullOrEmpty(activityCountFilter.ActivityName))
                    {
                        filterByActivityName = true;
                        activityName = activityCountFilter.ActivityName;
                    }

                    // When no process filter is given, a default core ProcessIdentity is still
                    // sent, together with a false flag, so the core always gets a non-null object.
                    bool filterByProcessIdentity = false;
                    var processIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                    if (activityCountFilter.ProcessIdentity != null)
                    {
                        // The flag depends on Id being non-empty, but the identity is converted
                        // regardless. A process with an empty Id is sent but is not applied as a
                        // filter.
                        filterByProcessIdentity = !string.IsNullOrEmpty(activityCountFilter.ProcessIdentity.Id);
                        processIdentity = activityCountFilter.ProcessIdentity.ConvertToCoreModel();
                    }

                    // The core result is cast to int. A value above int.MaxValue would not fit, so
                    // counts are expected to stay in range.
                    activityCount = (int)channel.GetNumberOfActivitiesAssignedToResource(sessionId, coreResourceIdentity, filterByActivityName, activityName, filterByProcessIdentity, processIdentity, activityCountFilter.ResourcesToIncludeType);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activityCount;
        }

        /// <summary>
        /// Reset all taken activities for the Resource.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="resource">The Resource Identity that specifies the resource for which to reset the taken activities.</param>
        public void ResetTakenActivitiesForResource(string sessionId, ResourceIdentity resource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("resource", resource);
                // The resource Id must be non-empty as well as the object being present.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    //// Convert the identity from the SDK model to the Core model
                    CoreResources.ResourceIdentity coreResource = resource.ConvertToCoreModel();

                    // Resets every taken activity of that resource. For a chosen subset use
                    // ResetTakenActivities.
                    channel.ResetTakenActivitiesForResource(sessionId, coreResource);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Completes a pending/queued activity for the current user and returns the specified data.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to complete the activity.</param>
        /// <param name="jobActivityOutput">The information for the pending/queued activity completed to apply to it.</param>
        public void CompletePendingActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            // Only the identity is required. A null output is forwarded as null.
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    var coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Activities.JobActivityOutput coreActivityOutput = null;
                    if (jobActivityOutput != null)
                    {
                        // Convert the activity from the SDK model to the Core model
                        coreActivityOutput = jobActivityOutput.ConvertToCoreModel();
                    }

                    // Determine if we are using SOAP or REST
                    var format = DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    // The core name PendingActivityComplete marks this as completing an activity
                    // that was not taken first.
                    channel.PendingActivityComplete(sessionId, coreJobActivityIdentity, coreActivityOutput, format);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes the first activity in the work queue from the specified Job for the current user.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobIdentity">The specified Job to take the next activity from.</param>
        /// <returns>The Activity that has been taken.</returns>
        public JobActivity TakeActivityFromJob(string sessionId, JobIdentity jobIdentity)
        {
            var jobActivity = new JobActivity();

            try
            {
                // The job identity is required. Which activity is taken within the job is decided
                // by the core.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();

                    // Retrieve the results
                    DalsaTix.Core.Model.Activities.JobActivity coreJobActivity = channel.TakeActivityFromJob(sessionId, coreJobIdentity);

                    // Copy the results back to the SDK model
                    jobActivity.ConvertFromCoreModel(coreJobActivity);
                }

                // Unlike TakeAnyActivity, the core result is converted without a null check.
                return jobActivity;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes the first activity in any work queues for the current user.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <returns>The Activity that has been taken.</returns>
        public JobActivity TakeAnyActivity(string sessionId)
        {
            // An empty JobActivity is returned when the core finds nothing to take.
            var jobActivity = new JobActivity();

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory ())
                {
                    IActivityService channel = activityService.CreateChannel ();

                    // Retrieve the results
                    DalsaTix.Core.Model.Activities.JobActivity coreJobActivity = channel.TakeAnyActivity (sessionId);

                    // Copy the results back to the SDK model
                    if (coreJobActivity != null)
                    {
                        jobActivity.ConvertFromCoreModel (coreJobActivity);
                    }
                }

                return jobActivity;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault (exception, true);
            }
        }

        /// <summary>
        /// Creates an adhoc activity in the associated job.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="adhocActivity">The specification for the adhoc activity to create.</param>
        public void CreateAdhocActivity(string sessionId, AdhocActivity adhocActivity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("adhocActivity", adhocActivity);
                // The nested JobIdentity is checked too, because the activity is created inside
                // that job.
                ArgumentValidator.ValidateForNotNull("jobIdentity", adhocActivity.JobIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // This instance is replaced by the conversion result below, which is the
                    // object actually sent.
                    DalsaTix.Core.Model.Activities.ActivityOfType coreAdhocActivity = new DalsaTix.Core.Model.Activities.ActivityOfType();

                    // Convert the identity from the SDK model to the Core model
                    coreAdhocActivity = adhocActivity.ConvertToCoreModel();

                    channel.CreateAdhocActivity(sessionId, coreAdhocActivity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Allocates activities within jobs based upon the specified work allocation rules.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="filter">Filter defining which jobs and activities to perform work allocation on.</param>
        public void PerformAutoWorkAllocation(string sessionId, AutoWorkAllocationOptions filter)
        {
            try
            {
                // The options object is required. Its contents are checked only by the conversion
                // and the core service.
                ArgumentValidator.ValidateForNotNull("filter", filter);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Replaced by the converted filter. Only the conversion result reaches the
                    // core.
                    var autoWorkAllocationFilterCoreModel = new DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter();

                    // Convert the identity from the SDK model to the Core model
                    autoWorkAllocationFilterCoreModel = filter.ConvertToCoreModel();

                    channel.PerformAutoWorkAllocation(sessionId, autoWorkAllocationFilterCoreModel);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Allocates activities within jobs based upon the specified work allocation rules.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="filter">Filter defining which jobs and activities to perform work allocation on.</param>
        public void PerformAutoWorkAllocation2(string sessionId, AutoWorkAllocationOptions2 filter)
        {
            try
            {
                // Same rules as PerformAutoWorkAllocation. Only the SDK options type differs, and
                // both go to the same core operation.
                ArgumentValidator.ValidateForNotNull("filter", filter);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    var autoWorkAllocationFilterCoreModel = new DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter();

                    // Convert the identity from the SDK model to the Core model
                    autoWorkAllocationFilterCoreModel = filter.ConvertToCoreModel();

                    // Both allocation entry points end in this single core call.
                    channel.PerformAutoWorkAllocation(sessionId, autoWorkAllocationFilterCoreModel);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Completes an activity for the current user with specified data, persists the provided output data and record the job progress for the activity.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to complete the activity.</param>
        /// <param name="jobActivityOutput">The information for the activity to apply to the activity.</param>
        /// <returns>The job progress information.</returns>
        public JobProgressOutput CompleteActivityAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            try
            {
                // Identity checks match UpdateActivityPriority apart from the priority check:
                // JobId non-empty, NodeId and EmbeddedProcessCount not negative.
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
                ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
                ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);
                // Created before the channel so the converted progress can be returned from inside
                // the using block.
                var jobProgressOutput = new JobProgressOutput();

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // This placeholder is overwritten by the conversion below.
                    var coreJobActivityIdentity = new DalsaTix.Core.Model.Activities.JobActivityIdentity();
                    // Kept as an empty object when no output is given, so the core receives an
                    // empty output, not null.
                    var coreJobActivityOutput = new DalsaTix.Core.Model.Activities.JobActivityOutput();

                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                    if (jobActivityOutput != null)
                    {
                        coreJobActivityOutput = jobActivityOutput.ConvertToCoreModel();
                    }

                    // Determine if we are using SOAP or REST
                    var format = DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    // Completion and progress come back from one core call, so the progress always
                    // reflects this completion.
                    var coreJobProgressOutput = channel.CompleteActivityAndProgress(sessionId, coreJobActivityIdentity, coreJobActivityOutput, format);

                    jobProgressOutput.ConvertFromCoreModel(coreJobProgressOutput);

                    // Returning inside the using still disposes the factory before the value
                    // reaches the client.
                    return jobProgressOutput;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the currently taken activities that are in the Taken Activity Queue for a specified resource.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="resourceIdentity">The identifier of the resource from which to retrieve the taken activities.</param>
        /// <returns>The list of taken activities.</returns>
        public JobActivityInfoCollection GetTakenActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Returned empty when the resource has nothing taken.
            var takenActivities = new JobActivityInfoCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // The core call takes only the resource Id string, so the Id must be non-empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity.Id", resourceIdentity.Id);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    var coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    // Retrieve the results.
                    DalsaTix.Core.Model.Activities.JobActivitySummaryCollection coreTakenActivitiesForResource =
                        channel.RetrieveAllTakenActivitiesForResource(sessionId, coreResourceIdentity.Id);

                    // Copy the results to the SDK model objects.
                    takenActivities.ConvertFromCoreModel(coreTakenActivitiesForResource);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return takenActivities;
        }

        /// <summary>
        /// Adds the Activity Resources.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Activity Identity.</param>
        /// <param name="resourceIdentityCollection">The list of Resources.</param>
        public void AddActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try
            {
                // Both arguments are required. An empty collection adds nothing but still reaches
                // the core.
                ArgumentValidator.ValidateForNotNull("JobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    var coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                    var coreCollection = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                    // Filled in place by the conversion helper.
                    resourceIdentityCollection.ConvertCollectionToCoreModel(coreCollection);

                    // Adds to the existing usable resources instead of replacing them.
                    channel.AddActivityResources(sessionId, coreJobActivityIdentity, coreCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes the Activity Resources.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Activity Identity.</param>
        /// <param name="resourceIdentityCollection">The list of Resources.</param>
        public void DeleteActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try
            {
                // Same validation as AddActivityResources.
                ArgumentValidator.ValidateForNotNull("JobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    var coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                    var coreCollection = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                    resourceIdentityCollection.ConvertCollectionToCoreModel(coreCollection);

                    // Removes only the listed resources from the activity.
                    channel.DeleteActivityResources(sessionId, coreJobActivityIdentity, coreCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the collection of resources, which one can take the activity.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Activity Identity.</param>
        /// <returns>Collection of resource identities.</returns>
        public ResourceIdentityCollection GetActivityUsableResources(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            // Empty unless the core returns resources. A null core result is left as this empty
            // collection.
            var resourceCollection = new ResourceIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                // JobId must be non-empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    var coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Resources.ResourceIdentityCollection coreUsableResources = channel.GetActivityUsableResources(sessionId, coreJobActivityIdentity);

                    // A null core result is returned as an empty collection, not as null.
                    if (coreUsableResources != null)
                    {
                        resourceCollection.ConvertFromCoreModel(coreUsableResources);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resourceCollection;
        }

        /// <summary>
        /// For a given sub-set/subject-area within an application, returns a summary of the work (across all jobs).
        /// The information is in terms of activity counts, min/max duration over count and completed time, sub-grouped by process model
        /// and node.  This information is cached for up to 15 minutes (configurable within AdvancedSystemConfiguration).
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="filter">The work filter to use to retrieve the work summary.</param>
        /// <returns>The list of summary work details.</returns>
        /// <exception cref="ClientException">Thrown for all client related faults.</exception>
        /// <exception cref="ServerException">Thrown for all server related faults.</exception>
        public WorkSummary GetWorkSummary(string sessionId, WorkSummaryFilter filter)
        {
            var workSummary = new WorkSummary();

            try
            {
                // The filter is required. The parameter name used in the fault is the type name.
                ArgumentValidator.ValidateForNotNull("WorkSummaryFilter", filter);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.WorkSummaryFilter workSummaryFilter = filter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Activities.WorkSummary coreWorkSummary = channel.GetWorkSummary(sessionId, workSummaryFilter);

                    // When the core has no summary, the empty WorkSummary is returned.
                    if (coreWorkSummary != null)
                    {
                        workSummary.ConvertFromCoreModel(coreWorkSummary);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workSummary;
        }

        /// <summary>
        /// Resets all the specified taken activities for the current user.
        /// If a resource ID is specified, the reset will be of the specific resource ID, otherwise,
        /// the current session user's reset activities will be reset.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="activitiesToReset">The collection of activities to be reset.</param>
        public void ResetTakenActivities(string sessionId, JobActivityIdentityCollection activitiesToReset)
        {
            // Built before validation and filled in place after it.
            var coreActivitiesToReset = new DalsaTix.Core.Model.Activities.JobActivityIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("activitiesToReset", activitiesToReset);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    activitiesToReset.ConvertCollectionToCoreModel(coreActivitiesToReset);

                    channel.ResetTakenActivities(sessionId, coreActivitiesToReset);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Creates an Alert activity in the associated job.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="alertActivity">The specification for the alert activity to create.</param>
        public void CreateAlertActivity(string sessionId, AlertActivity alertActivity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("alertActivity", alertActivity);
                // As with adhoc activities, the alert is created in the job named by the nested
                // identity, so it must be present.
                ArgumentValidator.ValidateForNotNull("jobIdentity", alertActivity.JobIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Overwritten by the conversion result.
                    var coreAlertActivity = new DalsaTix.Core.Model.Activities.ActivityOfType();

                    // Convert the identity from the SDK model to the Core model
                    coreAlertActivity = alertActivity.ConvertToCoreModel();

                    channel.CreateAlertActivity(sessionId, coreAlertActivity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes the next available activity based on specified filters.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="filter">The filter criteria.</param>
        /// <returns>The next Activity that has been taken.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        public NextActivity TakeNextActivity2(string sessionId, TakeNextActivityFilter filter)
        {
            // Returned after conversion of the core result. No null guard is applied here.
            NextActivity activity = new NextActivity();

            try
            {
                // Retrieve the results
                using (var activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    var channel = activityService.CreateChannel();

                    DalsaTix.Core.Model.Activities.TakeNextActivityFilter tnaFilter = null;

                    // Convert the identity from the SDK model to the Core model
                    tnaFilter = new DalsaTix.Core.Model.Activities.TakeNextActivityFilter();
                    
                    if (filter != null)
                    {
                        tnaFilter = filter.ConvertToCoreModel();
                    }

                    // These two settings are always forced after conversion. Client values for
                    // UseWorkAllocationRules and ActivityTypeFilters never reach the core.
                    tnaFilter.UseWorkAllocationRules = true;
                    tnaFilter.ActivityTypeFilters = ActivityTypeFilters.AllWorkAssignableActivities;

                    // The core picks and takes the next activity in one call, so selection and
                    // locking happen together.
                    DalsaTix.Core.Model.Activities.NextActivity nextActivity = channel.TakeNextActivity(sessionId, tnaFilter);

                    // Copy the results back to the SDK model
                    activity.ConvertFromCoreModel(nextActivity);
                }

                return activity;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes the next available activity based on specified filters.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="useCombinedWorkQueue">Value indicating whether to use the combined work queue. When set to True the DMS & external work queues are combined.</param>
        /// <returns>The next Activity that has been taken.</returns>
        public NextActivity TakeNextActivity(string sessionId, bool useCombinedWorkQueue)
        {
            try
            {
                // Retrieve the results
                using (var activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    // An SDK filter is built here and handed to TakeNextActivity2, which converts
                    // it and forces the same allocation settings again.
                    var tnaFilter = new TakeNextActivityFilter();

                    tnaFilter.UseWorkAllocationRules = true;
                    // Only the combined queue flag comes from the caller. Everything else uses
                    // filter defaults.
                    tnaFilter.UseCombinedWorkQueue = useCombinedWorkQueue;

                    // TakeNextActivity2 already turns failures into faults. The catch below then
                    // passes that fault through ProcessExceptionAsFault again.
                    return TakeNextActivity2(sessionId, tnaFilter);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Completes an activity for the current user with specified documents, persists the provided output data and sets docuemnt attributes. Also records the job progress information.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to complete the activity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The information for completed activity with documents to apply.</param>
        /// <returns>The information related to the job progress.</returns>
        public JobProgressOutput CompleteActivityWithDocumentsAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput)
        {
            try
            {
                // Identity checks match CompleteActivityAndProgress.
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
                ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
                ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);
                var jobProgressOutput = new JobProgressOutput();

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    var coreJobActivityIdentity = new DalsaTix.Core.Model.Activities.JobActivityIdentity();
                    // This empty object is what the core receives unless the caller sent output.
                    var coreJobActivityWithDocumentsOutput = new DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput();

                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                    // Any supplied output is converted, even when its Documents list is null.
                    if (jobActivityWithDocumentsOutput != null)
                    {
                        coreJobActivityWithDocumentsOutput = jobActivityWithDocumentsOutput.ConvertToCoreModel();
                    }

                    // Determine if we are using SOAP or REST
                    var format = DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    // Progress is returned by the same core call that completes the activity.
                    var coreJobProgressOutput = channel.CompleteActivityWithDocumentsAndProgress(sessionId, coreJobActivityIdentity, coreJobActivityWithDocumentsOutput, format);

                    jobProgressOutput.ConvertFromCoreModel(coreJobProgressOutput);

                    return jobProgressOutput;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Completes an activity for the current user with specified documents and attachments and returns the next activity in the work queue to perform.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to complete the activity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The information for the pending/queued activity with documents completed to apply to it.</param>
        public void CompletePendingActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput)
        {
            try
            {
                // Only the identity is required. A null output reaches the core as null.
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput coreActivityWithDocumentsOutput = null;

                    // Convert the identity from the SDK model to the Core model
                    var coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                    if (jobActivityWithDocumentsOutput != null)
                    {
                        // Convert the activity from the SDK model to the Core model
                        coreActivityWithDocumentsOutput = jobActivityWithDocumentsOutput.ConvertToCoreModel();
                    }

                    // Determine if we are using SOAP or REST
                    var format = DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    // The pending variant completes without a prior take, as
                    // PendingActivityComplete does.
                    channel.PendingActivityCompleteWithDocuments(sessionId, coreJobActivityIdentity, coreActivityWithDocumentsOutput, format);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets a list of activities for the user depending upon the query parameters.
        /// A user would have a list of own activities (taken-but-not-complete) and work queue items (not-taken activities).
        /// This service gives option to the user to list own activities, work queue items or both at the same time sorted on due-date
        /// <para>
        /// If there are no records to display due to user having access to no activities, then an empty list is returned.
        /// </para>
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of activities to use.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        public WorkQueue2 GetWorkQueue2(string sessionId, JobActivityFilter3 jobActivityFilter)
        {
            var workQueue = new WorkQueue2();

            DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityFilterCoreModel = null;
            try
            {
                // These debug messages trace each stage, so a failure can be placed before the
                // channel, in conversion, in the core call, or in the reverse conversion.
                Logger.LogMessage("About to create channel to call core service", LogCategory.Debug);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // A null filter is replaced by a default, as in GetWorkQueue.
                    if (jobActivityFilter == null)
                    {
                        jobActivityFilter = new JobActivityFilter3();
                    }

                    // Convert the filter from the SDK model to the Core model
                    Logger.LogMessage("Convert sdk to core model objects", LogCategory.Debug);
                    jobActivityFilterCoreModel = jobActivityFilter.ConvertToCoreModel();

                    Logger.LogMessage("About to call core GetWorkQueue", LogCategory.Debug);
                    // The same core GetWorkQueue serves both GetWorkQueue and this method.
                    DalsaTix.Core.Model.Activities.WorkQueue coreWorkQueue =
                        channel.GetWorkQueue(sessionId, jobActivityFilterCoreModel);

                    // Copy the results to the SDK model objects.
                    Logger.LogMessage("Convert core to sdk model objects", LogCategory.Debug);
                    workQueue.ConvertFromCoreModel(coreWorkQueue);
                    Logger.LogMessage("Returned from Convert core to sdk model objects", LogCategory.Debug);
                }
            }
            catch (Exception exception)
            {
                // Only the message is logged at debug level before the exception is processed into
                // a fault.
                Logger.LogMessage("Exception thrown: " + exception.Message, LogCategory.Debug);
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueue;
        }

        /// <summary>
        /// Updates the values on the specified activity based on the specified output and performs partial completion of the activity.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">Specified identifier to use to update the values on the activity.</param>
        /// <param name="jobActivityOutput">The information for the review activity to apply to the activity.</param>
        public void PartiallyCompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
            DalsaTix.Core.Model.Activities.JobActivityOutput coreActivityOutput = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    // A null output is forwarded as null.
                    if (jobActivityOutput != null)
                    {
                        // Convert the activity from the SDK model to the Core model
                        coreActivityOutput = jobActivityOutput.ConvertToCoreModel();
                    }

                    // Determine if we are using SOAP or REST
                    var format = DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    // Partial completion sends the output and format just like a full completion.
                    // Only the core operation differs.
                    channel.PartiallyCompleteActivity(sessionId, coreJobActivityIdentity, coreActivityOutput, format);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Retrieves the specific activity information using the specified job activity identifier.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">The specified activity identifier to use to retrieve the activity information.</param>
        /// <param name="simulationId">Simulation activity id</param>
        /// <returns>The information for the specified activity.</returns>
        public JobActivityInfo2 GetJobActivityInfo2(string sessionId, JobActivityIdentity2 jobActivityIdentity, string simulationId)
        {
            JobActivityInfo2 jobActivityInfo = new JobActivityInfo2();

            DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    // Same core lookup as GetJobActivityInfo, with more fields copied.
                    DalsaTix.Core.Model.Activities.LiveActivity activityInfo = channel.GetActivityDetails(sessionId, coreJobActivityIdentity, true);

                    // Copy the results to the SDK model objects.
                    jobActivityInfo.Priority = activityInfo.Priority;
                    jobActivityInfo.NodeName = activityInfo.NodeName;
                    jobActivityInfo.DueDate = activityInfo.DueDate;
                    jobActivityInfo.AssociatedFile = activityInfo.AssociatedFile;
                    jobActivityInfo.JobId = jobActivityIdentity.JobId;
                    jobActivityInfo.NodeId = activityInfo.Identity.NodeId;
                    jobActivityInfo.Process.Id = activityInfo.ProcessId;
                    // The process name comes from the core identity here, while GetJobActivityInfo
                    // reads ProcessName from the activity itself. GetJobActivityInfo4 combines
                    // both.
                    jobActivityInfo.Process.Name = activityInfo.Identity.ProcessName;
                    jobActivityInfo.Process.Version = activityInfo.Version;
                    jobActivityInfo.Resource.Id = activityInfo.PerformingResource.Id;
                    jobActivityInfo.Resource.Name = activityInfo.PerformingResource.Name;
                    jobActivityInfo.Resource.ResourceType = (short)activityInfo.PerformingResource.ResourceType;
                    // EmbeddedProcessCount comes from the core result, not from the request.
                    jobActivityInfo.EmbeddedProcessCount = activityInfo.Identity.EmbeddedProcessCount;
                    jobActivityInfo.Description = activityInfo.Description;
                    jobActivityInfo.AdvancedWorkflow = activityInfo.UseAdvancedWorkflowRules;
                    jobActivityInfo.Library = activityInfo.Library;
                    // The status enum is narrowed to short. Its numeric values must match the SDK
                    // side.
                    jobActivityInfo.Status = (short) activityInfo.ActivityStatus;
                    // StartTime is a string in this contract. An activity that has not been taken
                    // reads "n/a", and a taken time uses the server's default DateTime formatting.
                    // Versions 3 and 4 return the nullable value itself.
                    jobActivityInfo.StartTime = activityInfo.TakenTime.HasValue ? activityInfo.TakenTime.ToString() : "n/a";

                    // Same rule as above: the flag is set only for more than one resource.
                    if (activityInfo.ActivityResources != null && activityInfo.ActivityResources.Count > 1)
                    {
                        jobActivityInfo.MultipleResources = true;
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobActivityInfo;
        }

        /// <summary>
        /// Retrieves a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of activities to use.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ActivityList GetActivities2(string sessionId, JobActivityFilter3 jobActivityFilter)
        {
            ActivityList activityList = new ActivityList();

            // A null filter is forwarded as null, as in GetActivities.
            DalsaTix.Core.Model.Activities.JobActivityFilter coreJobActivityFilter = null;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    if (jobActivityFilter != null)
                    {
                        coreJobActivityFilter = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Uses the same core GetActivities as the older overload. Only the SDK filter
                    // type differs.
                    DalsaTix.Core.Model.Activities.JobActivities coreActivityList =
                        channel.GetActivities(sessionId, coreJobActivityFilter);

                    // Copy the results to the SDK model objects.
                    activityList.ConvertFromCoreModel(coreActivityList);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activityList;
        }

        /// <summary>
        /// Retrieves a summary of the activities list based on the specified Activity Summary filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="activitySummaryFilter">The defined filter to use to retrieve the activities summary list.</param>
        /// <returns>The collection of activities summary.</returns>
        public JobActivitiesSummaryCollection GetActivitiesSummary(string sessionId, JobActivitySummaryFilter activitySummaryFilter)
        {
            var activitiesSummaryCollection = new JobActivitiesSummaryCollection();

            DalsaTix.Core.Model.Activities.JobActivitySummaryFilter coreActivitySummaryFilter = null;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivitiesSummaryCollection coreActivityList = null;
                    // With no filter, null is sent and no status mapping is done.
                    if (activitySummaryFilter != null)
                    {
                        coreActivitySummaryFilter = activitySummaryFilter.ConvertToCoreModel();
                        // The core filter's ActivityStatus is turned into status filters here,
                        // because the core summary query reads StatusFilter, not ActivityStatus.
                        var statusFilter = Enums.GetActivityStatusFiltersFromLiveActivityStatus(coreActivitySummaryFilter.ActivityStatus);
                        coreActivitySummaryFilter.StatusFilter = statusFilter;
                    }

                    coreActivityList = channel.GetActivitiesSummary(sessionId, coreActivitySummaryFilter);

                    // Copy the results to the SDK model objects.
                    activitiesSummaryCollection.ConvertFromCoreModel(coreActivityList);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activitiesSummaryCollection;
        }

        /// <summary>
        /// Retrieves the activity email settings information using the specified identifier.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="processIdentity">The process identifier to use to retrieve the email settings.</param>
        /// <param name="nodeIdentity">The node identifier to use to retrieve the email settings.</param>
        /// <param name="jobIdentity">The job identifier to use to retrieve the email settings.</param>
        /// <returns>The email settings for the specified activity.</returns>
        public ActivityNotification GetActivityEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, JobIdentity jobIdentity)
        {
            var activityNotificationSdkModel = new ActivityNotification();

            DalsaTix.Core.Model.Processes.ProcessIdentity processIdentityCoreModel = null;
            DalsaTix.Core.Model.Nodes.NodeIdentity nodeIdentityCoreModel = null;
            DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCoreModel = null;
            try
            {
                // All three identities are required to locate the email settings.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    processIdentityCoreModel = processIdentity.ConvertToCoreModel();
                    nodeIdentityCoreModel = nodeIdentity.ConvertToCoreModel();
                    jobIdentityCoreModel = jobIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Activities.ActivityNotification activityNotificationCoreModel = channel.GetActivityEmailSettings(sessionId, processIdentityCoreModel, nodeIdentityCoreModel, jobIdentityCoreModel);
                    // A null core result leaves the empty notification object to be returned.
                    if (activityNotificationCoreModel != null)
                    {
                        activityNotificationSdkModel.ConvertFromCoreModel(activityNotificationCoreModel);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activityNotificationSdkModel;
        }

        /// <summary>
        /// Retrieves the specific activity information using the specified job activity identifier.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">The specified activity identifier to use to retrieve the activity information.</param>
        /// <returns>The information for the specific activity.</returns>
        public JobActivityInfo3 GetJobActivityInfo3(string sessionId, JobActivityIdentity2 jobActivityIdentity)
        {
            JobActivityInfo3 jobActivityInfo = new JobActivityInfo3();

            DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Activities.LiveActivity activityInfo = channel.GetActivityDetails(sessionId, coreJobActivityIdentity, true);

                    // Copy the results to the SDK model objects.
                    jobActivityInfo.Priority = activityInfo.Priority;
                    jobActivityInfo.NodeName = activityInfo.NodeName;
                    jobActivityInfo.DueDate = activityInfo.DueDate;
                    jobActivityInfo.AssociatedFile = activityInfo.AssociatedFile;
                    jobActivityInfo.JobId = jobActivityIdentity.JobId;
                    jobActivityInfo.NodeId = activityInfo.Identity.NodeId;
                    jobActivityInfo.Process.Id = activityInfo.ProcessId;
                    jobActivityInfo.Process.Name = activityInfo.Identity.ProcessName;
                    jobActivityInfo.Process.Version = activityInfo.Version;
                    jobActivityInfo.Resource.Id = activityInfo.PerformingResource.Id;
                    jobActivityInfo.Resource.Name = activityInfo.PerformingResource.Name;
                    jobActivityInfo.Resource.ResourceType = (short) activityInfo.PerformingResource.ResourceType;
                    jobActivityInfo.EmbeddedProcessCount = activityInfo.Identity.EmbeddedProcessCount;
                    jobActivityInfo.Description = activityInfo.Description;
                    jobActivityInfo.AdvancedWorkflow = activityInfo.UseAdvancedWorkflowRules;
                    jobActivityInfo.Library = activityInfo.Library;
                    jobActivityInfo.Status = (short) activityInfo.ActivityStatus;
                    // StartTime keeps the nullable value here instead of the "n/a" text used by
                    // version 2.
                    jobActivityInfo.StartTime = activityInfo.TakenTime;

                    if (activityInfo.ActivityResources != null && activityInfo.ActivityResources.Count > 1)
                    {
                        jobActivityInfo.MultipleResources = true;
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobActivityInfo;
        }

        /// <summary>
        /// Retrieves the specific activity information using the specified job activity identifier.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="jobActivityIdentity">The specified activity identifier to use to retrieve the activity information.</param>
        /// <returns>The information for the specific activity.</returns>
        public JobActivityInfo4 GetJobActivityInfo4(string sessionId, JobActivityIdentity2 jobActivityIdentity)
        {
            var jobActivityInfo = new JobActivityInfo4();

            DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Activities.LiveActivity activityInfo = channel.GetActivityDetails(sessionId, coreJobActivityIdentity, true);

                    // Copy the results to the SDK model objects.
                    jobActivityInfo.Priority = activityInfo.Priority;
                    jobActivityInfo.NodeName = activityInfo.NodeName;
                    jobActivityInfo.DueDate = activityInfo.DueDate;
                    jobActivityInfo.AssociatedFile = activityInfo.AssociatedFile;
                    jobActivityInfo.JobId = jobActivityIdentity.JobId;
                    jobActivityInfo.NodeId = activityInfo.Identity.NodeId;
                    jobActivityInfo.Process.Id = activityInfo.ProcessId;
                    // The identity's process name is preferred. The activity's ProcessName is used
                    // only when that is null or empty.
                    jobActivityInfo.Process.Name = activityInfo.Identity.ProcessName;

                    if (string.IsNullOrEmpty(jobActivityInfo.Process.Name))
                    {
                        jobActivityInfo.Process.Name = activityInfo.ProcessName;
                    }

                    jobActivityInfo.Process.Version = activityInfo.Version;
                    jobActivityInfo.Resource.Id = activityInfo.PerformingResource.Id;
                    jobActivityInfo.Resource.Name = activityInfo.PerformingResource.Name;
                    jobActivityInfo.Resource.ResourceType = (short) activityInfo.PerformingResource.ResourceType;
                    jobActivityInfo.EmbeddedProcessCount = activityInfo.Identity.EmbeddedProcessCount;
                    jobActivityInfo.Description = activityInfo.Description;
                    jobActivityInfo.AdvancedWorkflow = activityInfo.UseAdvancedWorkflowRules;
                    jobActivityInfo.Library = activityInfo.Library;
                    jobActivityInfo.Status = (short) activityInfo.ActivityStatus;
                    jobActivityInfo.StartTime = activityInfo.TakenTime;

                    if (activityInfo.ActivityResources != null && activityInfo.ActivityResources.Count > 1)
                    {
                        jobActivityInfo.MultipleResources = true;
                    }

                    // Usable resources are copied only when the core supplies them. Otherwise the
                    // SDK default collection stays as it is.
                    if (activityInfo.UsableResources != null)
                    {
                        jobActivityInfo.UsableResources.ConvertFromCoreModel(activityInfo.UsableResources);
                    }

                    // The settings XML is passed through as raw text, without parsing.
                    jobActivityInfo.SettingsXml = activityInfo.SettingsXml;
                    // The SLA status is converted without a null check, so the core is expected to
                    // always supply it.
                    jobActivityInfo.ActivitySlaStatus.ConvertFromCoreModel(activityInfo.ActivitySLAStatus);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobActivityInfo;
        }

        /// <summary>
        /// For a given sub-set/subject-area within an application, returns a summary of the work (across all jobs).
        /// The information is in terms of activity counts, min/max duration over count and completed time, sub-grouped by process model
        /// and node.  This information is cached for up to 15 minutes (configurable within AdvancedSystemConfiguration).
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="filter">The work filter to use to retrieve the work summary.</param>
        /// <returns>The list of summary work details.</returns>
        /// <exception cref="ClientException">Thrown for all client related faults.</exception>
        /// <exception cref="ServerException">Thrown for all server related faults.</exception>
        public WorkSummary GetWorkSummary2(string sessionId, WorkSummaryFilter2 filter)
        {
            var workSummary = new WorkSummary();

            try
            {
                // Same rules as GetWorkSummary. Only the SDK filter type differs, and both go to
                // the same core operation.
                ArgumentValidator.ValidateForNotNull("WorkSummaryFilter", filter);
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the identity from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.WorkSummaryFilter workSummaryFilter = filter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Activities.WorkSummary coreWorkSummary = channel.GetWorkSummary(sessionId, workSummaryFilter);

                    // A null core summary leaves the empty result to be returned.
                    if (coreWorkSummary != null)
                    {
                        workSummary.ConvertFromCoreModel(coreWorkSummary);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workSummary;
        }

        /// <summary>
        /// Retrieves a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="useDefaultQuery">Indicates whether to use the default query of the query ID specified.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of activities to use.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public WorkQueueQueryResult GetWorkQueueWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter)
        {
            var workQueueQueryResult = new WorkQueueQueryResult();

            DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityQueryFilterCoreModel = null;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    if (jobActivityFilter != null)
                    {
                        // A null filter or query identity is sent as null. The core decides what
                        // the query alone returns.
                        jobActivityQueryFilterCoreModel = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // The core writes a flag into this ref argument, and the value is not passed
                    // back to the client. The trailing false is fixed for this SDK call.
                    var coreOneSelfOnly = false;
                    DalsaTix.Core.Model.Activities.WorkQueue coreWorkQueue =
                        channel.GetWorkQueueWithQuery(sessionId, useDefaultQuery, coreQueryIdentity, jobActivityQueryFilterCoreModel, ref coreOneSelfOnly, false);

                    // Copy the results to the SDK model objects.
                    workQueueQueryResult.ConvertFromCoreModel(coreWorkQueue);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueQueryResult;
        }

        /// <summary>
        /// Retrieves a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="useDefaultQuery">Indicates whether to use the default query of the query ID specified.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of activities to use.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public WorkQueueQueryResult2 GetWorkQueueWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter)
        {
            var workQueueQueryResult = new WorkQueueQueryResult2();

            DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityQueryFilterCoreModel = null;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    if (jobActivityFilter != null)
                    {
                        jobActivityQueryFilterCoreModel = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Uses the second core query operation, which has no ref flag.
                    DalsaTix.Core.Model.Activities.WorkQueue coreWorkQueue =
                        channel.GetWorkQueueWithQuery2(sessionId, useDefaultQuery, coreQueryIdentity, jobActivityQueryFilterCoreModel);

                    // Copy the results to the SDK model objects.
                    workQueueQueryResult.ConvertFromCoreModel(coreWorkQueue);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueQueryResult;
        }

        /// <summary>
        /// Retrieves a summary of a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="useDefaultQuery">Indicates whether to use the default query of the query ID specified.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The activity query result.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ActivityQueryResult GetActivitiesWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter)
        {
            var activityQueryResult = new ActivityQueryResult();
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityQueryFilterCoreModel = null;
                    if (jobActivityFilter != null)
                    {
                        jobActivityQueryFilterCoreModel = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // The ref flag result is discarded. The trailing arguments turn off
                    // aggregation: Undefined function, Undefined field and an empty metadata
                    // field, so only the list is returned.
                    bool oneSelfOnly = false;
                    DalsaTix.Core.Model.Activities.JobActivities jobActivities =
                        channel.GetActivitiesWithQuery(sessionId, useDefaultQuery, coreQueryIdentity, jobActivityQueryFilterCoreModel, ref oneSelfOnly, false, false, AggregateFunction.Undefined, ActivityStandardField.Undefined, string.Empty);

                        // Copy the results to the SDK model objects.       
                        activityQueryResult.ConvertFromCoreModel(jobActivities);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activityQueryResult;
        }
                /// <summary>
                /// Retrieves a summary of a general list of Activities based on the specified Activity Query ID and Activity Field Value.
                /// </summary>
                /// <param name="sessionId">The unique identifier for a work session on the server.</param>
                /// <param name="queryIdentity">The query identity used to refine the result.</param>
                /// <param name="activityFieldValue">The activity field value used to override any value in the query defined by the query Id.</param>
                /// <returns>The activity query result.</returns>
                public ActivityQueryResult2 GetActivitiesWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity, ActivityFieldValue activityFieldValue)
                {
                        var activityQueryResult = new ActivityQueryResult2();

                        try
                        {
                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the filter from the SDK model to the Core model
                                        DalsaTix.Core.Model.Activities.ActivityFieldValue activityQueryJobActivityFilterCoreModel = null;
                                        // A null field value is sent as null, leaving the stored
                                        // query's values as they are.
                                        if (activityFieldValue != null)
                                        {
                                                activityQueryJobActivityFilterCoreModel = activityFieldValue.ConvertToCoreModel();
                                        }

                                        // Convert the queryIdentity from the SDK model to the Core model
                                        DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                                        if (queryIdentity != null)
                                        {
                                                coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                                        }

                                        DalsaTix.Core.Model.Activities.JobActivities jobActivities =
                                        channel.GetActivitiesWithQueryAndFilter(sessionId, coreQueryIdentity, activityQueryJobActivityFilterCoreModel);

                                        // Copy the results to the SDK model objects.
                                        activityQueryResult.ConvertFromCoreModel(jobActivities);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return activityQueryResult;
                }

                /// <summary>
                /// Retrieves a summary of a general list of Activities based on the specified Activity Query ID and merges the specified Activity Filter with
                /// the specified Activity Query ID.
                /// </summary>
                /// <param name="sessionId">The unique identifier for a work session on the server.</param>
                /// <param name="queryIdentity">The query identity used to refine the result.</param>
                /// <param name="activityFilterOverride">The activity filter override used to override any filter value in the query defined by the query Id.</param>
                /// <returns>The activity query result.</returns>
                public ActivityQueryResult2 GetActivitiesWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobActivityFilterOverride activityFilterOverride)
                {
                        var activityQueryResult = new ActivityQueryResult2();

                        try
                        {
                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the filter from the SDK model to the Core model
                                        DalsaTix.Core.Model.Activities.JobActivityFilterOverride jobActivityQueryFilterCoreModel = null;
                                        // A null override is sent as null, so only the stored
                                        // query's own filter applies.
                                        if (activityFilterOverride != null)
                                        {
                                                jobActivityQueryFilterCoreModel = activityFilterOverride.ConvertToCoreModel();
                                        }

                                        // Convert the queryIdentity from the SDK model to the Core model
                                        DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                                        if (queryIdentity != null)
                                        {
                                                coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                                        }

                                        DalsaTix.Core.Model.Activities.JobActivities jobActivities =
                                        channel.GetActivitiesWithQueryAndMergedFilter(sessionId, coreQueryIdentity, jobActivityQueryFilterCoreModel);

                                        // Copy the results to the SDK model objects.
                                        activityQueryResult.ConvertFromCoreModel(jobActivities);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return activityQueryResult;
                }

                /// <summary>
                /// Retrieves the count of a general list of Activities based on the specified Activity Query ID and merges the specified Activity Filter with
                /// the specified Activity Query ID.
                /// </summary>
                /// <param name="sessionId">The unique identifier for a work session on the server.</param>
                /// <param name="queryIdentity">The query identity used to refine the result.</param>
                /// <param name="activityFilterOverride">The activity filter override used to override any filter value in the query defined by the query Id.</param>
                /// <returns>The count of the activities.</returns>
                public int GetActivitiesCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobActivityFilterOverride activityFilterOverride)
                {
                        var totalRecordsCount = 0;

                        try
                        {
                                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                                {
                                        IActivityService channel = activityService.CreateChannel();

                                        // Convert the filter from the SDK model to the Core model
                                        DalsaTix.Core.Model.Activities.JobActivityFilterOverride jobActivityQueryFilterCoreModel = null;
                                        // Counts with the same merge rules as
                                        // GetActivitiesWithQueryAndMergedFilter.
                                        if (activityFilterOverride != null)
                                        {
                                                jobActivityQueryFilterCoreModel = activityFilterOverride.ConvertToCoreModel();
                                        }

                                        // Convert the queryIdentity from the SDK model to the Core model
                                        DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                                        if (queryIdentity != null)
                                        {
                                                coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                                        }

                                        totalRecordsCount = channel.GetActivitiesCountWithQueryAndMergedFilter(sessionId, coreQueryIdentity, jobActivityQueryFilterCoreModel);
                                }
                        }
                        catch (Exception exception)
                        {
                                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                        }

                        return totalRecordsCount;
                }

        /// <summary>
        /// Retrieves a summary of a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="useDefaultQuery">Indicates whether to use the default query of the query ID specified.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The list of activities to use. The collection of activities summary.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ActivityQueryResult2 GetActivitiesWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter)
        {
            var activityQueryResult = new ActivityQueryResult2();

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityQueryFilterCoreModel = null;
                    if (jobActivityFilter != null)
                    {
                        jobActivityQueryFilterCoreModel = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // After conversion, node type text is patched from the core summaries.
                    DalsaTix.Core.Model.Activities.JobActivities jobActivities =
                        channel.GetActivitiesWithQuery2(sessionId, useDefaultQuery, coreQueryIdentity, jobActivityQueryFilterCoreModel);

                    // Copy the results to the SDK model objects.
                    activityQueryResult.ConvertFromCoreModel(jobActivities);

                    // Transfer the module name from Core model to SDK model
                    foreach (Agility.Sdk.Model.Activities.JobActivitySummary jobActSumma in activityQueryResult.Activities)
                    {
                        foreach (var jobActSummaCore in jobActivities.JobActivitySummaryCollection)
                        {
                            if (jobActSumma.NodeType.Value == jobActSummaCore.NodeType)
                            {
                                // A null CustomServiceGroup leaves the converted FormattedAsText
                                // in place.
                                if (jobActSummaCore.CustomServiceGroup != null)
                                {
                                    jobActSumma.NodeType.FormattedAsText = jobActSummaCore.CustomServiceGroup;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return activityQueryResult;
        }

        /// <summary>
        /// Retrieves the count of all activities based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The count of the activities.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public int GetActivitiesCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter)
        {
            var totalActivitiesCountWithQuery = 0;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityQueryFilterCoreModel = null;
                    if (jobActivityFilter != null)
                    {
                        jobActivityQueryFilterCoreModel = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Null filter or query identity are forwarded as null.
                    totalActivitiesCountWithQuery = channel.GetActivitiesCountWithQuery(sessionId, coreQueryIdentity, jobActivityQueryFilterCoreModel);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return totalActivitiesCountWithQuery;
        }

        /// <summary>
        /// Retrieves a general list of activities to view based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <param name="aggregateType">The aggregate type.</param>
        /// <param name="aggregateStandardField">The aggregate standard field.</param>
        /// <param name="aggregateMetadataField">The aggregate metadata field.</param>
        /// <returns>Aggregates of the activities result.</returns>
        public object GetActivitiesAggregateWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter, short aggregateType, short aggregateStandardField, string aggregateMetadataField)
        {
            object queryResult = null;

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityQueryFilterCoreModel = null;
                    if (jobActivityFilter != null)
                    {
                        jobActivityQueryFilterCoreModel = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Both shorts are cast straight to core enums without a range check. Undefined
                    // numbers are passed through. The result is an untyped object whose runtime
                    // type depends on the chosen aggregate.
                    queryResult = channel.GetActivitiesAggregateWithQuery(sessionId, coreQueryIdentity, jobActivityQueryFilterCoreModel, (DalsaTix.Core.Model.Enumerations.AggregateFunction)aggregateType, (DalsaTix.Core.Model.Enumerations.ActivityStandardField)aggregateStandardField, aggregateMetadataField);
                    return queryResult;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Retrieves the count of the activities list based on the specified activity filter.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="jobActivityFilter">The defined filter to use to retrieve the activities.</param>
        /// <returns>The count of the work queue.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public int GetWorkQueueCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter)
        {
            var totalWorkQueueCountWithQuery = 0;

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityQueryFilterCoreModel = null;
                    if (jobActivityFilter != null)
                    {
                        jobActivityQueryFilterCoreModel = jobActivityFilter.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Counts the work queue, not all activities. Compare
                    // GetActivitiesCountWithQuery.
                    totalWorkQueueCountWithQuery = channel.GetWorkQueueCountWithQuery(sessionId, coreQueryIdentity, jobActivityQueryFilterCoreModel);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return totalWorkQueueCountWithQuery;
        }

        /// <summary>
        /// Retrieves a summary of a general list of Activities based on the specified Activity Query ID and Activity Field to Group By.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="groupByField">The Activity Field to use group the result.</param>
        /// <returns>The collection of activities summary result.</returns>
        public ActivitiesSummaryResults GetActivitiesSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, ActivityField groupByField)
        {
            var activitiesSummaryResults = new ActivitiesSummaryResults();

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Convert the group by field from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.ActivityField coreGroupByField = null;
                    // A null group-by field is forwarded as null. The core decides how results are
                    // grouped then.
                    if (groupByField != null)
                    {
                        coreGroupByField = groupByField.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Activities.ActivitiesSummaryResults coreActivitiesResult =
                        channel.GetActivitiesSummaryWithQuery(sessionId, coreQueryIdentity, coreGroupByField);

                    // Copy the results to the SDK model objects.
                    activitiesSummaryResults.ConvertFromCoreModel(coreActivitiesResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activitiesSummaryResults;
        }

        /// <summary>
        /// Returns the generated SDK XML formatted as a JSON payload.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="methodName">The SDK method name you wish to create XML for.</param>
        /// <param name="processIdentity">The process you wish to call the SDK method for.</param>
        /// <param name="nodeId">The node ID of where in the process the SDK method will be called from.</param>
        /// <param name="associatedCaseIdentity">The case identity.</param>
        /// <returns>The SDK XML formatted as a JSON payload.</returns>
        public JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity, short nodeId, CaseIdentity associatedCaseIdentity)
        {
            var jsonPayload = new JsonPayload();

            try
            {
                // Only the process identity is required. methodName is passed as given.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    CoreCaseProcesses.CaseIdentity coreCaseIdentity = new CoreCaseProcesses.CaseIdentity();
                    if (associatedCaseIdentity != null)
                    {
                        coreCaseIdentity = associatedCaseIdentity.ConvertToCoreModel();
                    }

                    // The process identity is converted inline in the call.
                    var coreOutcome = channel.GenerateSdkJsonPayload(sessionId, methodName, processIdentity.ConvertToCoreModel(), nodeId, coreCaseIdentity);

                    jsonPayload.ConvertFromCoreModel(coreOutcome);
                }

                return jsonPayload;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Returns the generated REST request formatted as a JSON payload.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="serviceUrl">The URL for the service (not including the path to the method).</param>
        /// <param name="processIdentity">The process you wish to call the SDK method for.</param>
        /// <param name="nodeId">The node ID of where in the process the SDK method will be called from.</param>
        /// <param name="associatedCaseIdentity">The case identity.</param>
        /// <returns>The SDK REST URL formatted as a JSON payload.</returns>
        public JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity, short nodeId, CaseIdentity associatedCaseIdentity)
        {
            var jsonPayload = new JsonPayload();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    CoreCaseProcesses.CaseIdentity coreCaseIdentity = new CoreCaseProcesses.CaseIdentity();
                    if (associatedCaseIdentity != null)
                    {
                        coreCaseIdentity = associatedCaseIdentity.ConvertToCoreModel();
                    }

                    // serviceUrl is forwarded unchanged. By its documentation it excludes the
                    // method path.
                    var coreOutcome = channel.GenerateRestSdkJsonPayload(sessionId, serviceUrl, processIdentity.ConvertToCoreModel(), nodeId, coreCaseIdentity);

                    jsonPayload.ConvertFromCoreModel(coreOutcome);
                }

                return jsonPayload;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Retrieves a summary of a general list of Activities based on the specified Activity Query ID and Activity Field to Group By and merges the specified Activity Filter with
        /// the specified Activity Query ID.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="groupByField">The Activity Field to use group the result.</param>
        /// <param name="activityFilterOverride">The activity filter override used to override any filter value in the query defined by the query Id.</param>
        /// <returns>The collection of activities summary result.</returns>
        public ActivitiesSummaryResults GetActivitiesSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, ActivityField groupByField, JobActivityFilterOverride activityFilterOverride)
        {
            var activitiesSummaryResults = new ActivitiesSummaryResults();

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityFilterOverride jobActivityQueryFilterCoreModel = null;
                    // Query, override and group-by field are each converted only when present, and
                    // null is sent otherwise.
                    if (activityFilterOverride != null)
                    {
                        jobActivityQueryFilterCoreModel = activityFilterOverride.ConvertToCoreModel();
                    }

                    // Convert the group by field from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.ActivityField coreGroupByField = null;
                    if (groupByField != null)
                    {
                        coreGroupByField = groupByField.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Activities.ActivitiesSummaryResults coreActivitiesResult = channel.GetActivitiesSummaryWithQueryAndMergedFilter(sessionId, coreQueryIdentity, coreGroupByField, jobActivityQueryFilterCoreModel);

                    // Copy the results to the SDK model objects.
                    activitiesSummaryResults.ConvertFromCoreModel(coreActivitiesResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activitiesSummaryResults;
        }

        /// <summary>
        /// Retrieves a general list of Activities based on the specified Activity Query ID and merges the specified Activity Filter with
        /// the specified Activity Query ID.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a work session on the server.</param>
        /// <param name="queryIdentity">The query identity used to refine the result.</param>
        /// <param name="aggregateType">The aggregate type.</param>
        /// <param name="aggregateStandardField">The aggregate standard field.</param>
        /// <param name="aggregateMetadataField">The aggregate metadata field.</param>
        /// <param name="activityFilterOverride">The activity filter override used to override any filter value in the query defined by the query Id.</param>
        /// <returns>Aggregates of the activities result.</returns>
        public object GetActivitiesAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, short aggregateType, short aggregateStandardField, string aggregateMetadataField, JobActivityFilterOverride activityFilterOverride)
        {
            object queryResult = null;

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channel = activityService.CreateChannel();

                    // Convert the filter from the SDK model to the Core model
                    DalsaTix.Core.Model.Activities.JobActivityFilterOverride jobActivityQueryFilterCoreModel = null;
                    if (activityFilterOverride != null)
                    {
                        jobActivityQueryFilterCoreModel = activityFilterOverride.ConvertToCoreModel();
                    }

                    // Convert the queryIdentity from the SDK model to the Core model
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Same unchecked enum casts as GetActivitiesAggregateWithQuery, with the
                    // override merged into the stored query.
                    queryResult = channel.GetActivitiesAggregateWithQueryAndMergedFilter(sessionId, coreQueryIdentity, (AggregateFunction)aggregateType, (ActivityStandardField)aggregateStandardField, aggregateMetadataField, jobActivityQueryFilterCoreModel);
                    return queryResult;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
    }
}
