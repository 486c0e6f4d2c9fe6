/*
 * Records tenant activity history for completed, live, taken, locked and batches of live
 * activities. Each public method wraps a private builder in an Action and runs it through
 * PerformActionUsingTasks. That method runs it on the calling thread and passes any exception to
 * ExceptionHandler.ProcessException instead of letting it escape the try. Each builder logs the
 * job identity and tenant context, then fills a TenantActivityHistory through
 * PopulateTenantActHistoryDetails. It fixes the status and the timestamps that apply to that kind,
 * sets one Update flag where needed, and stores the record through a new TenantWriter.
 */
using System;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using Agility.Common.Validation;

namespace DalsaTix.Core.Activities
{
    public partial class TenantActivityHistoryProcessor
    {
        /// <summary>
        /// Adds history for tenant for completed activities, can be called asynchronously
        /// </summary>
        public void AddTenantActHistoryForCompleteAct(CompleteActivityInput completeActivityInput, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            // The lambda captures the arguments so the shared wrapper can run it and catch
            // failures from building or storing the record.
            Action action = () =>
            {
                AddHistoryForCompleteAct(completeActivityInput, tenantCode, machineName, deploymentName, environmentName);
            };
            // Control returns here after the history has been written or the exception has been
            // handled. Nothing is queued for later.
            PerformActionUsingTasks(action);
        }

        /// <summary>
        /// Adds history for tenant for live activities, can be called asynchronously
        /// </summary>
        public void AddTenantActHistoryForLiveAct(LiveActivity liveActivity, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            Action action = () =>
            {
                AddHistoryForLiveAct(liveActivity, tenantCode, machineName, deploymentName, environmentName);
            };
            PerformActionUsingTasks(action);
        }

        /// <summary>
        /// Adds history for tenant for taken activities, can be called asynchronously
        /// </summary>
        public void AddTenantActHistoryForTakenAct(JobActivity jobActivity, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            Action action = () =>
            {
                AddHistoryForTakenAct(jobActivity, tenantCode, machineName, deploymentName, environmentName);
            };
            PerformActionUsingTasks(action);
        }
        /// <summary>
        /// Adds history for tenant for locked activities, can be called asynchronously
        /// </summary>
        public void AddTenantActHistoryForLockedAct(LockedActivityCollection lockedActivityCollection, string tenantCode, string machineName, string deploymentName, string environmentName)
        {

            Action action = () =>
            {
                AddHistoryForLockedActivities(lockedActivityCollection, tenantCode, machineName, deploymentName, environmentName);
            };
            PerformActionUsingTasks(action);

        }

        /// <summary>
        /// Runs the whole batch inside one try. An exception on one activity stops the rest, while
        /// records already written stay written.
        /// </summary>
        public void AddTenantActHistoryForActivities(LiveActivityCollection liveActivites, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            Action action = () =>
            {              
                AddHistoryForActivities(liveActivites, tenantCode, machineName, deploymentName, environmentName);
            };
            PerformActionUsingTasks(action);

        }
        #region internal implementation
        /// <summary>
        /// Builds the Completed record from the input's identity and live summary, keeping its
        /// taken and pending times. Locked and suspended times are left null.
        /// </summary>
        private void AddHistoryForCompleteAct(CompleteActivityInput completeActivityInput, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            Logger.LogMessage("Populating Tenant Activity History Details For Complete Activity ", LogCategory.Information);
            // Ids are formatted with the invariant culture so the numbers read the same whatever
            // the thread's culture.
            Logger.LogMessage("Job Details for Complete Activity, Job Id: " + completeActivityInput.JobActivityIdentity.JobId +
                        ", Node Id: " + completeActivityInput.JobActivityIdentity.NodeId.ToString(CultureInfo.InvariantCulture) +
                        ", Epc:" + completeActivityInput.JobActivityIdentity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture)
                        , LogCategory.Information);
            Logger.LogMessage("tenant code: " + tenantCode + ", machine name: " + machineName + ", deployment name: " + deploymentName + ", environment name:" + environmentName, LogCategory.Information);
            // The arguments follow the helper's order, where environmentName comes before
            // deploymentName, unlike this method's own parameters.
            TenantActivityHistory tenantActivityHistory = this.PopulateTenantActHistoryDetails(
                                        completeActivityInput.JobActivityIdentity.JobId,
                                        completeActivityInput.JobActivityIdentity.NodeId,
                                        completeActivityInput.JobActivityIdentity.EmbeddedProcessCount,
                                        completeActivityInput.LiveActivitySummary.NodeName,
                                        completeActivityInput.LiveActivitySummary.NodeType,
                                        LiveActivityStatus.Completed,
                                        completeActivityInput.LiveActivitySummary.ActivityDueDate,
                                        completeActivityInput.LiveActivitySummary.TakenTime,
                                        completeActivityInput.LiveActivitySummary.PendingTime,
                                        null,
                                        null,
                                        tenantCode,
                                        machineName,
                                        environmentName,
                                        deploymentName
                                        );
            Logger.LogMessage("Before  adding Tenant Activity History Details For Complete Activity ", LogCategory.Information);
            // The helper sets no Update flags, so the completed record marks time-spent here and
            // copies the summary's seconds value.
            tenantActivityHistory.UpdateTimeSpentInSeconds = true;
            tenantActivityHistory.TimeSpentInSeconds = completeActivityInput.LiveActivitySummary.TimeSpentInSeconds;
            this.InternalAddTenantActivityHistory(tenantActivityHistory);
            Logger.LogMessage("After adding Tenant Activity History Details For Complete Activity ", LogCategory.Information);
        }
        /// <summary>
        /// Keeps the live activity's own status rather than forcing one. The taken time is null and
        /// the pending time comes from the activity. No Update flag is set.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Needed for logging")]
        private void AddHistoryForLiveAct(LiveActivity liveActivity, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            Logger.LogMessage("Populating Tenant Activity History Details for Live Activity  ", LogCategory.Information);
            Logger.LogMessage("Job Details for Live Activity, Job Id: " + liveActivity.Identity.JobId +
                                        ", Node Id: " + liveActivity.Identity.NodeId.ToString(CultureInfo.InvariantCulture) +
                                        ", Epc:" + liveActivity.Identity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture)
                                        , LogCategory.Information);

            Logger.LogMessage("tenant code: " + tenantCode + ", machine name: " + machineName + ", deployment name: " + deploymentName + ", environment name:" + environmentName, LogCategory.Information);

            TenantActivityHistory tenantActivityHistory = this.PopulateTenantActHistoryDetails(
                                        liveActivity.Identity.JobId,
                                        liveActivity.Identity.NodeId,
                                        liveActivity.Identity.EmbeddedProcessCount,
                                        liveActivity.NodeName,
                                        liveActivity.DesignTimeType,
                                        liveActivity.ActivityStatus,
                                        liveActivity.DueDate,
                                        null,
                                        liveActivity.PendingTime,
                                        null,
                                        null,
                                        tenantCode,
                                        machineName,
                                        environmentName,
                                        deploymentName);

            Logger.LogMessage("Before  adding Tenant Activity History Details For Live Activity  ", LogCategory.Information);
            this.InternalAddTenantActivityHistory(tenantActivityHistory);
            Logger.LogMessage("After adding Tenant Activity History Details For Live Activity  ", LogCategory.Information);
        }
        /// <summary>
        /// A taken activity is recorded with Pending status, as the log texts also say. It keeps
        /// its taken and pending times.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Needed for logging")]
        private void AddHistoryForTakenAct(JobActivity jobActivity, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            Logger.LogMessage("Populating Tenant Activity History Details for Pending Activity ", LogCategory.Information);
            Logger.LogMessage("Job Details for Pending Activity Job Id: " + jobActivity.JobId +
                                        ", Node Id: " + jobActivity.NodeId.ToString(CultureInfo.InvariantCulture) +
                                        ", Epc:" + jobActivity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture)
                                        , LogCategory.Information);

            Logger.LogMessage("tenant code: " + tenantCode + ", machine name: " + machineName + ", deployment name: " + deploymentName + ", environment name:" + environmentName, LogCategory.Information);

            TenantActivityHistory tenantActivityHistory = this.PopulateTenantActHistoryDetails(
                                        jobActivity.JobId,
                                        jobActivity.NodeId,
                                        jobActivity.EmbeddedProcessCount,
                                        jobActivity.ActivityName,
                                        jobActivity.DesignTimeType,
                                        LiveActivityStatus.Pending,
                                        jobActivity.DueDate,
                                        jobActivity.TakenTime,
                                        jobActivity.PendingTime,
                                        null,
                                        null,
                                        tenantCode,
                                        machineName,
                                        environmentName,
                                        deploymentName);

            Logger.LogMessage("Before  adding Tenant Activity History Details For Pending Activity ", LogCategory.Information);
            // Of the three Update flags, only the time-locked one is set for this kind.
            tenantActivityHistory.UpdateTimeLockedInSeconds = true;
            this.InternalAddTenantActivityHistory(tenantActivityHistory);
            Logger.LogMessage("After adding Tenant Activity History Details For Pending Activity ", LogCategory.Information);
        }

        /// <summary>
        /// Writes one Locked record per item in the collection. If the collection is empty, only
        /// the two log lines are written.
        /// </summary>
        private void AddHistoryForLockedActivities(LockedActivityCollection lockedActivityCollection, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            Logger.LogMessage("Populating Tenant Activity History Details for Locked Activities ", LogCategory.Information);
            Logger.LogMessage("tenant code: " + tenantCode + ", machine name: " + machineName + ", deployment name: " + deploymentName + ", environment name:" + environmentName, LogCategory.Information);
            foreach (LockedActivity lockedActivity in lockedActivityCollection)
            {
                // The name is passed as null, and the activity type enum is cast to short to fill
                // the design-time type. Only this path supplies a locked time.
                TenantActivityHistory tenantActivityHistory = this.PopulateTenantActHistoryDetails(
                                            lockedActivity.JobActivityIdentity.JobId,
                                            lockedActivity.JobActivityIdentity.NodeId,
                                            lockedActivity.JobActivityIdentity.EmbeddedProcessCount,
                                            null,
                                            (short)lockedActivity.ActivityType,
                                            LiveActivityStatus.Locked,
                                            lockedActivity.DueDate,
                                            null,
                                            lockedActivity.PendingDateTime,
                                            lockedActivity.LockedDateTime,
                                            null,
                                            tenantCode,
                                            machineName,
                                            environmentName,
                                            deploymentName);
                // Marks the time-pending value for update on each locked record before it is
                // stored.
                tenantActivityHistory.UpdateTimePendingInSeconds = true;
                this.InternalAddTenantActivityHistory(tenantActivityHistory);
            }
        }

        /// <summary>
        /// Reuses the single live path for each activity, so every item logs and writes its own
        /// record in collection order.
        /// </summary>
        private void AddHistoryForActivities(LiveActivityCollection liveActivites, string tenantCode, string machineName, string deploymentName, string environmentName)
        {
            foreach (LiveActivity liveActivity in liveActivites)
            {
                this.AddHistoryForLiveAct(liveActivity, tenantCode, machineName, deploymentName, environmentName);
            }
        }

        /// <summary>
        /// Copies its arguments into a new history object and nothing more. Every caller in this
        /// class passes null for the suspended time.
        /// </summary>
        private TenantActivityHistory PopulateTenantActHistoryDetails(
                                                        string jobId,
                                                        short nodeId,
                                                        short epc,
                                                        string nodeName,
                                                        short designTimeType,
                                                        LiveActivityStatus status,
                                                        DateTime? dueDateTime,
                                                        DateTime? takenTime,
                                                        DateTime? pendingDateTime,
                                                        DateTime? lockedDateTime,
                                                        DateTime? SuspendedDateTime,
                                                        string tenantCode,
                                                        string machineName,
                                                        string environmentName,
                                                        string deploymentName
                                                        )
        {

            TenantActivityHistory tenantActivityHistory = new TenantActivityHistory()
            {
                JobId = jobId,
                NodeId = nodeId,
                EmbeddedProcessCount = epc,
                Name = nodeName,
                DesignTimeType = designTimeType,
                ActivityStatus = status,
                PendingDateTime = pendingDateTime,
                DueDateTime = dueDateTime,
                TakenDateTime = takenTime,
                LockedDateTime = lockedDateTime,
                TenantCode = tenantCode,
                MachineName = machineName,
                EnvironmentName = environmentName,
                DeploymentName = deploymentName,
                SuspendedDateTime = SuspendedDateTime

            };
            return tenantActivityHistory;
        }
        /// <summary>
        /// A new TenantWriter is made for every record, so no writer state is shared between calls
        /// or loop passes.
        /// </summary>
        private void InternalAddTenantActivityHistory(TenantActivityHistory tenantActivityHistory)
        {
            TenantWriter writer = new TenantWriter();
            writer.AddTenantActivityHistory(tenantActivityHistory);
        }
        /// <summary>
        /// Despite the name, the action runs directly on the calling thread.
        /// </summary>
        private void PerformActionUsingTasks(Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception ex)
            {
                // Exceptions from building or writing history go to the shared handler instead of
                // straight up to the public caller.
                ExceptionHandler.ProcessException(ex);
            }
        }
        #endregion
    }
}
