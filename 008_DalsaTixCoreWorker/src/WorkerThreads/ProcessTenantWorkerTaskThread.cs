/*
 * Runs one tenant worker task on a pooled thread by calling the tenant configuration service
 * operation that matches the task type. SetData must be called first to supply the task and pool.
 * Run then opens a service channel factory, creates a proxy, dispatches on the task type, and
 * reports completion for the system tasks that need it. Identify lets the pool find the thread
 * that holds a given task by comparing identity ids. Any exception raised in Run is passed to the
 * exception handler rather than thrown to the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Worker.ThreadPools;
namespace DalsaTix.Core.Worker.WorkerThreads
{
    public class ProcessTenantWorkerTaskThread : CriticalSectionThread
    {
        /// <summary>
        /// Assigned by SetData; Run and Identify both read it, so SetData has to come before Run.
        /// </summary>
        WorkerTask workerTask;

        /// <summary>
        /// Starts as a new pool and is replaced by the pool passed to SetData.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields"
          , Justification = "ok")]
        TenantWorkerThreadPool threadPools = new TenantWorkerThreadPool();

        /// <summary>
        /// Only records the pool name; the task itself arrives later through SetData.
        /// </summary>
        public ProcessTenantWorkerTaskThread(string threadPoolName)
        {
            this.ThreadPoolName = threadPoolName;
        }

        /// <summary>
        /// Main run site for this thread
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all exceptions")]
        public override void Run()
        {
            try
            {
                // 86400 seconds is 24 hours, so the timeout is set one day after the moment Run
                // starts.
                this.TimeoutTime = DateTime.Now.AddSeconds(86400);

                // The factory is disposed when this block ends, so the proxy created from it is
                // used only inside the block.
                using (CoreServiceChannelFactory<ITenantConfigurationService> tenantConfigurationServiceChannelFactory =
                  CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    ITenantConfigurationService tenantConfigurationServiceClientProxy = tenantConfigurationServiceChannelFactory.CreateChannel();

                    // The tenant create, update and delete tasks pass the task's tenant identity,
                    // and every call uses the master tenants system session id.
                    // ProcessTMSDocumentVolumeUsedTask does nothing, and task types not listed
                    // make no call at all.
                    switch (this.workerTask.TaskType)
                    {
                        case WorkerTaskType.CreateTenantTask:
                            tenantConfigurationServiceClientProxy.ExecuteAddTenant(GlobalSettings.MasterTenantsSystemSessionId, this.workerTask.TenantIdentity);
                            break;
                        case WorkerTaskType.UpdateTenantTask:
                            tenantConfigurationServiceClientProxy.ExecuteUpdateTenant(GlobalSettings.MasterTenantsSystemSessionId, this.workerTask.TenantIdentity);
                            break;
                        case WorkerTaskType.DeleteTenantTask:
                            tenantConfigurationServiceClientProxy.ExecuteDeleteTenant(GlobalSettings.MasterTenantsSystemSessionId, this.workerTask.TenantIdentity);
                            break;
                        case WorkerTaskType.TMSRetentionPolicySystemTask:
                            // Without history settings the task is neither run nor marked
                            // complete, because the completion call is inside this branch.
                            if (GlobalSettings.MultiTenancySystemSettings.TenantHistorySettings != null)
                            {
                                // DataXML may hold an int serialized as XML; when it is null or
                                // empty the count stays 0.
                                string deleteTenantHistoryTemporarilyRecords = this.workerTask.DataXML;
                                int deleteTenantHistoryLogs = 0;
                                if (!string.IsNullOrEmpty(deleteTenantHistoryTemporarilyRecords))
                                {
                                    deleteTenantHistoryLogs = (int)XmlConverter.ConvertFromXml(deleteTenantHistoryTemporarilyRecords, typeof(int));
                                }

                                this.DeleteTenantHistory(tenantConfigurationServiceClientProxy, deleteTenantHistoryLogs);
                                Logger.LogMessage("Reset TMS retention Policy System Task Started ", LogCategory.SecuritySystem);
                                // The retention task is completed with the task's own identity id,
                                // through a completion call separate from the one the other system
                                // tasks use.
                                tenantConfigurationServiceClientProxy.CompleteTMSRetentionPolicySystemTask(GlobalSettings.MasterTenantsSystemSessionId, this.workerTask.Identity.Id);
                                Logger.LogMessage("Reset TMS retention Policy System Task Completed ", LogCategory.SecuritySystem);
                            }
                            break;
                        case WorkerTaskType.TMSLicenseNotificationSystemTask:
                            // The email is sent only when both the settings and an address are
                            // present, but the completion call below runs either way, so the task
                            // is marked done even when nothing was sent.
                            if (GlobalSettings.MultiTenancySystemSettings.LicenseNotificationSettings != null 
                                    && !string.IsNullOrEmpty(GlobalSettings.MultiTenancySystemSettings.LicenseNotificationSettings.EmailAddress))
                            {
                                Logger.LogMessage("Thread found and execution started for TMS License Notification System Task", LogCategory.SecuritySystem);
                                tenantConfigurationServiceClientProxy.SendLicenseNotificationEmail(GlobalSettings.MasterTenantsSystemSessionId, GlobalSettings.MultiTenancySystemSettings.LicenseNotificationSettings.EmailAddress);
                                Logger.LogMessage("Thread found and execution completed for TMS License Notification System Task", LogCategory.SecuritySystem);
                            }
                            Logger.LogMessage("Reset TMS License Notification System Task Started ", LogCategory.SecuritySystem);
                            tenantConfigurationServiceClientProxy.CompleteTMSSystemTask(GlobalSettings.MasterTenantsSystemSessionId, this.workerTask.Identity.Id);
                            Logger.LogMessage("Reset TMS License Notification System Task Completed ", LogCategory.SecuritySystem);
                            break;
                        case WorkerTaskType.TMSDeactivateOrDeleteTenantsSystemTask:
                            Logger.LogMessage("Thread found and execution started for TMS Deactivate or Delete Expired Tenants System Task", LogCategory.SecuritySystem);
                            // Deactivating or deleting expired tenants takes only the session id;
                            // the service works out which tenants are affected.
                            tenantConfigurationServiceClientProxy.DeactivateOrDeleteExpiredTenants(GlobalSettings.MasterTenantsSystemSessionId);
                            Logger.LogMessage("Thread found and execution completed for TMS Deactivate or Delete Expired Tenants System Task", LogCategory.SecuritySystem);
                            Logger.LogMessage("Reset TMS Deactivate expired System Task Started ", LogCategory.SecuritySystem);
                            tenantConfigurationServiceClientProxy.CompleteTMSSystemTask(GlobalSettings.MasterTenantsSystemSessionId, this.workerTask.Identity.Id);
                            Logger.LogMessage("Reset TMS Deactivate expired System Task Completed ", LogCategory.SecuritySystem);
                            break;
                        case WorkerTaskType.ProcessTMSDocumentVolumeUsedTask:
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(true, ex);
            }
        }

        /// <summary>
        /// The thread is made unavailable before its fields change, so it is not handed out while
        /// half-configured. data1 and data2 are cast directly, so values of other types raise
        /// InvalidCastException. TenantCode comes from currentWorkerTask, not data1, and stays as
        /// it was when that task or its tenant identity is null.
        /// </summary>
        public override void SetData(object data1, object data2, WorkerTask currentWorkerTask)
        {
            MakeThreadUnavailable();
            this.workerTask = (WorkerTask)data1;
            this.threadPools = (TenantWorkerThreadPool)data2;
            if (currentWorkerTask != null && currentWorkerTask.TenantIdentity != null)
            {
                TenantCode = currentWorkerTask.TenantIdentity.Code;
            }
        }
        /// <summary>
        /// Returns true only when both tasks are present and their identity ids are equal.
        /// threadInfo must be a WorkerTask, otherwise the cast throws.
        /// </summary>
        public override bool Identify(object threadInfo)
        {
            bool retValue = false;
            if (threadInfo != null && this.workerTask != null)
            {
                WorkerTask lockWorkerTask = (WorkerTask)threadInfo;

                if (this.workerTask.Identity.Id == lockWorkerTask.Identity.Id)
                {
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// delete tenant history
        /// </summary>
        /// <param name="tenantConfigurationServiceClientProxy">issuing proxy</param>
        private void DeleteTenantHistory(ITenantConfigurationService tenantConfigurationServiceClientProxy, int deleteTenantHistoryLogs)
        {
            // Starts from all log types and clears each type whose retention is turned off, either
            // by an empty task list or by a zero period. For example, if only the auto-activity
            // and logged-on-user periods are 0, the result is All with AutoActivityLog and UserLog
            // removed.
            TenantHistoryLogType tenantHistoryType = TenantHistoryLogType.All;
            if (GlobalSettings.MultiTenancySystemSettings.TenantHistorySettings.TasksToRecordHistory.Count == 0)
            {
                tenantHistoryType &= ~TenantHistoryLogType.WorkerTaskLog;
            }
            if (GlobalSettings.MultiTenancySystemSettings.TenantHistorySettings.AutoActivityHistoryRetentionPeriodInSeconds == 0)
            {
                tenantHistoryType &= ~TenantHistoryLogType.AutoActivityLog;
            }
            if (GlobalSettings.MultiTenancySystemSettings.TenantHistorySettings.DocumentVolumeUsedSettings.RetentionPeriodInSeconds == 0)
            {
                tenantHistoryType &= ~TenantHistoryLogType.DocumentVolumeLog;
            }
            if (GlobalSettings.MultiTenancySystemSettings.TenantHistorySettings.LoggedOnUserCountSettings.RetentionPeriodInSeconds == 0)
            {
                tenantHistoryType &= ~TenantHistoryLogType.UserLog;
            }


            // The service is called when at least one log type remains or a positive count was
            // requested. If every flag was cleared and deleteTenantHistoryLogs is 0, nothing is
            // deleted.
            if ((int)tenantHistoryType > 0 || deleteTenantHistoryLogs > 0)
            {
                Logger.LogMessage("Thread found and execution started for TMS Retention Policy task to delete tenant history for tenant history logs" + tenantHistoryType + " and delete tenant history logs " + deleteTenantHistoryLogs, LogCategory.SecuritySystem);
                tenantConfigurationServiceClientProxy.DeleteTenantHistory(GlobalSettings.MasterTenantsSystemSessionId, GlobalSettings.MultiTenancySystemSettings.TenantHistorySettings, tenantHistoryType, deleteTenantHistoryLogs);
                Logger.LogMessage("Thread found and execution completed for TMS Retention Policy task to delete tenant history for tenant history logs" + tenantHistoryType + " and delete tenant history logs " + deleteTenantHistoryLogs, LogCategory.SecuritySystem);
            }
        }
    }
}
