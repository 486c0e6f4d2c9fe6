/*
 * Performs a tenant upgrade. The task's DataXML is converted to a tenant upgrade data collection
 * and sent to the core tenant service's ExecuteUpgradeTenant under the tenants system session. In
 * multitenant deployments the worker task is then deleted through the same service. DoWork never
 * calls base.DoWork, so no wait time is handed on.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Worker.Workers
{
  /// <summary>
  /// Worker class for upgrade tenant task.
  /// </summary>
  public class UpgradeTenantWorker : TaskWorker
  {
    public UpgradeTenantWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) :
      base(workerTask, threadPools)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
      Justification = "catch all exceptions")]
    [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
      Justification = "need to use default parameters")]
    public override void DoWork(TimeSpan waitTime = default(TimeSpan),
      DateTime? currentTime = default(DateTime?),
      int? takenTimeoutPeriodInSeconds = default(int?))
    {
      try
      {
        ExecuteUpgradeTenant();
      }
      catch (System.Exception exc)
      {
        ExceptionHandler.ProcessException(exc);
      }
      finally
      {
        // Remove the tenant upgrade worker task after upgrading tenant
        if (ApplicationSettings.IsMultitenantDeployment)
        {
          // The finally block runs whether or not the upgrade succeeded, so the task is deleted
          // even after a failed upgrade. An exception from DeleteWorkerTask is not caught here and
          // propagates out of DoWork.
          this.SystemWorkerTask.EnvironmentName = SystemWorkerTask.EnvironmentName;
          using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
          {
            var client = factory.CreateChannel();
            client.DeleteWorkerTask(GlobalSettings.TenantsSystemSessionId, SystemWorkerTask.Identity);
          }
        }
      }
    }

    #region Upgrade Tenant
    private void ExecuteUpgradeTenant()
    {
      // DataXML is converted without a null or empty check. Any conversion failure is caught by
      // the handler in DoWork.
      var tenantUpgradeDataCollection =
        (TenantUpgradeDataCollection)XmlConverter.ConvertFromXml(this.SystemWorkerTask.DataXML,
        typeof(TenantUpgradeDataCollection));

      using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
      {
        var client = factory.CreateChannel();
        client.ExecuteUpgradeTenant(GlobalSettings.TenantsSystemSessionId, tenantUpgradeDataCollection);
      }
    }

    #endregion
  }
}
