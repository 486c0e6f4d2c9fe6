using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using ErrorCodeFactory = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Tenants
{
    /// <summary>
    /// Provides logic to persist a <see cref="Tenant"/> object and a 
    /// <see cref="TenantEnvironment"/> object within a TenantWriter 
    /// module.
    /// </summary>
    public class TenantConfigurationWriter
    {
        /// <summary>
        /// Logs on the given user with the given resource. 
        /// </summary>
        /// <param name="userIdentity">The user identity to log on.</param>
        /// <param name="resourceIdentity">The resource to log on.</param>
        /// <returns>A session for the user which resource exists at this moment.</returns>
        public TenantSession LogOn(UserIdentity userIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("UserIdentity", userIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

            // This stays null unless the repository call succeeds.
            TenantSession tenantSession = null;

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();

                try
                {
                    // tenantSession is only assigned if the repository call returns. If it throws,
                    // tenantSession keeps its initial null.
                    tenantSession = tenantConfigurationRepository.LogOn(userIdentity, resourceIdentity);
                }
                catch (Common.ErrorHandling.UserException userEx)
                {
                    // Only the account-expired code is turned into a try-again error. Any other
                    // UserException is rethrown unchanged.
                    if ((int)ErrorCodeFactory.LogOnFailedUserAccountExpired == (int)userEx.ErrorCode)
                    {
                        if (!(tenantSession != null && tenantSession.IsValid))
                        {
                            // Session expired. Try again
                            throw ExceptionHandler.CreateUserException(ErrorCodeFactory.LogOnFailedTryAgain);
                        }
                    }
                    else
                    {
                        // A plain rethrow keeps the original stack trace. The scope is then
                        // disposed without Complete, so the transaction rolls back.
                        throw;
                    }
                }

                // This is reached either after a successful log-on, or after an account-expired
                // error that was not converted. In the second case the method returns null.
                transactionScope.Complete();
            }

            return tenantSession;
        }


        /// <summary>
        /// Logs off the given user with the given identity id.
        /// </summary>
        /// <param name="sessionId">The identity of the session to log off.</param>
        public void LogOff(string sessionId)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();

                tenantConfigurationRepository.LogOff(sessionId);

                transactionScope.Complete();
            }
        }


        /// <summary>
        /// Adds the given tenant and its environments with the resource making the changes.
        /// </summary>
        /// <param name="tenant">The tenant to add.</param>
        /// <param name="lastModifiedResource">The resource making the changes.</param>
        public TenantIdentity AddTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            TenantIdentity tenantIdentity = null;

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();

                // Validation runs inside the scope. On failure the scope is disposed without
                // Complete, and nothing has been written yet.
                ArgumentValidator.ValidateForNotNull("Tenant", tenant);
                tenantIdentity = tenantConfigurationRepository.AddTenant(tenant, lastModifiedResource);
                transactionScope.Complete();
            }

            return tenantIdentity;
        }

        /// <summary>
        /// Deletes the tenant.
        /// </summary>
        /// <param name="tenant">To be deleted tenant.</param>
        public void DeleteTenant(Tenant tenant)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();
                // The tenant is deleted before the null check below. The repository therefore
                // receives the argument as given.
                tenantConfigurationRepository.DeleteTenant(tenant);

                // The self-service license is only removed in self-service mode. It shares this
                // transaction, so a failure here also undoes the tenant delete.
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsTMSSelfServiceMode)
                {
                    ArgumentValidator.ValidateForNotNull("Tenant", tenant);
                    tenantConfigurationRepository.DeleteTenantSelfServiceLicense(tenant.Identity);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the tenant.
        /// </summary>
        /// <param name="tenant">Tenant information.</param>
        /// <param name="lastModifiedResource">Last modified resource.</param>
        public void UpdateTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();

                // This follows the same pattern as AddTenant: validate inside the scope, then
                // update.
                ArgumentValidator.ValidateForNotNull("Tenant", tenant);
                tenantConfigurationRepository.UpdateTenant(tenant, lastModifiedResource);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Stores the statuses of each of the tenant's environments: live, then the additional
        /// environments.
        /// </summary>
        public void UpdateTenantStatuses(Tenant tenant, TenantStatuses tenantStatuses, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            ArgumentValidator.ValidateForNotNull("tenantStatuses", tenantStatuses);

            this.UpdateTenantEnvironmentStatus(tenant.Identity, (short)tenantStatuses.LiveStatus, "live", lastModifiedResource);
            if (tenantStatuses.AdditionalEnvironmentStatuses != null)
            {
                foreach (AdditionalEnvironmentStatus environmentStatus in tenantStatuses.AdditionalEnvironmentStatuses)
                {
                    this.UpdateTenantEnvironmentStatus(tenant.Identity, (short)environmentStatus.Status, environmentStatus.EnvironmentIdentity.Name, lastModifiedResource);
                }
            }
        }

        /// <summary>
        /// Updates status of a tenant environment (part of a tenant)
        /// </summary>
        /// <param name="tenantIdentity">Tenant's identity: contains Id</param>
        /// <param name="tenantStatus">New status for the environment/tenant</param>
        /// <param name="environmentName">Tenant's environment Name (Work, Smoke1, UAT1,...) that its status will be updated</param>
        /// <param name="lastModifiedResource">Last modified resource.</param>
        public void UpdateTenantEnvironmentStatus(TenantIdentity tenantIdentity,
            short tenantStatus, string environmentName, ResourceIdentity lastModifiedResource)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                // A new repository is created for each call, so no repository state is shared
                // between writer methods.
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateTenantEnvironmentStatus(tenantIdentity, tenantStatus,
                    environmentName, lastModifiedResource);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update TenantEnvironmentSeparateDB, currently the DatabaseName is updated
        /// Note: This could be default or a valid DatabaseName 
        /// </summary>
        /// <param name="tenantIdentity">Tenant's identity which environment is going to be updated</param>
        /// <param name="tenantEnvironment">Tenant environment which its SeparateDB is to be updated</param>
        public void UpdateTenantEnvironmentSeparateDB(TenantIdentity tenantIdentity, EnvironmentIdentity tenantEnvironment)
        {
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository()
                    .UpdateTenantEnvironmentSeparateDB(tenantIdentity, tenantEnvironment);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes a worker task linked with the given tenant from database
        /// </summary>
        /// <param name="tenantIdentity">Tenant to be deleted</param>
        public void DeleteTenantWorker(TenantIdentity tenantIdentity)
        {
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().DeleteWorkerTask(tenantIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the Database Server
        /// </summary>
        /// <param name="tenantServerIdentity">Identity of server to be deleted</param>
        public void DeleteDBServer(TenantDBServerIdentity tenantServerIdentity)
        {
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().DeleteDBServer(tenantServerIdentity);
                transactionScope.Complete();
            }

        }

        /// <summary>
        /// Adds a Database Server
        /// </summary>
        /// <param name="tenantDBServer">Tenant Server Summary</param>
        public void AddDBServer(TenantDBServer tenantDBServer)
        {
            // The argument name reported on failure is tenantServerSummary, not the parameter
            // name.
            ArgumentValidator.ValidateForNotNull("tenantServerSummary", tenantDBServer);
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().AddDBServer(tenantDBServer);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates a Database Server
        /// </summary>
        /// <param name="tenantDBServer">Updated Tenant Server properties</param>
        public void UpdateDBServer(TenantDBServer tenantDBServer)
        {
            // The argument name reported on failure is tenantServerSummary, not the parameter
            // name.
            ArgumentValidator.ValidateForNotNull("tenantServerSummary", tenantDBServer);
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateDBServer(tenantDBServer);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds the given tenant resource and its environments with the resource making the changes.
        /// </summary>
        /// <param name="resource">The tenant resource to add.</param>
        /// <param name="addingResource">The resource making the changes.</param>
        public TenantResourceIdentity AddTenantResource(TenantResource resource, TenantResourceIdentity addingResource)
        {
            TenantResourceIdentity resourceIdentity = null;

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();
                // The resource and its user row are added together. If AddUser fails, the added
                // resource rolls back with it.
                resourceIdentity = tenantConfigurationRepository.AddResource(resource, addingResource);
                tenantConfigurationRepository.AddUser(resource);
                transactionScope.Complete();
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Updates the tenant resource.
        /// </summary>
        /// <param name="resource">The tenant resource to update</param>
        /// <param name="updatingResource">Updating tenant resource.</param>
        /// <param name="updatePassword">Should the password also be updated</param>
        /// <param name="sessionId">The current session id</param>
        public void UpdateTenantResource(TenantResource resource, TenantResourceIdentity updatingResource, bool updatePassword, string sessionId)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();
                // The resource and user rows are updated in the same transaction, so they never
                // diverge on failure.
                tenantConfigurationRepository.UpdateResource(resource, updatingResource, updatePassword);
                tenantConfigurationRepository.UpdateUser(resource);

                // After a password change, every session of this resource is logged off except
                // sessionId. The caller's own session therefore stays valid.
                if (updatePassword)
                {
                    TenantResourceIdentityCollection resourceIdentityCollection = new TenantResourceIdentityCollection();
                    // Only the Id is copied into a fresh identity, because that is all the log-off
                    // needs.
                    resourceIdentityCollection.Add(new TenantResourceIdentity { Id = resource.Identity.Id });
                    // LogOffTenantUsers joins this transaction through Required. The log-off only
                    // commits if the update does.
                    LogOffTenantUsers(resourceIdentityCollection, sessionId);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Locking users account, setting the LockoutTime property to the current time
        /// </summary>
        /// <param name="userSummary"> The user to lockout its account</param>
        /// <param name="failedLogOnAttempts">Value of failed login attempts</param>
        public void LockUser(UserSummary userSummary, short failedLogOnAttempts)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();
                tenantConfigurationRepository.LockUser(userSummary, failedLogOnAttempts);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Unlocking user account, setting the user LockoutTime property to the min date time
        /// </summary>
        /// <param name="userSummary">User to unlock its account</param>
        public void UnlockUser(UserSummary userSummary)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();
                tenantConfigurationRepository.UnlockUser(userSummary);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the failed logon attempts
        /// </summary>
        /// <param name="userSummary">User to update failed login attempts</param>
        /// <param name="failedLogOnAttempts">Value of failed login attempts</param>
        public void UpdateFailedLogOnAttempts(UserSummary userSummary, short failedLogOnAttempts)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();
                tenantConfigurationRepository.UpdateFailedLogOnAttempts(userSummary, failedLogOnAttempts);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Upgrades the password for all tenant users according to the latest hashing algorithm
        /// </summary>
        public void UpgradeTenantUserPasswords()
        {
            // Users with a null or empty password are filtered out here. They are neither rehashed
            // nor passed on to be logged off.
            IEnumerable<TenantResource> tenantUsersToUpgrade = new TenantConfigurationReader().GetResources(false).Where(x => !String.IsNullOrEmpty(x.Password));
            foreach (TenantResource tenantUser in tenantUsersToUpgrade)
            {
                // The resource id is passed along with the stored password, so each hash is tied
                // to the user it belongs to.
                tenantUser.Password = new Security.SecurityReader().HashPasswordUsingLatestHashingAlgorithmWithAesKey(tenantUser.Password, tenantUser.Identity.Id);
            }

            var tenantUsersToUpdate = new TenantResourceCollection();
            tenantUsersToUpgrade.ToList().ForEach(x => { tenantUsersToUpdate.Add(x); });
            // The new hashes are written and the affected users are logged off in one transaction.
            // See UpdateTenantUserPasswords.
            UpdateTenantUserPasswords(tenantUsersToUpdate);
        }

        /// <summary>
        /// Deletes the tenant resource.
        /// </summary>
        /// <param name="resource">To be deleted tenant resource.</param>
        public void DeleteTenantResource(TenantResourceIdentity resource)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                // A resource with a live session is never deleted. The check and the delete share
                // one transaction.
                if (!tenantConfigurationReader.IsUserLoggedOn(resource))
                {
                    // The resource and its user row are removed together, so they stay in step.
                    tenantConfigurationRepository.DeleteResource(resource);
                    tenantConfigurationRepository.DeleteUser(resource);
                }
                else
                {
                    // This throws before Complete, so nothing in this scope is committed.
                    throw ExceptionHandler.CreateUserException(ErrorCodeFactory.CannotDeleteResourceAlreadyLoggedOn);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds the given DataCenter.
        /// </summary>
        /// <param name="datacenter">The DataCenter to add.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        public DataCenterIdentity AddDataCenter(DataCenter datacenter)
        {
            DataCenterIdentity datacenterIdentity = null;

            // Suppress runs this insert outside any ambient transaction, so a caller's rollback
            // does not undo it. The same holds for the data center update and delete below.
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                datacenterIdentity = RepositoryFactory.CreateTenantConfigurationRepository().AddDataCenter(datacenter);
                transactionScope.Complete();
            }

            return datacenterIdentity;
        }

        /// <summary>
        /// Updates the DataCenter.
        /// </summary>
        /// <param name="datacenter">DataCenter information.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        public void UpdateDataCenter(DataCenter datacenter)
        {
            // Suppress is used here as in AddDataCenter, so this runs independently of any caller
            // transaction.
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateDataCenter(datacenter);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the DataCenter.
        /// </summary>
        /// <param name="datacenterIdentity">To be deleted DataCenter.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        public void DeleteDataCenter(DataCenterIdentity datacenterIdentity)
        {
            // Suppress is used here as in AddDataCenter, so this runs independently of any caller
            // transaction.
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().DeleteDataCenter(datacenterIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds the specified black listed email domain.
        /// </summary>
        /// <param name="emailDomain">The email domain.</param>
        public void AddBlacklistedEmailDomain(EmailDomain emailDomain)
        {
            ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
            // The domain name must be non-blank before any transaction is opened. Update applies
            // the same rule.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().AddBlacklistedEmailDomain(emailDomain);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the black listed email domain.
        /// </summary>
        /// <param name="emailDomain">The email domain.</param>
        public void UpdateBlacklistedEmailDomain(EmailDomain emailDomain)
        {
            ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateBlacklistedEmailDomain(emailDomain);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the black listed email domain.
        /// </summary>
        /// <param name="domainId">The domain id.</param>
        public void DeleteBlacklistedEmailDomain(string domainId)
        {
            // An empty id is rejected up front rather than sent to the repository.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("domainId", domainId);

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().DeleteBlacklistedEmailDomain(domainId);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds the storage account.
        /// </summary>
        /// <param name="storageAccount">The storage account.</param>
        public StorageAccountIdentity AddStorageAccount(StorageAccount storageAccount)
        {
            ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);
            StorageAccountIdentity identity;

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                identity = RepositoryFactory.CreateTenantConfigurationRepository().AddStorageAccount(storageAccount);
                transactionScope.Complete();
            }

            return identity;
        }

        /// <summary>
        /// Updates the storage account.
        /// </summary>
        /// <param name="storageAccount">The storage account.</param>
        public void UpdateStorageAccount(StorageAccount storageAccount)
        {
            ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateStorageAccount(storageAccount);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the storage account.
        /// </summary>
        /// <param name="storageAccountIdentity">The storage account identity.</param>
        public void DeleteStorageAccount(StorageAccountIdentity storageAccountIdentity)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().DeleteStorageAccount(storageAccountIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the tenant DB server.
        /// </summary>
        /// <param name="tenantIdentity">Identity of the tenant.</param>
        /// <param name="tenantDBServerIdentity">Identity of the tenant DB server.</param>
        /// <param name="lastModifiedResource">Identity of the last modified resource.</param>
        public void UpdateTenantDBServer(TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity, ResourceIdentity lastModifiedResource)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateTenantDBServer(tenantIdentity, tenantDBServerIdentity, lastModifiedResource);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the tenant data center.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="tenantDataCenterIdentity">The tenant data center identity.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        public void UpdateTenantDataCenter(TenantIdentity tenantIdentity, DataCenterIdentity tenantDataCenterIdentity, ResourceIdentity lastModifiedResource)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateTenantDataCenter(tenantIdentity, tenantDataCenterIdentity, lastModifiedResource);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the storage account for a specified tenant.
        /// </summary>
        /// <param name="tenantIdentity">Identifier of the tenant.</param>
        /// <param name="storageAccountIdentity">Identifier of the storage account.</param>
        /// <param name="lastModifiedResource">Identifier of the user.</param>
        public void UpdateTenantStorageAccount(TenantIdentity tenantIdentity, StorageAccountIdentity storageAccountIdentity, ResourceIdentity lastModifiedResource)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateTenantStorageAccount(tenantIdentity, storageAccountIdentity, lastModifiedResource);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the system settings.
        /// </summary>
        /// <param name="systemSettings">The system settings.</param>
        public void UpdateSystemSettings(MultiTenancySystemSettings systemSettings)
        {
            ArgumentValidator.ValidateForNotNull("systemSettings", systemSettings);

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required)) 
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateSystemSettings(systemSettings);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds worker task for a specific tenant/worker task type.
        /// NOTE: This function supports adding task only for Single TENANT workertask types
        /// </summary>
        /// <param name="tenant">Tenant to add</param>
        /// <param name="workerTaskType">Worker task type to trigger</param>
        public void AddWorkerTaskForTenant(Tenant tenant, WorkerTaskType workerTaskType)
        {
            ArgumentValidator.ValidateForNotNull("Tenant", tenant);

            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                ITenantConfigurationRepository tenantConfigurationRepository = RepositoryFactory.CreateTenantConfigurationRepository();

                //Manually adding workertask for the specified tenant
                WorkerTask workerTask = new WorkerTask(workerTaskType);
                // The task is bound to a single tenant. The summary note limits this to
                // single-tenant worker task types.
                workerTask.TenantIdentity = tenant.Identity;
                // The taken timeout comes from the tenant worker reset interval.
                // ResetTimedOutWorkerTasks relies on it to release tasks that were taken but never
                // finished.
                workerTask.TakenTimeoutPeriodInSeconds = ApplicationSettings.TenantWorkerResetTaskIntervalInSeconds;
                // New tasks start as EntryAdded, so TakeWorkerTasks can pick them up.
                workerTask.Status = WorkerTaskStatus.EntryAdded;

                tenantConfigurationRepository.AddWorkerTask(workerTask);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Takes worker task collection from database.
        /// </summary>
        public WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter)
        {
            WorkerTaskCollection workerTaskCollection = new WorkerTaskCollection();

            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Taking tasks and committing happen in one transaction, so a failure leaves the
                // tasks untaken.
                workerTaskCollection = RepositoryFactory.CreateTenantConfigurationRepository().TakeWorkerTasks(filter);
                transactionScope.Complete();
            }

            return workerTaskCollection;
        }

        /// <summary>
        /// Resets timed out worker tasks.
        /// </summary>
        public void ResetTimedOutWorkerTasks()
        {
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().ResetTimedOutWorkerTasks();
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Logs off all the logged on tenant users
        /// </summary>
        /// <param name="loggedOnUserCollection">The logged on tenant users to log off</param>
        public void LogOffInactiveUsers(LoggedOnUserCollection loggedOnUserCollection)
        {
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().LogOffInactiveUsers(loggedOnUserCollection);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Logs off the specified tenant users.
        /// </summary>
        /// <param name="tenantResources">The tenant resources to log off.</param>
        /// <param name="sessionIdToExclude">The session id that is not logged off.</param>
        public void LogOffTenantUsers(TenantResourceIdentityCollection tenantResources, String sessionIdToExclude)
        {
            ArgumentValidator.ValidateForNotNull("tenantResources", tenantResources);

            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The session given in sessionIdToExclude is passed through to the repository,
                // which leaves it logged on.
                RepositoryFactory.CreateTenantConfigurationRepository().LogOffTenantUsers(tenantResources, sessionIdToExclude);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds the request tokens.
        /// </summary>
        public StringCollection AddRequestTokens()
        {
            StringCollection newRequestTokensList = new StringCollection();

            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                newRequestTokensList = RepositoryFactory.CreateTenantConfigurationRepository().AddRequestTokens();
                transactionScope.Complete();
            }

            return newRequestTokensList;
        }

        /// <summary>
        /// Adds the request token.
        /// </summary>
        public string AddRequestToken()
        {
            string newRequestToken = string.Empty;

            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                newRequestToken = RepositoryFactory.CreateTenantConfigurationRepository().AddRequestToken();
                transactionScope.Complete();
            }

            return newRequestToken;
        }

        /// <summary>
        /// Deletes the request token.
        /// </summary>
        /// <param name="requestToken">The request token.</param>
        public bool DeleteRequestToken(string requestToken)
        {
            // An empty token is rejected before the transaction. The repository's result tells the
            // caller whether a token was actually deleted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("requestToken", requestToken);

            bool result = false;
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The bool from the repository is returned only after Complete. If an exception is
                // thrown, the caller gets no result.
                result = RepositoryFactory.CreateTenantConfigurationRepository().DeleteRequestToken(requestToken);
                transactionScope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Deletes the request tokens exceeded timeout.
        /// </summary>
        /// <param name="requestTokenTimeoutIntervalInMinutes">Request token timeout</param>
        public void DeleteRequestTokensExceededTimeout(int requestTokenTimeoutIntervalInMinutes)
        {
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().DeleteRequestTokensExceededTimeout(requestTokenTimeoutIntervalInMinutes);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update the TMS system task for TMS Retention Policy
        /// </summary>
        /// <param name="deleteTenantHistoryLogs">Derived from Retention Policy Config. The Tenant History Log types to be deleted</param>
        public void UpdateTMSRetentionPolicySystemTask(TenantHistoryLogType deleteTenantHistoryLogs)
        {
            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateTMSRetentionPolicySystemTask(deleteTenantHistoryLogs);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Complete TMS system wide task
        /// </summary>
        /// <param name="workerTaskId">Task Id</param>
        public void CompleteTMSRetentionPolicySystemTask(string workerTaskId)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().CompleteTMSRetentionPolicySystemTask(workerTaskId);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the tenant user passwords.
        /// </summary>
        /// <param name="tenantResources">The tenant resources.</param>
        private void UpdateTenantUserPasswords(TenantResourceCollection tenantResources)
        {
            ArgumentValidator.ValidateForNotNull("tenantResources", tenantResources);

            using (TransactionScope transactionScope =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // LogOffTenantUsers opens its scope with Required, so it joins this transaction.
                // If the log-off fails, the password updates roll back too.
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateTenantUserPasswords(tenantResources);
                TenantResourceIdentityCollection tenantResourceIdentitiesForLogOff = new TenantResourceIdentityCollection();
                // Every resource whose password was rewritten is logged off. An existing session
                // would otherwise outlive the credential change.
                tenantResourceIdentitiesForLogOff.AddRange(tenantResources.Select(x => x.Identity));
                LogOffTenantUsers(tenantResourceIdentitiesForLogOff, string.Empty);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Completes TMS system wide task
        /// </summary>
        /// <param name="workerTaskId">Task Id</param>
        public void CompleteTMSSystemTask(string workerTaskId)
        {
            using (TransactionScope transactionScope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().CompleteTMSSystemTask(workerTaskId);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds a self-service license 
        /// </summary>
        /// <param name="selfServiceLicense">Self-service License</param>
        public void AddSelfServiceLicense(SelfServiceLicense selfServiceLicense)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().AddSelfServiceLicense(selfServiceLicense);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updated a self-service license
        /// </summary>
        /// <param name="existingProductCode">Existing Product code</param>
        /// <param name="existingSerialNumber">Existing Serial Number</param>
        /// <param name="updatedSelfServiceLicense">Updated Self service license</param>
        public void UpdateSelfServiceLicense(String existingProductCode, String existingSerialNumber, SelfServiceLicense updatedSelfServiceLicense)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().UpdateSelfServiceLicense(existingProductCode, existingSerialNumber, updatedSelfServiceLicense);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes a self-service license
        /// </summary>
        /// <param name="productCode">The product code</param>
        /// <param name="serialNumber">The serial number</param>
        public void DeleteSelfServiceLicense(String productCode, String serialNumber)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantConfigurationRepository().DeleteSelfServiceLicense(productCode, serialNumber);
                transactionScope.Complete();
            }
        }

    }
}
