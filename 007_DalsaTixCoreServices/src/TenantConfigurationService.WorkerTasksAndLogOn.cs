/*
 * Runs tenant lifecycle work and user logon for a multi-tenant configuration service. The create,
 * update and delete paths record tenant actions per environment, write environment statuses to the
 * master database, and queue a worker task for the tenant. The completion path later sets the
 * tenant active again, removes each action against its host, and deletes the worker record. Logon
 * loads the user summary, checks the password hash, counts failed attempts and locks or unlocks
 * the account from system settings, then ends or rejects any existing session before opening a new
 * one tagged with deployment flags. The remaining helpers decrypt and test tenant database
 * credentials, build service URLs, read the installed version, and compose the registration email
 * with inline images.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Users;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Tenants;
using TenantCreatorModel = Agility.Sdk.Model.Tenants;
using UserIdentityWithPassword = DalsaTix.Core.Model.Users.UserIdentityWithPassword;
using UserIdentity = DalsaTix.Core.Model.Users.UserIdentity;
using TenantSession = DalsaTix.Core.Model.Users.TenantSession;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Defines the service operations for TenantConfigurationService.
    /// </summary>
    public partial class TenantConfigurationService : DefaultServiceBehavior, ITenantConfigurationService
    {
        /// <summary>
        /// Check to see if service profile  is in use for live or any of the additional deployments.
        /// </summary>
        /// <param name="dataCenter">Datacenter object.</param>
        /// <param name="profileId">Service profile id.</param>
        private void VerifyServiceProfileIsInUse(DataCenter dataCenter, string profileId)
        {
            // Builds a comma-separated list of every host that uses the profile, with "Production"
            // first when either live profile matches. For example, if the live core worker and a
            // deployment named Test both match, the list becomes "Production, Test".
            string hostsUsingProfile = string.Empty;
            if (dataCenter.ProdCoreWorkerServiceProfileId == profileId || dataCenter.ProdTransServerServiceProfileId == profileId)
            {
                hostsUsingProfile = "Production";
            }

            // A null or empty AdditionalDeployments collection skips this loop, so only the live
            // profiles are checked.
            if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
            {
                foreach (var deployment in dataCenter.AdditionalDeployments)
                {
                    if (deployment.CoreWorkerServiceProfileId == profileId || deployment.TransServerServiceProfileId == profileId)
                    {
                        // The separator is added only after something is already in the list, so
                        // the text never starts with a comma.
                        if (!string.IsNullOrWhiteSpace(hostsUsingProfile))
                        {
                            hostsUsingProfile += ", ";
                        }

                        hostsUsingProfile += deployment.Identity.Name;
                    }
                }
            }

            // When no host uses the profile, the method returns normally; callers treat a normal
            // return as permission to delete it.
            if (!string.IsNullOrWhiteSpace(hostsUsingProfile))
            {
                // The collected host list is passed as the message argument, so the user sees
                // which hosts still reference the profile.
                throw ExceptionHandler.CreateUserException(ErrorCode.ServiceProfileInUseUnableToDelete, null, hostsUsingProfile);
            }
        }

        /// <summary>
        /// Handles Tenant Action and Worker Task behavior for tenant creation.
        /// </summary>
        /// <param name="tenant">The tenant object.</param>
        /// <param name="lastModifiedResource">LastModifiedResource</param>
        private TenantIdentity AddActionAndWorkerTaskForCreateTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            // Live environment action
            this.AddTenantAction(tenant, TenantActionType.Create, tenant, TenantHelper.LiveEnvironment);

            // Additional environment actions
            foreach (TenantEnvironment additionalEnvironment in tenant.TenantData.AdditionalEnvironments)
            {
                // One Create action is recorded for each additional environment, after the live
                // one. Each call passes the tenant itself in the slot where the update path passes
                // the previous tenant. AdditionalEnvironments must be non-null here because this
                // loop has no null check.
                this.AddTenantAction(tenant, TenantActionType.Create, tenant, additionalEnvironment.EnvironmentIdentity.Name);
            }

            // Sets Creating on the live environment and on every additional environment. This runs
            // only after all actions are recorded.
            this.UpdateTenantEnvironmentStatusInMasterDatabase(tenant, TenantStatus.Creating, lastModifiedResource);

            // Send worker task to execute all TenantActions
            var tenantWriter = new TenantConfigurationWriter();
            // The worker task is queued last, so the actions and statuses it works from are
            // already written when it exists.
            tenantWriter.AddWorkerTaskForTenant(tenant, WorkerTaskType.CreateTenantTask);

            // Returns the identity of the tenant that was passed in; no new identity is produced
            // here.
            return tenant.Identity;
        }

        /// <summary>
        /// Handles Tenant Action and Worker Task behavior for tenant deletion.
        /// </summary>
        /// <param name="tenant">The tenant object.</param>
        /// <param name="lastModifiedResource">LastModifiedResource</param>
        private void AddActionAndWorkerTaskForDeleteTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            // Live environment action
            this.AddTenantAction(tenant, TenantActionType.Delete, tenant, TenantHelper.LiveEnvironment);

            // Delete the environments
            this.UpdateTenantEnvironmentStatusInMasterDatabase(tenant, TenantStatus.Deleting, lastModifiedResource);

            // Send worker task to execute all TenantActions
            var tenantWriter = new TenantConfigurationWriter();
            // Only one Delete action is recorded, for the live environment. The Deleting status is
            // still written for every environment by the call above, and the worker task is queued
            // after both steps.
            tenantWriter.AddWorkerTaskForTenant(tenant, WorkerTaskType.DeleteTenantTask);
        }

        /// <summary>
        /// Handles Tenant Actions and Worker Task behavior for tenant update.
        /// </summary>
        /// <param name="tenant">The tenant object.</param>
        /// <param name="previousTenant">Previous Tenant Data</param>
        /// <param name="lastModifiedResource">LastModifiedResource</param>
        /// <param name="newEnvironmentCollectionToAdd">environments that need to be add or update .</param>
        private void AddActionAndWorkerTaskForUpdateTenant(Tenant tenant, Tenant previousTenant, ResourceIdentity lastModifiedResource, TenantEnvironmentCollection newEnvironmentCollectionToAdd)
        {
            // Live environment action
            if (newEnvironmentCollectionToAdd != null && newEnvironmentCollectionToAdd.Count > 0)
            {
                // When new environments are supplied, one Update action is recorded per new
                // environment and none for live. For example, new environments Dev and Test give
                // two Update actions and no live action.
                foreach (TenantEnvironment tenantEnvironment in newEnvironmentCollectionToAdd)
                {
                    this.AddTenantAction(tenant, TenantActionType.Update, previousTenant, tenantEnvironment.EnvironmentIdentity.Name);
                }
            }
            else
            {
                // With a null or empty collection, a single live Update action is recorded against
                // the previous tenant data.
                this.AddTenantAction(tenant, TenantActionType.Update, previousTenant, TenantHelper.LiveEnvironment);
            }

            var tenantWriter = new TenantConfigurationWriter();
            // Only the newly added environments are moved to Creating; the live and existing
            // environments keep their status. An empty collection writes no status at all.
            if (newEnvironmentCollectionToAdd != null)
            {
                foreach (var environment in newEnvironmentCollectionToAdd)
                {
                    // The status is cast to Int16 because the writer stores it as a short.
                    tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (Int16)TenantStatus.Creating, environment.EnvironmentIdentity.Name, lastModifiedResource);
                }
            }

            //// Send worker task to execute all TenantActions
            tenantWriter.AddWorkerTaskForTenant(tenant, WorkerTaskType.UpdateTenantTask);
        }

        /// <summary>
        /// Handles updating the status of the tenant back to active and deleting the worker tasks associated
        /// with the tenant. Also, it completes the Worker Tasks for the tenant.
        /// </summary>
        /// <param name="tenantActions">Collection of TenantActions to be completed.</param>
        /// <param name="lastModifiedResource">The resource performing the operation.</param>
        /// <param name="updateStatus">Conditionally, update the Status of the Tenant again. Was added due to requirement decisions on Resume.</param>
        /// <param name="updateTenant">Conditionally, update the Tenant again who TenantStatus enum is "InTransition". Was added due to requirement decisions on Resume.</param>
        private void CompleteActionAndWorkerTaskForTenant(TenantActionCollection tenantActions, ResourceIdentity lastModifiedResource, bool updateStatus, bool updateTenant)
        {
            // Any failure inside, including the argument check, is converted by
            // SafeProcessExceptionAsFault and rethrown.
            try
            {
                // Validate Parameters
                ArgumentValidator.ValidateForNotNull(nameof(tenantActions), tenantActions);

                // The tenant data comes from the most recently created action. An empty collection
                // makes the [0] index throw, and that exception is then wrapped by the catch
                // block.
                var tenant = tenantActions.OrderByDescending(item => item.CreationDate).ToList()[0].NewTenantData;

                // When updateStatus is false, the statuses are left unchanged and only the actions
                // and worker record are removed.
                if (updateStatus)
                {
                    var versionTenant = new TenantCreatorModel.Tenant();
                    versionTenant.ConvertFromCoreModel(tenant);
                    // Sets Active in every environment of the tenant; updateTenant is passed
                    // through to control the second tenant update.
                    this.UpdateTenantStatusInAllEnvironments(tenant, (short)TenantStatus.Active, lastModifiedResource, true, updateTenant);
                }

                string hostName = string.Empty;
                // Delete the TenantActions associated with the current task and worker tasks for the tenant
                foreach (TenantAction tenantAction in tenantActions)
                {
                    // An action with no environment name is deleted against the data center's live
                    // host name. Any other action is deleted against the host resolved for its
                    // named environment. hostName is reassigned on each pass.
                    hostName = string.IsNullOrWhiteSpace(tenantAction.EnvironmentName)
                        ? tenantAction.NewTenantData.DataCenter.LiveHostName
                        : GetHostNameAssociatedToEnvironment(tenantAction.NewTenantData.DataCenter, tenantAction.EnvironmentName);
                    this.DeleteTenantAction(tenantAction, hostName);
                }

                var tenantWriter = new TenantConfigurationWriter();
                // The worker record is removed once for the whole tenant, only after every action
                // has been deleted.
                tenantWriter.DeleteTenantWorker(tenant.Identity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update a tenant environment status into the master database.
        /// </summary>
        /// <param name="tenant">The tenant identities.</param>
        /// <param name="tenantStatus">The tenant status.</param>
        /// <param name="lastModifiedResource">LastModifiedResource</param>
        private void UpdateTenantEnvironmentStatusInMasterDatabase(Tenant tenant, TenantStatus tenantStatus, ResourceIdentity lastModifiedResource)
        {
            // The writer is created once and reused for each environment write below.
            var tenantReader = new TenantConfigurationWriter();
            // The live environment is always written first, whatever additional environments
            // exist.
            tenantReader.UpdateTenantEnvironmentStatus(tenant.Identity, (short)tenantStatus, TenantHelper.LiveEnvironment, lastModifiedResource);

            // A null or empty additional environment collection leaves only the live status
            // written.
            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var environment in tenant.TenantData.AdditionalEnvironments)
                {
                    tenantReader.UpdateTenantEnvironmentStatus(tenant.Identity, (short)tenantStatus, environment.EnvironmentIdentity.Name, lastModifiedResource);
                }
            }
        }

        /// <summary>
        /// Update a tenant status into the master database.
        /// </summary>
        /// <param name="tenant">The tenant identities.</param>
        /// <param name="tenantStatus">The tenant status.</param>
        /// <param name="lastModifiedResource">LastModifiedResource</param>
        /// <param name="environment">Sets the status to the tenant in the specified environment of the tenant.</param>
        private void UpdateTenantSpecificEnvironmentStatusInMasterDatabase(Tenant tenant, TenantStatus tenantStatus, ResourceIdentity lastModifiedResource, string environment)
        {
            // Only the environment whose name equals the argument is written. A name that matches
            // neither live nor any additional environment writes nothing.
            var tenantReader = new TenantConfigurationWriter();

            // This is a case-sensitive ordinal string comparison, so a name that differs only in
            // casing will not match.
            if (environment == TenantHelper.LiveEnvironment)
            {
                tenantReader.UpdateTenantEnvironmentStatus(tenant.Identity, (short)tenantStatus, TenantHelper.LiveEnvironment, lastModifiedResource);
            }

            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var additionalEnvironment in tenant.TenantData.AdditionalEnvironments)
                {
                    // Every additional environment whose name equals the argument is written, so
                    // duplicate names would each get a write.
                    if (environment == additionalEnvironment.EnvironmentIdentity.Name)
                    {
                        tenantReader.UpdateTenantEnvironmentStatus(tenant.Identity, (short)tenantStatus, additionalEnvironment.EnvironmentIdentity.Name, lastModifiedResource);
                    }
                }
            }
        }

        /// <summary>
        /// Handles deleting the tenant worker along with the tenant action.
        /// </summary>
        /// <param name="tenantAction">The tenant action.</param>
        private void DeleteTenantActionAndWorkerTask(TenantAction tenantAction)
        {
            // Failures are wrapped by SafeProcessExceptionAsFault, the same way as in the
            // completion path.
            try
            {
                // Validate Parameters
                ArgumentValidator.ValidateForNotNull(nameof(tenantAction), tenantAction);

                // The action is always deleted against the live host name, whatever
                // EnvironmentName it carries. This differs from
                // CompleteActionAndWorkerTaskForTenant, which resolves the host per environment.
                this.DeleteTenantAction(tenantAction, tenantAction.NewTenantData.DataCenter.LiveHostName);
                var tenantWriter = new TenantConfigurationWriter();
                // The worker record is located by the identity in the action's new tenant data.
                tenantWriter.DeleteTenantWorker(tenantAction.NewTenantData.Identity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Logs on to Agility (and initiates a session) or returns a session if already logged in.
        /// </summary>
        /// <param name="userIdentity">User identity used to select existing session.</param>
        /// <param name="userIdentityWithPassword">User identity with password used to establish new session.</param>
        /// <returns>Remote identity of new Agility session.</returns>
        private TenantSession InternalLogOn(UserIdentity userIdentity, UserIdentityWithPassword userIdentityWithPassword)
        {
            // credentialsSet records whether a password was supplied, which decides whether the
            // hash check below runs.
            TenantSession tenantSession = null;
            UserIdentity resolvedUserIdentity = null;
            var credentialsSet = false;

            // Without a password object, the plain identity is used and no password is checked.
            // With one, the identity is derived from it and the password must match.
            if (userIdentityWithPassword == null)
            {
                resolvedUserIdentity = userIdentity;
            }
            else
            {
                resolvedUserIdentity = userIdentityWithPassword.ConvertToUserIdentity();
                credentialsSet = true;
            }

            TenantConfigurationReader tenantConfiguration = new TenantConfigurationReader();
            UserSummary userSummary = new UserSummary();
            // Looks the user up by the resolved identity. A missing user raises the same error
            // code as a wrong password, so the caller cannot tell the two cases apart.
            userSummary = tenantConfiguration.GetUserSummary(resolvedUserIdentity);
            if (userSummary == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNameAndPassword, null);
            }

            if (credentialsSet)
            {
                // Confirm userName/password
                var securityReader = new SecurityReader();
                // Compares the supplied password against the stored hash, with the user's resource
                // id as an extra input to the check.
                var passwordIsValid = securityReader.ValidateHashedPasswordUsingLatestHashingAlgorithmWithAesKey(
                    userIdentityWithPassword.Password,
                    userSummary.UserIdentityWithPassword.Password,
                    userSummary.ResourceIdentity.Id);

                if (!passwordIsValid)
                {
                    // Failed-attempt bookkeeping runs before the generic error is thrown. This
                    // call can itself throw a lockout or different error first, in which case that
                    // error reaches the caller instead.
                    this.IncrementFailedAttemptsAndConditionallyLockUser(userSummary);

                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNameAndPassword, null);
                }
            }

            // Runs on both paths. A lock that has not timed out throws; an expired lock is
            // cleared. Otherwise a positive failed-attempt count is reset to zero, so a successful
            // logon clears earlier failures.
            this.IsUserLockedOrInactive(userSummary);

            // The same writer is used both to log off an old session and to open the new one.
            TenantConfigurationWriter tenantConfigurationWriter = new TenantConfigurationWriter();

            // Check to see if session is already logged on to the same protocol
            DalsaTix.Core.Model.Users.Session existingSession = tenantConfiguration.IsLoggedOnSameOrCriticalProtocol(resolvedUserIdentity, userSummary.ResourceIdentity);

            // If session is valid then log it off automatically.
            if (existingSession.IsValid)
            {
                // A valid session already found for the user is rejected unless UnconditionalLogOn
                // is set. With that flag, the old session is ended and a new one is created.
                if (!resolvedUserIdentity.UnconditionalLogOn)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SessionAlreadyExists, null);
                }

                // The old session is ended by its id before LogOn runs, so the user ends with a
                // single session for that protocol.
                tenantConfigurationWriter.LogOff(existingSession.SessionId);
            }

            // Create Agility session
            tenantSession = tenantConfigurationWriter.LogOn(resolvedUserIdentity, userSummary.ResourceIdentity);

            // These deployment flags are copied from application settings onto the returned
            // session for the caller to read.
            tenantSession.IsAzure = ApplicationSettings.UsingAzureDeployment;
            tenantSession.IsDatabaseWindowsAuthentication = ApplicationSettings.IsDatabaseWindowsAuthentication;
            // Outside Azure, the session also carries the management console flag, and at least
            // one data center must be configured.
            if (!tenantSession.IsAzure)
            {
                tenantSession.IsManagementConsoleDisabled = ApplicationSettings.IsManagementConsoleDisabled;
                DataCenterCollection datacenters = new TenantConfigurationReader().GetDataCenters();
                if (datacenters == null || datacenters.Count == 0)
                {
                    // An empty or null data center list raises a system exception rather than a
                    // user exception.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.NoValuesForExistingTenant, null);
                }
            }

            // The self-service mode flag is set for every deployment type.
            tenantSession.IsSelfServiceMode = ApplicationSettings.IsTMSSelfServiceMode;
            return tenantSession;
        }

        /// <summary>
        /// Function to increment the Failed Attempts and the conditionally lock the user.
        /// This feature is introduced in the 9.8 SP2 version.
        /// </summary>
        /// <param name="userSummary">The user object.</param>
        private void IncrementFailedAttemptsAndConditionallyLockUser(UserSummary userSummary)
        {
            // 1. Read the user record and read the multi tenancy system settings
            var multiTenancySystemSettings = new TenantConfigurationReader().GetSystemSettings();
            // Both limits come from the account section of the system settings, read fresh on each
            // call.
            var maximumNumberOfLoginAttempts = multiTenancySystemSettings.AccountSettings.MaximumNumberOfLogOnAttempts;
            var lockOutTimeout = multiTenancySystemSettings.AccountSettings.LockTimeoutInMinutes;
            // The attempt count is the stored count plus one for the current failure, held as a
            // short for the writer calls.
            var attempts = (short)(userSummary.FailedLogonAttempts + 1);
            UserException userException = null;

            // A maximum of zero or less turns off counting entirely, so the method returns without
            // writing anything.
            if (maximumNumberOfLoginAttempts > 0)
            {
                // IsLockedOut must have a LockedOutDateTime value, because .Value is read below
                // without a check.
                if (userSummary.IsLockedOut)
                {
                    // The lock counts as expired only when the timeout is positive and the lock
                    // time plus the timeout is in the past. For example, a lock at 10:00 with a
                    // 30-minute timeout is expired at 10:31.
                    if (userSummary.LockedOutDateTime.Value.AddMinutes(lockOutTimeout) < DateTime.Now && lockOutTimeout > 0)
                    {
                        //// the lock timeout is expired, start it fresh with...
                        if (attempts > maximumNumberOfLoginAttempts)
                        {
                            // After an expired lock, the counter restarts at 1 if it would pass
                            // the maximum. For example, with a maximum of 5 and a stored count of
                            // 5, attempts becomes 6 and is reset to 1.
                            attempts = 1;
                        }

                        // The error is created now but thrown only after the new count has been
                        // written below.
                        userException = ExceptionHandler.CreateUserException(ErrorCode.InvalidUserNameOrPassword, null);
                    }
                    else
                    {
                        // A lock that has not timed out throws at once, and no count is written.
                        throw ExceptionHandler.CreateUserException(ErrorCode.UserExceededMaximumNumberOfLoginAttempts, null);
                    }
                }

                // Reaching the maximum locks the user. For example, with a maximum of 3, a stored
                // count of 2 gives 3 attempts and locks the account, while a stored count of 1
                // gives 2 attempts and only updates the count.
                if (attempts >= maximumNumberOfLoginAttempts)
                {
                    this.LockUser(userSummary, attempts);
                }
                else
                {
                    this.UpdateLogonFailedAttempts(userSummary, attempts);
                }

                // This error is set only on the expired-lock path, so a normal failure returns and
                // leaves the caller to raise its own error.
                if (userException != null)
                {
                    throw userException;
                }
            }
        }

        /// <summary>
        /// Calls LockUser method of TenantConfigurationWriter, with retry logic.
        /// </summary>
        /// <param name="userSummary">User summary object.</param>
        /// <param name="failedLogOnAttempts">Failed log on attempts.</param>
        private void LockUser(UserSummary userSummary, short failedLogOnAttempts)
        {
            // The write is retried up to DatabaseRetryCount times with the Upgrade retry type.
            // Each attempt creates its own writer.
            RetryHandler.ExecuteAction(
                () =>
                {
                    var configurationWriter = new TenantConfigurationWriter();
                    configurationWriter.LockUser(userSummary, failedLogOnAttempts);
                },
                RetryType.Upgrade,
                ApplicationSettings.DatabaseRetryCount);
        }

        /// <summary>
        /// Calls UpdateLogonFailedAttempts method of TenantConfigurationWriter, with retry logic.
        /// </summary>
        /// <param name="userSummary">User summary object.</param>
        /// <param name="failedLogonAttempts">Failed log on attempts.</param>
        private void UpdateLogonFailedAttempts(UserSummary userSummary, short failedLogonAttempts)
        {
            // Update the Failed Attempts and save the record.
            RetryHandler.ExecuteAction(
                () =>
                {
                    // Retried the same way as LockUser. Passing zero clears the counter after a
                    // successful logon.
                    var configurationWriter = new TenantConfigurationWriter();
                    configurationWriter.UpdateFailedLogOnAttempts(userSummary, failedLogonAttempts);
                },
                RetryType.Upgrade,
                ApplicationSettings.DatabaseRetryCount);
        }

        /// <summary>
        /// Gets the user's corresponding summary for the specified user identity and verifies that the user is not locked out or inactive.
        /// </summary>
        /// <param name="userSummary">User to validate for lock out or inactive checks.</param>
        private void IsUserLockedOrInactive(UserSummary userSummary)
        {
            // Verify that the user is not already locked out
            if (userSummary.IsLockedOut)
            {
                // The timeout is read from system settings only when the user is locked.
                var lockOutTimeout = new TenantConfigurationReader().GetSystemSettings().AccountSettings.LockTimeoutInMinutes;

                // if the lock timeout is expired, automatically unlock the user
                if (userSummary.LockedOutDateTime.Value.AddMinutes(lockOutTimeout) < DateTime.Now && lockOutTimeout > 0)
                {
                    // An expired lock is cleared with retries and the method returns at once, so
                    // the failed-attempt reset below does not run on this path.
                    RetryHandler.ExecuteAction(
                        () =>
                        {
                            var configurationWriter = new TenantConfigurationWriter();
                            configurationWriter.UnlockUser(userSummary);
                        },
                        RetryType.Upgrade,
                        ApplicationSettings.DatabaseRetryCount);
                    return;
                }
                else
                {
                    // A lock still in force ends the logon with the maximum-attempts error.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserExceededMaximumNumberOfLoginAttempts, null);
                }
            }

            // Only update the database if the failed attempts is currently > 0
            if (userSummary.FailedLogonAttempts > 0)
            {
                // user does not need to be locked out, just update the failed attempts
                this.UpdateLogonFailedAttempts(userSummary, 0);
            }
        }

        /// <summary>
        /// Gets the database server for the tenant accounting for upgrade operations.
        /// </summary>
        /// <param name="tenantDBServerIdentity">Unique identifier for the tenant database server.</param>
        /// <returns>Tenant database server with decrypted passwords.</returns>
        private TenantDBServer InternalGetTenantDBServerForUpgrade(TenantDBServerIdentity tenantDBServerIdentity)
        {
            // The returned object is the one from the reader, with both password fields
            // overwritten in place by their decrypted values.
            var tenantDBServer = new TenantDBServer();
            try
            {
                var configurationReader = new TenantConfigurationReader();
                tenantDBServer = configurationReader.GetDBServer(tenantDBServerIdentity);
                // Both creator passwords are decrypted with the server identity id as input.
                tenantDBServer.DBCreatorPassword =
                    PasswordEncryptionConverter.DecryptUsingPassword(
                    tenantDBServer.DBCreatorPassword,
                    tenantDBServer.TenantServerIdentity.Id,
                    string.Empty); // Used from DB level

                tenantDBServer.LoginCreatorPassword =
                    PasswordEncryptionConverter.DecryptUsingPassword(
                    tenantDBServer.LoginCreatorPassword,
                    tenantDBServer.TenantServerIdentity.Id,
                    string.Empty); // Used from DB level
            }
            catch (Exception ex)
            {
                // Read or decryption failures are wrapped by SafeProcessExceptionAsFault.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tenantDBServer;
        }

        /// <summary>
        /// Gets the installed product version.
        /// </summary>
        private ProductVersionInfo GetInstalledProductVersion()
        {
            // Reads the file version of the core assembly from the bin folder under the
            // application base directory. FileVersionInfo.GetVersionInfo throws if that file is
            // missing.
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "bin\\DalsaTix.Core.dll");

            // Revision is taken from FilePrivatePart, the fourth number of the file version.
            var productVersionInfo = new ProductVersionInfo
            {
                Build = myFileVersionInfo.FileBuildPart,
                Major = myFileVersionInfo.FileMajorPart,
                Minor = myFileVersionInfo.FileMinorPart,
                Revision = myFileVersionInfo.FilePrivatePart
            };

            return productVersionInfo;
        }

        /// <summary>
        /// Decrypt tenant DB passwords.
        /// </summary>
        /// <param name="tenantDBServer">DBServer tenant database server object.</param>
        private void DecryptTenantDBServer(TenantDBServer tenantDBServer)
        {
            // The salt is derived from the server identity id, and the same salt and the
            // configured AES key decrypt both passwords. The object is changed in place.
            var saltValue = PasswordEncryption.GetAesSaltValue(tenantDBServer.TenantServerIdentity.Id);
            tenantDBServer.DBCreatorPassword = PasswordEncryption.Decrypt(tenantDBServer.DBCreatorPassword, saltValue, ApplicationSettings.AesKey);
            tenantDBServer.LoginCreatorPassword = PasswordEncryption.Decrypt(tenantDBServer.LoginCreatorPassword, saltValue, ApplicationSettings.AesKey);
        }

        /// <summary>
        /// Gets the base http address of application from binding
        /// </summary>
        /// <param name="hostName">Host Name of the tenant.</param>
        private string GetTenantServiceurl(string hostName)
        {
            // The path is hostName followed by /Services/Sdk/TenantService.svc; only the scheme
            // prefix is chosen below.
            string tenantServicePath = hostName + "/" + "Services/Sdk/TenantService.svc";

            //// Get TenantService Address for basic binding.
            BasicHttpBinding basicHttpBinding = new BasicHttpBinding("BasicHttpBinding_Service");
            // The binding is loaded from the named configuration entry. Transport security selects
            // https; any other mode falls back to http.
            if (basicHttpBinding.Security.Mode == BasicHttpSecurityMode.Transport)
            {
                return System.Uri.UriSchemeHttps + "://" + tenantServicePath;
            }

            return System.Uri.UriSchemeHttp + "://" + tenantServicePath;
        }

        /// <summary>
        /// Gets a Bool value indicating whether the tenant database connection is valid or not.
        /// </summary>
        /// <param name="tenantDBServer">Tenant database server which contains value for server, userId, password</param>
        /// <returns>Valid or not</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Strring", Justification = "OK")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ex", Justification = "OK")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private bool IsValidTenantDBConnectionStrring(TenantDBServer tenantDBServer)
        {
            // The method either returns true or throws, because every failure in the block is
            // rethrown as a fault.
            bool result = false;
            try
            {
                // Opening and then closing the connection proves that the server is reachable and
                // accepts the built credentials.
                SqlConnection con = new SqlConnection(GetConnStringBuilder(tenantDBServer).ToString());
                con.Open();
                con.Close();
                result = true;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return result;
        }

        /// <summary>
        /// Gets the connection string for the tenant database.
        /// </summary>
        /// <param name="tenantDBServer">Tenant database server which contains value for server, userId, password.</param>
        /// <returns> Normal connection string </returns>
        private SqlConnectionStringBuilder GetConnStringBuilder(TenantDBServer tenantDBServer)
        {
            // A null server yields an empty builder with default settings.
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();
            if (tenantDBServer != null)
            {
                // AzureDBServer supplies the data source for every server type, local ones
                // included.
                connectionStringBuilder.DataSource = tenantDBServer.AzureDBServer;
                connectionStringBuilder.Encrypt = true;
                // Encryption is on for every server type except Local.
                if (tenantDBServer.DatabaseServerType == DatabaseServerType.Local)
                {
                    connectionStringBuilder.Encrypt = false;
                }

                connectionStringBuilder.TrustServerCertificate = false;
                // Integrated security is the default and stays on when DBCreator is empty.
                connectionStringBuilder.IntegratedSecurity = true;

                // A non-empty DBCreator switches to a SQL login. The password is used as given, so
                // it must already be decrypted, as DecryptTenantDBServer leaves it.
                if (!string.IsNullOrEmpty(tenantDBServer.DBCreator))
                {
                    connectionStringBuilder.IntegratedSecurity = false;
                    connectionStringBuilder.TrustServerCertificate = false;
                    connectionStringBuilder.UserID = tenantDBServer.DBCreator;
                    connectionStringBuilder.Password = tenantDBServer.DBCreatorPassword;
                }
            }

            return connectionStringBuilder;
        }

        /// <summary>
        /// Sends Azure registration email to the tenant user.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="dataCenter">The datacentre.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "needed")]
        private void SendTenantAddEmail(Tenant tenant, DataCenter dataCenter)
        {
            // The system settings supply both the email body template and the email subject.
            TenantConfigurationReader configurationReader = new TenantConfigurationReader();
            MultiTenancySystemSettings multiTenancySystemSettings = configurationReader.GetSystemSettings();

            // Build email content
            var url = tenant.Identity.Code + "." + GetHostNameAssociatedToEnvironment(dataCenter, TenantHelper.LiveEnvironment);

            // The scheme defaults to https and follows the current request's scheme when an HTTP
            // context exists. The live URL is the tenant code, a dot and the live host, so code
            // acme on host hostA gives acme.hostA.
            var httpScheme = System.Uri.UriSchemeHttps;
            if (HttpContext.Current != null)
            {
                httpScheme = HttpContext.Current.Request.Url.Scheme;
            }
            var rootUrl = httpScheme + "://" + url;

            // Every section starts empty, so a section whose condition fails puts nothing into the
            // email body.
            var liveDesignerDetailsLink = string.Empty;
            var liveAppDetailsLink = string.Empty;
            var liveFormDetailsLink = string.Empty;
            var liveRootDetailsLink = string.Empty;
            var additionalEnvironmentDetailsLink = string.Empty;
            var additionalFormDetailsLink = string.Empty;
            var additionalAppDetailsLink = string.Empty;
            var liveDesignerDetailsDocAILink = string.Empty;
            var additionalDesignerDetailsDocAILink = string.Empty;
            var liveFormDetailsDocAILink = string.Empty;
            var additionalFormDetailsDocAILink = string.Empty;

            // The live designer, apps and document links are built only on Azure configuration or
            // when designer access is allowed; otherwise they stay empty.
            if (ConfigSettings.IsAzure() || !tenant.TenantData.DisallowDesignerAccess)
            {
                // Each link fills the live template with the target URL and the display URL.
                // SetTenantUserNameAndPassword then fills in the administrator credentials.
                liveDesignerDetailsLink = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyLiveEnvironment), rootUrl + "/designer", url);
                liveDesignerDetailsLink = this.SetTenantUserNameAndPassword(liveDesignerDetailsLink, tenant.AdministratorUserID, tenant.AdministratorPassword);
                liveAppDetailsLink = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyLiveEnvironment), rootUrl + "/apps", url);
                liveAppDetailsLink = this.SetTenantUserNameAndPassword(liveAppDetailsLink, tenant.AdministratorUserID, tenant.AdministratorPassword);
                liveDesignerDetailsDocAILink = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyLiveEnvironment), rootUrl + "/designer/#/docai/home", url);
                liveDesignerDetailsDocAILink = this.SetTenantUserNameAndPassword(liveDesignerDetailsDocAILink, tenant.AdministratorUserID, tenant.AdministratorPassword);
                liveFormDetailsDocAILink = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyLiveEnvironment), rootUrl + "/forms/docai/custom/logon.html", url);
                liveFormDetailsDocAILink = this.SetTenantUserNameAndPassword(liveFormDetailsDocAILink, tenant.AdministratorUserID, tenant.AdministratorPassword);
            }

            // The live forms link is always built. The root link is built without credentials.
            liveFormDetailsLink = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyLiveEnvironment), rootUrl + "/forms/custom/logon.html", url);
            liveFormDetailsLink = this.SetTenantUserNameAndPassword(liveFormDetailsLink, tenant.AdministratorUserID, tenant.AdministratorPassword);
            liveRootDetailsLink = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyLiveEnvironment), rootUrl, url);

            //// Environment details
            foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
            {
                // An environment host is the code, a hyphen, the environment name, a dot and that
                // environment's host. For example, acme with environment Test on hostB gives
                // acme-Test.hostB.
                var environmentUrl = tenant.Identity.Code + "-" + environment.EnvironmentIdentity.Name + "." + GetHostNameAssociatedToEnvironment(dataCenter, environment.EnvironmentIdentity.Name);

                var rootEnvUrl = httpScheme + "://" + environmentUrl;

                // Environment credentials fall back to the tenant administrator's when they are
                // blank.
                string administratorUserId = string.IsNullOrWhiteSpace(environment.AdministratorUserId) ? tenant.AdministratorUserID : environment.AdministratorUserId;
                string administratorPassword = string.IsNullOrWhiteSpace(environment.AdministratorPassword) ? tenant.AdministratorPassword : environment.AdministratorPassword;

                // Designer and apps links are added for an environment under Azure deployment, or
                // outside Azure configuration when that environment allows designer access.
                if (ApplicationSettings.UsingAzureDeployment || (!ConfigSettings.IsAzure() && environment.DesignerAccess))
                {
                    additionalEnvironmentDetailsLink += string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyAdditionalEnvironment), environment.EnvironmentIdentity.Name, rootEnvUrl + "/designer", environmentUrl);
                    // Credential substitution runs over the whole accumulated string after each
                    // append, not only the newly added part.
                    additionalEnvironmentDetailsLink = this.SetTenantUserNameAndPassword(additionalEnvironmentDetailsLink, administratorUserId, administratorPassword);

                    additionalAppDetailsLink += string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyAdditionalEnvironment), environment.EnvironmentIdentity.Name, rootEnvUrl + "/apps", environmentUrl);
                    additionalAppDetailsLink = this.SetTenantUserNameAndPassword(additionalAppDetailsLink, administratorUserId, administratorPassword);
                }

                // Forms, root and both document links are added for every environment, whatever
                // its designer access.
                additionalFormDetailsLink += string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyAdditionalEnvironment), environment.EnvironmentIdentity.Name, rootEnvUrl + "/forms/custom/logon.html", environmentUrl);
                additionalFormDetailsLink = this.SetTenantUserNameAndPassword(additionalFormDetailsLink, administratorUserId, administratorPassword);

                liveRootDetailsLink += string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyAdditionalEnvironment), environment.EnvironmentIdentity.Name, rootEnvUrl, environmentUrl);

                additionalDesignerDetailsDocAILink += string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyAdditionalEnvironment), environment.EnvironmentIdentity.Name, rootEnvUrl + "/designer/#/docai/home", environmentUrl);
                additionalDesignerDetailsDocAILink = this.SetTenantUserNameAndPassword(additionalDesignerDetailsDocAILink, administratorUserId, administratorPassword);

                additionalFormDetailsDocAILink += string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TenantRegistrationEmailBodyAdditionalEnvironment), environment.EnvironmentIdentity.Name, rootEnvUrl + "/forms/docai/custom/logon.html", environmentUrl);
                additionalFormDetailsDocAILink = this.SetTenantUserNameAndPassword(additionalFormDetailsDocAILink, administratorUserId, administratorPassword);
            }

            // The per-environment designer, apps and both document sections are appended only when
            // at least one environment produced a designer link. Otherwise the document links
            // built above are not used.
            if (!string.IsNullOrWhiteSpace(additionalEnvironmentDetailsLink))
            {
                liveDesignerDetailsLink = liveDesignerDetailsLink + Strings.GetString(StringName.TenantRegistrationEmailLineBreak) + additionalEnvironmentDetailsLink;
                liveAppDetailsLink = liveAppDetailsLink + Strings.GetString(StringName.TenantRegistrationEmailLineBreak) + additionalAppDetailsLink;
                liveDesignerDetailsDocAILink = liveDesignerDetailsDocAILink + Strings.GetString(StringName.TenantRegistrationEmailLineBreak) + additionalDesignerDetailsDocAILink;
                liveFormDetailsDocAILink = liveFormDetailsDocAILink + Strings.GetString(StringName.TenantRegistrationEmailLineBreak) + additionalFormDetailsDocAILink;
            }

            // Environment forms links are appended whenever at least one additional environment
            // exists.
            if (!string.IsNullOrWhiteSpace(additionalFormDetailsLink))
            {
                liveFormDetailsLink = liveFormDetailsLink + Strings.GetString(StringName.TenantRegistrationEmailLineBreak) + additionalFormDetailsLink;
            }

            // Set the email body
            var emailBody = this.ReplaceEmailbodyWithUrls(multiTenancySystemSettings.EmailBody, liveDesignerDetailsLink, liveAppDetailsLink, liveFormDetailsLink, liveRootDetailsLink, liveDesignerDetailsDocAILink, liveFormDetailsDocAILink);

            // Images stay null unless their placeholder appears in the body, so only images the
            // template uses are attached.
            LinkedResource headerImage = null;
            LinkedResource bannerImage = null;
            LinkedResource footerImage = null;

            // Each placeholder becomes a cid reference, and a linked resource is created with the
            // same ContentId so the HTML shows the embedded image.
            if (emailBody.Contains("{HeaderImageURL}"))
            {
                emailBody = emailBody.Replace("{HeaderImageURL}", "cid:emailazure_header");
                headerImage = new LinkedResource(GetImagePath("TaldeRo_Welcome_EmailHeader_Registered.jpg"), "image/jpg");
                headerImage.ContentId = "emailazure_header";
            }

            if (emailBody.Contains("{BannerImageURL}"))
            {
                emailBody = emailBody.Replace("{BannerImageURL}", "cid:emailazure_KTATMCloud");
                bannerImage = new LinkedResource(GetImagePath("emailazure-KTATMCloud_Tungsten_Registered.png"), "image/png");
                bannerImage.ContentId = "emailazure_KTATMCloud";
            }

            if (emailBody.Contains("{FooterImageURL}"))
            {
                emailBody = emailBody.Replace("{FooterImageURL}", "cid:emailazure_footer");
                footerImage = new LinkedResource(GetImagePath("emailazure-footer.png"), "image/png");
                footerImage.ContentId = "emailazure_footer";
            }

            // The body is sent as an HTML alternate view, and each image created above is attached
            // to it.
            AlternateView avHtml = AlternateView.CreateAlternateViewFromString(emailBody, null, "text/html");
            if (headerImage != null)
            {
                avHtml.LinkedResources.Add(headerImage);
            }

            if (bannerImage != null)
            {
                avHtml.LinkedResources.Add(bannerImage);
            }

            if (footerImage != null)
            {
                avHtml.LinkedResources.Add(footerImage);
            }

            // The two-character sequence of a backslash followed by n in the stored subject is
            // replaced with an HTML line break.
            var subject = multiTenancySystemSettings.EmailSubject.Replace("\\" + "n", "<br/>");
            // The email goes to the tenant's own email address.
            TenantHelper.SendEmail(tenant.TenantData.EmailAddress, subject, avHtml);
        }
    }
}
