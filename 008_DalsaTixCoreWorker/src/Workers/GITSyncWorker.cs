/*
 * Runs an endless polling loop that refreshes Git repository content at a configured interval. In
 * Azure or multitenant deployments, each pass starts a background task. That task lists the
 * tenants from the core tenant service. For each tenant's live environment or each matching
 * additional environment, it writes the tenant code and environment name to the shared
 * TenantWorkerSettings and then asks the server service to refresh that tenant's Git folders. In a
 * single-tenant deployment that is not in integration server mode, it builds GITSettings from the
 * first integration site of the add-in and calls the Git communicator's Refresh directly. Errors
 * are handled per pass, and the sleep sits in finally, so a failed pass still waits a full
 * interval before the next one.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Resource;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using DalsaTix.Core.Integration.Factories;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Core.Model.Interfaces.Services;

    /// <summary>
    /// Worker to Sync Git Files
    /// </summary>
    public class GITSyncWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GITSyncWorker"/> class.
        /// </summary>
        public GITSyncWorker()
        {
            //Noop
        }

        /// <summary>
        /// Work for the thread
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        public void DoWork()
        {
            // The loop has no exit condition; each iteration is one refresh pass followed by the
            // sleep in finally.
            while (true)
            {
                try
                {
                    IntegrationAddInIdentity addInIdentity = new IntegrationAddInIdentity { Id = "CF209CF8EFCB458491D3535AB640CE30" };
                    if (ConfigSettings.IsAzure() || ApplicationSettings.IsMultitenantDeployment)
                    {
                        // The task is not awaited, so the sleep starts at once while the tenant
                        // refresh runs alongside it. Errors inside it are handled in
                        // ExecuteGITRefreshForAllTenants, not by the catch blocks below.
                        Task.Run(() =>
                        {
                            this.ExecuteGITRefreshForAllTenants(addInIdentity);
                        });
                    }
                    else if (!ApplicationSettings.IntegrationServerMode)
                    {
                        // Single-tenant path: the repository, branch and branch id come from the
                        // settings of the first integration site returned for the add-in identity.
                        IntegrationReader integrationReader = new IntegrationReader();
                        ResourceReader resourceReader = new ResourceReader();
                        GITSettings gitSettings = new GITSettings();
                        IntegrationSiteCollection integrationSites = integrationReader.GetIntegrationSites(addInIdentity, string.Empty);

                        if (integrationSites != null && integrationSites.Count > 0)
                        {
                            gitSettings.RepositoryURL = integrationSites[0].IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Repository").Value;
                            // Branch and BranchId are optional settings and fall back to an empty
                            // string when the site lacks them.
                            IntegrationSiteSetting branch = integrationSites[0].IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Branch");

                            gitSettings.Branch = branch != null ? branch.Value : string.Empty;
                            IntegrationSiteSetting branchId = integrationSites[0].IntegrationSiteSettings.FirstOrDefault(x => x.Name == "BranchId");
                            gitSettings.BranchID = branchId != null ? branchId.Value : string.Empty;

                            // The checks that follow read EmailAddress and
                            // TokenSettings.AccessToken from gitSettings after this call, and an
                            // empty email is replaced with "Unknown".
                            resourceReader.GetGitSettings(gitSettings);
                            if (string.IsNullOrEmpty(gitSettings.EmailAddress))
                            {
                                gitSettings.EmailAddress = "Unknown";
                            }

                            // Refresh is attempted only when a non-blank access token is present;
                            // otherwise this pass does nothing and waits for the next interval.
                            if (!string.IsNullOrWhiteSpace(gitSettings.TokenSettings.AccessToken))
                            {
                                Logger.LogMessage("Started Refresh from GIT syncworker", LogCategory.Trace);
                                SourceControlCommunicatorFactory.CreateCommunicator(SourceControlCommunicatorType.GIT).Refresh(gitSettings);
                                Logger.LogMessage("Ended Refresh from GIT syncworker", LogCategory.Trace);
                            }
                        }
                        else
                        {
                            // When no integration site exists, Refresh is still called, with a
                            // GITSettings that has none of the site or resource values filled in.
                            SourceControlCommunicatorFactory.CreateCommunicator(SourceControlCommunicatorType.GIT).Refresh(gitSettings);
                        }
                    }
                }
                catch (ThreadAbortException te)
                {
                    Logger.LogMessage("Thread aborted" + te, LogCategory.Warning);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ProcessException(true, ex);
                }
                finally
                {
                    // The interval is read again on every pass, so a changed setting applies from
                    // the next sleep.
                    Thread.Sleep(TimeSpan.FromMinutes(ApplicationSettings.GitRespositoryCloneRefreshIntervalInMinutes));
                }
            }
        }

        /// <summary>
        /// Fetches all tenants once, then, on a new server service channel per tenant, calls
        /// RefreshTenantGITFolders for each environment of that tenant that belongs to this
        /// deployment. Any exception aborts the rest of the tenant list for this pass.
        /// </summary>
        private void ExecuteGITRefreshForAllTenants(IntegrationAddInIdentity addInIdentity)
        {
            try
            {
                TenantCollection collection = null;
                // The tenant factory is disposed before iteration; only the returned collection is
                // used afterwards.
                using (CoreServiceChannelFactory<Model.Interfaces.Services.ITenantService> factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    collection = factory.CreateChannel().GetTenants(GlobalSettings.TenantsSystemSessionId);
                }

                foreach (Tenant tenant in collection)
                {
                    using (CoreServiceChannelFactory<Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        IServerService gITWorkerService = factory.CreateChannel();
                        // The tenant code and environment name are assigned on the shared
                        // TenantWorkerSettings before each RefreshTenantGITFolders call, because
                        // that call itself receives only the add-in identity.
                        TenantWorkerSettings.TenantCode = tenant.Identity.Code;
                        // The live environment is refreshed only when the tenant is Active and the
                        // deployment name equals "Production" exactly, which is a case-sensitive
                        // comparison. In every other case, the additional environments are checked
                        // instead.
                        if (tenant.TenantStatuses.LiveStatus == TenantStatus.Active && ApplicationSettings.DeploymentName == "Production")
                        {
                            TenantWorkerSettings.EnvironmentName = "live";
                            gITWorkerService.RefreshTenantGITFolders(addInIdentity);
                        }
                        else
                        {
                            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                            {
                                foreach (TenantEnvironment tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
                                {
                                    // Deployment names are compared ignoring case here, so a
                                    // deployment named "staging" matches an environment associated
                                    // with "Staging". Each matching active environment triggers
                                    // its own refresh call.
                                    if (tenantEnvironment.Status == TenantStatus.Active && String.Compare(ApplicationSettings.DeploymentName, tenantEnvironment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        TenantWorkerSettings.EnvironmentName = tenantEnvironment.EnvironmentIdentity.Name;
                                        gITWorkerService.RefreshTenantGITFolders(addInIdentity);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.ProcessException(e);
            }
        }
    }
}
