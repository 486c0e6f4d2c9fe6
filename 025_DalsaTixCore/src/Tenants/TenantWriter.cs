/*
 * Writes tenant, environment, worker-task, transformation-server, message-connector-pool, history
 * and trace-logging data by handing each request to a tenant repository inside a TransactionScope.
 * The class keeps no fields. Nearly every method creates a fresh repository from
 * RepositoryFactory, calls one repository method and then completes the scope, so an exception
 * before Complete leaves the scope to roll back when it is disposed. A few methods chain others:
 * the upgrade methods combine a TenantActionWriter with worker-task writes, environment cleanup
 * removes worker tasks and then trace-logging settings, and a password change logs off the
 * administrator's sessions. Batch deletes and reactivations loop with one transaction per batch
 * until the repository reports nothing left, and some paths pass request values through
 * HttpContext.Current.Items under the keys "Environment Name", "Tenant Code" and "Deployment
 * Name".
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Azure.Common;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Tenants
{
    /// <summary>
    /// Implements <see cref="TenantManager"/> write operations.
    /// </summary>
    public class TenantWriter
    {
        /// <summary>
        /// Adds a tenant and returns the identity the repository produces. The null check runs
        /// after the scope and repository are created, so a null tenant throws inside the scope,
        /// and the scope is disposed without being completed.
        /// </summary>
        public TenantIdentity AddTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            // Declared outside the using block so the value can be returned after the scope is
            // disposed, which is when a completed root scope commits.
            TenantIdentity tenantIdentity = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                ArgumentValidator.ValidateForNotNull("Tenant", tenant);

                tenantIdentity = tenantRepository.AddTenant(tenant, lastModifiedResource);

                transactionScope.Complete();
            }

            return tenantIdentity;
        }


        /// <summary>
        /// Saves an existing tenant. The validation order matches AddTenant, and
        /// lastModifiedResource is passed to the repository unchanged, without a check.
        /// </summary>
        public void UpdateTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                ArgumentValidator.ValidateForNotNull("Tenant", tenant);                

                tenantRepository.UpdateTenant(tenant, lastModifiedResource);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Sets the status code of the tenant environment named by environmentName. tenantStatus is
        /// a raw short rather than an enum; the upgrade method in this class passes 14.
        /// ignoreDeployment defaults to false and is forwarded as given. Only the identity is
        /// null-checked, so a null environment name reaches the repository.
        /// </summary>
        public void UpdateTenantEnvironmentStatus(TenantIdentity tenantIdentity, short tenantStatus, string environmentName, bool ignoreDeployment = false)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

                tenantRepository.UpdateTenantEnvironmentStatus(tenantIdentity, tenantStatus, environmentName, ignoreDeployment);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Set the flag which indicates whether Environment is using Separate DB.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantEnvironment"></param>
        public void UpdateTenantEnvironmentSeparateDB(TenantIdentity tenantIdentity, EnvironmentIdentity tenantEnvironment)
        {
            // Both arguments must be non-null. The repository receives the environment identity
            // object itself, not an environment name as in the status update above.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                ArgumentValidator.ValidateForNotNull("tenant", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("tenantEnvironment", tenantEnvironment);

                tenantRepository.UpdateTenantEnvironmentSeparateDB(tenantIdentity, tenantEnvironment);

                transactionScope.Complete();
            }
        }

        public void UpdateTenantConnectionString(TenantIdentity tenantIdentity, string connectionString)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

                // A tenant identity with a null or empty Id is skipped silently: no exception is
                // thrown, the scope still completes, and the call returns as if it had succeeded.
                // The connectionString itself is not checked, so null or empty values reach the
                // repository when the Id is set.
                if (!string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    tenantRepository.UpdateTenantConnectionString(tenantIdentity, connectionString);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update Tenant Administartor Password
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="environmentName"></param>
        /// <param name="deploymentName"></param>
        /// <param name="administratorPassword"></param>
        /// <returns></returns>
        public bool UpdateTenantAdministratorPassword(Tenant tenant, string environmentName, string deploymentName, string administratorPassword)
        {
            // The password change and the session log-off share one scope. If
            // LogOffTenantAdminResource throws, Complete is never reached and the password update
            // rolls back with the scope. The tenant is not null-checked in this method.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                // The boolean result is not inspected, so sessions are logged off whether the
                // repository reports true or false.
                bool result = tenantRepository.UpdateTenantAdministratorPassword(tenant, administratorPassword);

                LogOffTenantAdminResource(tenant, environmentName, deploymentName);

                transactionScope.Complete();

                // Returning from inside the using block still runs Dispose after Complete, so the
                // commit happens before control reaches the caller.
                return result;
            }                
        }

        /// <summary>
        /// Log off the admin user sessions after the password change
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="environmentName"></param>
        /// <param name="deploymentName"></param>
        private void LogOffTenantAdminResource(Tenant tenant, string environmentName, string deploymentName)
        {
            // Passes the environment, tenant code and deployment name to UserWriter through
            // HttpContext.Current.Items instead of as arguments, so these entries must be set
            // before LogOffSessionsAfterPasswordChange runs. Unlike the upgrade path, these writes
            // do not check HttpContext.Current, so this method needs a current HTTP request.
            try
            {
                HttpContext.Current.Items["Environment Name"] = environmentName;
                // tenant.Identity, and later tenant.Administrator, are read without checks. A
                // tenant missing either throws NullReferenceException, which in the caller
                // prevents Complete and so rolls back the password change.
                HttpContext.Current.Items["Tenant Code"] = tenant.Identity.Code;
                HttpContext.Current.Items["Deployment Name"] = deploymentName;

                UserWriter userWriter = new UserWriter();

                // Only the administrator's Id goes into the collection, so only that user's
                // sessions are targeted; the second argument is an empty string.
                userWriter.LogOffSessionsAfterPasswordChange(
                    new StringCollection(new string[] { tenant.Administrator.Id }), string.Empty);
            }
            finally
            {
                // The finally block clears all three keys even when log-off throws, so later code
                // in the same request does not read these values. Any values present before this
                // call are set to null, not restored.
                HttpContext.Current.Items["Environment Name"] = null;
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Deployment Name"] = null;
            }
        }

        /// <summary>
        /// Unlike most methods here, both arguments are validated before the scope is opened, so a
        /// null argument fails without creating a transaction or a repository. captureSettings is
        /// passed on as a raw string.
        /// </summary>
        public void UpdateCaptureSettings(Tenant tenant, string captureSettings)
        {
            ArgumentValidator.ValidateForNotNull("Tenant", tenant);
            ArgumentValidator.ValidateForNotNull("captureSettings", captureSettings);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateCaptureSettings(tenant, captureSettings);

                transactionScope.Complete();
            }
        }



        /// <summary>
        /// tenantIdentity is passed to the repository without any check in this method.
        /// </summary>
        public void DeleteTenant(TenantIdentity tenantIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteTenant(tenantIdentity);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the worker tasks tied to one additional environment of the tenant. Neither
        /// argument is checked here. DeleteTenantEnvironmentData calls this method as its first
        /// step.
        /// </summary>
        public void DeleteAdditionalEnvironmentSystemWorkerTasks(TenantIdentity tenantIdentity, string environmentName)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteAdditionalEnvironmentSystemWorkerTasks(tenantIdentity, environmentName);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Delete tenant environment related data
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="environmentName"></param>
        public void DeleteTenantEnvironmentData(TenantIdentity tenantIdentity, string environmentName)
        {
            // Both cleanup steps run while this scope is open, and each step goes through a public
            // method below that opens its own scope. This scope is completed only after both
            // return; an exception from either skips Complete.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Delete tenant environment related system worker tasks.
                DeleteAdditionalEnvironmentSystemWorkerTasks(tenantIdentity, environmentName);

                // Remove logging settings
                var tenantEnvironmentIdentityCollection = new TenantEnvironmentIdentityCollection();
                // The logging-settings delete takes a collection, so a one-entry collection is
                // built from the tenant identity and the environment name.
                var tenantEnvironmentIdentity = new TenantEnvironmentIdentity();
                tenantEnvironmentIdentity.TenantIdentity = tenantIdentity;
                tenantEnvironmentIdentity.EnvironmentIdentity.Name = environmentName;
                tenantEnvironmentIdentityCollection.Add(tenantEnvironmentIdentity);
                
                // Runs after the worker-task delete. If that first step throws, this line is never
                // reached and the logging settings are left untouched.
                DeleteTenantTraceLoggingSettings(tenantEnvironmentIdentityCollection);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the tenant's worker tasks of the given type, with the arguments forwarded
        /// without checks. DeleteTenantWorkerTask below calls a different repository method,
        /// DeleteTenantWorkerTaskForType, with the same kind of arguments.
        /// </summary>
        public void DeleteWorkerTaskForDeploymentType(
            TenantIdentity tenantIdentity, WorkerTaskType workerTaskType)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteWorkerTaskForDeploymentType(
                    tenantIdentity, workerTaskType);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Hands the filter to the repository and returns the collection it produces. The empty
        /// collection created first is replaced as soon as the repository returns. If the
        /// repository throws, the exception propagates and nothing is returned. Completing the
        /// scope commits whatever changes the repository made while taking the tasks.
        /// </summary>
        public WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter)
        {
            WorkerTaskCollection workerTasks = new WorkerTaskCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                workerTasks = tenantRepository.TakeWorkerTasks(filter);

                transactionScope.Complete();
            }

            return workerTasks;
        }

        /// <summary>
        /// Only workerTaskToComplete is required, and it is checked before the scope opens.
        /// newWorkerTask is not checked and reaches the repository as given, including null.
        /// </summary>
        public void CompleteWorkerTask(WorkerTask workerTaskToComplete, WorkerTask newWorkerTask)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskToComplete", workerTaskToComplete);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.CompleteWorkerTask(workerTaskToComplete, newWorkerTask);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Delete worker task
        /// </summary>
        /// <param name="workerTaskToDelete"></param>
        public void DeleteWorkerTask(WorkerTaskIdentity workerTaskToDelete)
        {
            // Takes only an identity rather than a full task. The identity is validated before the
            // scope opens, so a null fails without a transaction.
            ArgumentValidator.ValidateForNotNull("workerTaskToDelete", workerTaskToDelete);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteWorkerTask(workerTaskToDelete);

                transactionScope.Complete();
            }
        }


        /// <summary>
        /// Persists a single worker task. AddActionAndWorkerTaskForUpgradeTenant does not call this
        /// method; it calls the repository's AddWorkerTask directly inside its own scope.
        /// </summary>
        public void AddWorkerTask(WorkerTask workerTask)
        {
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddWorkerTask(workerTask);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Delete tenant worker task based on the worker task type
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="workerTaskType"></param>
        public void DeleteTenantWorkerTask(TenantIdentity tenantIdentity, WorkerTaskType workerTaskType)
        {
            // CompleteActionAndWorkerTaskForUpgradeTenant calls this with
            // WorkerTaskType.UpgradeTenantTask after it has deleted the tenant action. The
            // identity is validated before the scope opens.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteTenantWorkerTaskForType(tenantIdentity, workerTaskType);

                transactionScope.Complete();
            }

        }

        /// <summary>
        /// Delete tenant worker task based on the deployment
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="workerTaskName"></param>
        /// <param name="environmentName"></param>
        public void DeleteTenantWorkerTaskBasedOnDeployment(TenantIdentity tenantIdentity, string workerTaskName, string environmentName)
        {
            // Removes a tenant worker task selected by task name and environment. Only
            // tenantIdentity is checked, so a null name or environment is passed to the
            // repository.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteTenantWorkerTaskBasedOnDeployment(tenantIdentity, workerTaskName, environmentName);

                transactionScope.Complete();
            }

        }

        /// <summary>
        /// Resets timed out working tasks.
        /// </summary>
        public void ResetTimedOutWorkerTasks()
        {
            // Takes no arguments, so the repository alone decides which tasks count as timed out
            // and how they are reset.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.ResetTimedOutWorkerTasks();

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Register transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">The service URL of the transformation server instance.</param>
        /// <param name="pushActivityProvider"></param>
        /// <param name="captureDesignProvider"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", 
            Justification = "Need url as string")]
        public void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider)
        {
            // serviceUrl stays a string, as the suppressed CA1054 warning states. It is
            // null-checked before the scope opens, and the two provider flags are forwarded as
            // given.
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.RegisterTransformationServerInstance(serviceUrl, pushActivityProvider, captureDesignProvider);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Unregister transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">The service URL of the transformation server instance.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", 
            Justification = "Need url as string")]
        public void UnregisterTransformationServerInstance(string serviceUrl)
        {
            // Removal here is keyed by service URL. RemoveTransformationServerInstance below
            // removes a server by id instead.
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UnregisterTransformationServerInstance(serviceUrl);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Get transformation server instance for a tenant without attempting
        /// to load balance.
        /// </summary>
        /// <param name="transServerNodeSyncType"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "this cannot be a property")]
        public Model.Server.TransformationServer GetTransformationServerInstanceToPollCaptureActivity(TransServerNodeSyncType transServerNodeSyncType)
        {
            // Starts null and is replaced by the repository's result. The result is returned only
            // after the scope has been completed and disposed, so even this read runs inside a
            // committed transaction.
            Model.Server.TransformationServer transformationServer = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                transformationServer =
                    tenantRepository.GetTransformationServerInstanceToPollCaptureActivity(transServerNodeSyncType);

                transactionScope.Complete();
            }

            return transformationServer;
        }

        /// <summary>
        /// Get transformation server instance for a tenant 
        /// </summary>
        /// <param name="listToExclude">List of transformation server's to exclude</param>
        /// <param name="transServerNodeSyncType"></param>
        public Model.Server.TransformationServer GetTransformationServerInstanceToPollCaptureActivityWithListToExclude(ICollection<Model.Server.TransformationServer> listToExclude, TransServerNodeSyncType transServerNodeSyncType)
        {
            // listToExclude and the sync type are passed through without checks. The returned
            // server is whatever the repository selects, and it is returned after the scope is
            // disposed.
            Model.Server.TransformationServer transformationServer = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                transformationServer =
                    tenantRepository.GetTransformationServerInstanceToPollCaptureActivityWithListToExclude(listToExclude, transServerNodeSyncType);

                transactionScope.Complete();
            }

            return transformationServer;
        }


        /// <summary>        
        /// Remove (delete) Transformation Server instance        
        /// </summary>        
        /// <param name="id">The id of the Transformation Server to remove.</param>        
        public void RemoveTransformationServerInstance(string id)
        {
            // id is not validated. Unlike UnregisterTransformationServerInstance, this method
            // addresses the server by id rather than by service URL.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.RemoveTransformationServerInstance(id);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update System Task settings
        /// </summary>
        /// <param name="systemTaskSettings"></param>
        public void UpdateSystemTaskSettings(WorkerTaskSummary systemTaskSettings)
        {
            // The whole WorkerTaskSummary is handed to the repository after a null check that
            // reports the name "SystemTaskSettings".
            ArgumentValidator.ValidateForNotNull("SystemTaskSettings", systemTaskSettings);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateSystemTaskSettings(systemTaskSettings);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Activate failed non-system worker tasks
        /// </summary>
        /// <param name="nonSystemTasksFilter"></param>
        public void ActivateFailedNonSystemTasks(NonSystemTasksFilter nonSystemTasksFilter)
        {
            // Works in batches. Each pass opens and completes its own scope, so batches already
            // activated stay committed if a later pass throws. The do-while runs at least once and
            // repeats while the repository returns true; it ends only when the repository returns
            // false.
            ArgumentValidator.ValidateForNotNull("nonSystemTasksFilter", nonSystemTasksFilter);

            bool moreOutputData = true;

            do
            {
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
                {
                    ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                    // The same filter object is passed on every pass and no counter or offset is
                    // kept here, so progress between passes depends entirely on what the
                    // repository changes.
                    moreOutputData = tenantRepository.ActivateFailedNonSystemWorkerTask(nonSystemTasksFilter);

                    transactionScope.Complete();
                }
            } while (moreOutputData);
        }

        /// <summary>
        /// Delete failed non-system worker tasks
        /// </summary>
        /// <param name="nonSystemTasksFilter"></param>
        public void DeleteFailedNonSystemWorkerTasks(NonSystemTasksFilter nonSystemTasksFilter)
        {
            // Uses the same batch pattern as ActivateFailedNonSystemTasks: one committed
            // transaction per repository call, repeated until the call returns false. Deletions
            // from earlier passes survive a failure in a later pass.
            ArgumentValidator.ValidateForNotNull("nonSystemTasksFilter", nonSystemTasksFilter);

            bool moreOutputData = true;

            do
            {
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
                {
                    ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                    moreOutputData = tenantRepository.DeleteFailedNonSystemWorkerTasks(nonSystemTasksFilter);

                    transactionScope.Complete();
                }
            } while (moreOutputData);
        }

        /// <summary>
        /// Cancels worker tasks.
        /// </summary>
        /// <param name="workerTasksToCancel"></param>
        /// <returns></returns>
        public int CancelWorkerTasks(WorkerTaskIdentityCollection workerTasksToCancel)
        {
            // The count comes straight from the repository. If the repository throws, the
            // exception propagates and no count is returned, so the initial 0 is returned only
            // when the repository itself reports 0.
            ArgumentValidator.ValidateForNotNull("workerTasksToCancel", workerTasksToCancel);

            int totalTasksCancelled = 0;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                totalTasksCancelled = tenantRepository.CancelWorkerTasks(workerTasksToCancel);

                transactionScope.Complete();
            }

            return totalTasksCancelled;
        }

        /// <summary>
        /// Update TenantDBServer details is any
        /// </summary>
        /// <param name="tenantIdentity">Tenant Identity</param>
        /// <param name="tenantDBServerIdentity">Tenant DB server identity</param>
        /// <param name="connectionString">Connection string</param>
        /// <param name="lastModifiedResource">lastModifiedResource</param>
        public void UpdateTenantDBServer(
            TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity,
            string connectionString, ResourceIdentity lastModifiedResource)
        {
            // Both identities are required, but connectionString and lastModifiedResource are not
            // checked.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateForNotNull("tenantDBServerIdentity", tenantDBServerIdentity);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                // As in UpdateTenantConnectionString, an empty tenant Id makes the method a silent
                // no-op that still completes the scope.
                if (!string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    tenantRepository.UpdateTenantDBServer(tenantIdentity, tenantDBServerIdentity,
                    connectionString, lastModifiedResource);
                }

                transactionScope.Complete();
            }

        }

        /// <summary>
        /// Delete user sessions
        /// </summary>
        /// <param name="connectionString">Connection string</param>
        public void DeleteUserSessions(string connectionString)
        {
            // Keyed by a connection string rather than a tenant. A null, empty or whitespace-only
            // value such as "  " skips the delete without any error, and the scope is still
            // completed.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                if (!string.IsNullOrWhiteSpace(connectionString))
                {
                    tenantRepository.DeleteUserSessions(connectionString);
                }

                transactionScope.Complete();
            }

        }

        /// <summary>
        /// Sets a status for the worker tasks reached through the given connection string. The
        /// update is skipped without error when the string is null, empty or whitespace.
        /// tenantStatus is a raw short, as in UpdateTenantEnvironmentStatus.
        /// </summary>
        public void UpdateTenantEnvironmentWorkerTaskStatus(string connectionString,
            short tenantStatus)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                if (!string.IsNullOrWhiteSpace(connectionString))
                {
                    tenantRepository.UpdateTenantEnvironmentWorkerTaskStatus(connectionString, tenantStatus);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update tenant storage connection string
        /// </summary>
        /// <param name="tenantIdentity">Tenant Identity</param>
        /// <param name="storageConnectionString">Storage connection string</param>
        public void UpdateTenantStorageConnectionString(TenantIdentity tenantIdentity,
            string storageConnectionString)
        {
            // Only the storage connection string is checked, with IsNullOrWhiteSpace, and
            // tenantIdentity is forwarded unchecked. A blank string leaves the stored value as it
            // was, because the repository is not called.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                if (!string.IsNullOrWhiteSpace(storageConnectionString))
                {
                    tenantRepository.UpdateTenantStorageConnectionString(tenantIdentity, storageConnectionString);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add Tenant action and worker task for upgrade tenant 
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="tenantDBServer"></param>
        /// <param name="deploymentName"></param>
        /// <param name="upgradeScriptOption"></param>
        public void AddActionAndWorkerTaskForUpgradeTenant(
            Tenant tenant, TenantDBServer tenantDBServer, 
            string deploymentName, UpgradeScriptOption upgradeScriptOption)
        {
            // Queues an upgrade within one scope in three steps: it records a pending Upgrade
            // tenant action, sets the status of the affected environments, and adds an
            // UpgradeTenantTask worker task whose XML data carries the upgrade parameters. If any
            // step throws, Complete is skipped. The deployment name selects the environments:
            // exactly "Production" maps to the "live" environment, and any other value maps to the
            // additional environments associated with that deployment.
            ArgumentValidator.ValidateForNotNull("Tenant", tenant);
            ArgumentValidator.ValidateForNotNull("TenantDBServer", tenantDBServer);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Read before the status updates below. The shallow copy stored in the upgrade
                // data is taken later, from this same object.
                TenantStatuses tenantStatusesBeforUpgrade = tenant.TenantStatuses;

                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                // Insert tenant action.
                TenantActionWriter tenantActionWriter = new TenantActionWriter();

                TenantAction tenantAction = new TenantAction();
                // Only the Id is copied into the action's tenant identity. NewTenantData and
                // PreviousTenantData are both set from the same tenant argument.
                tenantAction.TenantIdentity.Id = tenant.Identity.Id;
                tenantAction.ActionType = TenantActionType.Upgrade;
                tenantAction.NewTenantData = tenant;
                tenantAction.PreviousTenantData = tenant;
                tenantAction.Status = TenantActionStatus.Pending;

                // Plain == is an ordinal, case-sensitive match. For example, "production" or
                // "PRODUCTION" goes to the else branch, which compares against the additional
                // environments without regard to case.
                if (deploymentName == "Production")
                {
                    tenantAction.EnvironmentName = "live";

                    tenantActionWriter.AddTenantAction(tenantAction);

                    // set Tenant Env status to during upgrade.
                    if (HttpContext.Current != null)
                    {
                        // Set before the status update so the value is in place while that update
                        // runs. The null check lets this method run without an HTTP request, and
                        // the item is not cleared afterwards.
                        HttpContext.Current.Items["Environment Name"] = "live";
                    }

                    // 14 is passed as the environment status. UpdateTenantEnvironmentStatus opens
                    // its own scope while this one is still open.
                    UpdateTenantEnvironmentStatus(tenant.Identity, 
                        14, "live", false);
                }
                else
                {
                    // Collects every additional environment whose AssociatedDeploymentName matches
                    // deploymentName, ignoring case.
                    List<TenantEnvironment> additionalEnvListTemp =
                        tenant.TenantData.AdditionalEnvironments.FindAll (

                            delegate (TenantEnvironment item) 
                            {
                                return string.Compare(item.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0;
                            }
                        );

                    // The action is tied to the first match only. With no match the list is empty,
                    // and indexing it throws ArgumentOutOfRangeException before any action is
                    // added. Example: if environments QA1 and QA2 are both on deployment "Test"
                    // and deploymentName is "test", the action names QA1, while the loop below
                    // updates both environments.
                    tenantAction.EnvironmentName = additionalEnvListTemp[0].EnvironmentIdentity.Name;

                    tenantActionWriter.AddTenantAction(tenantAction);

                    // set Tenant Env status to during upgrade.

                    // In case of autoupgrade tenant upgrade the deployment name
                    // is specified as the deployment name is specified as 
                    // production or other deployment type
                    foreach (TenantEnvironment additionalEnvironment in tenant.TenantData.AdditionalEnvironments )
                    {
                        // Repeats the same case-insensitive match and updates the status of every
                        // matching environment. After the loop, the "Environment Name" item holds
                        // the last match, QA2 in the example above.
                        if (string.Compare(additionalEnvironment.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (HttpContext.Current != null)
                            {
                                HttpContext.Current.Items["Environment Name"] = additionalEnvironment.EnvironmentIdentity.Name;
                            }

                            UpdateTenantEnvironmentStatus(tenant.Identity, 14, additionalEnvironment.EnvironmentIdentity.Name, false);
                        }
                    }
                }

                // The upgrade parameters travel to the worker as XML in DataXML, as a collection
                // holding this single TenantUpgradeData entry.
                TenantUpgradeData tenantUpgradeData = new TenantUpgradeData();
                tenantUpgradeData.TenantIdentity = tenant.Identity;
                tenantUpgradeData.TenantDBServer = tenantDBServer;
                tenantUpgradeData.DeploymentName = deploymentName;
                tenantUpgradeData.UpgradeScriptOption = upgradeScriptOption;
                // The shallow copy of the statuses read at the start is taken after the status
                // updates above. Those updates receive only tenant.Identity, so this object is
                // never passed to them.
                tenantUpgradeData.TenantStatusesBeforeUpgrade = tenantStatusesBeforUpgrade.ShallowCopy();

                TenantUpgradeDataCollection tenantUpgradeDataCollection = new TenantUpgradeDataCollection();
                tenantUpgradeDataCollection.Add(tenantUpgradeData);

                WorkerTask workerTask = new WorkerTask(
                    WorkerTaskType.UpgradeTenantTask,
                    new TimeSpan(),
                    null, null, null);

                // NotStarted by default. This is overridden below only on Azure with zero-downtime
                // upgrade enabled.
                workerTask.Status = WorkerTaskStatus.NotStarted;
                workerTask.DataXML = XmlConverter.ConvertToXml(tenantUpgradeDataCollection);

                // The timeout comes from the tenant worker reset interval setting rather than from
                // a value chosen for this task.
                workerTask.TakenTimeoutPeriodInSeconds = ApplicationSettings.TenantWorkerResetTaskIntervalInSeconds;

                workerTask.TenantIdentity = tenant.Identity;
                // EnvironmentName is left empty even though the action above names an environment.
                // The deployment choice reaches the worker through DeploymentName inside DataXML.
                workerTask.EnvironmentName = string.Empty;

                // Both conditions must hold for the task to be given PasstoAzure instead of
                // NotStarted.
                if (ConfigSettings.IsAzure() && ApplicationSettings.IsZeroDowntimeUpgrade)
                {
                    workerTask.Status = WorkerTaskStatus.PasstoAzure;
                }

                // Added through the repository created in this scope rather than through
                // AddWorkerTask. It is written only after the action and the status updates have
                // succeeded.
                tenantRepository.AddWorkerTask(workerTask);

                transactionScope.Complete();
            }

        }

        /// <summary>
        /// Complete the tenant action and worker task.
        /// </summary>        
        /// <param name="tenantAction">Tenant action object.</param>

        public void CompleteActionAndWorkerTaskForUpgradeTenant(TenantAction tenantAction)
        {
            // Reverses the queueing step. It deletes the tenant's action and then its
            // UpgradeTenantTask worker tasks, both inside one scope. The tenant comes from
            // NewTenantData, which must be set, because its Identity is read without a check.
            ArgumentValidator.ValidateForNotNull("tenantAction", tenantAction);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Delete tenant action.
                TenantActionWriter tenantActionWriter = new TenantActionWriter();

                Tenant tenant = tenantAction.NewTenantData;

                // Passes only the tenant identity, not an environment name.
                // DeleteTenantEnvironmentSpecificTenantAction is the variant that also takes an
                // environment.
                tenantActionWriter.DeleteTenantAction(tenant.Identity);

                // Delete the worker task.
                this.DeleteTenantWorkerTask(tenant.Identity, WorkerTaskType.UpgradeTenantTask);

                // Reached only if both deletes returned normally. DeleteTenantWorkerTask also
                // validates the identity and completes its own scope before control returns here.
                transactionScope.Complete();
            }
        }

        public void UpdateTenantUpgradeStatus(TenantIdentity tenantIdentity, string deploymentName, UpgradeScriptOption upgradeScriptOption)
        {
            // Requires a non-null identity with a non-empty Id and throws otherwise, unlike the
            // connection-string updates, which skip an empty Id silently. deploymentName is not
            // checked.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("tenantIdentity.Id", tenantIdentity.Id);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateTenantUpgradeStatus(tenantIdentity, deploymentName, upgradeScriptOption);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds the new MessageConnectorPool
        /// </summary>
        /// <param name="messageConnectorPool">The message connector pool information</param>
        public void AddMessageConnectorPool(MessageConnectorPool messageConnectorPool)
        {
            // The three checks run in order: the pool, its Identity, then a non-empty Id. The
            // order matters because each later check dereferences what the earlier check proved
            // non-null.
            ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);
            ArgumentValidator.ValidateForNotNull("messageConnectorPool.Identity", messageConnectorPool.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("messageConnectorPool.Id", messageConnectorPool.Identity.Id);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                tenantRepository.AddMessageConnectorPool(messageConnectorPool);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the new MessageConnectorPool
        /// </summary>
        /// <param name="messageConnectorPool">The message connector pool information</param>
        public void UpdateMessageConnectorPool(MessageConnectorPool messageConnectorPool)
        {
            // Uses the same three-step validation as AddMessageConnectorPool, so an update also
            // needs a non-empty Id supplied by the caller.
            ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);
            ArgumentValidator.ValidateForNotNull("messageConnectorPool.Identity", messageConnectorPool.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("messageConnectorPool.Id", messageConnectorPool.Identity.Id);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                tenantRepository.UpdateMessageConnectorPool(messageConnectorPool);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the MessageConnectorPool
        /// </summary>
        /// <param name="poolIdentity">The message connector pool information</param>
        public void DeleteMessageConnectorPool(MessageConnectorPoolIdentity poolIdentity)
        {
            // The delete takes only the identity, which must be non-null and have a non-empty Id.
            ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("poolIdentity.Id", poolIdentity.Id);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                tenantRepository.DeleteMessageConnectorPool(poolIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update Application Analytics Settings
        /// </summary>
        /// <param name="telemetryDataOptOut">User Tenant Application Analytics Settings</param>        
        public void UpdateApplicationAnalyticsSettings(bool telemetryDataOptOut)
        {     
            // No tenant or environment is passed; only the flag reaches the repository.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateApplicationAnalyticsSettings(telemetryDataOptOut);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update Notification Settings
        /// </summary>
        /// <param name="logonNotification">LogonNotification</param>
        public void UpdateNotificationSettings(LogonNotification logonNotification)
        {
            // logonNotification is forwarded without a null check.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateNotificationSettings(logonNotification);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Save AutoUpgrade Configuration
        /// </summary>
        /// <param name="autoUpgradeConfiguration">AutoUpgradeConfiguration</param>
        public void SaveAutoUpgradeConfiguration(AutoUpgradeConfiguration autoUpgradeConfiguration)
        {
            // autoUpgradeConfiguration is forwarded without a null check, in a single repository
            // call within one completed scope.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.SaveAutoUpgradeConfiguration(autoUpgradeConfiguration);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds system worker tasks for one tenant environment. Which tasks are added is decided by
        /// the repository, and neither argument is checked.
        /// </summary>
        public void AddTenantSystemWorkerTasksBasedOnSchema(TenantIdentity tenantIdentity, string environmentName)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddTenantSystemWorkerTasksBasedOnSchema(tenantIdentity, environmentName);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add deployment, anyway running outside transaction scope, as we need to tests need to 
        /// run in local with out separate DB.
        /// </summary>
        public void AddDeployment()
        {
            // TransactionScopeOption.Suppress runs the enclosed work with no ambient transaction,
            // so the repository's writes are not joined to any transaction the caller holds.
            // Complete is still called, as in the other methods.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddDeployment();

                transactionScope.Complete();
            }
        }

        public void SaveDeployment(DeploymentSummary deploymentSummary)
        {
            // Uses the same Suppress option as AddDeployment, so saving a deployment summary is
            // also kept out of any caller's transaction. deploymentSummary is not checked.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.SaveDeployment(deploymentSummary);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update Worker Task Status
        /// </summary>
        /// <param name="workerTaskType"></param>
        /// <param name="workerTaskActiveStatus"></param>
        public void UpdateWorkerTaskStatus(WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus)
        {
            // Applies an active status to a worker task type without naming a tenant.
            // UpdateWorkerTaskActiveStatus below does the same for one given tenant.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateWorkerTaskStatus(workerTaskType, workerTaskActiveStatus);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update worker task active status
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="workerTaskType"></param>
        /// <param name="workerTaskActiveStatus"></param>
        public void UpdateWorkerTaskActiveStatus(Tenant tenant, WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus)
        {
            // tenant is forwarded unchecked, together with the task type and status.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateWorkerTaskActiveStatus(tenant, workerTaskType, workerTaskActiveStatus);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update Service Profile Refresh Interval.
        /// </summary>
        /// <param name="serviceProfileRefreshInSeconds"></param>
        public void UpdateServiceProfileRefreshInterval(int serviceProfileRefreshInSeconds)
        {
            // The interval in seconds is forwarded without a range check, so zero or negative
            // values reach the repository.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                
                tenantRepository.UpdateServiceProfileRefreshInterval(serviceProfileRefreshInSeconds);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Delete the tenant action 
        /// </summary>
        /// <param name="tenantIdentity">Tenant Identity.</param>
        /// <param name="environmentName">Environment Name.</param>
        public void DeleteTenantEnvironmentSpecificTenantAction(TenantIdentity tenantIdentity, string environmentName)
        {
            // Environment-scoped counterpart of the tenant-wide action delete that
            // CompleteActionAndWorkerTaskForUpgradeTenant performs. Neither argument is checked.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteTenantEnvironmentSpecificTenantAction(tenantIdentity, environmentName);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update tenant history settings.
        /// </summary>
        /// <param name="tenantHistorySettings"></param>
        public void UpdateTenantHistorySettings(TenantHistorySettings tenantHistorySettings)
        {
            // The settings object is of the same type that the history deletes below take as
            // input, and it is forwarded unchecked.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateTenantHistorySettings(tenantHistorySettings);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add Tenant activity history data-records.
        /// </summary>
        /// <param name="tenantActivityHistory"></param>
        public void AddTenantActivityHistory(TenantActivityHistory tenantActivityHistory)
        {
            // RequiresNew gives this insert its own transaction, independent of any ambient one.
            // It commits when this scope completes, even if the caller's transaction later rolls
            // back.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddTenantActivityHistory(tenantActivityHistory);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add Tenant logged on user count data-records.
        /// </summary>
        /// <param name="userCount"></param>
        public void AddTenantLoggedOnUserCount(int userCount)
        {
            // Records a single count per call. The default scope option applies here, unlike the
            // activity-history insert above.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddTenantLoggedOnUserCount(userCount);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Delete tenant history.
        /// </summary>
        /// <param name="retentionPeriodSystemTaskStartTime"></param>
        public void DeleteTenantHistory(
            TenantHistorySettings tenantHistorySettings, TenantHistoryLogType tenantHistoryLogType, int deleteTenantHistoryLogs, DateTime retentionPeriodSystemTaskStartTime)
        {
            // Logs the configured timeout once before the loop. Every iteration then uses that
            // timeout for its own scope.
            Logger.LogMessage("Transaction time out period in seconds: " + ApplicationSettings.CustomDatabaseTimeoutInSeconds.ToString());

            // Iteration counter used only in the log message.
            int count = 1;
            // Each pass deletes a batch in its own committed transaction. The repository receives
            // tenantHistoryLogType and deleteTenantHistoryLogs by ref and rewrites them to show
            // what remains. The loop repeats while the type is above None or the count is above
            // zero. Example: if a pass leaves the type at None and the count at 0, the loop stops
            // after that pass.
            do
            {
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
                {
                    Logger.LogMessage("Iteration: " + count.ToString() + " Delete Tenant Hisoty Started for Logs TenantHistoryLogType: " + tenantHistoryLogType + " and DeleteTenantHistoryLogs " + deleteTenantHistoryLogs);

                    ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                    // The cutoff is the same on every pass, namely the start time supplied by the
                    // caller.
                    DateTime deleteLogHistoryPeriod = retentionPeriodSystemTaskStartTime;

                    tenantRepository.DeleteTenantHistory(
                        tenantHistorySettings, deleteLogHistoryPeriod, ref tenantHistoryLogType, ref deleteTenantHistoryLogs);

                    transactionScope.Complete();

                    // Incremented after Complete, so the first logged iteration is 1 and each
                    // later pass logs the next number.
                    count++;
                }
            } while (tenantHistoryLogType > TenantHistoryLogType.None || deleteTenantHistoryLogs > 0);
        }

        /// <summary>
        /// Delete tenant failed worker task history.
        /// </summary>
        /// <param name="tenantHistorySettings"></param>
        public void DeleteTenantFailedWorkerTaskHistory(TenantHistorySettings tenantHistorySettings)
        {
            // Removes failed worker task history according to the given settings in one
            // transaction, with no batching loop.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteTenantFailedWorkerTaskHistory(tenantHistorySettings);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add Documeent volume used data-record.
        /// </summary>
        /// <param name="documentVolume"></param>
        public void AddTenantDocumentVolumeUsed(long documentVolume)
        {
            // Records a single document volume figure per call, forwarded without a range check.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddTenantDocumentVolumeUsed(documentVolume);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Delete old job history based on job identity
        /// </summary>
        /// <param name="jobIdentity"></param>
        public void DeleteTenantActivityHistoryForJob(JobIdentity jobIdentity)
        {
            // Uses RequiresNew, like the activity-history insert, so deleting a job's history
            // commits independently of the caller's transaction.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteTenantActivityHistoryForJob(jobIdentity);

                transactionScope.Complete();
            }
        }


        /// <summary>
        /// Delete old job history based on job activity identity
        /// </summary>
        /// <param name="jobActivities"></param>
        public void DeleteTenantActivityHistoryForJobActivities(
            JobActivityIdentityCollection jobActivities)
        {
            // Runs in the same kind of independent transaction as the single-job delete. The
            // collection is forwarded unchecked, so an empty collection reaches the repository as
            // it is.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.DeleteTenantActivityHistoryForJobActivities(jobActivities);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add worker task history
        /// </summary>
        /// <param name="workerTask"></param>
        /// <param name="nextDueDate"></param>
        public void AddTenantWorkerTaskHistory(WorkerTask workerTask, DateTime? nextDueDate)
        {
            // Recorded in its own RequiresNew transaction, so the history row commits separately
            // from the caller's worker-task work. nextDueDate may be null.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddTenantWorkerTaskHistory(workerTask, nextDueDate);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Bulk insert to tenant license expring table
        /// </summary>
        /// <param name="expiringTenantLicenses"></param>
        public void AddTenantsWithExpiringLicense(TenantLicenseExpiringCollection expiringTenantLicenses)
        {
            // The collection goes to the repository in one call inside one scope; entries are not
            // processed one by one here.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.AddTenantsWithExpiringLicense(expiringTenantLicenses);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update the in memory system task updates
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="environmentName"></param>
        public void UpdateTenantSystemTasksForInMemory(Tenant tenant, string environmentName)
        {
            // tenant and environmentName are forwarded unchecked.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();

                tenantRepository.UpdateTenantSystemTasksForInMemory(tenant, environmentName);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates tenant Logging Output
        /// </summary>
        /// <param name="loggingOutput"></param>
        public void UpdateTraceLoggingOutput(TraceLoggingOutput loggingOutput)
        {
            // loggingOutput is forwarded unchecked in one repository call.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                tenantRepository.UpdateTraceLoggingOutput(loggingOutput);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Adds tenant Logging saettings
        /// </summary>
        /// <param name="loggingSettings"></param>
        public void AddTenantTraceLoggingSettings(TenantTraceLogging loggingSettings)
        {
            // Adds one tenant's trace-logging settings; loggingSettings is not checked.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                tenantRepository.AddTenantTraceLoggingSettings(loggingSettings);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates tenant Logging saettings
        /// </summary>
        /// <param name="loggingSettings"></param>
        public void UpdateTenantTraceLoggingSettings(TenantTraceLogging loggingSettings)
        {
            // Updates the same settings type that AddTenantTraceLoggingSettings writes, also
            // without a check.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                tenantRepository.UpdateTenantTraceLoggingSettings(loggingSettings);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Clears tenant Logging settings
        /// </summary>
        /// <param name="tenantEnvironmentIdentityCollection"></param>
        public void DeleteTenantTraceLoggingSettings(TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection)
        {
            // DeleteTenantEnvironmentData calls this as its second step with a one-entry
            // collection, but this method accepts any number of tenant environments in one call.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                tenantRepository.DeleteTenantTraceLoggingSettings(tenantEnvironmentIdentityCollection);
                transactionScope.Complete();
            }
        }

    }
}
