/*
 * Serves read-only queries on tenants, sessions, resources, database servers, data centers,
 * storage accounts, licenses and settings by forwarding each call to the tenant configuration
 * repository. Every method follows one path: an optional argument check, then a TransactionScope
 * opened with Suppress through TransactionFactory, then a single call on a repository newly
 * created by RepositoryFactory, then Complete. The repository's result is returned unchanged. The
 * class has no fields and shares no state between calls, so its methods can be called in any
 * order. IsAdminUser is the one method with its own logic: it answers true for one fixed resource
 * id without a database read.
 */
using System.Transactions;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Logging;

namespace DalsaTix.Core.Tenants
{
    /// <summary>
    /// Tenant Configuration Reader Class
    /// </summary>
    public class TenantConfigurationReader
    {
        #region Public Methods

        /// <summary>
        /// validate the auth token sent as part of URL
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>E.g:Session</returns>
        public Session ValidateSession(string sessionId)
        {
            Session resultLoggedOnUsers = new Session();

            // Suppress asks for the read to run with no ambient transaction. The read then neither
            // joins, nor is rolled back with, a transaction the caller may have open, and the same
            // pattern repeats in every method below.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The sessionId goes to the repository with no null or empty check at this layer,
                // and the Session the repository returns becomes the result.
                resultLoggedOnUsers = RepositoryFactory.CreateTenantConfigurationRepository().ValidateSession(sessionId);
                // Complete is reached only when the repository call returns without throwing. An
                // exception leaves the scope through Dispose and propagates to the caller.
                scope.Complete();
            }

            return resultLoggedOnUsers;
        }

        /// <summary>
        /// Method to check if other users are logged in to same resource and using Critical Protocol
        /// </summary>
        /// <param name="userIdentity"></param>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        public Session IsLoggedOnSameOrCriticalProtocol(UserIdentity userIdentity, ResourceIdentity resourceIdentity)
        {
            Session resultLoggedOnUsers = new Session();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both identities are forwarded unchecked. The answer comes back as a Session
                // rather than a bool, so callers read the outcome from that object.
                resultLoggedOnUsers = RepositoryFactory.CreateTenantConfigurationRepository().IsLoggedOnSameOrCriticalProtocol(userIdentity, resourceIdentity);
                scope.Complete();
            }

            return resultLoggedOnUsers;
        }

        /// <summary>
        /// Ises the user logged on.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>can user logon to the system or not</returns>
        public bool IsUserLoggedOn(TenantResourceIdentity resourceIdentity)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This takes a TenantResourceIdentity, unlike the ResourceIdentity used by
                // IsLoggedOnSameOrCriticalProtocol, and the repository's bool is returned as is.
                result = RepositoryFactory.CreateTenantConfigurationRepository().IsUserLoggedOn(resourceIdentity);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get the logged on resources that exceeded timeout
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be method name only")]
        public LoggedOnUserCollection GetResourcesExceededTimeout()
        {
            LoggedOnUserCollection loggedOnResources = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // No argument is passed, so any timeout threshold is applied inside the repository
                // rather than supplied from here.
                loggedOnResources = RepositoryFactory.CreateTenantConfigurationRepository().GetResourcesExceededTimeout();

                scope.Complete();
            }

            return loggedOnResources;
        }

        /// <summary>
        /// Determines whether [is admin user] [the specified resource identity].
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns></returns>
        public bool IsAdminUser(string resourceId)
        {
            bool isAdmin = false;

            // One hard-coded resource id is treated as an administrator without a database read.
            // C# string inequality is ordinal and case-sensitive, so the same id in another letter
            // case, or written with braces or dashes, falls through to the repository. A null
            // resourceId also differs from the literal and is forwarded.
            if (resourceId != "7DF43CCDF24611D2804B00104B71BD10")
            {
                using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    // Every other id, including null or empty, is answered by the repository's
                    // IsAdminUser.
                    isAdmin = RepositoryFactory.CreateTenantConfigurationRepository().IsAdminUser(resourceId);
                    scope.Complete();
                }
            }
            else
            {
                // This branch opens no transaction scope and creates no repository, so the fixed
                // id gets its answer without touching the database.
                isAdmin = true;
            }

            return isAdmin;
        }

        /// <summary>
        /// Returns UserSummary
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        public UserSummary GetUserSummary(UserIdentity userIdentity)
        {
            UserSummary userSummary = new UserSummary();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The userIdentity is forwarded without an ArgumentValidator check, so a null
                // identity reaches the repository as given.
                userSummary = RepositoryFactory.CreateTenantConfigurationRepository().GetUserSummary(userIdentity);
                scope.Complete();
            }

            return userSummary;
        }

        /// <summary>
        /// Returns collection of tenants
        /// </summary>
        /// <returns>TenantCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public TenantCollection GetTenants()
        {
            TenantCollection tenants = new TenantCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Every tenant is read in one call, with no filter or paging at this layer, so the
                // size of the collection depends only on the stored data.
                tenants = RepositoryFactory.CreateTenantConfigurationRepository().GetTenants();
                scope.Complete();
            }

            return tenants;

        }

        /// <summary>
        /// Returns the tenant
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>E.g: Tenant</returns>
        public Tenant GetTenant(TenantIdentity tenantIdentity)
        {
            Tenant tenant = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Unlike the tenant action methods, no ArgumentValidator check guards
                // tenantIdentity here, so what a null identity does is left to the repository.
                tenant = RepositoryFactory.CreateTenantConfigurationRepository().GetTenant(tenantIdentity);
                scope.Complete();
            }

            return tenant;
        }

        /// <summary>
        /// Method to check if the tenant exists
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <returns></returns>
        public bool DoesTenantExists(TenantIdentity tenantIdentity)
        {
            bool tenantExists = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Existence is answered by its own repository query, separate from GetTenant, so
                // callers that need only a yes or no do not load the tenant here.
                tenantExists = RepositoryFactory.CreateTenantConfigurationRepository().DoesTenantExists(tenantIdentity);
                scope.Complete();
            }

            return tenantExists;
        }

        /// <summary>
        /// Does the email exists in black list.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <returns></returns>
        public bool DoesEmailExistsInBlackList(string emailAddress)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Nothing here trims or lower-cases the address, so it reaches the repository
                // exactly as the caller supplied it.
                result = RepositoryFactory.CreateTenantConfigurationRepository().DoesEmailExistsInBlackList(emailAddress);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Does the email registered with tenant.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <returns></returns>
        public bool DoesEmailRegisteredWithTenant(string emailAddress)
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This has the same shape as the blacklist check: one bool from the repository,
                // with no null or format check of emailAddress at this layer.
                result = RepositoryFactory.CreateTenantConfigurationRepository().DoesEmailRegisteredWithTenant(emailAddress);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Returns collection of tenant db servers.
        /// </summary>
        /// <returns>TenantDBServerIdentityCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public TenantDBServerIdentityCollection GetTenantDBServers()
        {
            TenantDBServerIdentityCollection dbServers = new TenantDBServerIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This returns server identities only. GetTenantDatabaseServers below returns full
                // TenantDBServer objects through a separate repository call.
                dbServers = RepositoryFactory.CreateTenantConfigurationRepository().GetTenantDBServers();
                scope.Complete();
            }

            return dbServers;
        }

        /// <summary>
        /// Gets the tenant database servers.
        /// </summary>
        /// <returns>TenantDBServerCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method")]
        public TenantDBServerCollection GetTenantDatabaseServers()
        {
            TenantDBServerCollection dbServers = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This reads full server records, as opposed to the identity list above. Use
                // GetDBServer when only one server is needed.
                dbServers = RepositoryFactory.CreateTenantConfigurationRepository().GetTenantDatabaseServers();
                scope.Complete();
            }

            return dbServers;
        }

        /// <summary>
        /// Gets the tenant db server.
        /// </summary>
        /// <param name="tenantServerIdentity">The tenant server identity.</param>
        /// <returns></returns>
        public TenantDBServer GetDBServer(TenantDBServerIdentity tenantServerIdentity)
        {
            TenantDBServer dbServer = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One server is looked up by an identity of the kind GetTenantDBServers returns,
                // and the identity is not checked for null here.
                dbServer = RepositoryFactory.CreateTenantConfigurationRepository().GetDBServer(tenantServerIdentity);
                scope.Complete();
            }

            return dbServer;
        }

        /// <summary>
        /// Gets the no of tenants for DB server.
        /// </summary>
        /// <param name="tenantServerIdentity">The tenant server identity.</param>
        /// <returns></returns>
        public int GetNoOfTenantsForDBServer(TenantDBServerIdentity tenantServerIdentity)
        {
            int result = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository's count is returned directly. Each call creates a new repository
                // and asks again, and nothing is cached in this class.
                result = RepositoryFactory.CreateTenantConfigurationRepository().GetNoOfTenantsForDBServer(tenantServerIdentity);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get the resources for the tenant
        /// </summary>
        /// <returns>List of TenantResource</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK.")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needs to be a method")]
        public TenantResourceCollection GetResources(bool getPassword = false)
        {
            TenantResourceCollection resources = new TenantResourceCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The getPassword flag is forwarded unchanged, so it alone decides what the
                // repository is told. A call without arguments sends false.
                resources = RepositoryFactory.CreateTenantConfigurationRepository().GetResources(getPassword);
                scope.Complete();
            }

            return resources;
        }

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        public string GetResourceName(ResourceIdentity resourceIdentity)
        {
            // The check runs before any scope or repository is created. This method and
            // GetStorageAccount are the only two in the class that validate an argument.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            string result = string.Empty;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This yields the name alone for a ResourceIdentity. GetTenantResource below takes
                // a TenantResourceIdentity instead and returns the whole record.
                result = RepositoryFactory.CreateTenantConfigurationRepository().GetResourceName(resourceIdentity);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the tenant resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        public TenantResource GetTenantResource(TenantResourceIdentity resourceIdentity)
        {
            TenantResource tenantResource = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The reader method is GetTenantResource, but the repository method it calls is
                // GetResource. The identity goes in without an ArgumentValidator check.
                tenantResource = RepositoryFactory.CreateTenantConfigurationRepository().GetResource(resourceIdentity);
                scope.Complete();
            }

            return tenantResource;
        }

        /// <summary>
        /// Gets the data center.
        /// </summary>
        /// <param name="datacenterIdentity">The datacenter identity.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        public DataCenter GetDataCenter(DataCenterIdentity datacenterIdentity)
        {
            DataCenter dataCenter = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One data center is fetched by identity with no null check. GetDataCenters below
                // reads them all.
                dataCenter = RepositoryFactory.CreateTenantConfigurationRepository().GetDataCenter(datacenterIdentity);
                scope.Complete();
            }

            return dataCenter;
        }

        /// <summary>
        /// Gets the data centers.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenters", Justification = "Not required")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this needs to be a method")]
        public DataCenterCollection GetDataCenters()
        {
            DataCenterCollection dataCenters = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The full list is read in one call, and the collection is returned as the
                // repository built it.
                dataCenters = RepositoryFactory.CreateTenantConfigurationRepository().GetDataCenters();
                scope.Complete();
            }

            return dataCenters;
        }

        /// <summary>
        /// Gets the blacklisted email domains.
        /// </summary>
        /// <returns></returns>
        public EmailDomainCollection GetBlacklistedEmailDomains()
        {
            EmailDomainCollection emailDomains = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This returns the domain list itself, whereas DoesEmailExistsInBlackList asks the
                // repository for a single yes or no about one address.
                emailDomains = RepositoryFactory.CreateTenantConfigurationRepository().GetBlacklistedEmailDomains();
                scope.Complete();
            }

            return emailDomains;
        }

        /// <summary>
        /// Gets the storage account.
        /// </summary>
        /// <param name="storageAccountIdentity">The storage account identity.</param>
        /// <returns></returns>
        public StorageAccount GetStorageAccount(StorageAccountIdentity storageAccountIdentity)
        {
            // This check guards the single-account lookup, but not the list read in
            // GetStorageAccounts below.
            ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);

            StorageAccount storageAccount = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                storageAccount = RepositoryFactory.CreateTenantConfigurationRepository().GetStorageAccount(storageAccountIdentity);
                scope.Complete();
            }

            return storageAccount;
        }

        /// <summary>
        /// Gets the storage accounts.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method not property")]
        public StorageAccountIdentityCollection GetStorageAccounts()
        {
            StorageAccountIdentityCollection storageAccounts = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only identities are returned here. Pass one of them to GetStorageAccount to
                // obtain the full account.
                storageAccounts = RepositoryFactory.CreateTenantConfigurationRepository().GetStorageAccounts();
                scope.Complete();
            }

            return storageAccounts;
        }

        /// <summary>
        /// Get all the tenants with resource summaries.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not required")]
        public TenantSummaryCollection GetTenantSummaries()
        {
            TenantSummaryCollection tenants = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Every tenant is returned with its resource summaries in one call. There is no
                // filter argument here, unlike GetTenantsAssociatedWithEnvironments below.
                tenants = RepositoryFactory.CreateTenantConfigurationRepository().GetTenantSummaries();
                scope.Complete();
            }

            return tenants;
        }

        /// <summary>
        /// Return system settings stored in database
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public MultiTenancySystemSettings GetSystemSettings()
        {
            MultiTenancySystemSettings systemSettings = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The settings are read from the repository on each call, and this class keeps no
                // copy of them between calls.
                systemSettings = RepositoryFactory.CreateTenantConfigurationRepository().GetSystemSettings();
                scope.Complete();
            }

            return systemSettings;
        }

        /// <summary>
        /// Gets the tenants associated with environments.
        /// </summary>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="environmentIdentities">The environment identities.</param>
        /// <returns></returns>
        public TenantSummaryCollection GetTenantsAssociatedWithEnvironments(DataCenterIdentity dataCenterIdentity,
            EnvironmentIdentityCollection environmentIdentities)
        {
            TenantSummaryCollection result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both the data center and the environment collection are forwarded as given. An
                // empty or null collection gets no special handling here, so its meaning is up to
                // the repository.
                result = RepositoryFactory.CreateTenantConfigurationRepository()
                    .GetTenantsAssociatedWithEnvironments(dataCenterIdentity, environmentIdentities);
                scope.Complete();
            }

            return result;

        }

        /// <summary>
        /// Get all the expired tenants
        /// </summary>
        /// <param name="retentionPeriodInSeconds"></param>
        /// <returns></returns>
        public TenantCollection GetExpiredTenants(long retentionPeriodInSeconds)
        {
            TenantCollection expiredTenants = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The retentionPeriodInSeconds value goes through unchanged, with no range check,
                // so zero or a negative value reaches the repository as is.
                expiredTenants = RepositoryFactory.CreateTenantConfigurationRepository().GetExpiredTenants(retentionPeriodInSeconds);
                scope.Complete();
            }

            return expiredTenants;
        }

        /// <summary>
        /// Gets the self service licenses
        /// </summary>
        /// <returns></returns>
        public SelfServiceLicenseCollection GetSelfServiceLicenses()
        {
            SelfServiceLicenseCollection selfServiceLicenses = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This lists all self-service licenses, while GetAvailableSelfServiceLicense below
                // asks for a single one instead.
                selfServiceLicenses = RepositoryFactory.CreateTenantConfigurationRepository().GetSelfServiceLicenses();
                scope.Complete();
            }

            return selfServiceLicenses;
        }

        /// <summary>
        /// Gets an available self service license
        /// </summary>
        /// <returns></returns>
        public SelfServiceLicense GetAvailableSelfServiceLicense()
        {
            SelfServiceLicense selfServiceLicense = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One license is picked through the repository. This method itself writes nothing,
                // so it does not mark the license as taken.
                selfServiceLicense = RepositoryFactory.CreateTenantConfigurationRepository().GetAvailableSelfServiceLicense();
                scope.Complete();
            }

            return selfServiceLicense;
        }

        /// <summary>
        /// This reads the trace logging output setting through the same suppressed-scope pattern as
        /// the other reader methods, and the result is returned as the repository gives it.
        /// </summary>
        public TraceLoggingOutput GetTraceLoggingOutput()
        {
            TraceLoggingOutput traceLoggingOutput = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                traceLoggingOutput = RepositoryFactory.CreateTenantConfigurationRepository().GetTraceLoggingOutput();
                scope.Complete();
            }

            return traceLoggingOutput;
        }

        #endregion Public Methods
    }
}
