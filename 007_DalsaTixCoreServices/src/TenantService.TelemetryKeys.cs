/*
 * Works out which license serial number and product code a tenant environment uses for telemetry,
 * regenerates telemetry keys for tenants whose database version matches the running assembly,
 * upgrades tenant database artifacts, registers recurring system worker tasks and activates tenant
 * licenses. The methods pass the tenant code and environment name to the services and readers they
 * call through ambient state rather than through arguments. That state lives in
 * HttpContext.Current.Items when a request context exists, and in the static TenantWorkerSettings
 * otherwise. Each method sets these values before its downstream call and sets them back to null
 * afterwards. Callers must therefore not expect an ambient tenant or environment to survive one of
 * these calls.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using System.Web;
using System.Security.Cryptography;

using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Model.Upgrades;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Upgrade;
using DalsaTix.Scripting;
using DalsaTix.Core.Reporting;

using Galtarix.CEBPM.DataLayer;
using System.Diagnostics.CodeAnalysis;
using Galtarix.TaldeRo.Common;
using DalsaTix.Azure.Common;
using System.Linq.Expressions;
using System.ServiceModel;

#pragma warning disable CA1507, CA1303, CA1307, CA1304, CA1305, CA1416, CA2202, CA1308, CA1510, CA1310
namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// The TenantService Class
    /// </summary>
    public partial class TenantService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, ITenantService
    {

        /// <summary>
        /// Gets license configuration for Telemetry
        /// </summary>
        /// <param name="tenant">Tenant</param>
        /// <param name="deploymentType">Public cloud deployment type</param>
        /// <param name="environmentName">Environment Name</param>
        /// <returns></returns>
        private ProductLicenseSettings GetLicenseSettingsForTelemetryKey(Tenant tenant,string deploymentType, string environmentName)
        {
            // Starts as an empty settings object. If no branch below assigns it, the caller gets
            // settings with no serial number or product code. That happens when environmentName
            // matches no additional environment, or when LicenseToUse names an environment that
            // does not exist.
            var licenseSettings = new ProductLicenseSettings();
            // In an on-premise multitenant deployment the license comes from the local product
            // license helper. That license is scoped by deploymentType, not by environmentName,
            // and the tenant argument is not used in this branch.
            if (ApplicationSettings.IsOnPremiseMultitenantDeployment)
            {                
                var productLicenseHelper = new ProductLicenseHelper();
                // The ambient environment goes into the request items when a request is in
                // progress, and into the worker settings otherwise. The same check is repeated
                // before and after every downstream call in this file.
                if (HttpContext.Current != null)
                {
                    HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = deploymentType;
                }
                else
                {
                    TenantWorkerSettings.EnvironmentName = deploymentType;
                }

                // GetProductLicense runs while the ambient environment name holds deploymentType.
                // This is why the assignment above must come before it.
                licenseSettings = productLicenseHelper.GetProductLicense();

                // The ambient environment is reset to null so that later code on the same request
                // or worker does not see this deployment type.
                if (HttpContext.Current != null)
                {
                    HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = null;
                }
                else
                {
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }
            else
            {
                // This is an exact, case-sensitive match on "live", so "Live" falls through to the
                // additional-environment search.
                if (environmentName == "live")
                {
                    // This overwrites tenant.ProductLicenses with licenses freshly read for the
                    // live environment, so the caller's tenant object changes as a side effect.
                    tenant.ProductLicenses = GetEnvironmentLicenseDetails(tenant, environmentName);
                    licenseSettings.SerialNumber = tenant.ProductLicenses.LicenseDetails.SerialNumber;
                    licenseSettings.ProductCode = tenant.ProductLicenses.LicenseDetails.ProductCode;
                }
                else
                {
                    // The loop looks for the additional environment whose name equals
                    // environmentName, compared case-sensitively. Every path inside a match ends
                    // in break, so only the first matching environment is used.
                    foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
                    {
                        if (environment.EnvironmentIdentity.Name == environmentName)
                        {
                            // A missing or blank LicenseToUse name means the environment uses its
                            // own license rather than borrowing another environment's license.
                            if (environment.LicenseToUse == null || string.IsNullOrWhiteSpace(environment.LicenseToUse.Name))
                            {
                                //Use the Environment License License details or if its null,fetch it from License Server

                                if (string.IsNullOrWhiteSpace(environment.EnvironmentLicenses.LicenseDetails.SerialNumber))
                                {
                                    // Here the whole settings object is replaced by the fetched
                                    // license details, not just the serial number and product
                                    // code.
                                    licenseSettings = GetEnvironmentLicenseDetails(tenant, environmentName).LicenseDetails;
                                }
                                else
                                {
                                    // The stored serial number and product code are used only when
                                    // a serial number is already present. This avoids a round trip
                                    // to the server.
                                    licenseSettings.SerialNumber = environment.EnvironmentLicenses.LicenseDetails.SerialNumber;
                                    licenseSettings.ProductCode = environment.EnvironmentLicenses.LicenseDetails.ProductCode;
                                }
                                break;
                            }
                            else
                            {
                                // "Production", compared case-insensitively, redirects to the
                                // tenant's live license. That license is always fetched from the
                                // server here, and the cached tenant.ProductLicenses is not
                                // consulted.
                                if (string.Compare(environment.LicenseToUse.Name, "Production", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    // GetEnvironmentLicenseDetails is called with "live" even when
                                    // the caller asked for another environment. This makes the
                                    // live license the one reported for the borrowing environment.
                                    var tenantProdLicenses = GetEnvironmentLicenseDetails(tenant, "live");
                                    licenseSettings.SerialNumber = tenantProdLicenses.LicenseDetails.SerialNumber;
                                    licenseSettings.ProductCode = tenantProdLicenses.LicenseDetails.ProductCode;
                                    break;
                                }
                                else
                                {
                                    // Otherwise LicenseToUse names another additional environment,
                                    // matched case-sensitively. SingleOrDefault throws
                                    // InvalidOperationException if two environments share that
                                    // name.
                                    var matchedEnvironment = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environment.LicenseToUse.Name);

                                    // A LicenseToUse name with no matching environment ends the
                                    // search and leaves licenseSettings empty.
                                    if (matchedEnvironment == null)
                                    {
                                        break;
                                    }

                                    //Use Matched Environment License details or if its null,fetch it from License Server

                                    if (string.IsNullOrWhiteSpace(matchedEnvironment.EnvironmentLicenses.LicenseDetails.SerialNumber))
                                    {
                                        // The fetch uses the matched environment's name, so the
                                        // license comes from the environment being borrowed from,
                                        // not from the requesting environment.
                                        licenseSettings = GetEnvironmentLicenseDetails(tenant, matchedEnvironment.EnvironmentIdentity.Name).LicenseDetails;
                                    }
                                    else
                                    {
                                        licenseSettings.SerialNumber = matchedEnvironment.EnvironmentLicenses.LicenseDetails.SerialNumber;
                                        licenseSettings.ProductCode = matchedEnvironment.EnvironmentLicenses.LicenseDetails.ProductCode;
                                    }
                                    break;
                                }
                            }
                        }

                    }
                }
            }
            // Returns the resolved settings. This may be the empty object created at the start.
            return licenseSettings;
        }

        /// <summary>
        /// Reads the product licenses of one tenant environment. It sets the tenant code and
        /// environment name as ambient values, reads the licenses with ServerReader, then resets
        /// both values to null. The read depends on the ambient values, so the order of these three
        /// steps must be kept.
        /// </summary>
        private ProductLicenses GetEnvironmentLicenseDetails(Tenant tenant, string environmentName)
        {
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = tenant.Identity.Code;
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = environmentName;
            }
            else
            {
                TenantWorkerSettings.TenantCode = tenant.Identity.Code;
                TenantWorkerSettings.EnvironmentName = environmentName;
            }
            var serverReader = new ServerReader();
            // The licenses are read while the ambient tenant code and environment name set above
            // are in place.
            var licenses = serverReader.GetProductLicenses(null, false);
            if (HttpContext.Current != null)
            {
                // Both ambient values are reset before returning so later calls do not inherit
                // this tenant.
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = null;
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = null;
            }
            else
            {
                TenantWorkerSettings.TenantCode = null;
                TenantWorkerSettings.EnvironmentName = null;
            }
            // Returns the object exactly as ServerReader produced it. Callers read LicenseDetails
            // from it directly.
            return licenses;

        }

        /// <summary>
        /// Regenerates telemetry keys only for tenant environments that are valid and already on
        /// the running product version. For "live" it checks the live schema and the tenant's live
        /// status. For any other name it checks each additional environment attached to this
        /// deployment.
        /// </summary>
        internal void InternalUpdateTelemetryKeyForValidTenants(TenantCollection tenants, string deploymentName)
        {

            // One reader instance is reused for the database version lookups of every tenant in
            // the collection.
            var tenantReader = new TenantReader();

            foreach (Tenant tenant in tenants)
            {
                // This is evaluated once per tenant, but it gives the same assembly version on
                // every pass.
                string currentProductVersion = this.GetAssemblyVersion();
                if (deploymentName == "live")
                {
                    // Passing a null environment selects the live schema of the tenant's
                    // connection string.
                    string schemaBasedConnectionString = GetSchemaBasedTenantConnectionString(tenant.ConnectionString, null);
                    string taldeRoProductVersionInDatabase = tenantReader.GetTaldeRoProductVersionBasedOnSchema(schemaBasedConnectionString,
                        EnvironmentConstants.Live);

                    // The versions are compared ordinally and case-insensitively. For example, an
                    // assembly version of 2.0 against a database version of 1.9 skips the tenant
                    // until its database has been upgraded. A tenant whose live status is not
                    // Valid is also skipped.
                    if (string.Compare(currentProductVersion, taldeRoProductVersionInDatabase, StringComparison.OrdinalIgnoreCase) == 0 &&
                        tenant.TenantStatuses.LiveStatus == TenantStatus.Valid)
                    {
                        GenerateNewTelemetryAPIKey(tenant, deploymentName, EnvironmentConstants.Live);
                    }
                }
                else
                {
                    // Only additional environments are examined in this branch. The live
                    // environment of each tenant is left untouched.
                    foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
                    {
                        // The environment must belong to ApplicationSettings.DeploymentName,
                        // compared case-insensitively. The deploymentName parameter is only passed
                        // on to the key generation call.
                        if (string.Compare(ApplicationSettings.DeploymentName,
                             environment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Passing the environment selects that environment's schema instead of
                            // the live one.
                            string schemaBasedConnectionString = GetSchemaBasedTenantConnectionString(tenant.ConnectionString, environment);
                            string taldeRoProductVersionInDatabase = tenantReader.GetTaldeRoProductVersionBasedOnSchema(schemaBasedConnectionString,
                              environment.EnvironmentIdentity.Name);

                            // The same version-and-status rule as for live applies, but it uses
                            // the environment's own status.
                            if (string.Compare(currentProductVersion, taldeRoProductVersionInDatabase, StringComparison.OrdinalIgnoreCase) == 0 &&
                                environment.Status == TenantStatus.Valid)
                            {
                                GenerateNewTelemetryAPIKey(tenant, deploymentName, environment.EnvironmentIdentity.Name);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Asks the core server service for a new telemetry API key, using the given license serial
        /// number and product code. The tenant code and environment name are set as ambient values
        /// first and reset to null once the call returns. licenseSettings must not be null, because
        /// its members are read directly.
        /// </summary>
        private void GenerateTelemetryKey(string tenantCode, ProductLicenseSettings licenseSettings, string environmentName)
        {
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = tenantCode;
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = environmentName;
            }
            else
            {
                TenantWorkerSettings.TenantCode = tenantCode;
                TenantWorkerSettings.EnvironmentName = environmentName;
            }

            // The using block disposes the channel factory when the block exits, including when
            // the service call throws.
            using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = channelFactory.CreateChannel();
                // The call runs under the system session and depends on the ambient tenant and
                // environment set above to target the right tenant environment.
                serverService.GenerateNewTelemetryAPIKey(GlobalSettings.SystemSessionId, licenseSettings.SerialNumber, licenseSettings.ProductCode, false);
                // The ambient values are reset inside the using block, straight after the service
                // call returns.
                if (HttpContext.Current != null)
                {
                    HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = null;
                    HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = null;
                }
                else
                {
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }
        }

        /// <summary>
        /// Forces the maximum activity loop count to 10000 and the activity reset limit to 1 for
        /// one tenant environment. It writes only to HttpContext.Current.Items, so it needs a
        /// request context, and there is no worker-settings fallback.
        /// </summary>
        private void SetDefaultMaxLoopCountAndAutoActivityResetLimit(string tenantCode, string environmentName)
        {
            // The tenant code is set before the channel factory is created. The environment name
            // is set only just before the settings are read.
            HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = tenantCode;
            using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = channelFactory.CreateChannel();
                // The two section flags are combined so that one read and one update cover both
                // settings. The combined value is cast to short to match the service signature.
                ServerSettingsSection serverSectionsEnumValue = ServerSettingsSection.Server_MaximumLoopCount_Activities | ServerSettingsSection.Server_ActivityResetLimit;
                // The environment name must be in place before GetServerSettings3 so that the
                // settings read and updated belong to this environment.
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = environmentName;
                //Get the ServerSettings.
                ServerSettings2 serverSettings = serverService.GetServerSettings3(GlobalSettings.SystemSessionId, (short)serverSectionsEnumValue, false);
                //Update Maximum Loop Count and AutoActivityResetCount with new default limit.
                serverSettings.ServerSettings.ServerEntity.MaximumLoopCount = 10000;
                // These assignments overwrite whatever values the environment had, regardless of
                // whether they were larger or smaller.
                serverSettings.ServerSettings.ServerEntity.ActivityResetLimit = 1;

                //Set Default Maximum Loop Count and AutoActivityResettCount after upgrade  
                serverService.UpdateServerSettings4(GlobalSettings.SystemSessionId, serverSettings, (short)serverSectionsEnumValue);
                // The environment name is cleared inside the using block. The tenant code is
                // cleared only after the factory has been disposed.
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = null;

            }
            // The tenant code is set back to null after the factory has been disposed.
            HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = null;
        }

        /// <summary>
        /// Runs the database artifact upgrade for one tenant environment and reports the outcome as
        /// text plus a failure flag. It does not throw. Any exception is turned into a generic
        /// error message with the flag set, and the worker context is cleared in the finally block.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "need the exception")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        private TenantUpgradeInfo UpgradeDatabaseArtifacts(Tenant tenant, UpgradeOptions upgradeOptions, string environmentName)
        {
            // result stays empty only if an exception occurs before any message is built, which
            // the catch block prevents. hasWarning becomes IsDatabaseArtifactsUpgradeFailed in the
            // returned info.
            string result = string.Empty;
            // hasWarning stays false only when the upgrade produces no warnings and throws no
            // exception.
            bool hasWarning = false;
            try
            {
                // Only TenantWorkerSettings is set here, not the request items. The upgrade
                // therefore reads its tenant and environment from the worker settings even when a
                // request is in progress.
                TenantWorkerSettings.TenantCode = tenant.Identity.Code;
                TenantWorkerSettings.EnvironmentName = environmentName;
                Logger.LogMessage("Before Upgrade Database Artifacts for EnvironmentName : " + environmentName);
                var errorAndWarning = (new UpgradeDatabase()).UpgradeDatabaseArtifacts(GlobalSettings.SystemSessionId, upgradeOptions);
                Logger.LogMessage("After Upgrade Database Artifacts for EnvironmentName: " + environmentName);

                // The document viewer image upload runs inside the same try block, so an exception
                // there is reported as an artifact upgrade failure.
                AddDocumentViewerImagesToAzure();

                // Warnings count as a failure. Each warning is added followed by a newline, so
                // warnings "A" and "B" give "A", newline, "B", newline after "Inner Exception(s):
                // ".
                if (errorAndWarning.Warnings != null && errorAndWarning.Warnings.Count > 0)
                {
                    string desErrors = string.Empty;
                    foreach (string warning in errorAndWarning.Warnings)
                    {
                        desErrors = desErrors + warning + Environment.NewLine;
                    }
                    hasWarning = true;
                    result = Environment.NewLine + "Error: Upgrade Database Artifacts for " +
                    "EnvironmentName: " + environmentName + Environment.NewLine +
                    "Inner Exception(s): " + desErrors;
                }
                else
                {
                    // The success text upper-cases the environment name using the invariant
                    // culture. For example, "live" gives "LIVE : Database Artifacts Upgraded
                    // successfully." between newlines.
                    result = Environment.NewLine + environmentName.ToUpper(CultureInfo.InvariantCulture) + " : Database Artifacts Upgraded successfully." + Environment.NewLine;
                }
                // Errors are handled separately from warnings. They are appended to whichever
                // message was built above, but they do not set hasWarning.
                if (errorAndWarning.Errors.Count > 0)
                {
                    // The errors are written one per line to a fixed file name in the temp
                    // directory. Any earlier file of that name is overwritten.
                    File.WriteAllLines(Path.GetTempPath() + "/RuleUpgradeUtilityErrors.txt", errorAndWarning.Errors);
                    result += " Errors found during rules upgrade. Please refer to RuleUpgradeUtilityErrors.txt in temporary folder on KTA server.";
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the upgrade as failed and replaces the message with a
                // generic error line.
                hasWarning = true;
                result = Environment.NewLine + "Error: Upgrade Database Artifacts for " +
                      "EnvironmentName: " + environmentName + Environment.NewLine;
                // The exception is processed but not rethrown, so the method still returns a
                // TenantUpgradeInfo object.
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // The worker context is cleared whether the upgrade succeeded, produced warnings
                // or threw.
                TenantWorkerSettings.TenantCode = null;
                TenantWorkerSettings.EnvironmentName = null;
            }

            return new TenantUpgradeInfo { Result = result, IsDatabaseArtifactsUpgradeFailed = hasWarning };
        }

        /// <summary>
        /// Registers the recurring system worker tasks for one tenant environment, in a fixed
        /// order, through a single UpgradeDatabase instance. Each task gets the tenant identity and
        /// environment name before it is passed to CheckAndAddSystemWorkerTask. If any step throws,
        /// the remaining tasks are not added, the error is rethrown as a fault, and the worker
        /// context is cleared.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "need the exception")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        private void AddWorkerTaskForUpgradeJob(TenantIdentity tenantIdentity, string environmentName, string tenantCode)
        {
            try
            {
                // The worker context takes its tenant code from tenantIdentity, while the
                // tenantCode parameter is passed separately to each CheckAndAddSystemWorkerTask
                // call.
                TenantWorkerSettings.TenantCode = tenantIdentity.Code;
                TenantWorkerSettings.EnvironmentName = environmentName;

                //Start - Add Upgrade Job system worker task
                Logger.LogMessage("Before adding upgrade job system task for Deployment Type: " + environmentName);
                UpgradeDatabase upgradeDatabase = new UpgradeDatabase();
                // TimeSpan(0, 0, 60) is one minute. Most tasks use this interval, while the others
                // below use one hour or one day.
                WorkerTask upgradeWorkerTask = new WorkerTask(WorkerTaskType.UpgradeJobsSystemTask, new TimeSpan(0, 0, 60));
                upgradeWorkerTask.TenantIdentity = tenantIdentity;
                upgradeWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, upgradeWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding upgrade job system task for Deployment Type: " + environmentName);
                //End - Add Upgrade Job system worker task

                //Start - Add Capture Data Clean up system in KTA-Live Database
                Logger.LogMessage("Before adding capture data clean up system task for Deployment Type: " + environmentName);
                // The capture data clean-up task uses the same one-minute interval as the upgrade
                // job task.
                WorkerTask clearCaptureDataWorkerTask = new WorkerTask(WorkerTaskType.CaptureDataCleanUpSystemTask, new TimeSpan(0, 0, 60));
                // 1800 seconds is 30 minutes. Among the tasks added here, this is the only one
                // that sets a taken timeout period.
                clearCaptureDataWorkerTask.TakenTimeoutPeriodInSeconds = 1800;
                clearCaptureDataWorkerTask.TenantIdentity = tenantIdentity;
                clearCaptureDataWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, clearCaptureDataWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding capture data clean up system task for Deployment Type: " + environmentName);

                //Start - Add OAuthToken refresh system task
                Logger.LogMessage("Before adding oauth token refresh system task for Deployment Type: " + environmentName);
                WorkerTask oauthTokenRefreshWorkerTask = new WorkerTask(WorkerTaskType.OAuthServerTokenRefreshSystemTask, new TimeSpan(0, 0, 60));
                oauthTokenRefreshWorkerTask.TenantIdentity = tenantIdentity;
                oauthTokenRefreshWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, oauthTokenRefreshWorkerTask, tenantCode, environmentName);
                // Unlike the other log calls here, this one passes an explicit Diagnostic category
                // and the environment name.
                Logger.LogMessage("After adding oauth token refresh system task for Deployment Type: " + environmentName, LogCategory.Diagnostic, environmentName);


                //Start - Add Exchange Events Task
                Logger.LogMessage("Before adding exchange events system task for Deployment Type: " + environmentName);
                WorkerTask exchangeEventsWorkerTask = new WorkerTask(WorkerTaskType.ExchangeEventsSystemTask, new TimeSpan(0, 0, 60));
                exchangeEventsWorkerTask.TenantIdentity = tenantIdentity;
                exchangeEventsWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, exchangeEventsWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding exchange events system task for Deployment Type: " + environmentName);

                //Start - Ingest Shared Message Connector Task
                Logger.LogMessage("Before adding ingest shared message connector system task for Deployment Type: " + environmentName);
                WorkerTask ingestSharedMessageConnectorTask = new WorkerTask(WorkerTaskType.IngestSharedConnectorsSystemTask, new TimeSpan(0, 0, 60));
                ingestSharedMessageConnectorTask.TenantIdentity = tenantIdentity;
                ingestSharedMessageConnectorTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, ingestSharedMessageConnectorTask, tenantCode, environmentName);
                Logger.LogMessage("After adding ingest shared message connector system task for Deployment Type: " + environmentName);
                //End - Ingest Shared Message Connector Task

                //Start - Add Telemetry system task
                Logger.LogMessage("Before adding Telemetry system task");
                // 86400 seconds normalises to a one-day interval.
                WorkerTask telemetryWorkerTask = new WorkerTask(WorkerTaskType.TelemetrySystemTask, new TimeSpan(0, 0, 86400));
                telemetryWorkerTask.TenantIdentity = tenantIdentity;
                telemetryWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, telemetryWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding Telemetry system task for Deployment Type: " + environmentName);
                //End - Add Telemetry system task

                //Start - Add License Monitoring system worker task
                Logger.LogMessage("Before adding license monitoring system task for Deployment Type: " + environmentName);
                WorkerTask licenseWorkerTask = new WorkerTask(WorkerTaskType.LicenseMonitoringSystemTask, new TimeSpan(0, 0, 60));
                licenseWorkerTask.TenantIdentity = tenantIdentity;
                licenseWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, licenseWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding license monitoring system task for Deployment Type: " + environmentName);
                //End - Add License Monitoring system worker task

                //Start - Add SharePoint Events Task
                Logger.LogMessage("Before adding sharepoint events system task for Deployment Type: " + environmentName);
                WorkerTask sharePointEventsWorkerTask = new WorkerTask(WorkerTaskType.SharepointOnlineEventsSystemTask, new TimeSpan(0, 0, 60));
                sharePointEventsWorkerTask.TenantIdentity = tenantIdentity;
                sharePointEventsWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, sharePointEventsWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding sharepoint events system task for Deployment Type: " + environmentName);
                //End - Add SharePoint Events Task

                //Start - Add MonitorReportign Task
                Logger.LogMessage("Before adding monitor reporting system task for Deployment Type: " + environmentName);
                // The monitor reporting task runs once a day.
                WorkerTask monitorReportingWorkerTask = new WorkerTask(WorkerTaskType.MonitorReportingSystemTask, new TimeSpan(0, 0, 86400));
                monitorReportingWorkerTask.TenantIdentity = tenantIdentity;
                monitorReportingWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, monitorReportingWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding monitor reporting system task for Deployment Type: " + environmentName);
                //End - Add MonitorReporting Task

                //Start - Add GenerativeAI Task
                Logger.LogMessage("Before adding generative ai system task for Deployment Type: " + environmentName);
                // The generative AI task is the only one built without an explicit interval, so it
                // uses whatever interval the constructor applies by default.
                WorkerTask generativeAIWorkerTask = new WorkerTask(WorkerTaskType.GenerativeAISystemTask);
                generativeAIWorkerTask.TenantIdentity = tenantIdentity;
                generativeAIWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, generativeAIWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding generative ai system task for Deployment Type: " + environmentName);
                //End - Add GenerativeAI  Task

                //Start - Add Abandoned Scan Sessions Task
                Logger.LogMessage("Before adding abandoned scan sessions system task for Deployment Type: " + environmentName);
                // The abandoned scan sessions retention task also uses a one-day interval.
                WorkerTask abandonedScanSessionsWorkerTask = new WorkerTask(WorkerTaskType.AbandonedScanSessionsRetentionSystemTask, new TimeSpan(0, 0, 86400));
                abandonedScanSessionsWorkerTask.TenantIdentity = tenantIdentity;
                abandonedScanSessionsWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, abandonedScanSessionsWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding abandoned scan sessions system task for Deployment Type: " + environmentName);
                //End - Add Abandoned Scan Sessions Task

                //Start - Add Management Console Task
                Logger.LogMessage("Before adding management console system task for Deployment Type: " + environmentName);
                // 3600 seconds is one hour.
                WorkerTask managementConsoleWorkerTask = new WorkerTask(WorkerTaskType.ManagementConsoleSystemTask, new TimeSpan(0, 0, 3600));
                managementConsoleWorkerTask.TenantIdentity = tenantIdentity;
                managementConsoleWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, managementConsoleWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding management console system task for Deployment Type: " + environmentName);
                //End - Add Management Console Task

                //Start - Add License expiration Task
                Logger.LogMessage("Before adding license expiration system task for Deployment Type: " + environmentName);
                // The license expiration task is added last, with a one-day interval.
                WorkerTask licenseExpirationWorkerTask = new WorkerTask(WorkerTaskType.LicenseExpirationSystemTask, new TimeSpan(0, 0, 86400));
                licenseExpirationWorkerTask.TenantIdentity = tenantIdentity;
                licenseExpirationWorkerTask.EnvironmentName = environmentName;
                upgradeDatabase.CheckAndAddSystemWorkerTask(GlobalSettings.SystemSessionId, licenseExpirationWorkerTask, tenantCode, environmentName);
                Logger.LogMessage("After adding license expiration system task for Deployment Type: " + environmentName);
                //End - Add License expiration Task

                return;
            }
            catch (Exception exception)
            {
                // The processed fault is rethrown, and the finally block still clears the worker
                // context first.
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            finally
            {
                // The worker context is reset to null on both success and failure.
                TenantWorkerSettings.TenantCode = null;
                TenantWorkerSettings.EnvironmentName = null;
            }
        }

        /// <summary>
        /// Activates the tenant's live license, if one is configured, and then the own license of
        /// each additional environment. Any previous registration is unregistered before each
        /// activation. If anything throws and allowUnRegister is true, the live license and every
        /// environment that uses its own license are unregistered, and the error is rethrown as a
        /// fault.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private void ActivateLicense(string sessionId, Tenant tenant, bool allowUnRegister,Tenant tenantBeforeUpdate)
        {

            try
            {

                ProductLicenseSettings licenseDetails = null;

                // The live license details come from the tenant object as given, and no refetch is
                // done.
                licenseDetails = tenant.ProductLicenses.LicenseDetails;
                if (DoesLicenseDetailsConfigured(licenseDetails))
                {

                    // Passing a null environment to UnRegisterEnvironmentLicense targets the live
                    // license. The previous registration is removed before the new one is
                    // activated.
                    UnRegisterEnvironmentLicense(tenant, tenantBeforeUpdate, null);
                    // The live license is activated under the caller's session with
                    // EnvironmentConstants.Live as the environment.
                    InternalActivateTenantLicense(sessionId, licenseDetails, tenant.Identity, EnvironmentConstants.Live,false);
                    Logger.LogMessage("After InternalActivateTenantLicense Call for Production License in TenantService");
                }

                foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
                {
                    // Unregistration runs for every additional environment, including those that
                    // borrow another environment's license, before the method decides whether to
                    // activate anything.
                    UnRegisterEnvironmentLicense(tenant, tenantBeforeUpdate, environment);

                    // Only environments without a LicenseToUse name activate a license of their
                    // own. Borrowing environments are left unregistered here.
                    if (environment.LicenseToUse == null || string.IsNullOrWhiteSpace(environment.LicenseToUse.Name))
                    {
                        // When the environment has no EnvironmentLicenses object, null is passed
                        // on to the configuration check.
                        licenseDetails = (environment.EnvironmentLicenses != null) ? environment.EnvironmentLicenses.LicenseDetails : null;

                        if (DoesLicenseDetailsConfigured(licenseDetails))
                        {
                            InternalActivateTenantLicense(sessionId, licenseDetails, tenant.Identity, environment.EnvironmentIdentity.Name,false);
                            Logger.LogMessage("After InternalActivateTenantLicense Call for Additional environment :" + environment.EnvironmentIdentity.Name);
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                // The rollback runs only when the caller allows it. It covers the live license and
                // the own-license environments, whether or not their activation was reached before
                // the exception.
                if (allowUnRegister)
                {
                    var productLicenseHelper = new ProductLicenseHelper();
                    // The live license is unregistered by tenant code under the live environment
                    // constant.
                    productLicenseHelper.UnregisterTenantLicense(tenant.Identity.Code, EnvironmentConstants.Live);

                    foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
                    {

                        // The same rule as during activation applies here: borrowing environments
                        // are skipped, because they never activated a license of their own.
                        if (environment.LicenseToUse == null || string.IsNullOrWhiteSpace(environment.LicenseToUse.Name))
                        {
                            productLicenseHelper.UnregisterTenantLicense(tenant.Identity.Code, environment.EnvironmentIdentity.Name);
                        }
                    }
                }
                // The processed exception is thrown to the caller after any rollback.
                throw ExceptionHandler.ProcessExceptionAsFault(_e,true);
            }
            finally
            {
                // Only the environment name in the request items is cleared, so this finally block
                // assumes a request context is present.
                HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = null;
            }
        }
    }
}
#pragma warning restore CA1507, CA1303, CA1307, CA1304, CA1305, CA1416, CA2202, CA1308, CA1510, CA1310
