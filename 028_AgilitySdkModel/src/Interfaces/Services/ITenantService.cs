namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using DalsaTix.Integration.Common.ErrorHandling;
    using Agility.Sdk.Model.Capture.Import;
    using Agility.Sdk.Model.License;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Tenants;
    using Agility.Sdk.Model.Management;
    using Agility.Sdk.Model.Logging;

    /// <summary>
    /// Tenant management service which deals with all tenant management tasks
    /// </summary>
    [ServiceContract(Name = "ITenantService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface ITenantService
    {
        ///<summary>
        /// Retrieve tenant information
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred.</exception>
        ///<param name="sessionId">ID of the session </param>
        ///<param name="tenantIdentity">Identifier of the tenant to retrieve</param>
        /// <param name="validateSession">whether to validate the session and update the activation cache </param>
        ///<returns>Tenant information when the identifier matches with the tenant , would return null if nothing is found</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Tenant GetTenant(string sessionId, TenantIdentity tenantIdentity, bool validateSession);

        ///<summary>
        /// Updates the the tenant information
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred.</exception>
        ///<param name="sessionId">ID of the session </param>
        ///<param name="tenant">Tenant information to be updated</param>
        ///<returns>returns the code of the tenant updated</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string UpdateTenant(string sessionId, Tenant tenant);

        ///<summary>
        /// Update the tenant and environment status
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred.</exception>
        ///<param name="sessionId">ID of the session </param>
        ///<param name="tenant">Tenant information to be updated</param>
        ///<param name="tenantStatus">Status of the tenant</param>
        ///<param name="environmentName">Environment Name of the tenant</param>
        ///<returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentStatus(string sessionId, Tenant tenant, short tenantStatus, string environmentName);

        ///<summary>
        /// Update the tenant and the SeparateDB flag of the tenant capture database.
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred.</exception>
        ///<param name="sessionId">ID of the session </param>
        ///<param name="tenant">Tenant information to be updated</param>
        ///<param name="environmentName">Environment Name of the tenant</param>
        ///<returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentSeparateDB(string sessionId, Tenant tenant, string environmentName);

        ///<summary>
        /// Delete the tenant from system
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred.</exception>
        ///<param name="sessionId">ID of the session </param>
        ///<param name="tenantIdentity">Identifier of the tenant to delete</param>
        ///<param name="tenantDBServer">database server containing the tenant</param>
        ///<param name="ignoreDatabase">if set to true, deletes only the tenant but retains the database</param>
        ///<returns>none</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenant(string sessionId, TenantIdentity tenantIdentity, TenantDBServer tenantDBServer, bool ignoreDatabase);

        ///<summary>
        /// Activate the license based on the Product and the Tenant
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred.</exception>
        ///<param name="sessionId">ID of the session </param>
        ///<param name="productLicenseSettings">The product information to be updated</param>
        ///<param name="tenantIdentity">Identifier of the tenant</param>
        ///<param name="environmentName">The environment name to set the activation code</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateTenantLicense(string sessionId, ProductLicenseSettings productLicenseSettings, TenantIdentity tenantIdentity, string environmentName);

        ///<summary>
        /// Update the tenant database server information
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred.</exception>
        ///<param name="sessionId">ID of the session </param>
        ///<param name="tenant">Identifier of the tenant</param>
        ///<param name="newTenantDBServer">The new database server</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantDBServer(string sessionId, Tenant tenant, TenantDBServer newTenantDBServer);

        ///<summary>
        /// To Delete the tenant from the datacenter database
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantIdentity">
        /// Identifier of the tenant to be deleted
        ///</param>
        ///<returns>returns the tenant licenses that was deleted</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        TenantLicenseDataCollection DeleteTenantFromDataCenter(string sessionId, TenantIdentity tenantIdentity);

        ///<summary>
        /// To Add the tenant in the datacenter database
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenant">
        /// Tenant information that needs to be added in the DataCenter database
        ///</param>
        ///<param name="tenantLicenses">
        /// Tenant licenses
        ///</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        void AddTenantToDataCenter(string sessionId, Tenant tenant, TenantLicenseDataCollection tenantLicenses);

        ///<summary>
        /// Updates the storage account connection string
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantIdentity">Identifier of the tenant</param>
        ///<param name="storageAccountConnectionString">
        /// Storage account connection string
        ///</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStorageAccount(string sessionId, TenantIdentity tenantIdentity, string storageAccountConnectionString);

        ///<summary>
        /// To get licensing server ID
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>returns the server id</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetServerId(string sessionId);

        ///<summary>
        /// To update license servers
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="licenseServers">License servers</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLicenseServers(string sessionId, DeploymentLicenseServersCollection licenseServers);

        ///<summary>
        /// To get license servers
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="deployment">The deployment.</param>
        ///<returns>Deployment servers</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseServers GetLicenseServers(string sessionId, string deployment);

        ///<summary>
        /// To get product license
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="deploymentType">The deployment type.</param>
        ///<returns>Product license details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseSettings GetProductLicense(string sessionId, string deploymentType);

        ///<summary>
        /// To get License MachineID
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>Machine ID</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLicenseMachineId(string sessionId);

        ///<summary>
        /// To get product license activation code
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="serialNumber">The serialNumber.</param>
        ///<param name="productCode">The productCode.</param>
        ///<param name="machineId">The machine Id.</param>
        ///<param name="deploymentType">The deploymentType.</param>
        ///<returns>activation code</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode, string machineId, string deploymentType);

        ///<summary>
        /// To activate product license
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="activationCode">The activationCode.</param>
        ///<param name="deploymentType">The deploymentType.</param>
        ///<param name="backupServerName">The backupServerName.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense(string sessionId, string activationCode, string deploymentType, string backupServerName);

        ///<summary>
        /// To activate product license automatically using webservice call to licensing web.
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="licenseDetails">The license details.</param>
        ///<param name="deploymentType">The deploymentType.</param>
        ///<param name="backupServerName">The backupServerName.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically(string sessionId, LicenseDetails licenseDetails, string deploymentType, string backupServerName);

        ///<summary>
        /// To get allocatable licenses
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="deployment">The deployment.</param>
        ///<returns>Deployment allocation</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Allocatable", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        DeploymentLicenseAllocationCollection GetAllocatableLicenses(string sessionId, string deployment);

        ///<summary>
        /// To get multi tenant product license for a deployment
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="deployments">The deployment.</param>
        ///<returns>Product license details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
        ProductLicenseServersCollection GetProductLicenseForDeployments(string sessionId, StringCollection deployments);

        ///<summary>
        /// To get multitenant product license
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="deploymentType">The deploymentType</param>
        ///<param name="backupServerName">The backupServerName</param>
        ///<returns>The list of produt licenses</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        ProductLicenseServers GetMultiTenancyProductLicense(string sessionId, string deploymentType, string backupServerName);

        ///<summary>
        /// To check whether license has been enabled or not
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>true/false</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool HasLicenseBeenActivated(string sessionId);

        ///<summary>
        /// To get all the tenants
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>Tenants collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantCollection GetTenants(string sessionId);

        ///<summary>
        /// To get the license settings
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>License settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it is not exposed")]
        DeploymentLicenseSettings GetLicenseSettings(string sessionId, string deployment, bool getExpiredLicenses = false);

        ///<summary>
        /// To get the tenants license allocations
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantIdentity">
        /// Tenant code for which license allocations are required
        ///</param>
        ///<param name="deployment">The deployment.</param>
        ///<returns>Deployment License Allocation</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseAllocation GetTenantLicenseAllocations(string sessionId, TenantIdentity tenantIdentity, string deployment);

        ///<summary>
        /// To get the cache settings for the tenant
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>Cache Settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServerCacheSettings GetCacheSettings(string sessionId);

        ///<summary>
        /// To check whether on premise deployment type is enabled or not
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<returns>true/false</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool HasOnPremiseMultitenantDeploymentLicense();

        ///<summary>
        /// To activate all licenses for the tenant
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenant">
        /// The tenant used for the activation of licenses
        ///</param>
        ///<param name="isUpdate">
        /// Flag to check whether this is for adding or updating a teant
        ///</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateAllLicensesForTenant(string sessionId, Tenant tenant, bool isUpdate);

        ///<summary>
        /// To get the Tenant Connection Info
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenant">Tenant object</param>
        ///<param name="tenantDBServer">Tenant database server</param>
        ///<returns>Tenant connection string</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantConnectionInfo GetTenantConnectionInfo(string sessionId, Tenant tenant, TenantDBServer tenantDBServer);

        ///<summary>
        /// To Add the tenant in the datacenter database
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenant">
        /// Tenant information that needs to be added in the DataCenter database
        ///</param>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantIdentity AddTenantToDatacenterDatabase(string sessionId, Tenant tenant);

        ///<summary>
        /// To execute the Capture database scripts.
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantConnectionInfo">
        /// Tenant connection information.
        ///</param>
        ///<param name="tenant">
        /// Tenant information.
        ///</param>
        ///<param name="tenantDBServer">Tenant database server</param>
        ///<param name="environmentName">
        /// The environment name.
        ///</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteCaptureDatabaseScripts(string sessionId, TenantConnectionInfo tenantConnectionInfo, Tenant tenant, TenantDBServer tenantDBServer, string environmentName);

        ///<summary>
        /// To Add the Tenant Acction if configured
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantAction">The tenant action details</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantAction(string sessionId, TenantAction tenantAction);

        ///<summary>
        /// To delete the tenant action
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantIdentity">The tenant identity details</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantAction(string sessionId, TenantIdentity tenantIdentity);

        ///<summary>
        /// To update the tenant action data
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantAction">The tenant action details</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantAction(string sessionId, TenantAction tenantAction);

        ///<summary>
        /// To get the tenant action.
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantIdentity">The tenant identity details</param>
        ///<returns>The tenant action</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantAction GetTenantAction(string sessionId, TenantIdentity tenantIdentity);

        ///<summary>
        /// To delete the tenant action for a specific deployment type
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantIdentity">The tenant identity details</param>
        ///<param name="deploymentType">The deployment type.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantActionForDeploymentType(string sessionId, TenantIdentity tenantIdentity, short deploymentType);

        ///<summary>
        /// To upgrade Tenant
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantUpgradeDetails">Tenant upgrade details</param>
        ///<returns>Tenant upgrade collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantUpgradeResultCollection UpgradeTenants(string sessionId, TenantUpgradeDetails tenantUpgradeDetails);

        ///<summary>
        /// Get All Resilient Message connector Pools
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>Message Connector Pool Collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolCollection GetMessageConnectorPools(string sessionId);

        ///<summary>
        /// Add a Resilient Message connector Pool
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="messageConnectorPool">Message connector pool</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool);

        ///<summary>
        /// Update a resilient message connector pool details
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="messageConnectorPool">Message connector pool</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool);

        ///<summary>
        /// Delete a Message connector pool
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="poolIdentity">Message connector pool identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity);

        ///<summary>
        /// Test the message Connector
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="importMessageConnector">Message connector</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector);

        ///<summary>
        /// Test the message connector pools
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="messageConnectorPools">Message connector pools</param>
        ///<returns>Message Connector Pools</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolCollection TestMessageConnectorPools(string sessionId, MessageConnectorPoolCollection messageConnectorPools);

        ///<summary>
        /// To update the anaylitcs privace statement
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="telemetryDataOptOut">true or false</param>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateApplicationAnalyticsSettings(string sessionId, bool telemetryDataOptOut);

        ///<summary>
        /// To update the log on notification settings
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="logonNotification">log on notification object</param>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNotificationSettings(string sessionId, LogonNotification logonNotification);

        ///<summary>
        /// To Get the log on  notification settings
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>returns the log on notification settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LogonNotification GetNotificationSettings(string sessionId);

        ///<summary>
        /// To Save the Auto Upgrade Configuration details
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="autoUpgradeConfiguration">auto upgrade configuration</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAutoUpgradeConfiguration(string sessionId, AutoUpgradeConfiguration autoUpgradeConfiguration);

        /// <summary>
        /// Checks whether the current client version is compatible with the current system product version
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="currentClientProductVersion">current client version</param>
        /// <param name="clientProductType">current client product type - 0 for thick ui client; 1 for thin ui client</param>
        /// <returns>true or false</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsProductVersionCompatible(string sessionId, string currentClientProductVersion, short clientProductType);

        /// <summary>
        /// Get the Deployment Summary Information
        /// Make sure only DeploymentsService.Configure(); methods can be called without authentication. Any other service method that can be called without authentication should not return deployment level data like passwords and access keys.
        /// Masking for password and access keys.
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>deployment summary object</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentSummary GetDeploymentSummary(string sessionId);

        /// <summary>
        /// Create the tenant environment.
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantConnectionInfo">
        /// Tenant connection information.
        ///</param>
        ///<param name="tenant">
        /// Tenant information.
        ///</param>
        ///<param name="tenantDBServer">
        /// Tenant database server information.
        ///</param>
        ///<param name="environmentName">
        /// The environment name.
        ///</param>
        /// <returns>Deployment activation code.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateTenantEnvironment(string sessionId, TenantConnectionInfo tenantConnectionInfo, Tenant tenant, TenantDBServer tenantDBServer, string environmentName);

        /// <summary>
        /// To import the forms and worker tasks for the tenant and environmemt.
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenant">
        /// Tenant information.
        ///</param>
        ///<param name="tenantDBServer">
        /// Tenant database server information.
        ///</param>
        ///<param name="environmentName">
        /// The environment name.
        ///</param>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ImportFormsAndWorkerTasksForTenantEnvironment(string sessionId, Tenant tenant, TenantDBServer tenantDBServer, string environmentName);

        /// <summary>
        /// To delete the tenant environment.
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenant">
        /// Tenant information.
        ///</param>
        ///<param name="tenantDBServer">
        /// Tenant database server information.
        ///</param>
        ///<param name="environmentName">
        /// The environment name.
        ///</param>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantEnvironment(string sessionId, Tenant tenant, TenantDBServer tenantDBServer, string environmentName);

        ///<summary>
        /// To add a new deployment
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDeployment(string sessionId);

        ///<summary>
        /// To  Get the tenant actions
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        /// <param name="tenantIdentity">tenant identity object</param>
        ///<returns>returns the tenant actions</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantActionCollection GetTenantActions(string sessionId, TenantIdentity tenantIdentity);

        /// <summary>
        /// To Update the tenants database server.
        /// </summary>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantsDBServer(string sessionId, TenantDBServer tenantDBServer);

        /// <summary>
        /// To update the tenant deployment data.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantDeploymentData(string sessionId, Tenant tenant);

        /// <summary>
        /// To Get the tenant Environments
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantEnvironmentCollection GetTenantEnvironmentsAdditionalData(string sessionId, Tenant tenant);

        /// <summary>
        /// To save the Deployment Data
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveDeployment(string sessionId, DeploymentSummary deploymentSummary);

        /// <summary>
        /// To Delete the reporting staging data if the reporting service is enabled.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteReportingStagingData(string sessionId, string tenantCode, string environmentName);

        /// <summary>
        /// To get the tenant history settings object
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantHistorySettings GetTenantHistorySettings(string sessionId);

        /// <summary>
        /// To update the tenant history settings
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantHistorySettings(string sessionId, TenantHistorySettings tenantHistorySettings);

        /// <summary>
        /// To update the telemetry key for the all tenants on the current deployment
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="deploymentName">name of the deployment</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTelemetryKeyForAllTenants(string sessionId, string deploymentName);

        /// <summary>
        /// To update the tenant telemetry key.
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="tenantIdentity">tenant identity object</param>
        /// <param name="deploymentName">name of the deployment</param>
        /// <param name="environmentName">name of the environment</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTelemetryKeyForAzureTenant(string sessionId, TenantIdentity tenantIdentity, string deploymentName, string environmentName);

        /// <summary>
        /// Get  the tenant activity statistics
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="filter">The filter object</param>
        /// <returns>Returns the tenant activity statistics</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantActivityStats GetTenantActivityStats(string sessionId, TenantActivityStatsFilter filter);

        /// <summary>
        /// Get Tenant Logged On user stats
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="tenantLoggedOnUserCountFilter">Tenant Logged On Users count Fileter</param>
        /// <returns>Tenant Logged On Users count</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantLoggedOnUserCount GetTenantLoggedOnUserCount(string sessionId, TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter);

        /// <summary>
        /// to Get the worker stats
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="filter">The filter object</param>
        /// <returns>Returns the worker stats based on the filter</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, TenantWorkerTaskStatsFilter filter);

        /// <summary>
        /// to delete the tenant history logs
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occurred</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="tenantHistorySettings">the tenant history settings</param>
        /// <param name="tenantHistoryLogType">the tenant history log type</param>
        /// <param name="deleteTenantHistoryLogs">the log type flag</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantHistory(string sessionId, TenantHistorySettings tenantHistorySettings, short tenantHistoryLogType, int deleteTenantHistoryLogs);

        /// <summary>
        /// Get the machine names for activities
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <returns>Returns the list of machine names for activities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetMachineNamesForActivities(string sessionId);

        /// <summary>
        /// Get's the tenant activity throughput
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="filter">The filter object</param>
        /// <returns>Returns the tenant activity throughput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantActivityThroughput GetTenantActivityThroughput(string sessionId, TenantActivityThroughputFilter filter);

        /// <summary>
        /// Get the tenant worker throughput
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="filter">The filter</param>
        /// <returns>Returns the tenants worker throughput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskThroughput GetTenantWorkerThroughput(string sessionId, TenantWorkerTaskThroughputFilter filter);

        /// <summary>
        /// Get tenants worker task overview.
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="filter">The filter object.</param>
        /// <returns>Returns the worker task overview.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId, WorkerTaskOverviewFilter filter);

        /// <summary>
        /// Get the document volume used for a tenant
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="tenantDocumentVolumeUsedFilter">useed document volume filter</param>
        /// <returns>Returns the document volume used for a tenant</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter);

        /// <summary>
        /// Get's the service profile refresh interval
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <returns>Returns the service Profile refresh interval</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetServiceProfileRefreshInterval(string sessionId);

        /// <summary>
        /// Update the service profile refresh interval
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <param name="serviceProfileRefreshInSeconds">The service profile refresh interval in seconds</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds);

        /// <summary>
        /// Gets the service profiles
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <returns>Returns the service profiles</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileSummaryCollection GetServiceProfiles(string sessionId);

        ///<summary>
        /// Adds the service profile
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="profile">The service profile.</param>
        ///<returns>the service profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddServiceProfile(string sessionId, MultiTenantServiceProfile profile);

        ///<summary>
        /// Gets the service profile data
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="identity">The service profile identity.</param>
        ///<param name="serviceType">The service type.</param>
        ///<returns>the service profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MultiTenantServiceProfile GetServiceProfile(string sessionId, ServiceProfileIdentity identity, short serviceType);

        ///<summary>
        /// Updates the service profile data
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="profile">The profile.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfile(string sessionId, MultiTenantServiceProfile profile);

        ///<summary>
        /// Deletes the service profile data
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="identity">The profile.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// To Add the Tenant System Worker Tasks Based On Schema
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantIdentity">tenant identity</param>
        ///<param name="environmentName">The environment name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantSystemWorkerTasksBasedOnSchema(string sessionId, TenantIdentity tenantIdentity, string environmentName);

        /// <summary>
        /// Get the Tenants with expiring License
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>collection of Tenant license which is expiring</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId);

        ///<summary>
        /// Get tenants system task overview
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occured</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="filter">The filter object.</param>
        ///<returns>Returns the tenant system task overview.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, TenantSystemTaskOverviewFilter filter);

        /// <summary>
        /// Get the machine names for system tasks
        /// </summary>
        /// <exception cref="FaultException{TDetail}">An error occured</exception>
        /// <param name="sessionId">Id of Current session</param>
        /// <returns>Returns the list of machine names for System Tasks</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetMachineNamesForSystemTasks(string sessionId);

        ///<summary>
        /// To update the trace logging settings
        ///</summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="loggingOutput">trace logging object</param>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTraceLoggingOutput(string sessionId, TraceLoggingOutput loggingOutput);

        /// <summary>
        /// Get the tenant trace logging settings all tenants of the deployment
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<returns>return the tenant logging collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId);

        /// <summary>
        /// Add the tenant trace logging settings for  specified tenant
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="loggingSettings">trace logging object</param>     
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings);
        
        /// <summary>
        /// Update the tenant trace logging settings for  specified tenant
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="loggingSettings">trace logging object</param>     
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings);

        /// <summary>
        /// Delete on or more tenant trace logging settings
        /// </summary>
        ///<exception cref="FaultException{TDetail}">An error occurred</exception>
        ///<param name="sessionId">Id of Current session</param>
        ///<param name="tenantEnvironmentIdentityCollection">collection of tenant environments logging object</param>    
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantTraceLoggingSettings(string sessionId, TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection);
    }
}
