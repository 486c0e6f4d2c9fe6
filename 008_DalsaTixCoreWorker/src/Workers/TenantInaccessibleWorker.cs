/*
 * Finds tenants marked inaccessible for the current deployment and asks the tenant service to
 * re-check whether each is online. DoWork fetches every tenant over one service channel, filters
 * them with IsTenantInAccessible, starts one check task per match and waits for all of them, and
 * any exception goes to ExceptionHandler instead of escaping.
 */
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Tenants;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalsaTix.Core.Worker.Workers
{
	public class TenantInaccessibleWorker
	{
		public TenantInaccessibleWorker()
		{ }

		public void DoWork()
		{
			try
			{
				using (var clientFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					var tenantServiceClientProxy = clientFactory.CreateChannel();
					var tenants = tenantServiceClientProxy.GetTenants(GlobalSettings.TenantsSystemSessionId);
					var checks = new List<Task>();
					foreach (var tenant in tenants)
					{
						// Each lambda captures its own tenant, because a foreach variable is
						// scoped per iteration in C# 5 and later.
						if (IsTenantInAccessible(tenant.TenantStatuses))
						{
							// Checks run side by side on the shared proxy and are all waited for
							// before the channel factory is disposed, so their failures reach the
							// catch below.
							checks.Add(Task.Run(() => tenantServiceClientProxy.IsTenantOnline(GlobalSettings.TenantsSystemSessionId, tenant.Identity, checkInaccessibleTenant: true)));
						}
					}

					Task.WaitAll(checks.ToArray());
				}
			}
			catch(System.Exception ex)
			{
				// Failures from the checks arrive as an AggregateException thrown by Task.WaitAll.
				ExceptionHandler.ProcessException(ex);
			}
		}

		private bool IsTenantInAccessible(TenantStatuses tenantStatuses)
		{
			var currentDeployment = ApplicationSettings.DeploymentName;

			// In Production only LiveStatus counts, and additional environment statuses are
			// ignored.
			if (string.Compare(currentDeployment, "Production", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return tenantStatuses.LiveStatus == TenantStatus.Inaccessible;
			}

			if (tenantStatuses.AdditionalEnvironmentStatuses != null && tenantStatuses.AdditionalEnvironmentStatuses.Count > 0)
			{
				foreach (var environmentStatus in tenantStatuses.AdditionalEnvironmentStatuses)
				{
					// Names match case-insensitively. A null or empty list, or no Inaccessible
					// entry for this deployment, yields false.
					if (string.Compare(currentDeployment, environmentStatus.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						if (environmentStatus.Status == TenantStatus.Inaccessible)
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
