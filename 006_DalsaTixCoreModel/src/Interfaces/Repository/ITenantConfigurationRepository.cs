using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Logging;
using System;
using System.Collections.Specialized;
using System.Diagnostics;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Repository Interface for Tenant Configurations
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required for port")]
    public interface ITenantConfigurationRepository
    {
        #region Session Methods
        /// <summary>
        /// Validates the session, Updates the ExpiresOn data if session is valid
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        Session ValidateSession(string sessionId);

        /// <summary>
        /// Validates the username and password provided by the incoming user.
        /// If its valid, will return a valid session. The incoming resourceIdentity is the identity of 
        /// the resource that's logging in.
        /// </summary>
        /// <param name="userIdentity"></param>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        TenantSession LogOn(UserIdentity userIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Log off from server
        /// </summary>
        /// <param name="sessionId"></param>
        void LogOff(string sessionId);

        /// <summary>
        /// Checks whether the given user is already logged on through the given resource, either on
        /// the same protocol or on one the name calls critical. It returns a Session instead of a
        /// bool, so a caller can act on the session it finds as well as on the yes or no. It sits
        /// with LogOn, LogOff and IsUserLoggedOn, and takes the same user and resource pair as
        /// LogOn.
        /// </summary>
        Session IsLoggedOnSameOrCriticalProtocol(UserIdentity userIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Checks if the user is already logged on to this tenant.
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        bool IsUserLoggedOn(TenantResourceIdentity resource);

        /// <summary>
        /// Checks if the incoming user is an administrator
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        bool IsAdminUser(string resourceId);
        #endregion

        #region user summary
        /// <summary>
        /// Retrieves a user summary.
        /// </summary>
        /// <param name="userIdentity"></param>
        /// <returns></returns>
        UserSummary GetUserSummary(UserIdentity userIdentity);
        #endregion

        #region Tenant Methods.
        /// <summary>
        /// Retrieves all the tenants. Does not include system tenant
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        TenantCollection GetTenants();

        /// <summary>
        /// Retrieves a tenant.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <returns></returns>
        Tenant GetTenant(TenantIdentity tenantIdentity);

        /// <summary>
        /// Adds the tenant to the database. 
        /// If the default db server identity is null, throws an Exception
        /// If the default db server does not exist, throws an Exception
        /// If the environment identity is null, throws an Exception
        /// If the environment identity is in use by other tenant throws an exception.
        /// If the environment identity is not valid, throws an exception.
        /// If the environment separation is true, creates a database for the tenant environment in the 
        /// appropriate database server.
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="lastModifiedResource"></param>
        /// <returns></returns>
        TenantIdentity AddTenant(Tenant tenant, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Deletes a tenant.
        /// </summary>
        /// <param name="tenant"></param>
        void DeleteTenant(Tenant tenant);

        /// <summary>
        /// Updates a tenant. If any of the environment is changed, updates the appropriate environment database.
        /// If any of the environment identity is changed, Updates the environment identity in release manager server.
        /// An exception is thrown if tenant environment identity is null or used by other tenant or 
        /// not valid in releanse manager server.
        /// The default db server cannot be varied.
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="lastModifiedResource"></param>
        void UpdateTenant(Tenant tenant, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Updates the tenants environment status
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantStatus"></param>
        /// <param name="environmentName"></param>
        /// <param name="lastModifiedResource"></param>
        void UpdateTenantEnvironmentStatus(TenantIdentity tenantIdentity, short tenantStatus, string environmentName, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Updates the tenants environment separate db option
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantEnvironment"></param>
        void UpdateTenantEnvironmentSeparateDB(TenantIdentity tenantIdentity, EnvironmentIdentity tenantEnvironment);

        /// <summary>
        /// Updates the tenants environment backup status.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="additionalEnvironmentStatus"></param>
        /// <param name="environmentName"></param>
        /// <param name="lastModifiedResource"></param>
        void UpdateAdditionalEnvironmentTenantStatus(TenantIdentity tenantIdentity, AdditionalEnvironmentStatus additionalEnvironmentStatus, string environmentName, ResourceIdentity lastModifiedResource);
        #endregion

        #region Tenant Databases
        /// <summary>
        /// Retrieves all the database servers for the release manager tenant.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        TenantDBServerIdentityCollection GetTenantDBServers();

        /// <summary>
        /// Retrieves the database server details, including the connection string.
        /// </summary>
        /// <param name="tenantServerIdentity"></param>
        /// <returns></returns>
        TenantDBServer GetDBServer(TenantDBServerIdentity tenantServerIdentity);

        /// <summary>
        /// Returns the no of tenants under a tenant database server
        /// </summary>
        /// <param name="tenantServerIdentity"></param>
        /// <returns></returns>
        int GetNoOfTenantsForDBServer(TenantDBServerIdentity tenantServerIdentity);

        /// <summary>
        /// Deletes a database server from release mgr database.
        /// If the database server does not exist, no error is thrown.
        /// </summary>
        /// <param name="tenantServerIdentity"></param>
        void DeleteDBServer(TenantDBServerIdentity tenantServerIdentity);

        /// <summary>
        /// Adds the database server to the releasemgr database
        /// </summary>
        /// <param name="tenantDBServer"></param>
        void AddDBServer(TenantDBServer tenantDBServer);
        /// <summary>
        /// Updates a database server in releasemgr database
        /// </summary>
        /// <param name="tenantDBServer"></param>
        void UpdateDBServer(TenantDBServer tenantDBServer);

        /// <summary>
        /// Updates the tenant db server association in the systemtenant database and also in the tenant database.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantDBServerIdentity"></param>
        /// <param name="lastModifiedResource"></param>
        void UpdateTenantDBServer(TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Retrieves the database servers along with their passwords.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        TenantDBServerCollection GetDBServersPasswords();

        /// <summary>
        /// Updates the passwords of the database servers.
        /// </summary>
        /// <param name="tenantDBServerCollection"></param>
        void UpdateTenantDBServersPasswords(TenantDBServerCollection tenantDBServerCollection);
        #endregion

        #region Tenant Resource Related Methods
        /// <summary>
        /// Adds a resource to the server.
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="addingResource"></param>
        /// <returns></returns>
        TenantResourceIdentity AddResource(TenantResource resource, TenantResourceIdentity addingResource);

        /// <summary>
        /// Adds a user to the server. Currently this method is just a wrapper around the "AddResource" method.
        /// However at a later stage, we will modify this method to not just add the user but also map the user 
        /// into the tenant administrators group if the IsAdministrator flag is set.
        /// </summary>
        /// <param name="resource"></param>
        void AddUser(TenantResource resource);

        /// <summary>
        /// Updates a resource.
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="updatingResource"></param>
        /// <param name="updatePassword"></param>
        void UpdateResource(TenantResource resource, TenantResourceIdentity updatingResource, Boolean updatePassword);

        /// <summary>
        /// Locks the user for the specified user if the user feed is sql user ,if user exists and if failed login attempts are not equals zero
        /// </summary>
        /// <remarks>
        /// For a user with strength not equals four update the failed login attempts
        /// </remarks>
        /// <param name="userSummary"></param>
        /// <param name="failedLogOnAttempts"></param>
        void LockUser(UserSummary userSummary, short failedLogOnAttempts);


        /// <summary>
        /// Unlocks the user for the specified user if the user feed is sql user if user exists and if failed login attempts not equala to zero
        /// </summary>
        /// <param name="userSummary"></param>
        void UnlockUser(UserSummary userSummary);

        /// <summary>
        /// Updates the failed logon attempts for the specified user if user feed is sql user 
        /// </summary>
        /// <remarks>
        /// For users with strength not equals four update FailedLogOnAttempts
        /// </remarks>
        /// <param name="userSummary"></param>
        /// <param name="failedLogOnAttempts"></param>
        void UpdateFailedLogOnAttempts(UserSummary userSummary, short failedLogOnAttempts);

        /// <summary>
        /// Updates a user.
        /// </summary>
        /// <param name="resource"></param>
        void UpdateUser(TenantResource resource);

        /// <summary>
        /// Retrives all the resources in the server.
        /// </summary>
        /// <param name="getPassword"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK.")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this needs to be a method")]
        TenantResourceCollection GetResources(Boolean getPassword = false);

        /// <summary>
        /// Retrives the resource name for the given resourceidentity in the server.
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        String GetResourceName(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets a resource with the given resource identity.
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        TenantResource GetResource(TenantResourceIdentity resource);

        /// <summary>
        /// Deletes a resource from the server.
        /// </summary>
        /// <param name="resource"></param>
        void DeleteResource(TenantResourceIdentity resource);

        /// <summary>
        /// Deletes the tenant users from the database.
        /// </summary>
        /// <param name="resource"></param>
        void DeleteUser(TenantResourceIdentity resource);
        #endregion

        #region Exists methods
        /// <summary>
        /// Checks whether a tenant with the given tenant identity exists
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <returns></returns>
        bool DoesTenantExists(TenantIdentity tenantIdentity);

        /// <summary>
        /// Checks whether the given email address is on the blacklist. The blacklist is kept
        /// through the blacklisted email domain methods below. Like the other exists checks in this
        /// region, it only returns a yes or no answer.
        /// </summary>
        bool DoesEmailExistsInBlackList(string emailAddress);

        /// <summary>
        /// Checks whether the given email address is already registered with a tenant. It takes
        /// only the address, so the question covers tenants in general and no single tenant is
        /// named.
        /// </summary>
        bool DoesEmailRegisteredWithTenant(string emailAddress);
        #endregion

        #region DataCenter Methods

        /// <summary>
        /// Adds a DataCenter while onboarding a tenant
        /// </summary>
        /// <param name="datacenter"></param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        DataCenterIdentity AddDataCenter(DataCenter datacenter);

        /// <summary>
        /// Retrieves all DataCenters
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this needs to be a method")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenters", Justification = "Not required")]
        DataCenterCollection GetDataCenters();

        /// <summary>
        /// Updates the DataCenter
        /// </summary>
        /// <param name="datacenter"></param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        void UpdateDataCenter(DataCenter datacenter);

        /// <summary>
        /// Deletes DataCenter Information
        /// </summary>
        /// <param name="datacenterIdentity"></param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        void DeleteDataCenter(DataCenterIdentity datacenterIdentity);

        /// <summary>
        /// Retrieves DataCenter Details
        /// </summary>
        /// <param name="datacenterIdentity"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        DataCenter GetDataCenter(DataCenterIdentity datacenterIdentity);

        #endregion

        #region EmailDomain Methods

        /// <summary>
        /// Adds a BlacklistedEmailDomain 
        /// </summary>
        /// <param name="emailDomain"></param>
        void AddBlacklistedEmailDomain(EmailDomain emailDomain);

        /// <summary>
        /// Updates specified BlacklistedEmailDomain 
        /// </summary>
        /// <param name="emailDomain"></param>
        void UpdateBlacklistedEmailDomain(EmailDomain emailDomain);

        /// <summary>
        /// Deletes specified BlacklistedEmailDomain 
        /// </summary>
        /// <param name="domainId"></param>
        void DeleteBlacklistedEmailDomain(string domainId);
        
        /// <summary>
        /// Retrieves all BlacklistedEmailDomains 
        /// </summary>
        /// <returns></returns>
        EmailDomainCollection GetBlacklistedEmailDomains();

        #endregion

        #region StorageAccount Methods

        /// <summary>
        /// Adds a StorageAccount while onboarding a tenant
        /// </summary>
        /// <param name="storageAccount"></param>
        /// <returns></returns>
        StorageAccountIdentity AddStorageAccount(StorageAccount storageAccount);

        /// <summary>
        /// Updates a StorageAccount
        /// </summary>
        /// <param name="storageAccount"></param>
        void UpdateStorageAccount(StorageAccount storageAccount);

        /// <summary>
        /// Retrieves a StorageAccount
        /// </summary>
        /// <param name="storageAccountIdentity"></param>
        /// <returns></returns>
        StorageAccount GetStorageAccount(StorageAccountIdentity storageAccountIdentity);

        /// <summary>
        /// Retrieves all StorageAccounts
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method not property")]
        StorageAccountIdentityCollection GetStorageAccounts();

        /// <summary>
        /// Deletes a StorageAccount information
        /// </summary>
        /// <param name="storageAccountIdentity"></param>
        void DeleteStorageAccount(StorageAccountIdentity storageAccountIdentity);
        #endregion

        #region Tenant Methods (by Infrastructure entity)

        /// <summary>
        /// Updates the tenant DataCenter association in the systemtenant database and also in the tenant database.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantDataCenterIdentity"></param>
        /// <param name="lastModifiedResource"></param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        void UpdateTenantDataCenter(TenantIdentity tenantIdentity, DataCenterIdentity tenantDataCenterIdentity, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Updates the tenant StorageAccount association in the systemtenant database and also in the tenant database.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="storageAccountIdentity"></param>
        /// <param name="lastModifiedResource"></param>
        void UpdateTenantStorageAccount(TenantIdentity tenantIdentity, StorageAccountIdentity storageAccountIdentity, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Retrieves all tenant summaries for the release manager tenant.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not required")]
        TenantSummaryCollection GetTenantSummaries();

        /// <summary>
        /// Updates the storage account connection strings in the database.
        /// Should be invoked during the syncToDatabase method.
        /// In the syncToDatabase method load the file system storage account settings
        /// Update in the database, this method.
        /// </summary>
        /// <param name="storageAccountCollection"></param>
        void UpdateStorageAccountsConnectionStrings(StorageAccountCollection storageAccountCollection);

        /// <summary>
        /// Gets the storage account connection strings from the database.
        /// Should be invoked from the filesystemservices during the the storage
        /// account creation.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = " This is Ok")]
        StorageAccountCollection GetStorageAccountsWithConnectionStrings();
        #endregion

        #region SystemSettings
        /// <summary>
        /// Updates the multi tenancy system settings
        /// </summary>
        /// <param name="systemSettings"></param>
        void UpdateSystemSettings(MultiTenancySystemSettings systemSettings);

        /// <summary>
        /// Retrieves the multi tenancy system settings from the database.
        /// Should be retrieved during the first connection for websites.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this is valid and agreed to be used as method.")]
        MultiTenancySystemSettings GetSystemSettings();
        #endregion

        #region WorkerTasks
        /// <summary>
        /// Adds the worker task to the database.
        /// </summary>
        /// <param name="workerTask"></param>
        void AddWorkerTask(WorkerTask workerTask);

        /// <summary>
        /// Deletes the worker task having the specified tenant identity
        /// </summary>
        /// <param name="tenantIdentity"></param>
        void DeleteWorkerTask(TenantIdentity tenantIdentity);

        /// <summary>
        /// Takes the worker task based on the filter and returns the next available worker tasks. takes out the worker mark the worker task as takenBy
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter);

        /// <summary>
        /// Returns the session identifier for the master tenants system session.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this is valid and agreed to be used as method.")]
        string GetMasterTenantsSystemSessionId();

        /// <summary>
        /// Resets the worker task that has timed out.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this is valid and agreed to be used as method.")]
        void ResetTimedOutWorkerTasks();
        #endregion

        #region Logoff stale users.
        /// <summary>
        /// Logs off the inactive users.
        /// </summary>
        /// <param name="loggedOnUserCollection"></param>
        void LogOffInactiveUsers(LoggedOnUserCollection loggedOnUserCollection);
        #endregion

        #region Update User Info in all Tenants After Password Update
        /// <summary>
        /// Updates the password of other tenant users in other tenants
        /// </summary>
        /// <param name="tenantResources"></param>
        void UpdateTenantUserPasswords(TenantResourceCollection tenantResources);
        #endregion

        #region Update User Info in all Tenants After Password Update
        /// <summary>
        /// logsoff other tenant users in other tenants if they are same user logged in on other tenant
        /// </summary>
        /// <param name="tenantResources"></param>
        /// <param name="sessionIdToExclude"></param>
        void LogOffTenantUsers(TenantResourceIdentityCollection tenantResources, string sessionIdToExclude);
        #endregion

        /// <summary>
        /// Retrieves a logged on users whose session key exceeds timeout plus 10% timeout
        /// If session is not today's, then sessionKey does not exceed 1% tolerance
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be method name only")]
        LoggedOnUserCollection GetResourcesExceededTimeout();

        /// <summary>
        /// Retrieves all the database servers for all tenants. (Not just the release manager tenant)
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method")]
        TenantDBServerCollection GetTenantDatabaseServers();

        #region External Logon
        /// <summary>
        /// Method to Add a new Request Token
        /// </summary>
        /// <returns></returns>
        String AddRequestToken();

        /// <summary>
        /// Method to Add new Request Tokens
        /// </summary>
        /// <returns></returns>
        StringCollection AddRequestTokens();

        /// <summary>
        /// Method to Delete the Request Token
        /// </summary>
        /// <param name="requestToken"></param>
        /// <returns></returns>
        bool DeleteRequestToken(String requestToken);

        /// <summary>
        /// Method to Delete all the Request Token Exceeded the Timeout
        /// </summary>
        /// <param name="requestTokenTimeoutIntervalInMinutes"></param> 
        void DeleteRequestTokensExceededTimeout(int requestTokenTimeoutIntervalInMinutes);
        #endregion

        /// <summary>
        /// Method to retrieve all tenant summaries with the specified combination of data centers and environments.
        /// </summary>
        /// <param name="dataCenterIdentity"></param>
        /// <param name="environmentIdentities"></param>
        /// <returns></returns>
        TenantSummaryCollection GetTenantsAssociatedWithEnvironments(DataCenterIdentity dataCenterIdentity, EnvironmentIdentityCollection environmentIdentities);

        #region TMS Retention Policy
        /// <summary>
        /// Method to Update TMSRetentionPolicySystemTask
        /// </summary>
        /// <param name="deleteTenantHistoryLogs"></param>
        void UpdateTMSRetentionPolicySystemTask(TenantHistoryLogType deleteTenantHistoryLogs);

        /// <summary>
        /// Method to CompleteTMSRetentionPolicySystemTask
        /// </summary>
        /// <param name="workerTaskId"></param>
        void CompleteTMSRetentionPolicySystemTask(String workerTaskId);

        /// <summary>
        /// Method to CompleteTMSSystemTask.
        /// </summary>
        /// <param name="workerTaskId"></param>
        void CompleteTMSSystemTask(String workerTaskId);

        /// <summary>
        /// To get what tenants are needed to delete from tenant list as per the client retention period
        /// </summary>
        /// <param name="retentionPeriodInSeconds"></param>
        /// <returns></returns>
        TenantCollection GetExpiredTenants(long retentionPeriodInSeconds);
        #endregion

        #region Self Service License
        /// <summary>
        /// Deletes the Self-service license associated with this tenant.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        void DeleteTenantSelfServiceLicense(TenantIdentity tenantIdentity);

        /// <summary>
        /// Allows user to add self-service licenses
        /// </summary>
        /// <param name="selfServiceLicense"></param>
        void AddSelfServiceLicense(SelfServiceLicense selfServiceLicense);

        /// <summary>
        /// Allows user to edit self-service license
        /// </summary>
        /// <param name="existingProductCode"></param>
        /// <param name="existingSerialNumber"></param>
        /// <param name="updatedSelfServiceLicense"></param>
        void UpdateSelfServiceLicense(string existingProductCode, string existingSerialNumber, SelfServiceLicense updatedSelfServiceLicense);

        /// <summary>
        /// Retrieves configured self-service licenses
        /// </summary>
        /// <returns></returns>
        SelfServiceLicenseCollection GetSelfServiceLicenses();

        /// <summary>
        /// To retrieves any free available self-service license for associating it with a new tenant
        /// </summary>
        /// <returns></returns>
        SelfServiceLicense GetAvailableSelfServiceLicense();

        /// <summary>
        /// Deletes a self-service license associated with any tenant or not associated.
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="serialNumber"></param>
        void DeleteSelfServiceLicense(string productCode, string serialNumber);
        #endregion

        #region Trace Logging
        /// <summary>
        /// Method to Get The Trace Logging Output
        /// </summary>
        /// <returns></returns>
        TraceLoggingOutput GetTraceLoggingOutput();
        #endregion
    }
}
