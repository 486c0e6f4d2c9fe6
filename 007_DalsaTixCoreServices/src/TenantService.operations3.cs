using System;
using System.Data.SqlClient;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using Galtarix.TA.Logging;
using Newtonsoft.Json;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// The tenant environment operations that the tenant configuration service calls on a
    /// deployment (create, fill, delete), the tenant record delete, the database server change, the
    /// document volume record and the trace logging start.
    /// </summary>
    public partial class TenantService
    {
        public void CreateTenantEnvironment(string sessionId, TenantConnectionInfo tenantConnectionInfo, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("tenantConnectionInfo", tenantConnectionInfo);
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                Logger.LogMessage("Before InternalCreateTenantEnvironment for " + environmentName, LogCategory.Trace);
                InternalCreateTenantEnvironment(tenant, tenantDBServer, tenantConnectionInfo, environmentName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void ImportFormsAndWorkerTasksForTenantEnvironment(string sessionId, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                Logger.LogMessage("Before ImportAndUpdateTenantArtifacts for " + environmentName, LogCategory.Trace);
                ImportAndUpdateTenantArtifacts(tenant, environmentName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void DeleteTenantEnvironment(string sessionId, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The pending tenant action of the environment goes with it.
                InternalDeleteTenantEnvironment(tenant, tenantDBServer, environmentName, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void DeleteTenant(string sessionId, TenantIdentity tenantIdentity, TenantDBServer tenantDBServer, bool ignoreDatabase)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                TenantReader tenantReader = new TenantReader();
                Tenant tenant = tenantReader.GetTenant(tenantIdentity);

                // The environments' databases were dropped through DeleteTenantEnvironment before
                // this call; the user sessions kept in the tenant database are cleared here unless
                // the caller asked to leave that database alone.
                if (!ignoreDatabase)
                {
                    new TenantWriter().DeleteUserSessions(tenantReader.GetTenantConnectionString(tenantIdentity));
                }

                new TenantWriter().DeleteTenant(tenantIdentity);

                if (ApplicationSettings.IsMultitenantDeployment && tenant != null)
                {
                    RemoveCachesForMultiTenantDeployment(tenant);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTenantsDBServer(string sessionId, TenantDBServer tenantDBServer)
        {
            ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
            try
            {
                ResourceIdentity resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                TenantReader tenantReader = new TenantReader();
                TenantWriter tenantWriter = new TenantWriter();

                // Each tenant kept on that server gets its connection string pointed at the
                // server's address as now configured.
                foreach (Tenant tenant in tenantReader.GetTenants())
                {
                    if (tenant.TenantDBServerIdentity == null || tenant.TenantDBServerIdentity.Id != tenantDBServer.TenantServerIdentity.Id)
                    {
                        continue;
                    }

                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(tenantReader.GetTenantConnectionString(tenant.Identity));
                    if (!string.IsNullOrEmpty(tenantDBServer.AzureDBServer))
                    {
                        builder.DataSource = tenantDBServer.AzureDBServer;
                    }

                    tenantWriter.UpdateTenantDBServer(tenant.Identity, tenantDBServer.TenantServerIdentity, builder.ConnectionString, resource);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void AddTenantDocumentVolumeUsed(string sessionId, string deploymentType)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // The volume used is what the tenant's volume licences have counted so far.
                long documentVolume = 0;
                foreach (VolumeLicense volumeLicense in new ProductLicenseHelper().GetVolumeLicenses(null))
                {
                    documentVolume += volumeLicense.Used;
                }

                Logger.LogMessage("AddTenantDocumentVolumeUsed for deployment " + deploymentType + ": " + documentVolume, LogCategory.Trace);
                new TenantWriter().AddTenantDocumentVolumeUsed(documentVolume);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Drops the cached settings of the tenant's environments on this deployment: the live
        /// one (kept under the tenant code) and each additional one (tenant code and environment
        /// name, as the environment's host name is made), so they are read again when next used.
        /// </summary>
        private void RemoveCachesForMultiTenantDeployment(Tenant tenant)
        {
            DalsaTix.Common.Caching.TenantsCache.RemoveTenantFromCache(tenant.Identity.Code);
            if (tenant.TenantData != null && tenant.TenantData.AdditionalEnvironments != null)
            {
                RemoveCachesForTenantEnvironments(tenant, tenant.TenantData.AdditionalEnvironments);
            }
        }

        /// <summary>
        /// Drops the cached settings of the given environments of the tenant.
        /// </summary>
        private void RemoveCachesForTenantEnvironments(Tenant tenant, TenantEnvironmentCollection tenantEnvironments)
        {
            foreach (TenantEnvironment tenantEnvironment in tenantEnvironments)
            {
                string environmentName = tenantEnvironment.EnvironmentIdentity.Name;
                DalsaTix.Common.Caching.TenantsCache.RemoveTenantFromCache(environmentName == "live" ? tenant.Identity.Code : tenant.Identity.Code + "-" + environmentName);
            }
        }

        /// <summary>
        /// The product version of this program, at most 20 characters (as the tenant
        /// configuration service reads it).
        /// </summary>
        private string GetAssemblyVersion()
        {
            string exeLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(exeLocation);
            return fileVersionInfo.ProductVersion.Length > 20 ? fileVersionInfo.ProductVersion.Substring(0, 20) : fileVersionInfo.ProductVersion;
        }

        public void InitializeTraceLogging()
        {
            try
            {
                // The trace sources that each tenant environment has switched on are handed to the
                // trace log sources; with none, the trace listener is reset.
                TraceLoggingDetails traceLoggingDetails = new TenantReader().GetTraceLoggingDetails();
                string tenantsConfig = null;
                if (traceLoggingDetails.TenantTraceLoggings != null && traceLoggingDetails.TenantTraceLoggings.Count > 0)
                {
                    Galtarix.TA.Logging.TenantTraceLoggingCollection tenantsLogging = new Galtarix.TA.Logging.TenantTraceLoggingCollection();
                    foreach (DalsaTix.Core.Model.Logging.TenantTraceLogging tenantTraceLogging in traceLoggingDetails.TenantTraceLoggings)
                    {
                        tenantsLogging.Add(new Galtarix.TA.Logging.TenantTraceLogging
                        {
                            TenantCode = tenantTraceLogging.TenantIdentity != null ? tenantTraceLogging.TenantIdentity.Code : string.Empty,
                            EnvironmentName = tenantTraceLogging.EnvironmentIdentity != null ? tenantTraceLogging.EnvironmentIdentity.Name : string.Empty,
                            Sources = tenantTraceLogging.Sources != null ? tenantTraceLogging.Sources.ToArray() : new string[0]
                        });
                    }

                    tenantsConfig = JsonConvert.SerializeObject(tenantsLogging);
                }

                TraceLogSources.Initialize(null, ConfigSettings.IsAzure(), tenantsConfig);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    }
}
