using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.RetentionPolicy;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tenants;
using Galtarix.TaldeRo.Install.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Provides CRUD operations for tenants.
    /// </summary>
    public partial class TenantService : DefaultServiceBehavior, ITenantService
    {
        /// <summary>
        /// Checks the configuration and calls DeleteTenant for on-premise deployments and DeleteTenantForSaas for SaaS deployments.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantDBServer">tenant Database Server details</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <param name="deleteTenantAction">IsBulkAction. Should be true if it is called as part of Call to Delete Tenant Action for both live and Dev/Staging Environment</param>
        private void InternalDeleteTenantEnvironment(Tenant tenant, TenantDBServer tenantDBServer, string environmentName, bool deleteTenantAction)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            TenantWriter tenantWriter = new TenantWriter();
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
                ArgumentValidator.ValidateForNotNull("environmentName", environmentName);

                Logger.LogMessage("Start DeleteTenantEnvironment in Environment Name" + environmentName);
                TenantEnvironment tenantEnvironmentDetails = null;

                if (environmentName == "live")
                {
                    tenantEnvironmentDetails = new TenantEnvironment();
                    tenantEnvironmentDetails.EnvironmentIdentity = new EnvironmentIdentity();
                    tenantEnvironmentDetails.EnvironmentIdentity.Name = environmentName;
                    tenantEnvironmentDetails.SeparateDatabase = true;
                }
                else
                {
                    // Any name other than "live" must match exactly one entry in
                    // AdditionalEnvironments; SingleOrDefault throws on duplicates, and no match
                    // skips every delete step without error.
                    tenantEnvironmentDetails = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environmentName);
                }

                //Only if the details of the environment is found
                if (tenantEnvironmentDetails != null)
                {
                    //To load Additional Environment.
                    HttpContext.Current.Items["Environment Name"] = environmentName;

                    Logger.LogMessage("Before DeleteAdditionalEnvironmentSystemWorkerTasks in TenantService");
                    // Tenant environment rows are removed before any database is dropped, so a
                    // later failure can leave the rows gone while the database still exists.
                    tenantWriter.DeleteTenantEnvironmentData(tenant.Identity, environmentName);

                    if (ApplicationSettings.IsDatabaseWindowsAuthentication)
                    {
                        ConfigurationEntity installerDataToDeleteTenant = GetConfigurationEntityToDeleteTenantForWindows(tenant, tenantDBServer, environmentName);

                        foreach (DatabaseEntity databaseEntity in installerDataToDeleteTenant.DatabaseInformation)
                        {
                            // Entries with an empty name are skipped, so only databases the
                            // configuration actually names are dropped.
                            if (!string.IsNullOrWhiteSpace(databaseEntity.DatabaseName))
                            {
                                Logger.LogMessage("Before DropTenantDB with Windows authentication in TenantService");
                                MultiTenancyDBInstaller.DropTenantDB(databaseEntity);
                            }
                        }


                    }
                    else
                    {
                        //Get the Tenant Connection String. Passing the same to configurations.
                        TenantReader tenantReader = new TenantReader();
                        // The stored tenant connection string is read only to recover the tenant
                        // DB password, which the installer configuration does not carry.
                        string tenantConnectionString = tenantReader.GetTenantConnectionString(tenant.Identity);

                        ConfigurationEntity installerDataToDeleteTenant = GetConfigurationEntity(tenant, tenantDBServer);

                        //Setting up Tenant DB Password from conneciton String in to the Configuration data
                        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                        builder.ConnectionString = tenantConnectionString;
                        installerDataToDeleteTenant.DatabaseInformation.TenantSettings.TenantDBPassword = builder.Password;

                        //Setting up Tenant Database and Environment based on the requirements
                        DatabaseEntity tenantDatabase = installerDataToDeleteTenant.DatabaseInformation.Main;
                        // A fresh entity is built for script execution, but Security is taken from
                        // the main database entity by reference, so the credential assignments
                        // below also change that shared object.
                        DatabaseEntity tenantDBForScriptExecution = new DatabaseEntity();

                        //Always executes drop script.
                        tenantDBForScriptExecution.SqlScript.DropScript = AgilityConstants.DropSchemaObjects;

                        //Preparing the Tenant Database Entity also preserving the server name
                        tenantDBForScriptExecution.DatabaseName = tenantDatabase.DatabaseName;
                        tenantDBForScriptExecution.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                        tenantDBForScriptExecution.Server = tenantDatabase.Server;
                        tenantDBForScriptExecution.Security = tenantDatabase.Security;

                        //Tenant DB Creator credentials.
                        tenantDBForScriptExecution.Security.UserName = tenantDBServer.DBCreator;
                        tenantDBForScriptExecution.Security.Password = tenantDBServer.DBCreatorPassword;

                        //To set the proper environment
                        if (!string.IsNullOrEmpty(tenantDBForScriptExecution.Server))
                        {
                            // The name template carries a "_{DevEnvironment}" placeholder. For
                            // example, "T1_{DevEnvironment}" with environment "dev" becomes
                            // "T1_dev" for a separate database.
                            if (tenantEnvironmentDetails.SeparateDatabase && environmentName != "live")// if live database is a separate database
                            {
                                tenantDBForScriptExecution.DatabaseName = tenantDBForScriptExecution.DatabaseName.Replace(
                                    "_{DevEnvironment}", "_" + environmentName);
                            }
                            else
                            {
                                var databaseName = tenantEnvironmentDetails.DatabaseToUse != null ? tenantEnvironmentDetails.DatabaseToUse.Name : string.Empty;
                                // A shared database aligned to "Production" (any case) is treated
                                // as the live database, so its name loses the placeholder entirely
                                // rather than gaining "_Production".
                                databaseName = string.Compare(databaseName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : databaseName;

                                if (!string.IsNullOrWhiteSpace(databaseName))
                                {
                                    tenantDBForScriptExecution.DatabaseName = tenantDBForScriptExecution.DatabaseName.Replace(
                                        "_{DevEnvironment}", "_" + databaseName);
                                }
                                else
                                {
                                    // This uses AgilityConstants.DevEnvironmentPlaceholder, not
                                    // the "_{DevEnvironment}" literal used above, so the two must
                                    // keep matching for live names to resolve.
                                    tenantDBForScriptExecution.DatabaseName = tenantDBForScriptExecution.DatabaseName.Replace(
                                        AgilityConstants.DevEnvironmentPlaceholder, string.Empty);
                                }
                            }
                        }

                        Logger.LogMessage("Before DropTenantDB with SQL authentication in TenantService");
                        // A separate database is dropped whole; a shared database keeps other
                        // environments, so only this environment's artifacts are removed, using
                        // the scripts folder.
                        if (tenantEnvironmentDetails.SeparateDatabase)
                        {
                            MultiTenancyDBInstaller.DropTenantDB(tenantDBForScriptExecution);
                        }
                        else
                        {
                            DirectoryInfo scriptFiles = new DirectoryInfo(installerDataToDeleteTenant.DatabaseInformation.ScriptsLocation);
                            MultiTenancyDBInstaller.DeleteAdditionalEnvironmentArtifacts(tenantDBForScriptExecution, scriptFiles, tenant.Identity.Code, environmentName);
                        }

                        //Get the Login Creator credentials. Drop all schemas for the tenant based on the account
                        Logger.LogMessage("Before DropTenantLoginsForSchemas in TenantService");
                        // Logins are dropped for this tenant code and environment, whichever
                        // database branch ran above.
                        tenantDBForScriptExecution.Security.UserName = tenantDBServer.LoginCreator;
                        tenantDBForScriptExecution.Security.Password = tenantDBServer.LoginCreatorPassword;
                        MultiTenancyDBInstaller.DropTenantLoginsForSchemas(tenantDBForScriptExecution, tenant.Identity.Code, environmentName);

                        //Get the DB Creator credentials. Set DB Connection string to multiUser.
                        if (!tenantEnvironmentDetails.SeparateDatabase)
                        {
                            tenantDBForScriptExecution.Security.UserName = tenantDBServer.DBCreator;
                            tenantDBForScriptExecution.Security.Password = tenantDBServer.DBCreatorPassword;

                            Logger.LogMessage("Before SetDatabaseConnectionsToMultiuser in TenantService");
                            MultiTenancyDBInstaller.SetDatabaseConnectionsToMultiuser(tenantDBForScriptExecution);
                        }
                    }

                    Logger.LogMessage("Before DeleteContainerForTenantBasedOnDeployment in TenantService");
                    DeleteContainerForTenantBasedOnDeployment(tenant, environmentName);

                    //Unregister the license
                    Logger.LogMessage("Before UnregisterTenantLicense in TenantService");
                    var licenseHelper = new ProductLicenseHelper();

                    //set the environment for the license management
                    HttpContext.Current.Items["Environment Name"] = environmentName;
                    if (ConfigSettings.IsAzure())
                    {
                        // On Azure the licence is released only when the environment has no
                        // LicenseToUse name; a named licence is left registered.
                        if (tenantEnvironmentDetails.LicenseToUse == null || string.IsNullOrWhiteSpace(tenantEnvironmentDetails.LicenseToUse.Name))
                        {
                            licenseHelper.UnregisterTenantLicense(tenant.Identity.Code, environmentName);
                        }
                    }
                    else
                    {
                        licenseHelper.UNRegisterOnPremisesTenantLicense(tenant.Identity, environmentName);
                    }

                    Logger.LogMessage("Before RemoveCachesForTenantEnvironments in TenantService");
                    // Only this environment's cache entries are removed, not those for the whole
                    // tenant.
                    TenantEnvironmentCollection tenantCol = new TenantEnvironmentCollection();
                    tenantCol.Add(tenantEnvironmentDetails);
                    RemoveCachesForTenantEnvironments(tenant, tenantCol);
                }
            }
            catch (Exception exception)
            {
                // If an exception occurs within this scope then process it on the server side
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            finally
            {
                // Runs even when deletion fails, so the pending tenant action for this environment
                // is always cleared when deleteTenantAction is set.
                if (deleteTenantAction)
                {
                    tenantWriter.DeleteTenantEnvironmentSpecificTenantAction(tenant.Identity, environmentName);
                }
            }
        }

        /// <summary>
        /// Replaces the retention settings of one tenant environment but keeps its stored
        /// DocumentTypeRetentionPolicies, which the caller's object never overwrites.
        /// </summary>
        private void UpdateRetentionPolicySettings(string tenantCode, string environmentName, RetentionPolicyServerSettings retentionPolicySettings)
        {
            HttpContext.Current.Items["Tenant Code"] = tenantCode;
            using (var serverChannel = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // create a channel to interact with the server
                IServerService channel = serverChannel.CreateChannel();
                ServerSettingsSection serverSettingsSection = ServerSettingsSection.RetentionPolicy;
                HttpContext.Current.Items["Environment Name"] = environmentName;
                ServerSettings2 settings = channel.GetServerSettings3(GlobalSettings.SystemSessionId, (short)serverSettingsSection, false);
                // The new empty collection is replaced at once by the stored one, so the stored
                // policies are what get written back.
                retentionPolicySettings.DocumentTypeRetentionPolicies = new DocumentTypeRetentionPolicyCollection();
                retentionPolicySettings.DocumentTypeRetentionPolicies = settings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies;
                settings.ServerSettings.ServerEntity.RetentionPolicyServerSettings = retentionPolicySettings;
                // update the server settings
                channel.UpdateServerSettings4(GlobalSettings.SystemSessionId, settings, (short)serverSettingsSection);
                // The context items are cleared only on success; an exception leaves both items
                // set for the rest of the request.
                HttpContext.Current.Items["Environment Name"] = null;
            }
            HttpContext.Current.Items["Tenant Code"] = null;
        }

        /// <summary>
        /// Creates the databases of a tenant environment.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantDBServer">TenantDBServer</param>
        /// <param name="tenantConnectionInfo">TenantConnectionInfo</param>
        /// <param name="environmentName">Environment Name</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private void InternalCreateTenantEnvironment(Tenant tenant, TenantDBServer tenantDBServer, TenantConnectionInfo tenantConnectionInfo, string environmentName)
        {
            // An additional environment needs the live tenant's connection string and password;
            // when none is supplied they are loaded from the stored tenant record.
            if (environmentName != "live" && string.IsNullOrEmpty(tenant.ConnectionString))
            {
                tenantConnectionInfo = GetTenantDBPassword(tenant.Identity, tenantConnectionInfo);
                tenant.ConnectionString = tenantConnectionInfo.TenantConnectionString;
            }

            ConfigurationEntity installerData = null;

            if (ApplicationSettings.IsDatabaseWindowsAuthentication)
            {
                // With Windows authentication no tenant DB password is set; only the connection
                // string is passed on.
                installerData = GetConfigurationEntityForWindows(tenant, tenantDBServer, environmentName);
                installerData.TenantConnectionString = tenantConnectionInfo.TenantConnectionString;

                //Logic to Create/Update from Agility Installer Data to Support the Installation of Tenants
                SetAdministratorUserName(tenant, environmentName, installerData);

                Logger.LogMessage("Before  Install Live Databases with Windows authentication");
                MultiTenancyDBInstaller.InstallDatabasesForWindowsAuthentication(installerData);
                Logger.LogMessage("After  Install Live Databases with Windows authentication");
            }
            else
            {
                installerData = GetConfigurationEntity(tenant, tenantDBServer);
                installerData.DatabaseInformation.TenantSettings.TenantDBPassword = tenantConnectionInfo.TenantPassword;
                installerData.TenantConnectionString = tenantConnectionInfo.TenantConnectionString;

                //Logic to Create/Update from Agility Installer Data to Support the Installation of Tenants
                SetAdministratorUserName(tenant, environmentName, installerData);

                Logger.LogMessage("Before  Install " + environmentName + " Databases");

                if (environmentName == "live")
                {
                    MultiTenancyDBInstaller.InstallDatabases(installerData);
                }
                else//additional environments
                {
                    // An additional environment with no matching entry gets no database and no
                    // error is raised.
                    TenantEnvironment tenantEnviornment = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == environmentName);
                    if (tenantEnviornment != null) //only if the environemt details are retrived
                    {
                        var databaseName = tenantEnviornment.DatabaseToUse != null ? tenantEnviornment.DatabaseToUse.Name : string.Empty;
                        //Handle condition if someone tries to align the environment name explicitly stored as 'Production'
                        databaseName = string.Compare(databaseName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : databaseName;
                        MultiTenancyDBInstaller.CreateAdditionalEnvironmentDatabase(installerData, tenantEnviornment.SeparateDatabase, environmentName, databaseName);
                    }
                }

                Logger.LogMessage("After  Install " + environmentName + " Databases");
            }

            // For on-premises Multi-Tenant systems: Create initial container
            if (ApplicationSettings.IsOnPremiseMultitenantDeployment)
            {
                CreateContainerForTenantBasedOnDeployment(tenant, environmentName);
            }
        }



        /// <summary>
        /// Sets the name of the administrator user.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <param name="installerData">The installer data.</param>
        private void SetAdministratorUserName(Tenant tenant, string environmentName, ConfigurationEntity installerData)
        {
            if (environmentName == "live")
            {
                installerData.IdentityInformation.UserName = tenant.AdministratorUserID;
            }
            else
            {
                // SingleOrDefault returns null when there is no match, and the next line then
                // throws NullReferenceException; duplicate names throw as well.
                TenantEnvironment tenantEnviornment = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environmentName);
                installerData.IdentityInformation.UserName = tenantEnviornment.AdministratorUserId;
            }

        }

        /// <summary>
        /// Get Tenant DB Password for tenant connection string
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantConnectionInfo"></param>
        /// <returns></returns>
        private TenantConnectionInfo GetTenantDBPassword(TenantIdentity tenantIdentity, TenantConnectionInfo tenantConnectionInfo)
        {
            try
            {
                TenantReader tenantReader = new TenantReader();
                string tenantConnectionString = tenantReader.GetTenantConnectionString(tenantIdentity);
                tenantConnectionInfo.TenantConnectionString = tenantConnectionString;
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.ConnectionString = tenantConnectionString;
                tenantConnectionInfo.TenantPassword = builder.Password;

            }
            catch (DalsaTix.Common.ErrorHandling.SystemException se)
            {
                // An environment that is not registered yet is not an error here; the info returns
                // as passed in, possibly without a connection string or password.
                if (se.ErrorCode == ErrorCode.UnRegisteredTenantEnvironment)
                {
                    return tenantConnectionInfo;
                }
                throw ExceptionHandler.SafeProcessExceptionAsFault(se);
            }
            return tenantConnectionInfo;
        }

        /// <summary>
        /// Imports and updates the tenant artifacts.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="environmentName">Name of the environment.</param>
        private void ImportAndUpdateTenantArtifacts(Tenant tenant, string environmentName)
        {
            Logger.LogMessage("Before RemoveCachesForMultiTenantDeployment in TenantService");
            RemoveCachesForMultiTenantDeployment(tenant);

            //Need to connect to tenantSchema to create and modify Capture Settings
            Logger.LogMessage("Before InternalUpdateTenantCaptureSettings in TenantService");
            InternalUpdateTenantCaptureSettings(tenant, environmentName);
            Logger.LogMessage("Before UpdateProductVersionBasedOnSchema in TenantService");
            UpdateProductVersionBasedOnSchema(tenant, environmentName);
            Logger.LogMessage("Before GenerateSecurityKey in TenantService");
            GenerateSecurityKey(tenant.Identity.Code, environmentName);

            Logger.LogMessage("Before GenerateRecoveryModeSessionId in TenantService");
            GenerateRecoveryModeSessionId(tenant.Identity.Code, environmentName);

            // Deployment name "Production" (any case) is passed to telemetry key generation as
            // "live"; any other name is passed unchanged.
            var deployment = string.Compare(ApplicationSettings.DeploymentName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? "live" : ApplicationSettings.DeploymentName;
            Logger.LogMessage("Before GenerateTelemetryAPIKey in TenantService");
            GenerateNewTelemetryAPIKey(tenant, deployment, environmentName);

            // generate thinclient security key and place it under thinclient config data
            Logger.LogMessage("Before Thinclient in TenantService");
            GenerateAndUpdateThinClientSecurityKeys(tenant.Identity.Code, environmentName);

            Logger.LogMessage("Before Importing System Packages....");
            // The same workspace package is imported twice, the second time with the localization
            // flag set to true.
            ImportPackages(tenant.Identity.Code, environmentName, false, @"\Workspace Package.zip");
            Logger.LogMessage("Before Importing localization System Packages....");
            ImportPackages(tenant.Identity.Code, environmentName, true, @"\Workspace Package.zip");
            Logger.LogMessage("Before Importing DocAI Workspace Package....");
            ImportPackages(tenant.Identity.Code, environmentName, false, @"\DocAI Workspace Package.zip"); 

            if (ConfigSettings.IsAzure())
            {
                Logger.LogMessage("Before SetDefaultMaxLoopCountAndAutoActivityResetLimit ");
                SetDefaultMaxLoopCountAndAutoActivityResetLimit(tenant.Identity.Code, environmentName);
            }
            TenantWriter tenantWriter = new TenantWriter();
            //Sending the environment name in HTTPContext, so that the call to core goes to the appropriate schema
            HttpContext.Current.Items["Environment Name"] = environmentName;
            //add system worker tasks
            Logger.LogMessage("Before AddTenantSystemWorkerTasksBasedOnSchema in TenantService");
            tenantWriter.AddTenantSystemWorkerTasksBasedOnSchema(tenant.Identity, environmentName);
            HttpContext.Current.Items["Environment Name"] = null;
        }

        /// <summary>
        /// Creates the capture setting for the tenant in tenants schema.
        /// </summary>
        /// <param name="tenant">Tenant.</param>
        /// <param name="environmentName">Name of the environment.</param>
        private void InternalUpdateTenantCaptureSettings(Tenant tenant, string environmentName)
        {
            //Store the Current Connection
            string tenantConnectionString = tenant.ConnectionString;
            // Stays null for live, so the live schema connection string is derived; otherwise it
            // is derived from the matching additional environment.
            TenantEnvironment currentEnviornment = null;
            if (environmentName != "live")//Live environment already has a entry done
            {
                currentEnviornment = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == environmentName);
            }

            // The tenant's connection string is swapped only for this call; an exception in
            // UpdateTenantCaptureSettings skips the restore and leaves the schema-specific string
            // on the tenant.
            tenant.ConnectionString = GetSchemaBasedTenantConnectionString(tenantConnectionString, currentEnviornment);
            UpdateTenantCaptureSettings(tenant, environmentName);
            //Restore the old connection string
            tenant.ConnectionString = tenantConnectionString;
        }

        /// <summary>
        /// Updates the product version based on schema.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="environmentName">Name of the environment.</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private void UpdateProductVersionBasedOnSchema(Tenant tenant, string environmentName)
        {
            try
            {
                Logger.LogMessage("UpdateProductVersion For Code : " + tenant.Identity.Code);
                //Sending the tenant code in HTTPContext, so that the call to core goes to the appropriate schema
                HttpContext.Current.Items["Tenant Code"] = tenant.Identity.Code;
                HttpContext.Current.Items["Environment Name"] = environmentName;

                // The version written is this server's assembly version, not a value taken from
                // the tenant.
                string productVersion = GetAssemblyVersion();

                Logger.LogMessage("Before UpdateProductVersion For GeneralConstants.TenantCode : " + HttpContext.Current.Items["Tenant Code"]?.ToString());

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.UpdateProductVersion(productVersion);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("EnvironmentName in UpdateProductVersionBasedOnSchema : " + ApplicationSettings.EnvironmentName);
                Logger.LogMessage("DeploymentName in UpdateProductVersionBasedOnSchema : " + ApplicationSettings.DeploymentName);
                Logger.LogMessage("Exception in UpdateProductVersionBasedOnSchema : " + ex.Message.ToString());
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            finally
            {
                // Cleared in finally, so later calls in the same request do not target this
                // tenant's schema after a failure.
                HttpContext.Current.Items["Environment Name"] = null;
                HttpContext.Current.Items["Tenant Code"] = null;
            }
        }

        /// <summary>
        /// Generates the security key for the tenant.
        /// </summary>
        /// <param name="tenantCode">The tenant code.</param>
        /// <param name="environmentName">Name of the environment.</param>
        private void GenerateSecurityKey(string tenantCode, string environmentName)
        {
            //Sending the tenant code in HTTPContext, so that the call to core goes to the appropriate schema
            HttpContext.Current.Items["Tenant Code"] = tenantCode;
            // The tenant code must be set before the channel is created and the environment name
            // before the call, so the core service routes to this tenant environment's schema.
            using (var serverChannel = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverClient = serverChannel.CreateChannel();
                HttpContext.Current.Items["Environment Name"] = environmentName;
                serverClient.GenerateNewSecurityKey(GlobalSettings.SystemSessionId, false);
                HttpContext.Current.Items["Environment Name"] = null;
            }
            HttpContext.Current.Items["Tenant Code"] = null;
        }

        /// <summary>
        /// Generates the default security key for thin client for the tenant environment.
        /// </summary>
        private void GenerateAndUpdateThinClientSecurityKeys(string tenantCode, string environmentName)
        {
            // Without an HTTP context, for example in a worker, routing goes through
            // TenantWorkerSettings instead; both paths are cleared after the call.
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items["Tenant Code"] = tenantCode;
                HttpContext.Current.Items["Environment Name"] = environmentName;
            }
            else
            {
                TenantWorkerSettings.TenantCode = tenantCode;
                TenantWorkerSettings.EnvironmentName = environmentName;
            }
            using (var serverChannel = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverClient = serverChannel.CreateChannel();
                serverClient.GenerateAndUpdateThinClientSecurityKeys(GlobalSettings.SystemSessionId);                
                // The routing values are reset only on success; an exception leaves them set.
                if (HttpContext.Current != null)
                {
                    HttpContext.Current.Items["Environment Name"] = null;
                    HttpContext.Current.Items["Tenant Code"] = null;
                }
                else
                {
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }
        }

        /// <summary>
        /// Update tenant status
        /// </summary>
        /// <param name="tenant">Tenant</param>
        /// <param name="tenantStatus">Tenant status</param>
        /// <param name="environmentName">Environment Name</param>
        /// <param name="ignoreDeployment">ignore Deployment</param>
        private void InternalUpdateTenantEnvironmentStatus(Tenant tenant, short tenantStatus, string environmentName, bool ignoreDeployment = false)
        {
            TenantWriter tenantWriter = new TenantWriter();
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items["Environment Name"] = environmentName;
            }
            // The status is written first; the session and worker-task follow-up below runs
            // best-effort, and every exception there is swallowed, so the status change stands
            // even if those steps fail.
            tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, tenantStatus, environmentName, ignoreDeployment);

            try
            {
                string tenantConnectionString = (new TenantReader()).GetTenantConnectionString(tenant.Identity);

                // Cancel all sessions for this tenant
                if (tenantStatus == (short)TenantStatusOption.Deactivate)
                {
                    DeleteTenantEnvironmentUserSessions(tenant, environmentName, tenantConnectionString);
                }
                UpdateTenantEnvironmentWorkerTaskStatus(tenant, environmentName, tenantConnectionString, tenantStatus);
            }
            catch (Exception)
            {
            }

            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        /// <summary>
        /// Check for License Settings Valid
        /// </summary>
        /// <param name="licenseDetails">License settings</param>
        /// <returns>Return if License is Valid</returns>
        private bool DoesLicenseDetailsConfigured(ProductLicenseSettings licenseDetails)
        {
            if (licenseDetails != null)
            {
                // Configured means serial number plus product code, or an activation code alone; a
                // whitespace activation code does not count, while whitespace serial or product
                // fields are accepted.
                if ((!string.IsNullOrEmpty(licenseDetails.SerialNumber) && !string.IsNullOrEmpty(licenseDetails.ProductCode)) || !string.IsNullOrWhiteSpace(licenseDetails.ActivationCode))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the security key based on the Active tenant.
        /// </summary>
        /// <param name="tenantCode">The tenant code.</param>        
        /// <param name="environmentName">Name of the environment.</param>
        /// <returns>The security key.</returns>
        private string GetSecurityKey(string tenantCode, string environmentName)
        {
            string key = null;
            try
            {
                Logger.LogMessage("GetSecurityKey For Tenant: " + tenantCode + " Environment: " + environmentName);
                // The tenant and environment are not set on the context here; the key comes from
                // whatever routing values the caller has already set.
                using (CoreServiceChannelFactory<IServerService> serverChannel = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serverClient = serverChannel.CreateChannel();
                    key = serverClient.GetSecurityKey();
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("EnvironmentName in GetSecurityKey : " + ApplicationSettings.EnvironmentName);
                Logger.LogMessage("DeploymentName in GetSecurityKey : " + ApplicationSettings.DeploymentName);
                Logger.LogMessage("Exception in GetSecurityKey : " + ex.Message.ToString());
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return key;
        }
    }
}

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// Tenant reads, licences and upgrade states that the TenantService operations share.
    /// </summary>
    public partial class TenantService
    {
        /// <summary>
        /// The tenant as stored in the data centre.
        /// </summary>
        private Tenant GetTenantInformation(TenantIdentity tenantIdentity)
        {
            return new TenantReader().GetTenant(tenantIdentity);
        }

        /// <summary>
        /// The environments of the tenant that this deployment hosts ("live" on Production, else
        /// the additional environments associated with it), with the database version read from
        /// each environment's schema; reporting and retention settings are the tenant's own.
        /// </summary>
        private TenantEnvironmentCollection InternalGetTenantEnvironmentsAdditionalData(Tenant tenant)
        {
            TenantEnvironmentCollection environments = new TenantEnvironmentCollection();
            TenantReader tenantReader = new TenantReader();
            if (string.Compare(ApplicationSettings.DeploymentName, "Production", StringComparison.OrdinalIgnoreCase) == 0)
            {
                TenantEnvironment live = new TenantEnvironment();
                live.EnvironmentIdentity = new EnvironmentIdentity { Name = EnvironmentConstants.Live };
                live.EnvironmentDBVersion = tenantReader.GetTaldeRoDatabaseVersionOnSchemaBased(GetSchemaBasedTenantConnectionString(tenant.ConnectionString), EnvironmentConstants.Live);
                live.TenantReportingSettings = tenant.TenantReportingSettings;
                live.RetentionPolicySettings = tenant.RetentionPolicySettings;
                environments.Add(live);
                return environments;
            }

            foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
            {
                if (string.Compare(ApplicationSettings.DeploymentName, environment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    environment.EnvironmentDBVersion = tenantReader.GetTaldeRoDatabaseVersionOnSchemaBased(GetSchemaBasedTenantConnectionString(tenant.ConnectionString, environment), environment.EnvironmentIdentity.Name);
                    environments.Add(environment);
                }
            }

            return environments;
        }

        /// <summary>
        /// Whether the tenant's environment on this deployment is online; an inaccessible one is
        /// checked again when asked.
        /// </summary>
        private bool InternalIsTenantOnline(Tenant tenant, bool checkInaccessibleTenant)
        {
            string environmentName = EnvironmentConstants.Live;
            if (string.Compare(ApplicationSettings.DeploymentName, "Production", StringComparison.OrdinalIgnoreCase) != 0)
            {
                TenantEnvironment environment = tenant.TenantData.AdditionalEnvironments.Find(item => string.Compare(item.AssociatedDeploymentName, ApplicationSettings.DeploymentName, StringComparison.OrdinalIgnoreCase) == 0);
                environmentName = environment != null ? environment.EnvironmentIdentity.Name : environmentName;
            }

            TenantReader tenantReader = new TenantReader();
            bool isOnline = tenantReader.IsTenantOnline(tenant.Identity, environmentName);
            if (!isOnline && checkInaccessibleTenant)
            {
                tenantReader.RetryIsTenantOnline(tenant.Identity, environmentName);
                isOnline = tenantReader.IsTenantOnline(tenant.Identity, environmentName);
            }

            return isOnline;
        }

        /// <summary>
        /// The tenant's connection string for an environment's schema (null: live).
        /// </summary>
        private string GetSchemaBasedTenantConnectionString(string connectionString, TenantEnvironment tenantEnvironment = null)
        {
            return global::DalsaTix.Core.Model.GlobalSettings.GetSchemaBasedTenantConnectionString(connectionString, tenantEnvironment, tenantEnvironment == null ? EnvironmentConstants.Live : tenantEnvironment.EnvironmentIdentity.Name);
        }

        #region Licences

        /// <summary>
        /// Azure: the licences the licence server holds for the tenant's live environment and for
        /// each environment with a licence of its own.
        /// </summary>
        private void SetLicenseInformation(Tenant tenant)
        {
            tenant.ProductLicenses = GetEnvironmentLicenseDetails(tenant, EnvironmentConstants.Live);
            foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
            {
                if (environment.LicenseToUse == null || string.IsNullOrWhiteSpace(environment.LicenseToUse.Name))
                {
                    environment.EnvironmentLicenses = GetEnvironmentLicenseDetails(tenant, environment.EnvironmentIdentity.Name);
                }
            }
        }

        /// <summary>
        /// On premise: the licence allocations of the tenant on the live deployment and on each
        /// deployment its environments are associated with.
        /// </summary>
        private void SetOnpremesisTenantLicenseAllocations(Tenant tenant)
        {
            tenant.DeploymentLicenseAllocations = new DeploymentLicenseAllocationCollection();
            List<string> deployments = new List<string> { EnvironmentConstants.Live };
            deployments.AddRange(tenant.TenantData.AdditionalEnvironments.Select(item => item.AssociatedDeploymentName)
                .Where(item => !string.IsNullOrEmpty(item) && string.Compare(item, "Production", StringComparison.OrdinalIgnoreCase) != 0)
                .Distinct(StringComparer.OrdinalIgnoreCase));
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            foreach (string deployment in deployments)
            {
                DeploymentLicenseAllocation allocation = productLicenseHelper.GetOnPremisesTenantLicenseAllocations(tenant.Identity.Code, deployment);
                if (allocation != null)
                {
                    tenant.DeploymentLicenseAllocations.Add(allocation);
                }
            }
        }

        /// <summary>
        /// On premise: allocates the licences the tenant asks for on each deployment.
        /// </summary>
        private void AllocateLicensesForOnPremesisTenant(Tenant tenant)
        {
            if (tenant.DeploymentLicenseAllocations == null)
            {
                return;
            }

            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            foreach (DeploymentLicenseAllocation allocation in tenant.DeploymentLicenseAllocations)
            {
                productLicenseHelper.AllocateLicensesForOnPremisesTenant(tenant.Identity.Code, allocation);
            }
        }

        /// <summary>
        /// The tenant's allocation on a deployment; the tenant code is the one of the request.
        /// </summary>
        private DeploymentLicenseAllocation GetDeploymentAllocation(string deployment)
        {
            string tenantCode = Convert.ToString(HttpContext.Current.Items["Tenant Code"], System.Globalization.CultureInfo.InvariantCulture);
            return new ProductLicenseHelper().GetOnPremisesTenantLicenseAllocations(tenantCode, deployment) ?? new DeploymentLicenseAllocation { DeploymentType = deployment };
        }

        /// <summary>
        /// Releases the licences of the tenant's live environment and of each environment with a
        /// licence of its own (cleaning up after a failed add).
        /// </summary>
        private void UNRegisterTenantLicense(Tenant tenant)
        {
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            List<string> environmentNames = new List<string> { EnvironmentConstants.Live };
            environmentNames.AddRange(tenant.TenantData.AdditionalEnvironments
                .Where(item => item.LicenseToUse == null || string.IsNullOrWhiteSpace(item.LicenseToUse.Name))
                .Select(item => item.EnvironmentIdentity.Name));
            foreach (string environmentName in environmentNames)
            {
                try
                {
                    if (ConfigSettings.IsAzure())
                    {
                        productLicenseHelper.UnregisterTenantLicense(tenant.Identity.Code, environmentName);
                    }
                    else
                    {
                        productLicenseHelper.UNRegisterOnPremisesTenantLicense(tenant.Identity, environmentName);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("UNRegisterTenantLicense for " + tenant.Identity.Code + " " + environmentName + ": " + ex.Message, LogCategory.Trace);
                }
            }
        }

        /// <summary>
        /// Releases the licence an environment (null: live) had before the update when it had one
        /// of its own; the new one is activated afterwards.
        /// </summary>
        private void UnRegisterEnvironmentLicense(Tenant tenant, Tenant tenantBeforeUpdate, TenantEnvironment environment)
        {
            if (tenantBeforeUpdate == null)
            {
                return;
            }

            ProductLicenseSettings previousLicense;
            string environmentName;
            if (environment == null)
            {
                environmentName = EnvironmentConstants.Live;
                previousLicense = tenantBeforeUpdate.ProductLicenses != null ? tenantBeforeUpdate.ProductLicenses.LicenseDetails : null;
            }
            else
            {
                environmentName = environment.EnvironmentIdentity.Name;
                TenantEnvironment previous = tenantBeforeUpdate.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == environmentName);
                if (previous == null || (previous.LicenseToUse != null && !string.IsNullOrWhiteSpace(previous.LicenseToUse.Name)))
                {
                    return;
                }

                previousLicense = previous.EnvironmentLicenses != null ? previous.EnvironmentLicenses.LicenseDetails : null;
            }

            if (DoesLicenseDetailsConfigured(previousLicense))
            {
                new ProductLicenseHelper().UnregisterTenantLicense(tenant.Identity.Code, environmentName);
            }
        }

        /// <summary>
        /// Activates a tenant environment's licence on the licence server: automatically from its
        /// serial number and product code, or with its activation code.
        /// </summary>
        private void InternalActivateTenantLicense(string sessionId, ProductLicenseSettings licenseDetails, TenantIdentity tenantIdentity, string environmentName, bool validateSession)
        {
            if (validateSession)
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
            }

            HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = tenantIdentity.Code;
            HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = environmentName;
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            if (licenseDetails.AutomaticActivation)
            {
                productLicenseHelper.ActivateProductLicenseAutomatically(licenseDetails.SerialNumber, licenseDetails.ProductCode, productLicenseHelper.GetAzureLicenseMachineId(), string.Empty);
            }
            else
            {
                productLicenseHelper.ActivateAzureProductLicenseManually(licenseDetails.ActivationCode);
            }
        }

        #endregion

        #region Upgrade states

        /// <summary>
        /// Runs the database's upgrade scripts for the schema, with read committed snapshot off
        /// (the caller turns it on again); a failure is returned as text with the failed marker.
        /// </summary>
        private string UpgradeTenantDatabase(ConfigurationEntity configurationEntity, string tenantConnectionString, string schema, string installedVersion, TenantUpgradeData tenantUpgradeData)
        {
            string environment = schema == AgilityConstants.LiveSchema ? "Production" : schema;
            try
            {
                SetReadCommmitedSnapshot(configurationEntity, false);
                MultiTenancyDBInstaller.UpgradeTenantDatabase(configurationEntity, schema, tenantUpgradeData.UpgradeScriptOption);
                return Environment.NewLine + environment + " : " + AgilityConstants.UpgradeFrom + installedVersion + AgilityConstants.UpgradeTo + GetAssemblyVersion() + AgilityConstants.UpgradeSuccessful + Environment.NewLine;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("UpgradeTenantDatabase " + environment + " : " + ex, LogCategory.Error);
                return Environment.NewLine + environment + " : " + AgilityConstants.UpgradeFailed + " " + ex.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// Turns READ_COMMITTED_SNAPSHOT of the tenant's main database on or off.
        /// </summary>
        private void SetReadCommmitedSnapshot(ConfigurationEntity configurationEntity, bool isOn)
        {
            MultiTenancyDBInstaller.SetReadCommittedSnapshot(configurationEntity.DatabaseInformation.Main, isOn);
        }

        /// <summary>
        /// The database an environment lives in: its own name, the environment it shares with,
        /// or empty for the live database.
        /// </summary>
        private static string GetEnvironmentDatabase(TenantEnvironment environment)
        {
            if (environment == null)
            {
                return string.Empty;
            }

            if (environment.SeparateDatabase)
            {
                return environment.EnvironmentIdentity.Name;
            }

            string databaseName = environment.DatabaseToUse != null ? environment.DatabaseToUse.Name : string.Empty;
            return string.IsNullOrWhiteSpace(databaseName) || string.Compare(databaseName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : databaseName;
        }

        /// <summary>
        /// The other environments (name and stored status) sharing the database of the given
        /// environment (null: live), with their statuses as stored now.
        /// </summary>
        private List<KeyValuePair<string, TenantStatus>> GetCombinedDatabaseEnvironments(Tenant tenant, TenantEnvironment environment)
        {
            string database = GetEnvironmentDatabase(environment);
            TenantStatuses statuses = new TenantReader().GetTenantStatuses(tenant.Identity);
            List<KeyValuePair<string, TenantStatus>> combined = new List<KeyValuePair<string, TenantStatus>>();
            if (environment != null && database.Length == 0)
            {
                combined.Add(new KeyValuePair<string, TenantStatus>(EnvironmentConstants.Live, statuses.LiveStatus));
            }

            foreach (TenantEnvironment other in tenant.TenantData.AdditionalEnvironments)
            {
                bool shares = other.SeparateDatabase ? string.Equals(other.EnvironmentIdentity.Name, database, StringComparison.OrdinalIgnoreCase) : string.Equals(GetEnvironmentDatabase(other), database, StringComparison.OrdinalIgnoreCase);
                if (shares && (environment == null || other.EnvironmentIdentity.Name != environment.EnvironmentIdentity.Name))
                {
                    AdditionalEnvironmentStatus status = statuses.AdditionalEnvironmentStatuses == null ? null : statuses.AdditionalEnvironmentStatuses.Find(item => item.EnvironmentIdentity.Name == other.EnvironmentIdentity.Name);
                    combined.Add(new KeyValuePair<string, TenantStatus>(other.EnvironmentIdentity.Name, status != null ? status.Status : other.Status));
                }
            }

            return combined;
        }

        /// <summary>
        /// Marks the environments sharing the database being upgraded as upgrade in progress,
        /// except those being upgraded themselves.
        /// </summary>
        private void UpdateCombinedDatabaseEnvironmentStatus(Tenant tenant, TenantEnvironment environment = null)
        {
            TenantWriter tenantWriter = new TenantWriter();
            foreach (KeyValuePair<string, TenantStatus> other in GetCombinedDatabaseEnvironments(tenant, environment))
            {
                if (other.Value != TenantStatus.Upgrade && other.Value != TenantStatus.UpgradeInProgress)
                {
                    tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.UpgradeInProgress, other.Key, true);
                }
            }
        }

        /// <summary>
        /// Whether another environment sharing the database is still being upgraded.
        /// </summary>
        private bool DoesOtherEnvironmentsInUpgradingState(Tenant tenant, TenantEnvironment environment = null)
        {
            return GetCombinedDatabaseEnvironments(tenant, environment).Any(item => item.Value == TenantStatus.Upgrade);
        }

        /// <summary>
        /// Gives the environments marked upgrade in progress back the status they had before the
        /// upgrade (Available when that was an upgrade status too).
        /// </summary>
        private void ResetBackToActiveAllCombinedTenantEnvironments(Tenant tenant)
        {
            TenantStatuses statuses = new TenantReader().GetTenantStatuses(tenant.Identity);
            TenantWriter tenantWriter = new TenantWriter();
            if (statuses.LiveStatus == TenantStatus.UpgradeInProgress)
            {
                tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)GetStatusBeforeUpgrade(tenant.TenantStatuses.LiveStatus), EnvironmentConstants.Live, true);
            }

            if (statuses.AdditionalEnvironmentStatuses == null)
            {
                return;
            }

            foreach (AdditionalEnvironmentStatus status in statuses.AdditionalEnvironmentStatuses)
            {
                if (status.Status == TenantStatus.UpgradeInProgress)
                {
                    TenantEnvironment environment = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == status.EnvironmentIdentity.Name);
                    tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)GetStatusBeforeUpgrade(environment != null ? environment.Status : TenantStatus.Available), status.EnvironmentIdentity.Name, true);
                }
            }
        }

        private static TenantStatus GetStatusBeforeUpgrade(TenantStatus status)
        {
            return status == TenantStatus.Upgrade || status == TenantStatus.UpgradeInProgress ? TenantStatus.Available : status;
        }

        /// <summary>
        /// An environment of a shared database whose artifacts failed to upgrade is marked as an
        /// upgrade error; otherwise it stays in upgrade until its final status is set.
        /// </summary>
        private void UpdateTenantStatusOnUpgrade(Tenant tenant, TenantUpgradeInfo tenantUpgradeInfo, TenantUpgradeData tenantUpgradeData, TenantEnvironment environment)
        {
            if (tenantUpgradeInfo.IsDatabaseArtifactsUpgradeFailed)
            {
                new TenantWriter().UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.UpgradeError, environment.EnvironmentIdentity.Name, true);
            }
        }

        #endregion

        /// <summary>
        /// Azure: uploads the document viewer's images (the DocumentViewer\Images folder of the
        /// application) to the storage container of the tenant environment being upgraded.
        /// </summary>
        private void AddDocumentViewerImagesToAzure()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentViewer", "Images");
            if (!ConfigSettings.IsAzure() || !Directory.Exists(folder))
            {
                return;
            }

            Tenant tenant = new TenantReader().GetTenant(new TenantIdentity { Code = TenantWorkerSettings.TenantCode });
            var tenantData = new Galtarix.CEBPM.DataLayer.TenantData(tenant.Identity.Id, tenant.Identity.Code, TenantWorkerSettings.EnvironmentName);
            using (var cloudStorageApi = Galtarix.CEBPM.DataLayer.CloudStorageApi.GetMultitenantApi(ref tenantData, GetAzureTenantCaptureStorageSettings(tenant), null))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    cloudStorageApi.UploadBlob(Path.GetFileName(file), File.ReadAllBytes(file));
                }
            }
        }
    }
}
