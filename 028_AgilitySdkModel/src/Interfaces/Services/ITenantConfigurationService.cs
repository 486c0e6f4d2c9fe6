using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.License;
using Agility.Sdk.Model.Logging;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Management;
using Agility.Sdk.Model.Tenants;
using Agility.Sdk.Model.Users;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the API for the tenant configuration service
    /// </summary>
    [ServiceContract(Name = "ITenantConfigurationService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface ITenantConfigurationService
    {
        /// <summary>
        /// Authenticates windows users
        /// </summary>
        /// <param name="userIdentity">User identity</param>
        /// <returns>Tenant session details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSession LogOn(UserIdentity userIdentity);

        /// <summary>
        /// Authenticates basic users
        /// </summary>
        /// <param name="userIdentityWithPassword">User identity with password</param>
        /// <returns>Tenant session details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

        /// <summary>
        /// Log out the specified tenant session
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOff(string sessionId);

        /// <summary>
        /// Get the tenant details for the current logged in session
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <returns>Tenant details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantCollection GetTenants(string sessionId);

        /// <summary>
        /// Add tenant
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="tenant">Tenant to add</param>
        /// <returns>Tenant identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantIdentity AddTenant(string sessionId, Tenant tenant);

        /// <summary>
        /// Get tenant
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="tenantIdentity">Tenant to retrieve</param>
        /// <returns>Tenant matching the specified identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Tenant GetTenant(string sessionId, TenantIdentity tenantIdentity);

        /// <summary>
        /// Update the tenant
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="tenant">Tenant to be updated</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenant(string sessionId, Tenant tenant);

        /// <summary>
        /// Send email to the tenants 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="tenants"> Collection of tenants</param>
        /// <param name="subject">Subject of the email</param>
        /// <param name="body">Message in the email body</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SendEmailToTenants(string sessionId, TenantIdentityCollection tenants, string subject, string body);

        /// <summary>
        /// Update the tenant environment status
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="tenantIdentity">Identity of the tenant whose environment needs to be updated</param>
        /// <param name="environmentName">Name of the environment to be updated</param>
        /// <param name="tenantStatus">Status of the tenant</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentStatus(string sessionId, TenantIdentity tenantIdentity, string environmentName, short tenantStatus);

        /// <summary>
        /// Update the tenant's environment to use separate Database Server
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="tenantIdentity">Identity of the tenant whose environment needs to be updated</param>
        /// <param name="environmentName">Name of the environment to be updated</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentSeparateDB(string sessionId, TenantIdentity tenantIdentity, string environmentName);

        /// <summary>
        /// Updates the status of tenants in a deployment to the tenant database server and/or tenant data center status.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deploymentName">Name of the deployment to use to update the tenant statuses.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStatuses(string sessionId, string deploymentName);


        /// <summary>
        /// Deletes a tenant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenant(string sessionId, TenantIdentity tenantIdentity);

        /// <summary>
        /// Returns a collection of Tenant DB Servers.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The collection of tenant DB Server identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        TenantDBServerIdentityCollection GetTenantDBServers(string sessionId);

        /// <summary>
        /// Returns the number of tenants for a particular db server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantDBServerIdentity">The tenant DB Server identity.</param>
        /// <returns>The number of tenants.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetNoOfTenantsForDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Removes a tenant DB Server from the system.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantDBServerIdentity">The tenant DB Server identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Adds a tenant DB Server to the system.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantDBServer">The tenant DB Server.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDBServer(string sessionId, TenantDBServer tenantDBServer);

        /// <summary>
        /// Updates a tenant DB server defintion in the system.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantDBServer">The tenant DB server.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDBServer(string sessionId, TenantDBServer tenantDBServer);

        /// <summary>
        /// Returns a tenant DB Server defintion.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantDBServerIdentity">The tenant DB Server identity.</param>
        /// <returns>The tenant DB Server.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantDBServer GetDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Returns a collection of supported Countries defined for the environment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The collection of countries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CountryCollection GetCountries(string sessionId);

        /// <summary>
        /// Returns all tenant resources.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Tenant resource collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantResourceCollection GetTenantResources(string sessionId);

        /// <summary>
        /// Returns a tenant resource.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resource">The tenant resource identity.</param>
        /// <returns>The tenant resource.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantResource GetTenantResource(string sessionId, TenantResourceIdentity resource);

        /// <summary>
        /// Adds a tenant resource.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resource">The tenant resource.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantResource(string sessionId, TenantResource resource);

        /// <summary>
        /// Updates a tenant resource.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resource">The tenant resource.</param>
        /// <param name="updatePassword">Whether or not to update password</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantResource(string sessionId, TenantResource resource, bool updatePassword);

        /// <summary>
        /// Deletes a tenant resource.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resource">The tenant resource identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantResource(string sessionId, TenantResourceIdentity resource);

        /// <summary>
        /// Upgrades tenant database servers. Accessible only by the system administrator.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeTenantDBServers(string sessionId);

        /// <summary>
        /// Activate Tenant License.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="productLicenseSettings">The product license.</param>
        /// <param name="tenantIdentity">Tenant identity.</param>
        /// <param name="deployment">Deployment Name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateTenantLicense(string sessionId, ProductLicenseSettings productLicenseSettings, TenantIdentity tenantIdentity, string deployment);

        /// <summary>
        /// Add Datacenter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="datacenter">The datacenter definition.</param>
        /// <returns>The datacenter definition id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        DataCenterIdentity AddDataCenter(string sessionId, DataCenter datacenter);

        /// <summary>
        /// Retrieves all Datacenters.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>All the DataCenters in the system</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenters", Justification = "Not required")]
        DataCenterCollection GetDataCenters(string sessionId);

        /// <summary>
        /// Update Datacenter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="datacenter">The datacenter definition.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        void UpdateDataCenter(string sessionId, DataCenter datacenter);

        /// <summary>
        /// Delete the specified datacenter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="datacenterIdentity">The datacenter identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        void DeleteDataCenter(string sessionId, DataCenterIdentity datacenterIdentity);

        /// <summary>
        /// Gets the datacenter matching the identity.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="datacenterIdentity">The datacenter identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        DataCenter GetDataCenter(string sessionId, DataCenterIdentity datacenterIdentity);

        /// <summary>
        /// Adds a blacklisted domain.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="emailDomain">The email domain to be added.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddBlacklistedEmailDomain(string sessionId, EmailDomain emailDomain);

        /// <summary>
        /// Updates the blacklisted Domain.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="emailDomain">The email domain to be updated.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateBlacklistedEmailDomain(string sessionId, EmailDomain emailDomain);

        /// <summary>
        /// Deletes the blacklisted email domain.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="domainId">The domain identifier.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBlacklistedEmailDomain(string sessionId, string domainId);
        /// <summary>
        /// Gets the list of blacklisted email domains.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The blacklisted email domains.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EmailDomainCollection GetBlacklistedEmailDomains(string sessionId);

        /// <summary>
        /// Adds a third-party storage account.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="storageAccount">The storage account.</param>
        /// <returns>The Storage account identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StorageAccountIdentity AddStorageAccount(string sessionId, StorageAccount storageAccount);

        /// <summary>
        /// Updates a third-party storage account.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="storageAccount">The storage account.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateStorageAccount(string sessionId, StorageAccount storageAccount);

        /// <summary>
        /// Gets a third-party storage account.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="storageAccountIdentity">The storage account identity</param>
        /// <returns>The storage account details.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StorageAccount GetStorageAccount(string sessionId, StorageAccountIdentity storageAccountIdentity);

        /// <summary>
        /// Gets all third-party storage accounts.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>collection of storage accounts.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StorageAccountIdentityCollection GetStorageAccounts(string sessionId);

        /// <summary>
        /// Deletes a third-party storage account.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="storageAccountIdentity">The storage account identity.</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteStorageAccount(string sessionId, StorageAccountIdentity storageAccountIdentity);



        /// <summary>
        /// Updates the tenant database server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="tenantDBServerIdentity">The tenant DB Server identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantDBServer(string sessionId, TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Updates the tenant data center.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="tenantDataCenterIdentity">The tenant data center identity.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Ok")]
        [OperationContract]
        void UpdateTenantDataCenter(string sessionId, TenantIdentity tenantIdentity, DataCenterIdentity tenantDataCenterIdentity);
        
        /// <summary>
        /// Updates the tenant storageAccount.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="storageAccountIdentity">The tenant storage account identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStorageAccount(string sessionId, TenantIdentity tenantIdentity, StorageAccountIdentity storageAccountIdentity);

        /// <summary>
        /// Returns only the tenant summaries.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Tenant summary details.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSummaryCollection GetTenantSummaries(string sessionId);

        /// <summary>
        /// Updates the license servers.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="licenseServers">The license servers.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLicenseServers(string sessionId, DeploymentLicenseServersCollection licenseServers);

        /// <summary>
        /// Gets the license servers for a deployment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deployment">The deployment type -- Use StaticInstance.Deployment.DeploymentMultiTenant.</param>
        /// <returns>The license servers used for ud licensing.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseServers GetLicenseServers(string sessionId, string deployment);

        /// <summary>
        /// Get the active product licenses in the deployment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deployment">The deployment.</param>
        /// <param name="getExpiredLicenses">Flag to indicate whether to return expired licenses as well or only unexpired licenses</param>
        /// <returns>Product license settings.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it is not exposed")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseSettings GetLicenseSettings(string sessionId, string deployment, bool getExpiredLicenses = false);

        /// <summary>
        /// Activates a product license.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="deploymentType">The deployment type -- Use StaticInstance.Deployment.DeploymentMultiTenant.</param>
        /// <param name="backupServerName">The backup server name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense(string sessionId, string activationCode, string deploymentType, string backupServerName);

        /// <summary>
        /// Activates a product license.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="backupServerName">Name of the backup server.</param>
        /// <param name="licenseDetails">The license details.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically(string sessionId, LicenseDetails licenseDetails, string deploymentType, string backupServerName);

        /// <summary>
        /// Get allocatable multi tenancy licenses.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deployment">The deployment type -- Use StaticInstance.Deployment.DeploymentMultiTenant.</param>
        /// <returns>Collection of product licenses.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Allocatable", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseAllocationCollection GetAllocatableLicenses(string sessionId, string deployment);

        /// <summary>
        /// Gets the multi tenancy product license.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deploymentType">The deployment type -- Use StaticInstance.Deployment.DeploymentMultiTenant.</param>
        /// <param name="backupServerName">The backup server name.</param>
        /// <returns>The multi tenancy product license.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseServers GetMultiTenancyProductLicense(string sessionId, string deploymentType, string backupServerName);



        /// <summary>
        /// Update the system settings
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="systemSettings">MultiTenant system settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSystemSettings(string sessionId, MultiTenancySystemSettings systemSettings);

        /// <summary>
        /// Update the application analytics settings
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="telemetryDataOptOut">To indicate application analytics opt out settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateApplicationAnalyticsSettings(string sessionId, bool telemetryDataOptOut);

        /// <summary>
        /// Updates the Notification Settings.
        /// </summary>
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="logonNotification">The Logon notification</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNotificationSettings(string sessionId, LogonNotification logonNotification);

        /// <summary>
        /// Get the logon notification settings
        /// </summary>
        /// <param name="sessionId">The Session Identifier.</param>
        /// <returns>LogonNotification.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LogonNotification GetNotificationSettings(string sessionId);

        /// <summary>
        /// Saves the auto upgrade configuration and evaluates for immediate upgrade
        /// </summary>
        /// <param name="sessionId">The Session Identifier</param>
        /// <param name="autoUpgradeConfiguration">Automatic upgrade configuration</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAutoUpgradeConfiguration(string sessionId, AutoUpgradeConfiguration autoUpgradeConfiguration);

        /// <summary>
        /// Get the multi tenancy system settings
        /// </summary>
        /// <param name="sessionId">The Session Identifier.</param>
        /// <returns>Multi Tenancy system settings.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MultiTenancySystemSettings GetSystemSettings(string sessionId);

        /// <summary>
        /// Get tenant license allocations
        /// </summary>
        /// <param name="sessionId">The Session Identifier.</param>
        /// <param name="tenantIdentity">The tenant identity</param>
        /// <param name="deployment">The deployment type -- Use StaticInstance.Deployment.DeploymentMultiTenant.</param>
        /// <returns>Deployment license allocation.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseAllocation GetTenantLicenseAllocations(string sessionId, TenantIdentity tenantIdentity, string deployment);

        /// <summary>
        /// Retries the tenant action.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RetryTenantAction(string sessionId, TenantIdentity tenantIdentity);

        /// <summary>
        /// Retries the tenant recovery.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RecoverTenant(string sessionId, TenantIdentity tenantIdentity);

        /// <summary>
        /// Gets the help URL.
        /// </summary>
        /// <returns>The help URL.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetHelpURL();

        /// <summary>
        /// Updates the tenant statuses2.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantEnvironmentOption">The tenant environment option.</param>
        /// <param name="newTenantStatus">The new tenant status.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStatuses2(string sessionId, short tenantEnvironmentOption, short newTenantStatus);

        /// <summary>
        /// Upgrades the tenants.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantUpgradeDetails">The tenant upgrade details.</param>
        /// <returns>The results of the tenant upgrade.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantUpgradeResultCollection UpgradeTenants(string sessionId, TenantUpgradeDetails tenantUpgradeDetails);

        /// <summary>
        /// Gets the message connector pools.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Message connector pools.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolCollection GetMessageConnectorPools(string sessionId);

        /// <summary>
        /// Adds a message connector pool.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="messageConnectorPool">The message connector pool.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool);

        /// <summary>
        /// Updates a message connector pool.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="messageConnectorPool">The message connector pool.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool);

        /// <summary>
        /// Deletes a message connector pool.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="poolIdentity">The pool identity.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity, DataCenterIdentity dataCenterIdentity);

        /// <summary>
        /// Tests the message connector by sending a ping message.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importMessageConnector">The import message connector.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector, DataCenterIdentity dataCenterIdentity);

        /// <summary>
        /// Gets the deployment summary.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="host">The host.</param>
        /// <param name="datacenterSystemSessionId">The Datacenter system session identifier.</param>
        /// <returns>The deployment summary.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentSummary GetDeploymentSummary(string sessionId, string host, string datacenterSystemSessionId);

        /// <summary>
        /// Gets the tenants associated with environments.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="environmentIdentities">The environment identities.</param>
        /// <returns>Summaries of the associated tenants and their environments.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSummaryCollection GetTenantsAssociatedWithEnvironments(string sessionId, DataCenterIdentity dataCenterIdentity,
                                                                     EnvironmentIdentityCollection environmentIdentities);

        /// <summary>
        /// Gets the License machine id.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The license machine id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLicenseMachineId(string sessionId);

        /// <summary>
        /// Deletes a tenant's environment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="environmentIdentity">The environment identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantEnvironment(string sessionId, TenantIdentity tenantIdentity, EnvironmentIdentity environmentIdentity);

        /// <summary>
        /// Tests the message connector pools.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="messageConnectorPools">The message connector pools.</param>
        /// <returns>Message connector pools summary.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolCollection TestMessageConnectorPools(string sessionId, MessageConnectorPoolCollection messageConnectorPools);

        /// <summary>
        /// Gets the service profile refresh interval.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <returns>The service profile refresh interval.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetServiceProfileRefreshInterval(string sessionId, DataCenterIdentity dataCenterIdentity);

        /// <summary>
        /// Updates the service profile refresh interval.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="serviceProfileRefreshInSeconds">The service profile refresh in seconds.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfileRefreshInterval(string sessionId, DataCenterIdentity dataCenterIdentity, int serviceProfileRefreshInSeconds);

        /// <summary>
        /// Gets the service profiles.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <returns>Service profile collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, DataCenterIdentity dataCenterIdentity);

        /// <summary>
        /// Adds the service profile.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="profile">The profile.</param>
        /// <returns>The service profile identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddServiceProfile(string sessionId, MultiTenantServiceProfile profile);

        /// <summary>
        /// Gets the specified service profile.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="identity">The identity.</param>
        /// <param name="serviceType">Type of the service.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MultiTenantServiceProfile GetServiceProfile(string sessionId, DataCenterIdentity dataCenterIdentity, ServiceProfileIdentity identity, short serviceType);

        /// <summary>
        /// Updates the service profile.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="profile">The profile.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfile(string sessionId, MultiTenantServiceProfile profile);

        /// <summary>
        /// Deletes the service profile.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="identity">The service profile identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServiceProfile(string sessionId, DataCenterIdentity dataCenterIdentity, ServiceProfileIdentity identity);

        /// <summary>
        /// Deletes the reporting staging data.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="dataCenterId">The data center identifier.</param>
        /// <param name="environmentName">Name of the environment.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteReportingStagingData(string sessionId, TenantIdentity tenantIdentity, string dataCenterId, string environmentName);

        /// <summary>
        /// Gets the tenant history settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Returns tenant history settings in SDK model.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantHistorySettings GetTenantHistorySettings(string sessionId);

        /// <summary>
        /// Updates the tenant history settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantHistorySettings">The tenant history settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantHistorySettings(string sessionId, TenantHistorySettings tenantHistorySettings);

        /// <summary>
        /// Gets the worker task types.
        /// </summary>
        /// <param name="sessionId">The session.</param>
        /// <returns>WorkerTaskTypeCollection</returns>       
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskTypeCollection GetWorkerTaskTypes(string sessionId);
        /// <summary>
        /// Gets the system task types.
        /// </summary>
        /// <param name="sessionId">The session.</param>
        /// <returns>WorkerTaskTypeCollection</returns>       
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskTypeCollection GetSystemTaskTypes(string sessionId);

        /// <summary>
        /// Returns the User count.
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="tenantLoggedOnUserCountFilter">the tenant logged on user count filter</param>
        /// <returns>The tenant logged on user count.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantLoggedOnUserCount GetTenantLoggedOnUserCount(string sessionId, TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter);

        /// <summary>
        /// Return the list of tenant document volume
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="tenantDocumentVolumeUsedFilter">Tenant volume filter</param>
        /// <returns>Tenant Document Volume Used</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter);

        /// <summary>
        /// Gets the tenant activity stats.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>Tenant Activity Stats</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantActivityStats GetTenantActivityStats(string sessionId, TenantActivityStatsFilter filter);

        /// <summary>
        /// Gets the tenant work stats.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The TenantWorkerTaskStats</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, TenantWorkerTaskStatsFilter filter);

        /// <summary>
        /// Gets the machine names for activities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenter">The data center.</param>
        /// <returns>The machine names for activities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetMachineNamesForActivities(string sessionId, DataCenterIdentity dataCenter);
        /// <summary>
        /// Gets the tenant activity throughputs.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The TenantActivityThroughput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantActivityThroughput GetTenantActivityThroughput(string sessionId, TenantActivityThroughputFilter filter);

        /// <summary>
        /// Gets the tenant worker task throughput.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The TenantWorkerTaskThroughput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskThroughput GetTenantWorkerThroughput(string sessionId, TenantWorkerTaskThroughputFilter filter);
        /// <summary>
        /// Gets the tenant worker task overview.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>Tenant Worker Task Overview.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId, WorkerTaskOverviewFilter filter);

        /// <summary>
        /// Updates the license notification settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="licenseNotificationSettings">The license notification settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLicenseNotificationSettings(string sessionId, LicenseNotificationSettings licenseNotificationSettings);

        /// <summary>
        /// Gets the license notification settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>License notification.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseNotificationSettings GetLicenseNotificationSettings(string sessionId);

        /// <summary>
        /// Gets the tenants with expiring license.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Tenant with expiring license</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId);

        /// <summary>
        /// Gets the TenantSystemTaskOverview
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="filter">Filter criteria</param>
        /// <returns>TenantSystemTaskOverview</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, TenantSystemTaskOverviewFilter filter);

        /// <summary>
        /// Gets the machine names for system task.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenter">The data center.</param>
        /// <returns>The machine names for system task.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetMachineNamesForSystemTasks(string sessionId, DataCenterIdentity dataCenter);

        /// <summary>
        /// Adds a self-service license to the deployment
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="selfServiceLicense">The self-service license.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddSelfServiceLicense(string sessionId, SelfServiceLicense selfServiceLicense);

        /// <summary>
        /// Updates an existing self-service license in the deployment
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="existingProductCode">The existing product code.</param>
        /// <param name="existingSerialNumber">The existing serial number.</param>
        /// <param name="updatedSelfServiceLicense">The updated self-service license.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSelfServiceLicense(string sessionId, string existingProductCode, string existingSerialNumber, SelfServiceLicense updatedSelfServiceLicense);

        /// <summary>
        /// Deletes an existing self-service license from the deployment
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="serialNumber">The serial number.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSelfServiceLicense(string sessionId, string productCode, string serialNumber);

        /// <summary>
        /// Gets all the self-service license
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The self-service licenses.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SelfServiceLicenseCollection GetSelfServiceLicenses(string sessionId);

        /// <summary>
        /// Gets the trace logging output
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The trace logging output.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TraceLoggingOutput GetTraceLoggingOutput(string sessionId);

        /// <summary>
        /// Updates the trace logging output
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="loggingOutput">The trace logging output.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTraceLoggingOutput(string sessionId, TraceLoggingOutput loggingOutput);

        /// <summary>
        /// Get all tenant's trace logging settings
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The tenant trace logging settings.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId);

        /// <summary>
        ///  Adds a tenant's TraceLogging settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="loggingSettings">The tenant trace logging settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings);

        /// <summary>
        ///  Updates a tenant's TraceLogging settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="loggingSettings">The tenant trace logging settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings);

        /// <summary>
        /// Deletes a tenant's TraceLogging Settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantEnvironmentIdentityCollection">The tenant environment identities.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantTraceLoggingSettings(string sessionId, TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection);
    }
}
