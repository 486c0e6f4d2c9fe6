/*
 * Fronts a set of admin operations on tenants, message connector pools, deployment summaries and
 * service profiles by forwarding each request to a data center's tenant service. Most methods
 * follow the same sequence: validate the caller's session, require IsAdminUser for that session's
 * Id, resolve the target data center from configuration, open a channel to it, and call it with
 * the data center's SystemSessionId rather than the caller's session. Arguments are converted from
 * core models to SDK models before the call, and replies are converted back. Message connector
 * pool methods address LiveHostName; the other methods address the latest deployment host, or the
 * host tied to an environment. Each method's body runs inside a try whose catch passes any
 * exception to ExceptionHandler.SafeProcessExceptionAsFault. Argument checks placed before that
 * try are not routed through it.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel;

    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Tenants;

    using SdkModel = Agility.Sdk.Model;

    /// <summary>
    /// Exposes methods to load all Tenant Configuration that shared across environments.
    /// </summary>  
    public partial class TenantConfigurationService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, ITenantConfigurationService
    {
        /// <summary>
        /// Gets tenant actions configured for the specified tenantIdentity.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>
        /// Returns TenantAction object having tenant Id, Name, licensed installed state
        /// </returns>
        /// <exception cref="DalsaTix.Core.Model.Exceptions.SecurityException">See faults.</exception>
        /// <exception cref="DalsaTix.Core.Model.Exceptions.ConfigurationException">See faults.</exception>
        /// <exception cref="DalsaTix.Core.Model.Exceptions.ResourceNotFoundException">See faults.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to verify the other session")]
        public TenantAction GetTenantAction(string sessionId, TenantIdentity tenantIdentity)
        {
            // The argument check sits inside the try, so a null tenantIdentity reaches the caller
            // as a processed fault rather than a raw exception.
            try
            {
                ArgumentValidator.ValidateForNotNull("Tenant", tenantIdentity);

                // The session is first tried as the master tenants' system session.
                try
                {
                    TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);
                }
                catch (Exception)
                {
                    // If the master system session check throws anything, the exception is
                    // discarded and the session is validated as an ordinary tenant session
                    // instead; a failure here goes to the outer catch. No admin check follows
                    // either path.
                    TenantSessionValidator.Validate(sessionId);
                }

                var reader = new TenantConfigurationReader();

                Tenant tenant = reader.GetTenant(tenantIdentity);
                // Called on the tenant's data center before GetLatestDeploymentHostName and
                // SystemSessionId are used. Every method here that targets the latest deployment
                // host or an environment host keeps this same order.
                GetDataCenterAdditionalInfo(tenant.DataCenter);

                // A new channel factory is created for each call and disposed when the using block
                // ends, including when the block is left by the return below.
                using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(GetLatestDeploymentHostName(tenant.DataCenter))))
                {
                    SdkModel.Interfaces.Services.ITenantService tenantServiceClientProxy = factory.CreateChannel();

                    // Forward the call with the tenants DataCenter SessionId

                    var internalTenantIdentity = new SdkModel.Tenants.TenantIdentity();
                    // The remote service takes the SDK TenantIdentity, so the core identity is
                    // copied into a fresh SDK instance first.
                    internalTenantIdentity.ConvertFromCoreModel(tenantIdentity);

                    // The remote call authenticates with the data center's SystemSessionId, not
                    // with the caller's sessionId. The SDK reply is converted back to the core
                    // TenantAction.
                    return tenantServiceClientProxy.GetTenantAction(tenant.DataCenter.SystemSessionId, internalTenantIdentity).ConvertToCoreModel();
                }
            }
            catch (Exception e)
            {
                // Every exception from the try passes through here, including validation failures
                // and session failures.
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets all the Message Connector Pools
        /// </summary>        
        /// <returns>Collection of Message Connector Pools</returns>
        public MessageConnectorPoolCollection GetMessageConnectorPools(string sessionId)
        {
            // One result collection gathers pools from all data centers across the loop below.
            MessageConnectorPoolCollection result = new MessageConnectorPoolCollection();
            try
            {
                // Validate returns the session's resource identity, and its Id is what IsAdminUser
                // checks.
                ResourceIdentity masterSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader configReader = new TenantConfigurationReader();
                if (configReader.IsAdminUser(masterSession.Id))
                {
                    // Data centers are queried one after another. An exception from any of them
                    // abandons the loop, so pools already gathered are discarded and the caller
                    // gets only the fault.
                    foreach (Model.Tenants.DataCenter dataCenter in configReader.GetDataCenters())
                    {
                        // Connector pool operations target the data center's LiveHostName, not the
                        // latest deployment host used elsewhere in this class.
                        using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
                        {
                            SdkModel.Interfaces.Services.ITenantService tenantServiceClientProxy = factory.CreateChannel();

                            // Forward the call with the tenants DataCenter SessionId
                            var messageConnectorPools = tenantServiceClientProxy.GetMessageConnectorPools(dataCenter.SystemSessionId);
                            foreach (var messageConnectorPool in messageConnectorPools)
                            {
                                var coreModel = messageConnectorPool.ConvertToCoreModel();
                                // The converted pool is stamped with the identity of the data
                                // center it came from. Add, Update, Delete and Test later look up
                                // the target data center by this DataCenterIdentity.Id.
                                coreModel.DataCenterIdentity = dataCenter.Identity;
                                // AddUnique is used instead of Add, so an item the collection
                                // already counts as present is not added a second time.
                                result.AddUnique(coreModel);
                            }
                        }
                    }
                    return result;
                }
                // Reached only for non-admin sessions. This is thrown inside the try, so it also
                // passes through SafeProcessExceptionAsFault.
                throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Add Message Connector Pool
        /// </summary>
        /// <exception cref="ArgumentNullException"> messageConnectorPool is null</exception>
        public void AddMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
        {
            // This check is outside the try, so a null pool throws directly without fault
            // processing.
            ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);

            try
            {
                ResourceIdentity masterSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader configReader = new TenantConfigurationReader();

                if (configReader.IsAdminUser(masterSession.Id))
                {
                    // The pool's DataCenterIdentity must be set and must match exactly one
                    // configured data center. SingleOrDefault throws if two data centers share the
                    // Id. Any exception here ends in the catch below.
                    var dataCenter = configReader.GetDataCenters().SingleOrDefault(item => item.Identity.Id == messageConnectorPool.DataCenterIdentity.Id);
                    using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
                    {
                        SdkModel.Interfaces.Services.ITenantService tenantServiceClientProxy = factory.CreateChannel();

                        var tenantConnectorPool = new SdkModel.Capture.Import.MessageConnectorPool();
                        // The core pool is copied into a new SDK pool, which is then sent to the
                        // chosen data center under its system session.
                        tenantConnectorPool.ConvertFromCoreModel(messageConnectorPool);
                        tenantServiceClientProxy.AddMessageConnectorPool(dataCenter.SystemSessionId, tenantConnectorPool);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Update Message Connector Pool
        /// </summary>
        /// <exception cref="ArgumentNullException"> messageConnectorPool is null</exception>
        public void UpdateMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
        {
            // This check is outside the try, like the one in AddMessageConnectorPool.
            ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);
            try
            {
                ResourceIdentity masterSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader configReader = new TenantConfigurationReader();

                if (configReader.IsAdminUser(masterSession.Id))
                {
                    // The target data center is found by the pool's own DataCenterIdentity.Id, in
                    // the same way as in AddMessageConnectorPool.
                    var dataCenter = configReader.GetDataCenters().SingleOrDefault(item => item.Identity.Id == messageConnectorPool.DataCenterIdentity.Id);
                    string dataCenterHost = GetTenantServiceurl(dataCenter.LiveHostName);
                    // The service URL is computed once and handed to UpdateMessageconnectorPool.
                    // TestMessageConnectorPools shares this helper, so both update paths send
                    // pools the same way.
                    UpdateMessageconnectorPool(messageConnectorPool, dataCenter, dataCenterHost);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Delete Message Connector Pool
        /// </summary>
        public void DeleteMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity, DataCenterIdentity dataCenterIdentity)
        {
            // Both checks are outside the try. The second one reads poolIdentity.Id, which is only
            // possible after the first check has passed.
            ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);
            ArgumentValidator.ValidateForNotNull("poolIdentity.ID", poolIdentity.Id);
            try
            {
                ResourceIdentity masterSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader configReader = new TenantConfigurationReader();

                if (configReader.IsAdminUser(masterSession.Id))
                {
                    // The target data center comes from the separate dataCenterIdentity argument,
                    // not from the pool identity.
                    var dataCenter = configReader.GetDataCenters().SingleOrDefault(item => item.Identity.Id == dataCenterIdentity.Id);
                    using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
                    {
                        SdkModel.Interfaces.Services.ITenantService tenantServiceClientProxy = factory.CreateChannel();

                        var tenantConnectorPoolIdentity = new SdkModel.Capture.Import.MessageConnectorPoolIdentity();
                        // The SDK delete call takes an SDK pool identity, so the core identity is
                        // converted before the call.
                        tenantConnectorPoolIdentity.ConvertFromCoreModel(poolIdentity);
                        tenantServiceClientProxy.DeleteMessageConnectorPool(dataCenter.SystemSessionId, tenantConnectorPoolIdentity);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Test Message Connector Pool
        /// </summary>
        /// <exception cref="ArgumentNullException">messageConnectorPools is null</exception>
        public MessageConnectorPoolCollection TestMessageConnectorPools(string sessionId, MessageConnectorPoolCollection messageConnectorPools)
        {
            // This check is outside the try, so a null collection throws without fault processing.
            ArgumentValidator.ValidateForNotNull("messageConnectorPools", messageConnectorPools);
            MessageConnectorPoolCollection result = new MessageConnectorPoolCollection();
            try
            {
                ResourceIdentity masterSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader configReader = new TenantConfigurationReader();
                if (configReader.IsAdminUser(masterSession.Id))
                {
                    // Each configured data center gets the subset of submitted pools whose
                    // DataCenterIdentity.Id matches its own. For example, with pools A (dc1), B
                    // (dc2) and C (dc1), dc1 gets [A, C] and dc2 gets [B]. A pool matching no
                    // configured data center is neither tested nor returned.
                    foreach (Model.Tenants.DataCenter dataCenter in configReader.GetDataCenters())
                    {
                        // A fresh collection is built for each data center, so pools for different
                        // data centers are never mixed.
                        MessageConnectorPoolCollection dataCenterMessageConnectors = new MessageConnectorPoolCollection();

                        foreach (MessageConnectorPool item in messageConnectorPools)
                        {
                            if (dataCenter.Identity.Id == item.DataCenterIdentity.Id)
                            {
                                //Test Connector pool for particular datacenter
                                dataCenterMessageConnectors.Add(item);
                            }
                        }

                        var dataCenterHost = GetTenantServiceurl(dataCenter.LiveHostName);
                        // The test helper is called even when the subset is empty. Testing happens
                        // before the pools are copied into the result and saved.
                        TestMessageConnectorPoolsForDataCenter(dataCenter, dataCenterMessageConnectors, dataCenterHost);
                        // AddUniqueRange skips items the result already counts as present.
                        result.AddUniqueRange(dataCenterMessageConnectors);
                        foreach (var item in dataCenterMessageConnectors)
                        {
                            // After testing, each pool in the subset is saved to its data center
                            // through the same helper and host URL that UpdateMessageConnectorPool
                            // uses.
                            UpdateMessageconnectorPool(item, dataCenter, dataCenterHost);
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
                // The result is returned only after every data center has been tested and updated
                // without an exception.
                return result;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Test Message Connector 
        /// </summary>
        /// <exception cref="ArgumentNullException"> importMessageConnector, dataCenterIdentity  is null</exception>
        public void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector, DataCenterIdentity dataCenterIdentity)
        {
            // Both checks are outside the try.
            ArgumentValidator.ValidateForNotNull("ImportMessageConnector", importMessageConnector);
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);

            try
            {
                ResourceIdentity masterSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader configReader = new TenantConfigurationReader();

                if (configReader.IsAdminUser(masterSession.Id))
                {
                    // The data center is chosen from the dataCenterIdentity argument.
                    // SingleOrDefault throws if more than one configured data center has that Id.
                    var dataCenter = configReader.GetDataCenters().SingleOrDefault(item => item.Identity.Id == dataCenterIdentity.Id);

                    using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
                    {
                        SdkModel.Interfaces.Services.ITenantService tenantServiceClientProxy = factory.CreateChannel();
                        var tenantImportMessageConnecter = new SdkModel.Capture.Import.ImportMessageConnector();
                        // The connector is copied into the SDK type expected by the remote
                        // TestMessageConnector call.
                        tenantImportMessageConnecter.ConvertFromCoreModel(importMessageConnector);
                        tenantServiceClientProxy.TestMessageConnector(dataCenter.SystemSessionId, tenantImportMessageConnecter);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets DeploymentSummary by providing host and datacenterSystemSessionId.
        /// </summary>
        /// <returns>
        /// Returns object of type DeploymentSummary.
        /// </returns>
        /// <param name="host">host</param>
        /// <param name="datacenterSystemSessionId">datacenterSystemSessionId</param>
        /// <exception cref="DalsaTix.Core.Model.Exceptions.ArgumentNullOrEmptyException">See faults.</exception>
        public DeploymentSummary GetDeploymentSummary(string sessionId, string host, string datacenterSystemSessionId)
        {
            try
            {
                // These string checks are inside the try, so a null or empty host or session id is
                // reported as a processed fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("host", host);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("datacenterSystemSessionId", datacenterSystemSessionId);
                var adminSession = TenantSessionValidator.Validate(sessionId);
                if (new TenantConfigurationReader().IsAdminUser(adminSession.Id))
                {
                    // No data center lookup happens here. The caller-supplied host and data center
                    // system session id go straight to InternalGetDeploymentSummary.
                    return InternalGetDeploymentSummary(host, datacenterSystemSessionId);
                }
                throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets tenant summary infos associated with environments.
        /// </summary>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="environmentIdentities">The environment identities.</param>
        /// <returns>Returns Tenant Summary Collection having list of tenat summary (details)</returns>
        /// <exception cref="DalsaTix.Core.Model.Exceptions.ArgumentNullOrEmptyException">See faults.</exception>
        public TenantSummaryCollection GetTenantsAssociatedWithEnvironments(string sessionId, DataCenterIdentity dataCenterIdentity, EnvironmentIdentityCollection environmentIdentities)
        {
            // summary stays null only on paths that end in an exception, so a null is never
            // returned.
            TenantSummaryCollection summary = null;
            // A null or empty environment list is rejected before the try. dataCenterIdentity is
            // passed on to the reader without a check here.
            ArgumentValidator.ValidateListForNotNullOrEmpty("environmentIdentities", environmentIdentities);
            try
            {
                var adminSession = TenantSessionValidator.Validate(sessionId);
                var tenantConfigurationReader = new TenantConfigurationReader();
                if (tenantConfigurationReader.IsAdminUser(adminSession.Id))
                {
                    // Admin callers get the reader's answer unchanged, with no remote call
                    // involved.
                    summary = tenantConfigurationReader.GetTenantsAssociatedWithEnvironments(dataCenterIdentity, environmentIdentities);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
                return summary;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes the tenant environment data in the appropriate server nodes
        /// </summary>
        public void DeleteTenantEnvironment(string sessionId, TenantIdentity tenantIdentity, EnvironmentIdentity environmentIdentity)
        {
            // Both checks are outside the try.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("environmentIdentity", environmentIdentity);
            try
            {
                var adminSession = TenantSessionValidator.Validate(sessionId);
                var tenantConfigurationReader = new TenantConfigurationReader();
                if (tenantConfigurationReader.IsAdminUser(adminSession.Id))
                {
                    Model.Tenants.Tenant tenant = tenantConfigurationReader.GetTenant(tenantIdentity);
                    // This must run before the environment host and the latest deployment host are
                    // worked out from tenant.DataCenter below.
                    GetDataCenterAdditionalInfo(tenant.DataCenter);

                    // If this check fails, the method returns normally without deleting anything
                    // and without reporting an error.
                    if (IsValidTenantEnvironment(tenant, environmentIdentity.Name))
                    {
                        Logger.LogMessage("EAT - Before tenantConfigurationReader.GetDBServer", LogCategory.Information);
                        TenantDBServer tenantDBServer = tenantConfigurationReader.GetDBServer(tenant.TenantDBServerIdentity);
                        // The database server read from configuration goes through
                        // DecryptTenantDBServer before it is converted and sent to the remote
                        // delete.
                        DecryptTenantDBServer(tenantDBServer);

                        // Here the channel goes to the host associated with the named environment.
                        // The tenant read and the tenant update below still use the latest
                        // deployment host.
                        var hostName = GetHostNameAssociatedToEnvironment(tenant.DataCenter, environmentIdentity.Name);
                        using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                        {
                            SdkModel.Interfaces.Services.ITenantService tenantServiceClientProxy = factory.CreateChannel();
                            // An exception in this block is logged and passed through
                            // ProcessExceptionAsFault, and the result is then rethrown. The outer
                            // catch then passes it through SafeProcessExceptionAsFault as well.
                            try
                            {
                                SdkModel.Tenants.TenantDBServer internalTenantDBServer = new SdkModel.Tenants.TenantDBServer();
                                internalTenantDBServer.ConvertFromCoreModel(tenantDBServer);

                                // The SDK tenant is fetched from the latest deployment host. It
                                // supplies the TenantData, administrator and license values used
                                // after the delete.
                                var internalTenant = GetTenantUsingLatestDeploymentHostUrl(tenant.DataCenter, tenant.Identity);

                                Logger.LogMessage("EAT - Before Delete Tenant environment " + environmentIdentity.Name, LogCategory.Information);

                                // The remote delete runs first. If it throws, neither the
                                // configuration write nor the tenant update below takes place.
                                tenantServiceClientProxy.DeleteTenantEnvironment(tenant.DataCenter.SystemSessionId, internalTenant, internalTenantDBServer, environmentIdentity.Name);

                                Logger.LogMessage("EAT - After Delete Tenant environment " + environmentIdentity.Name, LogCategory.Information);

                                //Update Tenant.TenantData
                                SdkModel.Tenants.TenantEnvironment tenantEnvironment = internalTenant.TenantData.AdditionalEnvironments.Find(item =>
                                {
                                    // Environments are matched by name only. Find returns only the
                                    // first entry with that name, so only one entry is removed.
                                    return item.EnvironmentIdentity.Name == environmentIdentity.Name;
                                });
                                internalTenant.TenantData.AdditionalEnvironments.Remove(tenantEnvironment);

                                var tenantConfigurationWriter = new TenantConfigurationWriter();

                                // The trimmed TenantData replaces the configuration tenant's
                                // TenantData and is written with the admin session. This write
                                // happens before the administrator and license fields are copied
                                // below.
                                tenant.TenantData = internalTenant.TenantData.ConvertToCoreModel();
                                tenantConfigurationWriter.UpdateTenant(tenant, adminSession);

                                //copy required fields from internal tenant before UpdateTenant.
                                tenant.AdministratorUserID = internalTenant.AdministratorUserId;
                                // This assignment dereferences tenant.Administrator, which must
                                // already be non-null on the tenant read from configuration.
                                tenant.Administrator.Id = internalTenant.Administrator.Id;
                                tenant.License = internalTenant.License;

                                Logger.LogMessage("Before tenantServiceClientProxy.UpdateTenant ", LogCategory.Information);

                                // The remote update sends the tenant with its trimmed TenantData
                                // plus the copied administrator ids and license. It is the last
                                // step, so a failure here leaves the configuration write in place.
                                UpdateTenantUsingLatestDeploymentHostUrl(tenant);

                                Logger.LogMessage("After tenantServiceClientProxy.UpdateTenant ", LogCategory.Information);
                            }
                            catch (Exception e)
                            {
                                // The message is logged before fault processing so the failure
                                // detail is recorded in this service's log.
                                Logger.LogMessage("EAT - Exception Message" + e.Message, LogCategory.Information);
                                throw ExceptionHandler.ProcessExceptionAsFault(e);
                            }
                        }
                    }
                }
                else
                {
                    // Reached only when the session is not an admin session.
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets service profile refresh interval for a data center
        /// </summary>
        public int GetServiceProfileRefreshInterval(string sessionId, DataCenterIdentity dataCenterIdentity)
        {
            // This check is outside the try.
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
            try
            {
                // This call will be made from background services with a system session id attached.
                TenantSessionValidator.Validate(sessionId);
                // No IsAdminUser check is made, so any session that passes Validate can read the
                // interval.
                Model.Tenants.DataCenter dataCenter = new TenantConfigurationReader().GetDataCenter(dataCenterIdentity);
                GetDataCenterAdditionalInfo(dataCenter);
                // The interval is read from the data center's latest deployment host, after
                // GetDataCenterAdditionalInfo has run.
                string latestDeploymentURL = GetLatestDeploymentHostName(dataCenter);
                using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(latestDeploymentURL)))
                {
                    SdkModel.Interfaces.Services.ITenantService tenantService = factory.CreateChannel();
                    // The value is returned from inside the using block, and the factory is
                    // disposed after the remote call completes.
                    return tenantService.GetServiceProfileRefreshInterval(dataCenter.SystemSessionId);

                }

            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Updates service profile refresh interval for a data center
        /// </summary>
        public void UpdateServiceProfileRefreshInterval(string sessionId, DataCenterIdentity dataCenterIdentity, int serviceProfileRefreshInSeconds)
        {
            // This check is outside the try.
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
            try
            {
                ResourceIdentity adminSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader tenantConfigReader = new TenantConfigurationReader();
                // Unlike the read method above, changing the interval requires an admin session.
                if (tenantConfigReader.IsAdminUser(adminSession.Id))
                {
                    Model.Tenants.DataCenter dataCenter = tenantConfigReader.GetDataCenter(dataCenterIdentity);
                    GetDataCenterAdditionalInfo(dataCenter);
                    string latestDeploymentURL = GetLatestDeploymentHostName(dataCenter);
                    using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(latestDeploymentURL)))
                    {
                        SdkModel.Interfaces.Services.ITenantService tenantService = factory.CreateChannel();
                        // The seconds value is forwarded as given. No range check is made here, so
                        // zero or negative values reach the remote service.
                        tenantService.UpdateServiceProfileRefreshInterval(dataCenter.SystemSessionId, serviceProfileRefreshInSeconds);

                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Adds service profile for a Tenant
        /// </summary>
        public ServiceProfileIdentity AddServiceProfile(string sessionId, MultiTenantServiceProfile profile)
        {
            // Both checks are outside the try. The second one dereferences profile and is only
            // reached after the first check has passed.
            ArgumentValidator.ValidateForNotNull("profile", profile);
            ArgumentValidator.ValidateForNotNull("DataCenterIdentity", profile.DataCenterIdentity);
            // The initial empty identity is never returned: the admin branch either replaces it
            // with the remote result or throws.
            ServiceProfileIdentity result = new ServiceProfileIdentity();
            try
            {
                ResourceIdentity adminSession = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader tenantConfigReader = new TenantConfigurationReader();
                if (tenantConfigReader.IsAdminUser(adminSession.Id))
                {
                    // The data center comes from the profile's own DataCenterIdentity.
                    Model.Tenants.DataCenter dataCenter = tenantConfigReader.GetDataCenter(profile.DataCenterIdentity);
                    GetDataCenterAdditionalInfo(dataCenter);
                    string latestDeploymentURL = GetLatestDeploymentHostName(dataCenter);
                    using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(latestDeploymentURL)))
                    {
                        SdkModel.Interfaces.Services.ITenantService tenantService = factory.CreateChannel();
                        SdkModel.Tenants.MultiTenantServiceProfile internalProfile = new SdkModel.Tenants.MultiTenantServiceProfile();
                        internalProfile.ConvertFromCoreModel(profile);
                        // The remote service returns the new profile's identity in SDK form, and
                        // it is converted back before being returned.
                        result = tenantService.AddServiceProfile(dataCenter.SystemSessionId, internalProfile).ConvertToCoreModel();
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            // This return is reached only when the try completed without an exception.
            return result;
        }

        /// <summary>
        /// Gets service profile for a data center
        /// </summary>
        public MultiTenantServiceProfile GetServiceProfile(string sessionId, DataCenterIdentity dataCenterIdentity, ServiceProfileIdentity identity, short serviceType)
        {
            // Both checks are outside the try.
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
            ArgumentValidator.ValidateForNotNull("identity", identity);

            // This placeholder is replaced by the remote result or abandoned by an exception, so
            // it never reaches the caller.
            MultiTenantServiceProfile profile = new MultiTenantServiceProfile();
            try
            {
                // Only session validation is performed here; no admin check is required to read a
                // profile.
                TenantSessionValidator.Validate(sessionId);
                Model.Tenants.DataCenter dataCenter = new TenantConfigurationReader().GetDataCenter(dataCenterIdentity);
                GetDataCenterAdditionalInfo(dataCenter);
                SdkModel.Management.ServiceProfileIdentity internalIdentity = new SdkModel.Management.ServiceProfileIdentity();
                // The identity is converted before the channel is opened, so a conversion failure
                // prevents any remote call.
                internalIdentity.ConvertFromCoreModel(identity);
                string latestDeploymentURL = GetLatestDeploymentHostName(dataCenter);
                using (var factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(latestDeploymentURL)))
                {
                    SdkModel.Interfaces.Services.ITenantService tenantService = factory.CreateChannel();
                    // serviceType is passed through unchanged to select the profile on the remote
                    // side.
                    profile = tenantService.GetServiceProfile(dataCenter.SystemSessionId, internalIdentity, serviceType).ConvertToCoreModel();
                    // The returned profile is stamped with the configured data center's identity.
                    // This overwrites whatever the conversion produced, so a later
                    // AddServiceProfile call would route to the same data center.
                    profile.DataCenterIdentity = dataCenter.Identity;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            // This return is reached only after a successful remote call.
            return profile;
        }

    }
}
