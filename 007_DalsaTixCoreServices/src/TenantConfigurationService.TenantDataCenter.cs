/*
 * Handles administrator operations on where a tenant lives and on platform-wide settings. It can
 * move a tenant to another database server, data center or storage account, and it manages
 * blacklisted email domains, lists tenant summaries and asks the first data center for its server
 * id. Each public method except GetServerId starts by validating the session. Every state-changing
 * method except UpgradeTenantDBServers then requires IsAdminUser and otherwise throws an
 * AdminUserLicenseEdition user exception. Errors inside each outer try are turned into faults by
 * SafeProcessExceptionAsFault. The three move operations follow one pattern: refuse while any
 * status is Pending, record the change through TenantConfigurationWriter, push it to the data
 * center's tenant service over an SDK channel, and write the previous value back if that fails.
 */
namespace DalsaTix.Core.Services
{
    #region Using

    using System;
    using System.Data.SqlClient;
    using System.Linq;
    using System.ServiceModel.Activation;

    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using DalsaTix.Azure.Common.Storage;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Tenants;

    using Galtarix.TaldeRo.Install.Common;
    using ControlPanelErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
    using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;

    #endregion


    public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService
    {
        /// <summary>
        /// Delete Storage account
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="storageAccountIdentity">Storage account identity</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public void DeleteStorageAccount(string sessionId, StorageAccountIdentity storageAccountIdentity)
        {
            try
            {
                // The session is validated first, so an invalid session never reaches the admin
                // check or the writer; the returned identity supplies the Id used for that check.
                var currentSigninId = TenantSessionValidator.Validate(sessionId, false);
                var configReader = new TenantConfigurationReader();

                // Only administrators may delete; other users get the AdminUserLicenseEdition user
                // exception, which the catch below converts into a fault like any other error.
                bool isAdmin = configReader.IsAdminUser(currentSigninId.Id);
                if (isAdmin)
                {
                    var configWriter = new TenantConfigurationWriter();
                    // The identity goes to the writer as given, with no argument check in this
                    // method; anything the writer throws is converted by the catch.
                    configWriter.DeleteStorageAccount(storageAccountIdentity);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdminUserLicenseEdition, null);
                }
            }
            catch (Exception ex)
            {
                // This is the outermost handler, so callers receive faults only, including for the
                // user exceptions thrown inside the try.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update Tenant db server
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="tenantIdentity">Tenant Identity</param>
        /// <param name="tenantDBServerIdentity">Tenant DB Server Indentity</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public void UpdateTenantDBServer(string sessionId, TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity)
        {
            // These checks run before the try, so a null argument surfaces as the validator's own
            // exception and does not pass through SafeProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("tenantServerIdentity", tenantDBServerIdentity);

            // The reader and writer are created outside the try blocks so the inner catch can use
            // the writer to restore the previous server assignment.
            var configReader = new TenantConfigurationReader();
            var configWriter = new TenantConfigurationWriter();

            try
            {
                // The resolved identity is reused below: first for the admin check, then as the
                // actor passed to each writer call, including the rollback write.
                ResourceIdentity currentSigninId = TenantSessionValidator.Validate(sessionId, false);
                if (configReader.IsAdminUser(currentSigninId.Id))
                {
                    // The display name is filled in before currentSigninId is handed to the writer
                    // calls that follow.
                    currentSigninId.Name = configReader.GetResourceName(currentSigninId);

                    // The loaded tenant's TenantDBServerIdentity still names the current server,
                    // and the inner catch relies on that value to roll back.
                    Tenant tenant = InternalGetTenant(tenantIdentity, false, false);

                    // A tenant with no status object skips the pending check entirely and goes
                    // straight to the database probes.
                    if (tenant.TenantStatuses != null)
                    {
                        AdditionalEnvironmentStatus itemWithPendingStatus = null;
                        if (tenant.TenantStatuses.AdditionalEnvironmentStatuses != null && tenant.TenantStatuses.AdditionalEnvironmentStatuses.Count > 0)
                        {
                            // This picks the first additional environment whose status is Pending;
                            // a null or empty status list leaves itemWithPendingStatus null.
                            itemWithPendingStatus = (from item in tenant.TenantStatuses.AdditionalEnvironmentStatuses
                                                     where item.Status == TenantStatus.Pending
                                                     select item).FirstOrDefault();
                        }

                        const TenantStatus TenantPendingState = TenantStatus.Pending;

                        // A pending live status or any pending additional environment blocks the
                        // move with UpdateTenantLicenseEdition before anything is read from the
                        // database servers or written.
                        if (tenant.TenantStatuses.LiveStatus == TenantPendingState || itemWithPendingStatus != null)
                        {
                            throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.UpdateTenantLicenseEdition, null);
                        }
                    }

                    TenantDBServer currentTenantDBServer = configReader.GetDBServer(tenant.TenantDBServerIdentity);
                    DecryptTenantDBServer(currentTenantDBServer);
                    // DecryptTenantDBServer is called without using a return value, so it acts on
                    // the objects passed in; the new server's decrypted values then feed
                    // GetConnStringBuilder.
                    TenantDBServer newTenantDBServer = configReader.GetDBServer(tenantDBServerIdentity);
                    DecryptTenantDBServer(newTenantDBServer);

                    // The primary database name depends on the authentication mode. For tenant
                    // code ACME it is "TaldeRo_ACME", or "TaldeRo_Main_live_ACME" with
                    // Windows authentication. The builder keeps the new server's DataSource
                    // throughout.
                    SqlConnectionStringBuilder builder = GetConnStringBuilder(newTenantDBServer);
                    builder.InitialCatalog = "TaldeRo_" + tenant.Identity.Code;
                    if (ApplicationSettings.IsDatabaseWindowsAuthentication)
                    {
                        string primaryDatabaseName = "TaldeRo_Main";
                        primaryDatabaseName = $"{primaryDatabaseName}_live_{tenant.Identity.Code}";
                        builder.InitialCatalog = primaryDatabaseName;
                    }

                    // The primary database must already exist on the new server; if it does not,
                    // PrimaryDatabaseNotFound is thrown and nothing has been written yet.
                    bool ifDBExists = DBHelper.IsConnectionExistsForUser(builder.ConnectionString);

                    if (!ifDBExists)
                    {
                        throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.PrimaryDatabaseNotFound, null);
                    }

                    // The builder is reused, so only InitialCatalog changes per environment. With
                    // Windows authentication every environment is probed, e.g.
                    // "TaldeRo_Main_test_ACME" for environment "test". Otherwise only
                    // environments with SeparateDatabase are probed, e.g.
                    // "TaldeRo_ACME_test". The first missing database stops the move.
                    foreach (var env in tenant.TenantData.AdditionalEnvironments)
                    {
                        // This branch probes every additional environment, whatever its
                        // SeparateDatabase setting.
                        if (ApplicationSettings.IsDatabaseWindowsAuthentication)
                        {

                            string additionalDatabaseName = "TaldeRo_Main";
                            additionalDatabaseName = $"{additionalDatabaseName}_{env.EnvironmentIdentity.Name}_{tenant.Identity.Code}";
                            builder.InitialCatalog = additionalDatabaseName;
                            ifDBExists = DBHelper.IsConnectionExistsForUser(builder.ConnectionString);
                            if (!ifDBExists)
                            {
                                throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdditionalDatabaseNotFound, null);
                            }
                        }
                        else
                        {
                            // In this mode, environments without SeparateDatabase share the
                            // primary database, which was already probed, so they are skipped.
                            if (env.SeparateDatabase)
                            {
                                builder.InitialCatalog = "TaldeRo_" + tenant.Identity.Code + "_" + env.EnvironmentIdentity.Name;
                                ifDBExists = DBHelper.IsConnectionExistsForUser(builder.ConnectionString);
                                if (!ifDBExists)
                                {
                                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdditionalDatabaseNotFound, null);
                                }
                            }
                        }
                    }

                    // All database probes have passed by this point; from here on, a failure
                    // restores the tenant's previous DB server identity in the catch below.
                    try
                    {
                        // The channel targets the live host of the tenant's current data center,
                        // because only the database server changes and the tenant stays in the
                        // same data center.
                        using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(tenant.DataCenter.LiveHostName)))
                        {
                            ITenantService service = factory.CreateChannel();

                            if (tenant != null)
                            {
                                // Only DataSource is replaced in the tenant's stored connection
                                // string, while catalog, credentials and other keys are kept. For
                                // example, Data Source=old;Initial Catalog=X becomes Data
                                // Source=new;Initial Catalog=X.
                                SqlConnectionStringBuilder tenantBuilder = new SqlConnectionStringBuilder(tenant.ConnectionString);
                                tenantBuilder.DataSource = builder.DataSource;
                                tenant.ConnectionString = tenantBuilder.ConnectionString;

                                // The tenant and the new server are converted from the core model
                                // into the SDK model types that the remote ITenantService call
                                // expects.
                                Agility.Sdk.Model.Tenants.Tenant tenantCore = new Agility.Sdk.Model.Tenants.Tenant();
                                tenantCore.ConvertFromCoreModel(tenant);

                                Agility.Sdk.Model.Tenants.TenantDBServer tenantDBSererCore = new Agility.Sdk.Model.Tenants.TenantDBServer();
                                tenantDBSererCore.ConvertFromCoreModel(newTenantDBServer);
                                // The remote call authenticates with the data center's
                                // SystemSessionId, not with the caller's session id.
                                service.UpdateTenantDBServer(tenant.DataCenter.SystemSessionId, tenantCore, tenantDBSererCore);
                            }
                        }

                        // The configuration store is updated only after the remote call returns
                        // without an exception, so the new server is recorded only once the data
                        // center has accepted it.
                        configWriter.UpdateTenantDBServer(tenantIdentity, tenantDBServerIdentity, currentSigninId);
                    }
                    catch (Exception ex)
                    {
                        // tenant.TenantDBServerIdentity still holds the identity loaded before the
                        // move, so this writes the original server back whether the remote call or
                        // the write above failed.
                        configWriter.UpdateTenantDBServer(tenantIdentity, tenant.TenantDBServerIdentity, currentSigninId);
                        // The fault thrown here is caught again by the outer catch and passed
                        // through SafeProcessExceptionAsFault as well.
                        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                    }

                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdminUserLicenseEdition, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Add Blacklisted Emaildomain
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="emailDomain">Email Domain</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public void AddBlacklistedEmailDomain(string sessionId, DalsaTix.Core.Model.Tenants.EmailDomain emailDomain)
        {
            try
            {
                // Unlike the tenant move methods, these checks sit inside the try, so a null
                // domain or a blank DomainName is returned to the caller as a fault.
                ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);

                var currentSigninId = TenantSessionValidator.Validate(sessionId, false);
                var configReader = new TenantConfigurationReader();

                // Only administrators may add domains; others receive the AdminUserLicenseEdition
                // user exception.
                bool isAdmin = configReader.IsAdminUser(currentSigninId.Id);
                if (isAdmin)
                {
                    var configWriter = new TenantConfigurationWriter();
                    // Validation and the admin check have both passed, so the domain is handed to
                    // the writer unchanged.
                    configWriter.AddBlacklistedEmailDomain(emailDomain);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdminUserLicenseEdition, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update Blacklisted Email domain
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="emailDomain">Email Domain</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public void UpdateBlacklistedEmailDomain(string sessionId, DalsaTix.Core.Model.Tenants.EmailDomain emailDomain)
        {
            try
            {
                // A null domain or a null, empty or whitespace DomainName is rejected here, before
                // the session is even checked.
                ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);

                var currentSigninId = TenantSessionValidator.Validate(sessionId, false);
                var configReader = new TenantConfigurationReader();

                bool isAdmin = configReader.IsAdminUser(currentSigninId.Id);
                if (isAdmin)
                {
                    var configWriter = new TenantConfigurationWriter();
                    // The writer receives the whole domain object; which stored entry it updates
                    // depends on the writer, not on this method.
                    configWriter.UpdateBlacklistedEmailDomain(emailDomain);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdminUserLicenseEdition, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get Blacklisted Email domains
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <returns>Email Domains</returns>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public EmailDomainCollection GetBlacklistedEmailDomains(string sessionId)
        {
            // result stays null only when an exception occurs, and in that case the method throws
            // instead of returning.
            EmailDomainCollection result = null;
            try
            {
                // Any valid session may read the list: there is no admin check here, and the
                // identity returned by Validate is discarded.
                TenantSessionValidator.Validate(sessionId, false);
                var tenantConfigReader = new TenantConfigurationReader();
                result = tenantConfigReader.GetBlacklistedEmailDomains();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return result;
        }

        /// <summary>
        /// Delete Blacklisted Email domain
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="domainId">Email Domain Id</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public void DeleteBlacklistedEmailDomain(string sessionId, string domainId)
        {
            try
            {
                // Deleting a domain requires a valid session and an administrator, like adding or
                // updating one.
                var currentSigninId = TenantSessionValidator.Validate(sessionId, false);
                var configReader = new TenantConfigurationReader();

                bool isAdmin = configReader.IsAdminUser(currentSigninId.Id);
                if (isAdmin)
                {
                    var configWriter = new TenantConfigurationWriter();
                    // domainId goes to the writer as given, with no argument check in this method.
                    configWriter.DeleteBlacklistedEmailDomain(domainId);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdminUserLicenseEdition, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update Tenant Data Center
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="tenantIdentity">Tenant Identity</param>
        /// <param name="tenantDataCenterIdentity">Tenant DataCenter Identity</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        public void UpdateTenantDataCenter(string sessionId, TenantIdentity tenantIdentity, DataCenterIdentity tenantDataCenterIdentity)
        {
            // These checks run before the try, so a null identity surfaces as the validator's own
            // exception rather than as a processed fault.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("tenantServerIdentity", tenantDataCenterIdentity);

            var configReader = new TenantConfigurationReader();
            try
            {
                ResourceIdentity currentSigninId = TenantSessionValidator.Validate(sessionId, false);
                if (configReader.IsAdminUser(currentSigninId.Id))
                {
                    // The name is set on currentSigninId before that identity is passed to the
                    // writer calls, including the rollback write in the outer catch.
                    currentSigninId.Name = configReader.GetResourceName(currentSigninId);

                    Tenant tenant = InternalGetTenant(tenantIdentity, false, false);

                    // A null TenantStatuses skips the pending check; otherwise any Pending live or
                    // additional environment stops the move with UpdateTenantZoneLicenseEdition.
                    if (tenant.TenantStatuses != null)
                    {
                        AdditionalEnvironmentStatus itemWithPendingStatus = null;
                        if (tenant.TenantStatuses.AdditionalEnvironmentStatuses != null && tenant.TenantStatuses.AdditionalEnvironmentStatuses.Count > 0)
                        {
                            itemWithPendingStatus = (from item in tenant.TenantStatuses.AdditionalEnvironmentStatuses
                                                     where item.Status == TenantStatus.Pending
                                                     select item).FirstOrDefault();
                        }

                        const TenantStatus TenantPendingState = TenantStatus.Pending;

                        if (tenant.TenantStatuses.LiveStatus == TenantPendingState || itemWithPendingStatus != null)
                        {
                            throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.UpdateTenantZoneLicenseEdition, null);
                        }
                    }

                    // DeepCopy keeps an independent snapshot because tenant.DataCenter is later
                    // reassigned to the target, and both rollback paths restore this snapshot.
                    DalsaTix.Core.Model.Tenants.DataCenter originalDataCenter = tenant.DataCenter.DeepCopy;
                    DalsaTix.Core.Model.Tenants.DataCenter targetDataCenter = configReader.GetDataCenter(tenantDataCenterIdentity);
                    // GetDataCenterAdditionalInfo is called before the version checks read
                    // targetDataCenter.ProductVersion and AdditionalDeployments.
                    GetDataCenterAdditionalInfo(targetDataCenter, true);
                    // The move is refused if the target's main deployment or any of its additional
                    // deployments is below 8.1. The loop stops at the first such deployment, and
                    // with a null or empty deployment list only the main version counts.
                    var isBelow81 = IsDeploymentVersionBelow81(targetDataCenter.ProductVersion);
                    if (!isBelow81)
                    {
                        if (targetDataCenter.AdditionalDeployments != null && targetDataCenter.AdditionalDeployments.Count > 0)
                        {
                            foreach (AdditionalDeployment env in targetDataCenter.AdditionalDeployments)
                            {
                                if (IsDeploymentVersionBelow81(env.ProductVersion))
                                {
                                    isBelow81 = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (isBelow81)
                    {
                        // This is thrown before any write or remote call, so no rollback is needed
                        // for this case.
                        throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.TargetDataCenterDeploymentNotSupportedMove, null);
                    }
                    // The source and target data centers are checked for this tenant before the
                    // configuration store changes.
                    ValidateSourceAndTargetDataCenters(tenant, originalDataCenter, targetDataCenter);
                    var configWriter = new TenantConfigurationWriter();
                    // The store points at the target before any remote call, and the outer catch
                    // reverses this write if any later step fails.
                    configWriter.UpdateTenantDataCenter(tenantIdentity, tenantDataCenterIdentity, currentSigninId);
                    try
                    {
                        Agility.Sdk.Model.Tenants.TenantLicenseDataCollection licenseData = null;
                        // tenant.DataCenter is still the source data center here, so this channel
                        // reaches the source's live host.
                        using (SdkServiceChannelFactory<ITenantService> factoryOld = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(tenant.DataCenter.LiveHostName)))
                        {
                            ITenantService serviceOriginal = factoryOld.CreateChannel();

                            Agility.Sdk.Model.Tenants.TenantIdentity tenantIdentitySdk = new Agility.Sdk.Model.Tenants.TenantIdentity();
                            tenantIdentitySdk.ConvertFromCoreModel(tenantIdentity);

                            // The tenant is removed from the source first. The license data this
                            // call returns is passed to AddTenantToDataCenter, on the target or,
                            // during rollback, back on the source.
                            licenseData = serviceOriginal.DeleteTenantFromDataCenter(tenant.DataCenter.SystemSessionId, tenantIdentitySdk);
                        }
                        try
                        {
                            // Reassigning DataCenter before conversion makes tenantTarget describe
                            // the target data center, and makes the SystemSessionId used below the
                            // target's own.
                            tenant.DataCenter = targetDataCenter;
                            // The target service URL comes from the target's latest deployment
                            // host rather than from its LiveHostName field.
                            string targetDeploymentLiveServerName = GetLatestDeploymentHostName(targetDataCenter);
                            string tenantPath = GetTenantServiceurl(targetDeploymentLiveServerName);

                            Agility.Sdk.Model.Tenants.Tenant tenantTarget = new Agility.Sdk.Model.Tenants.Tenant();
                            tenantTarget.ConvertFromCoreModel(tenant);

                            using (SdkServiceChannelFactory<ITenantService> factoryTarget = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(tenantPath))
                            {
                                ITenantService serviceTarget = factoryTarget.CreateChannel();
                                serviceTarget.AddTenantToDataCenter(tenant.DataCenter.SystemSessionId, tenantTarget, licenseData);
                            }
                            // Live worker tasks are registered against the target's live host only
                            // after AddTenantToDataCenter has returned, so the tenant already
                            // exists there.
                            AddTenantSystemWorkerTasksBasedOnSchema(tenantTarget, tenant.DataCenter.LiveHostName, "live");

                            // Adding additional system worker tasks should happen after the AddToTenant call
                            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                            {
                                foreach (TenantEnvironment additionalEnv in tenant.TenantData.AdditionalEnvironments)
                                {
                                    // tenant.DataCenter is the target at this point, so each
                                    // additional environment resolves to its host within the
                                    // target data center.
                                    string hostNameAssociatedWithAdditionalEnvironments = GetHostNameAssociatedToEnvironment(tenant.DataCenter, additionalEnv.EnvironmentIdentity.Name);
                                    AddTenantSystemWorkerTasksBasedOnSchema(tenantTarget, hostNameAssociatedWithAdditionalEnvironments, additionalEnv.EnvironmentIdentity.Name);
                                }
                            }
                        }
                        catch (Exception exOldServer)
                        {
                            // For rollback
                            tenant.DataCenter = originalDataCenter;
                            // The source is reached through its latest deployment host, not the
                            // LiveHostName used for the delete. The tenant is re-added with the
                            // same license data, and if this re-add throws, that exception
                            // replaces exOldServer and goes to the enclosing catch.
                            string oldDeploymentLiveServerName = GetLatestDeploymentHostName(originalDataCenter);
                            using (SdkServiceChannelFactory<ITenantService> factoryOld = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(oldDeploymentLiveServerName)))
                            {
                                ITenantService serviceOriginal = factoryOld.CreateChannel();

                                Agility.Sdk.Model.Tenants.Tenant tenantSdk = new Agility.Sdk.Model.Tenants.Tenant();
                                tenantSdk.ConvertFromCoreModel(tenant);

                                serviceOriginal.AddTenantToDataCenter(tenant.DataCenter.SystemSessionId, tenantSdk, licenseData);
                            }

                            // The enclosing catch receives this fault as well and reverts the
                            // configuration store, so the source re-add runs first and the store
                            // rollback second.
                            throw ExceptionHandler.ProcessExceptionAsFault(exOldServer, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // For rollback
                        tenant.DataCenter = originalDataCenter;
                        // tenant.DataCenter has just been restored, so its Identity is the source
                        // data center's and the stored assignment goes back to it.
                        configWriter.UpdateTenantDataCenter(tenantIdentity, tenant.DataCenter.Identity, currentSigninId);
                        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                    }

                    // This runs only after the move and worker-task setup succeed. The password is
                    // masked before the tenant is passed to SendTenantAddEmail together with the
                    // target data center.
                    tenant.AdministratorPassword = "**********";
                    SendTenantAddEmail(tenant, tenant.DataCenter);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdminUserLicenseEdition, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update Tenant Storage Account
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="tenantIdentity">Tenant Identity</param>
        /// <param name="storageAccountIdentity">Storage Account Identity</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public void UpdateTenantStorageAccount(string sessionId, TenantIdentity tenantIdentity, StorageAccountIdentity storageAccountIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);
            var configReader = new TenantConfigurationReader();

            try
            {
                ResourceIdentity currentSigninId = TenantSessionValidator.Validate(sessionId, false);
                if (configReader.IsAdminUser(currentSigninId.Id))
                {
                    currentSigninId.Name = configReader.GetResourceName(currentSigninId);

                    // Unlike the other moves, the tenant is loaded through configReader.GetTenant;
                    // its StorageAccount still names the old account, which the catch below writes
                    // back.
                    Tenant tenant = configReader.GetTenant(tenantIdentity);

                    if (tenant.TenantStatuses != null)
                    {
                        AdditionalEnvironmentStatus itemWithPendingStatus = null;
                        if (tenant.TenantStatuses.AdditionalEnvironmentStatuses != null && tenant.TenantStatuses.AdditionalEnvironmentStatuses.Count > 0)
                        {
                            itemWithPendingStatus = (from item in tenant.TenantStatuses.AdditionalEnvironmentStatuses
                                                     where item.Status == TenantStatus.Pending
                                                     select item).FirstOrDefault();
                        }

                        const TenantStatus TenantPendingState = TenantStatus.Pending;

                        // Any pending live or additional environment status blocks the change with
                        // UpdateTenantStorageAccountLicenseEdition before the storage account is
                        // even loaded.
                        if (tenant.TenantStatuses.LiveStatus == TenantPendingState || itemWithPendingStatus != null)
                        {
                            throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.UpdateTenantStorageAccountLicenseEdition, null);
                        }
                    }

                    StorageAccount storageAccount = configReader.GetStorageAccount(storageAccountIdentity);

                    var blobStorageHelper = new BlobStorageHelper();
                    // The new account's connection string is tested before any write, so an
                    // account that fails this check is rejected with InvalidConnectionString and
                    // nothing changes.
                    if (!blobStorageHelper.ValidateStorageConnection(storageAccount.ConnectionString))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidConnectionString, null);
                    }

                    var configWriter = new TenantConfigurationWriter();
                    // The store is updated before the remote call, and the catch below restores
                    // the old account if the data center call fails.
                    configWriter.UpdateTenantStorageAccount(tenantIdentity, storageAccountIdentity, currentSigninId);

                    try
                    {
                        using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(tenant.DataCenter.LiveHostName)))
                        {
                            ITenantService service = factory.CreateChannel();

                            Agility.Sdk.Model.Tenants.TenantIdentity tenantIdentitySdk = new Agility.Sdk.Model.Tenants.TenantIdentity();
                            tenantIdentitySdk.ConvertFromCoreModel(tenantIdentity);

                            // The data center receives the new account's raw connection string
                            // rather than its identity, authenticated with the data center's
                            // SystemSessionId.
                            service.UpdateTenantStorageAccount(tenant.DataCenter.SystemSessionId, tenantIdentitySdk, storageAccount.ConnectionString);
                        }
                    }
                    catch (Exception ex)
                    {
                        // tenant.StorageAccount.Identity was loaded before the write, so this
                        // restores the account the tenant had before the change.
                        configWriter.UpdateTenantStorageAccount(tenantIdentity, tenant.StorageAccount.Identity, currentSigninId);
                        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ControlPanelErrorCodes.AdminUserLicenseEdition, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get Tenant Summaries
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <returns>Tenant summary collections</returns>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public TenantSummaryCollection GetTenantSummaries(string sessionId)
        {
            // The initial empty collection is replaced by the reader's result; on error the method
            // throws, so callers never see the initial value.
            TenantSummaryCollection result = new TenantSummaryCollection();
            try
            {
                // Any valid session can list summaries; there is no admin check.
                TenantSessionValidator.Validate(sessionId, false);
                TenantConfigurationReader configReader = new TenantConfigurationReader();
                result = configReader.GetTenantSummaries();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return result;
        }

        /// <summary>
        /// Gets Server Id
        /// </summary>
        /// <returns>Server Id</returns>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public string GetServerId()
        {
            // This method takes no session and performs no session or admin check before
            // contacting a data center.
            try
            {
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                DataCenter dataCenter = null;

                DataCenterCollection dataCenters = tenantConfigurationReader.GetDataCenters();

                // With a null or empty data center list a system exception is thrown; otherwise
                // only the first data center in the reader's order is queried.
                if (dataCenters == null || dataCenters.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.MissingSMTPSettings, null);
                }

                dataCenter = dataCenters[0];

                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
                {
                    // The channel is created and called inside the using block, so the factory is
                    // disposed after GetServerId returns.
                    return factory.CreateChannel().GetServerId(dataCenter.SystemSessionId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        #region Non - Public API

        /// <summary>
        /// Upgrade all the tenant database servers with new columns in TenantDBServer table - currently this is only encryption of DBCreatorPassword and LoginCreatorPassword
        /// </summary>
        /// <param name="sessionId">Session Id, used for validation</param>
        /// <exception cref="AgilityFaultException">AgilityFaultException</exception>
        public void UpgradeTenantDBServers(string sessionId)
        {
            try
            {
                // Only the session is validated here; unlike the other state-changing methods, no
                // admin check is made.
                TenantSessionValidator.Validate(sessionId, false);

                ProductVersionInfo productVersionInfo = GetInstalledProductVersion();

                // The loop runs for any installed version below 7 and for 7.0 builds up to 1. For
                // example, 6.5.9 and 7.0.1 qualify, while 7.0.2 and 7.1.0 skip the loop and return
                // without changes.
                if (productVersionInfo.Major < 7 || (productVersionInfo.Major == 7 && productVersionInfo.Minor == 0 && productVersionInfo.Build <= 1))
                {
                    // The server list is fetched with the same session id that was just validated.
                    TenantDBServerIdentityCollection tenantDBServerIdentityCollection = GetTenantDBServers(sessionId);

                    TenantConfigurationWriter configWriter = new TenantConfigurationWriter();

                    foreach (TenantDBServerIdentity dbServerId in tenantDBServerIdentityCollection)
                    {
                        TenantDBServer tenantDBServer = null;

                        tenantDBServer = this.InternalGetTenantDBServerForUpgrade(dbServerId);
                        // This is the encryption of the credentials used for dbUpgrades in upgrades
                        // jobs that has occurred before. Before we would use DBCreatorPassword and LoginCreatorPassword in plain text.
                        tenantDBServer.DBCreatorPassword = PasswordEncryption.Encrypt(tenantDBServer.DBCreatorPassword, tenantDBServer.TenantServerIdentity.Id, ApplicationSettings.AesKey);
                        // Both passwords are encrypted by passing the server's own
                        // TenantServerIdentity.Id together with the application AesKey.
                        tenantDBServer.LoginCreatorPassword = PasswordEncryption.Encrypt(tenantDBServer.LoginCreatorPassword, tenantDBServer.TenantServerIdentity.Id, ApplicationSettings.AesKey);

                        // Each server is written back on its own inside the loop, so a failure
                        // partway through leaves earlier servers updated and later ones untouched.
                        configWriter.UpdateDBServer(tenantDBServer);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        #endregion
    }
}
