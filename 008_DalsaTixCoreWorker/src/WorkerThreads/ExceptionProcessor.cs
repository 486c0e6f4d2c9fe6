/*
 * Turns exceptions raised while a worker runs an automatic activity into error codes, messages and
 * failure handling. RaiseException decides whether a fault thrown during execution carries a queue
 * or slot capacity code, which is then left to throttle logic instead of being raised again.
 * SetErrorInfo builds a new AutomaticActivityErrorInfo on the input from the exception's type.
 * ProcessException reads that info, adds job and node identities, passes the failure to an
 * ActivityExecutor and returns the code as a number, so SetErrorInfo must run first. Messages come
 * from ErrorStrings after any missing process or activity name is looked up over job and activity
 * service channels.
 */
namespace DalsaTix.Core.Worker.WorkerThreads
{
    #region -   Using Directives  -

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CustomException;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;

    using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;
    using SystemException = DalsaTix.Common.ErrorHandling.SystemException;

    #endregion

    /// <summary>
    ///     The exception processor.
    /// </summary>
    public static class ExceptionProcessor
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Determines if the exception should be raised or not.
        /// </summary>
        /// <param name="exception">
        ///     The exception.
        /// </param>
        /// <param name="executing">
        /// The executing.
        /// </param>
        /// <returns>
        ///     True to continue raising exception, false to handle in throttle logic.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1030:UseEventsWhereAppropriate",
            Justification = "name is suitable in ths context")]
        public static bool RaiseException(Exception exception, bool executing)
        {
            // Starts as true, so the exception is raised when not executing, when it is not a
            // FaultException, or when its code name does not parse.
            bool returnValue = true;
            if (executing)
            {
                var faultException = exception as FaultException;
                if (faultException != null)
                {
                    var errorCode = ErrorCode.UnknownCode;
                    // Parses the fault code's Name without regard to case; a name such as
                    // "activityqueuelimitreached" becomes ActivityQueueLimitReached and so leads
                    // to false, while a name matching no member leaves success false.
                    bool success = Enum.TryParse(faultException.Code.Name, true, out errorCode);
                    if (success)
                    {
                        // All eight codes describe full activity slots, queue limits or queued
                        // activities, and only these return false so that the caller throttles
                        // instead of raising.
                        if (errorCode == ErrorCode.TooManyActivitiesOnSubNode
                            || errorCode == ErrorCode.ServerNoActivitySlotsOrActivityCurrentlyQueued
                            || errorCode == ErrorCode.ActivityQueueLimitReached
                            || errorCode == ErrorCode.TooManyActivitiesOnLocalSubNode
                            || errorCode == ErrorCode.TooManyActivitiesOnLocalSubNodeDueToQueued
                            || errorCode == ErrorCode.TooActivitiesOnSubNodeOrServerDueToQueued
                            || errorCode == ErrorCode.ActivityIsCurrentlyQueued
                            || errorCode == ErrorCode.ActivityQueueNotFound)
                        {
                            returnValue = false;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// The set error info.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        public static void SetErrorInfo(ActivityExceptionInput input)
        {
            // A null input is ignored and no error info is created.
            if (input != null)
            {
#pragma warning disable 612, 618
                // Logging of the raw exception is skipped whenever ConfigSettings.IsAzure returns
                // true.
                if (!DalsaTix.Common.Configuration.ConfigSettings.IsAzure())
                {
                    ExceptionHandler.LogException(input.Exception);
                }

                // A new info object replaces any earlier one, starting as Unknown with the raw
                // exception message; GetErrorStringForActivity reads both fields, so they must be
                // set before it is called.
                input.AutomaticActivityErrorInfo = new AutomaticActivityErrorInfo();
                input.AutomaticActivityErrorInfo.ErrorCode = ErrorCode.Unknown;
                input.AutomaticActivityErrorInfo.ErrorMessage = input.Exception.Message;
                if (input.Exception is UserException)
                {
                    var userEx = (UserException)input.Exception;
                    input.AutomaticActivityErrorInfo.ErrorCode = userEx.ErrorCode;
                    // If the user exception's code counts as a normal system error for the current
                    // executing state, the code is set to Success and the raw message kept, which
                    // makes ProcessException skip failure handling.
                    if (ExceptionHandler.IsNormalSystemError(userEx.ErrorCode, input.Executing))
                    {
                        input.AutomaticActivityErrorInfo.ErrorCode = ErrorCode.Success;
                        return; ////this is expected when this occurs
                    }

                    // The formatted message is built from the user exception's own code and raw
                    // message, which were stored just above.
                    input.AutomaticActivityErrorInfo.ErrorMessage = GetErrorStringForActivity(input);
                }
                else if (input.Exception is SystemException)
                {
                    ExceptionHandler.ProcessException(input.Exception); //// logs exception
                    // The type test above guarantees this cast succeeds.
                    var systemEx = input.Exception as SystemException;
                    input.AutomaticActivityErrorInfo.ErrorCode = systemEx.ErrorCode;
                    input.AutomaticActivityErrorInfo.ErrorMessage = GetErrorStringForActivity(input);
                }
                else
                {
                    // Any other exception type keeps Unknown as its code, and only the message is
                    // reformatted.
                    input.AutomaticActivityErrorInfo.ErrorCode = ErrorCode.Unknown;
                    input.AutomaticActivityErrorInfo.ErrorMessage = GetErrorStringForActivity(input);
                }
#pragma warning restore 612, 618
            }
        }

        /// <summary>
        /// The process exception.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public static int ProcessException(ActivityExceptionInput input)
        {
#pragma warning disable 612, 618
            // Returns 0 when the input or its error info is null, which also covers the null input
            // that SetErrorInfo ignores.
            if (input != null && input.AutomaticActivityErrorInfo != null)
            {
                // Failure handling runs only for codes that are not Success, not a normal system
                // error and not a job evaluation error for the current executing state; in every
                // other case the code is only returned.
                if (input.AutomaticActivityErrorInfo.ErrorCode != ErrorCode.Success //// don't raise fault to cancel when success (but had error)
                    && !ExceptionHandler.IsNormalSystemError(input.AutomaticActivityErrorInfo.ErrorCode, input.Executing)
                    && !ExceptionHandler.IsJobEvaluationError(input.AutomaticActivityErrorInfo.ErrorCode, input.Executing))
                {
                    // JobActivityIdentity must be set here, since both identities are built from
                    // its fields.
                    var jobIdentity = new JobIdentity(input.JobActivityIdentity.JobId, input.JobActivityIdentity.SubJobId, input.JobActivityIdentity.EmbeddedProcessCount);
                    var nodeIdentity = new NodeIdentity();
                    nodeIdentity.Id = input.JobActivityIdentity.NodeId;
                    nodeIdentity.Name = input.JobActivityIdentity.NodeName;
                    // The node type is derived from the activity type rather than read from the
                    // identity.
                    nodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(input.ActivityType);
                    nodeIdentity.SubNodeId = input.JobActivityIdentity.SubNodeId;
                    input.AutomaticActivityErrorInfo.JobIdentity = jobIdentity;
                    input.AutomaticActivityErrorInfo.NodeIdentity = nodeIdentity;
                    // Converts the activity type with fixed flag arguments, of which only the
                    // first is true.
                    input.AutomaticActivityErrorInfo.ActivityType = Enums.GetLiveActivityTypeFromActivityType(input.ActivityType, true, false, false, false, false, false, false, false);
                    input.AutomaticActivityErrorInfo.EmbeddedProcessCount = input.JobActivityIdentity.EmbeddedProcessCount;
                    input.AutomaticActivityErrorInfo.MethodNo = input.MethodName;
                    // Every failure that reaches this branch is marked for cancellation.
                    input.AutomaticActivityErrorInfo.CancelActivity = true;
                    input.AutomaticActivityErrorInfo.ProgramId = input.AssemblyId;
                    input.AutomaticActivityErrorInfo.ErrorCode = input.AutomaticActivityErrorInfo.ErrorCode;
                    // DesignTimeType stays unset when there is no JobActivity.
                    if (input.JobActivity != null)
                    {
                        input.AutomaticActivityErrorInfo.DesignTimeType = input.JobActivity.DesignTimeType;
                    }

                    // A new executor is created for each failure and receives the filled error
                    // info together with the original activity type.
                    var activityExecutor = new DalsaTix.Core.Activities.ActivityExecutor();
                    activityExecutor.HandleAutomaticActivityFailure(input.AutomaticActivityErrorInfo, input.ActivityType);
                }

                // The code is narrowed to short before being widened to int, so the number matches
                // the enum value only inside short's range; it is returned even when handling was
                // skipped, such as 0 for Success if Success is 0.
                return (short)input.AutomaticActivityErrorInfo.ErrorCode;
#pragma warning restore 612, 618
            }

            return 0;
        }

        #endregion

        #region -   Methods  -

        /// <summary>
        /// For a Emailing, DMS, Messaging activities or no response failures to call we insert a string in here we want to populate
        /// as the activity name, due to our fault policy swapping activities as needed we don't have the actual assembly id or method id
        /// for the failed activity until here - re-format the string for those with populated after the protected exceptiont.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string GetErrorStringForActivity(ActivityExceptionInput input)
        {
            // Returns a message that ErrorStrings builds from a template chosen by the activity
            // type, with names filled in first.
            string error = string.Empty;
            // Names are resolved before formatting because every template below takes ProcessName
            // and ActivityName, and resolving them may call remote services.
            PopulateProcessNameAndActivityName(input);
            switch (input.ActivityType)
            {
                // DMS activities use the UnknownActivityCallFailed template and pass the assembly
                // id before the method name.
                case ActivityType.DMS:
                    error = ErrorStrings.GetErrorString(
                        ErrorCode.UnknownActivityCallFailed,
                        input.ActivityType,
                        input.AssemblyId,
                        input.MethodName,
                        input.AutomaticActivityErrorInfo.ErrorCode,
                        input.AutomaticActivityErrorInfo.ErrorMessage,
                        input.JobActivityIdentity.JobId,
                        input.ProcessName,
                        input.JobActivityIdentity.NodeId,
                        input.ActivityName);
                    break;
                // Messaging passes the method name before the assembly id, the reverse of the DMS
                // case, so the template's argument order decides which one goes where.
                case ActivityType.Messaging:
                     error = ErrorStrings.GetErrorString(
                        ErrorCode.MessagingActivityCallFailed,
                        input.ActivityType,
                        input.MethodName,
                        input.AssemblyId,
                        input.AutomaticActivityErrorInfo.ErrorCode,
                        input.AutomaticActivityErrorInfo.ErrorMessage,
                        input.JobActivityIdentity.JobId,
                        input.ProcessName,
                        input.JobActivityIdentity.NodeId,
                        input.ActivityName);
                    break;
                // Other activity types use the Unknown template, which takes neither an assembly
                // id nor a method name.
                default:
                    error = ErrorStrings.GetErrorString(
                        ErrorCode.Unknown,
                        input.ActivityType,
                        input.AutomaticActivityErrorInfo.ErrorCode,
                        input.AutomaticActivityErrorInfo.ErrorMessage,
                        input.JobActivityIdentity.JobId,
                        input.ProcessName,
                        input.JobActivityIdentity.NodeId,
                        input.ActivityName);
                    break;
            }

            return error;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this is required to avoid multiple exceptions")]
        private static void PopulateProcessNameAndActivityName(ActivityExceptionInput input)
        {
            // The process name is looked up only when it is missing; the using block disposes the
            // channel factory after the call.
            if (string.IsNullOrEmpty(input.ProcessName))
            {
                using (CoreServiceChannelFactory<IJobService> jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService channelIJobService = jobService.CreateChannel();
                    JobIdentity workerJobIdentity = new JobIdentity(input.JobActivityIdentity.JobId, input.JobActivityIdentity.SubJobId, input.JobActivityIdentity.EmbeddedProcessCount);
                    try
                    {
                        // The lookup runs under the worker's system session rather than a user
                        // session.
                        var processIdentity = channelIJobService.GetJobProcessIdentity(CoreWorker.SystemSessionId, workerJobIdentity);
                        if (processIdentity != null)
                        {
                            input.ProcessName = processIdentity.Name;
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure of the call is swallowed and stored as placeholder text, so
                        // formatting always goes on; a null result instead leaves the name empty.
                        input.ProcessName = "Could not find process";
                    }
                }
            }

            // The activity name is resolved the same way, through the activity service, and only
            // when it is empty.
            if (string.IsNullOrEmpty(input.ActivityName))
            {
                using (CoreServiceChannelFactory<IActivityService> jobService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService channelIJobService = jobService.CreateChannel();
                    try
                    {
                        // Only the name is read, so no description is asked for.
                        var liveActivityDetails = channelIJobService.GetActivityDetails(CoreWorker.SystemSessionId, input.JobActivityIdentity, false);
                        if (liveActivityDetails != null)
                        {
                            // The activity name is taken from the details' NodeName.
                            input.ActivityName = liveActivityDetails.NodeName;
                        }
                    }
                    catch (Exception)
                    {
                        // As with the process name, a failed call is replaced by placeholder text
                        // instead of being raised.
                        input.ActivityName = "Could not find activity";
                    }
                }
            }
        }

        #endregion
    }
}
