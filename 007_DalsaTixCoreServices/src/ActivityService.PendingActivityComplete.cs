/*
 * Completes a pending activity. It updates the pending and saved activity status in the database
 * with retries, merges output variables with any saved activity XML, converts their values, and
 * passes the result to CompleteActivity. If anything fails after the status update, it tries to
 * restore the earlier live status and then rethrows. The file also checks a job activity filter's
 * enum values and allowed design types, and checks that a non-system session's user may execute a
 * query.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common;
using DalsaTix.Core.Model.Resources;
using System;
using DalsaTix.Common.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Enumerations;
using System.ServiceModel.Activation;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class ActivityService : DefaultServiceBehavior, IActivityService
    {
        private void InternalPendingActivityComplete(
            string sessionId,
            JobActivityIdentity jobActivityIdentity,
            JobActivityOutput jobActivityOutput,
            ResourceIdentity resourceIdentity,
            Model.Enumerations.DataFormat dataFormat)
        {
            // This flag lets the catch block undo the status change only when the database write
            // actually succeeded.
            var isLiveActivityUpdated = false;
            LiveActivityExtraData liveActivityExtraData = null;

            try
            {
                // The write goes through RetryHandler using the database retry count. If every
                // attempt fails, the exception reaches the catch while the flag is still false, so
                // no rollback is tried.
                RetryHandler.ExecuteAction(() =>
                {
                    var jobWriter = new JobWriter();
                    liveActivityExtraData = jobWriter.UpdatePendingAndSavedActivityStatus(jobActivityIdentity, resourceIdentity);
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);

                // This line is reached only when ExecuteAction returned without throwing.
                isLiveActivityUpdated = true;

                // When there is no saved activity XML, the caller's output is passed to
                // CompleteActivity unchanged.
                if (!string.IsNullOrWhiteSpace(liveActivityExtraData.SavedActivityXml))
                {
                    var inputOutputVariables = new InputOutputVariables();
                    // Output variables from the caller are used first. The activity's stored
                    // output variables are read only when the caller's list is null or empty.
                    if (jobActivityOutput.OutputVariables != null && System.Linq.Enumerable.Any(jobActivityOutput.OutputVariables))
                    {
                        inputOutputVariables.OutputVariables = jobActivityOutput.OutputVariables;
                    }
                    else
                    {
                        var variableReader = new VariableReader();
                        inputOutputVariables = variableReader.GetActivityInputOutputVariables(null, jobActivityIdentity, true, VariableInputOutput.Output, false, resourceIdentity);
                    }

                    var variableProcessor = new JobVariableProcessor();
                    // The saved activity XML is applied to the gathered variables before they go
                    // back into the output.
                    variableProcessor.ProcessSavedVariables(liveActivityExtraData.SavedActivityXml, inputOutputVariables);

                    // The merged list replaces the caller's outputs, so CompleteActivity sees it,
                    // and each value is converted to its declared VariableType.
                    jobActivityOutput.OutputVariables = inputOutputVariables.OutputVariables;
                    foreach (var outputVariable in jobActivityOutput.OutputVariables)
                    {
                        outputVariable.Value = VariableConverter.ConvertVariableValue(outputVariable.Value, outputVariable.VariableType);
                    }
                }

                CompleteActivity(sessionId, jobActivityIdentity, jobActivityOutput, dataFormat);
            }
            catch (Exception)
            {
                // The rollback writes back liveActivityExtraData.ActivityStatus, the status value
                // returned by the earlier update.
                if (isLiveActivityUpdated)
                {
                    try
                    {
                        RetryHandler.ExecuteAction(() =>
                        {
                            var activityWriter = new ActivityWriter();
                            activityWriter.UpdateLiveActivityStatus(jobActivityIdentity, liveActivityExtraData.ActivityStatus);
                        }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                    }
                    catch (Exception innerException)
                    {
                        // A rollback failure is ignored only when its message equals the
                        // connection pool timeout error string. Any other rollback failure is
                        // rethrown and replaces the original exception.
                        if (innerException.Message != ErrorStrings.GetErrorString(ErrorCode.ConnectionPoolTimeoutExpired))
                        {
                            throw;
                        }
                    }
                }

                // After a rollback that succeeded or was ignored, the original exception
                // propagates.
                throw;
            }
        }

        /// <summary>
        /// Throws a user exception at the first failed check. The checks run in this order: pending
        /// time filter, assigned resource filter, then design type, which is checked only when
        /// UseActivityDesignType is set.
        /// </summary>
        private void ValidateJobActivityFilter(JobActivityFilter jobActivityFilter)
        {
            if (!Enum.IsDefined(typeof(PendingTimeFilterType), jobActivityFilter.PendingTimeFilter))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidPendingTimeFilterType, null);
            }

            if (!Enum.IsDefined(typeof(DynamicResourceFilterType), jobActivityFilter.AssignedResourceFilter))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDynamicResourceFilterType, null);
            }

            if (jobActivityFilter.UseActivityDesignType)
            {
                if (!Enum.IsDefined(typeof(NodeType), jobActivityFilter.ActivityDesignType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidActivityDesignType, null);
                }

                // These design types are defined values but are not accepted for filtering, so
                // they get the same error as an undefined value.
                if (jobActivityFilter.ActivityDesignType == NodeType.Calculation ||
                    jobActivityFilter.ActivityDesignType == NodeType.Decision ||
                    jobActivityFilter.ActivityDesignType == NodeType.JobWait ||
                    jobActivityFilter.ActivityDesignType == NodeType.Finish ||
                    jobActivityFilter.ActivityDesignType == NodeType.StartTerminate ||
                    jobActivityFilter.ActivityDesignType == NodeType.TimerWait ||
                    jobActivityFilter.ActivityDesignType == NodeType.Trigger ||
                    jobActivityFilter.ActivityDesignType == NodeType.TryCatch)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidActivityDesignType, null);
                }
            }
        }

        /// <summary>
        /// Returns nothing and only throws. The system session skips the check, and any other
        /// session fails with the query's name when no Execute permission is found for the
        /// logged-on user.
        /// </summary>
        private void GetQueryPermissionTypeForResource(string sessionId, ResourceIdentity logonUser, Query query)
        {
            if (sessionId != GlobalSettings.SystemSessionId)
            {
                var queryReader = new QueryReader();
                var accessPermission = queryReader.GetQueryAccessPermission(query.Identity, logonUser.Id, QueryAccessPermissionType.Execute);
                if (accessPermission == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RequestorDoesntHaveProperAccessForExecutingQuery, null, query.Identity.Name);
                }
            }
        }
    }
}
