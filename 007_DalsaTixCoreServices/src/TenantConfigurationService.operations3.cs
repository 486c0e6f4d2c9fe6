using System;
using System.Linq;
using System.Net.Mail;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using Tenant = DalsaTix.Core.Model.Tenants.Tenant;
    using TenantAction = DalsaTix.Core.Model.Tenants.TenantAction;
    using TenantActionCollection = DalsaTix.Core.Model.Tenants.TenantActionCollection;
    using TenantDBServer = DalsaTix.Core.Model.Tenants.TenantDBServer;
    using TenantIdentity = DalsaTix.Core.Model.Tenants.TenantIdentity;
    using TenantIdentityCollection = DalsaTix.Core.Model.Tenants.TenantIdentityCollection;
    using TenantSummary = DalsaTix.Core.Model.Tenants.TenantSummary;

    /// <summary>
    /// The tenant actions that the tenant worker task runs (update and delete), their retry and
    /// recovery, the bulk status updates and the e-mail to tenants.
    /// </summary>
    public partial class TenantConfigurationService
    {
        /// <summary>
        /// Runs the pending update of a tenant: the environments dropped from the tenant are
        /// deleted, the new ones created, the tenant sent to its live deployment, and the actions
        /// completed. Called by the core worker under the master tenants system session.
        /// </summary>
        public void ExecuteUpdateTenant(string sessionId, TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
            TenantAction tenantAction = null;
            try
            {
                ResourceIdentity masterTenantsSessionId = TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                masterTenantsSessionId.Name = tenantConfigurationReader.GetResourceName(masterTenantsSessionId);

                TenantActionCollection tenantActions = this.GetTenantActions(tenantIdentity);
                tenantAction = tenantActions.FirstOrDefault(item => item.EnvironmentName == TenantHelper.LiveEnvironment) ?? tenantActions.First();
                Tenant tenant = tenantAction.NewTenantData;
                Tenant tenantBeforeUpdate = tenantAction.PreviousTenantData ?? tenantConfigurationReader.GetTenant(tenantIdentity);

                tenant.DataCenter = tenantConfigurationReader.GetDataCenter(tenant.DataCenter.Identity);
                GetDataCenterAdditionalInfo(tenant.DataCenter, false);

                TenantDBServer tenantDBServer = tenantConfigurationReader.GetDBServer(tenant.TenantDBServerIdentity);
                DecryptTenantDBServer(tenantDBServer);

                Logger.LogMessage("EUT - Before DeleteExistingEnvironments", LogCategory.Trace);
                this.DeleteExistingEnvironments(tenant, tenantBeforeUpdate, tenantDBServer);
                Logger.LogMessage("EUT - Before CreateNewEnvironments", LogCategory.Trace);
                this.CreateNewEnvironments(tenant, tenantBeforeUpdate, tenantDBServer, tenantActions);
                Logger.LogMessage("EUT - Before InternalUpdateTenant", LogCategory.Trace);
                this.InternalUpdateTenant(tenant);
                this.UpdateTenantDeploymentData(tenant);

                this.CompleteActionAndWorkerTaskForTenant(tenantActions, masterTenantsSessionId, true, true);
            }
            catch (Exception exception)
            {
                this.FailTenantAction(tenantAction, exception);
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Runs the pending delete of a tenant: every environment and its databases are deleted on
        /// their deployments, the tenant record is removed there and from the master database, and
        /// the actions completed. Called by the core worker under the master tenants system session.
        /// </summary>
        public void ExecuteDeleteTenant(string sessionId, TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
            TenantAction tenantAction = null;
            try
            {
                ResourceIdentity masterTenantsSessionId = TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                masterTenantsSessionId.Name = tenantConfigurationReader.GetResourceName(masterTenantsSessionId);

                TenantActionCollection tenantActions = this.GetTenantActions(tenantIdentity);
                tenantAction = tenantActions.FirstOrDefault(item => item.EnvironmentName == TenantHelper.LiveEnvironment) ?? tenantActions.First();
                Tenant tenant = tenantAction.NewTenantData;

                tenant.DataCenter = tenantConfigurationReader.GetDataCenter(tenant.DataCenter.Identity);
                GetDataCenterAdditionalInfo(tenant.DataCenter, false);

                TenantDBServer tenantDBServer = tenantConfigurationReader.GetDBServer(tenant.TenantDBServerIdentity);
                DecryptTenantDBServer(tenantDBServer);

                Logger.LogMessage("EDT - Before DeleteAllTenantEnvironments", LogCategory.Trace);
                this.DeleteAllTenantEnvironments(tenant, tenantDBServer, false);

                // The actions live on the deployments, so they are removed before the tenant
                // record that they belong to.
                this.CompleteActionAndWorkerTaskForTenant(tenantActions, masterTenantsSessionId, false, false);
                new TenantConfigurationWriter().DeleteTenant(tenant);
            }
            catch (Exception exception)
            {
                this.FailTenantAction(tenantAction, exception);
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Queues again the failed action of a tenant: its actions are set back to pending and a
        /// worker task of the action's kind is added for the core worker.
        /// </summary>
        public void RetryTenantAction(string sessionId, TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
            try
            {
                ResourceIdentity lastModifiedResource = TenantSessionValidator.Validate(sessionId);
                TenantActionCollection tenantActions = this.GetTenantActions(tenantIdentity);
                if (tenantActions == null || tenantActions.Count == 0)
                {
                    return;
                }

                foreach (TenantAction action in tenantActions)
                {
                    action.Status = TenantActionStatus.Pending;
                    action.StatusMessage = string.Empty;
                    this.UpdateTenantAction(action);
                }

                TenantAction tenantAction = tenantActions.OrderByDescending(item => item.CreationDate).First();
                Tenant tenant = tenantAction.NewTenantData;
                TenantConfigurationWriter tenantWriter = new TenantConfigurationWriter();
                switch (tenantAction.ActionType)
                {
                    case TenantActionType.Create:
                        this.UpdateTenantEnvironmentStatusInMasterDatabase(tenant, TenantStatus.Creating, lastModifiedResource);
                        tenantWriter.AddWorkerTaskForTenant(tenant, WorkerTaskType.CreateTenantTask);
                        break;
                    case TenantActionType.Delete:
                        this.UpdateTenantEnvironmentStatusInMasterDatabase(tenant, TenantStatus.Deleting, lastModifiedResource);
                        tenantWriter.AddWorkerTaskForTenant(tenant, WorkerTaskType.DeleteTenantTask);
                        break;
                    default:
                        this.UpdateTenantEnvironmentStatusInMasterDatabase(tenant, TenantStatus.Updating, lastModifiedResource);
                        tenantWriter.AddWorkerTaskForTenant(tenant, WorkerTaskType.UpdateTenantTask);
                        break;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gives up the failed action of a tenant: the tenant is put back as it was before the
        /// action (the previous data of a failed update is sent again), made active, and the
        /// actions and the worker task are removed.
        /// </summary>
        public void RecoverTenant(string sessionId, TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
            try
            {
                ResourceIdentity lastModifiedResource = TenantSessionValidator.Validate(sessionId);
                TenantActionCollection tenantActions = this.GetTenantActions(tenantIdentity);
                if (tenantActions == null || tenantActions.Count == 0)
                {
                    return;
                }

                TenantAction tenantAction = tenantActions.OrderByDescending(item => item.CreationDate).First();
                if (tenantAction.ActionType == TenantActionType.Update && tenantAction.PreviousTenantData != null)
                {
                    Tenant previousTenant = tenantAction.PreviousTenantData;
                    previousTenant.DataCenter = new TenantConfigurationReader().GetDataCenter(previousTenant.DataCenter.Identity);
                    GetDataCenterAdditionalInfo(previousTenant.DataCenter, false);
                    this.InternalUpdateTenant(previousTenant);
                    new TenantConfigurationWriter().UpdateTenant(previousTenant, lastModifiedResource);
                    foreach (TenantAction action in tenantActions)
                    {
                        action.NewTenantData = previousTenant;
                    }
                }

                this.CompleteActionAndWorkerTaskForTenant(tenantActions, lastModifiedResource, true, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Sends one e-mail, with the given subject and HTML body, to the e-mail address of each
        /// of the tenants.
        /// </summary>
        public void SendEmailToTenants(string sessionId, TenantIdentityCollection tenants, string subject, string body)
        {
            ArgumentValidator.ValidateForNotNull("tenants", tenants);
            try
            {
                TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                foreach (TenantIdentity tenantIdentity in tenants)
                {
                    Tenant tenant = tenantConfigurationReader.GetTenant(tenantIdentity);
                    if (tenant == null || string.IsNullOrWhiteSpace(tenant.TenantData.EmailAddress))
                    {
                        continue;
                    }

                    AlternateView view = AlternateView.CreateAlternateViewFromString(body ?? string.Empty, null, "text/html");
                    TenantHelper.SendEmail(tenant.TenantData.EmailAddress, subject, view);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Marks as not ready the environments on the deployment that were requested and not yet
        /// made (new tenant requested), for every tenant.
        /// </summary>
        public void UpdateTenantStatuses(string sessionId, string deploymentName)
        {
            try
            {
                ResourceIdentity lastModifiedResource = TenantSessionValidator.Validate(sessionId);
                foreach (TenantSummary tenantSummary in new TenantConfigurationReader().GetTenantSummaries())
                {
                    this.ValidateAndUpdateTenantStatus(tenantSummary, deploymentName, lastModifiedResource);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Sets the new status on the environments that the option names (live, the additional
        /// environments, or both), for every tenant; an option "can be upgraded with warnings"
        /// picks only the tenants in that state.
        /// </summary>
        public void UpdateTenantStatuses2(string sessionId, TenantUpgradeOption tenantEnvironmentOption, TenantStatus newTenantStatus)
        {
            try
            {
                ResourceIdentity lastModifiedResource = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                bool updateLive = tenantEnvironmentOption == TenantUpgradeOption.All || tenantEnvironmentOption == TenantUpgradeOption.Production || tenantEnvironmentOption == TenantUpgradeOption.LiveCanBeUpgradedWithWarnings;
                bool updateAdditional = tenantEnvironmentOption == TenantUpgradeOption.All || tenantEnvironmentOption == TenantUpgradeOption.Development || tenantEnvironmentOption == TenantUpgradeOption.DevCanBeUpgradedWithWarnings;
                bool matchOption = tenantEnvironmentOption == TenantUpgradeOption.LiveCanBeUpgradedWithWarnings || tenantEnvironmentOption == TenantUpgradeOption.DevCanBeUpgradedWithWarnings;

                foreach (TenantSummary tenantSummary in tenantConfigurationReader.GetTenantSummaries())
                {
                    if (matchOption && this.GetTenantUpgradeOption(tenantSummary.TenantStatuses) != tenantEnvironmentOption)
                    {
                        continue;
                    }

                    Tenant tenant = tenantConfigurationReader.GetTenant(tenantSummary.Identity);
                    try
                    {
                        if (updateLive)
                        {
                            this.InternalUpdateTenantEnvironmentStatus(tenant, TenantHelper.LiveEnvironment, (short)newTenantStatus, true, lastModifiedResource);
                        }

                        if (updateAdditional && tenant.TenantData.AdditionalEnvironments != null)
                        {
                            foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
                            {
                                this.InternalUpdateTenantEnvironmentStatus(tenant, environment.EnvironmentIdentity.Name, (short)newTenantStatus, true, lastModifiedResource);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // As UpdateTenantEnvironmentStatus does, a tenant whose deployment does not take the status (one still being
                        // created is known only here) keeps the statuses it had; it does not stop the other tenants.
                        new TenantConfigurationWriter().UpdateTenantStatuses(tenant, tenantSummary.TenantStatuses, lastModifiedResource);
                        ExceptionHandler.ProcessException(exception);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Records a failure on the tenant action that was running, so that it can be retried or
        /// recovered.
        /// </summary>
        private void FailTenantAction(TenantAction tenantAction, Exception exception)
        {
            if (tenantAction == null)
            {
                return;
            }

            try
            {
                tenantAction.Status = TenantActionStatus.Failed;
                tenantAction.StatusMessage = exception.Message;
                this.UpdateTenantAction(tenantAction);
            }
            catch (Exception updateException)
            {
                // The original failure is the one reported to the caller.
                ExceptionHandler.ProcessException(updateException);
            }
        }
    }
}
