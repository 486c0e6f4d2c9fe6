using System;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Logging;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// ITenantConfigurationService provides the methods for managing the configuration 
    /// of Tenants and related information.
    /// </summary>
    [ServiceContract]
    public interface ITenantConfigurationService
    {
        /// <summary>
        /// Log on and creates a new "Tenant Session" with the specified UserIdentity.
        /// </summary>
        /// <param name="userIdentity">The user identity of the user logging on.</param>
        /// <returns>The newly created session.</returns>
        /// <exception cref="ServerFaultException">thrown if an error occurs</exception> 
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSession LogOn(UserIdentity userIdentity);

        /// <summary>
        /// Log on using a userIdentity and password.
        /// </summary>
        /// <param name="userIdentityWithPassword">the userIdentity and password.</param>
        /// <returns>The new session identifier.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

        /// <summary>
        /// Log off the Tenant Session with the specified sessionId.
        /// </summary>
        /// <param name="sessionId">The sessionId of the Tenant Session to end.</param>
        /// <exception cref="ServerFaultException">thrown if an error occurs</exception> 
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOff(
            String sessionId);

        /// <summary>
        /// Get all tenants for a session.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <returns>the collection of tenants</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantCollection GetTenants(
            String sessionId);

        /// <summary>
        /// Get tenant of a specific tenantId.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenantIdentity">the tenantIdentity</param>
        /// <param name="validateSession">whether to validate the session</param>
        /// <returns>the tenant</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Tenant GetTenant(
            String sessionId,
            TenantIdentity tenantIdentity,
            Boolean validateSession);

        /// <summary>
        /// Add a new tenant to the staging area.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenant">the tenant</param>
        /// <returns>the tenant identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantIdentity AddTenant(
            String sessionId,
            Tenant tenant);

        /// <summary>
        /// Add a new tenant to the staging area.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenant">the tenant</param>
        /// <returns>the tenant identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantIdentity AddTenantForRest(
            String sessionId,
            Tenant tenant);

        /// <summary>
        /// Update an existing tenant in the staging area.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenant">the tenant</param>
        /// <param name="calledFromRestApi">If called from rest Api</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenant(
            String sessionId,
            Tenant tenant,
            Boolean calledFromRestApi);

        /// <summary>
        /// Send email to the tenants.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenants">the tenants</param>
        /// <param name="subject">the subject</param>
        /// <param name="body">the body</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SendEmailToTenants(
            String sessionId,
            TenantIdentityCollection tenants,
            String subject,
            String body);

        /// <summary>
        /// Updates the status of the tenant environment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <param name="tenantStatus">The tenant status.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentStatus(
            String sessionId,
            TenantIdentity tenantIdentity,
            String environmentName,
            TenantStatus tenantStatus);

        /// <summary>
        /// Updates the status of the tenant environment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="environmentName">Name of the environment.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantEnvironmentSeparateDB(
            String sessionId,
            TenantIdentity tenantIdentity,
            String environmentName);

        /// <summary>
        /// Updates the tenant statuses.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deploymentName">The deployment name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStatuses(
            String sessionId,
            String deploymentName);

        /// <summary>
        /// Remove an existing tenant from the staging area (not from the database).
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenantIdentity">the tenantIdentity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenant(
            String sessionId,
            TenantIdentity tenantIdentity);

        /// <summary>
        /// Gets all the tenantdatabase servers on the database managed 
        /// by the multitenancy app.
        /// </summary>
        /// <param name="sessionId">the sessionId.</param>
        /// <returns>the collection of tenant databse servers.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate", 
            Justification="This should be a method not a property")]
        TenantDBServerIdentityCollection GetTenantDBServers(
            String sessionId);

        /// <summary>
        /// Gets the no of tenants corresponding to a dbserver.
        /// </summary>
        /// <param name="sessionId">the sessionId.</param>
        /// <param name="tenantDBServerIdentity">the server identity.</param>
        /// <returns>count of the tenants.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetNoOfTenantsForDBServer(
            String sessionId,
            TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Deletes the db server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantDBServerIdentity">The tenant DB server identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDBServer(
            String sessionId,
            TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Add the given tenantDBServer as a new server.
        /// </summary>
        /// <param name="sessionId">the sessionId.</param>
        /// <param name="tenantDBServer">the tenantDBServer.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDBServer(
            String sessionId,
            TenantDBServer tenantDBServer);

        /// <summary>
        /// Update the given tenantDBServer.
        /// </summary>
        /// <param name="sessionId">the sessionId.</param>
        /// <param name="tenantDBServer">the tenantDBServer.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDBServer(
            String sessionId,
            TenantDBServer tenantDBServer);

        /// <summary>
        /// Gets the dB server.
        /// </summary>
        /// <param name="sessionId">the sessionId.</param>
        /// <param name="tenantDBServerIdentity">the server identity.</param>
        /// <returns>the server.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantDBServer GetDBServer(
            String sessionId,
            TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Get all tenant resources for a session.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <returns>the collection of tenant resources</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantResourceCollection GetResources(
            String sessionId);

        /// <summary>
        /// Get a specific tenant resource for a session.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="resource">the tenant resource identity</param>
        /// <returns>the tenant resource</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantResource GetResource(
            String sessionId,
            TenantResourceIdentity resource);

        /// <summary>
        /// Add a new tenant resource to the staging area.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenantResource">the tenant resource</param>
        /// <returns>the tenant resource identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantResourceIdentity AddTenantResource(
            String sessionId,
            TenantResource tenantResource);

        /// <summary>
        /// Update an existing tenant resource in the staging area.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenantResource">the tenant resource</param>
        /// <param name="updatePassword">Specifies whether to update the password</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantResource(
            String sessionId,
            TenantResource tenantResource,
            Boolean updatePassword);

        /// <summary>
        /// Remove an existing Tenant Resource from the staging area (not from the database).
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenantResource">the tenantResource identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantResource(
            String sessionId,
            TenantResourceIdentity tenantResource);

        /// <summary>
        /// Attempt to upgrade all tenant resource DB servers to the versions
        /// of the installed scripts.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeTenantDBServers(
            string sessionId);

        /// <summary>
        /// Activates the product license.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="productLicenseSettings">the productLicenseSettings</param>
        /// <param name="tenantIdentity">The Tenant Identity</param>
        /// <param name="environmentName">Name of the environment.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateTenantLicense(
            string sessionId,
            ProductLicenseSettings productLicenseSettings,
            TenantIdentity tenantIdentity,
            String environmentName);

        /// <summary>
        /// Adds the data center.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="datacenter">The datacenter.</param>
        /// <returns>the identity for the new datacenter.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "DataCenter", 
            Justification = "Not required")]
        DataCenterIdentity AddDataCenter(
            string sessionId,
            DataCenter datacenter);

        /// <summary>
        /// Gets the data centers.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the datacenter collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "DataCenters", 
            Justification = "Not required")]
        DataCenterCollection GetDataCenters(
            String sessionId);

        /// <summary>
        /// Updates the data center.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="datacenter">The datacenter.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "DataCenter", 
            Justification = "Not required")]
        void UpdateDataCenter(
            string sessionId,
            DataCenter datacenter);

        /// <summary>
        /// Deletes the data center.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="datacenterIdentity">The datacenter identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "DataCenter", 
            Justification = "Not required")]
        void DeleteDataCenter(
            string sessionId,
            DataCenterIdentity datacenterIdentity);

        /// <summary>
        /// Gets the data center.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="datacenterIdentity">The datacenter identity.</param>
        /// <returns>the datacenter detail</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "DataCenter", 
            Justification = "Not required")]
        DataCenter GetDataCenter(
            string sessionId,
            DataCenterIdentity datacenterIdentity);

        /// <summary>
        /// Adds the blacklisted email domain to the database.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="emailDomain">The email domain.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddBlacklistedEmailDomain(
            string sessionId,
            EmailDomain emailDomain);

        /// <summary>
        /// Updates the blacklisted email domain 
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="emailDomain">The email domain.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateBlacklistedEmailDomain(
            string sessionId,
            EmailDomain emailDomain);

        /// <summary>
        /// Gets the blacklisted email domain collection.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <returns>the email domain collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EmailDomainCollection GetBlacklistedEmailDomains(
            String sessionId);

        /// <summary>
        /// Deletes the blacklisted email domain.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="domainId">The domain id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBlacklistedEmailDomain(
            string sessionId,
            string domainId);
 
   /// <summary>
        /// Adds the storage account to the database.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="storageAccount">The storage account.</param>
        /// <returns>the storage account identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StorageAccountIdentity AddStorageAccount(
            string sessionId,
            StorageAccount storageAccount);

        /// <summary>
        /// Updates the storage account.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="storageAccount">The storage account.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateStorageAccount(
            string sessionId,
            StorageAccount storageAccount);

        /// <summary>
        /// Gets the storage account.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="storageAccountIdentity">The storage account identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StorageAccount GetStorageAccount(
             string sessionId,
            StorageAccountIdentity storageAccountIdentity);

        /// <summary>
        /// Gets the storage accounts.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StorageAccountIdentityCollection GetStorageAccounts(
             string sessionId);

        /// <summary>
        /// Deletes the storage account.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="storageAccountIdentity">The storage account identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteStorageAccount(
            string sessionId,
            StorageAccountIdentity storageAccountIdentity);

        /// <summary>
        /// Updates the tenant DBServer.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="tenantDBServerIdentity">The tenant DB server identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantDBServer(
            string sessionId, 
            TenantIdentity tenantIdentity,
            TenantDBServerIdentity tenantDBServerIdentity);

        /// <summary>
        /// Updates the tenant data center.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="tenantDataCenterIdentity">The tenant data center identity.</param>
        [OperationContract]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming", 
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "DataCenter", 
            Justification = "Ok")]
        void UpdateTenantDataCenter(
            string sessionId,
            TenantIdentity tenantIdentity, 
            DataCenterIdentity tenantDataCenterIdentity);

        /// <summary>
        /// Updates the storage account of the tenant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="storageAccountIdentity">The storage account identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStorageAccount(
            string sessionId,
            TenantIdentity tenantIdentity,
            StorageAccountIdentity storageAccountIdentity);

        /// <summary>
        /// Gets a list of all the tenants in the system.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <returns>the tenant summary collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSummaryCollection GetTenantSummaries(
            String sessionId);

        /// <summary>
        /// Gets the server id.
        /// </summary>
        /// <returns>the server id</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "this is valid and agreed to be used as Method.")]
        String GetServerId();

        /// <summary>
        /// Updates the license servers.
        /// </summary>
        /// <param name="sessionId">the sessionId</param>
        /// <param name="licenseServers">The license servers.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLicenseServers(
            String sessionId,
            DeploymentLicenseServersCollection licenseServers);

        /// <summary>
        /// Gets the license servers.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deployment">The deployment.</param>
        /// <returns>the list of license servers.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseServers GetLicenseServers(
            String sessionId,
            string deployment);

        /// <summary>
        /// Gets the license settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deployment">The deployment.</param>
        /// <param name="getExpiredLicenses">if set to <c>true</c> [get expired licenses].</param>
        /// <returns>the license settings.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
             Justification="This is safe as it is not exposed")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseSettings GetLicenseSettings(
            String sessionId,
            string deployment,
             bool getExpiredLicenses = false);

        /// <summary>
        /// Activates the product license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="backupServerName">Name of the backup server.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense(
            String sessionId,
            string activationCode,
            string deploymentType,
            string backupServerName);

        /// <summary>
        /// Activates the product license automatically.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseDetails">The license details.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="backupServerName">Name of the backup server.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically(
            String sessionId,
            LicenseDetails licenseDetails,
            string deploymentType,
            string backupServerName);

        /// <summary>
        /// Gets the license allocations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deployment">The deployment.</param>
        /// <returns>the list of license allocations.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
             MessageId = "Allocatable", Justification="ok")]
        [OperationContract]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules", 
            "SA1650:ElementDocumentationMustBeSpelledCorrectly", 
            Justification = "Reviewed.")]
        DeploymentLicenseAllocationCollection GetAllocatableLicenses(
            String sessionId,
            string deployment);

        /// <summary>
        /// Gets the product license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseSettings GetProductLicense(
            String sessionId,
             string deploymentType);

        /// <summary>
        /// Gets the license machine id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the license id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        String GetLicenseMachineId(
            String sessionId);

        /// <summary>
        /// Gets the product license activation code.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the activation code.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        String GetProductLicenseActivationCode(
            String sessionId,
            string serialNumber,
            string productCode,
            string machineId,
            string deploymentType);

        /// <summary>
        /// Gets the product license multiple access.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="backupServerName">Name of the backup server.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", 
            MessageId = "Multi", Justification="this is ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseServers GetMultiTenancyProductLicense(
            String sessionId,
            string deploymentType,
            string backupServerName);

        /// <summary>
        /// Retries the tenant action.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RetryTenantAction(String sessionId,
            TenantIdentity tenantIdentity);

        /// <summary>
        /// Recovers the tenant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RecoverTenant(String sessionId,
            TenantIdentity tenantIdentity);

        /// <summary>
        /// Updates the system settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="systemSettings">The system settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSystemSettings(
            String sessionId,
            MultiTenancySystemSettings systemSettings);

        /// <summary>
        /// Updates the application analytics settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="telemetryDataOptOut">False allows analytics collection, True disables analytics</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateApplicationAnalyticsSettings(
            String sessionId,
            bool telemetryDataOptOut);

        /// <summary>
        /// Updates the notification settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="logonNotification">The logon notification settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNotificationSettings(
            String sessionId,
            DalsaTix.Core.Model.Tenants.LogonNotification logonNotification);

        /// <summary>
        /// Gets the Logon Notification Settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The LogonNotification object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Tenants.LogonNotification GetNotificationSettings(
            String sessionId);

        /// <summary>
        /// Updates the auto upgrade configuration.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="autoUpgradeConfiguration">The autoUpgradeConfiguration.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAutoUpgradeConfiguration(
            String sessionId, AutoUpgradeConfiguration autoUpgradeConfiguration);

        /// <summary>
        /// Gets the system settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the system settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MultiTenancySystemSettings GetSystemSettings(
            String sessionId);

        /// <summary>
        /// Gets the environment license allocation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="deployment">The deployment.</param>
        /// <returns>the deployment license allocation.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentLicenseAllocation GetTenantLicenseAllocations(
            String sessionId,
            TenantIdentity tenantIdentity,
            string deployment);

        /// <summary>
        /// Executes the add tenant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteAddTenant(
            String sessionId, TenantIdentity tenantIdentity);

        /// <summary>
        /// Executes the update tenant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteUpdateTenant(String sessionId,
            TenantIdentity tenantIdentity);

        /// <summary>
        /// Executes the delete tenant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteDeleteTenant(String sessionId,
            TenantIdentity tenantIdentity);

        /// <summary>
        /// Gets a list of worker tasks that need to be processed by the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>the list of worker task reqests.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskCollection TakeWorkerTasks(
            String sessionId,
            WorkerTaskFilter filter);

        /// <summary>
        /// Gets the tenant action identifier.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>the tenant action identifier</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantAction GetTenantAction(
            String sessionId,
            TenantIdentity tenantIdentity);

        /// <summary>
        /// Resets the timeout tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetTimedOutWorkerTasks(
            String sessionId);

        /// <summary>
        /// System task to allow inactive users to logoff automatically.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOffInactiveUsers(
            string sessionId);

        /// <summary>
        /// Gets the help URL.
        /// </summary>
        /// <returns>the help url</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
           MessageId = "URL", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings",
          Justification = "ok")]
        String GetHelpURL();

        /// <summary>
        /// Updates the tenant statuses.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantEnvironmentOption">the tenant environment option.</param>
        /// <param name="newTenantStatus">the tenant status.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantStatuses2(
            String sessionId, 
            TenantUpgradeOption tenantEnvironmentOption,
            TenantStatus newTenantStatus);

        /// <summary>
        /// Wrapper to call upgrade tenants in bulk
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantUpgradeDetails"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantUpgradeResultCollection UpgradeTenants(String sessionId,
                                                            TenantUpgradeDetails tenantUpgradeDetails);

       
        /// <summary>
        /// Gets the message connector pools.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the message connector pools.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolCollection GetMessageConnectorPools(
            String sessionId);

        /// <summary>
        /// Adds the message connector pool.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="messageConnectorPool">The message connector pool.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddMessageConnectorPool(
            String sessionId,
            MessageConnectorPool messageConnectorPool);

        /// <summary>
        /// Updates the name of the message connector pool.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="messageConnectorPool">The message connector pool.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMessageConnectorPool(
            String sessionId,
           MessageConnectorPool messageConnectorPool);

        /// <summary>
        /// Deletes the message connector pool.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="poolIdentity">The pool identity.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteMessageConnectorPool(
            String sessionId,
            MessageConnectorPoolIdentity poolIdentity,
            DataCenterIdentity dataCenterIdentity);

        /// <summary>
        /// Tests the message connector.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importMessageConnector">The message connector.</param>
        /// <param name="dataCenterIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestMessageConnector(
            String sessionId,
            ImportMessageConnector importMessageConnector,
            DataCenterIdentity dataCenterIdentity);


        /// <summary>
        /// Test the connectors in the pools
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="messageConnectorPools"></param>
        /// <remarks>Assumes both pools have the same dbserver</remarks>
        /// <returns>The tested message connector pools.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolCollection TestMessageConnectorPools(
          String sessionId,
          MessageConnectorPoolCollection messageConnectorPools);


        /// <summary>
        /// Deletes the request tokens exceeded timeout interval.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="requestTokenTimeoutIntervalInMinutes">The request token timeout interval in minutes.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRequestTokensExceededTimeout(
            String sessionId,
            int requestTokenTimeoutIntervalInMinutes);

        /// <summary>
        /// Adds request tokens.
        /// </summary>
        /// <returns>The Request Tokens</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection AddRequestTokens();

        /// <summary>
        /// Adds a request token.
        /// </summary>
        /// <returns>The Request Token</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        String AddRequestToken();

        /// <summary>
        /// Deletes the request token.
        /// </summary>
        /// <param name="requestToken">The request token.</param>
        /// <returns>true if successful, false if not.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteRequestToken(
            String requestToken);

        /// <summary>
        /// Gets the deployment summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="host">The host.</param>
        /// <param name="datacenterSystemSessionId">The datacenter system session id.</param>
        /// <returns>The deployment summary.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentSummary GetDeploymentSummary(
            String sessionId,
            string host,
            string datacenterSystemSessionId);

        /// <summary>
        /// Returns collection of TenantSummaries whose tenantEnvironmentName is associated 
        /// with any of the environments passed as parameter.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="environmentIdentities">The environment identities.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSummaryCollection GetTenantsAssociatedWithEnvironments(
            String sessionId,
            DataCenterIdentity dataCenterIdentity,
            EnvironmentIdentityCollection environmentIdentities);

        /// <summary>
        /// Deletes the tenant environment.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="environmentIdentity">The environment identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantEnvironment(
            String sessionId,
            TenantIdentity tenantIdentity,
            EnvironmentIdentity environmentIdentity);

        /// <summary>
        /// Gets the service profile refresh interval.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetServiceProfileRefreshInterval(
            String sessionId,
            DataCenterIdentity dataCenterIdentity);

        /// <summary>
        /// Updates the service profile refresh interval.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="serviceProfileRefreshInSeconds">The service profile refresh in seconds.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfileRefreshInterval(
            String sessionId,
            DataCenterIdentity dataCenterIdentity, 
            int serviceProfileRefreshInSeconds);

        /// <summary>
        /// Gets the service profiles.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <returns>collection of service profiles</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileSummaryCollection GetServiceProfiles(
            String sessionId,
            DataCenterIdentity dataCenterIdentity);

        /// <summary>
        /// Adds the service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">The profile.</param>
        /// <returns>The service Profile Identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddServiceProfile(
            String sessionId, 
            MultiTenantServiceProfile profile);

        /// <summary>
        /// Gets the service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="identity">The identity.</param>
        /// <param name="serviceType">The service Type.</param>
        /// <returns>The selected service profile.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MultiTenantServiceProfile GetServiceProfile(
            String sessionId, 
            DataCenterIdentity dataCenterIdentity,
            ServiceProfileIdentity identity,
            short serviceType);

        /// <summary>
        /// Updates the service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">The profile.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfile(
            String sessionId,
            MultiTenantServiceProfile profile);

        /// <summary>
        /// Deletes the service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="identity">The identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServiceProfile(
            String sessionId,
            DataCenterIdentity dataCenterIdentity, 
            ServiceProfileIdentity identity);
        
        /// <summary>
        /// Deletes the reporting staging data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="dataCenterId">The data center id.</param>
        /// <param name="environmentName">The  environment name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteReportingStagingData(
            String sessionId,
            TenantIdentity tenantIdentity,
            String dataCenterId,
            string environmentName);

        /// <summary>
        /// Gets the TenantHistory settings from database.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>TenantHistorySettings data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantHistorySettings GetTenantHistorySettings(
            String sessionId);

        /// <summary>
        /// Updates Tenant History Settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantHistorySettings">The tenantHistorySettings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantHistorySettings(
            String sessionId,
            TenantHistorySettings tenantHistorySettings);

        /// <summary>
        /// Gets the worker task type collection list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the core worker task type collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CoreWorkerTaskTypeCollection GetWorkerTaskTypes(
            String sessionId);

        /// <summary>
        /// Get the System worker task type collection list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the core worker task type collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CoreWorkerTaskTypeCollection GetSystemTaskTypes(
            String sessionId);

        /// <summary>
        /// Get the Tenant Activity Stats.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>the TenantActivityStats.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantActivityStats GetTenantActivityStats(
            String sessionId,
            TenantActivityStatsFilter filter);

        /// <summary>
        /// Gets the tenant logged on user count.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantLoggedOnUserCountFilter">The tenantLoggedOnUserCountFilter.</param>
        /// <returns>the TenantLoggedOnUserCount.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantLoggedOnUserCount GetTenantLoggedOnUserCount(
            String sessionId,
            TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter);

        /// <summary>
        /// Gets the Tenant Worker Task Stats.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>the TenantWorkerTaskStats.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskStats GetTenantWorkerTaskStats(
            String sessionId,
            TenantWorkerTaskStatsFilter filter);

        /// <summary>
        /// Deletes the tenant history.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantHistorySettings">The tenantHistorySettings.</param>
        /// <param name="tenantHistoryLogType">Type of the log.</param>
        /// <param name="deleteTenantHistoryLogs">The delete Tenant History Logs.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantHistory(
            string sessionId,
            TenantHistorySettings tenantHistorySettings,
            TenantHistoryLogType tenantHistoryLogType,
            int deleteTenantHistoryLogs);

        /// <summary>
        /// Completes the TMS retention policy system task.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workerTaskId">The worker task id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteTMSRetentionPolicySystemTask(
            String sessionId,
            string workerTaskId);

        /// <summary>
        /// Gets the machine names for activities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenter">The data center.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetMachineNamesForActivities(
            String sessionId,
            DataCenterIdentity dataCenter);

        /// <summary>
        /// Gets the tenant activity throughput.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>the tenant activity throughput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantActivityThroughput GetTenantActivityThroughput(
            String sessionId,
            TenantActivityThroughputFilter filter);

        /// <summary>
        /// Gets the tenant worker throughput.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>the tenant worker throughput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskThroughput GetTenantWorkerThroughput(
            String sessionId,
            TenantWorkerTaskThroughputFilter filter);

        /// <summary>
        /// Gets the tenant worker task overview.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>the tenant worker task overview</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantWorkerTaskOverview GetTenantWorkerTaskOverview(
            String sessionId,
            WorkerTaskOverviewFilter filter);

        /// <summary>
        /// Gets the tenant DocumentUsed.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantDocumentVolumeUsedFilter">The tenantDocumentUsedFilter.</param>
        /// <returns>the tenant document used.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(
            String sessionId,
            TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter);

        /// <summary>
        /// Updates the license notification settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseNotificationSettings">The licene notification settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLicenseNotificationSettings(
            String sessionId,
            LicenseNotificationSettings licenseNotificationSettings);

        /// <summary>
        /// Gets the license notification settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The LicenseNotificationSettings object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseNotificationSettings GetLicenseNotificationSettings(
            String sessionId);

        /// <summary>
        /// Gets the tenants with expiring license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the tenants.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(
            String sessionId);

        /// <summary>
        /// Completes the TMS system task.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workerTaskId">The worker task id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteTMSSystemTask(
            String sessionId,
            string workerTaskId);

        /// <summary>
        /// Deactivates or deletes the expired tenants.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeactivateOrDeleteExpiredTenants(
            String sessionId);

        /// <summary>
        /// Sends the license notification email.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="emailAddress">The email address.</param>
        void SendLicenseNotificationEmail(
            String sessionId,
            string emailAddress);

        /// <summary>
        /// Gets the tenant system task overview.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>the tenant system task overview</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(
            String sessionId,
            TenantSystemTaskOverviewFilter filter);

        /// <summary>
        /// Retrives the list of machine names that are processing system tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenter">The data center.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetMachineNamesForSystemTasks(
            String sessionId,
            DataCenterIdentity dataCenter);

        /// <summary>
        /// Adds the self service license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="selfServiceLicense">The self service license.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddSelfServiceLicense(
            String sessionId,
            SelfServiceLicense selfServiceLicense);

        /// <summary>
        /// Updates the self service license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="existingProductCode">The existing product code.</param>
        /// <param name="existingSerialNumber">The existing serial number.</param>
        /// <param name="updatedSelfServiceLicense">The updated self service license.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSelfServiceLicense(
            String sessionId,
            String existingProductCode,
            String existingSerialNumber,
            SelfServiceLicense updatedSelfServiceLicense);

        /// <summary>
        /// Deletes the self service license.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="serialNumber">The serial number.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSelfServiceLicense(
            String sessionId,
            String productCode,
            String serialNumber);

        /// <summary>
        /// Gets the self service licenses.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Collection of SelfServiceLicense</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SelfServiceLicenseCollection GetSelfServiceLicenses(
            String sessionId);

        /// <summary>
        /// Gets the trace logging settings
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The trace logging settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TraceLoggingOutput GetTraceLoggingOutput(
            String sessionId);

        /// <summary>
        /// Updates the trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="loggingOutput">The logging output.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTraceLoggingOutput(
            String sessionId,
            TraceLoggingOutput loggingOutput);

        /// <summary>
        /// Gets the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The tenant trace logging settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TenantTraceLoggingCollection GetTenantTraceLoggingSettings(
            String sessionId);

        /// <summary>
        /// Adds the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="loggingSettings">The logging settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTenantTraceLoggingSettings(
            String sessionId,
            TenantTraceLogging loggingSettings);

        /// <summary>
        /// Updates the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="loggingSettings">The logging settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTenantTraceLoggingSettings(
            String sessionId,
            TenantTraceLogging loggingSettings);

        /// <summary>
        /// Deletes the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantEnvironmentIdentityCollection">The tenant environment identity collection.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTenantTraceLoggingSettings(
            String sessionId,
            TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection);
    }
}
