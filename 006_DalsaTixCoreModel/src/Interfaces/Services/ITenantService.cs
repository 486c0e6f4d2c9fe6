#pragma warning disable 1591

namespace DalsaTix.Core.Model.Interfaces.Services {
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Tenant Service
    /// </summary>
    [ServiceContract]
    public interface ITenantService {
        /// <summary>
        /// The method name is the WCF operation name and, with default settings, part of its SOAP
        /// action, so renaming it breaks clients built against the current contract. Parameter
        /// names name the message elements, so renaming them breaks clients too. validateSession
        /// travels in the request beside the session id, and its effect on session checking is
        /// decided by the implementation. Types are written fully qualified throughout the
        /// contract, which does not change what goes on the wire.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.Tenant GetTenant(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, bool validateSession);

        /// <summary>
        /// Takes only a session id, so the caller cannot filter the returned TenantCollection
        /// through arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantCollection GetTenants(string sessionId);

        /// <summary>
        /// A void operation without IsOneWay is still request-reply. The caller blocks until the
        /// service finishes and still receives any declared fault, which it can catch as
        /// FaultException&lt;CustomExceptionDetail&gt;.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenant(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant);

        /// <summary>
        /// tenantStatus is a short, so callers must pass values from -32768 to 32767; an unchecked
        /// cast of a wider int outside that range wraps silently. The environment is named by a
        /// plain string on which the contract sets no constraint.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentStatus(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, short tenantStatus, string environmentName);

        /// <summary>
        /// Uses the same tenant and environmentName pair as the status update above. How unknown,
        /// empty or differently cased names are matched is left to the implementation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentSeparateDB(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, string environmentName);

        /// <summary>
        /// Sends the whole TenantUpgradeDataCollection in one request, so the message grows with
        /// the number of entries and must fit within the binding's configured message size limits.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteUpgradeTenant(string sessionId, DalsaTix.Core.Model.Tenants.TenantUpgradeDataCollection tenantUpgradeDataCollection);

        /// <summary>
        /// Takes the tenant by TenantIdentity and the TenantDBServer as a separate argument, plus
        /// ignoreDatabase as a plain flag; the contract itself does not tie the server object to
        /// the identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenant(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServer, bool ignoreDatabase);

        /// <summary>
        /// Returns one TenantStatuses object for a tenant identity, a different shape from the
        /// short status value written by UpdateTenantEnvironmentStatus.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantStatuses GetTenantStatuses(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity);

        /// <summary>
        /// Returns the worker tasks selected by a WorkerTaskFilter. GetIntegrationServerWorkerTasks
        /// and GetInMemoryWorkerTasks take the same filter type, but only this operation also takes
        /// a session id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.WorkerTaskCollection TakeWorkerTasks(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskFilter filter);

        /// <summary>
        /// The request carries no session id, so the filter is the only input the message gives the
        /// service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.WorkerTaskCollection GetIntegrationServerWorkerTasks(DalsaTix.Core.Model.Server.WorkerTaskFilter filter);

        /// <summary>
        /// Completes worker task turning it into history 
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="workerTaskToComplete">Worker task identity</param>
        /// <param name="newWorkerTask">Worker task to create</param>
        /// <remarks>
        /// if newWorkerTask is null, just the current worker task is completed, when not 
        /// it is completed and the new worker task is renewed (i.e. just one operation to complete)
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteWorkerTask(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskIdentity workerTaskToComplete, DalsaTix.Core.Model.Server.WorkerTask newWorkerTask);

        /// <summary>
        /// CompleteWorkerTask names the task to complete by WorkerTaskIdentity, but this operation
        /// takes a full WorkerTask for both arguments, so the whole task object is serialized into
        /// the request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteWorkerTaskWithHistory(string sessionId, DalsaTix.Core.Model.Server.WorkerTask workerTaskToComplete, DalsaTix.Core.Model.Server.WorkerTask newWorkerTask);

        /// <summary>
        /// Identifies the task only by WorkerTaskIdentity, the same key type CompleteWorkerTask
        /// takes as its first argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteWorkerTask(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskIdentity workerTaskToDelete);

        /// <summary>
        /// Accepts a batch of identities in one round trip and, unlike the single-task Delete and
        /// Complete operations, returns an int.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int CancelWorkerTasks(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskIdentityCollection workerTasksToCancel);

        /// <summary>
        /// Takes a whole WorkerTask, the same type the two Complete operations accept as
        /// newWorkerTask.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkerTask(string sessionId, DalsaTix.Core.Model.Server.WorkerTask workerTask);

        /// <summary>
        /// Takes only the session id, so the caller cannot say through arguments which tasks count
        /// as timed out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetTimedOutWorkerTasks(string sessionId);

        /// <summary>
        /// Combines ProductLicenseSettings with a tenant identity and an environment name.
        /// ActivateAllLicensesForTenant instead takes a whole Tenant and an isUpdate flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateTenantLicense(string sessionId, DalsaTix.Core.Model.Licensing.ProductLicenseSettings productLicenseSettings, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, string environmentName);

        /// <summary>
        /// Declares no FaultContract, so CustomExceptionDetail is not part of this operation's
        /// published contract and clients cannot expect it as a typed
        /// FaultException&lt;CustomExceptionDetail&gt;. The SuppressMessage attributes here and
        /// elsewhere only guide code analysis, which sees them when CODE_ANALYSIS is defined, and
        /// change nothing at run time. The URL is a plain string whose format the contract does not
        /// check.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "need url as string")]
        [OperationContract]
        void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider);

        /// <summary>
        /// Takes only the service URL string, the same kind of value given to
        /// RegisterTransformationServerInstance. Like registration, it has no session id and no
        /// declared fault.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "need url as string")]
        [OperationContract]
        void UnregisterTransformationServerInstance(string serviceUrl);

        /// <summary>
        /// Selects a TransformationServer from a TransServerNodeSyncType value alone. A WCF service
        /// contract exposes only methods as operations, so this must remain a method whatever the
        /// analysis rule suggests.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstanceFromDB(DalsaTix.Core.Model.Enumerations.TransServerNodeSyncType transServerNodeSyncType);

        /// <summary>
        /// Adds an ICollection&lt;TransformationServer&gt; of instances to exclude to the selection
        /// made by the operation above, with the sync type moved to second position.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstanceFromDBWithExcludeList(System.Collections.Generic.ICollection<DalsaTix.Core.Model.Server.TransformationServer> listToExclude, 
                                                                                                                    DalsaTix.Core.Model.Enumerations.TransServerNodeSyncType transServerNodeSyncType);

        /// <summary>
        /// Identifies the instance by an id string, not by the service URL that
        /// UnregisterTransformationServerInstance uses, and unlike that operation it declares the
        /// CustomExceptionDetail fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveTransformationServerInstance(string id);

        /// <summary>
        /// Returns the same Tenant type as GetTenant but takes neither a session id nor a
        /// validateSession flag, only the tenant identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.Tenant GetTenantForCache(DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity);

        /// <summary>
        /// Changes the TenantDBServer stored with the tenant
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="tenant">Tenant to update</param>
        /// <param name="newTenantDBServer">New tenant dbserver</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantDBServer(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, DalsaTix.Core.Model.Tenants.TenantDBServer newTenantDBServer);

        /// <summary>
        /// UpdateTenantDBServer takes the whole Tenant, but this operation identifies the tenant by
        /// TenantIdentity and sends only a connection string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStorageAccount(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, string storageAccountConnectionString);

        /// <summary>
        /// Returns a TenantLicenseDataCollection, the same type AddTenantToDataCenter accepts as
        /// tenantLicenses, so the result of this call has the right type to pass to that operation.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantLicenseDataCollection DeleteTenantFromDataCenter(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity);

        /// <summary>
        /// Takes the tenant and its licenses together. AddTenantToDatacenterDatabase takes only the
        /// tenant and returns a TenantIdentity.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantToDataCenter(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, DalsaTix.Core.Model.Tenants.TenantLicenseDataCollection tenantLicenses);

        /// <summary>
        /// The answer depends only on the session, because the contract passes no deployment or
        /// tenant, unlike the license queries below that take a deployment string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool HasLicenseBeenActivated(string sessionId);

        /// <summary>
        /// Writes a whole DeploymentLicenseServersCollection in one call, while GetLicenseServers
        /// reads back a single DeploymentLicenseServers for one deployment name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLicenseServers(string sessionId, DalsaTix.Core.Model.Licensing.DeploymentLicenseServersCollection licenseServers);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Licensing.DeploymentLicenseServers GetLicenseServers(string sessionId, string deployment);

        /// <summary>
        /// The C# compiler applies the default for getExpiredLicenses at call sites compiled
        /// against this interface, such as a channel created from it, so omitting it there means
        /// false. WCF metadata does not carry defaults, so proxies generated from metadata expose
        /// the parameter with no default and callers must pass it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it is not exposed")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings GetLicenseSettings(string sessionId, string deployment, bool getExpiredLicenses = false);

        /// <summary>
        /// The deployment is passed as deploymentType here and as deployment in GetLicenseServers
        /// and GetLicenseSettings. Both are plain strings, so the contract does not check them
        /// against the DeploymentType enumeration that DeleteTenantActionForDeploymentType uses.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Licensing.ProductLicenseSettings GetProductLicense(string sessionId, string deploymentType);

        /// <summary>
        /// The returned string has the same type as the machineId parameter of
        /// GetProductLicenseActivationCode. The contract does not require the two calls to be made
        /// in any order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLicenseMachineId(string sessionId);

        /// <summary>
        /// All five inputs are strings, so argument order matters: swapping serialNumber and
        /// productCode still compiles and is sent unchanged. The returned string has the same type
        /// as the activationCode that ActivateProductLicense takes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode, string machineId, string deploymentType);

        /// <summary>
        /// ActivateProductLicenseAutomatically takes LicenseDetails in place of the activation code
        /// and otherwise shares deploymentType and backupServerName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense(string sessionId, string activationCode, string deploymentType, string backupServerName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically(string sessionId, DalsaTix.Core.Model.Licensing.LicenseDetails licenseDetails, string deploymentType, string backupServerName);

        /// <summary>
        /// Declares no FaultContract, like the two transformation server registration operations.
        /// The StyleCop suppression is another attribute that only affects analysis.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Allocatable", Justification = "ok")]
        [OperationContract]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocationCollection GetAllocatableLicenses(string sessionId, string deployment);

        /// <summary>
        /// Takes several deployments at once as a StringCollection and returns a
        /// ProductLicenseServersCollection, the batch form of queries that otherwise take one
        /// deployment string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Licensing.ProductLicenseServersCollection GetProductLicenseForDeployments(string sessionId, DalsaTix.Core.Model.StringCollection deployments);

        /// <summary>
        /// Returns one ProductLicenseServers, the element type of the collection returned above,
        /// for a deploymentType and a backupServerName.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Licensing.ProductLicenseServers GetMultiTenancyProductLicense(string sessionId, string deploymentType, string backupServerName);

        /// <summary>
        /// Has the same shape as GetLicenseMachineId, a session id in and a string out, so only the
        /// operation name tells the two apart.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetServerId(string sessionId);

        /// <summary>
        /// Returns one DeploymentLicenseAllocation for a tenant and a deployment.
        /// GetAllocatableLicenses returns the collection type for a deployment without naming a
        /// tenant.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation GetTenantLicenseAllocations(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, string deployment);

        /// <summary>
        /// Requires a session id, unlike GetTenantForCache and GetDeploymentTypeForCache, which
        /// take none.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.ServerCacheSettings GetCacheSettings(string sessionId);

        /// <summary>
        /// Takes no arguments, not even a session id, so nothing in the request message can make
        /// the answer depend on the caller's session.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool HasOnPremiseMultitenantDeploymentLicense();

        /// <summary>
        /// Activates all the licenses for a new tenant or tenant being updated with new licenses defined
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="tenant">Tenant with license settings</param>
        /// <param name="isUpdate">Flag indicating if the tenant is being updated with the new licenses or just activated with new licenses</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateAllLicensesForTenant(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, bool isUpdate);

        /// <summary>
        /// Reads the same LogonNotification type that UpdateNotificationSettings writes, so the two
        /// calls exchange whole objects.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.LogonNotification GetNotificationSettings(string sessionId);

        /// <summary>
        /// Counterpart of SaveAutoUpgradeConfiguration, which takes the same
        /// AutoUpgradeConfiguration type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration GetAutoUpgradeConfiguration(string sessionId);

        /// <summary>
        /// Returns a TenantConnectionInfo for a tenant and a TenantDBServer. That type is an input
        /// to ExecuteCaptureDatabaseScripts and CreateTenantEnvironment.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantConnectionInfo GetTenantConnectionInfo(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServer);

        /// <summary>
        /// Add and Update take a whole TenantAction, while Delete and Get address an action only by
        /// TenantIdentity, so those two cannot pick one of several actions for a tenant.
        /// GetTenantActions returns the collection for the same identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantAction(string sessionId, DalsaTix.Core.Model.Tenants.TenantAction tenantAction);

        /// <summary>
        /// DeleteTenantActionForDeploymentType narrows this deletion with a DeploymentType value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantAction(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantAction(string sessionId, DalsaTix.Core.Model.Tenants.TenantAction tenantAction);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantAction GetTenantAction(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity);

        /// <summary>
        /// Returns a TenantIdentity, the key type that most tenant operations in this contract
        /// take.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantIdentity AddTenantToDatacenterDatabase(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant);

        /// <summary>
        /// Takes the same five arguments, in the same order, as CreateTenantEnvironment: session,
        /// connection info, tenant, DB server and environment name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteCaptureDatabaseScripts(string sessionId, DalsaTix.Core.Model.Tenants.TenantConnectionInfo tenantConnectionInfo, DalsaTix.Core.Model.Tenants.Tenant tenant, 
                                            DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServer, string environmentName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Capture.CaptureStorageSettings GetCaptureStorageSettings(string sessionId);

        /// <summary>
        /// Uses the DeploymentType enumeration, whereas the licensing operations pass the
        /// deployment type as a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantActionForDeploymentType(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, DalsaTix.Core.Model.Enumerations.DeploymentType deploymentType);

        /// <summary>
        /// Returns a TenantUpgradeResultCollection, while ExecuteUpgradeTenant returns nothing and
        /// UpgradeTenantWithZeroDowntimeForOPMT returns a single TenantUpgradeResult.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantUpgradeResultCollection UpgradeTenants(string sessionId, DalsaTix.Core.Model.Tenants.TenantUpgradeDetails tenantUpgradeDetails);

        /// <summary>
        /// One of the operations without a session id; the tenant identity is its only input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesTenantHaveDesignerAccess(DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity);

        /// <summary>
        /// productVersion is a plain string, so the contract does not check its format.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantUpgradeResult UpgradeTenantWithZeroDowntimeForOPMT(string sessionId, DalsaTix.Core.Model.Tenants.TenantUpgradeData tenantUpgradeData, string productVersion);

        /// <summary>
        /// Returns one bool per tenant and has no collection form, so checking many tenants takes
        /// one round trip each. What checkInaccessibleTenant changes is up to the implementation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsTenantOnline(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, bool checkInaccessibleTenant);

        /// <summary>
        /// Returns the same MessageConnectorPoolCollection type that TestMessageConnectorPools
        /// accepts and returns, so a fetched collection can be passed to the test unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection GetMessageConnectorPools(string sessionId);

        /// <summary>
        /// Add and Update take the whole pool, while DeleteMessageConnectorPool takes only a
        /// MessageConnectorPoolIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddMessageConnectorPool(string sessionId, DalsaTix.Core.Model.Capture.Import.MessageConnectorPool messageConnectorPool);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMessageConnectorPool(string sessionId, DalsaTix.Core.Model.Capture.Import.MessageConnectorPool messageConnectorPool);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteMessageConnectorPool(string sessionId, DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolIdentity poolIdentity);

        /// <summary>
        /// Tests one ImportMessageConnector and returns nothing, so the outcome reaches the caller
        /// only as normal completion or a fault. TestMessageConnectorPools returns a collection
        /// instead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestMessageConnector(string sessionId, DalsaTix.Core.Model.Capture.Import.ImportMessageConnector importMessageConnector);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection TestMessageConnectorPools(string sessionId, DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection messageConnectorPools);

        /// <summary>
        /// Gets the latest connection information of the message connector pools.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "resourceIdentity", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Capture.Import.LatestImportConnections GetLatestMessageConnectorPoolsInfo(string sessionId);

        /// <summary>
        /// Writes a single telemetryDataOptOut bool. IsTelemetryOptOutSettingEnabled reads a bool
        /// back using only the session id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateApplicationAnalyticsSettings(string sessionId, bool telemetryDataOptOut);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNotificationSettings(string sessionId, DalsaTix.Core.Model.Tenants.LogonNotification logonNotification);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAutoUpgradeConfiguration(string sessionId, DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration autoUpgradeConfiguration);

        /// <summary>
        /// Shares its argument list with GetPendingUpgradeConfiguration: the client version as a
        /// string and clientProductType as a short, so any enumeration value passed in must fit in
        /// 16 bits.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsProductVersionCompatible(string sessionId, string currentClientProductVersion, short clientProductType);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.PendingUpgradeConfiguration GetPendingUpgradeConfiguration(string sessionId, string currentClientProductVersion, short clientProductType);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsTelemetryOptOutSettingEnabled(string sessionId);

        /// <summary>
        /// Reads the same DeploymentSummary type that SaveDeployment takes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.DeploymentSummary GetDeploymentSummary(string sessionId);

        /// <summary>
        /// CreateTenantEnvironment, ImportFormsAndWorkerTasksForTenantEnvironment and
        /// DeleteTenantEnvironment all address an environment by tenant, TenantDBServer and name.
        /// Only Create also takes a TenantConnectionInfo.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateTenantEnvironment(string sessionId, DalsaTix.Core.Model.Tenants.TenantConnectionInfo tenantConnectionInfo, DalsaTix.Core.Model.Tenants.Tenant tenant, DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServer, string environmentName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ImportFormsAndWorkerTasksForTenantEnvironment(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServer, string environmentName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantEnvironment(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServer, string environmentName);

        /// <summary>
        /// Takes only the session id, so the caller does not choose through arguments which
        /// deployment is added.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDeployment(string sessionId);

        /// <summary>
        /// Takes no arguments and returns a DeploymentIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.DeploymentIdentity GetDeploymentTypeForCache();

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantActionCollection GetTenantActions(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity);

        /// <summary>
        /// Takes only a TenantDBServer and no tenant, unlike UpdateTenantDBServer, which takes a
        /// tenant and its new server.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantsDBServer(string sessionId, DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantDeploymentData(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant);

        /// <summary>
        /// Returns a TenantEnvironmentCollection for a tenant passed as a whole object rather than
        /// by identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantEnvironmentCollection GetTenantEnvironmentsAdditionalData(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveDeployment(string sessionId, DalsaTix.Core.Model.Tenants.DeploymentSummary deploymentSummary);

        /// <summary>
        /// The core worker and transformation server profiles come from two separate operations
        /// with distinct return types, each using only the session id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Management.MachineCoreWorkerServiceProfile GetDeploymentCoreWorkerServiceProfile(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Management.MachineTransServerServiceProfile GetDeploymentTransServerServiceProfile(string sessionId);

        /// <summary>
        /// Identifies the tenant by a tenantCode string rather than a TenantIdentity, together with
        /// the environment name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteReportingStagingData(string sessionId, string tenantCode, string environmentName);
        
        /// <summary>
        /// The TenantHistorySettings type read here is also the input to
        /// UpdateTenantHistorySettings and to both history deletion operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantHistorySettings GetTenantHistorySettings(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantHistorySettings(string sessionId, DalsaTix.Core.Model.Tenants.TenantHistorySettings tenantHistorySettings);

        /// <summary>
        /// Takes only a deployment name, while UpdateTelemetryKeyForAzureTenant adds a tenant
        /// identity and an environment name to target one tenant environment.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTelemetryKeyForAllTenants(string sessionId, string deploymentName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTelemetryKeyForAzureTenant(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, string deploymentName, string environmentName);

        /// <summary>
        /// Takes only the session id, so no count is passed through the arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantLoggedOnUserCount(string sessionId);

        /// <summary>
        /// Each statistics query pairs its own result type with its own filter type, for example
        /// TenantActivityStats with TenantActivityStatsFilter, so adding a criterion means changing
        /// that filter's data contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantActivityStats GetTenantActivityStats(string sessionId, DalsaTix.Core.Model.Tenants.TenantActivityStatsFilter filter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantLoggedOnUserCount GetTenantLoggedOnUserCount(string sessionId, DalsaTix.Core.Model.Tenants.TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter filter);

        /// <summary>
        /// Unlike DeleteTenantFailedWorkerTaskHistory, this operation adds a TenantHistoryLogType
        /// and an int, so each call targets one log type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantHistory(string sessionId, DalsaTix.Core.Model.Tenants.TenantHistorySettings tenantHistorySettings, DalsaTix.Core.Model.Enumerations.TenantHistoryLogType tenantHistoryLogType,
                                int deleteTenantHistoryLogs);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantFailedWorkerTaskHistory(string sessionId, DalsaTix.Core.Model.Tenants.TenantHistorySettings tenantHistorySettings);

        /// <summary>
        /// Passes the deployment type as a string, as the licensing operations do.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantDocumentVolumeUsed(string sessionId, string deploymentType);

        /// <summary>
        /// Returns plain machine names as a StringCollection. GetMachineNamesForSystemTasks has the
        /// same shape.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.StringCollection GetMachineNamesForActivities(string sessionId);
        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantActivityThroughput GetTenantActivityThroughput(string sessionId, DalsaTix.Core.Model.Tenants.TenantActivityThroughputFilter filter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput GetTenantWorkerThroughput(string sessionId, DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter filter);
        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId,DalsaTix.Core.Model.Tenants.WorkerTaskOverviewFilter filter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, DalsaTix.Core.Model.Tenants.TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter);

        /// <summary>
        /// The interval is an int both when read and when written by
        /// UpdateServiceProfileRefreshInterval. The parameter name gives seconds as its unit, and
        /// the contract itself does not rule out zero or negative values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetServiceProfileRefreshInterval(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Management.ServiceProfileSummaryCollection GetServiceProfiles(string sessionId);

        /// <summary>
        /// Returns the ServiceProfileIdentity that GetServiceProfile and DeleteServiceProfile take.
        /// GetServiceProfile also needs a ServiceType, so the identity alone is not its whole
        /// lookup key.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Management.ServiceProfileIdentity AddServiceProfile(string sessionId, DalsaTix.Core.Model.Tenants.MultiTenantServiceProfile profile);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.MultiTenantServiceProfile GetServiceProfile(string sessionId, DalsaTix.Core.Model.Management.ServiceProfileIdentity identity, DalsaTix.Core.Model.Enumerations.ServiceType serviceType);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfile(string sessionId, DalsaTix.Core.Model.Tenants.MultiTenantServiceProfile profile);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServiceProfile(string sessionId, DalsaTix.Core.Model.Management.ServiceProfileIdentity identity);

        /// <summary>
        /// Addresses a tenant environment by identity plus environment name, as
        /// UpdateTelemetryKeyForAzureTenant does.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantSystemWorkerTasksBasedOnSchema(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, string environmentName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId);

        /// <summary>
        /// Takes only the session id and returns nothing, so its effect can be seen only through
        /// other operations such as GetTenantsWithExpiringLicense.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ProcessLicenseExpirations(string sessionId);

        /// <summary>
        /// Returns a collection, whereas GetTenantWorkerTaskOverview returns a single
        /// TenantWorkerTaskOverview.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, DalsaTix.Core.Model.Tenants.TenantSystemTaskOverviewFilter filter); 

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.StringCollection GetMachineNamesForSystemTasks(string sessionId);

        /// <summary>
        /// Another worker task query without a session id; the filter is its only input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.WorkerTaskCollection GetInMemoryWorkerTasks(DalsaTix.Core.Model.Server.WorkerTaskFilter filter);

        /// <summary>
        /// Reads the TraceLoggingOutput type that UpdateTraceLoggingOutput writes.
        /// TraceLoggingDetails has a read operation only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Logging.TraceLoggingOutput GetTraceLoggingOutput(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Logging.TraceLoggingDetails GetTraceLoggingDetails(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTraceLoggingOutput(string sessionId, DalsaTix.Core.Model.Logging.TraceLoggingOutput loggingOutput);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Logging.TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId);

        /// <summary>
        /// Add and Update take one TenantTraceLogging each, while DeleteTenantTraceLoggingSettings
        /// takes a TenantEnvironmentIdentityCollection, so one delete call can remove settings for
        /// several tenant environments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantTraceLogging loggingSettings);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantTraceLogging loggingSettings);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection);

        /// <summary>
        /// Takes no arguments and returns nothing, so any fault is the only result a caller can
        /// observe.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void InitializeTraceLogging();
    }
}
