/*
 * Converts exceptions from automatic activities into error information and reports the failures.
 * RaiseException decides whether a caller should rethrow: when not executing, it lets a fixed set
 * of remote-fault and internal codes pass without raising. SetErrorInfo must run before
 * ProcessException. It creates input.AutomaticActivityErrorInfo, picks an error code and builds a
 * message, fetching a missing process or activity name from the job and activity services.
 * ProcessException then adds job and node identity and hands the info to
 * ActivityExecutor.HandleAutomaticActivityFailure, unless the code is OK or counts as a normal or
 * job-evaluation error.
 */
namespace DalsaTix.Core.Exception
{
    using System.ServiceModel;

    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.ThreadPools;

    using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;

    /// <summary>
    /// Has no fields, so state passes between the methods only through the ActivityExceptionInput
    /// object that callers give to SetErrorInfo and then to ProcessException.
    /// </summary>
    public static class ActivityExceptionProcessor
    {
        /// <summary>
        /// Raises the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="executing">if set to <c>true</c> [executing].</param>
        /// <returns>Bool</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "name is suitable in ths context")]
        public static bool RaiseException(System.Exception exception, bool executing)
        {
            // Defaults to true, so the result is true while executing and for any exception that
            // is neither a FaultException nor a UserException, including a null exception.
            bool shouldRaiseException = true;

            // Error codes are filtered only when the activity is not executing; during execution
            // every exception is raised.
            if (false == executing)
            {
                // The as-cast yields null for other exception types and for a null exception,
                // which sends control to the UserException check.
                FaultException faultException = exception as FaultException;
                if (null != faultException)
                {
                    ErrorCode errorCode = ErrorCode.Unknown;
                    // The fault code name is parsed case-insensitively against ErrorCode, so a
                    // name such as "internalsystemerror" matches InternalSystemError and gives
                    // false. A name that does not parse makes validErrorCode false, and
                    // CheckErrorCode then returns true.
                    bool validErrorCode = System.Enum.TryParse(faultException.Code.Name, true, out errorCode);

                    shouldRaiseException = CheckErrorCode(errorCode, validErrorCode);
                }
                else
                {
                    var ufException = exception as UserException;
                    if (null != ufException)
                    {
                        // A UserException carries a typed ErrorCode, so it is always passed as
                        // valid and only its value decides the result.
                        shouldRaiseException = CheckErrorCode(ufException.ErrorCode, true);
                    }
                }
            }

            return shouldRaiseException;
        }

        /// <summary>
        /// Does nothing for null input. It replaces any existing AutomaticActivityErrorInfo and
        /// reads input.Exception.Message, so input.Exception must be non-null. Logging is skipped
        /// in Azure and for the ServerValidationErrorNotConnected fault code.
        /// </summary>
        public static void SetErrorInfo(Core.Model.Activities.ActivityExceptionInput input)
        {
            if (input != null)
            {
                if (!ConfigSettings.IsAzure() && ExceptionHandler.GetFaultExceptionCode(input.Exception) != ErrorCode.ServerValidationErrorNotConnected) // No errors in Azure
                {
                    ExceptionHandler.LogException(input.Exception);
                }

                // The generic code and the raw message set here are the fallback.
                // GetErrorStringForActivity later reads this ErrorMessage as the inner message, so
                // it must be assigned before any error string is built.
                input.AutomaticActivityErrorInfo = new Core.Model.CustomException.AutomaticActivityErrorInfo();
                input.AutomaticActivityErrorInfo.ErrorCode = ErrorCode.BPActivityFailedWithError;
                input.AutomaticActivityErrorInfo.ErrorMessage = input.Exception.Message;

                input.AutomaticActivityErrorInfo.CustomData = input.CustomData;
                
                if (input.Exception is UserException)
                {
                    UserException ufException = (UserException)input.Exception;

                    // The user code is copied before the normal-error check so that the formatted
                    // message below reports it.
                    input.AutomaticActivityErrorInfo.ErrorCode = ufException.ErrorCode;

                    if (ExceptionHandler.IsNormalSystemError(ufException.ErrorCode, input.Executing))
                    {
                        // A normal system error ends with OK and keeps the raw message, which
                        // makes ProcessException skip failure handling for this input.
                        input.AutomaticActivityErrorInfo.ErrorCode = ErrorCode.OK;
                        return;
                    }
                    else
                    {
                        // GetErrorStringForActivity reads the ErrorCode and ErrorMessage already
                        // set on the info, then this line overwrites the message with the
                        // formatted text.
                        input.AutomaticActivityErrorInfo.ErrorMessage = GetErrorStringForActivity(input);
                    }
                }
                else if (input.Exception is Common.ErrorHandling.SystemException)
                {
                    // The exception is handed to ExceptionHandler.ProcessException before its own
                    // ErrorCode replaces the generic code.
                    ExceptionHandler.ProcessException(input.Exception);
                    SystemException sysException = input.Exception as SystemException;
                    input.AutomaticActivityErrorInfo.ErrorCode = sysException.ErrorCode;
                    input.AutomaticActivityErrorInfo.ErrorMessage = GetErrorStringForActivity(input);
                }
                else
                {
                    // Any other exception keeps the generic BP code, but its message is still
                    // expanded into the formatted activity string.
                    input.AutomaticActivityErrorInfo.ErrorCode = ErrorCode.BPActivityFailedWithError;
                    input.AutomaticActivityErrorInfo.ErrorMessage = GetErrorStringForActivity(input);
                }
            }
        }

        /// <summary>
        /// Processes the exception.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>Int</returns>
        public static int ProcessException(Core.Model.Activities.ActivityExceptionInput input)
        {
            // Returns 0 for null input or when SetErrorInfo has not created the error info yet.
            if (input != null && input.AutomaticActivityErrorInfo != null)
            {
                //// Valid error, not handled in any way until now
                if (input.AutomaticActivityErrorInfo.ErrorCode != ErrorCode.OK &&
                    !ExceptionHandler.IsNormalSystemError(input.AutomaticActivityErrorInfo.ErrorCode, input.Executing) && !ExceptionHandler.IsJobEvaluationError(input.AutomaticActivityErrorInfo.ErrorCode, input.Executing))
                {
                    // JobActivityIdentity must be non-null from here on, because the job identity
                    // and node identity are both built from its fields.
                    JobIdentity jobIdentity = new JobIdentity(input.JobActivityIdentity.JobId, input.JobActivityIdentity.SubJobId, input.JobActivityIdentity.EmbeddedProcessCount);
                    Core.Model.Nodes.NodeIdentity processActivityIdentity = new Core.Model.Nodes.NodeIdentity();
                    processActivityIdentity.Id = input.JobActivityIdentity.NodeId;
                    processActivityIdentity.Name = input.JobActivityIdentity.NodeName;
                    // The node type is derived from the activity type, not read from the input.
                    processActivityIdentity.NodeType = Enums.GetNodeTypeFromActivityType(input.ActivityType);
                    processActivityIdentity.SubNodeId = input.JobActivityIdentity.SubNodeId;

                    input.AutomaticActivityErrorInfo.JobIdentity = jobIdentity;
                    input.AutomaticActivityErrorInfo.NodeIdentity = processActivityIdentity;
                    input.AutomaticActivityErrorInfo.ActivityType = Enums.GetLiveActivityTypeFromActivityType(input.ActivityType, true, false, false, false, false, false, false, false);
                    input.AutomaticActivityErrorInfo.EmbeddedProcessCount = input.JobActivityIdentity.EmbeddedProcessCount;

                    input.AutomaticActivityErrorInfo.MethodNo = input.MethodName;
                    // Every failure reported through this path asks for the activity to be
                    // cancelled.
                    input.AutomaticActivityErrorInfo.CancelActivity = true;

                    input.AutomaticActivityErrorInfo.ProgramId = input.AssemblyId;
                    input.AutomaticActivityErrorInfo.ErrorCode = input.AutomaticActivityErrorInfo.ErrorCode;

                    // DesignTimeType and Process are copied only when a JobActivity is present;
                    // otherwise they are left unset on the new info.
                    if (input.JobActivity != null)
                    {
                        input.AutomaticActivityErrorInfo.DesignTimeType = input.JobActivity.DesignTimeType;
                        input.AutomaticActivityErrorInfo.Process = input.JobActivity.Process;
                    }

                    // A new executor is created for each reported failure and receives the filled
                    // info together with the original activity type.
                    ActivityExecutor activityExecutor = new ActivityExecutor();
                    activityExecutor.HandleAutomaticActivityFailure(input.AutomaticActivityErrorInfo, input.ActivityType);
                }

                // Returns the final code whether or not the failure was reported. For example, a
                // normal error that SetErrorInfo turned into OK returns (int)ErrorCode.OK here.
                return (int)input.AutomaticActivityErrorInfo.ErrorCode;
            }
            return 0;
        }

        /// <summary>
        /// Gets the error string for activity.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>String</returns>
        private static string GetErrorStringForActivity(Core.Model.Activities.ActivityExceptionInput input)
        {
            // Every branch of the switch below assigns returnString, so the empty value is never
            // returned.
            string returnString = string.Empty;

            //// set process name, activity name
            PopulateProcessNameAndActivityName(input);
            // The process and activity names are filled in first because all three message formats
            // below include ProcessName and ActivityName.
            string activityTypeDescription = string.Empty;

            // There are three formats. AI uses the design-time type description, and DA passes the
            // activity type; both include the assembly id and method name. The default format
            // omits the assembly and method and uses the BP error code.
            switch (input.ActivityType)
            {
                case ActivityType.AI:
                    {
                        // Without a JobActivity there is no design-time type, so the enum name of
                        // the activity type is used in its place.
                        if (input.JobActivity != null)
                        {
                            activityTypeDescription = EnumDescriptor.GetActivityDesignTimeTypeDescription(input.JobActivity.DesignTimeType);
                        }
                        else
                        {
                            activityTypeDescription = input.ActivityType.ToString();
                        }

                        returnString = ErrorStrings.GetErrorString(
                            ErrorCode.AIActivityFailedWithError,
                            activityTypeDescription,
                            input.AssemblyId,
                            input.MethodName,
                            input.AutomaticActivityErrorInfo.ErrorCode,
                            input.AutomaticActivityErrorInfo.ErrorMessage,
                            input.JobActivityIdentity.JobId,
                            input.ProcessName,
                            input.JobActivityIdentity.NodeId,
                            input.ActivityName);
                        break;
                    }

                case ActivityType.DA:
                    {
                        returnString = ErrorStrings.GetErrorString(
                            ErrorCode.DAActivityFailedWithError,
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
                    }
                // Arguments follow the order shown in the template comment, so any change to the
                // BP error string must keep this order.
                default:
                    {
                        //// _activityType _errorCode _jobID _processName _activityNodeId _activityName
                        returnString = ErrorStrings.GetErrorString(
                            ErrorCode.BPActivityFailedWithError,
                            input.ActivityType,
                            input.AutomaticActivityErrorInfo.ErrorCode,
                            input.AutomaticActivityErrorInfo.ErrorMessage,
                            input.JobActivityIdentity.JobId,
                            input.ProcessName,
                            input.JobActivityIdentity.NodeId,
                            input.ActivityName);

                        break;
                    }
            }

            return returnString;
        }

        /// <summary>
        /// Populates the name of the process and activity.
        /// </summary>
        /// <param name="input">The input.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this is required to avoid multiple exceptions")]
        private static void PopulateProcessNameAndActivityName(Core.Model.Activities.ActivityExceptionInput input)
        {
            // A name is looked up only when it is missing, so a name supplied by the caller, or a
            // placeholder from an earlier failed lookup, is kept.
            if (string.IsNullOrEmpty(input.ProcessName))
            {
                // The channel factory is disposed when the block ends; it and the channel are
                // created outside the try, so failures while creating them propagate to the
                // caller.
                using (CoreServiceChannelFactory<IJobService> chFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = chFactory.CreateChannel();
                    JobIdentity jobIdentity = new JobIdentity(input.JobActivityIdentity.JobId, input.JobActivityIdentity.SubJobId, input.JobActivityIdentity.EmbeddedProcessCount);
                    try
                    {
                        // The lookup runs under the system session id and uses the same job,
                        // sub-job and embedded-process-count identity that ProcessException
                        // builds.
                        ProcessIdentity processIdentity = jobService.GetJobProcessIdentity(CoreWorkerData.SystemSessionId, jobIdentity);
                        // A null result leaves ProcessName empty, and only an exception from the
                        // call sets the placeholder text.
                        if (processIdentity != null)
                        {
                            input.ProcessName = processIdentity.Name;
                        }
                    }
                    catch (System.Exception)
                    {
                        //// this means process cannot be found..
                        input.ProcessName = "Could not find process";
                    }
                }
            }

            if (string.IsNullOrEmpty(input.ActivityName))
            {
                // This follows the same pattern as the process lookup: a disposed factory, only
                // the service call inside the try, and the node name taken from the returned live
                // activity.
                using (CoreServiceChannelFactory<IActivityService> chFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService activityService = chFactory.CreateChannel();
                    try
                    {
                        Core.Model.Activities.LiveActivity processActivity = activityService.GetActivityDetails(CoreWorkerData.SystemSessionId, input.JobActivityIdentity, false);
                        // A null activity leaves ActivityName empty; an exception from
                        // GetActivityDetails sets the placeholder instead.
                        if (processActivity != null)
                        {
                            input.ActivityName = processActivity.NodeName;
                        }
                    }
                    catch (System.Exception)
                    {
                        //// this means activity cannot be found..
                        input.ActivityName = "Could not find activity";
                    }
                }
            }
        }

        /// <summary>
        /// Checks the error code.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="validErrorCode">if set to <c>true</c> [valid error code].</param>
        /// <returns>Checked condition</returns>
        private static bool CheckErrorCode(ErrorCode errorCode, bool validErrorCode)
        {
            // The result is true unless the code is valid and belongs to the listed set.
            bool shouldRaiseException = true;

            // When parsing failed, errorCode holds whatever TryParse produced and is ignored.
            if (validErrorCode)
            {
                // Eight codes suppress raising. Two of them differ only in the casing of AWF/Awf,
                // and both are matched separately.
                if (errorCode == ErrorCode.FaultFromRemote
                    || errorCode == ErrorCode.ServerValidationErrorFaultFromRemoteService
                    || errorCode == ErrorCode.ServerValidationErrorFaultFromRemoteServiceSendProcessToAWFServerFailed
                    || errorCode == ErrorCode.ServerValidationErrorFaultFromRemoteServiceTerminateJobFailed
                    || errorCode == ErrorCode.ServerValidationErrorFaultFromRemoteServiceTerminateJobsFailed
                    || errorCode == ErrorCode.ServerValidationErrorFaultFromRemoteServiceSendProcessToAwfServerFailed
                    || errorCode == ErrorCode.InternalSystemError
                    || errorCode == ErrorCode.ServerValidationErrorDownloadProcessNotApproved)
                {
                    shouldRaiseException = false;
                }
            }

            return shouldRaiseException;
        }
    }
}
